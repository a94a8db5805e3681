using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MIAPresize
{
    partial class fMIAPresize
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMIAPresize));
            this.lblHint = new System.Windows.Forms.Label();
            this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
            this.chkKeepAspect = new System.Windows.Forms.CheckBox();
            this.nudScalingX = new System.Windows.Forms.NumericUpDown();
            this.lblScalingX = new System.Windows.Forms.Label();
            this.lblScalingY = new System.Windows.Forms.Label();
            this.nudScalingY = new System.Windows.Forms.NumericUpDown();
            this.usOkay = new MovieInteractive2.usButton();
            this.usCancel = new MovieInteractive2.usButton();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudScalingX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudScalingY)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.ForeColor = System.Drawing.Color.White;
            this.lblHint.Location = new System.Drawing.Point(6, 492);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(403, 19);
            this.lblHint.TabIndex = 26;
            this.lblHint.Text = "Select an AOI to define an AOI";
            // 
            // cvDisp
            // 
            this.cvDisp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cvDisp.Location = new System.Drawing.Point(9, 12);
            this.cvDisp.Name = "cvDisp";
            this.cvDisp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisp.OcxState")));
            this.cvDisp.Size = new System.Drawing.Size(399, 327);
            this.cvDisp.TabIndex = 32;
            // 
            // chkKeepAspect
            // 
            this.chkKeepAspect.AutoSize = true;
            this.chkKeepAspect.Checked = true;
            this.chkKeepAspect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkKeepAspect.ForeColor = System.Drawing.Color.White;
            this.chkKeepAspect.Location = new System.Drawing.Point(9, 348);
            this.chkKeepAspect.Name = "chkKeepAspect";
            this.chkKeepAspect.Size = new System.Drawing.Size(86, 17);
            this.chkKeepAspect.TabIndex = 33;
            this.chkKeepAspect.Text = "Keep aspect";
            this.chkKeepAspect.UseVisualStyleBackColor = true;
            this.chkKeepAspect.CheckedChanged += new System.EventHandler(this.chkKeepAspect_CheckedChanged);
            // 
            // nudScalingX
            // 
            this.nudScalingX.Location = new System.Drawing.Point(88, 371);
            this.nudScalingX.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudScalingX.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScalingX.Name = "nudScalingX";
            this.nudScalingX.Size = new System.Drawing.Size(48, 20);
            this.nudScalingX.TabIndex = 34;
            this.nudScalingX.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudScalingX.ValueChanged += new System.EventHandler(this.nudScalingX_ValueChanged);
            // 
            // lblScalingX
            // 
            this.lblScalingX.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblScalingX.AutoSize = true;
            this.lblScalingX.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblScalingX.Location = new System.Drawing.Point(6, 373);
            this.lblScalingX.Name = "lblScalingX";
            this.lblScalingX.Size = new System.Drawing.Size(70, 13);
            this.lblScalingX.TabIndex = 35;
            this.lblScalingX.Text = "Scaling x [%]:";
            // 
            // lblScalingY
            // 
            this.lblScalingY.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblScalingY.AutoSize = true;
            this.lblScalingY.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblScalingY.Location = new System.Drawing.Point(6, 401);
            this.lblScalingY.Name = "lblScalingY";
            this.lblScalingY.Size = new System.Drawing.Size(70, 13);
            this.lblScalingY.TabIndex = 37;
            this.lblScalingY.Text = "Scaling y [%]:";
            // 
            // nudScalingY
            // 
            this.nudScalingY.Location = new System.Drawing.Point(88, 399);
            this.nudScalingY.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudScalingY.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudScalingY.Name = "nudScalingY";
            this.nudScalingY.Size = new System.Drawing.Size(48, 20);
            this.nudScalingY.TabIndex = 36;
            this.nudScalingY.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.nudScalingY.ValueChanged += new System.EventHandler(this.nudScalingY_ValueChanged);
            // 
            // usOkay
            // 
            this.usOkay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.usOkay.Checked = false;
            this.usOkay.CheckedBackColor = System.Drawing.Color.Black;
            this.usOkay.Font = new System.Drawing.Font("Arial", 12F);
            this.usOkay.HoverBackColor = System.Drawing.Color.Red;
            this.usOkay.KeepUnChecked = true;
            this.usOkay.Location = new System.Drawing.Point(9, 429);
            this.usOkay.Name = "usOkay";
            this.usOkay.Size = new System.Drawing.Size(400, 27);
            this.usOkay.TabIndex = 25;
            this.usOkay.Text = "Apply";
            this.usOkay.ToolTip = "Applies the current settings";
            this.usOkay.ToolTipLabel = this.lblHint;
            this.usOkay.Clicked += new MovieInteractive2.MyEventClicked(this.usOkay_Clicked);
            // 
            // usCancel
            // 
            this.usCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.usCancel.Checked = false;
            this.usCancel.CheckedBackColor = System.Drawing.Color.Black;
            this.usCancel.Font = new System.Drawing.Font("Arial", 12F);
            this.usCancel.HoverBackColor = System.Drawing.Color.Red;
            this.usCancel.KeepUnChecked = true;
            this.usCancel.Location = new System.Drawing.Point(9, 462);
            this.usCancel.Name = "usCancel";
            this.usCancel.Size = new System.Drawing.Size(400, 27);
            this.usCancel.TabIndex = 24;
            this.usCancel.Text = "Cancel";
            this.usCancel.ToolTip = "Discards all changes";
            this.usCancel.ToolTipLabel = this.lblHint;
            this.usCancel.Clicked += new MovieInteractive2.MyEventClicked(this.usCancel_Clicked);
            // 
            // fMIAPresize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(418, 513);
            this.Controls.Add(this.lblScalingY);
            this.Controls.Add(this.nudScalingY);
            this.Controls.Add(this.lblScalingX);
            this.Controls.Add(this.nudScalingX);
            this.Controls.Add(this.chkKeepAspect);
            this.Controls.Add(this.cvDisp);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.usOkay);
            this.Controls.Add(this.usCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fMIAPresize";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Resize";
            this.MouseEnter += new System.EventHandler(this.fMIAPresize_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudScalingX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudScalingY)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MovieInteractive2.usButton usCancel;
        private MovieInteractive2.usButton usOkay;
        private Label lblHint;
        private AxCVDISPLAYLib.AxCVdisplay cvDisp;
        private CheckBox chkKeepAspect;
        private NumericUpDown nudScalingX;
        private Label lblScalingX;
        private Label lblScalingY;
        private NumericUpDown nudScalingY;

    }
}
