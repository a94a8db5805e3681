/*
 * Common bindable model for ribbon controls: label, large and small image URIs, a tool tip with
 * title, description, image and footer parts, the command to run, a key tip, enabled and visible
 * flags, and whether the control may be added to the quick access toolbar. Every property except
 * Tag stores its value through SetProperty, which raises PropertyChanged only when the value
 * actually changes.
 */
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Windows.Input;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// Data class for a ribbon control. Defines basic attributes for a ribbon control.
    /// </summary>
    public class RibbonControlData : BindableBase
    {
        private string _label;
        public string Label
        {
            get { return this._label; }
            set
            {
                SetProperty(ref this._label, value);
            }
        }

        /// <summary>
        /// Image properties hold URIs rather than loaded images, so loading them is left to
        /// whatever binds to them.
        /// </summary>
        private Uri _largeImage;
        public Uri LargeImage
        {
            get { return this._largeImage; }
            set
            {
                SetProperty(ref this._largeImage, value);
            }
        }

        private Uri _smallImage;
        public Uri SmallImage
        {
            get { return this._smallImage; }
            set
            {
                SetProperty(ref this._smallImage, value);
            }
        }

        /// <summary>
        /// Tag is a plain auto-property, so setting it raises no change notice and bindings to it
        /// are not refreshed.
        /// </summary>
        public object Tag { get; set; }

        private string _toolTipTitle;
        public string ToolTipTitle
        {
            get { return this._toolTipTitle; }
            set
            {
                SetProperty(ref this._toolTipTitle, value);
            }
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

        private Uri _toolTipImage;
        public Uri ToolTipImage
        {
            get { return this._toolTipImage; }
            set
            {
                SetProperty(ref this._toolTipImage, value);
            }
        }

        private string _toolTipFooterTitle;
        public string ToolTipFooterTitle
        {
            get { return this._toolTipFooterTitle; }
            set
            {
                SetProperty(ref this._toolTipFooterTitle, value);
            }
        }

        private string _toolTipFooterDescription;
        public string ToolTipFooterDescription
        {
            get { return this._toolTipFooterDescription; }
            set
            {
                SetProperty(ref this._toolTipFooterDescription, value);
            }
        }

        private Uri _toolTipFooterImage;
        public Uri ToolTipFooterImage
        {
            get { return this._toolTipFooterImage; }
            set
            {
                SetProperty(ref this._toolTipFooterImage, value);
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

        private string _keyTip;
        public string KeyTip
        {
            get { return this._keyTip; }
            set
            {
                SetProperty(ref this._keyTip, value);
            }
        }

        /// <summary>
        /// Enabled defaults to true, unlike CanAddToQAT, so a new control is usable without setting
        /// anything.
        /// </summary>
        private bool _isEnabled = true;
        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                SetProperty(ref this._isEnabled, value);
            }
        }

        /// <summary>
        /// Visible also defaults to true, and the property is virtual, so a subclass can compute
        /// visibility or react when it is set.
        /// </summary>
        private bool _isVisible = true;
        public virtual bool IsVisible
        {
            get { return this._isVisible; }
            set
            {
                SetProperty(ref this._isVisible, value);
            }
        }

        /// <summary>
        /// Defaults to false, so a control cannot be added to the quick access toolbar unless this
        /// is turned on.
        /// </summary>
        private bool _canAddToQAT;
        public bool CanAddToQAT
        {
            get { return this._canAddToQAT; }
            set
            {
                SetProperty(ref this._canAddToQAT, value);
            }
        }
    }
}
