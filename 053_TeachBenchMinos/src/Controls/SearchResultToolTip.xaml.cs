using System.Windows.Controls;

namespace TeachBench.Minos.Controls
{
    /// <summary>
    /// Shows name, position, quality and search time of a search result (the result overlay's data).
    /// </summary>
    public partial class SearchResultToolTip : ToolTip
    {
        public SearchResultToolTip()
        {
            InitializeComponent();
        }
    }
}
