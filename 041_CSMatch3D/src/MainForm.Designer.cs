namespace CSMatch3D
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.axCVCore3DViewer_PointClouds = new AxCVCore3DViewerLib.AxCVCore3DViewer();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.loadModelPointCloudToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.partToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.matchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.matchPointCloudsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveTransformedPointCloudToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.axCVdisplay_RectRangeMap_Model = new AxCVDISPLAYLib.AxCVdisplay();
            this.axCVdisplay_RectRangeMap_Part = new AxCVDISPLAYLib.AxCVdisplay();
            this.menuStrip2 = new System.Windows.Forms.MenuStrip();
            this.rectifyPointCloudsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rectifyPointCloudsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.modelRangeMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.partRangeMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.axCVdisplay_diffImage = new AxCVDISPLAYLib.AxCVdisplay();
            this.axCVdisplay1 = new AxCVDISPLAYLib.AxCVdisplay();
            this.menuStrip3 = new System.Windows.Forms.MenuStrip();
            this.compareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateDifferenceImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.greyscaleDifferenceImageFloatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pseudoColorDifferenceImageRGB8BitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBox_LUT = new System.Windows.Forms.CheckBox();
            this.button_compareRangemaps = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.numericUpDown_compZmax = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.numericUpDown_compZmin = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button_Rectify = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.numericUpDown_rectYmax = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.numericUpDown_rectYmin = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDown_bgValue = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.numericUpDown_rectImageHeight = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDown_rectImageWidth = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_rectXmax = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.numericUpDown_rectXmin = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button_Match3D = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDown_RMSThreshold = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDown_maxStdDevDistance = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDown_maxIterations = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown_maxPartPoints = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown_maxModelPoints = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVCore3DViewer_PointClouds)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay_RectRangeMap_Model)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay_RectRangeMap_Part)).BeginInit();
            this.menuStrip2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay_diffImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay1)).BeginInit();
            this.menuStrip3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_compZmax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_compZmin)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectYmax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectYmin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_bgValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectImageHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectImageWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectXmax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectXmin)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_RMSThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_maxStdDevDistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_maxIterations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_maxPartPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_maxModelPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1402, 628);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(996, 622);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.axCVCore3DViewer_PointClouds);
            this.tabPage1.Controls.Add(this.menuStrip1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(988, 596);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Point Clouds";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // axCVCore3DViewer_PointClouds
            // 
            this.axCVCore3DViewer_PointClouds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axCVCore3DViewer_PointClouds.Location = new System.Drawing.Point(3, 27);
            this.axCVCore3DViewer_PointClouds.Name = "axCVCore3DViewer_PointClouds";
            this.axCVCore3DViewer_PointClouds.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVCore3DViewer_PointClouds.OcxState")));
            this.axCVCore3DViewer_PointClouds.Size = new System.Drawing.Size(982, 566);
            this.axCVCore3DViewer_PointClouds.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadModelPointCloudToolStripMenuItem,
            this.matchToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(3, 3);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(982, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // loadModelPointCloudToolStripMenuItem
            // 
            this.loadModelPointCloudToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modelToolStripMenuItem,
            this.partToolStripMenuItem});
            this.loadModelPointCloudToolStripMenuItem.Name = "loadModelPointCloudToolStripMenuItem";
            this.loadModelPointCloudToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
            this.loadModelPointCloudToolStripMenuItem.Text = "Load";
            // 
            // modelToolStripMenuItem
            // 
            this.modelToolStripMenuItem.Name = "modelToolStripMenuItem";
            this.modelToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.modelToolStripMenuItem.Text = "Model Point Cloud";
            this.modelToolStripMenuItem.Click += new System.EventHandler(this.modelToolStripMenuItem_Click);
            // 
            // partToolStripMenuItem
            // 
            this.partToolStripMenuItem.Name = "partToolStripMenuItem";
            this.partToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.partToolStripMenuItem.Text = "Part Point Cloud";
            this.partToolStripMenuItem.Click += new System.EventHandler(this.partToolStripMenuItem_Click);
            // 
            // matchToolStripMenuItem
            // 
            this.matchToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.matchPointCloudsToolStripMenuItem});
            this.matchToolStripMenuItem.Name = "matchToolStripMenuItem";
            this.matchToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.matchToolStripMenuItem.Text = "Match";
            // 
            // matchPointCloudsToolStripMenuItem
            // 
            this.matchPointCloudsToolStripMenuItem.Name = "matchPointCloudsToolStripMenuItem";
            this.matchPointCloudsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.matchPointCloudsToolStripMenuItem.Text = "Match Point Clouds";
            this.matchPointCloudsToolStripMenuItem.Click += new System.EventHandler(this.matchPointCloudsToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveTransformedPointCloudToolStripMenuItem});
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.saveToolStripMenuItem.Text = "Save";
            // 
            // saveTransformedPointCloudToolStripMenuItem
            // 
            this.saveTransformedPointCloudToolStripMenuItem.Name = "saveTransformedPointCloudToolStripMenuItem";
            this.saveTransformedPointCloudToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.saveTransformedPointCloudToolStripMenuItem.Text = "Transformed Point Cloud";
            this.saveTransformedPointCloudToolStripMenuItem.Click += new System.EventHandler(this.saveTransformedPointCloudToolStripMenuItem_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tableLayoutPanel2);
            this.tabPage2.Controls.Add(this.menuStrip2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(988, 596);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Rectified Range Maps";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.axCVdisplay_RectRangeMap_Model, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.axCVdisplay_RectRangeMap_Part, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 27);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(982, 566);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // axCVdisplay_RectRangeMap_Model
            // 
            this.axCVdisplay_RectRangeMap_Model.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axCVdisplay_RectRangeMap_Model.Location = new System.Drawing.Point(3, 3);
            this.axCVdisplay_RectRangeMap_Model.Name = "axCVdisplay_RectRangeMap_Model";
            this.axCVdisplay_RectRangeMap_Model.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay_RectRangeMap_Model.OcxState")));
            this.axCVdisplay_RectRangeMap_Model.Size = new System.Drawing.Size(485, 560);
            this.axCVdisplay_RectRangeMap_Model.TabIndex = 0;
            // 
            // axCVdisplay_RectRangeMap_Part
            // 
            this.axCVdisplay_RectRangeMap_Part.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axCVdisplay_RectRangeMap_Part.Location = new System.Drawing.Point(494, 3);
            this.axCVdisplay_RectRangeMap_Part.Name = "axCVdisplay_RectRangeMap_Part";
            this.axCVdisplay_RectRangeMap_Part.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay_RectRangeMap_Part.OcxState")));
            this.axCVdisplay_RectRangeMap_Part.Size = new System.Drawing.Size(485, 560);
            this.axCVdisplay_RectRangeMap_Part.TabIndex = 1;
            // 
            // menuStrip2
            // 
            this.menuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rectifyPointCloudsToolStripMenuItem,
            this.saveToolStripMenuItem1});
            this.menuStrip2.Location = new System.Drawing.Point(3, 3);
            this.menuStrip2.Name = "menuStrip2";
            this.menuStrip2.Size = new System.Drawing.Size(982, 24);
            this.menuStrip2.TabIndex = 1;
            this.menuStrip2.Text = "menuStrip2";
            // 
            // rectifyPointCloudsToolStripMenuItem
            // 
            this.rectifyPointCloudsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rectifyPointCloudsToolStripMenuItem1});
            this.rectifyPointCloudsToolStripMenuItem.Name = "rectifyPointCloudsToolStripMenuItem";
            this.rectifyPointCloudsToolStripMenuItem.Size = new System.Drawing.Size(85, 20);
            this.rectifyPointCloudsToolStripMenuItem.Text = "Rectification";
            // 
            // rectifyPointCloudsToolStripMenuItem1
            // 
            this.rectifyPointCloudsToolStripMenuItem1.Name = "rectifyPointCloudsToolStripMenuItem1";
            this.rectifyPointCloudsToolStripMenuItem1.Size = new System.Drawing.Size(181, 22);
            this.rectifyPointCloudsToolStripMenuItem1.Text = "Rectify Point Clouds";
            this.rectifyPointCloudsToolStripMenuItem1.Click += new System.EventHandler(this.rectifyPointCloudsToolStripMenuItem1_Click);
            // 
            // saveToolStripMenuItem1
            // 
            this.saveToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.modelRangeMapToolStripMenuItem,
            this.partRangeMapToolStripMenuItem});
            this.saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
            this.saveToolStripMenuItem1.Size = new System.Drawing.Size(43, 20);
            this.saveToolStripMenuItem1.Text = "Save";
            // 
            // modelRangeMapToolStripMenuItem
            // 
            this.modelRangeMapToolStripMenuItem.Name = "modelRangeMapToolStripMenuItem";
            this.modelRangeMapToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.modelRangeMapToolStripMenuItem.Text = "Model Range Map";
            this.modelRangeMapToolStripMenuItem.Click += new System.EventHandler(this.modelRangeMapToolStripMenuItem_Click);
            // 
            // partRangeMapToolStripMenuItem
            // 
            this.partRangeMapToolStripMenuItem.Name = "partRangeMapToolStripMenuItem";
            this.partRangeMapToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.partRangeMapToolStripMenuItem.Text = "Part Range Map";
            this.partRangeMapToolStripMenuItem.Click += new System.EventHandler(this.partRangeMapToolStripMenuItem_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.axCVdisplay_diffImage);
            this.tabPage3.Controls.Add(this.axCVdisplay1);
            this.tabPage3.Controls.Add(this.menuStrip3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(988, 596);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Difference Image";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // axCVdisplay_diffImage
            // 
            this.axCVdisplay_diffImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axCVdisplay_diffImage.Location = new System.Drawing.Point(3, 27);
            this.axCVdisplay_diffImage.Name = "axCVdisplay_diffImage";
            this.axCVdisplay_diffImage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay_diffImage.OcxState")));
            this.axCVdisplay_diffImage.Size = new System.Drawing.Size(982, 566);
            this.axCVdisplay_diffImage.TabIndex = 1;
            // 
            // axCVdisplay1
            // 
            this.axCVdisplay1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axCVdisplay1.Location = new System.Drawing.Point(3, 27);
            this.axCVdisplay1.Name = "axCVdisplay1";
            this.axCVdisplay1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVdisplay1.OcxState")));
            this.axCVdisplay1.Size = new System.Drawing.Size(982, 566);
            this.axCVdisplay1.TabIndex = 0;
            // 
            // menuStrip3
            // 
            this.menuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.compareToolStripMenuItem,
            this.saveToolStripMenuItem2});
            this.menuStrip3.Location = new System.Drawing.Point(3, 3);
            this.menuStrip3.Name = "menuStrip3";
            this.menuStrip3.Size = new System.Drawing.Size(982, 24);
            this.menuStrip3.TabIndex = 2;
            this.menuStrip3.Text = "menuStrip3";
            // 
            // compareToolStripMenuItem
            // 
            this.compareToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generateDifferenceImageToolStripMenuItem});
            this.compareToolStripMenuItem.Name = "compareToolStripMenuItem";
            this.compareToolStripMenuItem.Size = new System.Drawing.Size(68, 20);
            this.compareToolStripMenuItem.Text = "Compare";
            // 
            // generateDifferenceImageToolStripMenuItem
            // 
            this.generateDifferenceImageToolStripMenuItem.Name = "generateDifferenceImageToolStripMenuItem";
            this.generateDifferenceImageToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.generateDifferenceImageToolStripMenuItem.Text = "Generate Difference Image";
            this.generateDifferenceImageToolStripMenuItem.Click += new System.EventHandler(this.generateDifferenceImageToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem2
            // 
            this.saveToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.greyscaleDifferenceImageFloatToolStripMenuItem,
            this.pseudoColorDifferenceImageRGB8BitToolStripMenuItem});
            this.saveToolStripMenuItem2.Name = "saveToolStripMenuItem2";
            this.saveToolStripMenuItem2.Size = new System.Drawing.Size(43, 20);
            this.saveToolStripMenuItem2.Text = "Save";
            // 
            // greyscaleDifferenceImageFloatToolStripMenuItem
            // 
            this.greyscaleDifferenceImageFloatToolStripMenuItem.Name = "greyscaleDifferenceImageFloatToolStripMenuItem";
            this.greyscaleDifferenceImageFloatToolStripMenuItem.Size = new System.Drawing.Size(297, 22);
            this.greyscaleDifferenceImageFloatToolStripMenuItem.Text = "Greyscale Difference Image (Float)";
            this.greyscaleDifferenceImageFloatToolStripMenuItem.Click += new System.EventHandler(this.greyscaleDifferenceImageFloatToolStripMenuItem_Click);
            // 
            // pseudoColorDifferenceImageRGB8BitToolStripMenuItem
            // 
            this.pseudoColorDifferenceImageRGB8BitToolStripMenuItem.Name = "pseudoColorDifferenceImageRGB8BitToolStripMenuItem";
            this.pseudoColorDifferenceImageRGB8BitToolStripMenuItem.Size = new System.Drawing.Size(297, 22);
            this.pseudoColorDifferenceImageRGB8BitToolStripMenuItem.Text = "Pseudo Color Difference Image (RGB, 8Bit)";
            this.pseudoColorDifferenceImageRGB8BitToolStripMenuItem.Click += new System.EventHandler(this.pseudoColorDifferenceImageRGB8BitToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(1005, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(394, 622);
            this.panel1.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.checkBox_LUT);
            this.groupBox3.Controls.Add(this.button_compareRangemaps);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.numericUpDown_compZmax);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.numericUpDown_compZmin);
            this.groupBox3.Location = new System.Drawing.Point(3, 399);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(382, 172);
            this.groupBox3.TabIndex = 14;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Image Comparison";
            // 
            // checkBox_LUT
            // 
            this.checkBox_LUT.AutoSize = true;
            this.checkBox_LUT.Enabled = false;
            this.checkBox_LUT.Location = new System.Drawing.Point(35, 126);
            this.checkBox_LUT.Name = "checkBox_LUT";
            this.checkBox_LUT.Size = new System.Drawing.Size(142, 17);
            this.checkBox_LUT.TabIndex = 14;
            this.checkBox_LUT.Text = "Display in Pseudo Colors";
            this.checkBox_LUT.UseVisualStyleBackColor = true;
            this.checkBox_LUT.CheckedChanged += new System.EventHandler(this.checkBox_LUT_CheckedChanged);
            // 
            // button_compareRangemaps
            // 
            this.button_compareRangemaps.Enabled = false;
            this.button_compareRangemaps.Location = new System.Drawing.Point(26, 41);
            this.button_compareRangemaps.Name = "button_compareRangemaps";
            this.button_compareRangemaps.Size = new System.Drawing.Size(75, 65);
            this.button_compareRangemaps.TabIndex = 10;
            this.button_compareRangemaps.Text = "Compare";
            this.button_compareRangemaps.UseVisualStyleBackColor = true;
            this.button_compareRangemaps.Click += new System.EventHandler(this.button1_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(218, 60);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(30, 13);
            this.label9.TabIndex = 13;
            this.label9.Text = "Zmin";
            // 
            // numericUpDown_compZmax
            // 
            this.numericUpDown_compZmax.DecimalPlaces = 6;
            this.numericUpDown_compZmax.Location = new System.Drawing.Point(268, 79);
            this.numericUpDown_compZmax.Maximum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            0});
            this.numericUpDown_compZmax.Minimum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            -2147483648});
            this.numericUpDown_compZmax.Name = "numericUpDown_compZmax";
            this.numericUpDown_compZmax.Size = new System.Drawing.Size(84, 20);
            this.numericUpDown_compZmax.TabIndex = 12;
            this.numericUpDown_compZmax.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_compZmax.ValueChanged += new System.EventHandler(this.numericUpDown_compZmin_ValueChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(218, 81);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(33, 13);
            this.label14.TabIndex = 10;
            this.label14.Text = "Zmax";
            // 
            // numericUpDown_compZmin
            // 
            this.numericUpDown_compZmin.DecimalPlaces = 6;
            this.numericUpDown_compZmin.Location = new System.Drawing.Point(268, 53);
            this.numericUpDown_compZmin.Maximum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            0});
            this.numericUpDown_compZmin.Minimum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            -2147483648});
            this.numericUpDown_compZmin.Name = "numericUpDown_compZmin";
            this.numericUpDown_compZmin.Size = new System.Drawing.Size(84, 20);
            this.numericUpDown_compZmin.TabIndex = 11;
            this.numericUpDown_compZmin.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numericUpDown_compZmin.ValueChanged += new System.EventHandler(this.numericUpDown_compZmin_ValueChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button_Rectify);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.numericUpDown_rectYmax);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.numericUpDown_rectYmin);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.numericUpDown_bgValue);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.numericUpDown_rectImageHeight);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.numericUpDown_rectImageWidth);
            this.groupBox2.Controls.Add(this.numericUpDown_rectXmax);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.numericUpDown_rectXmin);
            this.groupBox2.Location = new System.Drawing.Point(3, 193);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(382, 200);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Rectification Parameters";
            // 
            // button_Rectify
            // 
            this.button_Rectify.Location = new System.Drawing.Point(26, 107);
            this.button_Rectify.Name = "button_Rectify";
            this.button_Rectify.Size = new System.Drawing.Size(75, 65);
            this.button_Rectify.TabIndex = 10;
            this.button_Rectify.Text = "Rectify";
            this.button_Rectify.UseVisualStyleBackColor = true;
            this.button_Rectify.Click += new System.EventHandler(this.button_Rectify_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(231, 38);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(30, 13);
            this.label12.TabIndex = 13;
            this.label12.Text = "Ymin";
            // 
            // numericUpDown_rectYmax
            // 
            this.numericUpDown_rectYmax.DecimalPlaces = 6;
            this.numericUpDown_rectYmax.Location = new System.Drawing.Point(281, 57);
            this.numericUpDown_rectYmax.Maximum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            0});
            this.numericUpDown_rectYmax.Minimum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            -2147483648});
            this.numericUpDown_rectYmax.Name = "numericUpDown_rectYmax";
            this.numericUpDown_rectYmax.Size = new System.Drawing.Size(84, 20);
            this.numericUpDown_rectYmax.TabIndex = 12;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(231, 59);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(33, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "Ymax";
            // 
            // numericUpDown_rectYmin
            // 
            this.numericUpDown_rectYmin.DecimalPlaces = 6;
            this.numericUpDown_rectYmin.Location = new System.Drawing.Point(281, 31);
            this.numericUpDown_rectYmin.Maximum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            0});
            this.numericUpDown_rectYmin.Minimum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            -2147483648});
            this.numericUpDown_rectYmin.Name = "numericUpDown_rectYmin";
            this.numericUpDown_rectYmin.Size = new System.Drawing.Size(84, 20);
            this.numericUpDown_rectYmin.TabIndex = 11;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(65, 38);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(30, 13);
            this.label11.TabIndex = 9;
            this.label11.Text = "Xmin";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(184, 161);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(95, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Background Value";
            // 
            // numericUpDown_bgValue
            // 
            this.numericUpDown_bgValue.DecimalPlaces = 4;
            this.numericUpDown_bgValue.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.numericUpDown_bgValue.Location = new System.Drawing.Point(306, 159);
            this.numericUpDown_bgValue.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.numericUpDown_bgValue.Minimum = new decimal(new int[] {
            99999999,
            0,
            0,
            -2147483648});
            this.numericUpDown_bgValue.Name = "numericUpDown_bgValue";
            this.numericUpDown_bgValue.Size = new System.Drawing.Size(59, 20);
            this.numericUpDown_bgValue.TabIndex = 8;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(184, 135);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(95, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "New Image Height";
            // 
            // numericUpDown_rectImageHeight
            // 
            this.numericUpDown_rectImageHeight.Location = new System.Drawing.Point(306, 133);
            this.numericUpDown_rectImageHeight.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numericUpDown_rectImageHeight.Name = "numericUpDown_rectImageHeight";
            this.numericUpDown_rectImageHeight.Size = new System.Drawing.Size(59, 20);
            this.numericUpDown_rectImageHeight.TabIndex = 6;
            this.numericUpDown_rectImageHeight.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(184, 109);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(92, 13);
            this.label8.TabIndex = 3;
            this.label8.Text = "New Image Width";
            // 
            // numericUpDown_rectImageWidth
            // 
            this.numericUpDown_rectImageWidth.Location = new System.Drawing.Point(306, 107);
            this.numericUpDown_rectImageWidth.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numericUpDown_rectImageWidth.Name = "numericUpDown_rectImageWidth";
            this.numericUpDown_rectImageWidth.Size = new System.Drawing.Size(59, 20);
            this.numericUpDown_rectImageWidth.TabIndex = 4;
            this.numericUpDown_rectImageWidth.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // numericUpDown_rectXmax
            // 
            this.numericUpDown_rectXmax.DecimalPlaces = 6;
            this.numericUpDown_rectXmax.Location = new System.Drawing.Point(115, 57);
            this.numericUpDown_rectXmax.Maximum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            0});
            this.numericUpDown_rectXmax.Minimum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            -2147483648});
            this.numericUpDown_rectXmax.Name = "numericUpDown_rectXmax";
            this.numericUpDown_rectXmax.Size = new System.Drawing.Size(84, 20);
            this.numericUpDown_rectXmax.TabIndex = 2;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(65, 59);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(33, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "Xmax";
            // 
            // numericUpDown_rectXmin
            // 
            this.numericUpDown_rectXmin.DecimalPlaces = 6;
            this.numericUpDown_rectXmin.Location = new System.Drawing.Point(115, 31);
            this.numericUpDown_rectXmin.Maximum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            0});
            this.numericUpDown_rectXmin.Minimum = new decimal(new int[] {
            -1530494977,
            232830,
            0,
            -2147483648});
            this.numericUpDown_rectXmin.Name = "numericUpDown_rectXmin";
            this.numericUpDown_rectXmin.Size = new System.Drawing.Size(84, 20);
            this.numericUpDown_rectXmin.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button_Match3D);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.numericUpDown_RMSThreshold);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.numericUpDown_maxStdDevDistance);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.numericUpDown_maxIterations);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.numericUpDown_maxPartPoints);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numericUpDown_maxModelPoints);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(3, 17);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(382, 170);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Match3D Parameters";
            // 
            // button_Match3D
            // 
            this.button_Match3D.Location = new System.Drawing.Point(26, 59);
            this.button_Match3D.Name = "button_Match3D";
            this.button_Match3D.Size = new System.Drawing.Size(75, 65);
            this.button_Match3D.TabIndex = 9;
            this.button_Match3D.Text = "Match";
            this.button_Match3D.UseVisualStyleBackColor = true;
            this.button_Match3D.Click += new System.EventHandler(this.button_Match3D_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(123, 132);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(109, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Delta RMS Threshold";
            // 
            // numericUpDown_RMSThreshold
            // 
            this.numericUpDown_RMSThreshold.DecimalPlaces = 6;
            this.numericUpDown_RMSThreshold.Increment = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            this.numericUpDown_RMSThreshold.Location = new System.Drawing.Point(245, 130);
            this.numericUpDown_RMSThreshold.Name = "numericUpDown_RMSThreshold";
            this.numericUpDown_RMSThreshold.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_RMSThreshold.TabIndex = 8;
            this.numericUpDown_RMSThreshold.Value = new decimal(new int[] {
            1,
            0,
            0,
            262144});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(123, 106);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(114, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Max. StdDev Distance";
            // 
            // numericUpDown_maxStdDevDistance
            // 
            this.numericUpDown_maxStdDevDistance.DecimalPlaces = 10;
            this.numericUpDown_maxStdDevDistance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            393216});
            this.numericUpDown_maxStdDevDistance.Location = new System.Drawing.Point(245, 104);
            this.numericUpDown_maxStdDevDistance.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.numericUpDown_maxStdDevDistance.Name = "numericUpDown_maxStdDevDistance";
            this.numericUpDown_maxStdDevDistance.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_maxStdDevDistance.TabIndex = 6;
            this.numericUpDown_maxStdDevDistance.Value = new decimal(new int[] {
            1,
            0,
            0,
            393216});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(123, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(76, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Max. Iterations";
            // 
            // numericUpDown_maxIterations
            // 
            this.numericUpDown_maxIterations.Location = new System.Drawing.Point(245, 78);
            this.numericUpDown_maxIterations.Name = "numericUpDown_maxIterations";
            this.numericUpDown_maxIterations.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_maxIterations.TabIndex = 4;
            this.numericUpDown_maxIterations.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(123, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Max. Part Points";
            // 
            // numericUpDown_maxPartPoints
            // 
            this.numericUpDown_maxPartPoints.Location = new System.Drawing.Point(245, 52);
            this.numericUpDown_maxPartPoints.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.numericUpDown_maxPartPoints.Name = "numericUpDown_maxPartPoints";
            this.numericUpDown_maxPartPoints.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_maxPartPoints.TabIndex = 2;
            this.numericUpDown_maxPartPoints.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(123, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Max. Model Points";
            // 
            // numericUpDown_maxModelPoints
            // 
            this.numericUpDown_maxModelPoints.Location = new System.Drawing.Point(245, 26);
            this.numericUpDown_maxModelPoints.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.numericUpDown_maxModelPoints.Name = "numericUpDown_maxModelPoints";
            this.numericUpDown_maxModelPoints.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_maxModelPoints.TabIndex = 0;
            this.numericUpDown_maxModelPoints.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(218, 28);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(97, 13);
            this.label15.TabIndex = 14;
            this.label15.Text = "Limits of Difference";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1402, 628);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "CSMatch3D";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVCore3DViewer_PointClouds)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay_RectRangeMap_Model)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay_RectRangeMap_Part)).EndInit();
            this.menuStrip2.ResumeLayout(false);
            this.menuStrip2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay_diffImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axCVdisplay1)).EndInit();
            this.menuStrip3.ResumeLayout(false);
            this.menuStrip3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_compZmax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_compZmin)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectYmax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectYmin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_bgValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectImageHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectImageWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectXmax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_rectXmin)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_RMSThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_maxStdDevDistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_maxIterations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_maxPartPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_maxModelPoints)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private AxCVCore3DViewerLib.AxCVCore3DViewer axCVCore3DViewer_PointClouds;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay_RectRangeMap_Model;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay_RectRangeMap_Part;
        private System.Windows.Forms.TabPage tabPage3;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem loadModelPointCloudToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem partToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveTransformedPointCloudToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem matchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem matchPointCloudsToolStripMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDown_RMSThreshold;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numericUpDown_maxStdDevDistance;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDown_maxIterations;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDown_maxPartPoints;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDown_maxModelPoints;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button button_Rectify;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown numericUpDown_rectYmax;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown numericUpDown_rectYmin;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numericUpDown_bgValue;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numericUpDown_rectImageHeight;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown numericUpDown_rectImageWidth;
        private System.Windows.Forms.NumericUpDown numericUpDown_rectXmax;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numericUpDown_rectXmin;
        private System.Windows.Forms.Button button_Match3D;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox checkBox_LUT;
        private System.Windows.Forms.Button button_compareRangemaps;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown numericUpDown_compZmax;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown numericUpDown_compZmin;
        private AxCVDISPLAYLib.AxCVdisplay axCVdisplay_diffImage;
        private System.Windows.Forms.MenuStrip menuStrip2;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem modelRangeMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem partRangeMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rectifyPointCloudsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rectifyPointCloudsToolStripMenuItem1;
        private System.Windows.Forms.MenuStrip menuStrip3;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem greyscaleDifferenceImageFloatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pseudoColorDifferenceImageRGB8BitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compareToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateDifferenceImageToolStripMenuItem;
        private System.Windows.Forms.Label label15;
    }
}
