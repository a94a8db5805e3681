// Stand-in for the imaging SDK's Polimago search learning: a factory turns the instances of a training
// set's model into a search predictor of the kind SearchPredictor.cs reads, writes and searches with:
// per instance the feature window as it is and, for the invariances asked for, copies of it rotated and
// scaled over the given ranges (bilinear), each labelled with its pose (a11 a12 a21 a22), which a
// search hit then reports. Nothing else is learnt: lambda, the feature resolutions, the preprocessing
// code, the extraction radius and the number of classification steps are kept as set; the sample size
// caps the examples per instance.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Stemmer.Cvb.Minos;

namespace Stemmer.Cvb.Polimago
{
  /// <summary>The transformations of the model a search predictor is learnt for.</summary>
  [Flags]
  public enum InvarianceType
  {
    None = 0,
    Scale = 1,
    Rotation = 2,
    RotationScale = Rotation | Scale,
    Affine = 4,
  }

  public abstract partial class PredictorBase
  {
    /// <summary>An empty search predictor's base, to be filled with examples.</summary>
    internal PredictorBase(Rect extent, int planes)
    {
      Kind = "Search";
      Extent = extent;
      NumPlanes = planes;
    }
  }

  public partial class SearchPredictor : IDisposable
  {
    /// <summary>An empty search predictor, to be filled with examples.</summary>
    internal SearchPredictor(Rect extent, int planes) : base(extent, planes) { }

    /// <summary>The number of image planes the predictor works on.</summary>
    public int ImagePlanes => NumPlanes;
    public double Lambda { get; internal set; }
    public string Preprocessing { get; internal set; } = string.Empty;
    public InterpolationType Interpolation { get; internal set; }

    public int FeatureResolutionStep1And2 { get; internal set; }
    public int FeatureResolutionRest { get; internal set; }
    public int SampleSize { get; internal set; }
    public InvarianceType Invariances { get; internal set; }
    public ValueRange<Angle> RotationRange { get; internal set; }
    public ValueRange<double> ScaleRange { get; internal set; }
    public double ExtractionRadius { get; internal set; }

    public void Dispose()
    {
      Samples.Clear();
      Labels.Clear();
    }

    /// <summary>The pose a label holds (identity for an example without one).</summary>
    internal static Matrix2D Pose(string label)
    {
      var v = (label ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      return v.Length == 4
        ? new Matrix2D(double.Parse(v[0], CultureInfo.InvariantCulture), double.Parse(v[1], CultureInfo.InvariantCulture),
          double.Parse(v[2], CultureInfo.InvariantCulture), double.Parse(v[3], CultureInfo.InvariantCulture))
        : Matrix2D.Identity;
    }

    /// <summary>The pose of the example that correlates best at a position.</summary>
    internal Matrix2D PoseAt(Image image, int x, int y)
    {
      var c = Correlations(image, x, y);
      return Pose(Labels[Array.IndexOf(c, c.Max())]);
    }

    internal static string Label(Matrix2D m)
      => string.Join(" ", new[] { m.A11, m.A12, m.A21, m.A22 }.Select(a => a.ToString("R", CultureInfo.InvariantCulture)));
  }

  public partial class SearchResult
  {
    /// <summary>The scale of the pose (the root of its determinant).</summary>
    public double Scale => Math.Sqrt(Math.Abs(Matrix.Det));

    /// <summary>The rotation of the pose.</summary>
    public Angle Rotation => Angle.FromRadians(Math.Atan2(Matrix.A21, Matrix.A11));
  }
}

namespace Stemmer.Cvb.Polimago.Training
{
  /// <summary>Learns a search predictor from the instances of a training set.</summary>
  public class SearchPredictorFactory : PredictorFactoryBase
  {
    /// <summary>The scales a search predictor can be learnt for.</summary>
    public static ValueRange<double> ScaleFactorRange => new ValueRange<double>(0.5, 2.0);

    /// <summary>Steps per range of rotation, scale or singular value.</summary>
    private const int Steps = 5;

    public ValueRange<Angle> AngleRange { get; set; } = new ValueRange<Angle>(Angle.FromDegrees(0), Angle.FromDegrees(0));
    public ValueRange<double> ScaleRange { get; set; } = new ValueRange<double>(1, 1);
    public ValueRange<double> SingularValueRange { get; set; } = new ValueRange<double>(1, 1);
    public InvarianceType Invariances { get; set; }
    public double ExtractionRadius { get; set; }
    public int FeatureResolutionStep1And2 { get; set; }
    public int FeatureResolutionRest { get; set; }
    public int NumClassificationSteps { get; set; } = 4;
    public int SampleSize { get; set; } = 1;

