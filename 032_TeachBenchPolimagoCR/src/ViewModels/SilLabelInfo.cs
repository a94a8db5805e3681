using System;
using Stemmer.Cvb;
using Stemmer.Cvb.SampleDatabase;
using TeachBench.Base.Attributes;

namespace TeachBench.PolimagoCR.ViewModels
{
  /// <summary>
  /// Applies for the class of an image.
  /// </summary>
  public class SilLabelInfo
  {
    /// <summary>
    /// Exactly one of _cls and _val is set, depending on the constructor used; the other stays
    /// null, and every member below branches on which one it is.
    /// </summary>
    private SampleClassificationImageList.ImageClassificationLabelInfo _cls;
    private SampleRegressionImageList.ImageRegressionLabelInfo _val;

    /// <summary>
    /// Creates an instance of SilLabelInfo based on a classification label
    /// </summary>
    /// <param name="cls">The classification label</param>
    /// <param name="vm">The associated SilViewModel</param>
    public SilLabelInfo(SampleClassificationImageList.ImageClassificationLabelInfo cls, SilViewModel vm)
    {
      _cls = cls;
      this.Samples = cls.Samples;
      this.ViewModel = vm;
    }

    /// <summary>
    /// Creates an instance of SilLabelInfo based on a regression label
    /// </summary>
    /// <param name="val">The regression label</param>
    /// <param name="vm">The associated SilViewModel</param>
    public SilLabelInfo(SampleRegressionImageList.ImageRegressionLabelInfo val, SilViewModel vm)
    {
      _val = val;
      this.Samples = val.Samples;
      this.ViewModel = vm;
    }

    /// <summary>
    /// Gets the associated SilViewModel object
    /// </summary>
    public SilViewModel ViewModel { get; private set; }

    /// <summary>
    /// Gets the image collection within this label.
    /// </summary>
    public SampleImageList.ImageCollection Samples { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether this class instance has
    /// been excluded from the project.
    /// </summary>
    public bool IsExcluded
    {
      // Regression labels always report false, so a getter bound to the UI never throws.
      get { return (_cls != null) && _cls.IsExcluded; }
      set
      {
        // Setting the flag is refused for regression labels because only classification labels can
        // be excluded.
        if (_cls == null)
          throw new InvalidOperationException("Not allowed on Regression labels");
        var p = _cls.ParentList;
        _cls.IsExcluded = value;
        // Without a view model the exclusion still takes effect, but the project is not marked
        // dirty.
        if (ViewModel != null)
          ViewModel.Project?.SetDirtyFlag();
      }

    }

    /// <summary>
    /// Gets the label
    /// </summary>
    public string Label
    {
      get
      {
        if (_cls != null)
          return _cls.ToString();
        if (_val != null)
          return _val.ToString();
        return String.Empty;
      }
    }

    /// <summary>
    /// Gets the value label
    /// </summary>
    public float[] Value
    {
      get
      {
        // Returns null for classification labels, so callers can tell the two label kinds apart.
        if (!IsRegressionLabel)
          return null;
        // Reads the current list of the project, not the wrapped label, and casts it to a
        // regression list, so it relies on that list being the one that owns this label; otherwise
        // the cast yields null and this throws.
        return ((ViewModel.Project.CurrentSil as SampleRegressionImageList).Values)[Index].Label;
      }
    }

    /// <summary>
    /// Gets the index of this class within the its parent class list.
    /// </summary>
    public int Index
    {
      get
      {
        if (_cls != null)
          return _cls.Index;
        if (_val != null)
          return _val.Index;
        // -1 is only reachable if neither label was set, which neither constructor allows unless
        // it is given null.
        return -1;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a classification label.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is a classification label; otherwise, <c>false</c>.
    /// </value>
    public bool IsClassificationLabel
    {
      get
      {
        return _cls != null;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a regression label.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is a regression label; otherwise, <c>false</c>.
    /// </value>
    public bool IsRegressionLabel
    {
      get
      {
        return _val != null;
      }
    }

    /// <summary>
    /// Adds a sample
    /// </summary>
    /// <param name="img">The image</param>
    /// <param name="pt">The origin (fringe) position of the feature window at which the image was sampled.</param>
    public void Add(Image img, Point2D pt)
    {
      // Samples are added with the default extraction mode; with neither label set the call does
      // nothing.
      if (_cls != null)
        _cls.Add(img, pt, default(SampleExtractionMode));
      else if (_val != null)
        _val.Add(img, pt, default(SampleExtractionMode));
    }
  }
}
