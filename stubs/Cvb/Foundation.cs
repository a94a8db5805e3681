// Stand-in for the imaging SDK's Foundation functions: arithmetic, filters and morphology computed on
// the pixels. Results are new images of the source's size, planes and data type; filters read border
// pixels as repeated.
using System;

namespace Cvb
{
  public static partial class Foundation
  {
    public enum MorphologyMask { MM_Square, MM_Rect, MM_Cross, MM_Circle, MM_Ellipse, MM_Custom }

    public enum FilterMask { FM_3x3 = 3, FM_5x5 = 5, FM_7x7 = 7 }

    /// <summary>Applies a function to every pixel of every plane of an image.</summary>
    internal static bool PointOp(Image.IMG src, Func<ImageData, int, int, int, double> f, ref SharedImg dst)
    {
      var s = Image.Data(src);
      if (s == null)
        return false;
      var d = new ImageData(s.Planes, s.Width, s.Height, s.DataType);
      for (int p = 0; p < s.Planes; p++)
        for (int y = 0; y < s.Height; y++)
          for (int x = 0; x < s.Width; x++)
            d.Set(p, x, y, f(s, p, x, y));
      dst = Image.NewImage(d);
      return true;
    }

    /// <summary>Combines two images pixel by pixel over the planes and the size they share.</summary>
    internal static bool PairOp(Image.IMG a, Image.IMG b, Func<double, double, double> f, ref SharedImg dst)
    {
      var da = Image.Data(a);
      var db = Image.Data(b);
      if (da == null || db == null)
        return false;
      int w = Math.Min(da.Width, db.Width), h = Math.Min(da.Height, db.Height), planes = Math.Min(da.Planes, db.Planes);
      var d = new ImageData(planes, w, h, da.DataType);
      for (int p = 0; p < planes; p++)
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
            d.Set(p, x, y, f(da.Get(p, x, y), db.Get(p, x, y)));
      dst = Image.NewImage(d);
      return true;
    }

    /// <summary>Sums the pixels under a 3x3 kernel given row by row.</summary>
    internal static bool Convolve3x3(Image.IMG src, double[] kernel, ref SharedImg dst)
    {
      return PointOp(src, (s, p, x, y) =>
      {
        double sum = 0;
        for (int j = -1; j <= 1; j++)
          for (int i = -1; i <= 1; i++)
            sum += kernel[(j + 1) * 3 + i + 1] * s.GetClamped(p, x + i, y + j);
        return sum;
      }, ref dst);
    }

    public static bool NegateImage(Image.IMG src, ref SharedImg dst)
    {
      return PointOp(src, (s, p, x, y) => s.MaxValue + s.MinValue - s.Get(p, x, y), ref dst);
    }

    /// <summary>Prewitt filter for horizontal edges (brightness rising downwards); negative responses clip to 0.</summary>
    public static bool FilterPrewittHorizontal(Image.IMG src, ref SharedImg dst)
    {
      return Convolve3x3(src, new double[] { -1, -1, -1, 0, 0, 0, 1, 1, 1 }, ref dst);
    }

    /// <summary>Prewitt filter for vertical edges (brightness rising to the right); negative responses clip to 0.</summary>
    public static bool FilterPrewittVertical(Image.IMG src, ref SharedImg dst)
    {
      return Convolve3x3(src, new double[] { -1, 0, 1, -1, 0, 1, -1, 0, 1 }, ref dst);
    }

    /// <summary>Laplace sharpening: centre weighted 5 against its four neighbours.</summary>
    public static bool FilterSharpening(Image.IMG src, ref SharedImg dst)
    {
      return Convolve3x3(src, new double[] { 0, -1, 0, -1, 5, -1, 0, -1, 0 }, ref dst);
    }

    /// <summary>Mean of the square neighbourhood of the mask's size.</summary>
    public static bool FilterLoPass(Image.IMG src, FilterMask mask, ref SharedImg dst)
    {
      int r = (int)mask / 2;
      return PointOp(src, (s, p, x, y) =>
      {
        double sum = 0;
        for (int j = -r; j <= r; j++)
          for (int i = -r; i <= r; i++)
            sum += s.GetClamped(p, x + i, y + j);
        return sum / ((2 * r + 1) * (2 * r + 1));
      }, ref dst);
    }

    /// <summary>Sum of two images, halved when <paramref name="divideByTwo"/> is set, else clipped.</summary>
    public static bool AddImages(Image.IMG a, Image.IMG b, bool divideByTwo, ref SharedImg dst)
    {
      return PairOp(a, b, (va, vb) => divideByTwo ? (va + vb) / 2 : va + vb, ref dst);
    }

    /// <summary>Product of two images; normalised divides by the largest pixel value, so 255·255 gives 255.</summary>
    public static bool MultiplyImages(Image.IMG a, Image.IMG b, bool normalize, ref SharedImg dst)
    {
      double max = Image.Data(a) == null ? 1 : Image.Data(a).MaxValue;
      return PairOp(a, b, (va, vb) => normalize ? va * vb / max : va * vb, ref dst);
    }

    /// <summary>Says whether the mask of the given shape and size covers offset (i, j) from its top left.</summary>
    internal static bool MaskCovers(MorphologyMask mask, int w, int h, int i, int j)
    {
      double cx = (w - 1) / 2.0, cy = (h - 1) / 2.0;
      switch (mask)
      {
        case MorphologyMask.MM_Cross:
          return Math.Abs(i - cx) < 1 || Math.Abs(j - cy) < 1;
        case MorphologyMask.MM_Circle:
        case MorphologyMask.MM_Ellipse:
          double rx = w / 2.0, ry = h / 2.0;
          double dx = (i - cx) / rx, dy = (j - cy) / ry;
          return dx * dx + dy * dy <= 1.0;
        default:
          return true;
      }
    }

    /// <summary>Maximum (dilation) or minimum (erosion) over the mask placed with its anchor on each pixel.</summary>
    internal static bool Morphology(Image.IMG src, bool dilate, MorphologyMask mask, int w, int h, int ox, int oy, Func<int, int, bool> custom, ref SharedImg dst)
    {
      if (w < 1 || h < 1)
        return false;
      var covered = new bool[w, h];
      for (int j = 0; j < h; j++)
        for (int i = 0; i < w; i++)
          covered[i, j] = custom != null ? custom(i, j) : MaskCovers(mask, w, h, i, j);
      return PointOp(src, (s, p, x, y) =>
      {
        double best = dilate ? double.MinValue : double.MaxValue;
        for (int j = 0; j < h; j++)
          for (int i = 0; i < w; i++)
          {
            if (!covered[i, j])
              continue;
            double v = s.GetClamped(p, x + i - ox, y + j - oy);
            best = dilate ? Math.Max(best, v) : Math.Min(best, v);
          }
        return best;
      }, ref dst);
    }

    /// <summary>Non-zero pixels of a custom mask image mark where the mask covers.</summary>
    internal static Func<int, int, bool> CustomMask(IntPtr maskImage)
    {
      var m = Handles.Get<ImageData>(maskImage.ToInt64());
      if (m == null)
        return null;
      return (i, j) => i < m.Width && j < m.Height && m.Get(0, i, j) != 0;
    }

    public static bool DilateImage(Image.IMG src, MorphologyMask mask, int w, int h, int ox, int oy, IntPtr customMask, ref SharedImg dst)
    {
      return Morphology(src, true, mask, w, h, ox, oy, mask == MorphologyMask.MM_Custom ? CustomMask(customMask) : null, ref dst);
    }
  }
}
