using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TeachBench.Base.Themes {
	/// <summary>
	/// Interaction logic for Resources.xaml
	/// </summary>
	public partial class Resources : ResourceDictionary {
		/// <summary>
		/// Key used to retrieve the error icon defined in this <see cref="ResourceDictionary"/>.
		/// </summary>
		public const string ErrorIconKey = "ErrorIcon";

		/// <summary>
		/// Key used to retrieve the information icon defined in this <see cref="ResourceDictionary"/>.
		/// </summary>
		public const string InformationIconKey = "InformationIcon";

		/// <summary>
		/// Key used to retrieve the warning icon defined in this <see cref="ResourceDictionary"/>.
		/// </summary>
		public const string WarningIconKey = "WarningIcon";

		/// <summary>
		/// Gets the error image defined in this <see cref="ResourceDictionary"/>.
		/// </summary>
		public ImageSource ErrorImage { get; private set; }

		/// <summary>
		/// Gets the information image defined in this <see cref="ResourceDictionary"/>.
		/// </summary>
		public ImageSource InformationImage { get; private set; }

		/// <summary>
		/// Gets the warning image defined in this <see cref="ResourceDictionary"/>.
		/// </summary>
		public ImageSource WarningImage { get; private set; }

		/// <inheritdoc />
		public Resources() {
			// The icons are added after InitializeComponent, so they are available in code as well
			// as by key from XAML.
			InitializeComponent();
			// Converts the system error icon to a WPF ImageSource at its native size.
			ErrorImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
							 System.Drawing.SystemIcons.Error.Handle, Int32Rect.Empty,
							 BitmapSizeOptions.FromEmptyOptions() );
			// Add throws if the key already exists, so the XAML must not define the same key.
			Add( ErrorIconKey, ErrorImage );

			// Same conversion for the system information icon.
			InformationImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
							 System.Drawing.SystemIcons.Information.Handle, Int32Rect.Empty,
							 BitmapSizeOptions.FromEmptyOptions() );
			Add( InformationIconKey, InformationImage );

			// Same conversion for the system warning icon.
			WarningImage = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
							 System.Drawing.SystemIcons.Warning.Handle, Int32Rect.Empty,
							 BitmapSizeOptions.FromEmptyOptions() );
			Add( WarningIconKey, WarningImage );
		}
	}
}
