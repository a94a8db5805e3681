// Stand-in for the imaging SDK's text output into images. The SDK's .cvf font files are not read: the
// file's name gives the font (e.g. "Arial12.cvf" is Arial of 12 pixels), drawn with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace Cvb
{
  public static class TextOut
  {
    /// <summary>Writes the text with its top left at (x, y): its pixels get the given value in every plane.</summary>
    public static bool TextInImage(Image.IMG img, int value, string text, string fontFile, int x, int y)
    {
      var d = Image.Data(img);
      if (d == null || string.IsNullOrEmpty(text))
        return false;
      var m = Regex.Match(Path.GetFileNameWithoutExtension(Image.ResolvePath(fontFile ?? "")), @"^(\D*)(\d*)$");
      string family = m.Success && m.Groups[1].Value.Length > 0 ? m.Groups[1].Value : "Arial";
      float size = m.Success && m.Groups[2].Value.Length > 0 ? float.Parse(m.Groups[2].Value) : 12;
      using (var font = new Font(family, size, GraphicsUnit.Pixel))
      using (var bmp = new Bitmap(Math.Max(1, d.Width - x), Math.Max(1, d.Height - y), PixelFormat.Format24bppRgb))
      {
        using (var g = Graphics.FromImage(bmp))
        {
          g.Clear(Color.Black);
          g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
          g.DrawString(text, font, Brushes.White, 0, 0);
        }
        lock (d)
          for (int j = 0; j < bmp.Height && y + j < d.Height; j++)
            for (int i = 0; i < bmp.Width && x + i < d.Width; i++)
              if (x + i >= 0 && y + j >= 0 && bmp.GetPixel(i, j).G > 127)
                for (int p = 0; p < d.Planes; p++)
                  d.Set(p, x + i, y + j, value);
      }
      return true;
    }
  }
}
