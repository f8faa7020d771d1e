/*
 * Gives each test an empty program data folder and the helpers that fill it and drive the main
 * window. The Home constructor deletes and recreates the data folder before each test. Dispose
 * closes every open form afterwards, so each test class that derives from Home starts with an
 * empty Fields folder and no windows. WriteField, SaveTask and WriteCoverage put field, task and
 * coverage files where the program looks for them. Start, Find, Tree and Select open and steer the
 * window. Dialogs.Answer runs an action while a timer answers the modal dialogs it opens. The
 * assembly attribute turns off xUnit's parallel runs, because all tests share one data folder and
 * the one WinForms open-forms list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Mivatix.Common;
using Mivatix.FM;
using Mivatix.FM.Classes;
using Mivatix.FM.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FieldManager.Tests
{
    /// <summary>
    /// The program's data under the test home folder (test.runsettings sets HOME): settings,
    /// fields and task data, made fresh for each test that uses it.
    /// </summary>
    public class Home : IDisposable
    {
        /// <summary>
        /// Root is the user's Personal folder, and everything the tests write lies beneath it.
        /// </summary>
        public static readonly string Root = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        public static readonly string Data = System.IO.Path.Combine(Root, "MIVATIX");
        public static readonly string Fields = System.IO.Path.Combine(Data, "Fields");

        public Home()
        {
            // Guards the recursive delete below: the delete runs only when Root contains the
            // test-home marker, so a run without the test home fails here instead of wiping real
            // data.
            Assert.Contains("fieldmanager-tests-home", Root);
            if (Directory.Exists(Data))
                Directory.Delete(Data, true);
            // CreateDirectory also creates the missing Data parent, so both folders exist and are
            // empty after this line.
            Directory.CreateDirectory(Fields);
        }

        /// <summary>
        /// Virtual so that a derived test class can release its own resources after the forms are
        /// closed, as JobArchiveViewTests does with its download folder.
        /// </summary>
        public virtual void Dispose()
        {
            // ToList takes a copy first, because disposing a form removes it from
            // Application.OpenForms while the loop runs.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
        }

        /// <summary>
        /// A field file with a reference point, reference lines, points of interest, tasks and,
        /// when named, a height map grid and a coverage registration.
        /// </summary>
        public static string WriteField(string fileName, string name, string creator, string[] lines, string pois = "", string tasks = "", string extra = "")
        {
            // Values are pasted in without XML escaping, so names, creators and the pois, tasks
            // and extra fragments must already be valid XML. Placemark 0 is the reference point,
            // and each entry of lines becomes a LineString numbered from 1. The extra fragment
            // lands after the tasks folder, which is where tests put their height map and coverage
            // folders.
            string kml =
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<kml><Document>\n" +
                "<Folder><name>field</name><snippet>" + name + "</snippet><creator>" + creator + "</creator><created>2024-04-02T09:30:00</created>\n" +
                "<Placemark id=\"0\"><Point><coordinates>5.0,52.0,10</coordinates></Point></Placemark>\n" +
                string.Concat(lines.Select((l, i) => "<Placemark id=\"" + (i + 1) + "\"><LineString><coordinates>" + l + " </coordinates></LineString></Placemark>\n")) +
                "</Folder>\n<Folder><name>poi</name>" + pois + "</Folder>\n<Folder><name>tasks</name>" + tasks + "</Folder>\n" + extra +
                "</Document></kml>\n";
            // Writes into Fields with a .kml extension and overwrites any file of the same name.
            string path = System.IO.Path.Combine(Fields, fileName + ".kml");
            File.WriteAllText(path, kml);
            return path;
        }

        public static string Poi(string name, string color, double lat, double lon)
        {
            // KML coordinates are lon,lat,alt, so the arguments are placed as {3},{2}: Poi("Well",
            // "Blue", 52.0005, 5.001) writes 5.001,52.0005,10. InvariantCulture keeps a dot as the
            // decimal separator under any machine locale. The scale is fixed at 2.
            return string.Format(CultureInfo.InvariantCulture,
                "<Placemark id=\"1\"><name>{0}</name><description>about {0}</description><Style><IconStyle><color>{1}</color><scale>2</scale></IconStyle></Style>" +
                "<Point><coordinates>{3},{2},10</coordinates></Point></Placemark>", name, color, lat, lon);
        }

        public static string Task(string id, string name, DateTime created)
        {
            // Times use the sortable "s" format, and updated is always two hours after created; id
            // and name are not escaped.
            return "<Task id=\"" + id + "\"><name>" + name + "</name><created>" + created.ToString("s") + "</created><updated>" + created.AddHours(2).ToString("s") + "</updated></Task>";
        }

        /// <summary>
        /// The TaskData files of a task, written by the program's own TaskInfo.Save: one part field
        /// per list of [lat, lon] points, one sample a second.
        /// </summary>
        public static TaskInfo SaveTask(string id, string name, DateTime created, params double[][][] parts)
        {
            // Every task gets the same implement name and a 3 m work width, which the main-window
            // tests read back from the panel.
            TaskInfo task = new TaskInfo() { ID = id, Name = name, Created = created, ImplementName = "Planter", WorkWidth = 3f, PartFields = new List<PartFieldInfo>() };
            for (int p = 0; p < parts.Length; p++)
            {
                // Part fields are numbered from 0 in argument order, and their Crop and ProductId
                // values differ by that index.
                PartFieldInfo part = new PartFieldInfo() { ID = p, Comment = "part " + p, TravelledPath = new List<PartFieldSample>(), Properties = new List<PartFieldProperty>() };
                part.Properties.Add(new PartFieldProperty() { Name = "Crop", Value = "Tulip " + p });
                part.Properties.Add(new PartFieldProperty() { Name = "ProductId", Value = "p" + p });
                for (int i = 0; i < parts[p].Length; i++)
                {
                    // Part p starts 60·p seconds after created, and its samples are one second
                    // apart: part 1, sample 2 is stamped created + 62 s. RowNumber equals the
                    // sample index.
                    PartFieldSample sample = new PartFieldSample() { TimeStamp = created.AddSeconds(60 * p + i), NrSV = 12, GpsMode = 4, SteeringMode = 1, OperationMode = 1, RowNumber = i, Rating = 1.5f, Var1 = 2.25f, Var2 = -3.5f, Status = TaskStatus.Working };
                    // Each point is given as [lat, lon]. The height starts at 10 and rises by one
                    // per sample.
                    sample.LLA.FromDegrees(parts[p][i][0], parts[p][i][1], 10 + i);
                    part.TravelledPath.Add(sample);
                }
                task.PartFields.Add(part);
            }
            // The program's own writer saves into Data, so the files have whatever layout the
            // program reads back.
            task.Save(Data);
            return task;
        }

        /// <summary>
        /// A coverage registration in Coverage/: the positions as PointM shapes (height as M) and the
        /// 14 fields of each sample in the table. Each sample: lat, lon, height, speed, steer mode,
        /// work mode, temperature, humidity, GPS mode; one second apart from 2024-06-01 10:00:00.
        /// </summary>
        public static void WriteCoverage(string name, params double[][] samples)
        {
            string folder = System.IO.Path.Combine(Data, "Coverage");
            Directory.CreateDirectory(folder);
            // A small XML descriptor names the registration. The shape and dBase files saved below
            // share its base name in the same folder.
            File.WriteAllText(System.IO.Path.Combine(folder, name + ".xml"), "<?xml version=\"1.0\"?><cov name=\"" + name + "\"/>");
            Mivatix.Shp.ShapeFile shp = new Mivatix.Shp.ShapeFile();
            Mivatix.Shp.DbaseFile db = new Mivatix.Shp.DbaseFile();
            // The column widths add up to 56. Each row string below must fill exactly that after
            // its one-byte deletion flag, because dBase records are fixed-width text.
            db.Fields = new[]
            {
                new Mivatix.Shp.DbaseFile.FieldDescriptor("Quad", "N", 8, 0), new Mivatix.Shp.DbaseFile.FieldDescriptor("Time", "F", 8, 1),
                new Mivatix.Shp.DbaseFile.FieldDescriptor("Heading", "F", 7, 2), new Mivatix.Shp.DbaseFile.FieldDescriptor("Speed", "F", 6, 2),
                new Mivatix.Shp.DbaseFile.FieldDescriptor("NrSV", "N", 2, 0), new Mivatix.Shp.DbaseFile.FieldDescriptor("GpsMode", "N", 1, 0),
                new Mivatix.Shp.DbaseFile.FieldDescriptor("DiffAge", "F", 5, 1), new Mivatix.Shp.DbaseFile.FieldDescriptor("Direction", "N", 1, 0),
                new Mivatix.Shp.DbaseFile.FieldDescriptor("AtoB", "N", 1, 0), new Mivatix.Shp.DbaseFile.FieldDescriptor("AutoSteer", "N", 1, 0),
                new Mivatix.Shp.DbaseFile.FieldDescriptor("AmOn", "N", 1, 0), new Mivatix.Shp.DbaseFile.FieldDescriptor("WorkWidth", "F", 6, 2),
                new Mivatix.Shp.DbaseFile.FieldDescriptor("Temp", "F", 6, 1), new Mivatix.Shp.DbaseFile.FieldDescriptor("Humidity", "N", 3, 0)
            };
            DateTime start = new DateTime(2024, 6, 1, 10, 0, 0);
            for (int i = 0; i < samples.Length; i++)
            {
                double[] s = samples[i];
                // PointM takes x, y, m, so longitude goes first and the height is kept as the
                // measure.
                shp.PointMs.Add(new Mivatix.Shp.PointM(s[1], s[0], s[2]));
                // Each row is a leading space, the dBase not-deleted flag, then the 14 fields at
                // their fixed widths: 57 characters in all. Heading, satellites, the 1.5 value,
                // the 2, the work width and the value in the AtoB slot are set here, not taken
                // from the sample; AtoB alternates 0, 1 with the index. Numbers are padded on the
                // left, so a speed of 2.5 becomes "  2.50" in its 6-wide slot. A sample value too
                // wide for its slot lengthens the row and shifts every later column.
                string row = string.Format(CultureInfo.InvariantCulture, " {0:yyyyMMdd}{0:HHmmss.f}{1,7:F2}{2,6:F2}{3,2:D2}{4:D1}{5,5:F1}{6:D1}{7:D1}{8:D1}{9:D1}{10,6:F2}{11,6:F1}{12,3:D}",
                    start.AddSeconds(i), 90.0, s[3], 12, (int)s[8], 1.5, 2, i % 2, (int)s[4], (int)s[5], 3.0, s[6], (int)s[7]);
                Mivatix.Shp.DbaseFile.Record record;
                // ASCII gives one byte per character, so the record's byte length equals the row
                // length.
                record.RecordData = Encoding.ASCII.GetBytes(row);
                db.Records.Add(record);
            }
            shp.SavePointMFile(folder, name);
            db.Save(folder, name);
        }

        public static frmMain Start()
        {
            frmMain main = new frmMain(false);
            main.Show();
            // DoEvents lets the messages that Show queued be handled before the test reads the
            // window.
            Application.DoEvents();
            return main;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested controls. Single throws when no control, or more than one, has
            // the name, so a renamed control fails the test at once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static TreeView Tree(frmMain main)
        {
            return Find<TreeView>(main, "tvFields");
        }

        public static void Select(frmMain main, TreeNode node)
        {
            // Setting SelectedNode raises the tree's selection handlers. DoEvents then processes
            // queued messages so the panel and map are up to date before the test checks them.
            Tree(main).SelectedNode = node;
            Application.DoEvents();
        }
    }

    /// <summary>
    /// Answers the modal dialogs that an action opens: message boxes with the given answer (their
    /// texts are recorded), file dialogs with the given file (the folder they open in is recorded),
    /// and any other dialog through a handler.
    /// </summary>
    public static class Dialogs
    {
        /// <summary>
        /// Flags for reading the private instance fields that Answer uses to tell message boxes and
        /// file dialogs apart.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static List<string> Answer(DialogResult answer, Action action, string file = null, Action<Form> other = null)
        {
            List<string> texts = new List<string>();
            // Forms already open before the action are marked as seen, so only dialogs the action
            // opens are answered, and each only once.
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A WinForms timer ticks on the UI thread, and the modal loop of a shown dialog keeps
            // pumping its messages. That lets the timer answer while the action is blocked inside
            // ShowDialog.
            Timer timer = new Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A hidden form is skipped without being added to seen, so a dialog still
                    // being created is answered on a later tick, once it is visible.
                    if (!form.Visible || !seen.Add(form))
                        continue;
                    // A form with a private msgbox_text field is treated as a message box. A form
                    // whose private owner field holds a FileDialog is treated as that file
                    // dialog's window.
                    System.Reflection.FieldInfo text = form.GetType().GetField("msgbox_text", Private);
                    System.Reflection.FieldInfo owner = form.GetType().GetField("owner", Private);
                    if (text != null)
                    {
                        texts.Add(form.Text + ": " + text.GetValue(form));
                        // Setting DialogResult on a modal form closes it and makes ShowDialog
                        // return that value.
                        form.DialogResult = answer;
                    }
                    else if (owner != null && owner.GetValue(form) is FileDialog)
                    {
                        FileDialog dialog = (FileDialog)owner.GetValue(form);
                        // The dialog's starting folder is recorded first; then the given file name
                        // is typed in and the open/save button is pressed.
                        texts.Add(dialog.InitialDirectory);
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(dialog)).Text = file;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(dialog)).PerformClick();
                    }
                    else
                        other(form);
                }
            };
            // The timer starts just before the action and is disposed in finally, so an action
            // that throws does not leave it answering dialogs opened by later code.
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            // Message boxes appear as "caption: text" and file dialogs as their starting folder,
            // in the order the dialogs were answered.
            return texts;
        }
    }
}
