// Stand-in for the SDK's image ActiveX control: the file of the current image.
namespace AxCVIMAGELib
{
  public partial class AxCVimage
  {
    private string filename = "";

    /// <summary>The file the current image was loaded from ("" when none); setting it loads that file.</summary>
    public string Filename
    {
      get { return filename; }
      set { LoadImage(value); }
    }
  }
}
