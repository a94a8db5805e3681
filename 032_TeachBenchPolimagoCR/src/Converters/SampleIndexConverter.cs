using System;
using System.Globalization;
using System.Windows.Data;
using Stemmer.Cvb;
using static Stemmer.Cvb.SampleDatabase.SampleImageList;

namespace TeachBench.PolimagoCR.Converters
{
    /// <summary>
    /// Finds the index of an image in an image collection, searching first around the last hit so
    /// consecutive lookups in a list stay cheap.
    /// </summary>
    public class SampleIndexConverter : IMultiValueConverter
    {
        /// <summary>
        /// Holds state between calls, so one converter instance shared by several bindings makes
        /// each search start near the others' last hit.
        /// </summary>
        private int _previousIndex = 0;
        private const int NEIGHBORHOOD = 128;

        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <exception cref="ArgumentException"></exception>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values[0] and values[1] are read below, so fewer than two values fails with an
            // index error rather than this exception.
            if (values.Length < 1) throw new ArgumentException();
            Image img = null;
            ImageCollection collection = null;
            // The image and the collection may arrive in either order; exact type matches are
            // required, so subclasses are not recognised.
            if (values[0].GetType() == typeof(Image))
            {
                img = values[0] as Image;
            }
            if (values[1].GetType() == typeof(Image))
            {
                img = values[1] as Image;
            }
            if (values[0].GetType() == typeof(ImageCollection))
            {
                collection = values[0] as ImageCollection;
            }
            if (values[1].GetType() == typeof(ImageCollection))
            {
                collection = values[1] as ImageCollection;
            }
            if (img == null || collection == null) throw new ArgumentException();
            
            // Search order: forward window of 128 after the last hit, backward window of 128
            // before it, the rest after, then the rest before. With last hit 500 in 1000 items:
            // 500–627, 372–499, 628–999, 0–371.
            var idx = Loop(collection,img,_previousIndex,Math.Min(_previousIndex+NEIGHBORHOOD,collection.Count));
            if (idx >= 0) return idx;

            idx = Loop(collection, img, Math.Max(_previousIndex - NEIGHBORHOOD, 0), _previousIndex);
            if (idx >= 0) return idx;

            idx = Loop(collection,img,Math.Min(_previousIndex+NEIGHBORHOOD,collection.Count),collection.Count);
            if (idx >= 0) return idx;

            idx = Loop(collection,img,0,Math.Max(_previousIndex-NEIGHBORHOOD,0));
            // Returns -1 when the image is not in the collection.
            return idx;
        }

        /// <summary>
        /// Scans the half-open range [startIndex, endIndex), clamped to the collection size, and
        /// records any hit as the next search start.
        /// </summary>
        private int Loop(ImageCollection collection, Image img,int startIndex, int endIndex)
        {
            if (startIndex >= collection.Count) return -1;
            for (var idx = startIndex; idx < endIndex && idx < collection.Count;++idx)
            {
                // Matching relies on Image.Equals, so equality semantics of the image type decide
                // what counts as the same sample.
                if (img.Equals(collection[idx]))
                {
                    _previousIndex = idx;
                    return idx;
                }
            }
            return -1;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
