using System;
using System.Windows.Forms;
using System.IO;
using Mivatix.FM.Classes;
using System.Xml;
using Mivatix.FM.Properties;
using System.Collections.Generic;

namespace Mivatix.FM.UserControls
{
    public partial class ucKmlFieldInfo : UserControl
    {
        #region Variables declarations
        private readonly Forms.frmMain mainForm;
        #endregion

        #region Custom eventhandlers and delegates
        private delegate void UpdateTextDataArrived(string text);
        #endregion

        #region Constructor and destructor
        public ucKmlFieldInfo(Forms.frmMain parent) 
        {
            InitializeComponent();
            // Sized to the group box so the control takes only the space its content needs.
            this.Height = gpbField.Height;

            //--- Set usercontrol parent ---
            mainForm = parent;
            
            //--- Set the translated language strings ---
            gpbField.Text = Controller.GetResourceString("gpbField");
            lblFieldFileName.Text = Controller.GetResourceString("lblFieldFileName");
            lblFieldName.Text = Controller.GetResourceString("lblFieldName");
            lblFieldMadeBy.Text = Controller.GetResourceString("lblFieldMadeBy");
            lblFieldMadeDate.Text = Controller.GetResourceString("lblFieldMadeDate");
            lblFieldSurface.Text = Controller.GetResourceString("lblFieldSurface");
            lblFieldAddress.Text = Controller.GetResourceString("lblFieldAddress");
            label1.Text = Controller.GetResourceString("lblCoverage") + ":";
            label2.Text = Controller.GetResourceString("lblFilter") + ":";
            btnDisplayHeightMap.Text = Controller.GetResourceString("btnDisplayHeightMap");
            btnSave.Text = Controller.GetResourceString("btnSave");

            //--- Setup and fill combobox for coverage map ---
            List<string> data = new List<string>();
            data.Add(Controller.GetResourceString("lblNone"));
            data.Add(Controller.GetResourceString("lblHeight"));
            data.Add(Controller.GetResourceString("lblSpeed"));
            data.Add(Controller.GetResourceString("lblForwardReverse"));
            data.Add("Number of Satellites");
            data.Add("GPS Mode");
            data.Add("A to B");
            data.Add("Diff. Age");
            data.Add(Controller.GetResourceString("lblTemperature"));
            data.Add(Controller.GetResourceString("lblHumidity"));
            data.Add(Controller.GetResourceString("lblLines"));

            
            
            // Item order is a contract: updateFieldCoverage casts the selected index straight to
            // Controller.CoverageDataTypes, so entries must stay in that enum's order and count.
            cmbCoverage.DataSource = data;
            // Index 1 is the height entry, so height coverage is preselected.
            cmbCoverage.SelectedIndex = 1;

            //--- Setup and fill combobox for Autosteering filter ---
            data = new List<string>();
            data.Add(Controller.GetResourceString("lblNone"));
            data.Add("Autosteer");
            data.Add("OperationMode");
            // Index 0, 1 and 2 are mapped to filter flags in cmbAutoCoverage_SelectedIndexChanged,
            // so the order must stay in step with that handler.
            cmbAutoCoverage.DataSource = data;
            cmbAutoCoverage.SelectedIndex = 0;

            //--- Set custom formatting to DateTimePicker ---
            dtpStart.Format = DateTimePickerFormat.Custom;
            dtpStart.CustomFormat = "dd-MM-yyyy HH:mm:ss";
            dtpStart.Enabled = false;
            dtpEnd.Format = DateTimePickerFormat.Custom;
            dtpEnd.CustomFormat = "dd-MM-yyyy HH:mm:ss";
            dtpEnd.Enabled = false;
            // The pickers start disabled with a wide range; DisplayComboBoxWithAllDateAndTime
            // narrows it once coverage with a travelled path is loaded.
            dtpStart.MinDate = new DateTime(2000, 12, 31, 23, 59, 59);
            dtpEnd.MinDate = new DateTime(2000, 12, 31, 23, 59, 59);
            dtpStart.MaxDate = new DateTime(8000, 12, 31, 23, 59, 59);
            dtpEnd.MaxDate = new DateTime(8000, 12, 31, 23, 59, 59);
        }
       #endregion

        #region Onclick Events
        /// <summary>
        /// Validates the names, rewrites name and creator in the field KML, then renames the file
        /// to the new name. The KML is saved before the move, so the renamed file carries the new
        /// contents.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {            
            //--- Temporary variables declaration ---
            string fileName;

