using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Search;
using Stemmer.Cvb;
using Stemmer.Cvb.Forms.Controls;
using Stemmer.Cvb.Forms.Overlays;
using Stemmer.Cvb.Minos;
using Tests.Support;
using Xunit;

namespace Tests.Search
{
  /// <summary>
  /// Each test gets a new folder, and the CVB variable points the program at it, so the default
  /// file paths the program builds resolve inside that folder.
  /// </summary>
  public class SearchTests : IDisposable
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly string ocr;
    private MainForm form;

    public SearchTests()
    {
      ocr = Path.Combine(dir, "Tutorial", "Minos", "Images", "OCR");
      // Both folders exist even when DefaultFiles writes nothing, so the tests without default
      // files meet missing files and not missing folders.
      Directory.CreateDirectory(Path.Combine(ocr, "Training Set"));
      Directory.CreateDirectory(Path.Combine(ocr, "Test Images"));
      // This is process-wide, and it has to be set before Start constructs MainForm.
      Environment.SetEnvironmentVariable("CVB", dir);
    }

    /// <summary>
    /// form is only set once Start has run, so a test that never started still disposes cleanly.
    /// </summary>
    public void Dispose() => form?.Dispose();

    /// <summary>The default files the program loads at start: an image list of two lines and a classifier.</summary>
    private void DefaultFiles(bool list = true, bool classifier = true)
    {
      string images = Path.Combine(ocr, "Test Images");
      if (list)
        TestImages.Emu(Path.Combine(images, "_LoadMe.emu"), Glyphs.Line(Path.Combine(images, "a.bmp"), "ILOT"), Glyphs.Line(Path.Combine(images, "b.bmp"), "TOLI"));
      if (classifier)
        Glyphs.Classifier(Path.Combine(ocr, "Training Set", "Numbers.clf"), "ILOTX");
    }

    private T Get<T>(string name) => Reflect.Get<T>(form, name);
    private Display Display => Get<Display>("mainDisplay");
    private string Status => Get<ToolStripStatusLabel>("toolStripResultLabel").Text;
    /// <summary>
    /// Sorting by X makes the string spell the glyphs left to right, whatever order the overlays
    /// were added in.
    /// </summary>
    private string Labels => string.Concat(Display.Overlays.OfType<DisplayLabel>().OrderBy(l => l.Position.X).Select(l => l.Text));

    private void Start(int messageBoxes = 0)
    {
      // Each default file the constructor cannot open shows one message box: 2 with neither file,
      // 1 with only the list missing. Dismiss closes them and returns them.
      var seen = Dialogs.Dismiss(() => form = new MainForm());
      Assert.Equal(messageBoxes, seen.Count);
    }

    [Fact]
    public void StartOpensTheImageListAndTheClassifier()
    {
      DefaultFiles();
      Start();

      Assert.True(Get<ToolStripMenuItem>("acquisitionToolStripMenuItem").Enabled);
      Assert.True(Get<ToolStripMenuItem>("searchAllToolStripMenuItem").Enabled);
      Assert.Equal(new Size2D(100, 40), Display.Image.Size);
    }

    [Fact]
    public void StartWithoutTheDefaultFilesOpensEmpty()
    {
      Start(messageBoxes: 2);

      Assert.Null(Display.Image);
      Assert.False(Get<ToolStripMenuItem>("searchAllToolStripMenuItem").Enabled);
      Assert.False(Get<ToolStripMenuItem>("acquisitionToolStripMenuItem").Enabled);
    }

    [Fact]
    public void SearchAllLabelsEveryGlyph()
    {
      DefaultFiles();
      Start();

      Reflect.Call(form, "SearchAllToolStripMenuItem_Click", null, null);

      Assert.Equal("ILOT", Labels);
      Assert.StartsWith("Found 4 results in ", Status);
    }

    [Theory]
    [InlineData(2, "O", "Found 1 results")]
    [InlineData(-1, "", "Found 0 results")]
    public void SearchBestOnEachImageSearchesTheDraggedArea(int glyph, string found, string status)
    {
      DefaultFiles();
      Start();
      // A negative index means an area at (10, 5), where the search finds nothing. Otherwise it is
      // a 6 x 6 area around that glyph's centre, e.g. 2 is the O of "ILOT".
      var at = glyph >= 0 ? Glyphs.Centre(glyph) : new Point2D(10, 5);
      var area = new Area2D(new Rect(at.X - 3, at.Y - 3, at.X + 3, at.Y + 3));
      // This must be checked before the drag, as it is what makes the drag handler search the
      // area.
      Get<ToolStripMenuItem>("searchBestOnEachImageToolStripMenuItem").Checked = true;

      Display.SelectedArea2D = area;
      Reflect.Call(form, "MainDisplay_Area2DAoiDragged", Display, new Area2DDragEventArgs(area));

      Assert.Equal(found, Labels);
      Assert.StartsWith(status, Status);
    }

