/*
 * Holds the bindable state for one context menu item: header text, icon URI, tool tip text, an
 * enabled flag and the command run when it is chosen. Each setter goes through SetProperty, so a
 * change notice is raised only when the new value differs from the stored one.
 */
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Windows.Input;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// A Data class for a Menu Item. Represents a menu item with icons, header, 
    /// tool tip and a command for primary behavior.
    /// </summary>
    public class ContextMenuMenuItemData : BindableBase
    {
        private string _header;
        public string Header
        {
            get { return this._header; }
            set
            {
                SetProperty(ref this._header, value);
            }
        }

        private ICommand _command;
        public ICommand Command
        {
            get { return this._command; }
            set
            {
                SetProperty(ref this._command, value);
            }
        }

        private Uri _iconUri;
        public Uri IconUri
        {
            get { return this._iconUri; }
            set { SetProperty(ref this._iconUri, value); }
        }

        private string _toolTipDescription;
        public string ToolTipDescription
        {
            get { return this._toolTipDescription; }
            set
            {
                SetProperty(ref this._toolTipDescription, value);
            }
        }

        /// <summary>
        /// Starts true, so an item is enabled until something sets it to false.
        /// </summary>
        private bool _isEnabled = true;
        public bool IsEnabled {
            get { return this._isEnabled; }
            set
            {
                SetProperty(ref this._isEnabled, value);
            }
        }
    }
}
