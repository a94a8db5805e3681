/*
 * Runs a Polimago grid search on an image and turns each hit into 2D pose, 3D pose and drawing
 * geometry, held in TSearchResult objects in a caller-owned list. performGridSearch appends the
 * hits. calcPose2D fills position, scale, angle and the affine matrix. calcPose3D lifts that 2x2
 * matrix into two mirror-image 3D rotations with Euler angles. prepareForPaint2D builds the pixel
 * lists to draw and the centre point, and checkSelected hit-tests a click against the drawn
 * corners. Each step reads fields written by the one before, so they must run in that order on the
 * same list.
 */
using System;
using System.Collections.Generic;
using Cvb;

using AxCVIMAGELib;

namespace CSPoseEstimation
{
    public class PolimagoSearchManager
    {
        /// <summary>
        /// Single shared instance, created on the first getInstance call and kept for the life of
        /// the process.
        /// </summary>
        private static PolimagoSearchManager instance;

        /// <summary>
        /// Private, so getInstance is the only way to obtain an object.
        /// </summary>
        private PolimagoSearchManager() { }

        public static PolimagoSearchManager getInstance()
        {
            if (instance == null)
            {
                instance = new PolimagoSearchManager();
            }
            return instance;
        }

        /// <summary>
        /// Appends to searchResults without clearing it, so earlier entries stay. Each added entry
        /// keeps the identity matrix and zero pose fields from its constructor until calcPose2D
        /// runs.
        /// </summary>
        public void performGridSearch(ref AxCVimage input, SharedPolimagoSearchClf searchClassifier, double step, double searchThreshold, ref List<TSearchResult> searchResults)
        {
            TSearchResult tmpSingleSearchResult;
            Cvb.Polimago.TSearchResult[] tmpSearchResults = new Cvb.Polimago.TSearchResult[16];
            int numberOfResults;

            Cvb.Image.IMG hImage;

            // Searches a one-plane image built from plane 0 of the input. The handle is released
            // at the end of the method.
            Cvb.Image.CreateImageSubList(input.Image, 0, 1, true, out hImage);

            // Covers the whole image from (0,0) to its width and height. The 16 caps the hit count
            // and matches the array size above.
            int SingleSearchResult = searchClassifier.GridSearch(hImage, 0, 0, input.ImageWidth, input.ImageHeight, step, searchThreshold,
                                                                  0.2, 16,
                                                                  out tmpSearchResults, out numberOfResults);

            for (int resIdx = 0; resIdx < numberOfResults; resIdx++)
            {
                // The comparison is strict, so a hit whose quality equals searchThreshold is
                // dropped.
                if (tmpSearchResults[resIdx].Quality > searchThreshold)
                {
                    tmpSingleSearchResult = new TSearchResult();
                    tmpSingleSearchResult.rawData = tmpSearchResults[resIdx];
                    tmpSingleSearchResult.transformation = tmpSearchResults[resIdx].G;
                    searchResults.Add(tmpSingleSearchResult);
                }
            }

            Cvb.Image.ReleaseObj(hImage);
        }

        /// <summary>
        /// Overwrites position, scale, angle and affineMatrix of every entry. The angle arrives in
        /// radians and is stored in degrees, so π/2 becomes 90.
        /// </summary>
        public void calcPose2D(SharedPolimagoSearchClf searchClassifier, ref List<TSearchResult> searchResults)
        {
            foreach (TSearchResult result in searchResults)
            {
                // TSearchResult is a class, so its fields can be passed as out arguments and the
                // writes land in the listed objects.
                searchClassifier.GetXY(result.rawData, out result.posX, out result.posY);
                searchClassifier.GetScaleAngle(result.rawData, out result.scale, out result.angle);
                result.angle = result.angle * 180 / Math.PI;

                searchClassifier.GetMatrix(result.rawData, ref result.affineMatrix);
            }
        }

