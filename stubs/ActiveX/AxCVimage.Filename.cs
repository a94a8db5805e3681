// Stand-in for the SDK's image control: the file the current image came from and its number of planes.
namespace AxCVIMAGELib
{
  public partial class AxCVimage
  {
    private string fileName = "";

    /// <summary>The file last loaded; setting it loads that file.</summary>
    public string Filename
    {
      get { return fileName; }
      set { LoadImage(value); }
    }

    public int ImageDimension { get { return Cvb.Image.ImageDimension(image); } }
  }
}
