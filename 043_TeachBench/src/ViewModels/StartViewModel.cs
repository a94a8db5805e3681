/*
 * Backs the start screen with commands. New project, open project and open image raise interaction
 * requests on the imported MainViewModel, and drag events are passed on to MainViewModel's own
 * commands. File_Load sorts a path by type: image, video, driver and point-cloud files are added
 * to the image pool, and any other path is opened as a project that becomes current. Errors in
 * either case are reported through MainViewModel.ShowMessage instead of being thrown.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.Extensions;
using TeachBench.Models;

namespace TeachBench.ViewModels
{
    [Export]
    class StartViewModel : BindableBase
    {
        public StartViewModel()
        {
            NewProjectCommand = new DelegateCommand(Project_New);
            OpenProjectCommand = new DelegateCommand(Project_Open);
            OpendImageCommand = new DelegateCommand(Image_Open);
            // FromAsyncHandler lets the command run File_Load as an awaited Task; the string
            // command parameter is the path.
            LoadFileCommand = DelegateCommand<string>.FromAsyncHandler(File_Load);
            DropFileCommand = new DelegateCommand<DragEventArgs>(Drop_File);
            DragOverCommand = new DelegateCommand<DragEventArgs>(Drag_Over);
        }

        public System.Windows.Input.ICommand NewProjectCommand { get; private set; }

        public System.Windows.Input.ICommand OpenProjectCommand { get; private set; }

        public System.Windows.Input.ICommand OpendImageCommand { get; private set; }

        public System.Windows.Input.ICommand LoadFileCommand { get; private set; }

        public System.Windows.Input.ICommand DropFileCommand { get; private set; }

        public System.Windows.Input.ICommand DragOverCommand { get; private set; }

        [Import]
        MainViewModel MainViewModel { get; set; }

        [Import] public RecentlyUsedFiles RecentProjects { get; private set; }

        /// <summary>
        /// The request carries no content; the dialog's view model is supplied elsewhere.
        /// </summary>
        private void Project_New()
        {
            (MainViewModel.NewProjectRequest as InteractionRequest<Notification>).Raise(null);
        }

        /// <summary>
        /// A LoadProjectViewModel from the service locator is passed as the request content for the
        /// dialog to bind to.
        /// </summary>
        private void Project_Open()
        {
            (MainViewModel.OpenProjectRequest as InteractionRequest<Notification>).Raise(ServiceLocator.Current.GetInstance<LoadProjectViewModel>());
        }

        private async Task File_Load(string path)
        {
            bool imageFile = ImageSourceCreator.IsImageFile(path);

            // Path.GetExtension keeps the dot and == is case-sensitive, so "clip.avi" gives ".avi"
            // and matches, while "clip.AVI" does not match this test.
            if (imageFile || Path.GetExtension(path) == ".avi" || Properties.Settings.Default.FileExtensionVideoMpeg.Contains(Path.GetExtension(path)) || Properties.Settings.Default.FileExtensionDriver.Contains(Path.GetExtension(path)) || ImageSourceCreator.IsPointCloudFile(path))
            {
                try
                {
                    ImageSourceCreator.AddImageSourceToImagePool(path);
                }
                catch (Exception ex)
                {
                    MainViewModel.ShowMessage(NotificationIcon.Error, Localization.GetString("OpenImageVideoDriverWindow_ErrorHeader"), ex.Message);
                }
            }
            else
            {
                try
                {
                    var availableProjectModules = ServiceLocator.Current.GetInstance<AvailableProjectModules>();
                    var projMgr = MainViewModel.ProjectManager;
                    // Current is assigned only after creation succeeds, so a failed load leaves
                    // the previous project current.
                    IProject project = await availableProjectModules.CreateProjectFromFileAsync(path);
                    projMgr.Current = project;
                    (MainViewModel.ProjectManager.Current)?.SuspendDirtyFlag();
                    // Companion data is loaded between SuspendDirtyFlag and ResumeDirtyFlag on the
                    // new current project; ?. skips both calls when Current is null.
                    MainViewModel.LoadCompanionData();
                    (MainViewModel.ProjectManager.Current)?.ResumeDirtyFlag();
                }
                catch (Exception ex)
                {
                    MainViewModel.ShowMessage(NotificationIcon.Error, Localization.GetString("OpenProjectWindow_ErrorHeader"), ex.Message);
                }
            }
        }

        private void Image_Open()
        {
            (MainViewModel.OpenImageRequest as InteractionRequest<Notification>).Raise(ServiceLocator.Current.GetInstance<LoadImageViewModel>());
        }

        private void Drop_File(DragEventArgs e)
        {
            // Forwarding gives drops on the start view the same handling as drops on the main
            // view.
            MainViewModel.DropFileCommand.Execute(e);
        }

        private void Drag_Over(DragEventArgs e)
        {
            MainViewModel.DragOverCommand.Execute(e);
        }
    }
}
