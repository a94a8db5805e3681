/*
 * Shows a Windows Forms PropertyGrid inside a WPF user control. The constructor puts a new grid
 * into formsHost after InitializeComponent creates that host, and the SelectedObject dependency
 * property passes each new value to the grid, so WPF bindings can drive it.
 */
using System.Windows;
using System.Windows.Controls;
using WinForms = System.Windows.Forms;

namespace ClassifierTests.Controls
{
    /// <summary>
    /// Interaction logic for FormsPropertyGrid.xaml
    /// </summary>
    public partial class FormsPropertyGrid : UserControl
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(
            nameof(SelectedObject), typeof(object), typeof(FormsPropertyGrid), new PropertyMetadata(null, OnSelectedObjectChanged));

        public FormsPropertyGrid()
        {
            InitializeComponent();
            formsHost.Child = new WinForms.PropertyGrid();
        }

        private WinForms.PropertyGrid Grid => formsHost.Child as WinForms.PropertyGrid;
        public object SelectedObject
        {
            get { return (object)GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public static void OnSelectedObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FormsPropertyGrid fpg)) return;
            // Grid is read back from formsHost.Child with an as-cast, so this relies on the child
            // still being the grid set in the constructor.
            fpg.Grid.SelectedObject = e.NewValue;
        }
    }
}
