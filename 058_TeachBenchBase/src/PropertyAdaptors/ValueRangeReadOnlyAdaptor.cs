/*
 * Shows the bounds of a double range as two read-only text values for a property grid. Each value
 * is formatted with the optional format string or, when none is given, with three fixed decimals.
 */
using System;
using System.ComponentModel;
using Stemmer.Cvb;


namespace TeachBench.Base.PropertyAdaptors
{
    public class ValueRangeReadOnlyAdaptor
    {
        ValueRange<double> _r;


        public ValueRangeReadOnlyAdaptor(ValueRange<double> r, string format = null)
        {
            _r = r;
            Format = format;
        }


        public ValueRangeReadOnlyAdaptor(double min, double max, string format = null)
        {
            _r = new ValueRange<double>(min, max);
            Format = format;
        }


        /// <summary>
        /// Hidden from the grid; it only controls how Minimum and Maximum are formatted.
        /// </summary>
        [Browsable(false)]
        public string Format { get; set; }


        public override string ToString()
        {
            return String.Empty;
        }


        public string Minimum
        {
            // With no format, "F3" is used, so a minimum of 1.5 reads "1.500" in a culture that
            // uses a dot as decimal separator.
            get { return _r.Min.ToString(Format ?? "F3"); }
        }


        public string Maximum
        {
            get { return _r.Max.ToString(Format ?? "F3"); }
        }
    }
}
