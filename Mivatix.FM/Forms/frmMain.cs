/*
 * Keeps the tree of fields, tasks and job folders, the detail panel of the selected node and the
 * map in step. The constructor loads settings and language strings, builds the map and fills the
 * tree through loadFields. Each tree selection runs tvFields_AfterSelect, which records the
 * selected field and task indices on the shared Controller and replaces the panel below the tree.
 * Toolbar and mouse handlers act on Controller.MyMap, whose Changed event repaints the picture
 * box. ApplySettings and ImportJobArchive rebuild the tree and select a node again by its path.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using Mivatix.FM.Classes;
using Mivatix.FM.UserControls;
using Raven.Gardevel;

namespace Mivatix.FM.Forms {
	/// <summary>
	/// Main window: the tree of fields and their tasks, the info panel of the selection and the map.
	/// </summary>
	public class frmMain : Form {
        private ToolStrip tsMain;
        private ToolStripButton tsbZoomIn;
        private ToolStripButton tsbZoomOut;
        private ToolStripButton tsbZoomAll;
        private ToolStripButton tsbLabels;
        private ToolStripButton tsbSettings;
        private ToolStripButton tsbExport;
        private ToolStripButton tsbDelete;
        private ToolStripButton tsbGoogleEarth;
        private ToolStripButton tsbImport;
        private SplitContainer splitMain;
        private SplitContainer splitLeft;
        private TreeView tvFields;
        private PictureBox pbMap;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#region Constructor

		/// <summary>
		/// Order matters here: settings are loaded before setLanguage reads the language,
		/// InitializeComponent creates the buttons before setLanguageResources labels them and
		/// sizes pbMap before the map copies its size, and the map exists before loadFields clears
		/// it.
		/// </summary>
		public frmMain(bool useBing) {
            Controller.MySettings = new Settings();
            Controller.MySettings.Load();
            Controller.MyResources = new ResourceManager("Mivatix.FM.Properties.Strings", typeof(frmMain).Assembly);
            setLanguage();

			InitializeComponent();
            setLanguageResources();

            Controller.MyMap = new MapDrawing(this.pbMap.Size);
            // Any change to the map invalidates the picture box, so pbMap_Paint draws it again.
            Controller.MyMap.Changed += (sender, e) => this.pbMap.Invalidate();

            Controller.activeMapType = useBing ? Controller.MapType.BingMap : Controller.MapType.PictureMap;
            if (useBing) {
                // the browser map in the map's place: the map page beside the program, with the Bing Maps key of the settings
                Controller.browser = new WebBrowser() { Dock = DockStyle.Fill, Name = "wbMap" };
                this.pbMap.Visible = false;
                this.splitMain.Panel2.Controls.Add(Controller.browser);
                // The page path becomes a file URI; UriBuilder adds the key as its query, escaped,
                // and an absent BingMapsKey setting gives an empty key.
                UriBuilder page = new UriBuilder(new Uri(Path.Combine(Application.StartupPath, "map.html")));
                page.Query = "key=" + Uri.EscapeDataString(ConfigurationManager.AppSettings["BingMapsKey"] ?? "");
                Controller.browser.Navigate(page.Uri);
            }
            loadFields();
		}
		#endregion

        #region Public methods

        /// <summary>
        /// Renames the selected node of the tree.
        /// </summary>
        public void UpdateSelectedNode(string text) {
            // Only the tree text changes; the FieldInfo or TaskInfo behind the node keeps its own
            // name.
            if (this.tvFields.SelectedNode != null)
                this.tvFields.SelectedNode.Text = text;
        }

        /// <summary>
        /// Takes the settings of the settings dialog into use: language, data folder and map.
        /// </summary>
        public void ApplySettings() {
            // loadFields rebuilds every node, so the selection is kept as its full path; setting
            // SelectedNode again raises AfterSelect and shows the panel anew, while a path that no
            // longer exists gives null and leaves nothing selected.
            string selected = this.tvFields.SelectedNode == null ? null : this.tvFields.SelectedNode.FullPath;
            setLanguage();
            setLanguageResources();
            loadFields();
            if (selected != null)
                this.tvFields.SelectedNode = findNode(this.tvFields.Nodes, selected);
        }

        /// <summary>
        /// Imports a job archive: it is extracted into a folder of its own in the job archive folder
        /// and listed, or refused when it has no manifest.
        /// </summary>
        public void ImportJobArchive(string zipFile) {
            // The folder is named after the archive, so job7.zip is extracted into a folder job7
            // inside GffPath.
            string folder = Path.Combine(Controller.GffPath, Path.GetFileNameWithoutExtension(zipFile));
            Gardevel job = new Gardevel();
            job.Extract(zipFile, folder);
            if (!job.ReadManifest(folder)) {
                // The whole extracted folder is removed recursively, so loadFields does not list
                // it.
                Directory.Delete(folder, true);
                MessageBox.Show(Controller.GetResourceString("msgNoManifest"), Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            loadFields();
            // Job folders are listed at the top level, so the folder's name is also the full path
            // of its node.
            this.tvFields.SelectedNode = findNode(this.tvFields.Nodes, Path.GetFileName(folder));
        }

        /// <summary>
        /// Exports the reference lines of the selected field as a polyline shapefile and its boundary
        /// as a polygon shapefile, each with its table.
        /// </summary>
        public void ExportField(string folder) {
            // A field named North gives North_lines and North_boundary in the chosen folder.
            Controller.ExportPolylines(Controller.SelectedField, folder, Controller.SelectedField.Name + "_lines");
            Controller.ExportPolygon(Controller.SelectedField, folder, Controller.SelectedField.Name + "_boundary");
        }

        /// <summary>
        /// Reads a field file: its name, creator, date, tasks, points of interest, height map and coverage name.
        /// </summary>
        public static FieldInfo ReadField(string kmlFile) {
            XmlDocument doc = new XmlDocument();
            doc.Load(kmlFile);
            // Every lookup is an absolute XPath below /kml/Document that picks a Folder by the
            // text of its name child.
            XmlNode ndFld = doc.SelectSingleNode("/kml/Document/Folder[name='field']");

            FieldInfo field = new FieldInfo();
            field.Path = kmlFile;
            field.Name = text(ndFld, "snippet", "");
            field.Creator = text(ndFld, "creator", "");
            field.Created = date(ndFld, "created");

            field.Tasks = new List<TaskInfo>();
            // Only Task elements with an id attribute are read, in document order, so a task's
            // index in the list is its position among them.
            foreach (XmlNode ndTsk in doc.SelectNodes("/kml/Document/Folder[name='tasks']/Task[@id]")) {
                field.Tasks.Add(new TaskInfo() {
                    ID = ndTsk.Attributes["id"].Value,
                    Name = text(ndTsk, "name", ""),
                    Created = date(ndTsk, "created"),
                    Updated = date(ndTsk, "updated")
                });
            }

            List<POIInfo> pois = new List<POIInfo>();
            foreach (XmlNode ndPoi in doc.SelectNodes("/kml/Document/Folder[name='poi']/Placemark")) {
                // Missing POI values fall back to empty text, except the scale, which defaults to
                // 1; the coordinates text goes to Controller.FromTuple as it is.
                pois.Add(new POIInfo() {
                    Id = ndPoi.Attributes["id"] == null ? "" : ndPoi.Attributes["id"].Value,
                    Name = text(ndPoi, "name", ""),
                    Description = text(ndPoi, "description", ""),
                    Color = text(ndPoi, "Style/IconStyle/color", ""),
                    Scale = text(ndPoi, "Style/IconStyle/scale", "1"),
                    LLA = Controller.FromTuple(text(ndPoi, "Point/coordinates", ""))
                });
            }
            field.PointsOfInterest = pois.ToArray();

            // Only whether a Grid element exists is recorded; the grid itself is not read here.
            field.HasHeightMap = doc.SelectSingleNode("/kml/Document/Folder[name='heightmap']/Grid") != null;

            XmlNode ndCov = doc.SelectSingleNode("/kml/Document/Folder[name='coverage']/snippet");
            field.hasCoverageInfo = ndCov != null;
            field.coverageInfo.Name = ndCov == null ? "" : ndCov.InnerText;
            // The travelled path starts empty; showField takes an empty path on a field with
            // coverage as the sign to call Controller.LoadCoverageData.
            field.coverageInfo.PartCoverage.TravelledPath = new List<PartCoverageSample>();
            return field;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the trimmed text of the first node the relative path finds, or defaultValue when
        /// none matches; a null default lets date tell a missing element from an empty one.
        /// </summary>
        private static string text(XmlNode node, string xpath, string defaultValue) {
            XmlNode child = node.SelectSingleNode(xpath);
            return child == null ? defaultValue : child.InnerText.Trim();
        }

        /// <summary>
        /// A missing element gives default(DateTime), 1 January of year 1; present text is parsed
        /// with the invariant culture, and text that does not parse throws FormatException.
        /// </summary>
        private static DateTime date(XmlNode node, string xpath) {
            string value = text(node, xpath, null);
            return value == null ? new DateTime() : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An empty language setting means English, and a name that CultureInfo rejects with
        /// CultureNotFoundException falls back to English as well.
        /// </summary>
        private void setLanguage() {
            string language = Controller.MySettings.General.Language;
            try {
                Controller.MyCultureInfo = new CultureInfo(String.IsNullOrEmpty(language) ? "EN" : language);
            }
            catch (CultureNotFoundException) {
                Controller.MyCultureInfo = new CultureInfo("EN");
            }
        }

        /// <summary>
        /// Sets only the toolbar tooltips; ApplySettings calls it again after setLanguage so they
        /// follow a changed language.
        /// </summary>
        private void setLanguageResources() {
            this.tsbZoomIn.ToolTipText = Controller.GetResourceString("btnZoomIn");
            this.tsbZoomOut.ToolTipText = Controller.GetResourceString("btnZoomOut");
            this.tsbZoomAll.ToolTipText = Controller.GetResourceString("btnZoomAll");
            this.tsbLabels.ToolTipText = Controller.GetResourceString("btnLabels");
            this.tsbSettings.ToolTipText = Controller.GetResourceString("frmSettings");
            this.tsbExport.ToolTipText = Controller.GetResourceString("btnExport");
            this.tsbDelete.ToolTipText = Controller.GetResourceString("btnDeleteTask");
            this.tsbGoogleEarth.ToolTipText = Controller.GetResourceString("btnGoogleEarth");
            this.tsbImport.ToolTipText = Controller.GetResourceString("btnImportJob");
        }

        /// <summary>
        /// Reads every field file of the data folder and lists the fields with their tasks in the tree.
        /// </summary>
        private void loadFields() {
            // clear the tree while the old list is in place: clearing may select another node of it
            this.tvFields.BeginUpdate();
            this.tvFields.Nodes.Clear();
            // The folder is rebuilt from the current settings on each call, so a changed
            // LocalFolder setting takes effect at the next load.
            Controller.MyFolder = Path.Combine(Controller.MySettings.General.LocalFolder, "MIVATIX");
            Controller.MyKmlFields = new List<FieldInfo>();

            string[] files = Directory.GetFiles(Controller.FieldPath, "*.kml");
            // Sorting without regard to case fixes the order, and with it the indices stored in
            // the tags: apple.kml comes before Beet.kml.
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
                Controller.MyKmlFields.Add(ReadField(file));

            // Field nodes carry their index in MyKmlFields and task nodes their index in the
            // field's Tasks, both as boxed ints, while job nodes added below carry their folder
            // path as a string; tvFields_AfterSelect and the toolbar handlers tell the kinds apart
            // by these tags.
            for (int i = 0; i < Controller.MyKmlFields.Count; i++) {
                TreeNode ndField = this.tvFields.Nodes.Add(Controller.MyKmlFields[i].Name);
                ndField.Tag = i;
                for (int j = 0; j < Controller.MyKmlFields[i].Tasks.Count; j++)
                    ndField.Nodes.Add(Controller.MyKmlFields[i].Tasks[j].Name).Tag = j;
            }
            string[] jobs = Directory.GetDirectories(Controller.GffPath);
            Array.Sort(jobs, StringComparer.OrdinalIgnoreCase);
            foreach (string job in jobs)
                this.tvFields.Nodes.Add(Path.GetFileName(job)).Tag = job;
            this.tvFields.ExpandAll();
            this.tvFields.EndUpdate();

            // The rebuilt tree has no selection, so the map and the panel are emptied to match.
            Controller.MyMap.Clear();
            showPanel(null);
        }

        /// <summary>
        /// Searches depth first in tree order and returns the first node whose full path matches,
        /// or null; with duplicate paths the earlier node wins.
        /// </summary>
        private static TreeNode findNode(TreeNodeCollection nodes, string fullPath) {
            foreach (TreeNode node in nodes) {
                if (node.FullPath == fullPath)
                    return node;
                TreeNode found = findNode(node.Nodes, fullPath);
                if (found != null)
                    return found;
            }
            return null;
        }

        private void showPanel(Control panel) {
            // Disposing a control takes it out of its parent's collection, so the loop ends once
            // Panel2 is empty; the old panel is released before the new one is docked at the top.
            while (this.splitLeft.Panel2.Controls.Count > 0)
                this.splitLeft.Panel2.Controls[0].Dispose();
            if (panel != null) {
                panel.Dock = DockStyle.Top;
                this.splitLeft.Panel2.Controls.Add(panel);
            }
        }

        private void showJob(string folder) {
            // the job panel has no autosteer or operation filter: its applied path is drawn whole
            Controller.FilterOnAutoSteer = Controller.FilterOnOperationMode = false;
            ucGardevelInfo info = new ucGardevelInfo(this);
            showPanel(info);
            info.DisplayInfo(folder);
            info.DisplayMap(Controller.MyMap);
        }

        private void showField(int fieldIndex) {
            Controller.SelectedFieldIndex = fieldIndex;
            if (Controller.activeMapType == Controller.MapType.BingMap)
                Controller.showFieldInBrowser();
            // Clearing the task index makes the selection the field itself and not one of its
            // tasks; showTask sets both indices.
            if (Controller.SelectedTaskIndex != -1)
                Controller.SelectedTaskIndex = -1;
            // Coverage is loaded on viewing a field with coverage while its travelled path is
            // still the empty list that ReadField made.
            if (Controller.SelectedField.hasCoverageInfo && Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath.Count == 0)
                Controller.LoadCoverageData();

            ucKmlFieldInfo info = new ucKmlFieldInfo(this);
            showPanel(info);
            info.DisplayFieldInfo();
            info.DisplayComboBoxWithAllDateAndTime();
        }

        private void showTask(int fieldIndex, int taskIndex) {
            Controller.SelectedFieldIndex = fieldIndex;
            Controller.SelectedTaskIndex = taskIndex;
            if (Controller.activeMapType == Controller.MapType.BingMap)
                Controller.showRegistrationInBrowser();

            ucKmlTaskInfo info = new ucKmlTaskInfo(this);
            showPanel(info);
            // The third argument is true only when the task has part fields, the same test
            // tsbExport_Click makes before exporting to CSV.
            info.DisplayTaskInfo(Controller.SelectedTask, true, Controller.SelectedTask.PartFields != null);
            info.DisplayTotals(Controller.SelectedTask, Controller.WorkWidth);
        }

        #endregion

        #region Events

        private void tvFields_AfterSelect(object sender, TreeViewEventArgs e) {
            // A string tag marks a job folder; otherwise level 0 is a field and level 1 a task,
            // whose parent's tag gives the field index.
            if (e.Node.Tag is string)
                showJob((string)e.Node.Tag);
            else if (e.Node.Level == 0)
                showField((int)e.Node.Tag);
            else
                showTask((int)e.Node.Parent.Tag, (int)e.Node.Tag);
        }

        private void tsbZoomIn_Click(object sender, EventArgs e) {
            // Each click multiplies by 1.5 up to ZOOM_MAX: a zoom of 2 becomes 3, and 3 becomes
            // 4.5 unless the limit is lower.
            Controller.MyMap.MapZoom = Math.Min(MapDrawing.ZOOM_MAX, Controller.MyMap.MapZoom * 1.5f);
            Controller.MyMap.Update(true);
        }

        private void tsbZoomOut_Click(object sender, EventArgs e) {
            // Each click divides by 1.5 down to ZOOM_MIN: a zoom of 3 becomes 2.
            Controller.MyMap.MapZoom = Math.Max(MapDrawing.ZOOM_MIN, Controller.MyMap.MapZoom / 1.5f);
            Controller.MyMap.Update(true);
        }

        private void tsbZoomAll_Click(object sender, EventArgs e) {
            // Resets to a zoom of 0.75 centred on the origin.
            Controller.MyMap.MapZoom = 0.75f;
            Controller.MyMap.MapCenter = new Point();
            Controller.MyMap.Update(true);
        }

        private void tsbLabels_Click(object sender, EventArgs e) {
            // CheckOnClick has already toggled Checked when Click runs, so labels hide while the
            // button is unchecked; the button starts checked, with labels shown.
            Controller.MyMap.HideLabels = !this.tsbLabels.Checked;
            this.pbMap.Invalidate();
        }

        private void tsbExport_Click(object sender, EventArgs e) {
            TreeNode node = this.tvFields.SelectedNode;
            // Job folders carry a string tag and have nothing to export.
            if (node == null || !(node.Tag is int))
                return;
            // A task exports its part fields to CSV and does nothing without them; only a field
            // asks for a folder.
            if (node.Level == 1) {
                if (Controller.SelectedTask.PartFields != null)
                    Controller.ExportTaskToCsv(Controller.SelectedTask, false);
                return;
            }
            using (FolderBrowserDialog folder = new FolderBrowserDialog()) {
                if (folder.ShowDialog(this) == DialogResult.OK)
                    ExportField(folder.SelectedPath);
            }
        }

        private void tsbDelete_Click(object sender, EventArgs e) {
            TreeNode node = this.tvFields.SelectedNode;
            // Only task nodes can be deleted; fields and job folders sit at level 0.
            if (node == null || node.Level != 1)
                return;
            if (MessageBox.Show(Controller.GetResourceString("msgDeleteTask"), Controller.GetResourceString("msgAttention"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // Field and task are taken before the selection moves, because selecting the field
            // node runs showField, which sets the task index to -1.
            FieldInfo field = Controller.SelectedField;
            TaskInfo task = Controller.SelectedTask;
            Controller.DeleteTaskFromField(field.Path, task.ID);
            Controller.DeleteTaskData(task.Created.Year.ToString(), task.ID);

            TreeNode fieldNode = node.Parent;
            this.tvFields.SelectedNode = fieldNode;
            // The task is removed from the list at the index its node carried, then the node
            // itself from the tree.
            field.Tasks.RemoveAt((int)node.Tag);
            node.Remove();
            // Renumbering keeps the tags equal to list indices: deleting task 1 of tasks 0, 1 and
            // 2 leaves tags 0 and 2, which become 0 and 1.
            for (int j = 0; j < fieldNode.Nodes.Count; j++)
                fieldNode.Nodes[j].Tag = j;
        }

        private void tsbGoogleEarth_Click(object sender, EventArgs e) {
            TreeNode node = this.tvFields.SelectedNode;
            // Opens the field file for a field node or any of its tasks; job nodes are skipped.
            if (node != null && node.Tag is int)
                Controller.OpenGoogleEarth(Controller.SelectedField.Path);
        }

        private void tsbImport_Click(object sender, EventArgs e) {
            using (OpenFileDialog archive = new OpenFileDialog() { Filter = "Job archive (*.zip)|*.zip" }) {
                if (archive.ShowDialog(this) == DialogResult.OK)
                    ImportJobArchive(archive.FileName);
            }
        }

        private void tsbSettings_Click(object sender, EventArgs e) {
            using (frmSettings settings = new frmSettings(this))
                settings.ShowDialog(this);
        }

        private void pbMap_Paint(object sender, PaintEventArgs e) {
            Controller.MyMap.Draw(e.Graphics);
        }

        private void pbMap_Resize(object sender, EventArgs e) {
            // Guards resizes that come before the constructor has created the map.
            if (Controller.MyMap == null)
                return;
            Controller.MyMap.DrawingArea.Size = this.pbMap.Size;
            Controller.MyMap.Update(true);
        }

        private void pbMap_MouseDown(object sender, MouseEventArgs e) {
            // A press on the compass starts a drag with any button; elsewhere the left button
            // pans, the right zooms and other buttons do nothing.
            if (Controller.MyMap.CompassHitTest(e.Location))
                Controller.MyMap.BeginDrag(e.Location);
            else if (e.Button == MouseButtons.Left)
                Controller.MyMap.BeginPan(e.Location);
            else if (e.Button == MouseButtons.Right)
                Controller.MyMap.BeginZoom(e.Location);
        }

        private void pbMap_MouseMove(object sender, MouseEventArgs e) {
            // Only the mode begun in pbMap_MouseDown moves; with none begun, moving does nothing.
            if (Controller.MyMap.IsDragging)
                Controller.MyMap.Drag(e.Location, this.pbMap);
            else if (Controller.MyMap.IsPanning)
                Controller.MyMap.Pan(e.Location, this.pbMap);
            else if (Controller.MyMap.IsZooming)
                Controller.MyMap.Zoom(e.Location, this.pbMap);
        }

        private void pbMap_MouseUp(object sender, MouseEventArgs e) {
            // All three modes end on any release, whichever one was begun.
            Controller.MyMap.EndDrag();
            Controller.MyMap.EndPan();
            Controller.MyMap.EndZoom();
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e) {
            // Settings are written on every close of the main window.
            Controller.MySettings.Save();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer Generated Code

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent() {
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsbZoomOut = new System.Windows.Forms.ToolStripButton();
            this.tsbZoomAll = new System.Windows.Forms.ToolStripButton();
            this.tsbLabels = new System.Windows.Forms.ToolStripButton();
            this.tsbSettings = new System.Windows.Forms.ToolStripButton();
            this.tsbExport = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbGoogleEarth = new System.Windows.Forms.ToolStripButton();
            this.tsbImport = new System.Windows.Forms.ToolStripButton();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.splitLeft = new System.Windows.Forms.SplitContainer();
            this.tvFields = new System.Windows.Forms.TreeView();
            this.pbMap = new System.Windows.Forms.PictureBox();
            this.tsMain.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.splitLeft.Panel1.SuspendLayout();
            this.splitLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbMap)).BeginInit();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbZoomIn,
            this.tsbZoomOut,
            this.tsbZoomAll,
            this.tsbLabels,
            this.tsbExport,
            this.tsbDelete,
            this.tsbGoogleEarth,
            this.tsbImport,
            this.tsbSettings});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(1184, 31);
            this.tsMain.TabIndex = 0;
            // 
            // tsbZoomIn
            // 
            this.tsbZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbZoomIn.Image = global::Mivatix.FM.Properties.Resources.zoom_in;
            this.tsbZoomIn.Name = "tsbZoomIn";
            this.tsbZoomIn.Size = new System.Drawing.Size(28, 28);
            this.tsbZoomIn.Click += new System.EventHandler(this.tsbZoomIn_Click);
            // 
            // tsbZoomOut
            // 
            this.tsbZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbZoomOut.Image = global::Mivatix.FM.Properties.Resources.zoom_out;
            this.tsbZoomOut.Name = "tsbZoomOut";
            this.tsbZoomOut.Size = new System.Drawing.Size(28, 28);
            this.tsbZoomOut.Click += new System.EventHandler(this.tsbZoomOut_Click);
            // 
            // tsbZoomAll
            // 
            this.tsbZoomAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbZoomAll.Image = global::Mivatix.FM.Properties.Resources.zoom_all;
            this.tsbZoomAll.Name = "tsbZoomAll";
            this.tsbZoomAll.Size = new System.Drawing.Size(28, 28);
            this.tsbZoomAll.Click += new System.EventHandler(this.tsbZoomAll_Click);
            // 
            // tsbLabels
            // 
            this.tsbLabels.Checked = true;
            this.tsbLabels.CheckOnClick = true;
            this.tsbLabels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLabels.Image = global::Mivatix.FM.Properties.Resources.labels;
            this.tsbLabels.Name = "tsbLabels";
            this.tsbLabels.Size = new System.Drawing.Size(28, 28);
            this.tsbLabels.Click += new System.EventHandler(this.tsbLabels_Click);
            // 
            // tsbSettings
            // 
            this.tsbSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSettings.Image = global::Mivatix.FM.Properties.Resources.edit;
            this.tsbSettings.Name = "tsbSettings";
            this.tsbSettings.Size = new System.Drawing.Size(28, 28);
            this.tsbSettings.Click += new System.EventHandler(this.tsbSettings_Click);
            // 
            // tsbExport
            // 
            this.tsbExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExport.Image = global::Mivatix.FM.Properties.Resources.export;
            this.tsbExport.Name = "tsbExport";
            this.tsbExport.Size = new System.Drawing.Size(28, 28);
            this.tsbExport.Click += new System.EventHandler(this.tsbExport_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDelete.Image = global::Mivatix.FM.Properties.Resources.RecycleBin;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(28, 28);
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // tsbGoogleEarth
            // 
            this.tsbGoogleEarth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbGoogleEarth.Image = global::Mivatix.FM.Properties.Resources.marker;
            this.tsbGoogleEarth.Name = "tsbGoogleEarth";
            this.tsbGoogleEarth.Size = new System.Drawing.Size(28, 28);
            this.tsbGoogleEarth.Click += new System.EventHandler(this.tsbGoogleEarth_Click);
            // 
            // tsbImport
            // 
            this.tsbImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbImport.Image = global::Mivatix.FM.Properties.Resources.import;
            this.tsbImport.Name = "tsbImport";
            this.tsbImport.Size = new System.Drawing.Size(28, 28);
            this.tsbImport.Click += new System.EventHandler(this.tsbImport_Click);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 31);
            this.splitMain.Name = "splitMain";
            this.splitMain.Size = new System.Drawing.Size(1184, 730);
            this.splitMain.SplitterDistance = 680;
            this.splitMain.TabIndex = 1;
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.splitLeft);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.pbMap);
            // 
            // splitLeft
            // 
            this.splitLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitLeft.Location = new System.Drawing.Point(0, 0);
            this.splitLeft.Name = "splitLeft";
            this.splitLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitLeft.Size = new System.Drawing.Size(680, 730);
            this.splitLeft.SplitterDistance = 300;
            this.splitLeft.TabIndex = 0;
            // 
            // splitLeft.Panel1
            // 
            this.splitLeft.Panel1.Controls.Add(this.tvFields);
            this.splitLeft.Panel2.AutoScroll = true;
            // 
            // tvFields
            // 
            this.tvFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFields.HideSelection = false;
            this.tvFields.Location = new System.Drawing.Point(0, 0);
            this.tvFields.Name = "tvFields";
            this.tvFields.Size = new System.Drawing.Size(680, 300);
            this.tvFields.TabIndex = 0;
            this.tvFields.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvFields_AfterSelect);
            // 
            // pbMap
            // 
            this.pbMap.BackColor = System.Drawing.Color.White;
            this.pbMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbMap.Location = new System.Drawing.Point(0, 0);
            this.pbMap.Name = "pbMap";
            this.pbMap.Size = new System.Drawing.Size(500, 730);
            this.pbMap.TabIndex = 0;
            this.pbMap.TabStop = false;
            this.pbMap.Paint += new System.Windows.Forms.PaintEventHandler(this.pbMap_Paint);
            this.pbMap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbMap_MouseDown);
            this.pbMap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbMap_MouseMove);
            this.pbMap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbMap_MouseUp);
            this.pbMap.Resize += new System.EventHandler(this.pbMap_Resize);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.tsMain);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mivatix Field Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.splitLeft.Panel1.ResumeLayout(false);
            this.splitLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbMap)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion
	}
}
