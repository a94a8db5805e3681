using System;
using System.Collections.Generic;
using System.Linq;

namespace TeachBench.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Binary search on a list sorted in ascending order. Returns the first index whose element
        /// is greater than or equal to the key, or Count if there is none. For example, searching
        /// [1,3,3,5] for 3 gives 1, and for 6 gives 4.
        /// </summary>
        public static int FindFirstIndexGreaterThanOrEqualTo<T>(this IList<T> sortedCollection, T key) where T : IComparable<T>
        {
            int begin = 0;
            int end = sortedCollection.Count;

            while (begin < end)
            {
                // With non-negative indexes, the sum overflows only when the count is above half
                // of int.MaxValue.
                int mid = (begin + end) / 2;

                if (sortedCollection[mid].CompareTo(key) >= 0)
                {
                    end = mid;
                }
                else
                {
                    begin = mid + 1;
                }
            }

            return end;
        }

        /// <summary>
        /// Not used anywhere in this class. Equal neighbours are still treated as sorted.
        /// </summary>
        private static bool IsSorted<T>(this IList<T> collection) where T : IComparable<T>
        {
            // Special cases: if count is 0 or 1, it's always sorted.
            // Note that this also prevents us from performing operations on collection[0] if the count is 0.
            if (collection.Count < 2)
            {
                return true;
            }

            T current = collection[0];

            // Note: we can't just iterate through, because when we hit the last
            // pair, we want to compare against the one before, not the one after.
            for (int i = 1; i < collection.Count; i++)
            {
                T next = collection[i];
                
                if (current.CompareTo(next) > 0)
                {
                    return false;
                }
                current = next;
            }

            return true;
        }
    }
}
