using System.ComponentModel.Composition;
using TeachBench.Base.Views;

namespace TeachBench.PolimagoSearch.ViewModels.HeatmapAnalysis
{
    /// <summary>
    /// Shows the result of a heatmap analysis over the tested image: the confidence map or the search
    /// depth map with its legend (the result view model is the data context).
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SearchHeatmapAnalysisResultView : ChildWindow
    {
        public SearchHeatmapAnalysisResultView()
        {
            InitializeComponent();
        }
    }
}
