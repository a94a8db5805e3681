// Stand-in for the imaging SDK's Polimago search: the examples of a search predictor file (see
// Predictor.cs) are correlated with the image on a grid, each grid point climbs to the correlation's
// nearest peak, peaks over the threshold are hits, and hits closer than the locality to a better one
// are dropped.
// The pose matrix of a hit is the pose the best correlating example there is labelled with (SearchTraining.cs),
// the identity for an example without one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stemmer.Cvb.Polimago
{
  /// <summary>A hit of a search: position, quality (the correlation) and pose.</summary>
  public partial class SearchResult
  {
    internal SearchResult(double x, double y, double quality)
    {
      X = x; Y = y; Quality = quality;
    }

    /// <summary>The result of a search that found nothing.</summary>
    public static SearchResult None { get; } = new SearchResult(double.NaN, double.NaN, 0);

    public double X { get; }
    public double Y { get; }
    public double Quality { get; }
    public double Confidence => Quality;

    /// <summary>Rotation and scale of the hit relative to the examples.</summary>
    public Matrix2D Matrix { get; internal set; } = Matrix2D.Identity;

    public override string ToString() => $"({X}, {Y}) q={Quality:0.###}";
  }

  public partial class SearchPredictor : PredictorBase
  {
    public SearchPredictor(string fileName) : base(fileName, "Search") { }

    /// <summary>Number of refinement steps Inspect makes.</summary>
    public int NumClassificationSteps => Steps;

    private double Score(Image image, int x, int y) => Correlations(image, x, y).Max();

    /// <summary>The positions inside the area at which the feature window lies inside the image.</summary>
    private Rect Valid(Image image, Rect area) => Rect.Intersect(area,
      new Rect(-Extent.Left, -Extent.Top, image.Width - 1 - Extent.Right, image.Height - 1 - Extent.Bottom));

    /// <summary>Moves to the best neighbour at the given distance until none is better.</summary>
    private SearchResult Climb(Image image, Rect valid, int x, int y, double q, int distance)
    {
      while (true)
      {
        int bx = x, by = y;
        double bq = q;
        for (int dy = -distance; dy <= distance; dy += distance)
          for (int dx = -distance; dx <= distance; dx += distance)
          {
            var p = new Point2D(x + dx, y + dy);
            if ((dx != 0 || dy != 0) && valid.Contains(p))
            {
              double s = Score(image, p.X, p.Y);
              if (s > bq) { bx = p.X; by = p.Y; bq = s; }
            }
          }
        if (bx == x && by == y)
          return new SearchResult(x, y, q) { Matrix = PoseAt(image, x, y) };
        x = bx; y = by; q = bq;
      }
    }

    /// <summary>
    /// Searches the area: the grid pitch is <paramref name="step"/> times the feature window's smaller side,
    /// peaks need a correlation of at least <paramref name="threshold"/>, and of hits closer than
    /// <paramref name="locality"/> times the window's larger side only the best is kept.
    /// </summary>
    public SearchResult[] GridSearch(Image image, Rect area, double step, double threshold, double locality)
    {
      var valid = Valid(image, area);
      if (valid.IsEmpty)
        return new SearchResult[0];
      int pitch = Math.Max(1, (int)Math.Round(step * Math.Min(Extent.Width, Extent.Height)));
      var hits = new List<SearchResult>();
      for (int y = valid.Top; y <= valid.Bottom; y += pitch)
        for (int x = valid.Left; x <= valid.Right; x += pitch)
        {
          var hit = Climb(image, valid, x, y, Score(image, x, y), 1);
          if (hit.Quality >= threshold)
            hits.Add(hit);
        }
      double minDistance = locality * Math.Max(Extent.Width, Extent.Height);
      var kept = new List<SearchResult>();
      foreach (var h in hits.OrderByDescending(h => h.Quality))
        if (kept.All(k => Math.Sqrt((k.X - h.X) * (k.X - h.X) + (k.Y - h.Y) * (k.Y - h.Y)) > Math.Max(minDistance, 0.5)))
          kept.Add(h);
      return kept.ToArray();
    }

    /// <summary>
    /// Refines a start position in steps of halving distance; <paramref name="intermediates"/> holds the
    /// result after each step. Stops early once a one-pixel step no longer moves. None when the window
    /// does not fit at the start position.
    /// </summary>
    public SearchResult Inspect(Image image, Point2D position, out int numSteps, out SearchResult[] intermediates)
    {
      var valid = Valid(image, image.Bounds);
      var steps = new List<SearchResult>();
      if (valid.Contains(position))
      {
        int x = position.X, y = position.Y, distance = Math.Max(1, Math.Min(Extent.Width, Extent.Height) / 2);
        double q = Score(image, x, y);
        while (steps.Count < Steps)
        {
          var next = Climb(image, valid, x, y, q, distance);
          steps.Add(next);
          bool moved = next.X != x || next.Y != y;
          x = (int)next.X; y = (int)next.Y; q = next.Quality;
          if (distance == 1 && !moved)
            break;
          distance = Math.Max(1, distance / 2);
        }
      }
      numSteps = steps.Count;
      intermediates = steps.ToArray();
      return steps.Count > 0 ? steps[steps.Count - 1] : SearchResult.None;
    }
  }
}
