/*
 * Converts a scalar value, or a hue, saturation and intensity triple, into a WPF color for heatmap
 * rendering. Both functions clamp their inputs first and build the color from floating-point
 * channels.
 */
using System.Windows.Media;
using Stemmer.Cvb;

namespace TeachBench.PolimagoSearch.ViewModels.HeatmapAnalysis
{
    public static class Coloring
    {
        /// <summary>
        /// Maps vMin to vMax through blue, cyan, green, yellow and red in four equal quarters,
        /// changing one channel linearly in each quarter. NaN yields fully transparent black.
        /// Example: in 0..1, a value of 0.6 falls in the third quarter, giving r = 4·0.1 = 0.4, g =
        /// 1 and b = 0.
        /// </summary>
        public static Color HotColdColorMap(float val, float vMin = 0, float vMax = 1)
        {
            // Checking
            if (float.IsNaN(val)) return Color.FromScRgb(0f, 0f, 0f, 0f);
            if (val < vMin) val = vMin;
            if (val > vMax) val = vMax;

            // Get intervall length
            var dv = vMax - vMin;

            float r, g, b;

            // First interval
            if (val < (vMin + 0.25 * dv))
            {
                r = 0;
                g = 4 * (val - vMin) / dv;
                b = 1;
            }
            // Second interval
            else if (val < (vMin + 0.5 * dv))
            {
                r = 0;
                g = 1;
                b = 1 + 4 * (vMin + 0.25f * dv - val) / dv;
            }
            // Third interval
            else if (val < (vMin + 0.75 * dv))
            {
                r = 4 * (val - vMin - 0.5f * dv) / dv;
                g = 1;
                b = 0;
            }
            // Fourth interval
            else
            {
                r = 1;
                g = 1 + 4 * (vMin + 0.75f * dv - val) / dv;
                b = 0;
            }

            return Color.FromScRgb(1f, r, g, b);
        }

        public static Color RgbFromHsi(Angle hue, float saturation, float intensity)
        {
            if (saturation > 1) saturation = 1;
            if (saturation < 0) saturation = 0;
            if (intensity > 1) intensity = 1;
            if (intensity < 0) intensity = 0;

            hue.IsTrimmed = false;
            while (hue.Deg > 360) hue -= Angle.FromDegrees(360);
            while (hue.Deg < 0) hue += Angle.FromDegrees(360);

            // Zero saturation gives grey; pure black is also made fully transparent.
            if (saturation == 0) return Color.FromScRgb(intensity == 0 ? 0f : 1f, intensity, intensity, intensity);

            float r, g, b;
            // Each 120° sector sets the smallest channel to (1−s)/3, gets one channel from the
            // cosine ratio and the third as the remainder, so the three sum to 1 before the final
            // scaling by 3·intensity.
            if (hue.Deg < 120)
            {
                b = (1f - saturation) / 3;
                r = (float)((1 + saturation * System.Math.Cos((hue).Rad) / System.Math.Cos(System.Math.PI / 3 - (hue).Rad)) / 3);
                g = 1 - r - b;
            }
            else if (hue.Deg >= 120 && hue.Deg < 240)
            {
                // Shifts the hue back by 120° in radians, so the first sector's formula applies
                // with the channel roles rotated; the last branch does the same with 240°.
                var h = (hue).Rad - 2.0943951023931953;

                r = (1f - saturation) / 3;
                g = (float)((1 + saturation * System.Math.Cos(h) / System.Math.Cos(System.Math.PI / 3 - h)) / 3);
                b = 1 - r - g;
            }
            else
            {
                var h = (hue).Rad - 4.1887902047863905;

                g = (1f - saturation) / 3;
                b = (float)((1 + saturation * System.Math.Cos(h) / System.Math.Cos(System.Math.PI / 3 - h)) / 3);
                r = 1 - b - g;
            }

            return Color.FromScRgb(1f, 3*intensity*r, 3*intensity*g, 3*intensity*b);
        }

    }
}
