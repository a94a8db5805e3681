// Stand-in for the imaging SDK's object API: the memory of one image plane. The pixels lie in unmanaged
// memory (so that code may read them through pointers), addressed as Base + x * XInc + y * YInc. A buffer
// may be shared by several images (views such as ImagePlane.Map); it is freed when the last one lets go.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Stemmer.Cvb
{
  internal sealed class PixelBuffer
  {
    internal readonly int Width;
    internal readonly int Height;
    internal readonly DataType DataType;
    internal IntPtr Base;
    internal readonly long XInc;
    internal readonly long YInc;
    private readonly bool _owned;
    private int _refs = 1;

    internal PixelBuffer(int width, int height, DataType dataType)
    {
      if (width < 1 || height < 1)
        throw new ArgumentException("An image plane needs at least one pixel.");
      Width = width;
      Height = height;
      DataType = dataType;
      XInc = dataType.BytesPerPixel;
      YInc = XInc * width;
      long bytes = YInc * height;
      Base = Marshal.AllocHGlobal(new IntPtr(bytes));
      GC.AddMemoryPressure(bytes);
      unsafe
      {
        byte* b = (byte*)Base;
        for (long i = 0; i < bytes; i++) b[i] = 0;
      }
      _owned = true;
    }

    /// <summary>A buffer over memory that somebody else owns.</summary>
    internal PixelBuffer(IntPtr basePtr, int width, int height, DataType dataType, long xInc, long yInc)
    {
      Width = width; Height = height; DataType = dataType; Base = basePtr; XInc = xInc; YInc = yInc;
    }

    ~PixelBuffer() { Free(); }

    internal PixelBuffer AddRef()
    {
      Interlocked.Increment(ref _refs);
      return this;
    }

    internal void Release()
    {
      if (Interlocked.Decrement(ref _refs) == 0)
      {
        Free();
        GC.SuppressFinalize(this);
      }
    }

    private void Free()
    {
      IntPtr b = Interlocked.Exchange(ref Base, IntPtr.Zero);
      if (_owned && b != IntPtr.Zero)
      {
        Marshal.FreeHGlobal(b);
        GC.RemoveMemoryPressure(YInc * Height);
      }
    }

    internal unsafe byte* Address(int x, int y)
    {
      if (Base == IntPtr.Zero)
        throw new ObjectDisposedException("Image");
      return (byte*)Base + x * XInc + y * YInc;
    }

    internal unsafe double Get(int x, int y)
    {
      byte* p = Address(x, y);
      var dt = DataType;
      if (dt.IsFloat)
        return dt.BytesPerPixel == 4 ? *(float*)p : *(double*)p;
      bool signed = dt.IsSignedInteger;
      switch (dt.BytesPerPixel)
      {
        case 1: return signed ? *(sbyte*)p : *p;
        case 2: return signed ? *(short*)p : *(ushort*)p;
        case 4: return signed ? *(int*)p : *(uint*)p;
        default: return *(long*)p;
      }
    }

    /// <summary>Writes a value, rounded and clipped to the range of the data type.</summary>
    internal unsafe void Set(int x, int y, double value)
    {
      byte* p = Address(x, y);
      var dt = DataType;
      if (dt.IsFloat)
      {
        if (dt.BytesPerPixel == 4) *(float*)p = (float)value; else *(double*)p = value;
        return;
      }
      if (double.IsNaN(value)) value = 0;
      value = Math.Round(Math.Max(dt.MinVal, Math.Min(dt.MaxVal, value)));
      bool signed = dt.IsSignedInteger;
      switch (dt.BytesPerPixel)
      {
        case 1: if (signed) *(sbyte*)p = (sbyte)value; else *p = (byte)value; break;
        case 2: if (signed) *(short*)p = (short)value; else *(ushort*)p = (ushort)value; break;
        case 4: if (signed) *(int*)p = (int)value; else *(uint*)p = (uint)value; break;
        default: *(long*)p = (long)value; break;
      }
    }

    /// <summary>The value scaled to 0..255 for showing and 8-bit files (deeper integers by their range).</summary>
    internal byte ToByte(int x, int y)
    {
      double v = Get(x, y);
      var dt = DataType;
      if (!dt.IsFloat)
      {
        if (dt.BitsPerPixel > 8)
          v = (v - dt.MinVal) / (dt.MaxVal - dt.MinVal) * 255.0;
        else if (dt.IsSignedInteger)
          v -= dt.MinVal;
      }
      if (double.IsNaN(v)) return 0;
      return (byte)Math.Max(0, Math.Min(255, Math.Round(v)));
    }

    /// <summary>Copies the pixels of another buffer of the same size (values converted to this data type).</summary>
    internal unsafe void CopyFrom(PixelBuffer src)
    {
      if (src.Width != Width || src.Height != Height)
        throw new ArgumentException("The planes differ in size.");
      if (src.DataType == DataType && src.XInc == XInc && XInc == DataType.BytesPerPixel)
      {
        long row = XInc * Width;
        for (int y = 0; y < Height; y++)
          Buffer.MemoryCopy(src.Address(0, y), Address(0, y), row, row);
        return;
      }
      for (int y = 0; y < Height; y++)
        for (int x = 0; x < Width; x++)
          Set(x, y, src.Get(x, y));
    }
  }
}
