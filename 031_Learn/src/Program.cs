/*
 * Entry point that runs MainForm's message loop on a single-threaded apartment thread, as Windows
 * Forms needs.
 */
using System;
using System.Windows.Forms;
using Stemmer.Cvb;
using Stemmer.Cvb.Forms;
using Stemmer.Cvb.Minos;
using Stemmer.Cvb.Utilities;

namespace Learn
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
