// Stand-in for the imaging SDK's Foundation morphology: erosion (minimum), dilation (maximum), opening
// and closing of every plane over a rectangular or elliptic mask of the given size, whose anchor (the
// mask pixel that lies over the result pixel) is the given offset into the mask. Pixels beyond the
// image border do not take part.
using System;

namespace Stemmer.Cvb.Foundation
{
  public enum MorphologyMask
  {
    Rectangular,
    Elliptic
  }

  public static partial class Morphology
  {
    public static Image Erode(Image image, MorphologyMask mask, Size2D maskSize, Point2D maskOffset) =>
      Apply(image, mask, maskSize, maskOffset, false);

    public static Image Dilate(Image image, MorphologyMask mask, Size2D maskSize, Point2D maskOffset) =>
      Apply(image, mask, maskSize, maskOffset, true);

    /// <summary>Erosion followed by dilation.</summary>
    public static Image Open(Image image, MorphologyMask mask, Size2D maskSize, Point2D maskOffset)
    {
      using (var eroded = Erode(image, mask, maskSize, maskOffset))
        return Dilate(eroded, mask, maskSize, maskOffset);
    }

    /// <summary>Dilation followed by erosion.</summary>
    public static Image Close(this Image image, MorphologyMask mask, Size2D maskSize, Point2D maskOffset)
    {
      using (var dilated = Dilate(image, mask, maskSize, maskOffset))
        return Erode(dilated, mask, maskSize, maskOffset);
    }

    private static Image Apply(Image image, MorphologyMask mask, Size2D maskSize, Point2D maskOffset, bool dilate)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      if (maskSize.Width < 1 || maskSize.Height < 1)
        throw new ArgumentOutOfRangeException(nameof(maskSize));
      var src = image.Check().Buffers;
      int w = image.Width, h = image.Height, mw = maskSize.Width, mh = maskSize.Height;
      var inMask = new bool[mh, mw];
      for (int j = 0; j < mh; j++)
        for (int i = 0; i < mw; i++)
        {
          double dx = (i + 0.5) / mw - 0.5, dy = (j + 0.5) / mh - 0.5;
          inMask[j, i] = mask == MorphologyMask.Rectangular || dx * dx + dy * dy <= 0.25;
        }
      var result = new Image(w, h, src.Length, src[0].DataType);
      for (int p = 0; p < src.Length; p++)
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
          {
            double best = dilate ? double.MinValue : double.MaxValue;
            for (int j = 0; j < mh; j++)
            {
              int sy = y + j - maskOffset.Y;
              if (sy < 0 || sy >= h)
                continue;
              for (int i = 0; i < mw; i++)
              {
                int sx = x + i - maskOffset.X;
                if (sx < 0 || sx >= w || !inMask[j, i])
                  continue;
                double v = src[p].Get(sx, sy);
                best = dilate ? Math.Max(best, v) : Math.Min(best, v);
              }
            }
            result.Buffers[p].Set(x, y, best == double.MinValue || best == double.MaxValue ? src[p].Get(x, y) : best);
          }
      return result;
    }
  }
}
