using System.Windows;

namespace TeachBench.ImageProcessors.Core.Themes
{
    /// <summary>
    /// The texts of the core image processors; the shell registers them, as it compiles these
    /// processors into its catalog.
    /// </summary>
    public partial class Strings : ResourceDictionary
    {
        public Strings()
        {
            InitializeComponent();
        }
    }
}
