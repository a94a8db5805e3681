/*
 * Modal form shown while a live input records. It watches the stop condition chosen on the main
 * form and closes with OK when that condition is met, or with Cancel when the user aborts. The 200
 * ms timer checks an absolute stop time, or the time since the form was shown, and refreshes the
 * status text. The frame-count condition is checked when the recording loop sets FrameCounter, and
 * the keyboard condition in the key and click handlers. Timer, key and counter can each call Stop,
 * which acts only once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MovieInteractive2
{
    /// <summary>
    /// Shown while a live input records; waits for the stop event chosen in the main window's "Stop
    /// Event" panel: a key or a click, a date and time, a duration, or a number of frames (counted in
    /// FrameCounter). Closes with OK when it occurs, with Cancel when the user cancels the recording.
    /// </summary>
    public class fStopEvent : Form
    {
        private fMain m_Main;
        /// <summary>
        /// Reset in the Shown handler, so a duration counts from when the form became visible, not
        /// from its construction.
        /// </summary>
        private DateTime m_Start = DateTime.Now;
        private int m_nFrameCounter;

        public fStopEvent(fMain main)
        {
            m_Main = main;
            InitializeComponent();
            // Fills the label before the form appears; the timer itself is only enabled in Shown.
            timer_Tick(this, EventArgs.Empty);
        }

        /// <summary>Frames recorded since the dialog opened.</summary>
        public int FrameCounter
        {
            get { return m_nFrameCounter; }
            set
            {
                m_nFrameCounter = value;
                // Compared with the NumericUpDown's decimal value; with a limit of 500, setting
                // the counter to 500 stops the recording.
                if (m_Main.rbStopEventDurationFrames.Checked && m_nFrameCounter >= m_Main.nudStopEventDurationFrames.Value)
                    Stop();
            }
        }

        private void Stop()
        {
            // When a condition has already closed the form, any later trigger is ignored.
            if (DialogResult != DialogResult.None)
                return;
            // Disabling the timer first keeps further ticks from running while the form closes.
            timer.Enabled = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void fStopEvent_Shown(object sender, EventArgs e)
        {
            m_Start = DateTime.Now;
            timer.Enabled = true;
        }

        private void fStopEvent_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are events here, not presses of the focused button.
            e.SuppressKeyPress = true;
            if (m_Main.rbStopEventKeyboard.Checked && e.KeyCode != Keys.Escape)
                Stop();
        }

        private void lblInfo_Click(object sender, EventArgs e)
        {
            if (m_Main.rbStopEventKeyboard.Checked)
                Stop();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            string sText = "Recording, " + m_nFrameCounter.ToString() + " frames. ";
            if (m_Main.rbStopEventTime.Checked)
            {
                if (DateTime.Now >= m_Main.dtpStopEventTime.Value)
                    Stop();
                sText += "Stops at " + m_Main.dtpStopEventTime.Value.ToString() + ".";
            }
            else if (m_Main.rbStopEventDurationTime.Checked)
            {
                // Only the picker's time of day is used as the length: a value of 00:05:00 stops
                // five minutes after Shown.
                TimeSpan duration = m_Main.dtpStopEventDurationTime.Value.TimeOfDay;
                if (DateTime.Now - m_Start >= duration)
                    Stop();
                sText += "Stops after " + duration.ToString() + ".";
            }
            else if (m_Main.rbStopEventDurationFrames.Checked)
            {
                // The frame limit is checked in the FrameCounter setter; the tick only reports it.
                sText += "Stops after " + m_Main.nudStopEventDurationFrames.Value.ToString() + " frames.";
            }
            else
            {
                sText += "Press any key or click here to stop.";
            }
            lblInfo.Text = sText;
        }

        private void pbCancel_Clicked(object sender, EventArgs e)
        {
            // The timer is disabled before Cancel so that no tick can close the form with OK.
            timer.Enabled = false;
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
            this.pbCancel.Text = "Cancel recording";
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
            this.Name = "fStopEvent";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Waiting for the stop event";
            this.Click += new EventHandler(this.lblInfo_Click);
            this.KeyDown += new KeyEventHandler(this.fStopEvent_KeyDown);
            this.KeyUp += delegate(object sender, KeyEventArgs e) { e.Handled = true; };
            this.Shown += new EventHandler(this.fStopEvent_Shown);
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
