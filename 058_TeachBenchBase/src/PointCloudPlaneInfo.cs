using Stemmer.Cvb;

namespace TeachBench.Base {
	/// <summary>
	/// Information about a <see cref="PointCloud"/> plane.
	/// </summary>
	public struct PointCloudPlaneInfo {
		/// <inheritdoc cref="Plane.Role"/>
		public PlaneRole Role { get; set; }
		/// <inheritdoc cref="Plane.DataType"/>
		public DataType DataType { get; set; }
		
		/// <summary>
		/// Returns the plane information for a specified <see cref="Plane"/>.
		/// </summary>
		/// <param name="role"><see cref="Plane.Role"/></param>
		/// <param name="dataType"><see cref="Plane.DataType"/></param>
		public PointCloudPlaneInfo(PlaneRole role, DataType dataType) {
			// This is a value-type copy of a plane's role and data type, so it holds no reference
			// to the plane or its cloud.
			Role = role;
			DataType = dataType;
		}
	}
}
