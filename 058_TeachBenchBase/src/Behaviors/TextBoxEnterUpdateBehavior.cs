/*
 * Makes Enter in a text box move keyboard focus to the next element, which lets a binding that
 * updates on lost focus push the typed text to its source.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Interactivity;


namespace TeachBench.Base.Behaviors
{
    /// <summary>
    /// updates the textbinding on the textbox on each enter.
    /// </summary>
    public class TextBoxEnterUpdateBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            if (AssociatedObject != null)
            {
                base.OnAttached();
                AssociatedObject.KeyDown += AssociatedObject_KeyDown;
            }
        }
        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.KeyDown -= AssociatedObject_KeyDown;
                base.OnDetaching();
            }
        }
        void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Only Return moves focus. The event is not marked handled, so other handlers still
            // see the key.
            if (tb != null && e.Key == Key.Return && e.Key == Key.Return)
            {
                tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
}
