using System;
using System.Linq;
using System.Reflection;
using Stemmer.Cvb;
using TeachBench.DNC.Models;
using Xunit;

// The module's views need WPF, which Mono lacks; the CAD model that New and Load wrap a mesh in
// loads without it. Sample generation, teaching and the models of loaded projects go through the
// host's native libraries (CVDNCLib), which are not here.
namespace Tests.TeachBenchDNC
{
    public class HelixCADModelTests
    {
        /// <summary>A mesh of the given corners and polygons (the stand-in reads only triangle files).</summary>
        private static Mesh<Point3Df> Mesh(Point3Df[] points, int[][] polygons)
            => (Mesh<Point3Df>)typeof(Mesh<Point3Df>).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(Point3Df[]), typeof(int[][]) }, null).Invoke(new object[] { points, polygons });

        [Fact]
        public void EveryCornerOfAPolygonGoesIntoTheTriangles()
        {
            var points = new[] { new Point3Df(0, 0, 0), new Point3Df(10, 0, 0), new Point3Df(10, 10, 0), new Point3Df(0, 10, 0), new Point3Df(-5, 5, 0) };
            var model = new HelixCADModel(Mesh(points, new[] { new[] { 0, 1, 2, 3, 4 }, new[] { 0, 1, 2 } }));

            var indices = ((HelixToolkit.Wpf.SharpDX.MeshGeometry3D)model.Mesh).Indices.ToArray();

            Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 0, 3, 4, 0, 1, 2 }, indices);
        }
    }
}
