using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using TeachBench.PolimagoCR.ViewModels;

namespace TeachBench.PolimagoCR.Views
{
    /// <summary>
    /// Interaction logic for ClassesView.xaml
    /// </summary>
    [SuppressMessage(
        "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "User Interface can not be de-coupled.")]
    [Export]
    public partial class ClassesView : UserControl
    {
        public ClassesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view-model which will be displayed here.
        /// </summary>
        [Import]
        public SilViewModel ViewModel
        {
            [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors",
                Justification = "The setter is only used by the MEF framework.")]
            get { return DataContext as SilViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Handles the DragEnter and DragOver events of an item border.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
        private void ItemBorder_DragEnter(object sender, DragEventArgs e)
        {
            // Marking the event handled and defaulting to no effect means every early return below
            // shows the "no drop" cursor.
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            // The presence check uses the type's full name as the format string, which must match
            // the format the drag source registered the data under.
            if (!e.Data.GetDataPresent(typeof(CvbImageArrayDragData).ToString()))
                return;

            var dragData = e.Data.GetData(typeof(CvbImageArrayDragData)) as CvbImageArrayDragData;

            var border = sender as Border;
            if (border == null)
                return;

            var target = border.DataContext as SilLabelInfo;
            if (dragData == null || target == null)
                return;

            // Dropping images onto the class they already belong to is refused, so the cursor
            // shows no effect over the source class.
            if (dragData.Source.Label == target.Label)
                return;

            // This handler serves both DragEnter and DragOver, so the effect is re-evaluated on
            // every mouse move over the border.
            e.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// Handles the Drop event of an item border.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
        private void ItemBorder_Drop(object sender, DragEventArgs e)
        {
            // Drop repeats the same checks as DragEnter because a drop can still arrive when the
            // effect was None.
            if (!e.Data.GetDataPresent(typeof(CvbImageArrayDragData).ToString()))
                return;

            var dragData = e.Data.GetData(typeof(CvbImageArrayDragData)) as CvbImageArrayDragData;

            var border = sender as Border;
            if (border == null)
                return;

            var target = border.DataContext as SilLabelInfo;
            if (dragData == null || target == null)
                return;

            if (dragData.Source.Label == target.Label)
                return;

            // The move itself is left to the view-model command; the view only packages source,
            // target and the dragged images.
            ViewModel.MoveToClassCommand.Execute(
                new MoveToClassCommandArgs(dragData.Source, target, dragData.Images));
        }
    }
}
