/*
 * A one-way WPF converter that turns an IProcessor<Image, ImageFormat> or an Image into a text
 * summary of its output format. The summary is the size as WidthxHeight, then either "Nx <type>"
 * when every plane shares one data type or "N [<t1>; <t2>; ...]" otherwise. The size and the plane
 * part are separated by a newline when NewLine is true, which is the default, and by a space
 * otherwise. A null value, or a failure while reading the format, yields an empty string. An
 * unsupported source or target type throws.
 */
using Stemmer.Cvb;

using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TeachBench.Base.Converters
{
    /// <summary>
    /// WPF will use it to create a human-readable string of an object of class IProcessor&lt;Image, ImageFormat&gt;
    /// </summary>
    [ValueConversion(typeof(IProcessor<Image, ImageFormat>), typeof(string))]
    public class ImageProcessorOutputConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The checks run in a fixed order. Because the target type is checked before value is
            // tested for null, a null value bound to an int target still throws rather than
            // returning an empty string.
            if (targetType == null)
                throw new ArgumentNullException("targetType");
            if (value != null && (value is IProcessor<Image, ImageFormat> || value is Image) == false)
                throw new InvalidOperationException("Only conversion from IProcessor<Image, ImageFormat> or Image supported.");
            if (targetType != typeof(object) && targetType != typeof(string))
                throw new InvalidOperationException("Only conversion to string supported.");
            if (value == null)
                return string.Empty;

            ImageFormat formatInfo = null;
            // If reading the format throws, the failure is reported through Trace.Assert and
            // execution continues. formatInfo stays null, so the converter returns an empty
            // string.
            try
            {
                IProcessor<Image, ImageFormat> processorInfo = value as IProcessor<Image, ImageFormat>;
                // A bare Image is described by constructing an ImageFormat from it, while a
                // processor is asked for its output format.
                formatInfo = processorInfo != null ? processorInfo.GetOutputFormat() : new ImageFormat(value as Image);
            }
            catch
            {
                Trace.Assert(false, "A processor's GetOutputFormat() method should not throw!");
            }

            if (formatInfo == null)
                return string.Empty;

            // For a 640x480 format with three planes of one type and NewLine true, the result is
            // "640x480", a newline, then "3x <type>".
            string sizeStr = formatInfo.Size.Width.ToString() + 'x' + formatInfo.Size.Height.ToString();
            string result = NewLine ? sizeStr + Environment.NewLine : sizeStr + ' ';
            // AreAllPlanesEqual reads Planes[0] unconditionally, so the format must have at least
            // one plane.
            if (AreAllPlanesEqual(formatInfo.Planes))
                result += formatInfo.Planes.Length + "x " + formatInfo.Planes[0].ToString();
            else
            {
                result += formatInfo.Planes.Length + " [";
                // The flag keeps "; " out of the front of the list. Three mixed planes give "3
                // [<a>; <b>; <b>]".
                bool first = true;
                foreach (DataType planeType in formatInfo.Planes)
                {
                    if (first)
                    {
                        first = false;
                        result += planeType.ToString();
                    }
                    else
                        result += "; " + planeType.ToString();
                }
                            
                result += "]";
            }

            return result;
        }

        /// <summary>
        /// Not supported
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Because there is no reverse conversion, bindings using this converter have to be
            // one-way.
            throw new NotSupportedException();
        }

        public ImageProcessorOutputConverter() : base()
        {
            // The default two-line layout can be switched to a single line by setting NewLine to
            // false.
            NewLine = true;
        }

        public bool NewLine
        {
            get;
            set;
        }

        /// <summary>
        /// Compares each plane with the first in one pass and returns false at the first mismatch.
        /// A single plane returns true.
        /// </summary>
        private static bool AreAllPlanesEqual(DataType[] planes)
        {
            DataType firstType = planes[0];
            for (int planeIdx = 1; planeIdx < planes.Length; planeIdx++)
            {
                if (firstType != planes[planeIdx])
                    return false;
            }

            return true;
        }
    }
}
