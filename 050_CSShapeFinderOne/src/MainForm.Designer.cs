namespace CSShapeFinderOne
{
    using System.Windows.Forms;

    using AxCVDISPLAYLib;

    using AxCVIMAGELib;

	public partial class MainForm : Form
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.pnlDisplays = new System.Windows.Forms.Panel();
			this.spltDisplays = new System.Windows.Forms.SplitContainer();
			this.axCVdisplayInput = new AxCVDISPLAYLib.AxCVdisplay();
			this.axCVdisplayAcc = new AxCVDISPLAYLib.AxCVdisplay();
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.imageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.shapeFinderModelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.saveModelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyModel1ToModel2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.swap12ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.merge1With2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.concatenate1And2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlSettingsAndModels = new System.Windows.Forms.Panel();
			this.pnlModels = new System.Windows.Forms.Panel();
			this.spltModels = new System.Windows.Forms.SplitContainer();
			this.grpModel1 = new System.Windows.Forms.GroupBox();
			this.axCVdisplayModel1 = new AxCVDISPLAYLib.AxCVdisplay();
			this.btnGrid1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnLine = new System.Windows.Forms.Button();
			this.btnCircle = new System.Windows.Forms.Button();
			this.btnLearn = new System.Windows.Forms.Button();
			this.btnSearch = new System.Windows.Forms.Button();
			this.grpModel2 = new System.Windows.Forms.GroupBox();
			this.axCVdisplayModel2 = new AxCVDISPLAYLib.AxCVdisplay();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnRotate = new System.Windows.Forms.Button();
			this.btnRotSymm = new System.Windows.Forms.Button();
			this.btnTranslate = new System.Windows.Forms.Button();
			this.btnInvert = new System.Windows.Forms.Button();
			this.pnlSettings = new System.Windows.Forms.Panel();
			this.grpSettings = new System.Windows.Forms.GroupBox();
			this.axCVimage = new AxCVIMAGELib.AxCVimage();
			this.nudPitch = new System.Windows.Forms.NumericUpDown();
			this.lblPitch = new System.Windows.Forms.Label();
			this.nudAngleTolerance = new System.Windows.Forms.NumericUpDown();
			this.lblAngleTol = new System.Windows.Forms.Label();
			this.nudThreshold = new System.Windows.Forms.NumericUpDown();
			this.lblThreshold = new System.Windows.Forms.Label();
			this.grpGrab = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.btnSnap = new System.Windows.Forms.Button();
			this.chkGrab = new System.Windows.Forms.CheckBox();
			this.spltMain = new System.Windows.Forms.SplitContainer();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pnlDisplays.SuspendLayout();
			this.spltDisplays.Panel1.SuspendLayout();
			this.spltDisplays.Panel2.SuspendLayout();
			this.spltDisplays.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axCVdisplayInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axCVdisplayAcc)).BeginInit();
			this.menuStrip.SuspendLayout();
			this.pnlSettingsAndModels.SuspendLayout();
			this.pnlModels.SuspendLayout();
			this.spltModels.Panel1.SuspendLayout();
			this.spltModels.Panel2.SuspendLayout();
			this.spltModels.SuspendLayout();
			this.grpModel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axCVdisplayModel1)).BeginInit();
			this.btnGrid1.SuspendLayout();
			this.grpModel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axCVdisplayModel2)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.pnlSettings.SuspendLayout();
			this.grpSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axCVimage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPitch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAngleTolerance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).BeginInit();
			this.grpGrab.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.spltMain.Panel1.SuspendLayout();
			this.spltMain.Panel2.SuspendLayout();
			this.spltMain.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlDisplays
			// 
			this.pnlDisplays.Controls.Add(this.spltDisplays);
			this.pnlDisplays.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDisplays.Location = new System.Drawing.Point(0, 0);
			this.pnlDisplays.Name = "pnlDisplays";
			this.pnlDisplays.Padding = new System.Windows.Forms.Padding(6);
			this.pnlDisplays.Size = new System.Drawing.Size(784, 268);
			this.pnlDisplays.TabIndex = 0;
			// 
			// spltDisplays
			// 
			this.spltDisplays.Dock = System.Windows.Forms.DockStyle.Fill;
			this.spltDisplays.Location = new System.Drawing.Point(6, 6);
			this.spltDisplays.Name = "spltDisplays";
			// 
			// spltDisplays.Panel1
			// 
			this.spltDisplays.Panel1.Controls.Add(this.axCVdisplayInput);
			// 
			// spltDisplays.Panel2
			// 
			this.spltDisplays.Panel2.Controls.Add(this.axCVdisplayAcc);
			this.spltDisplays.Size = new System.Drawing.Size(772, 256);
			this.spltDisplays.SplitterDistance = 385;
			this.spltDisplays.TabIndex = 0;
			// 
			// axCVdisplayInput
			// 
			this.axCVdisplayInput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axCVdisplayInput.Location = new System.Drawing.Point(0, 0);
			this.axCVdisplayInput.Name = "axCVdisplayInput";
			this.axCVdisplayInput.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplayInput.OcxState")));
			this.axCVdisplayInput.Size = new System.Drawing.Size(385, 256);
			this.axCVdisplayInput.TabIndex = 0;
			this.axCVdisplayInput.AreaDraged += new System.EventHandler(this.btnSearch_Click);
			// 
			// axCVdisplayAcc
			// 
			this.axCVdisplayAcc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axCVdisplayAcc.Location = new System.Drawing.Point(0, 0);
			this.axCVdisplayAcc.Name = "axCVdisplayAcc";
			this.axCVdisplayAcc.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplayAcc.OcxState")));
			this.axCVdisplayAcc.Size = new System.Drawing.Size(383, 256);
			this.axCVdisplayAcc.TabIndex = 1;
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.imageToolStripMenuItem,
            this.shapeFinderModelToolStripMenuItem});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(784, 24);
			this.menuStrip.TabIndex = 1;
			this.menuStrip.Text = "menuStrip1";
			// 
			// imageToolStripMenuItem
			// 
			this.imageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveImageToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem});
			this.imageToolStripMenuItem.Name = "imageToolStripMenuItem";
			this.imageToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
			this.imageToolStripMenuItem.Text = "Image";
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.openToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.openToolStripMenuItem.Text = "Open...";
			this.openToolStripMenuItem.ToolTipText = "Open an Image or load a *.vin driver";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
			// 
			// saveImageToolStripMenuItem
			// 
			this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
			this.saveImageToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.saveImageToolStripMenuItem.Text = "Save...";
			this.saveImageToolStripMenuItem.ToolTipText = "Save Input Image";
			this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.copyToolStripMenuItem.ToolTipText = "Copy Input Image to Clipboard";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
			this.pasteToolStripMenuItem.Text = "Paste";
			this.pasteToolStripMenuItem.ToolTipText = "Paste Input Image from Clipboard";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// shapeFinderModelToolStripMenuItem
			// 
			this.shapeFinderModelToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem1,
            this.saveModelToolStripMenuItem,
            this.copyModel1ToModel2ToolStripMenuItem,
            this.swap12ToolStripMenuItem,
            this.merge1With2ToolStripMenuItem,
            this.concatenate1And2ToolStripMenuItem});
			this.shapeFinderModelToolStripMenuItem.Name = "shapeFinderModelToolStripMenuItem";
			this.shapeFinderModelToolStripMenuItem.Size = new System.Drawing.Size(121, 20);
			this.shapeFinderModelToolStripMenuItem.Text = "ShapeFinder Model";
			// 
			// openToolStripMenuItem1
			// 
			this.openToolStripMenuItem1.Name = "openToolStripMenuItem1";
			this.openToolStripMenuItem1.Size = new System.Drawing.Size(182, 22);
			this.openToolStripMenuItem1.Text = "Open Model 1...";
			this.openToolStripMenuItem1.ToolTipText = "Open a ShapeFinder Model (*.sfm)";
			this.openToolStripMenuItem1.Click += new System.EventHandler(this.openToolStripMenuItem1_Click);
			// 
			// saveModelToolStripMenuItem
			// 
			this.saveModelToolStripMenuItem.Name = "saveModelToolStripMenuItem";
			this.saveModelToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
			this.saveModelToolStripMenuItem.Text = "Save Model 1...";
			this.saveModelToolStripMenuItem.ToolTipText = "Save SFM1 to disk (*.sfm)";
			this.saveModelToolStripMenuItem.Click += new System.EventHandler(this.saveModelToolStripMenuItem_Click);
			// 
			// copyModel1ToModel2ToolStripMenuItem
			// 
			this.copyModel1ToModel2ToolStripMenuItem.Name = "copyModel1ToModel2ToolStripMenuItem";
			this.copyModel1ToModel2ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
			this.copyModel1ToModel2ToolStripMenuItem.Text = "Duplicate 1 > 2";
			this.copyModel1ToModel2ToolStripMenuItem.ToolTipText = "Duplicate SF Model 1";
			this.copyModel1ToModel2ToolStripMenuItem.Click += new System.EventHandler(this.copyModel1ToModel2ToolStripMenuItem_Click);
			// 
			// swap12ToolStripMenuItem
			// 
			this.swap12ToolStripMenuItem.Name = "swap12ToolStripMenuItem";
			this.swap12ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
			this.swap12ToolStripMenuItem.Text = "Swap 1 <> 2";
			this.swap12ToolStripMenuItem.ToolTipText = "Swap SFM1 and SFM2";
			this.swap12ToolStripMenuItem.Click += new System.EventHandler(this.swap12ToolStripMenuItem_Click);
			// 
			// merge1With2ToolStripMenuItem
			// 
			this.merge1With2ToolStripMenuItem.Name = "merge1With2ToolStripMenuItem";
			this.merge1With2ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
			this.merge1With2ToolStripMenuItem.Text = "Merge 1 with 2";
			this.merge1With2ToolStripMenuItem.ToolTipText = "Merge SFM1 and SFM2";
			this.merge1With2ToolStripMenuItem.Click += new System.EventHandler(this.merge1With2ToolStripMenuItem_Click);
			// 
			// concatenate1And2ToolStripMenuItem
			// 
			this.concatenate1And2ToolStripMenuItem.Name = "concatenate1And2ToolStripMenuItem";
			this.concatenate1And2ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
			this.concatenate1And2ToolStripMenuItem.Text = "Concatenate 1 and 2";
			this.concatenate1And2ToolStripMenuItem.ToolTipText = "Concatenate SFM2 with SFM1";
			this.concatenate1And2ToolStripMenuItem.Click += new System.EventHandler(this.concatenate1And2ToolStripMenuItem_Click);
			// 
			// pnlSettingsAndModels
			// 
			this.pnlSettingsAndModels.Controls.Add(this.pnlModels);
			this.pnlSettingsAndModels.Controls.Add(this.pnlSettings);
			this.pnlSettingsAndModels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSettingsAndModels.Location = new System.Drawing.Point(0, 0);
			this.pnlSettingsAndModels.Name = "pnlSettingsAndModels";
			this.pnlSettingsAndModels.Size = new System.Drawing.Size(784, 244);
			this.pnlSettingsAndModels.TabIndex = 2;
			// 
			// pnlModels
			// 
			this.pnlModels.Controls.Add(this.spltModels);
			this.pnlModels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlModels.Location = new System.Drawing.Point(175, 0);
			this.pnlModels.Name = "pnlModels";
			this.pnlModels.Padding = new System.Windows.Forms.Padding(6, 0, 6, 6);
			this.pnlModels.Size = new System.Drawing.Size(609, 244);
			this.pnlModels.TabIndex = 1;
			// 
			// spltModels
			// 
			this.spltModels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.spltModels.Location = new System.Drawing.Point(6, 0);
			this.spltModels.Name = "spltModels";
			// 
			// spltModels.Panel1
			// 
			this.spltModels.Panel1.Controls.Add(this.grpModel1);
			// 
			// spltModels.Panel2
			// 
			this.spltModels.Panel2.Controls.Add(this.grpModel2);
			this.spltModels.Size = new System.Drawing.Size(597, 238);
			this.spltModels.SplitterDistance = 297;
			this.spltModels.TabIndex = 0;
			// 
			// grpModel1
			// 
			this.grpModel1.Controls.Add(this.axCVdisplayModel1);
			this.grpModel1.Controls.Add(this.btnGrid1);
			this.grpModel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpModel1.Location = new System.Drawing.Point(0, 0);
			this.grpModel1.Name = "grpModel1";
			this.grpModel1.Size = new System.Drawing.Size(297, 238);
			this.grpModel1.TabIndex = 0;
			this.grpModel1.TabStop = false;
			this.grpModel1.Text = "ShapeFinder Model 1";
			// 
			// axCVdisplayModel1
			// 
			this.axCVdisplayModel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axCVdisplayModel1.Location = new System.Drawing.Point(3, 80);
			this.axCVdisplayModel1.Name = "axCVdisplayModel1";
			this.axCVdisplayModel1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplayModel1.OcxState")));
			this.axCVdisplayModel1.Size = new System.Drawing.Size(291, 155);
			this.axCVdisplayModel1.TabIndex = 1;
			// 
			// btnGrid1
			// 
			this.btnGrid1.ColumnCount = 2;
			this.btnGrid1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.btnGrid1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.btnGrid1.Controls.Add(this.btnLine, 1, 1);
			this.btnGrid1.Controls.Add(this.btnCircle, 1, 0);
			this.btnGrid1.Controls.Add(this.btnLearn, 0, 0);
			this.btnGrid1.Controls.Add(this.btnSearch, 0, 1);
			this.btnGrid1.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnGrid1.Location = new System.Drawing.Point(3, 16);
			this.btnGrid1.Name = "btnGrid1";
			this.btnGrid1.RowCount = 2;
			this.btnGrid1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.btnGrid1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.btnGrid1.Size = new System.Drawing.Size(291, 64);
			this.btnGrid1.TabIndex = 0;
			// 
			// btnLine
			// 
			this.btnLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnLine.Location = new System.Drawing.Point(148, 35);
			this.btnLine.Name = "btnLine";
			this.btnLine.Size = new System.Drawing.Size(140, 26);
			this.btnLine.TabIndex = 3;
			this.btnLine.Text = "Create Line Segment...";
			this.toolTip.SetToolTip(this.btnLine, "create model for finding straight edges of specified length and orientation");
			this.btnLine.UseVisualStyleBackColor = true;
			this.btnLine.Click += new System.EventHandler(this.btnLine_Click);
			// 
			// btnCircle
			// 
			this.btnCircle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnCircle.Location = new System.Drawing.Point(148, 3);
			this.btnCircle.Name = "btnCircle";
			this.btnCircle.Size = new System.Drawing.Size(140, 26);
			this.btnCircle.TabIndex = 2;
			this.btnCircle.Text = "Create Cirle...";
			this.toolTip.SetToolTip(this.btnCircle, "create model for finding  black on white circles");
			this.btnCircle.UseVisualStyleBackColor = true;
			this.btnCircle.Click += new System.EventHandler(this.btnCircle_Click);
			// 
			// btnLearn
			// 
			this.btnLearn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnLearn.Location = new System.Drawing.Point(3, 3);
			this.btnLearn.Name = "btnLearn";
			this.btnLearn.Size = new System.Drawing.Size(139, 26);
			this.btnLearn.TabIndex = 0;
			this.btnLearn.Text = "Learn";
			this.toolTip.SetToolTip(this.btnLearn, "Learn an Object");
			this.btnLearn.UseVisualStyleBackColor = true;
			this.btnLearn.Click += new System.EventHandler(this.btnLearn_Click);
			// 
			// btnSearch
			// 
			this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnSearch.Location = new System.Drawing.Point(3, 35);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(139, 26);
			this.btnSearch.TabIndex = 1;
			this.btnSearch.Text = "Search";
			this.toolTip.SetToolTip(this.btnSearch, "Search with the current SFM1 for an Object");
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// grpModel2
			// 
			this.grpModel2.Controls.Add(this.axCVdisplayModel2);
			this.grpModel2.Controls.Add(this.tableLayoutPanel1);
			this.grpModel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpModel2.Location = new System.Drawing.Point(0, 0);
			this.grpModel2.Name = "grpModel2";
			this.grpModel2.Size = new System.Drawing.Size(296, 238);
			this.grpModel2.TabIndex = 1;
			this.grpModel2.TabStop = false;
			this.grpModel2.Text = "ShapeFinder Model 2";
			// 
			// axCVdisplayModel2
			// 
			this.axCVdisplayModel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axCVdisplayModel2.Location = new System.Drawing.Point(3, 80);
			this.axCVdisplayModel2.Name = "axCVdisplayModel2";
			this.axCVdisplayModel2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplayModel2.OcxState")));
			this.axCVdisplayModel2.Size = new System.Drawing.Size(290, 155);
			this.axCVdisplayModel2.TabIndex = 2;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.btnRotate, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.btnRotSymm, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnTranslate, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnInvert, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(290, 64);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// btnRotate
			// 
			this.btnRotate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnRotate.Location = new System.Drawing.Point(148, 35);
			this.btnRotate.Name = "btnRotate";
			this.btnRotate.Size = new System.Drawing.Size(139, 26);
			this.btnRotate.TabIndex = 3;
			this.btnRotate.Text = "Rotate...";
			this.toolTip.SetToolTip(this.btnRotate, "create model by rotating model 1");
			this.btnRotate.UseVisualStyleBackColor = true;
			this.btnRotate.Click += new System.EventHandler(this.btnRotate_Click);
			// 
			// btnRotSymm
			// 
			this.btnRotSymm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnRotSymm.Location = new System.Drawing.Point(148, 3);
			this.btnRotSymm.Name = "btnRotSymm";
			this.btnRotSymm.Size = new System.Drawing.Size(139, 26);
			this.btnRotSymm.TabIndex = 2;
			this.btnRotSymm.Text = "Rotation Symmetric...";
			this.toolTip.SetToolTip(this.btnRotSymm, "create a model representing the rotation states of model 1");
			this.btnRotSymm.UseVisualStyleBackColor = true;
			this.btnRotSymm.Click += new System.EventHandler(this.btnRotSymm_Click);
			// 
			// btnTranslate
			// 
			this.btnTranslate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnTranslate.Location = new System.Drawing.Point(3, 3);
			this.btnTranslate.Name = "btnTranslate";
			this.btnTranslate.Size = new System.Drawing.Size(139, 26);
			this.btnTranslate.TabIndex = 0;
			this.btnTranslate.Text = "Translate";
			this.toolTip.SetToolTip(this.btnTranslate, "create model representing a translation of model 1");
			this.btnTranslate.UseVisualStyleBackColor = true;
			this.btnTranslate.Click += new System.EventHandler(this.btnTranslate_Click);
			// 
			// btnInvert
			// 
			this.btnInvert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnInvert.Location = new System.Drawing.Point(3, 35);
			this.btnInvert.Name = "btnInvert";
			this.btnInvert.Size = new System.Drawing.Size(139, 26);
			this.btnInvert.TabIndex = 1;
			this.btnInvert.Text = "Invert Contrast";
			this.toolTip.SetToolTip(this.btnInvert, "make model 1 robust versus contrast reversal");
			this.btnInvert.UseVisualStyleBackColor = true;
			this.btnInvert.Click += new System.EventHandler(this.btnInvert_Click);
			// 
			// pnlSettings
			// 
			this.pnlSettings.Controls.Add(this.grpSettings);
			this.pnlSettings.Controls.Add(this.grpGrab);
			this.pnlSettings.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlSettings.Location = new System.Drawing.Point(0, 0);
			this.pnlSettings.Name = "pnlSettings";
			this.pnlSettings.Padding = new System.Windows.Forms.Padding(6, 0, 0, 6);
			this.pnlSettings.Size = new System.Drawing.Size(175, 244);
			this.pnlSettings.TabIndex = 0;
			// 
			// grpSettings
			// 
			this.grpSettings.Controls.Add(this.axCVimage);
			this.grpSettings.Controls.Add(this.nudPitch);
			this.grpSettings.Controls.Add(this.lblPitch);
			this.grpSettings.Controls.Add(this.nudAngleTolerance);
			this.grpSettings.Controls.Add(this.lblAngleTol);
			this.grpSettings.Controls.Add(this.nudThreshold);
			this.grpSettings.Controls.Add(this.lblThreshold);
			this.grpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpSettings.Location = new System.Drawing.Point(6, 51);
			this.grpSettings.Name = "grpSettings";
			this.grpSettings.Size = new System.Drawing.Size(169, 187);
			this.grpSettings.TabIndex = 1;
			this.grpSettings.TabStop = false;
			this.grpSettings.Text = "Learn Settings";
			// 
			// axCVimage
			// 
			this.axCVimage.Enabled = true;
			this.axCVimage.Location = new System.Drawing.Point(9, 108);
			this.axCVimage.Name = "axCVimage";
			this.axCVimage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVimage.OcxState")));
			this.axCVimage.Size = new System.Drawing.Size(32, 32);
			this.axCVimage.TabIndex = 6;
			this.axCVimage.CVCError += new AxCVIMAGELib._DCVimageEvents_CVCErrorEventHandler(this.axCVimage_CVCError);
			this.axCVimage.ImageUpdated += new System.EventHandler(this.axCVimage_ImageUpdated);
			this.axCVimage.ImageSnaped += new System.EventHandler(this.axCVimage_ImageSnaped);
			// 
			// nudPitch
			// 
			this.nudPitch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.nudPitch.Location = new System.Drawing.Point(94, 79);
			this.nudPitch.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudPitch.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudPitch.Name = "nudPitch";
			this.nudPitch.Size = new System.Drawing.Size(69, 20);
			this.nudPitch.TabIndex = 5;
			this.nudPitch.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip.SetToolTip(this.nudPitch, "increasing value (1-3) -> recognition up, speed slightly up, accuracy down, memory" +
                    " use down");
			this.nudPitch.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			// 
			// lblPitch
			// 
			this.lblPitch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.lblPitch.AutoSize = true;
			this.lblPitch.Location = new System.Drawing.Point(6, 81);
			this.lblPitch.Name = "lblPitch";
			this.lblPitch.Size = new System.Drawing.Size(31, 13);
			this.lblPitch.TabIndex = 4;
			this.lblPitch.Text = "Pitch";
			this.lblPitch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudAngleTolerance
			// 
			this.nudAngleTolerance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.nudAngleTolerance.Location = new System.Drawing.Point(94, 53);
			this.nudAngleTolerance.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudAngleTolerance.Name = "nudAngleTolerance";
			this.nudAngleTolerance.Size = new System.Drawing.Size(69, 20);
			this.nudAngleTolerance.TabIndex = 3;
			this.nudAngleTolerance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip.SetToolTip(this.nudAngleTolerance, "increasing value (0-16) ->recognition up, speed down");
			this.nudAngleTolerance.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			// 
			// lblAngleTol
			// 
			this.lblAngleTol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.lblAngleTol.AutoSize = true;
			this.lblAngleTol.Location = new System.Drawing.Point(6, 55);
			this.lblAngleTol.Name = "lblAngleTol";
			this.lblAngleTol.Size = new System.Drawing.Size(85, 13);
			this.lblAngleTol.TabIndex = 2;
			this.lblAngleTol.Text = "Angle Tolerance";
			this.lblAngleTol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudThreshold
			// 
			this.nudThreshold.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.nudThreshold.Location = new System.Drawing.Point(94, 27);
			this.nudThreshold.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
			this.nudThreshold.Name = "nudThreshold";
			this.nudThreshold.Size = new System.Drawing.Size(69, 20);
			this.nudThreshold.TabIndex = 1;
			this.nudThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolTip.SetToolTip(this.nudThreshold, "increasing value (1-255) -> fewer features, recognition down, speed up");
			this.nudThreshold.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			// 
			// lblThreshold
			// 
			this.lblThreshold.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.lblThreshold.AutoSize = true;
			this.lblThreshold.Location = new System.Drawing.Point(6, 29);
			this.lblThreshold.Name = "lblThreshold";
			this.lblThreshold.Size = new System.Drawing.Size(82, 13);
			this.lblThreshold.TabIndex = 0;
			this.lblThreshold.Text = "Edge Threshold";
			this.lblThreshold.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// grpGrab
			// 
			this.grpGrab.Controls.Add(this.tableLayoutPanel2);
			this.grpGrab.Dock = System.Windows.Forms.DockStyle.Top;
			this.grpGrab.Location = new System.Drawing.Point(6, 0);
			this.grpGrab.Name = "grpGrab";
			this.grpGrab.Size = new System.Drawing.Size(169, 51);
			this.grpGrab.TabIndex = 0;
			this.grpGrab.TabStop = false;
			this.grpGrab.Text = "Grabber Control";
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Controls.Add(this.btnSnap, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.chkGrab, 0, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(163, 32);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// btnSnap
			// 
			this.btnSnap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.btnSnap.Location = new System.Drawing.Point(84, 3);
			this.btnSnap.Name = "btnSnap";
			this.btnSnap.Size = new System.Drawing.Size(76, 26);
			this.btnSnap.TabIndex = 1;
			this.btnSnap.Text = "Snap";
			this.toolTip.SetToolTip(this.btnSnap, "Snap a single Image");
			this.btnSnap.UseVisualStyleBackColor = true;
			this.btnSnap.Click += new System.EventHandler(this.btnSnap_Click);
			// 
			// chkGrab
			// 
			this.chkGrab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.chkGrab.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.chkGrab.Location = new System.Drawing.Point(3, 3);
			this.chkGrab.Name = "chkGrab";
			this.chkGrab.Size = new System.Drawing.Size(75, 26);
			this.chkGrab.TabIndex = 0;
			this.chkGrab.Text = "Grab";
			this.chkGrab.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.chkGrab, "grab live Images");
			this.chkGrab.UseVisualStyleBackColor = true;
			this.chkGrab.CheckedChanged += new System.EventHandler(this.chkGrab_CheckedChanged);
			// 
			// spltMain
			// 
			this.spltMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.spltMain.Location = new System.Drawing.Point(0, 24);
			this.spltMain.Name = "spltMain";
			this.spltMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// spltMain.Panel1
			// 
			this.spltMain.Panel1.Controls.Add(this.pnlDisplays);
			// 
			// spltMain.Panel2
			// 
			this.spltMain.Panel2.Controls.Add(this.pnlSettingsAndModels);
			this.spltMain.Size = new System.Drawing.Size(784, 516);
			this.spltMain.SplitterDistance = 268;
			this.spltMain.TabIndex = 3;
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
			this.statusStrip.Location = new System.Drawing.Point(0, 540);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(784, 22);
			this.statusStrip.TabIndex = 4;
			this.statusStrip.Text = "statusStrip1";
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(42, 17);
			this.statusLabel.Text = "Ready.";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "ShapeFinder Model (*.sfm)|*.sfm|All files (*.*)|*.*";
			this.openFileDialog.Title = "Open ShapeFinder Model";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "ShapeFinder Model (*.sfm)|*.sfm|All files (*.*)|*.*";
			this.saveFileDialog.Title = "Save ShapeFinder Model";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.spltMain);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.menuStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "MainForm";
			this.Text = "C# Tutorial for CVB ShapeFinder";
			this.pnlDisplays.ResumeLayout(false);
			this.spltDisplays.Panel1.ResumeLayout(false);
			this.spltDisplays.Panel2.ResumeLayout(false);
			this.spltDisplays.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axCVdisplayInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axCVdisplayAcc)).EndInit();
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.pnlSettingsAndModels.ResumeLayout(false);
			this.pnlModels.ResumeLayout(false);
			this.spltModels.Panel1.ResumeLayout(false);
			this.spltModels.Panel2.ResumeLayout(false);
			this.spltModels.ResumeLayout(false);
			this.grpModel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axCVdisplayModel1)).EndInit();
			this.btnGrid1.ResumeLayout(false);
			this.grpModel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axCVdisplayModel2)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.pnlSettings.ResumeLayout(false);
			this.grpSettings.ResumeLayout(false);
			this.grpSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.axCVimage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPitch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAngleTolerance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).EndInit();
			this.grpGrab.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.spltMain.Panel1.ResumeLayout(false);
			this.spltMain.Panel2.ResumeLayout(false);
			this.spltMain.ResumeLayout(false);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        private Panel pnlDisplays;
		private SplitContainer spltDisplays;
		private AxCVdisplay axCVdisplayInput;
		private AxCVdisplay axCVdisplayAcc;
		private MenuStrip menuStrip;
		private ToolStripMenuItem imageToolStripMenuItem;
		private ToolStripMenuItem openToolStripMenuItem;
		private ToolStripMenuItem saveImageToolStripMenuItem;
		private ToolStripMenuItem copyToolStripMenuItem;
		private ToolStripMenuItem pasteToolStripMenuItem;
		private ToolStripMenuItem shapeFinderModelToolStripMenuItem;
		private ToolStripMenuItem openToolStripMenuItem1;
		private ToolStripMenuItem saveModelToolStripMenuItem;
		private ToolStripMenuItem copyModel1ToModel2ToolStripMenuItem;
		private ToolStripMenuItem swap12ToolStripMenuItem;
		private ToolStripMenuItem merge1With2ToolStripMenuItem;
		private ToolStripMenuItem concatenate1And2ToolStripMenuItem;
		private Panel pnlSettingsAndModels;
		private Panel pnlModels;
		private SplitContainer spltModels;
		private Panel pnlSettings;
		private GroupBox grpModel1;
		private AxCVdisplay axCVdisplayModel1;
		private TableLayoutPanel btnGrid1;
		private Button btnLine;
		private Button btnCircle;
		private Button btnLearn;
		private Button btnSearch;
		private GroupBox grpModel2;
		private AxCVdisplay axCVdisplayModel2;
		private TableLayoutPanel tableLayoutPanel1;
		private Button btnRotate;
		private Button btnRotSymm;
		private Button btnTranslate;
		private Button btnInvert;
		private GroupBox grpSettings;
		private NumericUpDown nudPitch;
		private Label lblPitch;
		private NumericUpDown nudAngleTolerance;
		private Label lblAngleTol;
		private NumericUpDown nudThreshold;
		private Label lblThreshold;
		private GroupBox grpGrab;
		private TableLayoutPanel tableLayoutPanel2;
		private Button btnSnap;
		private CheckBox chkGrab;
		private SplitContainer spltMain;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel statusLabel;
		private AxCVimage axCVimage;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		private ToolTip toolTip;
	}
}
