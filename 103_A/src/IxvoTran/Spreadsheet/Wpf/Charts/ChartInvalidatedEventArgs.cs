/*
 * Event data for chart invalidation, carrying one flag, ResetSeries, for handlers to read.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	internal class ChartInvalidatedEventArgs : EventArgs
	{
		public bool ResetSeries { get; set; }
	}
}
