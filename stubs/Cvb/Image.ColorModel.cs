// Stand-in for the imaging SDK: the colour model of an image, read from its number of planes.
namespace Cvb
{
  public static partial class Image
  {
    public enum TColorModel { cmGray, cmRGB }

    /// <summary>One plane is grey; three or more planes are taken as R, G, B.</summary>
    public static TColorModel ImageColorModel(IMG img)
    {
      return ImageDimension(img) >= 3 ? TColorModel.cmRGB : TColorModel.cmGray;
    }
  }
}
