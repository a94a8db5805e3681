/*
 * Declares an attached string property Path, defaulting to null, that any DependencyObject can
 * carry; no change callback is registered, so it only stores and returns the value.
 */
using System.Windows;

namespace TeachBench.Base.Behaviors
{
    public static class PathBehavior
    {
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.RegisterAttached(
                "Path",
                typeof(string),
                typeof(PathBehavior),
                new PropertyMetadata(null)
            );

        public static string GetPath(DependencyObject obj)
        {
            return (string)obj.GetValue(PathProperty);
        }

        public static void SetPath(DependencyObject obj, string path)
        {
            obj.SetValue(PathProperty, path);
        }
    }
}
