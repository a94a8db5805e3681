/*
 * A modal dialog that asks for a line segment's angle, 0 to 360 degrees and 0 by default, and its
 * length, 1 to 1000 pixels and 40 by default. OK and Cancel set DialogResult, and the caller then
 * reads Angle and Length.
 */
using System.Windows.Forms;

namespace CSShapeFinderOne
{
    /// <summary>
    /// Asks for the angle and length of a line segment model.
    /// </summary>
    public partial class CreateLineSegment : Form
    {
        public CreateLineSegment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both spinners show no decimal places, so the int casts lose nothing.
        /// </summary>
        public int Angle { get { return (int)nudAngle.Value; } }
        public int Length { get { return (int)nudLength.Value; } }

        private void InitializeComponent()
        {
            this.lblAngle = new System.Windows.Forms.Label();
            this.nudAngle = new System.Windows.Forms.NumericUpDown();
            this.lblLength = new System.Windows.Forms.Label();
            this.nudLength = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLength)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            // lblAngle
            this.lblAngle.AutoSize = true;
            this.lblAngle.Location = new System.Drawing.Point(12, 14);
            this.lblAngle.Name = "lblAngle";
            this.lblAngle.Text = "Angle [°]";

            // nudAngle
            this.nudAngle.Location = new System.Drawing.Point(105, 12);
            this.nudAngle.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
            this.nudAngle.Name = "nudAngle";
            this.nudAngle.Size = new System.Drawing.Size(77, 20);
            this.nudAngle.TabIndex = 0;
            this.nudAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;

            // lblLength
            this.lblLength.AutoSize = true;
            this.lblLength.Location = new System.Drawing.Point(12, 40);
            this.lblLength.Name = "lblLength";
            this.lblLength.Text = "Length [pixel]";

            // nudLength
            this.nudLength.Location = new System.Drawing.Point(105, 38);
            this.nudLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLength.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nudLength.Name = "nudLength";
            this.nudLength.Size = new System.Drawing.Size(77, 20);
            this.nudLength.TabIndex = 1;
            this.nudLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLength.Value = new decimal(new int[] { 40, 0, 0, 0 });

            // flowLayoutPanel1
            this.flowLayoutPanel1.Controls.Add(this.btnOk);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.flowLayoutPanel1.Size = new System.Drawing.Size(194, 30);

            // btnOk
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.Text = "OK";

            // btnCancel
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";

            // CreateLineSegment
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(194, 110);
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.lblAngle);
            this.Controls.Add(this.nudAngle);
            this.Controls.Add(this.lblLength);
            this.Controls.Add(this.nudLength);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CreateLineSegment";
            this.Text = "Create Line Segment Model";
            ((System.ComponentModel.ISupportInitialize)(this.nudAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLength)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblAngle;
        private System.Windows.Forms.NumericUpDown nudAngle;
        private System.Windows.Forms.Label lblLength;
        private System.Windows.Forms.NumericUpDown nudLength;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
