using Polarization.Properties;
using System.Windows;

namespace Polarization
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
