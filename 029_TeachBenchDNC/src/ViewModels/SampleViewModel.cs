/*
 * Exposes one sample's generation angles, depth image and three map images read-only for binding,
 * plus a point-cloud view built on demand. Removal is not performed here: the command raises
 * RemovalRequested with the sample and leaves the owner to act on it.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Stemmer.Cvb;
using System;
using System.Windows.Input;
using TeachBench.DNC.Models;

namespace TeachBench.DNC.ViewModels
{
  public class SampleViewModel : BindableBase
  {
    private HelixPointCloudViewModel _pointCloudVM;
    private readonly Sample _sample;

    public Angle XAngle {
      get {
        // The angles are read from the sample on every access rather than copied at construction.
        return _sample.Angles.X;
      }
    }

    public Angle YAngle {
      get {
        return _sample.Angles.Y;
      }
    }

    public Angle ZAngle {
      get {
        return _sample.Angles.Z;
      }
    }

    public Angle XCamAngle {
      get {
        return _sample.Angles.CamX;
      }
    }

    public Angle YCamAngle {
      get {
        return _sample.Angles.CamY;
      }
    }

    public Angle ZCamAngle {
      get {
        return _sample.Angles.CamZ;
      }
    }

    public Image DepthImage {
      get {
        return _sample.DepthImage;
      }
    }

    public event EventHandler<RemoveSampleEventArgs> RemovalRequested;

    /// <summary>
    /// Built from the sample's projection the first time it is read, then reused, so samples that
    /// are never displayed build no point geometry.
    /// </summary>
    public HelixPointCloudViewModel PointCloudVM {
      get {
        if (_pointCloudVM == null) {
          _pointCloudVM = new HelixPointCloudViewModel(_sample.Projection);
        }
        return _pointCloudVM;
      }
    }

    public Image XMap {
      get {
        return _sample.ZMaps.XMap;
      }
    }

    public Image YMap {
      get {
        return _sample.ZMaps.YMap;
      }
    }

    public Image ZMap {
      get {
        return _sample.ZMaps.ZMap;
      }
    }

    public ICommand RequestRemovalCommand { get; }

    /// <summary>
    /// Only raises the event; with no subscriber, nothing happens.
    /// </summary>
    private void RequestRemoval() {
      RemovalRequested?.Invoke(this, new RemoveSampleEventArgs(_sample));
    }

    public SampleViewModel(Sample sample) {
      _sample = sample ?? throw new ArgumentNullException(nameof(sample));
      RequestRemovalCommand = new DelegateCommand(() => RequestRemoval());
    }
  }
}
