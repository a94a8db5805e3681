/*
 * Keeps the shared, persisted list of recently used files, exposed read-only over an inner
 * observable list. Construction creates the storage directory and loads the XML file. Each loaded
 * entry is kept only if its file exists and an icon can be found for it. AddEntry refreshes or
 * inserts an entry by full path, RemoveEntry deletes one, and both write the whole list back to
 * disk at once. Ordering is newest first. Project files come before all other types, and each
 * group is capped at the configured maximum.
 */
namespace TeachBench.Models
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
	using System.Runtime.Serialization;
	using System.Windows.Media.Imaging;
	using System.Xml;
	using Microsoft.Practices.Prism.Logging;
	using TeachBench.Properties;

    /// <summary>
    /// Represents a list of recently used files.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RecentlyUsedFiles : ReadOnlyObservableCollection<RecentlyUsedFileInfo>
    {        
		#region Constructors
		/// <summary>
		/// The same list instance backs the read-only base, so changes made through
		/// _innerCollection reach bound views as collection-change notifications.
		/// </summary>
		private RecentlyUsedFiles(ObservableCollection<RecentlyUsedFileInfo> list)
			: base(list)
		{
			_innerCollection = list;
		}

		[ImportingConstructor]
		public RecentlyUsedFiles(ILoggerFacade logger, AvailableProjectModules modules)
			: this(new ObservableCollection<RecentlyUsedFileInfo>())
		{
			// Modules and Logger are set before BuildDirectory and Load, which log failures and
			// need the modules to resolve project icons.
			Modules = modules;
			Logger = logger;
			BuildDirectory();
			Load();
		}

		#endregion Constructors

		#region Attributes
		private AvailableProjectModules Modules
		{
			get;
			set;
		}

		private ILoggerFacade Logger
		{
			get;
			set;
		}

        #region InnerCollectionProjects
        public ObservableCollection<RecentlyUsedFileInfo> InnerCollectionProjects
		{
			// Returns the live inner collection itself, with every file type, not a filtered copy.
			get => FilterCollectionProjects();
			set => _innerCollectionProjects = value;
		}
        #endregion InnerCollectionProjects
        #endregion Attributes

        #region Methods
        public void AddEntry(string path)
        {
            // The constructor turns the path into a full path, and Equals compares Path, so
            // "a\..\b.x" and "b.x" in the same folder count as one entry.
            RecentlyUsedFileInfo newEntry = new RecentlyUsedFileInfo(path);

            RecentlyUsedFileInfo previousEntry = _innerCollection.FirstOrDefault(x => newEntry.Equals(x));
            if (previousEntry != null)
            {
                previousEntry.LastAccess = DateTime.Now;

                // An existing entry only gets a new timestamp and is re-sorted. Its icon is not
                // reloaded and no truncation runs.
                Sort();
            }
			else
			{
				PostProcess(newEntry);

				newEntry.LastAccess = DateTime.Now;

				_innerCollection.Add(newEntry);

				// Truncation drops the oldest entries beyond the cap in each group, which may
				// include ones just outranked by this insert.
				SortAndTruncate();
			}
			// The list is written after each change.
			Store();
        }

        public void RemoveEntry(string path)
        {
            // Paths are stored as full paths and compared exactly. First throws
            // InvalidOperationException when nothing matches, for example a relative path.
            RecentlyUsedFileInfo tmp = _innerCollection.First(i => i.Path == path);
            _innerCollection.Remove(tmp);
            Store();
        }

        private void BuildDirectory()
        {
			// The setting may contain environment variables such as %APPDATA%. They are expanded
			// before the folder is taken from the path.
			var fileName = System.Environment.ExpandEnvironmentVariables(Settings.Default.RecentlyUsedFiles);
			DirectoryInfo di = new DirectoryInfo(System.IO.Path.GetDirectoryName(fileName));

			try
			{
				if (!di.Exists)
				{
					di.Create();
				}
			}
			catch (Exception exc)
			{
				if(Logger != null)
				{
					Logger.Log(LogMessages.ErrorCreatingMRUListDirectory, Category.Exception, Priority.Medium);
					Logger.Log(exc.Message, Category.Exception, Priority.Medium);
				}
			}
        }

        private void Store()
        {
            try
            {
                // Serializes the inner ObservableCollection, not this read-only wrapper, so Load
                // can read the file back as that same type.
                var serializer = new DataContractSerializer(this._innerCollection.GetType());

				var fileName = System.Environment.ExpandEnvironmentVariables(Settings.Default.RecentlyUsedFiles);
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				// The file is overwritten each time. Any IO or serialization error is logged and
				// the in-memory list is kept.
				using (XmlWriter writer = XmlWriter.Create(fileName, settings))
				{
					serializer.WriteObject(writer, this._innerCollection);
				}
			}
            catch (Exception exc)
            {
                if (Logger != null)
                {
                    Logger.Log(LogMessages.ErrorWritingMRUList, Category.Exception, Priority.Medium);
                    Logger.Log(exc.Message, Category.Exception, Priority.Medium);
                }
            }
        }

        /// <summary>
        /// Reorders the overall file list.
        /// </summary>
        private void Sort()
        {
            // Really simple, but effective
            var ordered = _innerCollection.OrderByDescending(info => info.LastAccess).ToArray();
            // The ordered query was materialized with ToArray first. Enumerating it lazily after
            // Clear would yield nothing.
            _innerCollection.Clear();
            foreach(var info in ordered)
            {
                _innerCollection.Add(info);
            }
        }

        /// <summary>
        /// Reorders and truncates the overall file list.
        /// </summary>
        private void SortAndTruncate()
        {
            // Projects and other types are capped separately. With a maximum of 10, 12 projects
            // and 3 images give the 10 newest projects, then the 3 images, 13 entries in all.
            var items = _innerCollection.Where(x => x.Type == Types.Project).OrderByDescending(x => x.LastAccess).Take(Settings.Default.RecentlyUsedFilesMaxCount).ToArray();
            // Entries whose Type is None fit in neither group, so they are dropped here.
            var others = _innerCollection.Where(x => x.Type != Types.Project && x.Type != Types.None).OrderByDescending(x => x.LastAccess).Take(Settings.Default.RecentlyUsedFilesMaxCount).ToArray();
            _innerCollection.Clear();

            foreach (var info in items.Concat(others))
            {
                _innerCollection.Add(info);
            }
        }

        /// <summary>
        /// Loads the content of the recently used files from XML.
        /// </summary>
        private void Load()
        {
			// Without any project modules nothing is loaded, and the list stays empty until
			// AddEntry is called.
			if (Modules == null || Modules.ProjectModules.Count == 0)
			{
				return;
			}
            try
            {
                var serializer = new DataContractSerializer(typeof(ObservableCollection<RecentlyUsedFileInfo>));
				using (XmlReader reader = XmlReader.Create(System.Environment.ExpandEnvironmentVariables(Settings.Default.RecentlyUsedFiles)))
				{
					foreach (var recentlyUsedFileInfo in serializer.ReadObject(reader) as ObservableCollection<RecentlyUsedFileInfo>)
					{
						// Entries whose files no longer exist, or whose icon lookup throws, are
						// left out. They vanish from disk at the next Store.
						if (PostProcess(recentlyUsedFileInfo))
						{
							_innerCollection.Add(recentlyUsedFileInfo);
						}
					}
				}
			}
            catch(Exception exc)
            {
                if (Logger != null)
                {
                    Logger.Log(LogMessages.ErrorReadingMRUList, Category.Exception, Priority.Medium);
                    Logger.Log(exc.Message, Category.Exception, Priority.Medium);
                }
			}
            
            // Runs even after a read error, so entries added before the failure are still ordered
            // and capped.
            SortAndTruncate();            
		}

		/// <summary>
		/// Returns the file information collection.
		/// </summary>
		/// <returns></returns>
		private ObservableCollection<RecentlyUsedFileInfo> FilterCollectionProjects()
		{
			return this._innerCollection;
		}

		private bool PostProcess(RecentlyUsedFileInfo info)
		{
			try
			{
                // A missing file gives false. Load then skips the entry, but AddEntry does not
                // check the result.
                if (!new FileInfo(info.Path).Exists)
                {
                    return false;
                }

                if (info.Type == Types.Image)
				{
					// The Image setter scales each icon to 16 pixels high, so this 32-pixel icon
					// is drawn at scale 0.5.
					info.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/InputImage_32x32.png", UriKind.Absolute));
					return true;
				}
				if (info.Type == Types.Driver)
				{
					info.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/InputVin_32x32.png", UriKind.Absolute));
					return true;
				}
				if (info.Type == Types.Video)
				{

					info.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/InputVideo_32x32.png", UriKind.Absolute));
					return true;
				}
                if(info.Type == Types.PointCloud)
                {
                    info.Image = new BitmapImage(new Uri("pack://application:,,,/Images/InputImage_32x32.png", UriKind.Absolute));
                    return true;
                }

                // Anything not recognized as image, driver, video or point cloud is treated as a
                // project, and its icon comes from the module that opens it. Any exception in this
                // lookup makes the method return false.
                var module = Modules.FindProjectOpenHandler(info.Path);
                info.Image = module.ProjectIcon;
                return true;
            }
            catch {
                return false;
            }            
		}
		#endregion Methods

		#region Data
		/// <summary>
		/// The mapping to inner collection.
		/// </summary>
		private ObservableCollection<RecentlyUsedFileInfo> _innerCollection;

		/// <summary>
		/// The inner collection of projects.
		/// </summary>
		private ObservableCollection<RecentlyUsedFileInfo> _innerCollectionProjects;
		#endregion Data
	}
}
