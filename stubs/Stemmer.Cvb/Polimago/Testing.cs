// Stand-in for the imaging SDK's Polimago tests: a sample test runs a predictor on every sample of a
// sample list (at the list's reference point); a hold-out (leave-out) test splits the samples into groups
// of the hold-out size and predicts each group with what is learnt from the others. Results list, per
// example, its sample index, the true and the predicted class with the confidences (classification) or
// the target and the predicted values (regression); a confusion matrix sorts a classification result.
// Test result file (text, invariant culture): "PolimagoTestResult Classification|Regression", then
// "Classes <n>" and n class names, or "Dimension <d>", then "Example <index> <true> <predicted> <values>".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Stemmer.Cvb.Polimago.Training;
using Stemmer.Cvb.SampleDatabase;

namespace Stemmer.Cvb.Polimago.Testing
{
  public abstract class TestResultBase : PolimagoFactoryCreatedObject, IDisposable
  {
    protected static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>The indices of the tested samples in their sample list (numbered over all classes).</summary>
    public int[] ExampleIndices { get; internal set; }

    public int NumExamples => ExampleIndices.Length;

    /// <summary>The mean over the examples of the squared differences between prediction and truth.</summary>
    public abstract double TotalMeanSquareError { get; }

    public int FeatureResolution { get; internal set; }

    public static TestResultBase FromFile(string fileName)
    {
      string path = Image.ResolvePath(fileName);
      if (!File.Exists(path))
        throw new CvbException($"File not found: {fileName}", new FileNotFoundException(null, path));
      var lines = File.ReadAllLines(path).Where(l => l.Length > 0).ToArray();
      try
      {
        var head = lines[0].Split(' ');
        if (head[0] != "PolimagoTestResult")
          throw new FormatException();
        TestResultBase result = head[1] == "Classification" ? new ClassificationTestResult() : head[1] == "Regression" ? (TestResultBase)new RegressionTestResult() : throw new FormatException();
        result.FeatureResolution = int.Parse(lines[1].Split(' ')[1], Inv);
        var window = lines[2].Split(' ');
        if (window[0] != "Window")
          throw new FormatException();
        result.Window = new Rect(int.Parse(window[1], Inv), int.Parse(window[2], Inv), int.Parse(window[3], Inv), int.Parse(window[4], Inv));
        result.Planes = int.Parse(window[5], Inv);
        result.Read(lines, 3);
        result.FileName = fileName;
        return result;
      }
      catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is OverflowException || ex is ArgumentException)
      {
        throw new CvbException($"{fileName} is not a test result file.", ex);
      }
    }

    public void Save(string fileName)
    {
      var sb = new StringBuilder();
      sb.AppendLine("PolimagoTestResult " + (this is ClassificationTestResult ? "Classification" : "Regression"));
      sb.AppendLine("FeatureResolution " + FeatureResolution.ToString(Inv));
      sb.AppendLine(string.Format(Inv, "Window {0} {1} {2} {3} {4}", Window.Left, Window.Top, Window.Right, Window.Bottom, Planes));
      Write(sb);
      File.WriteAllText(Image.ResolvePath(fileName), sb.ToString());
      FileName = fileName;
    }

    internal abstract void Read(string[] lines, int at);

    internal abstract void Write(StringBuilder sb);

    protected static double[] Numbers(IEnumerable<string> items) => items.Select(v => double.Parse(v, Inv)).ToArray();

    protected static string Text(IEnumerable<double> values) => string.Join(" ", values.Select(v => v.ToString("R", Inv)));

