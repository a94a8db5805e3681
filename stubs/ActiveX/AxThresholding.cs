// Stand-in for the SDK's thresholding ActiveX control, dynamic mode: each pixel is compared with the
// mean of the MaskSize x MaskSize window around it (the window clipped at the image border). The output
// is an 8-bit image of the input's size and planes: 255 where the pixel is not darker than that mean by
// more than Threshold, else 0 (so dark objects come out 0).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cvb;

namespace AxThresholdingLib
{
  public class AxThresholding : Control, ISupportInitialize
  {
    private SharedImg imageIn, imageOut;
    private int maskSize = 3, threshold;

    public AxThresholding()
    {
      Visible = false;
    }

    public AxHost.State OcxState { get; set; }
    public void BeginInit() { }
    public void EndInit() { }

    /// <summary>The image to threshold; the control holds a share of it.</summary>
    public long ImageIn
    {
      get { return imageIn; }
      set { Replace(ref imageIn, value == 0 ? null : new SharedImg(value)); }
    }

    /// <summary>The result of the last Execute, 0 before; it belongs to the control.</summary>
    public long ImageOut { get { return imageOut; } }

    /// <summary>Edge length of the mean window, 3 to 200.</summary>
    public int MaskSize
    {
      get { return maskSize; }
      set { maskSize = Math.Max(3, Math.Min(200, value)); }
    }

    /// <summary>How much darker than the window's mean a pixel may be and still count as bright, -50 to 50.</summary>
    public int Threshold
    {
      get { return threshold; }
      set { threshold = Math.Max(-50, Math.Min(50, value)); }
    }

    public bool Execute()
    {
      var src = Cvb.Image.Data(imageIn);
      if (src == null)
        return false;
      int w = src.Width, h = src.Height, r = maskSize / 2;
      var dst = new ImageData(src.Planes, w, h, 8);
      var sum = new double[w + 1, h + 1];
      for (int p = 0; p < src.Planes; p++)
      {
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
            sum[x + 1, y + 1] = src.Get(p, x, y) + sum[x, y + 1] + sum[x + 1, y] - sum[x, y];
        for (int y = 0; y < h; y++)
          for (int x = 0; x < w; x++)
          {
            int x0 = Math.Max(0, x - r), x1 = Math.Min(w, x + r + 1), y0 = Math.Max(0, y - r), y1 = Math.Min(h, y + r + 1);
            double mean = (sum[x1, y1] - sum[x0, y1] - sum[x1, y0] + sum[x0, y0]) / ((x1 - x0) * (y1 - y0));
            dst.Set(p, x, y, src.Get(p, x, y) >= mean - threshold ? 255 : 0);
          }
      }
      Replace(ref imageOut, Cvb.Image.NewImage(dst));
      return true;
    }

    private static void Replace(ref SharedImg field, SharedImg value)
    {
      var old = field;
      field = value;
      if (old != null)
        old.Dispose();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        Replace(ref imageIn, null);
        Replace(ref imageOut, null);
      }
      base.Dispose(disposing);
    }
  }
}
