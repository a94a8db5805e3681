/*
 * Immutable value holding six angles, three for the model (X, Y, Z) and three for the camera, with
 * value equality over all six.
 */
using Stemmer.Cvb;
using System;

namespace TeachBench.DNC.Models {
  public struct CreationAngles {

    public Angle X { get; }

    public Angle Y { get; }

    public Angle Z { get; }

    public Angle CamX { get; }

    public Angle CamY { get; }

    public Angle CamZ { get; }

    public CreationAngles(Angle x, Angle y, Angle z, Angle camX, Angle camY, Angle camZ) {
      X = x;
      Y = y;
      Z = z;
      CamX = camX;
      CamY = camY;
      CamZ = camZ;
    }

    /// <summary>
    /// Anything that is not a boxed CreationAngles, including null, is unequal. Otherwise the value
    /// is unboxed and compared by the typed overload.
    /// </summary>
    public override bool Equals(object obj) {
      if (!(obj is CreationAngles))
        return false;
      return Equals((CreationAngles)obj);
    }

    public bool Equals(CreationAngles obj) {
      return (X == obj.X &&
              Y == obj.Y &&
              Z == obj.Z &&
              CamX == obj.CamX &&
              CamY == obj.CamY &&
              CamZ == obj.CamZ);
    }

    /// <summary>
    /// The six angle hashes are combined with bitwise OR. Equal values still give equal hashes,
    /// which is all the equality contract needs.
    /// </summary>
    public override int GetHashCode() {
      return X.GetHashCode() | Y.GetHashCode() | Z.GetHashCode() | CamX.GetHashCode() | CamY.GetHashCode() | CamZ.GetHashCode();
    }

    /// <summary>
    /// Both operators route through Equals, so ==, != and Equals always agree.
    /// </summary>
    public static bool operator ==(CreationAngles left, CreationAngles right) {
      return left.Equals(right);
    }

    public static bool operator !=(CreationAngles left, CreationAngles right) {
      return !(left == right);
    }
  }
}