        /// <summary>
        /// Reads affineMatrix, so calcPose2D must run first. With the constructor's identity
        /// matrix, R1 and R2 both come out as the identity, scaleR1R2 as 1 and all six angles as 0.
        /// </summary>
        public void calcPose3D(ref List<TSearchResult> searchResults)
        {
            foreach (TSearchResult result in searchResults)
            {
                extendToSpatialRotation(ref result.affineMatrix, ref result.R1, ref result.R2, out result.scaleR1R2);
                extractAngles(ref result.R1, out result.alpha1, out result.beta1, out result.gamma1);
                extractAngles(ref result.R2, out result.alpha2, out result.beta2, out result.gamma2);
            }
        }

        /// <summary>
        /// Needs posX, posY, affineMatrix, R1, R2 and scaleR1R2 from the pose steps. scaleR1R2 is
        /// multiplied in place, so calling this twice on one list applies vizHeight twice.
        /// </summary>
        public void prepareForPaint2D(SharedPolimagoSearchClf searchClassifier, ref List<TSearchResult> searchResults, double vizHeight)
        {
            Cvb.Polimago.TTrainParams trainParms;
            Cvb.Polimago.TTrainSearchParams trainSearchParams;

            foreach (TSearchResult result in searchResults)
            {
                searchClassifier.GetTrainingParams(out trainParms, out trainSearchParams);

                // Corners A (left, top), B (right, top), C (right, bottom) and D (left, bottom) of
                // the feature window, in model coordinates around the hit position.
                double[] pixelA = { trainParms.FeatureMap.FWL, trainParms.FeatureMap.FWT };
                double[] pixelB = { trainParms.FeatureMap.FWR, trainParms.FeatureMap.FWT };
                double[] pixelC = { trainParms.FeatureMap.FWR, trainParms.FeatureMap.FWB };
                double[] pixelD = { trainParms.FeatureMap.FWL, trainParms.FeatureMap.FWB };

                // Create rectangle
                Cvb.Image.CreatePixelList(2, out result.pixelListBase1);
                // One two-point list per edge: A-B, B-C, C-D and D-A.
                Cvb.Image.CreatePixelList(2, out result.pixelListBase2);
                Cvb.Image.CreatePixelList(2, out result.pixelListBase3);
                Cvb.Image.CreatePixelList(2, out result.pixelListBase4);

                Cvb.Image.AddPixel(result.pixelListBase1, pixelA);
                Cvb.Image.AddPixel(result.pixelListBase1, pixelB);
                Cvb.Image.AddPixel(result.pixelListBase2, pixelB);
                Cvb.Image.AddPixel(result.pixelListBase2, pixelC);
                Cvb.Image.AddPixel(result.pixelListBase3, pixelC);
                Cvb.Image.AddPixel(result.pixelListBase3, pixelD);
                Cvb.Image.AddPixel(result.pixelListBase4, pixelD);
                Cvb.Image.AddPixel(result.pixelListBase4, pixelA);

                // Maps each edge through the hit's affine matrix and shifts it by its position
                // into image coordinates.
                Cvb.Image.TransformPixelListMatrix(result.pixelListBase1, result.affineMatrix, result.posX, result.posY);
                Cvb.Image.TransformPixelListMatrix(result.pixelListBase2, result.affineMatrix, result.posX, result.posY);
                Cvb.Image.TransformPixelListMatrix(result.pixelListBase3, result.affineMatrix, result.posX, result.posY);
                Cvb.Image.TransformPixelListMatrix(result.pixelListBase4, result.affineMatrix, result.posX, result.posY);

                // Calc spatial rectangles
                result.scaleR1R2 = result.scaleR1R2 * vizHeight;

                // The third-column entries of each rotation, scaled, give the image offset of its
                // rectangle. With R1.A13 = 0, R1.A23 = 0.866 and scaleR1R2 = 1 × vizHeight 50,
                // R1's rectangle shifts by (0, 43.3).
                double TMixR1 = result.R1.A13 * result.scaleR1R2;
                double TMiyR1 = result.R1.A23 * result.scaleR1R2;
                double TMixR2 = result.R2.A13 * result.scaleR1R2;
                double TMiyR2 = result.R2.A23 * result.scaleR1R2;

                // Copies are shifted so the base edges stay in place for the corner readout below.
                Cvb.Image.CopyPixelList(result.pixelListBase1, out result.pixelListR11);
                Cvb.Image.CopyPixelList(result.pixelListBase2, out result.pixelListR12);
                Cvb.Image.CopyPixelList(result.pixelListBase3, out result.pixelListR13);
                Cvb.Image.CopyPixelList(result.pixelListBase4, out result.pixelListR14);
                Cvb.Image.CopyPixelList(result.pixelListBase1, out result.pixelListR21);
                Cvb.Image.CopyPixelList(result.pixelListBase2, out result.pixelListR22);
                Cvb.Image.CopyPixelList(result.pixelListBase3, out result.pixelListR23);
                Cvb.Image.CopyPixelList(result.pixelListBase4, out result.pixelListR24);

                // Identity matrix: every field is set before use, and the transform below becomes
                // a pure translation.
                Cvb.Image.TMatrix normedAffineMatrix;
                normedAffineMatrix.A11 = 1;
                normedAffineMatrix.A12 = 0;
                normedAffineMatrix.A21 = 0;
                normedAffineMatrix.A22 = 1;

                Cvb.Image.TransformPixelListMatrix(result.pixelListR11, normedAffineMatrix, TMixR1, TMiyR1);
                Cvb.Image.TransformPixelListMatrix(result.pixelListR12, normedAffineMatrix, TMixR1, TMiyR1);
                Cvb.Image.TransformPixelListMatrix(result.pixelListR13, normedAffineMatrix, TMixR1, TMiyR1);
                Cvb.Image.TransformPixelListMatrix(result.pixelListR14, normedAffineMatrix, TMixR1, TMiyR1);

                Cvb.Image.TransformPixelListMatrix(result.pixelListR21, normedAffineMatrix, TMixR2, TMiyR2);
                Cvb.Image.TransformPixelListMatrix(result.pixelListR22, normedAffineMatrix, TMixR2, TMiyR2);
                Cvb.Image.TransformPixelListMatrix(result.pixelListR23, normedAffineMatrix, TMixR2, TMiyR2);
                Cvb.Image.TransformPixelListMatrix(result.pixelListR24, normedAffineMatrix, TMixR2, TMiyR2);

                double[] White1 = new double[2];
                double[] White2 = new double[2];
                double[] White3 = new double[2];
                double[] White4 = new double[2];
                double[] White5 = new double[2];
                double[] White6 = new double[2];
                double[] White7 = new double[2];
                double[] White8 = new double[2];

                // The first point of each shifted edge is one corner, so White1–4 are A, B, C, D
                // of R1's rectangle and White5–8 those of R2's.
                Cvb.Image.ListPixelEx(result.pixelListR11, 0, out White1);
                Cvb.Image.ListPixelEx(result.pixelListR12, 0, out White2);
                Cvb.Image.ListPixelEx(result.pixelListR13, 0, out White3);
                Cvb.Image.ListPixelEx(result.pixelListR14, 0, out White4);
                Cvb.Image.ListPixelEx(result.pixelListR21, 0, out White5);
                Cvb.Image.ListPixelEx(result.pixelListR22, 0, out White6);
                Cvb.Image.ListPixelEx(result.pixelListR23, 0, out White7);
                Cvb.Image.ListPixelEx(result.pixelListR24, 0, out White8);

                Cvb.Image.CreatePixelList(2, out result.pixelListConnect1);
                Cvb.Image.CreatePixelList(2, out result.pixelListConnect2);
                Cvb.Image.CreatePixelList(2, out result.pixelListConnect3);
                Cvb.Image.CreatePixelList(2, out result.pixelListConnect4);

                // Each connect list joins a corner of the R1-shifted rectangle to the matching
                // corner of the R2-shifted one.
                Cvb.Image.AddPixel(result.pixelListConnect1, White1);
                Cvb.Image.AddPixel(result.pixelListConnect1, White5);
                Cvb.Image.AddPixel(result.pixelListConnect2, White2);
                Cvb.Image.AddPixel(result.pixelListConnect2, White6);
                Cvb.Image.AddPixel(result.pixelListConnect3, White3);
                Cvb.Image.AddPixel(result.pixelListConnect3, White7);
                Cvb.Image.AddPixel(result.pixelListConnect4, White4);
                Cvb.Image.AddPixel(result.pixelListConnect4, White8);

                // The first point of each base edge gives the image corners, top-left, top-right,
                // bottom-right and bottom-left in model terms.
                Cvb.Image.ListPixelEx(result.pixelListBase1, 0, out result.pixelTL_base);
                Cvb.Image.ListPixelEx(result.pixelListBase2, 0, out result.pixelTR_base);
                Cvb.Image.ListPixelEx(result.pixelListBase3, 0, out result.pixelBR_base);
                Cvb.Image.ListPixelEx(result.pixelListBase4, 0, out result.pixelBL_base);

                // Centre is the corner mean. Corners (10,10), (30,10), (30,20) and (10,20) give
                // mpX 20 and mpY 15.
                result.mpX = (result.pixelTL_base[0] + result.pixelTR_base[0] + result.pixelBR_base[0] + result.pixelBL_base[0]) / 4.0;
                result.mpY = (result.pixelTL_base[1] + result.pixelTR_base[1] + result.pixelBR_base[1] + result.pixelBL_base[1]) / 4.0;
            }
        }

