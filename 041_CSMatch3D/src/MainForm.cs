using System;
using System.IO;
using System.Windows.Forms;
using Cvb;

namespace CSMatch3D
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// This holds the return code of the last library call that assigned it.
        /// </summary>
        int result;

        // global Shared Composite Point Clouds
        SharedComposite _modelPointCloud;
        SharedComposite _partPointCloud;

        // global Shared Composite Float Rectified Point Clouds
        SharedImg _modelRectifiedRangeMap;
        SharedImg _partRectifiedRangeMap;
        SharedImg _differenceImageFloat;
        SharedImg _differenceImagePseudoColor;

        #region Main

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            result = Core3D.LoadFile(Environment.ExpandEnvironmentVariables("%CVB%") + @"Tutorial\Match3D\Images\CanLid_Model.ply", ref _modelPointCloud);
            result = Core3D.LoadFile(Environment.ExpandEnvironmentVariables("%CVB%") + @"Tutorial\Match3D\Images\CanLid_Part.ply", ref _partPointCloud);

            // This runs after the model is loaded, because the bounding box and point count come
            // from _modelPointCloud.
            AutoFillRectificationParameters();

            // Add Model Point Cloud into Viewer as first Point Cloud, red
            axCVCore3DViewer_PointClouds.AddPointCloudSolid(_modelPointCloud, 0xFF0000u, 1, 1, 1, 0);
            // Add Part Point Cloud into Viewer as second Point Cloud, blue
            axCVCore3DViewer_PointClouds.AddPointCloudSolid(_partPointCloud, 0x0000FFu, 1, 1, 1, 1);
            // Reset Camera to automatically center Point Clouds in view
            axCVCore3DViewer_PointClouds.ResetCamera();
        }
        #endregion


        #region Private Methods

        private string LoadPathFromDialog()
        {
            // Use OpenFileDialog to let User select File to be loaded
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All files (*.*)|*.*" +
                "|ASCII (*.asc;*.pts;*.txt;*.xyz)|*.asc;*.pts;*.txt;*.xyz" +
                "|Polygon File Format  (*.ply)|*.ply" +
                "|Standard Transformation Language (*.stl)|*.stl" +
                "|Wavefront Object Format (*.obj)|*.obj" +
                "|XYZ Tagged Image File Format (*.tif;*.tiff)|*.tif;*.tiff";
            // FilterIndex is 1-based, so 1 selects "All files".
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                //Open the selected file to read, will raise an exception in case of error
                try
                {
                    // The stream is opened only to check that the file can be read. It is not
                    // kept; loading reopens the file by its path.
                    openFileDialog.OpenFile();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
            // The path is returned whatever the dialog result was, and callers pass it straight to
            // the load call.
            return openFileDialog.FileName;
        }

        private string SavePathFromDialog(PathType saveType)
        {
            // Use SaveFileDialog to let User select File to be saved
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            if (saveType == PathType.PointCloud)
            {
                saveFileDialog.Filter = "All files (*.*)|*.*" +
                "|ASCII (*.asc;*.pts;*.txt;*.xyz)|*.asc;*.pts;*.txt;*.xyz" +
                "|Polygon File Format  (*.ply)|*.ply" +
                "|Standard Transformation Language (*.stl)|*.stl" +
                "|Wavefront Object Format (*.obj)|*.obj" +
                "|XYZ Tagged Image File Format (*.tif;*.tiff)|*.tif;*.tiff";
            }
            else if (saveType == PathType.Image)
            {
                saveFileDialog.Filter = "All files (*.*)|*.*" +
                "|TIFF (*.tiff;*.tif)|*.tiff;*.tif";
            }
            // FilterIndex 2 preselects the second entry: ASCII for point clouds and TIFF for
            // images.
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.RestoreDirectory = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Stream fileStream;

                // Opening the stream creates or truncates the chosen file. Closing it right away
                // leaves the real write to the caller.
                if ((fileStream = saveFileDialog.OpenFile()) != null)
                {
                    fileStream.Close();
                }
            }

            return saveFileDialog.FileName;
        }

        private void AutoFillRectificationParameters()
        {
            Core3D.Cuboid _axisAlignedBoundingBox = new Core3D.Cuboid();
            Core3D.PointCloudCalculateBoundingBox(_modelPointCloud, ref _axisAlignedBoundingBox);
            // This is used only as a count. It stays 0 if the query leaves it untouched.
            Int64 pointCloudSize = (int)0;
            Core3D.PointCloudGetNumPoints(_modelPointCloud, ref pointCloudSize);

            numericUpDown_rectXmin.Value = (decimal)_axisAlignedBoundingBox.X.Min;
            numericUpDown_rectXmax.Value = (decimal)_axisAlignedBoundingBox.X.Max;
            numericUpDown_rectYmin.Value = (decimal)_axisAlignedBoundingBox.Y.Min;
            numericUpDown_rectYmax.Value = (decimal)_axisAlignedBoundingBox.Y.Max;
            // The background sits 10 units below the lowest model Z and is rounded to a whole
            // number, so empty cells stay under every real height. For example, Z.Min = 3.7 gives
            // -6.3, which rounds to -6.
            numericUpDown_bgValue.Value = (decimal)Math.Round(_axisAlignedBoundingBox.Z.Min - 10.0);

            // With no points there is no density to base a size on, so the previous width and
            // height are kept.
            if (0 < pointCloudSize)
            {
                // The image size is chosen so that width × height is about the point count and
                // width / height matches the X/Y aspect of the bounding box. For example, 10000
                // points spanning 200 in X and 50 in Y give an aspect of 4, a width of sqrt(40000)
                // = 200 and a height of 10000 / 200 = 50.
                double aspectRatioXY = (_axisAlignedBoundingBox.X.Max - _axisAlignedBoundingBox.X.Min) / (_axisAlignedBoundingBox.Y.Max - _axisAlignedBoundingBox.Y.Min);
                numericUpDown_rectImageWidth.Value = (decimal)Math.Sqrt(pointCloudSize * aspectRatioXY);
                // Height is derived from the width just written, so the width control must be set
                // first. Both controls are limited to 0..99999 by the designer.
                numericUpDown_rectImageHeight.Value = (decimal)pointCloudSize / numericUpDown_rectImageWidth.Value;
            }
        }

        private void ChooseDifferenceImageDisplay()
        {
            // Just display Float or RGB difference image in seperate viewer (as switching between tabPages is not possible)
            if (checkBox_LUT.Checked)
                axCVdisplay_diffImage.Image = _differenceImagePseudoColor;
            else
                axCVdisplay_diffImage.Image = _differenceImageFloat;
        }


        /// <summary>
        /// This function is used for pseudo coloring. The function clamps all grey values
        /// above/below given limits.
        /// </summary>
        /// <param name="imageFloat">float input image</param>
        private void RemoveOutliersInFloatImage(SharedImg imageFloat)
        {
            double Zmin = (double)numericUpDown_compZmin.Value;
            double Zmax = (double)numericUpDown_compZmax.Value;

            // Compute limits of range
            int height = Image.ImageHeight(imageFloat);
            int width = Image.ImageWidth(imageFloat);
            // The full image is covered, from pixel 0 to width-1 and 0 to height-1 inclusive.
            int xmin = 0, xmax = width - 1, ymin = 0, ymax = height - 1;

            // Go through all pixels of image
            for (int i = 0; i < Image.ImageDimension(imageFloat); i++)
            {
                // Get linear memory access to current image dimension
                if (Utilities.GetLinearAccess(imageFloat, i, out IntPtr rowPtr,
                    out int xpitch, out int ypitch))
                {
                    // create the correct pointer arithmetic for unsized pointers
                    var pixelType = Image.ImageDatatype(imageFloat, i);
                    unsafe
                    {
                        byte* bRowPtr = (byte*)rowPtr.ToPointer();
                        for (int y = ymin; y <= ymax; ++y)
                        {
                            for (int x = xmin; x <= xmax; ++x)
                            {
                                // read pointers and cast them to suitable type
                                float* p = (float*)(bRowPtr + (x * xpitch) + (y * ypitch));
                                // check every pixel
                                if ((*p) > Zmax)
                                    *p = (float)Zmax;
                                if ((*p) < Zmin)
                                    *p = (float)Zmin;
                            }
                        }
                    }
                }
            }
        }

        private double[] FindMinMaxOfFloatImage(SharedImg imageFloat)
        {
            // Index 0 holds the minimum and index 1 holds the maximum. Callers read them in that
            // order.
            double[] minMax = new double[2];

            // Get limits and dimensions of range
            int height = Image.ImageHeight(imageFloat);
            int width = Image.ImageWidth(imageFloat);
            int xmin = 0, xmax = width - 1, ymin = 0, ymax = height - 1;

            // Go through all pixels of image
            for (int i = 0; i < Image.ImageDimension(imageFloat); i++)
            {
                // Get linear memory access to current image dimension
                if (Utilities.GetLinearAccess(imageFloat, i, out IntPtr rowPtr,
                    out int xpitch, out int ypitch))
                {
                    // create the correct pointer arithmetic for unsized pointers
                    var pixelType = Image.ImageDatatype(imageFloat, i);
                    unsafe
                    {
                        byte* bRowPtr = (byte*)rowPtr.ToPointer();
                        for (int y = ymin; y <= ymax; ++y)
                        {
                            for (int x = xmin; x <= xmax; ++x)
                            {
                                // read pointers and cast them to suitable type
                                float* p = (float*)(bRowPtr + (x * xpitch) + (y * ypitch));
                                // check every pixel
                                if ((x == 0) && (y == 0))
                                {
                                    minMax[0] = (*p);
                                    minMax[1] = (*p);
                                }

                                if ((*p) > minMax[1])
                                    minMax[1] = (*p);
                                if ((*p) < minMax[0])
                                    minMax[0] = (*p);
                            }
                        }
                    }
                }
            }
            return minMax;
        }

        private void CreatePseudoColorImage()
        {
            // Remove Ouliers to display Difference Image in Pseudo Colors, on a copy so that the
            // difference image keeps its values for other limits
            SharedImg clampedDifferenceImage = null;
            Image.CreateDuplicateImage(_differenceImageFloat, out clampedDifferenceImage);
            RemoveOutliersInFloatImage(clampedDifferenceImage);

            // Calculate Look-Up Table (LUT)
            double[] breakpoints = { 0, 63, 127, 190, 255 };
            double[] greenPts = { 0, 255, 205, 255, 0 };
            double[] redPts = { 0, 0, 50, 255, 255 };
            double[] bluePts = { 139, 255, 50, 0, 0 };
            // The order must stay red, green, blue, because the three LUT planes are concatenated
            // in this order into the RGB image.
            double[][] LUTPoints = new double[3][];
            LUTPoints[0] = redPts;
            LUTPoints[1] = greenPts;
            LUTPoints[2] = bluePts;

            // Generate Pseudo Color Image and loop over all 3 colors
            SharedImg scalesDifferenceImage = null;
            // Fit Difference Image in the range of 0-255
            Foundation.ScaleTo8BPPUnsigned(clampedDifferenceImage, ref scalesDifferenceImage);

            SharedImg[] LUTImages = new SharedImg[3];

            for (int i = 0; i < 3; i++)
            {
                // Apply colors to scaled greyscale Image
                Foundation.ApplyLUTLinear(scalesDifferenceImage, 0, 5, breakpoints, LUTPoints[i], ref LUTImages[i]);
            }

            // Create Concatenated image in RGB format (c=3)
            Image.CreateConcatenatedImage(LUTImages, true, ref _differenceImagePseudoColor);

            // Display Image
            axCVdisplay_diffImage.Image = _differenceImagePseudoColor;
        }

        #endregion
        #region Menu Actions

        private void modelToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Only one PointCloud can be loaded at a time. Will raise an exception if more than one PointCloud is in file.
            // Use LoadComposite to load composites with more than one PointCloud.
            string modelFilePath = LoadPathFromDialog();
            // A negative return code means the load failed. In that case the previous model and
            // viewer stay unchanged.
            if (Core3D.LoadFile(modelFilePath, ref _modelPointCloud) < 0)
            {
                MessageBox.Show("Error loading model point cloud", "WARNING");
                return;
            }

            // Calculate Bounding Box of PointCloud
            AutoFillRectificationParameters();

            // Add Model Point Cloud into Viewer as first Point Cloud, red
            axCVCore3DViewer_PointClouds.AddPointCloudSolid(_modelPointCloud, 0xFF0000u, 1, 1, 1, 0);
            // Reset Camera to automatically center Point Clouds in view
            axCVCore3DViewer_PointClouds.ResetCamera();
        }

        private void partToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Only one PointCloud can be loaded at a time. Will raise an exception if more than one PointCloud is in file.
            // Use LoadComposite to load composites with more than one PointCloud.
            string partFilePath = LoadPathFromDialog();
            // A negative return code means the load failed. In that case the previous part and
            // viewer stay unchanged.
            if (Core3D.LoadFile(partFilePath, ref _partPointCloud) < 0)
            {
                MessageBox.Show("Error loading part point cloud", "WARNING");
                return;
            }

            // Add Part Point Cloud into Viewer as second Point Cloud, blue
            axCVCore3DViewer_PointClouds.AddPointCloudSolid(_partPointCloud, 0x0000FFu, 1, 1, 1, 1);
            // Reset Camera to automatically center Point Clouds in view
            axCVCore3DViewer_PointClouds.ResetCamera();
        }

        private void matchPointCloudsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The menu item reuses the button handler. Sender and args are not used.
            button_Match3D_Click(null, null);
        }

        private void button_Match3D_Click(object sender, EventArgs e)
        {
            // Tab index 0 is the "Point Clouds" page.
            tabControl1.SelectTab(0);

            // Configure MatchParameters before they are passed to the Match3D Library.
            Match3D.MatchParameters Cvb_Parameters;
            Cvb_Parameters.MaxIterations = (int)numericUpDown_maxIterations.Value;
            Cvb_Parameters.MaxStdDevDistance = (double)numericUpDown_maxStdDevDistance.Value;
            Cvb_Parameters.DeltaRmsThreshold = (double)numericUpDown_RMSThreshold.Value;

            // Get the transformation from the ICP algorithm
            Core3D.Transformation matrix = new Core3D.Transformation();
            // The transformation starts from all-zero fields. It is filled in by the match call.
            matrix = default(Core3D.Transformation);
            double resultingRmsDistance = 0;
            Int32 resultingNumberIterations = 0;

            // The function 'MatchDownSampledPointClouds' offers the possibility to downsample PointClouds for 
            // faster calculation at the expense of accuracy. Please observe up/downsampling rates before and after the algorithm.
            result = Match3D.MatchDownsampledPointClouds(_modelPointCloud, (Int64)numericUpDown_maxModelPoints.Value, _partPointCloud, (Int64)numericUpDown_maxPartPoints.Value,
                Cvb_Parameters, ref resultingRmsDistance, ref resultingNumberIterations, ref matrix);
            if (result < 0)
            {
                MessageBox.Show("Error matching point clouds", "WARNING");
                return;
            }

            // show results
            uint decimalPlacesPrecision = 8;
            string matrixString = "Translation: \n" + matrix.Translation[0].ToString("N" + decimalPlacesPrecision)
                + "\t" + matrix.Translation[1].ToString("N" + decimalPlacesPrecision)
                + "\t" + matrix.Translation[2].ToString("N" + decimalPlacesPrecision)
                + "\n\nRotation Matrix:\n" + matrix.Matrix[0, 0].ToString("N" + decimalPlacesPrecision)
                + "\t" + matrix.Matrix[0, 1].ToString("N" + decimalPlacesPrecision)
                + "\t" + matrix.Matrix[0, 2].ToString("N" + decimalPlacesPrecision)
                + "\n" + matrix.Matrix[1, 0].ToString("N" + decimalPlacesPrecision)
                + "\t" + matrix.Matrix[1, 1].ToString("N" + decimalPlacesPrecision)
                + "\t" + matrix.Matrix[1, 2].ToString("N" + decimalPlacesPrecision)
                + "\n" + matrix.Matrix[2, 0].ToString("N" + decimalPlacesPrecision)
                + "\t" + matrix.Matrix[2, 1].ToString("N" + decimalPlacesPrecision)
                + "\t" + matrix.Matrix[2, 2].ToString("N" + decimalPlacesPrecision)
                + "\n\nFinal RMS of Distances: \n" + resultingRmsDistance.ToString("N" + decimalPlacesPrecision);

            MessageBox.Show(matrixString, "MATCH RESULTS");

            // transform point cloud
            Core3D.TransformPointCloud(_partPointCloud, matrix, _partPointCloud);
            // show point cloud
            axCVCore3DViewer_PointClouds.RemovePointCloud(1);
            axCVCore3DViewer_PointClouds.AddPointCloudSolid(_partPointCloud, 0x0000FFu, 1, 1, 1, 1);
            // Reset Camera to automatically center Point Clouds in view
            axCVCore3DViewer_PointClouds.ResetCamera();
        }
        private void button_Rectify_Click(object sender, EventArgs e)
        {
            // Tab index 1 is the "Rectified Range Maps" page.
            tabControl1.SelectTab(1);

            // Rectification of the model point cloud
            // Param initialisation
            Core3D.Range xRange;
            xRange.Min = (double)numericUpDown_rectXmin.Value;
            xRange.Max = (double)numericUpDown_rectXmax.Value;

            Core3D.Range yRange;
            yRange.Min = (double)numericUpDown_rectYmin.Value;
            yRange.Max = (double)numericUpDown_rectYmax.Value;

            Core3D.CreateRangeMapFromPointCloud(_modelPointCloud, xRange, yRange, (int)numericUpDown_rectImageWidth.Value, (int)numericUpDown_rectImageHeight.Value,
                (double)numericUpDown_bgValue.Value, ref _modelRectifiedRangeMap);
            // rectification of the part point cloud
            // same parameters as for model point cloud ensure comparable range maps
            Core3D.CreateRangeMapFromPointCloud(_partPointCloud, xRange, yRange, (int)numericUpDown_rectImageWidth.Value, (int)numericUpDown_rectImageHeight.Value,
                (double)numericUpDown_bgValue.Value, ref _partRectifiedRangeMap);

            // Display Image
            axCVdisplay_RectRangeMap_Model.Image = _modelRectifiedRangeMap;
            axCVdisplay_RectRangeMap_Part.Image = _partRectifiedRangeMap;
            // The comparison controls become usable only once both range maps exist. The
            // difference step needs both maps.
            checkBox_LUT.Enabled = true;
            button_compareRangemaps.Enabled = true;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Tab index 2 is the "Difference Image" page.
            tabControl1.SelectTab(2);

            // This uses the range maps from the last rectification. Rectify again after a new
            // match for the difference to reflect it.
            Core3D.CreateDifferenceMap(_modelRectifiedRangeMap, _partRectifiedRangeMap, ref _differenceImageFloat);

            double[] minMax = new double[2];
            minMax = FindMinMaxOfFloatImage(_differenceImageFloat);
            // Setting each limit fires numericUpDown_compZmin_ValueChanged, which rebuilds the
            // pseudo-colour image. The explicit call below then builds it once more with both
            // limits set.
            numericUpDown_compZmin.Value = (decimal)minMax[0];
            numericUpDown_compZmax.Value = (decimal)minMax[1];
            CreatePseudoColorImage();
            ChooseDifferenceImageDisplay();
        }

        private void modelRangeMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string imageFilePath = SavePathFromDialog(PathType.Image);

            Image.WriteImageFile(_modelRectifiedRangeMap, imageFilePath);
        }

        private void partRangeMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string imageFilePath = SavePathFromDialog(PathType.Image);

            Image.WriteImageFile(_partRectifiedRangeMap, imageFilePath);
        }

        private void saveTransformedPointCloudToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save previously transformed Point Cloud to file

            // Get file name and Save-Type from User
            var filePath = SavePathFromDialog(PathType.PointCloud);

            // Write Point Cloud to file
            Core3D.WriteFile(_partPointCloud, filePath);
        }

        private void rectifyPointCloudsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            button_Rectify_Click(null, null);
        }

        private void greyscaleDifferenceImageFloatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string imageFilePath = SavePathFromDialog(PathType.Image);

            Image.WriteImageFile(_differenceImageFloat, imageFilePath);
        }

        private void pseudoColorDifferenceImageRGB8BitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string imageFilePath = SavePathFromDialog(PathType.Image);

            Image.WriteImageFile(_differenceImagePseudoColor, imageFilePath);
        }

        private void generateDifferenceImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            button1_Click(null, null);
        }
        /// <summary>
        /// Toggling rebuilds the pseudo-colour image before choosing which image to display, so
        /// both images are current.
        /// </summary>
        private void checkBox_LUT_CheckedChanged(object sender, EventArgs e)
        {
            CreatePseudoColorImage();
            ChooseDifferenceImageDisplay();
        }

        /// <summary>
        /// This handler is wired to both Zmin and Zmax, so changing either limit re-clamps the
        /// float image and rebuilds the colours.
        /// </summary>
        private void numericUpDown_compZmin_ValueChanged(object sender, EventArgs e)
        {
            // Update Pseudo Color Image after change of Limits
            CreatePseudoColorImage();
            ChooseDifferenceImageDisplay();
        }

        #endregion

    }
}
