/*
 * Builds a synthetic range map of the AQS12 piece, using the piece points the program itself
 * defines and turning it by a given angle. It runs the program's Main with the console captured
 * and parses the printed size and transformation. Then it checks that the transformation carries
 * each sensor point to within 0.05 of some piece point.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Stemmer.Cvb;
using Tests.Support;
using Xunit;

namespace Tests.Metric3DCalibration
{
  public class Metric3DCalibrationTests
  {
    /// <summary>
    /// Only numbers with a decimal point match. For example, "Translation: 1.5 -2 -0.25" yields 1.5
    /// and -0.25.
    /// </summary>
    private static double[] Numbers(string text) =>
      Regex.Matches(text, @"-?\d+\.\d+").Cast<Match>().Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();

    [Theory]
    [InlineData(12)]
    [InlineData(200)]
    public void TheRunPrintsTheSizesAndTheTransformationOfTheSensorFrameOntoThePiece(double degrees)
    {
      string dir = TestImages.NewFolder();
      string images = Path.Combine(dir, "Tutorial", "Metric", "Images");
      Directory.CreateDirectory(images);
      // The program class is looked up by name in the assembly that holds the extension methods.
      var program = typeof(global::Metric3DCalibration.ExtensionMethods.Extensions).Assembly.GetType("Metric3DCalibration.Program");
      var piece = ((Stemmer.Cvb.Foundation.AQS12Piece)Reflect.Call(program, "GetAQS12Piece")).Points;
      // Writes the calibration range map and its JSON beside it, and returns the sensor-frame
      // points.
      var sensor = RangeMaps.Aqs12(Path.Combine(images, "RangeMapCalibrationPattern.tif"), Path.Combine(images, "SICalibration.json"), piece, degrees);
      Environment.SetEnvironmentVariable("CVB", dir);
      var output = new StringWriter();
      var console = Console.Out;
      Console.SetOut(output);
      // The console is restored in the finally block even if Main throws.
      try { Reflect.Call(program, "Main", new object[] { new string[0] }); }
      finally { Console.SetOut(console); }

      string text = output.ToString();
      var size = Regex.Match(text, @"size of (\d+) x (\d+)");
      // A printed size of 100 x 50 means 5000 points.
      int points = int.Parse(size.Groups[1].Value) * int.Parse(size.Groups[2].Value);
      Assert.Contains($"with {points} points.", text);
      Assert.EndsWith($"Number of points: {points}\n", text);
      // The first three numbers after Translation: are the offset, and the next nine are the
      // matrix, row by row.
      var t = Numbers(text.Substring(text.IndexOf("Translation:")));
      var trafo = new AffineMatrix3D(new Matrix3x3(new double[,] { { t[3], t[4], t[5] }, { t[6], t[7], t[8] }, { t[9], t[10], t[11] } }), new Point3Dd(t[0], t[1], t[2]));
      foreach (var s in sensor)
        Assert.Contains(piece, p => (trafo.Transform(s) - p).Length < 0.05);
    }
  }
}
