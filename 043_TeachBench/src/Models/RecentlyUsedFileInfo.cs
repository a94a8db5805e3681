namespace TeachBench.Models
{
	using System;
	using System.ComponentModel.Composition;
	using System.IO;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Json;
	using System.Windows;
	using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Microsoft.Practices.Prism.Logging;
	using Microsoft.Practices.Prism.Modularity;
	using TeachBench.Properties;
	using ViewModels;

	/// <summary>
	/// The corresponding recently used file type.
	/// </summary>
	public enum Types
	{
		None = 0,
		// The other spellings the views use for an entry of no known type.
		Default = None,
		Undefined = None,
		Image,
		Project,
		Driver,
		Video,
        PointCloud
	}

	/// <summary>
	/// A file that has been recently used.
	/// </summary>
	[DataContract(Namespace = "")]
	public class RecentlyUsedFileInfo
	{
		#region Constructors
		public RecentlyUsedFileInfo(string path)
		{
			this.Path = path;
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets the image of / associated with the used file.
		/// </summary>
		public BitmapSource Image
		{
			get => _image;
			set
			{
				if(_image != value)
				{
					// Scales the image to 16 pixels high and keeps the aspect ratio. For example,
					// a 32x32 icon gives a scale of 0.5 and a 16x16 result. Assigning null throws.
					var scale = 16.0 / value.PixelHeight;
					var scaleTransform = new ScaleTransform(scale, scale);
					_image = new TransformedBitmap(value, scaleTransform);
				}
			}
		}

		/// <summary>
		/// Gets or sets the timestamp of the used file. Can be used for ordering files.
		/// </summary>
		[DataMember(IsRequired = false)]
		public DateTime LastAccess
		{
			get;
			set;
		}

		/// <summary>
		/// The file name part of the path.
		/// </summary>
		public string Name
		{
			get
			{
				return System.IO.Path.GetFileName(this.Path);
			}
		}

		/// <summary>
		/// Gets the type of the used file associated with it.
		/// </summary>
		public Types Type
		{
			get
			{
				// The type is worked out lazily from the path when it is not known yet, for
				// example after deserialization, which skips the setter.
				if(_type == Types.None)
				{
					_type = GetFileType(Path);
				}
				return _type;
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Gets a <see cref="Types"/> from a path.
		/// </summary>
		/// <param name="path">A full path.</param>
		/// <returns>A <see cref="Types"/> value.</returns>
		private Types GetFileType(string path)
		{
			// Checked in a fixed order: image, point cloud, driver, video. Anything else counts as
			// a project. The extension comparison is case-sensitive.
			if (ImageSourceCreator.IsImageFile(path))
			{
				return Types.Image;
			}

			if (ImageSourceCreator.IsPointCloudFile(path))
			{
				return Types.PointCloud;
			}

			var ext = System.IO.Path.GetExtension(path);
			if (Settings.Default.FileExtensionDriver.Contains(ext))
			{
				return Types.Driver;
			}
			if (ext == ".avi" 
                || Settings.Default.FileExtensionVideoMpeg.Contains(ext))
			{
				return Types.Video;
			}
			return Types.Project;
		}

		public override bool Equals(object obj)
		{
			// Equality depends only on the full path, compared ordinally. AddEntry relies on this
			// to find duplicates.
			return obj is RecentlyUsedFileInfo && ((RecentlyUsedFileInfo)obj).Path == this.Path;
		}

		public override int GetHashCode()
		{
			return Path.GetHashCode();
		}
		#endregion Methods

		#region Path
		/// <summary>
		/// Gets the full path of the file used recently.
		/// </summary>
		[DataMember(IsRequired = true)]
		public string Path
		{
			get => _path;
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}
				// Stored as a full path, so relative and absolute forms of the same file compare
				// equal. Assigning the path also recomputes the type.
				_path = System.IO.Path.GetFullPath(value);
				_type = GetFileType(Path);
			}
		}
		#endregion Path

		#region Data
		private BitmapSource _image;
		private Types _type;
		private string _path;
		#endregion Data
	}
}
