// Stand-in for the imaging SDK's native object handles: a handle a native library hands out, and the
// objects made from such handles. The stand-in's objects are managed; a handle from a native library
// names nothing here, so making an object from one is refused.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Stemmer.Cvb.Runtime.InteropServices
{
  public class SafeCvbObjectHandle : SafeHandle
  {
    public SafeCvbObjectHandle(IntPtr handle) : base(IntPtr.Zero, true)
    {
      SetHandle(handle);
    }

    public override bool IsInvalid => handle == IntPtr.Zero || IsClosed;

    public IntPtr NativeHandle => handle;

    /// <summary>The object belongs to the native library that made it; nothing is held here to release.</summary>
    protected override bool ReleaseHandle() => true;
  }
}

namespace Stemmer.Cvb
{
  /// <summary>Whether an object made from a handle shares the native object or takes it over.</summary>
  public enum ShareObject { No, Yes }

  public partial class Image
  {
    public static Image FromHandle(IntPtr handle)
      => throw new CvbException($"0x{handle.ToInt64():X} is no image handle of this library.");
  }

  public abstract partial class PointCloud
  {
    public static PointCloud FromHandle(IntPtr handle, ShareObject share)
      => throw new CvbException($"0x{handle.ToInt64():X} is no point cloud handle of this library.");
  }

  public partial class Mesh<T>
  {
    private static long _nextHandle;
    private readonly IntPtr _handle = new IntPtr(Interlocked.Increment(ref _nextHandle));

    /// <summary>The mesh's handle.</summary>
    public IntPtr Handle => _handle;

    public static Mesh<T> FromHandle(IntPtr handle)
      => throw new CvbException($"0x{handle.ToInt64():X} is no mesh handle of this library.");
  }

  public partial class Matrix3x3
  {
    public double A11 => this[0, 0];
    public double A12 => this[0, 1];
    public double A13 => this[0, 2];
    public double A21 => this[1, 0];
    public double A22 => this[1, 1];
    public double A23 => this[1, 2];
    public double A31 => this[2, 0];
    public double A32 => this[2, 1];
    public double A33 => this[2, 2];
  }
}
