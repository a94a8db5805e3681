// Stand-in for the imaging SDK's object API: histogram normalisation of each plane of an image.
using System;

namespace Stemmer.Cvb
{
  public static partial class Process
  {
    /// <summary>
    /// Each plane stretched linearly so that its smallest value becomes min and its largest max (a
    /// plane of one value becomes min). Planes and data type stay.
    /// </summary>
    public static Image NormalizeMinMax(Image image, double min, double max)
    {
      image.Check();
      var src = image.Buffers;
      var result = new Image(image.Width, image.Height, src.Length, src[0].DataType);
      for (int p = 0; p < src.Length; p++)
      {
        double lo = double.MaxValue, hi = double.MinValue;
        ForEachPixel(src[p], v => { lo = Math.Min(lo, v); hi = Math.Max(hi, v); });
        double scale = hi > lo ? (max - min) / (hi - lo) : 0;
        Map(src[p], result.Buffers[p], v => min + (v - lo) * scale);
      }
      return result;
    }

    /// <summary>
    /// Each plane shifted and scaled linearly so that its mean becomes mean and its variance variance
    /// (a plane of one value becomes mean); values beyond the data type's range are clipped.
    /// </summary>
    public static Image NormalizeMeanVariance(Image image, double mean, double variance)
    {
      image.Check();
      if (variance < 0)
        throw new ArgumentOutOfRangeException(nameof(variance));
      var src = image.Buffers;
      var result = new Image(image.Width, image.Height, src.Length, src[0].DataType);
      double n = (double)image.Width * image.Height;
      for (int p = 0; p < src.Length; p++)
      {
        double sum = 0, sumSq = 0;
        ForEachPixel(src[p], v => { sum += v; sumSq += v * v; });
        double mu = sum / n, var = Math.Max(0, sumSq / n - mu * mu);
        double scale = var > 0 ? Math.Sqrt(variance / var) : 0;
        Map(src[p], result.Buffers[p], v => mean + (v - mu) * scale);
      }
      return result;
    }

    private static void ForEachPixel(PixelBuffer b, Action<double> action)
    {
      for (int y = 0; y < b.Height; y++)
        for (int x = 0; x < b.Width; x++)
          action(b.Get(x, y));
    }

    private static void Map(PixelBuffer src, PixelBuffer dst, Func<double, double> f)
    {
      for (int y = 0; y < src.Height; y++)
        for (int x = 0; x < src.Width; x++)
          dst.Set(x, y, f(src.Get(x, y)));
    }
  }
}
