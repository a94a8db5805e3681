using System.Windows.Controls;
using System.Windows.Input;

namespace TeachBench.Base.Controls
{
    /// <summary>
    /// Item container of <see cref="MultiDragDropListView"/>. A press on an item that is already
    /// part of a multiple selection keeps the selection, so that a drag carries all selected items;
    /// the press selects the item alone only when the button is released without a drag.
    /// </summary>
    public class MultiDragDropListViewItem : ListViewItem
    {
        private bool _deferSelection;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var list = ItemsControl.ItemsControlFromItemContainer(this) as ListBox;
            if (IsSelected && list != null && list.SelectedItems.Count > 1 && Keyboard.Modifiers == ModifierKeys.None)
            {
                _deferSelection = true;
                e.Handled = true;
                return;
            }
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (_deferSelection)
            {
                _deferSelection = false;
                base.OnMouseLeftButtonDown(e);
            }
            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // The pointer left while pressed: a drag started, and the selection stays.
            _deferSelection = false;
            base.OnMouseLeave(e);
        }
    }
}
