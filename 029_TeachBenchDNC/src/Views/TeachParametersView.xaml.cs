/*
 * Only loads its XAML and assigns no view model. Because of the NonShared policy, MEF creates a
 * separate instance for each import.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using TeachBench.DNC.ViewModels;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaktionslogik für TeachParametersView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TeachParametersView : UserControl
    {
        public TeachParametersView()
        {
            InitializeComponent();
        }
    }
}
