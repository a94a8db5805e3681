/*
 * Shows a point cloud in a 3D scene together with a white wireframe box marking the crop volume.
 * The constructor adds the cloud model, starts the six bounds at the cloud's own extents, and
 * builds the box once. Changing any bound discards the box and builds a fresh one. Phi and Theta
 * only replace its shear transform, so the box must exist before either angle is set, which the
 * constructor ensures.
 */
using HelixToolkit.Wpf.SharpDX;
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Stemmer.Cvb;
using TeachBench.Base;
using TeachBench.Base.ViewModels;
using System.Diagnostics;
using SharpDX;

namespace TeachBench.ImageProcessors.Core.ViewModels
{
    public class PointCloudCropperDisplayViewModel : HelixViewModelBase
    {
        private float _lowerZCropBound;
        public float LowerZCropBound
        {
            get { return _lowerZCropBound; }
            set
            {
                // SetProperty reports whether the value changed, so assigning an unchanged bound
                // does not rebuild the box.
                if (SetProperty(ref _lowerZCropBound, value))
                {
                    RegenerateCropBox();
                }
            }
        }

        private float _upperZCropBound;
        public float UpperZCropBound
        {
            get { return _upperZCropBound; }
            set
            {
                if (SetProperty(ref _upperZCropBound, value))
                {
                    RegenerateCropBox();
                }
            }
        }

        private float _lowerXCropBound;
        public float LowerXCropBound
        {
            get { return _lowerXCropBound; }
            set
            {
                if (SetProperty(ref _lowerXCropBound, value))
                {
                    RegenerateCropBox();
                }
            }
        }

        private float _upperXCropBound;
        public float UpperXCropBound
        {
            get { return _upperXCropBound; }
            set
            {
                if (SetProperty(ref _upperXCropBound, value))
                {
                    RegenerateCropBox();
                }
            }
        }

        private float _lowerYCropBound;
        public float LowerYCropBound
        {
            get { return _lowerYCropBound; }
            set
            {
                if (SetProperty(ref _lowerYCropBound, value))
                {
                    RegenerateCropBox();
                }
            }
        }

        private float _upperYCropBound;
        public float UpperYCropBound
        {
            get { return _upperYCropBound; }
            set
            {
                if (SetProperty(ref _upperYCropBound, value))
                {
                    RegenerateCropBox();
                }
            }
        }

        private Angle _phi;
        public Angle Phi
        {
            get { return _phi; }
            set
            {
                if (SetProperty(ref _phi, value))
                {
                    // Only the transform is replaced here; the box geometry built from the bounds
                    // stays as it is.
                    _cropBoxModel.Transform = CreateFrustumTransformation();
                }
            }
        }

        private Angle _theta;
        public Angle Theta
        {
            get { return _theta; }
            set
            {
                if (SetProperty(ref _theta, value))
                {
                    _cropBoxModel.Transform = CreateFrustumTransformation();
                }
            }
        }

        private PointGeometryModel3D _pointCloudModel;
        private LineGeometryModel3D _cropBoxModel;

        public PointCloudCropperDisplayViewModel(PointCloud cloud) : base()
        {
            if (cloud == null) { throw new ArgumentNullException(nameof(cloud)); }

            _pointCloudModel = cloud.ToPointGeometryModel3D(new System.Windows.Size(1, 1), System.Windows.Media.Colors.LightGray, false);
            Items.Add(_pointCloudModel);

            // Fields are set directly rather than through the properties, so the box is built once
            // at the end instead of on each assignment, and the initial box encloses the whole
            // cloud.
            _lowerZCropBound = _pointCloudModel.Bounds.Minimum.Z;
            _upperZCropBound = _pointCloudModel.Bounds.Maximum.Z;
            _lowerXCropBound = _pointCloudModel.Bounds.Minimum.X;
            _upperXCropBound = _pointCloudModel.Bounds.Maximum.X;
            _lowerYCropBound = _pointCloudModel.Bounds.Minimum.Y;
            _upperYCropBound = _pointCloudModel.Bounds.Maximum.Y;

            RegenerateCropBox();
        }

        private void RegenerateCropBox()
        {
            if (_cropBoxModel != null)
            {
                // The old box is removed from the scene and disposed before its replacement is
                // added, so Items holds one box at a time.
                var success = Items.Remove(_cropBoxModel);
                Debug.Assert(success, "Should always be able to remove cropbox");
                _cropBoxModel.Dispose();
            }

            _cropBoxModel = CreateCropBox();
            // The new box gets the current Phi and Theta shear, so a rebuild keeps any tilt
            // already applied.
            _cropBoxModel.Transform = CreateFrustumTransformation();

            Items.Add(_cropBoxModel);
        }

        private LineGeometryModel3D CreateCropBox()
        {
            var lineGeometryBuilder = new LineBuilder();
            // The box is given by its centre and extents: X bounds of -10 and 30 give a centre of
            // 10 and a width of 40.
            var center = new Vector3((UpperXCropBound + LowerXCropBound) / 2, (UpperYCropBound + LowerYCropBound) / 2, (UpperZCropBound + LowerZCropBound) / 2);
            lineGeometryBuilder.AddBox(center, (UpperXCropBound - LowerXCropBound), (UpperYCropBound - LowerYCropBound), (UpperZCropBound - LowerZCropBound));
            var res = new LineGeometryModel3D();
            res.Geometry = lineGeometryBuilder.ToLineGeometry3D();
            // A negative depth bias favours the lines over points at the same depth, so the box
            // stays visible inside the cloud.
            res.DepthBias = -1000;
            res.Color = System.Windows.Media.Colors.White;
            return res;
        }

        private MatrixTransform3D CreateFrustumTransformation()
        {
            // Builds a shear that moves each point by z times tan(Theta) in the direction set by
            // Phi: x shifts by a·z and y by b·z. With Theta at 0, both factors are 0 and the box
            // is untransformed. With Theta at 45° and Phi at 0, a is 0 and b is 1, so y grows one
            // unit per unit of z.
            double a = Math.Sin(Phi.Rad) * Math.Sin(Theta.Rad) / Math.Cos(Theta.Rad);
            double b = Math.Cos(Phi.Rad) * Math.Sin(Theta.Rad) / Math.Cos(Theta.Rad);
            // WPF multiplies row vectors from the left, so the shear by z sits in the third row.
            var matrix = new Matrix3D(1, 0, 0, 0,
                                0, 1, 0, 0,
                                a, b, 1, 0,
                                0, 0, 0, 1);


            return new MatrixTransform3D(matrix);
        }
    }
}
