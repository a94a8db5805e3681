/*
 * Drives the Match3D main form through reflection on synthetic point clouds of one lid shape. Each
 * test writes a model and a part PLY file into its own folder, points the CVB variable there and
 * runs the form's load handler. It then calls the button handlers in the order the form needs
 * them: rectify before compare, and compare before saving the difference or switching to pseudo
 * colours. Finally it checks the numeric controls, the images kept in private fields and what the
 * displays show.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using CSMatch3D;
using Cvb;
using Tests.Support;
using Xunit;

namespace Tests.CSMatch3D
{
  public class Match3DTests : IDisposable
  {
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own folder and form.
    /// </summary>
    private readonly string dir = TestImages.NewFolder();
    private readonly string images;
    private readonly MainForm form = new MainForm();

    public Match3DTests()
    {
      images = Path.Combine(dir, "Tutorial", "Match3D", "Images");
      Directory.CreateDirectory(images);
      // The folder is given with a trailing separator and set before any load handler runs.
      Environment.SetEnvironmentVariable("CVB", dir + Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Disposes the form created for this test.
    /// </summary>
    public void Dispose() => form.Dispose();

    /// <summary>A lid 40 x 20: a rim 2 high, a block 1 high in one corner; the part's block is 3 high and it has a dent 3 deep.</summary>
    private static double Height(double x, double y, bool part)
    {
      // Rim where |x| > 17 or |y| > 7 is height 2; the block where x > 8 and y > 3 is 1 on the
      // model and 3 on the part; the rest is 0. For example, (10, 5) gives 1 or 3, and (18, 0)
      // gives 2.
      double z = Math.Abs(x) > 17 || Math.Abs(y) > 7 ? 2 : x > 8 && y > 3 ? (part ? 3 : 1) : 0;
      // The dent is a disc of radius 3 around (-8, -4), only on the part. It lies wholly on the
      // floor, so (-8, -4) gives 0 - 3 = -3.
      return part && (x + 8) * (x + 8) + (y + 4) * (y + 4) <= 9 ? z - 3 : z;
    }

    private void Ply(string name, double[][] points)
    {
      // ASCII PLY header whose vertex count must equal the number of lines that follow, each line
      // holding x, y and z.
      var sb = new StringBuilder("ply\nformat ascii 1.0\nelement vertex " + points.Length + "\nproperty float x\nproperty float y\nproperty float z\nend_header\n");
      foreach (var p in points)
        sb.AppendLine(string.Join(" ", p.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));
      File.WriteAllText(Path.Combine(images, name), sb.ToString());
    }

    /// <summary>Model and part measured on the same 1-unit grid, the part unmoved.</summary>
    private void StartOnGrid()
    {
      // x runs from -20 to 20 and y from -10 to 10, which gives 41 x 21 = 861 points.
      var grid = Enumerable.Range(-20, 41).SelectMany(x => Enumerable.Range(-10, 21).Select(y => new double[] { x, y })).ToArray();
      Ply("CanLid_Model.ply", grid.Select(p => new[] { p[0], p[1], Height(p[0], p[1], false) }).ToArray());
      Ply("CanLid_Part.ply", grid.Select(p => new[] { p[0], p[1], Height(p[0], p[1], true) }).ToArray());
      // Both PLY files must exist before the load handler runs.
      Reflect.Call(form, "MainForm_Load", form, EventArgs.Empty);
    }

    private decimal Value(string control) => Reflect.Get<NumericUpDown>(form, control).Value;
    private SharedImg Image(string field) => Reflect.Get<SharedImg>(form, field);
    /// <summary>
    /// Calls the form's private helper, which returns the image's minimum and maximum as a
    /// two-element array.
    /// </summary>
    private double[] MinMax(SharedImg image) => (double[])Reflect.Call(form, "FindMinMaxOfFloatImage", image);

    [Fact]
    public void StartLoadsBothCloudsFillsTheRectificationAndShowsThem()
    {
      StartOnGrid();

      // The rectification limits equal the grid's extremes.
      Assert.Equal(new[] { -20m, 20m, -10m, 10m, -10m }, new[] { "rectXmin", "rectXmax", "rectYmin", "rectYmax", "bgValue" }.Select(n => Value("numericUpDown_" + n)));
      // 861 points over an area twice as wide as high: about 41.5 x 20.7 pixels.
      Assert.Equal(41, (int)Value("numericUpDown_rectImageWidth"));
      Assert.Equal(20, (int)Value("numericUpDown_rectImageHeight"));
      // Both clouds are registered in the 3D viewer.
      Assert.Equal(2, Reflect.Get<IDictionary>(Reflect.Get<object>(form, "axCVCore3DViewer_PointClouds"), "clouds").Count);
    }

    [Fact]
    public void MatchMovesThePartOntoTheModel()
    {
      // Two independent random samplings of the lid; the part is turned by 4 degrees and shifted.
      var random = new Random(1);
      // The seeded generator makes the run repeatable; calling sample twice draws two different
      // point sets from the same generator.
      Func<double[][]> sample = () => Enumerable.Range(0, 900).Select(i =>
      {
        double x = random.NextDouble() * 40 - 20, y = random.NextDouble() * 20 - 10;
        return new[] { x, y, Height(x, y, false) };
      }).ToArray();
      double c = Math.Cos(4 * Math.PI / 180), s = Math.Sin(4 * Math.PI / 180);
      Ply("CanLid_Model.ply", sample());
      // Rotation by 4 degrees about the origin, then a shift of (1.5, -1, 0.5). For example, (20,
      // 0) becomes about (21.45, 0.40).
      Ply("CanLid_Part.ply", sample().Select(p => new[] { c * p[0] - s * p[1] + 1.5, s * p[0] + c * p[1] - 1, p[2] + 0.5 }).ToArray());
      Reflect.Call(form, "MainForm_Load", form, EventArgs.Empty);

      // The handler must show exactly one message box, and its text starts with MATCH RESULTS.
      var shown = Dialogs.Dismiss(() => Reflect.Call(form, "button_Match3D_Click", form, EventArgs.Empty));

      Assert.StartsWith("MATCH RESULTS|", Assert.Single(shown));
      Core3D.Cuboid model = new Core3D.Cuboid(), part = new Core3D.Cuboid();
      Core3D.PointCloudCalculateBoundingBox(Reflect.Get<SharedComposite>(form, "_modelPointCloud"), ref model);
      Core3D.PointCloudCalculateBoundingBox(Reflect.Get<SharedComposite>(form, "_partPointCloud"), ref part);
      // After the match the part's box lies within 0.7 of the model's on the x and y sides and the
      // z top; the z bottom is not compared.
      foreach (var d in new[] { part.X.Min - model.X.Min, part.X.Max - model.X.Max, part.Y.Min - model.Y.Min, part.Y.Max - model.Y.Max, part.Z.Max - model.Z.Max })
        Assert.InRange(d, -0.7, 0.7);
    }

    [Fact]
    public void RectifyMakesRangeMapsOfTheChosenSize()
    {
      StartOnGrid();
      Reflect.Call(form, "button_Rectify_Click", form, EventArgs.Empty);

      var model = Image("_modelRectifiedRangeMap");
      // The model's map takes the 41 x 20 size filled in at start.
      Assert.Equal(new[] { 41, 20 }, new[] { Cvb.Image.ImageWidth(model), Cvb.Image.ImageHeight(model) });
      Assert.Equal(new[] { 0.0, 2.0 }, MinMax(model));
      // The part spans from the dent's -3 to its block's 3.
      Assert.Equal(new[] { -3.0, 3.0 }, MinMax(Image("_partRectifiedRangeMap")));
      Assert.Equal((long)model, Reflect.Get<AxCVdisplay>(form, "axCVdisplay_RectRangeMap_Model").Image);
      Assert.True(Reflect.Get<Button>(form, "button_compareRangemaps").Enabled);
    }

    [Fact]
    public void CompareShowsTheDifferenceWithItsFullRange()
    {
      StartOnGrid();
      Reflect.Call(form, "button_Rectify_Click", form, EventArgs.Empty);
      Reflect.Call(form, "button1_Click", form, EventArgs.Empty);

      // The difference is model minus part: the block gives 1 - 3 = -2 and the dent gives 0 - (-3)
      // = 3, and these become the limits.
      Assert.Equal(new[] { -2m, 3m }, new[] { Value("numericUpDown_compZmin"), Value("numericUpDown_compZmax") });
      // Building the colours for the limits on the way must not clip the difference itself.
      Assert.Equal(new[] { -2.0, 3.0 }, MinMax(Image("_differenceImageFloat")));
      Assert.Equal((long)Image("_differenceImageFloat"), Reflect.Get<AxCVdisplay>(form, "axCVdisplay_diffImage").Image);
    }

    [Fact]
    public void TheFloatDifferenceIsSavedAsATiffThatKeepsItsValues()
    {
      StartOnGrid();
      Reflect.Call(form, "button_Rectify_Click", form, EventArgs.Empty);
      Reflect.Call(form, "button1_Click", form, EventArgs.Empty);
      string file = Path.Combine(dir, "diff.tif");

      // Answers the save dialog with the given path.
      FileDialogs.Answer(file, () => Reflect.Call(form, "greyscaleDifferenceImageFloatToolStripMenuItem_Click", form, EventArgs.Empty));

      SharedImg saved = null;
      Assert.True(Cvb.Image.LoadImageFile(file, ref saved));
      Assert.Equal(new[] { -2.0, 3.0 }, MinMax(saved));
    }

    [Fact]
    public void PseudoColoursFollowTheCheckBoxAndTheLimits()
    {
      StartOnGrid();
      Reflect.Call(form, "button_Rectify_Click", form, EventArgs.Empty);
      Reflect.Call(form, "button1_Click", form, EventArgs.Empty);
      // Checking the box switches the display to the 3-plane pseudo-colour image.
      Reflect.Get<CheckBox>(form, "checkBox_LUT").Checked = true;
      var display = Reflect.Get<AxCVdisplay>(form, "axCVdisplay_diffImage");
      Assert.Equal((long)Image("_differenceImagePseudoColor"), display.Image);
      Assert.Equal(3, Cvb.Image.ImageDimension(Image("_differenceImagePseudoColor")));
      // In the dent (x = -8, y = -4: pixel 12, 6) the difference 3 is the top of the range: red.
      Func<int, int, byte[]> rgb = (x, y) => Enumerable.Range(0, 3).Select(p => Pixels.At(display.Image, x, y, p)).ToArray();
      Assert.Equal(new byte[] { 255, 0, 0 }, rgb(12, 6));
      // Pixel (20, 10) is x = 0, y = 0, where the difference is 0, in the middle of the -2..3
      // scale.
      var flat = rgb(20, 10);

      // Setting the value is enough for the colours to be rebuilt, with no handler called.
      Reflect.Get<NumericUpDown>(form, "numericUpDown_compZmax").Value = 1;

      // The dent is clipped to the new top, the flat part moves up the colour scale, the difference keeps its values.
      Assert.Equal(new byte[] { 255, 0, 0 }, rgb(12, 6));
      Assert.NotEqual(flat, rgb(20, 10));
      Assert.Equal(new[] { -2.0, 3.0 }, MinMax(Image("_differenceImageFloat")));
    }
  }
}
