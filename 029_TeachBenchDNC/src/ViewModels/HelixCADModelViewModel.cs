/*
 * Builds a 3D scene around a CAD mesh: the red mesh, coloured axes with labels, dimension lines
 * showing the bounding-box extents, a translucent slab under the model and a pyramid standing for
 * a simulated camera. The constructor derives all geometry from the mesh bounds once, and after
 * that only the pyramid's transform changes. Setting latitude, longitude or roll rebuilds that
 * transform through two native CVB 3D calls, one for an orbiting-camera pose around the mesh
 * centre and one to invert it. The result is then copied into a WPF Matrix3D. Disposal releases
 * the elements of MeshModels.
 */
using HelixToolkit.Wpf.SharpDX;
using Stemmer.Cvb;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Media.Media3D;
using TeachBench.Base.ViewModels;
using TeachBench.DNC.Models;
using MeshGeometry3D = HelixToolkit.Wpf.SharpDX.MeshGeometry3D;
using PhongMaterials = HelixToolkit.Wpf.SharpDX.PhongMaterials;
using Material = HelixToolkit.Wpf.SharpDX.Material;
using DiffuseMaterial = HelixToolkit.Wpf.SharpDX.DiffuseMaterial;

namespace TeachBench.DNC.ViewModels
{
    public class HelixCADModelViewModel : HelixViewModelBase, IDisposable
    {
        private double _rotateX;

        private double _rotateY;
        private double _rotateZ;
        private MeshGeometry3D _surface;
        private bool _showSurface;
        private MeshGeometry3D _simulatedCamera;
        private bool _showSimulatedCamera;
        private double _camLatitude;
        private double _camLongitude;
        private double _camRoll;

        private readonly HelixCADModel _model;
        /// <summary>
        /// The "as" cast yields null when the model's mesh is of another geometry type, and the
        /// constructor's first access to Mesh.Bound then throws a NullReferenceException.
        /// </summary>
        public MeshGeometry3D Mesh => _model.Mesh as MeshGeometry3D;
        /// <summary>
        /// Native entry point that fills toCameraCoordinates with the pose of a camera orbiting the
        /// given centre; the int it returns is a CVB result code, where negative means failure.
        /// </summary>
        [DllImport("CVCore3D", EntryPoint = "CVC3DCreateCameraTransformationForOrbitingCamera")]
        private static extern int CreateCameraTransformationForOrbitingCamera(
            Point3Dd orbitingCenter, double latitude, double longitude, double roll,
            double distance, out AffineMatrix3D toCameraCoordinates);

        /// <summary>
        /// Native inversion of an affine transform; a negative return is turned into a CvbException
        /// by CalculateCameraTransformation.
        /// </summary>
        [DllImport("CVCore3D", EntryPoint = "CVC3DInvertTransformation")]
        private static extern int CVC3DInvertTransformation(
            AffineMatrix3D A, out AffineMatrix3D AInv);

        /// <summary>
        /// Set once in the constructor and set to null by Dispose, so it must not be read after
        /// disposal.
        /// </summary>
        public List<Element3D> MeshModels { get; private set; }

        public double RotateX
        {
            get => _rotateX;
            set => SetProperty(ref _rotateX, value);
        }

        public double RotateY
        {
            get => _rotateY;
            set => SetProperty(ref _rotateY, value);
        }

        public double RotateZ
        {
            get => _rotateZ;
            set => SetProperty(ref _rotateZ, value);
        }

        public MeshGeometry3D Surface
        {
            get => _surface;
            private set => SetProperty(ref _surface, value);
        }

        public Material SurfaceMaterial { get; }

        public bool ShowSurface
        {
            get => _showSurface;
            set => SetProperty(ref _showSurface, value);
        }

        public MeshGeometryModel3D SimulatedCameraModel { get; }

        public MeshGeometry3D SimulatedCamera 
        {
            get => _simulatedCamera;
            set => SetProperty(ref _simulatedCamera, value);
        }
        public ObservableCollection<Element3D> CameraModels { get; }

        public bool ShowSimulatedCamera
        {
            get => _showSimulatedCamera;
            set => SetProperty(ref _showSimulatedCamera, value);
        }

        public double CamLatitude 
        { 
            get => _camLatitude;
            set  
            {
                // The return value of SetProperty is ignored, so the camera transform is
                // recomputed on every assignment, even when the value is unchanged.
                SetProperty(ref _camLatitude, value);
                UpdateCameraTransformation();
            }
            
        }

        public double CamLongitude 
        { 
            get => _camLongitude;
            set
            {
                SetProperty(ref _camLongitude, value);
                UpdateCameraTransformation();
            }
        }

