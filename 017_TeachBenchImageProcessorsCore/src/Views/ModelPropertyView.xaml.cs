using System.Windows.Controls;

namespace TeachBench.ImageProcessors.Core.Views
{
    /// <summary>
    /// Shows one model (or class) of a classifier by its name; ReadOnlyEnumerationEditor makes one
    /// per element of the list it edits.
    /// </summary>
    public partial class ModelPropertyView : UserControl
    {
        public ModelPropertyView()
        {
            InitializeComponent();
        }
    }
}
