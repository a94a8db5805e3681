// Stand-in for the imaging SDK's object API: angles and 2x2 matrices.
using System;

namespace Stemmer.Cvb
{
  /// <summary>
  /// An angle. When IsTrimmed is set the value is kept in (-180°, 180°].
  /// </summary>
  [Serializable]
  public partial struct Angle : IEquatable<Angle>, IComparable<Angle>
  {
    private double _rad;
    private bool _trimmed;

    public static Angle FromDegrees(double deg, bool trimmed = false) => new Angle { IsTrimmed = trimmed, Deg = deg };
    public static Angle FromRadians(double rad, bool trimmed = false) => new Angle { IsTrimmed = trimmed, Rad = rad };

    public double Rad
    {
      get => _rad;
      set => _rad = _trimmed ? Trim(value) : value;
    }

    public double Deg
    {
      get => _rad * 180.0 / Math.PI;
      set => Rad = value * Math.PI / 180.0;
    }

    public bool IsTrimmed
    {
      get => _trimmed;
      set { _trimmed = value; if (value) _rad = Trim(_rad); }
    }

    private static double Trim(double rad)
    {
      double r = Math.IEEERemainder(rad, 2 * Math.PI);
      return r <= -Math.PI ? r + 2 * Math.PI : r;
    }

    public static Angle operator +(Angle a, Angle b) => FromRadians(a.Rad + b.Rad, a.IsTrimmed);
    public static Angle operator -(Angle a, Angle b) => FromRadians(a.Rad - b.Rad, a.IsTrimmed);
    public static Angle operator -(Angle a) => FromRadians(-a.Rad, a.IsTrimmed);
    public static Angle operator *(Angle a, double f) => FromRadians(a.Rad * f, a.IsTrimmed);
    public static Angle operator *(double f, Angle a) => a * f;
    public static Angle operator /(Angle a, double f) => FromRadians(a.Rad / f, a.IsTrimmed);
    public static bool operator ==(Angle a, Angle b) => a.Rad == b.Rad;
    public static bool operator !=(Angle a, Angle b) => a.Rad != b.Rad;
    public static bool operator <(Angle a, Angle b) => a.Rad < b.Rad;
    public static bool operator >(Angle a, Angle b) => a.Rad > b.Rad;
    public static bool operator <=(Angle a, Angle b) => a.Rad <= b.Rad;
    public static bool operator >=(Angle a, Angle b) => a.Rad >= b.Rad;

    public int CompareTo(Angle other) => Rad.CompareTo(other.Rad);
    public bool Equals(Angle other) => Rad == other.Rad;
    public override bool Equals(object obj) => obj is Angle a && Equals(a);
    public override int GetHashCode() => Rad.GetHashCode();
    public override string ToString() => Deg.ToString("0.###") + "°";
  }

  /// <summary>Trigonometry on <see cref="Angle"/>s.</summary>
  public static partial class AngleMath
  {
    public static Angle Atan2(double y, double x) => Angle.FromRadians(Math.Atan2(y, x));
    public static Angle Acos(double v) => Angle.FromRadians(Math.Acos(v));
    public static Angle Asin(double v) => Angle.FromRadians(Math.Asin(v));
    public static double Sin(Angle a) => Math.Sin(a.Rad);
    public static double Cos(Angle a) => Math.Cos(a.Rad);
    public static double Tan(Angle a) => Math.Tan(a.Rad);
  }

  /// <summary>A 2x2 matrix; points are column vectors (x' = A11 x + A12 y).</summary>
  [Serializable]
  public partial struct Matrix2D : IEquatable<Matrix2D>
  {
    public Matrix2D(double a11, double a12, double a21, double a22)
    {
      A11 = a11; A12 = a12; A21 = a21; A22 = a22;
    }

    /// <summary>Uniform scaling.</summary>
    public Matrix2D(double scale) : this(scale, 0, 0, scale) { }
    /// <summary>Scaling by <paramref name="scaleX"/> along x and <paramref name="scaleY"/> along y.</summary>
    public Matrix2D(double scaleX, double scaleY) : this(scaleX, 0, 0, scaleY) { }
    /// <summary>Rotation (counter-clockwise in a y-up frame).</summary>
    public Matrix2D(Angle rotation) : this(rotation, 1.0) { }
    /// <summary>Rotation combined with uniform scaling.</summary>
    public Matrix2D(Angle rotation, double scale)
      : this(scale * Math.Cos(rotation.Rad), -scale * Math.Sin(rotation.Rad), scale * Math.Sin(rotation.Rad), scale * Math.Cos(rotation.Rad))
    {
    }

    public static Matrix2D Identity => new Matrix2D(1.0);

    public double A11 { get; set; }
    public double A12 { get; set; }
    public double A21 { get; set; }
    public double A22 { get; set; }

    public double Det => A11 * A22 - A12 * A21;

    /// <summary>The inverse matrix; throws when the matrix is singular.</summary>
    public Matrix2D Invert()
    {
      double d = Det;
      if (d == 0)
        throw new InvalidOperationException("The matrix is singular.");
      return new Matrix2D(A22 / d, -A12 / d, -A21 / d, A11 / d);
    }

    public static Matrix2D operator *(Matrix2D a, Matrix2D b) => new Matrix2D(
      a.A11 * b.A11 + a.A12 * b.A21, a.A11 * b.A12 + a.A12 * b.A22,
      a.A21 * b.A11 + a.A22 * b.A21, a.A21 * b.A12 + a.A22 * b.A22);

    public static Point2Dd operator *(Matrix2D m, Point2Dd p) => new Point2Dd(m.A11 * p.X + m.A12 * p.Y, m.A21 * p.X + m.A22 * p.Y);

    public static bool operator ==(Matrix2D a, Matrix2D b) => a.A11 == b.A11 && a.A12 == b.A12 && a.A21 == b.A21 && a.A22 == b.A22;
    public static bool operator !=(Matrix2D a, Matrix2D b) => !(a == b);

    public bool Equals(Matrix2D other) => this == other;
    public override bool Equals(object obj) => obj is Matrix2D m && this == m;
    public override int GetHashCode() => ((A11.GetHashCode() * 397 ^ A12.GetHashCode()) * 397 ^ A21.GetHashCode()) * 397 ^ A22.GetHashCode();
    public override string ToString() => $"[[{A11}, {A12}], [{A21}, {A22}]]";
  }

  /// <summary>A closed range of values.</summary>
  [Serializable]
  public partial struct ValueRange<T> where T : IComparable<T>
  {
    public ValueRange(T min, T max) { Min = min; Max = max; }

    public T Min { get; set; }
    public T Max { get; set; }

    public bool Contains(T value) => value.CompareTo(Min) >= 0 && value.CompareTo(Max) <= 0;

    public override string ToString() => $"[{Min}, {Max}]";
  }
}
