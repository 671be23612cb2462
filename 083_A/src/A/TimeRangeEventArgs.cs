/*
 * Event data holding a start and end time, stored as given without checking their order.
 */
using System;

namespace A
{
	internal class TimeRangeEventArgs : EventArgs
	{
		private DateTime start;
		private DateTime end;

		public TimeRangeEventArgs(DateTime start, DateTime end)
		{
			this.start = start;
			this.end = end;
		}

		public DateTime Start
		{
			get { return this.start; }
		}

		public DateTime End
		{
			get { return this.end; }
		}
	}
}
