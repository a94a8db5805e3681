using System.Windows.Forms;
namespace CSPseudoColorMultiThreading
{
    partial class MainForm
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panelDisplay = new System.Windows.Forms.Panel();
            this.axCVdisplay = new AxCVDISPLAYLib.AxCVdisplay();
            this.panelMenu = new System.Windows.Forms.Panel();
            this.axCVimage = new AxCVIMAGELib.AxCVimage();
            this.groupBoxProcessing = new System.Windows.Forms.GroupBox();
            this.checkBoxGrab = new System.Windows.Forms.CheckBox();
            this.labelProcTime = new System.Windows.Forms.Label();
            this.labelProcTimeText = new System.Windows.Forms.Label();
            this.buttonProcess = new System.Windows.Forms.Button();
            this.groupBoxSelectLUT = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.axCVdisplayLUT2 = new AxCVDISPLAYLib.AxCVdisplay();
            this.axCVdisplayLUT1 = new AxCVDISPLAYLib.AxCVdisplay();
            this.radioButtonLUT2 = new System.Windows.Forms.RadioButton();
            this.radioButtonLUT1 = new System.Windows.Forms.RadioButton();
            this.groupBoxFileOptions = new System.Windows.Forms.GroupBox();
            this.buttonSaveImage = new System.Windows.Forms.Button();
            this.buttonLoadImage = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker3 = new System.ComponentModel.BackgroundWorker();
            this.panelDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay)).BeginInit();
            this.panelMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVimage)).BeginInit();
            this.groupBoxProcessing.SuspendLayout();
            this.groupBoxSelectLUT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplayLUT2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplayLUT1)).BeginInit();
            this.groupBoxFileOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDisplay
            // 
            this.panelDisplay.Controls.Add(this.axCVdisplay);
            this.panelDisplay.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelDisplay.Location = new System.Drawing.Point(236, 0);
            this.panelDisplay.MinimumSize = new System.Drawing.Size(659, 607);
            this.panelDisplay.Name = "panelDisplay";
            this.panelDisplay.Padding = new System.Windows.Forms.Padding(5);
            this.panelDisplay.Size = new System.Drawing.Size(659, 607);
            this.panelDisplay.TabIndex = 0;
            // 
            // axCVdisplay
            // 
            this.axCVdisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axCVdisplay.Location = new System.Drawing.Point(5, 5);
            this.axCVdisplay.Name = "axCVdisplay";
            this.axCVdisplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay.OcxState")));
            this.axCVdisplay.Size = new System.Drawing.Size(649, 597);
            this.axCVdisplay.TabIndex = 0;
            // 
            // panelMenu
            // 
            this.panelMenu.Controls.Add(this.axCVimage);
            this.panelMenu.Controls.Add(this.groupBoxProcessing);
            this.panelMenu.Controls.Add(this.groupBoxSelectLUT);
            this.panelMenu.Controls.Add(this.groupBoxFileOptions);
            this.panelMenu.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMenu.Location = new System.Drawing.Point(0, 0);
            this.panelMenu.Margin = new System.Windows.Forms.Padding(5);
            this.panelMenu.MaximumSize = new System.Drawing.Size(229, 0);
            this.panelMenu.MinimumSize = new System.Drawing.Size(229, 605);
            this.panelMenu.Name = "panelMenu";
            this.panelMenu.Padding = new System.Windows.Forms.Padding(5);
            this.panelMenu.Size = new System.Drawing.Size(229, 607);
            this.panelMenu.TabIndex = 0;
            // 
            // axCVimage
            // 
            this.axCVimage.Enabled = true;
            this.axCVimage.Location = new System.Drawing.Point(8, 563);
            this.axCVimage.Name = "axCVimage";
            this.axCVimage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVimage.OcxState")));
            this.axCVimage.Size = new System.Drawing.Size(32, 32);
            this.axCVimage.TabIndex = 4;
            this.axCVimage.ImageUpdated += new System.EventHandler(this.axCVimage_ImageUpdated);
            this.axCVimage.ImageSnaped += new System.EventHandler(this.axCVimage1_ImageSnaped);
            // 
            // groupBoxProcessing
            // 
            this.groupBoxProcessing.Controls.Add(this.checkBoxGrab);
            this.groupBoxProcessing.Controls.Add(this.labelProcTime);
            this.groupBoxProcessing.Controls.Add(this.labelProcTimeText);
            this.groupBoxProcessing.Controls.Add(this.buttonProcess);
            this.groupBoxProcessing.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxProcessing.Location = new System.Drawing.Point(5, 210);
            this.groupBoxProcessing.MinimumSize = new System.Drawing.Size(219, 95);
            this.groupBoxProcessing.Name = "groupBoxProcessing";
            this.groupBoxProcessing.Size = new System.Drawing.Size(219, 117);
            this.groupBoxProcessing.TabIndex = 3;
            this.groupBoxProcessing.TabStop = false;
            this.groupBoxProcessing.Text = "Processing";
            // 
            // checkBoxGrab
            // 
            this.checkBoxGrab.AutoSize = true;
            this.checkBoxGrab.Location = new System.Drawing.Point(11, 57);
            this.checkBoxGrab.Name = "checkBoxGrab";
            this.checkBoxGrab.Size = new System.Drawing.Size(49, 17);
            this.checkBoxGrab.TabIndex = 3;
            this.checkBoxGrab.Text = "Grab";
            this.checkBoxGrab.UseVisualStyleBackColor = true;
            this.checkBoxGrab.CheckedChanged += new System.EventHandler(this.checkBoxGrab_CheckedChanged);
            // 
            // labelProcTime
            // 
            this.labelProcTime.AutoSize = true;
            this.labelProcTime.Location = new System.Drawing.Point(99, 86);
            this.labelProcTime.Name = "labelProcTime";
            this.labelProcTime.Size = new System.Drawing.Size(31, 13);
            this.labelProcTime.TabIndex = 2;
            this.labelProcTime.Text = "[n.a.]";
            // 
            // labelProcTimeText
            // 
            this.labelProcTimeText.AutoSize = true;
            this.labelProcTimeText.Location = new System.Drawing.Point(8, 86);
            this.labelProcTimeText.Name = "labelProcTimeText";
            this.labelProcTimeText.Size = new System.Drawing.Size(84, 13);
            this.labelProcTimeText.TabIndex = 1;
            this.labelProcTimeText.Text = "Processing time:";
            // 
            // buttonProcess
            // 
            this.buttonProcess.Location = new System.Drawing.Point(8, 20);
            this.buttonProcess.Name = "buttonProcess";
            this.buttonProcess.Size = new System.Drawing.Size(115, 23);
            this.buttonProcess.TabIndex = 0;
            this.buttonProcess.Text = "Process";
            this.buttonProcess.UseVisualStyleBackColor = true;
            this.buttonProcess.Click += new System.EventHandler(this.buttonProcess_Click);
            // 
            // groupBoxSelectLUT
            // 
            this.groupBoxSelectLUT.Controls.Add(this.label2);
            this.groupBoxSelectLUT.Controls.Add(this.label1);
            this.groupBoxSelectLUT.Controls.Add(this.axCVdisplayLUT2);
            this.groupBoxSelectLUT.Controls.Add(this.axCVdisplayLUT1);
            this.groupBoxSelectLUT.Controls.Add(this.radioButtonLUT2);
            this.groupBoxSelectLUT.Controls.Add(this.radioButtonLUT1);
            this.groupBoxSelectLUT.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxSelectLUT.Location = new System.Drawing.Point(5, 100);
            this.groupBoxSelectLUT.MinimumSize = new System.Drawing.Size(219, 110);
            this.groupBoxSelectLUT.Name = "groupBoxSelectLUT";
            this.groupBoxSelectLUT.Size = new System.Drawing.Size(219, 110);
            this.groupBoxSelectLUT.TabIndex = 5;
            this.groupBoxSelectLUT.TabStop = false;
            this.groupBoxSelectLUT.Text = "Select LUT";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(186, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "max";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "min";
            // 
            // axCVdisplayLUT2
            // 
            this.axCVdisplayLUT2.Location = new System.Drawing.Point(68, 75);
            this.axCVdisplayLUT2.Name = "axCVdisplayLUT2";
            this.axCVdisplayLUT2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplayLUT2.OcxState")));
            this.axCVdisplayLUT2.Size = new System.Drawing.Size(144, 17);
            this.axCVdisplayLUT2.TabIndex = 7;
            // 
            // axCVdisplayLUT1
            // 
            this.axCVdisplayLUT1.Location = new System.Drawing.Point(68, 39);
            this.axCVdisplayLUT1.Name = "axCVdisplayLUT1";
            this.axCVdisplayLUT1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplayLUT1.OcxState")));
            this.axCVdisplayLUT1.Size = new System.Drawing.Size(144, 17);
            this.axCVdisplayLUT1.TabIndex = 6;
            // 
            // radioButtonLUT2
            // 
            this.radioButtonLUT2.AutoSize = true;
            this.radioButtonLUT2.Location = new System.Drawing.Point(8, 75);
            this.radioButtonLUT2.Name = "radioButtonLUT2";
            this.radioButtonLUT2.Size = new System.Drawing.Size(55, 17);
            this.radioButtonLUT2.TabIndex = 5;
            this.radioButtonLUT2.Text = "LUT 2";
            this.radioButtonLUT2.UseVisualStyleBackColor = true;
            // 
            // radioButtonLUT1
            // 
            this.radioButtonLUT1.AutoSize = true;
            this.radioButtonLUT1.Checked = true;
            this.radioButtonLUT1.Location = new System.Drawing.Point(7, 39);
            this.radioButtonLUT1.Name = "radioButtonLUT1";
            this.radioButtonLUT1.Size = new System.Drawing.Size(55, 17);
            this.radioButtonLUT1.TabIndex = 4;
            this.radioButtonLUT1.TabStop = true;
            this.radioButtonLUT1.Text = "LUT 1";
            this.radioButtonLUT1.UseVisualStyleBackColor = true;
            // 
            // groupBoxFileOptions
            // 
            this.groupBoxFileOptions.Controls.Add(this.buttonSaveImage);
            this.groupBoxFileOptions.Controls.Add(this.buttonLoadImage);
            this.groupBoxFileOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxFileOptions.Location = new System.Drawing.Point(5, 5);
            this.groupBoxFileOptions.MinimumSize = new System.Drawing.Size(219, 95);
            this.groupBoxFileOptions.Name = "groupBoxFileOptions";
            this.groupBoxFileOptions.Size = new System.Drawing.Size(219, 95);
            this.groupBoxFileOptions.TabIndex = 2;
            this.groupBoxFileOptions.TabStop = false;
            this.groupBoxFileOptions.Text = "File Options";
            // 
            // buttonSaveImage
            // 
            this.buttonSaveImage.Location = new System.Drawing.Point(6, 59);
            this.buttonSaveImage.Name = "buttonSaveImage";
            this.buttonSaveImage.Size = new System.Drawing.Size(117, 23);
            this.buttonSaveImage.TabIndex = 2;
            this.buttonSaveImage.Text = "Save Image";
            this.buttonSaveImage.UseVisualStyleBackColor = true;
            this.buttonSaveImage.Click += new System.EventHandler(this.buttonSaveImage_Click);
            // 
            // buttonLoadImage
            // 
            this.buttonLoadImage.Location = new System.Drawing.Point(6, 19);
            this.buttonLoadImage.Name = "buttonLoadImage";
            this.buttonLoadImage.Size = new System.Drawing.Size(117, 23);
            this.buttonLoadImage.TabIndex = 1;
            this.buttonLoadImage.Text = "Load Image";
            this.buttonLoadImage.UseVisualStyleBackColor = true;
            this.buttonLoadImage.Click += new System.EventHandler(this.buttonLoadImage_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            // 
            // backgroundWorker3
            // 
            this.backgroundWorker3.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(895, 607);
            this.Controls.Add(this.panelMenu);
            this.Controls.Add(this.panelDisplay);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(911, 645);
            this.Name = "MainForm";
            this.Text = "CSPseudoColorMultiThreading";
            this.panelDisplay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay)).EndInit();
            this.panelMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axCVimage)).EndInit();
            this.groupBoxProcessing.ResumeLayout(false);
            this.groupBoxProcessing.PerformLayout();
            this.groupBoxSelectLUT.ResumeLayout(false);
            this.groupBoxSelectLUT.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplayLUT2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplayLUT1)).EndInit();
            this.groupBoxFileOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Panel panelDisplay;
        private Panel panelMenu;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay;
        private Button buttonLoadImage;
        private GroupBox groupBoxFileOptions;
        private Button buttonSaveImage;
        private GroupBox groupBoxProcessing;
        private Button buttonProcess;
        private AxCVIMAGELib.AxCVimage axCVimage;
        private GroupBox groupBoxSelectLUT;
        private RadioButton radioButtonLUT2;
        private RadioButton radioButtonLUT1;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplayLUT1;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplayLUT2;
        private Label labelProcTime;
        private Label labelProcTimeText;
        private Label label2;
        private Label label1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        private System.ComponentModel.BackgroundWorker backgroundWorker3;
        private CheckBox checkBoxGrab;
    }
}
