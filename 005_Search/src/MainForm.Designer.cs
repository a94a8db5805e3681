namespace Search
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.displayProperties_ = new System.Windows.Forms.PropertyGrid();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem_ = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadClassifierToolStripMenuItem_ = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.acquisitionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.snapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchAllOnEachImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBestOnEachImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchingToolStripMenuItem_ = new System.Windows.Forms.ToolStripMenuItem();
            this.searchBestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1_ = new System.Windows.Forms.SplitContainer();
            this.grpClassifier_ = new System.Windows.Forms.GroupBox();
            this.propertyGridClassifier_ = new System.Windows.Forms.PropertyGrid();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.nudSeparation = new System.Windows.Forms.NumericUpDown();
            this.nudDensity = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.splitContainer2_ = new System.Windows.Forms.SplitContainer();
            this.grpDisplay_ = new System.Windows.Forms.GroupBox();
            this.mainDisplay = new Stemmer.Cvb.Forms.Controls.Display();
            this.grpResult_ = new System.Windows.Forms.GroupBox();
            this.propertyResult_ = new System.Windows.Forms.PropertyGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.streamHandler = new Stemmer.Cvb.Forms.Components.StreamHandler(this.components);
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripFpsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripResultLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1_)).BeginInit();
            this.splitContainer1_.Panel1.SuspendLayout();
            this.splitContainer1_.Panel2.SuspendLayout();
            this.splitContainer1_.SuspendLayout();
            this.grpClassifier_.SuspendLayout();
            this.grpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeparation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2_)).BeginInit();
            this.splitContainer2_.Panel1.SuspendLayout();
            this.splitContainer2_.Panel2.SuspendLayout();
            this.splitContainer2_.SuspendLayout();
            this.grpDisplay_.SuspendLayout();
            this.grpResult_.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // displayProperties_
            // 
            this.displayProperties_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.displayProperties_.LineColor = System.Drawing.SystemColors.ControlDark;
            this.displayProperties_.Location = new System.Drawing.Point(3, 16);
            this.displayProperties_.Name = "displayProperties_";
            this.displayProperties_.Size = new System.Drawing.Size(235, 537);
            this.displayProperties_.TabIndex = 0;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem_,
            this.acquisitionToolStripMenuItem,
            this.searchingToolStripMenuItem_});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1022, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem_
            // 
            this.fileToolStripMenuItem_.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.loadClassifierToolStripMenuItem_,
            this.saveToolStripMenuItem});
            this.fileToolStripMenuItem_.Name = "fileToolStripMenuItem_";
            this.fileToolStripMenuItem_.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem_.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
            // 
            // loadClassifierToolStripMenuItem_
            // 
            this.loadClassifierToolStripMenuItem_.Name = "loadClassifierToolStripMenuItem_";
            this.loadClassifierToolStripMenuItem_.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.loadClassifierToolStripMenuItem_.Size = new System.Drawing.Size(199, 22);
            this.loadClassifierToolStripMenuItem_.Text = "Load Classifier...";
            this.loadClassifierToolStripMenuItem_.Click += new System.EventHandler(this.LoadClassifierToolStripMenuItem__Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.saveToolStripMenuItem.Text = "Save...";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // acquisitionToolStripMenuItem
            // 
            this.acquisitionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.grabToolStripMenuItem,
            this.snapToolStripMenuItem,
            this.toolStripSeparator1,
            this.searchAllOnEachImageToolStripMenuItem,
            this.searchBestOnEachImageToolStripMenuItem});
            this.acquisitionToolStripMenuItem.Name = "acquisitionToolStripMenuItem";
            this.acquisitionToolStripMenuItem.Size = new System.Drawing.Size(79, 20);
            this.acquisitionToolStripMenuItem.Text = "Acquisition";
            // 
            // grabToolStripMenuItem
            // 
            this.grabToolStripMenuItem.CheckOnClick = true;
            this.grabToolStripMenuItem.Name = "grabToolStripMenuItem";
            this.grabToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)));
            this.grabToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.grabToolStripMenuItem.Text = "Grab";
            this.grabToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.GrabToolStripMenuItem_CheckStateChanged);
            // 
            // snapToolStripMenuItem
            // 
            this.snapToolStripMenuItem.Name = "snapToolStripMenuItem";
            this.snapToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.snapToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.snapToolStripMenuItem.Text = "Snap";
            this.snapToolStripMenuItem.Click += new System.EventHandler(this.SnapToolStripMenuItem_Click);
            // 
            // searchAllOnEachImageToolStripMenuItem
            // 
            this.searchAllOnEachImageToolStripMenuItem.CheckOnClick = true;
            this.searchAllOnEachImageToolStripMenuItem.Name = "searchAllOnEachImageToolStripMenuItem";
            this.searchAllOnEachImageToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.searchAllOnEachImageToolStripMenuItem.Text = "Search All on Each Image";
            this.searchAllOnEachImageToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.SearchAllOnEachImageToolStripMenuItem_CheckStateChanged);
            // 
            // searchBestOnEachImageToolStripMenuItem
            // 
            this.searchBestOnEachImageToolStripMenuItem.CheckOnClick = true;
            this.searchBestOnEachImageToolStripMenuItem.Name = "searchBestOnEachImageToolStripMenuItem";
            this.searchBestOnEachImageToolStripMenuItem.Size = new System.Drawing.Size(215, 22);
            this.searchBestOnEachImageToolStripMenuItem.Text = "Search Best on Each Image";
            this.searchBestOnEachImageToolStripMenuItem.Click += new System.EventHandler(this.SearchBestOnEachImageToolStripMenuItem_Click);
            // 
            // searchingToolStripMenuItem_
            // 
            this.searchingToolStripMenuItem_.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchBestToolStripMenuItem,
            this.searchAllToolStripMenuItem});
            this.searchingToolStripMenuItem_.Name = "searchingToolStripMenuItem_";
            this.searchingToolStripMenuItem_.Size = new System.Drawing.Size(54, 20);
            this.searchingToolStripMenuItem_.Text = "Search";
            // 
            // searchBestToolStripMenuItem
            // 
            this.searchBestToolStripMenuItem.Enabled = false;
            this.searchBestToolStripMenuItem.Name = "searchBestToolStripMenuItem";
            this.searchBestToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.searchBestToolStripMenuItem.Text = "Search Best";
            this.searchBestToolStripMenuItem.Click += new System.EventHandler(this.SearchBestToolStripMenuItem_Click);
            // 
            // searchAllToolStripMenuItem
            // 
            this.searchAllToolStripMenuItem.Enabled = false;
            this.searchAllToolStripMenuItem.Name = "searchAllToolStripMenuItem";
            this.searchAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.searchAllToolStripMenuItem.Text = "Search All";
            this.searchAllToolStripMenuItem.Click += new System.EventHandler(this.SearchAllToolStripMenuItem_Click);
            // 
            // splitContainer1_
            // 
            this.splitContainer1_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1_.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1_.Name = "splitContainer1_";
            // 
            // splitContainer1_.Panel1
            // 
            this.splitContainer1_.Panel1.Controls.Add(this.grpClassifier_);
            this.splitContainer1_.Panel1.Controls.Add(this.grpSettings);
            // 
            // splitContainer1_.Panel2
            // 
            this.splitContainer1_.Panel2.Controls.Add(this.splitContainer2_);
            this.splitContainer1_.Size = new System.Drawing.Size(1022, 448);
            this.splitContainer1_.SplitterDistance = 220;
            this.splitContainer1_.TabIndex = 1;
            // 
            // grpClassifier_
            // 
            this.grpClassifier_.Controls.Add(this.propertyGridClassifier_);
            this.grpClassifier_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpClassifier_.Location = new System.Drawing.Point(0, 0);
            this.grpClassifier_.Name = "grpClassifier_";
            this.grpClassifier_.Size = new System.Drawing.Size(220, 375);
            this.grpClassifier_.TabIndex = 1;
            this.grpClassifier_.TabStop = false;
            this.grpClassifier_.Text = "Classifier Properties";
            // 
            // propertyGridClassifier_
            // 
            this.propertyGridClassifier_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridClassifier_.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGridClassifier_.Location = new System.Drawing.Point(3, 16);
            this.propertyGridClassifier_.Name = "propertyGridClassifier_";
            this.propertyGridClassifier_.Size = new System.Drawing.Size(214, 356);
            this.propertyGridClassifier_.TabIndex = 2;
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.nudSeparation);
            this.grpSettings.Controls.Add(this.nudDensity);
            this.grpSettings.Controls.Add(this.label3);
            this.grpSettings.Controls.Add(this.label2);
            this.grpSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpSettings.Location = new System.Drawing.Point(0, 375);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(220, 73);
            this.grpSettings.TabIndex = 2;
            this.grpSettings.TabStop = false;
            this.grpSettings.Text = "Search Settings";
            // 
            // nudSeparation
            // 
            this.nudSeparation.Location = new System.Drawing.Point(125, 45);
            this.nudSeparation.Name = "nudSeparation";
            this.nudSeparation.Size = new System.Drawing.Size(89, 20);
            this.nudSeparation.TabIndex = 3;
            this.nudSeparation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudSeparation.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // nudDensity
            // 
            this.nudDensity.DecimalPlaces = 3;
            this.nudDensity.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudDensity.Location = new System.Drawing.Point(125, 19);
            this.nudDensity.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDensity.Name = "nudDensity";
            this.nudDensity.Size = new System.Drawing.Size(89, 20);
            this.nudDensity.TabIndex = 2;
            this.nudDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudDensity.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(28, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Separation";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Density";
            // 
            // splitContainer2_
            // 
            this.splitContainer2_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2_.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2_.Name = "splitContainer2_";
            // 
            // splitContainer2_.Panel1
            // 
            this.splitContainer2_.Panel1.Controls.Add(this.grpDisplay_);
            // 
            // splitContainer2_.Panel2
            // 
            this.splitContainer2_.Panel2.Controls.Add(this.grpResult_);
            this.splitContainer2_.Size = new System.Drawing.Size(798, 448);
            this.splitContainer2_.SplitterDistance = 570;
            this.splitContainer2_.TabIndex = 1;
            // 
            // grpDisplay_
            // 
            this.grpDisplay_.Controls.Add(this.mainDisplay);
            this.grpDisplay_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDisplay_.Location = new System.Drawing.Point(0, 0);
            this.grpDisplay_.Name = "grpDisplay_";
            this.grpDisplay_.Size = new System.Drawing.Size(570, 448);
            this.grpDisplay_.TabIndex = 0;
            this.grpDisplay_.TabStop = false;
            this.grpDisplay_.Text = "Search Image";
            // 
            // mainDisplay
            // 
            this.mainDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainDisplay.Image = null;
            this.mainDisplay.LeftMouseButtonBehaviour = Stemmer.Cvb.Forms.Controls.LeftMouseButtonMode.DragAoi2d;
            this.mainDisplay.Location = new System.Drawing.Point(3, 16);
            this.mainDisplay.Name = "mainDisplay";
            this.mainDisplay.ShowCursorPosition = true;
            this.mainDisplay.ShowGrayValue = true;
            this.mainDisplay.ShowImageSize = true;
            this.mainDisplay.Size = new System.Drawing.Size(564, 429);
            this.mainDisplay.StatusLine = Stemmer.Cvb.Forms.Controls.StatusLineStyle.Hidden;
            this.mainDisplay.SuppressPaint = false;
            this.mainDisplay.TabIndex = 0;
            this.mainDisplay.Area2DAoiDragged += new System.EventHandler<Stemmer.Cvb.Forms.Controls.Area2DDragEventArgs>(this.MainDisplay_Area2DAoiDragged);
            this.mainDisplay.LabelClicked += new System.EventHandler<Stemmer.Cvb.Forms.Controls.LabelEventArgs>(this.Display_LabelClicked);
            // 
            // grpResult_
            // 
            this.grpResult_.Controls.Add(this.propertyResult_);
            this.grpResult_.Controls.Add(this.label1);
            this.grpResult_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpResult_.Location = new System.Drawing.Point(0, 0);
            this.grpResult_.Name = "grpResult_";
            this.grpResult_.Size = new System.Drawing.Size(224, 448);
            this.grpResult_.TabIndex = 0;
            this.grpResult_.TabStop = false;
            this.grpResult_.Text = "Search Result";
            // 
            // propertyResult_
            // 
            this.propertyResult_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyResult_.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyResult_.Location = new System.Drawing.Point(3, 50);
            this.propertyResult_.Name = "propertyResult_";
            this.propertyResult_.Size = new System.Drawing.Size(218, 395);
            this.propertyResult_.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(3, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(218, 34);
            this.label1.TabIndex = 0;
            this.label1.Text = "Hint: Click a result on the display to show its properties here";
            // 
            // streamHandler
            // 
            this.streamHandler.Stream = null;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripFpsLabel,
            this.toolStripResultLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 472);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1022, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripFpsLabel
            // 
            this.toolStripFpsLabel.Name = "toolStripFpsLabel";
            this.toolStripFpsLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripResultLabel
            // 
            this.toolStripResultLabel.Name = "toolStripResultLabel";
            this.toolStripResultLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(212, 6);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1022, 494);
            this.Controls.Add(this.splitContainer1_);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Text = "Minos .Net Search Example";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.splitContainer1_.Panel1.ResumeLayout(false);
            this.splitContainer1_.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1_)).EndInit();
            this.splitContainer1_.ResumeLayout(false);
            this.grpClassifier_.ResumeLayout(false);
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeparation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDensity)).EndInit();
            this.splitContainer2_.Panel1.ResumeLayout(false);
            this.splitContainer2_.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2_)).EndInit();
            this.splitContainer2_.ResumeLayout(false);
            this.grpDisplay_.ResumeLayout(false);
            this.grpResult_.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PropertyGrid displayProperties_;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem_;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1_;
        private System.Windows.Forms.ToolStripMenuItem searchingToolStripMenuItem_;
        private System.Windows.Forms.ToolStripMenuItem searchBestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadClassifierToolStripMenuItem_;
        private System.Windows.Forms.ToolStripMenuItem searchAllToolStripMenuItem;
        private System.Windows.Forms.GroupBox grpClassifier_;
        private System.Windows.Forms.PropertyGrid propertyGridClassifier_;
        private System.Windows.Forms.GroupBox grpDisplay_;
        private Stemmer.Cvb.Forms.Controls.Display mainDisplay;
        private System.Windows.Forms.SplitContainer splitContainer2_;
        private System.Windows.Forms.GroupBox grpResult_;
        private System.Windows.Forms.PropertyGrid propertyResult_;
        private System.Windows.Forms.Label label1;
        private Stemmer.Cvb.Forms.Components.StreamHandler streamHandler;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem acquisitionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem grabToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem snapToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripFpsLabel;
        private System.Windows.Forms.ToolStripMenuItem searchAllOnEachImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchBestOnEachImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripResultLabel;
        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.NumericUpDown nudSeparation;
        private System.Windows.Forms.NumericUpDown nudDensity;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
