/*
 * Helps pick project modules for a file-browser dialog and test file names against extension
 * lists. FromFileNameAndFilter reads each module's open or save extension groups, depending on the
 * browser mode, and keeps modules whose groups contain the file's extension. An optional filter
 * description limits which groups are checked. FromFileName is the same lookup with no filter, and
 * Match tests a file name against a set of extension groups.
 */
namespace TeachBench.Extensions
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using TeachBench.Base;
    using TeachBench.Models;
    using System.Linq;

    public static class ModuleInfoExtensions
    {
        public static ProjectModuleInfo[] FromFileNameAndFilter(this ICollection<ProjectModuleInfo> infos, string fileName, string filterDescription, Base.Behaviors.FileBrowserMode mode)
        {
            if (infos == null)
            {
                return new ProjectModuleInfo[0];
            }

            var collection = new List<ProjectModuleInfo>(infos.Count);
            var fileNameExt = Path.GetExtension(fileName);
            // The leading dot is removed and the result lowered, so "Img.BMP" becomes "bmp".
            // Stored extensions are compared as they are, so they must be lower case and have no
            // dot to match.
            fileNameExt = string.IsNullOrEmpty(fileNameExt) ? string.Empty : fileNameExt.Substring(1).ToLower();
            CollectionAccessor accessor = null;
            // For a mode other than Open or Save the accessor stays null, and the first module in
            // the loop then throws a NullReferenceException.
            switch (mode)
            {
                case Base.Behaviors.FileBrowserMode.Open:
                    accessor = i => i.FileOpenExtensions;
                    break;
                case Base.Behaviors.FileBrowserMode.Save:
                    accessor = i => i.FileSaveExtensions;
                    break;
            }
            foreach (var info in infos)
            {
                // A module is added once for each of its matching extension groups, so it can
                // appear more than once in the result.
                foreach (var ext in accessor(info))
                {
                    if (filterDescription != null && filterDescription != string.Empty)
                    {
                        // Check the description. It has to start with the filter.
                        if(filterDescription.IndexOf(ext.DisplayString) != 0)
                        {
                            continue;
                        }
                    }

                    if (ext.Extensions.Contains(fileNameExt))
                    {
                        collection.Add(info);
                    }
                }
            }
            return (collection.ToArray());
        }

        public static ProjectModuleInfo[] FromFileName(this ICollection<ProjectModuleInfo> infos, string fileName, Base.Behaviors.FileBrowserMode mode)
        {
            return FromFileNameAndFilter(infos, fileName, null, mode);
        }

        public static bool Match(this ICollection<FileNameExtensions> extensions, string fileName)
        {
            if(fileName == null)
            {
                return false;
            }

            var ext = Path.GetExtension(fileName);
            // Both sides are lowered before comparing, unlike FromFileNameAndFilter, so "A.PNG"
            // matches a stored "png" or "PNG".
            ext = ext.ToLower();
            foreach (var extension in extensions)
            {
                foreach (var testext in extension.Extensions)
                {
                    if("." + testext.ToLower() == ext)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private delegate ReadOnlyCollection<FileNameExtensions> CollectionAccessor(ProjectModuleInfo i);
    }
}
