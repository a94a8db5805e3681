// Stand-in for HelixToolkit.Wpf.SharpDX: geometries, collections, materials, text and the
// builders that fill them, computed from their inputs.
using System;
using System.Collections.Generic;
using System.Linq;
using SharpDX;

namespace HelixToolkit.Wpf.SharpDX
{
    public class Vector3Collection : List<Vector3>
    {
        public Vector3Collection() { }
        public Vector3Collection(IEnumerable<Vector3> items) : base(items) { }
    }

    public class IntCollection : List<int>
    {
        public IntCollection() { }
        public IntCollection(IEnumerable<int> items) : base(items) { }
    }

    public class Color4Collection : List<Color4>
    {
        public Color4Collection() { }
        public Color4Collection(IEnumerable<Color4> items) : base(items) { }
    }

    /// <summary>An axis-aligned box with its sizes; converts to and from SharpDX's box.</summary>
    public struct BoundingBoxExtent
    {
        public BoundingBoxExtent(Vector3 minimum, Vector3 maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public Vector3 Minimum { get; }
        public Vector3 Maximum { get; }
        public Vector3 Center => (Minimum + Maximum) / 2;
        public float Width => Maximum.X - Minimum.X;
        public float Height => Maximum.Y - Minimum.Y;
        public float Depth => Maximum.Z - Minimum.Z;
        public Vector3[] GetCorners() => ((BoundingBox)this).GetCorners();

        public static implicit operator BoundingBox(BoundingBoxExtent box) => new BoundingBox(box.Minimum, box.Maximum);
        public static implicit operator BoundingBoxExtent(BoundingBox box) => new BoundingBoxExtent(box.Minimum, box.Maximum);
    }

    /// <summary>Positions, indices and colours of a model; the bounds follow the positions.</summary>
    public abstract class Geometry3D
    {
        public Vector3Collection Positions { get; set; }
        public IntCollection Indices { get; set; }
        public Color4Collection Colors { get; set; }

        public BoundingBoxExtent Bound => Positions == null || Positions.Count == 0
            ? new BoundingBox()
            : BoundingBox.FromPoints(Positions.ToArray());

        public BoundingSphere BoundingSphere => Positions == null || Positions.Count == 0
            ? new BoundingSphere()
            : BoundingSphere.FromPoints(Positions.ToArray());
    }

    public class PointGeometry3D : Geometry3D { }

    /// <summary>Line segments: each pair of indices is one line.</summary>
    public class LineGeometry3D : Geometry3D { }

    /// <summary>Triangles: each three indices are one triangle.</summary>
    public class MeshGeometry3D : Geometry3D
    {
        public Vector3Collection Normals { get; set; }
    }

    public class TextInfo
    {
        public TextInfo() { }

        public TextInfo(string text, Vector3 origin)
        {
            Text = text;
            Origin = origin;
        }

        public string Text { get; set; }
        public Vector3 Origin { get; set; }
        public Color4 Foreground { get; set; } = Color.Black;
        public float Scale { get; set; } = 1;
    }

    /// <summary>Texts placed at points in space.</summary>
    public class BillboardText3D : Geometry3D
    {
        public List<TextInfo> TextInfo { get; } = new List<TextInfo>();
    }

    public abstract class Material { }

    public class PhongMaterial : Material
    {
        public Color4 DiffuseColor { get; set; }
        public Color4 AmbientColor { get; set; }
        public Color4 SpecularColor { get; set; }
    }

    public class DiffuseMaterial : Material
    {
        public Color4 DiffuseColor { get; set; }
    }

    /// <summary>Ready-made materials; each read gives a new material, so changing one changes no other.</summary>
    public static class PhongMaterials
    {
        public static PhongMaterial Red => new PhongMaterial { DiffuseColor = Color.Red, AmbientColor = new Color4(0.1f, 0, 0, 1) };
    }

    /// <summary>Collects line segments.</summary>
    public class LineBuilder
    {
        private readonly Vector3Collection _positions = new Vector3Collection();

