using System;
using System.Collections.Generic;
using System.Linq;
using Stemmer.Cvb;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using Stemmer.Cvb.Wpf.DataEntry;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.Commands;
using System.Threading.Tasks;

namespace TeachBench.Base
{
    /// <summary>
    /// used by IConfirmationPresenter
    /// </summary>
    public enum ButtonSet
    {
        /// <summary>
        /// These sets choose the buttons for IConfirmationPresenter.ShowConfirmationDialog, which
        /// reports the pressed button as a Windows Forms DialogResult; e.g. YesNoCancel yields Yes,
        /// No or Cancel.
        /// </summary>
        OkCancel,
        YesNo,
        YesNoCancel,
        /// <summary>
        /// An OK button alone.
        /// </summary>
        Ok,
        // The other spellings the callers use.
        OK = Ok,
        Ok_Cancel = OkCancel,
        Yes_No = YesNo,
        YesNoButtons = YesNo,
        Yes_No_Cancel = YesNoCancel,
        YesNoCancelButtons = YesNoCancel,
        YesCancelNo = YesNoCancel,
        // Yes | No, as a caller writes it, gives YesNo.
        Yes = YesNo,
        No = YesNo
    }

    /// <summary>
    /// to be used in CompositionLocator.GetExportedValueByContractName
    /// </summary>
    public static class ContractNames
    {
        /// <summary>
        /// game circuit server response processors image src
        /// </summary>
        public const string ImagePool = "ImagePool";
        /// <summary>
        /// game circuit server response processors point cloud src
        /// </summary>
        public const string PointCloudPool = "PointCloudPool";
        /// <summary>
        /// Name of the view in wpf document view system
        /// </summary>
        public const string MainView = "MainView";
        /// <summary>
        /// The application main Window
        /// </summary>
        public const string MainWindow = "MainWindow";
    }

    /// <summary>
    /// Provides the basic interface for a message box host.
    /// </summary>
    public interface IMessagePresenter
    {
        /// <summary>
        /// Shows a message in the hosting shell.
        /// </summary>
        /// <param name="icon">The icon that is shown next to the text.</param>
        /// <param name="header">The message header or subject.</param>
        /// <param name="text">The message body or text.</param>
        void ShowMessage(Interactivity.NotificationIcon icon, String header, String text);
    }

    /// <summary>
    /// Provides the basic interface for Confirmations presented
    /// to the user
    /// </summary>
    /// <remarks>
    /// Return types generally prefer the WPF enumeration. Exceptions are made
    /// when the Windows Forms representation is used by most framework implementations.
    /// </remarks>
    public interface IConfirmationPresenter
    {
        /// <summary>
        /// Shows a modal confirmation dialog to the user
        /// </summary>
        /// <param name="title">The displayed window title</param>
        /// <param name="header">The displayed small header</param>
        /// <param name="text">The displayed main text</param>
        /// <param name="img">An optional image displayed in the top left corner</param>
        /// <param name="buttons">The set of buttons to display</param>
        /// <param name="showAgain">[In/Out] indicates whether a "Don't show again" checkbox is displayed</param>
        /// <returns>The ID of the pressed button</returns>
        System.Windows.Forms.DialogResult ShowConfirmationDialog(
            String title, String header, String text, System.Windows.Media.ImageSource img, ButtonSet buttons, ref bool showAgain);
    }

    /// <summary>
    /// explains what is to be done with a filetype during a save/open operation
    /// </summary>
    public enum FileNameExtensionUsage
    {
        /// <summary>
        /// used when this filetype can be opened and saved
        /// </summary>
        OpenAndSave,
        /// <summary>
        /// used when this filetype can only be opened
        /// </summary>
        OpenOnly,
        // The spellings of the recognizer projects: a file read into a recognizer, and the
        // recognizer's own file.
        DeserializationToRecognizer = OpenOnly,
        SerializationOfRecognizer = OpenAndSave
    }

