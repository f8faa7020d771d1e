/*
 * Edits the application-wide settings held in Controller.MySettings through a three-tab dialog.
 * The constructor builds the controls, narrows the numeric ranges and sets translated captions.
 * The Load handler then copies the General, Measurement, Data, Map, Report and Table values into
 * the controls, and the report texts into private string fields. OK and Apply both go through
 * saveSettings, which writes every control and field back into Controller.MySettings; Apply also
 * asks the owning main form to re-apply them. Cancel reassigns only the Map, Data and Measurement
 * objects captured at load. Language changes and logo file copies or deletions take effect at
 * once, before any save.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace Mivatix.FM.Forms {
	/// <summary>
	/// Summary description for frmSettings.
	/// </summary>
	public class frmSettings : Form {
        #region User menu defined variables...
        /// <summary>
        /// Captured in Load from the Map, Data and Measurement objects current at that moment;
        /// Cancel puts those three back into Controller.MySettings and uses nothing else from it.
        /// </summary>
        private Classes.Settings		storedSettings;
        /// <summary>
        /// Owner passed to the constructor; only Apply uses it, to have the main form re-read the
        /// settings.
        /// </summary>
        private readonly frmMain mainForm;
        /// <summary>
        /// Bare file name of the report logo inside the image folder under the startup path, not a
        /// full path; null or empty means no logo, and saveSettings prefixes Controller.ImagePath
        /// again.
        /// </summary>
        private string			logo;
        /// <summary>
        /// Working copies of the report texts. They change only when an input dialog returns OK,
        /// and they reach Controller.MySettings.Rapport only in saveSettings, so closing with
        /// Cancel drops these edits.
        /// </summary>
        private string			myName;
        private string			myAddress;
        private string			customerName;
        private string			customerAddress;
        private string			intro;
        private string			outro;
	    #endregion

        private GroupBox gbLenghtAndArea;
        private CheckBox chkUseOperationMode;
        private CheckBox chkUseSteeringMode;
        private CheckBox chkUseParallelMode;
        private Label lblMargin;
        private NumericUpDown numDirectionThreshold;
        private ComboBox cmbAreaType;
        private Label lblSurfaceUnit;
        private GroupBox gbMeasurementCleanUp;
        private CheckBox chkRemoveNoPVTs;
        private CheckBox chkRemoveOutliers;
        private NumericUpDown numOutlierDistance;
        private CheckBox chkSkipAbnormalDistance;
        private Label label2;
        private Label lblDegrees;
        private NumericUpDown numSkipAbnormalDistance;
        private Label lblDiscardMeters;
        private Button btnCancel;
        private Button btnClose;
        private GroupBox gbMapView;
        private NumericUpDown numReductionFactor;
        private CheckBox chkDouglasReduction;
        private NumericUpDown numDefaultWorkWidth;
        private Label lblStandardWith;
        private Button btnApply;
        private TabControl tabControl1;
        private TabPage tpCommon;
        private TabPage tpReport;
        private Panel panel3;
        private Label lblCustomerName;
        private Button btnCustomerAddress;
        private Panel panel2;
        private Label lblMyName;
        private Button btnMyAddress;
        private Panel panel5;
        private Label lblReport;
        private Panel panel6;
        private Label lblFootnote;
        private Button btnOutro;
        private Panel panel4;
        private Label lblIntro;
        private Button btnIntro;
        private Panel panel1;
        private Button btnLogo;
        private LinkLabel lblLogo;
        private Button btnLogoDelete;
        private TabPage tpTable;
        private GroupBox gbVisibleTableParts;
        private CheckBox chkTableRow;
        private CheckBox chkTableLength;
        private CheckBox chkTableSurface;
        private CheckBox chkTableVar2;
        private CheckBox chkTableVar1;
        private CheckBox chkTableRemarks;
        private GroupBox gpCommon;
        private ComboBox cbLanguage;
        private Label lblLanguage;
        private CheckBox chkTableEndCoordinate;
        private CheckBox chkTableBeginCoordinate;
        private CheckBox chkTableCenterCoordinate;
        private CheckBox chkTableSampleCount;
        private Label label28;
        private Label label29;
        private NumericUpDown numMinLineLengthForLabel;
        /// <summary>
        /// Holds the local storage folder; saveSettings reads the path back from this label's text,
        /// so the label is the only place the value lives while the dialog is open.
        /// </summary>
        private Label lblLocation;
        private Button btnLocation;
        private Label label1;
        /// <summary>
        /// Caption comes from the lblMIVATIXSettings resource; the "(*)" markers in label3, label4
        /// and label5 keep their designer text.
        /// </summary>
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label3;
        private Button btnBrowseVTDFolder;
        /// <summary>
        /// Holds the VTD folder path in the same way lblLocation holds the local folder: it is
        /// filled in Load, changed by the browse button and read back by saveSettings.
        /// </summary>
        private Label label8;
        /// <summary>
        /// Keeps its designer caption, because setLanguageResources does not set it.
        /// </summary>
        private Label label7;
        private CheckBox chkTableMachineConfig;
        private CheckBox chkTableGFF;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#region Constructor

		/// <summary>
		/// Order matters here. InitializeComponent creates the controls that the later lines use.
		/// The ranges are set before Load assigns stored values, because NumericUpDown.Value throws
		/// ArgumentOutOfRangeException outside Minimum..Maximum. These ranges replace the designer
		/// ones: outlier distance becomes 10–25 instead of 2–25, and abnormal distance becomes 2–20
		/// instead of 5–10. A stored outlier distance of 5 would therefore make Load throw.
		/// </summary>
		public frmSettings(frmMain parent) {
			InitializeComponent();
			this.mainForm = parent;
		    numOutlierDistance.Minimum = 10;
		    numOutlierDistance.Maximum = 25;
		    numDirectionThreshold.Minimum = 1;
		    numDirectionThreshold.Maximum = 10;
		    numSkipAbnormalDistance.Minimum = 2;
		    numSkipAbnormalDistance.Maximum = 20;
		    // With two decimal places, a minimum of 0.010 lets the factor go down to 0.01; the
		    // designer's starting value of 0.1 lies inside 0.01–2.
		    numReductionFactor.Minimum = 0.010m;
		    numReductionFactor.Maximum = 2;
		    // Captions are set here from the current culture; picking a language later runs this
		    // again.
		    setLanguageResources();
		}
		#endregion

		#region Events

		/// <summary>
		/// Runs after the constructor, so captions are already translated. Assigning
		/// cbLanguage.Text can raise SelectedIndexChanged, which reruns setLanguageResources. That
		/// happens before the report labels are filled further down, so those labels end up showing
		/// the stored values rather than the resource captions.
		/// </summary>
		private void frmSettings_Load(object sender, EventArgs e) {
			// Taken before any control changes, so Cancel gets back the objects from when the
			// dialog opened; General, Rapport and Table are not captured.
			this.storedSettings = new Classes.Settings() {
                Data = Mivatix.FM.Controller.MySettings.Data,
                Map = Controller.MySettings.Map,
                Measurement = Controller.MySettings.Measurement
            };

		    this.cbLanguage.Text = Controller.MySettings.General.Language;


            // The designer starts these check boxes unchecked and their number boxes disabled.
            // CheckedChanged fires only when a value here turns Checked to true, which enables the
            // matching box; a false value leaves the box disabled as designed.
            this.chkUseParallelMode.Checked = Controller.MySettings.Measurement.UseParallelMode;
            this.chkUseSteeringMode.Checked = Controller.MySettings.Measurement.UseSteeringMode;
            this.chkUseOperationMode.Checked = Controller.MySettings.Measurement.UseOperationMode;
            // Each Value assignment needs the stored float to fit the range set in the constructor
            // or the designer; for example, a DefaultWorkWidth above 10 or below 0 would throw.
            this.numDirectionThreshold.Value = (decimal)Controller.MySettings.Measurement.ParallelThreshold;
            this.chkSkipAbnormalDistance.Checked = Controller.MySettings.Measurement.SkipAbnormalDistance;
            this.numSkipAbnormalDistance.Value = (decimal)Controller.MySettings.Measurement.AbnormalDistance;
			// The stored AreaType value is used directly as the list index, so the enum order must
			// match the items m², are, ha, roe; saveSettings casts the index back the same way.
			this.cmbAreaType.SelectedIndex = (int)Controller.MySettings.Measurement.AreaMode;
            this.numDefaultWorkWidth.Value = (decimal)Controller.MySettings.Measurement.DefaultWorkWidth;


            this.chkRemoveNoPVTs.Checked = Controller.MySettings.Data.RemoveNoPVTs;
			this.chkRemoveOutliers.Checked = Controller.MySettings.Data.RemoveOutliers;
            this.numOutlierDistance.Value = (decimal)Controller.MySettings.Data.OutlierDistance;
			this.chkDouglasReduction.Checked = Controller.MySettings.Map.DouglasReduction;
			this.numReductionFactor.Value = (decimal)Controller.MySettings.Map.ReductionFactor;
            // numMinLineLengthForLabel keeps the NumericUpDown default range of 0–100, so the
            // stored value must fall within it.
            this.numMinLineLengthForLabel.Value = (decimal)Controller.MySettings.Measurement.MinimumDistanceLineLabel;
            this.lblLocation.Text = Controller.MySettings.General.LocalFolder;
            this.label8.Text = Controller.MySettings.General.VtdFolder;

		    // The stored logo is ImagePath joined with a file name. Removing the ImagePath text
		    // and every directory separator leaves the bare name: if ImagePath were Images,
		    // Images\logo.png becomes logo.png. Because all separators are dropped, a subfolder
		    // name would be merged into the file name.
		    if (!String.IsNullOrEmpty(Controller.MySettings.Rapport.Logo)) {
		        this.lblLogo.Text = this.logo = Controller.MySettings.Rapport.Logo.Replace(Controller.ImagePath, "").Replace(Path.DirectorySeparatorChar.ToString(), "");
		    }
            // Each report value overwrites its field and label only when it is non-empty. An empty
            // stored value leaves the field null and the label on its resource caption. The
            // addresses have no label and are kept only in the fields.
            if (!String.IsNullOrEmpty(Controller.MySettings.Rapport.MyName)) {
                this.lblMyName.Text = this.myName = Controller.MySettings.Rapport.MyName;
            }
            if (!String.IsNullOrEmpty(Controller.MySettings.Rapport.MyAddress)) {
                this.myAddress = Controller.MySettings.Rapport.MyAddress;
            }
            if (!String.IsNullOrEmpty(Controller.MySettings.Rapport.CustomerName)) {
                this.lblCustomerName.Text = this.customerName = Controller.MySettings.Rapport.CustomerName;
            }
            if (!String.IsNullOrEmpty(Controller.MySettings.Rapport.CustomerAddress)) {
                this.customerAddress = Controller.MySettings.Rapport.CustomerAddress;
            }
            if (!String.IsNullOrEmpty(Controller.MySettings.Rapport.Intro)) {
                this.lblIntro.Text = this.intro = Controller.MySettings.Rapport.Intro;
            }
            if (!String.IsNullOrEmpty(Controller.MySettings.Rapport.Outro)) {
                this.lblFootnote.Text = this.outro = Controller.MySettings.Rapport.Outro;
            }

			// Each column visibility flag maps one to one onto a check box, and saveSettings
			// writes it back from the same box.
			this.chkTableRow.Checked				= Controller.MySettings.Table.DisplayRowsColumn;
			this.chkTableLength.Checked				= Controller.MySettings.Table.DisplayLengthColumn;
            this.chkTableSurface.Checked = Controller.MySettings.Table.DisplayAreaColumn;
            this.chkTableRemarks.Checked = Controller.MySettings.Table.DisplayCommentsColumn;
            this.chkTableBeginCoordinate.Checked = Controller.MySettings.Table.DisplayBeginCoordinateColumn;
            this.chkTableCenterCoordinate.Checked = Controller.MySettings.Table.DisplayCenterCoordinateColumn;
            this.chkTableEndCoordinate.Checked = Controller.MySettings.Table.DisplayEndCoordinateColumn;
            this.chkTableVar1.Checked = Controller.MySettings.Table.DisplayVar1Column;
            this.chkTableVar2.Checked = Controller.MySettings.Table.DisplayVar2Column;
            this.chkTableSampleCount.Checked = Controller.MySettings.Table.DisplaySampleCountColumn;
            this.chkTableGFF.Checked = Controller.MySettings.Table.DisplayGffColumn;
            this.chkTableMachineConfig.Checked = Controller.MySettings.Table.DisplayMachineConfigColumn;
        }
        /// <summary>
        /// Also the AcceptButton, with DialogResult.OK, so Enter ends up here; saveSettings runs
        /// before Close so the values are written first.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) {
			this.saveSettings();
			Close();
		}
        /// <summary>
        /// Reassigns only the three objects captured in Load. A language picked meanwhile has
        /// already been written to General.Language and MyCultureInfo and stays in effect. Report
        /// and table edits are lost unless Apply ran earlier, in which case the General, Rapport
        /// and Table values it wrote remain. This is also the form's CancelButton, so Esc lands
        /// here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
			Mivatix.FM.Controller.MySettings.Map			= this.storedSettings.Map;
			Mivatix.FM.Controller.MySettings.Data			= this.storedSettings.Data;
			Mivatix.FM.Controller.MySettings.Measurement	= this.storedSettings.Measurement;
			Close();
		}
		/// <summary>
		/// Writes everything as OK does but keeps the dialog open, then has the main form re-apply
		/// the settings; a later Cancel still restores Map, Data and Measurement from the Load
		/// snapshot.
		/// </summary>
		private void btnApply_Click(object sender, EventArgs e) {
			this.saveSettings();
			this.mainForm.ApplySettings();
		}
		/// <summary>
		/// This and the next three handlers tie a number box's Enabled state to its check box, so a
		/// value can be edited only while its option is on; saveSettings stores the number whether
		/// or not the box is enabled.
		/// </summary>
		private void chkUseParallelMode_CheckedChanged(object sender, EventArgs e) {
			this.numDirectionThreshold.Enabled = this.chkUseParallelMode.Checked;
		}
		private void chkSkipAbnormalDistance_CheckedChanged(object sender, EventArgs e) {
			this.numSkipAbnormalDistance.Enabled = this.chkSkipAbnormalDistance.Checked;
		}
		private void chkRemoveOutliers_CheckedChanged(object sender, EventArgs e) {
			this.numOutlierDistance.Enabled = this.chkRemoveOutliers.Checked;
		}
		private void chkDouglasReduction_CheckedChanged(object sender, EventArgs e) {
			this.numReductionFactor.Enabled = this.chkDouglasReduction.Checked;
		}
        /// <summary>
        /// Copies the chosen image into the ImagePath folder under the application startup folder,
        /// creating that folder first if needed, and remembers only the file name.
        /// </summary>
        private void btnLogo_Click(object sender, EventArgs e) {
            var mydocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            OpenFileDialog fileDlg = new OpenFileDialog{
                InitialDirectory = mydocs,
                Filter = "Image files |*.jpg;*.gif;*.png;*.bmp"
            };
            DialogResult result = fileDlg.ShowDialog(this);
            if (result == DialogResult.OK) {
                string newFile = System.IO.Path.Combine(Application.StartupPath, Controller.ImagePath);
                if (!System.IO.Directory.Exists(newFile)) System.IO.Directory.CreateDirectory(newFile);
                newFile = System.IO.Path.Combine(newFile, fileDlg.SafeFileName);
                // The copy overwrites a file of the same name in that folder and is skipped when
                // the user picked the file that already sits there.
                if (fileDlg.FileName != newFile) System.IO.File.Copy(fileDlg.FileName, newFile, true);
                // Only the file name is kept, and saveSettings rebuilds the relative path from it.
                // The setting is written only by OK or Apply, but the file copy has already
                // happened.
                this.lblLogo.Text = this.logo = fileDlg.SafeFileName;
            }
        }
        /// <summary>
        /// Opens the two-field input form filled with the current name and address. The fields and
        /// the name label change only on OK. The input form is disposed once the dialog returns,
        /// because a form shown with ShowDialog is not disposed when it closes.
        /// </summary>
        private void btnMyAddress_Click(object sender, EventArgs e) {
            frmInput fInput = new frmInput(Controller.GetResourceString("lblName")+":", Controller.GetResourceString("lblAddress")+":") {
                InputValue1 = myName,
                InputValue2 = myAddress
            };
            DialogResult result = fInput.ShowDialog();
            if (result == DialogResult.OK) {
                this.myName = fInput.InputValue1;
                this.myAddress = fInput.InputValue2;
                this.lblMyName.Text = this.myName;
            }
            fInput.Dispose();
        }
        /// <summary>
        /// Same pattern as the sender details, applied to the customer name and address.
        /// </summary>
        private void btnCustomerAddress_Click(object sender, EventArgs e) {
            frmInput fInput = new frmInput(Controller.GetResourceString("lblName") + ":", Controller.GetResourceString("lblAddress") + ":") {
                InputValue1 = customerName,
                InputValue2 = customerAddress
            };
            DialogResult result = fInput.ShowDialog();
            if (result == DialogResult.OK) {
                this.customerName = fInput.InputValue1;
                this.customerAddress = fInput.InputValue2;
                this.lblCustomerName.Text = this.customerName;
            }
            fInput.Dispose();
        }
        private void btnIntro_Click(object sender, EventArgs e) {
            // Uses only the second input, with a null first prompt. Its caption is the label's
            // current text plus a colon; when an intro is stored, Load has already put that intro
            // into the label, so the caption is the intro itself rather than a resource caption.
            frmInput fInput = new frmInput(null, this.lblIntro.Text + ":") {
                InputValue2 = this.intro
            };
            DialogResult result = fInput.ShowDialog();
            if (result == DialogResult.OK) {
                this.lblIntro.Text = this.intro = fInput.InputValue2;
            }
            fInput.Dispose();
        }
        /// <summary>
        /// Same single-field edit, applied to the footnote text kept in outro.
        /// </summary>
        private void btnOutro_Click(object sender, EventArgs e) {
            frmInput fInput = new frmInput(null, this.lblFootnote.Text + ":") {
                InputValue2 = this.outro
            };
            DialogResult result = fInput.ShowDialog();
            if (result == DialogResult.OK) {
                this.lblFootnote.Text = this.outro = fInput.InputValue2;
            }
            fInput.Dispose();
        }
        /// <summary>
        /// Opens the logo from the image folder with the program the shell associates with its file
        /// type; nothing happens when no logo is set or the file no longer exists.
        /// </summary>
        private void lblLogo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            if (String.IsNullOrEmpty(this.logo)) return;
            
            string myLogo = System.IO.Path.Combine(Application.StartupPath, Controller.ImagePath);
            myLogo = System.IO.Path.Combine(myLogo, this.logo);
            
            if (System.IO.File.Exists(myLogo)) Process.Start(myLogo);
        }
        /// <summary>
        /// Asks for Yes/No confirmation, then deletes the image file from disk at once and clears
        /// the name. The cleared setting is stored only by OK or Apply, and Cancel does not bring
        /// the file back.
        /// </summary>
        private void btnLogoDelete_Click(object sender, EventArgs e) {
            if (String.IsNullOrEmpty(this.logo)) return;
            if (MessageBox.Show("Bent u zeker dat u dit logo wilt verwijderen?", Controller.GetResourceString("msgAttention"), MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            
            string myLogo = System.IO.Path.Combine(Application.StartupPath, Controller.ImagePath);
            myLogo = System.IO.Path.Combine(myLogo, this.logo);
            
            if (System.IO.File.Exists(myLogo)) System.IO.File.Delete(myLogo);
            this.logo = "";
            this.lblLogo.Text = Controller.GetResourceString("lblLogo");
        }
        /// <summary>
        /// Writes the selection straight into General.Language and switches
        /// Controller.MyCultureInfo, falling back to EN when the choice is empty, then retranslates
        /// every caption. This bypasses saveSettings, so the change survives Cancel.
        /// </summary>
        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e) {
            Mivatix.FM.Controller.MySettings.General.Language = this.cbLanguage.Text;
            Mivatix.FM.Controller.MyCultureInfo = !String.IsNullOrEmpty(Mivatix.FM.Controller.MySettings.General.Language) ? new CultureInfo(Mivatix.FM.Controller.MySettings.General.Language) : new CultureInfo("EN");
            this.setLanguageResources();
        }
        /// <summary>
        /// Sets captions from resources for the current culture. It also overwrites the logo, name,
        /// customer, intro and footnote labels with their resource captions, so after a language
        /// switch those labels no longer show the stored values; the fields are unchanged and are
        /// still saved.
        /// </summary>
        private void setLanguageResources() {
            this.Text                   = Controller.GetResourceString("frmSettings");
            this.btnCancel.Text         = Controller.GetResourceString("btnCancel");
            this.btnApply.Text          = Controller.GetResourceString("btnApply");
            this.gpCommon.Text          = Controller.GetResourceString("gpCommon");
            this.lblLanguage.Text       = Controller.GetResourceString("lblLanguage");
            this.label1.Text            = Controller.GetResourceString("lblLocation");
            this.tpCommon.Text          = Controller.GetResourceString("tpCommon");
            this.gbLenghtAndArea.Text   = Controller.GetResourceString("gbLenghtAndArea");
            this.chkUseParallelMode.Text = Controller.GetResourceString("chkUseParallelMode");
            this.lblMargin.Text = Controller.GetResourceString("lblMargin");
            this.lblDegrees.Text = Controller.GetResourceString("lblDegrees");
            this.chkUseSteeringMode.Text = Controller.GetResourceString("chkUseSteeringMode");
            this.chkUseOperationMode.Text = Controller.GetResourceString("chkUseOperationMode");
            this.chkSkipAbnormalDistance.Text = Controller.GetResourceString("chkSkipAbnormalDistance");
            this.label2.Text = Controller.GetResourceString("lblIgnoreMeters");
            this.lblSurfaceUnit.Text = Controller.GetResourceString("lblSurfaceUnit");
            this.lblStandardWith.Text = Controller.GetResourceString("lblStandardWith");
            this.gbMeasurementCleanUp.Text = Controller.GetResourceString("gbMeasurementCleanUp");
            this.chkRemoveNoPVTs.Text = Controller.GetResourceString("chkRemoveNoPVTs");
            this.chkRemoveOutliers.Text = Controller.GetResourceString("chkRemoveOutliers");
            this.lblDiscardMeters.Text = Controller.GetResourceString("lblDiscardMeters");
            this.gbMapView.Text = Controller.GetResourceString("gbMapView");
            this.chkDouglasReduction.Text = Controller.GetResourceString("chkDouglasReduction");
            this.label6.Text = Controller.GetResourceString("lblMIVATIXSettings");

            this.tpReport.Text = Controller.GetResourceString("tpReport");
            this.lblLogo.Text = Controller.GetResourceString("lblLogo");
            this.lblMyName.Text = Controller.GetResourceString("lblMyName");
            this.lblCustomerName.Text = Controller.GetResourceString("lblCustomerName");
            this.lblIntro.Text = Controller.GetResourceString("lblIntro");
            this.lblReport.Text = Controller.GetResourceString("lblReport");
            this.lblFootnote.Text = Controller.GetResourceString("lblFootnote");

            this.tpTable.Text = Controller.GetResourceString("tpTable");
            this.gbVisibleTableParts.Text = Controller.GetResourceString("gbVisibleTableParts");
            this.chkTableRow.Text = Controller.GetResourceString("lblTableRow");
            this.chkTableLength.Text = Controller.GetResourceString("lblTableLength");
            // The area unit in brackets is read when the captions are set, so choosing another
            // entry in cmbAreaType does not refresh it.
            this.chkTableSurface.Text = Controller.GetResourceString("lblTableSurface") + "[" + Controller.MySettings.Measurement.AreaUnit + "]";
            this.chkTableRemarks.Text = Controller.GetResourceString("lblTableRemarks");
            this.chkTableBeginCoordinate.Text = Controller.GetResourceString("lblTableBeginCoordinate");
            this.chkTableEndCoordinate.Text = Controller.GetResourceString("lblTableEndCoordinate");
            this.chkTableCenterCoordinate.Text = Controller.GetResourceString("lblTableCenterCoordinate");
            this.chkTableVar1.Text = Controller.GetResourceString("lblTableVar1");
            this.chkTableVar2.Text = Controller.GetResourceString("lblTableVar2");
            // The sample count caption is upper-cased with " (N)" appended; chkTableGFF keeps its
            // designer caption because it is not set here.
            this.chkTableSampleCount.Text = Controller.GetResourceString("lblSampleCount").ToUpper()+" (N)";
            this.chkTableMachineConfig.Text = Controller.GetResourceString("lblMachineConfig").ToUpper();
        }
        /// <summary>
        /// Copies every control and report field into the existing Controller.MySettings sections.
        /// Number box decimals are narrowed to float, so a value such as 0.15 is stored as the
        /// nearest float.
        /// </summary>
        private void saveSettings() {
            Mivatix.FM.Controller.MySettings.General.Language = this.cbLanguage.Text;
            Mivatix.FM.Controller.MySettings.General.LocalFolder = this.lblLocation.Text;
            Mivatix.FM.Controller.MySettings.General.VtdFolder = this.label8.Text;

            Mivatix.FM.Controller.MySettings.Measurement.UseParallelMode = this.chkUseParallelMode.Checked;
            Mivatix.FM.Controller.MySettings.Measurement.UseSteeringMode = this.chkUseSteeringMode.Checked;
            Mivatix.FM.Controller.MySettings.Measurement.UseOperationMode = this.chkUseOperationMode.Checked;
            Mivatix.FM.Controller.MySettings.Measurement.ParallelThreshold = (float)this.numDirectionThreshold.Value;
            Mivatix.FM.Controller.MySettings.Measurement.SkipAbnormalDistance = this.chkSkipAbnormalDistance.Checked;
            Mivatix.FM.Controller.MySettings.Measurement.AbnormalDistance = (float)this.numSkipAbnormalDistance.Value;
			Mivatix.FM.Controller.MySettings.Measurement.AreaMode = (Mivatix.FM.Classes.Settings.AreaType)this.cmbAreaType.SelectedIndex;
            Mivatix.FM.Controller.MySettings.Measurement.DefaultWorkWidth = (float)this.numDefaultWorkWidth.Value;
            Mivatix.FM.Controller.MySettings.Measurement.MinimumDistanceLineLabel = (float)numMinLineLengthForLabel.Value;

            Mivatix.FM.Controller.MySettings.Data.RemoveNoPVTs = this.chkRemoveNoPVTs.Checked;
            Mivatix.FM.Controller.MySettings.Data.RemoveOutliers = this.chkRemoveOutliers.Checked;
            Mivatix.FM.Controller.MySettings.Data.OutlierDistance = (float)this.numOutlierDistance.Value;
            Mivatix.FM.Controller.MySettings.Map.DouglasReduction = this.chkDouglasReduction.Checked;
            Mivatix.FM.Controller.MySettings.Map.ReductionFactor = (float)this.numReductionFactor.Value;
            
            // An empty logo is stored as an empty string, so Load's IsNullOrEmpty test skips it
            // next time. Otherwise the ImagePath and the name are joined with a separator; with
            // ImagePath Images, logo.png becomes Images\logo.png, which Load turns back into
            // logo.png.
            Mivatix.FM.Controller.MySettings.Rapport.Logo = String.IsNullOrEmpty(this.logo)?"":System.IO.Path.Combine(Controller.ImagePath, this.logo);
            Mivatix.FM.Controller.MySettings.Rapport.MyName = this.myName;
            Mivatix.FM.Controller.MySettings.Rapport.MyAddress = this.myAddress;
            Mivatix.FM.Controller.MySettings.Rapport.CustomerName = this.customerName;
            Mivatix.FM.Controller.MySettings.Rapport.CustomerAddress = this.customerAddress;
            Mivatix.FM.Controller.MySettings.Rapport.Intro = this.intro;
            Mivatix.FM.Controller.MySettings.Rapport.Outro = this.outro;

            Mivatix.FM.Controller.MySettings.Table.DisplayRowsColumn = this.chkTableRow.Checked;
			Mivatix.FM.Controller.MySettings.Table.DisplayLengthColumn = this.chkTableLength.Checked;
            Mivatix.FM.Controller.MySettings.Table.DisplayAreaColumn = this.chkTableSurface.Checked;
            Mivatix.FM.Controller.MySettings.Table.DisplayCommentsColumn = this.chkTableRemarks.Checked;
            Mivatix.FM.Controller.MySettings.Table.DisplayBeginCoordinateColumn = this.chkTableBeginCoordinate.Checked;
            Mivatix.FM.Controller.MySettings.Table.DisplayEndCoordinateColumn = this.chkTableEndCoordinate.Checked;
            Mivatix.FM.Controller.MySettings.Table.DisplayCenterCoordinateColumn = this.chkTableCenterCoordinate.Checked;
            Mivatix.FM.Controller.MySettings.Table.DisplayVar1Column = this.chkTableVar1.Checked;
            Mivatix.FM.Controller.MySettings.Table.DisplayVar2Column = this.chkTableVar2.Checked;
            Mivatix.FM.Controller.MySettings.Table.DisplaySampleCountColumn = this.chkTableSampleCount.Checked;
		    Mivatix.FM.Controller.MySettings.Table.DisplayGffColumn = this.chkTableGFF.Checked;
		    Mivatix.FM.Controller.MySettings.Table.DisplayMachineConfigColumn = this.chkTableMachineConfig.Checked;
		}

        /// <summary>
        /// Only changes the label on OK; saveSettings then stores the path from the label text.
        /// </summary>
        private void btnLocation_Click(object sender, EventArgs e) {
            using (var fbd = new FolderBrowserDialog()) {

                DialogResult result = fbd.ShowDialog();

                if (result == DialogResult.OK) {
                    lblLocation.Text = fbd.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Same as the local folder browse, but for the VTD folder held in label8.
        /// </summary>
        private void btnBrowseVTDFolder_Click(object sender, EventArgs e) {
            using (var fbd = new FolderBrowserDialog()) {

                DialogResult result = fbd.ShowDialog();

                if (result == DialogResult.OK) {
                    label8.Text = fbd.SelectedPath;
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
			// Disposes the designer-held components only during an explicit Dispose, not from a
			// finalizer, then lets the base form release its controls.
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer Generated Code (originally put inside #region)

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.gbLenghtAndArea = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.numMinLineLengthForLabel = new System.Windows.Forms.NumericUpDown();
            this.numDefaultWorkWidth = new System.Windows.Forms.NumericUpDown();
            this.cmbAreaType = new System.Windows.Forms.ComboBox();
            this.lblStandardWith = new System.Windows.Forms.Label();
            this.lblSurfaceUnit = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblDegrees = new System.Windows.Forms.Label();
            this.lblMargin = new System.Windows.Forms.Label();
            this.numSkipAbnormalDistance = new System.Windows.Forms.NumericUpDown();
            this.numDirectionThreshold = new System.Windows.Forms.NumericUpDown();
            this.chkSkipAbnormalDistance = new System.Windows.Forms.CheckBox();
            this.chkUseOperationMode = new System.Windows.Forms.CheckBox();
            this.chkUseSteeringMode = new System.Windows.Forms.CheckBox();
            this.chkUseParallelMode = new System.Windows.Forms.CheckBox();
            this.gbMeasurementCleanUp = new System.Windows.Forms.GroupBox();
            this.numOutlierDistance = new System.Windows.Forms.NumericUpDown();
            this.lblDiscardMeters = new System.Windows.Forms.Label();
            this.chkRemoveNoPVTs = new System.Windows.Forms.CheckBox();
            this.chkRemoveOutliers = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbMapView = new System.Windows.Forms.GroupBox();
            this.numReductionFactor = new System.Windows.Forms.NumericUpDown();
            this.chkDouglasReduction = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpCommon = new System.Windows.Forms.TabPage();
            this.gpCommon = new System.Windows.Forms.GroupBox();
            this.btnBrowseVTDFolder = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.btnLocation = new System.Windows.Forms.Button();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.tpReport = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblCustomerName = new System.Windows.Forms.Label();
            this.btnCustomerAddress = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblMyName = new System.Windows.Forms.Label();
            this.btnMyAddress = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lblReport = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.lblFootnote = new System.Windows.Forms.Label();
            this.btnOutro = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblIntro = new System.Windows.Forms.Label();
            this.btnIntro = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnLogoDelete = new System.Windows.Forms.Button();
            this.lblLogo = new System.Windows.Forms.LinkLabel();
            this.btnLogo = new System.Windows.Forms.Button();
            this.tpTable = new System.Windows.Forms.TabPage();
            this.gbVisibleTableParts = new System.Windows.Forms.GroupBox();
            this.chkTableCenterCoordinate = new System.Windows.Forms.CheckBox();
            this.chkTableEndCoordinate = new System.Windows.Forms.CheckBox();
            this.chkTableBeginCoordinate = new System.Windows.Forms.CheckBox();
            this.chkTableSampleCount = new System.Windows.Forms.CheckBox();
            this.chkTableVar2 = new System.Windows.Forms.CheckBox();
            this.chkTableVar1 = new System.Windows.Forms.CheckBox();
            this.chkTableRemarks = new System.Windows.Forms.CheckBox();
            this.chkTableSurface = new System.Windows.Forms.CheckBox();
            this.chkTableLength = new System.Windows.Forms.CheckBox();
            this.chkTableRow = new System.Windows.Forms.CheckBox();
            this.chkTableGFF = new System.Windows.Forms.CheckBox();
            this.chkTableMachineConfig = new System.Windows.Forms.CheckBox();
            this.gbLenghtAndArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMinLineLengthForLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDefaultWorkWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipAbnormalDistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDirectionThreshold)).BeginInit();
            this.gbMeasurementCleanUp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numOutlierDistance)).BeginInit();
            this.gbMapView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numReductionFactor)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tpCommon.SuspendLayout();
            this.gpCommon.SuspendLayout();
            this.tpReport.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tpTable.SuspendLayout();
            this.gbVisibleTableParts.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbLenghtAndArea
            // 
            this.gbLenghtAndArea.Controls.Add(this.label6);
            this.gbLenghtAndArea.Controls.Add(this.label5);
            this.gbLenghtAndArea.Controls.Add(this.label4);
            this.gbLenghtAndArea.Controls.Add(this.label3);
            this.gbLenghtAndArea.Controls.Add(this.label28);
            this.gbLenghtAndArea.Controls.Add(this.label29);
            this.gbLenghtAndArea.Controls.Add(this.numMinLineLengthForLabel);
            this.gbLenghtAndArea.Controls.Add(this.numDefaultWorkWidth);
            this.gbLenghtAndArea.Controls.Add(this.cmbAreaType);
            this.gbLenghtAndArea.Controls.Add(this.lblStandardWith);
            this.gbLenghtAndArea.Controls.Add(this.lblSurfaceUnit);
            this.gbLenghtAndArea.Controls.Add(this.label2);
            this.gbLenghtAndArea.Controls.Add(this.lblDegrees);
            this.gbLenghtAndArea.Controls.Add(this.lblMargin);
            this.gbLenghtAndArea.Controls.Add(this.numSkipAbnormalDistance);
            this.gbLenghtAndArea.Controls.Add(this.numDirectionThreshold);
            this.gbLenghtAndArea.Controls.Add(this.chkSkipAbnormalDistance);
            this.gbLenghtAndArea.Controls.Add(this.chkUseOperationMode);
            this.gbLenghtAndArea.Controls.Add(this.chkUseSteeringMode);
            this.gbLenghtAndArea.Controls.Add(this.chkUseParallelMode);
            this.gbLenghtAndArea.Location = new System.Drawing.Point(6, 135);
            this.gbLenghtAndArea.Name = "gbLenghtAndArea";
            this.gbLenghtAndArea.Size = new System.Drawing.Size(449, 245);
            this.gbLenghtAndArea.TabIndex = 0;
            this.gbLenghtAndArea.TabStop = false;
            this.gbLenghtAndArea.Text = "Lengte en oppervlakte berekening";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(23, 224);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(149, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Does not apply to Raven data";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 224);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "(*)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(0, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "(*)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "(*)";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(14, 183);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(147, 13);
            this.label28.TabIndex = 8;
            this.label28.Text = "Minimum line length for labels:";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(219, 183);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(33, 13);
            this.label29.TabIndex = 7;
            this.label29.Text = "meter";
            // 
            // numMinLineLengthForLabel
            // 
            this.numMinLineLengthForLabel.Location = new System.Drawing.Point(167, 181);
            this.numMinLineLengthForLabel.Name = "numMinLineLengthForLabel";
            this.numMinLineLengthForLabel.Size = new System.Drawing.Size(46, 20);
            this.numMinLineLengthForLabel.TabIndex = 6;
            this.numMinLineLengthForLabel.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // numDefaultWorkWidth
            // 
            this.numDefaultWorkWidth.DecimalPlaces = 2;
            this.numDefaultWorkWidth.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numDefaultWorkWidth.Location = new System.Drawing.Point(141, 155);
            this.numDefaultWorkWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numDefaultWorkWidth.Name = "numDefaultWorkWidth";
            this.numDefaultWorkWidth.Size = new System.Drawing.Size(72, 20);
            this.numDefaultWorkWidth.TabIndex = 5;
            // 
            // cmbAreaType
            // 
            this.cmbAreaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAreaType.FormattingEnabled = true;
            this.cmbAreaType.Items.AddRange(new object[] {
            "m²",
            "are",
            "ha",
            "roe"});
            this.cmbAreaType.Location = new System.Drawing.Point(141, 128);
            this.cmbAreaType.Name = "cmbAreaType";
            this.cmbAreaType.Size = new System.Drawing.Size(72, 21);
            this.cmbAreaType.TabIndex = 4;
            // 
            // lblStandardWith
            // 
            this.lblStandardWith.AutoSize = true;
            this.lblStandardWith.Location = new System.Drawing.Point(14, 159);
            this.lblStandardWith.Name = "lblStandardWith";
            this.lblStandardWith.Size = new System.Drawing.Size(121, 13);
            this.lblStandardWith.TabIndex = 3;
            this.lblStandardWith.Text = "Standaard werkbreedte:";
            // 
            // lblSurfaceUnit
            // 
            this.lblSurfaceUnit.AutoSize = true;
            this.lblSurfaceUnit.Location = new System.Drawing.Point(14, 131);
            this.lblSurfaceUnit.Name = "lblSurfaceUnit";
            this.lblSurfaceUnit.Size = new System.Drawing.Size(109, 13);
            this.lblSurfaceUnit.TabIndex = 3;
            this.lblSurfaceUnit.Text = "Oppervlakte eenheid:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(405, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "m";
            // 
            // lblDegrees
            // 
            this.lblDegrees.AutoSize = true;
            this.lblDegrees.Location = new System.Drawing.Point(312, 29);
            this.lblDegrees.Name = "lblDegrees";
            this.lblDegrees.Size = new System.Drawing.Size(40, 13);
            this.lblDegrees.TabIndex = 3;
            this.lblDegrees.Text = "graden";
            // 
            // lblMargin
            // 
            this.lblMargin.AutoSize = true;
            this.lblMargin.Location = new System.Drawing.Point(214, 29);
            this.lblMargin.Name = "lblMargin";
            this.lblMargin.Size = new System.Drawing.Size(40, 13);
            this.lblMargin.TabIndex = 3;
            this.lblMargin.Text = "Marge:";
            // 
            // numSkipAbnormalDistance
            // 
            this.numSkipAbnormalDistance.DecimalPlaces = 1;
            this.numSkipAbnormalDistance.Enabled = false;
            this.numSkipAbnormalDistance.Location = new System.Drawing.Point(351, 96);
            this.numSkipAbnormalDistance.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numSkipAbnormalDistance.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numSkipAbnormalDistance.Name = "numSkipAbnormalDistance";
            this.numSkipAbnormalDistance.Size = new System.Drawing.Size(48, 20);
            this.numSkipAbnormalDistance.TabIndex = 2;
            this.numSkipAbnormalDistance.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // numDirectionThreshold
            // 
            this.numDirectionThreshold.DecimalPlaces = 1;
            this.numDirectionThreshold.Enabled = false;
            this.numDirectionThreshold.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numDirectionThreshold.Location = new System.Drawing.Point(258, 27);
            this.numDirectionThreshold.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numDirectionThreshold.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDirectionThreshold.Name = "numDirectionThreshold";
            this.numDirectionThreshold.Size = new System.Drawing.Size(48, 20);
            this.numDirectionThreshold.TabIndex = 2;
            this.numDirectionThreshold.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // chkSkipAbnormalDistance
            // 
            this.chkSkipAbnormalDistance.AutoSize = true;
            this.chkSkipAbnormalDistance.Location = new System.Drawing.Point(17, 97);
            this.chkSkipAbnormalDistance.Name = "chkSkipAbnormalDistance";
            this.chkSkipAbnormalDistance.Size = new System.Drawing.Size(279, 17);
            this.chkSkipAbnormalDistance.TabIndex = 1;
            this.chkSkipAbnormalDistance.Text = "Afstand tussen meetpunten negeren indien groter dan";
            this.chkSkipAbnormalDistance.UseVisualStyleBackColor = true;
            this.chkSkipAbnormalDistance.CheckedChanged += new System.EventHandler(this.chkSkipAbnormalDistance_CheckedChanged);
            // 
            // chkUseOperationMode
            // 
            this.chkUseOperationMode.AutoSize = true;
            this.chkUseOperationMode.Location = new System.Drawing.Point(17, 74);
            this.chkUseOperationMode.Name = "chkUseOperationMode";
            this.chkUseOperationMode.Size = new System.Drawing.Size(211, 17);
            this.chkUseOperationMode.TabIndex = 1;
            this.chkUseOperationMode.Text = "Gebruik maken van machine-koppeling";
            this.chkUseOperationMode.UseVisualStyleBackColor = true;
            // 
            // chkUseSteeringMode
            // 
            this.chkUseSteeringMode.AutoSize = true;
            this.chkUseSteeringMode.Location = new System.Drawing.Point(17, 51);
            this.chkUseSteeringMode.Name = "chkUseSteeringMode";
            this.chkUseSteeringMode.Size = new System.Drawing.Size(219, 17);
            this.chkUseSteeringMode.TabIndex = 1;
            this.chkUseSteeringMode.Text = "Enkel punten waarbij automaat aanstond";
            this.chkUseSteeringMode.UseVisualStyleBackColor = true;
            // 
            // chkUseParallelMode
            // 
            this.chkUseParallelMode.AutoSize = true;
            this.chkUseParallelMode.Location = new System.Drawing.Point(17, 28);
            this.chkUseParallelMode.Name = "chkUseParallelMode";
            this.chkUseParallelMode.Size = new System.Drawing.Size(184, 17);
            this.chkUseParallelMode.TabIndex = 1;
            this.chkUseParallelMode.Text = "Enkel lijnen parallel aan de AB-lijn";
            this.chkUseParallelMode.UseVisualStyleBackColor = true;
            this.chkUseParallelMode.CheckedChanged += new System.EventHandler(this.chkUseParallelMode_CheckedChanged);
            // 
            // gbMeasurementCleanUp
            // 
            this.gbMeasurementCleanUp.Controls.Add(this.numOutlierDistance);
            this.gbMeasurementCleanUp.Controls.Add(this.lblDiscardMeters);
            this.gbMeasurementCleanUp.Controls.Add(this.chkRemoveNoPVTs);
            this.gbMeasurementCleanUp.Controls.Add(this.chkRemoveOutliers);
            this.gbMeasurementCleanUp.Location = new System.Drawing.Point(6, 386);
            this.gbMeasurementCleanUp.Name = "gbMeasurementCleanUp";
            this.gbMeasurementCleanUp.Size = new System.Drawing.Size(449, 81);
            this.gbMeasurementCleanUp.TabIndex = 2;
            this.gbMeasurementCleanUp.TabStop = false;
            this.gbMeasurementCleanUp.Text = "Metingen opschonen";
            // 
            // numOutlierDistance
            // 
            this.numOutlierDistance.DecimalPlaces = 1;
            this.numOutlierDistance.Enabled = false;
            this.numOutlierDistance.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numOutlierDistance.Location = new System.Drawing.Point(186, 44);
            this.numOutlierDistance.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.numOutlierDistance.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numOutlierDistance.Name = "numOutlierDistance";
            this.numOutlierDistance.Size = new System.Drawing.Size(45, 20);
            this.numOutlierDistance.TabIndex = 2;
            this.numOutlierDistance.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // lblDiscardMeters
            // 
            this.lblDiscardMeters.AutoSize = true;
            this.lblDiscardMeters.Location = new System.Drawing.Point(239, 46);
            this.lblDiscardMeters.Name = "lblDiscardMeters";
            this.lblDiscardMeters.Size = new System.Drawing.Size(88, 13);
            this.lblDiscardMeters.TabIndex = 4;
            this.lblDiscardMeters.Text = "meter weggooien";
            // 
            // chkRemoveNoPVTs
            // 
            this.chkRemoveNoPVTs.AutoSize = true;
            this.chkRemoveNoPVTs.Location = new System.Drawing.Point(16, 22);
            this.chkRemoveNoPVTs.Name = "chkRemoveNoPVTs";
            this.chkRemoveNoPVTs.Size = new System.Drawing.Size(157, 17);
            this.chkRemoveNoPVTs.TabIndex = 1;
            this.chkRemoveNoPVTs.Text = "No-PVT posities weggooien";
            this.chkRemoveNoPVTs.UseVisualStyleBackColor = true;
            // 
            // chkRemoveOutliers
            // 
            this.chkRemoveOutliers.AutoSize = true;
            this.chkRemoveOutliers.Location = new System.Drawing.Point(16, 45);
            this.chkRemoveOutliers.Name = "chkRemoveOutliers";
            this.chkRemoveOutliers.Size = new System.Drawing.Size(167, 17);
            this.chkRemoveOutliers.TabIndex = 1;
            this.chkRemoveOutliers.Text = "Positie uitschieters groter dan ";
            this.chkRemoveOutliers.UseVisualStyleBackColor = true;
            this.chkRemoveOutliers.CheckedChanged += new System.EventHandler(this.chkRemoveOutliers_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(252, 579);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Annuleer";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnClose.Location = new System.Drawing.Point(156, 579);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "OK";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gbMapView
            // 
            this.gbMapView.Controls.Add(this.numReductionFactor);
            this.gbMapView.Controls.Add(this.chkDouglasReduction);
            this.gbMapView.Location = new System.Drawing.Point(6, 473);
            this.gbMapView.Name = "gbMapView";
            this.gbMapView.Size = new System.Drawing.Size(448, 55);
            this.gbMapView.TabIndex = 8;
            this.gbMapView.TabStop = false;
            this.gbMapView.Text = "Kaart weergave";
            // 
            // numReductionFactor
            // 
            this.numReductionFactor.DecimalPlaces = 2;
            this.numReductionFactor.Enabled = false;
            this.numReductionFactor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numReductionFactor.Location = new System.Drawing.Point(185, 21);
            this.numReductionFactor.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numReductionFactor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numReductionFactor.Name = "numReductionFactor";
            this.numReductionFactor.Size = new System.Drawing.Size(45, 20);
            this.numReductionFactor.TabIndex = 4;
            this.numReductionFactor.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            // 
            // chkDouglasReduction
            // 
            this.chkDouglasReduction.AutoSize = true;
            this.chkDouglasReduction.Location = new System.Drawing.Point(15, 22);
            this.chkDouglasReduction.Name = "chkDouglasReduction";
            this.chkDouglasReduction.Size = new System.Drawing.Size(160, 17);
            this.chkDouglasReduction.TabIndex = 3;
            this.chkDouglasReduction.Text = "Douglas-Peucker Reduction";
            this.chkDouglasReduction.UseVisualStyleBackColor = true;
            this.chkDouglasReduction.CheckedChanged += new System.EventHandler(this.chkDouglasReduction_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnApply.Location = new System.Drawing.Point(395, 579);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 6;
            this.btnApply.Text = "Toepassen";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpCommon);
            this.tabControl1.Controls.Add(this.tpReport);
            this.tabControl1.Controls.Add(this.tpTable);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(468, 560);
            this.tabControl1.TabIndex = 9;
            // 
            // tpCommon
            // 
            this.tpCommon.Controls.Add(this.gpCommon);
            this.tpCommon.Controls.Add(this.gbLenghtAndArea);
            this.tpCommon.Controls.Add(this.gbMapView);
            this.tpCommon.Controls.Add(this.gbMeasurementCleanUp);
            this.tpCommon.Location = new System.Drawing.Point(4, 22);
            this.tpCommon.Name = "tpCommon";
            this.tpCommon.Padding = new System.Windows.Forms.Padding(3);
            this.tpCommon.Size = new System.Drawing.Size(460, 534);
            this.tpCommon.TabIndex = 0;
            this.tpCommon.Text = "Algemeen";
            this.tpCommon.UseVisualStyleBackColor = true;
            // 
            // gpCommon
            // 
            this.gpCommon.Controls.Add(this.btnBrowseVTDFolder);
            this.gpCommon.Controls.Add(this.label8);
            this.gpCommon.Controls.Add(this.label7);
            this.gpCommon.Controls.Add(this.label1);
            this.gpCommon.Controls.Add(this.lblLocation);
            this.gpCommon.Controls.Add(this.btnLocation);
            this.gpCommon.Controls.Add(this.cbLanguage);
            this.gpCommon.Controls.Add(this.lblLanguage);
            this.gpCommon.Location = new System.Drawing.Point(6, 6);
            this.gpCommon.Name = "gpCommon";
            this.gpCommon.Size = new System.Drawing.Size(448, 123);
            this.gpCommon.TabIndex = 9;
            this.gpCommon.TabStop = false;
            this.gpCommon.Text = "Algemeen";
            // 
            // btnBrowseVTDFolder
            // 
            this.btnBrowseVTDFolder.Location = new System.Drawing.Point(411, 79);
            this.btnBrowseVTDFolder.Name = "btnBrowseVTDFolder";
            this.btnBrowseVTDFolder.Size = new System.Drawing.Size(31, 23);
            this.btnBrowseVTDFolder.TabIndex = 13;
            this.btnBrowseVTDFolder.Text = "...";
            this.btnBrowseVTDFolder.UseVisualStyleBackColor = true;
            this.btnBrowseVTDFolder.Click += new System.EventHandler(this.btnBrowseVTDFolder_Click);
            // 
            // label8
            // 
            this.label8.AutoEllipsis = true;
            this.label8.Location = new System.Drawing.Point(154, 84);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(251, 13);
            this.label8.TabIndex = 12;
            this.label8.Text = "...";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 84);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(134, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Virtual Thumb Drive (VTD):";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Lokale opslag:";
            // 
            // lblLocation
            // 
            this.lblLocation.Location = new System.Drawing.Point(96, 55);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(309, 13);
            this.lblLocation.TabIndex = 4;
            this.lblLocation.Text = "...";
            // 
            // btnLocation
            // 
            this.btnLocation.Location = new System.Drawing.Point(411, 50);
            this.btnLocation.Name = "btnLocation";
            this.btnLocation.Size = new System.Drawing.Size(31, 23);
            this.btnLocation.TabIndex = 3;
            this.btnLocation.Text = "...";
            this.btnLocation.UseVisualStyleBackColor = true;
            this.btnLocation.Click += new System.EventHandler(this.btnLocation_Click);
            // 
            // cbLanguage
            // 
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Items.AddRange(new object[] {
            "EN",
            "NL",
            "DE"});
            this.cbLanguage.Location = new System.Drawing.Point(71, 22);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(64, 21);
            this.cbLanguage.TabIndex = 1;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new System.Drawing.Point(14, 25);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(31, 13);
            this.lblLanguage.TabIndex = 0;
            this.lblLanguage.Text = "Taal:";
            // 
            // tpReport
            // 
            this.tpReport.Controls.Add(this.panel3);
            this.tpReport.Controls.Add(this.panel2);
            this.tpReport.Controls.Add(this.panel5);
            this.tpReport.Controls.Add(this.panel6);
            this.tpReport.Controls.Add(this.panel4);
            this.tpReport.Controls.Add(this.panel1);
            this.tpReport.Location = new System.Drawing.Point(4, 22);
            this.tpReport.Name = "tpReport";
            this.tpReport.Padding = new System.Windows.Forms.Padding(3);
            this.tpReport.Size = new System.Drawing.Size(460, 534);
            this.tpReport.TabIndex = 1;
            this.tpReport.Text = "Rapport";
            this.tpReport.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lblCustomerName);
            this.panel3.Controls.Add(this.btnCustomerAddress);
            this.panel3.Location = new System.Drawing.Point(209, 64);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(245, 52);
            this.panel3.TabIndex = 6;
            // 
            // lblCustomerName
            // 
            this.lblCustomerName.AutoEllipsis = true;
            this.lblCustomerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustomerName.Location = new System.Drawing.Point(17, 18);
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.Size = new System.Drawing.Size(111, 16);
            this.lblCustomerName.TabIndex = 0;
            this.lblCustomerName.Text = "Klantgegevens";
            // 
            // btnCustomerAddress
            // 
            this.btnCustomerAddress.Image = global::Mivatix.FM.Properties.Resources.edit;
            this.btnCustomerAddress.Location = new System.Drawing.Point(132, 10);
            this.btnCustomerAddress.Name = "btnCustomerAddress";
            this.btnCustomerAddress.Size = new System.Drawing.Size(32, 32);
            this.btnCustomerAddress.TabIndex = 1;
            this.btnCustomerAddress.UseVisualStyleBackColor = true;
            this.btnCustomerAddress.Click += new System.EventHandler(this.btnCustomerAddress_Click);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.lblMyName);
            this.panel2.Controls.Add(this.btnMyAddress);
            this.panel2.Location = new System.Drawing.Point(6, 64);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(179, 52);
            this.panel2.TabIndex = 7;
            // 
            // lblMyName
            // 
            this.lblMyName.AutoEllipsis = true;
            this.lblMyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMyName.Location = new System.Drawing.Point(17, 18);
            this.lblMyName.Name = "lblMyName";
            this.lblMyName.Size = new System.Drawing.Size(109, 16);
            this.lblMyName.TabIndex = 0;
            this.lblMyName.Text = "Mijn gegevens";
            // 
            // btnMyAddress
            // 
            this.btnMyAddress.Image = global::Mivatix.FM.Properties.Resources.edit;
            this.btnMyAddress.Location = new System.Drawing.Point(132, 10);
            this.btnMyAddress.Name = "btnMyAddress";
            this.btnMyAddress.Size = new System.Drawing.Size(32, 32);
            this.btnMyAddress.TabIndex = 1;
            this.btnMyAddress.UseVisualStyleBackColor = true;
            this.btnMyAddress.Click += new System.EventHandler(this.btnMyAddress_Click);
            // 
            // panel5
            // 
            this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.lblReport);
            this.panel5.Location = new System.Drawing.Point(6, 180);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(448, 167);
            this.panel5.TabIndex = 8;
            // 
            // lblReport
            // 
            this.lblReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReport.Location = new System.Drawing.Point(3, 78);
            this.lblReport.Name = "lblReport";
            this.lblReport.Size = new System.Drawing.Size(326, 16);
            this.lblReport.TabIndex = 0;
            this.lblReport.Text = "Rapport";
            this.lblReport.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel6
            // 
            this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.lblFootnote);
            this.panel6.Controls.Add(this.btnOutro);
            this.panel6.Location = new System.Drawing.Point(6, 353);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(448, 52);
            this.panel6.TabIndex = 3;
            // 
            // lblFootnote
            // 
            this.lblFootnote.AutoEllipsis = true;
            this.lblFootnote.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFootnote.Location = new System.Drawing.Point(3, 18);
            this.lblFootnote.Name = "lblFootnote";
            this.lblFootnote.Size = new System.Drawing.Size(328, 16);
            this.lblFootnote.TabIndex = 0;
            this.lblFootnote.Text = "Voetnoot";
            this.lblFootnote.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOutro
            // 
            this.btnOutro.Image = global::Mivatix.FM.Properties.Resources.edit;
            this.btnOutro.Location = new System.Drawing.Point(336, 10);
            this.btnOutro.Name = "btnOutro";
            this.btnOutro.Size = new System.Drawing.Size(32, 32);
            this.btnOutro.TabIndex = 1;
            this.btnOutro.UseVisualStyleBackColor = true;
            this.btnOutro.Click += new System.EventHandler(this.btnOutro_Click);
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.lblIntro);
            this.panel4.Controls.Add(this.btnIntro);
            this.panel4.Location = new System.Drawing.Point(6, 122);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(448, 52);
            this.panel4.TabIndex = 4;
            // 
            // lblIntro
            // 
            this.lblIntro.AutoEllipsis = true;
            this.lblIntro.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIntro.Location = new System.Drawing.Point(3, 18);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(326, 16);
            this.lblIntro.TabIndex = 0;
            this.lblIntro.Text = "Aanhef";
            this.lblIntro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnIntro
            // 
            this.btnIntro.Image = global::Mivatix.FM.Properties.Resources.edit;
            this.btnIntro.Location = new System.Drawing.Point(335, 10);
            this.btnIntro.Name = "btnIntro";
            this.btnIntro.Size = new System.Drawing.Size(32, 32);
            this.btnIntro.TabIndex = 1;
            this.btnIntro.UseVisualStyleBackColor = true;
            this.btnIntro.Click += new System.EventHandler(this.btnIntro_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnLogoDelete);
            this.panel1.Controls.Add(this.lblLogo);
            this.panel1.Controls.Add(this.btnLogo);
            this.panel1.Location = new System.Drawing.Point(6, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(448, 52);
            this.panel1.TabIndex = 5;
            // 
            // btnLogoDelete
            // 
            this.btnLogoDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnLogoDelete.Image")));
            this.btnLogoDelete.Location = new System.Drawing.Point(297, 10);
            this.btnLogoDelete.Name = "btnLogoDelete";
            this.btnLogoDelete.Size = new System.Drawing.Size(32, 32);
            this.btnLogoDelete.TabIndex = 3;
            this.btnLogoDelete.UseVisualStyleBackColor = true;
            this.btnLogoDelete.Click += new System.EventHandler(this.btnLogoDelete_Click);
            // 
            // lblLogo
            // 
            this.lblLogo.AutoEllipsis = true;
            this.lblLogo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogo.Location = new System.Drawing.Point(3, 15);
            this.lblLogo.Name = "lblLogo";
            this.lblLogo.Size = new System.Drawing.Size(288, 23);
            this.lblLogo.TabIndex = 2;
            this.lblLogo.TabStop = true;
            this.lblLogo.Text = "Mijn logo";
            this.lblLogo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblLogo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLogo_LinkClicked);
            // 
            // btnLogo
            // 
            this.btnLogo.Image = global::Mivatix.FM.Properties.Resources.edit;
            this.btnLogo.Location = new System.Drawing.Point(335, 10);
            this.btnLogo.Name = "btnLogo";
            this.btnLogo.Size = new System.Drawing.Size(32, 32);
            this.btnLogo.TabIndex = 1;
            this.btnLogo.UseVisualStyleBackColor = true;
            this.btnLogo.Click += new System.EventHandler(this.btnLogo_Click);
            // 
            // tpTable
            // 
            this.tpTable.Controls.Add(this.gbVisibleTableParts);
            this.tpTable.Location = new System.Drawing.Point(4, 22);
            this.tpTable.Name = "tpTable";
            this.tpTable.Size = new System.Drawing.Size(460, 534);
            this.tpTable.TabIndex = 2;
            this.tpTable.Text = "Tabel";
            this.tpTable.UseVisualStyleBackColor = true;
            // 
            // gbVisibleTableParts
            // 
            this.gbVisibleTableParts.Controls.Add(this.chkTableMachineConfig);
            this.gbVisibleTableParts.Controls.Add(this.chkTableGFF);
            this.gbVisibleTableParts.Controls.Add(this.chkTableCenterCoordinate);
            this.gbVisibleTableParts.Controls.Add(this.chkTableEndCoordinate);
            this.gbVisibleTableParts.Controls.Add(this.chkTableBeginCoordinate);
            this.gbVisibleTableParts.Controls.Add(this.chkTableSampleCount);
            this.gbVisibleTableParts.Controls.Add(this.chkTableVar2);
            this.gbVisibleTableParts.Controls.Add(this.chkTableVar1);
            this.gbVisibleTableParts.Controls.Add(this.chkTableRemarks);
            this.gbVisibleTableParts.Controls.Add(this.chkTableSurface);
            this.gbVisibleTableParts.Controls.Add(this.chkTableLength);
            this.gbVisibleTableParts.Controls.Add(this.chkTableRow);
            this.gbVisibleTableParts.Location = new System.Drawing.Point(6, 6);
            this.gbVisibleTableParts.Name = "gbVisibleTableParts";
            this.gbVisibleTableParts.Size = new System.Drawing.Size(448, 306);
            this.gbVisibleTableParts.TabIndex = 1;
            this.gbVisibleTableParts.TabStop = false;
            this.gbVisibleTableParts.Text = "Weer te geven tabel onderdelen";
            // 
            // chkTableCenterCoordinate
            // 
            this.chkTableCenterCoordinate.AutoSize = true;
            this.chkTableCenterCoordinate.Location = new System.Drawing.Point(17, 138);
            this.chkTableCenterCoordinate.Name = "chkTableCenterCoordinate";
            this.chkTableCenterCoordinate.Size = new System.Drawing.Size(133, 17);
            this.chkTableCenterCoordinate.TabIndex = 8;
            this.chkTableCenterCoordinate.Text = "BEGIN COORDINAAT";
            this.chkTableCenterCoordinate.UseVisualStyleBackColor = true;
            // 
            // chkTableEndCoordinate
            // 
            this.chkTableEndCoordinate.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.chkTableEndCoordinate.AutoSize = true;
            this.chkTableEndCoordinate.Location = new System.Drawing.Point(17, 160);
            this.chkTableEndCoordinate.Name = "chkTableEndCoordinate";
            this.chkTableEndCoordinate.Size = new System.Drawing.Size(126, 17);
            this.chkTableEndCoordinate.TabIndex = 7;
            this.chkTableEndCoordinate.Text = "EIND COORDINAAT";
            this.chkTableEndCoordinate.UseVisualStyleBackColor = true;
            // 
            // chkTableBeginCoordinate
            // 
            this.chkTableBeginCoordinate.AutoSize = true;
            this.chkTableBeginCoordinate.Location = new System.Drawing.Point(17, 116);
            this.chkTableBeginCoordinate.Name = "chkTableBeginCoordinate";
            this.chkTableBeginCoordinate.Size = new System.Drawing.Size(133, 17);
            this.chkTableBeginCoordinate.TabIndex = 6;
            this.chkTableBeginCoordinate.Text = "BEGIN COORDINAAT";
            this.chkTableBeginCoordinate.UseVisualStyleBackColor = true;
            // 
            // chkTableSampleCount
            // 
            this.chkTableSampleCount.AutoSize = true;
            this.chkTableSampleCount.Location = new System.Drawing.Point(17, 227);
            this.chkTableSampleCount.Name = "chkTableSampleCount";
            this.chkTableSampleCount.Size = new System.Drawing.Size(128, 17);
            this.chkTableSampleCount.TabIndex = 5;
            this.chkTableSampleCount.Text = "AANTAL METINGEN";
            this.chkTableSampleCount.UseVisualStyleBackColor = true;
            // 
            // chkTableVar2
            // 
            this.chkTableVar2.AutoSize = true;
            this.chkTableVar2.Location = new System.Drawing.Point(17, 204);
            this.chkTableVar2.Name = "chkTableVar2";
            this.chkTableVar2.Size = new System.Drawing.Size(54, 17);
            this.chkTableVar2.TabIndex = 5;
            this.chkTableVar2.Text = "VAR2";
            this.chkTableVar2.UseVisualStyleBackColor = true;
            // 
            // chkTableVar1
            // 
            this.chkTableVar1.AutoSize = true;
            this.chkTableVar1.Location = new System.Drawing.Point(17, 182);
            this.chkTableVar1.Name = "chkTableVar1";
            this.chkTableVar1.Size = new System.Drawing.Size(54, 17);
            this.chkTableVar1.TabIndex = 4;
            this.chkTableVar1.Text = "VAR1";
            this.chkTableVar1.UseVisualStyleBackColor = true;
            // 
            // chkTableRemarks
            // 
            this.chkTableRemarks.AutoSize = true;
            this.chkTableRemarks.Location = new System.Drawing.Point(17, 94);
            this.chkTableRemarks.Name = "chkTableRemarks";
            this.chkTableRemarks.Size = new System.Drawing.Size(53, 17);
            this.chkTableRemarks.TabIndex = 3;
            this.chkTableRemarks.Text = "OPM.";
            this.chkTableRemarks.UseVisualStyleBackColor = true;
            // 
            // chkTableSurface
            // 
            this.chkTableSurface.AutoSize = true;
            this.chkTableSurface.Location = new System.Drawing.Point(17, 72);
            this.chkTableSurface.Name = "chkTableSurface";
            this.chkTableSurface.Size = new System.Drawing.Size(72, 17);
            this.chkTableSurface.TabIndex = 2;
            this.chkTableSurface.Text = "OPP. [ha]";
            this.chkTableSurface.UseVisualStyleBackColor = true;
            // 
            // chkTableLength
            // 
            this.chkTableLength.AutoSize = true;
            this.chkTableLength.Location = new System.Drawing.Point(17, 50);
            this.chkTableLength.Name = "chkTableLength";
            this.chkTableLength.Size = new System.Drawing.Size(86, 17);
            this.chkTableLength.TabIndex = 1;
            this.chkTableLength.Text = "LENGTE [m]";
            this.chkTableLength.UseVisualStyleBackColor = true;
            // 
            // chkTableRow
            // 
            this.chkTableRow.AutoSize = true;
            this.chkTableRow.Location = new System.Drawing.Point(17, 28);
            this.chkTableRow.Name = "chkTableRow";
            this.chkTableRow.Size = new System.Drawing.Size(42, 17);
            this.chkTableRow.TabIndex = 0;
            this.chkTableRow.Text = "RIJ";
            this.chkTableRow.UseVisualStyleBackColor = true;
            // 
            // chkTableGFF
            // 
            this.chkTableGFF.AutoSize = true;
            this.chkTableGFF.Location = new System.Drawing.Point(17, 250);
            this.chkTableGFF.Name = "chkTableGFF";
            this.chkTableGFF.Size = new System.Drawing.Size(46, 17);
            this.chkTableGFF.TabIndex = 9;
            this.chkTableGFF.Text = "GFF";
            this.chkTableGFF.UseVisualStyleBackColor = true;
            // 
            // chkTableMachineConfig
            // 
            this.chkTableMachineConfig.AutoSize = true;
            this.chkTableMachineConfig.Location = new System.Drawing.Point(17, 273);
            this.chkTableMachineConfig.Name = "chkTableMachineInfo";
            this.chkTableMachineConfig.Size = new System.Drawing.Size(146, 17);
            this.chkTableMachineConfig.TabIndex = 10;
            this.chkTableMachineConfig.Text = "MACHINE CONFIG INFO";
            this.chkTableMachineConfig.UseVisualStyleBackColor = true;
            // 
            // frmSettings
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(492, 612);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Instellingen";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.gbLenghtAndArea.ResumeLayout(false);
            this.gbLenghtAndArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMinLineLengthForLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDefaultWorkWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipAbnormalDistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDirectionThreshold)).EndInit();
            this.gbMeasurementCleanUp.ResumeLayout(false);
            this.gbMeasurementCleanUp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numOutlierDistance)).EndInit();
            this.gbMapView.ResumeLayout(false);
            this.gbMapView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numReductionFactor)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tpCommon.ResumeLayout(false);
            this.gpCommon.ResumeLayout(false);
            this.gpCommon.PerformLayout();
            this.tpReport.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tpTable.ResumeLayout(false);
            this.gbVisibleTableParts.ResumeLayout(false);
            this.gbVisibleTableParts.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
