/*
 * Provides two color conversions for the heatmap views: a four-segment hot-cold ramp for scalar
 * values, and an HSI-to-RGB conversion used to encode class, margin and score. Both build their
 * results with Color.FromScRgb, so their components are linear scRGB floats.
 */
using Stemmer.Cvb;
using System;
using System.Windows.Media;

namespace TeachBench.PolimagoCR.ViewModels.HeatmapAnalysis
{
    public static class Coloring
    {
        /// <summary>
        /// Clamps val into vMin..vMax and splits that range into quarters: blue to cyan, cyan to
        /// green, green to yellow, then yellow to red. With the defaults, 0.6 falls in the third
        /// quarter and gives R 0.4, G 1, B 0.
        /// </summary>
        public static Color HotColdColorMap(float val, float vMin = 0, float vMax = 1)
        {
            if (float.IsNaN(val))
            {
                // NaN yields alpha 0, so missing data stays invisible in an overlay.
                return Color.FromScRgb(0f, 0, 0, 0);
            }
            if (val < vMin) { val = vMin; }
            if (val > vMax) { val = vMax; }
            float R, G, B;
            float dv = vMax - vMin;
            if (val < (vMin + 0.25 * dv))
            {
                R = 0;
                G = 4 * (val - vMin) / dv;
                B = 1;
            }
            else if (val < (vMin + 0.5 * dv))
            {
                R = 0;
                G = 1;
                B = 1 + 4 * (vMin + 0.25f * dv - val) / dv;
            }
            else if (val < (vMin + 0.75 * dv))
            {
                R = 4 * (val - vMin - 0.5f * dv) / dv;
                G = 1;
                B = 0;
            }
            else
            {
                R = 1;
                G = 1 + 4 * (vMin + 0.75f * dv - val) / dv;
                B = 0;
            }

            return Color.FromScRgb(1, R, G, B);
        }

        /// <summary>
        /// Converts with the 120-degree sector method. The sector's trailing channel gets (1 -
        /// s)/3, the leading channel follows from the cosine ratio, and the third channel takes the
        /// remainder, so the three always sum to 1.
        /// </summary>
        public static Color RgbFromHsi(Angle hue, float saturation, float intensity)
        {
            if (saturation > 1.0f)
                saturation = 1.0f;
            if (saturation < 0.0f)
                saturation = 0.0f;

            if (intensity > 1.0f)
                intensity = 1.0f;
            if (intensity < 0.0f)
                intensity = 0.0f;

            hue.IsTrimmed = false;
            // Wraps hue into 0..360: 450 degrees becomes 90 and -30 becomes 330.
            while (hue.Deg > 360)
                hue -= Angle.FromDegrees(360);
            while (hue.Deg < 0)
                hue += Angle.FromDegrees(360);

            if (saturation == 0)
            {
                // Gray case: zero intensity gives alpha 0, and any other gray is opaque.
                return Color.FromScRgb(intensity == 0 ? 0f : 1f, intensity, intensity, intensity);
            }
            else
            {
                float planeR;
                float planeG;
                float planeB;
                if (hue.Deg < 120)
                {
                    planeB = (1 - saturation) / 3;
                    planeR = (float)(1 + saturation * Math.Cos(hue.Rad) / Math.Cos(Math.PI / 3.0 - hue.Rad)) / 3;
                    planeG = 1 - planeR - planeB;
                }
                else if (hue.Deg >= 120 && hue.Deg < 240)
                {
                    double tmpHue = hue.Rad - 2.0 * Math.PI / 3.0;
                    planeR = (1 - saturation) / 3;
                    planeG = (float)(1 + saturation * Math.Cos(tmpHue) / Math.Cos(Math.PI / 3.0 - tmpHue)) / 3;
                    planeB = 1 - planeR - planeG;
                }
                else
                {
                    double tmpHue = hue.Rad - 4.0 * Math.PI / 3.0;
                    planeG = (1 - saturation) / 3;
                    planeB = (float)(1 + saturation * Math.Cos(tmpHue) / Math.Cos(Math.PI / 3.0 - tmpHue)) / 3;
                    planeR = 1 - planeB - planeG;
                }

                // Scaling by 3 * intensity undoes the division by 3 in the planes: hue 0,
                // saturation 1 and intensity 1/3 give R 1, G 0, B 0.
                return Color.FromScRgb(1, 3 * intensity * planeR, 3 * intensity * planeG, 3 * intensity * planeB);
            }
        }
    }
}
