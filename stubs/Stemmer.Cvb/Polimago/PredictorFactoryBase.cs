// Stand-in for the imaging SDK's Polimago predictor factories: the learning parameters they share, their
// valid ranges, and the progress a factory reports while it learns (a phase with its number of steps,
// then a report per step that may ask the factory to stop). The stand-in learners keep lambda, the
// feature resolution, interpolation and the preprocessing code as set; they do not change what is learnt.
using System;

namespace Stemmer.Cvb.Polimago
{
  public enum InterpolationType { Disabled, Enabled }
}

namespace Stemmer.Cvb.Polimago.Training
{
  /// <summary>A phase of a lengthy operation starts.</summary>
  public class StartProgressReportEventArgs : EventArgs
  {
    public StartProgressReportEventArgs(string caption, int totalSteps, int id = 0) { Caption = caption; TotalSteps = totalSteps; ID = id; }

    /// <summary>The number of the phase that starts.</summary>
    public int ID { get; }
    public string Caption { get; }
    public int TotalSteps { get; }
  }

  /// <summary>A step of a lengthy operation is done; setting Continue to false stops the operation.</summary>
  public class ProgressReportEventArgs : EventArgs
  {
    public ProgressReportEventArgs(int id) { ID = id; }

    /// <summary>The number of the phase the step belongs to.</summary>
    public int ID { get; }
    public bool Continue { get; set; } = true;
  }

  public abstract partial class PredictorFactoryBase
  {
    public static ValueRange<int> FeatureResolutionRange => new ValueRange<int>(0, 15);
    public static ValueRange<double> LambdaRange => new ValueRange<double>(0.0, 1000.0);

    /// <summary>A preprocessing code without blanks.</summary>
    public static string FormatPreprocessingCode(string code) => (code ?? string.Empty).Replace(" ", string.Empty).Trim();

    public double Lambda { get; set; } = 0.1;
    public string Preprocessing { get; set; } = string.Empty;

    public event EventHandler<StartProgressReportEventArgs> StartProgressReport;
    public event EventHandler<ProgressReportEventArgs> ProgressReport;

    protected void ReportStart(string caption, int totalSteps) => StartProgressReport?.Invoke(this, new StartProgressReportEventArgs(caption, totalSteps));

    /// <summary>Reports a step of the phase; stops the operation when a listener asks so.</summary>
    protected void ReportStep(int phase)
    {
      var args = new ProgressReportEventArgs(phase);
      ProgressReport?.Invoke(this, args);
      if (!args.Continue)
        throw new OperationCanceledException();
    }
  }
}
