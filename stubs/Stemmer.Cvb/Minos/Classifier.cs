// Stand-in for the imaging SDK's pattern classifier (learning and search). Heavy in the real product; here
// the plainest honest form: a classifier keeps, per model, the feature windows of training instances as
// correlation templates, and the search scores positions by normalised cross-correlation with them.
// Learning walks through the training set's instances; an instance the templates learnt so far do not
// find (right name, quality at least Threshold, within IndifferenceRadius) adds its window as a template.
// Windows with a grey-value spread below ContrastTrigger are not learnt. MinFeatureCount and
// NegativesDensity are kept with the classifier; the correlation learner needs them not.
// The classifier file format (.clf) is this stand-in's own: "CLF1", comment, creation date, training set
// name, threshold, the four learn parameters, then per model its name, feature window, advance vector and
// templates (zero-mean, unit-length values).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Stemmer.Cvb.Minos
{
  /// <summary>Which hit a single search returns.</summary>
  public enum SearchMode
  {
    /// <summary>The first hit in scan order.</summary>
    First,
    /// <summary>The hit of highest quality.</summary>
    Best,
    /// <summary>The hit of highest quality (the correlation search finds the optimum directly).</summary>
    Optimum,
    /// <summary>The hit of highest quality; overlapping models are accepted.</summary>
    AcceptOlap,
  }

  /// <summary>A hit of a search: the model found and its position.</summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public partial class SearchResult : IEquatable<SearchResult>
  {
    public SearchResult(string name, double x, double y, double quality)
    {
      Name = name; X = x; Y = y; Quality = quality;
    }

    /// <summary>The result of a search that found nothing.</summary>
    public static SearchResult Empty { get; } = new SearchResult("", 0, 0, 0);

    public string Name { get; }
    public double X { get; }
    public double Y { get; }
    public Point2Dd Position => new Point2Dd(X, Y);
    /// <summary>Correlation of the model with the image at the position (0..1).</summary>
    public double Quality { get; }

    public static bool operator ==(SearchResult a, SearchResult b) => ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
    public static bool operator !=(SearchResult a, SearchResult b) => !(a == b);

    public bool Equals(SearchResult other) => !ReferenceEquals(other, null) && Name == other.Name && X == other.X && Y == other.Y && Quality == other.Quality;
    public override bool Equals(object obj) => Equals(obj as SearchResult);
    public override int GetHashCode() => (Name ?? "").GetHashCode() ^ X.GetHashCode() ^ Y.GetHashCode() * 397;
    public override string ToString() => $"{Name} at ({X}, {Y}), quality {Quality:F3}";
  }

  /// <summary>The learning parameters a classifier was made with.</summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public partial class LearnParameters
  {
    public int ContrastTrigger { get; set; } = 8;
    public int IndifferenceRadius { get; set; } = 1;
    public int MinFeatureCount { get; set; } = 16;
    public double NegativesDensity { get; set; } = 0.1;

    public override string ToString() => $"Contrast {ContrastTrigger}, radius {IndifferenceRadius}";
  }

  /// <summary>A model of a classifier.</summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public partial class ClassifierModel
  {
    internal readonly List<double[]> Templates = new List<double[]>();

    internal ClassifierModel(string name, Rect featureWindow, Point2Dd advanceVector)
    {
      Name = name; FeatureWindow = featureWindow; AdvanceVector = advanceVector;
    }

    public string Name { get; }
    public Rect FeatureWindow { get; }
    public Point2Dd AdvanceVector { get; }
    public int TemplateCount => Templates.Count;

    public override string ToString() => Name;
  }

  public partial class Classifier : IDisposable
  {
    internal readonly List<ClassifierModel> ModelList = new List<ClassifierModel>();

    internal Classifier(LearnParameters parameters, string trainingSetName)
    {
      LearnParameters = parameters;
      TrainingSetName = trainingSetName;
      CreationDate = DateTime.Now;
    }

    /// <summary>Loads a classifier file.</summary>
    public Classifier(string fileName)
    {
      string path = Image.ResolvePath(fileName);
      if (!File.Exists(path))
        throw new CvbException($"File not found: {fileName}", new FileNotFoundException(null, path));
      try
      {
        using (var r = new BinaryReader(File.OpenRead(path)))
        {
          if (new string(r.ReadChars(4)) != "CLF1")
            throw new InvalidDataException("Not a classifier file of this format.");
          Comment = r.ReadString();
          CreationDate = new DateTime(r.ReadInt64());
          TrainingSetName = r.ReadString();
          Threshold = r.ReadDouble();
          LearnParameters = new LearnParameters { ContrastTrigger = r.ReadInt32(), IndifferenceRadius = r.ReadInt32(), MinFeatureCount = r.ReadInt32(), NegativesDensity = r.ReadDouble() };
          int n = r.ReadInt32();
          for (int i = 0; i < n; i++)
          {
            var m = new ClassifierModel(r.ReadString(), new Rect(r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32()), new Point2Dd(r.ReadDouble(), r.ReadDouble()));
            int count = r.ReadInt32(), len = m.FeatureWindow.Width * m.FeatureWindow.Height;
            for (int k = 0; k < count; k++)
              m.Templates.Add(Enumerable.Range(0, len).Select(_ => r.ReadDouble()).ToArray());
            ModelList.Add(m);
          }
        }
      }
      catch (Exception ex) when (!(ex is CvbException))
      {
        throw new CvbException($"Unable to load {fileName}: {ex.Message}", ex);
      }
      FileName = fileName;
    }

    [ReadOnly(true)]
    public string FileName { get; private set; }

    public string Comment { get; set; } = "";

    [ReadOnly(true)]
    public DateTime CreationDate { get; private set; }

    [ReadOnly(true)]
    public string TrainingSetName { get; private set; }

    /// <summary>Least quality (correlation) of a search hit.</summary>
    public double Threshold { get; set; } = 0.75;

    [ReadOnly(true)]
    public LearnParameters LearnParameters { get; private set; }

    public ModelInformationCollection Models => new ModelInformationCollection(ModelList);

    /// <summary>The union of the models' feature windows.</summary>
    public Rect Extent => ModelList.Count == 0 ? Rect.Empty : new Rect(ModelList.Min(m => m.FeatureWindow.Left), ModelList.Min(m => m.FeatureWindow.Top),
      ModelList.Max(m => m.FeatureWindow.Right), ModelList.Max(m => m.FeatureWindow.Bottom));

    public bool IsDisposed { get; private set; }

    public void Save(string fileName)
    {
      using (var w = new BinaryWriter(File.Create(Image.ResolvePath(fileName))))
      {
        w.Write("CLF1".ToCharArray());
        w.Write(Comment ?? ""); w.Write(CreationDate.Ticks); w.Write(TrainingSetName ?? ""); w.Write(Threshold);
        w.Write(LearnParameters.ContrastTrigger); w.Write(LearnParameters.IndifferenceRadius);
        w.Write(LearnParameters.MinFeatureCount); w.Write(LearnParameters.NegativesDensity);
        w.Write(ModelList.Count);
        foreach (var m in ModelList)
        {
          w.Write(m.Name);
          w.Write(m.FeatureWindow.Left); w.Write(m.FeatureWindow.Top); w.Write(m.FeatureWindow.Right); w.Write(m.FeatureWindow.Bottom);
          w.Write(m.AdvanceVector.X); w.Write(m.AdvanceVector.Y);
          w.Write(m.Templates.Count);
          foreach (var t in m.Templates)
            foreach (var v in t) w.Write(v);
        }
      }
      FileName = fileName;
    }

    /// <summary>The best model and its quality at one position.</summary>
    internal void Score(Correlation.Plane plane, Point2D at, out ClassifierModel model, out double quality)
    {
      model = null;
      quality = double.NegativeInfinity;
      foreach (var m in ModelList)
      {
        if (plane.Spread(at, m.FeatureWindow) < ContrastTrigger)
          continue;
        foreach (var t in m.Templates)
        {
          double q = plane.Score(t, at, m.FeatureWindow);
          if (q > quality) { quality = q; model = m; }
        }
      }
    }

    private SearchResult Result(ClassifierModel model, Point2D at, double quality)
      => new SearchResult(model.Name, at.X, at.Y, Math.Max(0, quality));

    /// <summary>The positions searched: every step-th pixel of the area (density 1 is every pixel).</summary>
    private static IEnumerable<Point2D> Grid(Rect r, int step)
    {
      for (int y = r.Top; y <= r.Bottom; y += step)
        for (int x = r.Left; x <= r.Right; x += step)
          yield return new Point2D(x, y);
    }

    private static int Step(double density) => Math.Max(1, (int)Math.Round(1 / Math.Sqrt(Math.Max(0.01, Math.Min(1, density)))));

    /// <summary>Moves a hit to the best position within <paramref name="radius"/> pixels (inside the area).</summary>
    private SearchResult Refine(Correlation.Plane plane, Rect area, Point2D at, int radius)
    {
      ClassifierModel best = null;
      double bestQ = double.NegativeInfinity;
      Point2D bestAt = at;
      for (int y = Math.Max(area.Top, at.Y - radius); y <= Math.Min(area.Bottom, at.Y + radius); y++)
        for (int x = Math.Max(area.Left, at.X - radius); x <= Math.Min(area.Right, at.X + radius); x++)
        {
          Score(plane, new Point2D(x, y), out var m, out var q);
          if (m != null && q > bestQ) { best = m; bestQ = q; bestAt = new Point2D(x, y); }
        }
      return Result(best, bestAt, bestQ);
    }

    /// <summary>All hits in the area, at least <paramref name="locality"/> pixels apart, best first.</summary>
    public SearchResult[] SearchAll(ImagePlane plane, Area2D area, double density, int locality)
    {
      var grey = new Correlation.Plane(plane);
      var rect = area.ToRect(plane.Parent.Size);
      int step = Step(density);
      var candidates = new List<SearchResult>();
      foreach (var p in Grid(rect, step))
      {
        Score(grey, p, out var m, out var q);
        if (m != null && q >= Threshold - 0.1 * (step - 1))
          candidates.Add(Refine(grey, rect, p, step - 1));
      }
      var hits = new List<SearchResult>();
      foreach (var c in candidates.Where(c => c.Quality >= Threshold).OrderByDescending(c => c.Quality))
        if (hits.All(h => Math.Max(Math.Abs(h.X - c.X), Math.Abs(h.Y - c.Y)) >= locality))
          hits.Add(c);
      return hits.ToArray();
    }

    /// <summary>One hit in the area (see <see cref="SearchMode"/>); SearchResult.Empty when there is none.</summary>
    public SearchResult Search(ImagePlane plane, SearchMode mode, Area2D area, double density)
    {
      var grey = new Correlation.Plane(plane);
      var rect = area.ToRect(plane.Parent.Size);
      int step = Step(density);
      SearchResult best = SearchResult.Empty;
      foreach (var p in Grid(rect, step))
      {
        Score(grey, p, out var m, out var q);
        if (m == null || q < Threshold - 0.1 * (step - 1))
          continue;
        var hit = Refine(grey, rect, p, step - 1);
        if (hit.Quality < Threshold)
          continue;
        if (mode == SearchMode.First)
          return hit;
        if (hit.Quality > best.Quality)
          best = hit;
      }
      return best;
    }

    public void Dispose()
    {
      IsDisposed = true;
      ModelList.Clear();
    }

    public override string ToString() => $"{ModelList.Count} models";
  }

  public partial class LearnProgressEventArgs : EventArgs
  {
    public LearnProgressEventArgs(int totalInstances, int correctInstances, int currentInstanceIndex)
    {
      TotalInstances = totalInstances; CorrectInstances = correctInstances; CurrentInstanceIndex = currentInstanceIndex;
    }

    public int TotalInstances { get; }
    public int CorrectInstances { get; }
    /// <summary>The instance just learnt, counted from 1.</summary>
    public int CurrentInstanceIndex { get; }
    /// <summary>Set to false to cancel the learning.</summary>
    public bool Continue { get; set; } = true;
  }

  /// <summary>Learns classifiers from training sets.</summary>
  public partial class ClassifierFactory
  {
    /// <summary>Least grey-value spread of a feature window that is learnt.</summary>
    public int ContrastTrigger { get; set; } = 8;
    /// <summary>How far (pixels) a hit may lie from an instance and still count as finding it.</summary>
    public int IndifferenceRadius { get; set; } = 1;
    public int MinFeatureCount { get; set; } = 16;
    public double NegativesDensity { get; set; } = 0.1;

    /// <summary>Raised after each instance, on the learning thread; Continue = false cancels.</summary>
    public event EventHandler<LearnProgressEventArgs> LearnProgress;

    /// <summary>Learns a classifier; throws OperationCanceledException when a progress handler cancels.</summary>
    public Classifier Learn(TrainingSet trainingSet)
    {
      var instances = trainingSet.Images.SelectMany(i => i.Instances).ToList();
      if (instances.Count == 0)
        throw new CvbException("The training set holds no instance.");
      var clf = new Classifier(new LearnParameters
      {
        ContrastTrigger = ContrastTrigger, IndifferenceRadius = IndifferenceRadius,
        MinFeatureCount = MinFeatureCount, NegativesDensity = NegativesDensity,
      }, trainingSet.FileName);
      foreach (var m in trainingSet.Models)
        clf.ModelList.Add(new ClassifierModel(m.Name, m.FeatureWindow, m.AdvanceVector));
      var planes = new Dictionary<TrainingSet.ImageInfo, Correlation.Plane>();
      int correct = 0;
      for (int i = 0; i < instances.Count; i++)
      {
        var inst = instances[i];
        if (!planes.TryGetValue(inst.SourceImage, out var grey))
          planes[inst.SourceImage] = grey = new Correlation.Plane(inst.SourceImage.Image.Planes[0]);
        var at = inst.Location.Round();
        var model = clf.ModelList.First(m => m.Name == inst.Model.Name);
        var area = new Rect(at.X - IndifferenceRadius, at.Y - IndifferenceRadius, at.X + IndifferenceRadius, at.Y + IndifferenceRadius);
        bool found = false;
        foreach (var p in Enumerable.Range(area.Top, area.Height).SelectMany(y => Enumerable.Range(area.Left, area.Width).Select(x => new Point2D(x, y))))
        {
          clf.Score(grey, p, out var m, out var q);
          found |= m == model && q >= clf.Threshold;
        }
        if (found)
          correct++;
        else if (grey.Fits(at, model.FeatureWindow) && Spread(inst.SourceImage.Image.Planes[0], at, model.FeatureWindow) >= ContrastTrigger)
          model.Templates.Add(Correlation.Template(inst.SourceImage.Image.Planes[0], at, model.FeatureWindow));
        var e = new LearnProgressEventArgs(instances.Count, correct, i + 1);
        LearnProgress?.Invoke(this, e);
        if (!e.Continue)
          throw new OperationCanceledException("Learning was cancelled.");
      }
      clf.ModelList.RemoveAll(m => m.Templates.Count == 0);
      if (clf.ModelList.Count == 0)
        throw new CvbException("No instance of the training set has contrast enough to be learnt.");
      return clf;
    }

    /// <summary>Standard deviation of the grey values in the window.</summary>
    private static double Spread(ImagePlane plane, Point2D at, Rect window)
    {
      double s = 0, sq = 0;
      int n = window.Width * window.Height;
      for (int y = window.Top; y <= window.Bottom; y++)
        for (int x = window.Left; x <= window.Right; x++)
        {
          double v = plane.GetPixel(at.X + x, at.Y + y);
          s += v; sq += v * v;
        }
      return Math.Sqrt(Math.Max(0, sq / n - s * s / n / n));
    }
  }
}
