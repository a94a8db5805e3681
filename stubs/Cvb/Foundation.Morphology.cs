// Stand-in for the imaging SDK's Foundation morphology on image handles: erosion, dilation, opening and
// closing with the named masks or a custom mask image, built on the Morphology helper in Foundation.cs.
using System;

namespace Cvb
{
  public static partial class Foundation
  {
    public static bool ErodeImage(long src, MorphologyMask mask, int w, int h, int ox, int oy, long maskImage, ref SharedImg dst)
    {
      return Morphology(src, new[] { false }, mask, w, h, ox, oy, maskImage, ref dst);
    }

    public static bool DilateImage(long src, MorphologyMask mask, int w, int h, int ox, int oy, long maskImage, ref SharedImg dst)
    {
      return Morphology(src, new[] { true }, mask, w, h, ox, oy, maskImage, ref dst);
    }

    /// <summary>Erosion, then the dilation that undoes it where the mask fits (the mask mirrored about its anchor).</summary>
    public static bool OpeningImage(long src, MorphologyMask mask, int w, int h, int ox, int oy, long maskImage, ref SharedImg dst)
    {
      return Morphology(src, new[] { false, true }, mask, w, h, ox, oy, maskImage, ref dst);
    }

    /// <summary>Dilation with the mask mirrored about its anchor, then erosion.</summary>
    public static bool ClosingImage(long src, MorphologyMask mask, int w, int h, int ox, int oy, long maskImage, ref SharedImg dst)
    {
      return Morphology(src, new[] { true, false }, mask, w, h, ox, oy, maskImage, ref dst);
    }

    /// <summary>
    /// Runs the steps (true: dilation, false: erosion) in turn; in a pair the dilation uses the mirrored
    /// mask. MM_Custom takes the mask image's size, its non-zero pixels forming the mask; it fails without one.
    /// </summary>
    private static bool Morphology(long src, bool[] dilate, MorphologyMask mask, int w, int h, int ox, int oy, long maskImage, ref SharedImg dst)
    {
      Func<int, int, bool> covers;
      if (mask == MorphologyMask.MM_Custom)
      {
        covers = CustomMask(new IntPtr(maskImage));
        var m = Handles.Get<ImageData>(maskImage);
        if (covers == null)
          return false;
        w = m.Width;
        h = m.Height;
      }
      else
      {
        int mw = w, mh = h;
        covers = (i, j) => MaskCovers(mask, mw, mh, i, j);
      }
      int fw = w, fh = h;
      Func<int, int, bool> mirrored = (i, j) => covers(fw - 1 - i, fh - 1 - j);
      SharedImg current = new SharedImg(src);
      for (int k = 0; k < dilate.Length; k++)
      {
        bool mirror = dilate.Length > 1 && dilate[k];
        SharedImg next = null;
        bool done = Morphology(current, dilate[k], mask, w, h, mirror ? w - 1 - ox : ox, mirror ? h - 1 - oy : oy, mirror ? mirrored : covers, ref next);
        current.Dispose();
        if (!done)
          return false;
        current = next;
      }
      dst = current;
      return true;
    }
  }
}
