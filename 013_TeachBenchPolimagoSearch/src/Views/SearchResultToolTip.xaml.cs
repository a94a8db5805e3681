using System.Windows.Controls;

namespace TeachBench.PolimagoSearch.Views
{
    /// <summary>
    /// Shows position, confidence, pose and search time of a search result (the result frame's data).
    /// </summary>
    public partial class SearchResultToolTip : ToolTip
    {
        public SearchResultToolTip()
        {
            InitializeComponent();
        }
    }
}
