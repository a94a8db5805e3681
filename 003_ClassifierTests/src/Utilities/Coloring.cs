/*
 * Maps scalar values and hue/saturation/intensity triples to WPF colours for drawing overlays and
 * legends. HotColdColorMap clamps a value into a range and walks a blue, cyan, green, yellow, red
 * ramp. RgbFromHsi first brings the hue into 0..360 degrees, then converts it in one of three
 * 120-degree sectors. Both are pure static functions with no shared state.
 */
using System;
using System.Windows.Media;
using Stemmer.Cvb;

namespace ClassifierTests.Utilities
{
	public static class Coloring
	{
		public static Color HotColdColorMap(float val, float vMin = 0.0f, float vMax = 1.0f)
		{
			// NaN becomes fully transparent black, so missing data leaves the image underneath
			// visible.
			if (float.IsNaN(val))
				return Color.FromScRgb(0, 0, 0, 0);

			float r = 0, g = 0, b = 0;

			if (val < vMin)
				val = vMin;
			if (val > vMax)
				val = vMax;
			float dv = vMax - vMin;

			// The range is cut into four equal bands, and one channel ramps linearly in each. With
			// the defaults, 0.6 lands in the third band: r = 4*(0.6-0.5) = 0.4, g = 1, b = 0.
			if (val < (vMin + 0.25*dv))
			{
				r = 0;
				g = 4*(val - vMin)/dv;
				b = 1;
			}
			else if (val < (vMin + 0.5*dv))
			{
				r = 0;
				g = 1;
				b = 1 + 4*(vMin + 0.25f*dv - val)/dv;
			}
			else if (val < (vMin + 0.75*dv))
			{
				r = 4*(val - vMin - 0.5f*dv)/dv;
				g = 1;
				b = 0;
			}
			else
			{
				r = 1;
				g = 1 + 4*(vMin + 0.75f*dv - val)/dv;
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

			// IsTrimmed is cleared before the loops. Exactly 360 degrees passes both loops
			// unchanged and falls into the last sector.
			hue.IsTrimmed = false;
			while (hue.Deg > 360)
				hue -= Angle.FromDegrees(360);
			while (hue.Deg < 0)
				hue += Angle.FromDegrees(360);

			// Grey for zero saturation; zero intensity also gets zero alpha, so black comes out
			// transparent.
			if (saturation == 0)
			{
				return Color.FromScRgb(intensity == 0 ? 0 : 1f, intensity, intensity, intensity);
			}

			float r, g, b;
			// In each sector the opposite channel gets (1-S)/3 and the three channels sum to 1.
			// For hue 0 and S = 1: b = 0, r = (1 + 1/cos 60°)/3 = 1, g = 0.
			if (hue.Deg < 120)
			{
				b = (1 - saturation)/3;
				r = (float)(1 + saturation * Math.Cos(hue.Rad) / Math.Cos(Math.PI / 3 - hue.Rad))/3f;
				g = 1 - r - b;
			}
			else if (hue.Deg >= 120 && hue.Deg < 240)
			{
				double h = hue.Rad - 2*Math.PI/3;
				r = (1 - saturation)/3;
				g = (float)(1 + saturation * Math.Cos(h) / Math.Cos(Math.PI / 3 - h))/3f;
				b = 1 - r - g;
			}
			else
			{
				double h = hue.Rad - 4*Math.PI/3;
				g = (1 - saturation)/3;
				b = (float) (1 + saturation*Math.Cos(h)/Math.Cos(Math.PI/3 - h))/3f;
				r = 1 - b - g;
			}

			// Scaling by 3*intensity undoes the sum-to-one form, so intensity 1/3 with the red
			// example above gives (1, 0, 0).
			return Color.FromScRgb(1f, 3*intensity*r, 3*intensity*g, 3*intensity*b);
		}
	}
}
