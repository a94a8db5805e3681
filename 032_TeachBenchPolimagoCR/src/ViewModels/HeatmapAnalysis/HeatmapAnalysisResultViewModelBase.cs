/*
 * Base view model for heatmap results. It exposes the analysis data's test image and offset, plus
 * the bindable outputs a view draws: the overlay bitmap, the scale strip with its min and max
 * labels, the class legend, and which legend to show. CreateColorOverlay is the shared renderer.
 * It maps each raw value through a caller's color function into a Bgra32 buffer and publishes the
 * result as DataOverlay. It then builds the matching strip with CreateScale and switches
 * LegendToShow to Scale.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis
{
    public class HeatmapAnalysisResultViewModelBase : BindableBase
    {
        /// <summary>
        /// Width in pixels of the scale strip bitmap; its height is fixed at 256.
        /// </summary>
        protected const int LegendWidth = 22;

        protected AnalysisData _data;

        /// <summary>
        /// Rejects null because every property and the renderer read _data.
        /// </summary>
        public HeatmapAnalysisResultViewModelBase(AnalysisData data)
        {
            if(data == null)
            {
                throw new ArgumentNullException("data");
            }
            _data = data;
        }

        public Image TestImage
        {
            get
            {
                return _data.TestImage;
            }
        }
        public Point2D Offset
        {
            get
            {
                return _data.Offset;
            }
        }
        private BitmapSource _scale;
        public BitmapSource Scale
        {
            get { return _scale; }
            protected set
            {
                // Each setter returns early on an unchanged value before calling SetProperty.
                if (value == _scale)
                    return;
                SetProperty(ref _scale, value);
            }
        }

        /// <summary>
        /// Stays NaN until a renderer or a derived constructor sets the bounds.
        /// </summary>
        private float _scaleMin = float.NaN;
        public float ScaleMin
        {
            get { return _scaleMin; }
            set
            {
                if (value == _scaleMin)
                    return;
                SetProperty(ref _scaleMin, value);
            }
        }
        private float _scaleMax = float.NaN;
        public float ScaleMax
        {
            get { return _scaleMax; }
            set
            {
                if (value == _scaleMax)
                    return;
                SetProperty(ref _scaleMax, value);
            }
        }
        private Dictionary<string, SolidColorBrush> _classes;
        public Dictionary<string, SolidColorBrush> Classes
        {
            get { return _classes; }
            set
            {
                if (value == _classes)
                    return;
                SetProperty(ref _classes, value);
            }
        }
        private Legend _legendToShow;
        public Legend LegendToShow
        {
            get { return _legendToShow; }
            set
            {
                if (value == _legendToShow)
                    return;
                SetProperty(ref _legendToShow, value);
            }
        }

        private BitmapSource _dataOverlay;
        public BitmapSource DataOverlay
        {
            get { return _dataOverlay; }
            protected set
            {
                if (value == _dataOverlay)
                    return;
                SetProperty(ref _dataOverlay, value);
            }
        }

        /// <summary>
        /// min and max only label the legend; colorMap alone decides the colors, so callers must
        /// bring raw values into the range their function expects. scaleColorMap lets the strip use
        /// a different function, and colorMap is used for the strip when it is null.
        /// </summary>
        protected void CreateColorOverlay(Func<float, Color> colorMap, float min, float max, LinearAccessData<float> rawDataAccess, Func<float, Color> scaleColorMap = null)
        {
            PixelFormat format = PixelFormats.Bgra32;
            int stride = (_data.RawData.Width * format.BitsPerPixel + 7) / 8; 
            byte[] buffer = new byte[stride * _data.RawData.Height];

            ScaleMin = min;
            ScaleMax = max;

            // Rows run in parallel; each writes its own slice starting at y * stride, so no
            // locking is needed.
            Parallel.For(0, _data.RawData.Height, y =>
            {
                int i = y * stride;
                for (int x = 0; x < _data.RawData.Width; x++)
                {
                    // Bytes go in B, G, R, A order, as Bgra32 requires.
                    Color colorOfPixel = colorMap(rawDataAccess[x, y]);
                    buffer[i++] = colorOfPixel.B;
                    buffer[i++] = colorOfPixel.G;
                    buffer[i++] = colorOfPixel.R;
                    buffer[i++] = colorOfPixel.A;
                }
            });

            // At 96 dpi one bitmap pixel equals one device-independent unit, so the overlay
            // matches the raw data size.
            DataOverlay = BitmapSource.Create(_data.RawData.Width, _data.RawData.Height, 96, 96, format, null, buffer, stride);

            if(scaleColorMap != null)
            {
                Scale = CreateScale(scaleColorMap);
            }
            else
            {
                Scale = CreateScale(colorMap);
            }

            LegendToShow = Legend.Scale;
        }

        /// <summary>
        /// Draws a LegendWidth by 256 strip whose top row is value 1.0 and bottom row 0.0: row 0
        /// samples 1.0 and row 255 samples 0.0. Every column in a row gets the same color.
        /// </summary>
        protected static BitmapSource CreateScale(Func<float, Color> colorMap)
        {      
            PixelFormat format = PixelFormats.Bgra32;
            // No rounding is needed here: 22 pixels times 4 bytes is exactly 88 bytes.
            int stride = LegendWidth * format.BitsPerPixel / 8;
            byte[] buffer = new byte[stride * 256];

            Parallel.For(0, 256, y=>
            {
                int i = y * stride;
                float val = (255 - y) / 255.0f;
                Color colorOfPixel = colorMap(val);
                for (int x = 0; x < LegendWidth; x++)
                {
                    buffer[i++] = colorOfPixel.B;
                    buffer[i++] = colorOfPixel.G;
                    buffer[i++] = colorOfPixel.R;
                    buffer[i++] = colorOfPixel.A;
                }
            });

            return BitmapSource.Create(LegendWidth, 256, 96, 96, format, null, buffer, stride);
        }
    }
}
