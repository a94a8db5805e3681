/*
 * Estimates a rigid body transformation for a range-map calibration from a reference piece and
 * prints it. Main loads a range map and a calibration, turns the map into a dense point cloud, and
 * passes that cloud with a segmentor and the piece from GetAQS12Piece to the transformation
 * estimate. The result becomes the calibrator's extrinsic matrix. The order matters: the first
 * cloud is built before the extrinsic matrix is set, and the second after, so only the second uses
 * the estimated transformation.
 */
using Stemmer.Cvb;
using Stemmer.Cvb.Foundation;
using Metric3DCalibration.ExtensionMethods;

namespace Metric3DCalibration
{
    class Program
    {
        static void Main(string[] args)
        {
            System.Console.Write("Estimation of a rigid body transformation (rotation and translation)\n\n");

            // read reference piece, rangemap and calibration file
            AQS12Piece aqsPiece = GetAQS12Piece();
            FileImage rangemap = Image.FromFile("%CVB%\\Tutorial\\Metric\\Images\\RangeMapCalibrationPattern.tif");
            System.Console.Write("Rangemap loaded with size of " + rangemap.Width + " x " + rangemap.Height + " from ");
            System.Console.Write("%CVB%\\Tutorial\\Metric\\Images\\RangeMapCalibrationPattern.tif\n");

            Calibrator3D calibrator = Calibrator3D.FromFile("%CVB%\\Tutorial\\Metric\\Images\\SICalibration.json");
            PointCloud pc = calibrator.CreatePointCloud(rangemap, 0);
            System.Console.Write("Dense point cloud created from rangemap and calibration file with " + pc.NumPoints + " points.\n\n");

            // create AQS12DensePointCloudSegmentor
            AQS12DensePointCloudSegmentor AQSSegmentor = new AQS12DensePointCloudSegmentor(SegmentationMethod.KmeansClustering) { WindowSize = 5 };

            // calculate transformation from rangemap and segmentor
            Point3Dd[] idealPointCloud;
            // The as-cast passes null if the created cloud is not a DensePointCloud;
            // idealPointCloud is filled by the call through its out parameter.
            AffineMatrix3D trafo = Metric.CalculateRigidBodyTransformationFromAqs12Piece(pc as DensePointCloud, AQSSegmentor, aqsPiece, out idealPointCloud);
            // This must happen before the second CreatePointCloud call, which then yields points
            // in the coordinate system given by trafo.
            calibrator.ExtrinsicMatrix = trafo;

            calibrator.ExtrinsicMatrix.ShowTransformation();

            PointCloud resultingPointCloud = calibrator.CreatePointCloud(rangemap, 0);
            System.Console.Write("Number of points: " + resultingPointCloud.NumPoints + "\n");
        }

        /// <summary>
        /// Returns the piece's twelve fixed 3D reference points: the first six lie at a height near
        /// 15 and the last six near 5, each group in its own order.
        /// </summary>
        public static AQS12Piece GetAQS12Piece()
        {
            return new AQS12Piece(
            new Point3Dd[12]
            {
                new Point3Dd(20.0018, 44.9941, 15.0000),
                new Point3Dd(24.0018, 39.9942, 14.9994),
                new Point3Dd(23.9994, 24.9972, 15.0001),
                new Point3Dd(20.0021, 20.0035, 15.0011),
                new Point3Dd(15.9994, 25.0079, 15.0016),
                new Point3Dd(16.0000, 39.9919, 15.0010),
                new Point3Dd(20.0095, 59.9985, 04.9902),
                new Point3Dd(32.0093, 44.9958, 04.9909),
                new Point3Dd(32.0052, 19.9925, 04.9920),
                new Point3Dd(20.0021, 04.9961, 04.9939),
                new Point3Dd(8.0024, 19.9980, 05.0009),
                new Point3Dd(8.0065, 45.0009, 04.9984)
            },
            0);
        }
    }
}
