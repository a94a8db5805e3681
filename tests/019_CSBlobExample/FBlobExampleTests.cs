/*
 * Runs the Foundation-blob example form on a generated two-frame sequence: the scene image of
 * BlobExampleTests followed by a 4 x 4 square. The sequence is written as
 * Tutorial/Foundation/Images/Sequences/MicroSwitch/_LoadMe.EMU, and CVB points at the folder
 * before the form is built. The data button stays off at start. A range is set through the text
 * boxes and their Leave handlers, and checking Process runs one labelling. Results are read with
 * the shared Labels and BoxOf helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSFBlobExample;
using Tests.Support;
using Xunit;
using static Tests.CSBlobExample.BlobExampleTests;

namespace Tests.CSFBlobExample
{
  /// <summary>Blob labelling with the Foundation blob functions: the program as its start builds it, on a generated MicroSwitch sequence.</summary>
  public class FBlobExampleTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly MainForm form;

    public FBlobExampleTests()
    {
      string sequence = Path.Combine(dir, "Tutorial", "Foundation", "Images", "Sequences", "MicroSwitch");
      Directory.CreateDirectory(sequence);
      // Frame order matters for the grab test: scene first, then the single square.
      TestImages.Emu(Path.Combine(sequence, "_LoadMe.EMU"),
        TestImages.Grey(Path.Combine(sequence, "scene.bmp"), 64, 48, Scene),
        TestImages.Grey(Path.Combine(sequence, "one.bmp"), 64, 48, (x, y) => x >= 30 && x < 34 && y >= 30 && y < 34 ? (byte)40 : (byte)200));
      Environment.SetEnvironmentVariable("CVB", dir);
      form = new MainForm();
    }

    public void Dispose()
    {
      // A grab test leaves grabbing on, so it is switched off before the form goes.
      Image.Grab = false;
      form.Dispose();
    }

    private AxCVimage Image => Reflect.Get<AxCVimage>(form, "cvImg");
    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "cvDisp");
    private T Control<T>(string name) => Reflect.Get<T>(form, name);

    /// <summary>
    /// This form has no function combo; only the range selects the objects.
    /// </summary>
    private void SetRange(int low, int high)
    {
      Control<TextBox>("lowThreshTextBox").Text = low.ToString();
      Reflect.Call(form, "lowThreshTextBox_Leave", form, EventArgs.Empty);
      Control<TextBox>("upThreshTextBox").Text = high.ToString();
      Reflect.Call(form, "upThreshTextBox_Leave", form, EventArgs.Empty);
    }

    [Fact]
    public void StartLoadsTheDefaultSequence()
    {
      Assert.Equal(Image.Image, Display.Image);
      Assert.True(Control<Button>("snapButton").Enabled);
      Assert.True(Control<GroupBox>("binaryGroupBox").Enabled);
      Assert.False(Control<Button>("dataButton").Enabled);
    }

    [Theory]
    [InlineData(0, 100, new[] { "0@9,9", "1@28,12", "2@46,31", "3@55,44" }, true)]
    [InlineData(250, 255, new string[0], false)]
    public void ProcessLabelsTheBlobsAndOffersDataOnlyWhenItFoundSome(int low, int high, string[] labels, bool data)
    {
      SetRange(low, high);
      Control<CheckBox>("processCheckBox").Checked = true;

      Assert.Equal(labels, Labels(Display));
      Assert.Equal(data, Control<Button>("dataButton").Enabled);
      Assert.Matches(@"^ \d+\.\d+ms$", Display.StatusUserText);
      // As a push button, Process runs once and springs back.
      Assert.False(Control<CheckBox>("processCheckBox").Checked);
    }

    [Fact]
    public void DraggedRoiLimitsTheSearchAndTheBinaryImage()
    {
      SetRange(0, 100);
      // P0 (0, 0), P1 (0, 30), P2 (40, 0): x 0 to 40 and y 0 to 30 hold only the square and the
      // ring; the dot at x 45 is outside.
      Display.SetSelectedArea(0, 0, 0, 30, 40, 0);
      Reflect.Call(form, "cvDisp_RectDraged", Display, EventArgs.Empty);
      Control<CheckBox>("processCheckBox").Checked = true;
      Assert.Equal(new[] { "0@9,9", "1@28,12" }, Labels(Display));

      Control<CheckBox>("binaryCheckBox").Checked = true;
      // (5, 5) lies in the square, so white; (16, 16) is ground inside the area, so black; (55,
      // 10) lies outside and keeps the source value 200.
      Assert.Equal(255, Pixels.At(Display.Image, 5, 5));
      Assert.Equal(0, Pixels.At(Display.Image, 16, 16));
      Assert.Equal(200, Pixels.At(Display.Image, 55, 10));
      Assert.False(Control<Button>("dataButton").Enabled);
    }

    [Fact]
    public void SettingsFilterAndSortTheBlobs()
    {
      Reflect.Call(form, "settingButton_Click", form, EventArgs.Empty);
      var settings = Reflect.Get<PropertyGrid>(Reflect.Get<BlobSettingForm>(form, "settingsDialog"), "propertyGrid").SelectedObject;
      var properties = TypeDescriptor.GetProperties(settings);
      properties["BlobArea"].SetValue(settings, properties["BlobArea"].Converter.ConvertFrom("50; -1"));
      // Enum properties are set as values, not converted from text.
      properties["TouchBorder"].SetValue(settings, AnchorStyles.Bottom);
      properties["SortMode"].SetValue(settings, Cvb.Foundation.BlobSortMode.Size);
      properties["SortOrder"].SetValue(settings, Cvb.Foundation.BlobSortDirection.Descending);
      SetRange(0, 100);
      Control<CheckBox>("processCheckBox").Checked = true;

      Assert.Equal(new[] { "0@28,12", "1@9,9" }, Labels(Display));
    }

    [Fact]
    public void DataShowsTheChosenBlobWithItsBoxAndAxis()
    {
      SetRange(0, 100);
      Control<CheckBox>("processCheckBox").Checked = true;
      using (var data = new BlobDataForm { Blob = Reflect.Get<Cvb.SharedFBlob>(form, "blob"), Display = Display })
      {
        data.Show();
        Reflect.Get<NumericUpDown>(data, "blobNumericUpDown").Value = 3;
        var bar = Reflect.Get<PropertyGrid>(data, "propertyGrid").SelectedObject;

        // 10 x 8 = 80 pixels.
        Assert.Equal(80, Reflect.Get<int>(bar, "Size"));
        Assert.Equal("{X=55.0,Y=44.0}", Reflect.Get<string>(bar, "Center"));
        // The bar is wider than high: its long axis is horizontal, through the centre, end to end.
        Assert.Equal(new[] { new System.Drawing.Point(50, 44), new System.Drawing.Point(60, 44) }, Reflect.Get<System.Drawing.Point[]>(bar, "MinimalPoints"));
        // x 50 to 60 and y 40 to 48 enclose the bar.
        Assert.Equal(new[] { 50.0, 40, 50, 48, 60, 40 }, BoxOf(Display));
      }
    }

    [Fact]
    public void GrabProcessesEveryFrameUntilClosing()
    {
      Control<CheckBox>("grabCheckBox").Checked = true;
      // While grabbing, Process is a normal check box, so it stays checked and processes every
      // frame.
      Assert.Equal(Appearance.Normal, Control<CheckBox>("processCheckBox").Appearance);
      SetRange(0, 100);
      Control<CheckBox>("processCheckBox").Checked = true;
      var counts = new HashSet<int>();
      int snaps = 0;
      Image.ImageSnaped += (s, e) => { counts.Add(Labels(Display).Length); snaps++; };
      Assert.True(TestImages.PumpUntil(() => counts.SetEquals(new[] { 1, 4 })));
      Assert.False(Control<Button>("dataButton").Enabled);

      // After the closing handler, frames must keep arriving (two more snaps) while the labels
      // shown stay the same.
      Reflect.Call(form, "Form1_Closing", form, new CancelEventArgs());
      var shown = string.Join(" ", Labels(Display));
      int seen = snaps;
      Assert.True(TestImages.PumpUntil(() => snaps >= seen + 2));
      Assert.Equal(shown, string.Join(" ", Labels(Display)));
    }
  }
}
