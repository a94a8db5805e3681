// Stand-in for the imaging SDK's object API: 3D points (double, float, and float with confidence).
using System;
using System.Globalization;

namespace Stemmer.Cvb
{
  [Serializable]
  public partial struct Point3Dd : IEquatable<Point3Dd>
  {
    public Point3Dd(double x, double y, double z) { X = x; Y = y; Z = z; }

    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }

    public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

    public static Point3Dd operator +(Point3Dd a, Point3Dd b) => new Point3Dd(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static Point3Dd operator -(Point3Dd a, Point3Dd b) => new Point3Dd(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static Point3Dd operator *(Point3Dd a, double s) => new Point3Dd(a.X * s, a.Y * s, a.Z * s);
    public static bool operator ==(Point3Dd a, Point3Dd b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
    public static bool operator !=(Point3Dd a, Point3Dd b) => !(a == b);

    public bool Equals(Point3Dd other) => this == other;
    public override bool Equals(object obj) => obj is Point3Dd p && this == p;
    public override int GetHashCode() => (X.GetHashCode() * 397 ^ Y.GetHashCode()) * 397 ^ Z.GetHashCode();
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.######}, {1:0.######}, {2:0.######})", X, Y, Z);
  }

  [Serializable]
  public partial struct Point3Df
  {
    public Point3Df(float x, float y, float z) { X = x; Y = y; Z = z; }

    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", X, Y, Z);
  }

  /// <summary>A point with a confidence value C.</summary>
  [Serializable]
  public partial struct Point3Dcf
  {
    public Point3Dcf(float x, float y, float z, float c) { X = x; Y = y; Z = z; C = c; }

    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }
    public float C { get; set; }

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}; {3})", X, Y, Z, C);
  }
}
