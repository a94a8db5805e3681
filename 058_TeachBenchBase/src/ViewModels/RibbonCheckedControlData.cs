/*
 * Adds a checked state and a flag for whether the control can be checked to the common ribbon
 * control data; both raise change notices through SetProperty only on real changes.
 */
using Microsoft.Practices.Prism.Mvvm;

namespace TeachBench.Base.ViewModels
{
    public class RibbonCheckedControlData : RibbonControlData
    {
        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                SetProperty(ref this._isChecked, value);
            }
        }

        private bool _isCheckable;
        public bool IsCheckable
        {
            get { return this._isCheckable; }
            set
            {
                SetProperty(ref this._isCheckable, value);
            }
        }
    }
}
