namespace Mivatix.FM.UserControls
{
    partial class ucKmlFieldInfo
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gpbField = new System.Windows.Forms.GroupBox();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbAutoCoverage = new System.Windows.Forms.ComboBox();
            this.cmbCoverage = new System.Windows.Forms.ComboBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblFieldAddress = new System.Windows.Forms.Label();
            this.btnDisplayHeightMap = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.txtCreator = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblFieldMadeBy = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblCreated = new System.Windows.Forms.Label();
            this.lblArea = new System.Windows.Forms.Label();
            this.lblFieldFileName = new System.Windows.Forms.Label();
            this.lblFieldSurface = new System.Windows.Forms.Label();
            this.lblFieldMadeDate = new System.Windows.Forms.Label();
            this.lblFieldName = new System.Windows.Forms.Label();
            this.gpbField.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpbField
            // 
            this.gpbField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gpbField.Controls.Add(this.dtpEnd);
            this.gpbField.Controls.Add(this.dtpStart);
            this.gpbField.Controls.Add(this.label4);
            this.gpbField.Controls.Add(this.label3);
            this.gpbField.Controls.Add(this.label2);
            this.gpbField.Controls.Add(this.label1);
            this.gpbField.Controls.Add(this.cmbAutoCoverage);
            this.gpbField.Controls.Add(this.cmbCoverage);
            this.gpbField.Controls.Add(this.lblAddress);
            this.gpbField.Controls.Add(this.lblFieldAddress);
            this.gpbField.Controls.Add(this.btnDisplayHeightMap);
            this.gpbField.Controls.Add(this.btnSave);
            this.gpbField.Controls.Add(this.txtCreator);
            this.gpbField.Controls.Add(this.txtName);
            this.gpbField.Controls.Add(this.lblFieldMadeBy);
            this.gpbField.Controls.Add(this.lblFileName);
            this.gpbField.Controls.Add(this.lblCreated);
            this.gpbField.Controls.Add(this.lblArea);
            this.gpbField.Controls.Add(this.lblFieldFileName);
            this.gpbField.Controls.Add(this.lblFieldSurface);
            this.gpbField.Controls.Add(this.lblFieldMadeDate);
            this.gpbField.Controls.Add(this.lblFieldName);
            this.gpbField.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gpbField.Location = new System.Drawing.Point(3, 0);
            this.gpbField.Name = "gpbField";
            this.gpbField.Size = new System.Drawing.Size(803, 177);
            this.gpbField.TabIndex = 3;
            this.gpbField.TabStop = false;
            this.gpbField.Text = "Perceel";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpEnd.Location = new System.Drawing.Point(613, 93);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(154, 20);
            this.dtpEnd.TabIndex = 25;
            this.dtpEnd.ValueChanged += new System.EventHandler(this.dtpEnd_ValueChanged);
            // 
            // dtpStart
            // 
            this.dtpStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpStart.Location = new System.Drawing.Point(613, 69);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(154, 20);
            this.dtpStart.TabIndex = 24;
            this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Location = new System.Drawing.Point(507, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 16);
            this.label4.TabIndex = 23;
            this.label4.Text = "End:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(507, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 16);
            this.label3.TabIndex = 22;
            this.label3.Text = "Start:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(507, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.TabIndex = 19;
            this.label2.Text = "Filter:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(507, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 18;
            this.label1.Text = "Coverage:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cmbAutoCoverage
            // 
            this.cmbAutoCoverage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAutoCoverage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAutoCoverage.FormattingEnabled = true;
            this.cmbAutoCoverage.Location = new System.Drawing.Point(613, 45);
            this.cmbAutoCoverage.Name = "cmbAutoCoverage";
            this.cmbAutoCoverage.Size = new System.Drawing.Size(154, 21);
            this.cmbAutoCoverage.TabIndex = 17;
            this.cmbAutoCoverage.SelectedIndexChanged += new System.EventHandler(this.cmbAutoCoverage_SelectedIndexChanged);
            // 
            // cmbCoverage
            // 
            this.cmbCoverage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCoverage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCoverage.FormattingEnabled = true;
            this.cmbCoverage.Location = new System.Drawing.Point(613, 19);
            this.cmbCoverage.Name = "cmbCoverage";
            this.cmbCoverage.Size = new System.Drawing.Size(154, 21);
            this.cmbCoverage.TabIndex = 16;
            this.cmbCoverage.SelectedIndexChanged += new System.EventHandler(this.cmbCoverage_SelectedIndexChanged);
            // 
            // lblAddress
            // 
            this.lblAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAddress.AutoEllipsis = true;
            this.lblAddress.Location = new System.Drawing.Point(112, 148);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(335, 16);
            this.lblAddress.TabIndex = 14;
            this.lblAddress.Text = "-";
            // 
            // lblFieldAddress
            // 
            this.lblFieldAddress.AutoEllipsis = true;
            this.lblFieldAddress.Location = new System.Drawing.Point(6, 148);
            this.lblFieldAddress.Name = "lblFieldAddress";
            this.lblFieldAddress.Size = new System.Drawing.Size(100, 16);
            this.lblFieldAddress.TabIndex = 15;
            this.lblFieldAddress.Text = "Adres:";
            this.lblFieldAddress.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnDisplayHeightMap
            // 
            this.btnDisplayHeightMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDisplayHeightMap.Image = global::Mivatix.FM.Properties.Resources.height;
            this.btnDisplayHeightMap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDisplayHeightMap.Location = new System.Drawing.Point(453, 125);
            this.btnDisplayHeightMap.Name = "btnDisplayHeightMap";
            this.btnDisplayHeightMap.Size = new System.Drawing.Size(154, 35);
            this.btnDisplayHeightMap.TabIndex = 12;
            this.btnDisplayHeightMap.Text = "Toon hoogtekaart";
            this.btnDisplayHeightMap.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDisplayHeightMap.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDisplayHeightMap.UseVisualStyleBackColor = true;
            this.btnDisplayHeightMap.Click += new System.EventHandler(this.btnDisplayHeightMap_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Image = global::Mivatix.FM.Properties.Resources.save;
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.Location = new System.Drawing.Point(613, 124);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(154, 35);
            this.btnSave.TabIndex = 13;
            this.btnSave.Text = "Wijzigingen opslaan";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtCreator
            // 
            this.txtCreator.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtCreator.Location = new System.Drawing.Point(112, 71);
            this.txtCreator.Name = "txtCreator";
            this.txtCreator.Size = new System.Drawing.Size(233, 20);
            this.txtCreator.TabIndex = 11;
            // 
            // txtName
            // 
            this.txtName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtName.Location = new System.Drawing.Point(112, 45);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(233, 20);
            this.txtName.TabIndex = 10;
            // 
            // lblFieldMadeBy
            // 
            this.lblFieldMadeBy.AutoEllipsis = true;
            this.lblFieldMadeBy.Location = new System.Drawing.Point(6, 73);
            this.lblFieldMadeBy.Name = "lblFieldMadeBy";
            this.lblFieldMadeBy.Size = new System.Drawing.Size(100, 16);
            this.lblFieldMadeBy.TabIndex = 9;
            this.lblFieldMadeBy.Text = "Aangemaakt door:";
            this.lblFieldMadeBy.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFileName
            // 
            this.lblFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFileName.AutoEllipsis = true;
            this.lblFileName.Location = new System.Drawing.Point(112, 21);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(389, 16);
            this.lblFileName.TabIndex = 4;
            this.lblFileName.Text = "-";
            // 
            // lblCreated
            // 
            this.lblCreated.AutoEllipsis = true;
            this.lblCreated.Location = new System.Drawing.Point(112, 99);
            this.lblCreated.Name = "lblCreated";
            this.lblCreated.Size = new System.Drawing.Size(233, 16);
            this.lblCreated.TabIndex = 4;
            this.lblCreated.Text = "-";
            // 
            // lblArea
            // 
            this.lblArea.AutoEllipsis = true;
            this.lblArea.Location = new System.Drawing.Point(112, 125);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(100, 16);
            this.lblArea.TabIndex = 6;
            this.lblArea.Text = "-";
            // 
            // lblFieldFileName
            // 
            this.lblFieldFileName.AutoEllipsis = true;
            this.lblFieldFileName.Location = new System.Drawing.Point(6, 21);
            this.lblFieldFileName.Name = "lblFieldFileName";
            this.lblFieldFileName.Size = new System.Drawing.Size(100, 16);
            this.lblFieldFileName.TabIndex = 7;
            this.lblFieldFileName.Text = "Bestandsnaam:";
            this.lblFieldFileName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFieldSurface
            // 
            this.lblFieldSurface.AutoEllipsis = true;
            this.lblFieldSurface.Location = new System.Drawing.Point(6, 125);
            this.lblFieldSurface.Name = "lblFieldSurface";
            this.lblFieldSurface.Size = new System.Drawing.Size(100, 16);
            this.lblFieldSurface.TabIndex = 8;
            this.lblFieldSurface.Text = "Oppervlakte:";
            this.lblFieldSurface.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFieldMadeDate
            // 
            this.lblFieldMadeDate.AutoEllipsis = true;
            this.lblFieldMadeDate.Location = new System.Drawing.Point(6, 99);
            this.lblFieldMadeDate.Name = "lblFieldMadeDate";
            this.lblFieldMadeDate.Size = new System.Drawing.Size(100, 16);
            this.lblFieldMadeDate.TabIndex = 7;
            this.lblFieldMadeDate.Text = "Aangemaakt op:";
            this.lblFieldMadeDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblFieldName
            // 
            this.lblFieldName.AutoEllipsis = true;
            this.lblFieldName.Location = new System.Drawing.Point(6, 47);
            this.lblFieldName.Name = "lblFieldName";
            this.lblFieldName.Size = new System.Drawing.Size(100, 16);
            this.lblFieldName.TabIndex = 5;
            this.lblFieldName.Text = "Naam:";
            this.lblFieldName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ucKmlFieldInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gpbField);
            this.Name = "ucKmlFieldInfo";
            this.Size = new System.Drawing.Size(809, 177);
            this.gpbField.ResumeLayout(false);
            this.gpbField.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gpbField;
        private System.Windows.Forms.Button btnDisplayHeightMap;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox txtCreator;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblFieldMadeBy;
        private System.Windows.Forms.Label lblCreated;
        private System.Windows.Forms.Label lblArea;
        private System.Windows.Forms.Label lblFieldSurface;
        private System.Windows.Forms.Label lblFieldMadeDate;
        private System.Windows.Forms.Label lblFieldName;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblFieldFileName;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblFieldAddress;
        private System.Windows.Forms.ComboBox cmbCoverage;
        private System.Windows.Forms.ComboBox cmbAutoCoverage;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        
    }
}
