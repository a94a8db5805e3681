namespace CSPoseEstimation
{
    /// <summary>
    /// A 3x3 matrix, row by row: Aij is the entry of row i and column j.
    /// </summary>
    public struct TMatrix3X3
    {
        public double A11, A12, A13;
        public double A21, A22, A23;
        public double A31, A32, A33;
    }
}
