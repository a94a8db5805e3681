/*
 * Code-behind for a view exported through MEF that only loads its XAML; NonShared gives each
 * import a new instance.
 */
using System.ComponentModel.Composition;
namespace TeachBench.ImageProcessors.Core.Views
{
    /// <summary>
    /// Interaction logic for ImageCropperView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ImageCropperView : PreviewableProcessorViewBase
    {
        public ImageCropperView()
        {
            InitializeComponent();
           
        }

    }
}
