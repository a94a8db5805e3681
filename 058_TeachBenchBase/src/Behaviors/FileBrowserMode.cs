/*
 * Lists the two modes a file browser can work in: opening or saving.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls.Primitives;
namespace TeachBench.Base.Behaviors {
    public enum FileBrowserMode {
        Open, Save
    }
}
