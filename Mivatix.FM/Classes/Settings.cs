/*
 * Keeps the user's application settings in an XML file under the Personal folder. On first run
 * that file is seeded from a copy in the startup folder, or from an empty root written by
 * CreateEmptyFile if there is no copy. Settings holds one struct per section (general,
 * measurement, data, map, report, table), and each struct resets itself with SetDefaults, writes
 * itself with ToXmlElement and reads itself back with FromXmlElement, matching child elements by
 * name. Load applies the defaults, parses the file into a shared XmlDocument and overlays
 * whichever sections exist. Save rewrites each section into that same document and writes it out,
 * then clears it, so every Save needs a Load before it.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.Text;
using System.Globalization;

namespace Mivatix.FM.Classes
{
    public class Settings
    {
        /// <summary>
        /// Private multipliers from square metres to other units; for are and ha they are the
        /// reciprocals of the AreaConversion values (0.01 × 100 = 1, 0.0001 × 10000 = 1).
        /// </summary>
        private const float M_SQUARE_TO_ARE = 0.01f;
        private const float M_SQUARE_TO_HA = 0.0001f;
        private const float M_SQUARE_TO_RR = 0.07047216f;

        /// <summary>
        /// Maximum abnormal distance in m
        /// </summary>
        public const float MAX_ABNORMAL_DISTANCE = 20.0f;
        /// <summary>
        /// Maximum angle between two directions to keep connecting points in parallel.
        /// </summary>
        public const float MAX_DIR_THRESHOLD = 10.0f;
        /// <summary>
        /// Maximum outlier distance.
        /// </summary>
        public const float MAX_OUTLIER_DISTANCE = 25.0f;
        /// <summary>
        /// Minimum abnormal distance in m
        /// </summary>
        public const float MIN_ABNORMAL_DISTANCE = 2.0f;
        /// <summary>
        /// Minimum angle between two directions to keep connecting points in parallel.
        /// </summary>
        public const float MIN_DIR_THRESHOLD = 1.0f;
        /// <summary>
        /// Minimum outlier distance.
        /// </summary>
        public const float MIN_OUTLIER_DISTANCE = 10.0f;
        /// <summary>
        /// Inclusive bounds for MapOptions.ReductionFactor: its getter clamps into [0.01, 2.0] and
        /// its setter ignores values outside that range.
        /// </summary>
        public const float MIN_REDUCTION_FACTOR = 0.01f;
        public const float MAX_REDUCTION_FACTOR = 2.0f;
        public const float DEFAULT_GRID_SIZE = 5.0f;

        /// <summary>
        /// Full path of settings.xml, fixed by the constructor; Load reads this file and Save
        /// overwrites it.
        /// </summary>
        private readonly string settingsFile = null;
        /// <summary>
        /// The section members are struct fields, so calling their methods through this.General and
        /// the like updates them in place, while changing a copy held in a local leaves Settings
        /// unchanged.
        /// </summary>
        public AppOptions General;
        public MapOptions Map;
        public DataOptions Data;
        public MeasurementOptions Measurement;
        public ReportSettings Rapport;
        public TableSettings Table;
        /// <summary>
        /// Parsed settings file shared by Load and Save; Load creates it, and Save writes it out
        /// and sets it back to null, so a Save without a Load before it throws
        /// NullReferenceException.
        /// </summary>
        private XmlDocument xmlDoc;

        /// <summary>
        /// Only prepares the file on disk; every option keeps its struct default until Load is
        /// called.
        /// </summary>
        public Settings()
        {
            // Builds Personal/MIVATIX/Settings/Field Manager/settings.xml, with each Path.Combine
            // adding one folder level.
            string settingsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MIVATIX");
            settingsDir = Path.Combine(settingsDir, "Settings");
            settingsDir = Path.Combine(settingsDir, "Field Manager");
            this.settingsFile = Path.Combine(settingsDir, "settings.xml");
            // When the user file is missing, the folder is created and a template settings.xml
            // from the startup folder is copied in if one exists; an existing user file is never
            // overwritten.
            if (!File.Exists(this.settingsFile))
            {
                string fromFile = Path.Combine(Application.StartupPath, "settings.xml");
                if (!Directory.Exists(settingsDir))
                {
                    Directory.CreateDirectory(settingsDir);
                }
                if (File.Exists(fromFile))
                {
                    File.Copy(fromFile, this.settingsFile); // only copy first time
                }
            }
            // Covers the case where there is no template, so Load always finds a well-formed file
            // with a settings root.
            if (!File.Exists(this.settingsFile)) CreateEmptyFile(this.settingsFile);
        }

        /// <summary>
        /// Members are written to and read from the areaMode element as their byte number, so
        /// existing members must keep their values.
        /// </summary>
        public enum AreaType
        {
            m_square = 0,
            are = 1,
            ha = 2,
            rr = 3,
        }

        /// <summary>
        /// Writes every section back into the document from Load, replacing a section element that
        /// is present and appending one that is not, then saves the file.
        /// </summary>
        public void Save()
        {
            XmlElement root = this.xmlDoc.DocumentElement;
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            root.SetAttribute("version", string.Format("{0}.{1}", version.Major, version.Minor));

            // These paths start at the document, so they only match when the root element is named
            // settings; under any other root name every section is appended instead of replaced.
            XmlNode node = this.xmlDoc.SelectSingleNode("settings/general");
            if (node == null)
            {
                // Appended sections go after any existing children, so a file created by
                // CreateEmptyFile gets its sections in this method's order.
                root.AppendChild(this.General.ToXmlElement(this.xmlDoc));
            }
            else
            {
                // ReplaceChild keeps the section at its old position but drops any children of the
                // old element that ToXmlElement does not write.
                root.ReplaceChild(this.General.ToXmlElement(this.xmlDoc), node);
            }

            node = this.xmlDoc.SelectSingleNode("settings/measurement");
            if (node == null)
            {
                root.AppendChild(this.Measurement.ToXmlElement(this.xmlDoc));
            }
            else
            {
                root.ReplaceChild(this.Measurement.ToXmlElement(this.xmlDoc), node);
            }

            node = this.xmlDoc.SelectSingleNode("settings/data");
            if (node == null)
            {
                root.AppendChild(this.Data.ToXmlElement(this.xmlDoc));
            }
            else
            {
                root.ReplaceChild(this.Data.ToXmlElement(this.xmlDoc), node);
            }

            node = this.xmlDoc.SelectSingleNode("settings/map");
            if (node == null)
            {
                root.AppendChild(this.Map.ToXmlElement(this.xmlDoc));
            }
            else
            {
                root.ReplaceChild(this.Map.ToXmlElement(this.xmlDoc), node);
            }

            node = this.xmlDoc.SelectSingleNode("settings/report");
            if (node == null)
            {
                root.AppendChild(this.Rapport.ToXmlElement(this.xmlDoc));
            }
            else
            {
                root.ReplaceChild(this.Rapport.ToXmlElement(this.xmlDoc), node);
            }

            node = this.xmlDoc.SelectSingleNode("settings/table");
            if (node == null)
            {
                root.AppendChild(this.Table.ToXmlElement(this.xmlDoc));
            }
            else
            {
                root.ReplaceChild(this.Table.ToXmlElement(this.xmlDoc), node);
            }

            // Writes the whole document, including root children this class does not know about,
            // then releases it so the next Save needs a new Load.
            this.xmlDoc.Save(this.settingsFile);
            this.xmlDoc = null;
        }

        /// <summary>
        /// Resets every section to its defaults first, so a section or element missing from the
        /// file leaves the default in place; a value that is present but malformed, e.g. "yes" for
        /// a bool, throws from the parser and stops Load with earlier sections already read.
        /// </summary>
        public void Load()
        {
            this.General.SetDefaults();
            this.Measurement.SetDefaults();
            this.Data.SetDefaults();
            this.Map.SetDefaults();
            this.Rapport.SetDefaults();
            this.Table.SetDefaults();

            // XmlDocument.Load throws if the file is missing or is not well-formed XML; the parsed
            // document is kept here for the next Save.
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.Load(this.settingsFile);

            XmlNode node = this.xmlDoc.SelectSingleNode("settings/general");
            if (node != null)
                this.General.FromXmlElement((XmlElement)node);

            node = this.xmlDoc.SelectSingleNode("settings/measurement");
            if (node != null)
                this.Measurement.FromXmlElement((XmlElement)node);

            node = this.xmlDoc.SelectSingleNode("settings/data");
            if (node != null)
                this.Data.FromXmlElement((XmlElement)node);

            node = this.xmlDoc.SelectSingleNode("settings/map");
            if (node != null)
                this.Map.FromXmlElement((XmlElement)node);

            node = this.xmlDoc.SelectSingleNode("settings/report");
            if (node != null)
                this.Rapport.FromXmlElement((XmlElement)node);

            node = this.xmlDoc.SelectSingleNode("settings/table");
            if (node != null)
                this.Table.FromXmlElement((XmlElement)node);
        }

        /// <summary>
        /// General section, stored as a general element with language, Folder and VTD children.
        /// </summary>
        public struct AppOptions
        {
            public string Language;

            public string LocalFolder;

            public string VtdFolder;

            // Sets all properties to some default values.
            public void SetDefaults()
            {
                // Two-letter code of the installed OS language, e.g. "en" or "de".
                this.Language = CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
                this.LocalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Empty by default; FromXmlElement keeps this empty value when the saved text is
                // also empty.
                this.VtdFolder = string.Empty;
            }

            // Converts the object to XML
            public XmlElement ToXmlElement(XmlDocument doc)
            {
                // Create element to be returned.
                XmlElement root = doc.CreateElement("general");
                // Create and append child elements.
                XmlElement child = doc.CreateElement("language");
                child.InnerText = this.Language;
                root.AppendChild(child);
                // Element names here must match the case labels in FromXmlElement exactly,
                // including the capitals in Folder and VTD.
                child = doc.CreateElement("Folder");
                child.InnerText = this.LocalFolder;
                root.AppendChild(child);
                child = doc.CreateElement("VTD");
                child.InnerText = this.VtdFolder;
                root.AppendChild(child);

                return root;
            }

            // Gets the object from an XML element.
            public void FromXmlElement(XmlElement node)
            {
                // Every child node is cast to XmlElement, so the section may contain only elements
                // and a comment inside it throws InvalidCastException; unknown element names are
                // skipped.
                if (node != null)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        XmlElement element = (XmlElement)node.ChildNodes.Item(i);
                        switch (element.Name)
                        {
                            case "language":
                                // Empty text keeps the current value, normally the default from
                                // SetDefaults, so an empty element cannot clear a setting.
                                this.Language = (!string.IsNullOrEmpty(element.InnerText)) ? element.InnerText : this.Language;
                                break;
                            case "Folder":
                                this.LocalFolder = (!string.IsNullOrEmpty(element.InnerText)) ? element.InnerText : this.LocalFolder;
                                break;
                            case "VTD":
                                this.VtdFolder = (!string.IsNullOrEmpty(element.InnerText)) ? element.InnerText : this.VtdFolder;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Map section, stored as a map element holding one reduction element, with the flag as its
        /// text and the factor in attribute A.
        /// </summary>
        public struct MapOptions
        {
            /// <summary>
            /// Raw backing value; it is 0 on a new struct and is brought into range the first time
            /// ReductionFactor is read.
            /// </summary>
            private float reductionFactor;

            public bool DouglasReduction;
            public float ReductionFactor
            {
                get
                {
                    // Clamps into [0.01, 2.0] and stores the result, e.g. 0 becomes 0.01 and 5
                    // becomes 2.0.
                    reductionFactor = Math.Max(Settings.MIN_REDUCTION_FACTOR, reductionFactor);
                    reductionFactor = Math.Min(Settings.MAX_REDUCTION_FACTOR, reductionFactor);
                    return reductionFactor;
                }

                set
                {
                    // Out-of-range values are ignored without error, e.g. setting 3.0 keeps the
                    // previous factor.
                    if ((value >= Settings.MIN_REDUCTION_FACTOR) && (value <= Settings.MAX_REDUCTION_FACTOR))
                    {
                        reductionFactor = value;
                    }
                }
            }
            
            // Sets all properties to some default values.
            public void SetDefaults()
            {
                // Only the factor is reset; DouglasReduction keeps its current value.
                this.ReductionFactor = 0.1f;
            }

            // Converts the object to XML
            public XmlElement ToXmlElement(XmlDocument doc)
            {
                // Create root element to be returned.
                XmlElement root = doc.CreateElement("map");

                // Create and append child elements.
                XmlElement child = doc.CreateElement("reduction");
                // bool.ToString writes "True" or "False", which bool.Parse in FromXmlElement reads
                // back.
                child.InnerText = this.DouglasReduction.ToString();
                // Two decimals in invariant culture, so the file always uses a dot separator
                // whatever the locale, e.g. 0.1 is written as "0.10".
                child.SetAttribute("A", this.ReductionFactor.ToString("F2", CultureInfo.InvariantCulture));
                root.AppendChild(child);

                return root;
            }

            // Gets the object from an XML element.
            public void FromXmlElement(XmlElement node)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    XmlElement element = (XmlElement)node.ChildNodes.Item(i);
                    switch (element.Name)
                    {
                        case "reduction":
                            // bool.Parse accepts only true or false, in any case, and throws on
                            // any other text.
                            this.DouglasReduction = bool.Parse(element.InnerText);
                            if (element.HasAttributes)
                            {
                                // Reads the first attribute whatever its name; an out-of-range
                                // number leaves the factor unchanged because the setter ignores
                                // it.
                                this.ReductionFactor = float.Parse(element.Attributes[0].InnerText, CultureInfo.InvariantCulture);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Data section, stored as a data element with removeNoPVTs and removeOutliers children;
        /// the outlier distance sits in the distance attribute of removeOutliers.
        /// </summary>
        public struct DataOptions
        {
            /// <summary>
            /// Backing value for OutlierDistance; SetDefaults leaves it alone, so a new struct
            /// holds 0, which reads back as 10.
            /// </summary>
            private float outlierDistance;

            public bool RemoveNoPVTs;

            public bool RemoveOutliers;

            public float OutlierDistance
            {
                get
                {
                    // Clamps into [MIN_OUTLIER_DISTANCE, MAX_OUTLIER_DISTANCE], i.e. [10, 25], and
                    // stores the clamped value.
                    if (this.outlierDistance < Settings.MIN_OUTLIER_DISTANCE)
                        this.outlierDistance = Settings.MIN_OUTLIER_DISTANCE;
                    if (this.outlierDistance > Settings.MAX_OUTLIER_DISTANCE)
                        this.outlierDistance = Settings.MAX_OUTLIER_DISTANCE;
                    return this.outlierDistance;
                }
                set
                {
                    // Values outside 10–25 are ignored and the previous distance is kept.
                    if ((value >= Settings.MIN_OUTLIER_DISTANCE) && (value <= Settings.MAX_OUTLIER_DISTANCE))
                    {
                        this.outlierDistance = value;
                    }
                }
            }

            // Sets all properties to some default values.
            public void SetDefaults()
            {
            }

            // Converts the object to XML
            public XmlElement ToXmlElement(XmlDocument doc)
            {
                // Create root element to be returned.
                XmlElement root = doc.CreateElement("data");
                // Create and append child elements.
                XmlElement child = doc.CreateElement("removeNoPVTs");
                child.InnerText = this.RemoveNoPVTs.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("removeOutliers");
                // One decimal in invariant culture, e.g. 12.5 is written as "12.5" and 10 as
                // "10.0".
                child.SetAttribute("distance", this.OutlierDistance.ToString("F1", CultureInfo.InvariantCulture));
                child.InnerText = this.RemoveOutliers.ToString();
                root.AppendChild(child);

                return root;
            }

            // Gets the object from an XML element.
            public void FromXmlElement(XmlElement node)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    XmlElement element = (XmlElement)node.ChildNodes.Item(i);
                    switch (element.Name)
                    {
                        case "removeNoPVTs":
                            this.RemoveNoPVTs = bool.Parse(element.InnerText);
                            break;
                        case "removeOutliers":
                            this.RemoveOutliers = bool.Parse(element.InnerText);
                            // Takes the first attribute as the distance. A value outside 10–25 is
                            // rejected by the setter, so e.g. "30.0" leaves the field as it was (0
                            // on a new struct, read as 10) rather than setting 25.
                            this.OutlierDistance = float.Parse(element.Attributes[0].InnerText, CultureInfo.InvariantCulture);
                            break;
                    }
                }
                // Reading the property here clamps the stored field into range, and the bound
                // values assigned after that pass the setter's check.
                if (this.OutlierDistance < Settings.MIN_OUTLIER_DISTANCE)
                    this.OutlierDistance = Settings.MIN_OUTLIER_DISTANCE;
                if (this.OutlierDistance > Settings.MAX_OUTLIER_DISTANCE)
                    this.OutlierDistance = Settings.MAX_OUTLIER_DISTANCE;
            }
        }

        /// <summary>
        /// Measurement section, with one child of the measurement element per option; the
        /// thresholds are kept in attributes beside their on/off flags.
        /// </summary>
        public struct MeasurementOptions
        {
            /// <summary>
            /// Backing value for AbnormalDistance; the property raises anything below 5 to 5 when
            /// it is read.
            /// </summary>
            private float abnormalDistance;
            public AreaType AreaMode;
            /// <summary>
            /// Backing value for ParallelThreshold; the property raises it to 1 when it is read and
            /// is lower.
            /// </summary>
            private float parallelThreshold;

            public bool SkipAbnormalDistance;
            public bool UseOperationMode;
            public bool UseParallelMode;
            public bool UseSteeringMode;

            /// <summary>
            /// Indicates the minimum distance to show the line label.
            /// </summary>
            public float MinimumDistanceLineLabel { get; set; }

            /// <summary>
            /// Default work width.
            /// </summary>
            public float DefaultWorkWidth { get; set; }

            /// <summary>
            /// Parallel threshold in degrees.
            /// </summary>
            public float ParallelThreshold
            {
                get
                {
                    // Only a lower bound of 1 applies here; the upper bound MAX_DIR_THRESHOLD is
                    // enforced only at the end of FromXmlElement.
                    if (this.parallelThreshold < 1)
                        this.parallelThreshold = 1;
                    return this.parallelThreshold;
                }
                set
                {
                    // Values below 1 are ignored and the previous threshold is kept; the setter
                    // has no upper limit.
                    if (value >= 1)
                        this.parallelThreshold = value;
                }
            }

            /// <summary>
            /// Abnormal distance in m.
            /// </summary>
            public float AbnormalDistance
            {
                get
                {
                    // Floor of 5 on read, which is above MIN_ABNORMAL_DISTANCE (2), so after
                    // loading the effective range is 5–20.
                    if (this.abnormalDistance < 5.0f)
                        this.abnormalDistance = 5.0f;
                    return this.abnormalDistance;
                }
                set
                {
                    // Values below 5 are ignored, e.g. 3 keeps the previous distance.
                    if (value >= 5.0f)
                        this.abnormalDistance = value;
                }
            }

            /// <summary>
            /// Display label for AreaMode; any number outside the enum falls back to m².
            /// </summary>
            public string AreaUnit
            {
                get
                {
                    switch (this.AreaMode)
                    {
                        case AreaType.m_square:
                            return "m²";
                        case AreaType.are:
                            return "are";
                        case AreaType.ha:
                            return "ha";
                        case AreaType.rr:
                            return "rr";
                        default:
                            return "m²";
                    }
                }
            }

            /// <summary>
            /// Number of square metres in one unit of AreaMode for m², are and ha (1, 100, 10000),
            /// so an area in m² divided by it is in that unit, e.g. 25000 m² / 10000 = 2.5 ha.
            /// Unknown modes return 1, which matches the m² label from AreaUnit.
            /// </summary>
            public float AreaConversion
            {
                get
                {
                    switch (this.AreaMode)
                    {
                        case AreaType.m_square:
                            return 1.0f;
                        case AreaType.are:
                            return 100.0f;
                        case AreaType.ha:
                            return 10000.0f;
                        case AreaType.rr:
                            return 14.1900012863f;
                        default:
                            return 1.0f;
                    }
                }
            }

            // Sets all properties to some default values.
            public void SetDefaults()
            {
                // Only this value is reset, to MAX_ABNORMAL_DISTANCE (20); every other field keeps
                // what it held, so on a repeated Load an element missing from the file keeps its
                // earlier value.
                this.MinimumDistanceLineLabel = Settings.MAX_ABNORMAL_DISTANCE;
            }

            // Converts the object to XML
            public XmlElement ToXmlElement(XmlDocument doc)
            {
                // Create root element to be returned.
                XmlElement root = doc.CreateElement("measurement");
                // Create child elements
                XmlElement child = doc.CreateElement("steeringMode");
                child.InnerText = this.UseSteeringMode.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("operationMode");
                child.InnerText = this.UseOperationMode.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("parallelMode");
                // One decimal in invariant culture; the clamped value from the getter is written,
                // so a raw 0 is written as "1.0".
                child.SetAttribute("threshold", this.ParallelThreshold.ToString("F1", CultureInfo.InvariantCulture));
                child.InnerText = this.UseParallelMode.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("skipAbnormalDistance");
                child.SetAttribute("distance", this.AbnormalDistance.ToString("F1", CultureInfo.InvariantCulture));
                child.InnerText = this.SkipAbnormalDistance.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("areaMode");
                // Stored as its number, e.g. AreaType.ha becomes "2", so renumbering the enum
                // changes how existing files load.
                child.InnerText = ((byte)this.AreaMode).ToString("d");
                root.AppendChild(child);

                child = doc.CreateElement("defaultWidth");
                // Two decimals in invariant culture; DefaultWorkWidth has no range check anywhere
                // in this struct.
                child.InnerText = this.DefaultWorkWidth.ToString("F2", CultureInfo.InvariantCulture);
                root.AppendChild(child);

                child = doc.CreateElement("minimumLength");
                child.InnerText = this.MinimumDistanceLineLabel.ToString("F2", CultureInfo.InvariantCulture);
                root.AppendChild(child);
                
                return root;
            }

            // Gets the object from an XML element.
            public void FromXmlElement(XmlElement node)
            {
                // Unknown elements are skipped; every known element must parse, or the exception
                // stops Load.
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    XmlElement element = (XmlElement)node.ChildNodes.Item(i);
                    switch (element.Name)
                    {
                        case "steeringMode":
                            this.UseSteeringMode = bool.Parse(element.InnerText);
                            break;
                        case "operationMode":
                            this.UseOperationMode = bool.Parse(element.InnerText);
                            break;
                        case "parallelMode":
                            this.UseParallelMode = bool.Parse(element.InnerText);
                            // Threshold comes from the first attribute; the setter ignores values
                            // below 1, accepts values above 10 here, and those are cut to 10 after
                            // the loop.
                            this.ParallelThreshold = float.Parse(element.Attributes[0].InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "defaultWidth":
                            this.DefaultWorkWidth = float.Parse(element.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "minimumLength":
                            this.MinimumDistanceLineLabel = float.Parse(element.InnerText, CultureInfo.InvariantCulture);
                            break;

                        case "skipAbnormalDistance":
                            this.SkipAbnormalDistance = bool.Parse(element.InnerText);
                            // The setter ignores anything below 5, so e.g. "3.0" keeps the
                            // previous distance, while "25.0" is accepted here and cut to 20 after
                            // the loop.
                            this.AbnormalDistance = float.Parse(element.Attributes[0].InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "areaMode":
                            // byte.Parse throws on text outside 0–255; the numbers 4–255 are cast
                            // without a check and fall to the default branches of AreaUnit and
                            // AreaConversion.
                            this.AreaMode = (AreaType)byte.Parse(element.InnerText);
                            break;
                    }
                }
                // The final threshold lies between MIN_DIR_THRESHOLD and MAX_DIR_THRESHOLD (1–10),
                // e.g. a loaded 15 ends as 10.
                if (this.ParallelThreshold < Settings.MIN_DIR_THRESHOLD)
                    this.ParallelThreshold = Settings.MIN_DIR_THRESHOLD;
                if (this.ParallelThreshold > Settings.MAX_DIR_THRESHOLD)
                    this.ParallelThreshold = Settings.MAX_DIR_THRESHOLD;
                
                // The getter has already raised values under 5, so after this step the distance
                // lies in 5–20, e.g. a loaded 25 ends as 20.
                if (this.AbnormalDistance < Settings.MIN_ABNORMAL_DISTANCE)
                    this.AbnormalDistance = Settings.MIN_ABNORMAL_DISTANCE;
                if (this.AbnormalDistance > Settings.MAX_ABNORMAL_DISTANCE)
                    this.AbnormalDistance = Settings.MAX_ABNORMAL_DISTANCE;
            }
        }

        /// <summary>
        /// Report section: a logo, own and customer name and address pairs, and intro and outro
        /// texts, all plain strings.
        /// </summary>
        public struct ReportSettings
        {
            public string Logo { get; set; }
            public string MyName { get; set; }
            public string MyAddress { get; set; }
            public string CustomerName { get; set; }
            public string CustomerAddress { get; set; }
            public string Intro { get; set; }
            public string Outro { get; set; }

            // Sets all properties to some default values.
            public void SetDefaults()
            {
            }

            // Converts the object to XML
            public XmlElement ToXmlElement(XmlDocument doc)
            {
                // Create root element to be returned.
                XmlElement root = doc.CreateElement("report");

                XmlElement subRoot;
                XmlElement child;

                // Null or empty values are left out of the file, but the aboutme and customer
                // elements are always written, possibly with no children.
                if (!string.IsNullOrEmpty(this.Logo))
                {
                    subRoot = doc.CreateElement("logo");
                    subRoot.InnerText = this.Logo;
                    root.AppendChild(subRoot);
                }

                subRoot = doc.CreateElement("aboutme");
                if (!string.IsNullOrEmpty(this.MyName))
                {
                    child = doc.CreateElement("name");
                    child.InnerText = this.MyName;
                    subRoot.AppendChild(child);
                }
                if (!string.IsNullOrEmpty(this.MyAddress))
                {
                    child = doc.CreateElement("address");
                    child.InnerText = this.MyAddress;
                    subRoot.AppendChild(child);
                }
                root.AppendChild(subRoot);

                subRoot = doc.CreateElement("customer");
                if (!string.IsNullOrEmpty(this.CustomerName))
                {
                    child = doc.CreateElement("name");
                    child.InnerText = this.CustomerName;
                    subRoot.AppendChild(child);
                }
                if (!string.IsNullOrEmpty(this.CustomerAddress))
                {
                    child = doc.CreateElement("address");
                    child.InnerText = this.CustomerAddress;
                    subRoot.AppendChild(child);
                }
                root.AppendChild(subRoot);
                
                if (!string.IsNullOrEmpty(this.Intro))
                {
                    subRoot = doc.CreateElement("intro");
                    subRoot.InnerText = this.Intro;
                    root.AppendChild(subRoot);
                }

                if (!string.IsNullOrEmpty(this.Outro))
                {
                    subRoot = doc.CreateElement("outro");
                    subRoot.InnerText = this.Outro;
                    root.AppendChild(subRoot);
                }
                
                return root;
            }

            // Gets the object from an XML element.
            public void FromXmlElement(XmlElement node)
            {
                // Name and address are read from the nested aboutme and customer elements;
                // SelectSingleNode returns only the first of each.
                XmlNode subRoot = node.SelectSingleNode("aboutme");

                if (subRoot != null)
                {
                    for (int i = 0; i < subRoot.ChildNodes.Count; i++)
                    {
                        switch (subRoot.ChildNodes.Item(i).Name)
                        {
                            case "name":
                                // Nodes are not cast to XmlElement here, so comments or other node
                                // types inside these groups are tolerated and skipped by name.
                                this.MyName = subRoot.ChildNodes.Item(i).InnerText;
                                break;
                            case "address":
                                this.MyAddress = subRoot.ChildNodes.Item(i).InnerText;
                                break;
                        }
                    }
                }


                subRoot = node.SelectSingleNode("customer");
                if (subRoot != null)
                {
                    for (int i = 0; i < subRoot.ChildNodes.Count; i++)
                    {
                        switch (subRoot.ChildNodes.Item(i).Name)
                        {
                            case "name":
                                this.CustomerName = subRoot.ChildNodes.Item(i).InnerText;
                                break;
                            case "address":
                                this.CustomerAddress = subRoot.ChildNodes.Item(i).InnerText;
                                break;
                        }
                    }
                }
                // Logo, intro and outro are direct children; an element missing from the file
                // leaves its property as it was, because SetDefaults resets nothing in this
                // struct.
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    subRoot = node.ChildNodes.Item(i);
                    switch (subRoot.Name)
                    {
                        case "logo":
                            this.Logo = subRoot.InnerText;
                            break;
                        case "intro":
                            this.Intro = subRoot.InnerText;
                            break;
                        case "outro":
                            this.Outro = subRoot.InnerText;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Visibility flags for table columns, stored as one bool element per column under a table
        /// element.
        /// </summary>
        public struct TableSettings
        {
            public bool DisplayRowsColumn;
            public bool DisplayLengthColumn;
            public bool DisplayAreaColumn;
            public bool DisplayCommentsColumn;
            public bool DisplayBeginCoordinateColumn;
            public bool DisplayCenterCoordinateColumn;
            public bool DisplayEndCoordinateColumn;
            public bool DisplayVar1Column;
            public bool DisplayVar2Column;
            public bool DisplaySampleCountColumn;
            public bool DisplayGffColumn;
            public bool DisplayMachineConfigColumn;

            // Sets all properties to some default values.
            public void SetDefaults()
            {
                // Row, length, area, comments and both var columns are shown by default; the
                // coordinate, sample count, gff and machine config columns are hidden.
                this.DisplayRowsColumn = true;
                this.DisplayLengthColumn = true;
                this.DisplayAreaColumn = true;
                this.DisplayCommentsColumn = true;
                this.DisplayBeginCoordinateColumn = false;
                this.DisplayCenterCoordinateColumn = false;
                this.DisplayEndCoordinateColumn = false;
                this.DisplayVar1Column = true;
                this.DisplayVar2Column = true;
                this.DisplaySampleCountColumn = false;
                this.DisplayGffColumn = false;
                this.DisplayMachineConfigColumn = false;
            }

            // Converts the object to XML
            public XmlElement ToXmlElement(XmlDocument doc)
            {
                // Create root element to be returned.
                XmlElement root = doc.CreateElement("table");
                // Create child elements
                XmlElement child = doc.CreateElement("row");
                // Element names such as row, remarks and var1 differ from the field names and must
                // stay identical to the case labels in FromXmlElement; element order does not
                // matter when reading.
                child.InnerText = this.DisplayRowsColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("length");
                child.InnerText = this.DisplayLengthColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("area");
                child.InnerText = this.DisplayAreaColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("remarks");
                child.InnerText = this.DisplayCommentsColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("beginCoordinate");
                child.InnerText = this.DisplayBeginCoordinateColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("centerCoordinate");
                child.InnerText = this.DisplayCenterCoordinateColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("endCoordinate");
                child.InnerText = this.DisplayEndCoordinateColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("sampleCount");
                child.InnerText = this.DisplaySampleCountColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("var1");
                child.InnerText = this.DisplayVar1Column.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("var2");
                child.InnerText = this.DisplayVar2Column.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("gff");
                child.InnerText = this.DisplayGffColumn.ToString();
                root.AppendChild(child);

                child = doc.CreateElement("machineConfig");
                child.InnerText = this.DisplayMachineConfigColumn.ToString();
                root.AppendChild(child);

                return root;
            }

            // Gets the object from an XML element.
            public void FromXmlElement(XmlElement node)
            {
                // A null node is accepted and leaves every flag unchanged; otherwise each child
                // must be an element whose text bool.Parse accepts.
                if (node != null)
                {
                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        XmlElement element = (XmlElement)node.ChildNodes.Item(i);
                        switch (element.Name)
                        {
                            case "row":
                                this.DisplayRowsColumn = bool.Parse(element.InnerText);
                                break;
                            case "length":
                                this.DisplayLengthColumn = bool.Parse(element.InnerText);
                                break;
                            case "area":
                                this.DisplayAreaColumn = bool.Parse(element.InnerText);
                                break;
                            case "remarks":
                                this.DisplayCommentsColumn = bool.Parse(element.InnerText);
                                break;
                            case "beginCoordinate":
                                this.DisplayBeginCoordinateColumn = bool.Parse(element.InnerText);
                                break;
                            case "centerCoordinate":
                                this.DisplayCenterCoordinateColumn = bool.Parse(element.InnerText);
                                break;
                            case "endCoordinate":
                                this.DisplayEndCoordinateColumn = bool.Parse(element.InnerText);
                                break;
                            case "sampleCount":
                                this.DisplaySampleCountColumn = bool.Parse(element.InnerText);
                                break;
                            case "var1":
                                this.DisplayVar1Column = bool.Parse(element.InnerText);
                                break;
                            case "var2":
                                this.DisplayVar2Column = bool.Parse(element.InnerText);
                                break;
                            case "gff":
                                this.DisplayGffColumn = bool.Parse(element.InnerText);
                                break;
                            case "machineConfig":
                                this.DisplayMachineConfigColumn = bool.Parse(element.InnerText);
                                break;
                        }
                    }
                }
            }
        }

        #region Private method.
        /// <summary>
        /// Writes a minimal file: the XML declaration, a comment and an empty settings root
        /// carrying the same major.minor version attribute that Save writes.
        /// </summary>
        private static void CreateEmptyFile(string settingsFile)
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            XmlTextWriter xtw = new XmlTextWriter(settingsFile, Encoding.UTF8);
            xtw.Formatting = Formatting.Indented;
            xtw.Indentation = 4;
            xtw.WriteStartDocument();
            xtw.WriteComment("Field Manager Settings");
            xtw.WriteStartElement("settings");
            xtw.WriteAttributeString("version", "", string.Format("{0}.{1}", version.Major, version.Minor));
            // The whitespace gives the root some content, so it is closed with a separate end tag
            // instead of being written as a self-closing element.
            xtw.WriteWhitespace(" ");
            xtw.WriteEndElement();
            // Close flushes and releases the file, so Load can open it as soon as the constructor
            // returns.
            xtw.Close();
        }
        #endregion
    }
}
