using System;
using System.Windows.Forms;

namespace CSPseudoColorMultiThreading
{
    #region Program
    /// <summary>
    /// Starts the single main form on an STA thread, as required by the ActiveX display controls it
    /// hosts.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must come before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
    #endregion
}
