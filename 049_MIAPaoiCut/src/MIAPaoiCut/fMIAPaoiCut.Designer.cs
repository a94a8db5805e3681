namespace MIAPaoiCut
{
    partial class fMIAPaoiCut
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMIAPaoiCut));
            this.lblHint = new System.Windows.Forms.Label();
            this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
            this.usOkay = new MovieInteractive2.usButton();
            this.usCancel = new MovieInteractive2.usButton();
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.ForeColor = System.Drawing.Color.White;
            this.lblHint.Location = new System.Drawing.Point(6, 413);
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
            this.cvDisp.RectDraged += new System.EventHandler(this.cvDisp_RectDraged);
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
            this.usOkay.Location = new System.Drawing.Point(9, 350);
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
            this.usCancel.Location = new System.Drawing.Point(9, 383);
            this.usCancel.Name = "usCancel";
            this.usCancel.Size = new System.Drawing.Size(400, 27);
            this.usCancel.TabIndex = 24;
            this.usCancel.Text = "Cancel";
            this.usCancel.ToolTip = "Discards all changes";
            this.usCancel.ToolTipLabel = this.lblHint;
            this.usCancel.Clicked += new MovieInteractive2.MyEventClicked(this.usCancel_Clicked);
            // 
            // fMIAPaoiCut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(418, 434);
            this.Controls.Add(this.cvDisp);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.usOkay);
            this.Controls.Add(this.usCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fMIAPaoiCut";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AOI Cut";
            this.MouseEnter += new System.EventHandler(this.fMIAPaoiCut_MouseEnter);
            ((System.ComponentModel.ISupportInitialize)(this.cvDisp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private MovieInteractive2.usButton usCancel;
        private MovieInteractive2.usButton usOkay;
        private System.Windows.Forms.Label lblHint;
        private AxCVDISPLAYLib.AxCVdisplay cvDisp;
    }
}
