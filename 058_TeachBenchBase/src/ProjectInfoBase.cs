using Stemmer.Cvb.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;



namespace TeachBench.Base
{
  /// <summary>
  /// Provides basic implementation for <see cref="IProjectInfo"/> objects</summary>
  public abstract class ProjectInfoBase : IProjectInfo
  {
    #region Construction and Destruction
    /// <summary>
    /// Initializes <see cref="ProjectInfoBase"/> instance</summary>
    /// <param name="dict">
    /// The language dictionary to search for the resources.</param>
    /// <param name="projNameRes">
    /// The project's name resource key</param>
    /// <param name="projDescRes">
    /// The project's description resource key</param>
    /// <param name="projCatRes">
    /// The project's category resource key</param>
    /// <param name="projExtRes">
    /// The project's extensions resource keys</param>
    /// <param name="projExtDescRes">
    /// The project's extensions description resource keys</param>
    /// <param name="projIcon">
    /// The project's icon</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="dict"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projNameRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projDescRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projCatRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projExtRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projExtDescRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projIcon"/> is <see langword="null"/>.</exception>
    protected ProjectInfoBase(ResourceDictionary dict, string projNameRes, string projDescRes, string projCatRes, 
      string[] projExtRes, string[] projExtDescRes, Bitmap projIcon) :
      this(dict, projNameRes, projDescRes, projCatRes, projExtRes, projExtDescRes, 
      new FileNameExtensionUsage[projExtRes.Length], projIcon)
    {

    }

    /// <summary>
    /// Initializes <see cref="ProjectInfoBase"/> instance</summary>
    /// <param name="dict">
    /// The language dictionary to search for the resources.</param>
    /// <param name="projNameRes">
    /// The project's name resource key</param>
    /// <param name="projDescRes">
    /// The project's description resource key</param>
    /// <param name="projCatRes">
    /// The project's category resource key</param>
    /// <param name="projExtRes">
    /// The project's extensions resource keys</param>
    /// <param name="projExtDescRes">
    /// The project's extensions description resource keys</param>
    /// <param name="projExtUsage">
    /// The <see cref="FileNameExtensionUsage"/> array</param>
    /// <param name="projIcon">
    /// The project's icon</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="dict"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projNameRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projDescRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projCatRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projExtRes"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="projExtDescRes"/> is <see langword="null"/>.</exception>
    protected ProjectInfoBase(ResourceDictionary dict, string projNameRes, string projDescRes, string projCatRes,
      string[] projExtRes, string[] projExtDescRes, FileNameExtensionUsage[] projExtUsage, Bitmap projIcon)
    {
      try
      {
        // A failed dictionary registration is ignored, so a later string lookup may throw instead.
        Localization.RegisterDefaultLanguageDictionary(dict);
      }
      catch
      { }

      _projectNameResource = projNameRes;
      _projectDescriptionResource = projDescRes;
      _projectCategoryResource = projCatRes;

      // store file name extensions
      var len = Math.Min(projExtRes.Length, projExtDescRes.Length);
      var tmpExtArr = new FileNameExtensions[len];
      for (int i = 0; i < len; i++)
      {
        // Each extension key gives a single localized string, so one group holds exactly one
        // extension.
        tmpExtArr[i] = new FileNameExtensions(Localization.GetString(projExtDescRes[i]), 
          Localization.GetString(projExtRes[i]), projExtUsage[i]);
      }

      // projects that can be loaded or both loaded and saved
      var loadExts = tmpExtArr.Where(ext => ext.Usage[0] == FileNameExtensionUsage.OpenOnly ||
        ext.Usage[0] == FileNameExtensionUsage.OpenAndSave);
      // The extension lists are fixed here; changing the language does not update them, while Name
      // and the other texts are looked up on each read.
      FileOpenExtensions = new ReadOnlyCollection<FileNameExtensions>(loadExts.ToList()); 

      // projects that can be saved
      var saveExts = tmpExtArr.Where(ext => ext.Usage[0] == FileNameExtensionUsage.OpenAndSave);
      FileSaveExtensions = new ReadOnlyCollection<FileNameExtensions>(saveExts.ToList());

      // Throws here on a null icon, after the dictionary is already registered.
      ProjectIcon = projIcon.ToBitmapSource();

      // default value
      FallbackHelpKeyword = string.Empty;
    }
    #endregion

    #region IProjectInfo
    /// <summary>
    /// See <see cref="IProjectInfo.Name"/></summary>
    public string Name
    {
      // Looked up on every read, so the language in use is reflected, and a missing key throws.
      get { return Localization.GetString(_projectNameResource); }
    }

