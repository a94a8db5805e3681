// Stand-in for the imaging SDK's object API: Copy, a new image with the pixels of this one (an
// overlay-capable image stays overlay-capable).
namespace Stemmer.Cvb
{
  public partial class Image
  {
    public Image Copy()
    {
      var copy = Clone();
      copy.HasOverlayMask = HasOverlayMask;
      return copy;
    }
  }
}
