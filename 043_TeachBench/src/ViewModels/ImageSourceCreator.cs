/*
 * Turns a path into an image source and adds it to the matching pool. A path whose extension is in
 * the image set is loaded as an Image into the image pool, a point-cloud extension goes to the
 * point-cloud pool, and anything else is opened as an acquisition device. When an extension is in
 * both sets, the user picks the kind with a Yes/No/Cancel dialog. The image extension set is built
 * once in the static constructor from CVB's load-format filter. Static dictionaries shared by all
 * callers hold per-name counters for numbered names. After a successful add, the path is recorded
 * in the recently used files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using Stemmer.Cvb;
using Stemmer.Cvb.Driver;
using Stemmer.Cvb.Utilities;
using TeachBench.Base;
using TeachBench.Extensions;
using TeachBench.Base.Extensions;
using TeachBench.Models;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Provides static extensions for creating image sources.
    /// </summary>
    public static class ImageSourceCreator
    {
        /// <summary>
        /// Holds lower-case extensions without the dot, filled by the static constructor; the
        /// wildcard, vin and emu are taken out, so those paths fall through to the device branch.
        /// </summary>
        private static readonly HashSet<string> _imageExtensions;
        /// <summary>
        /// Compared against GetExtension output, so entries must be lower-case and without the dot.
        /// </summary>
        private static readonly string[] _pointCloudExtensions = {"ply", "stl", "tif", "xyz" };
        public static readonly string PointCloudFileFilter = "Ply Files|*.ply|Stl Files|*.stl|Tif Files|*.tif|Xyz Files|*.xyz|All Files|*.*";
        /// <summary>
        /// One counter per exact base name, compared case-sensitively; the counts live as long as
        /// the process and are shared with PointCloudPoolEntry's default names.
        /// </summary>
        private static readonly IDictionary<string, int> _numberedImageNames = new Dictionary<string, int>();
        private static readonly IDictionary<string, int> _numberedPointCloudNames = new Dictionary<string, int>();

        /// <summary>
        /// Exceptions from loading or opening propagate to the caller after the partly created
        /// object is disposed; only a successful add reaches the recent-files update at the end.
        /// </summary>
        public static void AddImageSourceToImagePool(string path)
        {
            var imagePool = ServiceLocator.Current.GetInstance<ImagePoolViewModel>();

            bool hasImageExt = IsImageFile(path);
            bool hasPointCloudExt = IsPointCloudFile(path);

            if(hasImageExt && hasPointCloudExt)
            {
                bool dummy = false;       //This variable is here because the prismdialogservice(GetInstance<IConfirmationPresenter>()) needs a bool as paramater to store the text dialog outcome.
                var dialogResult = ServiceLocator.Current.GetInstance<IConfirmationPresenter>().ShowConfirmationDialog(
                    Localization.GetString("ImageSourceCreator_DuplicateFileType_Header"), 
                    Localization.GetString("ImageSourceCreator_DuplicateFileType_Header"), 
                    Localization.GetString("ImageSourceCreator_DuplicateFileType_Message"), 
                    null, 
                    ButtonSet.YesNoCancel,
                    ref dummy);

                // Cancel returns before anything is loaded or recorded. Yes forces the image
                // branch and No forces the point-cloud branch. Any other result leaves both flags
                // set, and the image branch wins because it is tested first.
                if(dialogResult == DialogResult.Cancel)
                {
                    return;
                }
                else if(dialogResult == DialogResult.Yes)
                {
                    hasPointCloudExt = false;
                }
                else if(dialogResult == DialogResult.No)
                {
                    hasImageExt = false;
                }
            }

            if (hasImageExt)
            {
                Image image = null;

                // If FromFile or AddImage throws, a loaded image is disposed before the exception
                // is rethrown.
                try
                {
                    image = Image.FromFile(path);
                    imagePool.AddImage(image);
                }
                catch
                {
                    if(image != null)
                    {
                        image.Dispose();
                    }

                    throw;
                }
            }
            else if(hasPointCloudExt)
            {
                PointCloud pointCloud = null;

                try
                {
                    pointCloud = PointCloud.FromFile(path);
                    ServiceLocator.Current.GetInstance<PointCloudPoolViewModel>().AddPointCloud(pointCloud, path);
                }
                catch
                {
                    if(pointCloud != null)
                    {
                        pointCloud.Dispose();
                    }

                    throw;
                }
            }
            else
            {
                // Paths with neither extension are handed to DeviceFactory.Open, preferring the
                // Vin acquisition stack.
                Device device = null;

                try
                {
                    device = DeviceFactory.Open(path, AcquisitionStack.PreferVin);

                    // A VinDevice goes through the driver dialog, which returns the device to add.
                    // A null result skips adding, but the path is still recorded in the recent
                    // files.
                    if(device is VinDevice)
                    {
                        device = ServiceLocator.Current.GetInstance<MainViewModel>().ShowVinDriverDialog(device as VinDevice);
                    }

                    if(device != null)
                        imagePool.AddDevice(device);
                }
                catch
                {
                    if(device != null)
                    {
                        device.Dispose();
                    }

                    throw;
                }
            }

            // The current project's recent-project entry is looked up before AddEntry and
            // re-assigned as the gallery selection afterwards. No project, or a StartProject,
            // yields null, which clears the selection.
            ProjectManager projectManager = ServiceLocator.Current.GetInstance<ProjectManager>();
            RecentlyUsedFileInfo currentProjectRecentlyUsedFileInfo = null;

            if (projectManager.Current != null && projectManager.Current.GetType() != typeof(StartProject))
            {
                // The lookup matches LocationFolder combined with Name exactly against each recent
                // entry's Path.
                var projectPath = System.IO.Path.Combine(projectManager.Current.LocationFolder, projectManager.Current.Name);
                currentProjectRecentlyUsedFileInfo = MainViewModel.RecentProjects.FirstOrDefault((d => d.Path == projectPath));
            }

            ServiceLocator.Current.GetInstance<RecentlyUsedFiles>().AddEntry(path);

            MainViewModel.RecentProjectGallery.SelectedValue = currentProjectRecentlyUsedFileInfo;
        }

        /// <summary>
        /// Create a numbered name of a image file.
        /// </summary>
        public static string CreateNumberedImageName(string name)
        {
            // A new name starts at 0 and is pre-incremented. "Image" gives "Image1" on the first
            // call and "Image2" on the next.
            if (!_numberedImageNames.ContainsKey(name))
            {
                _numberedImageNames[name] = 0;
            }
            return name + ++_numberedImageNames[name];
        }

        /// <summary>
        /// Create a numbered name of a point cloud file.
        /// </summary>
        public static string CreateNumberedPointCloudName(string name)
        {
            // Uses a separate counter from images, so "Pointcloud" numbering does not advance the
            // image numbering.
            if (!_numberedPointCloudNames.ContainsKey(name))
            {
                _numberedPointCloudNames[name] = 0;
            }
            return name + ++_numberedPointCloudNames[name];
        }

        static ImageSourceCreator()
        {
            _imageExtensions = new HashSet<string>();
            // The filter alternates description and pattern. The second item of each pair holds
            // ';'-separated patterns, each reduced by GetExtension: "*.bmp" becomes "bmp". Empty
            // results are skipped.
            foreach( var patternDescription in SystemInfo.ImageFileLoadFormatFilter.Split('|').Tupelize() )
            {
                var extensionSplit = patternDescription.Item2.Split(';');
                foreach (string extension in extensionSplit)
                {
                    var ext = GetExtension(extension);
                    if (ext.Length > 0)
                        _imageExtensions.Add(ext);
                }
            }
            // A "*.*" pattern reduces to "*", which would otherwise match nothing meaningful, so
            // it is dropped here.
            _imageExtensions.Remove("*");
            _imageExtensions.Remove("vin");
            _imageExtensions.Remove("emu");
        }

        /// <summary>
        /// Returns the extension in lower case without its dot. "Scan.TIF" gives ".TIF" and then
        /// "tif". A path without an extension, or one that Path.GetExtension rejects with an
        /// exception, yields String.Empty.
        /// </summary>
        private static string GetExtension(string path)
        {
            try
            {
                string ext = Path.GetExtension(path);
                if (ext != null && ext.Length > 0) return ext.Substring(1).ToLower();
                return String.Empty;
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Determines whether a given file is an image supported by CVB.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsImageFile(string path)
        {
            return _imageExtensions.Contains(GetExtension(path));
        }

        /// <summary>
        /// Uses LINQ Contains over the fixed array, with the same normalised extension as
        /// IsImageFile.
        /// </summary>
        public static bool IsPointCloudFile(string path)
        {
            return _pointCloudExtensions.Contains(GetExtension(path));
        }
    }
}
