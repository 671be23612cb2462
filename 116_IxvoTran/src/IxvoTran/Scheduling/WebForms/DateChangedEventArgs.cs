using System;

namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// Carries the date a navigation moved the calendar to and the date it left.
	/// </summary>
	public class DateChangedEventArgs : EventArgs
	{
		internal DateChangedEventArgs(DateTime newDate, DateTime previousDate)
		{
			NewDate = newDate;
			PreviousDate = previousDate;
		}

		public DateTime NewDate { get; private set; }

		public DateTime PreviousDate { get; private set; }
	}
}
