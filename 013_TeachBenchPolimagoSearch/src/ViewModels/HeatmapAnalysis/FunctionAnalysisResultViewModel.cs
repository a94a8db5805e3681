/*
 * Turns an AnalysisData into bitmaps for display. A base class holds the shared bindable state and
 * builds a color overlay and a vertical scale legend. A search-specific subclass offers two
 * commands: one colors the final-confidence plane with the hot-cold map and shows the scale, the
 * other colors each position by the last search step above a threshold and shows a list of step
 * colors. Bitmaps are BGRA byte arrays filled row by row in parallel, with each pixel written in
 * B, G, R, A order. Changing the threshold rebuilds the depth map right away.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;

namespace TeachBench.PolimagoSearch.ViewModels.HeatmapAnalysis
{
    public enum Legend
    {
        None,
        Scale,
        List
    }

    public enum Subsampling
    {
        /// <summary>
        /// The numeric values are the grid step used by AnalysisData; None samples every pixel.
        /// </summary>
        None = 1,
        [System.ComponentModel.Description("2x")]
        Double = 2,
        [System.ComponentModel.Description("3x")]
        Triple = 3,
        [System.ComponentModel.Description("4x")]
        Quadruple = 4
    }

    public class HeatmapAnalysisResultViewModelBase : BindableBase
    {
        /// <summary>
        /// Width in pixels of the generated scale bitmap.
        /// </summary>
        protected const int LegendWidth = 22;

        protected AnalysisData _data;


        public HeatmapAnalysisResultViewModelBase(AnalysisData data)
        {
            _data = data ?? throw new ArgumentNullException("data");
        }

        public Image TestImage { get { return _data.TestImage; } }

        public Point2D Offset { get { return _data.Offset; } }


        private BitmapSource _scale;
        public BitmapSource Scale
        {
            get => _scale;
            protected set
            {
                if (value == _scale) return;
                SetProperty(ref _scale, value);
            }
        }

        private float _scaleMin = float.NaN;
        public float ScaleMin
        {
            get => _scaleMin;
            set
            {
                if (value == _scaleMin) return;
                SetProperty(ref _scaleMin, value);
            }
        }
        private float _scaleMax = float.NaN;
        public float ScaleMax
        {
            get => _scaleMax;
            set
            {
                if (value == _scaleMax) return;
                SetProperty(ref _scaleMax, value);
            }
        }

        private System.Collections.Generic.Dictionary<string, System.Windows.Media.SolidColorBrush> _classes;
        public System.Collections.Generic.Dictionary<string, System.Windows.Media.SolidColorBrush> Classes
        {
            get => _classes;
            set
            {
                if (value == _classes) return;
                SetProperty(ref _classes, value);
            }
        }

        private Legend _legendToShow;
        public Legend LegendToShow
        {
            get => _legendToShow;
            set
            {
                if (value == _legendToShow) return;
                SetProperty(ref _legendToShow, value);
            }
        }

        private BitmapSource _dataOverlay;
        public BitmapSource DataOverlay
        {
            get => _dataOverlay;
            protected set
            {
                if (value == _dataOverlay) return;
                SetProperty(ref _dataOverlay, value);
            }
        }




        /// <summary>
        /// Produces one overlay pixel per raw-data pixel by passing each float to colorMap. The
        /// colorMap alone decides how values map to colors; min and max are only stored as the
        /// numbers shown next to the scale. Afterwards the scale bitmap is rebuilt and the scale
        /// legend is selected.
        /// </summary>
        protected void CreateColorOverlay(Func<float, Color> colorMap, float min, float max, LinearAccessData<float> rawDataAccess)
        {
            PixelFormat pf = PixelFormats.Bgra32;
            // Bgra32 uses 32 bits per pixel, so each row takes 4 bytes per pixel; adding 7 rounds
            // the bit count up to whole bytes.
            int stride = (_data.RawData.Width * pf.BitsPerPixel + 7) / 8;
            byte[] data = new byte[stride * _data.RawData.Height];

            ScaleMin = min;
            ScaleMax = max;

            // Each row writes only its own slice of the byte array, so the rows can run in
            // parallel without locking.
            Parallel.For(0, _data.RawData.Height, y =>
            {
                var pos = y * stride;
                for (int x = 0; x < _data.RawData.Width; x++)
                {
                    var col = colorMap(rawDataAccess[x, y]);

                    data[pos++] = col.B;
                    data[pos++] = col.G;
                    data[pos++] = col.R;
                    data[pos++] = col.A;
                }
            });

            DataOverlay = BitmapSource.Create(_data.RawData.Width, _data.RawData.Height, 96d, 96d, pf, null, data, stride);

            Scale = CreateScale(colorMap);
            LegendToShow = Legend.Scale;
        }

        /// <summary>
        /// Renders 256 rows, each a single color across LegendWidth pixels. Row y is colored as the
        /// value (255−y)/255, so the top row shows colorMap(1) and the bottom row shows
        /// colorMap(0).
        /// </summary>
        protected static BitmapSource CreateScale(Func<float, Color> colorMap)
        {
            PixelFormat pf = PixelFormats.Bgra32;
            int stride = (LegendWidth * pf.BitsPerPixel) / 8; // The stride is the width of a single row of pixels (a scan line), rounded up to a four-byte boundary.
            byte[] data = new byte[stride * 256];

            Parallel.For(0, 256, y =>
            {
                var pos = y * stride;
                var px = (255f - y) / 255f;
                var col = colorMap(px);

                for (int x = 0; x < LegendWidth; x++)
                {
                    data[pos++] = col.B;
                    data[pos++] = col.G;
                    data[pos++] = col.R;
                    data[pos++] = col.A;
                }
            });

            return BitmapSource.Create(LegendWidth, 256, 96, 96, pf, null, data, stride);
        }

    }

    class SearchHeatmapAnalysisResultViewModel : HeatmapAnalysisResultViewModelBase
    {
        /// <summary>
        /// A step counts in the depth map only if its confidence is above this value.
        /// </summary>
        private float _traceConfidenceThreshold = 0.25f;

        public SearchHeatmapAnalysisResultViewModel(AnalysisData data): base(data)
        {
            GenerateEndResultConfidenceMapCommand = new DelegateCommand(OnGenerateEndResultConfidenceMap);
            GenerateSearchDepthMapCommand = new DelegateCommand(OnGenerateSearchDepthMap);

            // Before the first overlay, the scale shows the step-count range (quality index 0).
            ScaleMin = _data.MinQuality[0];
            ScaleMax = _data.MaxQuality[0];

            // LegendToShow starts as None, so this first call passes the guard below and shows the
            // confidence map.
            GenerateEndResultConfidenceMapCommand.Execute(null);
        }


        public ICommand GenerateEndResultConfidenceMapCommand { get; private set; }
        protected void OnGenerateEndResultConfidenceMap()
        {
            // Returns early while the scale is already shown, so the overlay is rebuilt only when
            // switching back from the depth map.
            if (LegendToShow == Legend.Scale) return;


            Func<float, Color> clr = x => { return Coloring.HotColdColorMap(x, 0, 1); };
            // The color map is fixed to 0..1 because AnalysisData normalized plane 1; the original
            // confidence range is passed only for labeling the scale.
            CreateColorOverlay(clr, _data.MinQuality[1], _data.MaxQuality[1], _data.RawData.Planes[1].GetLinearAccess<float>());
            
            LegendToShow = Legend.Scale;
        }
        


        public ICommand GenerateSearchDepthMapCommand { get; private set; }
        protected void OnGenerateSearchDepthMap()
        {
            // Plane 0 holds whole step counts, so its maximum sets how many step colors the legend
            // needs.
            var maxNumSteps = (int)_data.RawData.Planes[0].MinMax().Max;

            if (maxNumSteps > 0)
            {
                // Each step gets an equal share of the hue circle. The division is done on
                // integers, so 7 steps give 51° each and leave the rest of the circle unused.
                var intervalPerClass = Angle.FromDegrees(360 / maxNumSteps);

                var legend = new System.Collections.Generic.Dictionary<string, SolidColorBrush>(maxNumSteps);
                // The first entry acts as a transparent header, ahead of the per-step colors.
                legend.Add("Steps", new SolidColorBrush(System.Windows.Media.Colors.Transparent));
                for (int i = 0; i < maxNumSteps; i++)
                {
                    var clr = Coloring.RgbFromHsi(intervalPerClass * i, 1, 1);
                    // Keys count steps from 1, while the hue uses the zero-based index; this
                    // matches traceResultStep·intervalPerClass below.
                    legend.Add((i + 1).ToString(), new SolidColorBrush(clr));
                }
                Classes = legend;


                PixelFormat pf = PixelFormats.Bgra32;
                int stride = (_data.RawData.Width * pf.BitsPerPixel + 7) / 8;
                byte[] data = new byte[stride * _data.RawData.Height];

                var raw_dataAccess = _data.RawData.Planes.Select(p => p.GetLinearAccess<float>()).ToArray();

                Parallel.For(0, _data.RawData.Height, y =>
                {
                    var pos = y * stride;
                    for (int x = 0; x < _data.RawData.Width; x++)
                    {
                        Color clr;

                        var numSteps = raw_dataAccess[0][x, y];
                        if (float.IsNaN(numSteps)) clr = Color.FromScRgb(0f, 0f, 0f, 0f);
                        else
                        {
                            int traceResultStep = -1; // Trace result refers to last inspection step where the sample still had a positive classification confidence
                            // The loop keeps the last step above the threshold, and the hue is
                            // chosen from that step's index.
                            for (int tr = (int)numSteps - 1; tr >= 0; tr--)
                            {
                                // Per-step confidences start at plane 2, after the step count and
                                // the final confidence. These planes were not normalized, so the
                                // threshold compares against raw confidences.
                                if (raw_dataAccess[tr + 2][x, y] > TraceConfidenceThreshold)
                                {
                                    traceResultStep = tr;
                                    break;
                                }
                            }
                            // Positions where no step passes the threshold stay transparent.
                            if (traceResultStep == -1) clr = Color.FromScRgb(0f, 0f, 0f, 0f);
                            else
                            {
                                var h = traceResultStep * intervalPerClass;
                                clr = Coloring.RgbFromHsi(h, 1, 1);
                            }
                        }
                        
                        data[pos++] = clr.B;
                        data[pos++] = clr.G;
                        data[pos++] = clr.R;
                        data[pos++] = clr.A;
                    }
                });

                DataOverlay = BitmapSource.Create(_data.RawData.Width, _data.RawData.Height, 96d, 96d, pf, null, data, stride);
            }

            // The list legend is selected even when no steps were found, in which case the
            // previous overlay and legend entries are kept.
            LegendToShow = Legend.List;
        }

        public float TraceConfidenceThreshold
        {
            get => _traceConfidenceThreshold;
            set
            {
                if (value == _traceConfidenceThreshold) return;
                SetProperty(ref _traceConfidenceThreshold, value);

                // Rebuilds the depth map on every change, even while the confidence map is shown;
                // that overlay is then replaced and the legend switches to List.
                GenerateSearchDepthMapCommand.Execute(null);
            }
        }
    }
}
