/*
 * Extension methods for 32-bit float image planes. MinMax scans rows in parallel to find the
 * plane's value range. Normalize clamps and rescales every pixel in place to 0..1 for a given
 * range, so MinMax's result can be passed straight into it. Both reject any other data type and
 * cap their parallelism with the MaxDegreeOfParallelism setting.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ClassifierTests.Properties;
using Stemmer.Cvb;

namespace ClassifierTests.Utilities
{
	public static class Extensions
	{
		public static ValueRange<float> MinMax(this ImagePlane plane)
		{
			if (plane.DataType != DataTypes.Float32Bpp)
				throw new InvalidOperationException("operation only permitted on 32 bit floating point images");

			// There is one slot per row, so each parallel worker writes only its own row's entry
			// without locking. The rows are reduced to one min and max after the loop.
			var maxValPerLine = new float[plane.Parent.Height];
			var minValPerLine = new float[plane.Parent.Height];
			for (int j = 0; j < maxValPerLine.Length; j++)
			{
				// These are sentinels. A row holding only NaN keeps them, because every comparison
				// with NaN is false.
				minValPerLine[j] = float.MaxValue;
				maxValPerLine[j] = float.MinValue;
			}

			var access = plane.GetLinearAccess<float>();
			var opts = new ParallelOptions
			           {
				           MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism
			           };
			Parallel.For(0, plane.Parent.Height, opts, y =>
													{
														for (int x = 0; x < plane.Parent.Width; x++)
														{
															if (access[x, y] > maxValPerLine[y])
																maxValPerLine[y] = access[x, y];
															if (access[x, y] < minValPerLine[y])
																minValPerLine[y] = access[x, y];
														}
													});
			var min = minValPerLine.Min();
			var max = maxValPerLine.Max();

			// min > max only when every row kept its sentinels, as with an all-NaN plane. An empty
			// ValueRange is then returned.
			return min > max ? new ValueRange<float>() : new ValueRange<float>(min, max);
		}

		/// <summary>
		/// Each pixel is clamped to [min, max] and then mapped linearly. With min 2 and max 6, a
		/// pixel of 5 becomes 0.75 and a pixel of 8 becomes 1.
		/// </summary>
		public static void Normalize(this ImagePlane plane, float min, float max)
		{
			if (plane.DataType != DataTypes.Float32Bpp)
				throw new InvalidOperationException("operation only permitted on 32 bit floating point images");

			var access = plane.GetLinearAccess<float>();
			var opts = new ParallelOptions
			{
				MaxDegreeOfParallelism = Settings.Default.MaxDegreeOfParallelism
			};

			// Rows are independent and are written back through the same linear access, so
			// parallel rows never touch the same pixel.
			Parallel.For(0, plane.Parent.Height, opts, y =>
			{
				for (int x = 0; x < plane.Parent.Width; x++)
				{
					var val = access[x, y];
					if (val < min)
						val = min;
					if (val > max)
						val = max;
					access[x, y] = (val - min)/(max - min);
				}
			});
		}
	}
}
