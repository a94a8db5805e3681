using Stemmer.Cvb;
using System;
using System.Linq;

namespace TeachBench.Base {
	/// <summary>
	/// Provides several common properties for all point cloud types.
	/// </summary>
	public abstract class PointCloudFormat {
		/// <summary>
		/// Creates a new <see cref="PointCloudFormat"/> from a point cloud, obtaining
		/// the common properties from it.
		/// </summary>
		/// <param name="cloud">Point cloud.</param>
		/// <returns>Matching point cloud format instance.</returns>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="cloud"/> is null.
		/// </exception>
		public static PointCloudFormat FromPointCloud(PointCloud cloud) {
			if (cloud == null)
				throw new ArgumentNullException(nameof(cloud));
			// Dense clouds get their own format type; every other cloud is assumed to be sparse.
			DensePointCloud density = cloud as DensePointCloud;
			if (density != null)
				return new DensePointCloudFormat(density);

			// This cast throws InvalidCastException for a cloud that is neither dense nor sparse,
			// instead of returning null.
			return new SparsePointCloudFormat((SparsePointCloud)cloud);
		}

		/// <summary>
		/// Gets or sets the number of points in the point cloud.
		/// </summary>
		public long NumPoints { get; set; }

		/// <summary>
		/// Gets or sets the layout of the point cloud.
		/// </summary>
		public PointCloudLayout Layout { get; set; }

		/// <summary>
		/// Gets or sets the data type of the point cloud.
		/// </summary>
		public DataType DataType { get; set; }

		/// <summary>
		/// Gets or sets the bounding box of the point cloud.
		/// </summary>
		public Cuboid BoundingBox { get; set; }

		/// <summary>
		/// Gets or sets the planes of the point cloud.
		/// </summary>
		public PointCloudPlaneInfo[] Planes { get; set; }

		/// <summary>
		/// Reads the common point cloud properties of a <see cref="PointCloud"/>.
		/// </summary>
		/// <param name="cloud">Point cloud to read.</param>
		protected PointCloudFormat(PointCloud cloud)
			: this(cloud.NumPoints, cloud.Layout, cloud.DataType, cloud.CalculateBoundingBox(),
				   cloud.Planes.Select(p => new PointCloudPlaneInfo(p.Role, p.DataType)).ToArray()) {
		}

		/// <summary>
		/// Gets the point cloud properties using the provided information.
		/// </summary>
		/// <param name="numPoints">Number of points in the point cloud.</param>
		/// <param name="layout">Layout of the point cloud.</param>
		/// <param name="dataType">Data type of the point cloud.</param>
		/// <param name="boundingBox">Bounding box of the point cloud.</param>
		/// <param name="planes">Planes of the point cloud.</param>
		/// <exception cref="ArgumentNullException">
		/// Thrown if <paramref name="planes"/> is null.
		/// </exception>
		protected PointCloudFormat(long numPoints, PointCloudLayout layout, DataType dataType, Cuboid boundingBox, PointCloudPlaneInfo[] planes) {
			// Planes must not be null, but an empty array is accepted for a cloud without planes.
			if (planes == null)
				throw new ArgumentNullException(nameof(planes));
			// The properties are a snapshot taken at construction time and are not updated if the
			// cloud changes later.
			NumPoints = numPoints;
			Layout = layout;
			DataType = dataType;
			BoundingBox = boundingBox;
			Planes = planes;
		}
	}
}
