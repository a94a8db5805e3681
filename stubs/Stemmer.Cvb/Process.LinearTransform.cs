// Stand-in for the imaging SDK's object API: geometric transformation of an image by a 2x2 matrix.
using System;

namespace Stemmer.Cvb
{
  public static partial class Process
  {
    /// <summary>
    /// The image transformed by the matrix about the origin: the result is just large enough to hold the
    /// transformed image; each of its pixels takes the bilinear interpolation of the source at the inverse
    /// transformed position (the data type stays, float NaN values spread to their neighbours).
    /// </summary>
    public static Image LinearTransform(Image image, Matrix2D matrix)
    {
      image.Check();
      var inverse = matrix.Invert();
      double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
      foreach (var c in new[] { new Point2Dd(0, 0), new Point2Dd(image.Width, 0), new Point2Dd(0, image.Height), new Point2Dd(image.Width, image.Height) })
      {
        var t = matrix * c;
        minX = Math.Min(minX, t.X); maxX = Math.Max(maxX, t.X);
        minY = Math.Min(minY, t.Y); maxY = Math.Max(maxY, t.Y);
      }
      int w = Math.Max(1, (int)Math.Round(maxX - minX)), h = Math.Max(1, (int)Math.Round(maxY - minY));
      var src = image.Buffers;
      var result = new Image(w, h, src.Length, src[0].DataType);
      for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
        {
          var s = inverse * new Point2Dd(x + 0.5 + minX, y + 0.5 + minY);
          double sx = Math.Max(0, Math.Min(image.Width - 1, s.X - 0.5)), sy = Math.Max(0, Math.Min(image.Height - 1, s.Y - 0.5));
          int x0 = (int)sx, y0 = (int)sy, x1 = Math.Min(x0 + 1, image.Width - 1), y1 = Math.Min(y0 + 1, image.Height - 1);
          double fx = sx - x0, fy = sy - y0;
          for (int p = 0; p < src.Length; p++)
          {
            var b = src[p];
            double top = b.Get(x0, y0) * (1 - fx) + (fx > 0 ? b.Get(x1, y0) * fx : 0);
            double bottom = b.Get(x0, y1) * (1 - fx) + (fx > 0 ? b.Get(x1, y1) * fx : 0);
            result.Buffers[p].Set(x, y, top * (1 - fy) + (fy > 0 ? bottom * fy : 0));
          }
        }
      return result;
    }
  }
}
