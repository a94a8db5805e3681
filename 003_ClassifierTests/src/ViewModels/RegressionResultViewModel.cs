/*
 * Shows one regression output plane at a time as a hot/cold overlay, scaled by that plane's
 * quality range. SelectedPlane is 1-based, and the command turns it into a 0-based plane index.
 * The view model remembers the plane last drawn and skips redrawing it. The initial -1 guarantees
 * that the first request draws.
 */
namespace ClassifierTests.ViewModels
{
    using System;
    using System.Windows.Input;
    using System.Windows.Media;
    using ClassifierTests.Models;
    using ClassifierTests.Utilities;
    using Stemmer.Cvb;

    internal class RegressionResultViewModel : ResultViewModelBase
    {
        private int _currentlyDisplayed = -1;
        private int _selectedPlane = 1;

        public RegressionResultViewModel(AnalysisData data)
        {
            this.Data = data;
            this.GenerateComponentMapCommand = new SimpleCommand<object>(x => this.OnGenerateComponentMap());
        }

        private void UpdateOverlay(int plane)
        {
            if (plane == this._currentlyDisplayed)
            {
                return;
            }
            // The color map covers 0..1, while the plane's actual bounds come from MinQuality and
            // MaxQuality.
            Func<float, Color> func = (x) => Coloring.HotColdColorMap(x, 0, 1);

            this.CreateColorOverlay(
                func,
                this.Data.MinQuality[plane],
                this.Data.MaxQuality[plane],
                this.Data.RawData.Planes[plane].GetLinearAccess<float>());
            this._currentlyDisplayed = plane;
        }

        public int SelectedPlane
        {
            get { return this._selectedPlane; }
            set
            {
                if (value == this._selectedPlane)
                {
                    return;
                }
                this._selectedPlane = value;
                this.OnPropertyChanged(nameof(this.SelectedPlane));
            }
        }

        public ICommand GenerateComponentMapCommand { get; private set; }

        protected void OnGenerateComponentMap()
        {
            // SelectedPlane 1 maps to plane 0. Changing SelectedPlane alone does not redraw; the
            // command must run.
            this.UpdateOverlay(this.SelectedPlane - 1);
        }
    }
}
