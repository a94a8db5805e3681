// Stand-in for the imaging SDK's object API: an image over pixel memory somebody else owns (the memory
// must outlive the image), the kinds of pixel data, and the layout of a plane's virtual pixel access
// table (the stand-in's planes are all linear).
using System;
using System.Linq;

namespace Stemmer.Cvb
{
  public enum PixelDataType { UnsignedInteger, SignedInteger, Float }

  public enum VpatLayout { Invalid, Linear }

  /// <summary>The virtual pixel access of a plane.</summary>
  public partial class Vpat
  {
    internal Vpat(VpatLayout layout) { VpatLayout = layout; }

    public VpatLayout VpatLayout { get; }
  }

  public partial class ImagePlane
  {
    public Vpat Vpat => new Vpat(Buffer.Base == IntPtr.Zero ? VpatLayout.Invalid : VpatLayout.Linear);
  }

  public partial class WrappedImage : Image
  {
    /// <summary>
    /// An image of width x height pixels over the memory at <paramref name="basePtr"/>; plane i starts at
    /// its offset plus i times the plane increment, pixels and lines follow by the x and y increments (bytes).
    /// </summary>
    public WrappedImage(IntPtr basePtr, long bufferSize, int width, int height, PixelDataType dataType, int bitsPerPixel,
      int xInc, int yInc, int planeInc, int[] planeOffsets)
      : base(planeOffsets.Select((offset, i) => new PixelBuffer(basePtr + offset + i * planeInc, width, height,
        DataType.Create(bitsPerPixel, dataType == PixelDataType.SignedInteger, dataType == PixelDataType.Float), xInc, yInc)).ToArray(), true)
    {
    }
  }
}
