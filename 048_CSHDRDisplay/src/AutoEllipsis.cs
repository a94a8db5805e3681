using System;
using System.Windows.Forms;

namespace AutoEllipsis
{
  /// <summary>Where text that does not fit is cut: at its end, at its start, both (its middle), and with
  /// Path only in the folder part, keeping the file name.</summary>
  [Flags]
  public enum EllipsisFormat
  {
    End = 1,
    Start = 2,
    Path = 4,
  }

  public static class Ellipsis
  {
    public const string EllipsisChars = "...";

    /// <summary>The text shortened with "..." until it fits the control's width.</summary>
    public static string Compact(string text, Control ctrl, EllipsisFormat options)
    {
      if (string.IsNullOrEmpty(text) || Fits(text, ctrl))
        return text;

      string cut = text, post = "";
      if ((options & EllipsisFormat.Path) != 0)
      {
        int slash = text.LastIndexOfAny(new[] { '\\', '/' });
        if (slash >= 0)
        {
          cut = text.Substring(0, slash);
          post = text.Substring(slash);
        }
      }
      bool start = (options & EllipsisFormat.Start) != 0;
      bool end = (options & EllipsisFormat.End) != 0 || !start;
      for (int keep = cut.Length - 1; keep >= 0; keep--)
      {
        string kept;
        if (start && end)
          kept = cut.Substring(0, (keep + 1) / 2) + EllipsisChars + cut.Substring(cut.Length - keep / 2);
        else if (end)
          kept = cut.Substring(0, keep) + EllipsisChars;
        else
          kept = EllipsisChars + cut.Substring(cut.Length - keep);
        if (Fits(kept + post, ctrl))
          return kept + post;
      }
      return EllipsisChars + post;
    }

    private static bool Fits(string text, Control ctrl)
    {
      return TextRenderer.MeasureText(text, ctrl.Font).Width <= ctrl.ClientSize.Width;
    }
  }
}
