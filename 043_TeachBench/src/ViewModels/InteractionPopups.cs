/*
 * Two popup view models exported for Prism interaction requests. SavePointCloudViewModel receives
 * a chosen file path, writes its PointCloud there and reports success or an error.
 * ShowSettingsViewModel gathers every registered ISettingsContainer once and lets the dialog
 * reload or save them all together.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System;
using TeachBench.Base;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using Stemmer.Cvb;

namespace TeachBench.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SavePointCloudViewModel : Base.Behaviors.ShowFileBrowserFilteredActionArgument
    {
        /// <summary>
        /// Status starts false and becomes true only after a successful save, so callers can tell
        /// whether the dialog actually wrote a file.
        /// </summary>
        public SavePointCloudViewModel() : base(ImageSourceCreator.PointCloudFileFilter)
        {
            FilterIndex = 0;
            this.Status = false;
        }

        /// <summary>
        /// When PointCloud is null nothing happens and Status stays false. Path is updated only on
        /// success, and any exception from saving is shown as an error message in the main view
        /// instead of propagating. The work is synchronous, so a completed task is returned.
        /// </summary>
        public override Task SetPath(string path)
        {
            if (PointCloud != null)
            {
                try
                {
                    PointCloud.Save(path);
                    Path = path;
                    Status = true;

                    ServiceLocator.Current.GetInstance<IStatusReporter>().ReportStatus(string.Format(Localization.GetString("ShellStatus_ImageSaved"), path));
                }
                catch (Exception ex)
                {
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(Base.Interactivity.NotificationIcon.Error
                    , Localization.GetString("SaveImageVideoDriverWindow_ErrorHeader")
                    , ex.Message);
                }
            }
            return Task.Delay(0);
        }

        public Stemmer.Cvb.PointCloud PointCloud { get; set; }
        public bool Status { get; private set; }
    }

    /// <summary>
    /// Shared part, so every import receives the same instance and the container set is resolved
    /// once, in the constructor.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ShowSettingsViewModel : Notification
    {
        public IEnumerable<ISettingsContainer> _model;

        public ShowSettingsViewModel()
        {
            this.Model = ServiceLocator.Current.GetAllInstances<ISettingsContainer>();
        }

        public IEnumerable<ISettingsContainer> Model
        {
            get { return _model; }
            private set
            {
                _model = value;
                OnModelChanged();
            }
        }

        /// <summary>
        /// Copies the containers into an ObservableCollection for binding; SettingsProviders is
        /// replaced as a whole rather than updated in place.
        /// </summary>
        protected virtual void OnModelChanged()
        {
            ObservableCollection<ISettingsContainer> providers = new ObservableCollection<ISettingsContainer>();
            foreach (ISettingsContainer container in _model)
            {
                providers.Add(container);
            }
            SettingsProviders = providers;
        }

        public ObservableCollection<ISettingsContainer> SettingsProviders { get; private set; }

        /// <summary>
        /// Filled by MEF property injection after construction, so it is not available inside the
        /// constructor.
        /// </summary>
        [Import(typeof(IStatusReporter))]
        public IStatusReporter StatusReporter { get; private set; }

        /// <summary>
        /// Calls Reload on each container, discarding any unsaved edits.
        /// </summary>
        public void UndoChanges()
        {
            foreach (ISettingsContainer container in _model)
            {
                container.Reload();
            }
        }

        /// <summary>
        /// Saves each container in turn and then posts a single status message; an exception from
        /// any Save stops the loop and skips the status report.
        /// </summary>
        public void SaveChanges()
        {
            foreach (ISettingsContainer container in _model)
            {
                container.Save();
            }
            StatusReporter.ReportStatus(Localization.GetString("ShellStatus_SettingsSaved"));
        }
    }
}
