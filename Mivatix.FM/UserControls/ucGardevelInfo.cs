/*
 * Loads a job from a path, shows its sessions and equipment, and draws its field on a shared map
 * with reference lines and tracks. DisplayInfo resets the per-job state and parses the job. As the
 * parser raises its events, the handlers collect coverage samples from equipment 0 into covData
 * and group per-product tracks into taskData.PartFields, with partfieldIndex pointing at the
 * current product. DisplayMap must run after DisplayInfo: it builds the tangent-plane converter
 * crs, and until crs and mapDrawing exist, displaySessionData does nothing. Choosing a session or
 * equipment updates the labels and the implement offsets, and the rendering combo decides which
 * dataset is sent to the map.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Mivatix.Common;
using Mivatix.Crs;

using Raven.Gardevel;
using Raven.Rad;

using Mivatix.FM.Forms;
using Mivatix.FM.Classes;

using Line = Mivatix.FM.Classes.MapDrawing.Line;

namespace Mivatix.FM.UserControls
{
    public partial class ucGardevelInfo : UserControl
    {
        #region Public members

        /// <summary>
        /// Set by DisplayMap from the active boundary or the field extent; the map label divides it
        /// by 10000 to show hectares, so it is taken as square metres.
        /// </summary>
        public float Area;
        /// <summary>
        /// Set by DisplayMap and passed to DisplayTaskInMap; it also centres the tangent plane used
        /// for every XYZ value here.
        /// </summary>
        public Mivatix.Crs.Geodetic Centroid;
        public TaskInfo SelectedTask { get { return taskData; } }
        /// <summary>
        /// Uses the active equipment's total width once at least one session exists, and otherwise
        /// the configured default width.
        /// </summary>
        public float WorkWidth { get { return HasActiveSession ? jobData.AppliedData.ActiveSession.ActiveEquipment.Setup.TotalWidth : Controller.MySettings.Measurement.DefaultWorkWidth; } }
        public string Grower { get { return jobData.Grower.Name; } }
        public string Farm { get { return jobData.Farm.Name; } }
        public string Field { get { return jobData.Field.Name; } }
        public List<Mivatix.Crs.Geodetic[]> BaselinesLLA;
        public List<Mivatix.Crs.Cartesian[]> BaselinesXYZ;
        /// <summary>
        /// Reads back label text, so it returns whatever the equipment handler last wrote,
        /// including "-" when no equipment is selected.
        /// </summary>
        public string TractorName { get { return lblMountedOn.Text; } }
        /// <summary>
        /// Returns the equipment group box caption, which the equipment handler sets to the
        /// implement name or to "Equipment".
        /// </summary>
        public string ImplementName { get { return gpbEquipment.Text; } }
        /// <summary>
        /// True as soon as the job has one or more sessions; it does not look at which session is
        /// active.
        /// </summary>
        public bool HasActiveSession { get { return jobData.AppliedData.Sessions.Count > 0; }  }

        #endregion

        #region Private members

        /// <summary>
        /// Null until DisplayMap runs; displaySessionData returns early while it is null.
        /// </summary>
        private MapDrawing mapDrawing;
        private GeoLocation locator;
        /// <summary>
        /// Reset to null by DisplayInfo and created only by DisplayMap when the centroid is valid;
        /// with no converter, track samples stay unconverted.
        /// </summary>
        private Mivatix.Crs.CoordinateConverter crs;
        private TaskInfo taskData;
        /// <summary>
        /// Track of equipment 0 samples for the whole job; it feeds the height, speed, temperature
        /// and humidity renderings.
        /// </summary>
        private PartCoverageInfo covData;
        /// <summary>
        /// Index into taskData.PartFields of the product currently applied, or -1 before any
        /// product event; samples are added to that part field only while it is 0 or more.
        /// </summary>
        private int partfieldIndex;

        /// <summary>
        /// One parser instance is kept for the control's lifetime and emptied by DisplayInfo, so
        /// its event handlers are attached only once.
        /// </summary>
        private readonly Gardevel jobData;
        private readonly frmMain mainForm;

        #endregion

        #region Constructor/Destructor

        public ucGardevelInfo(frmMain parent)
        {
            InitializeComponent();
            this.mainForm = parent;
            // Shrinks the control to the job group box height, 215 instead of the designer's 224.
            this.Height = gpbJob.Height;

            // Runs before jobData is assigned, so if selecting the default rendering raises the
            // combo handler, its jobData check skips the map call.
            initCombos();

            jobData = new Gardevel();
            jobData.EquipmentPointDataParsed += onEquipmentPointDataParsed;
            jobData.PlanterVarietyChanged += onPlanterVarietyChanged;
            jobData.GenericProductChanged += onGenericProductChanged;
            jobData.ProductMixChanged += onProductMixChanged;
            jobData.ProductNotesChanged += onProductNotesChanged;

            locator = new GeoLocation();
            locator.GoogleAddressReceived += onGoogleMapsAddressReceived;

            // Replaces the designer captions with localized resource strings.
            gpbJob.Text = Controller.GetResourceString("gpbJob");
            lblJobName.Text = Controller.GetResourceString("lblTaskName");
            lblJobTotalTime.Text = Controller.GetResourceString("lblTotalTime");
            label1.Text = Controller.GetResourceString("lblPlatform");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Resets every piece of per-job state first, so a call with an empty path, or a job
        /// without sessions, leaves dashes and empty combos instead of old values.
        /// </summary>
        public void DisplayInfo(string path)
        {
            jobData.Clear();
            taskData = new TaskInfo();
            taskData.PartFields = new List<PartFieldInfo>();

            covData = new PartCoverageInfo();
            covData.TravelledPath = new List<PartCoverageSample>();

            // Clearing the converter stops displaySessionData from using the previous job's
            // tangent plane until DisplayMap sets a new one.
            crs = null;
            partfieldIndex = -1;

            if (!string.IsNullOrEmpty(path))
            {
                // The parse steps run in this order: the job description, the data file, which
                // raises the sample and product events, cleanup of stale sessions, and then the
                // baselines.
                jobData.Deserialize(path);
                jobData.ReadDataFile(path);

                //Reads fieldbook data and cleans up all stale data
                jobData.CleanupSessions();
                jobData.GetBaselines(path);

                if (jobData.AppliedData.Sessions.Count > 0)
                {
                    // Binding the list normally selects the first session and runs the session
                    // handler; at this point crs is null, so its displaySessionData call returns
                    // at once.
                    cmbSessions.DataSource = jobData.AppliedData.Sessions;
                    cmbSessions.DisplayMember = "DisplayId";

                    lblName.Text = jobData.Job.Name;
                    lblPlatform.Text = jobData.Manifest.Version;

                    taskData.TotalDuration = getTotalSessionDuration();
                    // Days are folded into hours: a total of 1 day 2 h 5 min 3 s is shown as "26
                    // hrs 5 min 3 sec".
                    lblTotalDuration.Text = String.Format("{0} hrs {1} min {2} sec", taskData.TotalDuration.Days * 24 + taskData.TotalDuration.Hours, taskData.TotalDuration.Minutes, taskData.TotalDuration.Seconds);
                    // Returning here keeps the filled labels; the lines below run only on the
                    // empty-path or no-session path.
                    return;
                }
            }

            lblName.Text = "-";
            lblTotalDuration.Text = "-";
            lblPlatform.Text = "-";
            // Unbinding both combos drives their handlers into the branches that show dashes and
            // zero the implement data.
            cmbSessions.DataSource = null;
            cmbEquipment.DataSource = null;
        }

        /// <summary>
        /// Needs DisplayInfo first, because the title, boundary, extent and baselines all come from
        /// the parsed job.
        /// </summary>
        public void DisplayMap(Mivatix.FM.Classes.MapDrawing map)
        {
            mapDrawing = map;
            mapDrawing.Clear();
            mapDrawing.Title = jobData.Field.Name;
            mapDrawing.legendType = MapDrawing.LegendType.None;

            Centroid = new Geodetic();
            Geodetic[] lla;

            // An empty boundary id means there is no active boundary, so the field extent is used.
            // Its centroid is read from degrees, while the boundary centroid is converted from
            // ECEF.
            if (!jobData.ActiveBoundary.Id.Equals(Guid.Empty))
            {
                Centroid = jobData.ActiveBoundary.Centroid.ConvertECEFtoLLA();
                lla = jobData.ActiveBoundary.GetCoordinates();
                Area = jobData.ActiveBoundary.Area;
            }
            else
            {
                Centroid.FromDegrees(jobData.FieldExtent.Centroid);
                lla = jobData.FieldExtent.GetCoordinates();
                Area = (float)jobData.FieldExtent.Area;
            }

            mapDrawing.ReferenceLines = new List<Line>();
            mapDrawing.DisplayHeightMap = false;

            // With an invalid centroid, no converter is built, no lines are added beyond the empty
            // list, and the map is not updated.
            if (!Centroid.IsValid)
                return;

            mapDrawing.Address = "-";
            // The address shows "-" until the locator raises its address event, whose handler
            // writes the result to Controller.MyMap.
            locator.GetGeoLocation(Centroid.ToDegrees()[0], Centroid.ToDegrees()[1]);

            // All XYZ values below are local tangent-plane coordinates around the centroid, so the
            // distances in the labels are shown in metres.
            crs = new CoordinateConverter(CoordinateType.Tangent);
            crs.SetTangentPlane(Centroid);

            BaselinesLLA = new List<Geodetic[]>();
            BaselinesXYZ = new List<Cartesian[]>();

            // Baselines take priority: when any exist, the boundary outline is not drawn.
            if (jobData.Baselines.Count > 0)
            {
                //Draw reference line(s)
                for (int i = 0; i < jobData.Baselines.Count; i++)
                {
                    Geodetic[] baseline = jobData.Baselines[i].GetCoordinates();

                    // Lines with only two points are kept as they are; longer ones are thinned
                    // with a tolerance of 1e-05, and the boundary below uses 1e-06.
                    if (baseline.Length > 2)
                    {
                        baseline = CrsDefs.DouglasPeuckerReduction(baseline, 1e-05);
                    }

                    // Colours alternate by index: even baselines are DodgerBlue and odd ones
                    // DarkSlateBlue.
                    Line line = new Line
                    {
                        LineColor = (i % 2 == 0 ? Color.DodgerBlue : Color.DarkSlateBlue),
                        Points = new List<Cartesian>()
                    };

                    foreach (Geodetic ep in baseline)
                    {
                        Cartesian xyz = crs.Convert(ep);
                        line.Points.Add(xyz);
                    }

                    // Both public lists are filled in step, so the same index gives the same
                    // baseline in geodetic and in tangent-plane form.
                    BaselinesLLA.Add(baseline);
                    BaselinesXYZ.Add(line.Points.ToArray());

                    double distance;

                    // A straight two-point line shows its heading and length: a heading of π/2
                    // radians and a length of 120.5 give "90.000°" and "120.50m". Longer lines
                    // show only their total length.
                    if (line.Points.Count == 2)
                    {
                        distance = CrsDefs.Distance2D(line.Points[0], line.Points[1]);
                        double heading = CrsDefs.LineHeading(line.Points[0], line.Points[1]);
                        line.Label = string.Format("{0:F3}°\r\n{1:F2}m", (180.0 / Math.PI) * heading, distance);
                    }
                    else
                    {
                        distance = CrsDefs.LineLength(line.Points.ToArray());
                        line.Label = string.Format("{0:F2}m", distance);
                    }

                    // Labels on lines shorter than the configured minimum are hidden, but the line
                    // is still drawn.
                    line.HideLabel = distance < Controller.MySettings.Measurement.MinimumDistanceLineLabel;
                    mapDrawing.ReferenceLines.Add(line);
                }
            }
            else
            {
                // Without baselines, the outline carries the area in hectares: 25000 becomes
                // "2.50ha".
                Line line = new Line
                {
                    Label = string.Format("{0:F2}ha", Area / 10000f),
                    HideLabel = false,
                    LineColor = Color.DodgerBlue,
                    Points = new List<Cartesian>()
                };

                if (lla.Length > 2)
                {
                    lla = CrsDefs.DouglasPeuckerReduction(lla, 1e-06);
                }

                foreach (Geodetic ep in lla)
                {
                    Cartesian xyz = crs.Convert(ep);
                    line.Points.Add(xyz);
                }

                mapDrawing.ReferenceLines.Add(line);
            }

            // Converts the stored tracks into the new tangent plane before the map is redrawn.
            displaySessionData();
            mapDrawing.Update(true);
        }

        private void onGoogleMapsAddressReceived(object sender, MsgEventArgs e)
        {
            Controller.MyMap.Address = e.Message;
        }

        /// <summary>
        /// Only the area is stored on taskData.
        /// </summary>
        public void DisplayTotals(double area, TimeSpan duration)
        {
            taskData.TotalArea = area;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The order of this list is the index order used by the rendering handler: 0 to 4 set a
        /// coverage type, and 5 switches to the part-field view. Index 1 (height) is the default.
        /// </summary>
        private void initCombos()
        {
            List<string> rendering = new List<string>()
            {
                Controller.GetResourceString("lblNone"),
                Controller.GetResourceString("lblHeight"),
                Controller.GetResourceString("lblSpeed"),
                Controller.GetResourceString("lblTemperature"),
                Controller.GetResourceString("lblHumidity"),
                Controller.GetResourceString("lblPlantVariety"),
            };

            cmbMapType.DataSource = rendering;
            cmbMapType.SelectedIndex = 1;
        }

        /// <summary>
        /// Searches from the end, so the latest part field with a matching hidden ProductId wins.
        /// On a match it also moves partfieldIndex there; on no match, or an empty list,
        /// partfieldIndex is left unchanged.
        /// </summary>
        private bool lookforExistingPartfield(string productId)
        {
            if (taskData.PartFields.Count > 0)
            {
                for (int i = taskData.PartFields.Count - 1; i >= 0; i--)
                {
                    bool found = taskData.PartFields[i].Properties.Exists(x => x.Name == "ProductId" && x.Value == productId);
                    if (found)
                    {
                        partfieldIndex = i;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds up stop minus start for each session, with both raw timestamps converted against
        /// the applied data's reference time: sessions of 30 and 45 minutes give 1 h 15 min.
        /// </summary>
        private TimeSpan getTotalSessionDuration()
        {
            TimeSpan total = new TimeSpan();

            foreach (RadSession session in jobData.AppliedData.Sessions)
            {
                DateTime start = session.Header.StartTime.ConvertRawTimestamp(jobData.AppliedData.Reference.ReferenceTime);
                DateTime stop = session.Summary.StopTime.ConvertRawTimestamp(jobData.AppliedData.Reference.ReferenceTime);

                TimeSpan duration = stop.Subtract(start);
                total = total.Add(duration);
            }

            return total;
        }

        /// <summary>
        /// Converts each stored sample to tangent-plane XYZ and moves samples not yet shifted from
        /// the antenna to the implement position. The IsImplementPosition flag keeps repeated
        /// calls, such as on each session change, from shifting a sample twice.
        /// </summary>
        private void displaySessionData()
        {
            if (crs == null)
                return;

            if (mapDrawing == null)
                return;

            //Remove session line if present
            int index = mapDrawing.ReferenceLines.IndexOf(mapDrawing.ReferenceLines.Find(o => o.Label.Equals("session")));

            if (index != -1)
            {
                mapDrawing.ReferenceLines.RemoveAt(index);
            }

            if (covData.TravelledPath != null && covData.TravelledPath.Count > 0)
            {
                for (int i = 0; i < covData.TravelledPath.Count; i++)
                {
                    PartCoverageSample p = covData.TravelledPath[i];
                    // XYZ is always recomputed from LLA, so a sample shifted earlier is placed
                    // correctly in a new tangent plane.
                    p.XYZ = crs.Convert(p.LLA);

                    if (p.IsImplementPosition == false)
                    {
                        // The aft offset is negated so that a positive aft value moves the point
                        // backwards along the heading, and the right offset moves it to the right.
                        p.XYZ = transform(p.XYZ, -taskData.AftOffset, taskData.RightOffset, p.Heading);
                        p.LLA = crs.InverseTangentPlane(p.XYZ);
                        p.IsImplementPosition = true;
                    }

                    // The changed sample is stored back at the same index.
                    covData.TravelledPath[i] = p;
                }

                //Store actual start and end times on pass information
                PartCoverageSample minp = covData.GetMinimums();
                PartCoverageSample maxp = covData.GetMaximums();

                Controller.dateTimeStart = minp.TimeStamp;
                Controller.dateTimeEnd = maxp.TimeStamp;
            }

            // Fills the task header that DisplayTaskInMap uses, with area given in decimal
            // hectares.
            taskData.Name = jobData.Job.Name;
            taskData.ID = jobData.Job.Id.ToString();
            taskData.Created = Controller.dateTimeStart;
            taskData.Updated = Controller.dateTimeEnd;
            taskData.AreaUoM = AreaUnit.HectareDecimal;

            // Part-field tracks get the same projection and offset shift as the coverage path,
            // using the same flag.
            if (taskData.PartFields != null && taskData.PartFields.Count > 0)
            {
                for (int i = 0; i < taskData.PartFields.Count; i++)
                {
                    for (int j = 0; j < taskData.PartFields[i].TravelledPath.Count; j++)
                    {
                        PartFieldSample p = taskData.PartFields[i].TravelledPath[j];
                        p.XYZ = crs.Convert(p.LLA);

                        if (p.IsImplementPosition == false)
                        {
                            p.XYZ = transform(p.XYZ, -taskData.AftOffset, taskData.RightOffset, p.Heading);
                            p.LLA = crs.InverseTangentPlane(p.XYZ);
                            p.IsImplementPosition = true;
                        }

                        taskData.PartFields[i].TravelledPath[j] = p;
                    }
                }
            }

            // Re-runs the rendering choice so the map shows the updated samples.
            cmbMapType_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rotates a vehicle-frame offset (s to the right, n forward) into east and north by a
        /// heading in degrees clockwise from north. At heading 90, with aft 2 (n = -2) and right 1
        /// (s = 1), dEast = -2 and dNorth = -1: 2 m west and 1 m south. Z is kept.
        /// </summary>
        private Cartesian transform(Cartesian input, float offsetY, float offsetX, float heading)
        {
            //Switch to t-plane, offset is in [X, Y, Z],
            float s = offsetX;
            float n = offsetY;

            double psi = heading * (Math.PI / 180.0);
            double dEast = (Math.Cos(psi) * s) + (Math.Sin(psi) * n);
            double dNorth = (-Math.Sin(psi) * s) + (Math.Cos(psi) * n);

            Cartesian xyz = new Cartesian
            {
                X = input.X + dEast,
                Y = input.Y + dNorth,
                Z = input.Z
            };

            return xyz;
        }

        /// <summary>
        /// Only equipment 0 is recorded; points from any other equipment id are ignored.
        /// </summary>
        private void onEquipmentPointDataParsed(ushort equipmentId)
        {
            if (equipmentId != 0)
                return;

            RadEquipment eq = jobData.AppliedData.ActiveSession.Equipment[equipmentId];

            PartCoverageSample sample = new PartCoverageSample();
            // Heading comes from the course-over-ground vector at the point, while speed and
            // weather come from the latest vehicle and weather records.
            sample.TimeStamp = eq.LastPoint.TimeStamp.ConvertRawTimestamp(jobData.AppliedData.Reference.ReferenceTime);
            sample.LLA = eq.LastPoint.Location.ConvertECEFtoLLA();
            sample.Heading = eq.LastPoint.Location.ConvertToHeading(eq.LastPoint.CogVector);
            sample.Speed = jobData.AppliedData.LastVehiclePointData.Speed;
            sample.Humidity = jobData.AppliedData.LastWeatherSnapshot.Humidity;
            sample.Temperature = jobData.AppliedData.LastWeatherSnapshot.Temperature;
            sample.WorkWidth = eq.Setup.TotalWidth;
            // WorkMode is 1 when the boom is on and 0 otherwise; part-field status is derived from
            // it below.
            sample.WorkMode = Convert.ToByte(eq.Status.BoomIsOn);

            // These values have no source in this data and are stored as zero.
            sample.AtoB = 0;
            sample.NrSV = 0;
            sample.GpsMode = 0;
            sample.DiffAge = 0.0f;
            sample.Direction = 0;
            sample.SteerMode = 0;

            covData.TravelledPath.Add(sample);

            // The same point is also added to the current product's part field, marked Working
            // when the boom is on and Paused otherwise, with the current swath number as its row.
            if (partfieldIndex > -1)
            {
                PartFieldSample p = new PartFieldSample
                {
                    TimeStamp = sample.TimeStamp,
                    LLA = sample.LLA,
                    Heading = sample.Heading,
                    OperationMode = sample.WorkMode,
                    Status = (sample.WorkMode == 1 ? TaskStatus.Working : TaskStatus.Paused),
                    RowNumber = jobData.AppliedData.LastSwathData.SwathNumber,
                    SteeringMode = 0,
                    GpsMode = 0,
                    NrSV = 0,
                    Rating = 0.0f,
                    Var1 = 0.0f,
                    Var2 = 0.0f
                };

                taskData.PartFields[partfieldIndex].TravelledPath.Add(p);
            }
        }

        /// <summary>
        /// Builds a part field for the new product mix, keyed by ProductGuid when it is not null
        /// and by Id otherwise. If a part field with that key exists, the new one is discarded and
        /// partfieldIndex moves to the existing one.
        /// </summary>
        private void onProductMixChanged(object sender, EventArgs e)
        {
            PartFieldInfo p = new PartFieldInfo();
            p.TravelledPath = new List<PartFieldSample>();
            p.Properties = new List<PartFieldProperty>();
            // The ID is the count before adding, so it equals the list index after adding: with
            // two part fields, the new one gets ID 2 and index 2.
            p.ID = taskData.PartFields.Count;
            p.Comment = string.Empty;

            RadProductMix pm = jobData.AppliedData.ActiveSession.ActiveCoverage.ProductMix;
            string productId = (pm.ProductGuid == null) ? pm.Id.ToString() : pm.ProductGuid.ToString();

            PartFieldProperty pf = new PartFieldProperty();
            pf.Name = "Name";
            pf.Value = pm.Name;
            p.Properties.Add(pf);

            pf = new PartFieldProperty();
            pf.Name = "Carrier";
            pf.Value = pm.CarrierName;
            p.Properties.Add(pf);

            pf = new PartFieldProperty();
            pf.Name = "Liquid";
            pf.Value = pm.Liquid.ToString();
            p.Properties.Add(pf);

            pf = new PartFieldProperty();
            pf.Name = "ProductId";
            pf.Value = productId;
            pf.Hidden = true;
            p.Properties.Add(pf);

            bool found = lookforExistingPartfield(productId);
            if (found)
                return;

            taskData.PartFields.Add(p);
            partfieldIndex = p.ID;
        }

        /// <summary>
        /// Works like the product-mix handler, but the name property uses a localized label and
        /// every generic field of the product is added as a visible property.
        /// </summary>
        private void onGenericProductChanged(object sender, EventArgs e)
        {
            PartFieldInfo p = new PartFieldInfo();
            p.TravelledPath = new List<PartFieldSample>();
            p.Properties = new List<PartFieldProperty>();
            p.ID = taskData.PartFields.Count;
            p.Comment = string.Empty;

            RadGeneralProduct gp = jobData.AppliedData.ActiveSession.ActiveCoverage.GeneralProduct;
            string productId = (gp.ProductGuid == null) ? gp.Id.ToString() : gp.ProductGuid.ToString();

            PartFieldProperty name = new PartFieldProperty();
            name.Name = Controller.GetResourceString("lblName");
            name.Value = gp.Name;
            p.Properties.Add(name);

            PartFieldProperty productIdProperty = new PartFieldProperty();
            productIdProperty.Name = "ProductId";
            productIdProperty.Value = productId;
            productIdProperty.Hidden = true;
            p.Properties.Add(productIdProperty);

            foreach (KeyValuePair<string, string> kvp in gp.GenericFields)
            {
                PartFieldProperty pf = new PartFieldProperty();
                pf.Name = kvp.Key;
                pf.Value = kvp.Value;
                p.Properties.Add(pf);
            }

            bool found = lookforExistingPartfield(productId);
            if (found)
                return;

            taskData.PartFields.Add(p);
            partfieldIndex = p.ID;
        }

        /// <summary>
        /// Works like the product-mix handler, storing name, brand, crop and lot for a planter
        /// variety.
        /// </summary>
        private void onPlanterVarietyChanged(object sender, EventArgs e)
        {
            PartFieldInfo p = new PartFieldInfo();
            p.TravelledPath = new List<PartFieldSample>();
            p.Properties = new List<PartFieldProperty>();
            p.ID = taskData.PartFields.Count;
            p.Comment = string.Empty;

            RadPlanterVariety pv = jobData.AppliedData.ActiveSession.ActiveCoverage.PlanterVariety;
            string productId = (pv.ProductGuid == null) ? pv.Id.ToString() : pv.ProductGuid.ToString();

            PartFieldProperty pf = new PartFieldProperty();
            pf.Name = "Name";
            pf.Value = pv.Name;
            p.Properties.Add(pf);

            pf = new PartFieldProperty();
            pf.Name = "Brand";
            pf.Value = pv.Brand;
            p.Properties.Add(pf);

            pf = new PartFieldProperty();
            pf.Name = "Crop";
            pf.Value = pv.Crop;
            p.Properties.Add(pf);

            pf = new PartFieldProperty();
            pf.Name = "Lot";
            pf.Value = pv.Lot;
            p.Properties.Add(pf);

            pf = new PartFieldProperty();
            pf.Name = "ProductId";
            pf.Value = productId;
            pf.Hidden = true;
            p.Properties.Add(pf);

            bool found = lookforExistingPartfield(productId);
            if (found)
                return;

            taskData.PartFields.Add(p);
            partfieldIndex = p.ID;
        }

        /// <summary>
        /// Sets the notes as the comment of the current part field, but only when its hidden
        /// ProductId equals the notes' product id.
        /// </summary>
        private void onProductNotesChanged(object sender, EventArgs e)
        {
            if (partfieldIndex < 0)
                return;

            RadProductNotes notes = jobData.AppliedData.ActiveSession.ActiveCoverage.ProductNotes;

            PartFieldInfo p = taskData.PartFields[partfieldIndex];
            PartFieldProperty pfp = p.Properties.Find(p2 => p2.Name.Equals("ProductId"));

            if (!string.IsNullOrEmpty(pfp.Name))
            {
                if (pfp.Value.Equals(notes.ProductId.ToString()))
                {
                    p.Comment = notes.Notes;
                    taskData.PartFields[partfieldIndex] = p;
                }
            }
        }

        /// <summary>
        /// Shows the selected equipment's implement, width, offsets and carrier, and stores the
        /// width and offsets on taskData for displaySessionData. It falls back to dashes and zeros
        /// when nothing is selected or the setup has no implement id.
        /// </summary>
        private void cmbEquipment_SelectedIndexChanged(object sender, EventArgs e)
        {
            RadEquipment eq = (RadEquipment)cmbEquipment.SelectedValue;

            if (eq?.Setup.ImplementUuid != null)
            {
                Implement implement = jobData.MachineConfig.GetImplement(eq.Setup.ImplementUuid);
                // An implement without a name is shown as "Equipment".
                gpbEquipment.Text = string.IsNullOrEmpty(implement.Name) ? "Equipment" : implement.Name;

                lblTotalEquipment.Text = string.Format("(Total = {0})", jobData.AppliedData.ActiveSession.Equipment.Count);
                lblTotalWidth.Text = string.Format("{0:F2} m ({1} sections)", eq.Setup.TotalWidth, eq.Setup.SectionCount);

                // The lookup returns the carrier name and gives its type through the out
                // parameter; None is the value before the call.
                TractorCartType type = TractorCartType.None;
                lblMountedOn.Text = jobData.MachineConfig.GetTractorOrCartName(eq.Setup.ImplementUuid, out type);
                lblTractorOrCartType.Text = type.ToString();

                taskData.ImplementName = implement.Name;
                taskData.WorkWidth = eq.Setup.TotalWidth;
                taskData.AftOffset = jobData.MachineConfig.GetTotalAftOffset(eq.Setup.ImplementUuid);
                taskData.RightOffset = jobData.MachineConfig.GetTotalRightOffset(eq.Setup.ImplementUuid);
                lblOffsets.Text = string.Format("{0:F3} m / {1:F3} m", taskData.AftOffset, taskData.RightOffset);
            }
            else
            {
                gpbEquipment.Text = "Equipment";
                lblTotalEquipment.Text = "";
                lblOffsets.Text = "-";
                lblTotalWidth.Text = "-";
                lblMountedOn.Text = "-";
                lblTractorOrCartType.Text = "-";

                taskData.ImplementName = string.Empty;
                taskData.WorkWidth = 0.0f;
                taskData.AftOffset = 0.0f;
                taskData.RightOffset = 0.0f;
            }
        }

        /// <summary>
        /// Shows the selected session's times and makes it the active session. Its equipment list
        /// is bound before the session data is refreshed, so the new offsets are in place first.
        /// </summary>
        private void cmbSessions_SelectedIndexChanged(object sender, EventArgs e)
        {
            RadSession session = (RadSession)cmbSessions.SelectedValue;

            if (session != null)
            {
                DateTime start = session.Header.StartTime.ConvertRawTimestamp(jobData.AppliedData.Reference.ReferenceTime);
                DateTime stop = session.Summary.StopTime.ConvertRawTimestamp(jobData.AppliedData.Reference.ReferenceTime);
                TimeSpan duration = stop.Subtract(start);

                lblTotalSessions.Text = string.Format("(Total = {0})", jobData.AppliedData.Sessions.Count);
                lblSessionStart.Text = string.Format("{0} - {1}", start.ToLongDateString(), start.ToLongTimeString());
                lblSessionStop.Text = string.Format("{0} - {1}", stop.ToLongDateString(), stop.ToLongTimeString());
                // Uses the same day-to-hour folding as the total duration: 2 days 3 h gives "51
                // hrs".
                lblSessionDuration.Text = string.Format("{0} hrs {1} min {2} sec", duration.Days * 24 + duration.Hours, duration.Minutes, duration.Seconds);

                // The combo index is used as the session id because the combo is bound directly to
                // the Sessions list, so the positions match.
                jobData.AppliedData.ActiveSessionId = (ushort)cmbSessions.SelectedIndex;
                // Rebinding the equipment list runs the equipment handler, which updates the
                // offsets that displaySessionData applies.
                cmbEquipment.DataSource = jobData.AppliedData.ActiveSession.Equipment;
                cmbEquipment.DisplayMember = "DisplayId";
                displaySessionData();
            }
            else
            {
                lblTotalSessions.Text = "";
                lblSessionStart.Text = "-";
                lblSessionStop.Text = "-";
                lblSessionDuration.Text = "-";
            }
        }

        /// <summary>
        /// Indexes 0 to 4 choose a coverage value to colour by. Index 5 does not change
        /// Controller.drawItem and shows the per-product view instead.
        /// </summary>
        private void cmbMapType_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cmbMapType.SelectedIndex)
            {
                case 0: Controller.drawItem = Controller.CoverageDataTypes.None; break;
                case 1: Controller.drawItem = Controller.CoverageDataTypes.Height; break;
                case 2: Controller.drawItem = Controller.CoverageDataTypes.Speed; break;
                case 3: Controller.drawItem = Controller.CoverageDataTypes.Temperature; break;
                case 4: Controller.drawItem = Controller.CoverageDataTypes.Humidity; break;
            }

            if (this.jobData != null)
            {
                // Indexes below 5 draw the coverage path of equipment 0; higher indexes draw the
                // task's part fields around the centroid.
                if (cmbMapType.SelectedIndex < 5)
                {
                    Controller.DisplayCoverageInMap(this.jobData.Field.Name, this.covData);
                }
                else
                {
                    Controller.DisplayTaskInMap(this.jobData.Field.Name, this.taskData, this.Centroid);
                }
            }
        }

        #endregion
    }
}
