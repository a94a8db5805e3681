// Stand-in for the imaging SDK: making images from images (duplicate, planes, overlay image) and shares of
// objects, in the call shapes that hand back a plain IMG handle the caller owns.
using System;
using System.Collections.Generic;

namespace Cvb
{
  public static partial class Image
  {
    public static bool CreateDuplicateImage(IMG img, out IMG copy)
    {
      var d = Data(img);
      copy = d == null ? null : new IMG(Handles.Add(d.Duplicate()));
      return d != null;
    }

    public static bool CreateGenericImage(int planes, int width, int height, bool ignored, out IMG img)
    {
      img = planes < 1 || width < 1 || height < 1 ? null : new IMG(Handles.Add(new ImageData(planes, width, height, 8)));
      return img != null;
    }

    /// <summary>A new image of <paramref name="count"/> planes of the source from <paramref name="first"/> on (copied).</summary>
    public static bool CreateImageSubList(IMG img, int first, int count, bool copy, ref IMG sub)
    {
      var d = Data(img);
      if (d == null || first < 0 || count < 1 || first + count > d.Planes) return false;
      var s = new ImageData(count, d.Width, d.Height, d.DataType) { OriginX = d.OriginX, OriginY = d.OriginY };
      for (int p = 0; p < count; p++)
        for (int y = 0; y < d.Height; y++)
          for (int x = 0; x < d.Width; x++)
            s.Set(p, x, y, d.Get(first + p, x, y));
      sub = new IMG(Handles.Add(s));
      return true;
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

    public static bool IsImage(IMG img)
    {
      return Handles.Get<ImageData>(IMG.HandleOf(img).ToInt64()) != null;
    }

    /// <summary>Takes one more share of any object.</summary>
    public static bool ShareObject(OBJ obj)
    {
      return Handles.AddRef(OBJ.HandleOf(obj).ToInt64());
    }
  }
}