        public double CamRoll 
        { 
            get => _camRoll;
            set
            {
                SetProperty(ref _camRoll, value);
                UpdateCameraTransformation();
            }
        }

        /// <summary>
        /// The rotation centre is the centre of the mesh's axis-aligned bounds, which is also the
        /// point the simulated camera orbits.
        /// </summary>
        public double RotateCenterX => Mesh.Bound.Center.X;

        public double RotateCenterY => Mesh.Bound.Center.Y;

        public double RotateCenterZ => Mesh.Bound.Center.Z;

        public HelixCADModelViewModel(HelixCADModel model)
        {
            _model = (model ?? throw new ArgumentNullException(nameof(model)));

            // Axis length is the larger of the truncated width and height; for bounds 120.7 × 80.2
            // it is 120. Depth is not considered.
            int coordinateSize = Math.Max((int)Mesh.Bound.Width, (int)Mesh.Bound.Height);
            var linesAndText = CreateMeasurementLines(Mesh.Bound);
            MeshModels = new List<Element3D>()
            {
                new MeshGeometryModel3D() { Geometry = (MeshGeometry3D)_model.Mesh, Material = PhongMaterials.Red },
                new LineGeometryModel3D() { Geometry = CreateCoordinateSystem(coordinateSize), Color = System.Windows.Media.Colors.White, DepthBias = -1000 },
                new BillboardTextModel3D() { Geometry = CreateCoordinateSystemAxisText(coordinateSize), DepthBias = -1000 },
                new LineGeometryModel3D() { Geometry = linesAndText.Item1, DepthBias = -1000, Color = System.Windows.Media.Colors.White },
                new BillboardTextModel3D() { Geometry = linesAndText.Item2, DepthBias = -1000 },
            };
            // SharpDX colours store alpha from 0 to 255, so 128 makes the slab and the camera
            // pyramid about half transparent.
            var surfaceColor = SharpDX.Color.Gray;
            surfaceColor.A = 128;
            SurfaceMaterial = new DiffuseMaterial() { DiffuseColor = (SharpDX.Color4)surfaceColor };
            // PositionSimulatedCamera must run before SimulatedCameraModel is created, because the
            // model takes its Geometry from SimulatedCamera; the model must exist before
            // UpdateCameraTransformation, which writes its Transform.
            PositionSurface();
            PositionSimulatedCamera();
            CameraModels = new ObservableCollection<Element3D>();
            SimulatedCameraModel = new MeshGeometryModel3D() { Material = SurfaceMaterial, Geometry = SimulatedCamera};
            UpdateCameraTransformation();
            CameraModels.Add(SimulatedCameraModel);
        }

        private void PositionSurface()
        {
            var builder = new MeshBuilder();
            // The slab is centred under the mesh in X and Y and sits at the lowest Z of the
            // bounds. With a thickness of 1 it spans half a unit above and below that plane.
            var center = new SharpDX.Vector3(Mesh.Bound.Center.X, Mesh.Bound.Center.Y, Mesh.Bound.Minimum.Z);
            // The slab is twice the mesh footprint; bounds of 100 × 50 give a 200 × 100 slab.
            builder.AddBox(center, Mesh.Bound.Width * 2, Mesh.Bound.Height * 2, 1);
            Surface = builder.ToMeshGeometry3D();
        }
        private void PositionSimulatedCamera()
        {
            var builder = new MeshBuilder();
            // The pyramid is centred at the origin of the camera frame; CalculateCameraTransformation
            // places it in world coordinates. The base is a third of the sphere radius and the height
            // is half of it.
            builder.AddPyramid(SharpDX.Vector3.Zero, Mesh.BoundingSphere.Radius / 3, Mesh.BoundingSphere.Radius / 2, false);
            SimulatedCamera = builder.ToMeshGeometry3D();
        }

