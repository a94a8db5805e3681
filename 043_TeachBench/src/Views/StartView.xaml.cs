/*
 * Start page with one shared instance, whose view model is injected through MEF as data context.
 * Two list filters split recently used files into projects and everything else.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Data;
using TeachBench.Models;
using TeachBench.ViewModels;

namespace TeachBench.Views {
    /// <summary>
    /// Interaction logic for StartView.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class StartView : UserControl {

        public StartView() {
            InitializeComponent();
        }

        [Import]
        private StartViewModel ViewModel { set => DataContext = value; }

        private void Projects_Filter(object sender, FilterEventArgs e) {
            // Only entries of project type pass this filter.
            e.Accepted = (e.Item as RecentlyUsedFileInfo).Type == Types.Project;
        }

        private void ImagesVideosDrivers_Filter(object sender, FilterEventArgs e) {
            RecentlyUsedFileInfo info = e.Item as RecentlyUsedFileInfo;
            // Entries of undefined type pass neither filter, so they show in no list.
            e.Accepted = info.Type != Types.Project && info.Type != Types.Undefined;
        }
    }
}
