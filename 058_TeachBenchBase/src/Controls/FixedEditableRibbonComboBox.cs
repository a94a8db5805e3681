using System.Windows;
using System.Windows.Controls.Ribbon;

namespace TeachBench.Base.Controls
{
    public class FixedEditableRibbonComboBox : RibbonComboBox
    {
        /// <summary>
        /// Leaving the override empty skips the base focus handling entirely.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            // Do nothing because the base implementation takes the TextBox focus wrongly
        }
    }
}