    public void Dispose() { }
  }

  internal static class TestResultSource
  {
    /// <summary>Takes the learning parameters and the feature window of the predictor tested.</summary>
    internal static T From<T>(this T result, PredictorBaseEx predictor) where T : TestResultBase
    {
      result.FeatureResolution = predictor.FeatureResolution;
      result.Lambda = predictor.Lambda;
      result.Preprocessing = predictor.Preprocessing;
      result.Interpolation = predictor.Interpolation;
      result.Window = predictor.FeatureWindowExtent;
      result.Planes = predictor.ImagePlanes;
      return result;
    }

    /// <summary>Takes the learning parameters of the hold-out test and the sample list's feature window.</summary>
    internal static T From<T>(this T result, PredictorFactoryBaseEx factory, Rect window, int planes) where T : TestResultBase
    {
      result.FeatureResolution = factory.FeatureResolution;
      result.Lambda = factory.Lambda;
      result.Preprocessing = factory.Preprocessing;
      result.Interpolation = factory.Interpolation;
      result.Window = window;
      result.Planes = planes;
      return result;
    }
  }

  public class ClassificationTestResult : TestResultBase
  {
    public IReadOnlyList<string> Classes { get; internal set; }
    public int NumClasses => Classes.Count;
    public int[] TrueClassIndices { get; internal set; }
    public int[] PredictedClassIndices { get; internal set; }
    /// <summary>Per example the confidence of each class.</summary>
    public double[][] Confidences { get; internal set; }
    /// <summary>Per example the confidence of the predicted class.</summary>
    public double[] ExampleConfidences => Enumerable.Range(0, NumExamples).Select(i => Confidences[i][PredictedClassIndices[i]]).ToArray();

    public int NumErrors => Enumerable.Range(0, NumExamples).Count(i => TrueClassIndices[i] != PredictedClassIndices[i]);
    public double ErrorRate => NumExamples == 0 ? 0 : (double)NumErrors / NumExamples;

    public override double TotalMeanSquareError => NumExamples == 0 ? 0
      : Enumerable.Range(0, NumExamples).Average(i => Confidences[i].Select((c, k) => Math.Pow(c - (k == TrueClassIndices[i] ? 1 : 0), 2)).Sum());

    internal override void Read(string[] lines, int at)
    {
      int n = int.Parse(lines[at].Split(' ')[1], Inv);
      Classes = lines.Skip(at + 1).Take(n).ToList().AsReadOnly();
      var examples = lines.Skip(at + 1 + n).Select(l => l.Split(' ')).ToList();
      if (examples.Any(e => e[0] != "Example" || e.Length != 4 + n))
        throw new FormatException();
      ExampleIndices = examples.Select(e => int.Parse(e[1], Inv)).ToArray();
      TrueClassIndices = examples.Select(e => int.Parse(e[2], Inv)).ToArray();
      PredictedClassIndices = examples.Select(e => int.Parse(e[3], Inv)).ToArray();
      Confidences = examples.Select(e => Numbers(e.Skip(4))).ToArray();
      if (TrueClassIndices.Concat(PredictedClassIndices).Any(c => c < 0 || c >= n))
        throw new FormatException();
    }

    internal override void Write(StringBuilder sb)
    {
      sb.AppendLine("Classes " + NumClasses.ToString(Inv));
      foreach (var c in Classes)
        sb.AppendLine(c);
      for (int i = 0; i < NumExamples; i++)
        sb.AppendLine(string.Format(Inv, "Example {0} {1} {2} {3}", ExampleIndices[i], TrueClassIndices[i], PredictedClassIndices[i], Text(Confidences[i])));
    }
  }

  public class RegressionTestResult : TestResultBase
  {
    public int RegressionDimension { get; internal set; }
    public double[][] TargetValues { get; internal set; }
    public double[][] PredictedValues { get; internal set; }

    public override double TotalMeanSquareError => NumExamples == 0 ? 0
      : Enumerable.Range(0, NumExamples).Average(i => TargetValues[i].Select((t, d) => Math.Pow(PredictedValues[i][d] - t, 2)).Sum());

    internal override void Read(string[] lines, int at)
    {
      int d = int.Parse(lines[at].Split(' ')[1], Inv);
      var examples = lines.Skip(at + 1).Select(l => l.Split(' ')).ToList();
      if (d < 1 || examples.Any(e => e[0] != "Example" || e.Length != 2 + 2 * d))
        throw new FormatException();
      RegressionDimension = d;
      ExampleIndices = examples.Select(e => int.Parse(e[1], Inv)).ToArray();
      TargetValues = examples.Select(e => Numbers(e.Skip(2).Take(d))).ToArray();
      PredictedValues = examples.Select(e => Numbers(e.Skip(2 + d))).ToArray();
    }

    internal override void Write(StringBuilder sb)
    {
      sb.AppendLine("Dimension " + RegressionDimension.ToString(Inv));
      for (int i = 0; i < NumExamples; i++)
        sb.AppendLine(string.Format(Inv, "Example {0} {1} {2}", ExampleIndices[i], Text(TargetValues[i]), Text(PredictedValues[i])));
    }
  }

  /// <summary>Runs a predictor on the samples of a sample list.</summary>
  public class SampleTestResultFactory : PredictorFactoryBase
  {
    public ClassificationTestResult RunTest(ClassificationPredictor predictor, SampleClassificationImageList list)
    {
      var classes = predictor.Classes.ToList();
      var samples = Tested(list).Where(s => classes.Contains(((SampleClassificationImageList.ImageClassificationLabelInfo)s.Item2).Label)).ToList();
      ReportStart("Testing", samples.Count);
      var reference = PredictorBase.ReferenceOf(list);
      var confidences = new List<double[]>();
      foreach (var s in samples)
      {
        predictor.Classify(s.Item3, reference, out double[] c);
        confidences.Add(c);
        ReportStep(1);
      }
      return new ClassificationTestResult
      {
        Classes = classes.AsReadOnly(),
        ExampleIndices = samples.Select(s => s.Item1).ToArray(),
        TrueClassIndices = samples.Select(s => classes.IndexOf(((SampleClassificationImageList.ImageClassificationLabelInfo)s.Item2).Label)).ToArray(),
        PredictedClassIndices = confidences.Select(c => Array.IndexOf(c, c.Max())).ToArray(),
        Confidences = confidences.ToArray(),
      }.From(predictor);
    }

    public RegressionTestResult RunTest(RegressionPredictor predictor, SampleRegressionImageList list)
    {
      if (predictor.RegressionDimension != list.RegressionDimension)
        throw new CvbException("The predictor's regression dimension differs from the sample list's.");
      var samples = Tested(list).ToList();
      ReportStart("Testing", samples.Count);
      var reference = PredictorBase.ReferenceOf(list);
      var predicted = new List<double[]>();
      foreach (var s in samples)
      {
        predicted.Add(predictor.PredictVector(s.Item3, reference));
        ReportStep(1);
      }
      return new RegressionTestResult
      {
        RegressionDimension = list.RegressionDimension,
        ExampleIndices = samples.Select(s => s.Item1).ToArray(),
        TargetValues = samples.Select(s => ((SampleRegressionImageList.ImageRegressionLabelInfo)s.Item2).Label.Select(v => (double)v).ToArray()).ToArray(),
        PredictedValues = predicted.ToArray(),
      }.From(predictor);
    }

    /// <summary>The samples of the labels not excluded, with their index over all classes.</summary>
    internal static IEnumerable<Tuple<int, SampleImageList.LabelInfo, Image>> Tested(SampleImageList list)
    {
      int index = 0;
      foreach (var info in list.LabelInfos)
        foreach (var sample in info.Samples)
        {
          if (!(info is SampleClassificationImageList.ImageClassificationLabelInfo c && c.IsExcluded))
            yield return Tuple.Create(index, info, sample);
          index++;
        }
    }
  }

  /// <summary>
  /// Splits the samples into consecutive groups of HoldoutSize and predicts each group with a predictor
  /// learnt from the other samples.
  /// </summary>
  public class HoldoutTestResultFactory : PredictorFactoryBaseEx
  {
    public ClassificationTestResult RunTest(int holdoutSize, ClassificationType type, SampleClassificationImageList list)
    {
      var indices = SampleTestResultFactory.Tested(list).Select(s => s.Item1).ToList();
      var features = ExtractFeatures(list);
      var classes = features.Select(f => ((SampleClassificationImageList.ImageClassificationLabelInfo)f.Key).Label).Distinct().ToList();
      if (classes.Count < 2)
        throw new CvbException("Learning needs samples of at least two classes.");
      var extent = PredictorBase.ExtentOf(list);
      var confidences = new double[features.Count][];
      Folds(features.Count, holdoutSize, (first, end) =>
      {
        var learnt = new ClassificationPredictor(extent, list.ImageDimension, features.Where((f, i) => i < first || i >= end)
          .Select(f => new KeyValuePair<string, double[]>(((SampleClassificationImageList.ImageClassificationLabelInfo)f.Key).Label, f.Value)), type);
        for (int i = first; i < end; i++)
        {
          var r = learnt.Correlations(features[i].Value);
          confidences[i] = classes.Select(c => Enumerable.Range(0, r.Length).Where(k => learnt.Labels[k] == c).Select(k => Math.Max(0, r[k])).DefaultIfEmpty(0).Max()).ToArray();
        }
      });
      return new ClassificationTestResult
      {
        Classes = classes.AsReadOnly(),
        ExampleIndices = indices.ToArray(),
        TrueClassIndices = features.Select(f => classes.IndexOf(((SampleClassificationImageList.ImageClassificationLabelInfo)f.Key).Label)).ToArray(),
        PredictedClassIndices = confidences.Select(c => Array.IndexOf(c, c.Max())).ToArray(),
        Confidences = confidences,
      }.From(this, extent, list.ImageDimension);
    }

    public RegressionTestResult RunTest(int holdoutSize, SampleRegressionImageList list)
    {
      var indices = SampleTestResultFactory.Tested(list).Select(s => s.Item1).ToList();
      var features = ExtractFeatures(list);
      if (features.Count < 2)
        throw new CvbException("A hold-out test needs at least two samples.");
      var targets = features.Select(f => ((SampleRegressionImageList.ImageRegressionLabelInfo)f.Key).Label.Select(v => (double)v).ToArray()).ToArray();
      var predicted = new double[features.Count][];
      Folds(features.Count, holdoutSize, (first, end) =>
      {
        var others = Enumerable.Range(0, features.Count).Where(i => i < first || i >= end).ToList();
        if (others.Count == 0)
          throw new CvbException("The hold-out size leaves no samples to learn from.");
        var learnt = new RegressionPredictor(PredictorBase.ExtentOf(list), list.ImageDimension,
          others.Select(i => new KeyValuePair<float[], double[]>(((SampleRegressionImageList.ImageRegressionLabelInfo)features[i].Key).Label, features[i].Value)));
        for (int i = first; i < end; i++)
        {
          var r = learnt.Correlations(features[i].Value);
          // In this stub, a held-out sample's predicted values are copied from the target of the
          // learnt sample whose features correlate best with it, so the prediction is always one
          // of the other samples' targets. Polimago's regression predictors are learnt with the
          // regularisation lambda instead, so their predictions can fall between the learnt
          // targets.
          predicted[i] = (double[])targets[others[Array.IndexOf(r, r.Max())]].Clone();
        }
      });
      return new RegressionTestResult
      {
        RegressionDimension = list.RegressionDimension,
        ExampleIndices = indices.ToArray(),
        TargetValues = targets,
        PredictedValues = predicted,
      }.From(this, PredictorBase.ExtentOf(list), list.ImageDimension);
    }

    private void Folds(int count, int holdoutSize, Action<int, int> test)
    {
      int size = Math.Max(1, holdoutSize);
      int folds = (count + size - 1) / size;
      ReportStart("Hold-out tests", folds);
      for (int first = 0; first < count; first += size)
      {
        test(first, Math.Min(count, first + size));
        ReportStep(3);
      }
    }
  }

  /// <summary>
  /// The examples of a classification result by true class (row) and predicted class (column); an example
  /// whose confidence is below the threshold is a reject of its true class instead.
  /// </summary>
  public class ConfusionMatrix
  {
    private readonly ClassificationTestResult _result;
    private List<PredictionResult>[,] _cells;
    private List<PredictionResult>[] _rejects;
    private double _threshold;

    public ConfusionMatrix(ClassificationTestResult result)
    {
      _result = result ?? throw new ArgumentNullException(nameof(result));
      Sort();
    }

    public int NumClasses => _result.NumClasses;

    public double ConfidenceThreshold
    {
      get => _threshold;
      set { _threshold = value; Sort(); }
    }

    private void Sort()
    {
      int n = NumClasses;
      _cells = new List<PredictionResult>[n, n];
      _rejects = new List<PredictionResult>[n];
      for (int r = 0; r < n; r++)
      {
        _rejects[r] = new List<PredictionResult>();
        for (int c = 0; c < n; c++)
          _cells[r, c] = new List<PredictionResult>();
      }
      for (int i = 0; i < _result.NumExamples; i++)
      {
        var p = new PredictionResult(_result.ExampleIndices[i], _result.Confidences[i][_result.PredictedClassIndices[i]], _result.Confidences[i]);
        if (p.Confidence < _threshold)
          _rejects[_result.TrueClassIndices[i]].Add(p);
        else
          _cells[_result.TrueClassIndices[i], _result.PredictedClassIndices[i]].Add(p);
      }
    }

    public IReadOnlyList<PredictionResult> this[int trueClass, int predictedClass] => _cells[trueClass, predictedClass];

    public IReadOnlyList<PredictionResult> Rejects(int trueClass) => _rejects[trueClass];

    public int TotalSamples(int trueClass) => Enumerable.Range(0, NumClasses).Sum(c => _cells[trueClass, c].Count) + _rejects[trueClass].Count;
    public int TotalErrors(int trueClass) => Enumerable.Range(0, NumClasses).Where(c => c != trueClass).Sum(c => _cells[trueClass, c].Count);
    public int TotalSamples() => Enumerable.Range(0, NumClasses).Sum(TotalSamples);
    public int TotalErrors() => Enumerable.Range(0, NumClasses).Sum(TotalErrors);
    public int TotalRejects() => _rejects.Sum(r => r.Count);
    public int TotalCorrect() => Enumerable.Range(0, NumClasses).Sum(c => _cells[c, c].Count);

    /// <summary>An example: its sample index, the confidence of its predicted class and the confidences of all classes.</summary>
    public class PredictionResult
    {
      internal PredictionResult(int exampleIndex, double confidence, IReadOnlyList<double> distribution)
      {
        ExampleIndex = exampleIndex;
        Confidence = confidence;
        ConfidenceDistribution = distribution;
      }

      public int ExampleIndex { get; }
      public double Confidence { get; }
      public IReadOnlyList<double> ConfidenceDistribution { get; }
    }
  }
}
