using System.Windows;

namespace TeachBench.Base.Themes {
	/// <summary>
	/// Interaction logic for Strings.xaml
	/// </summary>
	public partial class Strings : ResourceDictionary {
		/// <inheritdoc />
		public Strings() {
			InitializeComponent();
		}
	}
}
