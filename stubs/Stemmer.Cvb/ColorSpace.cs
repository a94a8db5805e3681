// Stand-in for the imaging SDK's object API: colour models of images and the conversions between them,
// gray conversion with weights and the rich colour features. Every model is computed from RGB values
// scaled to 0..1; the results are scaled to the whole range of the result's data type.
using System;

namespace Stemmer.Cvb
{
  public enum ColorModel
  {
    Unknown,
    RGB,
    RGBGuess,
    HSV,
    HLS,
    YUV,
    YCbCr,
    YCC,
    CieXYZ,
    CieLab,
    CieLUV
  }

  public partial class Image
  {
    private ColorModel? _colorModel;

    /// <summary>
    /// The colour model the conversions gave this image; an image of three planes of another origin is
    /// taken for RGB (RGBGuess).
    /// </summary>
    public ColorModel ColorModel
    {
      get => _colorModel ?? (Check().Buffers.Length == 3 ? ColorModel.RGBGuess : ColorModel.Unknown);
      internal set => _colorModel = value;
    }
  }

  public static partial class ConvertColorSpace
  {
    // D65 white of the XYZ conversion.
    private const double Xn = 0.950456, Yn = 1.0, Zn = 1.088754;

    /// <summary>One plane: the weighted sum of the first three planes; the data type stays.</summary>
    public static Image ToMono(Image image, double redWeight, double greenWeight, double blueWeight)
    {
      var src = RequireThree(image);
      var result = new Image(image.Width, image.Height, 1, src[0].DataType);
      for (int y = 0; y < image.Height; y++)
        for (int x = 0; x < image.Width; x++)
          result.Buffers[0].Set(x, y, redWeight * src[0].Get(x, y) + greenWeight * src[1].Get(x, y) + blueWeight * src[2].Get(x, y));
      return result;
    }

    /// <summary>RGB back from the image's colour model (a copy for an RGB image).</summary>
    public static Image ToRGB(Image image)
    {
      var model = image.ColorModel;
      Func<double[], double[]> inverse;
      switch (model)
      {
        case ColorModel.RGB:
        case ColorModel.RGBGuess: inverse = c => c; break;
        case ColorModel.HSV: inverse = HsvToRgb; break;
        case ColorModel.HLS: inverse = HlsToRgb; break;
        case ColorModel.YUV: inverse = YuvToRgb; break;
        case ColorModel.YCbCr: inverse = YCbCrToRgb; break;
        case ColorModel.YCC: inverse = YccToRgb; break;
        case ColorModel.CieXYZ: inverse = c => XyzToRgb(c[0] * Xn, c[1] * Yn, c[2] * Zn); break;
        case ColorModel.CieLab: inverse = LabToRgb; break;
        case ColorModel.CieLUV: inverse = LuvToRgb; break;
        default: throw new ArgumentException("The image's colour model is not known: " + model);
      }
      return Convert(image, inverse, DataTypes.Int8BppUnsigned, ColorModel.RGB);
    }

    public static Image ToHSV(Image image) => Convert(image, RgbToHsv, DataTypes.Int8BppUnsigned, ColorModel.HSV);
    public static Image ToHLS(Image image) => Convert(image, RgbToHls, DataTypes.Int8BppUnsigned, ColorModel.HLS);
    public static Image ToYUV(Image image) => Convert(image, RgbToYuv, DataTypes.Int8BppUnsigned, ColorModel.YUV);
    public static Image ToYCbCr(Image image) => Convert(image, RgbToYCbCr, DataTypes.Int8BppUnsigned, ColorModel.YCbCr);
    public static Image ToYCC(Image image) => Convert(image, RgbToYcc, DataTypes.Int8BppUnsigned, ColorModel.YCC);
    public static Image ToCieXYZ(Image image) => Convert(image, c => { var xyz = RgbToXyz(c); return new[] { xyz[0] / Xn, xyz[1] / Yn, xyz[2] / Zn }; }, DataTypes.Int8BppUnsigned, ColorModel.CieXYZ);
    public static Image ToCieLab8(Image image) => Convert(image, RgbToLab, DataTypes.Int8BppUnsigned, ColorModel.CieLab);
    public static Image ToCieLab16(Image image) => Convert(image, RgbToLab, DataTypes.Int16BppUnsigned, ColorModel.CieLab);
    public static Image ToCieLUV(Image image) => Convert(image, RgbToLuv, DataTypes.Int8BppUnsigned, ColorModel.CieLUV);

    private static PixelBuffer[] RequireThree(Image image)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      var src = image.Check().Buffers;
      if (src.Length < 3)
        throw new ArgumentException("A colour conversion needs an image of three planes.");
      return src;
    }