        /// <summary>
        /// Tests the click against the axis-aligned bounding box of each result's four corners,
        /// with both bounds inclusive after rounding. It only sets selected to true and never
        /// clears it, so several results can end up selected.
        /// </summary>
        public void checkSelected(ref int[] clickPos, ref List<TSearchResult> searchResults)
        {
            foreach (TSearchResult result in searchResults)
            {
                List<double> pX = new List<double>();
                List<double> pY = new List<double>();
                pX.Add(result.pixelTL_base[0]);
                pX.Add(result.pixelTR_base[0]);
                pX.Add(result.pixelBR_base[0]);
                pX.Add(result.pixelBL_base[0]);

                pY.Add(result.pixelTL_base[1]);
                pY.Add(result.pixelTR_base[1]);
                pY.Add(result.pixelBR_base[1]);
                pY.Add(result.pixelBL_base[1]);

                // After sorting, index 0 holds the minimum and index 3 the maximum of each axis.
                pX.Sort();
                pY.Sort();

                if (Convert.ToInt32(pX[0]) <= clickPos[0] && clickPos[0] <= Convert.ToInt32(pX[3]) &&
                    Convert.ToInt32(pY[0]) <= clickPos[1] && clickPos[1] <= Convert.ToInt32(pY[3]))
                {
                    result.selected = true;

                    // clickPos is the caller's array, so the caller receives the hit's centre.
                    // Later results in the same loop are tested against this new point. With the
                    // box above, a click at (25,12) becomes (20,15).
                    clickPos[0] = Convert.ToInt32(result.mpX);
                    clickPos[1] = Convert.ToInt32(result.mpY);
                }
            }
        }

