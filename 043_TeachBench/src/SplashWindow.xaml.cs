using System.Windows.Controls;

namespace TeachBench
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow
    {
        /// <summary>
        /// Holds only a header text block that is filled in elsewhere.
        /// </summary>
        public SplashWindow()
        {
            this.InitializeComponent();
        }
    }
}
