using Stemmer.Cvb;
using System;

namespace TeachBench.Base {
	/// <summary>
	/// Immutable holder for a mesh and its pose and score; only the mesh is checked for null, while
	/// value-type members take whatever the caller passes.
	/// </summary>
	public class Overlay3D {
		/// <summary>
		/// Returns the mesh associated with this 3D overlay object.
		/// </summary>
		public Mesh<Point3Df> Mesh { get; }

		/// <summary>
		/// Returns the position of the object.
		/// </summary>
		public Point3Dd Position { get; }

		/// <summary>
		/// Returns the angle of the object.
		/// </summary>
		public Angle Theta { get; }

		/// <summary>
		/// Returns the rotation vector of the object.
		/// </summary>
		public Point3Dd RotationVector { get; }

		/// <summary>
		/// Returns the score of the object.
		/// </summary>
		public double Score { get; }

		/// <summary>
		/// Creates a new TeachBench 3D overlay object.
		/// </summary>
		/// <param name="mesh">Mesh to display</param>
		/// <param name="position">Position of object</param>
		/// <param name="theta">Angle of object</param>
		/// <param name="rotationVector">Rotation vector of the object.</param>
		/// <param name="score">Score of the object.</param>
		public Overlay3D(Mesh<Point3Df> mesh, Point3Dd position, Angle theta, Point3Dd rotationVector, double score) {
			// A null mesh is rejected here, so consumers can use Mesh without a null check.
			Mesh = mesh ?? throw new ArgumentNullException(nameof(mesh));
			Position = position;
			Theta = theta;
			RotationVector = rotationVector;
			Score = score;
		}
	}
}
