// Stand-in for the imaging SDK's object API: a copy of an image without its overlay mask.
using System;

namespace Stemmer.Cvb
{
  public static partial class Transformations
  {
    /// <summary>A plain copy of the image (an overlay-capable image's copy has no overlay mask).</summary>
    public static Image CreateOverlayFreeCopy(Image image)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      return image.Clone();
    }
  }
}