    [Fact]
    public void GrabSearchesEachNewFrame()
    {
      DefaultFiles();
      Start();
      Get<ToolStripMenuItem>("searchAllOnEachImageToolStripMenuItem").Checked = true;
      var grab = Get<ToolStripMenuItem>("grabToolStripMenuItem");

      grab.Checked = true;
      // a.bmp is shown at start, so the first grabbed frame is b.bmp ("TOLI"). Seeing "ILOT"
      // afterwards shows the list comes round again and every frame is searched.
      bool sawBoth = TestImages.PumpUntil(() => Labels == "TOLI") && TestImages.PumpUntil(() => Labels == "ILOT");
      // Grab is stopped before any assertion, so a failing test leaves no grab running.
      grab.Checked = false;

      Assert.True(sawBoth);
      Assert.Equal("Grab stopped.", Get<ToolStripStatusLabel>("toolStripStatusLabel").Text);
    }

    [Fact]
    public void SnapTakesTheNextFrameAndSearchesIt()
    {
      DefaultFiles();
      Start();
      Get<ToolStripMenuItem>("searchAllOnEachImageToolStripMenuItem").Checked = true;

      Reflect.Call(form, "SnapToolStripMenuItem_Click", null, null);

      Assert.Equal("TOLI", Labels);
      Assert.Equal("Snapped single image.", Get<ToolStripStatusLabel>("toolStripStatusLabel").Text);
    }

    [Fact]
    public void ClickingALabelShowsItsResultAndHighlightsIt()
    {
      DefaultFiles();
      Start();
      Reflect.Call(form, "SearchAllToolStripMenuItem_Click", null, null);
      var labels = Display.Overlays.OfType<DisplayLabel>().ToList();
      var clicked = labels.First(l => l.Text == "L");

      Reflect.Call(form, "Display_LabelClicked", Display, new LabelEventArgs(clicked));

      var shown = (SearchResult)Get<PropertyGrid>("propertyResult_").SelectedObject;
      Assert.Equal("L", shown.Name);
      Assert.Equal(Glyphs.Centre(1), shown.Position.Round());
      // The clicked L is second from the left, and only it turns white.
      Assert.Equal(new[] { "Red", "White", "Red", "Red" }, labels.OrderBy(l => l.Position.X).Select(l => l.Color.Name));
    }

    [Fact]
    public void SaveAndOpenGoThroughTheFileDialogs()
    {
      // Only the classifier is written, so the start shows one message box for the missing list.
      DefaultFiles(list: false);
      Start(messageBoxes: 1);
      string saved = Path.Combine(dir, "saved.bmp");
      var snapshot = Image.FromFile(Glyphs.Line(Path.Combine(dir, "open.bmp"), "XO"));

      FileDialogAnswer.Run(() => Reflect.Call(form, "OpenToolStripMenuItem_Click", null, null), Path.Combine(dir, "open.bmp"));
      FileDialogAnswer.Run(() => Reflect.Call(form, "SaveToolStripMenuItem_Click", null, null), saved);

      Assert.Equal(snapshot.Size, Display.Image.Size);
      Assert.True(Get<ToolStripMenuItem>("searchAllToolStripMenuItem").Enabled);
      Assert.False(Get<ToolStripMenuItem>("acquisitionToolStripMenuItem").Enabled);
      Assert.Equal(snapshot.Planes[0].GetPixel(27, 20), Image.FromFile(saved).Planes[0].GetPixel(27, 20));
    }

    [Fact]
    public void LoadClassifierReplacesItAndACancelledDialogKeepsIt()
    {
      DefaultFiles();
      Start();
      var first = Get<Classifier>("_clf");
      string other = Glyphs.Classifier(Path.Combine(dir, "other.clf"), "XT");

      // A null answer cancels the dialog. The same classifier stays loaded and undisposed.
      FileDialogAnswer.Run(() => Reflect.Call(form, "LoadClassifierToolStripMenuItem__Click", null, null), null);
      Assert.Same(first, Get<Classifier>("_clf"));
      Assert.False(first.IsDisposed);

      FileDialogAnswer.Run(() => Reflect.Call(form, "LoadClassifierToolStripMenuItem__Click", null, null), other);
      // Loading another classifier disposes the one it replaces.
      Assert.True(first.IsDisposed);
      Assert.Equal(new[] { "X", "T" }, Get<Classifier>("_clf").Models.Select(m => m.Name));
    }
  }
}
