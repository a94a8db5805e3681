/*
 * Settings dialog that shows setting tabs and keeps the OK button disabled while any tab reports
 * validation errors. It saves, undoes or resets settings through the imported view model. Tab
 * items implementing INotifyDataErrorInfo are subscribed when the view model is set and again when
 * the window loads, each time after earlier subscriptions are dropped. A tab's errors are cleared
 * when the user leaves it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base;
using TeachBench.Base.Views;
using TeachBench.ViewModels;

namespace TeachBench.Views
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SettingsWindow : ChildWindow
    {
        #region Members

        /// <summary>
        /// Tabs currently subscribed for error changes; the list is created on first use through
        /// ErrorProviders.
        /// </summary>
        private List<INotifyDataErrorInfo> _errorProviders;

        #endregion Members

        #region Constructor

        public SettingsWindow()
            : base()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region ViewModel

        /// <summary>
        /// MEF import that stores the view model as DataContext; setting the same instance again
        /// returns early and skips rewiring.
        /// </summary>
        [Import]
        public ShowSettingsViewModel ViewModel
        {
            get => DataContext as ShowSettingsViewModel;
            private set
            {
                if (DataContext == value)
                {
                    return;
                }

                DataContext = value;
                UpdateErrorNotifiers();
            }
        }

        #endregion ViewModel

        #region Methods

        /// <summary>
        /// Unsubscribing and clearing first keeps each tab subscribed only once, however often this
        /// runs. Only tab items that implement INotifyDataErrorInfo are picked up.
        /// </summary>
        protected virtual void UpdateErrorNotifiers()
        {
            foreach (INotifyDataErrorInfo errorProvider in ErrorProviders)
            {
                errorProvider.ErrorsChanged -= ErrorChanged;
            }

            ErrorProviders.Clear();

            foreach (object item in SettingsTabs.Items)
            {
                if (item is INotifyDataErrorInfo)
                {
                    INotifyDataErrorInfo newErrorProvider = item as INotifyDataErrorInfo;
                    ErrorProviders.Add(newErrorProvider);
                    newErrorProvider.ErrorsChanged += ErrorChanged;
                }
            }
        }

        /// <summary>
        /// Recomputes from all providers rather than only the sender, so OK is enabled only when
        /// none has errors, and also when there are no providers. This runs only on an
        /// ErrorsChanged event, not when the list is rebuilt.
        /// </summary>
        protected virtual void ErrorChanged(object sender, System.ComponentModel.DataErrorsChangedEventArgs e)
        {
            bool errorsFound = false;

            foreach (INotifyDataErrorInfo errorProvider in ErrorProviders)
            {
                errorsFound |= errorProvider.HasErrors;
            }

            OkButton.IsEnabled = !errorsFound;
        }

        #endregion Methods

        #region Properties

        protected List<INotifyDataErrorInfo> ErrorProviders
        {
            get
            {
                if (_errorProviders == null)
                {
                    _errorProviders = new List<INotifyDataErrorInfo>();
                }

                return _errorProviders;
            }
        }

        #endregion Properties

        #region Event Service

        /// <summary>
        /// Rewires on load, picking up the tab items present at that point, then selects the first
        /// tab if there is one.
        /// </summary>
        private void SettingsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateErrorNotifiers();

            if (SettingsTabs.Items.Count > 0)
            {
                SettingsTabs.SelectedIndex = 0;
            }
        }

        private void Ok_Click(object sender, System.EventArgs e)
        {
            // Saves before closing; Cancel_Click only undoes changes and does not call Close.
            ViewModel.SaveChanges();
            Close();
        }

        private void Cancel_Click(object sender, System.EventArgs e)
        {
            ViewModel.UndoChanges();
        }

        private void SettingsTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears errors on each tab being left that is an ISettingsContainer, so it shows none
            // of its earlier errors when revisited.
            if (e != null && e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                foreach (var item in e.RemovedItems)
                {
                    if (item is ISettingsContainer container)
                    {
                        container.ClearErrors();
                    }
                }
            }
        }

        private void Default_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when the selected tab content is an ISettingsContainer.
            if (!(SettingsTabs.SelectedContent is ISettingsContainer selectedSettings))
            {
                return;
            }

            var knockoutChecked = false;
            // Asks for confirmation with localized title, hint and text, no image and Ok/Cancel
            // buttons; the knockout flag passed by ref is not read afterwards.
            var result = ServiceLocator.Current.GetInstance<IConfirmationPresenter>().ShowConfirmationDialog(Application.Current.FindResource("Shell_ResetToDefaultDlgTitle") as string, Application.Current.FindResource("Shell_ResetToDefaultDlgHint") as string, Application.Current.FindResource("Shell_ResetToDefaultDlgText") as string, null, ButtonSet.Ok_Cancel, ref knockoutChecked);
            if (result != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // Only an OK result gets here; the tab is reset and a status message names the reset
            // container.
            selectedSettings.Reset();
            ViewModel.StatusReporter.ReportStatus(string.Format(Base.Localization.GetString("ShellStatus_SettingsToDefault"), selectedSettings.Name));
        }

        #endregion EventService
    }
}
