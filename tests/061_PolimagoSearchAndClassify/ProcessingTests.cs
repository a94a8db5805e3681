/*
 * Drives the internal view models of PolimagoSearchAndClassify through reflection. The constructor
 * creates the file-handling and search-config view models and passes both to the processing view
 * model. It subscribes Finished to both completion events and installs a search predictor that
 * labels both blob patterns "object". Open loads an image and sets the search area to the whole 80
 * x 60 scene. Run calls an asynchronous processing method and blocks until it ends. Finished
 * copies the result arrays into last, which the single-image test reads afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Stemmer.Cvb;
using Stemmer.Cvb.Polimago;
using Tests.Support;
using Xunit;

namespace Tests.PolimagoSearchAndClassify
{
  public class ProcessingTests
  {
    private readonly string dir = TestImages.NewFolder();
    private readonly object files, config, process;
    /// <summary>
    /// Stays null until one of the processing events has fired.
    /// </summary>
    private ProcessingResultView last;

    // A smooth, lopsided blob ("ok") and its mirror image ("bad"), 16 x 16 feature windows.
    private static byte Ok(int dx, int dy) => (byte)(60 + 150 * Math.Exp(-((dx + 2) * (dx + 2) + (dy + 1) * (dy + 1)) / 18.0)
      + 80 * Math.Exp(-((dx - 3) * (dx - 3) + (dy - 3) * (dy - 3)) / 6.0));
    private static byte Bad(int dx, int dy) => Ok(-dx, dy);

    /// <summary>
    /// Draws a 21 x 21 "ok" blob and a mirrored "bad" blob at the given centres on a background of
    /// 60, and returns the file path.
    /// </summary>
    private string Scene(string name, int okX, int okY, int badX, int badY) => TestImages.Grey(Path.Combine(dir, name), 80, 60, (x, y) =>
      Math.Abs(x - okX) <= 10 && Math.Abs(y - okY) <= 10 ? Ok(x - okX, y - okY) : Math.Abs(x - badX) <= 10 && Math.Abs(y - badY) <= 10 ? Bad(x - badX, y - badY) : (byte)60);

    /// <summary>
    /// Holds the two result arrays read from the event's Result object.
    /// </summary>
    private class ProcessingResultView
    {
      public SearchResult[] SearchResults;
      public ClassificationResult[] ClassifResults;
    }

    // The view models are internal: they are made and joined as MainViewModel joins them.
    private static object New(string type, params object[] args) => Activator.CreateInstance(
      typeof(global::PolimagoSearchAndClassify.TaskExtensions).Assembly.GetType("PolimagoSearchAndClassify." + type),
      BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);

    public ProcessingTests()
    {
      files = New("FileHandling.FileHandlingViewModel");
      config = New("SearchConfig.SearchConfigViewModel");
      // The processing view model takes the other two view models, so they must exist first.
      process = New("Process.ProcessingViewModel", files, config);
      foreach (var name in new[] { "SearchProcFinished", "SearchAndClassProcFinished" })
      {
        var ev = process.GetType().GetEvent(name);
        // GetMethod with NonPublic finds the private Finished. CreateDelegate binds it to this
        // instance with the event's own handler type, as AddEventHandler requires.
        ev.AddEventHandler(process, Delegate.CreateDelegate(ev.EventHandlerType, this, GetType().GetMethod(nameof(Finished), BindingFlags.Instance | BindingFlags.NonPublic)));
      }
      // Both patterns share the label "object", so the search finds both blobs. Telling them apart
      // is left to the classifier.
      Reflect.Set(files, "SearchCLF", new SearchPredictor(PredictorFiles.Write(Path.Combine(dir, "objects.psc"), "Search", 8,
        Tuple.Create("object", PredictorFiles.Window(Ok, 0, 0, 8)), Tuple.Create("object", PredictorFiles.Window(Bad, 0, 0, 8)))));
    }

    private void Finished(object sender, EventArgs e)
    {
      // Both events carry a Result property, so one handler serves both.
      var result = Reflect.Get<object>(e, "Result");
      last = new ProcessingResultView
      {
        SearchResults = Reflect.Get<SearchResult[]>(result, "SearchResults"),
        ClassifResults = Reflect.Get<ClassificationResult[]>(result, "ClassifResults"),
      };
    }

    private void Open(string path)
    {
      Reflect.Set(files, "CurrentImage", FileImage.FromFile(path));
      // The batch test also expects a.bmp, which is only written and never opened, so it depends
      // on this call listing that file.
      Reflect.Call(files, "InitImageList", path);
      // The search area starts at 0, 0 and covers the whole 80 x 60 scene, so neither blob is cut
      // off.
      foreach (var p in new[] { "SearchROIX", "SearchROIY" })
        Reflect.Set(config, p, 0.0);
      Reflect.Set(config, "SearchROIWidth", 80.0);
      Reflect.Set(config, "SearchROIHeight", 60.0);
    }

    /// <summary>
    /// The processing methods return a Task. Wait blocks and rethrows any failure wrapped in an
    /// AggregateException.
    /// </summary>
    private void Run(string method) => ((Task)Reflect.Call(process, method)).Wait();

    [Fact]
    public void ProcessImageFindsAndClassifiesEveryObject()
    {
      Open(Scene("scene.bmp", 20, 20, 55, 38));
      Reflect.Set(files, "ClassCLF", new ClassificationPredictor(PredictorFiles.Write(Path.Combine(dir, "kinds.pcc"), "Classification", 8,
        Tuple.Create("ok", PredictorFiles.Window(Ok, 0, 0, 8)), Tuple.Create("bad", PredictorFiles.Window(Bad, 0, 0, 8)))));

      Run("SingleProcess");

      // There is one search result per blob.
      Assert.Equal(2, Reflect.Get<int>(process, "NumSearchResults"));
      Assert.Equal(1, Reflect.Get<double>(process, "AvgClassifScore"), 3);
      // Search result i is paired with classification i. Sorting removes any dependence on the
      // order in which the blobs were found.
      var found = last.SearchResults.Zip(last.ClassifResults, (s, c) => $"{c.Name}@{s.X},{s.Y}").OrderBy(s => s);
      Assert.Equal(new[] { "bad@55,38", "ok@20,20" }, found);
    }

    [Fact]
    public void BatchProcessingWritesTheEvaluationFileWhateverTheDateFormat()
    {
      var culture = Thread.CurrentThread.CurrentCulture;
      // The culture is set for the run only and restored in finally, so later tests on this thread
      // keep theirs.
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      try
      {
        Scene("a.bmp", 20, 20, 55, 38);
        Open(Scene("b.bmp", 30, 25, 60, 40));

        Run("BatchProcess");
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = culture;
      }

      // Single requires exactly one evaluation file in the folder.
      var csv = File.ReadAllLines(Directory.GetFiles(dir, "evalFile*.csv").Single());
      Assert.Contains("ImageFilename;ResultPointX;ResultPointY;SearchTime;ClassLabel;Confidence;ClassificationTimeAvg;NumSearchResultsPerImage", csv);
      // The prefix checks pin the file name and one found position per image, and accept any
      // remaining fields.
      Assert.Contains(csv, l => l.StartsWith("a.bmp;20;20;"));
      Assert.Contains(csv, l => l.StartsWith("b.bmp;60;40;"));
      // A per-image row with empty fields and 2 in the last column gives the number of search
      // results for b.bmp.
      Assert.Contains("b.bmp;;;;;;;2", csv);
    }
  }
}
