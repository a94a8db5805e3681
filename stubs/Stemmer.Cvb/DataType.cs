// Stand-in for the imaging SDK's object API: pixel data types.
using System;

namespace Stemmer.Cvb
{
  /// <summary>How a pixel value is stored: bits per pixel, signed or unsigned integer, or float.</summary>
  [Serializable]
  public partial struct DataType : IEquatable<DataType>
  {
    private const int SignedFlag = 0x100;
    private const int FloatFlag = 0x200;

    private readonly int _code;

    private DataType(int code) { _code = code; }

    /// <summary>The data type from the native descriptor: bits | 0x100 signed | 0x200 float.</summary>
    public static DataType FromNativeDescriptor(int descriptor) => new DataType(descriptor & 0x3FF);

    public static DataType Create(int bitsPerPixel, bool signed, bool isFloat)
      => new DataType(bitsPerPixel | (signed || isFloat ? SignedFlag : 0) | (isFloat ? FloatFlag : 0));

    public int NativeDescriptor => _code;

    public int BitsPerPixel => _code & 0xFF;
    public bool IsFloat => (_code & FloatFlag) != 0;
    public bool IsSignedInteger => !IsFloat && (_code & SignedFlag) != 0;
    public bool IsUnsignedInteger => !IsFloat && (_code & SignedFlag) == 0;

    /// <summary>Bytes one pixel takes in memory.</summary>
    public int BytesPerPixel
    {
      get
      {
        int bits = BitsPerPixel;
        if (IsFloat) return bits > 32 ? 8 : 4;
        return bits <= 8 ? 1 : bits <= 16 ? 2 : bits <= 32 ? 4 : 8;
      }
    }

    public double MinVal => IsFloat ? (BitsPerPixel > 32 ? double.MinValue : float.MinValue)
      : IsSignedInteger ? -Math.Pow(2, BitsPerPixel - 1) : 0.0;

    public double MaxVal => IsFloat ? (BitsPerPixel > 32 ? double.MaxValue : float.MaxValue)
      : IsSignedInteger ? Math.Pow(2, BitsPerPixel - 1) - 1 : Math.Pow(2, BitsPerPixel) - 1;

    public static bool operator ==(DataType a, DataType b) => a._code == b._code;
    public static bool operator !=(DataType a, DataType b) => a._code != b._code;

    public bool Equals(DataType other) => _code == other._code;
    public override bool Equals(object obj) => obj is DataType d && Equals(d);
    public override int GetHashCode() => _code;

    public override string ToString()
      => IsFloat ? $"Float{BitsPerPixel}Bpp" : $"Int{BitsPerPixel}Bpp{(IsSignedInteger ? "Signed" : "Unsigned")}";
  }

  /// <summary>The data types in common use.</summary>
  public static partial class DataTypes
  {
    public static DataType Int8BppUnsigned => DataType.Create(8, false, false);
    public static DataType Int8BppSigned => DataType.Create(8, true, false);
    public static DataType Int10BppUnsigned => DataType.Create(10, false, false);
    public static DataType Int12BppUnsigned => DataType.Create(12, false, false);
    public static DataType Int16BppUnsigned => DataType.Create(16, false, false);
    public static DataType Int16BppSigned => DataType.Create(16, true, false);
    public static DataType Int32BppUnsigned => DataType.Create(32, false, false);
    public static DataType Int32BppSigned => DataType.Create(32, true, false);
    public static DataType Float32Bpp => DataType.Create(32, true, true);
    public static DataType Float64Bpp => DataType.Create(64, true, true);
  }
}
