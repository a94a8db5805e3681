// Stand-in for the SDK's image control: the name of the file last loaded.
namespace AxCVIMAGELib
{
  public partial class AxCVimage
  {
    /// <summary>Path of the image or image list last loaded with LoadImage.</summary>
    public string Filename { get; private set; }
  }
}
