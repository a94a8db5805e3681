/*
 * Converts a CVB mesh of float points into a Helix SharpDX mesh that can be rendered, and keeps
 * the CVB mesh beside it. The constructor copies each point into a position and turns each polygon
 * into triangle indices. It then computes normals from the finished positions and indices, so that
 * step must come last. Disposing releases the CVB mesh and drops the Helix mesh, after which Mesh
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stemmer.Cvb;
using HelixToolkit.Wpf.SharpDX;

namespace TeachBench.DNC.Models
{
	public class HelixCADModel : ICADModel, IDisposable
	{
		MeshGeometry3D _mesh;
		public object Mesh => _mesh;
		public Mesh<Point3Df> CvbMesh { get; }

		public static HelixCADModel FromFile(string file)
		{
			if (string.IsNullOrEmpty(file))
				throw new ArgumentNullException(nameof(file));

			return new HelixCADModel(Mesh<Point3Df>.FromFile(file));
		}

		public HelixCADModel(Mesh<Point3Df> mesh)
		{
			this.CvbMesh = mesh ?? throw new ArgumentNullException(nameof(mesh));

			var positions = new Vector3Collection(CvbMesh.TryGetPointsAs<Point3Df>().Select(p => new SharpDX.Vector3(p.X, p.Y, p.Z)));
			var indices = new IntCollection();
			foreach (var p in CvbMesh.GetPolygonIndices())
			{
				// Each polygon is split into a fan of triangles from its first corner, so quads and
				// larger polygons keep all their corners.
				var corners = p.ToList();
				// The loop runs Count - 2 times: a quad with corners 0,1,2,3 gives the triangles
				// (0,1,2) and (0,2,3). A polygon with fewer than three corners adds no indices.
				for (int i = 1; i + 1 < corners.Count; i++)
				{
					indices.Add(corners[0]);
					indices.Add(corners[i]);
					indices.Add(corners[i + 1]);
				}
			}

			_mesh = new MeshGeometry3D { Positions = positions, Indices = indices };
			_mesh.Normals = MeshGeometryHelper.CalculateNormals(_mesh);
		}

		#region IDisposable Support
		private bool _disposedValue = false;


		/// <summary>
		/// Only an explicit Dispose call releases CvbMesh. The finalizer path just clears the Helix
		/// reference, and the flag makes any repeated call do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					CvbMesh.Dispose();
				}

				_mesh = null;
				_disposedValue = true;
			}
		}
		
		~HelixCADModel()
		{
		   Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
