// Stand-in for the imaging SDK's Polimago classification and regression learning: a factory turns the
// samples of a sample image list into a predictor of the kind Predictor.cs reads and writes, holding the
// feature window of each sample (around the list's feature window origin) with its label. The predictor
// then answers by nearest example (normalised cross-correlation): nothing else is learnt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.SampleDatabase;

namespace Stemmer.Cvb.Polimago
{
  public enum ClassificationType { Unspecified, OneVersusAll, OneVersusOne }

  public partial class PolimagoFactoryCreatedObject
  {
    public double Lambda { get; internal set; }
    public string Preprocessing { get; internal set; } = string.Empty;
    public InterpolationType Interpolation { get; internal set; }

    /// <summary>The feature window relative to the position a prediction is made for.</summary>
    public Rect FeatureWindowExtent => WindowExtent;

    internal virtual Rect WindowExtent => Window;

    /// <summary>The feature window of an object that is no predictor (a test result: its predictor's).</summary>
    internal Rect Window;

    /// <summary>The number of image planes the object works on.</summary>
    public int ImagePlanes => PlaneCount;

    internal virtual int PlaneCount => Planes;

    internal int Planes;

    /// <summary>The size of the window the features are taken from (the stand-in takes the feature window as it is).</summary>
    public Size2D RetinaSize => new Size2D(WindowExtent.Width, WindowExtent.Height);

    /// <summary>The scale from the feature window to the retina.</summary>
    public Point2Dd Correction => new Point2Dd(1, 1);
  }

  public abstract partial class PredictorBase
  {
    /// <summary>An empty predictor of the given kind, to be filled with examples.</summary>
    internal PredictorBase(string kind, Rect extent, int planes)
    {
      Kind = kind;
      Extent = extent;
      NumPlanes = planes;
    }

    internal override Rect WindowExtent => Extent;

    internal override int PlaneCount => NumPlanes;

    /// <summary>Correlation of a normalised window with each example.</summary>
    internal double[] Correlations(double[] window)
      => Samples.Select(s => s.Select((v, i) => v * window[i]).Sum()).ToArray();

    /// <summary>The feature window of a sample list relative to the reference point (the window's origin).</summary>
    internal static Rect ExtentOf(SampleImageList list)
      => new Rect(-list.FeatureWindowOrigin.X, -list.FeatureWindowOrigin.Y,
        list.FeatureWindowSize.Width - 1 - list.FeatureWindowOrigin.X, list.FeatureWindowSize.Height - 1 - list.FeatureWindowOrigin.Y);

    /// <summary>Where the reference point lies in a sample image of the list.</summary>
    internal static Point2D ReferenceOf(SampleImageList list) => list.FeatureWindowLocation + list.FeatureWindowOrigin;
  }

  /// <summary>A classification or regression predictor.</summary>
  public abstract partial class PredictorBaseEx : PredictorBase, IDisposable
  {
    protected PredictorBaseEx(string fileName, string kind) : base(fileName, kind) { }

    internal PredictorBaseEx(string kind, Rect extent, int planes) : base(kind, extent, planes) { }

    public int FeatureResolution { get; internal set; }

    public void Dispose()
    {
      Samples.Clear();
      Labels.Clear();
    }
  }

  public partial class ClassificationPredictor
  {
    /// <summary>A predictor of the given examples (label, normalised window).</summary>
    internal ClassificationPredictor(Rect extent, int planes, IEnumerable<KeyValuePair<string, double[]>> examples, ClassificationType type)
      : base("Classification", extent, planes)
    {
      foreach (var e in examples)
      {
        Labels.Add(e.Key);
        Samples.Add(e.Value);
      }
      Classes = Labels.Distinct().ToList().AsReadOnly();
      Classification = type;
    }

    /// <summary>How the classes were told apart in learning.</summary>
    public ClassificationType Classification { get; internal set; } = ClassificationType.OneVersusAll;
  }

