/*
 * Base for view models: a property setter calls OnPropertyChanged without arguments, and the
 * compiler supplies that property's name.
 */
namespace ClassifierTests.ViewModels
{
	public abstract class ViewModelBase: System.ComponentModel.INotifyPropertyChanged
	{
		protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string caller = "")
		{
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(caller));
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}
}
