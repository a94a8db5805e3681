/*
 * Finds where an image view model sits in a collection, for a WPF multi-binding, matching items by
 * their TrainingSetImage rather than by view model reference. Convert takes the item and the
 * collection from the first two bound values, in either order. It then calls Loop over four ranges
 * in turn: the sixteen entries from the last hit, the sixteen before it, everything after that
 * window, and everything before it. Loop stores each hit in _previousIndex, so this converter
 * instance carries state between calls and the next search starts near the last match.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using TeachBench.Minos.ViewModels;

namespace TeachBench.Minos.Converters
{
    /// <summary>
    /// Find the index of a TrainingSetImageViewModel within a collection of TrainingSetImageViewModels
    /// The search starts around the index of the last sample request
    /// </summary>
    public class SampleIndexConverter : IMultiValueConverter
    {
        /// <summary>
        /// Index of the most recent match, shared by every binding that uses this converter
        /// instance; it starts at 0.
        /// </summary>
        private int _previousIndex;

        /// <summary>
        /// Size of the window searched first on each side of _previousIndex.
        /// </summary>
        private const int NEIGHBORHOOD = 16;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 1)
            {
                throw new ArgumentException();
            }

            TrainingSetImageViewModel img = null;
            ObservableCollection<TrainingSetImageViewModel> collection = null;

            // Exact type comparisons, so a subclass of either type is not recognised.
            if (values[0].GetType() == typeof(TrainingSetImageViewModel))
            {
                img = values[0] as TrainingSetImageViewModel;
            }

            if (values[1].GetType() == typeof(TrainingSetImageViewModel))
            {
                img = values[1] as TrainingSetImageViewModel;
            }

            if (values[0].GetType() == typeof(ObservableCollection<TrainingSetImageViewModel>))
            {
                collection = values[0] as ObservableCollection<TrainingSetImageViewModel>;
            }

            if (values[1].GetType() == typeof(ObservableCollection<TrainingSetImageViewModel>))
            {
                collection = values[1] as ObservableCollection<TrainingSetImageViewModel>;
            }

            // UnsetValue tells WPF the conversion produced no value, so the binding falls back
            // instead of showing a wrong index.
            if (img == null || collection == null)
            {
                return System.Windows.DependencyProperty.UnsetValue;
            }

            // With _previousIndex 40 and 100 items, the ranges tried are 40 to 55, 24 to 39, 56 to
            // 99, then 0 to 23.
            int idx = Loop(collection, img, _previousIndex, Math.Min(_previousIndex + NEIGHBORHOOD, collection.Count));

            if (idx >= 0)
            {
                return idx;
            }

            idx = Loop(collection, img, Math.Max(_previousIndex - NEIGHBORHOOD, 0), _previousIndex);

            if (idx >= 0)
            {
                return idx;
            }

            idx = Loop(collection, img, Math.Min(_previousIndex + NEIGHBORHOOD, collection.Count), collection.Count);

            if (idx >= 0)
            {
                return idx;
            }

            idx = Loop(collection, img, 0, Math.Max(_previousIndex - NEIGHBORHOOD, 0));

            // -1 when the image is in none of the four ranges.
            return idx;
        }

        private int Loop(ObservableCollection<TrainingSetImageViewModel> collection, TrainingSetImageViewModel img, int startIndex, int endIndex)
        {
            // Catches a start index left beyond the end after the collection shrank.
            if(startIndex >= collection.Count)
            {
                return -1;
            }

            // The extra Count check keeps a stale endIndex from reading past the end.
            for (int i = startIndex; i < endIndex && i < collection.Count; ++i)
            {
                if (img.TrainingSetImage.Equals(collection[i].TrainingSetImage))
                {
                    _previousIndex = i;
                    return i;
                }
            }

            return -1;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way; an index cannot be turned back into the bound values.
            throw new NotSupportedException();
        }
    }
}
