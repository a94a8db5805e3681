/*
 * Mirrors the DNC teach parameters as bindable properties, so they can be edited and returned as a
 * TeachParameters value from GetParameters. It starts from the project's current finder
 * parameters, or from the defaults when there is no finder. It reloads them whenever the project's
 * finder changes, and the reset command loads the defaults. Each property assignment that actually
 * changes a value raises ParametersChanged once, so loading a full set can raise it up to seven
 * times.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using TeachBench.DNC.Models;
using Stemmer.Cvb.Dnc;

namespace TeachBench.DNC.ViewModels
{
  /// <summary>
  /// Shared, so every import in the container receives this same instance.
  /// </summary>
  [Export, PartCreationPolicy(CreationPolicy.Shared)]
  public class TeachParametersViewModel : BindableBase
  {
    private double _heightSensitivity;
    private int _derivativePatchSize;
    private int _localDistributionSize;
    private int _numGradientFeatures;
    private int _numNormalFeatures;
    private int _icpShrink;
    private double _distanceKernelSize;

    private readonly DNCProject _dnc;

    public event EventHandler ParametersChanged;

    public double HeightSensitivity {
      get {
        return _heightSensitivity;
      }
      set {
        // SetProperty returns true only when the value changed, so reassigning an equal value
        // raises neither PropertyChanged nor ParametersChanged.
        if (SetProperty(ref _heightSensitivity, value)) {
          if (ParametersChanged != null) {
            ParametersChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    public int DerivativePatchSize {
      get {
        return _derivativePatchSize;
      }
      set {
        // The integer properties compare before calling SetProperty to the same effect: an equal
        // value triggers no notifications.
        if (DerivativePatchSize != value) {
          SetProperty(ref _derivativePatchSize, value);
          if (ParametersChanged != null) {
            ParametersChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    public int LocalDistributionSize {
      get {
        return _localDistributionSize;
      }
      set {
        if (LocalDistributionSize != value) {
          SetProperty(ref _localDistributionSize, value);
          if (ParametersChanged != null) {
            ParametersChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    public int NumGradientFeatures {
      get {
        return _numGradientFeatures;
      }
      set {
        if (NumGradientFeatures != value) {
          SetProperty(ref _numGradientFeatures, value);
          if (ParametersChanged != null) {
            ParametersChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    public int NumNormalFeatures {
      get {
        return _numNormalFeatures;
      }
      set {
        if (NumNormalFeatures != value) {
          SetProperty(ref _numNormalFeatures, value);
          if (ParametersChanged != null) {
            ParametersChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    public int ICPShrink {
      get {
        return _icpShrink;
      }
      set {
        if (ICPShrink != value) {
          SetProperty(ref _icpShrink, value);
          if (ParametersChanged != null) {
            ParametersChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    public double DistanceKernelSize {
      get {
        return _distanceKernelSize;
      }
      set {
        // The doubles are compared exactly, so any difference in the last bit counts as a change
        // and raises both events.
        if (DistanceKernelSize != value) {
          SetProperty(ref _distanceKernelSize, value);
          if (ParametersChanged != null) {
            ParametersChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    public ICommand ResetToDefaultCommand { get; }

    public TeachParametersViewModel(DNCProject dnc) {
      _dnc = dnc ?? throw new ArgumentNullException(nameof(dnc));
      // The handler is attached before the first load, so a finder change after construction
      // always refreshes these values.
      _dnc.FinderChanged += DNC_FinderChanged;

      ResetToDefaultCommand = new DelegateCommand(() => ResetToDefault());
      UpdateParameters(_dnc.GetTeachParameters());
    }

    /// <summary>
    /// Built from the current edited values, not from the finder, so unsaved edits are included.
    /// </summary>
    public TeachParameters GetParameters() {
      return new TeachParameters() {
        HeightSensitivity = HeightSensitivity,
        DerivativePatchSize = DerivativePatchSize,
        LocalDistributionSize = LocalDistributionSize,
        NumGradientFeatures = NumGradientFeatures,
        NumNormalFeatures = NumNormalFeatures,
        ICPShrink = ICPShrink,
        DistanceKernelSize = DistanceKernelSize
      };
    }

    /// <summary>
    /// Each assignment goes through its setter, so only the fields that differ raise change events.
    /// </summary>
    private void UpdateParameters(TeachParameters parameters) {
      HeightSensitivity = parameters.HeightSensitivity;
      DerivativePatchSize = parameters.DerivativePatchSize;
      LocalDistributionSize = parameters.LocalDistributionSize;
      NumGradientFeatures = parameters.NumGradientFeatures;
      NumNormalFeatures = parameters.NumNormalFeatures;
      ICPShrink = parameters.ICPShrink;
      DistanceKernelSize = parameters.DistanceKernelSize;
    }

    private void ResetToDefault() {
      UpdateParameters(TeachParameters.Default);
    }

    /// <summary>
    /// After a finder is taught or loaded, the fields show what the new finder holds and discard
    /// local edits.
    /// </summary>
    private void DNC_FinderChanged(object sender, EventArgs e) {
      UpdateParameters(_dnc.GetTeachParameters());
    }
  }
}