    /// <summary>Applies the per-pixel conversion of values scaled to 0..1.</summary>
    private static Image Convert(Image image, Func<double[], double[]> f, DataType resultType, ColorModel model)
    {
      var src = RequireThree(image);
      var result = new Image(image.Width, image.Height, 3, resultType) { ColorModel = model };
      double outMax = resultType.IsFloat ? 1 : resultType.MaxVal;
      var c = new double[3];
      for (int y = 0; y < image.Height; y++)
        for (int x = 0; x < image.Width; x++)
        {
          for (int p = 0; p < 3; p++)
            c[p] = src[p].Get(x, y) / (src[p].DataType.IsFloat ? 1 : src[p].DataType.MaxVal);
          var o = f(c);
          for (int p = 0; p < 3; p++)
            result.Buffers[p].Set(x, y, Math.Max(0, Math.Min(1, o[p])) * outMax);
        }
      return result;
    }

    private static double[] RgbToHsv(double[] c)
    {
      double max = Math.Max(c[0], Math.Max(c[1], c[2])), min = Math.Min(c[0], Math.Min(c[1], c[2])), d = max - min;
      return new[] { Hue(c, max, d), max > 0 ? d / max : 0, max };
    }

    private static double[] HsvToRgb(double[] c)
    {
      double v = c[2], chroma = v * c[1];
      return FromHue(c[0], chroma, v - chroma);
    }

    private static double[] RgbToHls(double[] c)
    {
      double max = Math.Max(c[0], Math.Max(c[1], c[2])), min = Math.Min(c[0], Math.Min(c[1], c[2])), d = max - min;
      double l = (max + min) / 2;
      double s = d == 0 ? 0 : d / (1 - Math.Abs(2 * l - 1));
      return new[] { Hue(c, max, d), l, s };
    }

    private static double[] HlsToRgb(double[] c)
    {
      double l = c[1], chroma = (1 - Math.Abs(2 * l - 1)) * c[2];
      return FromHue(c[0], chroma, l - chroma / 2);
    }

    /// <summary>The hue as a fraction of the full circle.</summary>
    private static double Hue(double[] c, double max, double d)
    {
      if (d == 0)
        return 0;
      double h = max == c[0] ? (c[1] - c[2]) / d : max == c[1] ? 2 + (c[2] - c[0]) / d : 4 + (c[0] - c[1]) / d;
      return ((h / 6) % 1 + 1) % 1;
    }

    private static double[] FromHue(double hue, double chroma, double m)
    {
      double h = (hue % 1) * 6, x = chroma * (1 - Math.Abs(h % 2 - 1));
      double r = 0, g = 0, b = 0;
      switch ((int)h)
      {
        case 0: r = chroma; g = x; break;
        case 1: r = x; g = chroma; break;
        case 2: g = chroma; b = x; break;
        case 3: g = x; b = chroma; break;
        case 4: r = x; b = chroma; break;
        default: r = chroma; b = x; break;
      }
      return new[] { r + m, g + m, b + m };
    }

    private static double Luma(double[] c) => 0.299 * c[0] + 0.587 * c[1] + 0.114 * c[2];

    private static double[] RgbToYuv(double[] c)
    {
      double y = Luma(c);
      return new[] { y, 0.492 * (c[2] - y) / 0.872 + 0.5, 0.877 * (c[0] - y) / 1.23 + 0.5 };
    }

    private static double[] YuvToRgb(double[] c)
    {
      double y = c[0], b = y + (c[1] - 0.5) * 0.872 / 0.492, r = y + (c[2] - 0.5) * 1.23 / 0.877;
      return new[] { r, (y - 0.299 * r - 0.114 * b) / 0.587, b };
    }

    private static double[] RgbToYCbCr(double[] c)
    {
      double y = Luma(c);
      return new[] { y, 0.5 + 0.5 * (c[2] - y) / 0.886, 0.5 + 0.5 * (c[0] - y) / 0.701 };
    }

    private static double[] YCbCrToRgb(double[] c)
    {
      double y = c[0], b = y + (c[1] - 0.5) * 0.886 / 0.5, r = y + (c[2] - 0.5) * 0.701 / 0.5;
      return new[] { r, (y - 0.299 * r - 0.114 * b) / 0.587, b };
    }

    // Photo YCC: luma scaled by 1/1.402, the colour differences with their offsets 156 and 137 of 255.
    private static double[] RgbToYcc(double[] c)
    {
      double y = Luma(c);
      return new[] { y / 1.402, (111.40 * (c[2] - y) + 156) / 255, (135.64 * (c[0] - y) + 137) / 255 };
    }

    private static double[] YccToRgb(double[] c)
    {
      double y = c[0] * 1.402, b = y + (c[1] * 255 - 156) / 111.40, r = y + (c[2] * 255 - 137) / 135.64;
      return new[] { r, (y - 0.299 * r - 0.114 * b) / 0.587, b };
    }

