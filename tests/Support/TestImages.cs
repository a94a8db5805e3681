using System;
using System.IO;
using System.Text;

namespace Tests.Support
{
  /// <summary>Writes the small images and image lists the tests run the programs on.</summary>
  public static class TestImages
  {
    public static string NewFolder()
    {
      string dir = Path.Combine(Path.GetTempPath(), "cvbtests", Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      return dir;
    }

    /// <summary>An 8-bit grey BMP whose pixels come from <paramref name="pixel"/>(x, y).</summary>
    public static string Grey(string path, int width, int height, Func<int, int, byte> pixel)
    {
      int stride = (width + 3) & ~3;
      using (var w = new BinaryWriter(File.Create(path)))
      {
        w.Write(Encoding.ASCII.GetBytes("BM"));
        w.Write(54 + 1024 + stride * height); w.Write(0); w.Write(54 + 1024);
        w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)8);
        w.Write(0); w.Write(stride * height); w.Write(2835); w.Write(2835); w.Write(256); w.Write(0);
        for (int i = 0; i < 256; i++) { w.Write((byte)i); w.Write((byte)i); w.Write((byte)i); w.Write((byte)0); }
        for (int y = height - 1; y >= 0; y--)
          for (int x = 0; x < stride; x++)
            w.Write(x < width ? pixel(x, y) : (byte)0);
      }
      return path;
    }

    /// <summary>An image list in the .emu format: one "FileN = @LISTDIR\name" entry per image.</summary>
    public static string Emu(string path, params string[] imageNames)
    {
      var sb = new StringBuilder("[General]\r\nDelay = 10\r\nLoadAtOnce = 1\r\n\r\n[Files]");
      for (int i = 0; i < imageNames.Length; i++)
        sb.Append("\r\nFile" + (i + 1) + " = @LISTDIR\\" + Path.GetFileName(imageNames[i]));
      File.WriteAllText(path, sb.ToString());
      return path;
    }

    /// <summary>Pumps the window messages until the condition holds or the time is up.</summary>
    public static bool PumpUntil(Func<bool> done, int milliseconds = 5000)
    {
      var end = DateTime.Now.AddMilliseconds(milliseconds);
      while (!done() && DateTime.Now < end)
      {
        System.Windows.Forms.Application.DoEvents();
        System.Threading.Thread.Sleep(5);
      }
      return done();
    }
  }
}

namespace Tests.Support
{
  /// <summary>Reads pixels of an image handle through its VPA table.</summary>
  public static class Pixels
  {
    public static byte At(long image, int x, int y, int plane = 0)
    {
      IntPtr address, vpa;
      if (!Cvb.Image.GetImageVPA(new Cvb.Image.IMG(image), plane, out address, out vpa))
        throw new ArgumentException("no image");
      long xOffset = System.Runtime.InteropServices.Marshal.ReadIntPtr(vpa, x * 2 * IntPtr.Size).ToInt64();
      long yOffset = System.Runtime.InteropServices.Marshal.ReadIntPtr(vpa, (y * 2 + 1) * IntPtr.Size).ToInt64();
      return System.Runtime.InteropServices.Marshal.ReadByte(new IntPtr(address.ToInt64() + xOffset + yOffset));
    }
  }
}