        public void AddLine(Vector3 p0, Vector3 p1)
        {
            _positions.Add(p0);
            _positions.Add(p1);
        }

        public LineGeometry3D ToLineGeometry3D(bool unshareVertices = false)
        {
            return new LineGeometry3D
            {
                Positions = new Vector3Collection(_positions),
                Indices = new IntCollection(Enumerable.Range(0, _positions.Count)),
            };
        }
    }

    /// <summary>Collects triangles of simple solids.</summary>
    public class MeshBuilder
    {
        private readonly Vector3Collection _positions = new Vector3Collection();
        private readonly IntCollection _indices = new IntCollection();

        private void AddTriangle(Vector3 a, Vector3 b, Vector3 c)
        {
            _indices.Add(_positions.Count); _positions.Add(a);
            _indices.Add(_positions.Count); _positions.Add(b);
            _indices.Add(_positions.Count); _positions.Add(c);
        }

        private void AddQuad(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            AddTriangle(a, b, c);
            AddTriangle(a, c, d);
        }

        /// <summary>An axis-aligned box around a centre.</summary>
        public void AddBox(Vector3 center, double xlength, double ylength, double zlength)
        {
            var h = new Vector3((float)xlength / 2, (float)ylength / 2, (float)zlength / 2);
            Vector3 P(float x, float y, float z) => center + new Vector3(x * h.X, y * h.Y, z * h.Z);
            AddQuad(P(-1, -1, 1), P(1, -1, 1), P(1, 1, 1), P(-1, 1, 1));
            AddQuad(P(-1, 1, -1), P(1, 1, -1), P(1, -1, -1), P(-1, -1, -1));
            AddQuad(P(-1, -1, -1), P(1, -1, -1), P(1, -1, 1), P(-1, -1, 1));
            AddQuad(P(1, 1, -1), P(-1, 1, -1), P(-1, 1, 1), P(1, 1, 1));
            AddQuad(P(-1, 1, -1), P(-1, -1, -1), P(-1, -1, 1), P(-1, 1, 1));
            AddQuad(P(1, -1, -1), P(1, 1, -1), P(1, 1, 1), P(1, -1, 1));
        }

        /// <summary>A square pyramid standing on its base, the base centred on the point.</summary>
        public void AddPyramid(Vector3 center, double sideLength, double height, bool closeBase)
        {
            float s = (float)sideLength / 2;
            var top = center + new Vector3(0, 0, (float)height);
            var p1 = center + new Vector3(-s, -s, 0);
            var p2 = center + new Vector3(s, -s, 0);
            var p3 = center + new Vector3(s, s, 0);
            var p4 = center + new Vector3(-s, s, 0);
            AddTriangle(p1, p2, top);
            AddTriangle(p2, p3, top);
            AddTriangle(p3, p4, top);
            AddTriangle(p4, p1, top);
            if (closeBase)
                AddQuad(p4, p3, p2, p1);
        }

        public MeshGeometry3D ToMeshGeometry3D()
        {
            var mesh = new MeshGeometry3D { Positions = new Vector3Collection(_positions), Indices = new IntCollection(_indices) };
            mesh.Normals = MeshGeometryHelper.CalculateNormals(mesh);
            return mesh;
        }
    }

    public static class MeshGeometryHelper
    {
        /// <summary>Per-vertex normals: the normalised sum of the normals of the triangles at each vertex.</summary>
        public static Vector3Collection CalculateNormals(MeshGeometry3D mesh)
        {
            var normals = new Vector3[mesh.Positions.Count];
            for (int t = 0; t + 2 < mesh.Indices.Count; t += 3)
            {
                int i0 = mesh.Indices[t], i1 = mesh.Indices[t + 1], i2 = mesh.Indices[t + 2];
                var n = Vector3.Cross(mesh.Positions[i1] - mesh.Positions[i0], mesh.Positions[i2] - mesh.Positions[i0]);
                normals[i0] += n;
                normals[i1] += n;
                normals[i2] += n;
            }
            for (int i = 0; i < normals.Length; i++)
                normals[i].Normalize();
            return new Vector3Collection(normals);
        }
    }
}