    /// <summary>
    /// Provides an interface to access the settings to publish on the options dialog.
    /// Also with this class possible validationerrors in the settings can be possible reported.
    /// </summary>
    /// <remarks>
    /// because the ripping out of validation.
    /// maybe this could be a solution to make it work7
    /// http://stackoverflow.com/questions/4750009/binding-validation-does-not-apply-error-template-until-i-navigate-to-another-con
    /// but now we are using ivalidatable
    /// </remarks>
    public interface ISettingsContainer : System.ComponentModel.INotifyDataErrorInfo
    {
        /// <summary>
        /// Gets the name of the settings container.
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Saves the settings and applies the new values after overwriting with the upmost.
        /// </summary>
        void Save();
        /// <summary>
        /// Reloads the underlying values overwriting with the inner values. 
        /// This action is needed after changing a property in settings that influence others.!!!
        /// </summary>
        void Reload();
        /// <summary>
        /// this method needs to reset all the values
        /// </summary>
        void Reset();
        /// <summary>
        /// clears errors. to be called after Reset() or after the first Save()
        /// </summary>
        void ClearErrors();

        /// <summary>
        /// Reads a setting by its property name. The generic overload returns the setting typed as
        /// T.
        /// </summary>
        object GetValue(string propertyName);
        T GetValue<T>(string propertyName);
    }

    /// <summary>
    /// represents a part of the data set of a project
    /// </summary>
    public interface ICompanionData
    {
        /// <summary>
        /// used by the owning project after loading the companion data
        /// to apply the changes to the rest of the application
        /// </summary>
        void Apply();
    }

    /// <summary>
    /// definition of a generic project
    /// </summary>
    public interface IProjectInfo
    {
        /// <summary>
        /// provides the human readable name, e.g. "Image Processing"
        /// </summary>
        string Name { get; }
        /// <summary>
        /// provides the human readable project description
        /// </summary>
        string Description { get; }
        /// <summary>
        /// provides the human readable category level of the project
        /// </summary>
        string Category { get; }
        /// <summary>
        /// suggested filter extensions when presenting an open file dialog
        /// </summary>
        ReadOnlyCollection<FileNameExtensions> FileOpenExtensions { get; }
        /// <summary>
        /// suggested filter extensions when presenting a file save dialog
        /// </summary>
        ReadOnlyCollection<FileNameExtensions> FileSaveExtensions { get; }
        /// <summary>
        /// provides a filter string that could be used with standard dialogs when
        /// a file is to be opened for this project
        /// </summary>
        /// <remarks>
        /// implementers could use this.CreateFilterString(FileOpenExtensions)
        /// </remarks>
        string FileOpenFilterString { get; }
        /// <summary>
        /// provides a filter string that could be used with standard dialogs when
        /// a file is to be saved for this project
        /// </summary>
        /// <remarks>
        /// implementers could use this.CreateFilterString(FileSaveExtensions)
        /// </remarks>
        string FileSaveFilterString { get; }
        /// <summary>
        /// provides an icon that can be shown in menus etc.
        /// </summary>
        BitmapSource ProjectIcon { get; }
        /// <summary>
        /// gets the online help anchor that will be displayed for new
        /// instances of this project type
        /// </summary>
        string FallbackHelpKeyword { get; }
    }


