/*
 * Tests importing a job archive into the main window and what the window then shows. They cover
 * the tree entry, the job, session and equipment labels, the flag list's guidance lines and the
 * applied path drawn for each map type. Each test builds a JobArchive variant, zips it into a
 * temporary downloads folder and imports it while Dialogs.Answer presses OK on any message box.
 * Archives without a manifest are refused, and archives without data or sessions show dashes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mivatix.FM;
using Mivatix.FM.Classes;
using Mivatix.FM.Forms;
using Xunit;

namespace FieldManager.Tests
{
    public class JobArchiveViewTests : Home
    {
        /// <summary>
        /// Keeps the zip files outside the program's data folder; Dispose deletes it after the
        /// forms are closed.
        /// </summary>
        private readonly TempFolder downloads = new TempFolder();

        public override void Dispose()
        {
            base.Dispose();
            downloads.Dispose();
        }

        private frmMain ImportAndSelect(JobArchive archive, string name = "spraying")
        {
            frmMain main = Start();
            // The zip's name becomes the name of the imported job. The extra DoEvents lets the
            // window finish updating after the import returns.
            Dialogs.Answer(DialogResult.OK, () => main.ImportJobArchive(archive.WriteZip(downloads.File(name + ".zip"))));
            Application.DoEvents();
            return main;
        }

        private static string Text(frmMain main, string label)
        {
            return Find<Control>(main, label).Text;
        }

        [Fact]
        public void ImportedArchiveIsListedAndShowsItsJobSessionAndEquipment()
        {
            WriteField("north", "North", "Jan", new[] { "5.0,52.0,10 5.002,52.0,10" });
            frmMain main = ImportAndSelect(new JobArchive());

            // The archive is unpacked under GFF in a folder named after the zip. Its node is added
            // last to the tree and is selected.
            Assert.True(File.Exists(Path.Combine(Data, "GFF", "spraying", "manifest.json")));
            TreeNode job = Tree(main).Nodes.Cast<TreeNode>().Last();
            Assert.Equal("spraying", job.Text);
            Assert.Same(job, Tree(main).SelectedNode);

            Assert.Equal("Spraying", Text(main, "lblName"));
            Assert.Equal("4.1.0", Text(main, "lblPlatform"));
            // 3725 seconds of session shown as hours, minutes and seconds.
            Assert.Equal("1 hrs 2 min 5 sec", Text(main, "lblTotalDuration"));
            Assert.Equal("(Total = 1)", Text(main, "lblTotalSessions"));
            DateTime start = new DateTime(2017, 3, 1, 12, 39, 29);
            Assert.Equal(start.ToLongDateString() + " - " + start.ToLongTimeString(), Text(main, "lblSessionStart"));
            Assert.Equal("1 hrs 2 min 5 sec", Text(main, "lblSessionDuration"));
            Assert.Equal("Sprayer 12m", Text(main, "gpbEquipment"));
            Assert.Equal("12.00 m (2 sections)", Text(main, "lblTotalWidth"));
            Assert.Equal("Tractor A", Text(main, "lblMountedOn"));
            // The tractor's type 2 in machineConfig.json is shown as "Tracked".
            Assert.Equal("Tracked", Text(main, "lblTractorOrCartType"));
            // Aft is 1.5 + 2.0 = 3.5 m and right is 0.25 + 0.1 = 0.35 m, implement offset plus
            // tractor offset.
            Assert.Equal("3.500 m / 0.350 m", Text(main, "lblOffsets"));

            // the flag list's two guidance lines, the first a 2-point line with heading and length
            MapDrawing map = Controller.MyMap;
            Assert.Equal(2, map.ReferenceLines.Count);
            // The first line runs due east, so its heading is 90°. Only the leading digits of the
            // length are checked.
            Assert.StartsWith("90.000°\r\n137.", map.ReferenceLines[0].Label);

            // the applied path, by height: one segment between each pair of the three samples
            Assert.Equal(MapDrawing.LegendType.Gradient, map.legendType);
            Assert.Equal(2, map.TaskLines.Count);
            // Mean of the heights 11, 12 and 14: 37 / 3 ≈ 12.333.
            Assert.Equal(12.333, map.legendAverage, 3);
            Assert.Equal(12f, map.TaskLines[0].workWidth);

            // a session of more than a day keeps its whole days in the hours
            main.Dispose();
            // 90125 s is one day plus 3725 s, and the whole day stays in the hours.
            main = ImportAndSelect(new JobArchive { SessionStop = 90125 }, "long");
            Assert.Equal("25 hrs 2 min 5 sec", Text(main, "lblSessionDuration"));
        }

        [Fact]
        public void EachMapTypeRedrawsTheAppliedPath()
        {
            frmMain main = ImportAndSelect(new JobArchive());
            MapDrawing map = Controller.MyMap;
            ComboBox mapType = Find<ComboBox>(main, "cmbMapType");

            // Index 2 draws speed: 3.5 is the mean of 2.5, 3.5 and 4.5.
            mapType.SelectedIndex = 2;
            Assert.Equal("km/h", map.legendAddition);
            Assert.Equal(3.5f, map.legendAverage, 3);
            // Index 3 draws temperature, with mean 19 of 18, 19 and 20. The two segments get
            // different colours because their values differ.
            mapType.SelectedIndex = 3;
            Assert.Equal("°C", map.legendAddition);
            Assert.Equal(19f, map.legendAverage, 3);
            Assert.NotEqual(map.TaskLines[0].LineColor, map.TaskLines[1].LineColor);
            // Index 4 draws the humidity-like value, with mean 65 of 60, 65 and 70.
            mapType.SelectedIndex = 4;
            Assert.Equal("%", map.legendAddition);
            Assert.Equal(65f, map.legendAverage, 3);
            Assert.NotEqual(map.TaskLines[0].LineColor, map.TaskLines[1].LineColor);
            // Index 0 draws no applied path at all.
            mapType.SelectedIndex = 0;
            Assert.Equal(MapDrawing.LegendType.None, map.legendType);
            Assert.Empty(map.TaskLines);

            // the products as part fields: the samples follow the last product, the planter variety
            mapType.SelectedIndex = 5;
            // Index 5 draws the products as task data and yields one line through all three
            // samples.
            Assert.Equal(MapDrawing.LegendType.TaskData, map.legendType);
            MapDrawing.Line variety = map.TaskLines.Single();
            Assert.Equal("3", variety.Label);
            Assert.Equal(3, variety.Points.Count);
        }

        [Fact]
        public void ArchiveWithoutManifestIsRefused()
        {
            frmMain main = Start();
            string zip = new JobArchive { WithManifest = false }.WriteZip(downloads.File("other.zip"));

            // The only dialog is the error message box, answered OK, and its caption and text are
            // returned.
            Assert.Equal(new[] { "Error: This is not a job archive: it has no manifest.json." },
                Dialogs.Answer(DialogResult.OK, () => main.ImportJobArchive(zip)));
            // The refused archive leaves no folder under GFF and no tree node.
            Assert.False(Directory.Exists(Path.Combine(Data, "GFF", "other")));
            Assert.Empty(Tree(main).Nodes);
        }

        [Fact]
        public void JobWithoutDataOrSessionsShowsDashes()
        {
            // The guidance lines still appear without a data file, so they come from the archive's
            // GeoJSON files.
            foreach (JobArchive archive in new[] { new JobArchive { WithDataFile = false }, new JobArchive { WithSessions = false } })
            {
                // Each variant gets its own zip name and so its own job folder: the WithSessions =
                // false archive still has a data file and is named "nosessions".
                frmMain main = ImportAndSelect(archive, archive.WithDataFile ? "nosessions" : "nodata");
                Assert.Equal(new[] { "-", "-", "-" }, new[] { Text(main, "lblName"), Text(main, "lblPlatform"), Text(main, "lblTotalDuration") });
                Assert.Empty(Controller.MyMap.TaskLines);
                Assert.Equal(2, Controller.MyMap.ReferenceLines.Count);
                main.Dispose();
            }
        }
    }
}
