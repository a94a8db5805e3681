namespace CSAutoCalibration {
  partial class MainForm {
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.patternStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.uniformToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.asymmetricToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.patternContrastToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.whiteOnBlackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.blackOnWhiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panel1 = new System.Windows.Forms.Panel();
      this.axCVimage = new AxCVIMAGELib.AxCVimage();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.btnShowTransformation = new System.Windows.Forms.Button();
      this.btnCoefficientsToClipboard = new System.Windows.Forms.Button();
      this.btnShowCoefficients = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.nudPolynomOrder = new System.Windows.Forms.NumericUpDown();
      this.btnCalculate = new System.Windows.Forms.Button();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.btnRecalc = new System.Windows.Forms.Button();
      this.label5 = new System.Windows.Forms.Label();
      this.nudMinContrast = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.nudGridSpacing = new System.Windows.Forms.NumericUpDown();
      this.label4 = new System.Windows.Forms.Label();
      this.nudMaxRatio = new System.Windows.Forms.NumericUpDown();
      this.panel2 = new System.Windows.Forms.Panel();
      this.axCVdisplay = new AxCVDISPLAYLib.AxCVdisplay();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.menuStrip1.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.axCVimage)).BeginInit();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudPolynomOrder)).BeginInit();
      this.groupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudMinContrast)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudGridSpacing)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxRatio)).BeginInit();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay)).BeginInit();
      this.statusStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.patternStyleToolStripMenuItem,
            this.patternContrastToolStripMenuItem});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new System.Drawing.Size(984, 24);
      this.menuStrip1.TabIndex = 0;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveCalibrationToolStripMenuItem});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
      this.fileToolStripMenuItem.Text = "File";
      // 
      // openToolStripMenuItem
      // 
      this.openToolStripMenuItem.Name = "openToolStripMenuItem";
      this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
      this.openToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
      this.openToolStripMenuItem.Text = "Open Image...";
      this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
      // 
      // saveCalibrationToolStripMenuItem
      // 
      this.saveCalibrationToolStripMenuItem.Name = "saveCalibrationToolStripMenuItem";
      this.saveCalibrationToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.saveCalibrationToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
      this.saveCalibrationToolStripMenuItem.Text = "Save Calibration...";
      this.saveCalibrationToolStripMenuItem.Click += new System.EventHandler(this.saveCalibrationToolStripMenuItem_Click);
      // 
      // patternStyleToolStripMenuItem
      // 
      this.patternStyleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uniformToolStripMenuItem,
            this.asymmetricToolStripMenuItem});
      this.patternStyleToolStripMenuItem.Name = "patternStyleToolStripMenuItem";
      this.patternStyleToolStripMenuItem.Size = new System.Drawing.Size(85, 20);
      this.patternStyleToolStripMenuItem.Text = "Pattern Style";
      // 
      // uniformToolStripMenuItem
      // 
      this.uniformToolStripMenuItem.Checked = true;
      this.uniformToolStripMenuItem.CheckOnClick = true;
      this.uniformToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
      this.uniformToolStripMenuItem.Name = "uniformToolStripMenuItem";
      this.uniformToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
      this.uniformToolStripMenuItem.Text = "Uniform";
      this.uniformToolStripMenuItem.CheckedChanged += new System.EventHandler(this.patternStyleChanged);
      // 
      // asymmetricToolStripMenuItem
      // 
      this.asymmetricToolStripMenuItem.CheckOnClick = true;
      this.asymmetricToolStripMenuItem.Name = "asymmetricToolStripMenuItem";
      this.asymmetricToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
      this.asymmetricToolStripMenuItem.Text = "Asymmetric";
      this.asymmetricToolStripMenuItem.CheckedChanged += new System.EventHandler(this.patternStyleChanged);
      // 
      // patternContrastToolStripMenuItem
      // 
      this.patternContrastToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.whiteOnBlackToolStripMenuItem,
            this.blackOnWhiteToolStripMenuItem});
      this.patternContrastToolStripMenuItem.Name = "patternContrastToolStripMenuItem";
      this.patternContrastToolStripMenuItem.Size = new System.Drawing.Size(105, 20);
      this.patternContrastToolStripMenuItem.Text = "Pattern Contrast";
      // 
      // whiteOnBlackToolStripMenuItem
      // 
      this.whiteOnBlackToolStripMenuItem.CheckOnClick = true;
      this.whiteOnBlackToolStripMenuItem.Name = "whiteOnBlackToolStripMenuItem";
      this.whiteOnBlackToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
      this.whiteOnBlackToolStripMenuItem.Text = "White on Black";
      this.whiteOnBlackToolStripMenuItem.CheckedChanged += new System.EventHandler(this.patternContrastChanged);
      // 
      // blackOnWhiteToolStripMenuItem
      // 
      this.blackOnWhiteToolStripMenuItem.Checked = true;
      this.blackOnWhiteToolStripMenuItem.CheckOnClick = true;
      this.blackOnWhiteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
      this.blackOnWhiteToolStripMenuItem.Name = "blackOnWhiteToolStripMenuItem";
      this.blackOnWhiteToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
      this.blackOnWhiteToolStripMenuItem.Text = "Black on White";
      this.blackOnWhiteToolStripMenuItem.CheckedChanged += new System.EventHandler(this.patternContrastChanged);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.axCVimage);
      this.panel1.Controls.Add(this.groupBox1);
      this.panel1.Controls.Add(this.groupBox2);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel1.Location = new System.Drawing.Point(806, 24);
      this.panel1.Name = "panel1";
      this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
      this.panel1.Size = new System.Drawing.Size(178, 574);
      this.panel1.TabIndex = 1;
      // 
      // axCVimage
      // 
      this.axCVimage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.axCVimage.Enabled = true;
      this.axCVimage.Location = new System.Drawing.Point(146, 542);
      this.axCVimage.Name = "axCVimage";
      this.axCVimage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVimage.OcxState")));
      this.axCVimage.Size = new System.Drawing.Size(32, 32);
      this.axCVimage.TabIndex = 7;
      this.axCVimage.CVCError += new AxCVIMAGELib._DCVimageEvents_CVCErrorEventHandler(this.axCVimage_CVCError);
      this.axCVimage.ImageUpdated += new System.EventHandler(this.axCVimage_ImageUpdated);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.btnShowTransformation);
      this.groupBox1.Controls.Add(this.btnCoefficientsToClipboard);
      this.groupBox1.Controls.Add(this.btnShowCoefficients);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.nudPolynomOrder);
      this.groupBox1.Controls.Add(this.btnCalculate);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBox1.Location = new System.Drawing.Point(0, 129);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(172, 165);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Transformation Generation";
      // 
      // btnShowTransformation
      // 
      this.btnShowTransformation.Location = new System.Drawing.Point(6, 132);
      this.btnShowTransformation.Name = "btnShowTransformation";
      this.btnShowTransformation.Size = new System.Drawing.Size(158, 23);
      this.btnShowTransformation.TabIndex = 16;
      this.btnShowTransformation.Text = "Show Transformation";
      this.btnShowTransformation.UseVisualStyleBackColor = true;
      this.btnShowTransformation.Click += new System.EventHandler(this.btnShowTransformation_Click);
      // 
      // btnCoefficientsToClipboard
      // 
      this.btnCoefficientsToClipboard.Location = new System.Drawing.Point(6, 103);
      this.btnCoefficientsToClipboard.Name = "btnCoefficientsToClipboard";
      this.btnCoefficientsToClipboard.Size = new System.Drawing.Size(158, 23);
      this.btnCoefficientsToClipboard.TabIndex = 15;
      this.btnCoefficientsToClipboard.Text = "Copy Coefficients";
      this.btnCoefficientsToClipboard.UseVisualStyleBackColor = true;
      this.btnCoefficientsToClipboard.Click += new System.EventHandler(this.btnCoefficientsToClipboard_Click);
      // 
      // btnShowCoefficients
      // 
      this.btnShowCoefficients.Location = new System.Drawing.Point(6, 74);
      this.btnShowCoefficients.Name = "btnShowCoefficients";
      this.btnShowCoefficients.Size = new System.Drawing.Size(158, 23);
      this.btnShowCoefficients.TabIndex = 14;
      this.btnShowCoefficients.Text = "Show Coefficients";
      this.btnShowCoefficients.UseVisualStyleBackColor = true;
      this.btnShowCoefficients.Click += new System.EventHandler(this.btnShowCoefficients_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(9, 21);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(86, 13);
      this.label1.TabIndex = 13;
      this.label1.Text = "Polynomial Order";
      // 
      // nudPolynomOrder
      // 
      this.nudPolynomOrder.Location = new System.Drawing.Point(103, 19);
      this.nudPolynomOrder.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.nudPolynomOrder.Name = "nudPolynomOrder";
      this.nudPolynomOrder.Size = new System.Drawing.Size(61, 20);
      this.nudPolynomOrder.TabIndex = 12;
      this.nudPolynomOrder.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nudPolynomOrder.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
      // 
      // btnCalculate
      // 
      this.btnCalculate.Location = new System.Drawing.Point(6, 45);
      this.btnCalculate.Name = "btnCalculate";
      this.btnCalculate.Size = new System.Drawing.Size(158, 23);
      this.btnCalculate.TabIndex = 11;
      this.btnCalculate.Text = "Calculate";
      this.btnCalculate.UseVisualStyleBackColor = true;
      this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.btnRecalc);
      this.groupBox2.Controls.Add(this.label5);
      this.groupBox2.Controls.Add(this.nudMinContrast);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.nudGridSpacing);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.nudMaxRatio);
      this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBox2.Location = new System.Drawing.Point(0, 0);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(172, 129);
      this.groupBox2.TabIndex = 6;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Extraction Parameters";
      // 
      // btnRecalc
      // 
      this.btnRecalc.Location = new System.Drawing.Point(6, 97);
      this.btnRecalc.Name = "btnRecalc";
      this.btnRecalc.Size = new System.Drawing.Size(158, 23);
      this.btnRecalc.TabIndex = 10;
      this.btnRecalc.Text = "Recalculate";
      this.btnRecalc.UseVisualStyleBackColor = true;
      this.btnRecalc.Click += new System.EventHandler(this.btnRecalc_Click);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(9, 47);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(90, 13);
      this.label5.TabIndex = 9;
      this.label5.Text = "Minimum Contrast";
      // 
      // nudMinContrast
      // 
      this.nudMinContrast.Location = new System.Drawing.Point(103, 45);
      this.nudMinContrast.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
      this.nudMinContrast.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
      this.nudMinContrast.Name = "nudMinContrast";
      this.nudMinContrast.Size = new System.Drawing.Size(61, 20);
      this.nudMinContrast.TabIndex = 8;
      this.nudMinContrast.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nudMinContrast.Value = new decimal(new int[] {
            64,
            0,
            0,
            0});
      this.nudMinContrast.ValueChanged += new System.EventHandler(this.parameterChanged);
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(9, 21);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(68, 13);
      this.label3.TabIndex = 7;
      this.label3.Text = "Grid Spacing";
      // 
      // nudGridSpacing
      // 
      this.nudGridSpacing.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.nudGridSpacing.Location = new System.Drawing.Point(103, 19);
      this.nudGridSpacing.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
      this.nudGridSpacing.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.nudGridSpacing.Name = "nudGridSpacing";
      this.nudGridSpacing.Size = new System.Drawing.Size(61, 20);
      this.nudGridSpacing.TabIndex = 6;
      this.nudGridSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nudGridSpacing.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
      this.nudGridSpacing.ValueChanged += new System.EventHandler(this.parameterChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(9, 73);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(79, 13);
      this.label4.TabIndex = 1;
      this.label4.Text = "Maximum Ratio";
      // 
      // nudMaxRatio
      // 
      this.nudMaxRatio.DecimalPlaces = 2;
      this.nudMaxRatio.Increment = new decimal(new int[] {
            5,
            0,
            0,
            131072});
      this.nudMaxRatio.Location = new System.Drawing.Point(103, 71);
      this.nudMaxRatio.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
      this.nudMaxRatio.Minimum = new decimal(new int[] {
            15,
            0,
            0,
            65536});
      this.nudMaxRatio.Name = "nudMaxRatio";
      this.nudMaxRatio.Size = new System.Drawing.Size(61, 20);
      this.nudMaxRatio.TabIndex = 0;
      this.nudMaxRatio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nudMaxRatio.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
      this.nudMaxRatio.ValueChanged += new System.EventHandler(this.parameterChanged);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.axCVdisplay);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 24);
      this.panel2.Name = "panel2";
      this.panel2.Padding = new System.Windows.Forms.Padding(6);
      this.panel2.Size = new System.Drawing.Size(806, 574);
      this.panel2.TabIndex = 2;
      // 
      // axCVdisplay
      // 
      this.axCVdisplay.Dock = System.Windows.Forms.DockStyle.Fill;
      this.axCVdisplay.Location = new System.Drawing.Point(6, 6);
      this.axCVdisplay.Name = "axCVdisplay";
      this.axCVdisplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay.OcxState")));
      this.axCVdisplay.Size = new System.Drawing.Size(794, 562);
      this.axCVdisplay.TabIndex = 0;
      this.axCVdisplay.AreaDraged += new System.EventHandler(this.axCVdisplay_AreaDraged);
      this.axCVdisplay.CVCError += new AxCVDISPLAYLib._DCVdisplayEvents_CVCErrorEventHandler(this.axCVdisplay_CVCError);
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripProgressBar});
      this.statusStrip1.Location = new System.Drawing.Point(0, 598);
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.Size = new System.Drawing.Size(984, 22);
      this.statusStrip1.TabIndex = 3;
      this.statusStrip1.Text = "statusStrip1";
      // 
      // toolStripStatusLabel
      // 
      this.toolStripStatusLabel.Name = "toolStripStatusLabel";
      this.toolStripStatusLabel.Size = new System.Drawing.Size(42, 17);
      this.toolStripStatusLabel.Text = "Ready.";
      // 
      // toolStripProgressBar
      // 
      this.toolStripProgressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.toolStripProgressBar.Name = "toolStripProgressBar";
      this.toolStripProgressBar.Size = new System.Drawing.Size(100, 16);
      this.toolStripProgressBar.Visible = false;
      // 
      // saveFileDialog
      // 
      this.saveFileDialog.Filter = "Non linear transformations (*.nlt)|*.nlt|All files (*.*)|*.*";
      this.saveFileDialog.Title = "Save non-linear transformation";
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(984, 620);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.menuStrip1);
      this.Controls.Add(this.statusStrip1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "MainForm";
      this.Text = "C# Auto Calibration";
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.axCVimage)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudPolynomOrder)).EndInit();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudMinContrast)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudGridSpacing)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nudMaxRatio)).EndInit();
      this.panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay)).EndInit();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem patternStyleToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem uniformToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem asymmetricToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem patternContrastToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem whiteOnBlackToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem blackOnWhiteToolStripMenuItem;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private AxCVDISPLAYLib.AxCVdisplay axCVdisplay;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.NumericUpDown nudMaxRatio;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.NumericUpDown nudMinContrast;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown nudGridSpacing;
    private System.Windows.Forms.ToolStripMenuItem saveCalibrationToolStripMenuItem;
    private System.Windows.Forms.Button btnRecalc;
    private AxCVIMAGELib.AxCVimage axCVimage;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
    private System.Windows.Forms.Button btnCalculate;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown nudPolynomOrder;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
    private System.Windows.Forms.Button btnShowCoefficients;
    private System.Windows.Forms.Button btnShowTransformation;
    private System.Windows.Forms.Button btnCoefficientsToClipboard;
    private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
  }
}
