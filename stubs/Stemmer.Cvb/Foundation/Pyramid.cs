// Stand-in for the imaging SDK's Foundation Gaussian pyramid: one level down (smoothed with the 5-tap
// binomial kernel 1 4 6 4 1 / 16, then every second pixel kept: half the size, rounded up) or up (the
// pixels spread to twice the size with zeros between them, smoothed with the same kernel times 4).
// Planes and data type stay; the border repeats the edge pixels.
using System;

namespace Stemmer.Cvb.Foundation
{
  public static partial class GaussianPyramid
  {
    private static readonly double[] Taps = { 1 / 16.0, 4 / 16.0, 6 / 16.0, 4 / 16.0, 1 / 16.0 };

    public static Image Down(Image image)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      var src = image.Check().Buffers;
      int w = image.Width, h = image.Height, rw = (w + 1) / 2, rh = (h + 1) / 2;
      var result = new Image(rw, rh, src.Length, src[0].DataType);
      for (int p = 0; p < src.Length; p++)
        for (int y = 0; y < rh; y++)
          for (int x = 0; x < rw; x++)
          {
            double sum = 0;
            for (int j = 0; j < 5; j++)
              for (int i = 0; i < 5; i++)
                sum += Taps[j] * Taps[i] * src[p].Get(Clamp(2 * x + i - 2, w), Clamp(2 * y + j - 2, h));
            result.Buffers[p].Set(x, y, sum);
          }
      return result;
    }

    public static Image Up(Image image)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      var src = image.Check().Buffers;
      int w = image.Width, h = image.Height, rw = 2 * w, rh = 2 * h;
      var result = new Image(rw, rh, src.Length, src[0].DataType);
      for (int p = 0; p < src.Length; p++)
        for (int y = 0; y < rh; y++)
          for (int x = 0; x < rw; x++)
          {
            double sum = 0;
            for (int j = 0; j < 5; j++)
            {
              int sy = y + j - 2;
              if ((sy & 1) != 0)
                continue;
              for (int i = 0; i < 5; i++)
              {
                int sx = x + i - 2;
                if ((sx & 1) == 0)
                  sum += 4 * Taps[j] * Taps[i] * src[p].Get(Clamp(sx / 2, w), Clamp(sy / 2, h));
              }
            }
            result.Buffers[p].Set(x, y, sum);
          }
      return result;
    }

    private static int Clamp(int v, int size) => Math.Max(0, Math.Min(size - 1, v));
  }
}
