// Stand-in for the imaging SDK: pixel values, histograms and grey value normalisation, computed on the
// pixels.
using System;

namespace Cvb
{
  public static partial class Image
  {
    public enum TNormalizeMode { NM_MeanVariance }

    /// <summary>Value of one pixel, 0 outside the image.</summary>
    public static int PixVal(IMG img, int plane, int x, int y)
    {
      var d = Data(img);
      if (d == null || plane < 0 || plane >= d.Planes || x < 0 || y < 0 || x >= d.Width || y >= d.Height)
        return 0;
      return (int)d.Get(plane, x, y);
    }

    /// <summary>Counts the grey values of one plane inside the area. A density of 1000 visits every pixel,
    /// a lower one every (1000 / density)-th pixel of every (1000 / density)-th row.</summary>
    public static bool ImageHistogram(IMG img, int plane, int density, TArea area, int[] histogram)
    {
      var d = Data(img);
      if (d == null || plane < 0 || plane >= d.Planes || density < 1 || histogram == null)
        return false;
      Array.Clear(histogram, 0, histogram.Length);
      int step = Math.Max(1, 1000 / Math.Min(1000, density));
      ForEachInArea(d, area, (x, y) =>
      {
        if (x % step != 0 || y % step != 0)
          return;
        int v = (int)d.Get(plane, x, y);
        if (v >= 0 && v < histogram.Length)
          histogram[v]++;
      });
      return true;
    }

    /// <summary>A new image whose planes each have the given mean and variance: every pixel gets the gain
    /// sqrt(variance / plane variance) and the offset that moves the plane's mean to the target.</summary>
    public static bool CreateNormalizedImage(IMG img, TNormalizeMode mode, float mean, float variance, ref IMG normalized)
    {
      var s = Data(img);
      if (s == null || variance < 0)
        return false;
      var d = new ImageData(s.Planes, s.Width, s.Height, s.DataType);
      double n = (double)s.Width * s.Height;
      for (int p = 0; p < s.Planes; p++)
      {
        double sum = 0, sum2 = 0;
        for (int y = 0; y < s.Height; y++)
          for (int x = 0; x < s.Width; x++)
          {
            double v = s.Get(p, x, y);
            sum += v;
            sum2 += v * v;
          }
        double m = sum / n, var = Math.Max(0, sum2 / n - m * m);
        double gain = var > 0 ? Math.Sqrt(variance / var) : 0;
        for (int y = 0; y < s.Height; y++)
          for (int x = 0; x < s.Width; x++)
            d.Set(p, x, y, (s.Get(p, x, y) - m) * gain + mean);
      }
      normalized = new IMG(Handles.Add(d));
      return true;
    }
  }
}
