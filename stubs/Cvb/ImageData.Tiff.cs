// Stand-in for the imaging SDK's image files: System.Drawing reads images of up to 8 bits per channel only,
// so uncompressed grey TIFF files of 9 to 16 bits per pixel are read here (one plane of that many bits).
using System;
using System.IO;

namespace Cvb
{
  internal sealed partial class ImageData
  {
    /// <summary>The image of an uncompressed one-channel TIFF file of 9 to 16 bits, null for any other file.</summary>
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
      uint width = 0, height = 0, bits = 1, compression = 1, samples = 1, rowsPerStrip = uint.MaxValue;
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
        }
      }
      if (bits <= 8 || bits > 16 || compression != 1 || samples != 1 || offsets == null || width == 0 || height == 0)
        return null;
      var data = new ImageData(1, (int)width, (int)height, (int)bits);
      for (uint y = 0; y < height; y++)
      {
        long row = offsets[Math.Min(offsets.Length - 1, y / rowsPerStrip)] + (long)(y % rowsPerStrip) * width * 2;
        for (uint x = 0; x < width; x++)
          data.Set(0, (int)x, (int)y, u16(row + 2 * x));
      }
      return data;
    }
  }
}