        private static LineGeometry3D CreateCoordinateSystem(int lineLength)
        {
            // Create an X, Y and Z line that start at the origin and 
            // all share the same length
            var builder = new LineBuilder();
            builder.AddLine(SharpDX.Vector3.Zero, SharpDX.Vector3.UnitX * lineLength);
            builder.AddLine(SharpDX.Vector3.Zero, SharpDX.Vector3.UnitY * lineLength);
            builder.AddLine(SharpDX.Vector3.Zero, SharpDX.Vector3.UnitZ * lineLength);
            // Each line contributes two vertices, so the three axes give six vertices, and the
            // colour entries below pair up per axis.
            var lines = builder.ToLineGeometry3D(false);
            // Let's color all lines according to their direction
            lines.Colors = new Color4Collection(Enumerable.Repeat((SharpDX.Color4)SharpDX.Color.White, 6));
            lines.Colors[0] = lines.Colors[1] = SharpDX.Color.Red;
            lines.Colors[2] = lines.Colors[3] = SharpDX.Color.Green;
            lines.Colors[4] = lines.Colors[5] = SharpDX.Color.Blue;
            return lines;
        }
        private BillboardText3D CreateCoordinateSystemAxisText(int lineLength)
        {
            return new BillboardText3D() 
            { 
                TextInfo =
                {
                    new TextInfo("X", lineLength * SharpDX.Vector3.UnitX  + 5 * SharpDX.Vector3.One) { Foreground = SharpDX.Color.Red, Scale = TEXTSCALE },
                    new TextInfo("Y", lineLength * SharpDX.Vector3.UnitY  + 5 * SharpDX.Vector3.One) { Foreground = SharpDX.Color.Green, Scale = TEXTSCALE },
                    new TextInfo("Z", lineLength * SharpDX.Vector3.UnitZ  + 5 * SharpDX.Vector3.One) { Foreground = SharpDX.Color.Blue, Scale = TEXTSCALE },
                }
            };
        }

        /// <summary>
        /// Shared scale for every billboard label in the scene: the axis letters and the dimension
        /// texts.
        /// </summary>
        private const float TEXTSCALE = 0.5f;
        #region IDisposable Support
        private bool _disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed on every call, while the flag below guards only the
            // release of MeshModels.
            base.Dispose(disposing);
            if (!_disposedValue)
            {
                // Elements are disposed only on the explicit Dispose path. When the finalizer
                // runs, the list is only cleared and dropped.
                if (disposing)
                {
                    foreach (var item in MeshModels)
                    {
                        item.Dispose();
                    }
                }
                MeshModels.Clear();
                MeshModels = null;
                _disposedValue = true;
            }
        }

