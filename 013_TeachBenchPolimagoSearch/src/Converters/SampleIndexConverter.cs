/*
 * Finds where a training-set image sits in a collection of them, for a WPF multi-binding that may
 * pass the image and the collection in either of its first two values. The search starts at the
 * index of the last match and widens outward in four windows, so repeated lookups of neighbouring
 * items stay short. The last match is instance state, so every binding that uses the same
 * converter instance also shares that starting point.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;
using TeachBench.PolimagoSearch.ViewModels;

namespace TeachBench.PolimagoSearch.Converters
{
    public class SampleIndexConverter: IMultiValueConverter
	{
        private int _previousIndex;
        /// <summary>
        /// Size of the window searched on each side of the last match.
        /// </summary>
        private const int NEIGHBORHOOD = 16;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 1) throw new ArgumentException();
            TrainingSetImageViewModel img = null;
            ObservableCollection<TrainingSetImageViewModel> collection = null;
            if (values[0].GetType() == typeof(TrainingSetImageViewModel)) img = values[0] as TrainingSetImageViewModel;
            if (values[1].GetType() == typeof(TrainingSetImageViewModel)) img = values[1] as TrainingSetImageViewModel;

            if (values[0].GetType() == typeof(ObservableCollection<TrainingSetImageViewModel>)) collection = values[0] as ObservableCollection<TrainingSetImageViewModel>;
            if (values[1].GetType() == typeof(ObservableCollection<TrainingSetImageViewModel>)) collection = values[1] as ObservableCollection<TrainingSetImageViewModel>;

            // UnsetValue is returned if either input is absent or of another exact runtime type; a
            // subclass or a different collection type counts as absent.
            if (img == null || collection == null) return System.Windows.DependencyProperty.UnsetValue;

            // Search order: up to 16 items forward from the last match, then up to 16 items before
            // it, then the rest forward, then the rest from the start. Example: with a previous
            // index of 40 and 100 items, the windows are [40,56), [24,40), [56,100) and [0,24).
            int index = Loop(collection, img, _previousIndex, Math.Min(_previousIndex + NEIGHBORHOOD, collection.Count));
            if (index >= 0) return index;
            index = Loop(collection, img, Math.Max(_previousIndex - NEIGHBORHOOD, 0), _previousIndex);
            if (index >= 0) return index;
            index = Loop(collection, img, Math.Min(_previousIndex + NEIGHBORHOOD, collection.Count), collection.Count);
            if (index >= 0) return index;
            index = Loop(collection, img, 0, Math.Max(_previousIndex - NEIGHBORHOOD, 0));

            // -1 means no item in the collection matched.
            return index;
        }

        /// <summary>
        /// Compares the wrapped TrainingSetImage objects with Equals rather than the view models
        /// themselves; a hit also moves the stored starting index for the next call.
        /// </summary>
        private int Loop(ObservableCollection<TrainingSetImageViewModel> collection, TrainingSetImageViewModel img, int startIndex, int endIndex)
        {
            if (startIndex >= collection.Count) return -1;
            for (var i=startIndex; i<endIndex && i<collection.Count; i++)
            {
                if (img.TrainingSetImage.Equals(collection[i].TrainingSetImage))
                {
                    _previousIndex = i;
                    return i;
                }
            }
            return -1;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only index lookup is supported; the binding cannot push an index back.
            throw new NotSupportedException();
        }
    }
}
