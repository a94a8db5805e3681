// Stand-in for the imaging SDK: the image handles and the basic image functions of its static API.
using System;
using System.IO;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>Handle of any SDK object.</summary>
    public sealed class OBJ
    {
      public IntPtr Handle;

      public OBJ() { }
      public OBJ(IntPtr handle) { Handle = handle; }
      public OBJ(long handle) { Handle = new IntPtr(handle); }

      public static explicit operator OBJ(IntPtr handle) { return new OBJ(handle); }
      public static explicit operator OBJ(long handle) { return new OBJ(handle); }
      public static implicit operator IntPtr(OBJ obj) { return HandleOf(obj); }
      public static explicit operator long(OBJ obj) { return HandleOf(obj).ToInt64(); }
      public static bool operator ==(OBJ a, OBJ b) { return HandleOf(a) == HandleOf(b); }
      public static bool operator !=(OBJ a, OBJ b) { return HandleOf(a) != HandleOf(b); }
      public override bool Equals(object o) { return o is OBJ && this == (OBJ)o; }
      public override int GetHashCode() { return Handle.GetHashCode(); }
      internal static IntPtr HandleOf(OBJ obj) { return (object)obj == null ? IntPtr.Zero : obj.Handle; }
    }

    /// <summary>Handle of an image.</summary>
    public sealed class IMG
    {
      public IntPtr Handle;

      public IMG() { }
      public IMG(IntPtr handle) { Handle = handle; }
      public IMG(long handle) { Handle = new IntPtr(handle); }

      public static explicit operator IMG(IntPtr handle) { return new IMG(handle); }
      public static implicit operator IMG(long handle) { return new IMG(handle); }
      public static explicit operator IMG(OBJ obj) { return new IMG(OBJ.HandleOf(obj)); }
      public static implicit operator OBJ(IMG img) { return new OBJ(HandleOf(img)); }
      public static implicit operator IntPtr(IMG img) { return HandleOf(img); }
      public static implicit operator long(IMG img) { return HandleOf(img).ToInt64(); }
      public static bool operator ==(IMG a, IMG b) { return HandleOf(a) == HandleOf(b); }
      public static bool operator !=(IMG a, IMG b) { return HandleOf(a) != HandleOf(b); }
      public override bool Equals(object o) { return o is IMG && this == (IMG)o; }
      public override int GetHashCode() { return Handle.GetHashCode(); }
      internal static IntPtr HandleOf(IMG img) { return (object)img == null ? IntPtr.Zero : img.Handle; }
    }

    /// <summary>Entry of a virtual pixel access table: offset of column x and of line y.</summary>
    public struct VPAEntry
    {
      public IntPtr XEntry;
      public IntPtr YEntry;
    }

    internal static ImageData Data(IMG img)
    {
      return Handles.Get<ImageData>(IMG.HandleOf(img).ToInt64());
    }

    internal static SharedImg NewImage(ImageData data)
    {
      return new SharedImg(Handles.Add(data), false);
    }

    /// <summary>Expands %VARIABLES% and reads '\' as '/'.</summary>
    internal static string ResolvePath(string path)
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

    public static IMG ToCvbIMG(IMG img) { return img; }
    public static OBJ ToCvbOBJ(OBJ obj) { return obj; }

    public static bool IsImage(OBJ obj)
    {
      return Handles.Get<ImageData>(OBJ.HandleOf(obj).ToInt64()) != null;
    }

    public static bool IsImage(long handle)
    {
      return Handles.Get<ImageData>(handle) != null;
    }

    /// <summary>Releases one share of an object; the object is freed with its last share.</summary>
    public static bool ReleaseObj(OBJ obj)
    {
      return Handles.Release(OBJ.HandleOf(obj).ToInt64());
    }

    /// <summary>Takes one more share of an image.</summary>
    public static bool ShareImage(IMG img)
    {
      return Handles.AddRef(IMG.HandleOf(img).ToInt64());
    }

    public static int ImageWidth(IMG img) { var d = Data(img); return d == null ? 0 : d.Width; }
    public static int ImageHeight(IMG img) { var d = Data(img); return d == null ? 0 : d.Height; }
    public static int ImageDimension(IMG img) { var d = Data(img); return d == null ? 0 : d.Planes; }
    /// <summary>
    /// The plane argument is ignored in this stub, which returns the one data type that every plane
    /// of its image shares; the SDK reads the data type of the plane it is given.
    /// </summary>
    public static int ImageDatatype(IMG img, int plane) { var d = Data(img); return d == null ? 0 : d.DataType; }

    public static bool LoadImageFile(string fileName, ref SharedImg img)
    {
      string path = ResolvePath(fileName);
      if (!File.Exists(path))
        return false;
      try
      {
        img = NewImage(ImageData.Load(path));
        return true;
      }
      catch (ArgumentException)
      {
        return false;
      }
    }

    public static bool WriteImageFile(IMG img, string fileName)
    {
      var d = Data(img);
      if (d == null)
        return false;
      d.Save(ResolvePath(fileName));
      return true;
    }

    public static bool CreateGenericImage(int planes, int width, int height, bool ignored, ref SharedImg img)
    {
      return CreateGenericImageDT(planes, width, height, 8, ref img);
    }

    public static bool CreateGenericImageDT(int planes, int width, int height, int dataType, ref SharedImg img)
    {
      if (planes < 1 || width < 1 || height < 1)
        return false;
      img = NewImage(new ImageData(planes, width, height, dataType));
      return true;
    }

    public static bool CreateDuplicateImage(IMG img, out SharedImg copy)
    {
      var d = Data(img);
      copy = null;
      if (d == null)
        return false;
      copy = NewImage(d.Duplicate());
      return true;
    }

    /// <summary>Base address and VPA table of one plane.</summary>
    public static bool GetImageVPA(IMG img, int plane, out IntPtr baseAddress, out IntPtr vpa)
    {
      var d = Data(img);
      if (d == null || plane < 0 || plane >= d.Planes)
      {
        baseAddress = vpa = IntPtr.Zero;
        return false;
      }
      baseAddress = d.Bases[plane];
      vpa = d.Vpas[plane];
      return true;
    }
  }
}
