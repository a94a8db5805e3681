/*
 * Shows one regression component at a time. The overlay colors the chosen RawData plane with the
 * hot-cold map, and the legend is labeled with that plane's MinQuality and MaxQuality. The
 * constructor renders the default plane once. Changing SelectedPlane alone does not redraw; the
 * command must run again.
 */
using Microsoft.Practices.Prism.Commands;
using Stemmer.Cvb;
using System;
using System.Windows.Input;

namespace TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis
{
    class RegressionHeatmapAnalysisResultViewModel : HeatmapAnalysisResultViewModelBase
    {
        public RegressionHeatmapAnalysisResultViewModel(AnalysisData data) : base(data)
        {
            GenerateComponentMapCommand = new DelegateCommand(OnGenerateComponentMap);
            GenerateComponentMapCommand.Execute(null);
        }

        /// <summary>
        /// SelectedPlane is 1-based, so the default of 1 selects plane 0.
        /// </summary>
        private int _selectedPlane = 1;
        private void UpdateOverlay(int plane)
        {
            // HotColdColorMap clamps to 0..1, so plane values outside that range take the end
            // colors.
            Func<float, System.Windows.Media.Color> colorMap = x => Coloring.HotColdColorMap(x);
            CreateColorOverlay(colorMap, _data.MinQuality[plane], _data.MaxQuality[plane], _data.RawData.Planes[plane].GetLinearAccess<float>());
        }
        public int PlaneCount
        {
            get
            {
                // One plane of RawData per regression component, indexed by SelectedPlane.
                return _data.RawData.Planes.Count;
            }
        }
        public int SelectedPlane
        {
            get { return _selectedPlane; }
            set 
            {
                if (value == _selectedPlane)
                    return;
                SetProperty(ref _selectedPlane, value);
            }
        }

        public ICommand GenerateComponentMapCommand { get; private set; }
        protected void OnGenerateComponentMap()
        {
            UpdateOverlay(SelectedPlane - 1);
        }
    }
}
