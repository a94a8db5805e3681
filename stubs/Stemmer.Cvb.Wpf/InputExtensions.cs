// Stand-in for the imaging SDK's WPF helpers: conversions between WPF points and the SDK's points and
// rectangles, a point's distance from the origin, and the character a key types.
using System;
using System.Windows;
using System.Windows.Input;

namespace Stemmer.Cvb.Wpf
{
  public static class InputExtensions
  {
    public static Point2Dd ToPointD(this Point point) => new Point2Dd(point.X, point.Y);

    public static bool Contains(this RectD rect, Point point) => rect.Contains(point.X, point.Y);

    /// <summary>The distance of the point from (0, 0).</summary>
    public static double Length(this Point point) => Math.Sqrt(point.X * point.X + point.Y * point.Y);

    /// <summary>The character a key types: letters (upper case with Shift or Caps Lock), digits, the blank; else '\0'.</summary>
    public static char ToChar(this Key key)
    {
      if (key >= Key.A && key <= Key.Z)
      {
        bool upper = Keyboard.IsKeyToggled(Key.CapsLock) ^ (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
        char c = (char)('a' + (key - Key.A));
        return upper ? char.ToUpperInvariant(c) : c;
      }
      if (key >= Key.D0 && key <= Key.D9)
        return (char)('0' + (key - Key.D0));
      if (key >= Key.NumPad0 && key <= Key.NumPad9)
        return (char)('0' + (key - Key.NumPad0));
      return key == Key.Space ? ' ' : '\0';
    }
  }
}
