/*
 * WPF view that supports previews, exported through MEF as non-shared so each import gets a new
 * instance; InitializeComponent loads its XAML-defined content.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using TeachBench.ImageProcessors.Core.Models;
using TeachBench.ImageProcessors.Core.Views;

namespace TeachBench.ImageProcessors.Foundation.Views
{
    /// <summary>
    /// Interaction logic for ImageFilterErodeDilateView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ImageFilterErodeDilateView : PreviewableProcessorViewBase
    {
        public ImageFilterErodeDilateView()
        {
            InitializeComponent();
        }
    }
}
