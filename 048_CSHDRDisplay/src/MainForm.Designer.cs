namespace CSHDRDisplay
{
  partial class MainForm
  {
    /// <summary>Required designer variable.</summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>Clean up any resources being used.</summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>Required method for Designer support.</summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.btnOpenImage = new System.Windows.Forms.Button();
      this.chkGrab = new System.Windows.Forms.CheckBox();
      this.btnSaveImage = new System.Windows.Forms.Button();
      this.axCVImage = new AxCVIMAGELib.AxCVimage();
      this.axCVDisplay = new AxCVDISPLAYLib.AxCVdisplay();
      this.panelGraph = new System.Windows.Forms.Panel();
      this.lblFilename = new System.Windows.Forms.Label();
      this.btnHeatMap = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this.lblHint = new System.Windows.Forms.TextBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.axCVImage)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.axCVDisplay)).BeginInit();
      this.panel1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnOpenImage
      // 
      this.btnOpenImage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.btnOpenImage.Location = new System.Drawing.Point(3, 3);
      this.btnOpenImage.Name = "btnOpenImage";
      this.btnOpenImage.Size = new System.Drawing.Size(105, 31);
      this.btnOpenImage.TabIndex = 2;
      this.btnOpenImage.Text = "Open Image";
      this.btnOpenImage.UseVisualStyleBackColor = true;
      this.btnOpenImage.Click += new System.EventHandler(this.btnOpenImage_Click);
      // 
      // chkGrab
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.chkGrab, 2);
      this.chkGrab.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chkGrab.Enabled = false;
      this.chkGrab.Location = new System.Drawing.Point(3, 40);
      this.chkGrab.Name = "chkGrab";
      this.chkGrab.Size = new System.Drawing.Size(217, 31);
      this.chkGrab.TabIndex = 3;
      this.chkGrab.Text = "Grab";
      this.chkGrab.UseVisualStyleBackColor = true;
      this.chkGrab.Click += new System.EventHandler(this.chkGrab_Click);
      // 
      // btnSaveImage
      // 
      this.btnSaveImage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.btnSaveImage.Enabled = false;
      this.btnSaveImage.Location = new System.Drawing.Point(114, 3);
      this.btnSaveImage.Name = "btnSaveImage";
      this.btnSaveImage.Size = new System.Drawing.Size(106, 31);
      this.btnSaveImage.TabIndex = 4;
      this.btnSaveImage.Text = "Save Image";
      this.btnSaveImage.UseVisualStyleBackColor = true;
      this.btnSaveImage.Click += new System.EventHandler(this.btnSaveImage_Click);
      // 
      // axCVImage
      // 
      this.axCVImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.axCVImage.Enabled = true;
      this.axCVImage.Location = new System.Drawing.Point(71, 450);
      this.axCVImage.Name = "axCVImage";
      this.axCVImage.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVImage.OcxState")));
      this.axCVImage.Size = new System.Drawing.Size(32, 32);
      this.axCVImage.TabIndex = 1;
      this.axCVImage.ImageSnaped += new System.EventHandler(this.axCVImage_ImageSnaped);
      this.axCVImage.ImageUpdated += new System.EventHandler(this.axCVImage_ImageUpdated);
      // 
      // axCVDisplay
      // 
      this.axCVDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
      this.axCVDisplay.Location = new System.Drawing.Point(0, 24);
      this.axCVDisplay.Name = "axCVDisplay";
      this.axCVDisplay.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCVDisplay.OcxState")));
      this.axCVDisplay.Size = new System.Drawing.Size(645, 405);
      this.axCVDisplay.TabIndex = 0;
      this.axCVDisplay.AreaDrag += new System.EventHandler(this.axCVDisplay_AreaDraged);
      this.axCVDisplay.AreaDraged += new System.EventHandler(this.axCVDisplay_AreaDraged);
      this.axCVDisplay.DblClick += new System.EventHandler(this.axCVDisplay_DblClick);
      this.axCVDisplay.MouseMoveEvent += new AxCVDISPLAYLib._DCVdisplayEvents_MouseMoveEventHandler(this.cvDisp_MouseMoveEvent);
      // 
      // panelGraph
      // 
      this.panelGraph.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelGraph.Location = new System.Drawing.Point(0, 429);
      this.panelGraph.Name = "panelGraph";
      this.panelGraph.Size = new System.Drawing.Size(645, 136);
      this.panelGraph.TabIndex = 10;
      this.panelGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.panelGraph_Paint);
      this.panelGraph.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.panelGraph_MouseDoubleClick);
      this.panelGraph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelGraph_MouseMove);
      this.panelGraph.Resize += new System.EventHandler(this.panelGraph_Resize);
      // 
      // lblFilename
      // 
      this.lblFilename.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblFilename.Location = new System.Drawing.Point(67, 0);
      this.lblFilename.Name = "lblFilename";
      this.lblFilename.Size = new System.Drawing.Size(578, 24);
      this.lblFilename.TabIndex = 11;
      this.lblFilename.Text = "<unknown>";
      this.lblFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblFilename.Resize += new System.EventHandler(this.lblFilename_Resize);
      // 
      // btnHeatMap
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.btnHeatMap, 2);
      this.btnHeatMap.Dock = System.Windows.Forms.DockStyle.Fill;
      this.btnHeatMap.Enabled = false;
      this.btnHeatMap.Location = new System.Drawing.Point(3, 77);
      this.btnHeatMap.Name = "btnHeatMap";
      this.btnHeatMap.Size = new System.Drawing.Size(217, 32);
      this.btnHeatMap.TabIndex = 20;
      this.btnHeatMap.Text = "Show heatmap";
      this.btnHeatMap.UseVisualStyleBackColor = true;
      this.btnHeatMap.Click += new System.EventHandler(this.btnHeatMap_Click);
      // 
      // panel1
      // 
      this.panel1.AutoScroll = true;
      this.panel1.Controls.Add(this.lblHint);
      this.panel1.Controls.Add(this.groupBox1);
      this.panel1.Controls.Add(this.axCVImage);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel1.Location = new System.Drawing.Point(645, 0);
      this.panel1.Name = "panel1";
      this.panel1.Padding = new System.Windows.Forms.Padding(6);
      this.panel1.Size = new System.Drawing.Size(241, 565);
      this.panel1.TabIndex = 21;
      // 
      // lblHint
      // 
      this.lblHint.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.lblHint.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblHint.Location = new System.Drawing.Point(6, 137);
      this.lblHint.Multiline = true;
      this.lblHint.Name = "lblHint";
      this.lblHint.ReadOnly = true;
      this.lblHint.ShortcutsEnabled = false;
      this.lblHint.Size = new System.Drawing.Size(229, 422);
      this.lblHint.TabIndex = 0;
      this.lblHint.Text = resources.GetString("lblHint.Text");
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.tableLayoutPanel1);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBox1.Location = new System.Drawing.Point(6, 6);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(229, 131);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Control";
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Controls.Add(this.btnOpenImage, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.btnSaveImage, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.btnHeatMap, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.chkGrab, 0, 1);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 3;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(223, 112);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.lblFilename);
      this.panel2.Controls.Add(this.label1);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(645, 24);
      this.panel2.TabIndex = 22;
      // 
      // label1
      // 
      this.label1.Dock = System.Windows.Forms.DockStyle.Left;
      this.label1.Location = new System.Drawing.Point(0, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(67, 24);
      this.label1.TabIndex = 0;
      this.label1.Text = "Image File:";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(886, 565);
      this.Controls.Add(this.axCVDisplay);
      this.Controls.Add(this.panel2);
      this.Controls.Add(this.panelGraph);
      this.Controls.Add(this.panel1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "MainForm";
      this.Text = "CSHDRDisplay";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      ((System.ComponentModel.ISupportInitialize)(this.axCVImage)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.axCVDisplay)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private AxCVDISPLAYLib.AxCVdisplay axCVDisplay;
    private AxCVIMAGELib.AxCVimage axCVImage;
    private System.Windows.Forms.Button btnOpenImage;
    private System.Windows.Forms.CheckBox chkGrab;
    private System.Windows.Forms.Button btnSaveImage;
    private System.Windows.Forms.Panel panelGraph;
    private System.Windows.Forms.Label lblFilename;
    private System.Windows.Forms.Button btnHeatMap;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.TextBox lblHint;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label label1;
  }
}
