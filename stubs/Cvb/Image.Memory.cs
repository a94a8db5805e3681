// Stand-in for the imaging SDK: an image written to and read from a block of memory (this stand-in's own
// layout: planes, width, height, data type, origin, then the pixels of each plane).
using System;
using System.Runtime.InteropServices;

namespace Cvb
{
  public static partial class Image
  {
    private const int MemoryHeader = 4 * 4 + 2 * 8;

    private static long PlaneBytes(ImageData d) { return (long)d.Width * d.Height * d.ElementSize; }

    public static bool ImageToMemorySize(IMG img, ref long size)
    {
      var d = Data(img);
      if (d == null) return false;
      size = MemoryHeader + d.Planes * PlaneBytes(d);
      return true;
    }

    public static bool ImageToMemory(IMG img, IntPtr memory, long size)
    {
      var d = Data(img);
      long needed = 0;
      if (d == null || !ImageToMemorySize(img, ref needed) || size < needed || memory == IntPtr.Zero) return false;
      Marshal.WriteInt32(memory, 0, d.Planes); Marshal.WriteInt32(memory, 4, d.Width);
      Marshal.WriteInt32(memory, 8, d.Height); Marshal.WriteInt32(memory, 12, d.DataType);
      Marshal.WriteInt64(memory, 16, BitConverter.DoubleToInt64Bits(d.OriginX));
      Marshal.WriteInt64(memory, 24, BitConverter.DoubleToInt64Bits(d.OriginY));
      long bytes = PlaneBytes(d);
      for (int p = 0; p < d.Planes; p++)
        unsafe { Buffer.MemoryCopy((void*)d.Bases[p], (byte*)memory + MemoryHeader + p * bytes, bytes, bytes); }
      return true;
    }

    /// <summary>A new image (the caller owns it) from memory written by ImageToMemory.</summary>
    public static bool MemoryToImage(IntPtr memory, int size, ref IMG img)
    {
      if (memory == IntPtr.Zero || size < MemoryHeader) return false;
      int planes = Marshal.ReadInt32(memory, 0), width = Marshal.ReadInt32(memory, 4);
      int height = Marshal.ReadInt32(memory, 8), dataType = Marshal.ReadInt32(memory, 12);
      if (planes < 1 || width < 1 || height < 1 || MemoryHeader + planes * (long)width * height * ImageData.ElementSizeOf(dataType) > size)
        return false;
      var d = new ImageData(planes, width, height, dataType);
      d.OriginX = BitConverter.Int64BitsToDouble(Marshal.ReadInt64(memory, 16));
      d.OriginY = BitConverter.Int64BitsToDouble(Marshal.ReadInt64(memory, 24));
      long bytes = PlaneBytes(d);
      for (int p = 0; p < planes; p++)
        unsafe { Buffer.MemoryCopy((byte*)memory + MemoryHeader + p * bytes, (void*)d.Bases[p], bytes, bytes); }
      img = new IMG(Handles.Add(d));
      return true;
    }
  }
}
