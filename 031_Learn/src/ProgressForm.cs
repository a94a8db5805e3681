/*
 * Shows counters and two bars from learning progress reports, and sends the user's cancel choice
 * back to the learner inside each report. ShowState(null) resets the form before a run; later
 * calls fill it from the report.
 */
using Stemmer.Cvb.Minos;
using System;
using System.Windows.Forms;

namespace Learn
{
    public partial class ProgressForm : Form
    {
        public ProgressForm()
        {
            InitializeComponent();
        }       

        /// <summary>
        /// Cleared by the Cancel button, copied into every later report, and set again only by
        /// ShowState(null).
        /// </summary>
        bool _continue = true;
        public void ShowState(LearnProgressEventArgs e)
        {
            if (e == null)
            {
                totalInstances.Text = "0";
                correctInstances.Text = "0";
                currentInstance.Text = "0";
                _continue = true;
                return;
            }
            totalInstances.Text = e.TotalInstances.ToString();
            correctInstances.Text = e.CorrectInstances.ToString();
            currentInstance.Text = e.CurrentInstanceIndex.ToString();

            instanceProgress.Minimum = 0;
            // Maximum is set before Value, so the value is checked against the new range; 50 of
            // 200 instances fills a quarter of the bar.
            instanceProgress.Maximum = e.TotalInstances;
            instanceProgress.Value = e.CurrentInstanceIndex;            

            correctProgress.Minimum = 0;
            correctProgress.Maximum = e.TotalInstances;
            correctProgress.Value = e.CorrectInstances; 

            e.Continue = _continue;
        }

        private void BtnCancelDone_Click(object sender, EventArgs e)
        {
            _continue = false;
        }
    }
}
