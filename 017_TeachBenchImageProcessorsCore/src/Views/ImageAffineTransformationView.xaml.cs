using System.ComponentModel.Composition;

namespace TeachBench.ImageProcessors.Core.Views
{
    /// <summary>
    /// Settings view of the affine transformation: the matrix variant, its values and the preview.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ImageAffineTransformationView : PreviewableProcessorViewBase
    {
        public ImageAffineTransformationView()
        {
            InitializeComponent();
        }
    }
}
