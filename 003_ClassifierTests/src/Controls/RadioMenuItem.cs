/*
 * A checkable menu item that acts like a radio button: a click first unchecks the checked
 * RadioMenuItems that share its parent and GroupName, then runs the normal click.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ClassifierTests.Controls
{
    public class RadioMenuItem : MenuItem
    {
        public RadioMenuItem()
        {
            IsCheckable = true;
        }

        public string GroupName { get; set; }

        protected override void OnClick()
        {
            // Only direct items of the parent are searched, and two null GroupNames count as
            // equal.
            var siblings = (Parent as ItemsControl)?.Items.OfType<RadioMenuItem>()?.Where(x => x != this && x.GroupName == GroupName && x.IsChecked);
            if (siblings != null) foreach (var x in siblings) x.IsChecked = false;
            base.OnClick();
        }
    }
}