        /// <summary>
        /// Treats the 2x2 matrix as the top-left block of a scaled rotation. It picks a scale s and
        /// third-column values x, y so that the rows (a,b,x) and (c,d,y) both have length s and are
        /// orthogonal: x² = s² − n1, y² = s² − n2 and xy = k. help2 is the larger root for s². For
        /// a=1, b=c=0, d=0.5: n1=1, n2=0.25, help1=0.140625, help2=1 and scale=1. R1 then has
        /// A23≈0.866, A32≈−0.866 and A33=0.5, a 60° tilt about x.
        /// </summary>
        public void extendToSpatialRotation(
            ref Cvb.Image.TMatrix affineMatrix,
            ref TMatrix3X3 R1,
            ref TMatrix3X3 R2,
            out double scale)
        {
            double a = affineMatrix.A11;
            double b = affineMatrix.A12;
            double c = affineMatrix.A21;
            double d = affineMatrix.A22;

            double k = -(a * c + b * d);
            double n1 = Math.Pow(a, 2) + Math.Pow(b, 2);
            double n2 = Math.Pow(c, 2) + Math.Pow(d, 2);

            double signum;

            // Gives x the sign of k, so the product of the third-column values matches k; when k
            // is 0 the sign is +1.
            if (k < 0)
            {
                signum = -1;
            }
            else
            {
                signum = 1;
            }

            double help1 = Math.Pow(k, 2) + Math.Pow((n1 + n2) / 2, 2) - (n1 * n2);
            // Abs keeps the square roots real if rounding makes help1, help2−n1 or help2−n2
            // slightly negative. An all-zero matrix gives scale 0, and the divisions then produce
            // NaN.
            double help2 = ((n1 + n2) / 2) + Math.Sqrt(Math.Abs(help1));

            scale = Math.Sqrt(help2);

            R1.A11 = a / scale;
            R1.A12 = b / scale;
            R1.A13 = signum * Math.Sqrt(Math.Abs(help2 - n1)) / scale;

            R1.A21 = c / scale;
            R1.A22 = d / scale;
            R1.A23 = Math.Sqrt(Math.Abs(help2 - n2)) / scale;

            // The third row is the cross product of the first two, completing a right-handed
            // frame.
            R1.A31 = R1.A12 * R1.A23 - R1.A13 * R1.A22;
            R1.A32 = R1.A13 * R1.A21 - R1.A11 * R1.A23;
            R1.A33 = R1.A11 * R1.A22 - R1.A12 * R1.A21;

            R2.A11 = R1.A11;
            R2.A12 = R1.A12;
            R2.A13 = R1.A13;

            R2.A21 = R1.A21;
            R2.A22 = R1.A22;
            R2.A23 = R1.A23;

            R2.A31 = R1.A31;
            R2.A32 = R1.A32;
            R2.A33 = R1.A33;

            // R2 is R1 with the third column negated, the mirrored tilt that projects to the same
            // 2D matrix. Its third row is then recomputed. In the example above this flips alpha
            // from −60° to +60°.
            R2.A13 = R1.A13 * -1;
            R2.A23 = R1.A23 * -1;

            R2.A31 = R2.A12 * R2.A23 - R2.A13 * R2.A22;
            R2.A32 = R2.A13 * R2.A21 - R2.A11 * R2.A23;
            R2.A33 = R2.A11 * R2.A22 - R2.A12 * R2.A21;
        }

        /// <summary>
        /// Reads x, y and z angles from the matrix in degrees. alpha and gamma lie in (−180,180];
        /// beta lies in [−90,90] because the second Atan2 argument is never negative.
        /// </summary>
        public void extractAngles(ref TMatrix3X3 R, out double alpha, out double beta, out double gamma)
        {
            alpha = Math.Atan2(R.A32, R.A33);
            beta = Math.Atan2(-R.A31, Math.Sqrt(Math.Pow(R.A32, 2) + Math.Pow(R.A33, 2)));
            gamma = Math.Atan2(R.A21, R.A11);

            alpha = alpha * 180 / Math.PI;
            beta = beta * 180 / Math.PI;
            gamma = gamma * 180 / Math.PI;
        }
    }
}
