// Stand-in for the imaging SDK's object API: overlay-capable images, whose mask is the lowest bit
// of the first plane.
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Stemmer.Cvb.Wpf")]

namespace Stemmer.Cvb
{
  public static partial class Transformations
  {
    /// <summary>A copy of the image that can hold an overlay mask; the mask starts empty.</summary>
    public static Image CreateOverlayCapableCopy(Image image)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      var copy = image.Clone();
      var plane = copy.Planes[0];
      for (int y = 0; y < copy.Height; y++)
        for (int x = 0; x < copy.Width; x++)
          plane.SetPixel(x, y, ((long)plane.GetPixel(x, y)) & ~1L);
      copy.HasOverlayMask = true;
      return copy;
    }
  }
}
