/*
 * Extends ObservableCollection with bulk operations that write to the protected Items list
 * directly and then raise a single collection-changed event instead of one per element.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace TeachBench.Base.ViewModels
{

    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection() : base() { }

        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }

        public ObservableRangeCollection(List<T> list) : base(list) { }

        public void AddRange(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            var newItems = new List<T>(collection);

            // A single item goes through the normal Add, which raises its own notifications, and
            // the method returns early.
            if (newItems.Count == 1)
            {
                Add(newItems[0]);
                return;
            }

            // If any insertion throws, the new items are removed again by value and the exception
            // is rethrown without raising any notification.
            try
            {
                foreach (T i in newItems)
                    Items.Add(i);
            }
            catch
            {
                foreach (T j in newItems)
                    Items.Remove(j);

                throw;
            }

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));

            // The start index is the count before the batch: with 3 existing items and 2 added,
            // Items.Count is 5, so the event reports index 3.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add
                , newItems
                , Items.Count - newItems.Count));
        }

        public void RemoveRange(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            // The input is copied first, so the argument may be this collection itself. Each
            // Remove raises its own notifications, and a single Reset follows after all of them.
            var items = new List<T>(collection);
            foreach (T i in items)
                Remove(i);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Swaps the whole contents for one item; if adding it fails, the old items are put back
        /// and the exception is rethrown.
        /// </summary>
        public void Replace(T item)
        {
            var originalItems = new List<T>(Items);

            Items.Clear();

            try
            {
                Items.Add(item);
            }
            catch
            {
                foreach (T i in originalItems)
                    Items.Add(i);

                throw;
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Replace
                , new[] { item }, originalItems));
        }

        /// <summary>
        /// Like Replace, but for a sequence. The input is copied before the clear, so passing this
        /// collection itself re-adds its old items; a null argument throws from the List
        /// constructor.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> collection)
        {
            var newItems = new List<T>(collection);
            var originalItems = new List<T>(Items);

            Items.Clear();


            try
            {
                foreach (T i in newItems)
                    Items.Add(i);
            }
            catch
            {
                foreach (T j in originalItems)
                    Items.Add(j);

                throw;
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Replace
                , newItems, originalItems));
        }
    }
}
