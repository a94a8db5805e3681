/*
 * Lists a project's samples by index. The count is read from the native library on the parent's
 * handle, and a negative result throws.
 */
using System;
using System.Linq;
using Stemmer.Cvb.Collections.Generic;

namespace TeachBench.DNC.Models
{
	public class SampleCollection : InfoCollection<DNCProject, Sample>
	{
		public SampleCollection(DNCProject parent) : base(parent)
		{
		}

		protected override int GetCount()
		{
			int res = CVDNCLib.GetNumSamples(this.Parent.Handle);
			if (res < 0)
			{
				throw Stemmer.Cvb.CvbException.FromCvbResult(res, "Error getting num samples");
			}
			return res;
		}

		/// <summary>
		/// Builds a new Sample on each call, so two calls for the same index do not share cached
		/// data.
		/// </summary>
		protected override Sample GetInfo(int index)
		{
			if(index < 0 || index >= this.Count)
			{
				throw new ArgumentOutOfRangeException(nameof(index));
			}

			return new Sample(this.Parent, index);
		}
	}
}
