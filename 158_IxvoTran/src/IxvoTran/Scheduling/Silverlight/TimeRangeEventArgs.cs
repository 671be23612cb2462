using System;
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Provides data about a selected time range.
	/// </summary>
	internal class TimeRangeEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the TimeRangeEventArgs class.
		/// </summary>
		/// <param name="start">Inclusive interval start date.</param>
		/// <param name="end">Exclusive interval end date.</param>
		public TimeRangeEventArgs(DateTime start, DateTime end)
		{
			// Values are stored unchecked, including start after end. The range is half-open, so
			// one whole day runs from its midnight to the next.
			_start = start;
			_end = end;
		}

		/// <summary>
		/// Gets the inclusive start date of the selected interval.
		/// </summary>
		public DateTime Start { get { return _start; } }

		/// <summary>
		/// Gets the exclusive end date of the selected interval.
		/// </summary>
		public DateTime End { get { return _end; } }

		private DateTime _start;
		private DateTime _end;
	}
}
