using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base;
using TeachBench.Models;
using TeachBench.ViewModels;

namespace TeachBench
{
    /// <summary>
    /// The TeachBench application: merges the base library's strings and icons, runs the
    /// bootstrapper, connects the main view model and presents the start project.
    /// </summary>
    public partial class App : Application, ITeachBenchApp
    {
        /// <summary>The folder of the executable.</summary>
        public static string Directory => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>The application's name; the modules are in the subfolder of this name.</summary>
        public static string Name => "TeachBench";

        public event EventHandler LanguageChangedEvent;

        public event EventHandler ClipboardUpdated;

        public void RegisterDefaultLanguageDictionary(ResourceDictionary dict)
        {
            Resources.MergedDictionaries.Add(dict);
        }

        /// <summary>Only the default (English) strings exist; the culture is set and the views refresh.</summary>
        public void SwitchLanguage(string cultureName)
        {
            SwitchLanguage(new CultureInfo(cultureName));
        }

        public void SwitchLanguage(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
            LanguageChangedEvent?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            RegisterDefaultLanguageDictionary(new TeachBench.Base.Themes.Resources());
            RegisterDefaultLanguageDictionary(new TeachBench.Base.Themes.Strings());
#if CORE_PROCESSORS
            RegisterDefaultLanguageDictionary(new TeachBench.ImageProcessors.Core.Themes.Strings());
#endif

            var bootstrapper = new Bootstrapper();
            bootstrapper.Run();
            ServiceLocator.Current.GetInstance<MainViewModel>().Bootstrapper_Initialized(bootstrapper, EventArgs.Empty);
            ServiceLocator.Current.GetInstance<ProjectManager>().Current =
                ServiceLocator.Current.GetInstance<IProject>(StartProject.ProjectName);
        }

        /// <summary>
        /// The main window asks the system for clipboard change messages; each raises
        /// ClipboardUpdated.
        /// </summary>
        internal void ListenToClipboard(Window window)
        {
            var handle = new WindowInteropHelper(window).Handle;
            AddClipboardFormatListener(handle);
            HwndSource.FromHwnd(handle)?.AddHook((IntPtr hwnd, int message, IntPtr w, IntPtr l, ref bool handled) =>
            {
                const int WM_CLIPBOARDUPDATE = 0x031D;
                if (message == WM_CLIPBOARDUPDATE)
                    ClipboardUpdated?.Invoke(this, EventArgs.Empty);
                return IntPtr.Zero;
            });
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern bool AddClipboardFormatListener(IntPtr hwnd);
    }
}
