/*
 * Attached boolean on ImageEditor that clears the editor's Tool whenever it is set to true.
 * Setting it back to false restores nothing, and nothing stops a Tool from being assigned again
 * later.
 */
using System.Windows;
using Stemmer.Cvb.Wpf.Controls;
using Stemmer.Cvb.Wpf.ImageEditorTools;

namespace TeachBench.Base.Behaviors
{
    public static class ImageEditorNoToolBehavior
    {
        public static bool GetNoTool(ImageEditor editor)
        {
            return (bool)editor.GetValue(NoToolProperty);
        }
        public static void SetNoTool(ImageEditor editor, bool value)
        {
            editor.SetValue(NoToolProperty, value);
        }

        public static readonly DependencyProperty NoToolProperty = CreateNoToolProperty();
        private static DependencyProperty CreateNoToolProperty()
        {
            return DependencyProperty.RegisterAttached(
                "NoTool",
                typeof(bool),
                typeof(ImageEditorNoToolBehavior),
                new PropertyMetadata(false, OnNoToolChanged));
        }
        private static void OnNoToolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as ImageEditor;
            // Only a change to true acts; the type check ignores the property when it is set on
            // something other than an ImageEditor.
            if (item != null && (bool)e.NewValue)
            {
                item.Tool = null;
            }
        }
    }
}
