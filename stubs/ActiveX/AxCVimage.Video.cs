// Stand-in for the SDK's image ActiveX control: video playback. System.Drawing cannot read AVI, so a video
// file x.avi is served from the image list x.emu beside it, one image per frame, under Grab and Snap; the
// video's metadata, when the text file x.txt lies beside it, is its line N for frame N, handed on through
// the driver notification stand-in (Cvb.Driver.INotify) as each frame is delivered.
using System;
using System.IO;

namespace AxCVIMAGELib
{
  public partial class AxCVimage
  {
    private static bool IsVideo(string path)
    {
      return Path.GetExtension(path ?? "").Equals(".avi", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The image list that serves a video's frames; any other path as it is.</summary>
    private static string VideoFrames(string path)
    {
      return IsVideo(path) ? Path.ChangeExtension(path, ".emu") : path;
    }

    private void OpenVideo(string fileName, Cvb.SharedImg image)
    {
      string path = Cvb.Image.ResolvePath(fileName);
      if (!IsVideo(path))
        return;
      string text = Path.ChangeExtension(path, ".txt");
      Cvb.Driver.INotify.Open(image, File.Exists(text) ? File.ReadAllLines(text) : null);
    }

    private void NotifyFrame(int frame)
    {
      Cvb.Driver.INotify.Deliver(new IntPtr(Image), frame);
    }
  }
}