    /// <summary>
    /// See <see cref="IProjectInfo.Description"/></summary>
    public string Description
    {
      get { return Localization.GetString(_projectDescriptionResource); }
    }

    /// <summary>
    /// See <see cref="IProjectInfo.Category"/></summary>
    public string Category
    {
      get { return Localization.GetString(_projectCategoryResource); }
    }

    /// <summary>
    /// See <see cref="IProjectInfo.FileOpenExtensions"/></summary>
    public ReadOnlyCollection<FileNameExtensions> FileOpenExtensions
    {
      get;
    }

    /// <summary>
    /// See <see cref="IProjectInfo.FileSaveExtensions"/></summary>
    public ReadOnlyCollection<FileNameExtensions> FileSaveExtensions
    {
      get;
    }

    /// <summary>
    /// See <see cref="IProjectInfo.ProjectIcon"/></summary>
    public BitmapSource ProjectIcon
    {
      get;
    }

    /// <summary>
    /// See <see cref="IProjectInfo.FileOpenFilterString"/></summary>
    public string FileOpenFilterString
    {
      get { return ProjectInfoHelper.GetFileOpenFilterString(this); }
    }

    /// <summary>
    /// See <see cref="IProjectInfo.FileSaveFilterString"/></summary>
    public string FileSaveFilterString
    {
      get { return ProjectInfoHelper.GetFileSaveFilterString(this); }
    }

    /// <summary>
    /// See <see cref="IProjectInfo.FallbackHelpKeyword"/></summary>
    public string FallbackHelpKeyword { get; set; }
    /// <summary>
    /// See <see cref="IProjectInfo.ToString()"/></summary>
    /// <remarks>
    /// Note that the actual implementation is carried out in 
    /// <see cref="ProjectInfoHelper.ToString(IProjectInfo)"/>. 
    /// This <c>method</c> only wraps around it so that the exact same
    /// <c>method</c> can also be called from those classes that
    /// do not inherit <see cref="ProjectInfoBase"/>.</remarks>
    public override string ToString()
    {
      return ProjectInfoHelper.ToString(this);
    }
    #endregion

    #region Fields
    private readonly string _projectNameResource;
    private readonly string _projectDescriptionResource;
    private readonly string _projectCategoryResource;
    #endregion
  } // class ProjectInfoBase

  /// <summary>
  /// Group of file name extensions sharing one display name, with usage entries that match the
  /// extensions by position.
  /// </summary>
  public struct FileNameExtensions
  {
    #region Construction
    /// <summary>
    /// Initializes <see cref="FileNameExtensions"/></summary>
    /// <param name="displayString">
    /// The new display string</param>
    /// <param name="extensions">
    /// The extensions</param>
    /// <param name="usage">
    /// The extensions' usage</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="extensions"/> is <see langword="null"/>.
    /// - or -
    /// <paramref name="usage"/> is <see langword="null"/>.</exception>
    public FileNameExtensions(string displayString, string[] extensions, FileNameExtensionUsage[] usage) : this()
    {
      DisplayString = displayString;
      // The collections wrap the given arrays without copying them, so later changes to an array
      // show through.
      Extensions = new ReadOnlyCollection<string>(extensions);
      Usage = new ReadOnlyCollection<FileNameExtensionUsage>(usage);
    }

    /// <summary>
    /// Initializes <see cref="FileNameExtensions"/></summary>
    /// <param name="displayString">
    /// The new display string</param>
    /// <param name="extension">
    /// The extension</param>
    /// <param name="usage">
    /// The extension's usage</param>
    public FileNameExtensions(string displayString, string extension, FileNameExtensionUsage usage) : 
      this(displayString, new string[] { extension }, new FileNameExtensionUsage[] { usage })
    {
    }
    #endregion

    #region Properties
    /// <summary>
    /// Retrieves the display string</summary>
    /// <remarks>
    /// Typically, this string can be seen as name for the group of extensions</remarks>
    public string DisplayString { get; private set; }
    
    /// <summary>
    /// Retrieves the actual file name extensions, e.g. <c>hw</c></summary>
    public ReadOnlyCollection<string> Extensions { get; private set; }

    /// <summary>
    /// Retrieves the usage characteristic of the extensions</summary>
    public ReadOnlyCollection<FileNameExtensionUsage> Usage { get; private set; }
    #endregion
  } // struct FileNameExtensions
} // namespace TeachBench.Base
