/*
 * Ribbon combo box model with resize, editability and text properties; text changes also raise a
 * TextChanged event that carries the old and new values.
 */
using Stemmer.Cvb;

namespace TeachBench.Base.ViewModels
{
    /// <summary>
    /// Data class for a ribbon combobox. Defines attributes for a ribbon combobox.
    /// </summary>
    public class RibbonComboBoxData : RibbonControlData
    {
        private bool _canUserResizeVertically;
        private bool _isEditable;
        private string _text;

        public bool CanUserResizeVertically
        {
            get { return this._canUserResizeVertically; }
            set
            {
                SetProperty(ref this._canUserResizeVertically, value);
            }
        }

        public bool IsEditable
        {
            get { return this._isEditable; }
            set
            {
                SetProperty(ref this._isEditable, value);
            }
        }

        public string Text
        {
            get { return this._text; }
            set
            {
                // The old value must be captured before SetProperty overwrites the field. The
                // event fires only when SetProperty reports a change, after PropertyChanged, so
                // setting the same text twice raises it once.
                var oldValue = this._text;
                if (SetProperty(ref this._text, value))
                    TextChanged?.Invoke(this, new PropertyValueChangedEventArgs<string>(oldValue, value));
            }
        }

        /// <summary>
        /// Occurs when the property value changes.
        /// </summary>
        public event System.EventHandler<PropertyValueChangedEventArgs<string>> TextChanged;
    }
}
