// Stand-in for the imaging SDK: images made of some planes of others.
using System;

namespace Cvb
{
  public static partial class Image
  {
    /// <summary>A new image holding copies of <paramref name="count"/> planes from plane <paramref name="first"/> on; the caller owns it.</summary>
    public static bool CreateImageSubList(long img, int first, int count, bool copy, out IMG sub)
    {
      var d = SubList(new IMG(img), first, count);
      sub = d == null ? null : new IMG(Handles.Add(d));
      return d != null;
    }
  }
}
