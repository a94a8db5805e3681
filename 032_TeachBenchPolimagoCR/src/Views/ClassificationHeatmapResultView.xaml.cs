using System.ComponentModel.Composition;
using TeachBench.Base.Views;

namespace TeachBench.PolimagoCR.Views
{
    /// <summary>
    /// Shows a classification heatmap analysis: the heatmap over the test image with its legend. The view
    /// model is handed in by the window action that opens it.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ClassificationHeatmapResultView : ChildWindow
    {
        public ClassificationHeatmapResultView()
        {
            InitializeComponent();
        }
    }
}
