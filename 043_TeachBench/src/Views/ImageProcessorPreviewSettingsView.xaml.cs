using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace TeachBench.Views
{
    /// <summary>
    /// Settings view of processors that give a preview image (IPreviewable): the property grid and
    /// the preview.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ImageProcessorPreviewSettingsView : UserControl
    {
        public ImageProcessorPreviewSettingsView()
        {
            InitializeComponent();
        }
    }
}
