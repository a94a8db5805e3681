// Stand-in for the imaging SDK's object API: 3x3 matrices and affine 3D transformations.
using System;
using System.Globalization;

namespace Stemmer.Cvb
{
  /// <summary>A 3x3 matrix, indexed [row, column].</summary>
  [Serializable]
  public partial class Matrix3x3
  {
    private readonly double[,] _m = new double[3, 3];

    public Matrix3x3() { }

    public Matrix3x3(double[,] values)
    {
      for (int r = 0; r < 3; r++)
        for (int c = 0; c < 3; c++)
          _m[r, c] = values[r, c];
    }

    public static Matrix3x3 Identity => new Matrix3x3(new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } });

    public double this[int row, int column]
    {
      get => _m[row, column];
      set => _m[row, column] = value;
    }

    public Point3Dd Transform(Point3Dd p) => new Point3Dd(
      _m[0, 0] * p.X + _m[0, 1] * p.Y + _m[0, 2] * p.Z,
      _m[1, 0] * p.X + _m[1, 1] * p.Y + _m[1, 2] * p.Z,
      _m[2, 0] * p.X + _m[2, 1] * p.Y + _m[2, 2] * p.Z);

    public static Matrix3x3 operator *(Matrix3x3 a, Matrix3x3 b)
    {
      var m = new Matrix3x3();
      for (int r = 0; r < 3; r++)
        for (int c = 0; c < 3; c++)
          m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c];
      return m;
    }

    /// <summary>Three lines of three values.</summary>
    public override string ToString()
    {
      var rows = new string[3];
      for (int r = 0; r < 3; r++)
        rows[r] = string.Format(CultureInfo.InvariantCulture, "{0,12:0.000000} {1,12:0.000000} {2,12:0.000000}", _m[r, 0], _m[r, 1], _m[r, 2]);
      return string.Join("\n", rows);
    }
  }

  /// <summary>An affine transformation p' = Matrix p + Translation.</summary>
  [Serializable]
  public partial class AffineMatrix3D
  {
    public AffineMatrix3D(Matrix3x3 matrix, Point3Dd translation)
    {
      Matrix = matrix;
      Translation = translation;
    }

    public static AffineMatrix3D Identity => new AffineMatrix3D(Matrix3x3.Identity, new Point3Dd());

    public Matrix3x3 Matrix { get; }
    public Point3Dd Translation { get; }

    public Point3Dd Transform(Point3Dd p) => Matrix.Transform(p) + Translation;

    public override string ToString() => $"Translation {Translation}\n{Matrix}";
  }
}
