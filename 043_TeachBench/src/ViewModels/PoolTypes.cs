using System;
using TeachBench.Base.ViewModels;

namespace TeachBench.ViewModels
{
	/// <summary>
	/// Kinds of image pool entries; the pool is sorted by this order.
	/// </summary>
	public enum ImageType
	{
		Image,
		OverlayImage,
		Video,
		Driver
	}

	/// <summary>
	/// An entry of the image pool.
	/// </summary>
	public interface IImagePoolImage : ISelectableObject
	{
		Stemmer.Cvb.Image DisplayImage { get; }
		string Path { get; }
		ImageType ImageType { get; }
		DateTime TimeStamp { get; }
	}

	/// <summary>
	/// An entry of the point cloud pool.
	/// </summary>
	public interface IPointCloudPoolEntry : ISelectableObject, IDisposable
	{
		event EventHandler DisplayPointCloudChanged;
		Stemmer.Cvb.PointCloud PointCloud { get; }
		string Path { get; }
	}

	/// <summary>
	/// A pool the pools view lists.
	/// </summary>
	public interface IPoolViewModel
	{
		string PoolName { get; }
	}

	/// <summary>
	/// What a macro does to the processors an image already has.
	/// </summary>
	public enum ApplyMacroBehaviour
	{
		Overwrite,
		Append
	}

	/// <summary>
	/// The answer to the save-changes question.
	/// </summary>
	public enum SaveWindowResult
	{
		Cancel,
		Yes,
		Discard
	}
}
