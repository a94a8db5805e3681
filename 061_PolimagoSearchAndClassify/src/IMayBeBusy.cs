using System;

namespace PolimagoSearchAndClassify
{
	/// <summary>
	/// Retrigered Busy State
	/// </summary>
	interface IMayBeBusy
	{
		/// <summary>
		/// Raised when a component enters or leaves a busy state.
		/// </summary>
		event EventHandler<BusyStatusChangedEventArgs> BusyStatusChanges;
	}
}
