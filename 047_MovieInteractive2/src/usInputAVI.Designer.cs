namespace MovieInteractive2
{
    partial class usInputAVI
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(usInputAVI));
            this.label1 = new System.Windows.Forms.Label();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cvGrabber = new AxCVGRABBERLib.AxCVgrabber();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvGrabber)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "Video Files";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.Click += new System.EventHandler(this.usInputAVI_Click);
            this.label1.MouseEnter += new System.EventHandler(this.usInputAVI_MouseEnter);
            this.label1.MouseLeave += new System.EventHandler(this.usInputAVI_MouseLeave);
            // 
            // ofd
            // 
            this.ofd.FileName = "*.AVI;*.CVRV;*.MPG;*.MPEG;*.DivX;*.DV;*.M1V;*.M2V;*.M4V;*.MP2;*.MP21;*.MP4;*.TS;*.VFW;*.WMV;* .XVID";
            this.ofd.Filter = "Various video files|*.AVI;*.CVRV;*.MPG;*.MPEG;*.DivX;*.DV;*.M1V;*.M2V;*.M4V;*.MP2" +
                ";*.MP21;*.MP4;*.TS;*.VFW;*.WMV;* .XVID|All files (*.*)|*.*";
            this.ofd.Title = "Open a Video File";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::MovieInteractive2.Properties.Resources.EMU11;
            this.pictureBox1.Location = new System.Drawing.Point(47, 40);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(33, 33);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.usInputAVI_Click);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.usInputAVI_MouseEnter);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.usInputAVI_MouseLeave);
            // 
            // cvGrabber
            // 
            this.cvGrabber.Enabled = true;
            this.cvGrabber.Location = new System.Drawing.Point(93, 41);
            this.cvGrabber.Name = "cvGrabber";
            this.cvGrabber.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvGrabber.OcxState")));
            this.cvGrabber.Size = new System.Drawing.Size(32, 32);
            this.cvGrabber.TabIndex = 4;
            this.cvGrabber.ImageUpdated += new System.EventHandler(this.cvGrabber_ImageUpdated);
            // 
            // usInputAVI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cvGrabber);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Name = "usInputAVI";
            this.Size = new System.Drawing.Size(126, 105);
            this.Click += new System.EventHandler(this.usInputAVI_Click);
            this.MouseEnter += new System.EventHandler(this.usInputAVI_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.usInputAVI_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cvGrabber)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.PictureBox pictureBox1;
        private AxCVGRABBERLib.AxCVgrabber cvGrabber;


    }
}
