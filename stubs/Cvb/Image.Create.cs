// Stand-in for the imaging SDK: images made from images (planes, concatenation, overlay image) and shares
// of objects, also in the call shapes that hand back a plain IMG handle the caller owns.
using System;
using System.Collections.Generic;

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
      var d = SubList(img, first, count);
      if (d != null)
        result = NewImage(d);
      return d != null;
    }

    /// <summary>Copies of <paramref name="count"/> planes from plane <paramref name="first"/> on, with the source's origin; null when they don't exist.</summary>
    internal static ImageData SubList(IMG img, int first, int count)
    {
      var s = Data(img);
      if (s == null || first < 0 || count < 1 || first + count > s.Planes)
        return null;
      var d = new ImageData(count, s.Width, s.Height, s.DataType) { OriginX = s.OriginX, OriginY = s.OriginY };
      for (int p = 0; p < count; p++)
        CopyPlane(s, first + p, d, p);
      return d;
    }

    internal static void CopyPlane(ImageData src, int srcPlane, ImageData dst, int dstPlane)
    {
      long bytes = (long)src.Width * src.Height * src.ElementSize;
      unsafe { Buffer.MemoryCopy((void*)src.Bases[srcPlane], (void*)dst.Bases[dstPlane], bytes, bytes); }
    }

    public static bool CreateGenericImage(int planes, int width, int height, bool ignored, out IMG img)
    {
      img = planes < 1 || width < 1 || height < 1 ? null : new IMG(Handles.Add(new ImageData(planes, width, height, 8)));
      return img != null;
    }

    /// <summary>A new image of <paramref name="count"/> planes of the source from <paramref name="first"/> on (copied).</summary>
    public static bool CreateImageSubList(IMG img, int first, int count, bool copy, ref IMG sub)
    {
      var d = SubList(img, first, count);
      if (d != null)
        sub = new IMG(Handles.Add(d));
      return d != null;
    }

    private static readonly HashSet<long> overlayImages = new HashSet<long>();

    /// <summary>An overlay image: a copy whose lowest bit of each pixel marks overlay pixels (all cleared at first).</summary>
    public static bool CreateOverlayImage(IMG img, ref IMG overlay)
    {
      var d = Data(img);
      if (d == null || (d.DataType & (ImageData.Float | ImageData.Signed)) != 0) return false;
      var o = d.Duplicate();
      for (int p = 0; p < o.Planes; p++)
        for (int y = 0; y < o.Height; y++)
          for (int x = 0; x < o.Width; x++)
            o.Set(p, x, y, (long)o.Get(p, x, y) & ~1L);
      overlay = new IMG(Handles.Add(o));
      lock (overlayImages)
        overlayImages.Add(IMG.HandleOf(overlay).ToInt64());
      return true;
    }

    internal static bool IsOverlayImage(long handle)
    {
      lock (overlayImages)
        return overlayImages.Contains(handle) && Handles.Get<ImageData>(handle) != null;
    }

    /// <summary>Takes one more share of any object.</summary>
    public static bool ShareObject(OBJ obj)
    {
      return Handles.AddRef(OBJ.HandleOf(obj).ToInt64());
    }
  }
}
