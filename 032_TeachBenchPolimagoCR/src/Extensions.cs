/*
 * Provides helpers for Polimago classification and 32-bit float image planes. ToClassificationType
 * converts the settings enum to the library's classification type. MinMax finds a plane's value
 * range, and Normalize clamps every pixel to a given range and rescales it in place.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using System;
using System.Threading.Tasks;

namespace TeachBench.PolimagoCR
{
	public static class Extensions
	{
		public static ClassificationType ToClassificationType(this SettableClassifierUsage usage)
		{
			switch (usage)
			{
				case SettableClassifierUsage.OneVersusAll:
					return ClassificationType.OneVersusAll;
				case SettableClassifierUsage.OneVersusOne:
					return ClassificationType.OneVersusOne;
			}

			// Any value other than the two listed maps to Unspecified.
			return ClassificationType.Unspecified;
		}

		public static ValueRange<float> MinMax(
			this ImagePlane plane)
		{
			if(plane.DataType != DataTypes.Float32Bpp)
				throw new InvalidOperationException(
					"operation only permitted on 32 bit floating point images");

			// Each row gets its own slot, so the parallel loop below writes only to its own index
			// and never to shared state.
			float[] maxValPerLine = new float[plane.Parent.Height];
			float[] minValPerLine = new float[plane.Parent.Height];

			for(int i = 0; i < maxValPerLine.Length; i++)
			{
				// Start values chosen so that the first pixel of a row replaces both of them.
				minValPerLine[i] = Single.MaxValue;
				maxValPerLine[i] = Single.MinValue;
			}

			var access = plane.GetLinearAccess<float>();

			Parallel.For(0, plane.Parent.Height,
				(int y) =>
					{
						for(int x = 0; x < plane.Parent.Width; x++)
						{
							if(access[x, y] > maxValPerLine[y])
								maxValPerLine[y] = access[x, y];

							if(access[x, y] < minValPerLine[y])
								minValPerLine[y] = access[x, y];
						}
					});

			float min = System.Linq.Enumerable.Min(minValPerLine);
			float max = System.Linq.Enumerable.Max(maxValPerLine);

			// This only happens when no pixel was read, such as a zero-width plane. In that case
			// the row start values remain, and the result is an empty range.
			if(min > max)
				return new ValueRange<float>();

			return new ValueRange<float>(min, max);
		}

		public static void Normalize(this ImagePlane plane, float min, float max)
		{
			if(plane.DataType != DataTypes.Float32Bpp)
				throw new InvalidOperationException(
					"operation only permitted on 32 bit floating point images");

			var access = plane.GetLinearAccess<float>();

			Parallel.For(0, plane.Parent.Height,
				(int y) =>
				{
					for(int x = 0; x < plane.Parent.Width; x++)
					{
						float val = access[x, y];
						
						if(val < min)
							val = min;

						if(val > max)
							val = max;

						// Maps the range linearly onto 0 to 1. For example, with min 10 and max
						// 30, a pixel of 25 becomes 0.75, and a pixel of 40 is first clamped to 30
						// and becomes 1.
						access[x, y] = (val - min) / (max - min);
					}
				});
		}
	}
}
