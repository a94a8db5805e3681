using Stemmer.Cvb;
using Stemmer.Cvb.SampleDatabase;
using System;
using System.Text;
using TeachBench.Base;
using TeachBench.Base.Attributes;

namespace TeachBench.PolimagoCR.ViewModels
{
  /// <summary>
  /// Viewmodel for the properties of a sample image list.
  /// </summary>
  public class SilPropertiesViewModel
  {
    /// <summary>
    /// Bound in the constructor to the project's SetDirtyFlag, so a comment edit flags the project
    /// as changed without this class holding the project itself.
    /// </summary>
    private delegate void DirtySetter();

    /// <summary>
    /// Captured once at construction: if the project later switches to another sample list, this
    /// instance still reads and writes the list that was current when it was built.
    /// </summary>
    private SampleImageList _sil;
    private DirtySetter _setDirty;

    /// <summary>
    /// Throws if silVM or its Project is null, because both are dereferenced here without checks.
    /// </summary>
    public SilPropertiesViewModel(SilViewModel silVM)
    {
      _sil = silVM.Project.CurrentSil;
      _setDirty = silVM.Project.SetDirtyFlag;
    }

    /// <summary>
    /// Gets or sets the comment
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Miscellaneous")]
    [LocalizedDisplayName("PolimagoCR_PropsName_Comment")]
    [LocalizedDescription("PolimagoCR_PropsDesc_Comment")]
    public string Comment
    {
      get { return _sil.Comment; }
      set
      {
        // A null comment is stored as an empty string, so clearing the field and assigning null
        // count as the same value and do not differ in the comparison below.
        if (value == null) value = string.Empty;
        // Only a real change marks the project dirty; reassigning the same text leaves the flag
        // alone.
        if (value != _sil.Comment)
        {
          _sil.Comment = value;
          // The null-conditional call is only a guard; the constructor always assigns the
          // delegate.
          _setDirty?.Invoke();
        }
      }
    }

    /// <summary>
    /// Gets the SIL creation date and time
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Miscellaneous")]
    [LocalizedDisplayName("PolimagoCR_PropsName_CreationDate")]
    [LocalizedDescription("PolimagoCR_PropsDesc_CreationDate")]
    public DateTime CreationDate
    {
      get { return _sil.CreationDate; }
    }

    /// <summary>
    /// Gets the SIL modification date and time
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Miscellaneous")]
    [LocalizedDisplayName("PolimagoCR_PropsName_ModificationDate")]
    [LocalizedDescription("PolimagoCR_PropsDesc_ModificationDate")]
    public DateTime ModificationDate
    {
      get { return _sil.ModificationDate; }
    }

    /// <summary>
    /// Gets the size of SIL sample images in pixels.
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Geometry")]
    [LocalizedDisplayName("PolimagoCR_PropsName_ImageSize")]
    [LocalizedDescription("PolimagoCR_PropsDesc_ImageSize")]
    public Size2D ImageSize
    {
      get { return _sil.ImageSize; }
    }

    /// <summary>
    /// Gets the image dimensionality of the sample images.
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Geometry")]
    [LocalizedDisplayName("PolimagoCR_PropsName_ImageDimension")]
    [LocalizedDescription("PolimagoCR_PropsDesc_ImageDimension")]
    public int ImageDimension
    {
      get { return _sil.ImageDimension; }
    }

    /// <summary>
    /// Gets the image data type of the sample images.
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Geometry")]
    [LocalizedDisplayName("PolimagoCR_PropsName_ImageDatatype")]
    [LocalizedDescription("PolimagoCR_PropsDesc_ImageDatatype")]
    public string ImageDataType
    {
      get { return _sil.ImageDataType.ToString(); }
    }

