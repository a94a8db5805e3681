// Stand-in for HelixToolkit.Wpf.SharpDX's viewport and scene elements. The viewport is a plain
// renderer: it projects points, lines, mesh edges and texts along the camera's look direction and
// draws them flat, fitted to the view by ZoomExtents; a click on a mesh raises its Mouse3DDown.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using SharpDX;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

[assembly: XmlnsDefinition("http://helix-toolkit.org/wpf/SharpDX", "HelixToolkit.Wpf.SharpDX")]
[assembly: XmlnsPrefix("http://helix-toolkit.org/wpf/SharpDX", "hx")]

namespace HelixToolkit.Wpf.SharpDX
{
    /// <summary>Holds the render resources of a viewport; nothing is allocated by this stand-in.</summary>
    public partial class EffectsManager : IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, while the HelixToolkit EffectsManager releases the
        /// Direct3D device and render resources it holds.
        /// </summary>
        public void Dispose() { }
    }

    public class DefaultEffectsManager : EffectsManager { }

    public abstract class Camera : DependencyObject { }

    public abstract class ProjectionCamera : Camera
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position", typeof(Point3D), typeof(ProjectionCamera), new PropertyMetadata(new Point3D(0, 0, 5)));
        public static readonly DependencyProperty LookDirectionProperty = DependencyProperty.Register(
            "LookDirection", typeof(Vector3D), typeof(ProjectionCamera), new PropertyMetadata(new Vector3D(0, 0, -5)));
        public static readonly DependencyProperty UpDirectionProperty = DependencyProperty.Register(
            "UpDirection", typeof(Vector3D), typeof(ProjectionCamera), new PropertyMetadata(new Vector3D(0, 1, 0)));
        public static readonly DependencyProperty FarPlaneDistanceProperty = DependencyProperty.Register(
            "FarPlaneDistance", typeof(double), typeof(ProjectionCamera), new PropertyMetadata(1e3));

        public Point3D Position { get => (Point3D)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public Vector3D LookDirection { get => (Vector3D)GetValue(LookDirectionProperty); set => SetValue(LookDirectionProperty, value); }
        public Vector3D UpDirection { get => (Vector3D)GetValue(UpDirectionProperty); set => SetValue(UpDirectionProperty, value); }
        public double FarPlaneDistance { get => (double)GetValue(FarPlaneDistanceProperty); set => SetValue(FarPlaneDistanceProperty, value); }
    }

    public class PerspectiveCamera : ProjectionCamera { }

    public class MouseDown3DEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Only the click position is carried here, while the Helix event arguments also carry the
        /// hit test result and the viewport.
        /// </summary>
        public MouseDown3DEventArgs(object source, Point position) : base(Element3D.MouseDown3DEvent, source)
        {
            Position = position;
        }

        public Point Position { get; private set; }
    }

    /// <summary>An element of the scene.</summary>
    public abstract class Element3D : FrameworkElement, IDisposable
    {
        public static readonly RoutedEvent MouseDown3DEvent = EventManager.RegisterRoutedEvent(
            "Mouse3DDown", RoutingStrategy.Bubble, typeof(EventHandler<MouseDown3DEventArgs>), typeof(Element3D));

        public static readonly DependencyProperty TransformProperty = DependencyProperty.Register(
            "Transform", typeof(Transform3D), typeof(Element3D), new PropertyMetadata(Transform3D.Identity));

        public Transform3D Transform { get => (Transform3D)GetValue(TransformProperty); set => SetValue(TransformProperty, value); }

        public event EventHandler<MouseDown3DEventArgs> Mouse3DDown
        {
            add { AddHandler(MouseDown3DEvent, value); }
            remove { RemoveHandler(MouseDown3DEvent, value); }
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            // Disposing only sets the flag, which makes Flatten skip the element from then on; the
            // Helix element also releases its render resources.
            IsDisposed = true;
        }
    }

    public abstract class GeometryModel3D : Element3D
    {
        public static readonly DependencyProperty GeometryProperty = DependencyProperty.Register(
            "Geometry", typeof(Geometry3D), typeof(GeometryModel3D), new PropertyMetadata(null));

        public static readonly DependencyProperty DepthBiasProperty = DependencyProperty.Register(
            "DepthBias", typeof(int), typeof(GeometryModel3D), new PropertyMetadata(0));

        public Geometry3D Geometry { get => (Geometry3D)GetValue(GeometryProperty); set => SetValue(GeometryProperty, value); }
        public int DepthBias { get => (int)GetValue(DepthBiasProperty); set => SetValue(DepthBiasProperty, value); }

        /// <summary>The bounds of the geometry.</summary>
        public BoundingBoxExtent Bounds => Geometry?.Bound ?? new BoundingBoxExtent();
    }

    public class PointGeometryModel3D : GeometryModel3D
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(PointGeometryModel3D), new PropertyMetadata(Colors.Black));
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
            "Size", typeof(Size), typeof(PointGeometryModel3D), new PropertyMetadata(new Size(1, 1)));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public Size Size { get => (Size)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
    }

    public class LineGeometryModel3D : GeometryModel3D
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(LineGeometryModel3D), new PropertyMetadata(Colors.Black));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    public class MeshGeometryModel3D : GeometryModel3D
    {
        public static readonly DependencyProperty MaterialProperty = DependencyProperty.Register(
            "Material", typeof(Material), typeof(MeshGeometryModel3D), new PropertyMetadata(null));

        public Material Material { get => (Material)GetValue(MaterialProperty); set => SetValue(MaterialProperty, value); }
    }

    public class BillboardTextModel3D : GeometryModel3D { }

    public class DirectionalLight3D : Element3D
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(DirectionalLight3D), new PropertyMetadata(Colors.White));
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register(
            "Direction", typeof(Vector3D), typeof(DirectionalLight3D), new PropertyMetadata(new Vector3D(0, 0, -1)));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public Vector3D Direction { get => (Vector3D)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
    }

    public partial class GroupModel3D : Element3D
    {
        public ObservableCollection<Element3D> Children { get; } = new ObservableCollection<Element3D>();
    }

    [ContentProperty("Items")]
    public partial class Viewport3DX : Control
    {
        public static readonly DependencyProperty CameraProperty = DependencyProperty.Register(
            "Camera", typeof(Camera), typeof(Viewport3DX), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty EffectsManagerProperty = DependencyProperty.Register(
            "EffectsManager", typeof(EffectsManager), typeof(Viewport3DX), new PropertyMetadata(null));

        private double _scale = 1, _offsetX, _offsetY;

        public Viewport3DX()
        {
            Background = Brushes.Black;
            ClipToBounds = true;
            Items.CollectionChanged += (s, e) => InvalidateVisual();
        }

        public ObservableCollection<Element3D> Items { get; } = new ObservableCollection<Element3D>();

        public Camera Camera { get => (Camera)GetValue(CameraProperty); set => SetValue(CameraProperty, value); }
        public EffectsManager EffectsManager { get => (EffectsManager)GetValue(EffectsManagerProperty); set => SetValue(EffectsManagerProperty, value); }

        /// <summary>Scales and centres the view so that every element fits.</summary>
        public void ZoomExtents(double animationTime = 0)
        {
            // Unlike Helix, which moves the camera so that the scene fits and animates over
            // animationTime, this ignores animationTime and leaves the camera unchanged. It only
            // sets the flat scale and offsets that ToScreen uses, keeping a 10% margin through the
            // 0.9 factor.
            var points = Items.SelectMany(e => Flatten(e, Matrix3D.Identity)).SelectMany(p => p.Item2.Geometry?.Positions?.Select(v => Project(p.Item3, v)) ?? Enumerable.Empty<Point>()).ToList();
            if (points.Count == 0 || ActualWidth <= 0 || ActualHeight <= 0)
                return;
            double minX = points.Min(p => p.X), maxX = points.Max(p => p.X), minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            _scale = Math.Min(ActualWidth / Math.Max(maxX - minX, 1e-9), ActualHeight / Math.Max(maxY - minY, 1e-9)) * 0.9;
            _offsetX = ActualWidth / 2 - (minX + maxX) / 2 * _scale;
            _offsetY = ActualHeight / 2 + (minY + maxY) / 2 * _scale;
            InvalidateVisual();
        }

        private static IEnumerable<Tuple<Element3D, GeometryModel3D, Matrix3D>> Flatten(Element3D element, Matrix3D parent)
        {
            var m = (element.Transform?.Value ?? Matrix3D.Identity) * parent;
            if (element.Visibility != Visibility.Visible || element.IsDisposed)
                yield break;
            if (element is GeometryModel3D model)
                yield return Tuple.Create(element, model, m);
            if (element is GroupModel3D group)
                foreach (var child in group.Children)
                    foreach (var item in Flatten(child, m))
                        yield return item;
        }

        /// <summary>Projects a point onto the plane normal to the look direction (x right, y up).</summary>
        private Point Project(Matrix3D transform, Vector3 v)
        {
            // Camera Position, FarPlaneDistance and perspective are all ignored, and lights are
            // never drawn. Each point is projected orthographically onto the plane normal to
            // LookDirection, while Helix renders the PerspectiveCamera view with depth and
            // shading.
            var p = transform.Transform(new Point3D(v.X, v.Y, v.Z));
            var camera = Camera as ProjectionCamera;
            var look = camera?.LookDirection ?? new Vector3D(0, 0, -1);
            var up = camera?.UpDirection ?? new Vector3D(0, 1, 0);
            look.Normalize();
            var right = Vector3D.CrossProduct(look, up);
            if (right.Length < 1e-9)
                right = new Vector3D(1, 0, 0);
            right.Normalize();
            var trueUp = Vector3D.CrossProduct(right, look);
            var pv = new Vector3D(p.X, p.Y, p.Z);
            return new Point(Vector3D.DotProduct(pv, right), Vector3D.DotProduct(pv, trueUp));
        }

        private Point ToScreen(Point p) => new Point(_offsetX + p.X * _scale, _offsetY - p.Y * _scale);

        private static System.Windows.Media.Color ToColor(Color4 c) =>
            System.Windows.Media.Color.FromArgb((byte)(c.Alpha * 255), (byte)(c.Red * 255), (byte)(c.Green * 255), (byte)(c.Blue * 255));

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            dc.DrawRectangle(Background, null, new Rect(RenderSize));
            foreach (var item in Items.SelectMany(e => Flatten(e, Matrix3D.Identity)))
            {
                var model = item.Item2;
                var g = model.Geometry;
                if (g?.Positions == null && !(g is BillboardText3D))
                    continue;
                Point S(int i) => ToScreen(Project(item.Item3, g.Positions[i]));
                switch (model)
                {
                    case PointGeometryModel3D points:
                        var pointBrush = new SolidColorBrush(points.Color);
                        for (int i = 0; i < g.Positions.Count; i++)
                        {
                            var s = S(i);
                            dc.DrawRectangle(pointBrush, null, new Rect(s.X, s.Y, Math.Max(points.Size.Width, 1), Math.Max(points.Size.Height, 1)));
                        }
                        break;
                    case LineGeometryModel3D lines:
                        for (int i = 0; i + 1 < g.Positions.Count; i += 2)
                        {
                            // Each segment takes only the colour of its first vertex, and the pen
                            // is always 1 wide. Helix blends per-vertex colours along the line.
                            var color = g.Colors != null && i < g.Colors.Count ? ToColor(g.Colors[i]) : lines.Color;
                            dc.DrawLine(new Pen(new SolidColorBrush(color), 1), S(i), S(i + 1));
                        }
                        break;
                    case MeshGeometryModel3D mesh:
                        // Meshes are drawn as the outlines of their triangles in the diffuse
                        // colour, with no fill, lighting or DepthBias, unlike the shaded surfaces
                        // Helix renders.
                        var diffuse = (mesh.Material as PhongMaterial)?.DiffuseColor ?? (mesh.Material as DiffuseMaterial)?.DiffuseColor ?? Color4.White;
                        var pen = new Pen(new SolidColorBrush(ToColor(diffuse)), 1);
                        for (int t = 0; g.Indices != null && t + 2 < g.Indices.Count; t += 3)
                        {
                            var a = S(g.Indices[t]);
                            var b = S(g.Indices[t + 1]);
                            var c = S(g.Indices[t + 2]);
                            dc.DrawLine(pen, a, b);
                            dc.DrawLine(pen, b, c);
                            dc.DrawLine(pen, c, a);
                        }
                        break;
                    case BillboardTextModel3D text:
                        foreach (var info in ((BillboardText3D)g).TextInfo)
                        {
                            var formatted = new FormattedText(info.Text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                                new Typeface("Segoe UI"), 12 * info.Scale, new SolidColorBrush(ToColor(info.Foreground)), 1.0);
                            dc.DrawText(formatted, ToScreen(Project(item.Item3, info.Origin)));
                        }
                        break;
                }
            }
        }

        /// <summary>Raises Mouse3DDown on the last drawn mesh that has a triangle under the pointer.</summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            var at = e.GetPosition(this);
            // Hits are searched from the last drawn element backwards and the first triangle found
            // wins, with no depth test, while Helix chooses the nearest hit along the ray.
            foreach (var item in Items.SelectMany(x => Flatten(x, Matrix3D.Identity)).Reverse())
            {
                if (!(item.Item2 is MeshGeometryModel3D mesh) || !mesh.IsHitTestVisible || mesh.Geometry?.Indices == null)
                    continue;
                var g = mesh.Geometry;
                for (int t = 0; t + 2 < g.Indices.Count; t += 3)
                {
                    var a = ToScreen(Project(item.Item3, g.Positions[g.Indices[t]]));
                    var b = ToScreen(Project(item.Item3, g.Positions[g.Indices[t + 1]]));
                    var c = ToScreen(Project(item.Item3, g.Positions[g.Indices[t + 2]]));
                    if (InTriangle(at, a, b, c))
                    {
                        mesh.RaiseEvent(new MouseDown3DEventArgs(mesh, at));
                        InvalidateVisual();
                        return;
                    }
                }
            }
        }

        private static bool InTriangle(Point p, Point a, Point b, Point c)
        {
            double Side(Point p1, Point p2, Point p3) => (p1.X - p3.X) * (p2.Y - p3.Y) - (p2.X - p3.X) * (p1.Y - p3.Y);
            double d1 = Side(p, a, b), d2 = Side(p, b, c), d3 = Side(p, c, a);
            bool neg = d1 < 0 || d2 < 0 || d3 < 0, pos = d1 > 0 || d2 > 0 || d3 > 0;
            return !(neg && pos);
        }
    }
}
