/*
 * Modal dialog that gathers one or two strings: the caller passes the two labels, may preset
 * InputValue1 and InputValue2, shows the form and reads both values back when it closes with OK.
 * Both buttons set DialogResult, and Enter and Escape press them through AcceptButton and
 * CancelButton, except that Enter inside the multiline second box adds a new line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mivatix.FM.Forms {
	/// <summary>
	/// Dialog asking for one or two values; the first input is hidden when its label is null.
	/// </summary>
	public class frmInput : Form {
        private Label lblInput1;
        private TextBox txtInput1;
        private Label lblInput2;
        private TextBox txtInput2;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		#region Constructor

		public frmInput(string label1, string label2) {
			InitializeComponent();
            this.lblInput1.Text = label1;
            // A null first label hides both the label and its box; InputValue1 then returns
            // whatever text the hidden box holds.
            this.lblInput1.Visible = this.txtInput1.Visible = label1 != null;
            this.lblInput2.Text = label2;
            // The resource strings replace the designer captions of both buttons.
            this.btnOk.Text = Controller.GetResourceString("btnSave");
            this.btnCancel.Text = Controller.GetResourceString("btnCancel");
		}
		#endregion

        public string InputValue1 {
            get { return this.txtInput1.Text; }
            set { this.txtInput1.Text = value; }
        }

        public string InputValue2 {
            get { return this.txtInput2.Text; }
            set { this.txtInput2.Text = value; }
        }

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
            this.lblInput1 = new System.Windows.Forms.Label();
            this.txtInput1 = new System.Windows.Forms.TextBox();
            this.lblInput2 = new System.Windows.Forms.Label();
            this.txtInput2 = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInput1
            // 
            this.lblInput1.Location = new System.Drawing.Point(12, 15);
            this.lblInput1.Name = "lblInput1";
            this.lblInput1.Size = new System.Drawing.Size(100, 16);
            this.lblInput1.TabIndex = 0;
            // 
            // txtInput1
            // 
            this.txtInput1.Location = new System.Drawing.Point(118, 12);
            this.txtInput1.Name = "txtInput1";
            this.txtInput1.Size = new System.Drawing.Size(262, 20);
            this.txtInput1.TabIndex = 1;
            // 
            // lblInput2
            // 
            this.lblInput2.Location = new System.Drawing.Point(12, 41);
            this.lblInput2.Name = "lblInput2";
            this.lblInput2.Size = new System.Drawing.Size(100, 16);
            this.lblInput2.TabIndex = 2;
            // 
            // txtInput2
            // 
            this.txtInput2.AcceptsReturn = true;
            this.txtInput2.Location = new System.Drawing.Point(118, 38);
            this.txtInput2.Multiline = true;
            this.txtInput2.Name = "txtInput2";
            this.txtInput2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInput2.Size = new System.Drawing.Size(262, 80);
            this.txtInput2.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(224, 128);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 128);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Annuleren";
            // 
            // frmInput
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(392, 163);
            this.Controls.Add(this.lblInput1);
            this.Controls.Add(this.txtInput1);
            this.Controls.Add(this.lblInput2);
            this.Controls.Add(this.txtInput2);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmInput";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
		}

		#endregion
	}
}
