using Stemmer.Cvb;

namespace TeachBench.Base {
	/// <summary>
	/// Provides a short format for displaying <see cref="SparsePointCloud"/>
	/// properties.
	/// </summary>
	public class SparsePointCloudFormat : PointCloudFormat {
		/// <summary>
		/// Reads the properties of a <see cref="SparsePointCloud"/>
		/// </summary>
		/// <param name="cloud">Point cloud to read.</param>
		public SparsePointCloudFormat(SparsePointCloud cloud) : base(cloud) {
		}
	}
}
