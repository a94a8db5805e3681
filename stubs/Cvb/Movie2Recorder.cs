// Stand-in for the imaging SDK's video recorder. No codec is run: a recording x.avi is written as the image
// list x.emu beside it (the .emu format, see Driver.cs, with the frame time as its Delay), its frames as BMP
// files in the folder "x_frames", and, when the frames have metadata, the text file x.txt with a line per
// frame; the target file itself holds the same list. The video stand-ins play x.avi back from these files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cvb
{
  public class Movie2Recorder : IDisposable
  {
    /// <summary>Video files through a codec (DirectShow) or raw video (8-bit mono or RGB frames only).</summary>
    public enum RecordingEngineType { DirectShow, RawVideo }

    private string fileName, frameDir;
    private readonly List<string> metaData = new List<string>();
    private int width, height, planes;

    public Movie2Recorder(RecordingEngineType engine)
    {
      RecordingEngine = engine;
      FrameTime = 40;
    }

    public RecordingEngineType RecordingEngine { get; private set; }
    /// <summary>Name of the codec; kept with the recording, the frames are stored uncompressed.</summary>
    public string Compressor { get; set; }
    /// <summary>Time between two frames in milliseconds.</summary>
    public uint FrameTime { get; set; }
    public bool IsRecording { get { return fileName != null; } }
    public int NumFrames { get { return metaData.Count; } }

    /// <summary>Says whether frames of this image's format can be recorded.</summary>
    public bool Accepts(Image.IMG format)
    {
      var d = Image.Data(format);
      if (d == null)
        return false;
      return RecordingEngine != RecordingEngineType.RawVideo || ((d.Planes == 1 || d.Planes == 3) && d.DataType == 8);
    }

    /// <summary>Starts a recording of frames of the given image's format.</summary>
    public bool Start(string target, Image.IMG format)
    {
      var d = Image.Data(format);
      if (IsRecording || string.IsNullOrEmpty(target) || !Accepts(format))
        return false;
      try
      {
        frameDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(target)), Path.GetFileNameWithoutExtension(target) + "_frames");
        Directory.CreateDirectory(frameDir);
        File.WriteAllText(target, "");
      }
      catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
      {
        return false;
      }
      fileName = target;
      width = d.Width; height = d.Height; planes = d.Planes;
      metaData.Clear();
      return true;
    }

    /// <summary>Adds a frame of the recording's format, with its metadata (null for none).</summary>
    public bool AddFrame(Image.IMG img, string frameMetaData)
    {
      var d = Image.Data(img);
      if (!IsRecording || d == null || d.Width != width || d.Height != height || d.Planes != planes)
        return false;
      try
      {
        d.Save(Path.Combine(frameDir, metaData.Count.ToString("000000") + ".bmp"));
      }
      catch (IOException)
      {
        return false;
      }
      metaData.Add(frameMetaData);
      return true;
    }

    /// <summary>Ends the recording and writes the list of its frames.</summary>
    public bool Stop()
    {
      if (!IsRecording)
        return false;
      var list = new StringBuilder();
      list.Append("[General]\r\nDelay = " + FrameTime + "\r\nCompressor = " + Compressor + "\r\n\r\n[Files]\r\n");
      string folder = Path.GetFileName(frameDir);
      for (int i = 0; i < metaData.Count; i++)
        list.Append("File" + (i + 1) + " = @LISTDIR\\" + folder + "\\" + i.ToString("000000") + ".bmp\r\n");
      string target = fileName;
      fileName = null;
      try
      {
        File.WriteAllText(target, list.ToString());
        File.WriteAllText(Path.ChangeExtension(target, ".emu"), list.ToString());
        if (metaData.Exists(m => m != null))
          File.WriteAllLines(Path.ChangeExtension(target, ".txt"), metaData.ConvertAll(m => (m ?? "").Replace("\r", " ").Replace("\n", " ")));
        return true;
      }
      catch (IOException)
      {
        return false;
      }
    }

    public void Dispose()
    {
      Stop();
    }
  }
}
