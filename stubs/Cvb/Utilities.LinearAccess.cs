// Stand-in for the imaging SDK: linear access to the pixels of one image plane.
using System;

namespace Cvb
{
  public static partial class Utilities
  {
    /// <summary>Address of pixel (0, 0) of a plane and the byte steps to the next pixel and the next line.</summary>
    public static bool GetLinearAccess(Image.IMG img, int plane, out IntPtr baseAddress, out int xInc, out int yInc)
    {
      var d = Image.Data(img);
      baseAddress = IntPtr.Zero;
      xInc = yInc = 0;
      if (d == null || plane < 0 || plane >= d.Planes)
        return false;
      baseAddress = d.Bases[plane];
      xInc = d.ElementSize;
      yInc = d.ElementSize * d.Width;
      return true;
    }
  }
}
