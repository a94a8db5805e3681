// Stand-in for the imaging SDK's Foundation filters: low pass, sharpen and the edge filters (Laplace,
// Sobel, Prewitt, Scharr, Roberts), each a convolution of every plane with its kernel; the image border
// repeats the edge pixels. Edge filters give the magnitude of their response. The result has the
// planes and data type of the input, its values clipped to the data type's range.
using System;

namespace Stemmer.Cvb.Foundation
{
  public enum FixedFilterSize
  {
    FilterSize3x3,
    FilterSize5x5
  }

  /// <summary>Horizontal finds horizontal edges (the change along y); Vertical finds vertical ones.</summary>
  public enum FilterOrientation
  {
    Horizontal,
    Vertical
  }

  /// <summary>The diagonal of a Roberts filter: Up finds edges along "/", Down along "\".</summary>
  public enum RobertsDirection
  {
    Up,
    Down
  }

  public static partial class Filter
  {
    public static Image LowPass(Image image, FixedFilterSize size)
    {
      int n = size == FixedFilterSize.FilterSize3x3 ? 3 : 5;
      var kernel = new double[n, n];
      for (int y = 0; y < n; y++)
        for (int x = 0; x < n; x++)
          kernel[y, x] = 1.0 / (n * n);
      return Convolve(image, kernel, false);
    }

    public static Image Sharpen(Image image) => Convolve(image, new double[,] { { 0, -1, 0 }, { -1, 5, -1 }, { 0, -1, 0 } }, false);

    public static Image Laplace(Image image, FixedFilterSize size)
    {
      if (size == FixedFilterSize.FilterSize3x3)
        return Convolve(image, new double[,] { { 0, -1, 0 }, { -1, 4, -1 }, { 0, -1, 0 } }, true);
      var kernel = new double[5, 5];
      for (int y = 0; y < 5; y++)
        for (int x = 0; x < 5; x++)
          kernel[y, x] = -1;
      kernel[2, 2] = 24;
      return Convolve(image, kernel, true);
    }

    public static Image Sobel(Image image, FilterOrientation orientation, FixedFilterSize size)
    {
      var smooth = size == FixedFilterSize.FilterSize3x3 ? new double[] { 1, 2, 1 } : new double[] { 1, 4, 6, 4, 1 };
      var derive = size == FixedFilterSize.FilterSize3x3 ? new double[] { -1, 0, 1 } : new double[] { -1, -2, 0, 2, 1 };
      return Convolve(image, Separable(smooth, derive, orientation), true);
    }

    public static Image Prewitt(Image image, FilterOrientation orientation) =>
      Convolve(image, Separable(new double[] { 1, 1, 1 }, new double[] { -1, 0, 1 }, orientation), true);

    public static Image Scharr(Image image, FilterOrientation orientation) =>
      Convolve(image, Separable(new double[] { 3, 10, 3 }, new double[] { -1, 0, 1 }, orientation), true);

    /// <summary>The 2x2 Roberts cross, anchored at its top left pixel.</summary>
    public static Image Roberts(Image image, RobertsDirection direction) =>
      Convolve(image, direction == RobertsDirection.Up ? new double[,] { { 0, 1 }, { -1, 0 } } : new double[,] { { 1, 0 }, { 0, -1 } }, true, 0, 0);

    /// <summary>The kernel smoothing along the edge and deriving across it.</summary>
    private static double[,] Separable(double[] smooth, double[] derive, FilterOrientation orientation)
    {
      int n = smooth.Length;
      var kernel = new double[n, n];
      for (int y = 0; y < n; y++)
        for (int x = 0; x < n; x++)
          kernel[y, x] = orientation == FilterOrientation.Horizontal ? derive[y] * smooth[x] : smooth[y] * derive[x];
      return kernel;
    }

    private static Image Convolve(Image image, double[,] kernel, bool magnitude) =>
      Convolve(image, kernel, magnitude, kernel.GetLength(1) / 2, kernel.GetLength(0) / 2);

    internal static Image Convolve(Image image, double[,] kernel, bool magnitude, int anchorX, int anchorY)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      var src = image.Check().Buffers;
      int w = image.Width, h = image.Height, kh = kernel.GetLength(0), kw = kernel.GetLength(1);
      var result = new Image(w, h, src.Length, src[0].DataType);
      for (int p = 0; p < src.Length; p++)
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
          {
            double sum = 0;
            for (int j = 0; j < kh; j++)
              for (int i = 0; i < kw; i++)
                sum += kernel[j, i] * src[p].Get(Math.Max(0, Math.Min(w - 1, x + i - anchorX)), Math.Max(0, Math.Min(h - 1, y + j - anchorY)));
            result.Buffers[p].Set(x, y, magnitude ? Math.Abs(sum) : sum);
          }
      return result;
    }
  }
}
