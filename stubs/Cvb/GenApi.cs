// Stand-in for the imaging SDK's GenICam node maps: the features of a camera stand-in (its name, image
// size, pixel format and frame rate) as name/value pairs behind a handle.
using System;
using System.Collections.Generic;

namespace Cvb
{
  public static partial class GenApi
  {
    public sealed class NODEMAP
    {
      public IntPtr Handle;

      public NODEMAP(IntPtr handle) { Handle = handle; }

      public static implicit operator Image.OBJ(NODEMAP nodeMap) { return new Image.OBJ(nodeMap == null ? IntPtr.Zero : nodeMap.Handle); }
    }

    internal sealed class NodeMapData : CvbObject
    {
      internal readonly List<KeyValuePair<string, string>> Features = new List<KeyValuePair<string, string>>();
    }

    internal static NODEMAP NewNodeMap(Driver.Device device, ImageData image)
    {
      var map = new NodeMapData();
      map.Features.Add(new KeyValuePair<string, string>("DeviceModelName", device.Name));
      map.Features.Add(new KeyValuePair<string, string>("Width", image.Width.ToString()));
      map.Features.Add(new KeyValuePair<string, string>("Height", image.Height.ToString()));
      map.Features.Add(new KeyValuePair<string, string>("PixelFormat", (image.Planes >= 3 ? "RGB" : "Mono") + image.Bits));
      map.Features.Add(new KeyValuePair<string, string>("AcquisitionFrameRate", (1000.0 / device.Delay).ToString("0.##")));
      return new NODEMAP(Handles.Add(map));
    }
  }
}
