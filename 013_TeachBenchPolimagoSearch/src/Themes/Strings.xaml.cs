using System.Windows;

namespace TeachBench.PolimagoSearch.Themes
{
    /// <summary>
    /// The texts of the Polimago search module, registered as a default language dictionary.
    /// </summary>
    public partial class Strings : ResourceDictionary
    {
        public Strings()
        {
            InitializeComponent();
        }
    }
}
