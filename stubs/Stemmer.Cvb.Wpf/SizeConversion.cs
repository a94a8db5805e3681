// Stand-in for the imaging SDK's WPF assembly: a WPF size as an SDK size.
using System;

namespace Stemmer.Cvb.Wpf
{
  public static class SizeExtensions
  {
    /// <summary>The size in whole pixels, rounded.</summary>
    public static Size2D ToCvbSize(this System.Windows.Size size) => new Size2D((int)Math.Round(size.Width), (int)Math.Round(size.Height));
  }
}
