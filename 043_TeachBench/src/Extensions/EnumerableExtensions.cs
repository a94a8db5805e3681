/*
 * Provides an extension that reads a sequence two elements at a time and yields each consecutive
 * pair as a tuple.
 */
namespace TeachBench.Extensions
{
    using System;
    using System.Collections.Generic;

    public static class EnumerableExtensions
    {
        public static IEnumerable<Tuple<T, T>> Tupelize<T>(this IEnumerable<T> source)
        {
            using (var iterator = source.GetEnumerator())
                while (iterator.MoveNext())
                {
                    var value1 = iterator.Current;
                    // An odd element count is only found when the last, unpaired element is
                    // reached, so pairs before it have already been yielded when this throws.
                    if (!iterator.MoveNext())
                        throw new ArgumentException("Source enumeration has uneven number of elements", "source");
                    var value2 = iterator.Current;
                    yield return new Tuple<T, T>(value1, value2);
                }
        }
    }
}
