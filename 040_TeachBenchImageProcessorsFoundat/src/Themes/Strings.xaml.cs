using System.Windows;

namespace TeachBench.ImageProcessors.Foundation.Themes
{
    /// <summary>
	/// Interaction logic for Strings.xaml
	/// </summary>
	public partial class Strings : ResourceDictionary
	{
		/// <summary>
		/// Resource dictionary holding this module's localized strings.
		/// </summary>
		public Strings()
		{
			// Loads the XAML entries; without it the dictionary stays empty.
			this.InitializeComponent();
		}
	}
}
