using AxCVDISPLAYLib;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SF2TeachNET
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class fModel : System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		[global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
				m_sf2.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fModel));
			this.nudMinRotation = new System.Windows.Forms.NumericUpDown();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.Label2 = new System.Windows.Forms.Label();
			this.Panel2 = new System.Windows.Forms.Panel();
			this.Label1 = new System.Windows.Forms.Label();
			this.nudMaxRotation = new System.Windows.Forms.NumericUpDown();
			this.Panel3 = new System.Windows.Forms.Panel();
			this.Label3 = new System.Windows.Forms.Label();
			this.nudMinScaling = new System.Windows.Forms.NumericUpDown();
			this.Panel4 = new System.Windows.Forms.Panel();
			this.Label4 = new System.Windows.Forms.Label();
			this.nudMaxScaling = new System.Windows.Forms.NumericUpDown();
			this.cvDispModel = new AxCVDISPLAYLib.AxCVdisplay();
			this.btnEditpropertiesReset = new System.Windows.Forms.Button();
			this.cvDisp = new AxCVDISPLAYLib.AxCVdisplay();
			this.cbDisplayCoarse = new System.Windows.Forms.CheckBox();
			this.cbDisplayFine = new System.Windows.Forms.CheckBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.sfdModel = new System.Windows.Forms.SaveFileDialog();
			this.Panel5 = new System.Windows.Forms.Panel();
			this.cbViewEdges = new System.Windows.Forms.CheckBox();
			this.Label5 = new System.Windows.Forms.Label();
			this.nudThreshold = new System.Windows.Forms.NumericUpDown();
			this.Panel6 = new System.Windows.Forms.Panel();
			this.Label6 = new System.Windows.Forms.Label();
			this.nudFeatureCount = new System.Windows.Forms.NumericUpDown();
			this.btnEditPropertiesApply = new System.Windows.Forms.Button();
			this.panelSFProperties = new System.Windows.Forms.Panel();
			this.TabControl1 = new System.Windows.Forms.TabControl();
			this.TabPage1 = new System.Windows.Forms.TabPage();
			this.TabPage2 = new System.Windows.Forms.TabPage();
			this.Panel7 = new System.Windows.Forms.Panel();
			this.nudMaxCoarseLayer = new System.Windows.Forms.NumericUpDown();
			this.Label8 = new System.Windows.Forms.Label();
			this.lblCurrentCoarseLayer = new System.Windows.Forms.Label();
			this.Panel8 = new System.Windows.Forms.Panel();
			this.txtComment = new System.Windows.Forms.TextBox();
			this.Label9 = new System.Windows.Forms.Label();
			this.btnEditFeatures = new System.Windows.Forms.Button();
			this.panelEditFeatures = new System.Windows.Forms.Panel();
			this.btnEditFeatureCancel = new System.Windows.Forms.Button();
			this.btnEditFeatureApply = new System.Windows.Forms.Button();
			this.Label7 = new System.Windows.Forms.Label();
			this.btnEditFeatureReset = new System.Windows.Forms.Button();
			this.chbDrawErase = new System.Windows.Forms.CheckBox();
			this.rbFloodFill = new System.Windows.Forms.RadioButton();
			this.rbDrawRectangle = new System.Windows.Forms.RadioButton();
			this.rbDrawLine = new System.Windows.Forms.RadioButton();
			this.rbDrawPoint = new System.Windows.Forms.RadioButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.TabControl2 = new System.Windows.Forms.TabControl();
			this.TabPage3 = new System.Windows.Forms.TabPage();
			this.TabPage4 = new System.Windows.Forms.TabPage();
			this.cvDispModelCoarse = new AxCVDISPLAYLib.AxCVdisplay();
			((System.ComponentModel.ISupportInitialize)this.nudMinRotation).BeginInit();
			this.Panel1.SuspendLayout();
			this.Panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.nudMaxRotation).BeginInit();
			this.Panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.nudMinScaling).BeginInit();
			this.Panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.nudMaxScaling).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.cvDispModel).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.cvDisp).BeginInit();
			this.Panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.nudThreshold).BeginInit();
			this.Panel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.nudFeatureCount).BeginInit();
			this.panelSFProperties.SuspendLayout();
			this.TabControl1.SuspendLayout();
			this.TabPage1.SuspendLayout();
			this.TabPage2.SuspendLayout();
			this.Panel7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.nudMaxCoarseLayer).BeginInit();
			this.Panel8.SuspendLayout();
			this.panelEditFeatures.SuspendLayout();
			this.TabControl2.SuspendLayout();
			this.TabPage3.SuspendLayout();
			this.TabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.cvDispModelCoarse).BeginInit();
			this.SuspendLayout();
			//
			//nudMinRotation
			//
			this.nudMinRotation.Location = new System.Drawing.Point(152, 6);
			this.nudMinRotation.Maximum = new decimal(new int[] {
				0,
				0,
				0,
				0
			});
			this.nudMinRotation.Minimum = new decimal(new int[] {
				180,
				0,
				0,
				-2147483648
			});
			this.nudMinRotation.Name = "nudMinRotation";
			this.nudMinRotation.Size = new System.Drawing.Size(48, 20);
			this.nudMinRotation.TabIndex = 3;
			this.toolTip.SetToolTip(this.nudMinRotation, "Defines the minimal expected rotation");
			this.nudMinRotation.Value = new decimal(new int[] {
				180,
				0,
				0,
				-2147483648
			});
			//
			//Panel1
			//
			this.Panel1.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.Panel1.BackColor = System.Drawing.Color.Transparent;
			this.Panel1.Controls.Add(this.Label2);
			this.Panel1.Controls.Add(this.nudMinRotation);
			this.Panel1.Location = new System.Drawing.Point(0, 8);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(208, 28);
			this.Panel1.TabIndex = 5;
			//
			//Label2
			//
			this.Label2.Location = new System.Drawing.Point(0, 8);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(136, 16);
			this.Label2.TabIndex = 4;
			this.Label2.Text = "Minimum Rotation [Deg]:";
			this.toolTip.SetToolTip(this.Label2, "Defines the minimum expected rotation");
			//
			//Panel2
			//
			this.Panel2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.Panel2.BackColor = System.Drawing.Color.Transparent;
			this.Panel2.Controls.Add(this.Label1);
			this.Panel2.Controls.Add(this.nudMaxRotation);
			this.Panel2.Location = new System.Drawing.Point(0, 36);
			this.Panel2.Name = "Panel2";
			this.Panel2.Size = new System.Drawing.Size(208, 28);
			this.Panel2.TabIndex = 6;
			//
			//Label1
			//
			this.Label1.Location = new System.Drawing.Point(0, 8);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(136, 16);
			this.Label1.TabIndex = 4;
			this.Label1.Text = "Maximum Rotation [Deg]:";
			this.toolTip.SetToolTip(this.Label1, "Defines the maximum expected rotation");
			//
			//nudMaxRotation
			//
			this.nudMaxRotation.Location = new System.Drawing.Point(152, 6);
			this.nudMaxRotation.Maximum = new decimal(new int[] {
				180,
				0,
				0,
				0
			});
			this.nudMaxRotation.Name = "nudMaxRotation";
			this.nudMaxRotation.Size = new System.Drawing.Size(48, 20);
			this.nudMaxRotation.TabIndex = 3;
			this.toolTip.SetToolTip(this.nudMaxRotation, "Defines the maximal expected rotation");
			this.nudMaxRotation.Value = new decimal(new int[] {
				180,
				0,
				0,
				0
			});
			//
			//Panel3
			//
			this.Panel3.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.Panel3.BackColor = System.Drawing.Color.Transparent;
			this.Panel3.Controls.Add(this.Label3);
			this.Panel3.Controls.Add(this.nudMinScaling);
			this.Panel3.Location = new System.Drawing.Point(0, 72);
			this.Panel3.Name = "Panel3";
			this.Panel3.Size = new System.Drawing.Size(208, 28);
			this.Panel3.TabIndex = 7;
			//
			//Label3
			//
			this.Label3.Location = new System.Drawing.Point(0, 10);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(136, 16);
			this.Label3.TabIndex = 4;
			this.Label3.Text = "Minimum Scaling [%]:";
			this.toolTip.SetToolTip(this.Label3, "Defines the minimum expected scaling");
			//
			//nudMinScaling
			//
			this.nudMinScaling.Location = new System.Drawing.Point(152, 8);
			this.nudMinScaling.Minimum = new decimal(new int[] {
				66,
				0,
				0,
				0
			});
			this.nudMinScaling.Name = "nudMinScaling";
			this.nudMinScaling.Size = new System.Drawing.Size(48, 20);
			this.nudMinScaling.TabIndex = 3;
			this.toolTip.SetToolTip(this.nudMinScaling, "Defines the minimal expected scaling");
			this.nudMinScaling.Value = new decimal(new int[] {
				100,
				0,
				0,
				0
			});
			//
			//Panel4
			//
			this.Panel4.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.Panel4.BackColor = System.Drawing.Color.Transparent;
			this.Panel4.Controls.Add(this.Label4);
			this.Panel4.Controls.Add(this.nudMaxScaling);
			this.Panel4.Location = new System.Drawing.Point(0, 100);
			this.Panel4.Name = "Panel4";
			this.Panel4.Size = new System.Drawing.Size(208, 28);
			this.Panel4.TabIndex = 8;
			//
			//Label4
			//
			this.Label4.Location = new System.Drawing.Point(0, 8);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(136, 16);
			this.Label4.TabIndex = 4;
			this.Label4.Text = "Maximum Scaling [%]:";
			this.toolTip.SetToolTip(this.Label4, "Defines the maximum expected scaling");
			//
			//nudMaxScaling
			//
			this.nudMaxScaling.Location = new System.Drawing.Point(152, 6);
			this.nudMaxScaling.Maximum = new decimal(new int[] {
				150,
				0,
				0,
				0
			});
			this.nudMaxScaling.Minimum = new decimal(new int[] {
				100,
				0,
				0,
				0
			});
			this.nudMaxScaling.Name = "nudMaxScaling";
			this.nudMaxScaling.Size = new System.Drawing.Size(48, 20);
			this.nudMaxScaling.TabIndex = 3;
			this.toolTip.SetToolTip(this.nudMaxScaling, "Defines the maximal expected scaling");
			this.nudMaxScaling.Value = new decimal(new int[] {
				100,
				0,
				0,
				0
			});
			//
			//cvDispModel
			//
			this.cvDispModel.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.cvDispModel.Location = new System.Drawing.Point(0, 0);
			this.cvDispModel.Name = "cvDispModel";
			this.cvDispModel.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDispModel.OcxState")));
			this.cvDispModel.Size = new System.Drawing.Size(464, 435);
			this.cvDispModel.TabIndex = 9;
			//
			//btnEditpropertiesReset
			//
			this.btnEditpropertiesReset.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnEditpropertiesReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.btnEditpropertiesReset.Location = new System.Drawing.Point(0, 248);
			this.btnEditpropertiesReset.Name = "btnEditpropertiesReset";
			this.btnEditpropertiesReset.Size = new System.Drawing.Size(56, 24);
			this.btnEditpropertiesReset.TabIndex = 13;
			this.btnEditpropertiesReset.Text = "Reset";
			this.toolTip.SetToolTip(this.btnEditpropertiesReset, "Reset changes made");
			//
			//cvDisp
			//
			this.cvDisp.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.cvDisp.Location = new System.Drawing.Point(488, 8);
			this.cvDisp.Name = "cvDisp";
			this.cvDisp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDisp.OcxState")));
			this.cvDisp.Size = new System.Drawing.Size(208, 175);
			this.cvDisp.TabIndex = 2;
			//
			//cbDisplayCoarse
			//
			this.cbDisplayCoarse.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.cbDisplayCoarse.Location = new System.Drawing.Point(8, 485);
			this.cbDisplayCoarse.Name = "cbDisplayCoarse";
			this.cbDisplayCoarse.Size = new System.Drawing.Size(152, 16);
			this.cbDisplayCoarse.TabIndex = 15;
			this.cbDisplayCoarse.Text = "Display Coarse Features";
			this.toolTip.SetToolTip(this.cbDisplayCoarse, "Enable to view the coarse features used");
			//
			//cbDisplayFine
			//
			this.cbDisplayFine.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.cbDisplayFine.Location = new System.Drawing.Point(152, 485);
			this.cbDisplayFine.Name = "cbDisplayFine";
			this.cbDisplayFine.Size = new System.Drawing.Size(152, 16);
			this.cbDisplayFine.TabIndex = 16;
			this.cbDisplayFine.Text = "Display Fine Features";
			this.toolTip.SetToolTip(this.cbDisplayFine, "Enable to view the fine features used");
			//
			//btnClose
			//
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.btnClose.Location = new System.Drawing.Point(488, 477);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(208, 24);
			this.btnClose.TabIndex = 17;
			this.btnClose.Text = "Done";
			//
			//sfdModel
			//
			this.sfdModel.FileName = "doc1";
			//
			//Panel5
			//
			this.Panel5.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.Panel5.BackColor = System.Drawing.Color.Transparent;
			this.Panel5.Controls.Add(this.cbViewEdges);
			this.Panel5.Controls.Add(this.Label5);
			this.Panel5.Controls.Add(this.nudThreshold);
			this.Panel5.Location = new System.Drawing.Point(0, 8);
			this.Panel5.Name = "Panel5";
			this.Panel5.Size = new System.Drawing.Size(208, 28);
			this.Panel5.TabIndex = 18;
			//
			//cbViewEdges
			//
			this.cbViewEdges.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbViewEdges.Location = new System.Drawing.Point(104, 8);
			this.cbViewEdges.Name = "cbViewEdges";
			this.cbViewEdges.Size = new System.Drawing.Size(48, 16);
			this.cbViewEdges.TabIndex = 5;
			this.cbViewEdges.Text = "View";
			this.toolTip.SetToolTip(this.cbViewEdges, "Toggles edge view");
			//
			//Label5
			//
			this.Label5.Location = new System.Drawing.Point(0, 8);
			this.Label5.Name = "Label5";
			this.Label5.Size = new System.Drawing.Size(112, 16);
			this.Label5.TabIndex = 4;
			this.Label5.Text = "Threshold  [5...250]:";
			this.toolTip.SetToolTip(this.Label5, "Minum edge strength of a feature");
			//
			//nudThreshold
			//
			this.nudThreshold.Location = new System.Drawing.Point(152, 6);
			this.nudThreshold.Maximum = new decimal(new int[] {
				250,
				0,
				0,
				0
			});
			this.nudThreshold.Minimum = new decimal(new int[] {
				5,
				0,
				0,
				0
			});
			this.nudThreshold.Name = "nudThreshold";
			this.nudThreshold.Size = new System.Drawing.Size(48, 20);
			this.nudThreshold.TabIndex = 3;
			this.toolTip.SetToolTip(this.nudThreshold, "Minum edge strength of a feature");
			this.nudThreshold.Value = new decimal(new int[] {
				20,
				0,
				0,
				0
			});
			//
			//Panel6
			//
			this.Panel6.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.Panel6.BackColor = System.Drawing.Color.Transparent;
			this.Panel6.Controls.Add(this.Label6);
			this.Panel6.Controls.Add(this.nudFeatureCount);
			this.Panel6.Location = new System.Drawing.Point(0, 40);
			this.Panel6.Name = "Panel6";
			this.Panel6.Size = new System.Drawing.Size(208, 28);
			this.Panel6.TabIndex = 19;
			//
			//Label6
			//
			this.Label6.Location = new System.Drawing.Point(0, 8);
			this.Label6.Name = "Label6";
			this.Label6.Size = new System.Drawing.Size(136, 16);
			this.Label6.TabIndex = 4;
			this.Label6.Text = "Feature Count [10...1000]:";
			this.toolTip.SetToolTip(this.Label6, "The number of features beeing used. Smaller values result in faster execution, hi" + "gher values in higher reliablity");
			//
			//nudFeatureCount
			//
			this.nudFeatureCount.Location = new System.Drawing.Point(152, 6);
			this.nudFeatureCount.Maximum = new decimal(new int[] {
				1000,
				0,
				0,
				0
			});
			this.nudFeatureCount.Minimum = new decimal(new int[] {
				10,
				0,
				0,
				0
			});
			this.nudFeatureCount.Name = "nudFeatureCount";
			this.nudFeatureCount.Size = new System.Drawing.Size(48, 20);
			this.nudFeatureCount.TabIndex = 3;
			this.toolTip.SetToolTip(this.nudFeatureCount, "The number of features beeing used. Smaller values result in faster execution, hi" + "gher values in higher reliablity");
			this.nudFeatureCount.Value = new decimal(new int[] {
				100,
				0,
				0,
				0
			});
			//
			//btnEditPropertiesApply
			//
			this.btnEditPropertiesApply.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnEditPropertiesApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.btnEditPropertiesApply.Location = new System.Drawing.Point(72, 248);
			this.btnEditPropertiesApply.Name = "btnEditPropertiesApply";
			this.btnEditPropertiesApply.Size = new System.Drawing.Size(56, 24);
			this.btnEditPropertiesApply.TabIndex = 20;
			this.btnEditPropertiesApply.Text = "Apply";
			this.toolTip.SetToolTip(this.btnEditPropertiesApply, "Applies changes made");
			//
			//panelSFProperties
			//
			this.panelSFProperties.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.panelSFProperties.Controls.Add(this.btnEditPropertiesApply);
			this.panelSFProperties.Controls.Add(this.btnEditpropertiesReset);
			this.panelSFProperties.Controls.Add(this.TabControl1);
			this.panelSFProperties.Location = new System.Drawing.Point(488, 192);
			this.panelSFProperties.Name = "panelSFProperties";
			this.panelSFProperties.Size = new System.Drawing.Size(216, 280);
			this.panelSFProperties.TabIndex = 21;
			//
			//TabControl1
			//
			this.TabControl1.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.TabControl1.Controls.Add(this.TabPage1);
			this.TabControl1.Controls.Add(this.TabPage2);
			this.TabControl1.Location = new System.Drawing.Point(0, 0);
			this.TabControl1.Name = "TabControl1";
			this.TabControl1.SelectedIndex = 0;
			this.TabControl1.Size = new System.Drawing.Size(216, 240);
			this.TabControl1.TabIndex = 25;
			//
			//TabPage1
			//
			this.TabPage1.Controls.Add(this.Panel1);
			this.TabPage1.Controls.Add(this.Panel2);
			this.TabPage1.Controls.Add(this.Panel3);
			this.TabPage1.Controls.Add(this.Panel4);
			this.TabPage1.Location = new System.Drawing.Point(4, 22);
			this.TabPage1.Name = "TabPage1";
			this.TabPage1.Size = new System.Drawing.Size(208, 214);
			this.TabPage1.TabIndex = 0;
			this.TabPage1.Text = "Rotation and Scaling";
			//
			//TabPage2
			//
			this.TabPage2.Controls.Add(this.Panel5);
			this.TabPage2.Controls.Add(this.Panel6);
			this.TabPage2.Controls.Add(this.Panel7);
			this.TabPage2.Controls.Add(this.Panel8);
			this.TabPage2.Location = new System.Drawing.Point(4, 22);
			this.TabPage2.Name = "TabPage2";
			this.TabPage2.Size = new System.Drawing.Size(208, 214);
			this.TabPage2.TabIndex = 1;
			this.TabPage2.Text = "Other Settings";
			//
			//Panel7
			//
			this.Panel7.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.Panel7.BackColor = System.Drawing.Color.Transparent;
			this.Panel7.Controls.Add(this.nudMaxCoarseLayer);
			this.Panel7.Controls.Add(this.Label8);
			this.Panel7.Controls.Add(this.lblCurrentCoarseLayer);
			this.Panel7.Location = new System.Drawing.Point(0, 72);
			this.Panel7.Name = "Panel7";
			this.Panel7.Size = new System.Drawing.Size(208, 64);
			this.Panel7.TabIndex = 24;
			//
			//nudMaxCoarseLayer
			//
			this.nudMaxCoarseLayer.Location = new System.Drawing.Point(152, 6);
			this.nudMaxCoarseLayer.Maximum = new decimal(new int[] {
				8,
				0,
				0,
				0
			});
			this.nudMaxCoarseLayer.Name = "nudMaxCoarseLayer";
			this.nudMaxCoarseLayer.Size = new System.Drawing.Size(48, 20);
			this.nudMaxCoarseLayer.TabIndex = 3;
			this.toolTip.SetToolTip(this.nudMaxCoarseLayer, "The maximum coarse zoom layer");
			this.nudMaxCoarseLayer.Value = new decimal(new int[] {
				8,
				0,
				0,
				0
			});
			//
			//Label8
			//
			this.Label8.Location = new System.Drawing.Point(0, 8);
			this.Label8.Name = "Label8";
			this.Label8.Size = new System.Drawing.Size(144, 16);
			this.Label8.TabIndex = 4;
			this.Label8.Text = "Max. Coarse Layer [0...8]:";
			this.toolTip.SetToolTip(this.Label8, "The maximum coarse zoom layer");
			//
			//lblCurrentCoarseLayer
			//
			this.lblCurrentCoarseLayer.Location = new System.Drawing.Point(16, 32);
			this.lblCurrentCoarseLayer.Name = "lblCurrentCoarseLayer";
			this.lblCurrentCoarseLayer.Size = new System.Drawing.Size(184, 32);
			this.lblCurrentCoarseLayer.TabIndex = 4;
			this.lblCurrentCoarseLayer.Text = "Current Coarse Layer is 8 which is a coarse image zoom of 256";
			this.toolTip.SetToolTip(this.lblCurrentCoarseLayer, "The value shown here is the current coarse layer. It represents a zoom factor of " + "the coarse image of 2^CoarseLayer.");
			//
			//Panel8
			//
			this.Panel8.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.Panel8.BackColor = System.Drawing.Color.Transparent;
			this.Panel8.Controls.Add(this.txtComment);
			this.Panel8.Controls.Add(this.Label9);
			this.Panel8.Location = new System.Drawing.Point(0, 136);
			this.Panel8.Name = "Panel8";
			this.Panel8.Size = new System.Drawing.Size(208, 80);
			this.Panel8.TabIndex = 25;
			//
			//txtComment
			//
			this.txtComment.Location = new System.Drawing.Point(0, 16);
			this.txtComment.Multiline = true;
			this.txtComment.Name = "txtComment";
			this.txtComment.Size = new System.Drawing.Size(200, 56);
			this.txtComment.TabIndex = 5;
			this.toolTip.SetToolTip(this.txtComment, "Add any comments to the model");
			//
			//Label9
			//
			this.Label9.Location = new System.Drawing.Point(0, 0);
			this.Label9.Name = "Label9";
			this.Label9.Size = new System.Drawing.Size(144, 16);
			this.Label9.TabIndex = 4;
			this.Label9.Text = "Comment";
			this.toolTip.SetToolTip(this.Label9, "Add any comments to the model");
			//
			//btnEditFeatures
			//
			this.btnEditFeatures.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btnEditFeatures.Enabled = false;
			this.btnEditFeatures.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f);
			this.btnEditFeatures.Location = new System.Drawing.Point(384, 477);
			this.btnEditFeatures.Name = "btnEditFeatures";
			this.btnEditFeatures.Size = new System.Drawing.Size(96, 24);
			this.btnEditFeatures.TabIndex = 22;
			this.btnEditFeatures.Text = "Edit Features";
			this.toolTip.SetToolTip(this.btnEditFeatures, "Edits features");
			//
			//panelEditFeatures
			//
			this.panelEditFeatures.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.panelEditFeatures.Controls.Add(this.btnEditFeatureCancel);
			this.panelEditFeatures.Controls.Add(this.btnEditFeatureApply);
			this.panelEditFeatures.Controls.Add(this.Label7);
			this.panelEditFeatures.Controls.Add(this.btnEditFeatureReset);
			this.panelEditFeatures.Controls.Add(this.chbDrawErase);
			this.panelEditFeatures.Controls.Add(this.rbFloodFill);
			this.panelEditFeatures.Controls.Add(this.rbDrawRectangle);
			this.panelEditFeatures.Controls.Add(this.rbDrawLine);
			this.panelEditFeatures.Controls.Add(this.rbDrawPoint);
			this.panelEditFeatures.Location = new System.Drawing.Point(264, 8);
			this.panelEditFeatures.Name = "panelEditFeatures";
			this.panelEditFeatures.Size = new System.Drawing.Size(216, 280);
			this.panelEditFeatures.TabIndex = 23;
			this.panelEditFeatures.Visible = false;
			//
			//btnEditFeatureCancel
			//
			this.btnEditFeatureCancel.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnEditFeatureCancel.Location = new System.Drawing.Point(144, 248);
			this.btnEditFeatureCancel.Name = "btnEditFeatureCancel";
			this.btnEditFeatureCancel.Size = new System.Drawing.Size(56, 24);
			this.btnEditFeatureCancel.TabIndex = 8;
			this.btnEditFeatureCancel.Text = "Cancel";
			this.toolTip.SetToolTip(this.btnEditFeatureCancel, "Cancels operations");
			//
			//btnEditFeatureApply
			//
			this.btnEditFeatureApply.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnEditFeatureApply.Location = new System.Drawing.Point(72, 248);
			this.btnEditFeatureApply.Name = "btnEditFeatureApply";
			this.btnEditFeatureApply.Size = new System.Drawing.Size(56, 24);
			this.btnEditFeatureApply.TabIndex = 7;
			this.btnEditFeatureApply.Text = "Apply";
			this.toolTip.SetToolTip(this.btnEditFeatureApply, "Applies changes made (may take a while)");
			//
			//Label7
			//
			this.Label7.Location = new System.Drawing.Point(8, 80);
			this.Label7.Name = "Label7";
			this.Label7.Size = new System.Drawing.Size(192, 96);
			this.Label7.TabIndex = 6;
			this.Label7.Text = resources.GetString("Label7.Text");
			//
			//btnEditFeatureReset
			//
			this.btnEditFeatureReset.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnEditFeatureReset.Location = new System.Drawing.Point(0, 248);
			this.btnEditFeatureReset.Name = "btnEditFeatureReset";
			this.btnEditFeatureReset.Size = new System.Drawing.Size(56, 24);
			this.btnEditFeatureReset.TabIndex = 5;
			this.btnEditFeatureReset.Text = "Reset";
			this.toolTip.SetToolTip(this.btnEditFeatureReset, "Resets marked pixels");
			//
			//chbDrawErase
			//
			this.chbDrawErase.Location = new System.Drawing.Point(8, 56);
			this.chbDrawErase.Name = "chbDrawErase";
			this.chbDrawErase.Size = new System.Drawing.Size(88, 16);
			this.chbDrawErase.TabIndex = 4;
			this.chbDrawErase.Text = "Draw Erase";
			this.toolTip.SetToolTip(this.chbDrawErase, "Toggles drawing color");
			//
			//rbFloodFill
			//
			this.rbFloodFill.Location = new System.Drawing.Point(104, 32);
			this.rbFloodFill.Name = "rbFloodFill";
			this.rbFloodFill.Size = new System.Drawing.Size(96, 16);
			this.rbFloodFill.TabIndex = 3;
			this.rbFloodFill.Text = "Flood Fill";
			this.toolTip.SetToolTip(this.rbFloodFill, "Left mouse button performs a floosfill");
			//
			//rbDrawRectangle
			//
			this.rbDrawRectangle.Location = new System.Drawing.Point(104, 8);
			this.rbDrawRectangle.Name = "rbDrawRectangle";
			this.rbDrawRectangle.Size = new System.Drawing.Size(104, 16);
			this.rbDrawRectangle.TabIndex = 2;
			this.rbDrawRectangle.Text = "Draw Rectangle";
			this.toolTip.SetToolTip(this.rbDrawRectangle, "Left mouse button draws a rectangle");
			//
			//rbDrawLine
			//
			this.rbDrawLine.Location = new System.Drawing.Point(8, 32);
			this.rbDrawLine.Name = "rbDrawLine";
			this.rbDrawLine.Size = new System.Drawing.Size(96, 16);
			this.rbDrawLine.TabIndex = 1;
			this.rbDrawLine.Text = "Draw Line";
			this.toolTip.SetToolTip(this.rbDrawLine, "Left mouse button draws a line");
			//
			//rbDrawPoint
			//
			this.rbDrawPoint.Checked = true;
			this.rbDrawPoint.Location = new System.Drawing.Point(8, 8);
			this.rbDrawPoint.Name = "rbDrawPoint";
			this.rbDrawPoint.Size = new System.Drawing.Size(96, 16);
			this.rbDrawPoint.TabIndex = 0;
			this.rbDrawPoint.TabStop = true;
			this.rbDrawPoint.Text = "Draw Point";
			this.toolTip.SetToolTip(this.rbDrawPoint, "Left mouse button draws points");
			//
			//TabControl2
			//
			this.TabControl2.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.TabControl2.Controls.Add(this.TabPage3);
			this.TabControl2.Controls.Add(this.TabPage4);
			this.TabControl2.Location = new System.Drawing.Point(8, 8);
			this.TabControl2.Name = "TabControl2";
			this.TabControl2.SelectedIndex = 0;
			this.TabControl2.Size = new System.Drawing.Size(472, 462);
			this.TabControl2.TabIndex = 24;
			//
			//TabPage3
			//
			this.TabPage3.Controls.Add(this.cvDispModel);
			this.TabPage3.Location = new System.Drawing.Point(4, 22);
			this.TabPage3.Name = "TabPage3";
			this.TabPage3.Size = new System.Drawing.Size(464, 436);
			this.TabPage3.TabIndex = 0;
			this.TabPage3.Text = "Model Image";
			//
			//TabPage4
			//
			this.TabPage4.Controls.Add(this.cvDispModelCoarse);
			this.TabPage4.Location = new System.Drawing.Point(4, 22);
			this.TabPage4.Name = "TabPage4";
			this.TabPage4.Size = new System.Drawing.Size(464, 436);
			this.TabPage4.TabIndex = 1;
			this.TabPage4.Text = "Coarse Model Image";
			//
			//cvDispModelCoarse
			//
			this.cvDispModelCoarse.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.cvDispModelCoarse.Location = new System.Drawing.Point(0, -1);
			this.cvDispModelCoarse.Name = "cvDispModelCoarse";
			this.cvDispModelCoarse.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("cvDispModelCoarse.OcxState")));
			this.cvDispModelCoarse.Size = new System.Drawing.Size(464, 437);
			this.cvDispModelCoarse.TabIndex = 10;
			//
			//fModel
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(704, 509);
			this.Controls.Add(this.panelEditFeatures);
			this.Controls.Add(this.TabControl2);
			this.Controls.Add(this.cvDisp);
			this.Controls.Add(this.btnEditFeatures);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.cbDisplayFine);
			this.Controls.Add(this.cbDisplayCoarse);
			this.Controls.Add(this.panelSFProperties);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(712, 536);
			this.Name = "fModel";
			this.ShowInTaskbar = false;
			this.Text = "fModel";
			((System.ComponentModel.ISupportInitialize)this.nudMinRotation).EndInit();
			this.Panel1.ResumeLayout(false);
			this.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.nudMaxRotation).EndInit();
			this.Panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.nudMinScaling).EndInit();
			this.Panel4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.nudMaxScaling).EndInit();
			((System.ComponentModel.ISupportInitialize)this.cvDispModel).EndInit();
			((System.ComponentModel.ISupportInitialize)this.cvDisp).EndInit();
			this.Panel5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.nudThreshold).EndInit();
			this.Panel6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.nudFeatureCount).EndInit();
			this.panelSFProperties.ResumeLayout(false);
			this.TabControl1.ResumeLayout(false);
			this.TabPage1.ResumeLayout(false);
			this.TabPage2.ResumeLayout(false);
			this.Panel7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.nudMaxCoarseLayer).EndInit();
			this.Panel8.ResumeLayout(false);
			this.Panel8.PerformLayout();
			this.panelEditFeatures.ResumeLayout(false);
			this.TabControl2.ResumeLayout(false);
			this.TabPage3.ResumeLayout(false);
			this.TabPage4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.cvDispModelCoarse).EndInit();
			this.ResumeLayout(false);
		}
		internal virtual Panel Panel1 {
			get { return _Panel1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Panel1 = value; }
		}

		private Panel _Panel1;

		internal virtual Label Label2 {
			get { return _Label2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label2 = value; }
		}

		private Label _Label2;

		internal virtual Panel Panel2 {
			get { return _Panel2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Panel2 = value; }
		}

		private Panel _Panel2;

		internal virtual Label Label1 {
			get { return _Label1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label1 = value; }
		}

		private Label _Label1;

		internal virtual Panel Panel3 {
			get { return _Panel3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Panel3 = value; }
		}

		private Panel _Panel3;

		internal virtual Label Label3 {
			get { return _Label3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label3 = value; }
		}

		private Label _Label3;

		internal virtual Panel Panel4 {
			get { return _Panel4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Panel4 = value; }
		}

		private Panel _Panel4;

		internal virtual Label Label4 {
			get { return _Label4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label4 = value; }
		}

		private Label _Label4;

		internal virtual NumericUpDown nudMinScaling {
			get { return _nudMinScaling; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler TextChanged = nud_TextChanged;
				EventHandler ValueChanged = nud_ValueChanged;
				if (_nudMinScaling != null) {
					_nudMinScaling.TextChanged -= TextChanged;
					_nudMinScaling.ValueChanged -= ValueChanged;
				}
				_nudMinScaling = value;
				if (_nudMinScaling != null) {
					_nudMinScaling.TextChanged += TextChanged;
					_nudMinScaling.ValueChanged += ValueChanged;
				}
			}
		}

		private NumericUpDown _nudMinScaling;

		internal virtual NumericUpDown nudMaxScaling {
			get { return _nudMaxScaling; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler TextChanged = nud_TextChanged;
				EventHandler ValueChanged = nud_ValueChanged;
				if (_nudMaxScaling != null) {
					_nudMaxScaling.TextChanged -= TextChanged;
					_nudMaxScaling.ValueChanged -= ValueChanged;
				}
				_nudMaxScaling = value;
				if (_nudMaxScaling != null) {
					_nudMaxScaling.TextChanged += TextChanged;
					_nudMaxScaling.ValueChanged += ValueChanged;
				}
			}
		}

		private NumericUpDown _nudMaxScaling;

		internal virtual AxCVdisplay cvDispModel {
			get { return _cvDispModel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _cvDispModel = value; }
		}

		private AxCVdisplay _cvDispModel;

		internal virtual AxCVdisplay cvDisp {
			get { return _cvDisp; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _cvDisp = value; }
		}

		private AxCVdisplay _cvDisp;

		internal virtual CheckBox cbDisplayCoarse {
			get { return _cbDisplayCoarse; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler CheckedChanged = cbDisplayCoarse_CheckedChanged;
				if (_cbDisplayCoarse != null) {
					_cbDisplayCoarse.CheckedChanged -= CheckedChanged;
				}
				_cbDisplayCoarse = value;
				if (_cbDisplayCoarse != null) {
					_cbDisplayCoarse.CheckedChanged += CheckedChanged;
				}
			}
		}

		private CheckBox _cbDisplayCoarse;

		internal virtual CheckBox cbDisplayFine {
			get { return _cbDisplayFine; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler CheckedChanged = cbDisplayFine_CheckedChanged;
				if (_cbDisplayFine != null) {
					_cbDisplayFine.CheckedChanged -= CheckedChanged;
				}
				_cbDisplayFine = value;
				if (_cbDisplayFine != null) {
					_cbDisplayFine.CheckedChanged += CheckedChanged;
				}
			}
		}

		private CheckBox _cbDisplayFine;

		internal virtual Button btnClose {
			get { return _btnClose; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler Click = btnClose_Click;
				if (_btnClose != null) {
					_btnClose.Click -= Click;
				}
				_btnClose = value;
				if (_btnClose != null) {
					_btnClose.Click += Click;
				}
			}
		}

		private Button _btnClose;

		internal virtual SaveFileDialog sfdModel {
			get { return _sfdModel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _sfdModel = value; }
		}

		private SaveFileDialog _sfdModel;

		internal virtual Panel Panel5 {
			get { return _Panel5; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Panel5 = value; }
		}

		private Panel _Panel5;

		internal virtual Label Label5 {
			get { return _Label5; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label5 = value; }
		}

		private Label _Label5;

		internal virtual Panel Panel6 {
			get { return _Panel6; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Panel6 = value; }
		}

		private Panel _Panel6;

		internal virtual Label Label6 {
			get { return _Label6; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label6 = value; }
		}

		private Label _Label6;

		internal virtual NumericUpDown nudThreshold {
			get { return _nudThreshold; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler TextChanged = nud_TextChanged;
				EventHandler ValueChanged = nud_ValueChanged;
				if (_nudThreshold != null) {
					_nudThreshold.TextChanged -= TextChanged;
					_nudThreshold.ValueChanged -= ValueChanged;
				}
				_nudThreshold = value;
				if (_nudThreshold != null) {
					_nudThreshold.TextChanged += TextChanged;
					_nudThreshold.ValueChanged += ValueChanged;
				}
			}
		}

		private NumericUpDown _nudThreshold;

		internal virtual NumericUpDown nudFeatureCount {
			get { return _nudFeatureCount; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler TextChanged = nud_TextChanged;
				EventHandler ValueChanged = nud_ValueChanged;
				if (_nudFeatureCount != null) {
					_nudFeatureCount.TextChanged -= TextChanged;
					_nudFeatureCount.ValueChanged -= ValueChanged;
				}
				_nudFeatureCount = value;
				if (_nudFeatureCount != null) {
					_nudFeatureCount.TextChanged += TextChanged;
					_nudFeatureCount.ValueChanged += ValueChanged;
				}
			}
		}

		private NumericUpDown _nudFeatureCount;

		internal virtual Button btnEditFeatures {
			get { return _btnEditFeatures; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler Click = btnEditFeatures_Click;
				if (_btnEditFeatures != null) {
					_btnEditFeatures.Click -= Click;
				}
				_btnEditFeatures = value;
				if (_btnEditFeatures != null) {
					_btnEditFeatures.Click += Click;
				}
			}
		}

		private Button _btnEditFeatures;

		internal virtual Panel panelSFProperties {
			get { return _panelSFProperties; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _panelSFProperties = value; }
		}

		private Panel _panelSFProperties;

		internal virtual Panel panelEditFeatures {
			get { return _panelEditFeatures; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _panelEditFeatures = value; }
		}

		private Panel _panelEditFeatures;

		internal virtual RadioButton rbDrawPoint {
			get { return _rbDrawPoint; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler CheckedChanged = rbDrawPoint_CheckedChanged;
				if (_rbDrawPoint != null) {
					_rbDrawPoint.CheckedChanged -= CheckedChanged;
				}
				_rbDrawPoint = value;
				if (_rbDrawPoint != null) {
					_rbDrawPoint.CheckedChanged += CheckedChanged;
				}
			}
		}

		private RadioButton _rbDrawPoint;

		internal virtual CheckBox chbDrawErase {
			get { return _chbDrawErase; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler CheckedChanged = chbDrawErase_CheckedChanged;
				if (_chbDrawErase != null) {
					_chbDrawErase.CheckedChanged -= CheckedChanged;
				}
				_chbDrawErase = value;
				if (_chbDrawErase != null) {
					_chbDrawErase.CheckedChanged += CheckedChanged;
				}
			}
		}

		private CheckBox _chbDrawErase;

		internal virtual Button btnEditFeatureReset {
			get { return _btnEditFeatureReset; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler Click = btnEditFeatureReset_Click;
				if (_btnEditFeatureReset != null) {
					_btnEditFeatureReset.Click -= Click;
				}
				_btnEditFeatureReset = value;
				if (_btnEditFeatureReset != null) {
					_btnEditFeatureReset.Click += Click;
				}
			}
		}

		private Button _btnEditFeatureReset;

		internal virtual Label Label7 {
			get { return _Label7; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label7 = value; }
		}

		private Label _Label7;

		internal virtual RadioButton rbDrawLine {
			get { return _rbDrawLine; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler CheckedChanged = rbDrawLine_CheckedChanged;
				if (_rbDrawLine != null) {
					_rbDrawLine.CheckedChanged -= CheckedChanged;
				}
				_rbDrawLine = value;
				if (_rbDrawLine != null) {
					_rbDrawLine.CheckedChanged += CheckedChanged;
				}
			}
		}

		private RadioButton _rbDrawLine;

		internal virtual RadioButton rbDrawRectangle {
			get { return _rbDrawRectangle; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler CheckedChanged = rbDrawRectangle_CheckedChanged;
				if (_rbDrawRectangle != null) {
					_rbDrawRectangle.CheckedChanged -= CheckedChanged;
				}
				_rbDrawRectangle = value;
				if (_rbDrawRectangle != null) {
					_rbDrawRectangle.CheckedChanged += CheckedChanged;
				}
			}
		}

		private RadioButton _rbDrawRectangle;

		internal virtual RadioButton rbFloodFill {
			get { return _rbFloodFill; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler CheckedChanged = rbFloodFill_CheckedChanged;
				if (_rbFloodFill != null) {
					_rbFloodFill.CheckedChanged -= CheckedChanged;
				}
				_rbFloodFill = value;
				if (_rbFloodFill != null) {
					_rbFloodFill.CheckedChanged += CheckedChanged;
				}
			}
		}

		private RadioButton _rbFloodFill;

		internal virtual Button btnEditFeatureApply {
			get { return _btnEditFeatureApply; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler Click = btnEditFeatureApply_Click;
				if (_btnEditFeatureApply != null) {
					_btnEditFeatureApply.Click -= Click;
				}
				_btnEditFeatureApply = value;
				if (_btnEditFeatureApply != null) {
					_btnEditFeatureApply.Click += Click;
				}
			}
		}

		private Button _btnEditFeatureApply;

		internal virtual Button btnEditFeatureCancel {
			get { return _btnEditFeatureCancel; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler Click = btnEditFeatureCancel_Click;
				if (_btnEditFeatureCancel != null) {
					_btnEditFeatureCancel.Click -= Click;
				}
				_btnEditFeatureCancel = value;
				if (_btnEditFeatureCancel != null) {
					_btnEditFeatureCancel.Click += Click;
				}
			}
		}

		private Button _btnEditFeatureCancel;

		internal virtual Button btnEditPropertiesApply {
			get { return _btnEditPropertiesApply; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler Click = btnEditPropertiesApply_Click;
				if (_btnEditPropertiesApply != null) {
					_btnEditPropertiesApply.Click -= Click;
				}
				_btnEditPropertiesApply = value;
				if (_btnEditPropertiesApply != null) {
					_btnEditPropertiesApply.Click += Click;
				}
			}
		}

		private Button _btnEditPropertiesApply;

		internal virtual Button btnEditpropertiesReset {
			get { return _btnEditpropertiesReset; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler Click = btnEditpropertiesReset_Click;
				if (_btnEditpropertiesReset != null) {
					_btnEditpropertiesReset.Click -= Click;
				}
				_btnEditpropertiesReset = value;
				if (_btnEditpropertiesReset != null) {
					_btnEditpropertiesReset.Click += Click;
				}
			}
		}

		private Button _btnEditpropertiesReset;

		internal virtual ToolTip toolTip {
			get { return _toolTip; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _toolTip = value; }
		}

		private ToolTip _toolTip;

		internal virtual NumericUpDown nudMinRotation {
			get { return _nudMinRotation; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler TextChanged = nud_TextChanged;
				EventHandler ValueChanged = nud_ValueChanged;
				if (_nudMinRotation != null) {
					_nudMinRotation.TextChanged -= TextChanged;
					_nudMinRotation.ValueChanged -= ValueChanged;
				}
				_nudMinRotation = value;
				if (_nudMinRotation != null) {
					_nudMinRotation.TextChanged += TextChanged;
					_nudMinRotation.ValueChanged += ValueChanged;
				}
			}
		}

		private NumericUpDown _nudMinRotation;

		internal virtual NumericUpDown nudMaxRotation {
			get { return _nudMaxRotation; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler TextChanged = nud_TextChanged;
				EventHandler ValueChanged = nud_ValueChanged;
				if (_nudMaxRotation != null) {
					_nudMaxRotation.TextChanged -= TextChanged;
					_nudMaxRotation.ValueChanged -= ValueChanged;
				}
				_nudMaxRotation = value;
				if (_nudMaxRotation != null) {
					_nudMaxRotation.TextChanged += TextChanged;
					_nudMaxRotation.ValueChanged += ValueChanged;
				}
			}
		}

		private NumericUpDown _nudMaxRotation;

		internal virtual CheckBox cbViewEdges {
			get { return _cbViewEdges; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler CheckedChanged = cbViewEdges_CheckedChanged;
				if (_cbViewEdges != null) {
					_cbViewEdges.CheckedChanged -= CheckedChanged;
				}
				_cbViewEdges = value;
				if (_cbViewEdges != null) {
					_cbViewEdges.CheckedChanged += CheckedChanged;
				}
			}
		}

		private CheckBox _cbViewEdges;

		internal virtual Panel Panel7 {
			get { return _Panel7; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Panel7 = value; }
		}

		private Panel _Panel7;

		internal virtual Label Label8 {
			get { return _Label8; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label8 = value; }
		}

		private Label _Label8;

		internal virtual NumericUpDown nudMaxCoarseLayer {
			get { return _nudMaxCoarseLayer; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler TextChanged = nud_TextChanged;
				EventHandler ValueChanged = nud_ValueChanged;
				if (_nudMaxCoarseLayer != null) {
					_nudMaxCoarseLayer.TextChanged -= TextChanged;
					_nudMaxCoarseLayer.ValueChanged -= ValueChanged;
				}
				_nudMaxCoarseLayer = value;
				if (_nudMaxCoarseLayer != null) {
					_nudMaxCoarseLayer.TextChanged += TextChanged;
					_nudMaxCoarseLayer.ValueChanged += ValueChanged;
				}
			}
		}

		private NumericUpDown _nudMaxCoarseLayer;

		internal virtual TabControl TabControl1 {
			get { return _TabControl1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabControl1 = value; }
		}

		private TabControl _TabControl1;

		internal virtual TabPage TabPage1 {
			get { return _TabPage1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabPage1 = value; }
		}

		private TabPage _TabPage1;

		internal virtual TabPage TabPage2 {
			get { return _TabPage2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabPage2 = value; }
		}

		private TabPage _TabPage2;

		internal virtual Label lblCurrentCoarseLayer {
			get { return _lblCurrentCoarseLayer; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _lblCurrentCoarseLayer = value; }
		}

		private Label _lblCurrentCoarseLayer;

		internal virtual Panel Panel8 {
			get { return _Panel8; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Panel8 = value; }
		}

		private Panel _Panel8;

		internal virtual Label Label9 {
			get { return _Label9; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _Label9 = value; }
		}

		private Label _Label9;

		internal virtual TextBox txtComment {
			get { return _txtComment; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler TextChanged = txtComment_TextChanged;
				if (_txtComment != null) {
					_txtComment.TextChanged -= TextChanged;
				}
				_txtComment = value;
				if (_txtComment != null) {
					_txtComment.TextChanged += TextChanged;
				}
			}
		}

		private TextBox _txtComment;

		internal virtual TabControl TabControl2 {
			get { return _TabControl2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler SelectedIndexChanged = TabControl2_SelectedIndexChanged;
				if (_TabControl2 != null) {
					_TabControl2.SelectedIndexChanged -= SelectedIndexChanged;
				}
				_TabControl2 = value;
				if (_TabControl2 != null) {
					_TabControl2.SelectedIndexChanged += SelectedIndexChanged;
				}
			}
		}

		private TabControl _TabControl2;

		internal virtual TabPage TabPage3 {
			get { return _TabPage3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabPage3 = value; }
		}

		private TabPage _TabPage3;

		internal virtual TabPage TabPage4 {
			get { return _TabPage4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _TabPage4 = value; }
		}

		private TabPage _TabPage4;

		internal virtual AxCVdisplay cvDispModelCoarse {
			get { return _cvDispModelCoarse; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _cvDispModelCoarse = value; }
		}

		private AxCVdisplay _cvDispModelCoarse;
	}
}
