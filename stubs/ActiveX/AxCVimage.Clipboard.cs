// Stand-in for the SDK's image control: copying the current image to the clipboard and pasting one from
// it. Mono's clipboard does not hand an image back to the process that put it there, so the last copied
// image is kept and pasted when the clipboard says it holds an image but gives none.
using System.Drawing;
using System.Windows.Forms;
using Cvb;

namespace AxCVIMAGELib
{
  public partial class AxCVimage
  {
    private static Bitmap copied;

    public bool CopyImageToClipboard()
    {
      var data = Cvb.Image.Data(image);
      if (data == null)
        return false;
      // the clipboard keeps the bitmap (it is read when pasted), so it is not disposed here
      copied = data.ToBitmap();
      Clipboard.SetImage(copied);
      return true;
    }

    /// <summary>Makes the clipboard's image the current one; false when the clipboard holds none.</summary>
    public bool PasteImageFromClipboard()
    {
      if (!Clipboard.ContainsImage())
        return false;
      var source = Clipboard.GetImage() ?? copied;
      if (source == null)
        return false;
      using (var bmp = new Bitmap(source))
      using (var pasted = Cvb.Image.NewImage(ImageData.FromBitmap(bmp)))
        SetImage(pasted, new System.Collections.Generic.List<string>());
      return true;
    }
  }
}
