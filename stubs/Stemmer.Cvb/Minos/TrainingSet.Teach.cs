// Stand-in for the imaging SDK's object API: the parts of the pattern classifier's training set that an
// interactive teach tool works with: change events, removing images, models and instances, the model's
// origin, its image and the room its feature window has, candidate instances of the known models in an
// image (consistency check, by correlation with each model's first instance) and transformed copies of
// an image with its instances (rotation and scale about the image centre).
// Training set images are overlay-capable: a set lowest bit of a pixel marks it "don't care", and the
// correlation leaves such pixels out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Stemmer.Cvb.Minos
{
  /// <summary>Order of a sort.</summary>
  public enum SortDirection
  {
    Ascending,
    Descending,
  }

  public static partial class SearchResultExtensions
  {
    /// <summary>The results ordered by their quality.</summary>
    public static SearchResult[] SortByQuality(this IEnumerable<SearchResult> results, SortDirection direction)
      => (direction == SortDirection.Ascending ? results.OrderBy(r => r.Quality) : results.OrderByDescending(r => r.Quality)).ToArray();
  }

  public partial class ImageAddedEventArgs : EventArgs
  {
    public ImageAddedEventArgs(TrainingSet.ImageInfo newImage) { NewImage = newImage; }

    public TrainingSet.ImageInfo NewImage { get; }
  }

  public partial class TrainingSet
  {
    public event EventHandler<ImageAddedEventArgs> ImageAdded;
    public event EventHandler ImageRemoved;
    public event EventHandler ModelAdded;
    public event EventHandler ModelRemoved;
    public event EventHandler InstanceAdded;
    public event EventHandler InstanceRemoved;

    internal void RaiseImageAdded(ImageInfo image) => ImageAdded?.Invoke(this, new ImageAddedEventArgs(image));
    internal void RaiseModelAdded() => ModelAdded?.Invoke(this, EventArgs.Empty);
    internal void RaiseInstanceAdded() => InstanceAdded?.Invoke(this, EventArgs.Empty);

    /// <summary>An overlay-capable copy of plane 0: the source's mask is kept, an image without one gets an empty mask.</summary>
    internal static Image OverlayCapableCopy(Image image)
    {
      var copy = new Image(image.Width, image.Height, 1);
      image.Planes[0].CopyTo(copy.Planes[0]);
      if (!image.HasOverlayMask)
        ClearMask(copy);
      copy.HasOverlayMask = true;
      return copy;
    }

    private static void ClearMask(Image image)
    {
      var plane = image.Planes[0];
      for (int y = 0; y < image.Height; y++)
        for (int x = 0; x < image.Width; x++)
          plane.SetPixel(x, y, ((long)plane.GetPixel(x, y)) & ~1L);
    }

    /// <summary>Removes instances (a model left without instances has no pattern until it gets one).</summary>
    private void RemoveInstances(IEnumerable<InstanceInfo> instances)
    {
      var removed = instances.ToList();
      foreach (var inst in removed)
        inst.SourceImage.InstanceList.Remove(inst);
      IsModified = true;
      if (removed.Count > 0)
        InstanceRemoved?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The position within the expectation radius of a location at which the model's pattern correlates best.</summary>
    internal double BestMatch(ModelInfo model, ImageInfo image, Point2Dd location, out Point2D bestAt)
    {
      var first = model.Instances.First();
      var template = Correlation.Template(first.SourceImage.Image.Planes[0], first.Location.Round(), model.FeatureWindow);
      var grey = new Correlation.Plane(image.Image.Planes[0]);
      var at = location.Round();
      double best = double.NegativeInfinity;
      bestAt = at;
      for (int dy = -ExpectationRadius; dy <= ExpectationRadius; dy++)
        for (int dx = -ExpectationRadius; dx <= ExpectationRadius; dx++)
        {
          var p = new Point2D(at.X + dx, at.Y + dy);
          double q = grey.Score(template, p, model.FeatureWindow);
          if (q > best) { best = q; bestAt = p; }
        }
      return best;
    }

    /// <summary>Base of the objects a training set is made of: images, models and instances.</summary>
    public abstract partial class TrainingSetObject
    {
    }

    public partial class ImageInfo : TrainingSetObject
    {
      /// <summary>
      /// Looks for instances of the set's models that are not yet marked in this image: positions on a
      /// grid of the given density (1: every pixel) where a model's first instance correlates at least
      /// <paramref name="minCorrelation"/>, moved to the best correlation nearby; one candidate per place,
      /// none where an instance is already marked.
      /// </summary>
      public SearchResult[] CheckConsistency(double minCorrelation, double density)
      {
        var grey = new Correlation.Plane(Image.Planes[0]);
        int step = Math.Max(1, (int)Math.Round(1 / Math.Sqrt(Math.Max(0.01, Math.Min(1, density)))));
        var found = new List<SearchResult>();
        foreach (var model in Parent._models)
        {
          var first = model.Instances.FirstOrDefault();
          if (first == null)
            continue;
          var template = Correlation.Template(first.SourceImage.Image.Planes[0], first.Location.Round(), model.FeatureWindow);
          var area = model.GetExtractableRect(this);
          for (int y = area.Top; y <= area.Bottom; y += step)
            for (int x = area.Left; x <= area.Right; x += step)
            {
              double q = grey.Score(template, new Point2D(x, y), model.FeatureWindow);
              if (q < minCorrelation)
                continue;
              int bx = x, by = y;
              for (int ry = Math.Max(area.Top, y - step + 1); ry <= Math.Min(area.Bottom, y + step - 1); ry++)
                for (int rx = Math.Max(area.Left, x - step + 1); rx <= Math.Min(area.Right, x + step - 1); rx++)
                {
                  double r = grey.Score(template, new Point2D(rx, ry), model.FeatureWindow);
                  if (r > q) { q = r; bx = rx; by = ry; }
                }
              found.Add(new SearchResult(model.Name, bx, by, q));
            }
        }
        // A place is where a feature window would overlap: the best candidate of a place wins, and
        // places of marked instances are taken.
        var taken = InstanceList.Select(i => new { At = i.Location, Window = i.Model.FeatureWindow }).ToList();
        var result = new List<SearchResult>();
        foreach (var c in found.OrderByDescending(c => c.Quality))
        {
          var window = Parent._models.First(m => m.Name == c.Name).FeatureWindow;
          bool free = taken.All(t => Math.Abs(t.At.X - c.X) * 2 >= t.Window.Width + window.Width || Math.Abs(t.At.Y - c.Y) * 2 >= t.Window.Height + window.Height);
          if (!free)
            continue;
          result.Add(c);
          taken.Add(new { At = c.Position, Window = window });
        }
        return result.ToArray();
      }

      /// <summary>
      /// Adds a copy of this image transformed by the matrix about its centre (same size; pixels from
      /// outside the image are black and don't care) with its instances at their transformed locations.
      /// An instance that correlates less than the correlation threshold with its model there becomes a
      /// new model of the same name; one whose feature window leaves the image is dropped.
      /// </summary>
      public void TransformImageAndInstances(Matrix2D matrix)
      {
        var set = Parent;
        var inverse = matrix.Invert();
        var centre = new Point2Dd((Image.Width - 1) / 2.0, (Image.Height - 1) / 2.0);
        var target = new Image(Image.Width, Image.Height, 1) { HasOverlayMask = true };
        var src = Image.Planes[0];
        var dst = target.Planes[0];
        for (int y = 0; y < Image.Height; y++)
          for (int x = 0; x < Image.Width; x++)
          {
            var s = inverse * (new Point2Dd(x, y) - centre) + centre;
            int x0 = (int)Math.Floor(s.X), y0 = (int)Math.Floor(s.Y);
            if (x0 < 0 || y0 < 0 || x0 + 1 >= Image.Width || y0 + 1 >= Image.Height)
            {
              dst.SetPixel(x, y, 1);
              continue;
            }
            double fx = s.X - x0, fy = s.Y - y0;
            double v = (src.GetPixel(x0, y0) * (1 - fx) + src.GetPixel(x0 + 1, y0) * fx) * (1 - fy)
              + (src.GetPixel(x0, y0 + 1) * (1 - fx) + src.GetPixel(x0 + 1, y0 + 1) * fx) * fy;
            long care = ((long)src.GetPixel((int)Math.Round(s.X), (int)Math.Round(s.Y))) & 1;
            dst.SetPixel(x, y, (((long)Math.Round(v)) & ~1L) | care);
          }
        var info = new ImageInfo(set, target);
        set._images.Add(info);
        set.IsModified = true;
        set.RaiseImageAdded(info);
        foreach (var inst in InstanceList.ToList())
        {
          var location = matrix * (inst.Location - centre) + centre;
          var model = inst.Model;
          if (!model.GetExtractableRect(info).Contains(location.Round()))
            continue;
          if (set.BestMatch(model, info, location, out var at) >= set.CorrelationThreshold)
          {
            info.InstanceList.Add(new InstanceInfo(info, model, at));
            set.RaiseInstanceAdded();
          }
          else
          {
            var newModel = new ModelInfo(set, model.Name, model.FeatureWindow) { AdvanceVector = matrix * model.AdvanceVector };
            set._models.Add(newModel);
            info.InstanceList.Add(new InstanceInfo(info, newModel, location.Round()));
            set.RaiseModelAdded();
          }
        }
      }
    }

    public partial class ModelInfo : TrainingSetObject
    {
      /// <summary>
      /// The model's reference point in the model's image (see <see cref="Image"/>). Moving it moves the
      /// feature window against the reference point and the locations of all instances with it.
      /// </summary>
      public Point2Dd Origin
      {
        get => new Point2Dd(-FeatureWindow.Left, -FeatureWindow.Top);
        set
        {
          var shift = (value - Origin).Round();
          if (shift.X == 0 && shift.Y == 0)
            return;
          var window = FeatureWindow;
          FeatureWindow = new Rect(window.Left - shift.X, window.Top - shift.Y, window.Right - shift.X, window.Bottom - shift.Y);
          foreach (var inst in Instances)
            inst.Location += shift;
          Parent.IsModified = true;
        }
      }

      /// <summary>
      /// The feature window of the model's first instance, cut from its image; don't-care pixels marked in
      /// it are marked in the training image too.
      /// </summary>
      public Image Image
      {
        get
        {
          var first = Instances.FirstOrDefault();
          if (first == null)
            return null;
          var at = first.Location.Round();
          var source = first.SourceImage.Image;
          var rect = Rect.Intersect(new Rect(at.X + FeatureWindow.Left, at.Y + FeatureWindow.Top, at.X + FeatureWindow.Right, at.Y + FeatureWindow.Bottom), source.Bounds);
          if (rect.IsEmpty)
            return null;
          var image = source.SubImage(rect);
          image.HasOverlayMask = true;
          image.PixelContentChanged += (s, e) =>
          {
            var from = image.Planes[0];
            var to = source.Planes[0];
            for (int y = 0; y < rect.Height; y++)
              for (int x = 0; x < rect.Width; x++)
                to.SetPixel(rect.Left + x, rect.Top + y, (((long)to.GetPixel(rect.Left + x, rect.Top + y)) & ~1L) | (((long)from.GetPixel(x, y)) & 1));
            source.NotifyPixelContentChanged();
          };
          return image;
        }
      }

      /// <summary>The positions in an image at which the feature window lies inside it.</summary>
      internal Rect GetExtractableRect(ImageInfo image)
        => new Rect(-FeatureWindow.Left, -FeatureWindow.Top, image.Image.Width - 1 - FeatureWindow.Right, image.Image.Height - 1 - FeatureWindow.Bottom);

      /// <summary>The area of an image in which instances of the model can be marked.</summary>
      public RectD GetExtractableArea(ImageInfo image) => GetExtractableRect(image);

      /// <summary>How far each edge of the feature window can go with all instances still inside their images.</summary>
      public void GetMaxFeatureWindow(out int maxLeft, out int maxTop, out int maxRight, out int maxBottom)
      {
        maxLeft = maxTop = int.MinValue;
        maxRight = maxBottom = int.MaxValue;
        foreach (var inst in Instances)
        {
          var at = inst.Location.Round();
          maxLeft = Math.Max(maxLeft, -at.X);
          maxTop = Math.Max(maxTop, -at.Y);
          maxRight = Math.Min(maxRight, inst.SourceImage.Image.Width - 1 - at.X);
          maxBottom = Math.Min(maxBottom, inst.SourceImage.Image.Height - 1 - at.Y);
        }
      }
    }

    public partial class InstanceInfo : TrainingSetObject
    {
      /// <summary>The feature window of the instance, cut from its image.</summary>
      public Image Image
      {
        get
        {
          var at = Location.Round();
          var window = Model.FeatureWindow;
          var rect = Rect.Intersect(new Rect(at.X + window.Left, at.Y + window.Top, at.X + window.Right, at.Y + window.Bottom), SourceImage.Image.Bounds);
          return rect.IsEmpty ? null : SourceImage.Image.SubImage(rect);
        }
      }
    }

    public partial class ImageCollection
    {
      public int IndexOf(ImageInfo image) => _set._images.IndexOf(image);

      /// <summary>Removes the image with its instances.</summary>
      public void Remove(ImageInfo image)
      {
        if (!_set._images.Contains(image))
          return;
        _set.RemoveInstances(image.InstanceList);
        _set._images.Remove(image);
        _set.IsModified = true;
        _set.ImageRemoved?.Invoke(_set, EventArgs.Empty);
      }
    }

    public partial class ModelCollection
    {
      public int IndexOf(ModelInfo model) => _set._models.IndexOf(model);

      /// <summary>The first model of the name.</summary>
      public ModelInfo this[string name] => _set._models.First(m => m.Name == name);

      /// <summary>Removes the model with its instances.</summary>
      public void Remove(ModelInfo model)
      {
        if (!_set._models.Contains(model))
          return;
        _set.RemoveInstances(model.Instances);
        if (_set._models.Remove(model))
          _set.ModelRemoved?.Invoke(_set, EventArgs.Empty);
        _set.IsModified = true;
      }

      /// <summary>Gives all models the same advance vector.</summary>
      public void SetGlobalAdvanceVector(Point2Dd advanceVector)
      {
        foreach (var m in _set._models)
          m.AdvanceVector = advanceVector;
        _set.IsModified = true;
      }
    }

    public partial class InstanceCollection
    {
      /// <summary>As Add, but null instead of an exception when the instance is refused.</summary>
      public InstanceInfo TryAdd(string modelName, bool real, ref Point2Dd location)
      {
        try
        {
          return Add(modelName, real, ref location);
        }
        catch (ArgumentException) { return null; }
        catch (InvalidOperationException) { return null; }
        catch (CvbException) { return null; }
      }

      public void Remove(InstanceInfo instance)
      {
        if (_image.InstanceList.Contains(instance))
          _image.Parent.RemoveInstances(new[] { instance });
      }
    }

    /// <summary>The instances of one model, over all images.</summary>
    public partial class ModelInstanceCollection : IEnumerable<InstanceInfo>
    {
      private readonly ModelInfo _model;
      internal ModelInstanceCollection(ModelInfo model) { _model = model; }

      private List<InstanceInfo> All => _model.Parent._images.SelectMany(i => i.InstanceList).Where(i => i.Model == _model).ToList();

      public int Count => All.Count;
      public InstanceInfo this[int index] => All[index];
      public int IndexOf(InstanceInfo instance) => All.IndexOf(instance);

      public void Remove(InstanceInfo instance)
      {
        if (instance.Model == _model)
          instance.SourceImage.Instances.Remove(instance);
      }

      public IEnumerator<InstanceInfo> GetEnumerator() => All.GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
  }
}
