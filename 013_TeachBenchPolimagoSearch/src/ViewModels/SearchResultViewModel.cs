/*
 * Turns one Polimago search result into display values. Position, quality, rotation and time
 * become formatted strings, while scale, matrix and invariance type pass through unchanged. The
 * raw result is also kept for internal use.
 */
using S = Stemmer.Cvb;
using CMinos = Stemmer.Cvb.Minos;
using PM = Stemmer.Cvb.Polimago;

namespace TeachBench.PolimagoSearch.ViewModels {
    class SearchResultViewModel {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchResultViewModel"/> class.
        /// </summary>
        public SearchResultViewModel(PM.SearchResult res, PM.InvarianceType inv, double time) {
            _result = res;
            // Joins X and Y with three spaces, each to three decimals. For example, 12.5 and 3
            // give "12.500   3.000" in the current culture.
            Position = string.Format("{0}   {1}", res.X.ToString("F3"), res.Y.ToString("F3"));
            Confidence = res.Quality.ToString("F3");
            Scale = res.Scale;
            Rotation = string.Format("{0}°", res.Rotation.Deg.ToString("F1"));
            Matrix = res.Matrix;
            // The time is formatted exactly as passed in, with " ms" appended; no unit conversion
            // happens here.
            Time = string.Format("{0} ms", time.ToString("F3"));
            Invariances = inv;
        }
        #endregion

        #region Data Members
        internal PM.SearchResult _result;
        #endregion

        #region Properties
        public string Position { get; private set; }
        public string Confidence { get; private set; }
        public PM.InvarianceType Invariances { get; private set; }
        public string Time { get; private set; }
        public double Scale  { get; private set; }
        public string Rotation { get; private set; }
        public S.Matrix2D Matrix { get; private set; }
        #endregion
    }
}
