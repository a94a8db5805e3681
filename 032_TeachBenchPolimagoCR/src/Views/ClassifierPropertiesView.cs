/*
 * Copies the classifier settings edited in this child window into the shared Polimago settings
 * container when Button_Click runs. Values come from a ClassifierViewModels held in DataContext,
 * and the target is the SettingsContainer resolved from the service locator under the
 * "Teach.PolimagoCR" key, so both must be in place before the click or nothing is written.
 */
namespace TeachBench.PolimagoCR.Views
{
    using System;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Practices.ServiceLocation;
    using TeachBench.Base.Views;
    using TeachBench.PolimagoCR.ViewModels;

    /// <summary>
    /// Interaction logic for ClassifierPropertiesView.xaml.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Classes are within the same project namespace and are only coupled to support UI presentation")]
    public partial class ClassifierPropertiesView : ChildWindow
    {
        public ClassifierPropertiesView()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SettingsContainer settings = null;
            try
            {
                var context = this.DataContext as ClassifierViewModels;
                settings = ServiceLocator.Current.GetInstance<TeachBench.Base.ISettingsContainer>("Teach.PolimagoCR") as SettingsContainer;

                // If the data context is not a ClassifierViewModels or the resolved container is
                // not a SettingsContainer, the click changes nothing.
                if (context != null && settings != null)
                {
                    // Usage is matched against the localized display strings, and a value matching
                    // neither leaves ClassifierUsage as it was.
                    if (context.Usage == Base.Localization.GetString("PolimagoCR_Usage_OneVersusAll"))
                    {
                        settings.ClassifierUsage = SettableClassifierUsage.OneVersusAll;
                    }
                    else if (context.Usage == Base.Localization.GetString("PolimagoCR_Usage_OneVersusOne"))
                    {
                        settings.ClassifierUsage = SettableClassifierUsage.OneVersusOne;
                    }

                    settings.FeatureResolution = context.FeatureResolution;
                    // Interpolation 0 maps to false, and any other value, for example 1 or 2, maps
                    // to true.
                    settings.Interpolate = context.Interpolation == 0 ? false : true;
                    settings.PreprocessingCode = context.Preprocessing;
                    settings.Lambda = context.Lambda;
                }
            }
            catch (Exception)
            { }
        }
    }
}
