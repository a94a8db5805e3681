namespace Learn
{
    partial class ProgressForm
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
            this.lblStage_ = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.totalInstances = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.correctInstances = new System.Windows.Forms.Label();
            this.instanceProgress = new System.Windows.Forms.ProgressBar();
            this.correctProgress = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.currentInstance = new System.Windows.Forms.Label();
            this.btnCancelDone = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStage_
            // 
            this.lblStage_.AutoSize = true;
            this.lblStage_.Location = new System.Drawing.Point(177, 9);
            this.lblStage_.Name = "lblStage_";
            this.lblStage_.Size = new System.Drawing.Size(0, 13);
            this.lblStage_.TabIndex = 1;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.currentInstance, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.correctProgress, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.correctInstances, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.totalInstances, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.instanceProgress, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCancelDone, 2, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(6);
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(605, 104);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(9, 6);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(142, 30);
            this.label2.TabIndex = 0;
            this.label2.Text = "Total Number of Instances:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // totalInstances
            // 
            this.totalInstances.AutoSize = true;
            this.totalInstances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.totalInstances.Location = new System.Drawing.Point(157, 6);
            this.totalInstances.Name = "totalInstances";
            this.totalInstances.Size = new System.Drawing.Size(142, 30);
            this.totalInstances.TabIndex = 1;
            this.totalInstances.Text = "0";
            this.totalInstances.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(9, 36);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(142, 30);
            this.label3.TabIndex = 2;
            this.label3.Text = "Correct Instances so far:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // correctInstances
            // 
            this.correctInstances.AutoSize = true;
            this.correctInstances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.correctInstances.Location = new System.Drawing.Point(157, 36);
            this.correctInstances.Name = "correctInstances";
            this.correctInstances.Size = new System.Drawing.Size(142, 30);
            this.correctInstances.TabIndex = 3;
            this.correctInstances.Text = "0";
            this.correctInstances.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // instanceProgress
            // 
            this.instanceProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instanceProgress.Location = new System.Drawing.Point(305, 9);
            this.instanceProgress.Name = "instanceProgress";
            this.instanceProgress.Size = new System.Drawing.Size(291, 24);
            this.instanceProgress.TabIndex = 4;
            // 
            // correctProgress
            // 
            this.correctProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.correctProgress.Location = new System.Drawing.Point(305, 39);
            this.correctProgress.Name = "correctProgress";
            this.correctProgress.Size = new System.Drawing.Size(291, 24);
            this.correctProgress.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(9, 66);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(142, 32);
            this.label1.TabIndex = 6;
            this.label1.Text = "Current Instance Index";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // currentInstance
            // 
            this.currentInstance.AutoSize = true;
            this.currentInstance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.currentInstance.Location = new System.Drawing.Point(157, 66);
            this.currentInstance.Name = "currentInstance";
            this.currentInstance.Size = new System.Drawing.Size(142, 32);
            this.currentInstance.TabIndex = 7;
            this.currentInstance.Text = "0";
            this.currentInstance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCancelDone
            // 
            this.btnCancelDone.Location = new System.Drawing.Point(305, 69);
            this.btnCancelDone.Name = "btnCancelDone";
            this.btnCancelDone.Size = new System.Drawing.Size(75, 23);
            this.btnCancelDone.TabIndex = 8;
            this.btnCancelDone.Text = "Cancel";
            this.btnCancelDone.UseVisualStyleBackColor = true;
            this.btnCancelDone.Click += new System.EventHandler(this.BtnCancelDone_Click);
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(605, 104);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblStage_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Learning Progress";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lblStage_;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label totalInstances;
        private System.Windows.Forms.Label correctInstances;
        private System.Windows.Forms.Label currentInstance;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar correctProgress;
        private System.Windows.Forms.ProgressBar instanceProgress;
        private System.Windows.Forms.Button btnCancelDone;
    }
}