    private static double[] Spread(double min, double max)
      => min == max ? new[] { min } : Enumerable.Range(0, Steps).Select(i => min + (max - min) * i / (Steps - 1)).ToArray();

    /// <summary>The poses examples are made for: the identity first, then the invariances over their ranges.</summary>
    internal List<Matrix2D> Poses()
    {
      var angles = (Invariances & InvarianceType.Rotation) != 0 || Invariances == InvarianceType.Affine
        ? Spread(AngleRange.Min.Rad, AngleRange.Max.Rad) : new[] { 0.0 };
      var scales = (Invariances & InvarianceType.Scale) != 0 ? Spread(ScaleRange.Min, ScaleRange.Max) : new[] { 1.0 };
      var poses = new List<Matrix2D> { Matrix2D.Identity };
      foreach (double a in angles)
      {
        var rotation = new Matrix2D(Angle.FromRadians(a));
        if (Invariances == InvarianceType.Affine)
          foreach (double s1 in Spread(SingularValueRange.Min, SingularValueRange.Max))
            foreach (double s2 in Spread(SingularValueRange.Min, SingularValueRange.Max))
              poses.Add(rotation * new Matrix2D(s1, s2));
        else
          foreach (double s in scales)
            poses.Add(rotation * new Matrix2D(s));
      }
      return poses.Distinct().ToList();
    }

    /// <summary>
    /// Learns from all instances of the training set; throws a CvbException when it holds none, and an
    /// OperationCanceledException when a progress listener stops it.
    /// </summary>
    public SearchPredictor TrainPredictor(TrainingSet trainingSet)
    {
      var instances = trainingSet.Images.SelectMany(i => i.Instances).ToList();
      if (instances.Count == 0)
        throw new CvbException("The training set holds no instance.");
      var extent = instances[0].Model.FeatureWindow;
      var poses = Poses();
      // The sample size caps the examples per instance: evenly spread over the poses, the identity first.
      int count = Math.Max(1, Math.Min(SampleSize, poses.Count));
      var chosen = Enumerable.Range(0, count).Select(i => poses[(int)((long)i * poses.Count / count)]).ToList();
      var predictor = new SearchPredictor(extent, 1)
      {
        Steps = NumClassificationSteps, Lambda = Lambda, Preprocessing = Preprocessing,
        FeatureResolutionStep1And2 = FeatureResolutionStep1And2, FeatureResolutionRest = FeatureResolutionRest,
        SampleSize = SampleSize, Invariances = Invariances, RotationRange = AngleRange,
        ScaleRange = Invariances == InvarianceType.Affine ? SingularValueRange : ScaleRange, ExtractionRadius = ExtractionRadius,
      };
      ReportStart(2, "Learning", instances.Count);
      foreach (var inst in instances)
      {
        ReportStart(1, "Extracting examples", chosen.Count);
        foreach (var pose in chosen)
        {
          predictor.Labels.Add(SearchPredictor.Label(pose));
          predictor.Samples.Add(PredictorBase.Normalise(Example(inst.SourceImage.Image.Planes[0], inst.Location, extent, pose.Invert())));
          ReportStep(1);
        }
        ReportStep(2);
      }
      return predictor;
    }

    /// <summary>The window's pixels sampled at the location plus the inverse pose applied to each offset (bilinear, edges repeated).</summary>
    private static double[] Example(ImagePlane plane, Point2Dd location, Rect extent, Matrix2D inverse)
    {
      int w = plane.Parent.Width, h = plane.Parent.Height;
      double At(int x, int y) => plane.GetPixel(Math.Max(0, Math.Min(w - 1, x)), Math.Max(0, Math.Min(h - 1, y)));
      var v = new double[extent.Area];
      int i = 0;
      for (int dy = extent.Top; dy <= extent.Bottom; dy++)
        for (int dx = extent.Left; dx <= extent.Right; dx++)
        {
          var p = location + inverse * new Point2Dd(dx, dy);
          int x0 = (int)Math.Floor(p.X), y0 = (int)Math.Floor(p.Y);
          double fx = p.X - x0, fy = p.Y - y0;
          v[i++] = (At(x0, y0) * (1 - fx) + At(x0 + 1, y0) * fx) * (1 - fy) + (At(x0, y0 + 1) * (1 - fx) + At(x0 + 1, y0 + 1) * fx) * fy;
        }
      return v;
    }
  }
}

namespace Stemmer.Cvb.Polimago.Training
{
  public abstract partial class PredictorFactoryBase
  {
    /// <summary>A numbered phase starts.</summary>
    protected void ReportStart(int id, string caption, int totalSteps)
      => StartProgressReport?.Invoke(this, new StartProgressReportEventArgs(caption, totalSteps, id));
  }
}
