using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using Tests.Support;
using VBNetSchapefinder2;
using Xunit;

namespace Tests.VBNetSchapefinder2
{
  public class ShapeFinder2Tests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly Form1 form = new Form1();

    /// <summary>A bright L (30 x 24 pixels) on a dark ground, its centre at (cx, cy), turned by angle degrees.</summary>
    internal static Func<int, int, byte> L(double cx, double cy, double angle)
    {
      double a = -angle * Math.PI / 180;
      return (x, y) =>
      {
        double u = Math.Cos(a) * (x - cx) - Math.Sin(a) * (y - cy), v = Math.Sin(a) * (x - cx) + Math.Cos(a) * (y - cy);
        bool inside = u >= -15 && u < 15 && v >= -12 && v < 12 && (v < -2 || u < -3);
        return inside ? (byte)210 : (byte)40;
      };
    }

    private string Image(string name, double cx, double cy, double angle) => TestImages.Grey(Path.Combine(dir, name), 120, 100, L(cx, cy, angle));

    private AxCVimage Img => Reflect.Get<AxCVimage>(form, "cbImg");
    private AxCVdisplay Disp => Reflect.Get<AxCVdisplay>(form, "cbDisp");
    private CheckBox Check(string name) => Reflect.Get<CheckBox>(form, name);
    private Button Button(string name) => Reflect.Get<Button>(form, name);

    public void Dispose() => form.Dispose();

    private void Open(string path)
    {
      Reflect.Call(form, "Form1_Load", form, EventArgs.Empty);
      Assert.True(Img.LoadImage(path));
      // the open dialog is answered with Cancel: the image loaded above stays
      Dialogs.Dismiss(() => Reflect.Call(form, "cbOpen_Click", form, EventArgs.Empty));
    }

    private void Select(int left, int top, int right, int bottom)
    {
      Disp.SetSelectedArea(left, top, left, bottom, right, top);
      Reflect.Call(form, "cbDisp_RectDraged", Disp, EventArgs.Empty);
    }

    private void Train(int left, int top, int right, int bottom)
    {
      Select(left, top, right, bottom);
      Reflect.Call(form, "cbTrain_Click", form, EventArgs.Empty);
    }

    private static IList Labels(AxCVdisplay display) => Reflect.Get<IList>(display, "labels");

    private static double[] Hit(AxCVdisplay display, int i)
    {
      var label = Labels(display)[i];
      return new[] { Reflect.Get<double>(label, "X"), Reflect.Get<double>(label, "Y") };
    }

    [Fact]
    public void OpenShowsTheImageAndSelectsAllOfIt()
    {
      Open(Image("a.bmp", 40, 50, 0));

      Assert.Equal(Img.Image, Disp.Image);
      Assert.True(Button("cbTrain").Enabled);
      Assert.False(Check("cbGrab").Enabled);
      double x0 = 0, y0 = 0, x1 = 0, y1 = 0, x2 = 0, y2 = 0;
      Disp.GetSelectedArea(ref x0, ref y0, ref x1, ref y1, ref x2, ref y2);
      Assert.Equal(new double[] { 0, 0, 0, 99, 119, 0 }, new[] { x0, y0, x1, y1, x2, y2 });
    }

    [Fact]
    public void TrainShowsTheModelAreaAndEnablesSearch()
    {
      Open(Image("a.bmp", 40, 50, 0));
      Train(20, 33, 60, 67);

      var model = Reflect.Get<AxCVdisplay>(form, "cbDispModel");
      Assert.Equal(41, Cvb.Image.ImageWidth(new Cvb.Image.IMG(model.Image)));
      Assert.Equal(35, Cvb.Image.ImageHeight(new Cvb.Image.IMG(model.Image)));
      Assert.True(Button("cbSearch").Enabled);
    }

    [Fact]
    public void SearchLabelsEachHitWithQualityAndAngleAndShowsTheTime()
    {
      Open(Image("a.bmp", 40, 50, 0));
      Train(20, 33, 60, 67);
      Assert.True(Img.LoadImage(Image("b.bmp", 70, 45, 30)));
      Reflect.Call(form, "cbSearch_Click", form, EventArgs.Empty);

      Assert.Single(Labels(Disp));
      var hit = Hit(Disp, 0);
      Assert.InRange(hit[0], 69, 71);
      Assert.InRange(hit[1], 44, 46);
      Assert.Matches(@"^Q=(0\.9\d*|1\.0) A=(29|30)\.\d+$", Reflect.Get<string>(Labels(Disp)[0], "Text"));
      Assert.Matches(@"^ \d+\.\d\d ms$", Disp.StatusUserText);
    }

    [Fact]
    public void SearchInTheDrawnRectangleOnlyFindsWhatIsInside()
    {
      Open(TestImages.Grey(Path.Combine(dir, "two.bmp"), 120, 100, (x, y) => Math.Max(L(30, 30, 0)(x, y), L(85, 65, 90)(x, y))));
      Train(10, 13, 50, 47);
      Reflect.Call(form, "cbSearch_Click", form, EventArgs.Empty);
      Assert.Equal(2, Labels(Disp).Count);

      Select(60, 40, 110, 90);
      Reflect.Call(form, "cbSearch_Click", form, EventArgs.Empty);
      Assert.Single(Labels(Disp));
      Assert.InRange(Hit(Disp, 0)[0], 84, 86);
    }

    private string Frames() => TestImages.Emu(Path.Combine(dir, "f.emu"), Image("f1.bmp", 40, 50, 0), Image("f2.bmp", 70, 45, 30));

    [Fact]
    public void SnapTakesTheNextFrame()
    {
      Open(Frames());
      Assert.True(Check("cbGrab").Enabled);
      Train(20, 33, 60, 67);
      Reflect.Call(form, "cbSnap_Click", form, EventArgs.Empty);

      Assert.Equal(210, Pixels.At(Disp.Image, 70, 38));
      Assert.True(Check("cbContinued").Enabled);
    }

    [Fact]
    public void GrabBlocksTrainAndSearch()
    {
      Open(Frames());
      Train(20, 33, 60, 67);
      Check("cbGrab").Checked = true;

      Assert.True(Img.Grab);
      Assert.False(Button("cbTrain").Enabled);
      Assert.False(Button("cbSearch").Enabled);
      Check("cbGrab").Checked = false;
      Assert.False(Img.Grab);
      Assert.True(Button("cbSearch").Enabled);
    }

    [Fact]
    public void ContinuedSearchSearchesEveryFrame()
    {
      Open(Frames());
      Train(20, 33, 60, 67);
      var seen = new System.Collections.Generic.List<double>();
      Img.ImageSnaped += (s, e) => { if (Labels(Disp).Count == 1) seen.Add(Hit(Disp, 0)[0]); };
      Check("cbContinued").Checked = true;

      Assert.True(TestImages.PumpUntil(() => seen.Exists(x => x > 65) && seen.Exists(x => x < 45)));
      Check("cbContinued").Checked = false;
      Assert.False(Img.Grab);
    }

    [Fact]
    public void OpeningAStillImageAfterContinuedSearchLeavesGrabOff()
    {
      Open(Frames());
      Train(20, 33, 60, 67);
      Check("cbContinued").Checked = true;
      Assert.True(Img.LoadImage(Image("a.bmp", 40, 50, 0)));
      Dialogs.Dismiss(() => Reflect.Call(form, "cbOpen_Click", form, EventArgs.Empty));

      Assert.False(Check("cbGrab").Enabled);
      Assert.False(Check("cbContinued").Checked);
    }
  }
}
