// Stand-in for the imaging SDK's object API: the training set of the pattern classifier (images, models
// with their feature windows, and the instances of each model in the images). Its file format (.mts) is
// this stand-in's own: "MTS1", comment, correlation threshold, expectation radius, the images (width,
// height and the 8-bit grey pixels of plane 0), the models (name, feature window relative to the model's
// position, advance vector) and the instances (image index, model index, x, y).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Stemmer.Cvb.Minos
{
  public partial class TrainingSet : IDisposable
  {
    private readonly List<ImageInfo> _images = new List<ImageInfo>();
    private readonly List<ModelInfo> _models = new List<ModelInfo>();

    public TrainingSet()
    {
      Images = new ImageCollection(this);
      Models = new ModelCollection(this);
    }

    /// <summary>Loads a training set file.</summary>
    public TrainingSet(string fileName) : this()
    {
      string path = Image.ResolvePath(fileName);
      if (!File.Exists(path))
        throw new CvbException($"File not found: {fileName}", new FileNotFoundException(null, path));
      try
      {
        Read(path);
      }
      catch (Exception ex) when (!(ex is CvbException))
      {
        throw new CvbException($"Unable to load {fileName}: {ex.Message}", ex);
      }
      FileName = fileName;
      IsModified = false;
    }

    [ReadOnly(true)]
    public string FileName { get; private set; }

    public string Comment { get; set; } = "";

    /// <summary>Least correlation an added instance must reach with its model's first instance.</summary>
    public double CorrelationThreshold { get; set; } = 0.5;

    /// <summary>Radius (pixels) around a given location in which an added instance is centred on its best match.</summary>
    public int ExpectationRadius { get; set; } = 2;

    [Browsable(false)]
    public ImageCollection Images { get; }

    [Browsable(false)]
    public ModelCollection Models { get; }

    public int ImageCount => _images.Count;
    public int ModelCount => _models.Count;
    public int InstancesTotal => _images.Sum(i => i.Instances.Count);

    [Browsable(false)]
    public bool IsModified { get; set; }

    public void Save(string fileName)
    {
      string path = Image.ResolvePath(fileName);
      using (var w = new BinaryWriter(File.Create(path)))
      {
        w.Write("MTS1".ToCharArray());
        w.Write(Comment ?? "");
        w.Write(CorrelationThreshold);
        w.Write(ExpectationRadius);
        w.Write(_images.Count);
        foreach (var info in _images)
        {
          var plane = info.Image.Planes[0];
          w.Write(info.Image.Width); w.Write(info.Image.Height);
          for (int y = 0; y < info.Image.Height; y++)
            for (int x = 0; x < info.Image.Width; x++)
              w.Write((byte)Math.Max(0, Math.Min(255, plane.GetPixel(x, y))));
        }
        w.Write(_models.Count);
        foreach (var m in _models)
        {
          w.Write(m.Name);
          w.Write(m.FeatureWindow.Left); w.Write(m.FeatureWindow.Top); w.Write(m.FeatureWindow.Right); w.Write(m.FeatureWindow.Bottom);
          w.Write(m.AdvanceVector.X); w.Write(m.AdvanceVector.Y);
        }
        var all = _images.SelectMany(i => i.Instances).ToList();
        w.Write(all.Count);
        foreach (var inst in all)
        {
          w.Write(inst.SourceImage.Index); w.Write(_models.IndexOf(inst.Model));
          w.Write(inst.Location.X); w.Write(inst.Location.Y);
        }
      }
      FileName = fileName;
      IsModified = false;
    }

    private void Read(string path)
    {
      using (var r = new BinaryReader(File.OpenRead(path)))
      {
        if (new string(r.ReadChars(4)) != "MTS1")
          throw new InvalidDataException("Not a training set file of this format.");
        Comment = r.ReadString();
        CorrelationThreshold = r.ReadDouble();
        ExpectationRadius = r.ReadInt32();
        int n = r.ReadInt32();
        for (int i = 0; i < n; i++)
        {
          int w = r.ReadInt32(), h = r.ReadInt32();
          var img = new Image(w, h, 1);
          var px = img.Planes[0].GetLinearAccess<byte>();
          for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
              px[x, y] = r.ReadByte();
          img.HasOverlayMask = true;
          _images.Add(new ImageInfo(this, img));
        }
        n = r.ReadInt32();
        for (int i = 0; i < n; i++)
        {
          string name = r.ReadString();
          var window = new Rect(r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
          _models.Add(new ModelInfo(this, name, window) { AdvanceVector = new Point2Dd(r.ReadDouble(), r.ReadDouble()) });
        }
        n = r.ReadInt32();
        for (int i = 0; i < n; i++)
        {
          var image = _images[r.ReadInt32()];
          var model = _models[r.ReadInt32()];
          image.InstanceList.Add(new InstanceInfo(image, model, new Point2Dd(r.ReadDouble(), r.ReadDouble())));
        }
      }
    }

    public void Dispose()
    {
      foreach (var i in _images)
        i.Image.Dispose();
      _images.Clear();
      _models.Clear();
    }

    public override string ToString() => $"{ImageCount} images, {ModelCount} models, {InstancesTotal} instances";

    /// <summary>An image of the training set with its instances.</summary>
    public partial class ImageInfo
    {
      internal readonly List<InstanceInfo> InstanceList = new List<InstanceInfo>();

      internal ImageInfo(TrainingSet parent, Image image)
      {
        Parent = parent;
        Image = image;
        Instances = new InstanceCollection(this);
      }

      public TrainingSet Parent { get; }
      public Image Image { get; }
      public int Index => Parent._images.IndexOf(this);
      public InstanceCollection Instances { get; }
    }

    /// <summary>A model: a name and the feature window around its position.</summary>
    public partial class ModelInfo
    {
      internal ModelInfo(TrainingSet parent, string name, Rect featureWindow)
      {
        Parent = parent;
        Name = name;
        FeatureWindow = featureWindow;
      }

      public TrainingSet Parent { get; }
      public string Name { get; set; }
      /// <summary>The feature window relative to the model's position (left and top &lt;= 0 &lt;= right and bottom).</summary>
      public Rect FeatureWindow { get; set; }
      /// <summary>Where the next character of a line is expected, relative to this one.</summary>
      public Point2Dd AdvanceVector { get; set; }

      public ModelInstanceCollection Instances => new ModelInstanceCollection(this);

      public override string ToString() => Name;
    }

    /// <summary>One occurrence of a model in an image.</summary>
    public partial class InstanceInfo
    {
      internal InstanceInfo(ImageInfo source, ModelInfo model, Point2Dd location)
      {
        SourceImage = source;
        Model = model;
        Location = location;
      }

      public ImageInfo SourceImage { get; }
      public ModelInfo Model { get; }
      public Point2Dd Location { get; internal set; }

      public override string ToString() => $"{Model.Name} at {Location}";
    }

    public partial class ImageCollection : IEnumerable<ImageInfo>
    {
      private readonly TrainingSet _set;
      internal ImageCollection(TrainingSet set) { _set = set; }

      public int Count => _set._images.Count;
      public ImageInfo this[int index] => _set._images[index];

      /// <summary>Adds an overlay-capable copy of plane 0 of the image as an 8-bit grey image.</summary>
      public void Add(Image image)
      {
        var info = new ImageInfo(_set, OverlayCapableCopy(image));
        _set._images.Add(info);
        _set.IsModified = true;
        _set.RaiseImageAdded(info);
      }

      public IEnumerator<ImageInfo> GetEnumerator() => _set._images.GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class ModelCollection : IEnumerable<ModelInfo>
    {
      private readonly TrainingSet _set;
      internal ModelCollection(TrainingSet set) { _set = set; }

      public int Count => _set._models.Count;
      public ModelInfo this[int index] => _set._models[index];

      public bool Contains(string name) => _set._models.Any(m => m.Name == name);

      /// <summary>Creates a model from the feature window at <paramref name="location"/> of an image; that becomes its first instance.</summary>
      public ModelInfo Add(ImageInfo image, string name, Point2D location, Rect featureWindow)
      {
        if (Contains(name))
          throw new ArgumentException($"A model named {name} exists already.");
        if (!image.Image.Bounds.Contains(new Rect(location.X + featureWindow.Left, location.Y + featureWindow.Top, location.X + featureWindow.Right, location.Y + featureWindow.Bottom)))
          throw new ArgumentException("The feature window is not inside the image.");
        var model = new ModelInfo(_set, name, featureWindow);
        _set._models.Add(model);
        image.InstanceList.Add(new InstanceInfo(image, model, location));
        _set.IsModified = true;
        _set.RaiseModelAdded();
        return model;
      }

      public IEnumerator<ModelInfo> GetEnumerator() => _set._models.GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class InstanceCollection : IEnumerable<InstanceInfo>
    {
      private readonly ImageInfo _image;
      internal InstanceCollection(ImageInfo image) { _image = image; }

      public int Count => _image.InstanceList.Count;
      public InstanceInfo this[int index] => _image.InstanceList[index];

      public bool Contains(InstanceInfo instance) => _image.InstanceList.Contains(instance);

      /// <summary>
      /// Adds an instance of a model near <paramref name="location"/>: the location moves to the best
      /// correlation with the model's first instance within the expectation radius, and is refused when
      /// that stays below the correlation threshold.
      /// </summary>
      public InstanceInfo Add(string modelName, bool real, ref Point2Dd location)
      {
        var set = _image.Parent;
        var model = set._models.FirstOrDefault(m => m.Name == modelName)
          ?? throw new ArgumentException($"No model named {modelName}.");
        var first = model.Instances.First();
        var template = Correlation.Template(first.SourceImage.Image.Planes[0], first.Location.Round(), model.FeatureWindow);
        var grey = new Correlation.Plane(_image.Image.Planes[0]);
        var at = location.Round();
        double best = double.NegativeInfinity;
        Point2D bestAt = at;
        for (int dy = -set.ExpectationRadius; dy <= set.ExpectationRadius; dy++)
          for (int dx = -set.ExpectationRadius; dx <= set.ExpectationRadius; dx++)
          {
            var p = new Point2D(at.X + dx, at.Y + dy);
            double q = grey.Score(template, p, model.FeatureWindow);
            if (q > best) { best = q; bestAt = p; }
          }
        if (best < set.CorrelationThreshold)
          throw new CvbException($"The instance correlates with {best:F3}, below the threshold {set.CorrelationThreshold:F3}.");
        location = bestAt;
        var instance = new InstanceInfo(_image, model, location);
        _image.InstanceList.Add(instance);
        set.IsModified = true;
        set.RaiseInstanceAdded();
        return instance;
      }

      public IEnumerator<InstanceInfo> GetEnumerator() => _image.InstanceList.GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
  }
}
