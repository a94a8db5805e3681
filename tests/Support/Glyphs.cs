using System;
using System.IO;
using Stemmer.Cvb;
using Stemmer.Cvb.Minos;

namespace Tests.Support
{
  /// <summary>Lines of simple dark glyphs (I, L, O, T, X) on a light ground, and training sets and classifiers made from them.</summary>
  public static class Glyphs
  {
    /// <summary>The feature window of every glyph model, around the glyph's centre.</summary>
    public static readonly Rect Window = new Rect(-8, -10, 8, 10);

    /// <summary>Centre of the i-th glyph of a line.</summary>
    public static Point2D Centre(int i) => new Point2D(20 + 20 * i, 20);

    /// <summary>An 8-bit grey BMP showing the text, one glyph per 20 pixels.</summary>
    public static string Line(string path, string text)
    {
      return TestImages.Grey(path, 20 * text.Length + 20, 40, (x, y) =>
      {
        int cell = (x - 10) / 20, gx = (x - 10) % 20 - 4, gy = y - 12;
        bool ink = x >= 10 && cell < text.Length && gx >= 0 && gx < 12 && gy >= 0 && gy < 16 && Ink(text[cell], gx, gy);
        return (byte)(ink ? 30 + (x * 7 + y * 3) % 10 : 200);
      });
    }

    private static bool Ink(char c, int gx, int gy)
    {
      switch (c)
      {
        case 'I': return gx >= 4 && gx <= 7;
        case 'L': return gx <= 3 || gy >= 12;
        case 'O': return gx < 3 || gx > 8 || gy < 3 || gy > 12;
        case 'T': return gy <= 3 || (gx >= 4 && gx <= 7);
        default: return Math.Abs(gx * 16 / 12 - gy) < 3 || Math.Abs((11 - gx) * 16 / 12 - gy) < 3;
      }
    }

    /// <summary>A training set over one line: the first glyph of each kind makes its model, the others are instances.</summary>
    public static TrainingSet TrainingSet(string dir, string text)
    {
      var set = new TrainingSet();
      using (var image = Image.FromFile(Line(Path.Combine(dir, "train.bmp"), text)))
        set.Images.Add(image);
      var info = set.Images[0];
      for (int i = 0; i < text.Length; i++)
      {
        string name = text[i].ToString();
        if (!set.Models.Contains(name))
          set.Models.Add(info, name, Centre(i), Window);
        else
        {
          Point2Dd at = Centre(i);
          info.Instances.Add(name, true, ref at);
        }
      }
      return set;
    }

    /// <summary>Learns a classifier from a line of glyphs and saves it; gives its path.</summary>
    public static string Classifier(string path, string text)
    {
      using (var set = TrainingSet(Path.GetDirectoryName(path), text))
      using (var clf = new ClassifierFactory().Learn(set))
        clf.Save(path);
      return path;
    }
  }
}
