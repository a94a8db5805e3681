/*
 * Trigger action that exports the project the ProjectManager currently holds. It asks for a target
 * folder with the WinForms folder dialog, awaits the project's asynchronous export into that
 * folder, and shows any exception from the export as an error message in the main view.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base;
using TeachBench.Base.Interactivity;
using TeachBench.Models;

namespace TeachBench.Views
{
    /// <summary>
    /// Exports the current project: asks for a folder and lets the project write its files there.
    /// </summary>
    public class ExportProjectAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// async void, because Invoke must return void; exceptions from ExportAsync are caught
        /// below.
        /// </summary>
        protected override async void Invoke(object parameter)
        {
            var project = ServiceLocator.Current.GetInstance<ProjectManager>().Current;
            // With no open project there is nothing to export, and no dialog is shown.
            if (project == null)
                return;
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                // Cancelling the dialog leaves everything unchanged.
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                try
                {
                    await project.ExportAsync(dialog.SelectedPath);
                }
                catch (Exception ex)
                {
                    // The presenter registered as "MainView" shows the exception message under the
                    // localized save-error header.
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView")
                        .ShowMessage(NotificationIcon.Error, Localization.GetString("SaveProject_ErrorHeader"), ex.Message);
                }
            }
        }
    }
}
