using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;

using Mivatix.Common;
using Mivatix.Crs;
using Mivatix.FM.Classes;
using Mivatix.Shp;

namespace Mivatix.FM
{
    /// <summary>
    /// The class is display independent. It contains all logic functions and calculations
    /// WARNING: this class is considered static all methodes are static.
    /// </summary>
    public class Controller
    {
        #region Enumerations
        /// <summary>
        /// Chooses the display path in refreshShownData: BingMap sends the data to the embedded
        /// browser's scripts, and any other value draws into MyMap. The members carry explicit
        /// numbers, so integers stored in settings or cast from elsewhere map onto these values
        /// unchanged.
        /// </summary>
        public enum MapType
        {
            Registration = 0,
            PictureMap = 1,
            BingMap = 2
        }

        /// <summary>
        /// Selects which sample attribute colors the coverage display through drawItem. None skips
        /// segment building entirely, and Lines draws plain lines in the browser instead of
        /// polygons widened by the work width. Types with no color case in the display code
        /// (SteerMode, OperationMode, WorkWidth) keep the starting red segment color; the drawn map
        /// then shows no legend, and the browser hides all graphs.
        /// </summary>
        public enum CoverageDataTypes
        {
            None,
            Height,
            Speed,
            Direction,
            NrSat,
            GPSMode,
            AtoB,
            DiffAge,
            Temperature,
            Humidity,
            Lines,
            SteerMode,
            OperationMode,
            WorkWidth
        }
        #endregion

        #region Fields
        /// <summary>
        /// -1 means no field is selected; SelectedField and the task lookups index MyKmlFields with
        /// this value, so it must be a valid index before any of them is read.
        /// </summary>
        private static int selectedFieldIndex = -1;
        /// <summary>
        /// -1 means no task is selected; SelectedTask then returns an empty TaskInfo instead of
        /// indexing the task list.
        /// </summary>
        private static int selectedTaskIndex = -1;
        /// <summary>
        /// Base folder for registration data: task files are looked up under TaskData\&lt;year&gt;
        /// below it, and coverage files in a Coverage folder next to it or inside it, with the
        /// folder itself as the last fallback.
        /// </summary>
        public static string MyFolder = @"c:\ObroRix\";
        /// <summary>
        /// Attribute that coverage drawing colors by; showCoverageInBrowser and
        /// DisplayCoverageInMap both branch on it, once for the legend and once per sample for the
        /// segment color.
        /// </summary>
        public static Controller.CoverageDataTypes drawItem = Controller.CoverageDataTypes.Height;
        /// <summary>
        /// Read by refreshShownData to pick between the browser path and the MyMap drawing path.
        /// </summary>
        public static MapType activeMapType = MapType.PictureMap;

        /// <summary>
        /// One hectare is 10,000 square metres, so multiplying an area in m² by this gives
        /// hectares; ExportPolygon applies the same factor as a division by 10000.
        /// </summary>
        public const float M_SQR_TO_HA = 0.0001f; // Square Meters to Hectares
        /// <summary>
        /// Start of the time window for the coverage displays: samples whose TimeStamp falls before
        /// it are left out of every drawn run, whatever filter is active.
        /// </summary>
        public static DateTime dateTimeStart = new DateTime(2000, 12, 31, 23, 59, 59);
        /// <summary>
        /// End of the same inclusive window; a sample passes when dateTimeStart &lt;= TimeStamp
        /// &lt;= dateTimeEnd, compared as DateTime values.
        /// </summary>
        public static DateTime dateTimeEnd = new DateTime(8000, 12, 31, 23, 59, 59);

        /// <summary>
        /// Gradient stops from low to high value for getColorForValue; seven colors give six equal
        /// intervals over the clamped range, so changing the count changes every interval width and
        /// the blend between stops.
        /// </summary>
        private static readonly Color[] ColorLegend = { Color.Violet,
                                                        Color.Blue,
                                                        Color.Cyan,
                                                        Color.Lime,
                                                        Color.Yellow,
                                                        Color.Orange,
                                                        Color.Red };

        /// <summary>
        /// When true, coverage drawing keeps only samples with SteerMode 1. It is tested before
        /// FilterOnOperationMode, so with both flags true the operation-mode filter is never
        /// reached for samples inside the time window.
        /// </summary>
        public static bool FilterOnAutoSteer = true;
        /// <summary>
        /// Applies only when the autosteer filter is off: then only samples with a non-zero
        /// WorkMode inside the time window are drawn.
        /// </summary>
        public static bool FilterOnOperationMode = true;

        /// <summary>
        /// Segment colors for the AtoB display: AtoB value 0 takes the Lime stop and 1 the Yellow
        /// stop; any other value keeps the color chosen for the previous sample.
        /// </summary>
        private static readonly Color MyColorToA = ColorLegend[3];
        private static readonly Color MyColorToB = ColorLegend[4];

        /// <summary>
        /// Segment colors for the Direction display: Direction 2 is drawn in the Lime stop as
        /// forward and 1 in the Violet stop as reverse; other values keep the previous sample's
        /// color.
        /// </summary>
        private static readonly Color MyColorForward = ColorLegend[3];
        private static readonly Color MyColorReverse = ColorLegend[0];

        /// <summary>
        /// Colors for part fields, picked by a running counter modulo the table length, so after
        /// seven part fields the sequence starts again.
        /// </summary>
        private static readonly Color[] ColorTable = { Color.Red,
                                                       Color.Orange,
                                                       Color.Green,
                                                       Color.Magenta,
                                                       Color.Blue,
                                                       Color.Cyan,
                                                       Color.Lime };

        public bool coverageDataAvailable = false;

        /// <summary>
        /// Shared drawing surface: every Display method replaces its lists or legend settings and
        /// then calls Update(true); it must be assigned before a field is selected, since the
        /// SelectedFieldIndex setter draws into it.
        /// </summary>
        public static Mivatix.FM.Classes.MapDrawing MyMap;
        /// <summary>
        /// Settings read for the default work width, the area conversion and unit, Douglas–Peucker
        /// reduction and its factor, the minimum length for line labels, and the LocalFolder used
        /// by the path properties.
        /// </summary>
        public static Mivatix.FM.Classes.Settings MySettings;
        /// <summary>
        /// Culture passed to the resource lookup in GetResourceString, so every message and label
        /// follows it.
        /// </summary>
        public static CultureInfo MyCultureInfo;
        /// <summary>
        /// When null, GetResourceString returns each key unchanged, so messages still show but as
        /// their resource names.
        /// </summary>
        public static System.Resources.ResourceManager MyResources;
        /// <summary>
        /// All loaded fields; SelectedFieldIndex is an index into this list, and loading results
        /// (lines, reference point, area, height grid) are written back into its entries.
        /// </summary>
        public static List<FieldInfo> MyKmlFields;

        /// <summary>
        /// Hosts the page whose script functions (drawField, drawPoi, drawTaskPoi, drawPolygon,
        /// drawLines, showGraph and the legend toggles) receive the text strings built by the show
        /// methods; its Document must be loaded before any of those calls.
        /// </summary>
        public static System.Windows.Forms.WebBrowser browser;

        /// <summary>
        /// Statistics of the coverage path from the last display call, each held as a
        /// PartCoverageSample with one value per attribute: scale factors here, then minimum,
        /// maximum, average and standard deviation below.
        /// </summary>
        private static PartCoverageSample sfValues;
        private static PartCoverageSample minValues;
        private static PartCoverageSample maxValues;
        private static PartCoverageSample avgValues;
        private static PartCoverageSample stdevValues;
        /// <summary>
        /// Tracks whether the previous sample belonged to an open run while coverage segments or
        /// runs are built; both coverage display methods reset it to false before their loops.
        /// </summary>
        private static bool previousSteerModeOn;
        
			#endregion

        #region Kernel Functions

        /// <summary>
        /// Maps val onto the ColorLegend gradient: it clamps to [min, max], scales to 0..1, finds
        /// the interval and blends that interval's two stops linearly per channel. Example with
        /// seven stops: a value a quarter of the way up gives valScaled 0.25, i = 1.5, ti = 1, k ≈
        /// 0.083 and factor 0.5, so Blue (0,0,255) and Cyan (0,255,255) blend into (0,127,255).
        /// </summary>
        private static Color getColorForValue(double val, double min, double max)
        {
            // NaN or infinite input gets black, a color outside the gradient, so such samples
            // stand apart from every valid value.
            if (double.IsNaN(val) || double.IsInfinity(val))
            {
                return Color.Black;
            }
            else
            {
                // Clamping keeps values beyond the legend at the end stops: anything above max is
                // drawn in the last color, anything below min in the first.
                if (val > max)
                    val = max;
                if (val < min)
                    val = min;
                // min >= val <= max
                double valScaled = (val - min) / (max - min);
                // Width of one interval on the 0..1 scale; with seven stops this is 1/6.
                double offset = 1.0 / (ColorLegend.Length - 1);
                double i = valScaled / offset;
                int ti = (int)Math.Truncate(i);
                double k = valScaled - (ti * offset);
                double factor = k / offset;
                // ti becomes the one-based index of the lower stop. At the top, valScaled 1 gives
                // i = 6 and ti = 7, and ti2 is capped at the array length, so both stops are the
                // last color and no index runs past the end.
                ti = Math.Max(1, ti + 1);
                int ti2 = Math.Min(ti + 1, ColorLegend.Length);
                Color color1 = ColorLegend[ti - 1];
                Color color2 = ColorLegend[ti2 - 1];
                int deltaR = color2.R - color1.R;
                int deltaG = color2.G - color1.G;
                int deltaB = color2.B - color1.B;
                double valR = color1.R + (deltaR * factor);
                double valG = color1.G + (deltaG * factor);
                double valB = color1.B + (deltaB * factor);
                // Default returned if building the color throws; in that case the exception text
                // is shown in a message box before returning.
                Color c = ColorLegend[0];
                try
                {
                    c = Color.FromArgb(255, (byte)valR, (byte)valG, (byte)valB);
                }
                catch (Exception ex)
                { MessageBox.Show(ex.ToString()); }
                return c;
            }
        }

        #region Properties
        /// <summary>
        /// Setting the index loads the field's reference lines (only once per field), clears any
        /// height map and redraws reference lines and points of interest. The index is stored first
        /// because each of those calls reads SelectedField through it.
        /// </summary>
        public static int SelectedFieldIndex 
        {
            set
            {
                selectedFieldIndex = value;
                LoadReferenceLines();
                MyMap.HeightMap = new List<MapDrawing.Point3D>();
                DisplayReferenceLinesInMap();
                DisplayPOIInMap();
            }
            get { return selectedFieldIndex; }
        }

        /// <summary>
        /// Setting the index loads that task's files unless already in memory and draws its part
        /// fields with the selected field's name, so a field must already be selected. Setting -1
        /// skips loading and draws the empty TaskInfo that SelectedTask returns.
        /// </summary>
        public static int SelectedTaskIndex 
        {
            set
            {
                selectedTaskIndex = value;
                LoadTaskData();
                DisplayTaskInMap(SelectedField.Name, SelectedTask, SelectedField.ReferencePoint);
            }
            get { return selectedTaskIndex; }
        }

        /// <summary>
        /// Reads and writes the MyKmlFields entry at SelectedFieldIndex; methods that change a
        /// field assign it back through the setter so the list keeps the change.
        /// </summary>
        public static FieldInfo SelectedField
        {
            get { return MyKmlFields[SelectedFieldIndex]; }
            set { MyKmlFields[SelectedFieldIndex] = value; }
        }

        /// <summary>
        /// Returns an empty TaskInfo when no task is selected; the setter has no such guard and
        /// needs a valid task index in a valid field.
        /// </summary>
        public static TaskInfo SelectedTask
        {
            get 
            {
                return SelectedTaskIndex == -1 ? new TaskInfo() : MyKmlFields[SelectedFieldIndex].Tasks[SelectedTaskIndex]; 
            }
            set { MyKmlFields[SelectedFieldIndex].Tasks[SelectedTaskIndex] = value; }
        }

        /// <summary>
        /// Work width of the selected task, falling back to the settings default when the task
        /// stores exactly 0. It indexes the task list directly, so a task must be selected.
        /// Example: a task width of 0 and a default of 3 give 3; a task width of 2.5 gives 2.5.
        /// </summary>
        public static float WorkWidth
        {
            get
            {
                float ww = MyKmlFields[SelectedFieldIndex].Tasks[SelectedTaskIndex].WorkWidth;
                if (ww == 0.0f)
                {
                    ww = MySettings.Measurement.DefaultWorkWidth;
                }
                return ww;
            }
        }

        /// <summary>
        /// Chooses, in both task displays, between drawing a part field's ConditionalLines (when
        /// that list is present) and its full travelled path.
        /// </summary>
        public static bool DisplayConditionalLines { get; set; }

        /// <summary>
        /// Each read builds the folder chain below LocalFolder and creates any level that is
        /// missing, so callers can write into the returned folder at once.
        /// </summary>
        public static string ImagePath
        {
            get
            {
                string path = System.IO.Path.Combine(MySettings.General.LocalFolder, "MIVATIX");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                path = System.IO.Path.Combine(path, "Settings");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                path = System.IO.Path.Combine(path, "Field Manager");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                path = System.IO.Path.Combine(path, "Images");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                return path;
            }
        }

        /// <summary>
        /// Same create-on-read pattern as ImagePath, ending at the Fields folder.
        /// </summary>
        public static string FieldPath
        {
            get
            {
                string path = System.IO.Path.Combine(MySettings.General.LocalFolder, "MIVATIX");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                path = System.IO.Path.Combine(path, "Fields");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                return path;
            }
        }

        /// <summary>
        /// Same create-on-read pattern, ending at the GFF folder.
        /// </summary>
        public static string GffPath
        {
            get
            {
                string path = System.IO.Path.Combine(MySettings.General.LocalFolder, "MIVATIX");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                path = System.IO.Path.Combine(path, "GFF");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                return path;
            }
        }

        /// <summary>
        /// Passes straight through to the map's Address in both directions.
        /// </summary>
        public static string GoogleAddress
        {
            get
            {
                return MyMap.Address;
            }
            set
            {
                MyMap.Address = value;
            }
        }
        #endregion

