/*
 * Tests reverse address lookup by GeoLocation, both directly and through the main form's field
 * panel, against a local geocoder script run with Node on port 18085. The constructor walks up
 * from the test binaries to find the script, starts it and waits for its first output line.
 * Dispose stops it again, so each test gets a fresh service. Answers come back through events
 * handled on the UI thread, so WaitFor pumps Windows Forms messages while it polls. The Home base
 * supplies the helpers that write fields, start the form and find controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mivatix.FM;
using Mivatix.FM.Classes;
using Mivatix.FM.Forms;
using Xunit;

namespace FieldManager.Tests
{
    /// <summary>
    /// GeoLocation against the reverse-geocoding stand-in (stubs/geocoder.js), which each test starts
    /// on the port that the test configuration names.
    /// </summary>
    public class GeocodingTests : Home
    {
        private readonly Process geocoder;
        private readonly TempFolder downloads = new TempFolder();

        public GeocodingTests()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Moves up one parent directory at a time from the base directory until
            // stubs/geocoder.js is found.
            while (!File.Exists(Path.Combine(root, "stubs", "geocoder.js")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            // Standard output is redirected so the constructor can read the script's start line;
            // the port comes after the quoted script path.
            geocoder = Process.Start(new ProcessStartInfo("node", "\"" + Path.Combine(root, "stubs", "geocoder.js") + "\" 18085")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Reading the first line blocks until the script reports that it is listening, so
            // tests do not race its start-up.
            Assert.StartsWith("geocoder stand-in on", geocoder.StandardOutput.ReadLine());
        }

        public override void Dispose()
        {
            base.Dispose();
            downloads.Dispose();
            // The process is killed only if still running, since a test may already have killed
            // it. WaitForExit then makes sure it is gone before the next test starts one on the
            // same port.
            if (!geocoder.HasExited)
                geocoder.Kill();
            geocoder.WaitForExit();
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 500 times with 20 ms sleeps, roughly ten seconds, pumping messages each
            // time so UI-thread handlers can run. The final Assert fails the test if done never
            // became true.
            for (int i = 0; i < 500 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        private static string Ask(double latitude, double longitude)
        {
            string answer = null;
            GeoLocation location = new GeoLocation();
            // The handler only stores e.Message; the tests expect either an address or a text
            // beginning with "Error: ".
            location.GoogleAddressReceived += (sender, e) => answer = e.Message;
            location.GetGeoLocation(latitude, longitude);
            WaitFor(() => answer != null);
            return answer;
        }

        [Fact]
        public void AddressOfAPointAndAnInvalidPoint()
        {
            Assert.Equal("Mijdrecht, Netherlands", Ask(52.0005, 5.001));
            // Latitude 95 is out of range, and the service's INVALID_REQUEST status comes back as
            // the message.
            Assert.Equal("Error: INVALID_REQUEST", Ask(95.0, 5.0));
        }

        [Fact]
        public void FieldAndJobShowTheAddressOfTheirReferencePoint()
        {
            WriteField("north", "North", "Jan", new[] { "5.0,52.0,10 5.002,52.0,10" });
            frmMain main = new frmMain(false);
            List<string> redrawnWith = new List<string>();
            // Records the map's address on each Changed event, to show that the map is redrawn
            // once the address has arrived.
            Controller.MyMap.Changed += (sender, e) => redrawnWith.Add(Controller.MyMap.Address);
            main.Show();
            Select(main, Tree(main).Nodes[0]);

            Label address = Find<Label>(main, "lblAddress");
            WaitFor(() => address.Text != "Requesting address...");
            Assert.Equal("Mijdrecht, Netherlands", address.Text);
            Assert.Equal(address.Text, Controller.MyMap.Address);
            Assert.Contains(address.Text, redrawnWith);

            // Dialogs.Answer replies OK to the dialog shown during the import; WaitFor then polls
            // until the map's address is no longer "-".
            Dialogs.Answer(DialogResult.OK, () => main.ImportJobArchive(new JobArchive().WriteZip(downloads.File("spraying.zip"))));
            WaitFor(() => Controller.MyMap.Address != "-");
            Assert.Equal("Mijdrecht, Netherlands", Controller.MyMap.Address);
        }

        [Fact]
        public void AFieldWestOfGreenwichHasTheAddressOfItsOwnPlace()
        {
            string field = WriteField("west", "West", "Jan", new[] { "-1.68,48.11,10 -1.678,48.11,10" });
            // Every occurrence of 5.0,52.0,10 in the written field file is replaced with
            // -1.68,48.11,10, so the field read from disk uses only western coordinates.
            File.WriteAllText(field, File.ReadAllText(field).Replace("5.0,52.0,10", "-1.68,48.11,10"));
            frmMain main = Start();
            Select(main, Tree(main).Nodes[0]);

            Label address = Find<Label>(main, "lblAddress");
            WaitFor(() => address.Text != "Requesting address...");
            Assert.Equal("Cesson-Sévigné, France", address.Text);   // at 1.68 E it would be Lucé
        }

        [Fact]
        public void WithoutTheServiceThePanelShowsTheFailureAndGoesOn()
        {
            // The geocoder is stopped before the form starts, so the lookup can only fail.
            geocoder.Kill();
            geocoder.WaitForExit();
            WriteField("north", "North", "Jan", new[] { "5.0,52.0,10 5.002,52.0,10" });
            frmMain main = Start();
            Select(main, Tree(main).Nodes[0]);

            Label address = Find<Label>(main, "lblAddress");
            WaitFor(() => address.Text != "Requesting address...");
            Assert.StartsWith("Error: ", address.Text);
            // The reference line label still shows its heading and length, so the panel carries on
            // after the failed lookup.
            Assert.Equal("90.000°\r\n137.36m", Controller.MyMap.ReferenceLines.Single().Label);
        }
    }
}
