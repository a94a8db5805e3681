/*
 * Tests for the main teaching window fMain. Each test runs the load handler, feeds images by
 * simulated file drops, selects areas on the display, and calls private handlers through Reflect.
 * It then checks the title, status bar, display overlays, model list and search results. A
 * selected area is passed to the same cvDisp_RectDraged handler: with tab 1 selected the area
 * places the training compass, and with tab 2 it searches. Dialogs raised along the way are
 * answered or dismissed by the Answer and Dialogs helpers, and the L shapes come from the
 * ShapeFinder2 tests.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using SF2TeachNET;
using Tests.CSShapeFinderOne;
using Tests.Support;
using Xunit;
using L = Tests.VBNetSchapefinder2.ShapeFinder2Tests;

namespace Tests.SF2TeachNET
{
  public class SF2TeachTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly fMain form = new fMain();

    public SF2TeachTests()
    {
      // Runs the load handler without showing the form.
      Reflect.Call(form, "fMain_Load", form, EventArgs.Empty);
    }

    public void Dispose() => form.Dispose();

    /// <summary>L shapes (centre and angle given in threes) on a 120 x 100 dark ground.</summary>
    private string Scene(string name, params double[] ls) =>
      TestImages.Grey(Path.Combine(dir, name), 120, 100, (x, y) =>
      {
        // The ground is 40; each L is merged by taking the brighter value, so overlapping shapes
        // keep their bright pixels. Passing no shapes gives a flat image with no edges.
        byte v = 40;
        for (int i = 0; i < ls.Length; i += 3) v = Math.Max(v, L.L(ls[i], ls[i + 1], ls[i + 2])(x, y));
        return v;
      });

    private AxCVimage Img => Reflect.Get<AxCVimage>(form, "cvImg");
    private AxCVdisplay Disp => Reflect.Get<AxCVdisplay>(form, "cvDisp");
    private string Status => Reflect.Get<StatusBar>(form, "statusBar").Text;
    private CheckedListBox Models => Reflect.Get<CheckedListBox>(form, "clbModels");
    private TabControl Tabs => Reflect.Get<TabControl>(form, "tabControl");

    private void Drop(string path)
    {
      var data = new DataObject(DataFormats.FileDrop, new[] { path });
      // Hands a one-file drop to the form's OnDragDrop, as dragging a file from the shell would.
      Reflect.Call(form, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
    }

    private void Select(int l, int t, int r, int b)
    {
      // The three points are the origin (l, t), the point down the left side (l, b) and the point
      // along the top (r, t); the drag handler then acts on that area.
      Disp.SetSelectedArea(l, t, l, b, r, t);
      Reflect.Call(form, "cvDisp_RectDraged", Disp, EventArgs.Empty);
    }

    /// <summary>Answers the name box with <paramref name="name"/> and closes the model dialog as Done does.</summary>
    private static void Named(string name, Action action) =>
      Answer.Ok(action, f => { if (!(f is fModel)) Answer.Find<TextBox>(f, t => true).Text = name; });

    private fModel AddModel(string name, int l = 20, int t = 33, int r = 60, int b = 67)
    {
      // Tab 1 makes the area a training area; the default 20..60 x 33..67 centred on the L at (40,
      // 50) gives the window -20..20 x -17..17.
      Tabs.SelectedIndex = 1;
      Select(l, t, r, b);
      Named(name, () => Reflect.Call(form, "btnAddNewModel_Click", form, EventArgs.Empty));
      // The new model is the last entry in the list.
      return (fModel)Models.Items[Models.Items.Count - 1];
    }

    private IList Results => Reflect.Get<ArrayList>(form, "_searchResults");

    private cSF2.SearchResult Result(int i) => (cSF2.SearchResult)Results[i];

    private void SearchAll()
    {
      // Tab 2 makes the selection a search, and 0..119 x 0..99 covers the whole 120 x 100 scene.
      Tabs.SelectedIndex = 2;
      Select(0, 0, 119, 99);
    }

    private static double[] Point(AxCVdisplay d, int id, int index)
    {
      double x = 0, y = 0;
      // Fails the test if the display has no such overlay point.
      Assert.True(d.GetOverlayObjectPosition(id, index, ref x, ref y));
      return new[] { x, y };
    }

    [Fact]
    public void DroppedImageIsShownAndEnablesTraining()
    {
      Drop(Scene("a.bmp", 40, 50, 0));

      Assert.Equal(Img.Image, Disp.Image);
      Assert.True(Reflect.Get<Button>(form, "btnAddNewModel").Enabled);
      Assert.Equal("ShapeFinder 2 Teach: a.bmp", form.Text);
    }

    [Fact]
    public void ColourImageAsksForThePlaneToShow()
    {
      string path = Path.Combine(dir, "c.bmp");
      using (var bmp = new System.Drawing.Bitmap(20, 10))
      {
        bmp.SetPixel(3, 4, System.Drawing.Color.FromArgb(10, 200, 30));
        bmp.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);
      }
      // The text "1" picks plane 1, so the green value 200 of pixel (3, 4) is what the display
      // shows.
      Answer.Ok(() => Drop(path), f => Answer.Find<TextBox>(f, t => true).Text = "1");

      // The displayed image has one plane.
      Assert.Equal(1, Cvb.Image.ImageDimension(new Cvb.Image.IMG(Disp.Image)));
      Assert.Equal(200, Pixels.At(Disp.Image, 3, 4));
    }

    [Fact]
    public void TrainAreaPutsADragableCompassAtItsCentre()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      Tabs.SelectedIndex = 1;
      Select(20, 33, 60, 67);

      Assert.Equal(new double[] { 40, 50 }, Point(Disp, 0, 0));
      // At rotation 0 the compass tip lies 15 pixels right of the centre at (40, 50).
      Assert.Equal(new double[] { 55, 50 }, Point(Disp, 0, 1));
    }

    [Fact]
    public void DraggingTheCompassTipSetsTheInitialRotation()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      Tabs.SelectedIndex = 1;
      Select(20, 33, 60, 67);
      var tip = (System.Drawing.PointF)Reflect.Call(Disp, "ToClient", 55.0, 50.0);
      // The tip is dragged from (55, 50) to (40, 65), straight below the centre in image
      // coordinates, so the rotation comes out near 90 degrees.
      var to = (System.Drawing.PointF)Reflect.Call(Disp, "ToClient", 40.0, 65.0);
      Reflect.Call(Disp, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)tip.X, (int)tip.Y, 0));
      Reflect.Call(Disp, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (int)to.X, (int)to.Y, 0));
      Reflect.Call(Disp, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)to.X, (int)to.Y, 0));

      Assert.InRange(Reflect.Get<double>(form, "_InitialRotation"), 85, 95);
      // Only the direction changes; the compass centre stays put.
      Assert.Equal(new double[] { 40, 50 }, Point(Disp, 0, 0));
    }

    [Fact]
    public void NewModelIsLearnedFromTheAreaAroundTheCompass()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      var m = AddModel("Ell");

      Assert.Equal("Ell", m.ModelName);
      Assert.NotNull(m.SF);
      Assert.True(Models.GetItemChecked(0));
      Assert.Equal(new[] { 40, 50, -20, -17, 20, 17 }, new[] { m.PosX, m.PosY, m.FWL, m.FWT, m.FWR, m.FWB });
      Assert.True(Reflect.Get<TabPage>(form, "tbSearch").Enabled);
    }

    [Fact]
    public void AreaWithoutEdgesGivesNoModel()
    {
      Drop(Scene("flat.bmp"));
      // A flat scene has no edges, so no model is learned and the list stays empty.
      var shown = Dialogs.Dismiss(() => Named("None", () => Reflect.Call(form, "btnAddNewModel_Click", form, EventArgs.Empty)));

      Assert.Empty(Models.Items);
    }

    [Fact]
    public void SearchMarksEveryHitWithACompass()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      AddModel("Ell");
      // Two Ls: one at (30, 30) unturned and one at (85, 65) turned by 90.
      Drop(Scene("two.bmp", 30, 30, 0, 85, 65, 90));
      SearchAll();

      Assert.Equal("2 Objects found. Click on a label to retrieve information about this object", Status);
      var hits = new[] { Point(Disp, 1, 0), Point(Disp, 2, 0) };
      // The two hit overlays are sorted by x before comparing, so their ids need not follow the
      // scene order.
      Array.Sort(hits, (p, q) => p[0].CompareTo(q[0]));
      Assert.Equal(new double[] { 30, 30 }, hits[0]);
      Assert.Equal(new double[] { 85, 65 }, hits[1]);
    }

    [Fact]
    public void ClickedHitShowsItsPoseAndFeatures()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      AddModel("Ell");
      Drop(Scene("two.bmp", 30, 30, 0, 85, 65, 90));
      SearchAll();
      Reflect.Get<CheckBox>(form, "cbShowFeatures").Checked = true;
      // Picks overlay 1 when result 0 is the turned L (angle above 45), otherwise overlay 2.
      int turned = Result(0).Solution.A > 45 ? 1 : 2;
      Reflect.Call(form, "cvDisp_OverlayObjectClick", Disp, new _DCVdisplayEvents_OverlayObjectClickEvent(turned));

      // The status reports the turned L near (85, 65) with rotation 89 to 90, scale 1 and quality
      // at least 0.9.
      Assert.Matches(@"^-Position: 8[45]\.\d{3} / 6[45]\.\d{3} -Quality: (0\.9\d\d|1\.000) -Rotation: (89|90)\.\d{3} -Scale: 1\.000 -Search time: \d+\.\d\dms$", Status);
      // the fine features, turned and moved onto the hit, lie on its edges
      var feature = Point(Disp, -1, 0);
      // Overlay -1 holds the fine features; measured by L1 distance, its first point lies 2 to 30
      // pixels from the hit centre.
      Assert.InRange(Math.Abs(feature[0] - 85) + Math.Abs(feature[1] - 65), 2, 30);
    }

    [Fact]
    public void LiveSearchSearchesEveryGrabbedFrame()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      AddModel("Ell");
      // A two-frame file: an L at (40, 50), then one at (70, 40) turned by 30.
      Drop(TestImages.Emu(Path.Combine(dir, "f.emu"), Scene("f1.bmp", 40, 50, 0), Scene("f2.bmp", 70, 40, 30)));
      Tabs.SelectedIndex = 2;
      // The area is set without the drag handler, so nothing is searched until frames arrive.
      Disp.SetSelectedArea(0, 0, 0, 99, 119, 0);
      Reflect.Get<CheckBox>(form, "cbLiveSearch").Checked = true;
      var seen = new System.Collections.Generic.HashSet<int>();
      // Each snapped frame that yields exactly one result records its rounded x; the pump ends
      // once both 40 and 70 have been seen.
      Img.ImageSnaped += (s, e) => { if (Results.Count == 1) seen.Add((int)Math.Round(Result(0).Solution.X)); };
      Reflect.Get<CheckBox>(form, "cbGrab").Checked = true;

      Assert.True(TestImages.PumpUntil(() => seen.Contains(40) && seen.Contains(70)));
      var closing = new System.ComponentModel.CancelEventArgs();
      Dialogs.Dismiss(() => Reflect.Call(form, "fMain_Closing", form, closing));
      // Closing while grabbing is refused; the message it raises is dismissed.
      Assert.True(closing.Cancel);
      Reflect.Call(form, "btnSnap_Click", form, EventArgs.Empty);
      // Snap stops the running grab.
      Assert.False(Img.Grab);
    }

    [Fact]
    public void CopiedImageIsPastedAsTheNewImage()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      Reflect.Call(form, "btnCopyImage_Click", form, EventArgs.Empty);
      // b.bmp is a flat ground of 40, so any other value after pasting comes from the copied
      // image.
      Img.LoadImage(Scene("b.bmp"));
      // the clipboard holds a colour bitmap: the program asks which plane to show
      Answer.Ok(() => Reflect.Call(form, "btnPasteImage_Click", form, EventArgs.Empty), f => Answer.Find<TextBox>(f, t => true).Text = "0");

      Assert.Equal(3, Img.ImageDimension);
      // 210 is the value of a.bmp at (30, 40), inside the L, which the paste brought back.
      Assert.Equal(210, Pixels.At(Disp.Image, 30, 40));
    }

    [Fact]
    public void StoredModelLoadsUnderANewNameAndFinds()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      var m = AddModel("Ell");
      string file = Path.Combine(dir, "ell.sf2");
      Assert.True(Reflect.Get<cSF2>(m, "m_sf2").StoreSF2(file));
      // Deleting all models empties the list, so the model found next can only come from the file.
      Reflect.Call(form, "btnDeleteAllModels_Click", form, EventArgs.Empty);
      Assert.Empty(Models.Items);

      // The name dialog raised by loading is answered with "Again", which replaces the stored
      // name.
      Named("Again", () => Assert.True((bool)Reflect.Call(form, "LoadModelFromFile", file)));
      Assert.Equal("Again", ((fModel)Models.Items[0]).ModelName);
      Drop(Scene("b.bmp", 70, 40, 0));
      SearchAll();
      // The L moved to (70, 40) is found within about 0.1 pixel.
      Assert.Matches(@"^-Position: (69\.9|70\.0)\d\d / (39\.9|40\.0)\d\d ", Status);
    }

    [Fact]
    public void DeleteRemovesTheSelectedModel()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      AddModel("One");
      AddModel("Two");
      Models.SelectedIndex = 0;
      Reflect.Call(form, "btnDeleteModel_Click", form, EventArgs.Empty);

      Assert.Equal("Two", ((fModel)Models.Items[0]).ModelName);
      // The private model list shrinks along with the visible list.
      Assert.Single((ICollection)Reflect.Get<object>(form, "_ModelList"));
    }

    [Fact]
    public void GetImageBringsBackTheTrainingImageAndArea()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      var m = AddModel("Ell");
      Drop(Scene("b.bmp"));
      Models.SelectedIndex = 0;
      Reflect.Call(form, "miGetImage_Click", form, EventArgs.Empty);

      // The model's own training image (the L at 30, 40) replaces the flat b.bmp.
      Assert.Equal(210, Pixels.At(Disp.Image, 30, 40));
      double x0 = 0, y0 = 0, x1 = 0, y1 = 0, x2 = 0, y2 = 0;
      Disp.GetSelectedArea(ref x0, ref y0, ref x1, ref y1, ref x2, ref y2);
      // The training area and compass centre are restored as they were when the model was added.
      Assert.Equal(new double[] { 20, 33, 20, 67, 60, 33 }, new[] { x0, y0, x1, y1, x2, y2 });
      Assert.Equal(new double[] { 40, 50 }, Point(Disp, 0, 0));
    }

    [Fact]
    public void WorkspaceKeepsModelsAndSearchSettings()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      AddModel("Ell");
      Reflect.Get<NumericUpDown>(form, "nudNumObjects").Value = 7;
      Reflect.Get<NumericUpDown>(form, "nudLocality").Value = 4;
      string file = Path.Combine(dir, "w.sf2wsp");
      // The workspace is loaded into a second, freshly loaded window below, so everything checked
      // there comes from the file.
      Assert.True((bool)Reflect.Call(form, "StoreWorkspace", file));

      using (var other = new fMain())
      {
        Reflect.Call(other, "fMain_Load", other, EventArgs.Empty);
        Assert.True((bool)Reflect.Call(other, "LoadWorkspace", file));
        var m = (fModel)Reflect.Get<CheckedListBox>(other, "clbModels").Items[0];
        Assert.Equal("Ell", m.ModelName);
        Assert.Equal(new[] { 40, 50, -20, -17, 20, 17 }, new[] { m.PosX, m.PosY, m.FWL, m.FWT, m.FWR, m.FWB });
        Assert.Equal(7, Reflect.Get<NumericUpDown>(other, "nudNumObjects").Value);
        Assert.Equal(4, Reflect.Get<NumericUpDown>(other, "nudLocality").Value);
        // The workspace also keeps each model's training image.
        Assert.Equal(210, Pixels.At(m.Image, 30, 40));
      }
    }

    [Fact]
    public void DecliningToOpenAReadOnlyWorkspaceIsNoSuccess()
    {
      Drop(Scene("a.bmp", 40, 50, 0));
      AddModel("Ell");
      string file = Path.Combine(dir, "w.sf2wsp");
      Reflect.Call(form, "StoreWorkspace", file);
      File.SetAttributes(file, FileAttributes.ReadOnly);
      // The test ends early where the file system does not keep the read-only flag.
      if ((new FileInfo(file).Attributes & FileAttributes.ReadOnly) == 0)
        return; // the file system keeps no read-only flag here

      bool loaded = true;
      // The question about the read-only file is dismissed, which LoadWorkspace reports as false.
      Dialogs.Dismiss(() => loaded = (bool)Reflect.Call(form, "LoadWorkspace", file));
      Assert.False(loaded);
    }
  }
}
