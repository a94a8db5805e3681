/*
 * Dialog for a new project view, built as a new instance for each MEF import. Its constructor
 * picks the most recently listed open window other than the main window and itself as the owner,
 * and falls back to the main window. The imported view model becomes the DataContext.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using TeachBench.Base;
using TeachBench.Base.Views;
using TeachBench.ImageProcessors.Core.Views;
using TeachBench.ImageProcessors.Core.ViewModels;
using TeachBench.ImageProcessors.Core.Models;
using TeachBench.ImageProcessors.Core;
using TeachBench.PolimagoCR.ViewModels;

namespace TeachBench.PolimagoCR.Views
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NewSilProjectView : ChildWindow
    {
        public NewSilProjectView( )
        {
            InitializeComponent( );
            // LastOrDefault takes the last match in Application.Current.Windows, so a dialog
            // opened over another child window is owned by that child window.
            Owner = Enumerable
                .OfType<Window>( Application.Current.Windows )
                .Where( win => win != null && win != Application.Current.MainWindow && win != this )
                .LastOrDefault( );
            if( Owner == null )
            {
                Owner = Application.Current.MainWindow;
            }
        }

        [Import]
        public NewSilProjectViewModel ViewModel
        {
            // The getter casts DataContext, so it throws if something else replaced DataContext
            // with another type.
            get { return (NewSilProjectViewModel)DataContext; }
            set { DataContext = value; }
        }
    }
}
