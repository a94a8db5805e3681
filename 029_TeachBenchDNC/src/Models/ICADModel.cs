/*
 * Exposes a model's render mesh, typed as object, and its CVB source mesh.
 */
using Stemmer.Cvb;

namespace TeachBench.DNC.Models
{
	public interface ICADModel
	{
		object Mesh { get; }

		Mesh<Point3Df> CvbMesh { get; }
	}
}
