/*
 * End-to-end tests of the main form working on field and task files. Each test writes field KML,
 * task data or coverage files through the Home helpers, starts the form, selects tree nodes and
 * presses buttons. It then checks the tree, the Controller state, the map drawing and the files on
 * disk. Dialogs are answered through Dialogs.Answer, and most assertions compare the message
 * strings it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Mivatix.FM;
using Mivatix.FM.Classes;
using Mivatix.FM.Forms;
using Mivatix.Shp;
using Xunit;

namespace FieldManager.Tests
{
    public class FieldAndTaskJobTests : Home
    {
        /// <summary>
        /// The creation time of both tasks. Their data lands in the year folder of this time, as
        /// the TaskData paths below show.
        /// </summary>
        private static readonly DateTime Planted = new DateTime(2024, 5, 1, 8, 0, 0);
        /// <summary>
        /// Four corners as longitude,latitude,height, the order KML uses, spanning 0.002° east and
        /// 0.001° north.
        /// </summary>
        private const string Square = "5.002,52.0,10 5.002,52.001,10 5.0,52.001,10 5.0,52.0,10";

        private frmMain StartWithTask(string extra = "")
        {
            // The north field gets a straight line and the square, a point of interest and two
            // tasks nine days apart. The extra argument lets tests add coverage or height-map
            // folders.
            WriteField("north", "North", "Jan Jansen", new[] { "5.0,52.0,10 5.002,52.0,10", Square },
                Poi("Well", "Red", 52.0005, 5.001), Task("t-1", "Planting", Planted) + Task("t-2", "Weeding", Planted.AddDays(9)), extra);
            WriteField("south", "South", "Piet", new[] { "5.0,51.99,10 5.0,51.991,10" });
            // t-1 records two paths, of two and three lat/lon points; t-2 records one path of two
            // points. The CSV rows and map line counts below follow from these.
            SaveTask("t-1", "Planting", Planted,
                new[] { new[] { 52.0001, 5.0001 }, new[] { 52.0001, 5.0019 } },
                new[] { new[] { 52.0003, 5.0001 }, new[] { 52.0003, 5.0010 }, new[] { 52.0003, 5.0019 } });
            SaveTask("t-2", "Weeding", Planted.AddDays(9), new[] { new[] { 52.0005, 5.0001 }, new[] { 52.0005, 5.0019 } });
            return Start();
        }

        /// <summary>
        /// Presses the button while dialogs are answered with the given result, and returns the
        /// messages shown.
        /// </summary>
        private static List<string> Click(frmMain main, string button, DialogResult answer = DialogResult.OK)
        {
            return Dialogs.Answer(answer, () => Find<Button>(main, button).PerformClick());
        }

        private static List<string> Toolbar(frmMain main, string button, DialogResult answer)
        {
            return Dialogs.Answer(answer, () => Find<ToolStrip>(main, "tsMain").Items[button].PerformClick());
        }

        [Fact]
        public void RenameAFieldRenamesItsFileAndNode()
        {
            frmMain main = StartWithTask();
            TreeNode north = Tree(main).Nodes[0];
            Select(main, north);

            Find<TextBox>(main, "txtName").Text = "Noord";
            Find<TextBox>(main, "txtCreator").Text = "Kees de Boer";
            Assert.Equal(new[] { "Information: The changes have been saved." }, Click(main, "btnSave"));

            // A new name moves the file to that name plus .kml. So north.kml must be gone, and the
            // snippet, creator, node text, selected path and label all follow.
            string renamed = Path.Combine(Fields, "Noord.kml");
            Assert.False(File.Exists(Path.Combine(Fields, "north.kml")));
            XmlDocument kml = new XmlDocument();
            kml.Load(renamed);
            Assert.Equal("Noord", kml.SelectSingleNode("/kml/Document/Folder[name='field']/snippet").InnerText);
            Assert.Equal("Kees de Boer", kml.SelectSingleNode("/kml/Document/Folder[name='field']/creator").InnerText);
            Assert.Equal("Noord", north.Text);
            Assert.Equal(renamed, Controller.SelectedField.Path);
            Assert.Equal(renamed, Find<Label>(main, "lblFileName").Text);

            // only the creator changes: the field keeps its file
            Find<TextBox>(main, "txtCreator").Text = "Piet de Vries";
            Assert.Equal(new[] { "Information: The changes have been saved." }, Click(main, "btnSave"));
            kml.Load(renamed);
            Assert.Equal("Piet de Vries", kml.SelectSingleNode("/kml/Document/Folder[name='field']/creator").InnerText);
        }

        [Fact]
        public void RenameAFieldRefusesShortNamesAndExistingFiles()
        {
            frmMain main = StartWithTask();
            Select(main, Tree(main).Nodes[0]);

            // A two-letter name is refused, and a two-letter creator gets the same message. The
            // name "south" then clashes with the existing south.kml. None of these changes the
            // file or the selected field.
            Find<TextBox>(main, "txtName").Text = "No";
            Assert.Equal(new[] { "Error: The name must be at least 3 characters long." }, Click(main, "btnSave"));
            Find<TextBox>(main, "txtName").Text = "Noord";
            Find<TextBox>(main, "txtCreator").Text = "JJ";
            Assert.Equal(new[] { "Error: The name must be at least 3 characters long." }, Click(main, "btnSave"));

            Find<TextBox>(main, "txtCreator").Text = "Jan";
            Find<TextBox>(main, "txtName").Text = "south";
            Assert.Equal(new[] { "Error: A file with this name already exists." }, Click(main, "btnSave"));

            Assert.True(File.Exists(Path.Combine(Fields, "north.kml")));
            Assert.Equal("North", Controller.SelectedField.Name);
        }

        [Fact]
        public void RenameATaskInTheFieldAndItsTaskData()
        {
            frmMain main = StartWithTask();
            TreeNode task = Tree(main).Nodes[0].Nodes[0];
            Select(main, task);

            // Tasks keep the same three-character minimum.
            Find<TextBox>(main, "txtName").Text = "No";
            Assert.Equal(new[] { "Error: The name must be at least 3 characters long." }, Click(main, "btnSave"));

            Find<TextBox>(main, "txtName").Text = "Tulips";
            Assert.Equal(new[] { "Information: The changes have been saved." }, Click(main, "btnSave"));
            Assert.Equal("Tulips", task.Text);
            XmlDocument kml = new XmlDocument();
            kml.Load(Path.Combine(Fields, "north.kml"));
            // Only t-1's element in the field KML changes, and its task data XML in the year
            // folder is renamed too.
            Assert.Equal("Tulips", kml.SelectSingleNode("//Task[@id='t-1']/name").InnerText);
            Assert.Equal("Weeding", kml.SelectSingleNode("//Task[@id='t-2']/name").InnerText);
            XmlDocument data = new XmlDocument();
            data.Load(Path.Combine(Data, "TaskData", "2024", "t-1.xml"));
            Assert.Equal("Tulips", data.SelectSingleNode("Task/Name").InnerText);

            // the program's list follows: the task shows its new name when selected again
            Select(main, Tree(main).Nodes[0].Nodes[1]);
            Select(main, task);
            Assert.Equal("Tulips", Find<TextBox>(main, "txtName").Text);
        }

        [Fact]
        public void DeleteATaskAfterTheQuestion()
        {
            frmMain main = StartWithTask();
            TreeNode field = Tree(main).Nodes[0];
            Select(main, field.Nodes[0]);

            // Answering No still shows the question once, and leaves both nodes and the data file.
            Assert.Single(Toolbar(main, "tsbDelete", DialogResult.No));
            Assert.Equal(2, field.Nodes.Count);
            Assert.True(File.Exists(Path.Combine(Data, "TaskData", "2024", "t-1.dbf")));

            // After Yes, the field node is selected and its map lines are cleared. Every t-1 file
            // leaves the year folder, and only t-2 remains in the KML and in the field's task
            // list.
            Assert.Equal(new[] { "Attention: Delete this task and its registration?" }, Toolbar(main, "tsbDelete", DialogResult.Yes));
            Assert.Equal(new[] { "Weeding" }, field.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Same(field, Tree(main).SelectedNode);
            Assert.Empty(Controller.MyMap.TaskLines);
            Assert.Equal(new[] { "t-2" }, Controller.SelectedField.Tasks.Select(t => t.ID));
            Assert.Empty(Directory.GetFiles(Path.Combine(Data, "TaskData", "2024"), "t-1.*"));
            XmlDocument kml = new XmlDocument();
            kml.Load(Path.Combine(Fields, "north.kml"));
            Assert.Equal(new[] { "t-2" }, kml.SelectNodes("//Task").Cast<XmlElement>().Select(t => t.GetAttribute("id")));

            // Selecting the remaining task loads its single recorded path.
            Select(main, field.Nodes[0]);
            Assert.Equal("Weeding", Controller.SelectedTask.Name);
            Assert.Single(Controller.MyMap.TaskLines);
        }

        [Fact]
        public void ExportATaskToCsv()
        {
            frmMain main = StartWithTask();
            Select(main, Tree(main).Nodes[0].Nodes[0]);

            // The returned path is read and then deleted at the end.
            string csv = Controller.ExportTaskToCsv(Controller.SelectedTask, true);
            string[] lines = File.ReadAllLines(csv);

            Assert.Equal("Id;Crop;Date;Time;Latitude;Longitude;Altitude;X;Y;NrSV;GpsMode;SteeringMode;OperationMode;RowNr;Rating;Var1;Var2", lines[0]);
            // One header plus one row per recorded point: 2 + 3 = 5.
            Assert.Equal(6, lines.Length);
            string[] first = lines[1].Split(';');
            // The first seven columns are checked, then X and Y at indexes 7 and 8 are skipped.
            // Latitude and longitude have seven decimals and altitude three. Id and Crop name the
            // path, as the last row of the second path shows with 1 and Tulip 1.
            Assert.Equal(new[] { "0", "Tulip 0", "20240501", "08:00:00.0", "52.0001000", "5.0001000", "10.000" }, first.Take(7));
            Assert.Equal(new[] { "12", "4", "1", "1", "0", "1.50", "2.25", "-3.50" }, first.Skip(9));
            Assert.StartsWith("1;Tulip 1;20240501;08:01:02.0;52.0003000;5.0019000;12.000;", lines[5]);
            File.Delete(csv);
        }

        [Fact]
        public void ExportAFieldAsShapefiles()
        {
            frmMain main = StartWithTask();
            Select(main, Tree(main).Nodes[0]);
            string folder = Directory.CreateDirectory(Path.Combine(Data, "export")).FullName;
            main.ExportField(folder);

            ShapeFile lines = new ShapeFile();
            lines.Load(Path.Combine(folder, "North_lines.shp"));
            // Both line strings become polylines. The first runs east along latitude 52 from
            // longitude 5.0 to 5.002, so X holds longitude and Y holds latitude.
            Assert.Equal(2, lines.Polylines.Count);
            Assert.Equal(new[] { 5.0, 52.0, 5.002, 52.0 }, lines.Polylines[0].Points.SelectMany(p => new[] { Math.Round(p.X, 9), Math.Round(p.Y, 9) }));
            DbaseFile lineTable = new DbaseFile();
            lineTable.Load(Path.Combine(folder, "North_lines.dbf"));
            Assert.Equal(2, lineTable.RecordCount);
            Assert.Equal(new[] { "Id", "Type", "Length", "Course" }, lineTable.Fields.Select(f => f.Name));
            // Rows are fixed-width ASCII after the blank deletion flag: id, type, length and
            // course. The eastward line has course 90 and the curve has 0.
            Assert.Equal(" 0001AB      137.356  90.000   ", Encoding.ASCII.GetString(lineTable.Records[0].RecordData));
            Assert.Equal(" 0002CURVE   359.891  0.000    ", Encoding.ASCII.GetString(lineTable.Records[1].RecordData));

            ShapeFile boundary = new ShapeFile();
            boundary.Load(Path.Combine(folder, "North_boundary.shp"));
            // The boundary is written as a single polygon of six points.
            Assert.Equal(6, boundary.Polygons.Single().NumPoints);
            DbaseFile boundaryTable = new DbaseFile();
            boundaryTable.Load(Path.Combine(folder, "North_boundary.dbf"));
            // The row holds the flag, the id, the name padded to 48 and a value field.
            string row = Encoding.ASCII.GetString(boundaryTable.Records.Single().RecordData);
            Assert.Equal(" 0001" + "North".PadRight(48) + "1.528    ", row);
        }

        [Fact]
        public void OpenInGoogleEarthAsksAndNeedsAKmlViewer()
        {
            frmMain main = StartWithTask();
            Select(main, Tree(main).Nodes[0]);

            // Declining shows only the question. Accepting adds an error when no program is
            // registered for KML.
            Assert.Equal(new[] { "Google Earth: Open the field in Google Earth?" }, Toolbar(main, "tsbGoogleEarth", DialogResult.No));
            Assert.Equal(new[] { "Google Earth: Open the field in Google Earth?", "Error: No program to open KML files is installed." },
                Toolbar(main, "tsbGoogleEarth", DialogResult.Yes));
        }

        /// <summary>
        /// Five samples going east along one latitude: heights 10–14, speeds 2–4 and temperatures
        /// 15–19.
        /// </summary>
        private static readonly double[][] Pass =
        {
            // lat, lon, height, speed, steer, work, temperature, humidity, gps mode
            new[] { 52.0002, 5.0002, 10.0, 2.0, 1, 1, 15.0, 50, 4 },
            new[] { 52.0002, 5.0006, 11.0, 2.5, 1, 1, 16.0, 55, 4 },
            new[] { 52.0002, 5.0010, 12.0, 3.0, 0, 1, 17.0, 60, 5 },
            new[] { 52.0002, 5.0014, 13.0, 3.5, 0, 0, 18.0, 65, 5 },
            new[] { 52.0002, 5.0018, 14.0, 4.0, 1, 1, 19.0, 70, 4 },
        };

        [Fact]
        public void CoverageMapIsDrawnByTypeFilterAndTime()
        {
            WriteCoverage("north-2024", Pass);
            // The coverage folder refers to the files just written under the same name.
            frmMain main = StartWithTask("<Folder><name>coverage</name><snippet>north-2024</snippet></Folder>");
            Select(main, Tree(main).Nodes[0]);
            MapDrawing map = Controller.MyMap;

            // Five samples arrive, with the last four seconds after the first.
            List<PartCoverageSample> path = Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath;
            Assert.Equal(5, path.Count);
            Assert.Equal(new DateTime(2024, 6, 1, 10, 0, 4), path[4].TimeStamp);
            Assert.Equal(new[] { 16f, 55f, 2.5f, 11f }, new[] { path[1].Temperature, path[1].Humidity, path[1].Speed, (float)path[1].LLA.Height });

            // height, no filter: a segment between each pair of samples, legend around the mean height
            Assert.Equal(MapDrawing.LegendType.Gradient, map.legendType);
            Assert.Equal(4, map.TaskLines.Count);
            // The mean height is (10 + 11 + 12 + 13 + 14) / 5 = 12.
            Assert.Equal(12f, map.legendAverage, 3);
            Assert.Equal("m", map.legendAddition);

            ComboBox type = Find<ComboBox>(main, "cmbCoverage");
            ComboBox filter = Find<ComboBox>(main, "cmbAutoCoverage");
            type.SelectedIndex = (int)Controller.CoverageDataTypes.Speed;
            // Speeds average (2 + 2.5 + 3 + 3.5 + 4) / 5 = 3.
            Assert.Equal(3f, map.legendAverage, 3);
            Assert.Equal("km/h", map.legendAddition);
            // temperature and humidity: each sample coloured by its value in the legend's range
            type.SelectedIndex = (int)Controller.CoverageDataTypes.Temperature;
            // With temperatures 16 to 19 on the four segments, all four colours differ.
            Assert.Equal(4, map.TaskLines.Select(l => l.LineColor).Distinct().Count());
            // 16 °C is a quarter of the range: halfway from blue to cyan; the middle is lime, the top red
            Assert.Equal(new[] { System.Drawing.Color.FromArgb(0, 127, 255).ToArgb(), System.Drawing.Color.Lime.ToArgb(), System.Drawing.Color.Red.ToArgb() },
                new[] { map.TaskLines[0].LineColor.ToArgb(), map.TaskLines[1].LineColor.ToArgb(), map.TaskLines[3].LineColor.ToArgb() });
            type.SelectedIndex = (int)Controller.CoverageDataTypes.Humidity;
            Assert.Equal(4, map.TaskLines.Select(l => l.LineColor).Distinct().Count());
            type.SelectedIndex = (int)Controller.CoverageDataTypes.GPSMode;
            // GPS mode switches the legend type, and segment 1 (mode 4) takes its set colour.
            Assert.Equal(MapDrawing.LegendType.GPS, map.legendType);
            Assert.Equal(System.Drawing.Color.FromArgb(0, 176, 240).ToArgb(), map.TaskLines[1].LineColor.ToArgb());

            // autosteer only: the samples with steer mode 1 after the first (1 and 4), each a segment
            filter.SelectedIndex = 1;
            // The steer column reads 1, 1, 0, 0, 1.
            Assert.Equal(2, map.TaskLines.Count);
            // the legend spreads over the filtered heights (10, 11 and 14 m) alone
            type.SelectedIndex = (int)Controller.CoverageDataTypes.Height;
            // 35/3 is the mean of 10, 11 and 14. The squared deviations sum to 26/3, and dividing
            // by n − 1 = 2 gives 13/3. So legendValue0 is the mean minus two sample standard
            // deviations, about 7.50.
            Assert.Equal(35f / 3 - 2 * (float)Math.Sqrt(13.0 / 3), map.legendValue0, 3);
            // operation mode: samples 1, 2 and 4 work
            filter.SelectedIndex = 2;
            // The work column reads 1, 1, 1, 0, 1.
            Assert.Equal(3, map.TaskLines.Count);

            filter.SelectedIndex = 0;
            // from 10:00:02 the samples 2, 3 and 4 are drawn, the first joined to where the path began
            Find<DateTimePicker>(main, "dtpStart").Value = new DateTime(2024, 6, 1, 10, 0, 2);
            Assert.Equal(3, map.TaskLines.Count);
            // An end one second later keeps samples 2 and 3, which gives two segments.
            Find<DateTimePicker>(main, "dtpEnd").Value = new DateTime(2024, 6, 1, 10, 0, 3);
            Assert.Equal(2, map.TaskLines.Count);
        }

        [Fact]
        public void CoverageWithMissingFilesDrawsNothing()
        {
            WriteCoverage("north-2024", Pass);
            // Removing only the .dbf of the pair leaves the path empty, draws no lines and
            // disables the time filter.
            File.Delete(Path.Combine(Data, "Coverage", "north-2024.dbf"));
            frmMain main = StartWithTask("<Folder><name>coverage</name><snippet>north-2024</snippet></Folder>");
            Select(main, Tree(main).Nodes[0]);

            Assert.Empty(Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath);
            Assert.Empty(Controller.MyMap.TaskLines);
            Assert.False(Find<DateTimePicker>(main, "dtpStart").Enabled);
        }

        [Fact]
        public void HeightMapsOfAFieldAndOfATask()
        {
            // The west field gets a 2.5 grid of ten cells, nine at 10 and one at 0.
            WriteField("west", "West", "Jan", new[] { "5.0,52.0,10 5.0001,52.0,10" }, extra: "<Folder><name>heightmap</name><Grid><resolution>2.5</resolution>" +
                "<xyzCoordinates>0,0,10 2.5,0,10 5,0,10 7.5,0,10 10,0,10 0,2.5,10 2.5,2.5,10 5,2.5,10 7.5,2.5,10 10,2.5,0 </xyzCoordinates></Grid></Folder>");
            frmMain main = StartWithTask("<Folder><name>heightmap</name><Grid><resolution>2.5</resolution>" +
                "<xyzCoordinates>0,0,10 2.5,0,11 0,2.5,12 2.5,2.5,13 </xyzCoordinates></Grid></Folder>");
            Select(main, Tree(main).Nodes[0]);
            MapDrawing map = Controller.MyMap;

            Assert.True(Find<Button>(main, "btnDisplayHeightMap").Enabled);
            // The north field's grid holds four cells of 10 to 13 with a mean of 11.5.
            Click(main, "btnDisplayHeightMap");
            Assert.True(map.DisplayHeightMap);
            Assert.Equal(MapDrawing.LegendType.HeigthMap, map.legendType);
            Assert.Equal(new[] { 10f, 11f, 12f, 13f }, map.HeightMap.Select(p => p.Z));
            Assert.Equal(2.5f, map.GridSize);
            Assert.Equal(11.5f, Controller.SelectedField.HeightMap.Mean);

            // Selecting a task turns the height map off until its own toggle is pressed.
            Select(main, Tree(main).Nodes[0].Nodes[0]);
            Assert.False(map.DisplayHeightMap);
            Button toggle = Find<Button>(main, "btnDisplayHeightMap");
            Click(main, "btnDisplayHeightMap");
            Assert.True(map.DisplayHeightMap);
            Assert.Equal(new[] { 10f, 11f, 10f, 11f, 12f }, map.HeightMap.Select(p => p.Z));
            Assert.Equal("Show registration", toggle.Text);
            // Toggling back shows t-1's two registered paths and restores the button text.
            Click(main, "btnDisplayHeightMap");
            Assert.False(map.DisplayHeightMap);
            Assert.Equal(2, map.TaskLines.Count);
            Assert.Equal("Show height map", toggle.Text);

            // a cell three standard deviations below the mean takes the lowest band's colour
            Select(main, Tree(main).Nodes[2]);
            // Ten cells give a mean of 9 and a population standard deviation of √((9 × 1 + 81) /
            // 10) = 3, so the 0 cell lies exactly three below.
            Click(main, "btnDisplayHeightMap");
            System.Drawing.Bitmap drawn = new System.Drawing.Bitmap(map.DrawingArea.Width, map.DrawingArea.Height);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(drawn))
                map.Draw(g);
            // Scans every second pixel of the drawing, skipping the 60 leftmost columns.
            Assert.Contains(Enumerable.Range(30, drawn.Width / 2 - 30).SelectMany(x => Enumerable.Range(0, drawn.Height / 2).Select(y => drawn.GetPixel(2 * x, 2 * y).ToArgb())),
                argb => argb == System.Drawing.Color.RoyalBlue.ToArgb());
        }

        [Fact]
        public void SavedTaskDataReadsBackInTheTaskView()
        {
            frmMain main = StartWithTask();
            // Rewrites t-1's data after the form has started, so selecting the task must read the
            // new files back.
            TaskInfo saved = SaveTask("t-1", "Planting", Planted,
                new[] { new[] { 52.0001, 5.0001 }, new[] { 52.0002, 5.0005 } },
                new[] { new[] { 52.0004, 5.0003 }, new[] { 52.0004, 5.0012 } });
            Select(main, Tree(main).Nodes[0].Nodes[0]);

            TaskInfo read = Controller.SelectedTask;
            // Width 3 and the implement name come from SaveTask.
            Assert.Equal(3f, read.WorkWidth);
            Assert.Equal("Planter", read.ImplementName);
            Assert.Equal(saved.PartFields.Select(p => p.Comment), read.PartFields.Select(p => p.Comment));
            Assert.Equal(new[] { "Crop", "Tulip 1" }, new[] { read.PartFields[1].Properties.Single().Name, read.PartFields[1].Properties.Single().Value });
            for (int p = 0; p < 2; p++)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Each sample must match in time, in position to nine decimals, and in every
                    // listed value.
                    PartFieldSample a = saved.PartFields[p].TravelledPath[i], b = read.PartFields[p].TravelledPath[i];
                    Assert.Equal(a.TimeStamp, b.TimeStamp);
                    Assert.Equal(a.LLA.ToDegrees().Select(d => Math.Round(d, 9)), b.LLA.ToDegrees().Select(d => Math.Round(d, 9)));
                    Assert.Equal(new object[] { a.NrSV, a.GpsMode, a.SteeringMode, a.OperationMode, a.RowNumber, a.Rating, a.Var1, a.Var2, a.Status },
                        new object[] { b.NrSV, b.GpsMode, b.SteeringMode, b.OperationMode, b.RowNumber, b.Rating, b.Var1, b.Var2, b.Status });
                }
            }

            // a task without part fields still writes its shapefile and table
            new TaskInfo() { ID = "t-3", Name = "Empty", Created = Planted }.Save(Data);
            // A task with no part fields still gets both files.
            Assert.True(File.Exists(Path.Combine(Data, "TaskData", "2024", "t-3.shp")));
            Assert.True(File.Exists(Path.Combine(Data, "TaskData", "2024", "t-3.dbf")));
        }

        [Fact]
        public void TaskWithMissingDataFilesGivesTheProgramsMessage()
        {
            WriteField("north", "North", "Jan", new[] { Square }, "", Task("t-9", "Lost", Planted));
            // The year folder exists but is empty, so only the task's files are missing.
            Directory.CreateDirectory(Path.Combine(Data, "TaskData", "2024"));
            frmMain main = Start();

            List<string> messages = Dialogs.Answer(DialogResult.OK, () => Select(main, Tree(main).Nodes[0].Nodes[0]));

            Assert.Equal(new[] { "Error: One or more registration files are missing." }, messages);
            // After the error, PartFields stays null and nothing is drawn.
            Assert.Null(Controller.SelectedTask.PartFields);
            Assert.Empty(Controller.MyMap.TaskLines);
        }
    }
}
