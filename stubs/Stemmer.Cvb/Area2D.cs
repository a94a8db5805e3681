// Stand-in for the imaging SDK's object API: a parallelogram area of interest.
using System;

namespace Stemmer.Cvb
{
  /// <summary>
  /// A parallelogram given by its origin corner P0, the end of its first edge P1 (the x direction) and
  /// the end of its second edge P2 (the y direction).
  /// </summary>
  [Serializable]
  public partial struct Area2D : IEquatable<Area2D>
  {
    public Area2D(Point2Dd p0, Point2Dd p1, Point2Dd p2) { P0 = p0; P1 = p1; P2 = p2; }

    /// <summary>The area over a pixel rectangle: P0 top left, P1 top right, P2 bottom left.</summary>
    public Area2D(Rect rect)
      : this(new Point2Dd(rect.Left, rect.Top), new Point2Dd(rect.Right, rect.Top), new Point2Dd(rect.Left, rect.Bottom))
    {
    }

    /// <summary>A square area of the given radius around the origin.</summary>
    public Area2D(int radius) : this(new Rect(-radius, -radius, radius, radius)) { }

    public static Area2D Empty => new Area2D();

    public Point2Dd P0 { get; set; }
    public Point2Dd P1 { get; set; }
    public Point2Dd P2 { get; set; }

    /// <summary>The corner opposite P0.</summary>
    public Point2Dd P3 => P1 + P2 - P0;

    public bool IsEmpty => P0 == P1 && P0 == P2;

    /// <summary>Maps the corners of this area by the matrix (about the origin); returns the result.</summary>
    public Area2D Transform(Matrix2D m)
    {
      P0 = m * P0;
      P1 = m * P1;
      P2 = m * P2;
      return this;
    }

    /// <summary>The area moved by an offset.</summary>
    public Area2D Translate(Point2Dd offset) => new Area2D(P0 + offset, P1 + offset, P2 + offset);

    public RectD BoundingRectangle
    {
      get
      {
        var p3 = P3;
        return new RectD(Math.Min(Math.Min(P0.X, P1.X), Math.Min(P2.X, p3.X)), Math.Min(Math.Min(P0.Y, P1.Y), Math.Min(P2.Y, p3.Y)),
          Math.Max(Math.Max(P0.X, P1.X), Math.Max(P2.X, p3.X)), Math.Max(Math.Max(P0.Y, P1.Y), Math.Max(P2.Y, p3.Y)));
      }
    }

    /// <summary>The pixel rectangle holding the area, clipped to an image of the given size.</summary>
    public Rect ToRect(Size2D imageSize)
    {
      var b = BoundingRectangle;
      return Rect.Intersect(new Rect((int)Math.Floor(b.Left), (int)Math.Floor(b.Top), (int)Math.Ceiling(b.Right), (int)Math.Ceiling(b.Bottom)),
        new Rect(new Point2D(0, 0), imageSize));
    }

    public static bool operator ==(Area2D a, Area2D b) => a.P0 == b.P0 && a.P1 == b.P1 && a.P2 == b.P2;
    public static bool operator !=(Area2D a, Area2D b) => !(a == b);

    public bool Equals(Area2D other) => this == other;
    public override bool Equals(object obj) => obj is Area2D a && this == a;
    public override int GetHashCode() => (P0.GetHashCode() * 397 ^ P1.GetHashCode()) * 397 ^ P2.GetHashCode();
    public override string ToString() => $"P0 {P0}, P1 {P1}, P2 {P2}";
  }
}
