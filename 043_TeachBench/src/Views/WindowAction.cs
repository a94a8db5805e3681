using System.Windows;
using System.Windows.Interactivity;

namespace TeachBench.Views
{
    /// <summary>What <see cref="WindowAction"/> does to its window.</summary>
    public enum WindowActionKind { Close, Hide, Show }

    /// <summary>
    /// Closes, hides or shows the window that holds the element it is attached to, when its
    /// trigger fires (e.g. a view model's CloseRequest).
    /// </summary>
    public class WindowAction : TriggerAction<DependencyObject>
    {
        public WindowActionKind Action { get; set; }

        protected override void Invoke(object parameter)
        {
            var window = AssociatedObject as Window ?? Window.GetWindow(AssociatedObject);
            if (window == null)
                return;
            switch (Action)
            {
                case WindowActionKind.Close:
                    window.Close();
                    break;
                case WindowActionKind.Hide:
                    window.Hide();
                    break;
                case WindowActionKind.Show:
                    window.Show();
                    break;
            }
        }
    }
}
