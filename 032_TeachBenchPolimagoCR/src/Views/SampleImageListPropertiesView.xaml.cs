/*
 * Dialog exported through MEF with a non-shared policy, so each import gets its own instance.
 */
using System.ComponentModel.Composition;
using TeachBench.Base.Views;

namespace TeachBench.PolimagoCR.Views
{
    [Export]
    [PartCreationPolicy( CreationPolicy.NonShared )]
    public partial class SampleImageListPropertiesView : ChildWindow
    {
        public SampleImageListPropertiesView( )
        {
            InitializeComponent( );
        }
    }
}
