/*
 * Modal form that waits for the start condition chosen on the main form. It closes with OK when
 * that condition is met and with Cancel when the user aborts. In keyboard mode any key except
 * Escape, or a click on the form or the label, starts the recording. In time mode a 200 ms timer
 * compares the chosen start time with the clock.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MovieInteractive2
{
    /// <summary>
    /// Waits for the start event chosen in the main window's "Start Event" panel: a key or a click, or
    /// the date and time set there. Closes with OK when it occurs, with Cancel when the user cancels.
    /// </summary>
    public class fStartEvent : Form
    {
        /// <summary>
        /// The main form is read on every check, so the mode and the start time are its current
        /// values, not copies.
        /// </summary>
        private fMain m_Main;

        public fStartEvent(fMain main)
        {
            m_Main = main;
            InitializeComponent();
            if (m_Main.rbStartEventTime.Checked)
            {
                timer.Enabled = true;
                // Running one tick at once fills the label with the countdown before the first 200
                // ms interval has passed.
                timer_Tick(this, EventArgs.Empty);
            }
            else
            {
                lblInfo.Text = "Press any key or click here to start the recording.";
            }
        }

        private void Start()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void fStartEvent_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are events here, not presses of the focused button.
            e.SuppressKeyPress = true;
            // Escape is excluded so that it never counts as the start event.
            if (m_Main.rbStartEventKeyboard.Checked && e.KeyCode != Keys.Escape)
                Start();
        }

        private void lblInfo_Click(object sender, EventArgs e)
        {
            // In time mode clicks are ignored; only the timer can start the recording.
            if (m_Main.rbStartEventKeyboard.Checked)
                Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            TimeSpan left = m_Main.dtpStartEventTime.Value - DateTime.Now;
            // For a start 90 s away, the label shows "(in 00:01:30)"; at zero or less the
            // recording starts.
            if (left <= TimeSpan.Zero)
                Start();
            else
                lblInfo.Text = "The recording starts at " + m_Main.dtpStartEventTime.Value.ToString() + " (in " + left.ToString(@"hh\:mm\:ss") + ").";
        }

        private void pbCancel_Clicked(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private Label lblInfo;
        private usButton pbCancel;
        private Timer timer;

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.pbCancel = new usButton();
            this.timer = new Timer();
            this.SuspendLayout();
            this.lblInfo.Font = new Font("Arial", 9.75F);
            this.lblInfo.ForeColor = Color.White;
            this.lblInfo.Location = new Point(9, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(342, 60);
            this.lblInfo.TextAlign = ContentAlignment.MiddleCenter;
            this.lblInfo.Click += new EventHandler(this.lblInfo_Click);
            this.pbCancel.CheckedBackColor = Color.Black;
            this.pbCancel.Font = new Font("Arial", 12F);
            this.pbCancel.HoverBackColor = Color.Red;
            this.pbCancel.KeepUnChecked = true;
            this.pbCancel.Location = new Point(9, 78);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new Size(342, 27);
            this.pbCancel.Text = "Cancel";
            this.pbCancel.Clicked += new MyEventClicked(this.pbCancel_Clicked);
            this.timer.Interval = 200;
            this.timer.Tick += new EventHandler(this.timer_Tick);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(360, 114);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fStartEvent";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Waiting for the start event";
            this.Click += new EventHandler(this.lblInfo_Click);
            this.KeyDown += new KeyEventHandler(this.fStartEvent_KeyDown);
            this.KeyUp += delegate(object sender, KeyEventArgs e) { e.Handled = true; };
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
