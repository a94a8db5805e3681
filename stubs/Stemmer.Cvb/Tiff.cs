// Stand-in for the imaging SDK's object API: a plain TIFF reader and writer for uncompressed images with
// 8/16/32-bit integer or 32/64-bit float samples, one or more per pixel (range maps, point clouds).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Stemmer.Cvb
{
  internal static class Tiff
  {
    /// <summary>The planes of an uncompressed TIFF, or null where the file needs another reader.</summary>
    internal static PixelBuffer[] Read(string path)
    {
      byte[] f = File.ReadAllBytes(path);
      if (f.Length < 8) return null;
      bool le = f[0] == 'I';
      Func<long, int> u16 = o => le ? f[o] | f[o + 1] << 8 : f[o] << 8 | f[o + 1];
      Func<long, long> u32 = o => le ? (uint)(f[o] | f[o + 1] << 8 | f[o + 2] << 16 | f[o + 3] << 24) : (uint)(f[o] << 24 | f[o + 1] << 16 | f[o + 2] << 8 | f[o + 3]);
      if (u16(2) != 42) return null;
      long ifd = u32(4);
      var tags = new Dictionary<int, long[]>();
      int n = u16(ifd);
      for (int i = 0; i < n; i++)
      {
        long e = ifd + 2 + i * 12;
        int tag = u16(e), type = u16(e + 2);
        long count = u32(e + 4);
        int size = type == 3 ? 2 : type == 4 ? 4 : 1;
        long at = count * size <= 4 ? e + 8 : u32(e + 8);
        var values = new long[count];
        for (long k = 0; k < count; k++)
          values[k] = size == 2 ? u16(at + k * 2) : size == 4 ? u32(at + k * 4) : f[at + k];
        tags[tag] = values;
      }
      Func<int, long, long> get = (t, d) => tags.TryGetValue(t, out var v) && v.Length > 0 ? v[0] : d;
      if (get(259, 1) != 1 || get(262, 1) == 3 || !tags.ContainsKey(273))
        return null;
      int w = (int)get(256, 0), h = (int)get(257, 0), spp = (int)get(277, 1), bits = (int)get(258, 1);
      int format = (int)get(339, 1);
      if (bits % 8 != 0 || (format == 3 && bits != 32 && bits != 64))
        return null;
      var dt = DataType.Create(bits, format == 2, format == 3);
      bool planar = get(284, 1) == 2 && spp > 1;
      var data = new List<byte>();
      var offsets = tags[273];
      var counts = tags.ContainsKey(279) ? tags[279] : null;
      for (int s = 0; s < offsets.Length; s++)
      {
        long len = counts != null ? counts[s] : f.Length - offsets[s];
        data.AddRange(new ArraySegment<byte>(f, (int)offsets[s], (int)Math.Min(len, f.Length - offsets[s])));
      }
      var bytes = data.ToArray();
      int bpp = bits / 8;
      var buffers = Enumerable.Range(0, spp).Select(_ => new PixelBuffer(w, h, dt)).ToArray();
      unsafe
      {
        for (int p = 0; p < spp; p++)
          for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
              long src = planar ? ((long)p * h * w + (long)y * w + x) * bpp : (((long)y * w + x) * spp + p) * bpp;
              byte* dst = buffers[p].Address(x, y);
              for (int b = 0; b < bpp; b++)
                dst[b] = bytes[src + (le ? b : bpp - 1 - b)];
            }
      }
      return buffers;
    }

    /// <summary>Writes the planes as one uncompressed little-endian TIFF strip, samples interleaved.</summary>
    internal static void Write(string path, PixelBuffer[] planes)
    {
      var dt = planes[0].DataType;
      int w = planes[0].Width, h = planes[0].Height, spp = planes.Length, bpp = dt.BytesPerPixel;
      var entries = new List<Tuple<int, int, long[]>>
      {
        Tuple.Create(256, 4, new long[] { w }),
        Tuple.Create(257, 4, new long[] { h }),
        Tuple.Create(258, 3, Enumerable.Repeat((long)bpp * 8, spp).ToArray()),
        Tuple.Create(259, 3, new long[] { 1 }),
        Tuple.Create(262, 3, new long[] { spp >= 3 ? 2 : 1 }),
        Tuple.Create(273, 4, new long[] { 0 }),
        Tuple.Create(277, 3, new long[] { spp }),
        Tuple.Create(278, 4, new long[] { h }),
        Tuple.Create(279, 4, new long[] { (long)w * h * spp * bpp }),
        Tuple.Create(284, 3, new long[] { 1 }),
        Tuple.Create(339, 3, Enumerable.Repeat((long)(dt.IsFloat ? 3 : dt.IsSignedInteger ? 2 : 1), spp).ToArray()),
      };
      using (var ms = new MemoryStream())
      using (var bw = new BinaryWriter(ms))
      {
        bw.Write((byte)'I'); bw.Write((byte)'I'); bw.Write((short)42); bw.Write(8);
        long extra = 8 + 2 + entries.Count * 12 + 4;
        var extraData = new MemoryStream();
        long dataStart = extra + entries.Sum(e => e.Item3.Length * (e.Item2 == 3 ? 2 : 4) > 4 ? e.Item3.Length * (e.Item2 == 3 ? 2 : 4) : 0);
        entries[5].Item3[0] = dataStart;
        bw.Write((short)entries.Count);
        foreach (var e in entries)
        {
          int size = e.Item2 == 3 ? 2 : 4;
          bw.Write((short)e.Item1); bw.Write((short)e.Item2); bw.Write(e.Item3.Length);
          var vals = e.Item3.SelectMany(v => size == 2 ? BitConverter.GetBytes((ushort)v) : BitConverter.GetBytes((uint)v)).ToArray();
          if (vals.Length <= 4)
            bw.Write(vals.Concat(new byte[4 - vals.Length]).ToArray());
          else
          {
            bw.Write((int)(extra + extraData.Length));
            extraData.Write(vals, 0, vals.Length);
          }
        }
        bw.Write(0);
        extraData.WriteTo(ms);
        unsafe
        {
          for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
              foreach (var p in planes)
              {
                byte* src = p.Address(x, y);
                for (int b = 0; b < bpp; b++) bw.Write(src[b]);
              }
        }
        bw.Flush();
        File.WriteAllBytes(path, ms.ToArray());
      }
    }
  }
}
