namespace Mivatix.FM.UserControls
{
    partial class ucGardevelInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gpbJob = new System.Windows.Forms.GroupBox();
            this.lblSessionDuration = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblTotalSessions = new System.Windows.Forms.Label();
            this.lblJobTotalTime = new System.Windows.Forms.Label();
            this.lblTotalDuration = new System.Windows.Forms.Label();
            this.lblSessionStop = new System.Windows.Forms.Label();
            this.lblSessionStart = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbSessions = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblPlatform = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblJobName = new System.Windows.Forms.Label();
            this.gpbEquipment = new System.Windows.Forms.GroupBox();
            this.lblTotalEquipment = new System.Windows.Forms.Label();
            this.lblMountedOn = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblTractorOrCartType = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbEquipment = new System.Windows.Forms.ComboBox();
            this.lblOffsets = new System.Windows.Forms.Label();
            this.lblTotalWidth = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbMapType = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gpbJob.SuspendLayout();
            this.gpbEquipment.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpbJob
            // 
            this.gpbJob.Controls.Add(this.lblSessionDuration);
            this.gpbJob.Controls.Add(this.label4);
            this.gpbJob.Controls.Add(this.lblTotalSessions);
            this.gpbJob.Controls.Add(this.lblJobTotalTime);
            this.gpbJob.Controls.Add(this.lblTotalDuration);
            this.gpbJob.Controls.Add(this.lblSessionStop);
            this.gpbJob.Controls.Add(this.lblSessionStart);
            this.gpbJob.Controls.Add(this.label10);
            this.gpbJob.Controls.Add(this.label9);
            this.gpbJob.Controls.Add(this.cmbSessions);
            this.gpbJob.Controls.Add(this.label8);
            this.gpbJob.Controls.Add(this.lblName);
            this.gpbJob.Controls.Add(this.lblPlatform);
            this.gpbJob.Controls.Add(this.label1);
            this.gpbJob.Controls.Add(this.lblJobName);
            this.gpbJob.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gpbJob.Location = new System.Drawing.Point(0, 0);
            this.gpbJob.Name = "gpbJob";
            this.gpbJob.Size = new System.Drawing.Size(354, 215);
            this.gpbJob.TabIndex = 4;
            this.gpbJob.TabStop = false;
            this.gpbJob.Text = "Job";
            // 
            // lblSessionDuration
            // 
            this.lblSessionDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSessionDuration.AutoEllipsis = true;
            this.lblSessionDuration.Location = new System.Drawing.Point(112, 152);
            this.lblSessionDuration.Name = "lblSessionDuration";
            this.lblSessionDuration.Size = new System.Drawing.Size(236, 16);
            this.lblSessionDuration.TabIndex = 29;
            this.lblSessionDuration.Text = "-";
            // 
            // label4
            // 
            this.label4.AutoEllipsis = true;
            this.label4.Location = new System.Drawing.Point(6, 152);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 16);
            this.label4.TabIndex = 28;
            this.label4.Text = "Session duration:";
            // 
            // lblTotalSessions
            // 
            this.lblTotalSessions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotalSessions.AutoEllipsis = true;
            this.lblTotalSessions.Location = new System.Drawing.Point(166, 77);
            this.lblTotalSessions.Name = "lblTotalSessions";
            this.lblTotalSessions.Size = new System.Drawing.Size(182, 16);
            this.lblTotalSessions.TabIndex = 27;
            // 
            // lblJobTotalTime
            // 
            this.lblJobTotalTime.AutoEllipsis = true;
            this.lblJobTotalTime.Location = new System.Drawing.Point(6, 177);
            this.lblJobTotalTime.Name = "lblJobTotalTime";
            this.lblJobTotalTime.Size = new System.Drawing.Size(71, 16);
            this.lblJobTotalTime.TabIndex = 6;
            this.lblJobTotalTime.Text = "Totale duur:";
            // 
            // lblTotalDuration
            // 
            this.lblTotalDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotalDuration.AutoEllipsis = true;
            this.lblTotalDuration.Location = new System.Drawing.Point(112, 177);
            this.lblTotalDuration.Name = "lblTotalDuration";
            this.lblTotalDuration.Size = new System.Drawing.Size(236, 16);
            this.lblTotalDuration.TabIndex = 11;
            this.lblTotalDuration.Text = "-";
            // 
            // lblSessionStop
            // 
            this.lblSessionStop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSessionStop.AutoEllipsis = true;
            this.lblSessionStop.Location = new System.Drawing.Point(112, 127);
            this.lblSessionStop.Name = "lblSessionStop";
            this.lblSessionStop.Size = new System.Drawing.Size(236, 16);
            this.lblSessionStop.TabIndex = 26;
            this.lblSessionStop.Text = "-";
            // 
            // lblSessionStart
            // 
            this.lblSessionStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSessionStart.AutoEllipsis = true;
            this.lblSessionStart.Location = new System.Drawing.Point(112, 102);
            this.lblSessionStart.Name = "lblSessionStart";
            this.lblSessionStart.Size = new System.Drawing.Size(236, 16);
            this.lblSessionStart.TabIndex = 25;
            this.lblSessionStart.Text = "-";
            // 
            // label10
            // 
            this.label10.AutoEllipsis = true;
            this.label10.Location = new System.Drawing.Point(6, 127);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(105, 16);
            this.label10.TabIndex = 24;
            this.label10.Text = "Session stop:";
            // 
            // label9
            // 
            this.label9.AutoEllipsis = true;
            this.label9.Location = new System.Drawing.Point(6, 102);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(105, 16);
            this.label9.TabIndex = 23;
            this.label9.Text = "Sessions start:";
            // 
            // cmbSessions
            // 
            this.cmbSessions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSessions.FormattingEnabled = true;
            this.cmbSessions.Location = new System.Drawing.Point(115, 74);
            this.cmbSessions.Name = "cmbSessions";
            this.cmbSessions.Size = new System.Drawing.Size(45, 21);
            this.cmbSessions.TabIndex = 22;
            this.cmbSessions.SelectedIndexChanged += new System.EventHandler(this.cmbSessions_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoEllipsis = true;
            this.label8.Location = new System.Drawing.Point(6, 77);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(105, 16);
            this.label8.TabIndex = 19;
            this.label8.Text = "Sessions:";
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblName.AutoEllipsis = true;
            this.lblName.Location = new System.Drawing.Point(112, 26);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(236, 16);
            this.lblName.TabIndex = 18;
            this.lblName.Text = "-";
            // 
            // lblPlatform
            // 
            this.lblPlatform.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPlatform.AutoEllipsis = true;
            this.lblPlatform.Location = new System.Drawing.Point(112, 52);
            this.lblPlatform.Name = "lblPlatform";
            this.lblPlatform.Size = new System.Drawing.Size(236, 16);
            this.lblPlatform.TabIndex = 13;
            this.lblPlatform.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.Location = new System.Drawing.Point(6, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Platform:";
            // 
            // lblJobName
            // 
            this.lblJobName.AutoEllipsis = true;
            this.lblJobName.Location = new System.Drawing.Point(6, 26);
            this.lblJobName.Name = "lblJobName";
            this.lblJobName.Size = new System.Drawing.Size(100, 16);
            this.lblJobName.TabIndex = 9;
            this.lblJobName.Text = "Naam:";
            // 
            // gpbEquipment
            // 
            this.gpbEquipment.Controls.Add(this.lblTotalEquipment);
            this.gpbEquipment.Controls.Add(this.lblMountedOn);
            this.gpbEquipment.Controls.Add(this.label7);
            this.gpbEquipment.Controls.Add(this.lblTractorOrCartType);
            this.gpbEquipment.Controls.Add(this.label3);
            this.gpbEquipment.Controls.Add(this.cmbEquipment);
            this.gpbEquipment.Controls.Add(this.lblOffsets);
            this.gpbEquipment.Controls.Add(this.lblTotalWidth);
            this.gpbEquipment.Controls.Add(this.label5);
            this.gpbEquipment.Controls.Add(this.label6);
            this.gpbEquipment.Controls.Add(this.label2);
            this.gpbEquipment.Location = new System.Drawing.Point(363, 0);
            this.gpbEquipment.Name = "gpbEquipment";
            this.gpbEquipment.Size = new System.Drawing.Size(295, 151);
            this.gpbEquipment.TabIndex = 18;
            this.gpbEquipment.TabStop = false;
            this.gpbEquipment.Text = "Equipment";
            // 
            // lblTotalEquipment
            // 
            this.lblTotalEquipment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotalEquipment.AutoEllipsis = true;
            this.lblTotalEquipment.Location = new System.Drawing.Point(163, 26);
            this.lblTotalEquipment.Name = "lblTotalEquipment";
            this.lblTotalEquipment.Size = new System.Drawing.Size(126, 16);
            this.lblTotalEquipment.TabIndex = 28;
            // 
            // lblMountedOn
            // 
            this.lblMountedOn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMountedOn.AutoEllipsis = true;
            this.lblMountedOn.Location = new System.Drawing.Point(112, 104);
            this.lblMountedOn.Name = "lblMountedOn";
            this.lblMountedOn.Size = new System.Drawing.Size(177, 16);
            this.lblMountedOn.TabIndex = 25;
            this.lblMountedOn.Text = "-";
            // 
            // label7
            // 
            this.label7.AutoEllipsis = true;
            this.label7.Location = new System.Drawing.Point(6, 104);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 16);
            this.label7.TabIndex = 24;
            this.label7.Text = "Mounted on:";
            // 
            // lblTractorOrCartType
            // 
            this.lblTractorOrCartType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTractorOrCartType.AutoEllipsis = true;
            this.lblTractorOrCartType.Location = new System.Drawing.Point(112, 129);
            this.lblTractorOrCartType.Name = "lblTractorOrCartType";
            this.lblTractorOrCartType.Size = new System.Drawing.Size(177, 16);
            this.lblTractorOrCartType.TabIndex = 23;
            this.lblTractorOrCartType.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoEllipsis = true;
            this.label3.Location = new System.Drawing.Point(6, 129);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 16);
            this.label3.TabIndex = 22;
            this.label3.Text = "Type:";
            // 
            // cmbEquipment
            // 
            this.cmbEquipment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEquipment.FormattingEnabled = true;
            this.cmbEquipment.Location = new System.Drawing.Point(112, 23);
            this.cmbEquipment.Name = "cmbEquipment";
            this.cmbEquipment.Size = new System.Drawing.Size(45, 21);
            this.cmbEquipment.TabIndex = 21;
            this.cmbEquipment.SelectedIndexChanged += new System.EventHandler(this.cmbEquipment_SelectedIndexChanged);
            // 
            // lblOffsets
            // 
            this.lblOffsets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOffsets.AutoEllipsis = true;
            this.lblOffsets.Location = new System.Drawing.Point(112, 52);
            this.lblOffsets.Name = "lblOffsets";
            this.lblOffsets.Size = new System.Drawing.Size(177, 16);
            this.lblOffsets.TabIndex = 20;
            this.lblOffsets.Text = "-";
            // 
            // lblTotalWidth
            // 
            this.lblTotalWidth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotalWidth.AutoEllipsis = true;
            this.lblTotalWidth.Location = new System.Drawing.Point(112, 78);
            this.lblTotalWidth.Name = "lblTotalWidth";
            this.lblTotalWidth.Size = new System.Drawing.Size(177, 16);
            this.lblTotalWidth.TabIndex = 18;
            this.lblTotalWidth.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoEllipsis = true;
            this.label5.Location = new System.Drawing.Point(6, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 16);
            this.label5.TabIndex = 19;
            this.label5.Text = "Offsets:";
            // 
            // label6
            // 
            this.label6.AutoEllipsis = true;
            this.label6.Location = new System.Drawing.Point(6, 78);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 16);
            this.label6.TabIndex = 17;
            this.label6.Text = "Total width:";
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.Location = new System.Drawing.Point(6, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.TabIndex = 13;
            this.label2.Text = "ID:";
            // 
            // label11
            // 
            this.label11.AutoEllipsis = true;
            this.label11.Location = new System.Drawing.Point(6, 27);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 16);
            this.label11.TabIndex = 19;
            this.label11.Text = "Rendering:";
            // 
            // cmbMapType
            // 
            this.cmbMapType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMapType.FormattingEnabled = true;
            this.cmbMapType.Location = new System.Drawing.Point(112, 24);
            this.cmbMapType.Name = "cmbMapType";
            this.cmbMapType.Size = new System.Drawing.Size(132, 21);
            this.cmbMapType.TabIndex = 22;
            this.cmbMapType.SelectedIndexChanged += new System.EventHandler(this.cmbMapType_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmbMapType);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Location = new System.Drawing.Point(363, 157);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(295, 58);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Map Options";
            // 
            // ucGardevelInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gpbEquipment);
            this.Controls.Add(this.gpbJob);
            this.Name = "ucGardevelInfo";
            this.Size = new System.Drawing.Size(669, 224);
            this.gpbJob.ResumeLayout(false);
            this.gpbEquipment.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gpbJob;
        private System.Windows.Forms.Label lblTotalDuration;
        private System.Windows.Forms.Label lblJobTotalTime;
        private System.Windows.Forms.Label lblJobName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblPlatform;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.GroupBox gpbEquipment;
        private System.Windows.Forms.Label lblTotalWidth;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblOffsets;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbEquipment;
        private System.Windows.Forms.Label lblTractorOrCartType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblMountedOn;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbSessions;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblSessionStop;
        private System.Windows.Forms.Label lblSessionStart;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lblTotalSessions;
        private System.Windows.Forms.Label lblTotalEquipment;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cmbMapType;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lblSessionDuration;
        private System.Windows.Forms.Label label4;
    }
}
