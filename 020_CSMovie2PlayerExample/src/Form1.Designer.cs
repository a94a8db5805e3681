namespace CSMovie2PlayerExample
{
    partial class Form1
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
            if (m_MetaDataCallbackCookie != System.IntPtr.Zero)
            {
                Cvb.Driver.INotify.NOUnregister(m_cvImage.Image, m_MetaDataCallbackCookie);
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.m_cvDisplay = new AxCVDISPLAYLib.AxCVdisplay();
            this.m_btnLoad = new System.Windows.Forms.Button();
            this.m_btnSave = new System.Windows.Forms.Button();
            this.m_btnSnap = new System.Windows.Forms.Button();
            this.m_cbGrab = new System.Windows.Forms.CheckBox();
            this.m_btnProperties = new System.Windows.Forms.Button();
            this.m_cvGrabber = new AxCVGRABBERLib.AxCVgrabber();
            this.m_cvImage = new AxCVIMAGELib.AxCVimage();
            this.label1 = new System.Windows.Forms.Label();
            this._MetaDataTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_cvDisplay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cvGrabber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cvImage)).BeginInit();
            this.SuspendLayout();
            // 
            // m_cvDisplay
            // 
            this.m_cvDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cvDisplay.Location = new System.Drawing.Point(12, 41);
            this.m_cvDisplay.Name = "m_cvDisplay";
            this.m_cvDisplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvDisplay.OcxState")));
            this.m_cvDisplay.Size = new System.Drawing.Size(390, 301);
            this.m_cvDisplay.TabIndex = 0;
            this.m_cvDisplay.CVCError += new AxCVDISPLAYLib._DCVdisplayEvents_CVCErrorEventHandler(this.m_cvDisplay_CVCError);
            // 
            // m_btnLoad
            // 
            this.m_btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnLoad.Location = new System.Drawing.Point(408, 12);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.Size = new System.Drawing.Size(84, 23);
            this.m_btnLoad.TabIndex = 1;
            this.m_btnLoad.Text = "Load Video...";
            this.m_btnLoad.UseVisualStyleBackColor = true;
            this.m_btnLoad.Click += new System.EventHandler(this.m_btnLoad_Click);
            // 
            // m_btnSave
            // 
            this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSave.Location = new System.Drawing.Point(408, 41);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(84, 23);
            this.m_btnSave.TabIndex = 2;
            this.m_btnSave.Text = "Save Image...";
            this.m_btnSave.UseVisualStyleBackColor = true;
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // m_btnSnap
            // 
            this.m_btnSnap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSnap.Location = new System.Drawing.Point(408, 70);
            this.m_btnSnap.Name = "m_btnSnap";
            this.m_btnSnap.Size = new System.Drawing.Size(84, 23);
            this.m_btnSnap.TabIndex = 3;
            this.m_btnSnap.Text = "Snap";
            this.m_btnSnap.UseVisualStyleBackColor = true;
            this.m_btnSnap.Click += new System.EventHandler(this.m_btnSnap_Click);
            // 
            // m_cbGrab
            // 
            this.m_cbGrab.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cbGrab.AutoSize = true;
            this.m_cbGrab.Location = new System.Drawing.Point(409, 99);
            this.m_cbGrab.Name = "m_cbGrab";
            this.m_cbGrab.Size = new System.Drawing.Size(49, 17);
            this.m_cbGrab.TabIndex = 4;
            this.m_cbGrab.Text = "Grab";
            this.m_cbGrab.UseVisualStyleBackColor = true;
            this.m_cbGrab.CheckedChanged += new System.EventHandler(this.m_cbGrab_CheckedChanged);
            // 
            // m_btnProperties
            // 
            this.m_btnProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnProperties.Location = new System.Drawing.Point(408, 323);
            this.m_btnProperties.Name = "m_btnProperties";
            this.m_btnProperties.Size = new System.Drawing.Size(84, 40);
            this.m_btnProperties.TabIndex = 7;
            this.m_btnProperties.Text = "Grabber Properties...";
            this.m_btnProperties.UseVisualStyleBackColor = true;
            this.m_btnProperties.Click += new System.EventHandler(this.m_btnProperties_Click);
            // 
            // m_cvGrabber
            // 
            this.m_cvGrabber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cvGrabber.Enabled = true;
            this.m_cvGrabber.Location = new System.Drawing.Point(464, 237);
            this.m_cvGrabber.Name = "m_cvGrabber";
            this.m_cvGrabber.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvGrabber.OcxState")));
            this.m_cvGrabber.Size = new System.Drawing.Size(32, 32);
            this.m_cvGrabber.TabIndex = 8;
            this.m_cvGrabber.ImageUpdated += new System.EventHandler(this.m_cvGrabber_ImageUpdated);
            this.m_cvGrabber.CVCError += new AxCVGRABBERLib._DCVgrabberEvents_CVCErrorEventHandler(this.m_cvGrabber_CVCError);
            // 
            // m_cvImage
            // 
            this.m_cvImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cvImage.Enabled = true;
            this.m_cvImage.Location = new System.Drawing.Point(408, 237);
            this.m_cvImage.Name = "m_cvImage";
            this.m_cvImage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_cvImage.OcxState")));
            this.m_cvImage.Size = new System.Drawing.Size(32, 32);
            this.m_cvImage.TabIndex = 9;
            this.m_cvImage.ImageSnaped += new System.EventHandler(this.m_cvImage_ImageSnaped);
            this.m_cvImage.ImageUpdated += new System.EventHandler(this.m_cvImage_ImageUpdated);
            this.m_cvImage.CVCError += new AxCVIMAGELib._DCVimageEvents_CVCErrorEventHandler(this.m_cvImage_CVCError);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 350);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "MetaData: ";
            // 
            // _MetaDataTextBox
            // 
            this._MetaDataTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._MetaDataTextBox.Location = new System.Drawing.Point(78, 348);
            this._MetaDataTextBox.Name = "_MetaDataTextBox";
            this._MetaDataTextBox.ReadOnly = true;
            this._MetaDataTextBox.Size = new System.Drawing.Size(324, 20);
            this._MetaDataTextBox.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(390, 29);
            this.label2.TabIndex = 12;
            this.label2.Text = "This Demo shows how to get the MetaData from an AVI-file which has MetaData record" +
                "ed with Movie2. Open your recorded AVI-file to see your MetaData.";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 375);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._MetaDataTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_cvImage);
            this.Controls.Add(this.m_cvGrabber);
            this.Controls.Add(this.m_btnProperties);
            this.Controls.Add(this.m_cbGrab);
            this.Controls.Add(this.m_btnSnap);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_btnLoad);
            this.Controls.Add(this.m_cvDisplay);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "C# CVB Application: CSMovie2PlayerExample";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_cvDisplay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cvGrabber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cvImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AxCVDISPLAYLib.AxCVdisplay m_cvDisplay;
        private System.Windows.Forms.Button m_btnLoad;
        private System.Windows.Forms.Button m_btnSave;
        private System.Windows.Forms.Button m_btnSnap;
        private System.Windows.Forms.CheckBox m_cbGrab;
        private System.Windows.Forms.Button m_btnProperties;
        private AxCVGRABBERLib.AxCVgrabber m_cvGrabber;
        private AxCVIMAGELib.AxCVimage m_cvImage;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _MetaDataTextBox;
        private System.Windows.Forms.Label label2;
    }
}
