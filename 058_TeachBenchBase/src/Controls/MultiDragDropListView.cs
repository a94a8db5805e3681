/*
 * A ListView whose generated item containers are MultiDragDropListViewItem instances instead of
 * the default ListViewItem.
 */
using System.Windows;
using System.Windows.Controls;


namespace TeachBench.Base.Controls
{
    public class MultiDragDropListView : ListView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiDragDropListViewItem();
        }
    }
}
