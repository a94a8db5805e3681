/*
 * Shows an open or save file dialog for an interaction request whose context is a
 * ShowFileBrowserActionArgument, then hands every chosen file back through the argument's SetPath.
 * A filtered argument supplies the dialog filter and gets the selected filter index back. The
 * action's own Filter and InitialDirectory properties keep the last values used, so a later
 * request opens in the folder of the previous choice.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interactivity;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Win32;

namespace TeachBench.Base.Behaviors
{
    /// <summary>
    /// forms the base of all InteractionRequests delivering ShowFileBrowserAction
    /// </summary>
    public abstract class ShowFileBrowserActionArgument : Notification
    {
        /// <summary>
        /// called when the browser is selecting a file. Could be called multiple times.
        /// </summary>
        public abstract Task SetPath(string p);

        /// <summary>
        /// can be set to the initial value of the file dialog
        /// browser returns with the last selected/entered filename
        /// </summary>
        public string Path
        { get; set; }

        /// <summary>
        /// Protected, so only subclasses, which must implement SetPath, can be created.
        /// </summary>
        protected ShowFileBrowserActionArgument() { }
    }
    /// <summary>
    /// adds filter abilities to ShowFileBrowserActionArgument
    /// </summary>
    public abstract class ShowFileBrowserFilteredActionArgument : ShowFileBrowserActionArgument
    {
        /// <summary>
        /// used by browser action to preset the filter
        /// </summary>
        protected ShowFileBrowserFilteredActionArgument(string filter)
        {
            // Invoke copies this into the action's Filter property, replacing the default for this
            // and later requests until another filtered argument replaces it.
            Filter = filter;
        }
        /// <summary>
        /// filter string
        /// </summary>
        public string Filter { get; protected set; }
        /// <summary>
        /// holds the index of the selected filter
        /// </summary>
        public int FilterIndex { get; set; }
    }

    /// <summary>
    /// Trigger action for Interaction Request to select an external file/folder.
    /// The action processes ShowFileBrowserActionArguments
    /// </summary>
    public class ShowFileBrowserAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// Pairs of description and pattern separated by '|', in the FileDialog filter format; this
        /// pair matches any file.
        /// </summary>
        public const string FILTERDEFAULT = "All Files (*.*)|*.*";
        public static readonly DependencyProperty OwnerProperty = DependencyProperty.Register("Owner", typeof(Window), typeof(ShowFileBrowserAction), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty BrowserModeProperty = DependencyProperty.Register("BrowserMode", typeof(FileBrowserMode), typeof(ShowFileBrowserAction), new FrameworkPropertyMetadata(FileBrowserMode.Open));
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(string), typeof(ShowFileBrowserAction), new FrameworkPropertyMetadata(FILTERDEFAULT));
        public static readonly DependencyProperty InitialDirectoryProperty = DependencyProperty.Register("InitialDirectory", typeof(string), typeof(ShowFileBrowserAction), new PropertyMetadata(null));
        public static readonly DependencyProperty MultiselectProperty = DependencyProperty.Register("Multiselect", typeof(bool), typeof(ShowFileBrowserAction), new PropertyMetadata(false));
        /// <summary>
        /// Being async void, the trigger does not wait for the SetPath calls, and exceptions from
        /// them are not returned to the trigger.
        /// </summary>
        protected override async void Invoke(object parameter)
        {
            ShowFileBrowserActionArgument argument = null;
            InteractionRequestedEventArgs i = parameter as InteractionRequestedEventArgs;
            if (i != null)
                argument = i.Context as ShowFileBrowserActionArgument;
            // Anything other than a request carrying a ShowFileBrowserActionArgument is only
            // traced and then ignored.
            if (argument == null)
            {
                System.Diagnostics.Trace.WriteLine(GetType().Name + ".Invoke called without suitable argument. This does not make sense.");
                return;
            }
            ShowFileBrowserFilteredActionArgument filteredArgument = argument as ShowFileBrowserFilteredActionArgument;
            if (filteredArgument != null) Filter = filteredArgument.Filter;

            FileDialog dlg = null;
            // Open mode allows several files when Multiselect is set; Save mode picks a single
            // file.
            switch (BrowserMode)
            {
                case FileBrowserMode.Open:
                    dlg = new OpenFileDialog();
                    ((OpenFileDialog)dlg).Multiselect = Multiselect;
                    break;
                case FileBrowserMode.Save:
                    dlg = new SaveFileDialog();
                    break;
            }
            // Only the name without its extension is preset: for a Path of folder\scan.bmp the
            // dialog starts with scan. The folder comes from InitialDirectory, not from Path.
            if (argument.Path != null && argument.Path.Length > 0)
                dlg.FileName = Path.GetFileNameWithoutExtension(argument.Path);
            if (InitialDirectory != null)
                dlg.InitialDirectory = InitialDirectory;
            dlg.Filter = Filter;
            if (filteredArgument != null)
                dlg.FilterIndex = filteredArgument.FilterIndex;
            var o = dlg.ShowDialog();
            // A cancelled or closed dialog returns false or null, and then nothing is written
            // back.
            if (o.GetValueOrDefault())
            {
                if (filteredArgument != null)
                    filteredArgument.FilterIndex = dlg.FilterIndex;
                // Remembering the folder makes the next dialog from this action open where the
                // user last chose a file.
                InitialDirectory = Path.GetDirectoryName(dlg.FileName);
                // Files are passed one at a time, and the next SetPath starts only after the
                // previous one has finished.
                foreach (string filename in dlg.FileNames)
                    await argument.SetPath(filename);
            }
        }

        public Window Owner
        {
            get { return GetValue(OwnerProperty) as Window; }
            set { SetValue(OwnerProperty, value); }
        }
        public FileBrowserMode BrowserMode
        {
            get { return (FileBrowserMode)GetValue(BrowserModeProperty); }
            set { SetValue(BrowserModeProperty, value); }
        }
        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public string InitialDirectory
        {
            get { return (string)GetValue(InitialDirectoryProperty); }
            set { SetValue(InitialDirectoryProperty, value); }
        }

        public bool Multiselect
        {
            get { return (bool)GetValue(MultiselectProperty); }
            set { SetValue(MultiselectProperty, value); }
        }
    }
}
