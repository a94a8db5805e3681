/*
 * Enables visual styles and runs MainForm's message loop on an STA thread, which the ActiveX
 * controls need.
 */
using System;
using System.Windows.Forms;

namespace CSLightMeter
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