        /// <summary>
        /// this functions loads the file containing the reference points and calculates the tangent plane needed to convert from LLA/XYZ
        /// </summary>
        private static void LoadReferenceLines()
        {
            // Reads the selected field once into a local, fills it and writes it back through
            // SelectedField at the end; if reference lines are already present the method returns
            // before opening the file.
            FieldInfo selectedField = SelectedField;
            if (selectedField.ReferenceLinesLLA != null && selectedField.ReferenceLinesLLA.Count > 0)
            {
                //Reference Lines already available.
                return;
            }
            
            // The field KML holds a Folder named field whose Placemark with id 0 is the reference
            // point and whose Placemarks with larger ids are the reference lines, kept in document
            // order.
            XmlDocument doc = new XmlDocument();
            doc.Load(SelectedField.Path);
            XmlNode ndFld = doc.SelectSingleNode(@"/kml/Document/Folder[name='field']");
            XmlNode ndCon = ndFld.SelectSingleNode(@"Placemark[@id=0]");
            XmlNodeList ndLst = ndFld.SelectNodes(@"Placemark[@id>0]");

            // The reference point becomes the origin of the tangent plane used for every local XYZ
            // in this class, for lines, points of interest and recorded samples alike.
            selectedField.ReferencePoint = FromTuple(ndCon.SelectSingleNode("Point/coordinates").InnerText);
            selectedField.ReferenceLinesLLA = new List<Geodetic[]>();
            selectedField.ReferenceLinesXYZ = new List<Cartesian[]>();
            
            if (ndLst == null)
                return;
            for (int lnum = 0; lnum < ndLst.Count; lnum++)
            {
                selectedField.ReferenceLinesLLA.Add(FromLineString(ndLst[lnum].SelectSingleNode("LineString/coordinates").InnerText));
            }

            //CRS tangent plane
            CoordinateConverter crs = new CoordinateConverter(CoordinateType.Tangent);
            // The plane is set at the reference point before any conversion, so each Convert
            // returns coordinates relative to that point, and lines and points of interest share
            // one frame.
            crs.UpdateTangentPlane(selectedField.ReferencePoint);

            for (int lnum = 0; lnum < selectedField.ReferenceLinesLLA.Count; lnum++)
            {
                int liMax = selectedField.ReferenceLinesLLA[lnum].Length;
                Cartesian[] coords = new Cartesian[liMax];
                for (int li = 0; li < liMax; li++)
                {
                    coords[li] = crs.Convert(selectedField.ReferenceLinesLLA[lnum][li]);
                }
                selectedField.ReferenceLinesXYZ.Add(coords);
            }

            // Points of interest are already held in LLA on the field; here they get their XYZ in
            // the same frame as the reference lines.
            for (int i = 0; i < selectedField.PointsOfInterest.Length; i++)
            {
                selectedField.PointsOfInterest[i].XYZ = crs.Convert(selectedField.PointsOfInterest[i].LLA);
            }

            // When the first point of the first line equals the last point of the last line, the
            // lines are treated as one closed boundary and its area is computed. Example: lines
            // [A,B] and [B,C,A] give A, B, C after dropping each line's last point, then A again
            // closes the ring, so shared corners are not counted twice.
            if (selectedField.ReferenceLinesXYZ.Count > 0)
            {
                Cartesian coordFirst = selectedField.ReferenceLinesXYZ[0][0];
                int iLast = selectedField.ReferenceLinesXYZ.Count - 1;
                int liLast = selectedField.ReferenceLinesXYZ[iLast].Length - 1;
                Cartesian coordLast = selectedField.ReferenceLinesXYZ[iLast][liLast];
                
                if (coordFirst.Equals(coordLast))
                {
                    List<Cartesian> coords = new List<Cartesian>();
                    for (int l = 0; l < selectedField.ReferenceLinesXYZ.Count; l++)
                    {
                        for (int li = 0; li < selectedField.ReferenceLinesXYZ[l].Length - 1; li++)
                        {
                            coords.Add(selectedField.ReferenceLinesXYZ[l][li]);
                        }
                    }
                    coords.Add(coords[0]);

                    // ExportPolygon takes the absolute value of this stored area before converting
                    // it to hectares.
                    selectedField.Area = (float)CrsDefs.SignedPolygonArea(coords.ToArray());
                }
            }

            // Writes the filled field back so the list entry carries the loaded lines, reference
            // point, converted points of interest and area.
            SelectedField = selectedField;
        }

