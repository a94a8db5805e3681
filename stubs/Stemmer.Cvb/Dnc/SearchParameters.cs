// Stand-in for the imaging SDK's DNC search parameters and results. Of the parameters, the stand-in
// finder (Finder.cs) uses MinScore, MinCoverage and PartsToFind; the others are kept as set.
using System;

namespace Stemmer.Cvb.Dnc.Search
{
  public partial struct SearchParameters
  {
    /// <summary>The parameters a search starts from.</summary>
    public static SearchParameters Default => new SearchParameters
    {
      HypothesesThreshold = 0.5,
      DerivativePatchSize = 3,
      IndifferentRadius = 0,
      PartsToFind = 1,
      RawResultsOnly = false,
      ICPShrink = 2,
      ICPMaxIterations = 20,
      PrecisionThreshold = 0.001,
      MinCoverage = 0.5,
      MaxOcclusion = 0.5,
      MaxInconsistency = 0.5,
      MinScore = 0.5,
    };

    public double HypothesesThreshold { get; set; }
    public int DerivativePatchSize { get; set; }
    public double IndifferentRadius { get; set; }
    public int PartsToFind { get; set; }
    public bool RawResultsOnly { get; set; }
    public int ICPShrink { get; set; }
    public int ICPMaxIterations { get; set; }
    public double PrecisionThreshold { get; set; }
    public double MinCoverage { get; set; }
    public double MaxOcclusion { get; set; }
    public double MaxInconsistency { get; set; }
    public double MinScore { get; set; }
  }

  /// <summary>A found object: score, position and rotation (a unit axis and the angle about it).</summary>
  public partial class SearchResult
  {
    internal SearchResult(double score, Point3Dd position, Point3Dd rotationVector, Angle theta)
    {
      Score = score; Position = position; RotationVector = rotationVector; Theta = theta;
    }

    public double Score { get; }
    public Point3Dd Position { get; }
    public Point3Dd RotationVector { get; }
    public Angle Theta { get; }
  }
}
