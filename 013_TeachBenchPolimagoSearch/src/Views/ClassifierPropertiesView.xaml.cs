/*
 * When the button is clicked, copies the classifier parameters from the view's ClassifierViewModel
 * data context into the settings container registered under the name "Teach.PolimagoSearch".
 * Scalar values are assigned directly. The rotation, scale and singular value ranges arrive as
 * strings and pass through StringToDouble first.
 */
namespace TeachBench.PolimagoSearch.Views {
	using System.ComponentModel.Composition;
	using TeachBench.PolimagoSearch.ViewModels;
	using Microsoft.Practices.ServiceLocation;
	using TeachBench.Base;

	/// <summary>
	/// Interaction logic for ClassifierPropertiesView.xaml
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public partial class ClassifierPropertiesView 
	{		
		public ClassifierPropertiesView() {
			InitializeComponent();
		}

		private void Button_Click(object sender, System.Windows.RoutedEventArgs e) {
			SettingsContainer settings=null;
			// The empty catch means a parse failure stops the copy at that point, and the fields
			// assigned before it keep their new values.
			try {
				ClassifierViewModel viewModel = this.DataContext as ClassifierViewModel;
				// The cast yields null when the registered container is not a SettingsContainer,
				// and then nothing is copied.
				settings = ServiceLocator.Current.GetInstance<ISettingsContainer>("Teach.PolimagoSearch") as SettingsContainer;
				if(viewModel != null && settings != null) {
					settings.ExtractionRadius=viewModel.ExtractionRadius;
					settings.FeatureResolutionStep1And2=viewModel.FeatureResolutionStep1And2;
					settings.FeatureResolutionRest=viewModel.FeatureResolutionRest;
					settings.Invariances=viewModel.Invariances;
					settings.NumClassificationSteps=viewModel.NumClassificationSteps;
					settings.PreprocessingCode=viewModel.Preprocessing;
					settings.Lambda=viewModel.Lambda;
					// Each minimum is set again after its maximum, as the setters keep Min <= Max.
					settings.MinAngle=StringToDouble(viewModel.RotationRange.Minimum);
					settings.MaxAngle=StringToDouble(viewModel.RotationRange.Maximum);
					settings.MinAngle=StringToDouble(viewModel.RotationRange.Minimum);
					settings.MinScale=StringToDouble(viewModel.ScaleRange.Minimum);
					settings.MaxScale=StringToDouble(viewModel.ScaleRange.Maximum);
					settings.MinScale=StringToDouble(viewModel.ScaleRange.Minimum);
					settings.MinSv=StringToDouble(viewModel.SingularValueRange.Minimum);
					settings.MaxSv=StringToDouble(viewModel.SingularValueRange.Maximum);
					settings.MinSv=StringToDouble(viewModel.SingularValueRange.Minimum);
					settings.SampleSize=viewModel.SampleSize;
				}
			}
			catch {
			}
		}

		/// <summary>
		/// The text "NaN" maps to 0. Any other text goes to double.Parse with the current culture,
		/// so "12.5" gives 12.5 and unparsable text throws into Button_Click's catch.
		/// </summary>
		private double StringToDouble(string val) {
			if (val=="NaN")
				return (0);
			return (double.Parse(val));
		}
	}
}
