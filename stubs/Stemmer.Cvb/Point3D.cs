// Stand-in for the imaging SDK's object API: 3D points (double and float, float with confidence).
using System;

namespace Stemmer.Cvb
{
  [Serializable]
  public partial struct Point3Dd
  {
    public Point3Dd(double x, double y, double z) { X = x; Y = y; Z = z; }

    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }

    public override string ToString() => $"({X}, {Y}, {Z})";
  }

  [Serializable]
  public partial struct Point3Df
  {
    public Point3Df(float x, float y, float z) { X = x; Y = y; Z = z; }

    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }

    public override string ToString() => $"({X}, {Y}, {Z})";
  }

  /// <summary>A 3D point with the confidence of its measurement.</summary>
  [Serializable]
  public partial struct Point3Dcf
  {
    public Point3Dcf(float x, float y, float z, float c) { X = x; Y = y; Z = z; C = c; }

    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }
    public float C { get; set; }

    public override string ToString() => $"({X}, {Y}, {Z}; {C})";
  }
}
