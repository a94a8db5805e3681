// Stand-in for the imaging SDK's Polimago predictors. A predictor here is a set of example windows
// (the feature window's pixels around a reference point) with a label each: a class name, a vector of
// target values, or nothing (the object to search). It answers by normalised cross-correlation of the
// window at a position with its examples: nearest neighbour, no learned model.
// Predictor file (text, invariant culture):
//   Polimago Classification|Regression|Search
//   Extent <left> <top> <right> <bottom>      feature window relative to the reference point
//   Planes <n>
//   Steps <n>                                 search only: refinement steps of Inspect (default 4)
//   Sample <label>|<pixel values>             plane by plane, row by row; for regression the label is
//                                             the target values separated by blanks
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Stemmer.Cvb.Polimago
{
  /// <summary>An object loaded from or saved to a predictor file.</summary>
  public partial class PolimagoFactoryCreatedObject
  {
    /// <summary>The file the object was loaded from or last saved to.</summary>
    public string FileName { get; protected set; }
  }

  public abstract partial class PredictorBase : PolimagoFactoryCreatedObject
  {
    internal readonly string Kind;
    internal Rect Extent;
    internal int NumPlanes;
    internal int Steps = 4;
    internal readonly List<string> Labels = new List<string>();
    internal readonly List<double[]> Samples = new List<double[]>();

    /// <summary>Reads a predictor file of the given kind.</summary>
    protected PredictorBase(string fileName, string kind)
    {
      Kind = kind;
      string path = Image.ResolvePath(fileName);
      if (!File.Exists(path))
        throw new CvbException($"File not found: {fileName}", new FileNotFoundException(null, path));
      var inv = CultureInfo.InvariantCulture;
      foreach (string raw in File.ReadAllLines(path))
      {
        string line = raw.Trim();
        int sp = line.IndexOf(' ');
        if (sp < 0)
          continue;
        string key = line.Substring(0, sp), rest = line.Substring(sp + 1).Trim();
        var nums = key == "Sample" ? null : rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (key)
        {
          case "Polimago":
            if (rest != kind)
              throw new CvbException($"{fileName} holds a {rest} predictor, not a {kind} predictor.");
            break;
          case "Extent": Extent = new Rect(int.Parse(nums[0], inv), int.Parse(nums[1], inv), int.Parse(nums[2], inv), int.Parse(nums[3], inv)); break;
          case "Planes": NumPlanes = int.Parse(nums[0], inv); break;
          case "Steps": Steps = int.Parse(nums[0], inv); break;
          case "Sample":
            int bar = rest.IndexOf('|');
            Labels.Add(rest.Substring(0, bar).Trim());
            Samples.Add(Normalise(rest.Substring(bar + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, inv)).ToArray()));
            break;
        }
      }
      if (NumPlanes < 1 || Extent.IsEmpty || Samples.Count == 0 || Samples.Any(s => s.Length != NumPlanes * Extent.Area))
        throw new CvbException($"{fileName} is not a valid {kind} predictor.");
      FileName = fileName;
    }

    /// <summary>The feature window relative to the position a prediction is made for.</summary>
    public Rect FeatureWindowExtent => Extent;

    /// <summary>True when the image has the planes the predictor was made for and can hold its window.</summary>
    public bool IsCompatible(Image image)
      => image != null && image.Planes.Count == NumPlanes && image.Width >= Extent.Width && image.Height >= Extent.Height;

    /// <summary>Writes the predictor file.</summary>
    public void Save(string fileName)
    {
      var inv = CultureInfo.InvariantCulture;
      var sb = new StringBuilder();
      sb.AppendLine("Polimago " + Kind);
      sb.AppendLine(string.Format(inv, "Extent {0} {1} {2} {3}", Extent.Left, Extent.Top, Extent.Right, Extent.Bottom));
      sb.AppendLine("Planes " + NumPlanes.ToString(inv));
      sb.AppendLine("Steps " + Steps.ToString(inv));
      for (int i = 0; i < Samples.Count; i++)
        sb.AppendLine("Sample " + Labels[i] + "|" + string.Join(" ", Samples[i].Select(v => v.ToString("R", inv))));
      File.WriteAllText(Image.ResolvePath(fileName), sb.ToString());
      FileName = fileName;
    }

    /// <summary>Zero mean, unit length (all zero for a flat window).</summary>
    internal static double[] Normalise(double[] v)
    {
      double mean = v.Average();
      var r = v.Select(x => x - mean).ToArray();
      double norm = Math.Sqrt(r.Sum(x => x * x));
      for (int i = 0; i < r.Length; i++)
        r[i] = norm > 1e-12 ? r[i] / norm : 0;
      return r;
    }

    /// <summary>The normalised window at a position; pixels beyond the border repeat the edge.</summary>
    internal double[] Window(Image image, int x, int y)
    {
      var buffers = image.Check().Buffers;
      var v = new double[NumPlanes * Extent.Area];
      int i = 0;
      for (int p = 0; p < NumPlanes; p++)
      {
        var b = buffers[Math.Min(p, buffers.Length - 1)];
        for (int dy = Extent.Top; dy <= Extent.Bottom; dy++)
          for (int dx = Extent.Left; dx <= Extent.Right; dx++)
            v[i++] = b.Get(Math.Max(0, Math.Min(b.Width - 1, x + dx)), Math.Max(0, Math.Min(b.Height - 1, y + dy)));
      }
      return Normalise(v);
    }

    /// <summary>Correlation of the window at a position with each example.</summary>
    internal double[] Correlations(Image image, int x, int y)
    {
      var w = Window(image, x, y);
      return Samples.Select(s =>
      {
        double sum = 0;
        for (int i = 0; i < s.Length; i++) sum += s[i] * w[i];
        return sum;
      }).ToArray();
    }
  }

  /// <summary>A class name with its confidence.</summary>
  public partial class ClassificationResult
  {
    internal ClassificationResult(string name, double quality) { Name = name; Quality = quality; }

    public string Name { get; }
    public double Quality { get; }

    public override string ToString() => $"{Name} ({Quality:0.###})";
  }

  /// <summary>Tells the class at a position: the class of the best correlating example.</summary>
  public partial class ClassificationPredictor : PredictorBase
  {
    public ClassificationPredictor(string fileName) : base(fileName, "Classification")
    {
      Classes = Labels.Distinct().ToList().AsReadOnly();
    }

    /// <summary>The class names, in the order of the confidences Classify gives.</summary>
    public IReadOnlyList<string> Classes { get; }

    public int NumClasses => Classes.Count;

    public ClassificationResult Classify(Image image, Point2D position) => Classify(image, position, out _);

    /// <summary>Classifies; a class's confidence is its best example's correlation (0 when negative).</summary>
    public ClassificationResult Classify(Image image, Point2D position, out double[] confidences)
    {
      var r = Correlations(image, position.X, position.Y);
      confidences = Classes.Select(c => Math.Max(0, Enumerable.Range(0, r.Length).Where(i => Labels[i] == c).Max(i => r[i]))).ToArray();
      int best = Array.IndexOf(confidences, confidences.Max());
      return new ClassificationResult(Classes[best], confidences[best]);
    }
  }

  /// <summary>Predicts values at a position: the targets of the best correlating example.</summary>
  public partial class RegressionPredictor : PredictorBase
  {
    private readonly double[][] _targets;

    public RegressionPredictor(string fileName) : base(fileName, "Regression")
    {
      var inv = CultureInfo.InvariantCulture;
      _targets = Labels.Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, inv)).ToArray()).ToArray();
      if (_targets.Any(t => t.Length != _targets[0].Length || t.Length == 0))
        throw new CvbException($"{fileName} has examples with differing target dimensions.");
    }

    public int RegressionDimension => _targets[0].Length;

    public double[] PredictVector(Image image, Point2D position)
    {
      var r = Correlations(image, position.X, position.Y);
      return (double[])_targets[Array.IndexOf(r, r.Max())].Clone();
    }
  }
}
