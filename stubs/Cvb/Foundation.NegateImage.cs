// Stand-in for the imaging SDK: NegateImage called with a control's image handle.
namespace Cvb
{
  public static partial class Foundation
  {
    public static bool NegateImage(long src, ref SharedImg dst)
    {
      return NegateImage(new Image.IMG(src), ref dst);
    }
  }
}
