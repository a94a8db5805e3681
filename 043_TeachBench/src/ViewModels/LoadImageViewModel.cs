/*
 * Supplies the file-browser action for opening images, videos and video interface drivers. The
 * filter string is built once in the static constructor, and a chosen path is passed on to
 * ImageSourceCreator.AddImageSourceToImagePool. Loading errors are shown as a message instead of
 * propagating.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using TeachBench.Models;
using TeachBench.Base.ViewModels;
using TeachBench.Base;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;
using TeachBench.Base.Behaviors;
using TeachBench.Base.Interactivity;
using Stemmer.Cvb;
using Stemmer.Cvb.Utilities;
using TeachBench.Extensions;
using TeachBench.Base.Extensions;
using System.Security.AccessControl;
using Stemmer.Cvb.Driver;
using System.Windows;

namespace TeachBench.ViewModels
{
    /// <summary>
    /// Allows to create image sources from a wide range of sources.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LoadImageViewModel : ShowFileBrowserFilteredActionArgument
    {
        [Import]
        public RecentlyUsedFiles RecentlyUsed { get; private set; }

        private static readonly string FileLoadFilter;

        /// <summary>
        /// Splits CVB's filter pairs into the "all image files" catch-all, the "all files"
        /// catch-all and specific entries, matched by lower-cased description. The specific
        /// entries, together with AVI, MPEG and VIN, are sorted by description. The catch-alls (all
        /// image files, all video files, all files) go last in that order. The HashSet drops exact
        /// duplicate pairs because Tuple compares its items.
        /// </summary>
        static LoadImageViewModel()
        {
            var vinExtension = new Tuple<string, string>("Video Interface Driver", "*.vin");
            var aviExtension = new Tuple<string, string>("Audio Video Interleave", "*.avi");
            // Each MPEG extension from the settings is prefixed with "*", so an entry such as
            // ".mpg" becomes "*.mpg", and the results are joined with ';'.
            var mpegExtensions = new Tuple<string, string>("Moving Picture Experts Group", String.Join(";", Properties.Settings.Default.FileExtensionVideoMpeg.Cast<String>().Select(e => "*" + e)));
            var allVideoFiles = new Tuple<string, string>("All Video Files", String.Join(";", new string[] { aviExtension.Item2, mpegExtensions.Item2}));

            var anyImageFile = new Tuple<string, string>(string.Empty, string.Empty);
            var anyFile = new Tuple<string, string>(string.Empty, string.Empty);

            HashSet<Tuple<String, String>> filters = new HashSet<Tuple<String, String>>{aviExtension, mpegExtensions, vinExtension};

            foreach (var cvbFilter in SystemInfo.ImageFileLoadFormatFilter.Split('|').Tupelize())
            {
                var lowerDescription = cvbFilter.Item1.ToLower();
                if (lowerDescription.Contains("all image files"))
                {
                    anyImageFile = cvbFilter;
                }
                else if (lowerDescription.Contains("all files"))
                {
                    anyFile = cvbFilter;
                }
                else
                {
                    filters.Add(cvbFilter);
                }
            }

            FileLoadFilter = String.Join("|",
                String.Join("|", filters.OrderBy((t => t.Item1)).Select(t => t.Item1 + "|" + t.Item2)),
                anyImageFile.Item1, anyImageFile.Item2,
                allVideoFiles.Item1, allVideoFiles.Item2,
                anyFile.Item1, anyFile.Item2
            );
        }

        /// <summary>
        /// FilterIndex is 1-based, and the last three pairs are all image, all video and all files.
        /// With 10 pairs the split gives 20 parts, and 20/2 - 2 = 8 picks the all-image-files pair.
        /// </summary>
        public LoadImageViewModel() : base(FileLoadFilter)
        {
            //Preselect the entry "All image files" in the file dialog.
            FilterIndex = (Filter.Split('|').Length / 2) - 2;
        }

        /// <summary>
        /// Nothing happens for the same path. Path is updated only after a successful add, so a
        /// path that failed can be chosen again.
        /// </summary>
        public override async Task SetPath(string path)
        {
            if (Path != path)
            {
                try
                {
                    ImageSourceCreator.AddImageSourceToImagePool(path);

                    Path = path;

                    await Task.Yield();
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<IMessagePresenter>("MainView").ShowMessage(NotificationIcon.Error,
                        Localization.GetString("OpenImageVideoDriverWindow_ErrorHeader"), e.Message);
                }
            }
        }
    }
}
