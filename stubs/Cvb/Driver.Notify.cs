// Stand-in for the imaging SDK's driver notification interface (a device's metadata callbacks): an image
// whose device can notify is opened here by that device (the image control's video stand-in), which then
// hands on the metadata of each frame it delivers to the callbacks registered for that image.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Cvb
{
  public static partial class Driver
  {
    public static partial class INotify
    {
      public enum CVNotifyEventID { WBUFNEF_MetaDataChanged, CVN_META_DATA_AND_IMAGE_STATUS = WBUFNEF_MetaDataChanged }

      public enum CVNotifyInfoCmd { WBUFNIC_MetaDataAvail, CVNI_IS_AVAILABLE = WBUFNIC_MetaDataAvail }

      public enum CVNotifyDataType { WBUFNINF_MetaData, CVE_String = WBUFNINF_MetaData }

      public delegate void NONOTIFYCALLBACK(CVNotifyEventID eventID, IntPtr buffer, int size, CVNotifyDataType dataType, IntPtr userData);

      private sealed class Registration
      {
        internal long Image;
        internal NONOTIFYCALLBACK Callback;
        internal IntPtr UserData;
      }

      /// <summary>Images whose device notifies, with the metadata of each frame (null: none).</summary>
      private static readonly Dictionary<long, string[]> devices = new Dictionary<long, string[]>();
      private static readonly Dictionary<long, Registration> registrations = new Dictionary<long, Registration>();
      private static long cookies;

      internal static void Open(IntPtr image, string[] metaData)
      {
        lock (devices)
          devices[image.ToInt64()] = metaData;
      }

      /// <summary>Calls the image's metadata callbacks with the metadata of the frame just delivered.</summary>
      internal static void Deliver(IntPtr image, int frame)
      {
        string[] metaData;
        var targets = new List<Registration>();
        lock (devices)
        {
          if (!devices.TryGetValue(image.ToInt64(), out metaData) || metaData == null || frame < 0 || frame >= metaData.Length)
            return;
          foreach (var r in registrations.Values)
            if (r.Image == image.ToInt64())
              targets.Add(r);
        }
        IntPtr buffer = Marshal.StringToHGlobalAnsi(metaData[frame]);
        try
        {
          foreach (var r in targets)
            r.Callback(CVNotifyEventID.WBUFNEF_MetaDataChanged, buffer, metaData[frame].Length + 1, CVNotifyDataType.WBUFNINF_MetaData, r.UserData);
        }
        finally
        {
          Marshal.FreeHGlobal(buffer);
        }
      }

      public static bool CanNotify(Image.IMG img)
      {
        lock (devices)
          return devices.ContainsKey(Image.IMG.HandleOf(img).ToInt64());
      }

      /// <summary>MetaDataAvail: 1 when the device delivers metadata, else 0. 0 on success, -1 when the image cannot notify.</summary>
      public static int NOGetStatus(Image.IMG img, CVNotifyEventID eventID, CVNotifyInfoCmd command, ref long value)
      {
        string[] metaData;
        lock (devices)
          if (!devices.TryGetValue(Image.IMG.HandleOf(img).ToInt64(), out metaData))
            return -1;
        value = metaData != null ? 1 : 0;
        return 0;
      }

      /// <summary>Registers a callback for the image; the cookie names the registration. 0 on success.</summary>
      public static int NORegister(Image.IMG img, CVNotifyEventID eventID, NONOTIFYCALLBACK callback, IntPtr userData, ref IntPtr cookie)
      {
        if (!CanNotify(img) || callback == null)
          return -1;
        lock (devices)
        {
          cookie = new IntPtr(++cookies);
          registrations[cookies] = new Registration { Image = Image.IMG.HandleOf(img).ToInt64(), Callback = callback, UserData = userData };
        }
        return 0;
      }

      /// <summary>Removes the registration the cookie names, if it was made for this image. 0 on success, -1 otherwise.</summary>
      public static int NOUnregister(Image.IMG img, IntPtr cookie)
      {
        lock (devices)
        {
          Registration r;
          if (!registrations.TryGetValue(cookie.ToInt64(), out r) || r.Image != Image.IMG.HandleOf(img).ToInt64())
            return -1;
          registrations.Remove(cookie.ToInt64());
          return 0;
        }
      }
    }
  }
}
