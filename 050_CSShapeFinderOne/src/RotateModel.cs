/*
 * A modal dialog that asks for a rotation angle from -360 to 360 degrees, 45 by default. OK or
 * Cancel set DialogResult, and the caller then reads Angle.
 */
using System.Windows.Forms;

namespace CSShapeFinderOne
{
    /// <summary>
    /// Asks for the angle model 1 is turned by.
    /// </summary>
    public partial class RotateModel : Form
    {
        public RotateModel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Negative values turn the model the other way.
        /// </summary>
        public int Angle { get { return (int)nudAngle.Value; } }

        private void InitializeComponent()
        {
            this.lblAngle = new System.Windows.Forms.Label();
            this.nudAngle = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudAngle)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            // lblAngle
            this.lblAngle.AutoSize = true;
            this.lblAngle.Location = new System.Drawing.Point(12, 14);
            this.lblAngle.Name = "lblAngle";
            this.lblAngle.Text = "Angle [°]";

            // nudAngle
            this.nudAngle.Location = new System.Drawing.Point(105, 12);
            this.nudAngle.Minimum = new decimal(new int[] { 360, 0, 0, -2147483648 });
            this.nudAngle.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
            this.nudAngle.Name = "nudAngle";
            this.nudAngle.Size = new System.Drawing.Size(77, 20);
            this.nudAngle.TabIndex = 0;
            this.nudAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudAngle.Value = new decimal(new int[] { 45, 0, 0, 0 });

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

            // RotateModel
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(194, 84);
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.lblAngle);
            this.Controls.Add(this.nudAngle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RotateModel";
            this.Text = "Rotate Model";
            ((System.ComponentModel.ISupportInitialize)(this.nudAngle)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblAngle;
        private System.Windows.Forms.NumericUpDown nudAngle;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
