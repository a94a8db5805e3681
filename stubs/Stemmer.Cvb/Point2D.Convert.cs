// Stand-in for the imaging SDK's object API: a sub-pixel point to the nearest pixel, and the event data
// of a changed rectangle of an image.
using System;

namespace Stemmer.Cvb
{
  public partial struct Point2Dd
  {
    public Point2D ToPoint2D() => Round();
  }

  public class RectEventArgs : EventArgs
  {
    public RectEventArgs(Rect rect) { Rect = rect; }

    public Rect Rect { get; }
  }
}
