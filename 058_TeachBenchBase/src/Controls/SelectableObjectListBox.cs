using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using TeachBench.Base.ViewModels;

namespace TeachBench.Base.Controls
{
    /// <summary>
    /// ListBox for <see cref="ISelectableObject" />. Synchronizes the <see cref="ISelectableObject.IsSelected"/> property correctly.
    /// </summary>
    class SelectableObjectListBox : ListBox
    {
        /// <summary>
        /// Snapshot of the items that were selected at the last change, used to work out which
        /// items lost their selection.
        /// </summary>
        private readonly List<ISelectableObject> _selectedItems = new List<ISelectableObject>();


        /// <summary>
        /// This only runs with virtualization and a multi-select mode. In other cases the
        /// IsSelected flags are assumed to be kept in sync some other way.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (VirtualizingPanel.GetIsVirtualizing(this) && SelectionMode != SelectionMode.Single)
            {
                var unsortedItems = SelectedItems.Cast<ISelectableObject>();
                //clear all items that are in _selectedItems, but not in unsorteditems
                var removed = _selectedItems.Except(unsortedItems).ToList();
                foreach (var item in removed)
                {
                    item.IsSelected = false;
                }
                _selectedItems.Clear();
                // SelectedItems is cast lazily, so AddRange reads the live selection at this
                // point.
                _selectedItems.AddRange(unsortedItems);
                foreach (var item in _selectedItems.ToList()) //convert to list so that we can save this as a snapshot. Leaving it as a lazy Enumerable causes problems during rapid selection.
                {
                    item.IsSelected = true;
                }
            }
        }
    }
}
