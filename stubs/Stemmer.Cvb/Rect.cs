// Stand-in for the imaging SDK's object API: pixel rectangles (inclusive edges) and sub-pixel rectangles.
using System;

namespace Stemmer.Cvb
{
  /// <summary>A pixel rectangle; Right and Bottom are the last column and row inside it.</summary>
  [Serializable]
  public partial struct Rect : IEquatable<Rect>
  {
    public Rect(int left, int top, int right, int bottom)
    {
      Left = left; Top = top; Right = right; Bottom = bottom;
    }

    public Rect(Point2D location, Size2D size)
      : this(location.X, location.Y, location.X + size.Width - 1, location.Y + size.Height - 1)
    {
    }

    /// <summary>A rectangle with no pixel in it.</summary>
    public static Rect Empty => new Rect(0, 0, -1, -1);

    public int Left { get; set; }
    public int Top { get; set; }
    public int Right { get; set; }
    public int Bottom { get; set; }

    /// <summary>Number of columns; setting it moves the right edge.</summary>
    public int Width { get => Right - Left + 1; set => Right = Left + value - 1; }
    /// <summary>Number of rows; setting it moves the bottom edge.</summary>
    public int Height { get => Bottom - Top + 1; set => Bottom = Top + value - 1; }

    /// <summary>The top left corner; setting it moves the rectangle and keeps its size.</summary>
    public Point2D Location
    {
      get => new Point2D(Left, Top);
      set { var s = Size; Left = value.X; Top = value.Y; Size = s; }
    }

    public Size2D Size
    {
      get => new Size2D(Width, Height);
      set { Width = value.Width; Height = value.Height; }
    }

    public int Area => IsEmpty ? 0 : Width * Height;
    public bool IsEmpty => Width <= 0 || Height <= 0;

    public bool Contains(Point2D p) => p.X >= Left && p.X <= Right && p.Y >= Top && p.Y <= Bottom;
    public bool Contains(Rect r) => r.Left >= Left && r.Right <= Right && r.Top >= Top && r.Bottom <= Bottom;

    /// <summary>The common part of two rectangles (empty when they do not overlap).</summary>
    public static Rect Intersect(Rect a, Rect b)
    {
      var r = new Rect(Math.Max(a.Left, b.Left), Math.Max(a.Top, b.Top), Math.Min(a.Right, b.Right), Math.Min(a.Bottom, b.Bottom));
      return r.IsEmpty ? Empty : r;
    }

    /// <summary>
    /// Crops an extent given relative to <paramref name="position"/> so that, placed at the position,
    /// it lies inside an image of the given size.
    /// </summary>
    public static Rect CropExtent(Rect extent, Point2D position, Size2D imageSize)
    {
      return new Rect(Math.Max(extent.Left, -position.X), Math.Max(extent.Top, -position.Y),
        Math.Min(extent.Right, imageSize.Width - 1 - position.X), Math.Min(extent.Bottom, imageSize.Height - 1 - position.Y));
    }

    public static bool operator ==(Rect a, Rect b) => a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom;
    public static bool operator !=(Rect a, Rect b) => !(a == b);

    public bool Equals(Rect other) => this == other;
    public override bool Equals(object obj) => obj is Rect r && this == r;
    public override int GetHashCode() => ((Left * 397 ^ Top) * 397 ^ Right) * 397 ^ Bottom;
    public override string ToString() => $"[{Left}, {Top}, {Right}, {Bottom}]";
  }

  /// <summary>A sub-pixel rectangle; Width is Right - Left.</summary>
  [Serializable]
  public partial struct RectD : IEquatable<RectD>
  {
    public RectD(double left, double top, double right, double bottom)
    {
      Left = left; Top = top; Right = right; Bottom = bottom;
    }

    public double Left { get; set; }
    public double Top { get; set; }
    public double Right { get; set; }
    public double Bottom { get; set; }

    public double Width { get => Right - Left; set => Right = Left + value; }
    public double Height { get => Bottom - Top; set => Bottom = Top + value; }
    public Point2Dd Location => new Point2Dd(Left, Top);

    public bool Contains(double x, double y) => x >= Left && x <= Right && y >= Top && y <= Bottom;
    public bool Contains(Point2Dd p) => Contains(p.X, p.Y);

    /// <summary>The smallest rectangle holding both (NaN edges of an unset rectangle are ignored).</summary>
    public static RectD Union(RectD a, RectD b)
    {
      return new RectD(Min(a.Left, b.Left), Min(a.Top, b.Top), Max(a.Right, b.Right), Max(a.Bottom, b.Bottom));
    }

    private static double Min(double a, double b) => double.IsNaN(a) ? b : double.IsNaN(b) ? a : Math.Min(a, b);
    private static double Max(double a, double b) => double.IsNaN(a) ? b : double.IsNaN(b) ? a : Math.Max(a, b);

    public static implicit operator RectD(Rect r) => new RectD(r.Left, r.Top, r.Right, r.Bottom);

    public static bool operator ==(RectD a, RectD b) => a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom;
    public static bool operator !=(RectD a, RectD b) => !(a == b);

    public bool Equals(RectD other) => this == other;
    public override bool Equals(object obj) => obj is RectD r && this == r;
    public override int GetHashCode() => ((Left.GetHashCode() * 397 ^ Top.GetHashCode()) * 397 ^ Right.GetHashCode()) * 397 ^ Bottom.GetHashCode();
    public override string ToString() => $"[{Left}, {Top}, {Right}, {Bottom}]";
  }
}