            // --- Check if the new user and name is entered ---
            if (txtName.Text.Length < 3 || txtCreator.Text.Length < 3)
            {
                MessageBox.Show(Controller.GetResourceString("msgNameToShort"), Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // --- Build filename for the new field ---
            fileName = Path.Combine(Path.GetDirectoryName(Controller.SelectedField.Path), txtName.Text + Path.GetExtension(Controller.SelectedField.Path));

            // --- Give a warning if another file with the new name already exist and end the function ---
            if (File.Exists(fileName) && fileName != Controller.SelectedField.Path)
            {
                MessageBox.Show(Controller.GetResourceString("msgFileExists"), Controller.GetResourceString("msgError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // --- Update fieldinfo ---
            FieldInfo fi = Controller.SelectedField;
            fi.Name = txtName.Text;
            fi.Creator = txtCreator.Text;
            // Written back through the setter, so the change reaches Controller.SelectedField
            // whether FieldInfo is a class or a struct.
            Controller.SelectedField = fi;

            // --- Load xml file of the field in an xmldocument ---
            XmlDocument xmlFile = new XmlDocument();
            xmlFile.Load(Controller.SelectedField.Path); 

            //--- Build xpath query ---        
            XmlNode childNode;
            XmlNode docNode = xmlFile.SelectSingleNode("kml/Document/Folder[name='field']");
            // On this return the in-memory name and creator are already changed, but the file is
            // neither rewritten nor renamed.
            if (docNode == null) return;
            
            // --- Update name field ---
            childNode = docNode.SelectSingleNode("snippet");            
            if (childNode != null) childNode.InnerText = txtName.Text;

            // --- Update author/creator field ---            
            childNode = docNode.SelectSingleNode("creator");
            if (childNode != null) childNode.InnerText = txtCreator.Text;
            
            // --- Save updated fields to the file ---
            xmlFile.Save(Controller.SelectedField.Path);

            // --- Rename the file ---
            File.Move(Controller.SelectedField.Path, fileName);

            // --- When everything went ok, update fieldinfo with the new path ---
            fi = Controller.SelectedField;
            // The path is updated only after File.Move returns; if the move throws, SelectedField
            // keeps the old path.
            fi.Path = fileName;
            Controller.SelectedField = fi;
            
            //--- Update label and treenode ---
            lblFileName.Text = Controller.SelectedField.Path;
            mainForm.UpdateSelectedNode(txtName.Text);
            MessageBox.Show(Controller.GetResourceString("msgChangesSaved"), Controller.GetResourceString("msgInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnDisplayHeightMap_Click(object sender, EventArgs e)
        {
            Controller.DisplayFieldHeightInMap();
        }
        #endregion onclick events

        #region Usercontrol Methodes & Eventhandlers
        public void DisplayFieldInfo()
        {
            lblFileName.Text = Controller.SelectedField.Path;
            
            // --- Fill labels with field information ---

            txtName.Text = Controller.SelectedField.Name;
            txtCreator.Text = Controller.SelectedField.Creator;
            lblCreated.Text = String.Format(@"{0} - {1}", Controller.SelectedField.Created.ToLongDateString(), Controller.SelectedField.Created.ToLongTimeString());
            // Zero area shows "-". The sign is dropped, so a negative stored area displays as a
            // positive hectare value.
            lblArea.Text = (Controller.SelectedField.Area == 0) ? @"-" : String.Format(@"{0:F2} ha", Math.Abs(Controller.SelectedField.Area) * Controller.M_SQR_TO_HA);
            btnDisplayHeightMap.Enabled = Controller.SelectedField.HasHeightMap;
            
            //--- Request the address through eventhandling method ---
            lblAddress.Text = Controller.GetResourceString("lblRequestAddress");
            // The address arrives later through the GoogleAddressReceived event; until then the
            // label shows the request text. Each call creates and subscribes a new GeoLocation.
            GeoLocation gl = new GeoLocation();
            gl.GoogleAddressReceived += new GeoLocation.MessageEventHandler(onGoogleMapsAddressReceived);
            gl.GetGeoLocation(Controller.SelectedField.ReferencePoint.ToDegrees()[0], Controller.SelectedField.ReferencePoint.ToDegrees()[1]);
        }

        /// <summary>
        /// The pickers need at least two travelled-path points; with fewer, or no coverage info,
        /// they stay disabled.
        /// </summary>
        public void DisplayComboBoxWithAllDateAndTime()
        {
            if (Controller.SelectedField.hasCoverageInfo)
            {
                if (Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath.Count > 1)
                {
                    

                    dtpStart.Enabled = true;
                    dtpEnd.Enabled = true;

                    // The range is widened first because DateTimePicker throws when MinDate is set
                    // above the current MaxDate. Without this, moving to a field whose path lies
                    // after the previous field's range would fail.
                    dtpStart.MinDate = new DateTime(2000, 12, 31, 23, 59, 59);
                    dtpEnd.MinDate = new DateTime(2000, 12, 31, 23, 59, 59);

                    dtpStart.MaxDate = new DateTime(8000, 12, 31, 23, 59, 59);
                    dtpEnd.MaxDate = new DateTime(8000, 12, 31, 23, 59, 59);

                        // The path is taken to be in time order: the first point is the earliest
                        // and the last the latest. A last timestamp before the first would put
                        // MaxDate below MinDate and throw.
                        dtpStart.MinDate = Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath[0].TimeStamp;
                        dtpEnd.MinDate = Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath[0].TimeStamp;

                        dtpStart.MaxDate = Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath[Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath.Count - 1].TimeStamp;
                        dtpEnd.MaxDate = Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath[Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath.Count - 1].TimeStamp;

                        Console.WriteLine("Start: " + dtpStart.Value + " eind: " + dtpEnd.Value);

                        // Changing Min/Max only clamps Value, so the full span is set explicitly
                        // and then copied to the controller filter.
                        dtpStart.Value = Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath[0].TimeStamp;
                        dtpEnd.Value = Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath[Controller.SelectedField.coverageInfo.PartCoverage.TravelledPath.Count - 1].TimeStamp;
                        
                        Controller.dateTimeStart = dtpStart.Value;
                        Controller.dateTimeEnd = dtpEnd.Value;

                }
                else
                {
                    dtpStart.Enabled = false;
                    dtpEnd.Enabled = false;
                }
            }
            else
            {
                dtpStart.Enabled = false;
                dtpEnd.Enabled = false;
            }
        }

        #region Google maps eventhandlers
        private void onGoogleMapsAddressReceived(object sender, Mivatix.FM.Classes.MsgEventArgs e)
        {
            lblAddress.Text = e.Message;
            Controller.GoogleAddress = e.Message;
        }
        #endregion
        #endregion

        private void updateFieldCoverage()
        {
            // Relies on the combobox order matching Controller.CoverageDataTypes.
            Controller.drawItem = (Controller.CoverageDataTypes)cmbCoverage.SelectedIndex;

            // The picture map only redraws when a map object exists; the Bing map redraws the
            // field outline before the coverage.
            if (Controller.activeMapType == Controller.MapType.PictureMap)
            {
                if (Controller.MyMap != null)
                    Controller.DisplayCoverageInMap(Controller.SelectedField.Name, Controller.SelectedField.coverageInfo.PartCoverage);
            }
            if (Controller.activeMapType == Controller.MapType.BingMap)
            {
                Controller.showFieldInBrowser();
                Controller.showCoverageInBrowser(Controller.SelectedField.coverageInfo.PartCoverage);
            }
        }

        private void cmbCoverage_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateFieldCoverage();
        }

        private void cmbAutoCoverage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // At most one filter flag is ever true; index 0 clears both.
            if (cmbAutoCoverage.SelectedIndex == 0)
            {
                Controller.FilterOnAutoSteer = false;
                Controller.FilterOnOperationMode = false;
            }
            if (cmbAutoCoverage.SelectedIndex == 1)
            {
                Controller.FilterOnAutoSteer = true;
                Controller.FilterOnOperationMode = false;
            }
            if (cmbAutoCoverage.SelectedIndex == 2)
            {
                Controller.FilterOnOperationMode = true;
                Controller.FilterOnAutoSteer = false;
            }
            updateFieldCoverage();
        }
        
        private void dtpStart_ValueChanged(object sender, EventArgs e)
        {
            try
            {                
                // The start is clamped to the end. The assignment raises ValueChanged again, and
                // the second pass finds the values equal and only refreshes. Any exception from
                // the clamp or the refresh is discarded.
                if (dtpStart.Value > dtpEnd.Value)
                    dtpStart.Value = dtpEnd.Value;
                Controller.dateTimeStart = dtpStart.Value;
                Controller.refreshShownData();
            }
            catch (Exception) { }
        }

        private void dtpEnd_ValueChanged(object sender, EventArgs e)
        {
            try
            {                
                // Mirror of dtpStart_ValueChanged: the end never drops below the start.
                if (dtpEnd.Value < dtpStart.Value)
                    dtpEnd.Value = dtpStart.Value;
                Controller.dateTimeEnd = dtpEnd.Value;
                Controller.refreshShownData();
            }
            catch (Exception) { }
        }

        
    }
}
