/*
 * Ribbon tab model that adds a header, the header of the contextual tab group it belongs to, and a
 * selected flag to the common control data.
 */
using Microsoft.Practices.Prism.Mvvm;
using System.CodeDom;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    ///  Data class for ribbon tabs. A single ribbon tab may contain one or more groups.
    /// </summary>
    public class RibbonTabData : RibbonControlData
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

        /// <summary>
        /// Holds the owning contextual group's header as plain text rather than a reference to the
        /// group object.
        /// </summary>
        private string _contextualTabGroupHeader;
        public string ContextualTabGroupHeader
        {
            get { return this._contextualTabGroupHeader; }
            set
            {
                SetProperty(ref this._contextualTabGroupHeader, value);
            }
        }

        /// <summary>
        /// Selection is plain bindable state; SetProperty raises the notice only when the value
        /// changes.
        /// </summary>
        private bool _isSelected;
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                SetProperty(ref this._isSelected, value);
            }
        }
    }
}
