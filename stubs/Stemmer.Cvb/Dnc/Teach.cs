// Stand-in for the imaging SDK's DNC teaching: the parameters a finder is taught with (handed to the
// host's teach library, which makes the finder from generated samples) and the finder as a native object
// the host library hands back by handle. Handles only name objects of the host's native libraries, which
// this stand-in does not hold: a finder made from a handle is refused; finders come from finder files.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace Stemmer.Cvb.Dnc
{
  public partial struct TeachParameters
  {
    /// <summary>The parameters a teach starts from.</summary>
    public static TeachParameters Default => new TeachParameters
    {
      HeightSensitivity = 0.5,
      DerivativePatchSize = 3,
      LocalDistributionSize = 5,
      NumGradientFeatures = 100,
      NumNormalFeatures = 100,
      ICPShrink = 2,
      DistanceKernelSize = 1.0,
    };

    public double HeightSensitivity { get; set; }
    public int DerivativePatchSize { get; set; }
    public int LocalDistributionSize { get; set; }
    public int NumGradientFeatures { get; set; }
    public int NumNormalFeatures { get; set; }
    public int ICPShrink { get; set; }
    public double DistanceKernelSize { get; set; }
  }

  public partial class Finder
  {
    private static long _nextHandle;
    private readonly IntPtr _handle = new IntPtr(Interlocked.Increment(ref _nextHandle));

    /// <summary>The finder's handle.</summary>
    public IntPtr Handle => _handle;

    /// <summary>A finder the host's native library made; the stand-in holds none.</summary>
    public static Finder FromHandle(IntPtr handle)
      => throw new CvbException($"0x{handle.ToInt64():X} is no finder handle of this library.");

    /// <summary>Writes the finder file FromFile reads.</summary>
    public void Save(string fileName)
    {
      var inv = CultureInfo.InvariantCulture;
      int h = _model.GetLength(0), w = _model.GetLength(1);
      var sb = new StringBuilder();
      sb.AppendLine("DNC");
      sb.AppendLine("Resolution " + _resolution.ToString("R", inv));
      sb.AppendLine("Fringe " + _fringe.ToString("R", inv));
      sb.AppendLine($"Model {w} {h}");
      for (int y = 0; y < h; y++)
      {
        var row = new string[w];
        for (int x = 0; x < w; x++)
          row[x] = _model[y, x].ToString("R", inv);
        sb.AppendLine(string.Join(" ", row));
      }
      File.WriteAllText(Image.ResolvePath(fileName), sb.ToString());
    }
  }
}
