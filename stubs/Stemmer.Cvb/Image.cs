// Stand-in for the imaging SDK's object API: an image of one or more planes of equal size and data type.
// Load and save are in ImageFile.cs; planes and pixel access in ImagePlane.cs.
using System;
using System.Linq;
using System.Threading;

namespace Stemmer.Cvb
{
  /// <summary>Raised by an object that is about to be disposed.</summary>
  public delegate void NativeHandleEventDelegate(object sender);

  /// <summary>An object of the SDK with a native handle.</summary>
  public interface INativeHandle
  {
    IntPtr Handle { get; }
    bool IsDisposed { get; }
    event NativeHandleEventDelegate ObjectDisposing;
  }

  public partial class Image : INativeHandle, IDisposable, ICloneable
  {
    private static long _nextHandle;
    private readonly IntPtr _handle = new IntPtr(Interlocked.Increment(ref _nextHandle));
    internal PixelBuffer[] Buffers;
    private ImagePlaneCollection _planes;

    /// <summary>A black image of unsigned 8-bit planes.</summary>
    public Image(int width, int height, int numPlanes = 1) : this(width, height, numPlanes, DataTypes.Int8BppUnsigned) { }

    public Image(int width, int height, int numPlanes, DataType dataType)
    {
      if (numPlanes < 1)
        throw new ArgumentOutOfRangeException(nameof(numPlanes));
      Buffers = new PixelBuffer[numPlanes];
      for (int i = 0; i < numPlanes; i++)
        Buffers[i] = new PixelBuffer(width, height, dataType);
    }

    public Image(Size2D size, int numPlanes = 1) : this(size.Width, size.Height, numPlanes) { }

    public Image(Size2D size, int numPlanes, DataType dataType) : this(size.Width, size.Height, numPlanes, dataType) { }

    /// <summary>An image over the given plane buffers; it takes one share of each.</summary>
    internal Image(PixelBuffer[] buffers, bool addRef)
    {
      if (buffers.Length == 0)
        throw new ArgumentException("An image needs at least one plane.");
      Buffers = addRef ? buffers.Select(b => b.AddRef()).ToArray() : buffers;
    }

    public IntPtr Handle => _handle;

    public int Width => Check().Buffers[0].Width;
    public int Height => Check().Buffers[0].Height;
    public Size2D Size => new Size2D(Width, Height);
    /// <summary>The whole image as a rectangle.</summary>
    public Rect Bounds => new Rect(new Point2D(0, 0), Size);

    public ImagePlaneCollection Planes => _planes ?? (_planes = new ImagePlaneCollection(this));

    /// <summary>This stand-in keeps no overlay bit in its pixels.</summary>
    public bool HasOverlayMask { get; internal set; }

    public bool IsDisposed => Buffers == null;

    public event NativeHandleEventDelegate ObjectDisposing;

    /// <summary>Raised when the pixels have been changed in place (e.g. a new frame from a device).</summary>
    public event EventHandler PixelContentChanged;

    public void NotifyPixelContentChanged() => PixelContentChanged?.Invoke(this, EventArgs.Empty);

    internal Image Check()
    {
      if (Buffers == null)
        throw new ObjectDisposedException(GetType().Name);
      return this;
    }

    /// <summary>A deep copy.</summary>
    public virtual Image Clone()
    {
      var copy = new Image(Width, Height, Buffers.Length, Buffers[0].DataType);
      for (int i = 0; i < Buffers.Length; i++)
        copy.Buffers[i].CopyFrom(Buffers[i]);
      return copy;
    }

    object ICloneable.Clone() => Clone();

    /// <summary>A deep copy of the part inside the rectangle.</summary>
    public Image SubImage(Rect rect)
    {
      Check();
      if (rect.IsEmpty || !Bounds.Contains(rect))
        throw new ArgumentOutOfRangeException(nameof(rect), "The rectangle is not inside the image.");
      var sub = new Image(rect.Width, rect.Height, Buffers.Length, Buffers[0].DataType);
      for (int i = 0; i < Buffers.Length; i++)
        for (int y = 0; y < rect.Height; y++)
          for (int x = 0; x < rect.Width; x++)
            sub.Buffers[i].Set(x, y, Buffers[i].Get(rect.Left + x, rect.Top + y));
      return sub;
    }

    /// <summary>
    /// Gives this image the pixels of another one (a device's new frame): copied in place where size and
    /// type agree, else the other's planes are taken over and the old ones left to the collector, as a
    /// painter may still be reading them.
    /// </summary>
    internal void TakeContentOf(Image other)
    {
      var old = Check().Buffers;
      var src = other.Buffers;
      if (old.Length == src.Length && old.Zip(src, (a, b) => a.Width == b.Width && a.Height == b.Height && a.DataType == b.DataType).All(same => same))
      {
        for (int i = 0; i < old.Length; i++)
          old[i].CopyFrom(src[i]);
        return;
      }
      Buffers = src.Select(b => b.AddRef()).ToArray();
      _planes = null;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (Buffers == null)
        return;
      ObjectDisposing?.Invoke(this);
      var old = Buffers;
      Buffers = null;
      foreach (var b in old) b.Release();
    }

    public override string ToString() => IsDisposed ? "Image (disposed)" : $"Image {Width} x {Height}, {Buffers.Length} plane(s), {Buffers[0].DataType}";
  }

  /// <summary>An image loaded from a file.</summary>
  public partial class FileImage : Image
  {
    internal FileImage(PixelBuffer[] buffers, string fileName) : base(buffers, false)
    {
      FileName = fileName;
    }

    /// <summary>The file the image was loaded from.</summary>
    public string FileName { get; }
  }
}
