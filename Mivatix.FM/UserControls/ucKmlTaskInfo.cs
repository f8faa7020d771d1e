/*
 * A WinForms user control that shows one task's name, creation and update times, implement and
 * totals, and lets the user rename the task or switch the map between the task's registration and
 * its height map. DisplayTaskInfo stores the task that both button handlers read, so it must run
 * before either button is used. DisplayTotals fills the duration, area and work-width labels
 * separately. Saving writes the new name to memory, to the selected field's KML file and to a
 * per-year TaskData XML file, then updates the main form.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Google.KML;

using Mivatix.FM.Classes;
using Mivatix.FM.Forms;

using System.Drawing.Drawing2D;
using Raven.Rad;
using System.ComponentModel;

namespace Mivatix.FM.UserControls {
   public class ucKmlTaskInfo : UserControl {

      private System.ComponentModel.IContainer components = null;       // Required designer variable

      #region Initialization of the dialog box

      /// <summary>
      /// Null until DisplayTaskInfo assigns it; btnSave_Click and btnDisplayHeightMap_Click both
      /// dereference it.
      /// </summary>
      private TaskInfo taskInfo;
      /// <summary>
      /// True while the map shows the height map; the toggle button's caption then offers the
      /// registration view.
      /// </summary>
      private Boolean flgDisplayHeightMap;

      private Label lblImplementName;
      private Label lblWorkWidth;
      private Label lblTotalArea;
      private Label lblTotalDuration;
      private Label lblTaskOperatingWith;
      private Label lblUpdated;
      private Label lblTaskMachine;
      private Label lblTaskTotalSurface;
      private Label lblTaskTotalTime;
      private Label lblTaskLastEdit;
      private Label lblTaskMadeDate;
      /// <summary>
      /// Used after a successful save to push the new name to the main form's selected node.
      /// </summary>
      private Label lblTaskName; private readonly frmMain mainForm;
      private GroupBox gpbTask;
      private TextBox txtName;
      private Label lblCreated;
      private Button btnSave;
      private Button btnDisplayHeightMap;

      public ucKmlTaskInfo(frmMain parent) {
         InitializeComponent();
         this.Height = gpbTask.Height;
         this.mainForm = parent;

         // Set language
         this.gpbTask.Text = Controller.GetResourceString("gpbTask");
         // Replaces the designer's default captions with resource strings; the value labels keep
         // "-" until DisplayTaskInfo and DisplayTotals fill them.
         this.lblTaskName.Text = Controller.GetResourceString("lblTaskName");
         this.lblTaskTotalSurface.Text = Controller.GetResourceString("lblTaskTotalSurface");
         this.lblTaskTotalTime.Text = Controller.GetResourceString("lblTotalTime");
         this.lblTaskMadeDate.Text = Controller.GetResourceString("lblTaskMadeDate");
         this.lblTaskLastEdit.Text = Controller.GetResourceString("lblTaskLastEdit");
         this.lblTaskMachine.Text = Controller.GetResourceString("lblMachine");
         this.lblTaskOperatingWith.Text = Controller.GetResourceString("lblTaskOperatingWith");
         this.btnDisplayHeightMap.Text = Controller.GetResourceString("btnDisplayHeightMap");
         this.btnSave.Text = Controller.GetResourceString("btnSave");
      }


      private void btnSave_Click(object sender, EventArgs e) {
         String msg;
         String title;

         // txtName upper-cases input, so a name is accepted only when it has at least 3
         // characters.
         if (this.txtName.Text.Length < 3) {
            msg = Controller.GetResourceString("msgNameToShort");
            title = Controller.GetResourceString("lblError");
            MessageBox.Show(msg, title,
                      MessageBoxButtons.OK, MessageBoxIcon.Stop);
         }
         else {

            // Save information in memory
            this.taskInfo.Name = this.txtName.Text;
            // The in-memory update happens before any file is touched, so the early returns below
            // leave memory renamed while the files and the main form keep the old name, with no
            // message shown.
            Controller.SelectedTask = this.taskInfo;

            // Save task name in field
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(Controller.SelectedField.Path);
            // Finds the Folder whose child name element equals 'tasks', then the Task whose id
            // attribute equals the task's ID.
            XmlNode xmlNode = xmlDoc.SelectSingleNode("kml/Document/Folder[name='tasks']");
            if (xmlNode == null) return;
            XmlNode xmlNodeTask = xmlNode.SelectSingleNode(String.Format("Task[@id='{0}']", this.taskInfo.ID));
            if (xmlNodeTask == null) return;
            XmlNode xmlNodeTaskName = xmlNodeTask.SelectSingleNode("name");
            if (xmlNodeTaskName != null) xmlNodeTaskName.InnerText = this.txtName.Text;
            xmlDoc.Save(Controller.SelectedField.Path);


            // Save name in taskdata
            xmlDoc = new XmlDocument();
            // Builds MyFolder/TaskData/<creation year>/<ID>.xml; for example, a task with ID 42
            // created in year Y maps to TaskData/Y/42.xml.
            var path = Path.Combine(Controller.MyFolder, @"TaskData");
            path = Path.Combine(path, taskInfo.Created.Year.ToString());
            path = Path.Combine(path, String.Format("{0}.xml", this.taskInfo.ID));
            // When this per-task file is absent, it is skipped and the save still reports success.
            if (File.Exists(path)) {
               xmlDoc.Load(path);
               xmlNodeTaskName = xmlDoc.SelectSingleNode("Task/Name");
               if (xmlNodeTaskName != null) xmlNodeTaskName.InnerText = this.txtName.Text;
               xmlDoc.Save(path);
            }


            //Set Main form header
            this.mainForm.UpdateSelectedNode(this.txtName.Text);

            msg = Controller.GetResourceString("msgChangesSaved");
            title = Controller.GetResourceString("lblInformation");
            MessageBox.Show(msg, title,
                      MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
         }
      }

      private void btnDisplayHeightMap_Click(object sender, EventArgs e) {
         // Each click flips the view: from the height map it redraws the task's registration with
         // the field's reference point, otherwise it shows the height map.
         if (this.flgDisplayHeightMap) {
            Controller.DisplayTaskInMap(Controller.SelectedField.Name, this.taskInfo, Controller.SelectedField.ReferencePoint);
            this.btnDisplayHeightMap.Text = Controller.GetResourceString("btnDisplayHeightMap");
            this.flgDisplayHeightMap = false;
         }
         else {
            Controller.DisplayTaskHeightInMap();
            this.btnDisplayHeightMap.Text = Controller.GetResourceString("btnDisplayRegistration");
            this.flgDisplayHeightMap = true;
         }
      }

      protected override void Dispose(bool disposing) {
         if (disposing && components != null) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent() {
         this.gpbTask = new System.Windows.Forms.GroupBox();
         this.btnDisplayHeightMap = new System.Windows.Forms.Button();
         this.btnSave = new System.Windows.Forms.Button();
         this.txtName = new System.Windows.Forms.TextBox();
         this.lblCreated = new System.Windows.Forms.Label();
         this.lblImplementName = new System.Windows.Forms.Label();
         this.lblWorkWidth = new System.Windows.Forms.Label();
         this.lblTotalArea = new System.Windows.Forms.Label();
         this.lblTotalDuration = new System.Windows.Forms.Label();
         this.lblTaskOperatingWith = new System.Windows.Forms.Label();
         this.lblUpdated = new System.Windows.Forms.Label();
         this.lblTaskMachine = new System.Windows.Forms.Label();
         this.lblTaskTotalSurface = new System.Windows.Forms.Label();
         this.lblTaskTotalTime = new System.Windows.Forms.Label();
         this.lblTaskLastEdit = new System.Windows.Forms.Label();
         this.lblTaskMadeDate = new System.Windows.Forms.Label();
         this.lblTaskName = new System.Windows.Forms.Label();
         this.gpbTask.SuspendLayout();
         this.SuspendLayout();
         // 
         // gpbTask
         // 
         this.gpbTask.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
         this.gpbTask.Controls.Add(this.btnDisplayHeightMap);
         this.gpbTask.Controls.Add(this.btnSave);
         this.gpbTask.Controls.Add(this.txtName);
         this.gpbTask.Controls.Add(this.lblCreated);
         this.gpbTask.Controls.Add(this.lblImplementName);
         this.gpbTask.Controls.Add(this.lblWorkWidth);
         this.gpbTask.Controls.Add(this.lblTotalArea);
         this.gpbTask.Controls.Add(this.lblTotalDuration);
         this.gpbTask.Controls.Add(this.lblTaskOperatingWith);
         this.gpbTask.Controls.Add(this.lblUpdated);
         this.gpbTask.Controls.Add(this.lblTaskMachine);
         this.gpbTask.Controls.Add(this.lblTaskTotalSurface);
         this.gpbTask.Controls.Add(this.lblTaskTotalTime);
         this.gpbTask.Controls.Add(this.lblTaskLastEdit);
         this.gpbTask.Controls.Add(this.lblTaskMadeDate);
         this.gpbTask.Controls.Add(this.lblTaskName);
         this.gpbTask.FlatStyle = FlatStyle.System;
         this.gpbTask.Location = new Point(3, 0);
         this.gpbTask.Name = "gpbTask";
         this.gpbTask.Size = new Size(562, 213);
         this.gpbTask.TabIndex = 4;
         this.gpbTask.TabStop = false;
         this.gpbTask.Text = "Taak";
         // 
         // btnDisplayHeightMap
         // 
         this.btnDisplayHeightMap.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
         this.btnDisplayHeightMap.Image = global::Mivatix.FM.Properties.Resources.height;
         this.btnDisplayHeightMap.ImageAlign = ContentAlignment.MiddleLeft;
         this.btnDisplayHeightMap.Location = new Point(393, 122);
         this.btnDisplayHeightMap.Name = "btnDisplayHeightMap";
         this.btnDisplayHeightMap.Size = new Size(154, 35);
         this.btnDisplayHeightMap.TabIndex = 17;
         this.btnDisplayHeightMap.Text = "Toon hoogtekaart";
         this.btnDisplayHeightMap.TextAlign = ContentAlignment.MiddleLeft;
         this.btnDisplayHeightMap.TextImageRelation = TextImageRelation.ImageBeforeText;
         this.btnDisplayHeightMap.UseVisualStyleBackColor = true;
         this.btnDisplayHeightMap.Click += new System.EventHandler(this.btnDisplayHeightMap_Click);
         // 
         // btnSave
         // 
         this.btnSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
         this.btnSave.Image = global::Mivatix.FM.Properties.Resources.save;
         this.btnSave.ImageAlign = ContentAlignment.MiddleLeft;
         this.btnSave.Location = new Point(393, 163);
         this.btnSave.Name = "btnSave";
         this.btnSave.Size = new Size(154, 35);
         this.btnSave.TabIndex = 16;
         this.btnSave.Text = "Wijzigingen opslaan";
         this.btnSave.TextAlign = ContentAlignment.MiddleLeft;
         this.btnSave.TextImageRelation = TextImageRelation.ImageBeforeText;
         this.btnSave.UseVisualStyleBackColor = true;
         this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
         // 
         // txtName
         // 
         this.txtName.CharacterCasing = CharacterCasing.Upper;
         this.txtName.Location = new Point(112, 23);
         this.txtName.Name = "txtName";
         this.txtName.Size = new Size(233, 20);
         this.txtName.TabIndex = 15;
         // 
         // lblCreated
         // 
         this.lblCreated.AutoEllipsis = true;
         this.lblCreated.Location = new Point(112, 51);
         this.lblCreated.Name = "lblCreated";
         this.lblCreated.Size = new Size(233, 16);
         this.lblCreated.TabIndex = 14;
         this.lblCreated.Text = "-";
         // 
         // lblImplementName
         // 
         this.lblImplementName.AutoEllipsis = true;
         this.lblImplementName.Location = new Point(112, 155);
         this.lblImplementName.Name = "lblImplementName";
         this.lblImplementName.Size = new Size(162, 16);
         this.lblImplementName.TabIndex = 13;
         this.lblImplementName.Text = "-";
         // 
         // lblWorkWidth
         // 
         this.lblWorkWidth.AutoEllipsis = true;
         this.lblWorkWidth.Location = new Point(112, 182);
         this.lblWorkWidth.Name = "lblWorkWidth";
         this.lblWorkWidth.Size = new Size(162, 16);
         this.lblWorkWidth.TabIndex = 13;
         this.lblWorkWidth.Text = "-";
         // 
         // lblTotalArea
         // 
         this.lblTotalArea.AutoEllipsis = true;
         this.lblTotalArea.Location = new Point(112, 129);
         this.lblTotalArea.Name = "lblTotalArea";
         this.lblTotalArea.Size = new Size(162, 16);
         this.lblTotalArea.TabIndex = 13;
         this.lblTotalArea.Text = "-";
         // 
         // lblTotalDuration
         // 
         this.lblTotalDuration.AutoEllipsis = true;
         this.lblTotalDuration.Location = new Point(112, 103);
         this.lblTotalDuration.Name = "lblTotalDuration";
         this.lblTotalDuration.Size = new Size(162, 16);
         this.lblTotalDuration.TabIndex = 11;
         this.lblTotalDuration.Text = "-";
         // 
         // lblTaskOperatingWith
         // 
         this.lblTaskOperatingWith.AutoEllipsis = true;
         this.lblTaskOperatingWith.Location = new Point(6, 182);
         this.lblTaskOperatingWith.Name = "lblTaskOperatingWith";
         this.lblTaskOperatingWith.Size = new Size(105, 16);
         this.lblTaskOperatingWith.TabIndex = 4;
         this.lblTaskOperatingWith.Text = "Werkbreedte:";
         // 
         // lblUpdated
         // 
         this.lblUpdated.AutoEllipsis = true;
         this.lblUpdated.Location = new Point(112, 77);
         this.lblUpdated.Name = "lblUpdated";
         this.lblUpdated.Size = new Size(233, 16);
         this.lblUpdated.TabIndex = 5;
         this.lblUpdated.Text = "-";
         // 
         // lblTaskMachine
         // 
         this.lblTaskMachine.AutoEllipsis = true;
         this.lblTaskMachine.Location = new Point(6, 155);
         this.lblTaskMachine.Name = "lblTaskMachine";
         this.lblTaskMachine.Size = new Size(105, 16);
         this.lblTaskMachine.TabIndex = 4;
         this.lblTaskMachine.Text = "Machine:";
         // 
         // lblTaskTotalSurface
         // 
         this.lblTaskTotalSurface.AutoEllipsis = true;
         this.lblTaskTotalSurface.Location = new Point(6, 129);
         this.lblTaskTotalSurface.Name = "lblTaskTotalSurface";
         this.lblTaskTotalSurface.Size = new Size(105, 16);
         this.lblTaskTotalSurface.TabIndex = 4;
         this.lblTaskTotalSurface.Text = "Totale oppervlakte:";
         // 
         // lblTaskTotalTime
         // 
         this.lblTaskTotalTime.AutoEllipsis = true;
         this.lblTaskTotalTime.Location = new Point(6, 103);
         this.lblTaskTotalTime.Name = "lblTaskTotalTime";
         this.lblTaskTotalTime.Size = new Size(71, 16);
         this.lblTaskTotalTime.TabIndex = 6;
         this.lblTaskTotalTime.Text = "Totale duur:";
         // 
         // lblTaskLastEdit
         // 
         this.lblTaskLastEdit.AutoEllipsis = true;
         this.lblTaskLastEdit.Location = new Point(6, 77);
         this.lblTaskLastEdit.Name = "lblTaskLastEdit";
         this.lblTaskLastEdit.Size = new Size(100, 16);
         this.lblTaskLastEdit.TabIndex = 8;
         this.lblTaskLastEdit.Text = "Laatst gewijzigd:";
         // 
         // lblTaskMadeDate
         // 
         this.lblTaskMadeDate.AutoEllipsis = true;
         this.lblTaskMadeDate.Location = new Point(6, 51);
         this.lblTaskMadeDate.Name = "lblTaskMadeDate";
         this.lblTaskMadeDate.Size = new Size(100, 16);
         this.lblTaskMadeDate.TabIndex = 7;
         this.lblTaskMadeDate.Text = "Aangemaakt op:";
         // 
         // lblTaskName
         // 
         this.lblTaskName.AutoEllipsis = true;
         this.lblTaskName.Location = new Point(6, 25);
         this.lblTaskName.Name = "lblTaskName";
         this.lblTaskName.Size = new Size(100, 16);
         this.lblTaskName.TabIndex = 9;
         this.lblTaskName.Text = "Naam:";
         // 
         // ucKmlTaskInfo
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.Controls.Add(this.gpbTask);
         this.Name = "ucKmlTaskInfo";
         this.Size = new Size(568, 218);
         this.gpbTask.ResumeLayout(false);
         this.gpbTask.PerformLayout();
         this.ResumeLayout(false);

      }

      /// <summary>
      /// Resets the toggle to the registration view for each task shown, and the flags control
      /// whether renaming and the height-map toggle are available.
      /// </summary>
      public void DisplayTaskInfo(TaskInfo ti, bool enableSaveOption, bool enableHeightMapOption) {
         this.taskInfo = ti;

         txtName.Text = this.taskInfo.Name;
         lblCreated.Text = String.Format("{0} - {1}",
         this.taskInfo.Created.ToLongDateString(), this.taskInfo.Created.ToLongTimeString());
         lblUpdated.Text = String.Format("{0} - {1}",
         this.taskInfo.Updated.ToLongDateString(), this.taskInfo.Updated.ToLongTimeString());
         lblImplementName.Text = this.taskInfo.ImplementName;

         this.btnDisplayHeightMap.Text = Controller.GetResourceString("btnDisplayHeightMap");
         this.flgDisplayHeightMap = false;

         // Enable edit controls
         this.txtName.Enabled = enableSaveOption;
         this.btnSave.Enabled = enableSaveOption;

         // Enable heightmap controls
         this.btnDisplayHeightMap.Enabled = enableHeightMapOption;
      }

      public void DisplayTotals(TaskInfo ti, float workWidth) {
         // Display total duration of task
         TimeSpan totalDuration = ti.TotalDuration;
         double totalArea = ti.TotalArea;

         // Casting TotalHours keeps hours past a day, while Minutes and Seconds are only
         // components; 26 h 5 min 3 s gives "26hr 5min 3sec".
         String text = String.Format("{0}hr {1}min {2}sec",
                (int)totalDuration.TotalHours,
                totalDuration.Minutes,
                totalDuration.Seconds);
         this.lblTotalDuration.Text = text;

         // Display total area of task
         text = String.Format("{0:F3} {1}",
                  totalArea, Controller.MySettings.Measurement.AreaUnit);
         this.lblTotalArea.Text = text;

         // Display work width
         text = String.Format("{0:F3} m", workWidth);
         this.lblWorkWidth.Text = text;

      }

      #endregion

   }
}