    /// <summary>
    /// Gets the type of labels for the sample list.
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Miscellaneous")]
    [LocalizedDisplayName("PolimagoCR_PropsName_Labeltype")]
    [LocalizedDescription("PolimagoCR_PropsDesc_Labeltype")]
    public string LabelType
    {
      get
      {
        // Classification is tested first, and any other list type is shown as "?" instead of
        // throwing.
        if (_sil is SampleClassificationImageList)
          return Localization.GetString("PolimagoCR_PropsValue_Labeltype_String");
        if (_sil is SampleRegressionImageList)
          return String.Format(Localization.GetString("PolimagoCR_PropsValue_Labeltype_Vector"), (_sil as SampleRegressionImageList).RegressionDimension);
        return "?";
      }
    }

    /// <summary>
    /// Gets a string describing the size of fringes in pixel.
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Geometry")]
    [LocalizedDisplayName("PolimagoCR_PropsName_Fringes")]
    [LocalizedDescription("PolimagoCR_PropsDesc_Fringes")]
    public string Fringes
    {
      get
      {
        return _sil.Fringes.ToString();
      }
    }

    /// <summary>
    /// Gets the size of the "Feature Window" of the CLR.
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Geometry")]
    [LocalizedDisplayName("PolimagoCR_PropsName_FeatureWindowSize")]
    [LocalizedDescription("PolimagoCR_PropsDesc_FeatureWindowSize")]
    public Size2D FeatureWindowSize
    {
      get { return _sil.FeatureWindowSize; }
    }

    /// <summary>
    /// Gets the origin of the "Feature Window" of the CLR.
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Geometry")]
    [LocalizedDisplayName("PolimagoCR_PropsName_FeatureWindowOrigin")]
    [LocalizedDescription("PolimagoCR_PropsDesc_FeatureWindowOrigin")]
    public Point2D FeatureWindowOrigin
    {
      get { return _sil.FeatureWindowOrigin; }
    }

    /// <summary>
    /// Gets the location of the "Feature Window" of the CLR.
    /// </summary>
    [LocalizedCategory("PolimagoCR_PropsCategory_Geometry")]
    [LocalizedDisplayName("PolimagoCR_PropsName_FeatureWindowLocation")]
    [LocalizedDescription("PolimagoCR_PropsDesc_FeatureWindowLocation")]
    public Point2D FeatureWindowLocation
    {
      get { return _sil.FeatureWindowLocation; }
    }

    [LocalizedCategory("PolimagoCR_PropsCategory_Statistics")]
    [LocalizedDisplayName("PolimagoCR_PropsName_AverageSamplesPerClass")]
    [LocalizedDescription("PolimagoCR_PropsDesc_AverageSamplesPerClass")]
    public string AverageSampleCount
    {
      // Fixed three decimals, so an average of 12.5 samples per class is shown as "12.500".
      get { return _sil.AverageSampleCount.ToString("F3"); }
    }

    [LocalizedCategory("PolimagoCR_PropsCategory_Statistics")]
    [LocalizedDisplayName("PolimagoCR_PropsName_MaxSamplesPerClass")]
    [LocalizedDescription("PolimagoCR_PropsDesc_MaxSamplesPerClass")]
    public int MaxSamplesPerClass
    {
      get { return _sil.MaxSampleCount; }
    }

    [LocalizedCategory("PolimagoCR_PropsCategory_Statistics")]
    [LocalizedDisplayName("PolimagoCR_PropsName_MinSamplesPerClass")]
    [LocalizedDescription("PolimagoCR_PropsDesc_MinSamplesPerClass")]
    public int MinSamplesPerClass
    {
      get { return _sil.MinSampleCount; }
    }

    [LocalizedCategory("PolimagoCR_PropsCategory_Statistics")]
    [LocalizedDisplayName("PolimagoCR_PropsName_NumClasses")]
    [LocalizedDescription("PolimagoCR_PropsDesc_NumClasses")]
    public int NumClasses
    {
      get { return _sil.NumClasses; }
    }

    [LocalizedCategory("PolimagoCR_PropsCategory_Statistics")]
    [LocalizedDisplayName("PolimagoCR_PropsName_NumSamples")]
    [LocalizedDescription("PolimagoCR_PropsDesc_NumSamples")]
    public int NumSamples
    {
      get { return _sil.NumSamples; }
    }
  }
}
