using Microsoft.Practices.Prism.Mvvm;
using System.Windows;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// A Data class for a Popup. Represents a popup with target and text.
    /// </summary>
    public class PopupData : BindableBase
    {
        /// <summary>
        /// The element the popup is placed against.
        /// </summary>
        private UIElement _target;
        public UIElement Target
        {
            get { return this._target; }
            set
            {
                SetProperty(ref this._target, value);
            }
        }

        private string _text;
        /// <summary>
        /// Backed by a field named _text; the property is HintText.
        /// </summary>
        public string HintText
        {
            get { return this._text; }
            set
            {
                SetProperty(ref this._text, value);
            }
        }
    }
}
