// Stand-in for the imaging SDK: the disposable wrappers that hold one share of an SDK object.
using System;

namespace Cvb
{
  public class SharedObj : IDisposable
  {
    private IntPtr handle;

    /// <summary>Wraps an object and takes a share of it.</summary>
    public SharedObj(IntPtr handle) : this(handle, true) { }

    internal SharedObj(IntPtr handle, bool share)
    {
      this.handle = handle;
      if (share)
        Handles.AddRef(handle.ToInt64());
    }

    ~SharedObj() { Dispose(false); }

    public IntPtr Handle { get { return handle; } }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      IntPtr h = handle;
      handle = IntPtr.Zero;
      if (h != IntPtr.Zero)
        Handles.Release(h.ToInt64());
    }

    internal static IntPtr HandleOf(SharedObj obj) { return obj == null ? IntPtr.Zero : obj.handle; }

    public static implicit operator Image.OBJ(SharedObj obj) { return new Image.OBJ(HandleOf(obj)); }
    public static implicit operator long(SharedObj obj) { return HandleOf(obj).ToInt64(); }
    public static implicit operator IntPtr(SharedObj obj) { return HandleOf(obj); }
  }

  public class SharedImg : SharedObj
  {
    public SharedImg(IntPtr handle) : base(handle) { }
    public SharedImg(long handle) : base(new IntPtr(handle)) { }
    public SharedImg(Image.IMG img) : base(Image.IMG.HandleOf(img)) { }
    internal SharedImg(IntPtr handle, bool share) : base(handle, share) { }

    public static implicit operator Image.IMG(SharedImg img) { return new Image.IMG(HandleOf(img)); }
  }
}
