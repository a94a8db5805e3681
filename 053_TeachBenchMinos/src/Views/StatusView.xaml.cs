/*
 * Status display whose only code-behind job is to expose the imported training-set view model as
 * its DataContext for XAML bindings.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using TeachBench.Minos.ViewModels;

namespace TeachBench.Minos.Views
{
	/// <summary>
	/// Interaction logic for StatusView.xaml
	/// </summary>
	[Export]
	public partial class StatusView : UserControl
	{
		public StatusView()
		{
			InitializeComponent();
		}

		[Import]
		public TrainingSetViewModel ViewModel
		{
			get => DataContext as TrainingSetViewModel;
			set => DataContext = value;
		}
	}
}
