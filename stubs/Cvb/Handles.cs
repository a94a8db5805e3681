// Stand-in for the imaging SDK: its object store. Every object (image, pixel list, stopwatch, ...) lives
// behind an integer handle with a reference count, as the programs expect of the SDK.
using System;
using System.Collections.Generic;

namespace Cvb
{
  internal abstract class CvbObject
  {
    internal int RefCount = 1;

    /// <summary>Frees what the object holds once its last share is released.</summary>
    internal virtual void Free() { }
  }

  internal static class Handles
  {
    private static readonly Dictionary<long, CvbObject> table = new Dictionary<long, CvbObject>();
    private static long next = 0x10000;

    internal static IntPtr Add(CvbObject obj)
    {
      lock (table)
      {
        next += 0x10;
        table.Add(next, obj);
        return new IntPtr(next);
      }
    }

    internal static T Get<T>(long handle) where T : CvbObject
    {
      lock (table)
      {
        CvbObject obj;
        return table.TryGetValue(handle, out obj) ? obj as T : null;
      }
    }

    internal static bool AddRef(long handle)
    {
      lock (table)
      {
        CvbObject obj;
        if (!table.TryGetValue(handle, out obj))
          return false;
        obj.RefCount++;
        return true;
      }
    }

    internal static bool Release(long handle)
    {
      CvbObject obj;
      lock (table)
      {
        if (!table.TryGetValue(handle, out obj))
          return false;
        if (--obj.RefCount > 0)
          return true;
        table.Remove(handle);
      }
      obj.Free();
      return true;
    }

    internal static int RefCount(long handle)
    {
      lock (table)
      {
        CvbObject obj;
        return table.TryGetValue(handle, out obj) ? obj.RefCount : 0;
      }
    }
  }
}
