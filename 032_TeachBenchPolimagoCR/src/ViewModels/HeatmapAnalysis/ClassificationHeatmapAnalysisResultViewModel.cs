/*
 * Builds the two overlays a classification heatmap can show. The best-confidence view colors the
 * last plane of the analysis data with a hot-cold map through the base class's CreateColorOverlay.
 * The class view picks the class whose plane scores highest at each pixel and encodes class,
 * margin and score as hue, saturation and intensity. It then converts that to a Bgra32 bitmap and
 * fills the class-name legend. Each handler returns early when LegendToShow already names its own
 * legend, so the views are switched by flipping that property.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis
{
    class ClassificationHeatmapAnalysisResultViewModel : HeatmapAnalysisResultViewModelBase
    {
        /// <summary>
        /// Sets the scale bounds from the first quality range, then runs the best-confidence
        /// command at once, which replaces these bounds with the ones it derives.
        /// </summary>
        public ClassificationHeatmapAnalysisResultViewModel(AnalysisData data) : base(data)
        {
            ScaleMin = _data.MinQuality[0];
            ScaleMax = _data.MaxQuality[0];

            GenerateBestConfidenceHeatMapCommand = new DelegateCommand(OnGenerateBestConfidenceHeatMap);
            GenerateClassAndConfidenceMap = new DelegateCommand(OnGenerateClassAndConfidenceMap);
            GenerateBestConfidenceHeatMapCommand.Execute(null);
        }

        public ICommand GenerateBestConfidenceHeatMapCommand { get; private set; }

        public void OnGenerateBestConfidenceHeatMap()
        {
            if(LegendToShow == Legend.Scale)
            {
                return;
            }

            // The last plane holds the best confidence per pixel; its actual min and max bound the
            // part of the palette that gets used.
            ValueRange<float> visibleRange = _data.RawData.Planes[_data.RawData.Planes.Count - 1].MinMax();

            // Stretches the occupied range to 0..1 so the full hot-cold palette is spent on it:
            // with range 0.2..0.8, a value of 0.5 maps to 0.5 and 0.8 maps to 1.0. The legend
            // bitmap already samples 0..1, so scaleMap leaves its values unstretched.
            Func<float, Color> colorMap = x => Coloring.HotColdColorMap((x - visibleRange.Min) / (visibleRange.Max - visibleRange.Min));
            Func<float, Color> scaleMap = x => Coloring.HotColdColorMap(x);

            // Converts the plane's fractions back into quality units for the legend labels: with
            // MinQuality 0.5, MaxQuality 1.0 and range 0.2..0.8, min becomes 0.6 and max becomes
            // 0.9.
            float min = visibleRange.Min * (_data.MaxQuality[0] - _data.MinQuality[0]) + _data.MinQuality[0];
            float max = visibleRange.Max * (_data.MaxQuality[0] - _data.MinQuality[0]) + _data.MinQuality[0];

            LinearAccessData<float> rawDataAccess = _data.RawData.Planes[_data.RawData.Planes.Count - 1].GetLinearAccess<float>();
            CreateColorOverlay(colorMap, min, max, rawDataAccess, scaleMap);

            LegendToShow = Legend.Scale;
        }

        public ICommand GenerateClassAndConfidenceMap { get; private set; }

        public void OnGenerateClassAndConfidenceMap()
        {
            if(LegendToShow == Legend.List)
            {
                return;
            }

            Image hsiTmp = new Image(_data.RawData.Size, 3, DataTypes.Float32Bpp);
            LinearAccessData<float>[] hsiTmpAccess = hsiTmp.Planes.Select(p => p.GetLinearAccess<float>()).ToArray();

            // Predictor has to be a ClassificationPredictor, because clf is dereferenced below.
            ClassificationPredictor clf = _data.Predictor as ClassificationPredictor;

            LinearAccessData<float>[] rawDataAccess = _data.RawData.Planes.Select(p => p.GetLinearAccess<float>()).ToArray();

            // Spreads the classes evenly around the hue circle: 4 classes get 90 degrees each, so
            // class 2 gets 180 degrees.
            Angle intervalPerClass = Angle.FromDegrees(360.0 / clf.Classes.Count); 

            Parallel.For(0, _data.RawData.Height, y =>
            {
                // Each row task gets its own score array because Parallel.For runs rows
                // concurrently.
                float[] values = new float[clf.Classes.Count];

                for (int x = 0; x < _data.RawData.Width; x++)
                {
                    int bestClassIdx = -1;
                    // The planes before the last one hold one score per class.
                    for (int i = 0; i < _data.RawData.Planes.Count - 1; i++)
                    {
                        values[i] = rawDataAccess[i][x, y];
                    }

                    float[] sortedValues = values.OrderBy(v => -v).ToArray();
                    // A NaN score marks the pixel as unclassified. Among equal top scores the last
                    // index wins, because the loop keeps overwriting bestClassIdx.
                    for(int i = 0; i < values.Length; i++)
                    {
                        if(float.IsNaN(values[i]))
                        {
                            bestClassIdx = -1;
                            break;
                        }
                        else if (values[i] == sortedValues[0])
                        {
                            bestClassIdx = i;
                        }
                    }
                    // Unclassified pixels carry NaN into the second pass, where they become
                    // transparent.
                    if(bestClassIdx == -1)
                    {
                        hsiTmpAccess[0][x, y] = float.NaN;
                        hsiTmpAccess[1][x, y] = float.NaN;
                        hsiTmpAccess[2][x, y] = float.NaN;
                    }
                    else
                    {
                        // With scores 0.7, 0.2, 0.6 and 0.1: class 0, hue 0, saturation 0.7 - 0.6
                        // = 0.1 (the margin over the runner-up) and intensity 0.7.
                        Angle hue = intervalPerClass * bestClassIdx; 
                        hsiTmpAccess[0][x, y] = (float)hue.Rad;
                        hsiTmpAccess[1][x, y] = sortedValues[0] - sortedValues[1];
                        hsiTmpAccess[2][x, y] = sortedValues[0];
                    }
                }
            });

            PixelFormat format = PixelFormats.Bgra32;
            // Bgra32 uses 4 bytes per pixel, so a 640-pixel row takes 2560 bytes.
            int stride = (_data.RawData.Width * format.BitsPerPixel + 7) / 8; 
            byte[] buffer = new byte[stride * _data.RawData.Height];

            // Finds the margin range over the whole image so that saturation can be stretched to
            // 0..1 below.
            float maxSaturation = float.MinValue;
            float minSaturation = float.MaxValue;
            for(int y = 0; y < hsiTmp.Height; y++)
            {
                for(int x = 0; x < hsiTmp.Width; x++)
                {
                    if(hsiTmpAccess[1][x, y] > maxSaturation)
                    {
                        maxSaturation = hsiTmpAccess[1][x, y];
                    }
                    if(hsiTmpAccess[1][x, y] < minSaturation)
                    {
                        minSaturation = hsiTmpAccess[1][x, y];
                    }
                }
            }
            float saturationRange = maxSaturation - minSaturation;
            
            Parallel.For(0, hsiTmp.Height, y =>
            {
                // Each row writes only its own stride-sized slice of buffer, which lets the rows
                // run in parallel.
                int i = y * stride;
                for (int x = 0; x < hsiTmp.Width; x++)
                {
                    Color colorOfPixel;
                    if(float.IsNaN(hsiTmpAccess[0][x, y]))
                    {
                        colorOfPixel = Colors.Transparent;
                    }
                    else
                    {
                        Angle hue = Angle.FromRadians(hsiTmpAccess[0][x, y]);
                        // When margins span 0.05..0.45, a margin of 0.25 becomes saturation 0.5.
                        float saturation = (hsiTmpAccess[1][x, y] - minSaturation) / saturationRange;
                        float intensity = hsiTmpAccess[2][x, y];
                        colorOfPixel = Coloring.RgbFromHsi(hue, saturation, intensity);
                    }
                    buffer[i++] = colorOfPixel.B;
                    buffer[i++] = colorOfPixel.G;
                    buffer[i++] = colorOfPixel.R;
                    buffer[i++] = colorOfPixel.A;
                }
            });

            DataOverlay = BitmapSource.Create(_data.RawData.Width, _data.RawData.Height, 96, 96, format, null, buffer, stride);


            // The legend colors use each class's hue at full saturation and intensity, matching
            // the overlay. Dictionary.Add throws if two classes share a name.
            Dictionary<string, SolidColorBrush> classes = new Dictionary<string, SolidColorBrush>(clf.Classes.Count);
            for (int i = 0; i < clf.Classes.Count; i++)
            {
                Angle hue = intervalPerClass * i;
                Color color = Coloring.RgbFromHsi(hue, 1, 1);
                classes.Add(clf.Classes[i], new SolidColorBrush(color));
            }

            Classes = classes;

            LegendToShow = Legend.List;
        }
    }
}