  public partial class RegressionPredictor
  {
    /// <summary>A predictor of the given examples (target values, normalised window).</summary>
    internal RegressionPredictor(Rect extent, int planes, IEnumerable<KeyValuePair<float[], double[]>> examples)
      : base("Regression", extent, planes)
    {
      var targets = new List<double[]>();
      foreach (var e in examples)
      {
        Labels.Add(string.Join(" ", e.Key.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));
        Samples.Add(e.Value);
        targets.Add(e.Key.Select(v => (double)v).ToArray());
      }
      _targets = targets.ToArray();
    }
  }
}

namespace Stemmer.Cvb.Polimago.Training
{
  public abstract partial class PredictorFactoryBaseEx : PredictorFactoryBase
  {
    public InterpolationType Interpolation { get; set; }
    public int FeatureResolution { get; set; } = 3;

    /// <summary>The normalised feature windows of the samples of the list's classes that are not excluded.</summary>
    internal List<KeyValuePair<SampleImageList.LabelInfo, double[]>> ExtractFeatures(SampleImageList list)
    {
      var probe = new ClassificationPredictor(PredictorBase.ExtentOf(list), list.ImageDimension, new KeyValuePair<string, double[]>[0], ClassificationType.Unspecified);
      var reference = PredictorBase.ReferenceOf(list);
      var infos = list.LabelInfos.Where(l => !(l is SampleClassificationImageList.ImageClassificationLabelInfo c && c.IsExcluded)).ToList();
      ReportStart("Extracting features", infos.Sum(l => l.Samples.Count));
      var result = new List<KeyValuePair<SampleImageList.LabelInfo, double[]>>();
      foreach (var info in infos)
        foreach (var sample in info.Samples)
        {
          result.Add(new KeyValuePair<SampleImageList.LabelInfo, double[]>(info, probe.Window(sample, reference.X, reference.Y)));
          ReportStep(1);
        }
      return result;
    }

    internal T Finish<T>(T predictor) where T : PredictorBaseEx
    {
      predictor.Lambda = Lambda;
      predictor.Preprocessing = Preprocessing;
      predictor.Interpolation = Interpolation;
      predictor.FeatureResolution = FeatureResolution;
      return predictor;
    }
  }
  /// <summary>Learns a classification predictor from a sample list of at least two classes.</summary>
  public class ClassificationPredictorFactory : PredictorFactoryBaseEx
  {
    public ClassificationPredictorFactory(ClassificationType type) { Classification = type; }

    public ClassificationType Classification { get; }

    public ClassificationPredictor TrainPredictor(SampleClassificationImageList list)
    {
      var features = ExtractFeatures(list);
      var classes = features.Select(f => f.Key).Distinct().ToList();
      if (classes.Count < 2)
        throw new CvbException("Learning needs samples of at least two classes.");
      ReportStart("Learning", features.Count);
      var examples = new List<KeyValuePair<string, double[]>>();
      foreach (var f in features)
      {
        examples.Add(new KeyValuePair<string, double[]>(((SampleClassificationImageList.ImageClassificationLabelInfo)f.Key).Label, f.Value));
        ReportStep(2);
      }
      return Finish(new ClassificationPredictor(PredictorBase.ExtentOf(list), list.ImageDimension, examples, Classification));
    }
  }

  /// <summary>Learns a regression predictor from a sample list.</summary>
  public class RegressionPredictorFactory : PredictorFactoryBaseEx
  {
    public RegressionPredictor TrainPredictor(SampleRegressionImageList list)
    {
      var features = ExtractFeatures(list);
      if (features.Count == 0)
        throw new CvbException("Learning needs at least one sample.");
      ReportStart("Learning", features.Count);
      var examples = new List<KeyValuePair<float[], double[]>>();
      foreach (var f in features)
      {
        examples.Add(new KeyValuePair<float[], double[]>(((SampleRegressionImageList.ImageRegressionLabelInfo)f.Key).Label, f.Value));
        ReportStep(2);
      }
      return Finish(new RegressionPredictor(PredictorBase.ExtentOf(list), list.ImageDimension, examples));
    }
  }
}
