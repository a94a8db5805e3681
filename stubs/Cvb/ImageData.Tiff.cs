// Stand-in for the imaging SDK's image files: System.Drawing reads and writes images of up to 8 bits per
// channel only, so uncompressed grey TIFF files of 9 to 16 bits integer or 32 bits float per pixel are read
// and written here (one plane of that depth).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Cvb
{
  internal sealed partial class ImageData
  {
    /// <summary>The image of an uncompressed one-channel TIFF file of 9 to 16 bits or 32-bit float, null for any other file.</summary>
    internal static ImageData LoadDeepTiff(string path)
    {
      byte[] b = File.ReadAllBytes(path);
      if (b.Length < 8 || !(b[0] == 'I' && b[1] == 'I' || b[0] == 'M' && b[1] == 'M'))
        return null;
      bool little = b[0] == 'I';
      Func<long, uint> u16 = o => little ? (uint)(b[o] | b[o + 1] << 8) : (uint)(b[o] << 8 | b[o + 1]);
      Func<long, uint> u32 = o => little ? u16(o) | u16(o + 2) << 16 : u16(o) << 16 | u16(o + 2);
      if (u16(2) != 42)
        return null;
      long ifd = u32(4);
      uint width = 0, height = 0, bits = 1, compression = 1, samples = 1, rowsPerStrip = uint.MaxValue, format = 1;
      uint[] offsets = null;
      for (uint i = 0, n = u16(ifd); i < n; i++)
      {
        long e = ifd + 2 + 12 * i;
        uint tag = u16(e), type = u16(e + 2), count = u32(e + 4);
        int size = type == 3 ? 2 : 4;
        long at = count * size <= 4 ? e + 8 : u32(e + 8);
        var values = new uint[count];
        for (int k = 0; k < count; k++)
          values[k] = size == 2 ? u16(at + 2 * k) : u32(at + 4 * k);
        switch (tag)
        {
          case 256: width = values[0]; break;
          case 257: height = values[0]; break;
          case 258: bits = values[0]; break;
          case 259: compression = values[0]; break;
          case 273: offsets = values; break;
          case 277: samples = values[0]; break;
          case 278: rowsPerStrip = values[0]; break;
          case 339: format = values[0]; break;
        }
      }
      bool isFloat = format == 3 && bits == 32;
      if (!isFloat && (bits <= 8 || bits > 16) || compression != 1 || samples != 1 || offsets == null || width == 0 || height == 0)
        return null;
      var data = new ImageData(1, (int)width, (int)height, isFloat ? Float | 32 : (int)bits | (format == 2 ? Signed : 0));
      int sampleSize = isFloat ? 4 : 2;
      for (uint y = 0; y < height; y++)
      {
        long row = offsets[Math.Min(offsets.Length - 1, y / rowsPerStrip)] + (long)(y % rowsPerStrip) * width * sampleSize;
        for (uint x = 0; x < width; x++)
        {
          uint raw = isFloat ? u32(row + 4 * x) : u16(row + 2 * x);
          data.Set(0, (int)x, (int)y, isFloat ? BitConverter.ToSingle(BitConverter.GetBytes(raw), 0) : format == 2 ? (short)raw : raw);
        }
      }
      return data;
    }

    /// <summary>Writes the one plane of an image deeper than 8 bits as an uncompressed TIFF of its own depth.</summary>
    internal void SaveDeepTiff(string path)
    {
      int size = ElementSize, bytes = Width * Height * size;
      int format = (DataType & Float) != 0 ? 3 : (DataType & Signed) != 0 ? 2 : 1;
      int[,] entries =
      {
        { 256, 4, Width }, { 257, 4, Height }, { 258, 3, size * 8 }, { 259, 3, 1 }, { 262, 3, 1 },
        { 273, 4, 8 }, { 277, 3, 1 }, { 278, 4, Height }, { 279, 4, bytes }, { 339, 3, format },
      };
      var pixels = new byte[bytes + bytes % 2];
      Marshal.Copy(Bases[0], pixels, 0, bytes);
      using (var w = new BinaryWriter(File.Create(path)))
      {
        w.Write((byte)'I'); w.Write((byte)'I'); w.Write((short)42); w.Write(8 + pixels.Length);
        w.Write(pixels);
        w.Write((short)entries.GetLength(0));
        for (int i = 0; i < entries.GetLength(0); i++)
        {
          w.Write((short)entries[i, 0]); w.Write((short)entries[i, 1]); w.Write(1);
          if (entries[i, 1] == 3) { w.Write((short)entries[i, 2]); w.Write((short)0); } else w.Write(entries[i, 2]);
        }
        w.Write(0);
      }
    }
  }
}
