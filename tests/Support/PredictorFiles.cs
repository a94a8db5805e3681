using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests.Support
{
  /// <summary>
  /// Writes predictor files of the Polimago stand-in: example windows (extent left, top, right, bottom
  /// around a point) cut from pixel functions, each with its label.
  /// </summary>
  public static class PredictorFiles
  {
    public static double[] Window(Func<int, int, byte> pixel, int x, int y, int half)
    {
      var v = new List<double>();
      for (int dy = -half; dy < half; dy++)
        for (int dx = -half; dx < half; dx++)
          v.Add(pixel(x + dx, y + dy));
      return v.ToArray();
    }

    /// <summary>A one-plane predictor of the kind (Classification, Regression, Search) with the window -half..half-1.</summary>
    public static string Write(string path, string kind, int half, params Tuple<string, double[]>[] samples)
    {
      var sb = new StringBuilder();
      sb.AppendLine("Polimago " + kind);
      sb.AppendLine($"Extent {-half} {-half} {half - 1} {half - 1}");
      sb.AppendLine("Planes 1");
      foreach (var s in samples)
        sb.AppendLine("Sample " + s.Item1 + "|" + string.Join(" ", s.Item2.Select(v => v.ToString(CultureInfo.InvariantCulture))));
      File.WriteAllText(path, sb.ToString());
      return path;
    }
  }
}
