using System;

namespace CSBlobExample
{
	/// <summary>
	/// Summary description for Program.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
            // Visual styles and text rendering have to be configured before the first form is
            // created, or they are not applied.
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new MainForm());
		}
	}
}
