using System;
using System.Collections.Generic;

namespace CSEllipseFit
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panelControl = new System.Windows.Forms.Panel();
            this.panelEllipse = new System.Windows.Forms.Panel();
            this.labelMajor = new System.Windows.Forms.Label();
            this.labelMinor = new System.Windows.Forms.Label();
            this.labelOvality = new System.Windows.Forms.Label();
            this.tbRot = new System.Windows.Forms.TextBox();
            this.tbOvality = new System.Windows.Forms.TextBox();
            this.labelRot = new System.Windows.Forms.Label();
            this.tbMinorAxis = new System.Windows.Forms.TextBox();
            this.tbMajorAxis = new System.Windows.Forms.TextBox();
            this.labelEdgeMethod = new System.Windows.Forms.Label();
            this.cbEdgeThresh = new System.Windows.Forms.CheckBox();
            this.cbCircleEllipse = new System.Windows.Forms.ComboBox();
            this.labelCircleEllipse = new System.Windows.Forms.Label();
            this.labelEdgePol = new System.Windows.Forms.Label();
            this.cbEdgeMethod = new System.Windows.Forms.ComboBox();
            this.cbEdgePolarity = new System.Windows.Forms.ComboBox();
            this.labelSettings = new System.Windows.Forms.Label();
            this.labelResults = new System.Windows.Forms.Label();
            this.tbEllipseCenterY = new System.Windows.Forms.TextBox();
            this.tbEllipseCenterX = new System.Windows.Forms.TextBox();
            this.tbDiameter = new System.Windows.Forms.TextBox();
            this.btnFitConicSection = new System.Windows.Forms.Button();
            this.labelCalcCenterY = new System.Windows.Forms.Label();
            this.labelCalcCenterX = new System.Windows.Forms.Label();
            this.labelDiameter = new System.Windows.Forms.Label();
            this.nudRotation = new System.Windows.Forms.NumericUpDown();
            this.labelRotation = new System.Windows.Forms.Label();
            this.nudEdgeThresh = new System.Windows.Forms.NumericUpDown();
            this.labelCenterY = new System.Windows.Forms.Label();
            this.labelCenter = new System.Windows.Forms.Label();
            this.nudCenterX = new System.Windows.Forms.NumericUpDown();
            this.nudCenterY = new System.Windows.Forms.NumericUpDown();
            this.nudRectWidth = new System.Windows.Forms.NumericUpDown();
            this.labelRectWidth = new System.Windows.Forms.Label();
            this.labelRectLength = new System.Windows.Forms.Label();
            this.labelRadius = new System.Windows.Forms.Label();
            this.labelRectCount = new System.Windows.Forms.Label();
            this.nudRectLength = new System.Windows.Forms.NumericUpDown();
            this.nudRadius = new System.Windows.Forms.NumericUpDown();
            this.nudRectCount = new System.Windows.Forms.NumericUpDown();
            this.checkBoxGrab = new System.Windows.Forms.CheckBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this._image = new AxCVIMAGELib.AxCVimage();
            this.panel1 = new System.Windows.Forms.Panel();
            this._display = new AxCVDISPLAYLib.AxCVdisplay();
            this.panel2 = new System.Windows.Forms.Panel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelControl.SuspendLayout();
            this.panelEllipse.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEdgeThresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCenterX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCenterY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRectWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRectLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRectCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._image)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._display)).BeginInit();
            this.panel2.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl
            // 
            this.panelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl.Controls.Add(this.panelEllipse);
            this.panelControl.Controls.Add(this.labelEdgeMethod);
            this.panelControl.Controls.Add(this.cbEdgeThresh);
            this.panelControl.Controls.Add(this.cbCircleEllipse);
            this.panelControl.Controls.Add(this.labelCircleEllipse);
            this.panelControl.Controls.Add(this.labelEdgePol);
            this.panelControl.Controls.Add(this.cbEdgeMethod);
            this.panelControl.Controls.Add(this.cbEdgePolarity);
            this.panelControl.Controls.Add(this.labelSettings);
            this.panelControl.Controls.Add(this.labelResults);
            this.panelControl.Controls.Add(this.tbEllipseCenterY);
            this.panelControl.Controls.Add(this.tbEllipseCenterX);
            this.panelControl.Controls.Add(this.tbDiameter);
            this.panelControl.Controls.Add(this.btnFitConicSection);
            this.panelControl.Controls.Add(this.labelCalcCenterY);
            this.panelControl.Controls.Add(this.labelCalcCenterX);
            this.panelControl.Controls.Add(this.labelDiameter);
            this.panelControl.Controls.Add(this.nudRotation);
            this.panelControl.Controls.Add(this.labelRotation);
            this.panelControl.Controls.Add(this.nudEdgeThresh);
            this.panelControl.Controls.Add(this.labelCenterY);
            this.panelControl.Controls.Add(this.labelCenter);
            this.panelControl.Controls.Add(this.nudCenterX);
            this.panelControl.Controls.Add(this.nudCenterY);
            this.panelControl.Controls.Add(this.nudRectWidth);
            this.panelControl.Controls.Add(this.labelRectWidth);
            this.panelControl.Controls.Add(this.labelRectLength);
            this.panelControl.Controls.Add(this.labelRadius);
            this.panelControl.Controls.Add(this.labelRectCount);
            this.panelControl.Controls.Add(this.nudRectLength);
            this.panelControl.Controls.Add(this.nudRadius);
            this.panelControl.Controls.Add(this.nudRectCount);
            this.panelControl.Controls.Add(this.checkBoxGrab);
            this.panelControl.Controls.Add(this.btnOpen);
            this.panelControl.Controls.Add(this._image);
            this.panelControl.Location = new System.Drawing.Point(781, 0);
            this.panelControl.Name = "panelControl";
            this.panelControl.Size = new System.Drawing.Size(203, 712);
            this.panelControl.TabIndex = 0;
            // 
            // panelEllipse
            // 
            this.panelEllipse.Controls.Add(this.labelMajor);
            this.panelEllipse.Controls.Add(this.labelMinor);
            this.panelEllipse.Controls.Add(this.labelOvality);
            this.panelEllipse.Controls.Add(this.tbRot);
            this.panelEllipse.Controls.Add(this.tbOvality);
            this.panelEllipse.Controls.Add(this.labelRot);
            this.panelEllipse.Controls.Add(this.tbMinorAxis);
            this.panelEllipse.Controls.Add(this.tbMajorAxis);
            this.panelEllipse.Location = new System.Drawing.Point(20, 502);
            this.panelEllipse.Name = "panelEllipse";
            this.panelEllipse.Size = new System.Drawing.Size(161, 112);
            this.panelEllipse.TabIndex = 97;
            // 
            // labelMajor
            // 
            this.labelMajor.AutoSize = true;
            this.labelMajor.Location = new System.Drawing.Point(11, 8);
            this.labelMajor.Name = "labelMajor";
            this.labelMajor.Size = new System.Drawing.Size(81, 13);
            this.labelMajor.TabIndex = 77;
            this.labelMajor.Text = "Semi-Major Axis";
            // 
            // labelMinor
            // 
            this.labelMinor.AutoSize = true;
            this.labelMinor.Location = new System.Drawing.Point(11, 34);
            this.labelMinor.Name = "labelMinor";
            this.labelMinor.Size = new System.Drawing.Size(81, 13);
            this.labelMinor.TabIndex = 77;
            this.labelMinor.Text = "Semi-Minor Axis";
            // 
            // labelOvality
            // 
            this.labelOvality.AutoSize = true;
            this.labelOvality.Location = new System.Drawing.Point(52, 60);
            this.labelOvality.Name = "labelOvality";
            this.labelOvality.Size = new System.Drawing.Size(39, 13);
            this.labelOvality.TabIndex = 79;
            this.labelOvality.Text = "Ovality";
            // 
            // tbRot
            // 
            this.tbRot.Location = new System.Drawing.Point(97, 83);
            this.tbRot.Name = "tbRot";
            this.tbRot.ReadOnly = true;
            this.tbRot.Size = new System.Drawing.Size(61, 20);
            this.tbRot.TabIndex = 94;
            // 
            // tbOvality
            // 
            this.tbOvality.Location = new System.Drawing.Point(97, 57);
            this.tbOvality.Name = "tbOvality";
            this.tbOvality.ReadOnly = true;
            this.tbOvality.Size = new System.Drawing.Size(61, 20);
            this.tbOvality.TabIndex = 87;
            // 
            // labelRot
            // 
            this.labelRot.AutoSize = true;
            this.labelRot.Location = new System.Drawing.Point(44, 86);
            this.labelRot.Name = "labelRot";
            this.labelRot.Size = new System.Drawing.Size(47, 13);
            this.labelRot.TabIndex = 93;
            this.labelRot.Text = "Rotation";
            // 
            // tbMinorAxis
            // 
            this.tbMinorAxis.Location = new System.Drawing.Point(97, 31);
            this.tbMinorAxis.Name = "tbMinorAxis";
            this.tbMinorAxis.ReadOnly = true;
            this.tbMinorAxis.Size = new System.Drawing.Size(61, 20);
            this.tbMinorAxis.TabIndex = 87;
            // 
            // tbMajorAxis
            // 
            this.tbMajorAxis.Location = new System.Drawing.Point(97, 5);
            this.tbMajorAxis.Name = "tbMajorAxis";
            this.tbMajorAxis.ReadOnly = true;
            this.tbMajorAxis.Size = new System.Drawing.Size(61, 20);
            this.tbMajorAxis.TabIndex = 87;
            // 
            // labelEdgeMethod
            // 
            this.labelEdgeMethod.AutoSize = true;
            this.labelEdgeMethod.Location = new System.Drawing.Point(24, 324);
            this.labelEdgeMethod.Name = "labelEdgeMethod";
            this.labelEdgeMethod.Size = new System.Drawing.Size(71, 13);
            this.labelEdgeMethod.TabIndex = 96;
            this.labelEdgeMethod.Text = "Edge Method";
            // 
            // cbEdgeThresh
            // 
            this.cbEdgeThresh.AutoSize = true;
            this.cbEdgeThresh.Location = new System.Drawing.Point(26, 373);
            this.cbEdgeThresh.Name = "cbEdgeThresh";
            this.cbEdgeThresh.Size = new System.Drawing.Size(73, 17);
            this.cbEdgeThresh.TabIndex = 95;
            this.cbEdgeThresh.Text = "Threshold";
            this.cbEdgeThresh.UseVisualStyleBackColor = true;
            this.cbEdgeThresh.CheckedChanged += new System.EventHandler(this.cbEdgeThresh_CheckedChanged);
            // 
            // cbCircleEllipse
            // 
            this.cbCircleEllipse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCircleEllipse.FormattingEnabled = true;
            this.cbCircleEllipse.Items.AddRange(new object[] {
            "Circle",
            "Ellipse"});
            this.cbCircleEllipse.Location = new System.Drawing.Point(102, 294);
            this.cbCircleEllipse.Name = "cbCircleEllipse";
            this.cbCircleEllipse.Size = new System.Drawing.Size(76, 21);
            this.cbCircleEllipse.TabIndex = 92;
            this.cbCircleEllipse.SelectedIndexChanged += new System.EventHandler(this.cbCircleEllipse_SelectedIndexChanged);
            // 
            // labelCircleEllipse
            // 
            this.labelCircleEllipse.AutoSize = true;
            this.labelCircleEllipse.Location = new System.Drawing.Point(14, 297);
            this.labelCircleEllipse.Name = "labelCircleEllipse";
            this.labelCircleEllipse.Size = new System.Drawing.Size(82, 13);
            this.labelCircleEllipse.TabIndex = 91;
            this.labelCircleEllipse.Text = "Fit Circle/Ellipse";
            // 
            // labelEdgePol
            // 
            this.labelEdgePol.AutoSize = true;
            this.labelEdgePol.Location = new System.Drawing.Point(26, 349);
            this.labelEdgePol.Name = "labelEdgePol";
            this.labelEdgePol.Size = new System.Drawing.Size(69, 13);
            this.labelEdgePol.TabIndex = 90;
            this.labelEdgePol.Text = "Edge Polarity";
            // 
            // cbEdgeMethod
            // 
            this.cbEdgeMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEdgeMethod.FormattingEnabled = true;
            this.cbEdgeMethod.Items.AddRange(new object[] {
            "Threshold",
            "Contrast",
            "Best Edge"});
            this.cbEdgeMethod.Location = new System.Drawing.Point(102, 320);
            this.cbEdgeMethod.Name = "cbEdgeMethod";
            this.cbEdgeMethod.Size = new System.Drawing.Size(76, 21);
            this.cbEdgeMethod.TabIndex = 90;
            this.cbEdgeMethod.SelectedIndexChanged += new System.EventHandler(this.cbEdgeMethod_SelectedIndexChanged);
            // 
            // cbEdgePolarity
            // 
            this.cbEdgePolarity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEdgePolarity.FormattingEnabled = true;
            this.cbEdgePolarity.Items.AddRange(new object[] {
            "Positive",
            "Negative"});
            this.cbEdgePolarity.Location = new System.Drawing.Point(102, 346);
            this.cbEdgePolarity.Name = "cbEdgePolarity";
            this.cbEdgePolarity.Size = new System.Drawing.Size(76, 21);
            this.cbEdgePolarity.TabIndex = 89;
            // 
            // labelSettings
            // 
            this.labelSettings.AutoSize = true;
            this.labelSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSettings.Location = new System.Drawing.Point(74, 69);
            this.labelSettings.Name = "labelSettings";
            this.labelSettings.Size = new System.Drawing.Size(76, 20);
            this.labelSettings.TabIndex = 88;
            this.labelSettings.Text = "Settings";
            // 
            // labelResults
            // 
            this.labelResults.AutoSize = true;
            this.labelResults.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelResults.Location = new System.Drawing.Point(76, 401);
            this.labelResults.Name = "labelResults";
            this.labelResults.Size = new System.Drawing.Size(70, 20);
            this.labelResults.TabIndex = 88;
            this.labelResults.Text = "Results";
            // 
            // tbEllipseCenterY
            // 
            this.tbEllipseCenterY.Location = new System.Drawing.Point(117, 457);
            this.tbEllipseCenterY.Name = "tbEllipseCenterY";
            this.tbEllipseCenterY.ReadOnly = true;
            this.tbEllipseCenterY.Size = new System.Drawing.Size(61, 20);
            this.tbEllipseCenterY.TabIndex = 87;
            // 
            // tbEllipseCenterX
            // 
            this.tbEllipseCenterX.Location = new System.Drawing.Point(117, 432);
            this.tbEllipseCenterX.Name = "tbEllipseCenterX";
            this.tbEllipseCenterX.ReadOnly = true;
            this.tbEllipseCenterX.Size = new System.Drawing.Size(61, 20);
            this.tbEllipseCenterX.TabIndex = 87;
            // 
            // tbDiameter
            // 
            this.tbDiameter.Location = new System.Drawing.Point(117, 482);
            this.tbDiameter.Name = "tbDiameter";
            this.tbDiameter.ReadOnly = true;
            this.tbDiameter.Size = new System.Drawing.Size(61, 20);
            this.tbDiameter.TabIndex = 87;
            // 
            // btnFitConicSection
            // 
            this.btnFitConicSection.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFitConicSection.Location = new System.Drawing.Point(6, 620);
            this.btnFitConicSection.Name = "btnFitConicSection";
            this.btnFitConicSection.Size = new System.Drawing.Size(190, 45);
            this.btnFitConicSection.TabIndex = 86;
            this.btnFitConicSection.Text = "Fit Ellipse";
            this.btnFitConicSection.UseVisualStyleBackColor = true;
            this.btnFitConicSection.Click += new System.EventHandler(this.btnFitConicSection_Click);
            // 
            // labelCalcCenterY
            // 
            this.labelCalcCenterY.Location = new System.Drawing.Point(32, 460);
            this.labelCalcCenterY.Name = "labelCalcCenterY";
            this.labelCalcCenterY.Size = new System.Drawing.Size(81, 13);
            this.labelCalcCenterY.TabIndex = 83;
            this.labelCalcCenterY.Text = "Ellipse Center Y";
            this.labelCalcCenterY.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelCalcCenterX
            // 
            this.labelCalcCenterX.Location = new System.Drawing.Point(32, 435);
            this.labelCalcCenterX.Name = "labelCalcCenterX";
            this.labelCalcCenterX.Size = new System.Drawing.Size(81, 13);
            this.labelCalcCenterX.TabIndex = 81;
            this.labelCalcCenterX.Text = "Ellipse Center X";
            this.labelCalcCenterX.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelDiameter
            // 
            this.labelDiameter.Location = new System.Drawing.Point(32, 485);
            this.labelDiameter.Name = "labelDiameter";
            this.labelDiameter.Size = new System.Drawing.Size(79, 13);
            this.labelDiameter.TabIndex = 77;
            this.labelDiameter.Text = "Mean Diameter";
            this.labelDiameter.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // nudRotation
            // 
            this.nudRotation.DecimalPlaces = 1;
            this.nudRotation.Increment = new decimal(new int[] {
            2,
            0,
            0,
            65536});
            this.nudRotation.Location = new System.Drawing.Point(120, 254);
            this.nudRotation.Maximum = new decimal(new int[] {
            360,
            0,
            0,
            0});
            this.nudRotation.Name = "nudRotation";
            this.nudRotation.Size = new System.Drawing.Size(58, 20);
            this.nudRotation.TabIndex = 75;
            this.nudRotation.ValueChanged += new System.EventHandler(this.nudRotation_ValueChanged);
            // 
            // labelRotation
            // 
            this.labelRotation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRotation.AutoSize = true;
            this.labelRotation.Location = new System.Drawing.Point(35, 256);
            this.labelRotation.Name = "labelRotation";
            this.labelRotation.Size = new System.Drawing.Size(78, 13);
            this.labelRotation.TabIndex = 74;
            this.labelRotation.Text = "Rotation Rects";
            // 
            // nudEdgeThresh
            // 
            this.nudEdgeThresh.Location = new System.Drawing.Point(102, 372);
            this.nudEdgeThresh.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudEdgeThresh.Name = "nudEdgeThresh";
            this.nudEdgeThresh.Size = new System.Drawing.Size(76, 20);
            this.nudEdgeThresh.TabIndex = 72;
            this.nudEdgeThresh.Value = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.nudEdgeThresh.ValueChanged += new System.EventHandler(this.nudEdgeThresh_ValueChanged);
            // 
            // labelCenterY
            // 
            this.labelCenterY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCenterY.AutoSize = true;
            this.labelCenterY.Location = new System.Drawing.Point(65, 126);
            this.labelCenterY.Name = "labelCenterY";
            this.labelCenterY.Size = new System.Drawing.Size(48, 13);
            this.labelCenterY.TabIndex = 70;
            this.labelCenterY.Text = "Center Y";
            // 
            // labelCenter
            // 
            this.labelCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCenter.AutoSize = true;
            this.labelCenter.Location = new System.Drawing.Point(65, 100);
            this.labelCenter.Name = "labelCenter";
            this.labelCenter.Size = new System.Drawing.Size(48, 13);
            this.labelCenter.TabIndex = 69;
            this.labelCenter.Text = "Center X";
            // 
            // nudCenterX
            // 
            this.nudCenterX.Location = new System.Drawing.Point(120, 98);
            this.nudCenterX.Maximum = new decimal(new int[] {
            800,
            0,
            0,
            0});
            this.nudCenterX.Name = "nudCenterX";
            this.nudCenterX.Size = new System.Drawing.Size(58, 20);
            this.nudCenterX.TabIndex = 68;
            this.nudCenterX.Value = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.nudCenterX.ValueChanged += new System.EventHandler(this.nudCenterX_ValueChanged);
            // 
            // nudCenterY
            // 
            this.nudCenterY.Location = new System.Drawing.Point(120, 124);
            this.nudCenterY.Maximum = new decimal(new int[] {
            800,
            0,
            0,
            0});
            this.nudCenterY.Name = "nudCenterY";
            this.nudCenterY.Size = new System.Drawing.Size(58, 20);
            this.nudCenterY.TabIndex = 67;
            this.nudCenterY.Value = new decimal(new int[] {
            290,
            0,
            0,
            0});
            this.nudCenterY.ValueChanged += new System.EventHandler(this.nudCenterY_ValueChanged);
            // 
            // nudRectWidth
            // 
            this.nudRectWidth.Location = new System.Drawing.Point(120, 228);
            this.nudRectWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRectWidth.Name = "nudRectWidth";
            this.nudRectWidth.Size = new System.Drawing.Size(58, 20);
            this.nudRectWidth.TabIndex = 66;
            this.nudRectWidth.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudRectWidth.ValueChanged += new System.EventHandler(this.nudRectWidth_ValueChanged);
            // 
            // labelRectWidth
            // 
            this.labelRectWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRectWidth.AutoSize = true;
            this.labelRectWidth.Location = new System.Drawing.Point(35, 230);
            this.labelRectWidth.Name = "labelRectWidth";
            this.labelRectWidth.Size = new System.Drawing.Size(78, 13);
            this.labelRectWidth.TabIndex = 65;
            this.labelRectWidth.Text = "Width of Rects";
            // 
            // labelRectLength
            // 
            this.labelRectLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRectLength.AutoSize = true;
            this.labelRectLength.Location = new System.Drawing.Point(31, 204);
            this.labelRectLength.Name = "labelRectLength";
            this.labelRectLength.Size = new System.Drawing.Size(83, 13);
            this.labelRectLength.TabIndex = 64;
            this.labelRectLength.Text = "Length of Rects";
            // 
            // labelRadius
            // 
            this.labelRadius.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRadius.AutoSize = true;
            this.labelRadius.Location = new System.Drawing.Point(31, 176);
            this.labelRadius.Name = "labelRadius";
            this.labelRadius.Size = new System.Drawing.Size(83, 13);
            this.labelRadius.TabIndex = 63;
            this.labelRadius.Text = "Radius of Rects";
            // 
            // labelRectCount
            // 
            this.labelRectCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRectCount.AutoSize = true;
            this.labelRectCount.Location = new System.Drawing.Point(26, 152);
            this.labelRectCount.Name = "labelRectCount";
            this.labelRectCount.Size = new System.Drawing.Size(87, 13);
            this.labelRectCount.TabIndex = 62;
            this.labelRectCount.Text = "Number of Rects";
            // 
            // nudRectLength
            // 
            this.nudRectLength.Location = new System.Drawing.Point(120, 202);
            this.nudRectLength.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudRectLength.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudRectLength.Name = "nudRectLength";
            this.nudRectLength.Size = new System.Drawing.Size(58, 20);
            this.nudRectLength.TabIndex = 61;
            this.nudRectLength.Value = new decimal(new int[] {
            136,
            0,
            0,
            0});
            this.nudRectLength.ValueChanged += new System.EventHandler(this.nudRectLength_ValueChanged);
            // 
            // nudRadius
            // 
            this.nudRadius.Location = new System.Drawing.Point(120, 176);
            this.nudRadius.Maximum = new decimal(new int[] {
            800,
            0,
            0,
            0});
            this.nudRadius.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRadius.Name = "nudRadius";
            this.nudRadius.Size = new System.Drawing.Size(58, 20);
            this.nudRadius.TabIndex = 32;
            this.nudRadius.Value = new decimal(new int[] {
            208,
            0,
            0,
            0});
            this.nudRadius.ValueChanged += new System.EventHandler(this.nudRadius_ValueChanged);
            // 
            // nudRectCount
            // 
            this.nudRectCount.Location = new System.Drawing.Point(120, 150);
            this.nudRectCount.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nudRectCount.Minimum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nudRectCount.Name = "nudRectCount";
            this.nudRectCount.Size = new System.Drawing.Size(58, 20);
            this.nudRectCount.TabIndex = 59;
            this.nudRectCount.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudRectCount.ValueChanged += new System.EventHandler(this.nudRectCount_ValueChanged);
            // 
            // checkBoxGrab
            // 
            this.checkBoxGrab.AutoSize = true;
            this.checkBoxGrab.Location = new System.Drawing.Point(7, 63);
            this.checkBoxGrab.Name = "checkBoxGrab";
            this.checkBoxGrab.Size = new System.Drawing.Size(49, 17);
            this.checkBoxGrab.TabIndex = 2;
            this.checkBoxGrab.Text = "Grab";
            this.checkBoxGrab.UseVisualStyleBackColor = true;
            this.checkBoxGrab.CheckedChanged += new System.EventHandler(this.checkBoxGrab_CheckedChanged);
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpen.Location = new System.Drawing.Point(6, 12);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(190, 45);
            this.btnOpen.TabIndex = 1;
            this.btnOpen.Text = "Open Image";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // _image
            // 
            this._image.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this._image.Enabled = true;
            this._image.Location = new System.Drawing.Point(159, 63);
            this._image.Name = "_image";
            this._image.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_image.OcxState")));
            this._image.Size = new System.Drawing.Size(32, 32);
            this._image.TabIndex = 0;
            this._image.ImageSnaped += new System.EventHandler(this._image_ImageSnaped);
            this._image.ImageUpdated += new System.EventHandler(this._image_ImageUpdated);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this._display);
            this.panel1.Location = new System.Drawing.Point(-1, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(783, 664);
            this.panel1.TabIndex = 1;
            // 
            // _display
            // 
            this._display.Dock = System.Windows.Forms.DockStyle.Fill;
            this._display.Location = new System.Drawing.Point(0, 0);
            this._display.Name = "_display";
            this._display.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_display.OcxState")));
            this._display.Size = new System.Drawing.Size(783, 664);
            this._display.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.statusStrip);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 664);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(984, 28);
            this.panel2.TabIndex = 2;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 6);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(984, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 692);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 731);
            this.Name = "MainForm";
            this.Text = "CSEllipseFit";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panelControl.ResumeLayout(false);
            this.panelControl.PerformLayout();
            this.panelEllipse.ResumeLayout(false);
            this.panelEllipse.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEdgeThresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCenterX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCenterY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRectWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRectLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRectCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._image)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._display)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelControl;
        private System.Windows.Forms.CheckBox checkBoxGrab;
        private System.Windows.Forms.Button btnOpen;
        private AxCVIMAGELib.AxCVimage _image;
        private System.Windows.Forms.NumericUpDown nudRotation;
        private System.Windows.Forms.Label labelRotation;
        private System.Windows.Forms.NumericUpDown nudEdgeThresh;
        private System.Windows.Forms.Label labelCenterY;
        private System.Windows.Forms.Label labelCenter;
        private System.Windows.Forms.NumericUpDown nudCenterX;
        private System.Windows.Forms.NumericUpDown nudCenterY;
        private System.Windows.Forms.NumericUpDown nudRectWidth;
        private System.Windows.Forms.Label labelRectWidth;
        private System.Windows.Forms.Label labelRectLength;
        private System.Windows.Forms.Label labelRadius;
        private System.Windows.Forms.Label labelRectCount;
        private System.Windows.Forms.NumericUpDown nudRectLength;
        private System.Windows.Forms.NumericUpDown nudRadius;
        private System.Windows.Forms.NumericUpDown nudRectCount;
        private System.Windows.Forms.Label labelCalcCenterY;
        private System.Windows.Forms.Label labelCalcCenterX;
        private System.Windows.Forms.Label labelOvality;
        private System.Windows.Forms.Label labelDiameter;
        private System.Windows.Forms.Label labelResults;
        private System.Windows.Forms.TextBox tbEllipseCenterY;
        private System.Windows.Forms.TextBox tbEllipseCenterX;
        private System.Windows.Forms.TextBox tbOvality;
        private System.Windows.Forms.TextBox tbDiameter;
        private System.Windows.Forms.Button btnFitConicSection;
        private System.Windows.Forms.Label labelSettings;
        private System.Windows.Forms.TextBox tbMajorAxis;
        private System.Windows.Forms.TextBox tbMinorAxis;        
        private System.Windows.Forms.Label labelMinor;
        private System.Windows.Forms.Label labelMajor;
        private System.Windows.Forms.ComboBox cbEdgePolarity;
        private System.Windows.Forms.Label labelEdgePol;
        private System.Windows.Forms.ComboBox cbCircleEllipse;
        private System.Windows.Forms.Label labelCircleEllipse;
        private System.Windows.Forms.TextBox tbRot;
        private System.Windows.Forms.Label labelRot;
        private System.Windows.Forms.CheckBox cbEdgeThresh;
        private System.Windows.Forms.Label labelEdgeMethod;
        private System.Windows.Forms.ComboBox cbEdgeMethod;
        private System.Windows.Forms.Panel panelEllipse;
        private System.Windows.Forms.Panel panel1;
        private AxCVDISPLAYLib.AxCVdisplay _display;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
    }
}
