// Stand-in for the imaging SDK's object API: loading and saving images. Bitmap files (BMP, PNG, JPEG, GIF)
// go through System.Drawing (8 bits per plane; a grey palette image gives one plane, any other three:
// R, G, B). TIFF files without compression are read and written here with their full bit depth (8/16/32-bit
// integer or 32/64-bit float samples), as range maps need; other TIFFs fall back to System.Drawing.
// ".mio" is this stand-in's own raw format: "MIO1", width, height, planes, data type descriptor (int32
// each), then the planes' pixels row by row.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Stemmer.Cvb
{
  public partial class Image
  {
    /// <summary>Expands environment variables (%CVB%) and reads '\' as the directory separator.</summary>
    public static string ResolvePath(string path)
    {
      if (string.IsNullOrEmpty(path))
        return path;
      string p = Environment.ExpandEnvironmentVariables(path);
      if (Path.DirectorySeparatorChar == '/')
      {
        p = p.Replace('\\', '/');
        while (p.Contains("//"))
          p = p.Replace("//", "/");
      }
      return p;
    }

    /// <summary>Loads an image file.</summary>
    public static FileImage FromFile(string fileName)
    {
      string path = ResolvePath(fileName);
      if (!File.Exists(path))
        throw new CvbException($"File not found: {fileName}", new FileNotFoundException(null, path));
      try
      {
        string ext = Path.GetExtension(path).ToLowerInvariant();
        PixelBuffer[] buffers = null;
        if (ext == ".mio")
          buffers = ReadMio(path);
        else if (ext == ".tif" || ext == ".tiff")
          buffers = Tiff.Read(path);
        return new FileImage(buffers ?? ReadBitmap(path), fileName);
      }
      catch (Exception ex) when (!(ex is CvbException))
      {
        throw new CvbException($"Unable to load {fileName}: {ex.Message}", ex);
      }
    }

    /// <summary>Saves the image; the format follows the file's extension.</summary>
    public void Save(string fileName) => Save(fileName, 0.9);

    /// <summary>Saves the image; <paramref name="quality"/> (0..1) is used for JPEG.</summary>
    public void Save(string fileName, double quality)
    {
      Check();
      string path = ResolvePath(fileName);
      switch (Path.GetExtension(path).ToLowerInvariant())
      {
        case ".mio": WriteMio(path); break;
        case ".tif":
        case ".tiff": Tiff.Write(path, Buffers); break;
        case ".png": SaveBitmap(path, ImageFormat.Png, quality); break;
        case ".jpg":
        case ".jpeg": SaveBitmap(path, ImageFormat.Jpeg, quality); break;
        case ".gif": SaveBitmap(path, ImageFormat.Gif, quality); break;
        default: SaveBitmap(path, ImageFormat.Bmp, quality); break;
      }
    }

    private static PixelBuffer[] ReadBitmap(string path)
    {
      using (var bmp = new Bitmap(path))
        return FromBitmap(bmp);
    }

    /// <summary>Planes from a bitmap: one for a grey palette image, else three (R, G, B).</summary>
    internal static PixelBuffer[] FromBitmap(Bitmap bmp)
    {
      bool mono = (bmp.PixelFormat & PixelFormat.Indexed) != 0 && bmp.Palette.Entries.All(c => c.R == c.G && c.G == c.B);
      var buffers = Enumerable.Range(0, mono ? 1 : 3).Select(_ => new PixelBuffer(bmp.Width, bmp.Height, DataTypes.Int8BppUnsigned)).ToArray();
      using (var rgb = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb))
      {
        using (var g = Graphics.FromImage(rgb))
          g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
        var bits = rgb.LockBits(new Rectangle(0, 0, rgb.Width, rgb.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
        try
        {
          unsafe
          {
            for (int y = 0; y < bmp.Height; y++)
            {
              byte* row = (byte*)bits.Scan0 + (long)y * bits.Stride;
              for (int x = 0; x < bmp.Width; x++)
                for (int p = 0; p < buffers.Length; p++)
                  *buffers[p].Address(x, y) = mono ? row[x * 3 + 1] : row[x * 3 + 2 - p];
            }
          }
        }
        finally
        {
          rgb.UnlockBits(bits);
        }
      }
      return buffers;
    }

    /// <summary>A 24-bit bitmap of the image: one or two planes give grey, three or more R, G, B.</summary>
    internal Bitmap ToBitmap()
    {
      Check();
      int w = Width, h = Height;
      var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
      var bits = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
      try
      {
        bool colour = Buffers.Length >= 3;
        unsafe
        {
          for (int y = 0; y < h; y++)
          {
            byte* row = (byte*)bits.Scan0 + (long)y * bits.Stride;
            for (int x = 0; x < w; x++)
            {
              row[x * 3 + 2] = Buffers[0].ToByte(x, y);
              row[x * 3 + 1] = colour ? Buffers[1].ToByte(x, y) : row[x * 3 + 2];
              row[x * 3] = colour ? Buffers[2].ToByte(x, y) : row[x * 3 + 2];
            }
          }
        }
      }
      finally
      {
        bmp.UnlockBits(bits);
      }
      return bmp;
    }

    private void SaveBitmap(string path, ImageFormat format, double quality)
    {
      using (var bmp = ToBitmap())
      {
        if (format.Equals(ImageFormat.Jpeg))
        {
          var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
          var p = new EncoderParameters(1);
          p.Param[0] = new EncoderParameter(Encoder.Quality, (long)Math.Round(Math.Max(0, Math.Min(1, quality)) * 100));
          bmp.Save(path, codec, p);
        }
        else if (Buffers.Length < 3 && format.Equals(ImageFormat.Bmp))
          SaveGreyBmp(path);
        else
          bmp.Save(path, format);
      }
    }

    /// <summary>An 8-bit grey BMP with a grey palette, so that it loads back as one plane.</summary>
    private void SaveGreyBmp(string path)
    {
      int w = Width, h = Height, stride = (w + 3) & ~3;
      using (var bw = new BinaryWriter(File.Create(path)))
      {
        bw.Write((byte)'B'); bw.Write((byte)'M');
        bw.Write(54 + 1024 + stride * h); bw.Write(0); bw.Write(54 + 1024);
        bw.Write(40); bw.Write(w); bw.Write(h); bw.Write((short)1); bw.Write((short)8);
        bw.Write(0); bw.Write(stride * h); bw.Write(2835); bw.Write(2835); bw.Write(256); bw.Write(0);
        for (int i = 0; i < 256; i++) { bw.Write((byte)i); bw.Write((byte)i); bw.Write((byte)i); bw.Write((byte)0); }
        var row = new byte[stride];
        for (int y = h - 1; y >= 0; y--)
        {
          for (int x = 0; x < w; x++) row[x] = Buffers[0].ToByte(x, y);
          bw.Write(row);
        }
      }
    }

    private static PixelBuffer[] ReadMio(string path)
    {
      using (var r = new BinaryReader(File.OpenRead(path)))
      {
        if (new string(r.ReadChars(4)) != "MIO1")
          throw new InvalidDataException("Not a .mio file.");
        int w = r.ReadInt32(), h = r.ReadInt32(), n = r.ReadInt32();
        var dt = DataType.FromNativeDescriptor(r.ReadInt32());
        var buffers = Enumerable.Range(0, n).Select(_ => new PixelBuffer(w, h, dt)).ToArray();
        foreach (var b in buffers)
          for (int y = 0; y < h; y++)
          {
            var bytes = r.ReadBytes((int)(b.XInc * w));
            System.Runtime.InteropServices.Marshal.Copy(bytes, 0, new IntPtr(b.Base.ToInt64() + y * b.YInc), bytes.Length);
          }
        return buffers;
      }
    }

    private void WriteMio(string path)
    {
      var dt = Buffers[0].DataType;
      using (var w = new BinaryWriter(File.Create(path)))
      {
        w.Write("MIO1".ToCharArray());
        w.Write(Width); w.Write(Height); w.Write(Buffers.Length); w.Write(dt.NativeDescriptor);
        var tmp = new PixelBuffer(Width, Height, dt);
        try
        {
          var bytes = new byte[tmp.YInc];
          foreach (var b in Buffers)
          {
            tmp.CopyFrom(b);
            for (int y = 0; y < Height; y++)
            {
              System.Runtime.InteropServices.Marshal.Copy(new IntPtr(tmp.Base.ToInt64() + y * tmp.YInc), bytes, 0, bytes.Length);
              w.Write(bytes);
            }
          }
        }
        finally
        {
          tmp.Release();
        }
      }
    }
  }
}
