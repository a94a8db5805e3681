/*
 * Wraps a native DNC project handle that ties together a CAD model, the resolution and fringe
 * settings, the generated samples and the finder taught from them. A project is built either by
 * FromFile, which loads samples and their model from an HDF5 file, or by the public constructor,
 * which creates an empty native project and pushes the model, resolution and fringe into it. Each
 * native call returns a result code, and a negative code becomes an exception. Sample edits raise
 * SamplesChanged and each finder replacement raises FinderChanged, so views can refresh. The
 * project owns its finder and disposes it when it is replaced.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Dnc;
using Stemmer.Cvb.Dnc.Search;
using Stemmer.Cvb.Runtime.InteropServices;
using Stemmer.Cvb.Utilities;
using System;
using System.IO;
using System.Linq;
using TeachBench.DNC.Models;

namespace TeachBench.DNC.Models
{
  public class DNCProject : INativeHandle, IDisposable
  {
    /// <summary>
    /// Owns the native project handle. Handle, IsDisposed and every native call in this class go
    /// through it.
    /// </summary>
    private readonly SafeCvbObjectHandle _handle;

    /// <summary>
    /// Written only through the Finder setter, so the previous finder is disposed and FinderChanged
    /// fires.
    /// </summary>
    private Finder _finder;

    /// <summary>
    /// Loads the samples first, then asks the native library for the model stored with them. If
    /// either step fails, the sample handle created so far is disposed before the exception is
    /// rethrown. On success the sample handle becomes the project handle, and the model handle is
    /// wrapped as a mesh.
    /// </summary>
    public static DNCProject FromFile(string fileName) {
      if (string.IsNullOrEmpty(fileName)) {
        throw new ArgumentNullException(nameof(fileName));
      }

      SafeCvbObjectHandle sampleHandle = null;
      IntPtr modelHandle;
      try {
        IntPtr sampleHandleNative;
        var result = CVDNCLib.CreateSamplesFromFile(fileName, out sampleHandleNative);
        if (result < 0) {
          throw CvbException.FromCvbResult(result, "Error loading HDF5 file");
        }
        sampleHandle = new SafeCvbObjectHandle(sampleHandleNative);

        result = CVDNCLib.GetModel(sampleHandle.NativeHandle, out modelHandle);
        if (result < 0) {
          throw CvbException.FromCvbResult(result, "Error getting model from HD5 file");
        }
      } catch (Exception ex) {
        sampleHandle?.Dispose();
        throw ex;
      }
      // The internal constructor is used here, so unlike the public constructor no resolution,
      // fringe or model is pushed to the native side.
      return new DNCProject(sampleHandle) {
        Model = new HelixCADModel(
          Mesh<Point3Df>.FromHandle(modelHandle)
      )};
    }

    public event NativeHandleEventDelegate ObjectDisposing;
    public IntPtr Handle {
      get {
        return _handle.NativeHandle;
      }
    }

    public bool IsDisposed {
      get {
        return _handle.IsInvalid;
      }
    }

    /// <summary>
    /// Only the explicit Dispose path releases the handle. When called from the finalizer, the
    /// SafeCvbObjectHandle is left to its own finalization.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if (disposing) {
        _handle.Dispose();
      }
    }

    ~DNCProject() {
      Dispose(false);
    }

    /// <summary>
    /// ObjectDisposing is raised while the handle is still valid. Subscriber exceptions are
    /// swallowed so the handle is always released afterwards.
    /// </summary>
    public void Dispose() {
      try {
        ObjectDisposing?.Invoke(this);
      } catch { }
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    public event EventHandler FinderChanged;
    public Finder Finder {
      get {
        return _finder;
      }
      // Assigning the finder already held does nothing, so it is not disposed. On a real change
      // the old finder is disposed before the new one is stored, and then FinderChanged fires.
      private set {
        if (Finder != value) {
          Finder?.Dispose();
          _finder = value;
          FinderChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    public event EventHandler SamplesChanged;
    /// <summary>
    /// Created once in the internal constructor with this project as its owner.
    /// </summary>
    public SampleCollection Samples { get; }

    /// <summary>
    /// Not cached: each get and set goes to the native project. The setter rejects zero and
    /// negative values before the native call, so 0 throws ArgumentOutOfRangeException.
    /// </summary>
    public double Resolution {
      get {
        double resolution;
        var result = CVDNCLib.GetResolution(Handle, out resolution);
        if (result < 0) {
          throw CvbException.FromCvbResult(result, "Error getting resolution");
        }
        return resolution;
      }
      set {
        if (value <= 0)
          throw new ArgumentOutOfRangeException(nameof(Resolution));

        var result = CVDNCLib.SetResolution(Handle, value);
        if (result < 0) {
          throw CvbException.FromCvbResult(result, "Error setting resolution");
        }
      }
    }

    /// <summary>
    /// Unlike Resolution, a fringe of 0 is accepted and only negative values are rejected.
    /// </summary>
    public double Fringe {
      get {
        double fringe;
        var result = CVDNCLib.GetFringe(Handle, out fringe);
        if (result < 0) {
          throw CvbException.FromCvbResult(result, "Error getting fringe");
        }
        return fringe;
      }
      set {
        if (value < 0)
          throw new ArgumentOutOfRangeException(nameof(Fringe));

        var result = CVDNCLib.SetFringe(Handle, value);
        if (result < 0) {
          throw CvbException.FromCvbResult(result, "Error setting fringe");
        }
      }
    }

    public ICADModel Model { get; private set; }

    /// <summary>
    /// The native handle is created by the chained constructor before this body runs. The model is
    /// stored, Resolution and Fringe go through their validating setters, and only then is the
    /// model's mesh handed to the native project.
    /// </summary>
    public DNCProject(ICADModel model, double resolution, double fringe) : this(new SafeCvbObjectHandle(CreateHandle())) {
      Model = model ?? throw new ArgumentNullException(nameof(model));
      Resolution = resolution;
      Fringe = fringe;

      var result = CVDNCLib.SetModel(Handle, Model.CvbMesh.Handle);
      if (result < 0) {
        throw CvbException.FromCvbResult(result, "Error setting model");
      }
    }

    /// <summary>
    /// Shared by both creation paths. It takes ownership of the handle and builds the sample
    /// collection.
    /// </summary>
    internal DNCProject(SafeCvbObjectHandle handle) {
      _handle = handle ?? throw new ArgumentNullException(nameof(handle));
      Samples = new SampleCollection(this);
    }

    private static IntPtr CreateHandle() {
      IntPtr handle;
      var result = CVDNCLib.Create(out handle);
      if (result < 0) {
        throw CvbException.FromCvbResult(result, "Error creating project");
      }
      return handle;
    }

    public void Save(string fileName) {
      if (fileName == null) {
        throw new ArgumentNullException(nameof(fileName));
      }

      var result = CVDNCLib.Save(Handle, fileName);
      if (result < 0) {
        throw CvbException.FromCvbResult(result, "Error saving project");
      }
    }

    /// <summary>
    /// Each angle is passed in degrees to the native sample generator. The returned index is not
    /// used; listeners learn of the new sample only through SamplesChanged.
    /// </summary>
    public void GenerateSample(CreationAngles angles) {
      int index;
      var modAX = angles.X.Deg;
      var modAQ = angles.Y.Deg;
      var modAV = angles.Z.Deg;
      var camAX = angles.CamY.Deg;
      var camAQ = angles.CamX.Deg;
      var camAV = angles.CamZ.Deg;

      var result = CVDNCLib.GenerateSample(Handle, modAX, modAQ, modAV, camAX, camAQ, camAV, out index);
      if (result < 0) {
        throw CvbException.FromCvbResult(result, "Error creating sample");
      }
      SamplesChanged?.Invoke(this, EventArgs.Empty);
    }

    public void RemoveSample(Sample sample) {
      if (sample == null) {
        throw new ArgumentNullException(nameof(sample));
      }

      // The native side identifies the sample by its internal index, not by the object.
      var result = CVDNCLib.DeleteSample(Handle, sample._index);
      if (result < 0) {
        throw CvbException.FromCvbResult(result, "Error removing sample");
      }
      SamplesChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Removes every sample natively and raises a single SamplesChanged.
    /// </summary>
    public void ClearSamples() {
      var result = CVDNCLib.Clear(Handle);
      if (result < 0) {
        throw CvbException.FromCvbResult(result, "Error clearing samples");
      }
      SamplesChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Teaches without a progress callback.
    /// </summary>
    public void CreateFinder(TeachParameters parameters) {
      CreateFinder(parameters, null);
    }

    /// <summary>
    /// On failure the exception comes from SystemInfo.ThrowLastError rather than from the result
    /// code. The new handle is assigned through the Finder setter, which disposes the old finder
    /// and raises FinderChanged.
    /// </summary>
    internal void CreateFinder(TeachParameters parameters, CVDNCLib.TeachCallback processCallback) {
      IntPtr handle;
      var result = CVDNCLib.CreateFinderFromSamples(Handle, parameters, out handle, processCallback, IntPtr.Zero);
      if (result < 0) {
        SystemInfo.ThrowLastError(true);
      }
      Finder = Finder.FromHandle(handle);
    }

    public void LoadFinder(string filename) {
      if (string.IsNullOrEmpty(filename)) {
        throw new ArgumentException(nameof(filename));
      }

      // Goes through the Finder setter, so a loaded finder replaces and disposes the current one
      // just as teaching does.
      Finder = Finder.FromFile(filename);
    }

    public void SaveFinder(string filename) {
      if (string.IsNullOrEmpty(filename)) {
        throw new ArgumentException(nameof(filename));
      }

      if (Finder == null) {
        throw new InvalidOperationException("No finder to save");
      }

      Finder.Save(filename);
    }

    /// <summary>
    /// With no finder, the defaults are returned. Otherwise the parameters the current finder was
    /// taught with are read back, and the height and scale values are fetched but discarded.
    /// </summary>
    public TeachParameters GetTeachParameters() {
      if (Finder == null) {
        return TeachParameters.Default;
      }

      TeachParameters parameters;
      double height, scale;
      var result = CVDNCLib.GetTeachParams(Finder.Handle, out height, out scale, out parameters);
      if (result < 0) {
        SystemInfo.ThrowLastError(true);
      }
      return parameters;
    }
  }
}
