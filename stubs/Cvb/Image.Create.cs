// Stand-in for the imaging SDK: images made from the planes of other images, and the data type of a
// plane read through a control's image handle.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>
    /// One image whose planes are the planes of the given images in turn; all must have the same size
    /// and data type. The planes are copied, so the given images stay the caller's to release (either
    /// value of <paramref name="copy"/> gives the same result).
    /// </summary>
    public static bool CreateConcatenatedImage(SharedImg[] images, bool copy, ref SharedImg result)
    {
      if (images == null || images.Length == 0)
        return false;
      var parts = new ImageData[images.Length];
      int planes = 0;
      for (int i = 0; i < images.Length; i++)
      {
        parts[i] = images[i] == null ? null : Data(images[i]);
        if (parts[i] == null || parts[i].Width != parts[0].Width || parts[i].Height != parts[0].Height || parts[i].DataType != parts[0].DataType)
          return false;
        planes += parts[i].Planes;
      }
      var d = new ImageData(planes, parts[0].Width, parts[0].Height, parts[0].DataType);
      int p = 0;
      foreach (var part in parts)
        for (int q = 0; q < part.Planes; q++, p++)
          CopyPlane(part, q, d, p);
      result = NewImage(d);
      return true;
    }

    /// <summary>A new image of <paramref name="count"/> planes copied from the image's planes starting at <paramref name="first"/>.</summary>
    public static bool CreateImageSubList(IMG img, int first, int count, bool copy, ref SharedImg result)
    {
      var s = Data(img);
      if (s == null || first < 0 || count < 1 || first + count > s.Planes)
        return false;
      var d = new ImageData(count, s.Width, s.Height, s.DataType);
      for (int p = 0; p < count; p++)
        CopyPlane(s, first + p, d, p);
      result = NewImage(d);
      return true;
    }

    public static int ImageDatatype(long handle, int plane) { return ImageDatatype(new IMG(handle), plane); }

    internal static void CopyPlane(ImageData src, int srcPlane, ImageData dst, int dstPlane)
    {
      long bytes = (long)src.Width * src.Height * src.ElementSize;
      unsafe { Buffer.MemoryCopy((void*)src.Bases[srcPlane], (void*)dst.Bases[dstPlane], bytes, bytes); }
    }
  }
}
