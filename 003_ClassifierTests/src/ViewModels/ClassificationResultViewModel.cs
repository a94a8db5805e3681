/*
 * Turns analysis data from a classification predictor into one of two colored overlays plus a
 * matching legend. The last raw-data plane feeds a hot/cold heat map with a numeric scale. The
 * earlier planes are read as one confidence per class, and each pixel is colored by hue for the
 * winning class, saturation for its margin over the runner-up, and intensity for its confidence.
 * LegendToShow doubles as a guard, so asking for the map already shown returns without work.
 */
namespace ClassifierTests.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using ClassifierTests.Models;
    using ClassifierTests.Properties;
    using ClassifierTests.Utilities;
    using Stemmer.Cvb;
    using Stemmer.Cvb.Polimago;

    internal class ClassificationResultViewModel : ResultViewModelBase
    {
        public ClassificationResultViewModel(AnalysisData data)
        {
            this.Data = data;

            // The initial scale uses the quality range of plane 0.
            this.ScaleMin = data.MinQuality[0];
            this.ScaleMax = data.MaxQuality[0];

            this.GenerateBestConfidenceMapCommand =
                new SimpleCommand<object>(x => this.OnGenerateBestConfidenceHeatMap());
            this.GenerateClassAndConfidenceMapCommand =
                new SimpleCommand<object>(x => this.OnGenerateClassAndConfidenceMap());
        }

        public ICommand GenerateBestConfidenceMapCommand { get; private set; }

        public void OnGenerateBestConfidenceHeatMap()
        {
            // A Scale legend means this heat map is already shown, so it is not rebuilt.
            if (this.LegendToShow == Legend.Scale)
            {
                return;
            }

            // The last plane is stretched to 0..1 by its own min and max. The legend ends map
            // those back through plane 0's quality range: raw 0.2..0.8 with a quality range of
            // 0..10 gives a legend of 2..8.
            var result = this.Data.RawData.Planes[this.Data.RawData.Planes.Count - 1].MinMax();
            this.CreateColorOverlay(
                (x) => Coloring.HotColdColorMap((x - result.Min) / (result.Max - result.Min), 0, 1),
                result.Min * (this.Data.MaxQuality[0] - this.Data.MinQuality[0]) + this.Data.MinQuality[0],
                result.Max * (this.Data.MaxQuality[0] - this.Data.MinQuality[0]) + this.Data.MinQuality[0],
                this.Data.RawData.Planes[this.Data.RawData.Planes.Count - 1].GetLinearAccess<float>(),
                (x) => Coloring.HotColdColorMap(x, 0, 1));

            this.LegendToShow = Legend.Scale;
        }

        public ICommand GenerateClassAndConfidenceMapCommand { get; private set; }

        public void OnGenerateClassAndConfidenceMap()
        {
            if (this.LegendToShow == Legend.List)
            {
                return;
            }
            
            // Holds hue (radians), saturation (top-two margin) and intensity (top confidence) per
            // pixel before conversion to RGB.
            Image hsiTmp = new Image(this.Data.RawData.Size, 3, DataTypes.Float32Bpp);
            LinearAccessData<float>[] hsiTmpAccess = hsiTmp.Planes.Select(p => p.GetLinearAccess<float>()).ToArray();

            ClassificationPredictor clf = this.Data.Predictor as ClassificationPredictor;
            LinearAccessData<float>[] rawDataAccess =
                this.Data.RawData.Planes.Select(p => p.GetLinearAccess<float>()).ToArray();

            // Spreads the classes evenly around the hue circle. With 4 classes, the step is 90°,
            // so class 2 gets 180°.
            Angle intervalPerClass = Angle.FromDegrees(360.0 / clf.Classes.Count);

            // A setting of -1 means ParallelOptions places no limit on parallelism.
            ParallelOptions options =
                new ParallelOptions() { MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism };

            Parallel.For(
                0,
                this.Data.RawData.Height,
                options,
                y =>
                    {
                        // Allocated per row so parallel rows never share it, then reused for every
                        // x in that row.
                        float[] yPixelConfidences = new float[clf.Classes.Count];
                        for (int x = 0; x < this.Data.RawData.Width; x++)
                        {
                            int classIndex = -1;

                            // Relies on one plane per class followed by one extra plane. The extra
                            // plane is not copied.
                            for (int i = 0; i < this.Data.RawData.Planes.Count - 1; i++)
                            {
                                yPixelConfidences[i] = rawDataAccess[i][x, y];
                            }
                            // Sorts in descending order, so sorted[0] is the top confidence and
                            // sorted[1] the runner-up. For example, [0.1, 0.7, 0.2] gives class 1
                            // with saturation 0.5 and intensity 0.7.
                            var sorted = yPixelConfidences.OrderBy(v => -v).ToArray();

                            // A NaN anywhere marks the pixel unclassified, even after a match.
                            // Without a break on a match, a tie goes to the highest class index.
                            for (int i = 0; i < yPixelConfidences.Length; i++)
                            {
                                if (float.IsNaN(yPixelConfidences[i]))
                                {
                                    classIndex = -1;
                                    break;
                                }
                                else if (yPixelConfidences[i] == sorted[0])
                                {
                                    classIndex = i;
                                }
                            }

                            // All three planes get NaN so the second pass can test the hue plane
                            // alone.
                            if (classIndex == -1)
                            {
                                hsiTmpAccess[0][x, y] = float.NaN;
                                hsiTmpAccess[1][x, y] = float.NaN;
                                hsiTmpAccess[2][x, y] = float.NaN;
                            }
                            else
                            {
                                Angle hue = intervalPerClass * classIndex;
                                hsiTmpAccess[0][x, y] = (float)hue.Rad;
                                hsiTmpAccess[1][x, y] = sorted[0] - sorted[1];
                                hsiTmpAccess[2][x, y] = sorted[0];
                            }
                        }
                    });

            PixelFormat pixelFormat = PixelFormats.Bgra32;
            // Bytes per row, rounded up to whole bytes. With Bgra32 at 32 bits, a width of 100
            // gives (3200 + 7) / 8 = 400.
            int stride = (this.Data.RawData.Width * pixelFormat.BitsPerPixel + 7) / 8;
            byte[] buffer = new byte[stride * this.Data.RawData.Height];

            // Comparisons with NaN are false, so unclassified pixels never affect these bounds.
            float maxSaturation = float.MinValue;
            float minSaturation = float.MaxValue;
            for (int y = 0; y < hsiTmp.Height; y++)
            {
                for (int x = 0; x < hsiTmp.Width; x++)
                {
                    if (hsiTmpAccess[1][x, y] > maxSaturation)
                    {
                        maxSaturation = hsiTmpAccess[1][x, y];
                    }
                    if (hsiTmpAccess[1][x, y] < minSaturation)
                    {
                        minSaturation = hsiTmpAccess[1][x, y];
                    }
                }
            }

            // Stretches the margins to 0..1. With a min of 0.1 and a max of 0.6, a margin of 0.35
            // becomes 0.5.
            float saturationRange = maxSaturation - minSaturation;
            Parallel.For(
                0,
                hsiTmp.Height,
                options,
                y =>
                    {
                        // Each row writes only its own stride-wide slice, so the parallel rows
                        // never overlap in the buffer.
                        int index = y * stride;
                        for (int x = 0; x < hsiTmp.Width; x++)
                        {
                            Color color;
                            if (float.IsNaN(hsiTmpAccess[0][x, y]))
                            {
                                color = Colors.Transparent;
                            }
                            else
                            {
                                Angle hue = Angle.FromRadians(hsiTmpAccess[0][x, y]);
                                float saturation = (hsiTmpAccess[1][x, y] - minSaturation) / saturationRange;
                                float intensity = hsiTmpAccess[2][x, y];
                                color = Coloring.RgbFromHsi(hue, saturation, intensity);
                            }

                            // Byte order B, G, R, A matches the Bgra32 layout.
                            buffer[index++] = color.B;
                            buffer[index++] = color.G;
                            buffer[index++] = color.R;
                            buffer[index++] = color.A;
                        }
                    });


            // Uses 96 dpi with no palette, as Bgra32 needs none.
            BitmapSource source = BitmapSource.Create(this.Data.RawData.Width, this.Data.RawData.Height,
                96, 96, pixelFormat, null,
                buffer, stride);

            this.DataOverlay = source;
            // Legend colors use the same hue per class as the overlay, at full saturation and
            // intensity. Dictionary.Add throws if two classes share a name.
            Dictionary<string, SolidColorBrush> dic = new Dictionary<string, SolidColorBrush>(clf.Classes.Count);
            for (int i = 0; i < clf.Classes.Count; i++)
            {
                Color color = Coloring.RgbFromHsi(intervalPerClass * i, 1, 1);
                dic.Add(clf.Classes[i], new SolidColorBrush(color));
            }
            this.Classes = dic;
            // Blocks re-running this map until the heat map switches the legend back to Scale.
            this.LegendToShow = Legend.List;
        }
    }
}
