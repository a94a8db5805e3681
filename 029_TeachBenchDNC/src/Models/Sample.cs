/*
 * Gives one sample of a DNC project, identified by the parent's handle and an index. Each property
 * fetches its data through a native call the first time it is read and caches it. A negative
 * result code becomes a CvbException. When a call throws, the field stays empty, so the next read
 * tries the call again.
 */
using System;
using Stemmer.Cvb;
using Stemmer.Cvb.Collections.Generic;
using Stemmer.Cvb.Runtime.InteropServices;

namespace TeachBench.DNC.Models
{
	public class Sample
	{
		CreationAngles? _angles;
		Image _depthImage;
		PointCloud _projection;
		ZMaps _zMaps;

		public CreationAngles Angles
		{
			get
			{
				if (!_angles.HasValue)
				{
					_angles = this.CreateCreationAngles();
				}
				return _angles.Value;
			}
		}

		public Image DepthImage
		{
			get
			{
				if (_depthImage == null)
				{
					_depthImage = this.CreateDepthImage();
				}
				return _depthImage;
			}
		}

		public PointCloud Projection
		{
			get
			{
				if (_projection == null)
				{
					_projection = this.CreateProjection();
				}
				return _projection;
			}
		}

		public ZMaps ZMaps
		{
			get
			{
				if (_zMaps == null)
				{
					_zMaps = this.CreateZMaps();
				}
				return _zMaps;
			}
		}

		private readonly DNCProject _parent;
		internal readonly int _index;

		/// <summary>
		/// The index is not checked here; SampleCollection validates it against the count before it
		/// builds a Sample.
		/// </summary>
		internal Sample(DNCProject parent, int index)
		{
			_parent = parent ?? throw new ArgumentNullException(nameof(parent));
			_index = index;
		}

		private Image CreateDepthImage()
		{
			IntPtr img;
			var res = CVDNCLib.Create24bitImage(_parent.Handle, _index, out img);
			if (res < 0)
			{
				throw CvbException.FromCvbResult(res, "Error getting depth image");
			}
			return Image.FromHandle(img);
		}

		private unsafe PointCloud CreateProjection()
		{
			double pixelSize;
			IntPtr pc;
			// Pinning with fixed keeps this array in place while the native call writes the three
			// rotations into it. Those rotations and pixelSize are not used after the call.
			var rotations = new double[3];
			fixed (double* ptr = rotations)
			{
				var res = CVDNCLib.GetSamplePointCloud(_parent.Handle, _index, (IntPtr)ptr, out pixelSize, out pc);
				if (res < 0)
				{
					throw CvbException.FromCvbResult(res, "Error getting projection");
				}
			}

			return PointCloud.FromHandle(pc, ShareObject.Yes);
		}

		private CreationAngles CreateCreationAngles()
		{
			// Reading Projection makes sure the point cloud has been fetched and cached before the
			// sample data is queried.
			var dummy = this.Projection.Handle;
			double focalLength,
				tilt, 
				slant, 
				verge, 
				startScanAngle,
				y, 
				z;
			Point3Dd a1,
				a2;
			var res = CVDNCLib.GetSampleData(_parent.Handle, _index, out focalLength, out tilt, out slant, out verge, out startScanAngle, out y, out z, out a1, out a2);
			if (res < 0)
			{
				throw CvbException.FromCvbResult(res, "Error getting sample data");
			}
			// The focal length and the a1 and a2 points are dropped; only the six angles are
			// returned, each given in degrees.
			// The native call gives the camera's longitude before its latitude; CreationAngles holds
			// the latitude as CamX and the longitude as CamY, as the sample generation builds them.
			return new CreationAngles(Angle.FromDegrees(tilt), Angle.FromDegrees(slant), Angle.FromDegrees(verge), Angle.FromDegrees(y), Angle.FromDegrees(startScanAngle), Angle.FromDegrees(z));
		}

		private ZMaps CreateZMaps()
		{
			IntPtr xmap, ymap, zmap;
			var res = CVDNCLib.GetZMapPlanes(_parent.Handle, _index, out xmap, out ymap, out zmap);
			if (res < 0)
			{
				throw CvbException.FromCvbResult(res, "Error getting ZMaps");
			}
			return new ZMaps(
				Image.FromHandle(xmap),
				Image.FromHandle(ymap),
				Image.FromHandle(zmap));
		}
	}
}
