using System.Windows;

namespace TeachBench.DNC.Themes
{
    /// <summary>
    /// The module's localized strings.
    /// </summary>
    public partial class Strings : ResourceDictionary
    {
        public Strings()
        {
            InitializeComponent();
        }
    }
}
