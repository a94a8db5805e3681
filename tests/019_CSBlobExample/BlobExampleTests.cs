/*
 * Runs the static-blob example form on a generated 64 x 48 image. The constructor writes
 * TUTORIAL/BRACKET.BMP under a fresh folder, points CVB at that folder and only then builds the
 * form, whose start already labels the blobs. Tests change the threshold function, the range text
 * boxes, the settings dialog's property grid or the ROI. They read the result as display labels in
 * the form "text@x,y", as display pixels and as the Bounding Box overlay. Labels, BoxOf and Scene
 * are internal static so that the Foundation-blob tests reuse them. Dispose turns grabbing off
 * before disposing the form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSBlobExample;
using Tests.Support;
using Xunit;

namespace Tests.CSBlobExample
{
  /// <summary>Blob labelling with the static blob API: the program as its start builds it, on a generated BRACKET.BMP.</summary>
  public class BlobExampleTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly MainForm form;

    // Dark (40) objects on a light (200) ground, found in this order line by line: A a 10x10 square,
    // B a 16x16 ring around a 6x6 hole, C a 2x2 dot, D a 10x8 bar on the bottom border.
    internal static byte Scene(int x, int y)
    {
      bool a = x >= 4 && x < 14 && y >= 4 && y < 14;
      // 16 x 16 = 256 pixels minus the 6 x 6 hole of 36 pixels leaves 220, the ring's size
      // asserted later.
      bool b = x >= 20 && x < 36 && y >= 4 && y < 20 && !(x >= 25 && x < 31 && y >= 9 && y < 15);
      // Four pixels, below the minimum area of 50 used in the filter tests.
      bool c = x >= 45 && x < 47 && y >= 30 && y < 32;
      // Rows 40 to 47: 10 x 8 = 80 pixels, ending on the last row, so it touches the bottom
      // border.
      bool d = x >= 50 && x < 60 && y >= 40;
      return a || b || c || d ? (byte)40 : (byte)200;
    }

    public BlobExampleTests()
    {
      Directory.CreateDirectory(Path.Combine(dir, "TUTORIAL"));
      TestImages.Grey(Path.Combine(dir, "TUTORIAL", "BRACKET.BMP"), 64, 48, Scene);
      // Must precede building the form, whose start loads the image from this folder.
      Environment.SetEnvironmentVariable("CVB", dir);
      form = new MainForm();
    }

    public void Dispose()
    {
      // A grab test may leave grabbing on, so it is switched off before the form goes.
      Image.Grab = false;
      form.Dispose();
    }

    private AxCVimage Image => Reflect.Get<AxCVimage>(form, "cvImg");
    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "cvDisp");
    private T Control<T>(string name) => Reflect.Get<T>(form, name);

    /// <summary>The display's labels as "text@x,y".</summary>
    internal static string[] Labels(AxCVdisplay display)
    {
      // Reads each entry of the display's label list as its text plus its X and Y.
      return Reflect.Get<IList>(display, "labels").Cast<object>()
        .Select(l => Reflect.Get<string>(l, "Text") + "@" + Reflect.Get<double>(l, "X") + "," + Reflect.Get<double>(l, "Y")).ToArray();
    }

    private void Reprocess()
    {
      // Reruns processing through the scroll handler at 94, the threshold the other cases rely on.
      Reflect.Call(form, "threshScrollBar_Scroll", form, new ScrollEventArgs(ScrollEventType.EndScroll, 94));
    }

    private void SetRange(int low, int high)
    {
      // Index 2 selects the range function; each text box value takes effect through its Leave
      // handler, low before high.
      Control<ComboBox>("objFeatureComboBox").SelectedIndex = 2;
      Control<TextBox>("lowThreshTextBox").Text = low.ToString();
      Reflect.Call(form, "lowThreshTextBox_Leave", form, EventArgs.Empty);
      Control<TextBox>("upThreshTextBox").Text = high.ToString();
      Reflect.Call(form, "upThreshTextBox_Leave", form, EventArgs.Empty);
    }

    [Fact]
    public void StartShowsTheDefaultImageWithItsBlobsLabelled()
    {
      Assert.Equal(Image.Image, Display.Image);
      Assert.Equal(new[] { "0@9,9", "1@28,12", "2@46,31", "3@55,44" }, Labels(Display));
      Assert.True(Control<Button>("dataButton").Enabled);
      Assert.Matches(@"^ \d+\.\d+ms$", Display.StatusUserText);
      Assert.False(Control<Button>("snapButton").Enabled);
    }

    [Theory]
    [InlineData(0, 4)] // BLOB_BLACK 94: the dark objects
    [InlineData(1, 2)] // BLOB_WHITE 94: the ground and the ring's hole
    [InlineData(2, 2)] // range 128..255, as BLOB_WHITE
    public void EachThresholdFunctionFindsItsObjects(int function, int blobs)
    {
      Control<ComboBox>("objFeatureComboBox").SelectedIndex = function;
      Assert.Equal(blobs, Labels(Display).Length);
    }

    [Fact]
    public void BinaryViewStretchesTheSourceAtTheThresholdAlsoAfterARange()
    {
      Control<CheckBox>("binaryCheckBox").Checked = true;
      SetRange(0, 100);
      Control<ComboBox>("objFeatureComboBox").SelectedIndex = 0;

      // Offset 93 is one below the threshold 94, with full gain 255.
      Assert.Equal(255, Display.DisplayGain);
      Assert.Equal(93, Display.DisplayOffset);
      // The display keeps the source image; the binary look comes only from gain and offset.
      Assert.Equal(Image.Image, Display.Image);
    }

    [Fact]
    public void DraggedRoiLimitsTheSearchAndTheBinaryRangeShowsTheBlobsFound()
    {
      // P0 top left, P1 bottom left, P2 top right: x 0..50, y 0..35.
      Display.SetSelectedArea(0, 0, 0, 35, 50, 0);
      // The drag handler applies the area set above; the bar (y 40 to 47) lies outside y 0 to 35
      // and drops out.
      Reflect.Call(form, "cvDisp_RectDraged", Display, EventArgs.Empty);
      Assert.Equal(new[] { "0@9,9", "1@28,12", "2@46,31" }, Labels(Display));

      SetSetting("BlobArea", "50; -1");
      Control<CheckBox>("binaryCheckBox").Checked = true;
      SetRange(0, 100);

      // Inside the ROI the blobs found are white, the rest (the dot, too small) black; outside the
      // ROI the source stays.
      Assert.Equal(2, Labels(Display).Length);
      // (5, 5) lies in the square, a blob found, so it is white.
      Assert.Equal(255, Pixels.At(Display.Image, 5, 5));
      // (27, 11) lies in the ring's hole and (45, 30) on the dropped dot, so both are black; (55,
      // 10) and (55, 45) lie right of x 50 and keep the source values 200 and 40.
      Assert.Equal(0, Pixels.At(Display.Image, 27, 11));
      Assert.Equal(0, Pixels.At(Display.Image, 45, 30));
      Assert.Equal(200, Pixels.At(Display.Image, 55, 10));
      Assert.Equal(40, Pixels.At(Display.Image, 55, 45));
    }

    private void SetSetting(string name, string value)
    {
      // Sets the settings object shown in the dialog's grid, converting text through the
      // property's converter as the grid would.
      var settings = Reflect.Get<PropertyGrid>(Reflect.Get<BlobSettingForm>(form, "settingsDialog"), "propertyGrid").SelectedObject;
      var property = TypeDescriptor.GetProperties(settings)[name];
      property.SetValue(settings, property.Converter.ConvertFrom(value));
    }

    [Fact]
    public void LowThresholdCannotPassTheHighOne()
    {
      SetRange(10, 100);
      var scroll = new ScrollEventArgs(ScrollEventType.ThumbTrack, 150);
      Reflect.Call(form, "lowThreshScrollBar_Scroll", form, scroll);

      // A low value of 150 tracked past the high value of 100 is clamped to 100, and the text box
      // follows.
      Assert.Equal(100, scroll.NewValue);
      Assert.Equal("100", Control<TextBox>("lowThreshTextBox").Text);
    }

    [Fact]
    public void SettingsFilterAndSortTheBlobs()
    {
      Reflect.Call(form, "settingButton_Click", form, EventArgs.Empty);
      var dialog = Reflect.Get<BlobSettingForm>(form, "settingsDialog");
      Assert.True(dialog.Visible);
      SetSetting("BlobArea", "50; -1");
      SetSetting("TouchBorder", "Bottom");
      SetSetting("SortMode", "Size");
      SetSetting("SortOrder", "Descending");
      Reprocess();

      // The dot is too small and the bar touches the bottom; the ring is the largest.
      Assert.Equal(new[] { "0@28,12", "1@9,9" }, Labels(Display));
      Reflect.Call(dialog, "okButton_Click", dialog, EventArgs.Empty);
      Assert.False(dialog.Visible);
    }

    [Fact]
    public void DataShowsTheFeaturesOfTheChosenBlobAndItsBox()
    {
      // The form's blob object and display are handed to a data form that the test shows itself.
      using (var data = new BlobDataForm { Blob = Reflect.Get<Cvb.SharedBlob>(form, "blob"), Display = Display })
      {
        data.Show();
        // Blob 1 is the ring, the second label.
        Reflect.Get<NumericUpDown>(data, "blobNumericUpDown").Value = 1;
        var ring = Reflect.Get<PropertyGrid>(data, "propertyGrid").SelectedObject;

        Assert.Equal(220, Reflect.Get<int>(ring, "Size"));
        Assert.Equal("{X=28.0,Y=12.0}", Reflect.Get<string>(ring, "Center"));
        // 88 is the outer edge 4 x 16 plus the hole's edge 4 x 6.
        Assert.Equal("88.0", Reflect.Get<string>(ring, "Perimeter"));
        // The convex hull fills the hole: 16 x 16 = 256 pixels, with a perimeter of 4 x 16 = 64.
        Assert.Equal("256.0", Reflect.Get<string>(ring, "ConvexSize"));
        Assert.Equal("64.0", Reflect.Get<string>(ring, "ConvexPerimeter"));
        Assert.Equal("16.0 (A=0.0°)", Reflect.Get<string[]>(ring, "FeretDiameter")[0]);
        Assert.Equal(1, Reflect.Get<int>(ring, "Holes"));
        // One object minus one hole gives an Euler number of 0.
        Assert.Equal(0, Reflect.Get<int>(ring, "Euler"));
        // P0 (20, 4), P1 (20, 20), P2 (36, 4): x 20 to 36 and y 4 to 20 enclose the 16 x 16 ring.
        Assert.Equal(new[] { 20.0, 4, 20, 20, 36, 4 }, BoxOf(Display));

        // Blob 3 is the bar, shown with its min/max box.
        Reflect.Get<NumericUpDown>(data, "blobNumericUpDown").Value = 3;
        Reflect.Get<RadioButton>(data, "minMaxRadioButton").Checked = true;
        // The bar's smallest diameter (8) lies across the y axis, its largest along its diagonal.
        var box = BoxOf(Display);
        Assert.Equal(new[] { 50.0, 40 }, box.Take(2));
        // box[5] − box[1] is P2.y − P0.y.
        Assert.Equal(8, box[5] - box[1]);
      }
    }

    /// <summary>P0, P1, P2 of the "Bounding Box" overlay.</summary>
    internal static double[] BoxOf(AxCVdisplay display)
    {
      // Only one overlay named Bounding Box may exist; each point's x and y are rounded to six
      // decimals so that exact comparisons hold.
      var box = Reflect.Get<IList>(display, "overlays").Cast<object>().Single(o => Reflect.Get<string>(o, "Name") == "Bounding Box");
      return Reflect.Get<double[][]>(box, "Points").SelectMany(p => p.Take(2)).Select(v => Math.Round(v, 6)).ToArray();
    }

    [Fact]
    public void DataDialogRedrawsTheLabelsWhenClosed()
    {
      // Dismissing the dialog closes it, after which the four labels are shown again and no
      // overlay is left.
      Dialogs.Dismiss(() => Reflect.Call(form, "dataButton_Click", form, EventArgs.Empty));
      Assert.Equal(4, Labels(Display).Length);
      Assert.Empty(Reflect.Get<IList>(Display, "overlays"));
    }

    [Fact]
    public void OpeningAnImageBindsTheBlobToItBeforeProcessing()
    {
      Control<ComboBox>("objFeatureComboBox").SelectedIndex = 1;
      // The new image has one 4 x 4 dark square at x and y 30 to 33; the open handler then runs
      // with its dialog dismissed.
      Assert.True(Image.LoadImage(TestImages.Grey(Path.Combine(dir, "one.bmp"), 64, 48, (x, y) => x >= 30 && x < 34 && y >= 30 && y < 34 ? (byte)40 : (byte)200)));
      Dialogs.Dismiss(() => Reflect.Call(form, "openButton_Click", form, EventArgs.Empty));

      // Going back to BLOB_BLACK processes the new image with the new blob object.
      Assert.Equal(new[] { "0@32,32" }, Labels(Display));
    }

    [Fact]
    public void GrabProcessesEveryFrameAndSnapTakesTheNext()
    {
      string one = TestImages.Grey(Path.Combine(dir, "one.bmp"), 64, 48, (x, y) => x >= 30 && x < 34 && y >= 30 && y < 34 ? (byte)40 : (byte)200);
      string scene = TestImages.Grey(Path.Combine(dir, "scene.bmp"), 64, 48, Scene);
      // A two-frame sequence: the scene (4 blobs) and the single square (1 blob).
      Assert.True(Image.LoadImage(TestImages.Emu(Path.Combine(dir, "frames.emu"), scene, one)));
      Dialogs.Dismiss(() => Reflect.Call(form, "openButton_Click", form, EventArgs.Empty));
      Assert.True(Control<Button>("snapButton").Enabled);
      Control<CheckBox>("processCheckBox").Checked = true;
      var counts = new System.Collections.Generic.HashSet<int>();
      // The label count after each snap; the set {1, 4} means both frames were processed.
      Image.ImageSnaped += (s, e) => counts.Add(Labels(Display).Length);

      Control<CheckBox>("grabCheckBox").Checked = true;
      Assert.True(TestImages.PumpUntil(() => counts.SetEquals(new[] { 1, 4 })));
      Assert.False(Control<Button>("dataButton").Enabled);

      int before = Labels(Display).Length;
      Reflect.Call(form, "snapButton_Click", form, EventArgs.Empty);
      Assert.False(Image.Grab);
      // Snap takes the other frame: 4 labels before gives 1 after, and 1 before gives 4, so the
      // count is 5 − before.
      Assert.Equal(5 - before, Labels(Display).Length);
    }
  }
}
