/*
 * Lets an implementing class publish status messages as events.
 */
using System;

namespace PolimagoSearchAndClassify
{
	interface IReportStatus
	{
		event EventHandler<StatusEventArgs> ReportStatus;
	}
}
