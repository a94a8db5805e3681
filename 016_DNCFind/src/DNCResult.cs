/*
 * Copies one DNC search hit into plain numeric properties with a list index, so the hit can be
 * listed and used to place a result axis.
 */
using Stemmer.Cvb.Dnc.Search;

namespace DNCFind
{
    public class DNCResult
    {
        /// <summary>
        /// The index is supplied by the caller, which passes the result list's count before adding,
        /// giving 0, 1, 2 in find order.
        /// </summary>
        public DNCResult(SearchResult sr, int index)
        {
            Index = index;
            Score = sr.Score;
            PosX = sr.Position.X;
            PosY = sr.Position.Y;
            PosZ = sr.Position.Z;
            RotX = sr.RotationVector.X;
            RotY = sr.RotationVector.Y;
            RotZ = sr.RotationVector.Z;
            // Theta is stored in degrees and used with RotX to RotZ as an axis-angle rotation.
            Angle = sr.Theta.Deg;
        }

        public int Index { get; set; }

        public double Score { get; set; }

        public double PosX { get; set; }

        public double PosY { get; set; }

        public double PosZ { get; set; }

        public double RotX { get; set; }

        public double RotY { get; set; }

        public double RotZ { get; set; }

        public double Angle { get; set; }
    }
}
