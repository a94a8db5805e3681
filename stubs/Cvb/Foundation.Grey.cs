// Stand-in for the imaging SDK's Foundation functions: constant threshold and conversion of colour to grey,
// computed on the pixels.
using System;

namespace Cvb
{
  public static partial class Foundation
  {
    public enum ThresholdComparison { ocGreaterOrEqual }

    /// <summary>An 8-bit image of the source's planes: 255 where the pixel is at least the plane's threshold,
    /// 0 elsewhere. The caller owns the new image. 0 on success, -1 without image or thresholds.</summary>
    public static int CreateConstantThresholdImage(Image.IMG img, ref double[] thresholds, ThresholdComparison comparison, out Image.IMG result)
    {
      result = null;
      var s = Image.Data(img);
      if (s == null || thresholds == null || thresholds.Length == 0)
        return -1;
      var d = new ImageData(s.Planes, s.Width, s.Height, 8);
      for (int p = 0; p < s.Planes; p++)
      {
        double t = thresholds[Math.Min(p, thresholds.Length - 1)];
        for (int y = 0; y < s.Height; y++)
          for (int x = 0; x < s.Width; x++)
            d.Set(p, x, y, s.Get(p, x, y) >= t ? 255 : 0);
      }
      result = new Image.IMG(Handles.Add(d));
      return 0;
    }

    /// <summary>Grey = 0.299 R + 0.587 G + 0.114 B, one plane of the source's data type.</summary>
    public static bool ConvertRGBToGrayScaleStandard(Image.IMG img, out SharedImg grey)
    {
      grey = null;
      var s = Image.Data(img);
      if (s == null || s.Planes < 3)
        return false;
      var d = new ImageData(1, s.Width, s.Height, s.DataType);
      for (int y = 0; y < s.Height; y++)
        for (int x = 0; x < s.Width; x++)
          d.Set(0, x, y, 0.299 * s.Get(0, x, y) + 0.587 * s.Get(1, x, y) + 0.114 * s.Get(2, x, y));
      grey = Image.NewImage(d);
      return true;
    }
  }
}