        ~HelixCADModelViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer need not run after an explicit Dispose has already released
            // everything.
            GC.SuppressFinalize(this);
        }
        #endregion

        private static Tuple<LineGeometry3D, BillboardText3D> CreateMeasurementLines(SharpDX.BoundingBox bb)
        {
            // SharpDX orders the corners so that 0–3 lie on the maximum-Z face: 0 (minX, maxY), 1
            // (maxX, maxY), 2 (maxX, minY), 3 (minX, minY). Corners 4–7 repeat that order on the
            // minimum-Z face, so corner 6 is (maxX, minY, minZ).
            var corners = bb.GetCorners();
            var builder = new LineBuilder();
            var offsetValue = 5;
            var offsetPlus2 = new SharpDX.Vector3(0, 2, 0);
            // The X dimension line runs from corner 3 to corner 2 along the bottom front edge of
            // the top face, moved 5 units down in Y.
            var startPoint = new SharpDX.Vector3(corners[3].X, corners[3].Y - offsetValue, corners[3].Z);
            var endPoint = new SharpDX.Vector3(corners[2].X, corners[2].Y - offsetValue, corners[2].Z);
            var offsetPlus2X = new SharpDX.Vector3(2, 0, 0);

            // The Y dimension line runs from corner 0 to corner 3 on the top face, moved 5 units
            // out in −X. The Z line runs from corner 2 to corner 6, moved 5 units out in +X.
            var startPoint2 = new SharpDX.Vector3(corners[0].X - offsetValue, corners[0].Y, corners[0].Z);
            var endPoint2 = new SharpDX.Vector3(corners[3].X - offsetValue, corners[3].Y, corners[3].Z);
            var startPoint3 = new SharpDX.Vector3(corners[2].X + offsetValue, corners[2].Y, corners[2].Z);
            var endPoint3 = new SharpDX.Vector3(corners[6].X + offsetValue, corners[6].Y, corners[6].Z);

            builder.AddLine(startPoint, endPoint);
            // Short 2-unit ticks at both ends of each dimension line point back toward the box and
            // mark where the measured span starts and ends.
            builder.AddLine(startPoint, startPoint + offsetPlus2);
            builder.AddLine(endPoint, endPoint + offsetPlus2);
            builder.AddLine(startPoint2, endPoint2);
            builder.AddLine(startPoint2, startPoint2 + offsetPlus2X);
            builder.AddLine(endPoint2, endPoint2 + offsetPlus2X);
            builder.AddLine(startPoint3, endPoint3);
            builder.AddLine(startPoint3, startPoint3 - offsetPlus2X);
            builder.AddLine(endPoint3, endPoint3 - offsetPlus2X);

            var lines = builder.ToLineGeometry3D(false);
            lines.Colors = new Color4Collection(Enumerable.Repeat((SharpDX.Color4)SharpDX.Color.LightGray, 27));

            // Each label starts at the midpoint of its dimension line and is pushed another 5
            // units away from the box. For bounds (0,0,0)–(100,50,20), the X label "100 (X)" lands
            // at (50, −10, 20).
            var midPointTextX = (startPoint + endPoint) / 2;
            var midPointTextY = (startPoint2 + endPoint2) / 2;
            var midPointTextZ = (startPoint3 + endPoint3) / 2;
            midPointTextX.Y -= offsetValue;
            midPointTextY.X -= offsetValue;
            midPointTextZ.X += offsetValue;

            var textModel = new BillboardText3D();
            // The extents are printed as raw floats formatted with the current culture, without
            // rounding or units.
            textModel.TextInfo.Add(new TextInfo($"{bb.Maximum.X - bb.Minimum.X} (X)", midPointTextX) { Foreground = SharpDX.Color.White, Scale = TEXTSCALE });
            textModel.TextInfo.Add(new TextInfo($"{bb.Maximum.Y - bb.Minimum.Y} (Y)", midPointTextY) { Foreground = SharpDX.Color.White, Scale = TEXTSCALE });
            textModel.TextInfo.Add(new TextInfo($"{bb.Maximum.Z - bb.Minimum.Z} (Z)", midPointTextZ) { Foreground = SharpDX.Color.White, Scale = TEXTSCALE });
            return new Tuple<LineGeometry3D, BillboardText3D>(lines, textModel);
        }
        private Matrix3D CalculateCameraTransformation()
        {
            // The camera orbits the bounding-box centre at twice the bounding-sphere radius, so
            // the whole mesh lies in front of it at any angle.
            Point3Dd orbitingCenter = new Point3Dd(Mesh.Bound.Center.X, Mesh.Bound.Center.Y, Mesh.Bound.Center.Z);
            AffineMatrix3D transformation;
            int result;
            // The roll passed to CVB is shifted by 180 degrees from the value shown in the view.
            double latitude = CamLatitude, longitude = CamLongitude, roll = CamRoll + 180;
            double cvbLongitude; //we need a little bit of a workaround here
            bool longitudeEquals0Or360 = (longitude == 0 || longitude % 360 == 0);
            // Both tests use %, so multiples of 360 (longitude) or 180 (latitude) also match,
            // including negative ones such as −360, because in C# −360 % 360 is 0.
            bool latitudeEquals0or180 = latitude == 0 || latitude % 180 == 0;
            // Only when both angles are on these multiples is the longitude shifted by −90:
            // latitude 0 with longitude 0 sends −90, and latitude 180 with longitude 720 sends
            // 630. All other inputs pass through unchanged.
            if (longitudeEquals0Or360 && latitudeEquals0or180)
            {
                cvbLongitude = longitude - 90;
            } else
            {
                cvbLongitude = longitude;
            }
            float distance = 2 * Mesh.BoundingSphere.Radius;
            result = CreateCameraTransformationForOrbitingCamera(orbitingCenter, latitude, 
                cvbLongitude, roll, distance, out transformation);
            // The native call yields a world-to-camera transform. Its inverse maps camera
            // coordinates to world coordinates, which places the pyramid, built at the camera
            // origin, at the camera pose.
            result = CVC3DInvertTransformation(transformation, out var transformationInverted);
            if (result < 0)
            {
                throw CvbException.FromCvbResult(result);
            }
            return new Matrix3D()
            {
                // Transpose matrix because CVB works with row-major matrices and
                // WPF with column major matrices.
                M11 = transformationInverted.Matrix.A11,
                M12 = transformationInverted.Matrix.A21,
                M13 = transformationInverted.Matrix.A31,
                M14 = 0,
                M21 = transformationInverted.Matrix.A12,
                M22 = transformationInverted.Matrix.A22,
                M23 = transformationInverted.Matrix.A32,
                M24 = 0,
                M31 = transformationInverted.Matrix.A13,
                M32 = transformationInverted.Matrix.A23,
                M33 = transformationInverted.Matrix.A33,
                M34 = 0,
                M44 = 1,
                OffsetX = transformationInverted.Translation.X,
                OffsetY = transformationInverted.Translation.Y,
                OffsetZ = transformationInverted.Translation.Z
            };
        }

        private void UpdateCameraTransformation()
        {
            // A new MatrixTransform3D replaces the old one on each call, which is what makes the
            // view redraw the pyramid at its new pose.
            SimulatedCameraModel.Transform = new MatrixTransform3D(CalculateCameraTransformation());
        }
    }
}
