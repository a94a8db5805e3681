namespace Learn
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
            this.displayProperties_ = new System.Windows.Forms.PropertyGrid();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem_ = new System.Windows.Forms.ToolStripMenuItem();
            this.loadTrainingSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveClassifierToolStripMenuItem_ = new System.Windows.Forms.ToolStripMenuItem();
            this.learningToolStripMenuItem_ = new System.Windows.Forms.ToolStripMenuItem();
            this.learnClassifierToolStripMenuItem_ = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1_ = new System.Windows.Forms.SplitContainer();
            this.grpMtsProps_ = new System.Windows.Forms.GroupBox();
            this.propertyGridMTS_ = new System.Windows.Forms.PropertyGrid();
            this.splitContainer2_ = new System.Windows.Forms.SplitContainer();
            this.grpLearnerProps_ = new System.Windows.Forms.GroupBox();
            this.propertyGridLearner_ = new System.Windows.Forms.PropertyGrid();
            this.grpClassifier_ = new System.Windows.Forms.GroupBox();
            this.propertyGridClassifier_ = new System.Windows.Forms.PropertyGrid();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1_)).BeginInit();
            this.splitContainer1_.Panel1.SuspendLayout();
            this.splitContainer1_.Panel2.SuspendLayout();
            this.splitContainer1_.SuspendLayout();
            this.grpMtsProps_.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2_)).BeginInit();
            this.splitContainer2_.Panel1.SuspendLayout();
            this.splitContainer2_.Panel2.SuspendLayout();
            this.splitContainer2_.SuspendLayout();
            this.grpLearnerProps_.SuspendLayout();
            this.grpClassifier_.SuspendLayout();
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
            this.learningToolStripMenuItem_});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(725, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem_
            // 
            this.fileToolStripMenuItem_.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadTrainingSetToolStripMenuItem,
            this.toolStripSeparator2,
            this.saveClassifierToolStripMenuItem_});
            this.fileToolStripMenuItem_.Name = "fileToolStripMenuItem_";
            this.fileToolStripMenuItem_.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem_.Text = "File";
            // 
            // loadTrainingSetToolStripMenuItem
            // 
            this.loadTrainingSetToolStripMenuItem.Name = "loadTrainingSetToolStripMenuItem";
            this.loadTrainingSetToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.loadTrainingSetToolStripMenuItem.Text = "Load Training Set...";
            this.loadTrainingSetToolStripMenuItem.Click += new System.EventHandler(this.LoadTrainingSetToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(171, 6);
            // 
            // saveClassifierToolStripMenuItem_
            // 
            this.saveClassifierToolStripMenuItem_.Enabled = false;
            this.saveClassifierToolStripMenuItem_.Name = "saveClassifierToolStripMenuItem_";
            this.saveClassifierToolStripMenuItem_.Size = new System.Drawing.Size(174, 22);
            this.saveClassifierToolStripMenuItem_.Text = "Save Classifier...";
            this.saveClassifierToolStripMenuItem_.Click += new System.EventHandler(this.SaveClassifierToolStripMenuItem__Click);
            // 
            // learningToolStripMenuItem_
            // 
            this.learningToolStripMenuItem_.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.learnClassifierToolStripMenuItem_});
            this.learningToolStripMenuItem_.Name = "learningToolStripMenuItem_";
            this.learningToolStripMenuItem_.Size = new System.Drawing.Size(65, 20);
            this.learningToolStripMenuItem_.Text = "Learning";
            // 
            // learnClassifierToolStripMenuItem_
            // 
            this.learnClassifierToolStripMenuItem_.Enabled = false;
            this.learnClassifierToolStripMenuItem_.Name = "learnClassifierToolStripMenuItem_";
            this.learnClassifierToolStripMenuItem_.Size = new System.Drawing.Size(153, 22);
            this.learnClassifierToolStripMenuItem_.Text = "Learn Classifier";
            this.learnClassifierToolStripMenuItem_.Click += new System.EventHandler(this.LearnClassifierToolStripMenuItem__Click);
            // 
            // splitContainer1_
            // 
            this.splitContainer1_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1_.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1_.Name = "splitContainer1_";
            // 
            // splitContainer1_.Panel1
            // 
            this.splitContainer1_.Panel1.Controls.Add(this.grpMtsProps_);
            // 
            // splitContainer1_.Panel2
            // 
            this.splitContainer1_.Panel2.Controls.Add(this.splitContainer2_);
            this.splitContainer1_.Size = new System.Drawing.Size(725, 366);
            this.splitContainer1_.SplitterDistance = 239;
            this.splitContainer1_.TabIndex = 1;
            // 
            // grpMtsProps_
            // 
            this.grpMtsProps_.Controls.Add(this.propertyGridMTS_);
            this.grpMtsProps_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpMtsProps_.Location = new System.Drawing.Point(0, 0);
            this.grpMtsProps_.Name = "grpMtsProps_";
            this.grpMtsProps_.Size = new System.Drawing.Size(239, 366);
            this.grpMtsProps_.TabIndex = 0;
            this.grpMtsProps_.TabStop = false;
            this.grpMtsProps_.Text = "Training Set Properties";
            // 
            // propertyGridMTS_
            // 
            this.propertyGridMTS_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridMTS_.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGridMTS_.Location = new System.Drawing.Point(3, 16);
            this.propertyGridMTS_.Name = "propertyGridMTS_";
            this.propertyGridMTS_.Size = new System.Drawing.Size(233, 347);
            this.propertyGridMTS_.TabIndex = 0;
            // 
            // splitContainer2_
            // 
            this.splitContainer2_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2_.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2_.Name = "splitContainer2_";
            // 
            // splitContainer2_.Panel1
            // 
            this.splitContainer2_.Panel1.Controls.Add(this.grpLearnerProps_);
            // 
            // splitContainer2_.Panel2
            // 
            this.splitContainer2_.Panel2.Controls.Add(this.grpClassifier_);
            this.splitContainer2_.Size = new System.Drawing.Size(482, 366);
            this.splitContainer2_.SplitterDistance = 235;
            this.splitContainer2_.TabIndex = 1;
            // 
            // grpLearnerProps_
            // 
            this.grpLearnerProps_.Controls.Add(this.propertyGridLearner_);
            this.grpLearnerProps_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpLearnerProps_.Location = new System.Drawing.Point(0, 0);
            this.grpLearnerProps_.Name = "grpLearnerProps_";
            this.grpLearnerProps_.Size = new System.Drawing.Size(235, 366);
            this.grpLearnerProps_.TabIndex = 0;
            this.grpLearnerProps_.TabStop = false;
            this.grpLearnerProps_.Text = "Learner Properties";
            // 
            // propertyGridLearner_
            // 
            this.propertyGridLearner_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridLearner_.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGridLearner_.Location = new System.Drawing.Point(3, 16);
            this.propertyGridLearner_.Name = "propertyGridLearner_";
            this.propertyGridLearner_.Size = new System.Drawing.Size(229, 347);
            this.propertyGridLearner_.TabIndex = 1;
            // 
            // grpClassifier_
            // 
            this.grpClassifier_.Controls.Add(this.propertyGridClassifier_);
            this.grpClassifier_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpClassifier_.Location = new System.Drawing.Point(0, 0);
            this.grpClassifier_.Name = "grpClassifier_";
            this.grpClassifier_.Size = new System.Drawing.Size(243, 366);
            this.grpClassifier_.TabIndex = 0;
            this.grpClassifier_.TabStop = false;
            this.grpClassifier_.Text = "Classifier Properties";
            // 
            // propertyGridClassifier_
            // 
            this.propertyGridClassifier_.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridClassifier_.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGridClassifier_.Location = new System.Drawing.Point(3, 16);
            this.propertyGridClassifier_.Name = "propertyGridClassifier_";
            this.propertyGridClassifier_.Size = new System.Drawing.Size(237, 347);
            this.propertyGridClassifier_.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(725, 390);
            this.Controls.Add(this.splitContainer1_);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Text = "Minos .Net Learning Example";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.splitContainer1_.Panel1.ResumeLayout(false);
            this.splitContainer1_.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1_)).EndInit();
            this.splitContainer1_.ResumeLayout(false);
            this.grpMtsProps_.ResumeLayout(false);
            this.splitContainer2_.Panel1.ResumeLayout(false);
            this.splitContainer2_.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2_)).EndInit();
            this.splitContainer2_.ResumeLayout(false);
            this.grpLearnerProps_.ResumeLayout(false);
            this.grpClassifier_.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PropertyGrid displayProperties_;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem_;
        private System.Windows.Forms.ToolStripMenuItem loadTrainingSetToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1_;
        private System.Windows.Forms.GroupBox grpMtsProps_;
        private System.Windows.Forms.PropertyGrid propertyGridMTS_;
        private System.Windows.Forms.SplitContainer splitContainer2_;
        private System.Windows.Forms.GroupBox grpLearnerProps_;
        private System.Windows.Forms.PropertyGrid propertyGridLearner_;
        private System.Windows.Forms.ToolStripMenuItem learningToolStripMenuItem_;
        private System.Windows.Forms.ToolStripMenuItem learnClassifierToolStripMenuItem_;
        private System.Windows.Forms.GroupBox grpClassifier_;
        private System.Windows.Forms.PropertyGrid propertyGridClassifier_;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem saveClassifierToolStripMenuItem_;
    }
}