    private static double[] RgbToXyz(double[] c) => new[]
    {
      0.412453 * c[0] + 0.357580 * c[1] + 0.180423 * c[2],
      0.212671 * c[0] + 0.715160 * c[1] + 0.072169 * c[2],
      0.019334 * c[0] + 0.119193 * c[1] + 0.950227 * c[2]
    };

    private static double[] XyzToRgb(double x, double y, double z) => new[]
    {
      3.240479 * x - 1.537150 * y - 0.498535 * z,
      -0.969256 * x + 1.875992 * y + 0.041556 * z,
      0.055648 * x - 0.204043 * y + 1.057311 * z
    };

    private static double LabF(double t) => t > 0.008856 ? Math.Pow(t, 1.0 / 3) : 7.787 * t + 16.0 / 116;
    private static double LabFInverse(double f) => f > 0.206893 ? f * f * f : (f - 16.0 / 116) / 7.787;

    // L 0..100 to 0..1; a and b -128..127 to 0..1.
    private static double[] RgbToLab(double[] c)
    {
      var xyz = RgbToXyz(c);
      double fx = LabF(xyz[0] / Xn), fy = LabF(xyz[1] / Yn), fz = LabF(xyz[2] / Zn);
      return new[] { (116 * fy - 16) / 100, (500 * (fx - fy) + 128) / 255, (200 * (fy - fz) + 128) / 255 };
    }

    private static double[] LabToRgb(double[] c)
    {
      double fy = (c[0] * 100 + 16) / 116, fx = fy + (c[1] * 255 - 128) / 500, fz = fy - (c[2] * 255 - 128) / 200;
      return XyzToRgb(LabFInverse(fx) * Xn, LabFInverse(fy) * Yn, LabFInverse(fz) * Zn);
    }

    // L 0..100 to 0..1; u -134..220 and v -140..122 to 0..1.
    private static double[] RgbToLuv(double[] c)
    {
      var xyz = RgbToXyz(c);
      double l = xyz[1] / Yn > 0.008856 ? 116 * Math.Pow(xyz[1] / Yn, 1.0 / 3) - 16 : 903.3 * xyz[1] / Yn;
      double d = xyz[0] + 15 * xyz[1] + 3 * xyz[2], dn = Xn + 15 * Yn + 3 * Zn;
      double up = d > 0 ? 4 * xyz[0] / d : 0, vp = d > 0 ? 9 * xyz[1] / d : 0;
      double u = 13 * l * (up - 4 * Xn / dn), v = 13 * l * (vp - 9 * Yn / dn);
      return new[] { l / 100, (u + 134) / 354, (v + 140) / 262 };
    }

    private static double[] LuvToRgb(double[] c)
    {
      double l = c[0] * 100, u = c[1] * 354 - 134, v = c[2] * 262 - 140;
      if (l <= 0)
        return new double[3];
      double dn = Xn + 15 * Yn + 3 * Zn;
      double up = u / (13 * l) + 4 * Xn / dn, vp = v / (13 * l) + 9 * Yn / dn;
      double y = l > 8 ? Math.Pow((l + 16) / 116, 3) * Yn : l / 903.3 * Yn;
      double x = y * 9 * up / (4 * vp), z = y * (12 - 3 * up - 20 * vp) / (4 * vp);
      return XyzToRgb(x, y, z);
    }
  }

  public static partial class ImageColorExtensions
  {
    /// <summary>
    /// Nine planes from an RGB image: R, G, B, then the products R·G, B·R, G·B, R·R, G·G, B·B, each
    /// scaled back to the data type's range; the data type stays.
    /// </summary>
    public static Image ToRichColorFeatures(this Image image)
    {
      if (image == null)
        throw new ArgumentNullException(nameof(image));
      var src = image.Check().Buffers;
      if (src.Length != 3)
        throw new ArgumentException("Rich colour features need an image of three planes.");
      var type = src[0].DataType;
      double max = type.IsFloat ? 1 : type.MaxVal;
      int[,] products = { { 0, 1 }, { 2, 0 }, { 1, 2 }, { 0, 0 }, { 1, 1 }, { 2, 2 } };
      var result = new Image(image.Width, image.Height, 9, type);
      for (int y = 0; y < image.Height; y++)
        for (int x = 0; x < image.Width; x++)
        {
          for (int p = 0; p < 3; p++)
            result.Buffers[p].Set(x, y, src[p].Get(x, y));
          for (int k = 0; k < 6; k++)
            result.Buffers[3 + k].Set(x, y, src[products[k, 0]].Get(x, y) * src[products[k, 1]].Get(x, y) / max);
        }
      return result;
    }
  }
}
