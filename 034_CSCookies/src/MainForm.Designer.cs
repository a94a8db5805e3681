namespace CSCookies
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay;
        private AxCVIMAGELib.AxCVimage axCVimage;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.CheckBox cbGrab;
        private System.Windows.Forms.Button btnSnap;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.axCVdisplay = new AxCVDISPLAYLib.AxCVdisplay();
            this.axCVimage = new AxCVIMAGELib.AxCVimage();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.cbGrab = new System.Windows.Forms.CheckBox();
            this.btnSnap = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVimage)).BeginInit();
            this.SuspendLayout();
            // 
            // axCVdisplay
            // 
            this.axCVdisplay.Location = new System.Drawing.Point(12, 12);
            this.axCVdisplay.Name = "axCVdisplay";
            this.axCVdisplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay.OcxState")));
            this.axCVdisplay.Size = new System.Drawing.Size(607, 563);
            this.axCVdisplay.TabIndex = 0;
            // 
            // axCVimage
            // 
            this.axCVimage.Enabled = true;
            this.axCVimage.Location = new System.Drawing.Point(693, 543);
            this.axCVimage.Name = "axCVimage";
            this.axCVimage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVimage.OcxState")));
            this.axCVimage.Size = new System.Drawing.Size(32, 32);
            this.axCVimage.TabIndex = 1;
            this.axCVimage.ImageSnaped += new System.EventHandler(this.axCVimage_ImageSnapped);
            this.axCVimage.ImageUpdated += new System.EventHandler(this.axCVimage_ImageUpdated);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(625, 12);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(100, 23);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.Text = "Open Image";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(625, 69);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(100, 23);
            this.btnSearch.TabIndex = 3;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // cbGrab
            // 
            this.cbGrab.AutoSize = true;
            this.cbGrab.Location = new System.Drawing.Point(625, 98);
            this.cbGrab.Name = "cbGrab";
            this.cbGrab.Size = new System.Drawing.Size(47, 17);
            this.cbGrab.TabIndex = 4;
            this.cbGrab.Text = "grab";
            this.cbGrab.UseVisualStyleBackColor = true;
            this.cbGrab.Click += new System.EventHandler(this.cbGrab_Click);
            // 
            // btnSnap
            // 
            this.btnSnap.Location = new System.Drawing.Point(625, 40);
            this.btnSnap.Name = "btnSnap";
            this.btnSnap.Size = new System.Drawing.Size(100, 23);
            this.btnSnap.TabIndex = 5;
            this.btnSnap.Text = "Snap";
            this.btnSnap.UseVisualStyleBackColor = true;
            this.btnSnap.Click += new System.EventHandler(this.btnSnap_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(734, 587);
            this.Controls.Add(this.btnSnap);
            this.Controls.Add(this.cbGrab);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.axCVimage);
            this.Controls.Add(this.axCVdisplay);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(750, 625);
            this.MinimumSize = new System.Drawing.Size(750, 625);
            this.Name = "MainForm";
            this.Text = "CSCookies";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVimage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
