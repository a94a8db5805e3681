/*
 * Shows a pool entry's point cloud as a light gray point model in a Helix 3D scene, and draws each
 * Overlay3D added to Overlays as a translucent red mesh with its own axis triad and axis labels,
 * placed by the overlay's rotation and position. The constructor builds the cloud model and
 * subscribes to the pool entry, so a new ResultImage swaps the cloud model in Items. Adding
 * overlays adds one GroupModel3D per overlay to Items, and a Reset removes all groups and clears
 * the selection. Clicking a mesh toggles its selection and colors it green, and SelectedResult
 * reads the overlay back from the mesh's Tag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using TeachBench.Base;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using Mesh = Stemmer.Cvb.Mesh<Stemmer.Cvb.Point3Df>;
using Point3Df = Stemmer.Cvb.Point3Df;

namespace TeachBench.ViewModels
{
    public class HelixResultPointCloudViewModel : TeachBench.Base.ViewModels.HelixViewModelBase, IOverlay3DDisplay
    {
        /// <summary>
        /// Holds the clicked mesh model, and SelectedResult returns its Tag.
        /// Overlays_CollectionChanged sets that Tag to the Overlay3D, so SelectedResult is null
        /// when nothing is selected.
        /// </summary>
        MeshGeometryModel3D _selectedResult;
        ProcessablePoolEntry<Stemmer.Cvb.PointCloud, PointCloudFormat> _poolEntry;
        public ObservableCollection<Overlay3D> Overlays { get; private set; }
        public Overlay3D SelectedResult
        {
            get { return _selectedResult?.Tag as Overlay3D; }
        }
        private PointGeometryModel3D _cloudModel;

        public HelixResultPointCloudViewModel(ProcessablePoolEntry<Stemmer.Cvb.PointCloud, PointCloudFormat> poolEntry)
        {
            _poolEntry = poolEntry ?? throw new ArgumentNullException(nameof(poolEntry));
            _poolEntry.PropertyChanged += PoolEntry_PropertyChanged;
            _cloudModel = CreateCloudModel();
            Items.Add(_cloudModel);

            Overlays = new ObservableCollection<Overlay3D>();
            Overlays.CollectionChanged += Overlays_CollectionChanged;
        }

        private PointGeometryModel3D CreateCloudModel()
        {
            return _poolEntry.ResultImage.ToPointGeometryModel3D(
                new System.Windows.Size(1, 1), 
                Colors.LightGray);
        }

        private void PoolEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a ResultImage change rebuilds the cloud. The old model is taken out of Items
            // before it is disposed, so the scene does not keep a disposed model.
            if (e.PropertyName == nameof(_poolEntry.ResultImage))
            {
                Items.Remove(_cloudModel);
                _cloudModel.Dispose();
                _cloudModel = CreateCloudModel();
                Items.Add(_cloudModel);
            }
        }

        void Overlays_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Reset actions change Items here; other collection actions are ignored.
            if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (var o in e.NewItems.OfType<Overlay3D>())
                {
                    var meshModel = new GroupModel3D();
                    // The Tag links the mesh back to its overlay so that a click can report which
                    // overlay was chosen.
                    var model = CreateMeshModel(o.Mesh);
                    model.Tag = o;
                    model.Mouse3DDown += Model_MouseEnter;
                    meshModel.Children.Add(model);

                    // Axis length is the larger of the mesh bounds' width and height, truncated to
                    // int. For example, a 40.7 by 25 mesh gets 40-unit axes.
                    int len = (int)Math.Max(model.Bounds.Width, model.Bounds.Height);
                    meshModel.Children.Add(CreateCoordinateSystem(len));
                    meshModel.Children.Add(CreateCoordinateSystemAxisText(len));

                    System.Windows.Media.Media3D.Matrix3D transformationMatrix = new System.Windows.Media.Media3D.Matrix3D();
                    // Matrix3D appends each operation, so the group is first rotated about its
                    // origin by Theta degrees around RotationVector, then moved to Position.
                    transformationMatrix.Rotate(new System.Windows.Media.Media3D.Quaternion(new System.Windows.Media.Media3D.Vector3D(o.RotationVector.X, o.RotationVector.Y, o.RotationVector.Z), o.Theta.Deg));
                    transformationMatrix.Translate(new System.Windows.Media.Media3D.Vector3D(o.Position.X, o.Position.Y, o.Position.Z));
                    meshModel.Transform = new System.Windows.Media.Media3D.MatrixTransform3D(transformationMatrix);
                    Items.Add(meshModel);
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // ToList copies the groups so Items can be changed while iterating. The cloud is a
                // PointGeometryModel3D, not a group, so it stays in the scene.
                foreach (var group in Items.OfType<GroupModel3D>().ToList())
                {
                    Items.Remove(group);
                }
                _selectedResult = null;
                OnPropertyChanged(nameof(SelectedResult));
            }
        }

        private void Model_MouseEnter(object sender, MouseDown3DEventArgs e)
        {
            var clicked = sender as MeshGeometryModel3D;
            if (clicked is null)
                return;

            // A deselected mesh goes back to the same translucent red (alpha 0.5) that
            // CreateMeshModel gives new meshes.
            var deactivatedMaterial = PhongMaterials.Red;
            deactivatedMaterial.DiffuseColor = new SharpDX.Color4(1.0f, 0.0f, 0.0f, 0.5f);

            // Clicking the selected mesh again deselects it. Clicking another mesh turns the
            // previous one red and marks the clicked one green.
            if (_selectedResult == clicked)
            {
                _selectedResult.Material = deactivatedMaterial;

                _selectedResult = null;
            }
            else
            {
                if (!(_selectedResult is null))
                {
                    _selectedResult.Material = deactivatedMaterial;
                }

                var activatedMaterial = PhongMaterials.Red;
                activatedMaterial.DiffuseColor = new SharpDX.Color4(0.0f, 1.0f, 0.0f, 0.5f);

                clicked.Material = activatedMaterial;

                _selectedResult = clicked;
            }
            // Raised in both branches so that bindings re-read SelectedResult after a select or a
            // deselect.
            OnPropertyChanged(nameof(SelectedResult));
        }

        private MeshGeometryModel3D CreateMeshModel(Mesh m)
        {
            var points = new Vector3Collection(m.TryGetPointsAs<Point3Df>().Select(p => new Vector3(p.X, p.Y, p.Z)));
            var indices = new IntCollection();
            foreach (var polygon in m.GetPolygonIndices())
            {
                // Only the first three indices of each polygon are kept, so each polygon yields
                // one triangle; a quad 0,1,2,3 gives the triangle 0,1,2.
                indices.AddRange(polygon.Take(3));
            }
            var meshGeometry = new MeshGeometry3D()
            {
                Positions = points,
                Indices = indices,
            };
            // Normals are computed from the positions and triangle indices so that the Phong
            // material is lit.
            meshGeometry.Normals = MeshGeometryHelper.CalculateNormals(meshGeometry);
            var material = PhongMaterials.Red;
            material.DiffuseColor = new SharpDX.Color4(1.0f, 0.0f, 0.0f, 0.5f);
            var meshModel = new MeshGeometryModel3D()
            {
                Geometry = meshGeometry,
                Material = material
            };
            return meshModel;
        }
        private static LineGeometryModel3D CreateCoordinateSystem(int lineLength)
        {
            var builder = new LineBuilder();
            builder.AddLine(Vector3.Zero, Vector3.UnitX * lineLength);
            builder.AddLine(Vector3.Zero, Vector3.UnitY * lineLength);
            builder.AddLine(Vector3.Zero, Vector3.UnitZ * lineLength);
            var coordSystemGeometry = builder.ToLineGeometry3D();
            // The three lines give six vertices, one color per vertex. The pairs 0-1, 2-3 and 4-5
            // color the X, Y and Z axes red, green and blue.
            coordSystemGeometry.Colors = new Color4Collection(Enumerable.Repeat<SharpDX.Color4>(SharpDX.Color.White, 6));
            coordSystemGeometry.Colors[0] = coordSystemGeometry.Colors[1] = SharpDX.Color.Red;
            coordSystemGeometry.Colors[2] = coordSystemGeometry.Colors[3] = SharpDX.Color.Green;
            coordSystemGeometry.Colors[4] = coordSystemGeometry.Colors[5] = SharpDX.Color.Blue;

            return new LineGeometryModel3D()
            {
                Geometry = coordSystemGeometry,
                DepthBias = -1000,
                Color = Colors.White
            };
        }
        private BillboardTextModel3D CreateCoordinateSystemAxisText(int lineLength)
        {
            var billboardTexts = new BillboardText3D();
            // Adding 5f adds 5 to every component of the axis end, so for length 40 the X label
            // sits at (45, 5, 5).
            billboardTexts.TextInfo.Add(new TextInfo
            {
                Foreground = SharpDX.Color.Red,
                Origin = Vector3.UnitX * lineLength + 5f,
                Text = "X",
            });
            billboardTexts.TextInfo.Add(new TextInfo
            {
                Foreground = SharpDX.Color.Green,
                Origin = Vector3.UnitY * lineLength + 5f,
                Text = "Y",
            });
            billboardTexts.TextInfo.Add(new TextInfo
            {
                Foreground = SharpDX.Color.Blue,
                Origin = Vector3.UnitZ * lineLength + 5f,
                Text = "Z",
            });

            return new BillboardTextModel3D()
            {
                Geometry = billboardTexts,
                DepthBias = -1000,
            };
        }

        /// <summary>
        /// The handler is detached before Clear, so the Reset does not run
        /// Overlays_CollectionChanged. Unsubscribing from the pool entry stops it from calling back
        /// into this view model.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Overlays.CollectionChanged -= Overlays_CollectionChanged;
            Overlays.Clear();
            _poolEntry.PropertyChanged -= PoolEntry_PropertyChanged;
            base.Dispose(disposing);
        }
    }
}
