using System.Windows;

namespace TeachBench.Minos.Themes
{
    /// <summary>
    /// The texts of the Minos module, registered as a default language dictionary.
    /// </summary>
    public partial class Strings : ResourceDictionary
    {
        public Strings()
        {
            InitializeComponent();
        }
    }
}
