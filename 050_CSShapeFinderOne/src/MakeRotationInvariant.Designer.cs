namespace CSShapeFinderOne
{
    partial class MakeRotationInvariant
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

        private void InitializeComponent()
        {
            this.lblAlpha0 = new System.Windows.Forms.Label();
            this.nudAlpha0 = new System.Windows.Forms.NumericUpDown();
            this.lblAlpha1 = new System.Windows.Forms.Label();
            this.nudAlpha1 = new System.Windows.Forms.NumericUpDown();
            this.lblAccumulators = new System.Windows.Forms.Label();
            this.nudAccumulators = new System.Windows.Forms.NumericUpDown();
            this.lblRotPerAcc = new System.Windows.Forms.Label();
            this.nudRotPerAcc = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlpha0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlpha1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAccumulators)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotPerAcc)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            // lblAlpha0
            this.lblAlpha0.AutoSize = true;
            this.lblAlpha0.Location = new System.Drawing.Point(12, 14);
            this.lblAlpha0.Name = "lblAlpha0";
            this.lblAlpha0.Size = new System.Drawing.Size(56, 13);
            this.lblAlpha0.TabIndex = 3;
            this.lblAlpha0.Text = "Alpha 0 [°]";

            // nudAlpha0
            this.nudAlpha0.Location = new System.Drawing.Point(105, 12);
            this.nudAlpha0.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
            this.nudAlpha0.Name = "nudAlpha0";
            this.nudAlpha0.Size = new System.Drawing.Size(77, 20);
            this.nudAlpha0.TabIndex = 2;
            this.nudAlpha0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

            // lblAlpha1
            this.lblAlpha1.AutoSize = true;
            this.lblAlpha1.Location = new System.Drawing.Point(12, 40);
            this.lblAlpha1.Name = "lblAlpha1";
            this.lblAlpha1.Size = new System.Drawing.Size(56, 13);
            this.lblAlpha1.TabIndex = 5;
            this.lblAlpha1.Text = "Alpha 1 [°]";

            // nudAlpha1
            this.nudAlpha1.Location = new System.Drawing.Point(105, 38);
            this.nudAlpha1.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
            this.nudAlpha1.Name = "nudAlpha1";
            this.nudAlpha1.Size = new System.Drawing.Size(77, 20);
            this.nudAlpha1.TabIndex = 4;
            this.nudAlpha1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudAlpha1.Value = new decimal(new int[] { 360, 0, 0, 0 });

            // lblAccumulators
            this.lblAccumulators.AutoSize = true;
            this.lblAccumulators.Location = new System.Drawing.Point(12, 66);
            this.lblAccumulators.Name = "lblAccumulators";
            this.lblAccumulators.Size = new System.Drawing.Size(87, 13);
            this.lblAccumulators.TabIndex = 7;
            this.lblAccumulators.Text = "Accumulators [#]";

            // nudAccumulators
            this.nudAccumulators.Location = new System.Drawing.Point(105, 64);
            this.nudAccumulators.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudAccumulators.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAccumulators.Name = "nudAccumulators";
            this.nudAccumulators.Size = new System.Drawing.Size(77, 20);
            this.nudAccumulators.TabIndex = 6;
            this.nudAccumulators.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudAccumulators.Value = new decimal(new int[] { 12, 0, 0, 0 });

            // lblRotPerAcc
            this.lblRotPerAcc.AutoSize = true;
            this.lblRotPerAcc.Location = new System.Drawing.Point(12, 92);
            this.lblRotPerAcc.Name = "lblRotPerAcc";
            this.lblRotPerAcc.Size = new System.Drawing.Size(70, 13);
            this.lblRotPerAcc.TabIndex = 9;
            this.lblRotPerAcc.Text = "Rot. per Acc.";

            // nudRotPerAcc
            this.nudRotPerAcc.Location = new System.Drawing.Point(105, 90);
            this.nudRotPerAcc.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudRotPerAcc.Name = "nudRotPerAcc";
            this.nudRotPerAcc.Size = new System.Drawing.Size(77, 20);
            this.nudRotPerAcc.TabIndex = 8;
            this.nudRotPerAcc.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudRotPerAcc.Value = new decimal(new int[] { 3, 0, 0, 0 });

            // flowLayoutPanel1
            this.flowLayoutPanel1.Controls.Add(this.btnOk);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 116);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.flowLayoutPanel1.Size = new System.Drawing.Size(194, 30);
            this.flowLayoutPanel1.TabIndex = 10;

            // btnOk
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(116, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;

            // btnCancel
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(35, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            // MakeRotationInvariant
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(194, 146);
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.lblRotPerAcc);
            this.Controls.Add(this.nudRotPerAcc);
            this.Controls.Add(this.lblAccumulators);
            this.Controls.Add(this.nudAccumulators);
            this.Controls.Add(this.lblAlpha1);
            this.Controls.Add(this.nudAlpha1);
            this.Controls.Add(this.lblAlpha0);
            this.Controls.Add(this.nudAlpha0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MakeRotationInvariant";
            this.Text = "Make Rotation Invariant";

            ((System.ComponentModel.ISupportInitialize)(this.nudAlpha0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlpha1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAccumulators)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotPerAcc)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblAlpha0;
        private System.Windows.Forms.NumericUpDown nudAlpha0;
        private System.Windows.Forms.Label lblAlpha1;
        private System.Windows.Forms.NumericUpDown nudAlpha1;
        private System.Windows.Forms.Label lblAccumulators;
        private System.Windows.Forms.NumericUpDown nudAccumulators;
        private System.Windows.Forms.Label lblRotPerAcc;
        private System.Windows.Forms.NumericUpDown nudRotPerAcc;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
