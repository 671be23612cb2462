using System;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// A period of the day, from <see cref="First"/> to <see cref="Second"/>; ranges order by their
	/// start.
	/// </summary>
	public struct TimeRange : IComparable<TimeRange>
	{
		public TimeRange(TimeSpan first, TimeSpan second)
			: this()
		{
			First = first;
			Second = second;
		}

		/// <summary>
		/// Initializes the range from the hour and minute of its start and end; an end of 24:00
		/// is the end of the day.
		/// </summary>
		public TimeRange(int startHour, int startMinute, int endHour, int endMinute)
			: this(new TimeSpan(startHour, startMinute, 0), new TimeSpan(endHour, endMinute, 0))
		{
		}

		/// <summary>
		/// Gets the start of the range, from midnight.
		/// </summary>
		public TimeSpan First { get; private set; }

		/// <summary>
		/// Gets the end of the range, from midnight.
		/// </summary>
		public TimeSpan Second { get; private set; }

		public int CompareTo(TimeRange other)
		{
			int result = First.CompareTo(other.First);
			return result != 0 ? result : Second.CompareTo(other.Second);
		}
	}
}
