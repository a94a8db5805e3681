namespace MIAPnormalization {
    partial class fMIAPnormalzation {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMIAPnormalzation));
            this.usCancel = new MovieInteractive2.usButton();
            this.usOkay = new MovieInteractive2.usButton();
            this.lblHint = new System.Windows.Forms.Label();
            this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
            this.lblMean = new System.Windows.Forms.Label();
            this.lblVariance = new System.Windows.Forms.Label();
            this.nudMean = new System.Windows.Forms.NumericUpDown();
            this.nudVariance = new System.Windows.Forms.NumericUpDown();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.lblStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMean)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVariance)).BeginInit();
            this.SuspendLayout();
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
            this.usCancel.Location = new System.Drawing.Point(9, 446);
            this.usCancel.Name = "usCancel";
            this.usCancel.Size = new System.Drawing.Size(400, 27);
            this.usCancel.TabIndex = 24;
            this.usCancel.Text = "Cancel";
            this.usCancel.ToolTip = "Discards all changes";
            this.usCancel.ToolTipLabel = this.lblHint;
            this.usCancel.Clicked += new MovieInteractive2.MyEventClicked(this.usCancel_Clicked);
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
            this.usOkay.Location = new System.Drawing.Point(9, 413);
            this.usOkay.Name = "usOkay";
            this.usOkay.Size = new System.Drawing.Size(400, 27);
            this.usOkay.TabIndex = 25;
            this.usOkay.Text = "Apply";
            this.usOkay.ToolTip = "Applies the current settings";
            this.usOkay.ToolTipLabel = this.lblHint;
            this.usOkay.Clicked += new MovieInteractive2.MyEventClicked(this.usOkay_Clicked);
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.ForeColor = System.Drawing.Color.White;
            this.lblHint.Location = new System.Drawing.Point(6, 476);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(403, 19);
            this.lblHint.TabIndex = 26;
            this.lblHint.Text = "Select a target mean and variance";
            // 
            // cvDisp
            // 
            this.cvDisp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cvDisp.Location = new System.Drawing.Point(9, 12);
            this.cvDisp.Name = "cvDisp";
            this.cvDisp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisp.OcxState")));
            this.cvDisp.Size = new System.Drawing.Size(399, 318);
            this.cvDisp.TabIndex = 32;
            this.cvDisp.MouseMoveEvent += new AxCVDISPLAYLib._DCVdisplayEvents_MouseMoveEventHandler(this.cvDisp_MouseMoveEvent);
            // 
            // lblMean
            // 
            this.lblMean.AutoSize = true;
            this.lblMean.ForeColor = System.Drawing.Color.White;
            this.lblMean.Location = new System.Drawing.Point(6, 361);
            this.lblMean.Name = "lblMean";
            this.lblMean.Size = new System.Drawing.Size(70, 13);
            this.lblMean.TabIndex = 35;
            this.lblMean.Text = "Target mean:";
            // 
            // lblVariance
            // 
            this.lblVariance.AutoSize = true;
            this.lblVariance.ForeColor = System.Drawing.Color.White;
            this.lblVariance.Location = new System.Drawing.Point(6, 384);
            this.lblVariance.Name = "lblVariance";
            this.lblVariance.Size = new System.Drawing.Size(85, 13);
            this.lblVariance.TabIndex = 36;
            this.lblVariance.Text = "Target variance:";
            // 
            // nudMean
            // 
            this.nudMean.Location = new System.Drawing.Point(99, 359);
            this.nudMean.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudMean.Name = "nudMean";
            this.nudMean.Size = new System.Drawing.Size(53, 20);
            this.nudMean.TabIndex = 37;
            this.nudMean.Value = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nudMean.ValueChanged += new System.EventHandler(this.nudMean_ValueChanged);
            // 
            // nudVariance
            // 
            this.nudVariance.Location = new System.Drawing.Point(99, 382);
            this.nudVariance.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            this.nudVariance.Name = "nudVariance";
            this.nudVariance.Size = new System.Drawing.Size(53, 20);
            this.nudVariance.TabIndex = 38;
            this.nudVariance.Value = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nudVariance.ValueChanged += new System.EventHandler(this.nudVariance_ValueChanged);
            // 
            // timer
            // 
            this.timer.Interval = 50;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.ForeColor = System.Drawing.Color.White;
            this.lblStatus.Location = new System.Drawing.Point(6, 333);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 43;
            // 
            // fMIAPnormalzation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(418, 497);
            this.Controls.Add(this.nudVariance);
            this.Controls.Add(this.nudMean);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblVariance);
            this.Controls.Add(this.lblMean);
            this.Controls.Add(this.cvDisp);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.usOkay);
            this.Controls.Add(this.usCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fMIAPnormalzation";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Image normalization";
            this.MouseEnter += new System.EventHandler(this.fMIAPnormalization_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMean)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVariance)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MovieInteractive2.usButton usCancel;
        private MovieInteractive2.usButton usOkay;
        private System.Windows.Forms.Label lblHint;
        private AxCVDISPLAYLib.AxCVdisplay cvDisp;
        private System.Windows.Forms.Label lblMean;
        private System.Windows.Forms.Label lblVariance;
        private System.Windows.Forms.NumericUpDown nudMean;
        private System.Windows.Forms.NumericUpDown nudVariance;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Label lblStatus;
    }
}
