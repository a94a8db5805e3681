/*
 * Holds the four grid search parameters that MainForm passes unchanged to the search classifier;
 * the constructor sets their starting values.
 */
namespace CSCookies
{
    /// <summary>
    /// Contains settings for Grid Search
    /// </summary>
    public class GridSearchSettings
    {
        public GridSearchSettings()
        {
            GridStepSize = 0.5;
            Threshold = 0.2;
            Locality = 1;
            MaxResults = 16;
        }

        /// <summary>
        /// Shared and settable, so changing it changes every later search.
        /// </summary>
        public static readonly GridSearchSettings Default = new GridSearchSettings();

        public double GridStepSize { get; set; }
        public double Threshold { get; set; }
        public double Locality { get; set; }
        public int MaxResults { get; set; }
    }
}
