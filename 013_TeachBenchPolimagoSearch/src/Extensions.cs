using System;
using System.Linq;
using Stemmer.Cvb;
using System.Threading.Tasks;

namespace TeachBench.PolimagoSearch
{
    /// <summary>
    /// Zusätzliche Methoden für den Umgang mit PolimagoSearch.
    /// </summary>
    static class Extensions
    {
        /// <summary>
        /// Determines the minimum and maximum greyvalue in the specified ImagePlane. Only works for 32 Bit ImagePlanes.
        /// </summary>
        /// <param name="plane">Plane, on which the minmax operation is performed.</param>
        public static ValueRange<float> MinMax(this ImagePlane plane)
        {
            if (plane.DataType != DataTypes.Float32Bpp)
            {
                throw new InvalidOperationException("operation only permitted on 32 bit floating point images");
            }

            // Each row gets its own slot so the parallel rows never write shared state; sizes come
            // from the parent image, not the plane.
            float[] maxValPerLine = new Single[plane.Parent.Height];
            float[] minValPerLine = new Single[plane.Parent.Height];

            for (int y = 0; y < maxValPerLine.Length; y++)
            {
                // Starting from the float extremes means any real pixel replaces them on the first
                // comparison.
                minValPerLine[y] = float.MaxValue;
                maxValPerLine[y] = float.MinValue;
            }

            Stemmer.Cvb.LinearAccessData<float> access = plane.GetLinearAccess<float>();
            Parallel.For(0, plane.Parent.Height, (int y) =>
            {
                for (int x = 0; x < plane.Parent.Width; x++)
                {
                    // NaN fails both comparisons, so NaN pixels never affect the range.
                    if (access[x, y] > maxValPerLine[y])
                    {
                        maxValPerLine[y] = access[x, y];
                    }

                    if (access[x, y] < minValPerLine[y])
                    {
                        minValPerLine[y] = access[x, y];
                    }
                }
            }
            );


            float min = minValPerLine.Min();
            float max = maxValPerLine.Max();
            // With zero rows, or rows of only NaN, min stays above max and an empty range is
            // returned.
            if (min > max) return new ValueRange<float>();

            return new ValueRange<float>(min, max);
        }

        /// <summary>
        /// Normalisiert alle Grauwerte im Bild auf den Bereich von min bis max. Außerhalb des Bereichs liegende Werte
        /// werden auf diese gesetzt.
        /// </summary>
        /// <param name="plane">Plane on which to operate</param>
        /// <param name="min">Minimumwert der Normalisierung</param>
        /// <param name="max">Maximumwert der Normalisierung</param>
        public static void Normalize(this ImagePlane plane, float min, float max)
        {
            if (plane.DataType != DataTypes.Float32Bpp)
            {
                throw new InvalidOperationException("operation only permitted on 32 bit floating point images");
            }

            Stemmer.Cvb.LinearAccessData<float> access = plane.GetLinearAccess<float>();
            Parallel.For(0, plane.Parent.Height, (int y) =>
            {
                for (int x = 0; x < plane.Parent.Width; x++)
                {
                    float value = access[x, y];
                    // Clamping first keeps the result within 0 to 1; for example, with min 10 and
                    // max 30, 40 becomes 30 and maps to 1, and 20 maps to 0.5.
                    if (value < min) value = min;

                    if (value > max) value = max;

                    // If min equals max this divides by zero: clamped values give NaN for every
                    // pixel.
                    access[x, y] = (value - min) / (max - min);
                }
            }
            );

        }
    }
}
