// Stand-in for the imaging SDK's runtime helpers: quantiles of a list of values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stemmer.Cvb.Runtime.Methods
{
  public enum SortStatus { Unsorted, Sorted }

  public static class ListExtensions
  {
    /// <summary>The value below which the fraction <paramref name="quantile"/> of the values lie (nearest rank).</summary>
    public static double FindQuantil(this IList<double> values, double quantile, SortStatus status)
    {
      if (values == null || values.Count == 0)
        throw new ArgumentException("No values.", nameof(values));
      var sorted = status == SortStatus.Sorted ? values : values.OrderBy(v => v).ToList();
      int rank = (int)Math.Round(Math.Max(0, Math.Min(1, quantile)) * (sorted.Count - 1));
      return sorted[rank];
    }
  }
}
