/*
 * Code-behind for a child window exported per import; its constructor only loads the XAML-defined
 * content through InitializeComponent.
 */
using System.ComponentModel.Composition;
using TeachBench.Base.ViewModels;
using TeachBench.Base.Views;

namespace TeachBench.Minos.Views
{
  [Export]
  [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
  public partial class ClassifierPropertiesView : ChildWindow
  {
    public ClassifierPropertiesView()
    {
      InitializeComponent();
    }
  }
}
