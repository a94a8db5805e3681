namespace CSMatch3D
{
    /// <summary>
    /// What a save dialog asks a file name for, which decides its filter.
    /// </summary>
    enum PathType
    {
        PointCloud,
        Image
    }
}
