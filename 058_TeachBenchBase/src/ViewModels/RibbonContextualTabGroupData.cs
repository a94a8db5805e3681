/*
 * Model for a group of contextual ribbon tabs: a header, a visibility flag that starts false, and
 * a collection of tab models that is created once in the constructor and cannot be replaced from
 * outside, only changed in place.
 */
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.Mvvm;

namespace TeachBench.Base.ViewModels
{
    public class RibbonContextualTabGroupData : BindableBase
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

        private bool _isVisible;
        public bool IsVisible
        {
            get { return this._isVisible; }
            set
            {
                SetProperty(ref this._isVisible, value);
            }
        }

        public ObservableCollection<RibbonTabData> TabDataCollection { get; private set; }

        public RibbonContextualTabGroupData()
        {
            this.TabDataCollection = new ObservableCollection<RibbonTabData>();
        }
    }
}
