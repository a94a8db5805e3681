// Stand-in for the imaging SDK's sample database: sample image lists of a fixed image size, each sample an
// image with a label (a class name, or a vector of values for regression), and where in the sample image
// the feature window lies and its reference point (origin, relative to the window).
// Sample list file (text, invariant culture):
//   SampleImageList Classification|Regression <regression dimension>
//   ImageSize <w> <h> / Planes <n> / DataType <native descriptor> / FeatureWindowLocation <x> <y>
//   FeatureWindowSize <w> <h> / FeatureWindowOrigin <x> <y> / Created <ticks> / Comment <text>
//   Class <0|1 excluded> <label> or Value <v1> <v2> ..., each followed by its samples:
//   Sample <pixel values, plane by plane, row by row>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Stemmer.Cvb.SampleDatabase
{
  /// <summary>How a sample is taken from the image it is added from; the stand-in takes the sample image at the position either way.</summary>
  public enum SampleExtractionMode { FeatureAndIntermediateProcessingProducts, Center }

  /// <summary>The image format of a sample list's samples and where the feature window lies in them.</summary>
  public class SampleListImageDataType
  {
    public SampleListImageDataType(Size2D imageSize, int dimension, DataType dataType, Point2D featureWindowLocation, Size2D featureWindowSize, Point2D featureWindowOrigin)
    {
      ImageSize = imageSize;
      Dimension = dimension;
      DataType = dataType;
      FeatureWindowLocation = featureWindowLocation;
      FeatureWindowSize = featureWindowSize;
      FeatureWindowOrigin = featureWindowOrigin;
    }

    public Size2D ImageSize { get; }
    public int Dimension { get; }
    public DataType DataType { get; }
    public Point2D FeatureWindowLocation { get; }
    public Size2D FeatureWindowSize { get; }
    public Point2D FeatureWindowOrigin { get; }
  }

  public abstract class SampleList : IDisposable
  {
    /// <summary>Reads a sample list file.</summary>
    public static SampleList FromFile(string fileName)
    {
      string path = Image.ResolvePath(fileName);
      if (!File.Exists(path))
        throw new CvbException($"File not found: {fileName}", new FileNotFoundException(null, path));
      var lines = File.ReadAllLines(path);
      // Unlike the imaging SDK, which keeps sample lists in its own file formats, this stub reads
      // only the plain text form that Save writes; any other file fails this header check and
      // throws CvbException.
      if (lines.Length == 0 || !lines[0].StartsWith("SampleImageList "))
        throw new CvbException($"{fileName} is not a sample list.");
      try
      {
        return SampleImageList.Read(lines);
      }
      catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException || ex is OverflowException)
      {
        throw new CvbException($"{fileName} is not a valid sample list.", ex);
      }
    }

    public virtual void Dispose() { }
  }

  public abstract partial class SampleImageList : SampleList
  {
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    protected SampleImageList(SampleListImageDataType type)
    {
      ImageSize = type.ImageSize;
      ImageDimension = type.Dimension;
      ImageDataType = type.DataType;
      FeatureWindowLocation = type.FeatureWindowLocation;
      FeatureWindowSize = type.FeatureWindowSize;
      FeatureWindowOrigin = type.FeatureWindowOrigin;
      CreationDate = ModificationDate = DateTime.Now;
    }

    public Size2D ImageSize { get; }
    public int ImageDimension { get; }
    public DataType ImageDataType { get; }
    public Point2D FeatureWindowLocation { get; }
    public Size2D FeatureWindowSize { get; }
    public Point2D FeatureWindowOrigin { get; }
    public string Comment { get; set; } = string.Empty;
    public DateTime CreationDate { get; private set; }
    public DateTime ModificationDate { get; private set; }

    /// <summary>The type of the labels: string for classification, float[] for regression.</summary>
    public abstract Type LabelType { get; }

    internal abstract IReadOnlyList<LabelInfo> LabelInfos { get; }

    public int NumClasses => LabelInfos.Count;
    public int NumSamples => LabelInfos.Sum(l => l.Samples.Count);
    public int MinSampleCount => LabelInfos.Count == 0 ? 0 : LabelInfos.Min(l => l.Samples.Count);
    public int MaxSampleCount => LabelInfos.Count == 0 ? 0 : LabelInfos.Max(l => l.Samples.Count);
    public double AverageSampleCount => LabelInfos.Count == 0 ? 0 : LabelInfos.Average(l => l.Samples.Count);

    /// <summary>The margins between the feature window and the sample image's borders.</summary>
    public Rect Fringes => new Rect(FeatureWindowLocation.X, FeatureWindowLocation.Y,
      ImageSize.Width - FeatureWindowLocation.X - FeatureWindowSize.Width, ImageSize.Height - FeatureWindowLocation.Y - FeatureWindowSize.Height);

    /// <summary>The class and the index in it of a sample numbered over all classes in order.</summary>
    public void GetIndicesForSampleIndex(int sampleIndex, out int classIndex, out int indexInClass)
    {
      int first = 0;
      for (classIndex = 0; classIndex < LabelInfos.Count; classIndex++)
      {
        int count = LabelInfos[classIndex].Samples.Count;
        if (sampleIndex >= first && sampleIndex < first + count)
        {
          indexInClass = sampleIndex - first;
          return;
        }
        first += count;
      }
      throw new ArgumentOutOfRangeException(nameof(sampleIndex));
    }

    /// <summary>A sample numbered over all classes in order.</summary>
    public Image GetSampleImage(int sampleIndex)
    {
      GetIndicesForSampleIndex(sampleIndex, out int c, out int n);
      return LabelInfos[c].Samples[n];
    }

    /// <summary>The sample image taken from an image at a position (its top left corner in the image).</summary>
    internal Image Extract(Image image, Point2D position)
    {
      if (image.Planes.Count != ImageDimension)
        throw new ArgumentException($"The sample list takes images of {ImageDimension} plane(s), not {image.Planes.Count}.");
      var rect = new Rect(position.X, position.Y, position.X + ImageSize.Width - 1, position.Y + ImageSize.Height - 1);
      if (rect.Left < 0 || rect.Top < 0 || rect.Right >= image.Width || rect.Bottom >= image.Height)
        throw new ArgumentException($"The image holds no sample of {ImageSize.Width} x {ImageSize.Height} at ({position.X}, {position.Y}).");
      var sample = new Image(ImageSize, ImageDimension, ImageDataType);
      for (int p = 0; p < ImageDimension; p++)
        for (int y = 0; y < ImageSize.Height; y++)
          for (int x = 0; x < ImageSize.Width; x++)
            sample.Planes[p].SetPixel(x, y, image.Planes[p].GetPixel(rect.Left + x, rect.Top + y));
      Touch();
      return sample;
    }

    internal void Touch() => ModificationDate = DateTime.Now;

    /// <summary>Writes the sample list file.</summary>
    public void Save(string fileName)
    {
      var sb = new StringBuilder();
      sb.AppendLine(Header());
      sb.AppendLine($"ImageSize {ImageSize.Width} {ImageSize.Height}");
      sb.AppendLine($"Planes {ImageDimension}");
      sb.AppendLine($"DataType {ImageDataType.NativeDescriptor}");
      sb.AppendLine($"FeatureWindowLocation {FeatureWindowLocation.X} {FeatureWindowLocation.Y}");
      sb.AppendLine($"FeatureWindowSize {FeatureWindowSize.Width} {FeatureWindowSize.Height}");
      sb.AppendLine($"FeatureWindowOrigin {FeatureWindowOrigin.X} {FeatureWindowOrigin.Y}");
      sb.AppendLine("Created " + CreationDate.Ticks.ToString(Inv));
      sb.AppendLine("Comment " + (Comment ?? string.Empty).Replace("\r", " ").Replace("\n", " "));
      foreach (var info in LabelInfos)
      {
        sb.AppendLine(info.LabelLine());
        foreach (var sample in info.Samples)
        {
          sb.Append("Sample");
          foreach (var plane in sample.Planes)
            for (int y = 0; y < sample.Height; y++)
              for (int x = 0; x < sample.Width; x++)
                sb.Append(' ').Append(plane.GetPixel(x, y).ToString("R", Inv));
          sb.AppendLine();
        }
      }
      File.WriteAllText(Image.ResolvePath(fileName), sb.ToString());
    }

    internal abstract string Header();

    internal static SampleImageList Read(string[] lines)
    {
      var head = lines[0].Split(' ');
      var values = new Dictionary<string, int[]>();
      string comment = string.Empty;
      long created = 0;
      int at = 1;
      for (; at < lines.Length && !lines[at].StartsWith("Class ") && !lines[at].StartsWith("Value"); at++)
      {
        int sp = lines[at].IndexOf(' ');
        string key = sp < 0 ? lines[at] : lines[at].Substring(0, sp), rest = sp < 0 ? string.Empty : lines[at].Substring(sp + 1);
        if (key == "Comment") comment = rest;
        else if (key == "Created") created = long.Parse(rest, Inv);
        else if (key.Length > 0) values[key] = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => int.Parse(v, Inv)).ToArray();
      }
      var type = new SampleListImageDataType(new Size2D(values["ImageSize"][0], values["ImageSize"][1]), values["Planes"][0],
        DataType.FromNativeDescriptor(values["DataType"][0]), new Point2D(values["FeatureWindowLocation"][0], values["FeatureWindowLocation"][1]),
        new Size2D(values["FeatureWindowSize"][0], values["FeatureWindowSize"][1]), new Point2D(values["FeatureWindowOrigin"][0], values["FeatureWindowOrigin"][1]));
      SampleImageList list = head[1] == "Regression"
        ? (SampleImageList)new SampleRegressionImageList(type, int.Parse(head[2], Inv))
        : head[1] == "Classification" ? new SampleClassificationImageList(type) : throw new FormatException();
      list.Comment = comment;
      LabelInfo current = null;
      for (; at < lines.Length; at++)
      {
        string line = lines[at];
        if (line.StartsWith("Class ") || line.StartsWith("Value"))
          current = list.AddLabel(line);
        else if (line.StartsWith("Sample"))
        {
          var pixels = line.Substring(6).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          int w = type.ImageSize.Width, h = type.ImageSize.Height;
          if (pixels.Length != w * h * type.Dimension)
            throw new FormatException();
          var sample = new Image(type.ImageSize, type.Dimension, type.DataType);
          int i = 0;
          for (int p = 0; p < type.Dimension; p++)
            for (int y = 0; y < h; y++)
              for (int x = 0; x < w; x++)
                sample.Planes[p].SetPixel(x, y, double.Parse(pixels[i++], Inv));
          current.Samples.Items.Add(sample);
        }
      }
      if (created != 0)
        list.CreationDate = new DateTime(created);
      list.ModificationDate = DateTime.Now;
      return list;
    }

    internal abstract LabelInfo AddLabel(string line);

    public override void Dispose()
    {
      foreach (var info in LabelInfos)
        foreach (var sample in info.Samples)
          sample.Dispose();
    }

    /// <summary>The samples of one label.</summary>
    public class ImageCollection : IEnumerable<Image>
    {
      private readonly SampleImageList _list;
      internal readonly List<Image> Items = new List<Image>();

      internal ImageCollection(SampleImageList list) { _list = list; }

      public int Count => Items.Count;
      public Image this[int index] => Items[index];

      public void Remove(int index)
      {
        Items.RemoveAt(index);
        _list.Touch();
      }

      public IEnumerator<Image> GetEnumerator() => Items.GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A label with its samples.</summary>
    public abstract class LabelInfo
    {
      protected LabelInfo(SampleImageList parent)
      {
        ParentList = parent;
        Samples = new ImageCollection(parent);
      }

      public SampleImageList ParentList { get; }
      public ImageCollection Samples { get; }
      public int Index => ParentList.LabelInfos.ToList().IndexOf(this);

      /// <summary>Adds the sample image taken from the image at the position.</summary>
      public void Add(Image image, Point2D position, SampleExtractionMode mode) => Samples.Items.Add(ParentList.Extract(image, position));

      internal abstract string LabelLine();
    }
  }

  /// <summary>Samples labelled with class names.</summary>
  public class SampleClassificationImageList : SampleImageList
  {
    public SampleClassificationImageList(SampleListImageDataType type) : base(type)
    {
      Classes = new ClassCollection(this);
    }

    /// <summary>Lists of another sample database format are not read by the stand-in.</summary>
    public static SampleClassificationImageList ImportMantoSil(string fileName)
      => throw new CvbException($"{fileName} is not a sample list this version reads.");

    public ClassCollection Classes { get; }
    public override Type LabelType => typeof(string);
    internal override IReadOnlyList<LabelInfo> LabelInfos => Classes.Items;
    internal override string Header() => "SampleImageList Classification 0";

    internal override LabelInfo AddLabel(string line)
    {
      var parts = line.Split(new[] { ' ' }, 3);
      var info = new ImageClassificationLabelInfo(this, parts.Length > 2 ? parts[2] : string.Empty) { IsExcluded = parts[1] == "1" };
      Classes.Items.Add(info);
      return info;
    }

    public class ImageClassificationLabelInfo : LabelInfo
    {
      internal ImageClassificationLabelInfo(SampleClassificationImageList parent, string label) : base(parent) { Label = label; }

      public string Label { get; private set; }

      /// <summary>Whether the class is left out of learning and testing.</summary>
      public bool IsExcluded { get; set; }

      public void Relabel(string label)
      {
        Label = label;
        ParentList.Touch();
      }

      public override string ToString() => Label;

      internal override string LabelLine() => $"Class {(IsExcluded ? 1 : 0)} {Label}";
    }

    public class ClassCollection : IEnumerable<ImageClassificationLabelInfo>
    {
      private readonly SampleClassificationImageList _list;
      internal readonly List<LabelInfo> Items = new List<LabelInfo>();

      internal ClassCollection(SampleClassificationImageList list) { _list = list; }

      public int Count => Items.Count;
      public ImageClassificationLabelInfo this[int index] => (ImageClassificationLabelInfo)Items[index];

      public bool HasLabel(string label) => this.Any(c => c.Label == label);

      /// <summary>Adds the sample to the class of the label, a new class if there is none.</summary>
      public void Add(string label, Image image, Point2D position, SampleExtractionMode mode)
      {
        var info = this.FirstOrDefault(c => c.Label == label);
        if (info == null)
        {
          info = new ImageClassificationLabelInfo(_list, label);
          var sample = _list.Extract(image, position);
          Items.Add(info);
          info.Samples.Items.Add(sample);
        }
        else
          info.Add(image, position, mode);
      }

      public void Remove(int index)
      {
        foreach (var sample in Items[index].Samples)
          sample.Dispose();
        Items.RemoveAt(index);
        _list.Touch();
      }

      /// <summary>Moves the samples of the class <paramref name="from"/> into the class <paramref name="into"/>.</summary>
      public void MergeClasses(string from, string into)
      {
        var source = this.First(c => c.Label == from);
        var target = this.First(c => c.Label == into);
        if (source == target)
          return;
        target.Samples.Items.AddRange(source.Samples.Items);
        Items.Remove(source);
        _list.Touch();
      }

      public IEnumerator<ImageClassificationLabelInfo> GetEnumerator() => Items.Cast<ImageClassificationLabelInfo>().GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
  }

  /// <summary>Samples labelled with vectors of RegressionDimension values.</summary>
  public class SampleRegressionImageList : SampleImageList
  {
    public SampleRegressionImageList(SampleListImageDataType type, int regressionDimension) : base(type)
    {
      if (regressionDimension < 1)
        throw new ArgumentOutOfRangeException(nameof(regressionDimension));
      RegressionDimension = regressionDimension;
      Values = new ValueCollection(this);
    }

    public int RegressionDimension { get; }
    public ValueCollection Values { get; }
    public override Type LabelType => typeof(float[]);
    internal override IReadOnlyList<LabelInfo> LabelInfos => Values.Items;
    internal override string Header() => "SampleImageList Regression " + RegressionDimension.ToString(CultureInfo.InvariantCulture);

    internal override LabelInfo AddLabel(string line)
    {
      var value = line.Substring(5).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
      var info = new ImageRegressionLabelInfo(this, Values.Check(value));
      Values.Items.Add(info);
      return info;
    }

    public class ImageRegressionLabelInfo : LabelInfo
    {
      internal ImageRegressionLabelInfo(SampleRegressionImageList parent, float[] label) : base(parent) { Label = label; }

      public float[] Label { get; private set; }

      public void Relabel(float[] value)
      {
        Label = ((SampleRegressionImageList)ParentList).Values.Check(value);
        ParentList.Touch();
      }

      public override string ToString() => string.Join("; ", Label.Select(v => v.ToString(CultureInfo.CurrentCulture)));

      internal override string LabelLine() => "Value " + string.Join(" ", Label.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
    }

    public class ValueCollection : IEnumerable<ImageRegressionLabelInfo>
    {
      private readonly SampleRegressionImageList _list;
      internal readonly List<LabelInfo> Items = new List<LabelInfo>();

      internal ValueCollection(SampleRegressionImageList list) { _list = list; }

      internal float[] Check(float[] value)
      {
        if (value == null || value.Length != _list.RegressionDimension)
          throw new ArgumentException($"A label needs {_list.RegressionDimension} value(s).");
        return (float[])value.Clone();
      }

      public int Count => Items.Count;
      public ImageRegressionLabelInfo this[int index] => (ImageRegressionLabelInfo)Items[index];

      public bool HasValue(float[] value) => this.Any(v => v.Label.SequenceEqual(value));

      /// <summary>Adds the sample to the label of the value, a new label if there is none.</summary>
      public void Add(float[] value, Image image, Point2D position, SampleExtractionMode mode)
      {
        var info = this.FirstOrDefault(v => v.Label.SequenceEqual(value));
        if (info == null)
        {
          info = new ImageRegressionLabelInfo(_list, Check(value));
          var sample = _list.Extract(image, position);
          Items.Add(info);
          info.Samples.Items.Add(sample);
        }
        else
          info.Add(image, position, mode);
      }

      public void Remove(int index)
      {
        foreach (var sample in Items[index].Samples)
          sample.Dispose();
        Items.RemoveAt(index);
        _list.Touch();
      }

      /// <summary>Moves the samples of the label <paramref name="from"/> to the label <paramref name="into"/>.</summary>
      public void MergeClasses(float[] from, float[] into)
      {
        var source = this.First(v => v.Label.SequenceEqual(from));
        var target = this.First(v => v.Label.SequenceEqual(into));
        if (source == target)
          return;
        target.Samples.Items.AddRange(source.Samples.Items);
        Items.Remove(source);
        _list.Touch();
      }

      public IEnumerator<ImageRegressionLabelInfo> GetEnumerator() => Items.Cast<ImageRegressionLabelInfo>().GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
  }
}

namespace Stemmer.Cvb.SampleDatabase
{
  public static class LabelExtensions
  {
    /// <summary>A regression label as text: its values joined by the separator.</summary>
    public static string ToLabelString(this float[] label, string separator = "; ")
      => label == null ? string.Empty : string.Join(separator, label.Select(v => v.ToString(CultureInfo.CurrentCulture)));
  }
}
