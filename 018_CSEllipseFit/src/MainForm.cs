/*
 * Finds edge points along a ring of rotated search rectangles in a loaded or grabbed image, fits a
 * circle or an ellipse to them, and draws the results as overlays on the display control.
 * FitConicSection drives each pass: it clears the overlays, calls FindEdges, which steps the
 * rectangles around the chosen center and runs FindEdge in each one, then passes the point list to
 * FitCircle or FitEllipse according to the combo box. Nearly every settings control calls
 * FitConicSection again on change, so the results always follow the current settings. The Draw
 * helpers share the _ovlID counter, which FitConicSection resets before each pass.
 */
using System;
using System.Windows.Forms;

using Cvb;
using static Cvb.Image;
using static Cvb.Edge;
using static Cvb.Plugin;
using System.Drawing;
using System.IO;


namespace CSEllipseFit
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Id given to the next overlay object; each Draw helper uses it and then increments it,
        /// and FitConicSection resets it to 0 after removing all overlays.
        /// </summary>
        private int _ovlID; // serial identifier for new plugInObject
      
        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The image load must happen before the first fit, since FindEdge searches
            // _image.Image.
            _image.LoadImage("%CVB%Tutorial\\Foundation\\Images\\Ellipse\\ellipse.bmp");
            // Setting these three selections fires their SelectedIndexChanged handlers, and they
            // must be set before FitConicSection, which calls SelectedItem.ToString() on them.
            cbCircleEllipse.SelectedItem = "Ellipse";
            cbEdgeMethod.SelectedItem = "Threshold";
            cbEdgePolarity.SelectedItem = "Positive";
            FitConicSection(); // fit the conic section
        }

        /// <summary>
        /// Runs one full measuring pass and reports any exception in a message box instead of
        /// letting it escape an event handler.
        /// </summary>
        private void FitConicSection()
        {
            try
            {
                // clean up
                _display.RemoveAllOverlayObjects();
                // Ids start again at 0 because every overlay was just removed.
                _ovlID = 0;
                toolStripStatusLabel.Text = "";

                // find edges in image to refine
                using (SharedPixelList edges = FindEdges())
                {
                    // Each edge point is one pixel-list entry, so the count checks whether the fit
                    // has enough data: at least 3 points for a circle and at least 6 for an
                    // ellipse, otherwise only the status text is set.
                    int count = Cvb.Image.PixelListCount(edges);
                    if (cbCircleEllipse.SelectedItem.ToString() == "Circle" && count >= 3)
                        FitCircle(edges);
                    else if (cbCircleEllipse.SelectedItem.ToString() == "Ellipse" && count >= 6)
                        FitEllipse(edges);
                    else
                        toolStripStatusLabel.Text = "Not enough edge points!";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true and shows center and diameter rounded to 2 decimals when the regression
        /// returns 0; any other return leaves the text boxes and overlays unchanged.
        /// </summary>
        private bool FitCircle(SharedPixelList edgePL)
        {
            // calculate a circle with the fitted points
            double centerX, centerY, diameter;
            if (Foundation.CalculateCircleRegression(edgePL, out centerX, out centerY, out diameter) == 0)
            {
                tbEllipseCenterX.Text = Math.Round(centerX, 2).ToString();
                tbEllipseCenterY.Text = Math.Round(centerY, 2).ToString();
                tbDiameter.Text = Math.Round(diameter, 2).ToString();

                using (SharedPixelList pl = CreatePixelList())
                {
                    // The overlay center is truncated to whole pixels, so for example 412.87 is
                    // drawn at 412.
                    Point center = new Point((int)centerX, (int)centerY);
                    DrawCircleOverlay(pl, center, diameter / 2, Color.Red);
                    _display.Refresh();
                }
                return true;
            }
            else
                return false; // circle calculation failed
        }

        private bool FitEllipse(SharedPixelList edgePL)
        {
            double centerX, centerY, major, minor, radAngle;
            // A return value of 0 means the regression succeeded; any other value makes this
            // method return false with no output.
            if (Foundation.CalculateEllipseRegression(edgePL, out centerX, out centerY, out major, out minor, out radAngle) == 0)
            {
                // The two axis values are sorted so the larger is always shown as semi-major,
                // whatever order the regression returns them in.
                double semiMajor = Math.Max(Math.Round(major, 2), Math.Round(minor, 2));
                double semiMinor = Math.Min(Math.Round(major, 2), Math.Round(minor, 2));
                // A semi-major axis over twice the image width is rejected, for example over 1600
                // for an 800-pixel image, and nothing is drawn.
                if(semiMajor > 2 * _image.ImageWidth)
                {
                    toolStripStatusLabel.Text = "Ellipse too big!";
                    return false;
                }
                
                // The average of the two semi-axes is a mean radius, so the value shown is
                // doubled: semi-axes 100 and 80 give 90 here and 180 in the box.
                double diameter = (major + minor) / 2; // calculate the mean diameter
                tbDiameter.Text = Math.Round(diameter * 2, 2).ToString();
                tbMajorAxis.Text = semiMajor.ToString();
                tbMinorAxis.Text = semiMinor.ToString();
                // Ovality is the semi-major to semi-minor ratio, for example 100 / 80 = 1.25; a
                // circle gives 1.
                tbOvality.Text = Math.Round((semiMajor / semiMinor), 2).ToString();
                tbEllipseCenterX.Text = Math.Round(centerX, 2).ToString();
                tbEllipseCenterY.Text = Math.Round(centerY, 2).ToString();
                // The angle is shown with a degree sign, and DrawEllipseOverlay converts it from
                // degrees to radians for drawing.
                tbRot.Text = Math.Round(radAngle, 2).ToString() + "°";

                DrawEllipseOverlay(centerX, centerY, semiMajor, semiMinor, radAngle);

                return true;
            }
            else
                return false; // ellipse calculation failed
        }

        /// <summary>
        /// Builds a ring of equally spaced search rectangles around the center, looks for one edge
        /// in each, and returns the found points as a 3-value pixel list of x, y and edge quality;
        /// the caller owns and disposes the list.
        /// </summary>
        private SharedPixelList FindEdges()
        {
            // init the center of the rotation
            Point pos0 = new Point((int)nudCenterX.Value, (int)nudCenterY.Value);
            int rectLength = (int)nudRectLength.Value;
            int rectWidth = (int)nudRectWidth.Value;
            // The rectangle starts half its length inside the radius, so its middle lies on the
            // radius circle: with radius 208 and length 136 it covers 140 to 275 pixels from the
            // center.
            int rectRadius = (int)nudRadius.Value - rectLength / 2;
            double rectCount = (double)nudRectCount.Value;
            int edgeTresh = (int)nudEdgeThresh.Value;
            // With the default 16 rectangles the step is 2π / 16, which is 22.5 degrees.
            double stepAngle = ((Math.PI * 2) / rectCount);
            double rectRotationDeg = (double)nudRotation.Value;
            
            // create a TDRect structure that represents the unrotated rectangle
            Point pos1 = new Point(pos0.X + rectRadius, pos0.Y - rectWidth / 2);

            // The unrotated rectangle lies to the right of the center and straddles the center
            // row; integer division gives width 3 an offset of 1, so rows y-1 to y+1 are covered.
            TDRect rect = new TDRect()
            {
                Left = pos1.X,
                Top = pos1.Y,
                Right = pos1.X + rectLength - 1,
                Bottom = pos1.Y + rectWidth - 1,
            };

            // convert the start angle to radians
            double rectRotationRad = DegToRad(rectRotationDeg);

            // create the returned list
            SharedPixelList pl = CreatePixelList();
            
            // loop through the 360 degrees of rotation
            for (double alpha = rectRotationRad; alpha < (Math.PI * 2) + rectRotationRad; alpha += stepAngle)
            {
                // rotate current pos1 around center
                Point posRotated = RotatePoint(pos1, pos0, alpha);

                // draw rotated rect overlay
                DrawRotatedRectOverlay(posRotated, rectLength, rectWidth, alpha );

                // find edge with the selected method in the rotated rect area
                TEdgeResult r = FindEdge(cbEdgeMethod.SelectedItem.ToString(), RotateTArea(RectToArea(rect), pos0, alpha), edgeTresh, cbEdgePolarity.SelectedItem.ToString() == "Positive");

                // if an edge was found add it to the list
                if (r.quality > -1)
                    if (!Cvb.Image.AddPixel(pl, new double[] { r.x, r.y, r.quality }))
                        throw new System.IO.InvalidDataException();
            }

            // show all found edge points in the current display
            if(Cvb.Image.PixelListCount(pl) > 0)
                DrawPixelListOverlay(pl, Color.Yellow, 5);
            // Refresh runs even when no edge was found, so the green rectangles drawn in the loop
            // still show.
            _display.Refresh();

            return pl;
        }

        /// <summary>
        /// Picks the search by the method name: "Threshold" uses TSFindFirstEdge, "Contrast" uses
        /// CSFindFirstEdge, both with the threshold and polarity, and any other name uses
        /// OSFindBestEdge, which takes only the polarity.
        /// </summary>
        private TEdgeResult FindEdge(string edgeMethod, TArea rotatedArea, int edgeThreshold, bool positiveEdge)
        {
            TEdgeResult result;
            if (edgeMethod == "Threshold") // in this mode a minimum contrast is needed to find an edge
            {
                Edge.TSFindFirstEdge(_image.Image, 0, 1000, rotatedArea, edgeThreshold, cbEdgePolarity.SelectedItem.ToString() == "Positive", out result);
                return result;
            }
            else if (edgeMethod == "Contrast")
            {
                Edge.CSFindFirstEdge(_image.Image, 0, 1000, rotatedArea, edgeThreshold, cbEdgePolarity.SelectedItem.ToString() == "Positive", out result);
                return result;
            }
            else // in this mode the edge polarity is taken into account
            {
                TPolarity p = new TPolarity();
                if (positiveEdge) p = TPolarity.epPositive; else p = TPolarity.epNegative;
                Edge.OSFindBestEdge(_image.Image, 0, 1000, rotatedArea, p, out result);
                return result;
            }
        }

        /// <summary>
        /// Draws a circle overlay from two points in the list: the center and a point one radius to
        /// its right.
        /// </summary>
        private void DrawCircleOverlay(SharedPixelList pixelList, Point center, double radius, Color color)
        {
            // add center point to the pixelList
            Cvb.Image.AddPixel(pixelList, new double[] { center.X, center.Y, 0 });

            // add a point on the circle edge to the pixelList (offset in X only)
            Cvb.Image.AddPixel(pixelList, new double[] { center.X + radius, center.Y, 0 } );

            // set the pixelList as point list
            TPixelListPlugInData data = new TPixelListPlugInData(pixelList, TPenStyle.psSolid, 1);

            // add circle overlay
            _display.AddOverlayObjectNET2("Circle", "", false, false,
                            ColorToInt32(Color.Red), ColorToInt32(color), false, _ovlID, (long)pixelList, data.ToIntPtr().ToInt32());

            _ovlID++;
        }

        /// <summary>
        /// Samples the rotated ellipse as a point list and draws it in red; the rotation is
        /// expected in degrees.
        /// </summary>
        private void DrawEllipseOverlay(double centerX, double centerY, double majorAxis, double minorAxis, double rotation)
        {
            // calculate the number of points of the ellipse
            double circum = Math.PI * Math.Sqrt(2 * (Math.Pow(majorAxis, 2) + Math.Pow(minorAxis, 2))); // approximation of the circumference
            // The step gives about one point per pixel of the estimated circumference: semi-axes
            // 100 and 80 give π·√32800 ≈ 569 pixels, a step of about 0.011 radians, and about 569
            // points.
            double step = (2 * Math.PI) / circum; // insert a point every 1px
            double rad = DegToRad(rotation);
            
            // create pixel list with the points of the ellipse
            using (SharedPixelList pl = CreatePixelList())
            {
                for (double t = 0; t < (Math.PI * 2); t += step)
                {
                    // Parametric ellipse point at angle t, rotated by rad around the center.
                    double x = centerX + majorAxis * Math.Cos(t) * Math.Cos(rad) - minorAxis * Math.Sin(t) * Math.Sin(rad);
                    double y = centerY + majorAxis * Math.Cos(t) * Math.Sin(rad) + minorAxis * Math.Sin(t) * Math.Cos(rad);
                    if (!Cvb.Image.AddPixel(pl, new double[] { x, y, 0 }))
                        throw new System.IO.InvalidDataException();
                }
               
                if (Cvb.Image.PixelListCount(pl) > 0)
                    DrawPixelListOverlay(pl, Color.Red, 2);
            }

            _display.Refresh(); // refresh display
        }

        /// <summary>
        /// Draws every point of the list as a filled marker with the given size and color.
        /// </summary>
        private void DrawPixelListOverlay(SharedPixelList pixelList, Color color, int size )
        {
            // set the pixelList as point list
            TPixelListPlugInData data = new TPixelListPlugInData(pixelList, TPenStyle.psSolid, size);

            // add overlay
            _display.AddOverlayObjectNET2("PixelList", "", false, false,
                            ColorToInt32(color), ColorToInt32(color), true, _ovlID, (long)pixelList, data.ToIntPtr().ToInt32());

            _ovlID++;
        }
        
        /// <summary>
        /// The base point is the rotated corner of the search rectangle, and the plugin gets the
        /// angle in degrees.
        /// </summary>
        private void DrawRotatedRectOverlay(Point basePoint, int length, int width, double angle)
        {
            // create pixelList and add basePoint
            SharedPixelList pl;
            Cvb.Image.CreatePixelList(3, out pl);
            Cvb.Image.AddPixel(pl, new double[] { basePoint.X, basePoint.Y, 0 });

            // add rectangle overlay
            TRotatedRectPlugInData data = new TRotatedRectPlugInData(length, width, RadToDeg(angle));
            _display.AddOverlayObjectNET2("RotatedRect", "", false, false,
                            ColorToInt32(Color.LimeGreen), ColorToInt32(Color.LimeGreen), false, _ovlID, (long)pl, data.ToIntPtr().ToInt64());

            _ovlID++;
        }

        /// <summary>
        /// Rotates pt around pivotPt by alpha radians and rounds to whole pixels; with y pointing
        /// down, a positive angle turns clockwise on screen, for example (540, 290) around (400,
        /// 290) by π/2 gives (400, 430).
        /// </summary>
        private static Point RotatePoint(Point pt, Point pivotPt, double alpha)
        {
            Point point = new Point();
            point.X = (int)Math.Round(pivotPt.X + (pt.X - pivotPt.X) * Math.Cos(alpha) - (pt.Y - pivotPt.Y) * Math.Sin(alpha));
            point.Y = (int)Math.Round(pivotPt.Y + (pt.X - pivotPt.X) * Math.Sin(alpha) + (pt.Y - pivotPt.Y) * Math.Cos(alpha));
            return point;
        }

        /// <summary>
        /// Rotates the three defining points of the area around the pivot, so the search area turns
        /// with its overlay rectangle.
        /// </summary>
        private static TArea RotateTArea(TArea area, Point pivotPt, double alpha)
        {
            Point[] points = AreaToPoints(area);
            Point[] rotPoints = new Point[3] { RotatePoint(points[0], pivotPt, alpha), RotatePoint(points[1], pivotPt, alpha), RotatePoint(points[2], pivotPt, alpha) };
            return new TArea
            {
                X0 = rotPoints[0].X,
                Y0 = rotPoints[0].Y,
                X1 = rotPoints[1].X,
                Y1 = rotPoints[1].Y,
                X2 = rotPoints[2].X,
                Y2 = rotPoints[2].Y,
            };
        }

        private static Point[] AreaToPoints(TArea area)
        {
            return new Point[3]
            { 
                new Point((int)area.X0, (int)area.Y0), 
                new Point((int)area.X1, (int)area.Y1), 
                new Point((int)area.X2, (int)area.Y2) 
            };
        }
        
        /// <summary>
        /// Makes a binary image of the pixels at or above the threshold; a negative result from the
        /// library raises InvalidOperationException.
        /// </summary>
        private static SharedImg CreateThresholdImg(IMG img, int threshold)
        {
            double[] p = new double[1] { threshold };
            IMG grayThrImg;
            if (Foundation.CreateConstantThresholdImage(img, ref p, Foundation.ThresholdComparison.ocGreaterOrEqual, out grayThrImg) < 0)
                throw new InvalidOperationException();
            else
                return new SharedImg(grayThrImg);
        }

        /// <summary>
        /// Maps the rectangle to an area with origin at top-left, second point at bottom-left and
        /// third point at top-right.
        /// </summary>
        private static TArea RectToArea(TDRect rect)
        {
            return new TArea
            {
                X0 = rect.Left,
                Y0 = rect.Top,
                X1 = rect.Left,
                Y1 = rect.Bottom,
                X2 = rect.Right,
                Y2 = rect.Top,
            };
        }
        
        private SharedImg ConvertToGreyScale(IMG inputImg)
        {
            SharedImg grayScaleImg;
            Foundation.ConvertRGBToGrayScaleStandard(inputImg, out grayScaleImg);
            return grayScaleImg;
        }

        /// <summary>
        /// Converts radians to degrees, for example π / 2 gives 90.
        /// </summary>
        private static double RadToDeg(double radiant) => radiant * 180 / Math.PI;

        /// <summary>
        /// Converts degrees to radians, for example 90 gives π / 2.
        /// </summary>
        private static double DegToRad(double radiant) => radiant * Math.PI / 180;

        /// <summary>
        /// Each entry of these lists holds 3 values: x, y and a third value such as edge quality.
        /// </summary>
        private static SharedPixelList CreatePixelList()
        {
            SharedPixelList pl;
            Cvb.Image.CreatePixelList(3, out pl);
            return pl;
        }

        /// <summary>
        /// Each image snapped while grabbing is measured again.
        /// </summary>
        private void _image_ImageSnaped(object sender, EventArgs e)
        {
            FitConicSection(); // fit the conic section
            _display.Refresh();
        }

        private void _image_ImageUpdated(object sender, EventArgs e)
        {
            // Limits the center and radius inputs to the new image size; if a current value is
            // above the new maximum, NumericUpDown lowers it and its ValueChanged handler refits.
            _display.Image = _image.Image;
            checkBoxGrab.Enabled = _image.IsGrabber;

            nudCenterX.Maximum = ImageWidth(_image.Image);
            nudCenterY.Maximum = ImageHeight(_image.Image);
            nudRadius.Maximum = ImageHeight(_image.Image);
        }
         
        private void btnOpen_Click(object sender, EventArgs e)
        {
            // Colour images are converted to gray scale after loading, before they are searched.
            _image.LoadImageByDialog();
            TColorModel colorModel = ImageColorModel(_image.Image);
            if (colorModel != TColorModel.cmGray)
                _image.Image = ConvertToGreyScale(_image.Image);
        }

        private void btnFitConicSection_Click(object sender, EventArgs e)
        {
            FitConicSection(); // fit the conic section
        }

        private void cbCircleEllipse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Circle mode hides the ellipse-only results and clears the old values so results from
            // the other mode do not stay on screen.
            if (cbCircleEllipse.Text == "Circle") // change captions
            {
                panelEllipse.Visible = false;
                labelCalcCenterX.Text = "Circle Center X";
                labelCalcCenterY.Text = "Circle Center Y";
                labelDiameter.Text = "Diameter";
                tbEllipseCenterX.Text = string.Empty;
                tbEllipseCenterY.Text = string.Empty;
                tbDiameter.Text = string.Empty;
                labelRot.Text = string.Empty;
                btnFitConicSection.Text = "Fit Circle";
            }
            else if (cbCircleEllipse.Text == "Ellipse") // change captions
            {
                panelEllipse.Visible = true;
                labelCalcCenterX.Text = "Ellipse Center X";
                labelCalcCenterY.Text = "Ellipse Center Y";
                labelDiameter.Text = "Mean Diameter";
                labelRot.Text = "Rotation";
                tbEllipseCenterX.Text = "";
                tbEllipseCenterY.Text = "";
                tbDiameter.Text = "";
                tbMajorAxis.Text = "";
                tbMinorAxis.Text = "";
                tbOvality.Text = "";
                tbRot.Text = "";
                btnFitConicSection.Text = "Fit Ellipse";
            }
        }

        private void checkBoxGrab_CheckedChanged(object sender, EventArgs e)
        {
            _image.Grab = checkBoxGrab.Checked;
        }

        private void nudEdgeThresh_ValueChanged(object sender, EventArgs e)
        {
            // The fit always runs on the original image; the thresholded image below is only for
            // display.
            FitConicSection();
            if (cbEdgeThresh.Checked) // if the thesholded image is displayed
            {
                _display.Image = CreateThresholdImg(_image.Image, (int)nudEdgeThresh.Value); // recreate the thresholded image
                _display.Refresh();
            }
        }

        private void cbEdgeMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // the edge threshold is not used in the method "Best Edge" and disabled there
            if (cbEdgeMethod.SelectedItem.ToString() == "Best Edge")
            {
                cbEdgeThresh.Enabled = false;
                nudEdgeThresh.Enabled = false;
            }
            else
            {
                cbEdgeThresh.Enabled = true;
                nudEdgeThresh.Enabled = true;
            }
        }

        /// <summary>
        /// Switches the display between the thresholded view and the original image; edge search
        /// always uses _image.Image.
        /// </summary>
        private void cbEdgeThresh_CheckedChanged(object sender, EventArgs e)
        {
            if (cbEdgeThresh.Checked)
            {
                _display.Image = CreateThresholdImg(_image.Image, (int)nudEdgeThresh.Value);
                _display.Refresh();
            }
            else
            {
                _display.Image = _image.Image;
                _display.Refresh();
            }
        }

        private void nudCenterX_ValueChanged(object sender, EventArgs e)
        {
            FitConicSection();
        }

        private void nudCenterY_ValueChanged(object sender, EventArgs e)
        {
            FitConicSection();
        }

        private void nudRectCount_ValueChanged(object sender, EventArgs e)
        {
            FitConicSection();
        }

        private void nudRadius_ValueChanged(object sender, EventArgs e)
        {
            FitConicSection();
        }

        private void nudRectLength_ValueChanged(object sender, EventArgs e)
        {
            FitConicSection();
        }

        private void nudRectWidth_ValueChanged(object sender, EventArgs e)
        {
            FitConicSection();
        }

        private void nudRotation_ValueChanged(object sender, EventArgs e)
        {
            FitConicSection();
        }
    }
}
