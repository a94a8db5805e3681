/*
 * Lets any element carry a help keyword and opens a help topic for it. The static constructor
 * binds the Help command (F1) for every FrameworkElement to Help_Execute, which reads the keyword
 * from the element the command came from; ShowDefaultHelp runs the same path with no element.
 * Without a keyword it falls back to the current project's FallbackHelpKeyword, then to
 * "Introduction". The keyword picks a topic from the HelpKeywords setting or else
 * HelpFallbackPage, and the URL is HelpBaseUrl, then _cvbVersion, then the topic.
 */
using System.Reflection;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base.Properties;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;

namespace TeachBench.Base.Behaviors
{
    public static class Help
    {
        public static readonly DependencyProperty KeywordProperty =
            DependencyProperty.RegisterAttached("Keyword", typeof(string), typeof(Help));

        public static string GetKeyword(DependencyObject d)
        {
            // Returning null here lets Help_Execute pass a missing or non-DependencyObject source
            // and fall through to the defaults.
            if (d == null)
            {
                return null;
            }
            return (string)d.GetValue(KeywordProperty);
        }

        public static void SetKeyword(DependencyObject d, string value)
        {
            d.SetValue(KeywordProperty, value);
        }

        /// <summary>
        /// First two dot-separated parts of the assembly's informational version, so 14.1.3 gives
        /// 14.1; set once in the static constructor.
        /// </summary>
        private static readonly string _cvbVersion;

        /// <summary>
        /// initially registers the command that is performed if the user hits F1 while a control with a Keyword set has focus
        /// </summary>
        static Help()
        {
            // A class command binding covers all FrameworkElement instances, including derived
            // types, without per-element registration.
            CommandManager.RegisterClassCommandBinding(
                         typeof(FrameworkElement),
                         new CommandBinding(ApplicationCommands.Help, Help_Execute));

            string[] tokens = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion.Split('.');
            _cvbVersion = tokens[0] + "." + tokens[1];
        }

        public static void ShowDefaultHelp()
        {
            // Null args make GetKeyword receive null, so only the project and "Introduction"
            // fallbacks apply.
            Help_Execute(null, null);
        }

        private static void Help_Execute(object sender, ExecutedRoutedEventArgs args)
        {
            string keyword = GetKeyword(args?.OriginalSource as DependencyObject);
            if (string.IsNullOrEmpty(keyword))
            {
                var projectManager = ServiceLocator.Current.GetInstance<IProjectManager>();
                if (projectManager.Current != null && projectManager.Current.Info != null)
                {
                    keyword = projectManager.Current.Info.FallbackHelpKeyword;
                }

                if (string.IsNullOrEmpty(keyword))
                {
                    keyword = "Introduction";
                }
            }

            string topic = Settings.Default.HelpFallbackPage;
            // A keyword with no entry in HelpKeywords keeps the fallback page but is still passed
            // to ShowHelp as the index keyword.
            if (Settings.Default.HelpKeywords.ContainsKey(keyword))
            {
                topic = Settings.Default.HelpKeywords[keyword];
            }

            string url = Settings.Default.HelpBaseUrl + _cvbVersion + "/" + topic;
            System.Windows.Forms.Help.ShowHelp(null, url, HelpNavigator.KeywordIndex, keyword);
        }
    }
}
