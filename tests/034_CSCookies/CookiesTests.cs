/*
 * Builds a fresh folder of synthetic grey images holding round and square cookies, writes search
 * and classifier sample files and an emulator list beside them, points the CVB environment
 * variable at that folder and then creates the main form. Each test drives the form's private
 * click handlers through reflection and checks the labels and outlines left on the display.
 * Dispose resets the shared default result limit so a change made by one test does not carry into
 * the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxCVDISPLAYLib;
using AxCVIMAGELib;
using CSCookies;
using Tests.Support;
using Xunit;

namespace Tests.CSCookies
{
  public class CookiesTests : IDisposable
  {
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets its own folder and form.
    /// </summary>
    private readonly string dir = TestImages.NewFolder();
    private readonly string cookies;
    private MainForm form;

    public CookiesTests()
    {
      cookies = Path.Combine(dir, "Tutorial", "Polimago", "Images", "Cookies");
      Directory.CreateDirectory(cookies);
      // Samples of both kinds of cookie; the search predictor finds either, the classifier tells them apart.
      Scene("samples.bmp", 120, 60, "r30,30", "s90,30");
      File.WriteAllText(Path.Combine(cookies, "Cookies.psc"), "window -24 -24 24 24\nsample cookie samples.bmp 30 30\nsample cookie samples.bmp 90 30\n");
      File.WriteAllText(Path.Combine(cookies, "CookieType.pcc"), "window -24 -24 24 24\nsample round samples.bmp 30 30\nsample square samples.bmp 90 30\n");
      Scene("f1.bmp", 320, 240, "r60,60", "s160,60", "r260,170");
      Scene("f2.bmp", 320, 240, "s80,170");
      TestImages.Emu(Path.Combine(cookies, "_LoadMe.emu"), "f1.bmp", "f2.bmp");
      // The images, sample files and variable are all in place before the form is created.
      Environment.SetEnvironmentVariable("CVB", dir);
      form = new MainForm();
    }

    public void Dispose()
    {
      form.Dispose();
      // Copies the limit from a freshly constructed settings object, undoing the MaxResults = 2
      // set in SettingsLimitTheNumberOfResults.
      GridSearchSettings.Default.MaxResults = new GridSearchSettings().MaxResults;
    }

    /// <summary>A dark image with bright round (r) and square (s) cookies centred at the given points.</summary>
    private string Scene(string name, int width, int height, params string[] items)
    {
      // Each item is a shape letter followed by "X,Y"; for "s160,60" the text after the letter
      // splits to X = 160, and the part after the comma gives Y = 60.
      var shapes = items.Select(i => new { Round = i[0] == 'r', X = int.Parse(i.Substring(1).Split(',')[0]), Y = int.Parse(i.Split(',')[1]) }).ToList();
      // Pixels inside any shape get 200 and all others 40; round is a disc of radius 18, and for a
      // square at X = 160 the test |x - 159.5| < 16 keeps columns 144 to 175, 32 pixels wide.
      return TestImages.Grey(Path.Combine(cookies, name), width, height, (x, y) =>
        shapes.Any(s => s.Round ? (x - s.X) * (x - s.X) + (y - s.Y) * (y - s.Y) <= 18 * 18 : Math.Abs(x - s.X + 0.5) < 16 && Math.Abs(y - s.Y + 0.5) < 16) ? (byte)200 : (byte)40);
    }

    private AxCVdisplay Display => Reflect.Get<AxCVdisplay>(form, "axCVdisplay");
    private AxCVimage Source => Reflect.Get<AxCVimage>(form, "axCVimage");

    /// <summary>The labels on the display as "class@x,y", in the order they were added.</summary>
    private List<string> Labels()
    {
      var found = new List<string>();
      // Reads the display's private label list and each label's Text, X and Y by reflection.
      foreach (var l in Reflect.Get<IList>(Display, "labels"))
        found.Add(Reflect.Get<string>(l, "Text") + "@" + Reflect.Get<double>(l, "X") + "," + Reflect.Get<double>(l, "Y"));
      return found;
    }

    private int Outlines => Reflect.Get<IList>(Display, "overlays").Count;

    /// <summary>
    /// The three corners (0,0), (0,239) and (319,0) cover the whole 320 by 240 frame.
    /// </summary>
    private void SelectWholeImage() => Display.SetSelectedArea(0, 0, 0, 239, 319, 0);

    [Fact]
    public void StartLoadsTheImageListAndShowsIt()
    {
      Assert.True(Source.IsGrabber);
      Assert.Equal(Source.Image, Display.Image);
      Assert.Equal(320, Source.ImageWidth);
      // Nothing is selected yet, so the first search has no area to look in.
      Assert.Equal(" No search results found. Nothing to classify.", Display.StatusUserText);
    }

    /// <summary>
    /// The second row gives the same rectangle starting from the opposite corner, so both
    /// orientations must give identical results.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 239, 319, 0)]
    [InlineData(319, 239, 319, 0, 0, 239)]
    public void SearchOutlinesAndClassifiesEachCookieInTheSelectedArea(double x0, double y0, double x1, double y1, double x2, double y2)
    {
      Display.SetSelectedArea(x0, y0, x1, y1, x2, y2);
      Reflect.Call(form, "btnSearch_Click", form, EventArgs.Empty);

      // Sorted with ordinal comparison, so the test does not depend on the order in which hits are
      // labelled.
      Assert.Equal(new[] { "round@260,170", "round@60,60", "square@160,60" }, Labels().OrderBy(s => s, StringComparer.Ordinal));
      Assert.Equal(3, Outlines);
      Assert.Matches(@"search took \d+ms, classification \d+ms", Display.StatusUserText);
    }

    [Fact]
    public void SearchKeepsToTheSelectedArea()
    {
      // The area spans x 100 to 319 and y 0 to 120, which excludes the rounds at 60,60 and
      // 260,170.
      Display.SetSelectedArea(100, 0, 100, 120, 319, 0);
      Reflect.Call(form, "btnSearch_Click", form, EventArgs.Empty);

      Assert.Equal(new[] { "square@160,60" }, Labels());
    }

    [Fact]
    public void TwoHitsOnTheSamePixelGiveOneLabel()
    {
      // Both hits lie inside pixel 60,60 once their fractions are dropped, so they should merge
      // under one key.
      var hits = new[] { new Cvb.Polimago.TSearchResult { X = 60.2, Y = 60.1 }, new Cvb.Polimago.TSearchResult { X = 60.7, Y = 60.4 } };
      var found = (Dictionary<System.Drawing.Point, string>)Reflect.Call(typeof(MainForm), "ExecuteClassification",
        Reflect.Get<object>(form, "_searchCLF"), Reflect.Get<object>(form, "_classificationCLF"), (Cvb.Image.IMG)Source.Image, hits);

      Assert.Equal("round", found[new System.Drawing.Point(60, 60)]);
      Assert.Single(found);
    }

    [Fact]
    public void SettingsLimitTheNumberOfResults()
    {
      SelectWholeImage();
      // f1 holds three cookies, so a limit of two must cut one label and one outline.
      GridSearchSettings.Default.MaxResults = 2;
      Reflect.Call(form, "btnSearch_Click", form, EventArgs.Empty);

      Assert.Equal(2, Labels().Count);
      Assert.Equal(2, Outlines);
    }

    [Fact]
    public void GrabSearchesEveryFrameAndSnapStopsIt()
    {
      SelectWholeImage();
      var grab = Reflect.Get<CheckBox>(form, "cbGrab");
      grab.Checked = true;
      Reflect.Call(form, "cbGrab_Click", grab, EventArgs.Empty);
      // Waits for the single-square frame f2 and then for f1's three cookies, showing that
      // grabbing keeps advancing through the list.
      Assert.True(TestImages.PumpUntil(() => Labels().SequenceEqual(new[] { "square@80,170" })));
      Assert.True(TestImages.PumpUntil(() => Labels().Count == 3));

      Reflect.Call(form, "btnSnap_Click", form, EventArgs.Empty);

      Assert.False(grab.Checked);
      Assert.False(Source.Grab);
      // After stopping, the snap shows the next image, f2, with its one square.
      Assert.Equal(new[] { "square@80,170" }, Labels());
    }

    [Fact]
    public void ClosingStopsGrabbing()
    {
      Source.Grab = true;
      Reflect.Call(form, "OnFormClosing", new FormClosingEventArgs(CloseReason.UserClosing, false));
      Assert.False(Source.Grab);
    }
  }
}
