// Stand-in for the imaging SDK's object API: arithmetic and text of 3D points.
using System;
using System.Globalization;

namespace Stemmer.Cvb
{
  public partial struct Point3Dd : IEquatable<Point3Dd>
  {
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
}
