/*
 * Draws a zigzag line over the result of image.Clone() rather than the passed image, on every
 * plane. It draws a thick stroke in 0 with a thinner stroke in the plane's maximum value on top.
 * Input of any format except None is accepted, and the output format follows the parent processor.
 * It reports a license and no settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

using Stemmer.Cvb;
using Stemmer.Cvb.Wpf;

using TeachBench.Base;
using TeachBench.Base.ViewModels;

namespace TeachBench.ViewModels
{
    internal class BrokenImageProcessor : ProcessorNotificationObject<BrokenImageProcessor, Stemmer.Cvb.Image, ImageFormat>
    {
        #region IImageProcessor Members

        /// <summary>
        /// Group, ID, both icons, Name and Description all throw InvalidOperationException when
        /// read.
        /// </summary>
        public override string Group { get { throw new InvalidOperationException("This operation is not allowed on this object."); } }

        public override string ID { get { throw new InvalidOperationException("This operation is not allowed on this object."); } }

        public override BitmapSource LargeIcon { get { throw new InvalidOperationException("This operation is not allowed on this object."); } }

        public override BitmapSource SmallIcon { get { throw new InvalidOperationException("This operation is not allowed on this object."); } }

        public override string Name { get { throw new InvalidOperationException("This operation is not allowed on this object."); } }

        public override string Description { get { throw new InvalidOperationException("This operation is not allowed on this object."); } }

        public override bool HasLicense
        {
            get { return true; }
        }

        public override bool HasSettings
        {
            get { return false; }
        }

        public override string SettingsDescription
        {
            get { return null; }
        }

        #endregion IImageProcessor Members

        #region Static Members

        /// <summary>
        /// Builds eight points, with x from 30% to 100% of the width in 10% steps and y at k
        /// percent of the height. After each point, k drops by 20 for odd i and rises by 6 for even
        /// i. Traced, k runs 100, 80, 86, 66, 72, 52, 58, 38, giving a jagged line from the bottom
        /// edge at 30% width up to the right edge at 38% height.
        /// </summary>
        private static Point2D[] CreateZigZag(Size size)
        {
            List<Point2D> points = new List<Point2D>();

            for (int i = 3, k = 100; i <= 10; i++)
            {
                points.Add(new Point2D((int)Math.Round(i * size.Width / 10.0), (int)Math.Round(k * size.Height / 100.0)));

                if (i % 2 == 0)
                {
                    k += 6;
                }
                else
                {
                    k -= 20;
                }
            }

            return points.ToArray();
        }

        #endregion Static Members

        #region IProcessor Members

        public override ImageFormat GetOutputFormat()
        {
            return ParentProcessor.GetOutputFormat();
        }

        public override bool IsAcceptableInput(ImageFormat check)
        {
            return !check.Equals(ImageFormat.None);
        }

        public override Stemmer.Cvb.Image Process(Stemmer.Cvb.Image image)
        {
            Stemmer.Cvb.Image destImage = image.Clone();

            Size size = destImage.Size.ToWpfSize();
            Point2D[] zigZag = CreateZigZag(size);
            // Thickness is 5% of the larger side, at least 7 and made odd. For 640x480, 32 becomes
            // 31 and the inner stroke is 27; at the minimum of 7 the inner stroke is 3.
            int thickness = (int)Math.Max(Math.Round(Math.Max(size.Width, size.Height) * 0.05), 7.0);
            if (thickness % 2 == 0)
            {
                thickness--;
            }

            foreach (ImagePlane plane in destImage.Planes)
            {
                ImageDrawer.DrawLines(plane, 0.0, thickness, zigZag);
                // The second stroke on the same points is 4 thinner, leaving a rim of the first
                // stroke's value along both sides of the bright line.
                ImageDrawer.DrawLines(plane, plane.DataType.MaxVal, thickness - 4, zigZag);
            }

            return destImage;
        }

        #endregion IProcessor Members
    }
}
