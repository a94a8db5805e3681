/*
 * Extension methods for sequences; Tupelize reads a sequence lazily and returns its consecutive
 * elements as pairs.
 */
namespace TeachBench.Base.Extensions
{
    using System;
    using System.Collections.Generic;

    public static class EnumerableExtensions
    {
        #region Public Methods
        /// <summary>
        /// Returns pairs one at a time. For example, [1,2,3,4] gives (1,2) and (3,4), and an empty
        /// source gives no pairs. For [1,2,3], the pair (1,2) is returned first, and only then is
        /// the ArgumentException thrown, when the caller asks for the next pair.
        /// </summary>
        public static IEnumerable<Tuple<T, T>> Tupelize<T>(this IEnumerable<T> source)
        {
            using (var enumerator = source.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var first = enumerator.Current;
                    if (!enumerator.MoveNext())
                        throw new ArgumentException("Source enumeration has uneven number of elements", "source");
                    var second = enumerator.Current;
                    yield return new Tuple<T, T>(first, second);
                }
            }
        }
        #endregion
    }
}
