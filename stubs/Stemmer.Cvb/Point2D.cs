// Stand-in for the imaging SDK's object API: integer and floating point 2D points and sizes.
using System;

namespace Stemmer.Cvb
{
  /// <summary>A pixel position; public settable X and Y so that it serialises as XML.</summary>
  [Serializable]
  public partial struct Point2D : IEquatable<Point2D>
  {
    public Point2D(int x, int y) { X = x; Y = y; }

    public int X { get; set; }
    public int Y { get; set; }

    public static Point2D operator +(Point2D a, Point2D b) => new Point2D(a.X + b.X, a.Y + b.Y);
    public static Point2D operator -(Point2D a, Point2D b) => new Point2D(a.X - b.X, a.Y - b.Y);
    public static bool operator ==(Point2D a, Point2D b) => a.X == b.X && a.Y == b.Y;
    public static bool operator !=(Point2D a, Point2D b) => !(a == b);
    public static implicit operator Point2Dd(Point2D p) => new Point2Dd(p.X, p.Y);

    public bool Equals(Point2D other) => this == other;
    public override bool Equals(object obj) => obj is Point2D p && this == p;
    public override int GetHashCode() => X * 397 ^ Y;
    public override string ToString() => $"({X}, {Y})";
  }

  /// <summary>A sub-pixel position.</summary>
  [Serializable]
  public partial struct Point2Dd : IEquatable<Point2Dd>
  {
    public Point2Dd(double x, double y) { X = x; Y = y; }

    public double X { get; set; }
    public double Y { get; set; }

    /// <summary>Distance from the origin.</summary>
    public double Length => Math.Sqrt(X * X + Y * Y);

    public Point2D Round() => new Point2D((int)Math.Round(X), (int)Math.Round(Y));

    public static Point2Dd operator +(Point2Dd a, Point2Dd b) => new Point2Dd(a.X + b.X, a.Y + b.Y);
    public static Point2Dd operator -(Point2Dd a, Point2Dd b) => new Point2Dd(a.X - b.X, a.Y - b.Y);
    public static Point2Dd operator *(Point2Dd a, double s) => new Point2Dd(a.X * s, a.Y * s);
    public static Point2Dd operator *(double s, Point2Dd a) => a * s;
    public static bool operator ==(Point2Dd a, Point2Dd b) => a.X == b.X && a.Y == b.Y;
    public static bool operator !=(Point2Dd a, Point2Dd b) => !(a == b);

    public bool Equals(Point2Dd other) => this == other;
    public override bool Equals(object obj) => obj is Point2Dd p && this == p;
    public override int GetHashCode() => X.GetHashCode() * 397 ^ Y.GetHashCode();
    public override string ToString() => $"({X}, {Y})";
  }

  /// <summary>A size in pixels.</summary>
  [Serializable]
  public partial struct Size2D : IEquatable<Size2D>
  {
    public Size2D(int width, int height) { Width = width; Height = height; }

    public int Width { get; set; }
    public int Height { get; set; }

    public static bool operator ==(Size2D a, Size2D b) => a.Width == b.Width && a.Height == b.Height;
    public static bool operator !=(Size2D a, Size2D b) => !(a == b);

    public bool Equals(Size2D other) => this == other;
    public override bool Equals(object obj) => obj is Size2D s && this == s;
    public override int GetHashCode() => Width * 397 ^ Height;
    public override string ToString() => $"{Width} x {Height}";
  }
}
