/*
 * Split button model whose drop-down part is described by its own button data, created eagerly so
 * bindings find an object before anything assigns one.
 */
using Microsoft.Practices.Prism.Mvvm;

namespace TeachBench.Base.ViewModels
{
    public class RibbonSplitButtonData : RibbonCheckedControlData
    {
        private RibbonButtonData _dropDownButtonData = new RibbonButtonData();
        public RibbonButtonData DropDownButtonData
        {
            get { return this._dropDownButtonData; }
            set
            {
                SetProperty(ref this._dropDownButtonData, value);
            }
        }
    }
}
