/*
 * Starts the Windows Forms application and runs MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace CSMatch3D
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
