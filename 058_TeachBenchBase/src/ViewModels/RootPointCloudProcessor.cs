/*
 * First link of a point cloud processing chain: it wraps a fixed point cloud, returns it as output
 * and reports its format through PointCloudFormat.FromPointCloud. It overrides GetOutput so no
 * parent is needed. Its identity, icon and Process members throw InvalidOperationException because
 * it performs no processing.
 */
using Stemmer.Cvb;
using System;

namespace TeachBench.Base.ViewModels
{
    public class RootPointCloudProcessor : ProcessorNotificationObject<RootPointCloudProcessor, Stemmer.Cvb.PointCloud, PointCloudFormat>
    {
        readonly PointCloud _pointCloud;

        public RootPointCloudProcessor(PointCloud pointCloud)
        {
            // Null is rejected here, so output and format calls always have a cloud to work from.
            this._pointCloud = pointCloud ?? throw new ArgumentNullException("pointCloud");
        }

        public override string Group => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override string ID => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override System.Windows.Media.Imaging.BitmapSource LargeIcon => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override System.Windows.Media.Imaging.BitmapSource SmallIcon => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override string Name => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override string Description => throw new InvalidOperationException("This operation is not allowed on this object.");

        public override PointCloud Process(PointCloud image)
        {
            throw new InvalidOperationException("This operation is not allowed on this object.");
        }

        public override bool HasLicense
        {
            get { return true; }
        }


        public override bool HasSettings
        {
            get { return false; }
        }


        public override string SettingsDescription { get { return null; } }

        public override PointCloudFormat GetOutputFormat()
        {
            return PointCloudFormat.FromPointCloud(this._pointCloud);
        }

        public override PointCloud GetOutput()
        {
            // Unlike the image root, this returns the same point cloud instance each time rather
            // than a copy, so every consumer shares it.
            return this._pointCloud;
        }


        public override bool IsAcceptableInput(PointCloudFormat check)
        {
            // Accepts every format without checking it.
            return true;
        }
    }
}
