using Stemmer.Cvb;
using System;



namespace TeachBench.Base
{
  /// <summary>
  /// Defines a <see cref="PointCloudFormat"/> for dense <see cref="PointCloud"/> objects</summary>
  public class DensePointCloudFormat : PointCloudFormat
  {
    #region Construction
    /// <summary>
    /// Initializes <see cref="DensePointCloudFormat"/> instance</summary>
    /// <param name="cloud">
    /// The cloud object</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="cloud"/> is <see langword="null"/>.</exception>
    public DensePointCloudFormat(DensePointCloud cloud) :
      base(cloud)
    {
      // Throws a NullReferenceException here if the base constructor accepts a null cloud.
      LatticeSize = cloud.LatticeSize;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Retrieves or sets the lattice size</summary>
    public Size2D LatticeSize { get; set; }
    #endregion
  } // class DensePointCloudFormat
} // namespace TeachBench.Base
