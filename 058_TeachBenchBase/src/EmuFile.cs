using System;
using System.IO;



namespace TeachBench.Base
{
  /// <summary>
  /// Provides functionality to create *.emu files</summary>
  public class EmuFile
  {
    #region Construction and Destruction
    /// <summary>
    /// Initializes <see cref="EmuFile"/> instance</summary>
    public EmuFile(string filePath)
    {
      _filePath = filePath;
      // Creates the file or empties an existing one, and closes the handle at once so the appends
      // below can open it again.
      File.Create(_filePath).Close();
      CreateSections();
    }
    #endregion

    #region Methods
    private void CreateSections()
    {
      // Delay and LoadAtOnce are fixed values; the Files header must come last because the entries
      // are appended after it.
      string section = "[General]" + Environment.NewLine +
          string.Format("Delay = {0}", 40) + Environment.NewLine +
          string.Format("LoadAtOnce = {0}", 1) + Environment.NewLine +
          Environment.NewLine +
          "[Files]";
      File.AppendAllText(_filePath, section);
    }

    /// <summary>
    /// Adds a single file to the *.emu file</summary>
    /// <param name="fileName">
    /// The name of the file to add</param>
    /// <remarks>
    /// The added file has to be placed in the same folder as the
    /// *.emu file</remarks>
    public void AddImageFile(string fileName)
    {
      var section1 = Environment.NewLine + "File";
      var section2 = " = @LISTDIR\\";
      // Entries are numbered from 1 in the order they are added, e.g. the second call writes
      // "File2 = @LISTDIR\b.bmp".
      var section = string.Concat(section1, ++_imgCount, section2, fileName);
      // Every call reopens the file and appends to it, so the writing is not buffered and there is
      // no close or finish step.
      File.AppendAllText(_filePath, section);
    }
    #endregion

    #region Variables
    private readonly string _filePath;
    private int _imgCount = 0;
    #endregion
  } // class EmuFile
} // namespace TeachBench.Base
