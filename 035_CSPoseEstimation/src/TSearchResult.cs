using System;

namespace CSPoseEstimation
{
    /// <summary>
    /// Holds one search hit: raw Polimago data, the 2D pose, both 3D orientation candidates and the
    /// outlines built for display.
    /// </summary>
    public class TSearchResult
    {
        // Raw data as provided by Polimago
        public Cvb.Polimago.TSearchResult rawData;
        public Cvb.Polimago.TTransformation transformation;

        public double posX;
        public double posY;
        public double scale;
        public double angle;

        // Affine Transformation
        public Cvb.Image.TMatrix affineMatrix;                  // affine transformation
        /// <summary>
        /// Filled by prepareForPaint2D with the first point of each transformed edge list, so these
        /// are the image-space corners.
        /// </summary>
        public double[] pixelTL_base = new double[2];           // PixelList for model result (Top Left)
        public double[] pixelTR_base = new double[2];           // PixelList for model result (Top Right)
        public double[] pixelBR_base = new double[2];           // PixelList for model result (Bottom Right)
        public double[] pixelBL_base = new double[2];           // PixelList for model result (Bottom Left)

        // Object Pose
        public TMatrix3X3 R1;                                   // 3D orientation matrix R1
        public TMatrix3X3 R2;                                   // 3D orientation matrix R2
        /// <summary>
        /// Set by calcPose3D and then multiplied by the display height in prepareForPaint2D, so
        /// calling that method twice scales it twice.
        /// </summary>
        public double scaleR1R2;                                // scale factor for R1 and R2
        public double alpha1, beta1, gamma1;    // Euler angles for R1
        public double alpha2, beta2, gamma2;    // Euler angles for R2

        // Various
        public bool selected;                                   // object selection
        /// <summary>
        /// Average of the four image-space corners, so it is the centre of the found rectangle.
        /// </summary>
        public double mpX;                                      // Reference point for 3D Visualization
        public double mpY;                                      // Reference point for 3D Visualization

        public Cvb.SharedPixelList pixelListBase1;              // PixelList1 before RT transformation
        public Cvb.SharedPixelList pixelListBase2;              // PixelList2 before RT transformation
        public Cvb.SharedPixelList pixelListBase3;              // PixelList3 before RT transformation
        public Cvb.SharedPixelList pixelListBase4;              // PixelList4 before RT transformation
        public Cvb.SharedPixelList pixelListR11;                // PixelList1 of R1 rectangle
        public Cvb.SharedPixelList pixelListR12;                // PixelList2 of R1 rectangle
        public Cvb.SharedPixelList pixelListR13;                // PixelList3 of R1 rectangle
        public Cvb.SharedPixelList pixelListR14;                // PixelList4 of R1 rectangle
        public Cvb.SharedPixelList pixelListR21;                // PixelList1 of R2 rectangle
        public Cvb.SharedPixelList pixelListR22;                // PixelList2 of R2 rectangle
        public Cvb.SharedPixelList pixelListR23;                // PixelList3 of R2 rectangle
        public Cvb.SharedPixelList pixelListR24;                // PixelList4 of R2 rectangle
        public Cvb.SharedPixelList pixelListConnect1;           // PixelList1 to connect result and R1 rectangle
        public Cvb.SharedPixelList pixelListConnect2;           // PixelList2 to connect result and R1 rectangle
        public Cvb.SharedPixelList pixelListConnect3;           // PixelList3 to connect result and R1 rectangle
        public Cvb.SharedPixelList pixelListConnect4;           // PixelList4 to connect result and R1 rectangle


        /// <summary>
        /// The affine matrix starts as identity so an unposed result maps outline points onto
        /// themselves; R1 and R2 need new instances because they are filled field by field later.
        /// </summary>
        public TSearchResult()
        {
            // Init with standard values for 2D transformation
            posX = 0;
            posY = 0;
            scale = 0;
            angle = 0;

            // Init Affine Transformation
            affineMatrix.A11 = 1;
            affineMatrix.A12 = 0;
            affineMatrix.A21 = 0;
            affineMatrix.A22 = 1;

            // Init Pose3D with standard values
            scaleR1R2 = 0;
            alpha1 = 0;
            beta1 = 0;
            gamma1 = 0;
            alpha2 = 0;
            beta2 = 0;
            gamma2 = 0;

            selected = false;

            R1 = new TMatrix3X3();
            R2 = new TMatrix3X3();
        }
    }
}
