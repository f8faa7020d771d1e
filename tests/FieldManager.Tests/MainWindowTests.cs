/*
 * Tests how a field file is read and how the main window lists, shows and draws fields and tasks.
 * FieldFileTests writes one field with every optional part and one bare field, and checks what
 * frmMain.ReadField returns. MainWindowTests writes two fields and the task data of North's one
 * task, then starts the window. It selects tree nodes and uses the toolbar and a mouse pan,
 * checking the side panel and the map's reference lines, points of interest, task lines, zoom and
 * centre.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Mivatix.FM;
using Mivatix.FM.Classes;
using Mivatix.FM.Forms;
using Xunit;

namespace FieldManager.Tests
{
    public class FieldFileTests : Home
    {
        [Fact]
        public void FieldFileGivesTheFieldItsTasksAndPoints()
        {
            // The height map and coverage folders go in the extra fragment; the coverage snippet
            // becomes the coverage name.
            string path = WriteField("north", "North", "Jan Jansen", new[] { "5.0,52.0,10 5.002,52.0,10" },
                Poi("Well", "Blue", 52.0005, 5.001),
                Task("t-1", "Planting", new DateTime(2024, 5, 1, 8, 0, 0)) + Task("t-2", "Harvest", new DateTime(2024, 9, 1, 8, 0, 0)),
                "<Folder><name>heightmap</name><Grid><resolution>2</resolution><xyzCoordinates>0,0,1 </xyzCoordinates></Grid></Folder>" +
                "<Folder><name>coverage</name><snippet>cov-1</snippet></Folder>");

            FieldInfo field = frmMain.ReadField(path);

            Assert.Equal(path, field.Path);
            Assert.Equal("North", field.Name);
            Assert.Equal("Jan Jansen", field.Creator);
            Assert.Equal(new DateTime(2024, 4, 2, 9, 30, 0), field.Created);
            Assert.Equal(new[] { "t-1", "t-2" }, field.Tasks.Select(t => t.ID));
            Assert.Equal("Harvest", field.Tasks[1].Name);
            Assert.Equal(new DateTime(2024, 9, 1, 8, 0, 0), field.Tasks[1].Created);
            POIInfo well = field.PointsOfInterest.Single();
            // The scale comes back as the string "2", as it was written.
            Assert.Equal(new object[] { "Well", "about Well", "Blue", "2" }, new object[] { well.Name, well.Description, well.Color, well.Scale });
            // The point was written lon first, and ToDegrees puts latitude at index 0.
            Assert.Equal(52.0005, well.LLA.ToDegrees()[0], 9);
            Assert.Equal(5.001, well.LLA.ToDegrees()[1], 9);
            Assert.True(field.HasHeightMap);
            Assert.True(field.hasCoverageInfo);
            Assert.Equal("cov-1", field.coverageInfo.Name);
            // No coverage files exist under Coverage, so the coverage has an empty travelled path.
            Assert.Empty(field.coverageInfo.PartCoverage.TravelledPath);

            // With an empty line list, the file holds only the reference placemark.
            FieldInfo bare = frmMain.ReadField(WriteField("bare", "Bare", "Piet", new string[0]));
            Assert.Empty(bare.PointsOfInterest);
            Assert.Empty(bare.Tasks);
            Assert.False(bare.HasHeightMap);
            Assert.False(bare.hasCoverageInfo);
        }
    }

    public class MainWindowTests : Home
    {
        private static readonly DateTime Planted = new DateTime(2024, 5, 1, 8, 0, 0);

        private frmMain StartWithTwoFields()
        {
            // North has a line running east and a closed three-sided ring around a 0.002° by
            // 0.001° rectangle.
            WriteField("a-north", "North", "Jan Jansen",
                new[] { "5.0,52.0,10 5.002,52.0,10", "5.002,52.0,10 5.002,52.001,10 5.0,52.001,10 5.0,52.0,10" },
                Poi("Well", "Blue", 52.0005, 5.001), Task("t-1", "Planting", Planted));
            WriteField("b-south", "South", "Piet", new[] { "5.0,51.99,10 5.0,51.991,10" });
            // Task data for t-1 in two parts of two and three [lat, lon] samples. Each part spans
            // 0.0018° east, one at latitude 52.0001 and one at 52.0003.
            SaveTask("t-1", "Planting", Planted,
                new[] { new[] { 52.0001, 5.0001 }, new[] { 52.0001, 5.0019 } },
                new[] { new[] { 52.0003, 5.0001 }, new[] { 52.0003, 5.0010 }, new[] { 52.0003, 5.0019 } });
            return Start();
        }

        [Fact]
        public void FieldsAndTasksAreListedAndSelectingThemFillsThePanelAndTheMap()
        {
            frmMain main = StartWithTwoFields();
            TreeView tree = Tree(main);

            Assert.Equal(new[] { "North", "South" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Planting", tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);

            Select(main, tree.Nodes[0]);
            Assert.Equal(0, Controller.SelectedFieldIndex);
            MapDrawing map = Controller.MyMap;
            Assert.Equal(2, map.ReferenceLines.Count);
            // 137.36 m is 0.002° of longitude at 52° latitude, as EastMetres computes it.
            Assert.Equal("90.000°\r\n137.36m", map.ReferenceLines[0].Label);
            Assert.Equal("Well", map.POIs.Single().Name);
            Assert.Equal("North", Find<TextBox>(main, "txtName").Text);
            Assert.Equal("Jan Jansen", Find<TextBox>(main, "txtCreator").Text);
            // 1.53 ha is about 137.36 m by 111.3 m, the size of the ring's rectangle.
            Assert.Equal("1.53 ha", Find<Label>(main, "lblArea").Text);

            Select(main, tree.Nodes[0].Nodes[0]);
            Assert.Equal(0, Controller.SelectedTaskIndex);
            Assert.Equal(2, Controller.SelectedTask.PartFields.Count);
            Assert.Equal(new[] { "1", "2" }, map.TaskLines.Select(l => l.Label));
            Assert.Equal(3, map.TaskLines[1].Points.Count);
            // The first part's two samples are 0.0018° apart in longitude. Their map X difference
            // equals that distance in metres to one decimal place.
            Assert.Equal(EastMetres(5.0019 - 5.0001), map.TaskLines[0].Points[1].X - map.TaskLines[0].Points[0].X, 1);
            Assert.Equal("Planting", Find<TextBox>(main, "txtName").Text, ignoreCase: true);
            Assert.Equal("Planter", Find<Label>(main, "lblImplementName").Text);
            Assert.Equal("3.000 m", Find<Label>(main, "lblWorkWidth").Text);
            // 3 seconds is the sum of the parts' spans, 1 s and 2 s, not the 62 s between the
            // first and last sample.
            Assert.Equal("0hr 0min 3sec", Find<Label>(main, "lblTotalDuration").Text);
            // Two parts, each 0.0018° east long (about 123.6 m), times the 3 m work width.
            Assert.Equal(EastMetres(0.0018) * 2 * 3, double.Parse(Find<Label>(main, "lblTotalArea").Text.Replace(" m²", ""), CultureInfo.InvariantCulture), 1);

            Select(main, tree.Nodes[1]);
            Assert.Equal(1, Controller.SelectedFieldIndex);
            // Selecting a field resets the task selection to -1 and clears the task lines.
            Assert.Equal(-1, Controller.SelectedTaskIndex);
            Assert.Empty(map.TaskLines);
            Assert.Equal("South", Find<TextBox>(main, "txtName").Text);
        }

        private static double EastMetres(double degrees)
        {
            // Turns degrees of longitude into metres at 52° on the WGS84 ellipsoid: the angle in
            // radians × a/√(1 − e²·sin²φ) × cos φ. 0.002° gives 137.36 m and 0.0018° about 123.6
            // m.
            return degrees * Math.PI / 180 * 6378137 * Math.Cos(52.0 * Math.PI / 180) / Math.Sqrt(1 - 0.00669438 * Math.Pow(Math.Sin(52.0 * Math.PI / 180), 2));
        }

        [Fact]
        public void ToolbarAndMouseZoomPanAndHideLabels()
        {
            frmMain main = StartWithTwoFields();
            Select(main, Tree(main).Nodes[0]);
            MapDrawing map = Controller.MyMap;
            ToolStrip toolbar = Find<ToolStrip>(main, "tsMain");
            ToolStripItem button(string name) => toolbar.Items[name];

            button("tsbZoomIn").PerformClick();
            // Selection leaves the zoom at the 0.75 that zoom-all gives. Each step is a factor
            // 1.5: 0.75 × 1.5 = 1.125, then 1.125 ÷ 1.5 ÷ 1.5 = 0.5.
            Assert.Equal(1.125f, map.MapZoom, 3);
            button("tsbZoomOut").PerformClick();
            button("tsbZoomOut").PerformClick();
            Assert.Equal(0.5f, map.MapZoom, 3);

            // The drag from (100, 100) to (150, 80) moves the mouse by (50, -20). The centre
            // becomes (50, 20): the x offset as it is and the y offset with its sign reversed.
            map.BeginPan(new System.Drawing.Point(100, 100));
            map.Pan(new System.Drawing.Point(150, 80), Find<PictureBox>(main, "pbMap"));
            Assert.Equal(new System.Drawing.Point(50, 20), map.MapCenter);

            // Zoom-all resets both the zoom and the centre that the pan moved.
            button("tsbZoomAll").PerformClick();
            Assert.Equal(0.75f, map.MapZoom);
            Assert.Equal(System.Drawing.Point.Empty, map.MapCenter);

            // Each click flips HideLabels.
            button("tsbLabels").PerformClick();
            Assert.True(map.HideLabels);
            button("tsbLabels").PerformClick();
            Assert.False(map.HideLabels);
        }
    }
}
