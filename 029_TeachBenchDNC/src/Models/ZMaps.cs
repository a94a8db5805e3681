/*
 * Holds the X, Y and Z map images of a sample together and owns them.
 */
using System;
using Stemmer.Cvb;

namespace TeachBench.DNC.Models
{
	public class ZMaps : IDisposable
	{
		public Image XMap { get; }
		public Image YMap { get; }
		public Image ZMap { get; }

		/// <summary>
		/// All three images are required, and a null one throws before the object exists.
		/// </summary>
		public ZMaps(Image xMap, Image yMap, Image zMap)
		{
			this.XMap = xMap ?? throw new ArgumentNullException(nameof(xMap));
			this.YMap = yMap ?? throw new ArgumentNullException(nameof(yMap));
			this.ZMap = zMap ?? throw new ArgumentNullException(nameof(zMap));
		}

		#region IDisposable Support
		private bool _disposedValue = false;

		/// <summary>
		/// Only an explicit Dispose call releases the three images. The finalizer path only sets
		/// the flag.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					XMap.Dispose();
					YMap.Dispose();
					ZMap.Dispose();
				}

				_disposedValue = true;
			}
		}

		~ZMaps()
		{
		   Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
