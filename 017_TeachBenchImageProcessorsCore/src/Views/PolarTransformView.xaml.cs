/*
 * Code-behind for the polar transform view. MEF creates a new instance for each import, and each
 * instance loads its XAML when constructed.
 */
namespace TeachBench.ImageProcessors.Core.Views
{
    using System.ComponentModel.Composition;
    using System.Windows;
    using Stemmer.Cvb.Wpf;
    using Stemmer.Cvb.Wpf.Controls;

    /// <summary>
    /// Interaction logic for PolarTransformView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PolarTransformView
    {
        public PolarTransformView()
        {
            InitializeComponent();
        }
    }
}