        /// <summary>
        /// Loads the coverage recording of the selected field. It looks for a Coverage folder one
        /// level above MyFolder, then inside MyFolder, then uses MyFolder itself, and needs .xml,
        /// .shp, .shx and .dbf files named after the coverage. Missing files end the call silently;
        /// a failing load shows an error.
        /// </summary>
        public static void LoadCoverageData()
        {
            if (SelectedFieldIndex == -1)
                return;

            // Find the folder for coverage data
            // first one up
            string folder = Path.Combine(MyFolder, "..", "Coverage");
            if (!Directory.Exists(folder))
            {
                // next try same folder
                folder = Path.Combine(MyFolder, "Coverage");
            }
            if (!Directory.Exists(folder))
            {
                // if not same the same as the pass
                folder = MyFolder;
            }

            if (!Directory.Exists(folder))
            {
                MessageBox.Show(Controller.GetResourceString("msgLocationRegistrationDoesNotExist"), Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                CoverageInfo coverageInfo = SelectedField.coverageInfo;
                string fileNameXml = Path.Combine(folder, coverageInfo.Name + ".xml");
                string fileNameShp = Path.Combine(folder, coverageInfo.Name + ".shp");
                string fileNameShx = Path.Combine(folder, coverageInfo.Name + ".shx");
                string fileNameDbf = Path.Combine(folder, coverageInfo.Name + ".dbf");

                if (!File.Exists(fileNameXml) || !File.Exists(fileNameShp) || !File.Exists(fileNameShx) || !File.Exists(fileNameDbf))
                {
                    return;
                }
                else
                {
                    // The && order matters: the XML step puts a fresh PartCoverage in place before
                    // LoadBinCoverage appends samples, and conversion to the local frame runs only
                    // when both steps return true.
                    if (loadCoverageXml(folder) && LoadBinCoverage(folder))
                    {
                        ConvertCoverageToLocalFrame();
                    }
                    else
                        MessageBox.Show("Something went wrong!", Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Reads coverage samples from a shapefile of measured points and its dBASE table, pairing
        /// point i with record i; a missing point list or a count mismatch returns false before any
        /// sample is added.
        /// </summary>
        private static bool LoadBinCoverage(string folder)
        {
            CoverageInfo cov = SelectedField.coverageInfo;

            string fileNameShp = Path.Combine(folder, cov.Name + ".shp");
            string fileNameDbf = Path.Combine(folder, cov.Name + ".dbf");

            ShapeFile sf = new ShapeFile();
            try { sf.Load(fileNameShp); }
            catch
            {
                string errormessage = Controller.GetResourceString("msgFailedToLoadFile") + " " + Path.GetFileName(fileNameShp);
                string errorcaption = Controller.GetResourceString("msgError");
                MessageBox.Show(errormessage, errorcaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            DbaseFile df = new DbaseFile();
            try { df.Load(fileNameDbf); }
            catch
            {
                string errormessage = Controller.GetResourceString("msgFailedToLoadFile") + " " + Path.GetFileName(fileNameDbf);
                string errorcaption = Controller.GetResourceString("msgError");
                MessageBox.Show(errormessage, errorcaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (sf.PointMs == null)
                return false;
            if (sf.PointMs.Count != df.RecordCount)
                return false;

            // Fallback date and time strings used when a table lacks those columns; they must
            // match the yyyyMMdd and HHmmss.f patterns parsed below.
            string sQuad = "20010101";
            string sTime = "120000.0";

            ASCIIEncoding enc = new ASCIIEncoding();
            CultureInfo provider = CultureInfo.InvariantCulture;
            for (int i = 0; i < sf.PointMs.Count; i++)
            {
                PointM pointM = sf.PointMs[i];
                DbaseFile.Record rec = df.Records[i];
                PartCoverageSample part = new PartCoverageSample();

                // Shapefile points store longitude in X, latitude in Y and height in M, with
                // angles in degrees; FromRadians takes latitude, longitude, height, so the order
                // swaps and the angles are converted to radians.
                part.LLA.FromRadians(new double[] { pointM.Y * (Math.PI / 180), pointM.X * (Math.PI / 180), pointM.M });

                // Byte 0 of a dBASE record is the deletion flag, so the first field starts at
                // offset 1 and each field is read as fixed-width ASCII of its declared length.
                int start = 1;
                for (int j = 0; j < df.FieldCount; j++)
                {
                    int lengthOfField = df.Fields[j].FieldLength;
                    string sField = enc.GetString(rec.RecordData, start, lengthOfField);

                    // Columns are matched by position, not by name: the table must list its fields
                    // in exactly this order. Decimal numbers are parsed with the invariant
                    // culture, so they need a point as separator.
                    switch (j)
                    {
                        case 0://"Quad"
                            sQuad = sField;
                            break;
                        case 1://"Time",
                            sTime = sField;
                            break;
                        case 2://"Heading"
                            part.Heading = float.Parse(sField, CultureInfo.InvariantCulture);
                            break;
                        case 3://"Speed"
                            part.Speed = float.Parse(sField, CultureInfo.InvariantCulture);
                            break;
                        case 4: //NrSV
                            // byte.Parse accepts the space padding of fixed-width fields but
                            // throws on empty text or values above 255; nothing here catches it,
                            // so such a record ends the load with the exception.
                            part.NrSV = byte.Parse(sField);
                            break;
                        case 5: //GpsMode
                            part.GpsMode = byte.Parse(sField);
                            break;
                        case 6://"DiffAge"
                            part.DiffAge = float.Parse(sField, CultureInfo.InvariantCulture);
                            break;
                        case 7://"Direction" 
                            part.Direction = byte.Parse(sField);
                            break;
                        case 8://"AtoB"
                            part.AtoB = byte.Parse(sField);
                            break;
                        case 9://"AutoSteer"        
                            part.SteerMode = byte.Parse(sField);
                            break;
                        case 10://"AmOn"       
                            part.WorkMode = byte.Parse(sField);
                            break;
                        case 11://"WorkWidth"
                            part.WorkWidth= float.Parse(sField, CultureInfo.InvariantCulture);
                            break;
                        case 12://"Temperature"
                            part.Temperature = float.Parse(sField, CultureInfo.InvariantCulture);
                            break;
                        case 13://"Humidity"
                            part.Humidity = byte.Parse(sField);
                            break;
                    }
                    start += lengthOfField;
                }
                // The date and time columns are joined with a space and parsed exactly; text in
                // another layout throws FormatException, which this method does not catch.
                part.TimeStamp = DateTime.ParseExact(String.Format("{0} {1}", sQuad, sTime), "yyyyMMdd HHmmss.f", provider);
                // Samples are appended in file order, which both coverage displays treat as travel
                // order when building runs and segments.
                SelectedField.coverageInfo.PartCoverage.TravelledPath.Add(part);
            }
            return true;
        }

        /// <summary>
        /// Checks that the XML file exists and parses, then gives the coverage a new
        /// PartCoverageInfo for LoadBinCoverage to fill.
        /// </summary>
        private static bool loadCoverageXml(string folder)
        {
            CoverageInfo cov = SelectedField.coverageInfo;

            string fileName = Path.Combine(folder, cov.Name + ".xml");
            if (!File.Exists(fileName))
                return false;

            XmlDocument doc = new XmlDocument();
            try { doc.Load(fileName); }
            catch
            {
                string errormessage = Controller.GetResourceString("msgFailedToLoadFile") + " " + Path.GetFileName(fileName);
                string errorcaption = Controller.GetResourceString("msgError");
                MessageBox.Show(errormessage, errorcaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            XmlElement ndRoot = (XmlElement)doc.SelectSingleNode("cov");
            cov.PartCoverage = new PartCoverageInfo();

            return true;
        }

        /// <summary>
        /// Sets XYZ on each coverage sample in the field's tangent plane and writes the sample back
        /// into the list so the stored entry carries it; DisplayCoverageInMap reads XYZ from these
        /// entries.
        /// </summary>
        private static void ConvertCoverageToLocalFrame()
        {
            CoordinateConverter crs = new CoordinateConverter(CoordinateType.Tangent);
            crs.UpdateTangentPlane(SelectedField.ReferencePoint);
            for (int j = 0; j < SelectedField.coverageInfo.PartCoverage.TravelledPath.Count; j++)
            {
                PartCoverageSample sample = SelectedField.coverageInfo.PartCoverage.TravelledPath[j];
                sample.XYZ = crs.Convert(sample.LLA);
                SelectedField.coverageInfo.PartCoverage.TravelledPath[j] = sample;
            }
        }

        /// <summary>
        /// Delete a task from the field.kml file.
        /// </summary>
        /// <param name="kmlFile">the kml to search in.</param>
        /// <param name="taskId">the id of the task to delete.</param>
        public static void DeleteTaskFromField(string kmlFile, string taskId)
        {
            // Loads the field KML, removes the Task element with the matching id attribute from
            // the Folder named tasks, and saves. The file is saved in every case, so an unknown id
            // or a missing folder only logs to the console and writes the document back as loaded.
            XmlDocument doc = new XmlDocument();
            doc.Load(kmlFile);

            XmlNode ndTsk = doc.SelectSingleNode("/kml/Document/Folder[name='tasks']");
            if  (ndTsk != null)
            {
                XmlNode ndThis = ndTsk.SelectSingleNode(string.Format("Task[@id=\"{0}\"]", taskId));
                if (ndThis != null)
                {
                    ndTsk.RemoveChild(ndThis);
                }
                else
                {
                    Console.WriteLine("Can't find task node: " + taskId);
                }
            }
            else
            {
                Console.WriteLine("Can't find the tasks folder in " + kmlFile);
            }

            doc.Save(kmlFile);
        }

        /// <summary>
        /// Delete a taskdata files with specific Id and DateTime Created from disk.
        /// </summary>
        /// <param name="taskId">the id of the task to delete.</param>
        /// <param name="year">the year the task was created.</param>
        public static void DeleteTaskData(string year, string taskId)
        {
            // Files live under MyFolder\TaskData\<year>\<taskId>, the same layout LoadTaskData
            // reads; each of the four files is deleted only if present, so a partial set is
            // removed without error.
            string folder = Path.Combine(MyFolder, "TaskData", year);
            string fileNameXml = Path.Combine(folder, taskId + ".xml");
            string fileNameShp = Path.Combine(folder, taskId + ".shp");
            string fileNameShx = Path.Combine(folder, taskId + ".shx");
            string fileNameDbf = Path.Combine(folder, taskId + ".dbf");

            if (File.Exists(fileNameXml))
                File.Delete(fileNameXml);
            if (File.Exists(fileNameShp))
                File.Delete(fileNameShp);
            if (File.Exists(fileNameShx))
                File.Delete(fileNameShx);
            if (File.Exists(fileNameDbf))
                File.Delete(fileNameDbf);
        }
        #endregion

        #region XML+BIN
        /// <summary>
        /// Loads the selected task's registration: the folder comes from the year of the task's
        /// Created date, all four files must be present, and a task whose PartFields are already
        /// filled is not reloaded. XML is read before the binary files because LoadBin places
        /// samples into the part fields LoadXml creates.
        /// </summary>
        private static void LoadTaskData()
        {
            if (SelectedTaskIndex == -1)
                return;

            string folder = Path.Combine(MyFolder, "TaskData", SelectedTask.Created.Year.ToString());
            if (!Directory.Exists(folder))
            {
                MessageBox.Show(Controller.GetResourceString("msgLocationRegistrationDoesNotExist"), Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                string fileNameXml = Path.Combine(folder, SelectedTask.ID + ".xml");
                string fileNameShp = Path.Combine(folder, SelectedTask.ID + ".shp");
                string fileNameShx = Path.Combine(folder, SelectedTask.ID + ".shx");
                string fileNameDbf = Path.Combine(folder, SelectedTask.ID + ".dbf");

                if (!File.Exists(fileNameXml) || !File.Exists(fileNameShp) || !File.Exists(fileNameShx) || !File.Exists(fileNameDbf))
                {
                    MessageBox.Show(Controller.GetResourceString("msgOneMoreRegistrationFilesMissing"), Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // This reuse check comes after the file checks, so missing files are still
                    // reported for a task already in memory.
                    if (SelectedTask.PartFields != null && SelectedTask.PartFields.Count > 0)
                        return;

                    // Both loaders show their own messages on failure; this message is shown in
                    // addition when either returns false, and the local-frame conversion is
                    // skipped.
                    if (LoadXml(folder) && LoadBin(folder))
                    {
                        ConvertTaskToLocalFrame();
                    }
                    else MessageBox.Show(Controller.GetResourceString("msgErrorLoadingRegistrationFiles"), Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Reads task metadata from &lt;id&gt;.xml: the Task root's first attribute must equal the
        /// task ID, the Implement element supplies name and work width, and each PartField element
        /// becomes one PartFieldInfo in document order.
        /// </summary>
        private static bool LoadXml(string folder)
        {
            TaskInfo tsk = SelectedTask;

            string fileName = Path.Combine(folder, tsk.ID + ".xml");
            if (!File.Exists(fileName))
                return false;

            XmlDocument doc = new XmlDocument();
            try { doc.Load(fileName); }
            catch
            {
                string msg = Controller.GetResourceString("msgFailedToLoadFile") + " " + Path.GetFileName(fileName);
                string msg_title = Controller.GetResourceString("msgError");
                MessageBox.Show(msg, msg_title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // A file without a Task root or without attributes is rejected before the id
            // comparison, which reads Attributes[0].
            XmlElement ndRoot = (XmlElement)doc.SelectSingleNode("Task");
            if (ndRoot == null)
                return false;
            if (!ndRoot.HasAttributes)
                return false;

            // Only the first attribute is compared, so the id must be the first attribute written
            // on the Task element.
            if (!tsk.ID.Equals(ndRoot.Attributes[0].Value))
            {
                MessageBox.Show(Controller.GetResourceString("msgIdMismatchBetweenXmlAndKmlFile"), Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            for (int i = 0; i < ndRoot.ChildNodes.Count; i++)
            {
                switch (ndRoot.ChildNodes[i].Name.ToLower())
                {
                    case "name":
                        break;
                    case "created":
                        break;
                    case "updated":
                        break;
                    case "areaunit":
                        break;
                }
            }

            // The //Implement path searches the whole document, so the first Implement element
            // found anywhere is used.
            XmlNode ndImp = doc.SelectSingleNode(@"//Implement");
            if (ndImp != null)
            {
                for (int i = 0; i < ndImp.ChildNodes.Count; i++)
                {
                    string nName = ndImp.ChildNodes[i].Name.ToLower();
                    string nText = ndImp.ChildNodes[i].InnerText;

                    switch (nName)
                    {
                        case "name":
                            tsk.ImplementName = nText;
                            break;
                        case "workwidth":
                            // A work width of 0 stored here makes WorkWidth fall back to the
                            // settings default.
                            tsk.WorkWidth = float.Parse(nText, CultureInfo.InvariantCulture);
                            break;
                        case "switch":
                            break;
                    }
                }
            }

            //Create the part fields structure
            XmlNodeList nodeList = doc.SelectNodes(@"//PartField");
            if (nodeList != null)
            {
                // The part field list is rebuilt from scratch, and its order fixes the index
                // LoadBin uses: the first PartField element is index 0.
                tsk.PartFields = new List<PartFieldInfo>();
                for (int i = 0; i < nodeList.Count; i++)
                {
                    tsk.PartFields.Add(ParsePartFieldNode(nodeList[i]));
                }
            }

            // Writes the filled task back so the field's task list holds the parsed implement and
            // part fields.
            SelectedTask = tsk;
            return true;
        }

        /// <summary>
        /// Reads the task samples from &lt;id&gt;.shp and &lt;id&gt;.dbf, pairing point i with
        /// record i; column 0 of each record gives the index of the part field the sample belongs
        /// to.
        /// </summary>
        private static bool LoadBin(string folder)
        {
            string fileNameShp = Path.Combine(folder, SelectedTask.ID + ".shp");
            string fileNameDbf = Path.Combine(folder, SelectedTask.ID + ".dbf");

            ShapeFile sf = new ShapeFile();
            try
            {
                sf.Load(fileNameShp);
            }
            catch
            {
                string errormessage = Controller.GetResourceString("msgFailedToLoadFile") + " " + Path.GetFileName(fileNameShp);
                string errorcaption = Controller.GetResourceString("msgError");
                MessageBox.Show(errormessage, errorcaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            DbaseFile df = new DbaseFile();
            try
            {
                df.Load(fileNameDbf);
            }
            catch
            {
                string errormessage = Controller.GetResourceString("msgFailedToLoadFile") + " " + Path.GetFileName(fileNameDbf);
                string errorcaption = Controller.GetResourceString("msgError");
                MessageBox.Show(errormessage, errorcaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (sf.PointMs == null)
                return false;
            if (sf.PointMs.Count != df.RecordCount)
                return false;

            // Declared outside the loop like the date and time strings; each record's columns
            // overwrite them before they are used.
            int partfieldnumber = 0;
            string sQuad = "20010101";
            string sTime = "120000.0";

            ASCIIEncoding enc = new ASCIIEncoding();
            CultureInfo provider = CultureInfo.InvariantCulture;
            for (int i = 0; i < sf.PointMs.Count; i++)
            {
                PointM pointM = sf.PointMs[i];
                DbaseFile.Record rec = df.Records[i];
                PartFieldSample part = new PartFieldSample();

                // Same layout as in the coverage reader: X is longitude, Y latitude and M height,
                // converted from degrees to radians.
                part.LLA.FromRadians(new double[] { pointM.Y * (Math.PI / 180), pointM.X * (Math.PI / 180), pointM.M });

                int start = 1;
                for (int j = 0; j < df.FieldCount; j++)
                {
                    int lengthOfField = df.Fields[j].FieldLength;
                    string sField = enc.GetString(rec.RecordData, start, lengthOfField);

                    // Column positions differ from the coverage table: here column 0 is the part
                    // field number and date and time follow it; the table must keep this order.
                    switch (j)
                    {
                        case 0://part field number
                            partfieldnumber = int.Parse(sField);
                            break;
                        case 1://"Quad"
                            sQuad = sField;
                            break;
                        case 2://"Time"
                            sTime = sField;
                            break;
                        case 3: //NrSV
                            part.NrSV = byte.Parse(sField);
                            break;
                        case 4: //GpsMode
                            part.GpsMode = byte.Parse(sField);
                            break;
                        case 5://"AutoSteer"
                            part.SteeringMode = byte.Parse(sField);
                            break;
                        case 6://"AmOn"
                            part.OperationMode = byte.Parse(sField);
                            break;
                        case 7://"GridRow"
                            part.RowNumber = int.Parse(sField);
                            break;
                        case 8://"Rating"
                            part.Rating = float.Parse(sField, CultureInfo.InvariantCulture);
                            break;     
                        case 9://"Var1"
                            part.Var1 = float.Parse(sField, CultureInfo.InvariantCulture);
                            break;
                        case 10://"Var2"
                            part.Var2 = float.Parse(sField, CultureInfo.InvariantCulture);
                            break;
                        case 11://"Status"
                            // The stored byte is cast to TaskStatus without a range check, so an
                            // unknown number becomes an unnamed enum value.
                            part.Status = (TaskStatus)byte.Parse(sField);
                            break;
                    }
                    start += lengthOfField;
                }
                part.TimeStamp = DateTime.ParseExact(String.Format("{0} {1}", sQuad, sTime), "yyyyMMdd HHmmss.f", provider);
                // Example: with three PartField elements in the XML, numbers 0 to 2 are accepted
                // and a sample numbered 3 is dropped with a console message.
                if (partfieldnumber < SelectedTask.PartFields.Count)
                {
                    SelectedTask.PartFields[partfieldnumber].TravelledPath.Add(part);
                }
                else
                {
                    Console.WriteLine("Different number of partfields in BIN and XML files.");
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one PartFieldInfo from a PartField element: its first attribute is the integer
        /// ID, property children become name/value pairs, and a comment child sets Comment, which
        /// stays empty otherwise.
        /// </summary>
        private static PartFieldInfo ParsePartFieldNode(XmlNode node)
        {
            PartFieldInfo info = new PartFieldInfo();
            info.Comment = "";

            // int.Parse throws if the first attribute is not an integer; the exception is not
            // caught here or in LoadXml.
            info.ID = int.Parse(node.Attributes[0].InnerText);
            info.Properties = new List<PartFieldProperty>();
            info.TravelledPath = new List<PartFieldSample>();

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                switch (node.ChildNodes[i].Name.ToLower())
                {
                    case "property":
                        info.Properties.Add(ParsePartFieldPropertyNode(node.ChildNodes[i]));
                        break;
                    case "comment":
                        info.Comment = node.ChildNodes[i].InnerText;
                        break;
                    case "start":
                        break;
                    case "stop":
                        break;
                }
            }
            return info;
        }

        /// <summary>
        /// The first attribute is the property name and the element text its value; ExportTaskToCsv
        /// later writes these names and values as columns.
        /// </summary>
        private static PartFieldProperty ParsePartFieldPropertyNode(XmlNode node)
        {
            return new PartFieldProperty() { Name = node.Attributes[0].Value, Value = node.InnerText };
        }

        /// <summary>
        /// Converts every sample of every part field into the field's tangent plane and derives
        /// each part field's area as travelled length times WorkWidth, adding area and time into
        /// the task totals. Example: a 200 m path with a 3 m width gives 600 m²; with an
        /// AreaConversion of 10000 the task total grows by 0.06.
        /// </summary>
        private static void ConvertTaskToLocalFrame()
        {
            // Get the lat and lon from default field 
            FieldInfo ft = SelectedField;
            // A field whose reference lines were never loaded may lack a valid reference point; it
            // is read from the KML here so the plane below has an origin.
            if (!ft.ReferencePoint.IsValid)
            {
                GetFieldReferencePoint();
            }

            CoordinateConverter crs = new CoordinateConverter(CoordinateType.Tangent);
            crs.UpdateTangentPlane(SelectedField.ReferencePoint);

            // the totals: each part field's travelled length times the work width, and its time
            TaskInfo tsk = SelectedTask;
            for (int i = 0; i < SelectedTask.PartFields.Count; i++)
            {
                Cartesian[] travelled = new Cartesian[SelectedTask.PartFields[i].TravelledPath.Count];
                for (int j = 0; j < SelectedTask.PartFields[i].TravelledPath.Count; j++)
                {
                    PartFieldSample sample = SelectedTask.PartFields[i].TravelledPath[j];
                    sample.XYZ = crs.Convert(sample.LLA);
                    // Written back so the stored sample carries XYZ; the travelled array gets the
                    // same point for the length calculation.
                    SelectedTask.PartFields[i].TravelledPath[j] = sample;
                    travelled[j] = sample.XYZ;
                }
                PartFieldInfo part = tsk.PartFields[i];
                part.Area = (float)(CrsDefs.LineLength(travelled) * WorkWidth);
                tsk.PartFields[i] = part;
                // The totals are added to whatever the task already holds; they are not reset in
                // this method.
                tsk.TotalDuration += part.TotalTime;
                tsk.TotalArea += part.Area / MySettings.Measurement.AreaConversion;
            }
            SelectedTask = tsk;
        }

        /// <summary>
        /// Updates the map with the given points of interest.
        /// </summary>
        private static void DisplayPOIInMap()
        {
            // Rebuilds the map's point-of-interest list from the selected field and switches the
            // height map display off before redrawing.
            MyMap.POIs = new List<MapDrawing.PointOfInterest>();
            MyMap.DisplayHeightMap = false;

            for (int i = 0; i < SelectedField.PointsOfInterest.Length; i++)
            {
                MapDrawing.PointOfInterest pt = new MapDrawing.PointOfInterest();
                pt.Point.X = (float)SelectedField.PointsOfInterest[i].XYZ.X;
                pt.Point.Y = (float)SelectedField.PointsOfInterest[i].XYZ.Y;
                pt.Point.Z = (float)SelectedField.PointsOfInterest[i].XYZ.Z;

                // Only the names Red, Cyan, Orange, Green and Blue are matched, case-sensitively;
                // any other name leaves the point's color at its default.
                if (SelectedField.PointsOfInterest[i].Color.Equals("Red"))
                {
                    pt.Color = Color.Red;
                }
                if (SelectedField.PointsOfInterest[i].Color.Equals("Cyan"))
                {
                    pt.Color = Color.Cyan;
                }
                if (SelectedField.PointsOfInterest[i].Color.Equals("Orange"))
                {
                    pt.Color = Color.Orange;
                }
                if (SelectedField.PointsOfInterest[i].Color.Equals("Green"))
                {
                    pt.Color = Color.Green;
                }
                if (SelectedField.PointsOfInterest[i].Color.Equals("Blue"))
                {
                    pt.Color = Color.Blue;
                }
                pt.Description = SelectedField.PointsOfInterest[i].Description;
                pt.Name = SelectedField.PointsOfInterest[i].Name;
                pt.Size = Convert.ToInt32(SelectedField.PointsOfInterest[i].Scale);
                MyMap.POIs.Add(pt);
            }

            MyMap.Update(true);
        }

        /// <summary>
        /// Draws each reference line in DodgerBlue and labels two-point lines with heading and
        /// length when longer than MinimumDistanceLineLabel. Example: points (0,0) and (100,100)
        /// give distance 141.42 and heading π/4, so the label reads 45.000° above 141.42m.
        /// </summary>
        public static void DisplayReferenceLinesInMap()
        {
            MyMap.ReferenceLines = new List<MapDrawing.Line>();
            MyMap.DisplayHeightMap = false;

            for (int i = 0; i < SelectedField.ReferenceLinesXYZ.Count; i++)
            {
                MapDrawing.Line referenceLine = new MapDrawing.Line()
                {
                    LineColor = Color.DodgerBlue,
                    Points = new List<Cartesian>()
                };

                for (int j = 0; j < SelectedField.ReferenceLinesXYZ[i].Length; j++)
                {
                    referenceLine.Points.Add(SelectedField.ReferenceLinesXYZ[i][j]);
                }

                // Only straight two-point lines get a label; multi-point lines are drawn without
                // one.
                if (referenceLine.Points.Count == 2)
                {
                    double distance = CrsDefs.Distance2D(referenceLine.Points[0], referenceLine.Points[1]);
                    double heading = LineHeading(referenceLine.Points[0], referenceLine.Points[1]);

                    if (distance > MySettings.Measurement.MinimumDistanceLineLabel)
                    {
                        referenceLine.Label = string.Format("{0:F3}°\r\n{1:F2}m", heading * Constants.RAD2DEG, distance);
                    }
                }
                MyMap.ReferenceLines.Add(referenceLine);
            }

            MyMap.Title = SelectedField.Name;
            MyMap.Update(true);
        }

        /// <summary>
        /// Returns the bearing of the segment p1→p2 in radians, measured from +Y toward +X.
        /// Example: dX 1, dY 0 gives π/2; dX -1, dY 0 gives Atan2 = -π/2, and adding 2π then taking
        /// the remainder turns it into 3π/2, so results stay in [0, 2π).
        /// </summary>
        public static double LineHeading(Cartesian p1, Cartesian p2)
        {
            double dX = p2.X - p1.X;
            double dY = p2.Y - p1.Y;

            double angle = Math.Atan2(dX,dY); // North is 0
            return (angle + (2.0 * Math.PI)) % (2.0 * Math.PI);
        }

        /// <summary>
        /// Turns a centre line into a closed outline of width workWidth: the left edge fills slots
        /// 0..n-1 forward and the right edge fills slots 2n-1..n, so walking the array goes up one
        /// side and back down the other. Each segment's offset is half the width along its
        /// left-hand normal (-dy, dx).
        /// </summary>
        public static Geodetic[] LineToPolygonConverter(Geodetic[] line, double workWidth)
        {
            //Result array
            Geodetic[] result = new Geodetic[line.Length * 2];
            Cartesian[] polyLineXyz = new Cartesian[line.Length * 2];
            Cartesian[] polygonXYZ = new Cartesian[line.Length * 2];
            if (line.Length < 1)
            {
                return result;
            }

            CoordinateConverter crs = new CoordinateConverter(CoordinateType.Tangent);

            for (int x = 0; x < line.Length; x++)
            {
                polyLineXyz[x] = crs.Convert(line[x]);
            }

            // Each segment writes both of its end points on both sides, so at interior vertices
            // the later segment's offsets replace the earlier ones. Example, a north-going line
            // with width 4: dx 0, dy 1 give vecX 2 and vecY 0, so left points lie 2 west and right
            // points 2 east.
            for (int x = 0; x < line.Length - 1; x++)
            {
                double dx = polyLineXyz[x + 1].X - polyLineXyz[x].X;
                double dy = polyLineXyz[x + 1].Y - polyLineXyz[x].Y;
                double norm = Math.Sqrt(dx * dx + dy * dy);

                // Zero-length segments (repeated points) are skipped to avoid dividing by zero;
                // their slots keep whatever a neighbouring segment wrote there, or the default
                // value if none did.
                if (norm > 0.0)
                {
                    dx /= norm;
                    dy /= norm;

                    double vecX = 0.5 * workWidth * dy;
                    double vecY = 0.5 * workWidth * dx;

                    polygonXYZ[x].X = polyLineXyz[x].X - vecX;
                    polygonXYZ[x].Y = polyLineXyz[x].Y + vecY;
                    polygonXYZ[x+1].X = polyLineXyz[x+1].X - vecX;
                    polygonXYZ[x+1].Y = polyLineXyz[x+1].Y + vecY;

                    polygonXYZ[polyLineXyz.Length - 1 - x - 1].X = polyLineXyz[x + 1].X + vecX;
                    polygonXYZ[polyLineXyz.Length - 1 - x - 1].Y = polyLineXyz[x + 1].Y - vecY;
                    polygonXYZ[polyLineXyz.Length - 1 - x].X = polyLineXyz[x].X + vecX;
                    polygonXYZ[polyLineXyz.Length - 1 - x].Y = polyLineXyz[x].Y - vecY;
                }
            }

            // Each outline point is turned back into geodetic coordinates with the same converter,
            // giving 2n points for an n-point line.
            for (int x = 0; x < polygonXYZ.Length; x++)
            {
                result[x] = crs.InverseTangentPlane(polygonXYZ[x]);
            }
            return result;
        }

        /// <summary>
        /// Redraws the selected field's coverage on the active map type: the browser gets the field
        /// outline and the coverage strings, the drawn map gets the coverage segments.
        /// </summary>
        public static void refreshShownData()
        {
            if (activeMapType == MapType.BingMap)
            {
                showFieldInBrowser();
                showCoverageInBrowser( SelectedField.coverageInfo.PartCoverage);
            }
            else
            {
                DisplayCoverageInMap(SelectedField.Name, SelectedField.coverageInfo.PartCoverage);
            }
        }

        /// <summary>
        /// Sends the reference point, the boundary and the points of interest to the page scripts
        /// as text. Numbers use en-US formatting, so the decimal separator is a point and cannot
        /// clash with the commas between values.
        /// </summary>
        public static void showFieldInBrowser()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(SelectedField.ReferencePoint.ToDegrees()[0].ToString(CultureInfo.GetCultureInfo("en-US")) + "," + SelectedField.ReferencePoint.ToDegrees()[1].ToString(CultureInfo.GetCultureInfo("en-US")));

            StringBuilder boundaryBuilder = new StringBuilder();     
            // Produces lat,lon, pairs for every point of every reference line in one flat string
            // with a trailing comma; it loops over the XYZ lines' lengths and reads the LLA lines,
            // which LoadReferenceLines builds with the same shape.
            for (int j = 0; j < SelectedField.ReferenceLinesXYZ.Count; j++)
            {
                for (int i1 = 0; i1 < SelectedField.ReferenceLinesXYZ[j].Length; i1++)
                {
                    boundaryBuilder.AppendFormat("{0},{1},", SelectedField.ReferenceLinesLLA[j][i1].ToDegrees()[0].ToString(CultureInfo.GetCultureInfo("en-US")), SelectedField.ReferenceLinesLLA[j][i1].ToDegrees()[1].ToString(CultureInfo.GetCultureInfo("en-US")));
                }
            }

            // drawField receives two arguments: the reference point as lat,lon and the flat
            // boundary string.
            browser.Document.InvokeScript("drawField", new object[] { builder.ToString(), boundaryBuilder.ToString() });

            //show pois
            string result = "";
            foreach (POIInfo info in SelectedField.PointsOfInterest)
            {
                string loc = info.LLA.ToDegrees()[0].ToString(CultureInfo.GetCultureInfo("en-US")) + "," + info.LLA.ToDegrees()[1].ToString(CultureInfo.GetCultureInfo("en-US"));
                // Each point of interest becomes lat,lon,color,description; entries are separated
                // by semicolons.
                result += loc + "," + info.Color + "," + info.Description + ";";
            }

            // The last semicolon is removed and drawPoi is called only when more than ten
            // characters were built, so an empty list makes no call.
            if (result.Length > 10)
            {
                result = result.Remove(result.Length - 1);
                browser.Document.InvokeScript("drawPoi", new object[] { result });
            }

        }

        /// <summary>
        /// Draws the field, then the selected task in the browser: one marker per part field at its
        /// first sample, labelled with a running number, and one colored polygon per part field
        /// built from its path (or its ConditionalLines when DisplayConditionalLines is on) widened
        /// by WorkWidth.
        /// </summary>
        public static void showRegistrationInBrowser()
        {
            showFieldInBrowser();

            List<List<Geodetic>> lines = new List<List<Geodetic>>();
            List<Geodetic> points = new List<Geodetic>();
            List<Color> polyColors = new List<Color>();
            StringBuilder builder = new StringBuilder();

            int partNumber = 1;

            //polygons
            if (SelectedTask.PartFields != null)
            {
                // Part fields with no path or fewer than two samples are skipped and use up
                // neither a number nor a color.
                foreach (PartFieldInfo info in SelectedTask.PartFields)
                {
                    if (info.TravelledPath == null)
                    {
                        continue;
                    }
                    if (info.TravelledPath.Count < 2)
                    {
                        continue;
                    }

                    if (info.ConditionalLines != null && DisplayConditionalLines)
                    {
                        foreach (Cartesian[] line in info.ConditionalLines)
                        {
                            if (line.Length == 0)
                                continue;

                            Cartesian[] cartesians;
                            if (MySettings.Map.DouglasReduction)
                            {
                                cartesians = CrsDefs.DouglasPeuckerReduction(line, MySettings.Map.ReductionFactor);
                            }
                            else
                            {
                                cartesians = line;
                            }

                            // Conditional lines are already in the tangent plane, so they only
                            // need the inverse conversion to geodetic; the travelled path below
                            // goes forward to XYZ first so the reduction works in plane
                            // coordinates.
                            CoordinateConverter crs = new CoordinateConverter(CoordinateType.Tangent);
                            crs.UpdateTangentPlane(SelectedField.ReferencePoint);

                            for (int i = 0; i < cartesians.Length; i++)
                            {
                                points.Add(crs.InverseTangentPlane(cartesians[i]));
                            }
                        }
                    }
                    else
                    {
                        Cartesian[] cartesian = new Cartesian[info.TravelledPath.Count];

                        CoordinateConverter crs = new CoordinateConverter(CoordinateType.Tangent);
                        crs.UpdateTangentPlane(SelectedField.ReferencePoint);

                        for (int i = 0; i < info.TravelledPath.Count; i++)
                        {
                            cartesian[i] = crs.Convert(info.TravelledPath[i].LLA);
                        }

                        if (MySettings.Map.DouglasReduction)
                        {
                            cartesian = CrsDefs.DouglasPeuckerReduction(cartesian, MySettings.Map.ReductionFactor);
                        }
                        for (int i = 0; i < cartesian.Length; i++)
                        {
                            points.Add(crs.InverseTangentPlane(cartesian[i]));
                        }
                    }
                    // The finished point list is stored and a new one started, so each drawn part
                    // field adds exactly one list and one color.
                    lines.Add(points);
                    points = new List<Geodetic>();

                    // partNumber starts at 1, so the first drawn part field gets ColorTable[1],
                    // Orange, and the eighth wraps back to Orange because 8 % 7 = 1.
                    polyColors.Add(ColorTable[partNumber % ColorTable.Length]);

                    // Marker entries take the form lat;lon;number and are separated by '|'; the
                    // last '|' is removed before drawTaskPoi is called, which happens even with an
                    // empty string.
                    builder.Append(info.TravelledPath[0].LLA.ToDegrees()[0].ToString(CultureInfo.GetCultureInfo("en-US")));
                    builder.Append(";");
                    builder.Append(info.TravelledPath[0].LLA.ToDegrees()[1].ToString(CultureInfo.GetCultureInfo("en-US")));
                    builder.Append(";");
                    builder.Append(partNumber);
                    builder.Append("|");
                    partNumber++;
                }

                //points
                if (builder.Length > 0)
                    builder.Remove(builder.Length-1,1);
                browser.Document.InvokeScript("drawTaskPoi", new object[] { builder.ToString() });
                builder = new StringBuilder();
                for (int l = 0; l < lines.Count; l++)
                {
                    if (lines[l].Count > 1)
                    {
                        // Polygon entries take the form R,G,B;lat,lon;lat,lon…, one per part field
                        // and separated by '|'; invalid outline points are left out, and lists
                        // with one point are skipped.
                        Geodetic[] poly = LineToPolygonConverter(lines[l].ToArray(), WorkWidth);
                        builder.Append(polyColors[l].R); builder.Append(",");
                        builder.Append(polyColors[l].G); builder.Append(",");
                        builder.Append(polyColors[l].B); builder.Append(";");
                        for (int i = 0; i < poly.Length; i++)
                        {
                            if (poly[i].IsValid)
                            {
                                builder.Append(poly[i].ToDegrees()[0].ToString(CultureInfo.GetCultureInfo("en-US"))); builder.Append(",");
                                builder.Append(poly[i].ToDegrees()[1].ToString(CultureInfo.GetCultureInfo("en-US"))); builder.Append(";");
                            }
                        }
                        builder.Remove(builder.Length-1,1); builder.Append("|");
                    }
                }
                // drawPolygon is called only when the built text is longer than ten characters,
                // after the final '|' is removed.
                if (builder.Length > 10)
                {
                    builder.Remove(builder.Length - 1, 1);
                    browser.Document.InvokeScript("drawPolygon", new object[] { builder.ToString() });
                }
            }
        }

        /// <summary>
        /// Shows the coverage path in the browser: first a legend for drawItem, then the samples
        /// grouped into runs of one color that pass the active filters, each sent as a polygon of
        /// the first sample's work width or, for Lines, as a plain line.
        /// </summary>
        public static void showCoverageInBrowser(PartCoverageInfo pci)
        {
            if (!pci.Equals(null))
            {
                if (pci.TravelledPath == null)
                    return;
                if (pci.TravelledPath.Count < 2)
                    return;

                // Statistics are refreshed on every call and stored in the shared fields, so they
                // describe the path passed in.
                minValues = pci.GetMinimums();
                maxValues = pci.GetMaximums();
                sfValues = pci.GetScaleFactors(minValues, maxValues);
                avgValues = pci.GetAverages();

                double diff;
                StringBuilder builder = new StringBuilder();
                
                if (drawItem == CoverageDataTypes.Height)
                {
                    // The legend lists five evenly spaced values from minimum to maximum, then the
                    // average, all separated by semicolons.
                    diff = (maxValues.LLA.Height - minValues.LLA.Height) / 4.0;
                    builder.Append(string.Format("{0:N2}m", minValues.LLA.Height)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}m", minValues.LLA.Height + (diff * 1.0))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}m", minValues.LLA.Height + (diff * 2.0))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}m", minValues.LLA.Height + (diff * 3.0))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}m", minValues.LLA.Height + (diff * 4.0))); builder.Append(";");
                    builder.Append(string.Format("Average: {0:N2}m", avgValues.LLA.Height));
                    browser.Document.InvokeScript("showGraph", new object[] { builder.ToString()});
                }
                else if (drawItem == CoverageDataTypes.Speed)
                {
                    diff = (maxValues.Speed - minValues.Speed) / 4.0;
                    // Speed is multiplied by 3.6 to go from m/s to km/h. Example: minimum 1 and
                    // maximum 3 give diff 0.5 and labels 3.60, 5.40, 7.20, 9.00 and 10.80 km/h.
                    builder.Append(string.Format("{0:N2}km/h", minValues.Speed * 3.6)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}km/h", (minValues.Speed + (diff * 1.0)) * 3.6)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}km/h", (minValues.Speed + (diff * 2.0)) * 3.6)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}km/h", (minValues.Speed + (diff * 3.0)) * 3.6)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}km/h", (minValues.Speed + (diff * 4.0)) * 3.6)); builder.Append(";");
                    builder.Append(string.Format("Average: {0:N2}km/h", avgValues.Speed * 3.6));
                    browser.Document.InvokeScript("showGraph", new object[] { builder.ToString() });
                }
                else if (drawItem == CoverageDataTypes.Direction)
                {
                    // Direction, AtoB and GPSMode use fixed legends on the page, so only the
                    // matching show function is called.
                    browser.Document.InvokeScript("showForwardReverse");
                }
                else if (drawItem == CoverageDataTypes.NrSat)
                {
                    diff = (maxValues.NrSV - minValues.NrSV) / 4.0;
                    builder.Append(string.Format("{0:N2}sat.", minValues.NrSV)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}sat.", (minValues.NrSV + (diff * 1.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}sat.", (minValues.NrSV + (diff * 2.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}sat.", (minValues.NrSV + (diff * 3.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}sat.", (minValues.NrSV + (diff * 4.0)))); builder.Append(";");
                    builder.Append(string.Format("Average: {0:N2}sat.", avgValues.NrSV));
                    browser.Document.InvokeScript("showGraph", new object[] { builder.ToString() });
                }
                else if (drawItem == CoverageDataTypes.DiffAge)
                {
                    diff = (maxValues.DiffAge - minValues.DiffAge) / 4.0;
                    builder.Append(string.Format("{0:N2}sec", minValues.DiffAge)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}sec", (minValues.DiffAge + (diff * 1.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}sec", (minValues.DiffAge + (diff * 2.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}sec", (minValues.DiffAge + (diff * 3.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}sec", (minValues.DiffAge + (diff * 4.0)))); builder.Append(";");
                    builder.Append(string.Format("Average: {0:N2}sec", avgValues.DiffAge));
                    browser.Document.InvokeScript("showGraph", new object[] { builder.ToString() });
                }
                else if (drawItem == CoverageDataTypes.Temperature)
                {
                    diff = (maxValues.Temperature - minValues.Temperature) / 4.0;
                    builder.Append(string.Format("{0:N2}°C", minValues.Temperature)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}°C", (minValues.Temperature + (diff * 1.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}°C", (minValues.Temperature + (diff * 2.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}°C", (minValues.Temperature + (diff * 3.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}°C", (minValues.Temperature + (diff * 4.0)))); builder.Append(";");
                    builder.Append(string.Format("Average: {0:N2}°C", avgValues.Temperature));
                    browser.Document.InvokeScript("showGraph", new object[] { builder.ToString() });
                }
                else if (drawItem == CoverageDataTypes.Humidity)
                {
                    diff = (maxValues.Humidity - minValues.Humidity) / 4.0;
                    builder.Append(string.Format("{0:N2}%", minValues.Humidity)); builder.Append(";");
                    builder.Append(string.Format("{0:N2}%", (minValues.Humidity + (diff * 1.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}%", (minValues.Humidity + (diff * 2.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}%", (minValues.Humidity + (diff * 3.0)))); builder.Append(";");
                    builder.Append(string.Format("{0:N2}%", (minValues.Humidity + (diff * 4.0)))); builder.Append(";");
                    builder.Append(string.Format("Average: {0:N2}%", avgValues.Humidity));
                    browser.Document.InvokeScript("showGraph", new object[] { builder.ToString() });
                }
                else if (drawItem == CoverageDataTypes.AtoB)
                {
                    browser.Document.InvokeScript("showAToB");
                }
                else if (drawItem == CoverageDataTypes.GPSMode)
                {
                    browser.Document.InvokeScript("showGPSMode");
                }
                else if (drawItem == CoverageDataTypes.Lines)
                {
                    //leave legend on minimum value
                }
                else
                {
                    
                    // Types without a legend of their own hide every graph.
                    browser.Document.InvokeScript("hideAllGraphs");
                }


                Color lineColor = Color.Red;

                List<List<Geodetic>> lines = new List<List<Geodetic>>();
                List<Geodetic> points = new List<Geodetic>();
                List<Color> colors = new List<Color>();
                // Runs are built from lines, points and colors: a run's color is appended when it
                // opens and its point list when it closes, so colors[l] belongs to lines[l].
                previousSteerModeOn = false;

                if (drawItem != CoverageDataTypes.None)
                {
                    for (int i = 0; i < pci.TravelledPath.Count; i++)
                    {
                        if (drawItem == CoverageDataTypes.Height)
                        {

                            // Both branches compute the height above the path minimum; that offset
                            // is scaled by the factor from GetScaleFactors and placed on a fixed
                            // 0–512 range.
                            if (minValues.LLA.Height < 0)
                            {
                                lineColor = getColorForValue((pci.TravelledPath[i].LLA.Height + (minValues.LLA.Height*-1)) * sfValues.LLA.Height, 0, 512);
                            }
                            else
                            {
                                lineColor = getColorForValue((pci.TravelledPath[i].LLA.Height - minValues.LLA.Height) * sfValues.LLA.Height, 0, 512);
                            }
                        }

                        if (drawItem == CoverageDataTypes.Speed)
                        {
                            // Speed, temperature and humidity are likewise offset by their minimum
                            // and scaled, each against its own fixed or maximum-based range.
                            lineColor = getColorForValue((pci.TravelledPath[i].Speed - minValues.Speed) * sfValues.Speed, 0, maxValues.Speed);
                        }
                        if (drawItem == CoverageDataTypes.Temperature)
                        {
                            lineColor = getColorForValue((pci.TravelledPath[i].Temperature - minValues.Temperature) * sfValues.Temperature, 0, 50);
                        }
                        if (drawItem == CoverageDataTypes.Humidity)
                        {
                            lineColor = getColorForValue((pci.TravelledPath[i].Humidity - minValues.Humidity) * sfValues.Humidity, 0, 100);
                        }
                        if (drawItem == CoverageDataTypes.Direction)
                        {
                            if (pci.TravelledPath[i].Direction == 2)
                            {
                                lineColor = MyColorForward;
                            }
                            if (pci.TravelledPath[i].Direction == 1)
                            {
                                lineColor = MyColorReverse;
                            }
                        }
                        if (drawItem == CoverageDataTypes.NrSat)
                        {
                            lineColor = getColorForValue(pci.TravelledPath[i].NrSV, 0, maxValues.NrSV);
                        }
                        if (drawItem == CoverageDataTypes.DiffAge)
                        {
                            // Value and upper bound are both multiplied by 100, which leaves the
                            // position in the range unchanged.
                            lineColor = getColorForValue(pci.TravelledPath[i].DiffAge * 100, 0, maxValues.DiffAge * 100);
                        }
                        if (drawItem == CoverageDataTypes.AtoB)
                        {
                            if (pci.TravelledPath[i].AtoB == 0)
                            {
                                lineColor = MyColorToA;
                            }
                            if (pci.TravelledPath[i].AtoB == 1)
                            {
                                lineColor = MyColorToB;
                            }
                        }
                        if (drawItem == CoverageDataTypes.GPSMode)
                        {
                            // GPS modes 0 to 6 each get a fixed color; any other mode keeps the
                            // color of the previous sample.
                            if (pci.TravelledPath[i].GpsMode == 0)
                                lineColor = Color.Black;
                            if(pci.TravelledPath[i].GpsMode == 1)
                                lineColor = Color.FromArgb(255, 0, 0);
                            if (pci.TravelledPath[i].GpsMode == 2)
                                lineColor = Color.FromArgb(0, 112, 192);
                            if (pci.TravelledPath[i].GpsMode == 3)
                                lineColor = Color.FromArgb(255, 255, 0);
                            if (pci.TravelledPath[i].GpsMode == 4)
                                lineColor = Color.FromArgb(0, 255, 0);
                            if (pci.TravelledPath[i].GpsMode == 5)
                                lineColor = Color.FromArgb(0, 176, 240);
                            if (pci.TravelledPath[i].GpsMode == 6)
                                lineColor = Color.FromArgb(255, 192, 0);
                        }

                        // With the autosteer filter, a sample with SteerMode 1 inside the time
                        // window opens or extends a run; a color change closes the run at this
                        // point and opens the next one at the same point, so adjacent runs touch.
                        if (FilterOnAutoSteer && (pci.TravelledPath[i].TimeStamp >= dateTimeStart && pci.TravelledPath[i].TimeStamp <= dateTimeEnd))
                        {
                            if (pci.TravelledPath[i].SteerMode == 1)
                            {
                                if (!previousSteerModeOn)
                                {
                                    points = new List<Geodetic>();
                                        colors.Add(lineColor);
                                    points.Add(pci.TravelledPath[i].LLA);
                                }
                                else
                                {
                                    if (lineColor == colors[colors.Count - 1])
                                    {
                                        points.Add(pci.TravelledPath[i].LLA);
                                    }
                                    else
                                    {
                                        points.Add(pci.TravelledPath[i].LLA);
                                        lines.Add(points);
                                        points = new List<Geodetic>();
                                        colors.Add(lineColor);
                                        points.Add(pci.TravelledPath[i].LLA);
                                    }
                                }
                                previousSteerModeOn = true;
                            }
                            else
                            {
                                // Leaving steer mode adds the current point and closes the run, so
                                // the drawn run reaches the first sample outside it.
                                if (previousSteerModeOn)
                                {
                                    points.Add(pci.TravelledPath[i].LLA);
                                    lines.Add(points);
                                }
                                previousSteerModeOn = false;
                            }
                        }
                        else if (FilterOnOperationMode && (pci.TravelledPath[i].TimeStamp >= dateTimeStart && pci.TravelledPath[i].TimeStamp <= dateTimeEnd))
                        {
                            // Same run logic as the autosteer branch, keyed on a non-zero WorkMode
                            // instead; it is reached only when the autosteer filter is off.
                            if (pci.TravelledPath[i].WorkMode != 0)
                            {
                                if (!previousSteerModeOn)
                                {
                                    points = new List<Geodetic>();
                                        colors.Add(lineColor);
                                    points.Add(pci.TravelledPath[i].LLA);
                                }
                                else
                                {
                                    if (lineColor == colors[colors.Count - 1])
                                    {
                                        points.Add(pci.TravelledPath[i].LLA);
                                    }
                                    else
                                    {
                                        points.Add(pci.TravelledPath[i].LLA);
                                        lines.Add(points);
                                        points = new List<Geodetic>();
                                        colors.Add(lineColor);
                                        points.Add(pci.TravelledPath[i].LLA);
                                    }
                                }
                                previousSteerModeOn = true;
                            }
                            else
                            {
                                if (previousSteerModeOn)
                                {
                                    points.Add(pci.TravelledPath[i].LLA);
                                    lines.Add(points);
                                }
                                previousSteerModeOn = false;
                            }
                        }
                        else
                        {
                            // Without a filter, every in-window sample extends the current run and
                            // a color change splits it; the run is opened at sample 0.
                            if (pci.TravelledPath[i].TimeStamp >= dateTimeStart && pci.TravelledPath[i].TimeStamp <= dateTimeEnd)
                            {
                                if (previousSteerModeOn)
                                {
                                    if (lineColor == colors[colors.Count - 1])
                                    {
                                        points.Add(pci.TravelledPath[i].LLA);
                                    }
                                    else
                                    {
                                        points.Add(pci.TravelledPath[i].LLA);
                                        lines.Add(points);
                                        points = new List<Geodetic>();
                                        colors.Add(lineColor);
                                        points.Add(pci.TravelledPath[i].LLA);
                                    }
                                }
                                else
                                {
                                    if (i == 0)
                                    {
                                        points = new List<Geodetic>();
                                        colors.Add(lineColor);
                                        points.Add(pci.TravelledPath[i].LLA);
                                    }
                                }
                                previousSteerModeOn = true;
                            }
                        }
                    }
                    // The run still open after the last sample is added together with one more
                    // color.
                    colors.Add(lineColor);
                    lines.Add(points);
                }

                StringBuilder lineBuilder = new StringBuilder();
                for (int l = 0; l < lines.Count; l++)
                {
                    // Runs with fewer than two points are skipped, since they cannot form a line
                    // or outline.
                    if (lines[l].Count > 1)
                    {
                        Geodetic[] poly;
                        // Lines mode sends the raw points; every other type widens each run to a
                        // polygon using the work width of the first sample of the whole path.
                        if (drawItem != CoverageDataTypes.Lines)
                        {
                            poly = LineToPolygonConverter(lines[l].ToArray(), pci.TravelledPath[0].WorkWidth);
                        }
                        else
                        {
                            poly = lines[l].ToArray();
                        }
                        lineBuilder.Append(colors[l].R); lineBuilder.Append(",");
                        lineBuilder.Append(colors[l].G); lineBuilder.Append(",");
                        lineBuilder.Append(colors[l].B); lineBuilder.Append(";");

                        for (int i1 = 0; i1 < poly.Length; i1++)
                        {
                            if (poly[i1].IsValid)
                            {
                                lineBuilder.Append(poly[i1].ToDegrees()[0].ToString(CultureInfo.GetCultureInfo("en-US"))); lineBuilder.Append(",");
                                lineBuilder.Append(poly[i1].ToDegrees()[1].ToString(CultureInfo.GetCultureInfo("en-US"))); lineBuilder.Append(";");
                            }
                            else
                            {
                                Console.WriteLine("Found an invalid geodetic.");
                            }      
                        }
                        // Each entry ends with '|' after its trailing ';' is dropped; the final
                        // '|' is removed before the script call.
                        lineBuilder.Remove(lineBuilder.Length - 1, 1); lineBuilder.Append("|"); 
                    }
                }
                if (lineBuilder.Length > 10)
                {
                    lineBuilder.Remove(lineBuilder.Length - 1, 1);

                    // The same text format goes to either script; only Lines switches to
                    // drawLines.
                    string drawFunction = (drawItem == CoverageDataTypes.Lines) ? "drawLines" : "drawPolygon";
                    browser.Document.InvokeScript(drawFunction, new object[] { lineBuilder.ToString() });
                }
            }
        }

        /// <summary>
        /// Draws the coverage path into MyMap as two-point segments colored per sample, after
        /// setting the legend type and its five legend values for drawItem. Segments respect the
        /// same time window and autosteer or operation-mode filters as the browser display.
        /// </summary>
        public static void DisplayCoverageInMap(string fieldName, PartCoverageInfo pci)
        {
            if (!pci.Equals(null))
            {
                MyMap.TaskLines = new List<MapDrawing.Line>();
                MyMap.DisplayHeightMap = false;

                if (pci.TravelledPath == null)
                    return;
                if (pci.TravelledPath.Count < 2)
                    return;

                // Statistics are recomputed for this path, including the standard deviation that
                // the legend bands below need.
                minValues = pci.GetMinimums();
                maxValues = pci.GetMaximums();
                sfValues = pci.GetScaleFactors(minValues, maxValues);
                avgValues = pci.GetAverages();
                stdevValues = pci.GetStDev();

                float diff;
                switch (drawItem)
                {
                    case CoverageDataTypes.Height:
                        MyMap.legendType = MapDrawing.LegendType.Gradient;
                        // always show 95% of the points, 

                        MyMap.legendValue0 = (float)(avgValues.LLA.Height - (2.0 * stdevValues.LLA.Height));
                        // Example: average height 10 with standard deviation 0.5 gives legend
                        // values 9, 9.5, 10, 10.5 and 11; samples outside that band take the end
                        // colors because getColorForValue clamps.
                        MyMap.legendValue1 = (float)(avgValues.LLA.Height - (1.0 * stdevValues.LLA.Height));
                        MyMap.legendValue2 = (float)(avgValues.LLA.Height - (0.0 * stdevValues.LLA.Height));
                        MyMap.legendValue3 = (float)(avgValues.LLA.Height + (1.0 * stdevValues.LLA.Height));
                        MyMap.legendValue4 = (float)(avgValues.LLA.Height + (2.0 * stdevValues.LLA.Height));

                        MyMap.legendAddition = "m";
                        MyMap.legendAverage = (float)avgValues.LLA.Height;
                        break;
                    case CoverageDataTypes.Speed:
                        MyMap.legendType = MapDrawing.LegendType.Gradient;
                        // always show 95% of the points, 
                        MyMap.legendValue0 = avgValues.Speed - (2.0f * stdevValues.Speed);
                        MyMap.legendValue1 = avgValues.Speed - (1.0f * stdevValues.Speed);
                        MyMap.legendValue2 = avgValues.Speed - (0.0f * stdevValues.Speed);
                        MyMap.legendValue3 = avgValues.Speed + (1.0f * stdevValues.Speed);
                        MyMap.legendValue4 = avgValues.Speed + (2.0f * stdevValues.Speed);
                        MyMap.legendAddition = "km/h";
                        MyMap.legendAverage = avgValues.Speed;
                        break;
                    case CoverageDataTypes.Direction:
                        MyMap.legendType = MapDrawing.LegendType.DrivingDirection;
                        break;
                    case CoverageDataTypes.NrSat:
                        MyMap.legendType = MapDrawing.LegendType.Gradient;
                        // Satellite counts and humidity use the minimum-to-maximum range in
                        // quarters, truncated to whole numbers. Example: 6 to 14 satellites give
                        // 6, 8, 10, 12 and 14.
                        diff = (maxValues.NrSV - minValues.NrSV) / 4.0f;
                        MyMap.legendValue0 = (int)(minValues.NrSV + diff * 0.0f);
                        MyMap.legendValue1 = (int)(minValues.NrSV + diff * 1.0f);
                        MyMap.legendValue2 = (int)(minValues.NrSV + diff * 2.0f);
                        MyMap.legendValue3 = (int)(minValues.NrSV + diff * 3.0f);
                        MyMap.legendValue4 = (int)(minValues.NrSV + diff * 4.0f);
                        MyMap.legendAddition = " sat.";
                        MyMap.legendAverage = avgValues.NrSV;
                        break;
                    case CoverageDataTypes.DiffAge:
                        // The two lower DiffAge legend values are clamped at 0 by Math.Max.
                        MyMap.legendType = MapDrawing.LegendType.Gradient;
                        // always show 95% of the points, 
                        MyMap.legendValue0 = Math.Max(0.0f, avgValues.DiffAge - (2.0f * stdevValues.DiffAge));
                        MyMap.legendValue1 = Math.Max(0.0f, avgValues.DiffAge - (1.0f * stdevValues.DiffAge));
                        MyMap.legendValue2 = avgValues.DiffAge - (0.0f * stdevValues.DiffAge);
                        MyMap.legendValue3 = avgValues.DiffAge + (1.0f * stdevValues.DiffAge);
                        MyMap.legendValue4 = avgValues.DiffAge + (2.0f * stdevValues.DiffAge);
                        MyMap.legendAddition = "sec";
                        MyMap.legendAverage = avgValues.DiffAge;
                        break;
                    case CoverageDataTypes.Temperature:
                        MyMap.legendType = MapDrawing.LegendType.Gradient;
                        diff = (maxValues.Temperature - minValues.Temperature) / 4.0f;
                        MyMap.legendValue0 = minValues.Temperature + diff * 0.0f;
                        MyMap.legendValue1 = minValues.Temperature + diff * 1.0f;
                        MyMap.legendValue2 = minValues.Temperature + diff * 2.0f;
                        MyMap.legendValue3 = minValues.Temperature + diff * 3.0f;
                        MyMap.legendValue4 = minValues.Temperature + diff * 4.0f;
                        MyMap.legendAddition = "°C";
                        MyMap.legendAverage = avgValues.Temperature;
                        break;
                    case CoverageDataTypes.Humidity:
                        MyMap.legendType = MapDrawing.LegendType.Gradient;
                        diff = (maxValues.Humidity - minValues.Humidity) / 4.0f;
                        MyMap.legendValue0 = (int)(minValues.Humidity + diff * 0.0f);
                        MyMap.legendValue1 = (int)(minValues.Humidity + diff * 1.0f);
                        MyMap.legendValue2 = (int)(minValues.Humidity + diff * 2.0f);
                        MyMap.legendValue3 = (int)(minValues.Humidity + diff * 3.0f);
                        MyMap.legendValue4 = (int)(minValues.Humidity + diff * 4.0f);
                        MyMap.legendAddition = "%";
                        MyMap.legendAverage = avgValues.Humidity;
                        break;
                    case CoverageDataTypes.AtoB:
                        MyMap.legendType = MapDrawing.LegendType.ATOB;
                        break;
                    case CoverageDataTypes.GPSMode:
                        MyMap.legendType = MapDrawing.LegendType.GPS;
                        break;
                    case CoverageDataTypes.Lines:
                        MyMap.legendType = MapDrawing.LegendType.Lines;
                        break;
                    default:
                        MyMap.legendType = MapDrawing.LegendType.None;
                        break;
                }

                Color lineColor = Color.Red;
                // prevWP holds the end of the last drawn segment; drawing starts at sample 1 so
                // the first segment can run from sample 0 to sample 1.
                Cartesian prevWP = new Cartesian(pci.TravelledPath[0].XYZ.X, pci.TravelledPath[0].XYZ.Y, pci.TravelledPath[0].XYZ.Z);
                previousSteerModeOn = false;

                if (drawItem != CoverageDataTypes.None)
                {
                    for (int i = 1; i < pci.TravelledPath.Count; i++)
                    {
                        if (drawItem == CoverageDataTypes.Height)
                        {
                            // Height, speed, temperature and humidity colors use the legend values
                            // 0 and 4 as range, so the segment colors match the legend shown.
                            lineColor = getColorForValue(pci.TravelledPath[i].LLA.Height, MyMap.legendValue0, MyMap.legendValue4);
                        }
                        if (drawItem == CoverageDataTypes.Speed)
                        {
                            lineColor = getColorForValue(pci.TravelledPath[i].Speed, MyMap.legendValue0, MyMap.legendValue4);
                        }
                        if (drawItem == CoverageDataTypes.Temperature)
                        {
                            lineColor = getColorForValue(pci.TravelledPath[i].Temperature, MyMap.legendValue0, MyMap.legendValue4);
                        }
                        if (drawItem == CoverageDataTypes.Humidity)
                        {
                            lineColor = getColorForValue(pci.TravelledPath[i].Humidity, MyMap.legendValue0, MyMap.legendValue4);
                        }
                        if (drawItem == CoverageDataTypes.Direction)
                        {
                            if (pci.TravelledPath[i].Direction == 2)
                            {
                                lineColor = MyColorForward;
                            }
                            if (pci.TravelledPath[i].Direction == 1)
                            {
                                lineColor = MyColorReverse;
                            }
                        }
                        if (drawItem == CoverageDataTypes.NrSat)
                        {
                            lineColor = getColorForValue(pci.TravelledPath[i].NrSV, 0, maxValues.NrSV);
                        }
                        if (drawItem == CoverageDataTypes.DiffAge)
                        {
                            // The DiffAge lower bound is clamped at 0 again after scaling; value
                            // and bounds are all multiplied by 100 together.
                            float legendMin = Math.Max(0.0f, MyMap.legendValue0 * 100);
                            lineColor = getColorForValue(pci.TravelledPath[i].DiffAge * 100, legendMin,  MyMap.legendValue4 * 100);
                        }
                        if (drawItem == CoverageDataTypes.AtoB)
                        {
                            if (pci.TravelledPath[i].AtoB == 0)
                            {
                                lineColor = MyColorToA;
                            }
                            if (pci.TravelledPath[i].AtoB == 1)
                            {
                                lineColor = MyColorToB;
                            }
                        }
                        if (drawItem == CoverageDataTypes.GPSMode)
                        {
                            if (pci.TravelledPath[i].GpsMode == 0)
                                lineColor = Color.Black;
                            if (pci.TravelledPath[i].GpsMode == 1)
                                lineColor = Color.FromArgb(255, 0, 0);
                            if (pci.TravelledPath[i].GpsMode == 2)
                                lineColor = Color.FromArgb(0, 112, 192);
                            if (pci.TravelledPath[i].GpsMode == 3)
                                lineColor = Color.FromArgb(255, 255, 0);
                            if (pci.TravelledPath[i].GpsMode == 4)
                                lineColor = Color.FromArgb(0, 255, 0);
                            if (pci.TravelledPath[i].GpsMode == 5)
                                lineColor = Color.FromArgb(0, 176, 240);
                            if (pci.TravelledPath[i].GpsMode == 6)
                                lineColor = Color.FromArgb(255, 192, 0);
                        }       
                        
                        // Each segment carries the current sample's work width and color, so width
                        // and color can change from one segment to the next.
                        MapDrawing.Line line = new MapDrawing.Line()
                        {
                            LineColor = lineColor,
                            Points = new List<Cartesian>(),
                            workWidth = pci.TravelledPath[i].WorkWidth
                        };

                        if (FilterOnAutoSteer)
                        {
                            if (pci.TravelledPath[i].SteerMode == 1 && (pci.TravelledPath[i].TimeStamp >= dateTimeStart && pci.TravelledPath[i].TimeStamp <= dateTimeEnd))
                            {
                                Cartesian newWP = new Cartesian(pci.TravelledPath[i].XYZ.X, pci.TravelledPath[i].XYZ.Y, pci.TravelledPath[i].XYZ.Z);
                                // When a run restarts, prevWP moves to the current point, so the
                                // first segment of the new run has zero length and no segment
                                // bridges the gap. Example: samples 1–3 in steer mode, 4 not, 5
                                // again: segment 5 runs from point 5 to point 5 rather than from
                                // point 3.
                                if (!previousSteerModeOn)
                                {
                                    prevWP = newWP;
                                }
                                line.Points.Add(prevWP);
                                line.Points.Add(newWP);
                                MyMap.TaskLines.Add(line);
                                previousSteerModeOn = true;
                                prevWP = newWP;
                            }
                            else
                            {
                                previousSteerModeOn = false;
                            }
                        }
                        else if (FilterOnOperationMode)
                        {
                            // Same segment logic as the autosteer branch, keyed on a non-zero
                            // WorkMode.
                            if (pci.TravelledPath[i].WorkMode != 0 && (pci.TravelledPath[i].TimeStamp >= dateTimeStart && pci.TravelledPath[i].TimeStamp <= dateTimeEnd))
                            {
                                Cartesian newWP = new Cartesian(pci.TravelledPath[i].XYZ.X, pci.TravelledPath[i].XYZ.Y, pci.TravelledPath[i].XYZ.Z);
                                if (!previousSteerModeOn)
                                {
                                    prevWP = newWP;
                                }
                                line.Points.Add(prevWP);
                                line.Points.Add(newWP);
                                MyMap.TaskLines.Add(line);
                                previousSteerModeOn = true;
                                prevWP = newWP;
                            }
                            else
                            {
                                previousSteerModeOn = false;
                            }
                        }
                        else
                        {
                            // Without a filter, prevWP advances only for in-window samples, so a
                            // sample after an out-of-window stretch is joined to the last
                            // in-window point.
                            if (pci.TravelledPath[i].TimeStamp >= dateTimeStart && pci.TravelledPath[i].TimeStamp <= dateTimeEnd)
                            {
                                Cartesian newWP = new Cartesian(pci.TravelledPath[i].XYZ.X, pci.TravelledPath[i].XYZ.Y, pci.TravelledPath[i].XYZ.Z);
                                line.Points.Add(prevWP);
                                line.Points.Add(newWP);
                                MyMap.TaskLines.Add(line);
                                prevWP = newWP;
                            }
                        }
                    }
                }
                else
                {
                    // With drawItem None no segments are drawn and the legend is hidden.
                    MyMap.legendType = MapDrawing.LegendType.None;
                }
            }

            MyMap.Title = fieldName;
            MyMap.Update(true);
        }

        /// <summary>
        /// Draws the task's part fields into MyMap as labelled lines, one per part field or one per
        /// conditional line, reduced by Douglas–Peucker when enabled and flattened to X and Y.
        /// </summary>
        public static void DisplayTaskInMap(string fieldName, TaskInfo task, Geodetic centroid)
        {
            MyMap.TaskLines = new List<MapDrawing.Line>();
            MyMap.DisplayHeightMap = false;
            MyMap.legendType = MapDrawing.LegendType.TaskData;

            if (task.PartFields != null)
            {
                // colcnt advances only for drawn part fields, so the first drawn one is Red and
                // the colors follow ColorTable in order, wrapping after seven.
                int colcnt = 0;

                foreach (PartFieldInfo info in task.PartFields)
                {
                    if (info.TravelledPath == null)
                    {
                        continue;
                    }
                    if (info.TravelledPath.Count < 2)
                    {
                        continue;
                    }

                    if (info.ConditionalLines != null && DisplayConditionalLines)
                    {
                        foreach (Cartesian[] xyzLine in info.ConditionalLines)
                        {
                            if (xyzLine.Length == 0)
                                continue;

                            Cartesian[] cartesians;
                            if (MySettings.Map.DouglasReduction)
                            {
                                cartesians = CrsDefs.DouglasPeuckerReduction(xyzLine, MySettings.Map.ReductionFactor);
                            }
                            else cartesians = xyzLine;

                            // Labels show the part field ID one-based, so ID 0 appears as 1, while
                            // PartFieldID keeps the stored value.
                            MapDrawing.Line line = new MapDrawing.Line()
                            {
                                LineColor = ColorTable[colcnt % ColorTable.Length],
                                Label = (info.ID + 1).ToString(),
                                PartFieldID = info.ID,
                                Points = new List<Cartesian>()
                            };

                            // Points are copied as new two-coordinate Cartesians, dropping height.
                            foreach (Cartesian point in cartesians)
                            {
                                line.Points.Add(new Cartesian(point.X, point.Y));
                            }
                            MyMap.TaskLines.Add(line);
                        }
                    }
                    else
                    {
                        Cartesian[] cartesians = new Cartesian[info.TravelledPath.Count];

                        for (int i = 0; i < info.TravelledPath.Count; i++)
                        {
                            PartFieldSample sample = info.TravelledPath[i];
                            cartesians[i] = new Cartesian(sample.XYZ.X, sample.XYZ.Y, sample.XYZ.Z);
                        }

                        if (MySettings.Map.DouglasReduction)
                        {
                            cartesians = CrsDefs.DouglasPeuckerReduction(cartesians, MySettings.Map.ReductionFactor);
                        }

                        MapDrawing.Line line = new MapDrawing.Line()
                        {
                            LineColor = ColorTable[colcnt % ColorTable.Length],
                            Label = (info.ID + 1).ToString(),
                            PartFieldID = info.ID,
                            Points = new List<Cartesian>()
                        };
                        foreach (Cartesian c in cartesians)
                        {
                            line.Points.Add(new Cartesian(c.X, c.Y));
                        }
                        MyMap.TaskLines.Add(line);
                    }
                    colcnt++;
                }
            }

            MyMap.Title = fieldName;
            MyMap.Address = GoogleAddress;
            MyMap.Update(true);
        }

        /// <summary>
        /// Updates the map with the height map for the selected field.
        /// </summary>
        public static void DisplayFieldHeightInMap()
        {
            // Fields without a height map leave the map as it is.
            if (!SelectedField.HasHeightMap)
                return;

            MyMap.legendType = MapDrawing.LegendType.HeigthMap;
            
            // The grid is read from the KML on first use and cached in the field entry; later
            // calls reuse the stored Coordinates.
            if (MyKmlFields[SelectedFieldIndex].HeightMap.Coordinates == null)
            {
                FieldInfo field = MyKmlFields[SelectedFieldIndex];

                XmlDocument doc = new XmlDocument();
                doc.Load(field.Path);
                XmlNode ndGrd = doc.SelectSingleNode(@"/kml/Document/Folder[name='heightmap']");

                XmlNode nd = ndGrd.SelectSingleNode("Grid/resolution");
                // A missing resolution element gives a grid size of 5.
                field.HeightMap.GridSize = nd != null ? float.Parse(nd.InnerText, CultureInfo.InvariantCulture) : 5;

                field.HeightMap.Coordinates = FromGridString(ndGrd.SelectSingleNode("Grid/xyzCoordinates").InnerText);

                // Min and max start at extreme values so the first Z replaces them; an empty grid
                // leaves them unchanged and gives a NaN mean.
                double min = 2000000;
                double max = -2000000;
                double mean = 0;
                foreach (Cartesian coord in field.HeightMap.Coordinates)
                {
                    min = Math.Min(coord.Z, min);
                    max = Math.Max(coord.Z, max);
                    mean += coord.Z;
                }
                double meanf = mean / field.HeightMap.Coordinates.Length;

                field.HeightMap.Min = (float)min;
                field.HeightMap.Max = (float)max;
                field.HeightMap.Mean = (float)meanf;

                MyKmlFields[SelectedFieldIndex] = field;
            }

            // The cached coordinates are copied into the map's height list as floats.
            MyMap.HeightMap = new List<MapDrawing.Point3D>();
            for (int i = 0; i < SelectedField.HeightMap.Coordinates.Length; i++)
            {
                MapDrawing.Point3D pt = new MapDrawing.Point3D();
                pt.X = (float)SelectedField.HeightMap.Coordinates[i].X;
                pt.Y = (float)SelectedField.HeightMap.Coordinates[i].Y;
                pt.Z = (float)SelectedField.HeightMap.Coordinates[i].Z;
                MyMap.HeightMap.Add(pt);
            }

            MyMap.GridSize = SelectedField.HeightMap.GridSize;
            MyMap.Title = Controller.GetResourceString("lblHeightMap");
            MyMap.DisplayHeightMap = true;

            MyMap.Update(true);
        }

        /// <summary>
        /// Updates the map with the height map for the selected task.
        /// </summary>
        public static void DisplayTaskHeightInMap()
        {
            // Without part fields the height view is switched off and nothing else changes.
            if (SelectedTask.PartFields == null)
            {
                MyMap.DisplayHeightMap = false;
                return;
            }

            // Every sample of every part field becomes one height point, using the XYZ set by
            // ConvertTaskToLocalFrame.
            MyMap.HeightMap = new List<MapDrawing.Point3D>();
            for (int i = 0; i < SelectedTask.PartFields.Count; i++)
            {
                for (int j=0; j<SelectedTask.PartFields[i].TravelledPath.Count; j++)
                {
                    MapDrawing.Point3D pt = new MapDrawing.Point3D();
                    pt.X = (float)SelectedTask.PartFields[i].TravelledPath[j].XYZ.X;
                    pt.Y = (float)SelectedTask.PartFields[i].TravelledPath[j].XYZ.Y;
                    pt.Z = (float)SelectedTask.PartFields[i].TravelledPath[j].XYZ.Z;
                    MyMap.HeightMap.Add(pt);
                }
            }
            // A grid size already set, for example by a field height map, is kept; only 0 is
            // replaced by 5.
            if (MyMap.GridSize == 0.0f) 
                MyMap.GridSize = 5.0f;
            MyMap.Title = Controller.GetResourceString("lblHeightMap");
            MyMap.DisplayHeightMap = true;
            MyMap.Update(true);
        }

        /// <summary>
        /// Reads only the reference point (Placemark id 0 in the field folder) from the KML and
        /// stores it in the selected field entry; ConvertTaskToLocalFrame uses it when the field
        /// has no valid point yet.
        /// </summary>
        public static void GetFieldReferencePoint()
        {
            FieldInfo field = MyKmlFields[SelectedFieldIndex];

            XmlDocument doc = new XmlDocument();
            doc.Load(field.Path);
            XmlNode ndFld = doc.SelectSingleNode(@"/kml/Document/Folder[name='field']");
            XmlNode ndCon = ndFld.SelectSingleNode(@"Placemark[@id=0]");
            field.ReferencePoint = FromTuple(ndCon.SelectSingleNode("Point/coordinates").InnerText);

            MyKmlFields[SelectedFieldIndex] = field;
        }

        private static string GetPartFieldDescription(PartFieldInfo partfield, ref string partFieldName)
        {
            string retval = "";
            int counter = 0;
            foreach (PartFieldProperty item in partfield.Properties)
            {
                string name = item.Name.Trim('\r');
                string value = item.Value.Trim('\r');
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value) && name != "ProductId")
                    retval += string.Format("<b>{0}:</b> {1}<br>", name.ToUpper(), value);
                if (counter == 0)
                    partFieldName = item.Value;
                counter++;
            }
            retval += string.Format("<br>");
            retval += string.Format("<b>{0}:</b> {1}<br>", GetResourceString("lblTableRow"), partfield.RowNumbers);
            retval += string.Format("<b>{0}:</b> {1:F2} m<br>", GetResourceString("lblTableLength"), partfield.ConditionalLength);
            retval += string.Format("<b>{0}:</b> {1:F3} {2}<br>", GetResourceString("lblTableSurface"), partfield.Area, MySettings.Measurement.AreaUnit);
            return retval;
        }
        #endregion


        #region Convert Functions

        /// <summary>
        /// Parses one KML tuple lon,lat[,height] in degrees into a Geodetic in radians; the first
        /// value is longitude and the second latitude. Example: "5.1,52.0,3" gives latitude 52.0°,
        /// longitude 5.1° and height 3; without a third value the height is 0.
        /// </summary>
        public static Geodetic FromTuple(string point)
        {
            point = point.Replace(',', '#');
            double[] coord = new double[3];
            string[] strCoord = point.Split('#');
            coord[0] = double.Parse(strCoord[1], CultureInfo.InvariantCulture) * Math.PI / 180;
            coord[1] = double.Parse(strCoord[0], CultureInfo.InvariantCulture) * Math.PI / 180;
            if (strCoord.Length > 2)
            {
                coord[2] = double.Parse(strCoord[2], CultureInfo.InvariantCulture);
            }

            Geodetic p = new Geodetic();
            p.FromRadians(coord);
            return p;
        }

        /// <summary>
        /// Parses an x,y,z triple in plane coordinates; all three values are required and use the
        /// invariant culture.
        /// </summary>
        public static Cartesian FromGridTuple(string point)
        {
            Cartesian coord = new Cartesian();
            string[] strCoord = point.Split(',');
            coord.X = double.Parse(strCoord[0], CultureInfo.InvariantCulture);
            coord.Y = double.Parse(strCoord[1], CultureInfo.InvariantCulture);
            coord.Z = double.Parse(strCoord[2], CultureInfo.InvariantCulture);

            return coord;
        }

        /// <summary>
        /// Splits a KML coordinate list on single spaces and always drops the last piece, which
        /// fits text that ends with a space. Example: "1,2 3,4 " splits into "1,2", "3,4" and an
        /// empty piece, giving two points.
        /// </summary>
        public static Geodetic[] FromLineString(string linestring)
        {
            string[] strpoints = linestring.Split(' ');
            Geodetic[] result = new Geodetic[strpoints.Length - 1];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = FromTuple(strpoints[i]);
            }
            return result;
        }

        /// <summary>
        /// Same split-and-drop-last rule, for the height grid's list of x,y,z triples.
        /// </summary>
        private static Cartesian[] FromGridString(string gridstring)
        {
            string[] strpoints = gridstring.Split(' ');
            Cartesian[] result = new Cartesian[strpoints.Length - 1];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = FromGridTuple(strpoints[i]);
            }
            return result;
        }

        /// <summary>
        /// Writes each reference line as a single-part polyline in degrees to a shapefile, then a
        /// dBASE table with one record per line holding a four-digit number, AB or CURVE, length
        /// and course.
        /// </summary>
        public static void ExportPolylines(FieldInfo field, string directory, string fileNameWithoutExtension)
        {
            ShapeFile shp = new Mivatix.Shp.ShapeFile();
            for (int i = 0; i < field.ReferenceLinesLLA.Count; i++)
            {
                int pointcount = field.ReferenceLinesLLA[i].Length;
                Polyline polyline = new Polyline(1, pointcount);
                var box = new BoundingBox();
                box.Init();
                for (int k = 0; k < pointcount; k++)
                {
                    // ToRadians yields latitude first; shapefile points take longitude as X and
                    // latitude as Y.
                    var coords = field.ReferenceLinesLLA[i][k].ToRadians();
                    double lat = coords[0] * 180.0 / Math.PI;
                    double lon = coords[1] * 180.0 / Math.PI;
                    polyline.Points[k] = new Mivatix.Shp.Point(lon, lat);
                    box.Xmin = Math.Min(lon, box.Xmin);
                    box.Ymin = Math.Min(lat, box.Ymin);
                    box.Xmax = Math.Max(lon, box.Xmax);
                    box.Ymax = Math.Max(lat, box.Ymax);

                }
                // The polyline box is stored as xmin, ymin, xmax, ymax in that order.
                polyline.Box[0] = box.Xmin;
                polyline.Box[1] = box.Ymin;
                polyline.Box[2] = box.Xmax;
                polyline.Box[3] = box.Ymax;
                shp.Polylines.Add(polyline);
            }
            shp.SavePolylineFile(directory, fileNameWithoutExtension);
            DbaseFile dbf = new DbaseFile();
            dbf.Fields = new DbaseFile.FieldDescriptor[4];
            dbf.Fields[0] = new DbaseFile.FieldDescriptor("Id", "N", 4, 0);
            dbf.Fields[1] = new DbaseFile.FieldDescriptor("Type", "C", 8, 0);
            dbf.Fields[2] = new DbaseFile.FieldDescriptor("Length", "N", 9, 3);
            dbf.Fields[3] = new DbaseFile.FieldDescriptor("Course", "N", 9, 3);

            // With these four fields each record is 1 + 4 + 8 + 9 + 9 = 31 bytes.
            int recordLength = 1; //1st = deleted byte
            for (int i = 0; i < dbf.Fields.Length; i++)
            {
                recordLength += dbf.Fields[i].FieldLength;
            }
            ASCIIEncoding enc = new ASCIIEncoding();

            for (int i = 0; i < field.ReferenceLinesLLA.Count; i++)
            {
                DbaseFile.Record rec;
                rec.RecordData = new byte[recordLength];
                rec.RecordData[0] = 0x20;//new record
                int start = 1;
                for (int j = 0; j < dbf.Fields.Length; j++)
                {
                    int lengthOfField = dbf.Fields[j].FieldLength;
                    string fieldValue;
                    switch (j)
                    {
                        case 0:
                            // Ids are one-based and zero-padded: the first line is 0001.
                            fieldValue = string.Format("{0:0000}", (i + 1));
                            fieldValue = fieldValue.PadRight(lengthOfField, ' ');
                            break;
                        case 1:
                            // Two-point lines are written as AB; longer lines as CURVE.
                            fieldValue = field.ReferenceLinesXYZ[i].Length == 2 ? "AB" : "CURVE";
                            fieldValue = fieldValue.PadRight(lengthOfField, ' ');
                            break;
                        case 2:
                            fieldValue = string.Format("{0:F3}", GetLineLength(field.ReferenceLinesXYZ[i]));
                            fieldValue = fieldValue.PadRight(lengthOfField, ' ');
                            break;
                        case 3:
                            fieldValue = string.Format("{0:F3}", GetLineCourse(field.ReferenceLinesXYZ[i]));
                            fieldValue = fieldValue.PadRight(lengthOfField, ' ');
                            break;
                        default:
                            fieldValue = "";
                            break;
                    }
                    // Exactly the field width is copied; padding makes short values fit, and
                    // longer text is cut. Example: a length of 123456.789 is ten characters, so
                    // the nine-byte field receives 123456.78.
                    Array.Copy(enc.GetBytes(fieldValue), 0, rec.RecordData, start, lengthOfField);
                    start += lengthOfField;
                }
                dbf.Records.Add(rec);
            }
            dbf.Save(directory, fileNameWithoutExtension);
        }

        /// <summary>
        /// Sums the plane distances between consecutive points; a line of zero or one point gives
        /// 0.
        /// </summary>
        private static float GetLineLength(Cartesian[] coords)
        {
            double sum = 0;
            for (int i = 0; i < coords.Length - 1; i++)
            {
                sum += CrsDefs.Distance2D(coords[i], coords[i + 1]);
            }
            return (float)sum;
        }

        /// <summary>
        /// Course in degrees from CrsDefs.LineHeading, for two-point lines only; any other line
        /// reports 0.
        /// </summary>
        private static float GetLineCourse(Cartesian[] coords)
        {
            if (coords.Length != 2)
                return 0;
            return (float)(CrsDefs.LineHeading(coords[0], coords[1]) * 180 / Math.PI);
        }

        /// <summary>
        /// WARNING, This exported shape is not ment to be imported in GMS/ARCVIEW but to be used for postprocessing
        /// </summary>
        public static void ExportPolygon(FieldInfo field, string directory, string fileNameWithoutExtension)
        {
            // Collects every point of every reference line, in order, into one single-part polygon
            // and writes it with a one-record table holding id, field name and area.
            ShapeFile shp = new ShapeFile();
            List<Mivatix.Shp.Point> pointList = new List<Mivatix.Shp.Point>();
            BoundingBox box = new BoundingBox();
            box.Init();
            for (int i = 0; i < field.ReferenceLinesLLA.Count; i++)
            {
                int pointcount = field.ReferenceLinesLLA[i].Length;
                for (int k = 0; k < pointcount; k++)
                {
                    var coords = field.ReferenceLinesLLA[i][k].ToRadians();
                    double lat = coords[0] * 180.0 / Math.PI;
                    double lon = coords[1] * 180.0 / Math.PI;
                    pointList.Add(new Mivatix.Shp.Point(lon, lat));
                    box.Xmin = Math.Min(lon, box.Xmin);
                    box.Ymin = Math.Min(lat, box.Ymin);
                    box.Xmax = Math.Max(lon, box.Xmax);
                    box.Ymax = Math.Max(lat, box.Ymax);

                }
            }
            Polygon polygon = new Polygon();
            polygon.NumParts = 1;
            polygon.NumPoints = pointList.Count;
            // One part means Parts holds a single start index, 0 by default, so the part begins at
            // the first point.
            polygon.Parts = new int[polygon.NumParts];
            polygon.Box = new double[4];
            polygon.Box[0] = box.Xmin;
            polygon.Box[1] = box.Ymin;
            polygon.Box[2] = box.Xmax;
            polygon.Box[3] = box.Ymax;
            polygon.Points = pointList.ToArray();
            shp.Polygons.Add(polygon);
            shp.SavePolygonFile(directory, fileNameWithoutExtension);
            DbaseFile dbf = new DbaseFile();
            dbf.Fields = new DbaseFile.FieldDescriptor[3];
            dbf.Fields[0] = new DbaseFile.FieldDescriptor("Id", "N", 4, 0);
            dbf.Fields[1] = new DbaseFile.FieldDescriptor("Name", "C", 48, 0);
            dbf.Fields[2] = new DbaseFile.FieldDescriptor("Area", "N", 9, 3);
            int recordLength = 1; //1st = deleted byte
            for (int i = 0; i < dbf.Fields.Length; i++)
            {
                recordLength += dbf.Fields[i].FieldLength;
            }
            ASCIIEncoding enc = new ASCIIEncoding();


            DbaseFile.Record rec;
            rec.RecordData = new byte[recordLength];
            rec.RecordData[0] = 0x20;//new record
            int start = 1;
            for (int j = 0; j < dbf.Fields.Length; j++)
            {
                int lengthOfField = dbf.Fields[j].FieldLength;
                string fieldValue;
                switch (j)
                {
                    case 0:
                        fieldValue = "0001";
                        fieldValue = fieldValue.PadRight(lengthOfField, ' ');
                        break;
                    case 1:
                        fieldValue = field.Name;
                        // Names longer than the 48-byte field are cut before padding.
                        if (fieldValue.Length > 48)
                            fieldValue = fieldValue.Substring(0, 48);
                        fieldValue = fieldValue.PadRight(lengthOfField, ' ');
                        break;
                    case 2:
                        // Area is stored in hectares: the m² value is divided by 10000 and made
                        // positive. Example: -25000 m² becomes 2.500.
                        fieldValue = string.Format("{0:F3}", Math.Abs(field.Area / 10000));
                        fieldValue = fieldValue.PadRight(lengthOfField, ' ');
                        break;
                    default:
                        fieldValue = "";
                        break;
                }
                Array.Copy(enc.GetBytes(fieldValue), 0, rec.RecordData, start, lengthOfField);
                start += lengthOfField;
            }
            dbf.Records.Add(rec);
            dbf.Save(directory, fileNameWithoutExtension);
        }

        /// <summary>
        /// Writes all part field samples to a semicolon-separated UTF-8 file and returns its path,
        /// or an empty string when the dialog is cancelled; with istemp true a temporary file is
        /// used without a dialog.
        /// </summary>
        public static string ExportTaskToCsv(TaskInfo tsk, bool istemp)
        {
            string fileName = "";
            if (!istemp)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "CSV bestand (*.csv)|*.csv|Alle bestanden (*.*)|*.*";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;

                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return "";
                fileName = saveFileDialog.FileName;
            }
            else
            {
                fileName = Path.GetTempFileName();
            }

            Stream stream = File.Create(fileName);
            StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
            writer.AutoFlush = true;

            // Only the first part field's properties form the header, so every part field needs
            // the same property names in the same order for the columns to line up.
            bool firstRecord = true;
            foreach (PartFieldInfo sec in tsk.PartFields)
            {
                if (firstRecord)
                    writer.WriteLine(BuildCSVHeader(sec));
                firstRecord = false;
                // A null path adds no rows for that part field.
                if (sec.TravelledPath != null)
                {
                    foreach (PartFieldSample sample in sec.TravelledPath)
                    {
                        writer.WriteLine(BuildCSVRecord(sec, sample));
                    }
                }
            }
            writer.Close();
            stream.Close();
            return fileName;
        }

        /// <summary>
        /// Header columns: Id, the property names other than ProductId with carriage returns
        /// trimmed, then fixed sample columns in the order BuildCSVRecord writes them.
        /// </summary>
        private static string BuildCSVHeader(PartFieldInfo partfield)
        {
            string header = "Id";
            foreach (PartFieldProperty item in partfield.Properties)
            {
                if (item.Name.Equals("ProductId"))
                    continue;
                header += ";" + item.Name.Trim('\r');

            }
            header += ";Date";
            header += ";Time";
            header += ";Latitude";
            header += ";Longitude";
            header += ";Altitude";
            header += ";X";
            header += ";Y";
            header += ";NrSV";
            header += ";GpsMode";
            header += ";SteeringMode";
            header += ";OperationMode";
            header += ";RowNr";
            header += ";Rating";
            header += ";Var1";
            header += ";Var2";

            return header;
        }

        /// <summary>
        /// Writes one sample row in the header's order, skipping ProductId values just as the
        /// header skips that name. Numbers use the current culture, so decimal separators follow
        /// the machine's settings.
        /// </summary>
        private static string BuildCSVRecord(PartFieldInfo partfield, PartFieldSample sample)
        {
            string ret = partfield.ID.ToString();
            foreach (var item in partfield.Properties)
            {
                if (item.Name.Equals("ProductId"))
                    continue;
                ret += ";" + item.Value.Trim('\r');
            }

            var coord = sample.LLA.ToDegrees();

            ret += ";" + sample.TimeStamp.ToString("yyyyMMdd");
            // Time keeps one decimal of seconds, matching the HHmmss.f text it was parsed from.
            ret += ";" + sample.TimeStamp.ToString("HH:mm:ss.f");
            ret += ";" + string.Format("{0:F7}", coord[0]);
            ret += ";" + string.Format("{0:F7}", coord[1]);
            ret += ";" + coord[2].ToString("F3");
            ret += ";" + sample.XYZ.X.ToString("F3");
            ret += ";" + sample.XYZ.Y.ToString("F3");
            ret += ";" + sample.NrSV;
            ret += ";" + sample.GpsMode;
            ret += ";" + sample.SteeringMode;
            ret += ";" + sample.OperationMode;
            ret += ";" + sample.RowNumber;
            ret += ";" + sample.Rating.ToString("F2");
            ret += ";" + sample.Var1.ToString("F2");
            ret += ";" + sample.Var2.ToString("F2");

            return ret;
        }

        /// <summary>
        /// Converts plane points back to geodetic through the given converter and builds a KML line
        /// string of latitude, longitude and height in degrees; the caller must have set the
        /// converter's tangent plane.
        /// </summary>
        public static Google.KML.geLineString ConvertToLineString(IList<Cartesian> line, ref CoordinateConverter crs)
        {
            List<Google.KML.geCoordinates> googleCoordinateList = new List<Google.KML.geCoordinates>();

            for (int k = 0; k < line.Count; k++)
            {
                Geodetic llh = crs.InverseTangentPlane(line[k]);
                double[] deg = llh.ToRadians();

                googleCoordinateList.Add(new Google.KML.geCoordinates(new Google.KML.geAngle90(deg[0] * 180.0 / Math.PI), new Google.KML.geAngle180(deg[1] * 180.0 / Math.PI), (float)llh.Height));
            }
            return new Google.KML.geLineString(googleCoordinateList);
        }

        /// <summary>
        /// Asks for confirmation, then opens the file with the program registered for it; when no
        /// .kml class key exists under HKLM\SOFTWARE\Classes an error is shown instead.
        /// </summary>
        public static void OpenGoogleEarth(string fileName)
        {
            string msg = Controller.GetResourceString("msgOpeningFieldInGoogleEarth");
            string cap = "Google Earth";
            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(msg, cap, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Classes\\.kml");
                if (rk == null)
                {
                    msg = Controller.GetResourceString("msgNoKmlViewerAvaliable");
                    cap = Controller.GetResourceString("msgError");
                    MessageBox.Show(msg, cap, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                else
                {
                    // Process.Start with a file path opens it through its shell association.
                    System.Diagnostics.Process.Start(fileName);
                }
            }
        }

        #endregion

        #region Resources

        /// <summary>
        /// Looks up a localised string for MyCultureInfo and returns the key itself when resources
        /// are not set, the key is empty, the lookup gives nothing or it throws. Example: with
        /// MyResources null, GetResourceString("msgError") returns "msgError".
        /// </summary>
        public static string GetResourceString(string resourceName)
        {
            if (MyResources != null && !string.IsNullOrEmpty(resourceName))
            {
                try
                {
                    string val = MyResources.GetString(resourceName, MyCultureInfo);
                    return string.IsNullOrEmpty(val) ? resourceName : val;
                }
                catch(Exception e)
                {
                    Console.WriteLine("Failed to get resourse:" + e.Message);
                    return resourceName;
                }
            }
            return resourceName;
        }

        #endregion
    }
}
