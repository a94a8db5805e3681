/*
 * Code-behind for a user control that only loads its XAML; it has no MEF export attribute, unlike
 * the other views here.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;

namespace TeachBench.DNC.Views
{
    /// <summary>
    /// Interaction logic for NewDNCProjectPropertiesPage.xaml
    /// </summary>
    public partial class NewDNCProjectPropertiesPage : UserControl
    {
        public NewDNCProjectPropertiesPage()
        {
            InitializeComponent();
        }
    }
}
