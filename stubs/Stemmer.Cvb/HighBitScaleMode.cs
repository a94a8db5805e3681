// Stand-in for the imaging SDK's object API: how pixel values of more than 8 bits are brought to
// the 8 bits of a display.
namespace Stemmer.Cvb
{
  public enum HighBitScaleMode
  {
    /// <summary>The data type's range is scaled to 0..255.</summary>
    Scale,
    /// <summary>Values above 255 are shown as 255.</summary>
    Truncate
  }
}
