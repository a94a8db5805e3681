namespace MIAPFrameSkipping
{
    partial class fMIAPFrameSkipping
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMIAPFrameSkipping));
            this.lblHint = new System.Windows.Forms.Label();
            this.lblFrameNumber = new System.Windows.Forms.Label();
            this.nuFramesToSkip = new System.Windows.Forms.NumericUpDown();
            this.usOkay = new MovieInteractive2.usButton();
            this.usCancel = new MovieInteractive2.usButton();
            ((System.ComponentModel.ISupportInitialize)(this.nuFramesToSkip)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHint
            // 
            this.lblHint.ForeColor = System.Drawing.Color.White;
            this.lblHint.Location = new System.Drawing.Point(6, 245);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(319, 19);
            this.lblHint.TabIndex = 26;
            // 
            // lblFrameNumber
            // 
            this.lblFrameNumber.AutoSize = true;
            this.lblFrameNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFrameNumber.ForeColor = System.Drawing.Color.White;
            this.lblFrameNumber.Location = new System.Drawing.Point(6, 9);
            this.lblFrameNumber.Name = "lblFrameNumber";
            this.lblFrameNumber.Size = new System.Drawing.Size(319, 14);
            this.lblFrameNumber.TabIndex = 27;
            this.lblFrameNumber.Text = "Number of frames to be skipped between two recorded frames: ";
            // 
            // nuFramesToSkip
            // 
            this.nuFramesToSkip.Location = new System.Drawing.Point(23, 35);
            this.nuFramesToSkip.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuFramesToSkip.Name = "nuFramesToSkip";
            this.nuFramesToSkip.Size = new System.Drawing.Size(49, 20);
            this.nuFramesToSkip.TabIndex = 28;
            // 
            // usOkay
            // 
            this.usOkay.Checked = false;
            this.usOkay.CheckedBackColor = System.Drawing.Color.Black;
            this.usOkay.Font = new System.Drawing.Font("Arial", 12F);
            this.usOkay.HoverBackColor = System.Drawing.Color.Red;
            this.usOkay.KeepUnChecked = true;
            this.usOkay.Location = new System.Drawing.Point(9, 182);
            this.usOkay.Name = "usOkay";
            this.usOkay.Size = new System.Drawing.Size(316, 27);
            this.usOkay.TabIndex = 25;
            this.usOkay.Text = "Apply";
            this.usOkay.ToolTip = "Applies the current settings";
            this.usOkay.ToolTipLabel = this.lblHint;
            this.usOkay.Clicked += new MovieInteractive2.MyEventClicked(this.usOkay_Clicked);
            // 
            // usCancel
            // 
            this.usCancel.Checked = false;
            this.usCancel.CheckedBackColor = System.Drawing.Color.Black;
            this.usCancel.Font = new System.Drawing.Font("Arial", 12F);
            this.usCancel.HoverBackColor = System.Drawing.Color.Red;
            this.usCancel.KeepUnChecked = true;
            this.usCancel.Location = new System.Drawing.Point(9, 215);
            this.usCancel.Name = "usCancel";
            this.usCancel.Size = new System.Drawing.Size(316, 27);
            this.usCancel.TabIndex = 24;
            this.usCancel.Text = "Cancel";
            this.usCancel.ToolTip = "Discards all changes";
            this.usCancel.ToolTipLabel = this.lblHint;
            this.usCancel.Clicked += new MovieInteractive2.MyEventClicked(this.usCancel_Clicked);
            // 
            // fMIAPFrameSkipping
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(334, 266);
            this.Controls.Add(this.nuFramesToSkip);
            this.Controls.Add(this.lblFrameNumber);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.usOkay);
            this.Controls.Add(this.usCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fMIAPFrameSkipping";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Frame skipping";
            ((System.ComponentModel.ISupportInitialize)(this.nuFramesToSkip)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MovieInteractive2.usButton usCancel;
        private MovieInteractive2.usButton usOkay;
        private System.Windows.Forms.Label lblHint;
        private System.Windows.Forms.Label lblFrameNumber;
        private System.Windows.Forms.NumericUpDown nuFramesToSkip;

    }
}
