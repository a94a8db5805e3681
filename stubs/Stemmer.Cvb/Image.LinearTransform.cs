// Stand-in for the imaging SDK's object API: the linear transformation of Process.LinearTransform called
// on the image.
namespace Stemmer.Cvb
{
  public static class ImageTransformExtensions
  {
    public static Image LinearTransform(this Image image, Matrix2D matrix) => Process.LinearTransform(image, matrix);
  }
}
