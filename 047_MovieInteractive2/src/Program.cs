using System;
using System.Windows.Forms;

namespace MovieInteractive2
{
    internal static class Program
    {
        /// <summary>
        /// Starts the main window. STA, because the window hosts the acquisition and display controls.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fMain());
        }
    }
}