    /// <summary>
    /// provides basic mechanisms for projects
    /// </summary>
    public interface IProject
    {
        /// <summary>
        /// indicates that the project has unsaved changes
        /// </summary>
        bool IsDirty { get; }
        /// <summary>
        /// contains the current location of this file
        /// </summary>
        string LocationFolder { get; set; }
        /// <summary>
        /// provides the human readable name
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// provides basic information about the type of project
        /// </summary>
        IProjectInfo Info { get; }
        /// <summary>
        /// removes all resources from the project manager except
        /// the resources that are needed to complete the closing process
        /// </summary>
        /// <remarks>
        /// throws an InvalidOperationException if called when no current project is available
        /// </remarks>
        void PrepareClose();
        /// <summary>
        /// Closes the project. 
        /// uses Presented, Closing and Closed event
        /// <remarks>
        /// throws an InvalidOperationException is called when no current project is available.
        /// </remarks>
        /// </summary>
        void Close();
        /// <summary>
        /// Exports the complete project as a collection of files
        /// <remarks>
        /// should use the ResourceSerializer via the manager
        /// </remarks>
        /// </summary>
        /// <param name="folder"></param>
        Task ExportAsync(string folder);
        /// <summary>
        /// Imports the project from a collection of files
        /// <remarks>
        /// should use the ResourceSerializer via the manager
        /// </remarks>
        /// </summary>
        /// <param name="folder"></param>
        Task ImportAsync(string folder);
        /// <summary>
        /// Loads the project from a folder using the provided path and name
        /// </summary>
        /// <param name="path">path to the folder containing the files</param>
        /// <remarks>
        /// should use the ResourceSerializer via the manager
        /// </remarks>
        void Load(string path);
        /// <summary>
        /// Loads the project from a folder using the provided path and name
        /// </summary>
        /// <param name="path">path to the folder containing the files</param>
        /// <remarks>
        /// should use the ResourceSerializer via the manager
        /// </remarks>
        Task LoadAsync(string path);
        /// <summary>
        /// Creates a new project in memory. Does not save the project.
        /// </summary>
        /// <param name="folder">location to save the project</param>
        /// <param name="name">project name</param>
        void New(string folder, string name);
        /// <summary>
        /// instructs the project to notify all parties interested that it is brown up and made current
        /// </summary>
        void Present();
        /// <summary>
        /// Save the project to the disk
        /// <remarks>
        /// should use the ResourceSerializer via the manager
        /// </remarks>
        /// </summary>
        void Save();
        /// <summary>
        /// Save the project to the disk
        /// <remarks>
        /// should use the ResourceSerializer via the manager
        /// </remarks>
        /// </summary>
        Task SaveAsync();
        /// <summary>
        /// provides the type that is used for companion data
        /// </summary>
        Type GetCompanionDataType();
        /// <summary>
        /// provides the companion data to save to disk together with the project
        /// </summary>
        /// <returns>the companion data</returns>
        ICompanionData GetGetcompanionData();
        /// <summary>
        /// sets the dirty flag after a project was loaded
        /// by the project. Used for normalization after import
        /// process.
        /// </summary>
        void SetDirtyFlag();

        /// <summary>
        /// suspends all dirty flag after a project was loaded
        /// by the project. Used for normalization after import
        /// process.
        /// </summary>
        void SuspendDirtyFlag();
        /// <summary>
        /// resumes after suspenderation
        /// </summary>
        void ResumeDirtyFlag();
        /// <summary>
        /// Is fired after a project has been created or load and has cleared up the project
        /// manager resources
        /// </summary>
        event EventHandler Presented;
        /// <summary>
        /// Is fired prior to closing the project
        /// </summary>
        event EventHandler Closing;
        /// <summary>
        /// Closing is in progress the project is still the current project,
        /// but is not connected to the manager anymore
        /// </summary>
        event EventHandler Closed;
    }

    /// <summary>
    /// provides several commands that could be used to interface between us and a project
    /// </summary>
    public interface IProjectManager
    {
        /// <summary>
        /// provides the current project
        /// </summary>
        IProject Current { get; }
        /// <summary>
        /// notifies that the project is currently changing
        /// </summary>
        event EventHandler<ProjectChangeEventArgs> ProjectChanging;
        /// <summary>
        /// notifies that a project was changed
        /// </summary>
        event EventHandler<ProjectChangeEventArgs> ProjectChanged;
    }

    /// <summary>
    /// provides a button, that is hooked up to an ImageSaverCommand
    /// provides an image to be saved
    /// </summary>
    public interface IImageSaver
    {
        /// <summary>
        /// show a file dialog and save the image of this interaction
        /// </summary>
        /// <returns>true if the image could be saved</returns>
        bool SaveImageByDialog(Stemmer.Cvb.Image image);
        /// <summary>
        /// show a file dialog and save the image of this interaction
        /// </summary>
        /// <param name="path">contains the used or newly selected path</param>
        /// <returns>true if the image could be saved</returns>
        bool SaveImageByDialog(Stemmer.Cvb.Image image, out string path);
        /// <summary>
        /// show a file dialog and save the image of this interaction
        /// </summary>
        /// <param name="path">contains the used or newly selected path</param>
        /// <returns>true if the image could be saved</returns>
        bool SaveImageByDialogWithHint(Stemmer.Cvb.Image image, ref string path);
    }

    /// <summary>
    /// marks a view to provide a ribbon that the main window could use
    /// </summary>
    public interface IMainView
    {
        /// <summary>
        /// access the ribbon object hold by the view
        /// </summary>
        Ribbon Ribbon { get; }
    }

    /// <summary>
    /// marks a control to provide an image source in a standardized way
    /// </summary>
    public interface IImageProvider
    {
        /// <summary>
        /// notifies that the provided image(s) have changed
        /// </summary>
        event EventHandler ProvidedImagesChanged;
        /// <summary>
        /// access the provided image
        /// </summary>
        Stemmer.Cvb.Image ProvidedImage { get; }
        /// <summary>
        /// access the provided images
        /// </summary>
        IEnumerable<Stemmer.Cvb.Image> ProvidedImages { get; }
    }

