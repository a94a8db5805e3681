/*
 * Tests for the ShapeFinder form, run on synthetic 120 x 100 scenes that hold an L shape, a disc
 * and a bar. The constructor points `CVB` at the test folder before building `MainForm`. The tests
 * learn or build models through the form's private handlers, sometimes answering their dialogs
 * with `Answer.Ok`, then search and parse the status line into index, score and position. Most
 * tests learn the L first, then load a scene where the part is moved, rotated or has reversed
 * contrast.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSShapeFinderOne;
using Cvb;
using Tests.Support;
using Xunit;

namespace Tests.CSShapeFinderOne
{
  public class ShapeFinderOneTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private MainForm form;

    public ShapeFinderOneTests()
    {
      Environment.SetEnvironmentVariable("CVB", dir);
      form = new MainForm();
    }

    public void Dispose() => form.Dispose();

    /// <summary>A bright L centred at (40, 50) turned by angle, a disc of radius 10 at (95, 30), a bar from (70, 75) to (110, 90).</summary>
    private string Scene(string name, double angle = 0, bool inverted = false, double lx = 40, double ly = 50) =>
      TestImages.Grey(Path.Combine(dir, name), 120, 100, (x, y) =>
      {
        // The L is bright wherever `ShapeFinder2Tests.L` gives more than 100. The disc test
        // compares the squared distance with 100, which is radius 10.
        bool bright = Tests.VBNetSchapefinder2.ShapeFinder2Tests.L(lx, ly, angle)(x, y) > 100
          || (x - 95) * (x - 95) + (y - 30) * (y - 30) <= 100 || (x >= 70 && x <= 110 && y >= 75 && y <= 90);
        // Bright is 210 and dark is 40; `inverted` swaps them through the `!=`.
        return (byte)(bright != inverted ? 210 : 40);
      });

    private AxCVimage Img => Reflect.Get<AxCVimage>(form, "axCVimage");
    private AxCVdisplay Input => Reflect.Get<AxCVdisplay>(form, "axCVdisplayInput");
    private string Status => Reflect.Get<ToolStripStatusLabel>(form, "statusLabel").Text;
    private SharedSF Model1 => Reflect.Get<SharedSF>(form, "model1_");

    private void Open(string path)
    {
      Assert.True(Img.LoadImage(path));
      // Each newly loaded image is searched over its full area.
      Select(0, 0, 119, 99);
    }

    /// <summary>
    /// Passes the origin (left, top), the bottom left (left, bottom) and the top right (right,
    /// top).
    /// </summary>
    private void Select(int l, int t, int r, int b) => Input.SetSelectedArea(l, t, l, b, r, t);

    private void Click(string handler) => Reflect.Call(form, handler, form, EventArgs.Empty);

    private void ClickOk(string handler, Action<Form> fill) => Answer.Ok(() => Click(handler), fill);

    private void LearnL()
    {
      // A 40 x 34 box around the L centred at (40, 50) leaves the disc and the bar out of the
      // model.
      Select(20, 33, 60, 67);
      Click("btnLearn_Click");
      // Restoring the full selection lets the following searches cover the whole image.
      Select(0, 0, 119, 99);
    }

    /// <summary>Searches model 1 and gives index, score, x and y from the label and status line.</summary>
    private int[] Search()
    {
      Click("btnSearch_Click");
      // For example, "Found object index 0 with correspondence value 87 at position 70|40. Search
      // took 1.234 ms." gives {0, 87, 70, 40}.
      var m = System.Text.RegularExpressions.Regex.Match(Status, @"^Found object index (\d+) with correspondence value (\d+) at position (\d+)\|(\d+)\. Search took \d+\.\d{3} ms\.$");
      // Passing the status as the message shows the unmatched text when the test fails.
      Assert.True(m.Success, Status);
      return new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value) };
    }

    private static void Near(int x, int y, int[] hit, int tolerance = 1)
    {
      Assert.InRange(hit[2], x - tolerance, x + tolerance);
      Assert.InRange(hit[3], y - tolerance, y + tolerance);
    }

    [Fact]
    public void StartLoadsTheTutorialModelAndItsSettings()
    {
      Open(Scene("a.bmp"));
      Reflect.Get<NumericUpDown>(form, "nudThreshold").Value = 30;
      LearnL();
      // The model is stored under the tutorial path inside `CVB`, where a newly built form finds
      // it.
      string folder = Path.Combine(dir, "Tutorial", "ShapeFinder", "Images", "PCB");
      Directory.CreateDirectory(folder);
      Assert.True(ShapeFinder.StoreSF(Model1, Path.Combine(folder, "PCB.sfm")));
      form.Dispose();

      // A second form is built on the same folder after the first is disposed.
      form = new MainForm();
      Assert.NotNull(Model1);
      Assert.Equal(30, Reflect.Get<NumericUpDown>(form, "nudThreshold").Value);
      Assert.NotEqual(0, Reflect.Get<AxCVdisplay>(form, "axCVdisplayModel1").Image);
      Open(Scene("b.bmp"));
      Near(40, 50, Search());
    }

    [Fact]
    public void LearnMakesModelOneFromTheSelectedArea()
    {
      Open(Scene("a.bmp"));
      Assert.False(Reflect.Get<Button>(form, "btnSearch").Enabled);
      LearnL();

      Assert.NotNull(Model1);
      Assert.StartsWith("Created new ShapeFinder model. Model creation took", Status);
      Assert.True(Reflect.Get<Button>(form, "btnSearch").Enabled);
      long picture = Reflect.Get<AxCVdisplay>(form, "axCVdisplayModel1").Image;
      int white = 0;
      for (int y = 0; y < Image.ImageHeight(new Image.IMG(picture)); y++)
        for (int x = 0; x < Image.ImageWidth(new Image.IMG(picture)); x++)
          if (Pixels.At(picture, x, y) == 255) white++;
      // Counts the white (255) pixels of the model picture; the count must fall between 40 and
      // 300.
      Assert.InRange(white, 40, 300);
    }

    [Fact]
    public void SearchLabelsTheBestHitOnTheImageAndTheAccumulator()
    {
      Open(Scene("a.bmp"));
      LearnL();
      Open(Scene("b.bmp", 0, false, 70, 40));
      var hit = Search();

      Assert.Equal(0, hit[0]);
      Near(70, 40, hit);
      var acc = Reflect.Get<AxCVdisplay>(form, "axCVdisplayAcc");
      // The accumulator is 255 at the reported hit, and exactly one label is placed.
      Assert.Equal(255, Pixels.At(acc.Image, hit[2], hit[3]));
      Assert.Single(Reflect.Get<IList>(acc, "labels"));
    }

    [Fact]
    public void CircleModelFindsTheDisc()
    {
      Open(Scene("a.bmp"));
      ClickOk("btnCircle_Click", f => Answer.Set(f, "nudRadius", 10));

      Assert.True(Reflect.Get<Button>(form, "btnSearch").Enabled);
      Near(95, 30, Search());
    }

    [Fact]
    public void LineSegmentModelFindsTheTopEdgeOfTheBar()
    {
      Open(Scene("a.bmp"));
      ClickOk("btnLine_Click", f => { Answer.Set(f, "nudAngle", 0); Answer.Set(f, "nudLength", 30); });

      var hit = Search();
      // The bar spans x 70 to 110, with its top edge on row 75; a 30-pixel horizontal segment may
      // be found at x 83 to 97 and y 74 to 75.
      Assert.InRange(hit[2], 83, 97);
      Assert.InRange(hit[3], 74, 75);
    }

    /// <summary>
    /// Despite its name, this helper only calls the swap-1-and-2 handler.
    /// </summary>
    private void SwapAndSearch() => Click("swap12ToolStripMenuItem_Click");

    [Fact]
    public void InvertedModelFindsTheReversedContrast()
    {
      Open(Scene("a.bmp"));
      LearnL();
      Click("btnInvert_Click");
      SwapAndSearch();
      Open(Scene("i.bmp", 0, true, 70, 40));

      Near(70, 40, Search());
    }

    [Fact]
    public void RotatedModelFindsTheTurnedPart()
    {
      Open(Scene("a.bmp"));
      LearnL();
      ClickOk("btnRotate_Click", f => Answer.Set(f, "nudAngle", 30));
      SwapAndSearch();
      Open(Scene("r.bmp", 30));

      Near(40, 50, Search());
    }

    [Fact]
    public void RotationInvariantModelTellsTheRotationRangeByIndex()
    {
      Open(Scene("a.bmp"));
      LearnL();
      ClickOk("btnRotSymm_Click", f => { });
      SwapAndSearch();
      Open(Scene("r.bmp", 90));

      var hit = Search();
      Near(40, 50, hit);
      // With the part turned by 90 degrees, the hit must report index 3.
      Assert.Equal(3, hit[0]);
    }

    [Fact]
    public void TranslatedModelPutsTheOriginElsewhere()
    {
      Open(Scene("a.bmp"));
      LearnL();
      Click("btnTranslate_Click");
      SwapAndSearch();

      // The L centre (40, 50) is reported at (25, 35), a shift of -15 on each axis.
      Near(25, 35, Search());
    }

    [Fact]
    public void ConcatenatedModelsKeepTheirOwnIndexWhileMergedOnesShareIt()
    {
      Open(Scene("a.bmp"));
      LearnL();
      // Model 2 now holds the L, and model 1 becomes the circle below.
      Click("copyModel1ToModel2ToolStripMenuItem_Click");
      ClickOk("btnCircle_Click", f => Answer.Set(f, "nudRadius", 10));
      Assert.True(Reflect.Get<ToolStripMenuItem>(form, "concatenate1And2ToolStripMenuItem").Enabled);
      // A copy of the circle model is kept so model 1 can be set back to it before merging.
      var circle = ShapeFinder.CreateDuplicateSharedSF(Model1);

      Click("concatenate1And2ToolStripMenuItem_Click");
      // The selection covers only the L, so the hit comes from the L model, concatenated as index
      // 1.
      Select(20, 30, 60, 70);
      var hit = Search();
      Assert.Equal(1, hit[0]);
      Near(40, 50, hit);

      Reflect.Set(form, "model1_", circle);
      Click("merge1With2ToolStripMenuItem_Click");
      // After the merge, the hit reports index 0.
      Assert.Equal(0, Search()[0]);
    }

    [Fact]
    public void SnapAndGrabSearchEveryFrame()
    {
      // Frame one has the L at (40, 50) and frame two has it at (70, 40).
      string list = TestImages.Emu(Path.Combine(dir, "f.emu"), Scene("f1.bmp"), Scene("f2.bmp", 0, false, 70, 40));
      Open(list);
      Assert.True(Reflect.Get<CheckBox>(form, "chkGrab").Enabled);
      LearnL();

      Click("btnSnap_Click");
      // The snap moves on to the second frame, so the L is found at 70|40.
      Assert.Contains("at position 70|40.", Status);

      var seen = new System.Collections.Generic.HashSet<string>();
      // Keeps the "x|y" part of each status shown after a grabbed frame.
      Img.ImageSnaped += (s, e) => seen.Add(Status.Split(new[] { " at position " }, StringSplitOptions.None)[1].Split('.')[0]);
      Reflect.Get<CheckBox>(form, "chkGrab").Checked = true;
      Assert.True(TestImages.PumpUntil(() => seen.Contains("40|50") && seen.Contains("70|40")));
      Reflect.Get<CheckBox>(form, "chkGrab").Checked = false;
    }

    [Fact]
    public void CopiedImageCanBePastedBack()
    {
      Open(Scene("a.bmp"));
      Click("copyToolStripMenuItem_Click");
      Assert.True(Img.LoadImage(Scene("b.bmp", 0, true)));
      Click("pasteToolStripMenuItem_Click");

      Assert.Equal("New input image pasted from clipboard.", Status);
      // (40, 40) is 210 in the copied scene and 40 in the inverted one, so 210 shows that the copy
      // was pasted back.
      Assert.Equal(210, Pixels.At(Input.Image, 40, 40));
    }
  }
}
