// Stand-in for the imaging SDK's pattern classifier: the members an interactive teach tool adds to the
// correlation classifier of Classifier.cs: the contrast a window needs to be searched (the learn
// parameter, editable on the classifier), the quality measure, the models as a collection, and reading a
// line of characters: the leftmost hit in the area, then from each hit the best hit within the read area
// around the position its model's advance vector points to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Stemmer.Cvb.Minos
{
  /// <summary>What the quality of a search result measures.</summary>
  public enum QualityFeedback
  {
    /// <summary>The correlation coefficient of the pattern with the image.</summary>
    Correlation,
  }

  public partial class Classifier
  {
    /// <summary>Least grey-value spread (standard deviation) of a window for it to be searched.</summary>
    public int ContrastTrigger
    {
      get => LearnParameters.ContrastTrigger;
      set => LearnParameters.ContrastTrigger = value;
    }

    public QualityFeedback QualityMeasure { get; set; } = QualityFeedback.Correlation;

    /// <summary>The correlation classifier is learnt from 8-bit images.</summary>
    public bool IsMinos16BitClassifier => false;

    /// <summary>
    /// Reads a line: the leftmost hit in the area, then repeatedly the best hit in
    /// <paramref name="readArea"/> (relative) around the last hit moved by its model's advance vector,
    /// until none is found or the line turns back onto a hit.
    /// </summary>
    public SearchResult[] Read(ImagePlane plane, Area2D area, double density, Area2D readArea)
    {
      var line = new List<SearchResult>();
      int locality = Math.Max(1, ModelList.Count == 0 ? 1 : ModelList.Min(m => Math.Min(m.FeatureWindow.Width, m.FeatureWindow.Height)) / 2);
      var hit = SearchAll(plane, area, density, locality).OrderBy(r => r.X).ThenBy(r => r.Y).FirstOrDefault() ?? SearchResult.Empty;
      while (hit != SearchResult.Empty && line.All(r => Math.Abs(r.X - hit.X) > 0.5 || Math.Abs(r.Y - hit.Y) > 0.5))
      {
        line.Add(hit);
        var advance = ModelList.First(m => m.Name == hit.Name).AdvanceVector;
        if (advance.Length < 1)
          break;
        hit = Search(plane, SearchMode.Best, readArea.Translate(hit.Position + advance), density);
      }
      return line.ToArray();
    }

    /// <summary>The models of a classifier.</summary>
    public partial class ModelInformationCollection : IReadOnlyList<ClassifierModel>
    {
      private readonly List<ClassifierModel> _models;
      internal ModelInformationCollection(List<ClassifierModel> models) { _models = models; }

      public int Count => _models.Count;
      public ClassifierModel this[int index] => _models[index];

      public IEnumerator<ClassifierModel> GetEnumerator() => _models.GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

      public override string ToString() => $"{Count} models";
    }
  }

  public partial class ClassifierFactory
  {
    /// <summary>Least number of features of a learnt pattern (the name the teach tool uses).</summary>
    public int MinPairFeatures
    {
      get => MinFeatureCount;
      set => MinFeatureCount = value;
    }
  }

  internal static partial class Correlation
  {
    internal sealed partial class Plane
    {
      /// <summary>Standard deviation of the grey values in the window at a position; 0 outside.</summary>
      internal double Spread(Point2D at, Rect window)
      {
        if (!Fits(at, window))
          return 0;
        int l = at.X + window.Left, t = at.Y + window.Top, r = at.X + window.Right + 1, b = at.Y + window.Bottom + 1;
        int n = window.Width * window.Height, w1 = Width + 1;
        double s = _sum[b * w1 + r] - _sum[t * w1 + r] - _sum[b * w1 + l] + _sum[t * w1 + l];
        double sq = _sumSq[b * w1 + r] - _sumSq[t * w1 + r] - _sumSq[b * w1 + l] + _sumSq[t * w1 + l];
        return Math.Sqrt(Math.Max(0, sq / n - s * s / n / n));
      }
    }
  }
}
