// Stand-in for the SDK's image ActiveX control: the image source given by file name, the plane count,
// the image's coordinate system and the open dialog with the caller's folder, title and filter.
using System.Windows.Forms;

namespace AxCVIMAGELib
{
  public partial class AxCVimage
  {
    private string filename = "";

    /// <summary>Setting a file name loads it (an image or an .emu list); a file that cannot be loaded leaves no image.</summary>
    public string Filename
    {
      get { return filename; }
      set
      {
        filename = value ?? "";
        if (!LoadImage(filename))
          Image = 0;
      }
    }

    public int ImageDimension { get { return Cvb.Image.ImageDimension(image); } }

    /// <summary>Origin of the image's coordinate system, in pixels.</summary>
    public double OriginX { get { var d = Cvb.Image.Data(image); return d == null ? 0 : d.OriginX; } }
    public double OriginY { get { var d = Cvb.Image.Data(image); return d == null ? 0 : d.OriginY; } }

    // The coordinate system's matrix: the images here are never rotated or scaled.
    public double CSA11 { get { return 1; } }
    public double CSA12 { get { return 0; } }
    public double CSA21 { get { return 0; } }
    public double CSA22 { get { return 1; } }

    /// <summary>Open dialog starting in <paramref name="directory"/>; the filter is a pattern ("*", "*.bmp") or "text|pattern" pairs.</summary>
    public bool LoadImageByUserDialog(string directory, string title, string filter)
    {
      using (var dlg = new OpenFileDialog())
      {
        dlg.InitialDirectory = Cvb.Image.ResolvePath(directory);
        dlg.Title = title;
        dlg.Filter = filter != null && filter.Contains("|") ? filter : filter + "|" + filter;
        return dlg.ShowDialog() == DialogResult.OK && LoadImage(dlg.FileName);
      }
    }
  }
}
