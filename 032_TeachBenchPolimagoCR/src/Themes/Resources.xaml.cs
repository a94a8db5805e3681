using System.Windows;

namespace TeachBench.PolimagoCR.Themes
{
    /// <summary>
    /// The module's resources, merged into the application's resources when the module is loaded.
    /// </summary>
    public partial class Resources : ResourceDictionary
    {
        public Resources()
        {
            InitializeComponent();
        }
    }
}