    /// <summary>
    /// marks a control to provide an image source in a standardized way
    /// </summary>
    public interface IPointCloudProvider
    {
        /// <summary>
        /// notifies that the provided point cloud have changed
        /// </summary>
        event EventHandler ProvidedPointCloudChanged;
        /// <summary>
        /// access the provided point cloud
        /// </summary>
        PointCloud ProvidedPointCloud { get; }
    }

    /// <summary>
    /// provides overlayes to WPFResultView3D
    /// </summary>
    public interface IOverlay3DDisplay
    {
        /// <summary>
        /// adds or removes the overlays to present in the view
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<Overlay3D> Overlays { get; }
    }

    /// <summary>
    /// provides a busyindicator ComObject to be included in the shell
    /// </summary>
    public interface IBusyIndicator
    {
        /// <summary>
        /// this call forwards a busy request through the framework
        /// </summary>
        bool IsApplicationBusy { get; set; }
        /// <summary>
        /// this call forwards to the indicator to indicate a determinate status
        /// </summary>
        bool BusyIsIndeterminate { get; set; }
        /// <summary>
        /// this call forwards a progress value to the indicator.
        /// </summary>
        int BusyProgress { set; }
        /// <summary>
        /// gets the elapsed time since the task has began.
        /// </summary>
        TimeSpan TimeElapsed { get; }
        /// <summary>
        /// gets the remaining time of the task as estimated bei the busy method.
        /// </summary>
        TimeSpan TimeRemaining { get; }
        /// <summary>
        /// this action is called when a durable task is to be aborted. this action is available
        /// until the task completes from within the busy method.
        /// </summary>
        Action BusyCancelAction { set; }
        /// <summary>
        /// this message is supposed to be a small desription = header of the busy task.
        /// </summary>
        string BusyMessage { set; }
    }

    /// <summary>
    /// provides a preview image
    /// </summary>
    public interface IPreviewable<PreviewType> : System.ComponentModel.INotifyPropertyChanged
        where PreviewType : Stemmer.Cvb.INativeHandle
    {
        /// <summary>
        /// PreviewType must implement Stemmer.Cvb.INativeHandle. Changes can be announced through
        /// the inherited INotifyPropertyChanged.
        /// </summary>
        PreviewType PreviewImage { get; }
    }
    /// <summary>
    /// provides an interface for binding to a process
    /// </summary>
    public interface IProcessor<ResultType, Format> : System.ComponentModel.INotifyPropertyChanged, ICloneable
        where ResultType : Stemmer.Cvb.INativeHandle
    {
        /// <summary>
        /// gets the ID of the processor part
        /// </summary>
        String ID { get; }
        /// <summary>
        /// identifies the group the part belongs to
        /// </summary>
        String Group { get; }
        /// <summary>
        /// contains an icon of the processor part
        /// </summary>
        BitmapSource LargeIcon { get; }
        /// <summary>
        /// contains the small icon
        /// </summary>
        BitmapSource SmallIcon { get; }
        /// <summary>
        /// contains the name of the processor part
        /// </summary>
        String Name { get; }
        /// <summary>
        /// contains the title of the processor part
        /// </summary>
        String DescriptionTitle { get; }
        /// <summary>
        /// contains the message of the processor part
        /// </summary>
        String Description { get; }
        /// <summary>
        /// indicates that user input is desirable. if not there is no reason for showing the dialog
        /// </summary>
        bool HasSettings { get; }
        /// <summary>
        /// indicates whether a license is available
        /// </summary>
        bool HasLicense { get; }
        /// <summary>
        /// holds the description message
        /// </summary>
        String SettingsDescription { get; }

        IProcessor<ResultType, Format> ParentProcessor { get; set; }
        /// <summary>
        /// Format has no constraint, so what a format is and how two formats compare is left to the
        /// implementer of IsAcceptableInput.
        /// </summary>
        Format GetOutputFormat();
        bool IsAcceptableInput(Format check);
        /// <summary>
        /// Input and output share ResultType, which must implement Stemmer.Cvb.INativeHandle.
        /// </summary>
        ResultType Process(ResultType image);
        ResultType GetOutput();
    }
}
