/*
 * Code-behind for the new Sil project summary page, whose only work is loading the page's markup
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace TeachBench.PolimagoCR.Views
{
    /// <summary>
    /// Interaction logic for NewSilProjectSummary.xaml
    /// </summary>
    public partial class NewSilProjectSummary : UserControl
    {
        public NewSilProjectSummary()
        {
            this.InitializeComponent();
        }
    }
}
