/*
 * Drives the settings dialog against a running main window and checks both the shared Controller
 * settings and what the main window shows. StartWithField saves one field with one task and a
 * short travelled path, then starts the main form. Open shows the dialog non-modally so the test
 * can set controls by name and click its buttons. The tests cover Apply, Cancel and OK, switching
 * the data folder, the report texts and logo, and relabelling by language. A last test checks that
 * each translated resource set carries every key of the neutral set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mivatix.FM;
using Mivatix.FM.Classes;
using Mivatix.FM.Forms;
using Mivatix.FM.UserControls;
using Xunit;

namespace FieldManager.Tests
{
    public class SettingsTests : Home
    {
        private static readonly DateTime Planted = new DateTime(2024, 5, 1, 8, 0, 0);

        private frmMain StartWithField()
        {
            // The field file and the saved task use the same task ID, so the task's travelled path
            // appears under the field's first tree node, which the later Select calls open.
            WriteField("north", "North", "Jan Jansen", new[] { "5.0,52.0,10 5.001,52.0,10" }, "", Task("t-1", "Planting", Planted));
            TaskInfo task = new TaskInfo() { ID = "t-1", Name = "Planting", Created = Planted, PartFields = new List<PartFieldInfo>() };
            PartFieldInfo part = new PartFieldInfo() { ID = 0, TravelledPath = new List<PartFieldSample>(), Properties = new List<PartFieldProperty>() };
            // The three samples lie on one latitude, 0.0009 degrees apart, so the middle one sits
            // on the straight line between the outer two. With Douglas reduction on, it falls
            // away, leaving the two points asserted further down.
            foreach (double lon in new[] { 5.0001, 5.0010, 5.0019 })
            {
                PartFieldSample sample = new PartFieldSample() { TimeStamp = Planted };
                sample.LLA.FromDegrees(52.0002, lon, 10);
                part.TravelledPath.Add(sample);
            }
            task.PartFields.Add(part);
            task.Save(Data);
            return Start();
        }

        private static frmSettings Open(frmMain main)
        {
            frmSettings settings = new frmSettings(main);
            settings.Show(main);
            // Pumps pending window messages so the newly shown dialog has processed them before
            // the test reads its controls.
            Application.DoEvents();
            return settings;
        }

        private static T Get<T>(Form form, string name) where T : Control
        {
            return Find<T>(form, name);
        }

        [Fact]
        public void DialogShowsAppliesCancelsAndKeepsTheSettings()
        {
            frmMain main = StartWithField();
            frmSettings settings = Open(main);
            // These are the values the dialog opens with under the test setup; the Cancel step
            // below returns to exactly these.
            Assert.Equal(20m, Get<NumericUpDown>(settings, "numMinLineLengthForLabel").Value);
            Assert.Equal(0m, Get<NumericUpDown>(settings, "numDefaultWorkWidth").Value);
            Assert.False(Get<CheckBox>(settings, "chkDouglasReduction").Checked);
            Assert.Equal(Root, Get<Label>(settings, "lblLocation").Text);

            // Apply: the main window redraws with the new settings
            Get<NumericUpDown>(settings, "numDefaultWorkWidth").Value = 4.5m;
            Get<NumericUpDown>(settings, "numMinLineLengthForLabel").Value = 80m;
            Get<CheckBox>(settings, "chkDouglasReduction").Checked = true;
            Get<NumericUpDown>(settings, "numReductionFactor").Value = 0.5m;
            // Apply pushes the dialog values into Controller.MySettings while the dialog stays
            // open, so the asserts can read them straight away.
            Get<Button>(settings, "btnApply").PerformClick();
            Assert.Equal(4.5f, Controller.MySettings.Measurement.DefaultWorkWidth);
            Assert.True(Controller.MySettings.Map.DouglasReduction);

            // Selecting the field node redraws its reference line, which is where the minimum
            // label length takes effect.
            Select(main, Tree(main).Nodes[0]);
            Assert.Null(Controller.MyMap.ReferenceLines.Single().Label);      // 69 m is shorter than 80 m
            Select(main, Tree(main).Nodes[0].Nodes[0]);
            Assert.Equal(2, Controller.MyMap.TaskLines.Single().Points.Count);  // the middle point is reduced away
            Assert.Equal("4.500 m", Find<Label>(main, "lblWorkWidth").Text);   // the task has no width of its own

            // Cancel restores what the dialog opened with
            Get<NumericUpDown>(settings, "numDefaultWorkWidth").Value = 9m;
            Get<Button>(settings, "btnApply").PerformClick();
            Get<Button>(settings, "btnCancel").PerformClick();
            // Cancel goes back to the values present when the dialog opened (width 0, reduction
            // off), not to the 4.5 or 9 applied in between.
            Assert.Equal(0f, Controller.MySettings.Measurement.DefaultWorkWidth);
            Assert.False(Controller.MySettings.Map.DouglasReduction);

            // OK stores and closes; the settings are saved when the main window closes
            settings = Open(main);
            Get<NumericUpDown>(settings, "numDefaultWorkWidth").Value = 6.25m;
            Get<NumericUpDown>(settings, "numMinLineLengthForLabel").Value = 50m;
            Get<Button>(settings, "btnClose").PerformClick();
            Application.DoEvents();
            Assert.False(settings.Visible);
            main.Close();

            // A new main window reads the stored settings, so these asserts prove that OK followed
            // by closing the window persisted them; the local folder was never changed and stays
            // Root.
            Start();
            Assert.Equal(6.25f, Controller.MySettings.Measurement.DefaultWorkWidth);
            Assert.Equal(50f, Controller.MySettings.Measurement.MinimumDistanceLineLabel);
            Assert.Equal(Root, Controller.MySettings.General.LocalFolder);
        }

        [Fact]
        public void ApplyOnAnotherDataFolderListsItsFields()
        {
            // Written before the main form starts, so the tree begins with two fields.
            WriteField("south", "South", "Piet", new[] { "5.0,51.99,10 5.0,51.991,10" });
            frmMain main = StartWithField();
            Select(main, Tree(main).Nodes[0]);   // clearing the tree then selects the second field
            using (TempFolder other = new TempFolder())
            {
                // Builds the MIVATIX/Fields layout inside a separate temp folder. WriteField's
                // file is moved there, so the second data folder holds only this one field.
                string fields = Directory.CreateDirectory(Path.Combine(other.Path, "MIVATIX", "Fields")).FullName;
                File.Move(WriteField("west", "West", "Kees", new[] { "4.0,52.0,10 4.001,52.0,10" }), Path.Combine(fields, "west.kml"));
                frmSettings settings = Open(main);
                Get<Label>(settings, "lblLocation").Text = other.Path;
                // Apply takes the data folder from the location label; the tree then listing only
                // the moved field bears that out.
                Get<Button>(settings, "btnApply").PerformClick();

                Assert.Equal(new[] { "West" }, Tree(main).Nodes.Cast<TreeNode>().Select(n => n.Text));
                Select(main, Tree(main).Nodes[0]);
                Assert.Equal("West", Find<TextBox>(main, "txtName").Text);
                // Cancel runs inside the using block, before the temporary folder is deleted.
                Get<Button>(settings, "btnCancel").PerformClick();
            }
        }

        /// <summary>
        /// Returns a handler for the frmInput dialog that fills both values and sets the
        /// DialogResult. A null value1 leaves the first box untouched, for dialogs that ask for one
        /// text only.
        /// </summary>
        private static Action<Form> Fill(string value1, string value2, DialogResult result)
        {
            return form =>
            {
                frmInput input = (frmInput)form;
                if (value1 != null)
                    input.InputValue1 = value1;
                input.InputValue2 = value2;
                input.DialogResult = result;
            };
        }

        [Fact]
        public void ReportNamesTextsAndLogo()
        {
            frmMain main = StartWithField();
            frmSettings settings = Open(main);
            Get<TabControl>(settings, "tabControl1").SelectedIndex = 1;
            bool firstHidden = false;

            // Dialogs.Answer performs the click and lets the handler given as other answer the
            // input form that the click opens.
            Dialogs.Answer(DialogResult.OK, () => Get<Button>(settings, "btnMyAddress").PerformClick(), other: Fill("Mivatix BV", "Dorpsstraat 1\r\nLelystad", DialogResult.OK));
            // Answered with Cancel, so the customer name and address remain null in the stored
            // report settings.
            Dialogs.Answer(DialogResult.OK, () => Get<Button>(settings, "btnCustomerAddress").PerformClick(), other: Fill("Boer Jansen", "Polderweg 2", DialogResult.Cancel));
            Dialogs.Answer(DialogResult.OK, () => Get<Button>(settings, "btnIntro").PerformClick(), other: form =>
            {
                // The intro dialog is expected to hide its first input box; this is recorded
                // before the handler fills the form.
                firstHidden = !Find<TextBox>(form, "txtInput1").Visible;
                Fill(null, "Dear customer,", DialogResult.OK)(form);
            });
            Dialogs.Answer(DialogResult.OK, () => Get<Button>(settings, "btnOutro").PerformClick(), other: Fill(null, "Kind regards", DialogResult.OK));
            Assert.True(firstHidden);
            Assert.Equal("Mivatix BV", Get<Label>(settings, "lblMyName").Text);
            Assert.Equal("Dear customer,", Get<Label>(settings, "lblIntro").Text);

            string picked = Path.Combine(Data, "logo.png");
            new System.Drawing.Bitmap(4, 4).Save(picked, System.Drawing.Imaging.ImageFormat.Png);
            // The picked bitmap is copied into Controller.ImagePath, and the link label shows only
            // the copy's file name.
            Assert.Equal(new[] { Root }, Dialogs.Answer(DialogResult.OK, () => Get<Button>(settings, "btnLogo").PerformClick(), file: picked));
            string copy = Path.Combine(Controller.ImagePath, "logo.png");
            Assert.True(File.Exists(copy));
            Assert.Equal("logo.png", Get<LinkLabel>(settings, "lblLogo").Text);

            Get<Button>(settings, "btnClose").PerformClick();
            Settings.ReportSettings report = Controller.MySettings.Rapport;
            // Logo holds the full path of the copy, not the picked file.
            Assert.Equal(new[] { "Mivatix BV", "Dorpsstraat 1\r\nLelystad", null, null, "Dear customer,", "Kind regards", copy },
                new[] { report.MyName, report.MyAddress, report.CustomerName, report.CustomerAddress, report.Intro, report.Outro, report.Logo });

            // the logo is shown again when the dialog reopens, and deleted after the question
            settings = Open(main);
            Get<TabControl>(settings, "tabControl1").SelectedIndex = 1;
            Assert.Equal("logo.png", Get<LinkLabel>(settings, "lblLogo").Text);
            // Answering Yes to the confirmation deletes the copied file; after Close, the stored
            // Logo is an empty string.
            Assert.Equal(new[] { "Attention: Bent u zeker dat u dit logo wilt verwijderen?" },
                Dialogs.Answer(DialogResult.Yes, () => Get<Button>(settings, "btnLogoDelete").PerformClick()));
            Assert.False(File.Exists(copy));
            Get<Button>(settings, "btnClose").PerformClick();
            Assert.Equal("", Controller.MySettings.Rapport.Logo);
        }

        /// <summary>
        /// Matches texts that begin with a control or message name prefix followed by a capital,
        /// such as lblIntro; the language test asserts that no such text is shown.
        /// </summary>
        private static readonly Regex BareKey = new Regex("^(btn|chk|frm|gb|gp|gpb|lbl|msg|tp)[A-Z]");

        /// <summary>
        /// Yields the control's own text first, then recurses depth-first through all its children.
        /// </summary>
        private static IEnumerable<string> Texts(Control control)
        {
            yield return control.Text;
            foreach (Control child in control.Controls)
                foreach (string text in Texts(child))
                    yield return text;
        }

        [Theory]
        [InlineData("EN", "Apply", "Name:", "Task")]
        [InlineData("NL", "Toepassen", "Naam:", "Taak")]
        [InlineData("DE", "Übernehmen", "Name:", "Aufgabe")]
        public void LanguageRelabelsTheDialogAndAfterApplyThePanels(string language, string apply, string fieldName, string task)
        {
            frmMain main = StartWithField();
            frmSettings settings = Open(main);

            // Choosing a language relabels the dialog at once, before Apply; the main window
            // panels are checked only after Apply.
            Get<ComboBox>(settings, "cbLanguage").SelectedItem = language;
            Assert.Equal(apply, Get<Button>(settings, "btnApply").Text);
            Assert.DoesNotContain(Texts(settings), t => BareKey.IsMatch(t));

            Get<Button>(settings, "btnApply").PerformClick();
            // Selecting the field node and then the task node brings up each panel in turn, so the
            // texts of both are checked.
            Select(main, Tree(main).Nodes[0]);
            Assert.Equal(fieldName, Find<Label>(main, "lblFieldName").Text);
            Assert.DoesNotContain(Texts(main), t => BareKey.IsMatch(t));
            Select(main, Tree(main).Nodes[0].Nodes[0]);
            Assert.Equal(task, Find<GroupBox>(main, "gpbTask").Text);
            Assert.DoesNotContain(Texts(main), t => BareKey.IsMatch(t));
        }

        [Fact]
        public void EveryLanguageHasEveryString()
        {
            ResourceManager strings = new ResourceManager("Mivatix.FM.Properties.Strings", typeof(Controller).Assembly);
            // tryParents is false, so only keys stored in the neutral resources are collected.
            string[] keys = strings.GetResourceSet(CultureInfo.InvariantCulture, true, false).Cast<DictionaryEntry>().Select(e => (string)e.Key).ToArray();
            // Requiring more than 93 keys keeps the check from passing on an empty or stray
            // resource set.
            Assert.True(keys.Length > 93);
            foreach (string language in new[] { "nl", "de" })
            {
                // With tryParents false, a key missing from a translation is not filled in from
                // the neutral set. The sorted key lists must match exactly, and every value must
                // be non-blank.
                ResourceSet set = strings.GetResourceSet(new CultureInfo(language), true, false);
                Assert.Equal(keys.OrderBy(k => k), set.Cast<DictionaryEntry>().Select(e => (string)e.Key).OrderBy(k => k));
                Assert.All(keys, k => Assert.False(string.IsNullOrWhiteSpace(set.GetString(k))));
            }
        }
    }
}
