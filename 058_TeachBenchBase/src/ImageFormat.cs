using System;
using System.Collections.Generic;
using System.Windows;

using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;



namespace TeachBench.Base
{
  /// <summary>
  /// Describes the formatted of an image</summary>
  public class ImageFormat
  {    
    #region Construction
    /// <summary>
    /// Initializes <see cref="ImageFormat"/> instance</summary>
    public ImageFormat()
      : this(default(System.Windows.Size), null)
    {      
    }

    /// <summary>
    /// Initializes <see cref="ImageFormat"/> instance</summary>
    /// <param name="size">
    /// The image size</param>
    /// <param name="planes">
    /// The planes</param>
    public ImageFormat(Size size, DataType[] planes)
    {
      Size = size;
      Planes = planes;
    }

    /// <summary>
    /// Initializes <see cref="ImageFormat"/> instance</summary>
    /// <param name="image">
    /// The image object</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="image"/> is <see langword="null"/>.</exception>
    public ImageFormat(Image image)
    {
      if (image == null)
        throw new ArgumentNullException("image");

      // The size is turned into a WPF Size, so a later comparison is done on double values.
      Size = image.Size.ToWpfSize();

      var planes = new List<DataType>();
      foreach (var plane in image.Planes)
        planes.Add(plane.DataType);
      Planes = planes.ToArray();
    }
    #endregion

    #region Properties
    /// <summary>
    /// The size (width by height) of the image</summary>
    public Size Size { get; set; }

    /// <summary>
    /// The verbose description of planes</summary>
    public DataType[] Planes { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// <c>Overrides</c> behavior of <see cref="Object.Equals"/></summary>
    public override bool Equals(object obj)
    {
      // This test also fails for null, so Equals(null) returns false.
      if (!(obj is ImageFormat))
        return false;

      // Uses the == operator, which this class does not overload, so it compares references.
      if (this == obj)
        return true;

      var objSize = (obj as ImageFormat);
      // Size is a value type, so its != compares width and height by value.
      if (objSize.Size != Size)
        return false;

      // either are null
      if (objSize.Planes == null && Planes == null)
        return true;

      if (objSize.Planes == null || Planes == null)
        return false;

      // dims not equal
      if (objSize.Planes.Length != Planes.Length)
        return false;

      // iterate over sizes
      for (int i = 0; i < objSize.Planes.Length; i++)
      {
        // Planes are compared one by one in order, so the same types in a different order count as
        // a different format.
        if (objSize.Planes[i] != Planes[i])
          return false;
      }

      return true;
    }

    /// <summary>
    /// <c>Overrides</c> behavior of <see cref="Object.GetHashCode"/></summary>
    public override int GetHashCode()
    {
      // The hash comes from the size and the number of planes, so objects that are Equal give
      // the same hash.
      return Size.GetHashCode() ^ (Planes == null ? 0 : Planes.Length);
    }
    #endregion

    #region Static
    /// <summary>
    /// Provides a unique <see cref="ImageFormat"/> object that describes an empty format</summary>
    public static readonly ImageFormat None = new ImageFormat(System.Windows.Size.Empty, null);
    #endregion
  } // class ImageFormat
} // namespace TeachBench.Base
