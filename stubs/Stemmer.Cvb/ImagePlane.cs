// Stand-in for the imaging SDK's object API: image planes and linear access to their pixels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Stemmer.Cvb
{
  /// <summary>One plane of an image.</summary>
  public partial class ImagePlane
  {
    internal ImagePlane(Image parent, int index)
    {
      Parent = parent;
      Plane = index;
    }

    public Image Parent { get; }

    /// <summary>Index of the plane in its image.</summary>
    public int Plane { get; }

    internal PixelBuffer Buffer => Parent.Check().Buffers[Plane];

    public DataType DataType => Buffer.DataType;

    /// <summary>Reads one pixel as a double.</summary>
    public double GetPixel(int x, int y) => Buffer.Get(x, y);

    /// <summary>Writes one pixel (rounded and clipped to the data type).</summary>
    public void SetPixel(int x, int y, double value) => Buffer.Set(x, y, value);

    /// <summary>Sets every pixel to the value.</summary>
    public void Initialize(double value)
    {
      var b = Buffer;
      for (int y = 0; y < b.Height; y++)
        for (int x = 0; x < b.Width; x++)
          b.Set(x, y, value);
    }

    /// <summary>Copies the pixels into a plane of the same size.</summary>
    public void CopyTo(ImagePlane target) => target.Buffer.CopyFrom(Buffer);

    /// <summary>A one-plane image sharing this plane's memory.</summary>
    public Image Map() => new Image(new[] { Buffer }, true);

    /// <summary>Base address and increments of the pixel memory.</summary>
    public LinearAccessData GetLinearAccess()
    {
      var b = Buffer;
      return new LinearAccessData(b.Base, b.XInc, b.YInc);
    }

    /// <summary>Typed pixel access; the element type must match the plane's data type in size.</summary>
    public LinearAccessData<T> GetLinearAccess<T>() where T : unmanaged
    {
      var b = Buffer;
      unsafe
      {
        if (sizeof(T) != b.DataType.BytesPerPixel)
          throw new InvalidOperationException($"{typeof(T).Name} does not match the plane's data type {b.DataType}.");
      }
      return new LinearAccessData<T>(b.Base, b.XInc, b.YInc);
    }
  }

  /// <summary>The planes of an image.</summary>
  public partial class ImagePlaneCollection : IReadOnlyList<ImagePlane>
  {
    private readonly Image _parent;
    private readonly ImagePlane[] _planes;

    internal ImagePlaneCollection(Image parent)
    {
      _parent = parent;
      _planes = Enumerable.Range(0, parent.Check().Buffers.Length).Select(i => new ImagePlane(parent, i)).ToArray();
    }

    public int Count => _planes.Length;

    public ImagePlane this[int index] => _planes[index];

    /// <summary>An image of the chosen planes (in the given order) sharing their memory.</summary>
    public Image Map(params int[] planes) => new Image(planes.Select(i => _planes[i].Buffer).ToArray(), true);

    public IEnumerator<ImagePlane> GetEnumerator() => ((IEnumerable<ImagePlane>)_planes).GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>Pixel memory as base address plus increments: pixel (x, y) is at BasePtr + x * XInc + y * YInc.</summary>
  public partial struct LinearAccessData
  {
    public LinearAccessData(IntPtr basePtr, long xInc, long yInc)
    {
      BasePtr = basePtr; XInc = xInc; YInc = yInc;
    }

    public IntPtr BasePtr { get; }
    public long XInc { get; }
    public long YInc { get; }
  }

  /// <summary>Typed access to pixel memory with an [x, y] indexer.</summary>
  public partial struct LinearAccessData<T> where T : unmanaged
  {
    public LinearAccessData(IntPtr basePtr, long xInc, long yInc)
    {
      BasePtr = basePtr; XInc = xInc; YInc = yInc;
    }

    public IntPtr BasePtr { get; }
    public long XInc { get; }
    public long YInc { get; }

    public unsafe T this[int x, int y]
    {
      get => *(T*)((byte*)BasePtr + x * XInc + y * YInc);
      set => *(T*)((byte*)BasePtr + x * XInc + y * YInc) = value;
    }
  }
}
