/*
 * A modal dialog that asks for a circle radius of 1 to 500 pixels, 20 by default. OK and Cancel,
 * also bound to Enter and Escape, set DialogResult, and the caller then reads Radius.
 */
using System.Windows.Forms;

namespace CSShapeFinderOne
{
    /// <summary>
    /// Asks for the radius of a circle model.
    /// </summary>
    public partial class CreateCircle : Form
    {
        public CreateCircle()
        {
            InitializeComponent();
        }

        public int Radius { get { return (int)nudRadius.Value; } }

        private void InitializeComponent()
        {
            this.lblRadius = new System.Windows.Forms.Label();
            this.nudRadius = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudRadius)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();

            // lblRadius
            this.lblRadius.AutoSize = true;
            this.lblRadius.Location = new System.Drawing.Point(12, 14);
            this.lblRadius.Name = "lblRadius";
            this.lblRadius.Text = "Radius [pixel]";

            // nudRadius
            this.nudRadius.Location = new System.Drawing.Point(105, 12);
            this.nudRadius.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudRadius.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudRadius.Name = "nudRadius";
            this.nudRadius.Size = new System.Drawing.Size(77, 20);
            this.nudRadius.TabIndex = 0;
            this.nudRadius.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudRadius.Value = new decimal(new int[] { 20, 0, 0, 0 });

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

            // CreateCircle
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(194, 84);
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.lblRadius);
            this.Controls.Add(this.nudRadius);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CreateCircle";
            this.Text = "Create Circle Model";
            ((System.ComponentModel.ISupportInitialize)(this.nudRadius)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblRadius;
        private System.Windows.Forms.NumericUpDown nudRadius;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
