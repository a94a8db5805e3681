using System;
using System.IO;
using System.Linq;
using Stemmer.Cvb;

namespace Tests.Support
{
  /// <summary>A range map of the AQS12 calibration piece as a sensor would see it, and the linear calibration file for it.</summary>
  public static class RangeMaps
  {
    public const double ScaleXY = 0.2, ScaleZ = 0.01;

    /// <summary>
    /// Writes a 16-bit range map: one flat round pad of radius 1.6 at each of the piece's points, turned by
    /// <paramref name="degrees"/> about z and moved into view; everything else invalid (0). Also writes
    /// the calibration file. Gives the points in the sensor frame.
    /// </summary>
    public static Point3Dd[] Aqs12(string rangeMap, string calibration, Point3Dd[] piece, double degrees)
    {
      double a = degrees * Math.PI / 180;
      var turned = piece.Select(p => new Point3Dd(Math.Cos(a) * p.X - Math.Sin(a) * p.Y, Math.Sin(a) * p.X + Math.Cos(a) * p.Y, p.Z + 20)).ToArray();
      var shift = new Point3Dd(4 - turned.Min(p => p.X), 4 - turned.Min(p => p.Y), 0);
      var sensor = turned.Select(p => p + shift).ToArray();
      int w = (int)(sensor.Max(p => p.X) / ScaleXY) + 20, h = (int)(sensor.Max(p => p.Y) / ScaleXY) + 20;
      using (var map = new Image(w, h, 1, DataTypes.Int16BppUnsigned))
      {
        var px = map.Planes[0].GetLinearAccess<ushort>();
        foreach (var s in sensor)
          for (int v = 0; v < h; v++)
            for (int u = 0; u < w; u++)
              if (Math.Pow(u * ScaleXY - s.X, 2) + Math.Pow(v * ScaleXY - s.Y, 2) <= 1.6 * 1.6)
                px[u, v] = (ushort)Math.Round(s.Z / ScaleZ);
        map.Save(rangeMap);
      }
      File.WriteAllText(calibration, "{\"ScaleX\":0.2,\"ScaleY\":0.2,\"ScaleZ\":0.01,\"OffsetX\":0,\"OffsetY\":0,\"OffsetZ\":0,\"InvalidValue\":0}");
      return sensor;
    }
  }
}
