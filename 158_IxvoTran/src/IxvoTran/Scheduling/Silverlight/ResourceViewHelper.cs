using System;
using System.Linq;
using System.Windows;

namespace IxvoTran.Scheduling.Silverlight
{
	internal sealed class ResourceViewHelper
	{
		private ResourceViewHelper()
		{
		}

		public static DateTime GetFirstDateAfter(DateTime date, TimeUnit unit, int unitCount)
		{
			// calculate first date that is after the 
			// specified date and respects the 'unit' timeline;
			// this is needed in order to start the timeline
			// from a given start date/time;
			long ticks = date.Ticks;
			long unitTicks = 0;
			switch (unit)
			{
				case TimeUnit.Second:
					unitTicks = unitCount * TimeSpan.TicksPerSecond;
					break;
				case TimeUnit.Minute:
					unitTicks = unitCount * TimeSpan.TicksPerSecond * 60;
					break;
				case TimeUnit.Hour:
					unitTicks = unitCount * TimeSpan.TicksPerHour;
					break;
				case TimeUnit.Day:
					unitTicks = unitCount * TimeSpan.TicksPerDay;
					break;
				case TimeUnit.Week:
					unitTicks = unitCount * TimeSpan.TicksPerDay * 7;
					break;
				case TimeUnit.Month:
					// start timelines not on a single month unit,
					// but on the first control date after it
					int totalMonths = (date.Year * 12) + (date.Month - 1);
					int unitMonthFactor = totalMonths / unitCount;
					if (date.Ticks != new DateTime((unitMonthFactor * unitCount) / 12,
						((unitMonthFactor * unitCount) % 12) + 1,
						1, 0, 0, 0, 0).Ticks)
						unitMonthFactor++;
					int totalMonthValue = unitMonthFactor * unitCount;
					return new DateTime(totalMonthValue / 12, (totalMonthValue % 12) + 1, 1, 0, 0, 0);
				case TimeUnit.Year:
					// start timelines not on a single year unit but on the first control date after it
					int unitYearValue = date.Year / unitCount;
					if (date.Ticks != new DateTime(unitYearValue * unitCount, 1, 1, 0, 0, 0, 0).Ticks)
						unitYearValue++;
					return new DateTime(unitYearValue * unitCount, 1, 1, 0, 0, 0, 0);
			}
			// Reached only for units the switch does not handle, or when unitCount is zero; the
			// date is returned unrounded.
			if (unitTicks == 0)
				return date;

			// Rounds up to a multiple of unitTicks counted from tick zero; a date already on a
			// boundary comes back unchanged. With Hour and unitCount 2, 09:30 becomes 10:00.
			long factor = ticks / unitTicks;
			if (ticks % unitTicks > 0)
				factor++;

			return new DateTime(factor * unitTicks);
		}

		public static DateTime GetPreviousDate(DateTime date, TimeUnit unit, int unitCount)
		{
			// returns the DateTime on the left side of a timeline
			switch (unit)
			{
				case TimeUnit.Second:
					return date - TimeSpans.FromSeconds(unitCount);
				case TimeUnit.Minute:
					return date - TimeSpans.FromMinutes(unitCount);
				case TimeUnit.Hour:
					return date - TimeSpans.FromHours(unitCount);
				case TimeUnit.Day:
					return date - TimeSpans.FromDays(unitCount);
				case TimeUnit.Week:
					return date - TimeSpans.FromDays(7 * unitCount);
				case TimeUnit.Month:
					int unitCounter = unitCount;
					DateTime tempDate = date;
					// Each step subtracts the length of the preceding month, so 15 March goes to
					// 15 February.
					while (unitCounter > 0)
					{
						int year = tempDate.Year;
						int month = tempDate.Month - 1;
						if (month == 0)
						{
							year--;
							month = 12;
						}
						int daysInMonth = DateTime.DaysInMonth(year, month);
						tempDate -= TimeSpans.FromDays(daysInMonth);
						unitCounter--;
					}
					return tempDate;
				case TimeUnit.Year:
					int nextYear = date.Year - unitCount;
					int nextMonth = date.Month;
					int nextDay = date.Day;

					// Clamps the day to the target month, so 29 February 2012 minus one year gives
					// 28 February 2011.
					int daysInMonth2 = DateTime.DaysInMonth(nextYear, nextMonth);
					if (nextDay > daysInMonth2)
						nextDay = daysInMonth2;
					return new DateTime(nextYear, nextMonth, nextDay, date.Hour, date.Minute, date.Second, date.Millisecond);
			}
			return date;
		}

		public static DateTime GetNextDate(DateTime date, TimeUnit unit, int unitCount)
		{
			// returns the DateTime on the right side of a timeline
			switch (unit)
			{
				case TimeUnit.Second:
					return date + TimeSpans.FromSeconds(unitCount);
				case TimeUnit.Minute:
					return date + TimeSpans.FromMinutes(unitCount);
				case TimeUnit.Hour:
					return date + TimeSpans.FromHours(unitCount);
				case TimeUnit.Day:
					return date + TimeSpans.FromDays(unitCount);
				case TimeUnit.Week:
					return date + TimeSpans.FromDays(7 * unitCount);
				case TimeUnit.Month:
					DateTime tempDate = date;
					// Whole calendar months are added, so 15 January goes to 15 February and 31
					// January to the last day of February.
					if (unitCount > 0)
						tempDate = date.AddMonths(unitCount);
					return tempDate;
				case TimeUnit.Year:
					int nextYear = date.Year + unitCount;
					int nextMonth = date.Month;
					int nextDay = date.Day;

					int daysInMonth2 = DateTime.DaysInMonth(nextYear, nextMonth);
					if (nextDay > daysInMonth2)
						nextDay = daysInMonth2;
					return new DateTime(nextYear, nextMonth, nextDay, date.Hour, date.Minute, date.Second, date.Millisecond);
			}
			return date;
		}

		public static TimeSpan GetTimeSpan(TimeUnit unit, float scale)
		{
			// Month and Year are not handled and give a zero span; Hour with scale 0.5 gives 30
			// minutes.
			long result = 0;
			switch (unit)
			{
				case TimeUnit.Second:
					result = TimeSpans.FromSeconds(1).Ticks;
					break;
				case TimeUnit.Minute:
					result = TimeSpans.FromMinutes(1).Ticks;
					break;
				case TimeUnit.Hour:
					result = TimeSpans.FromHours(1).Ticks;
					break;
				case TimeUnit.Day:
					result = TimeSpans.FromDays(1).Ticks;
					break;
				case TimeUnit.Week:
					result = TimeSpans.FromDays(7).Ticks;
					break;
			}
			return TimeSpan.FromTicks((long)(result * scale));
		}
	}
	class Pair<F, S> {
		private F first;
		private S second;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public Pair() {
		}

		/// <summary>
		/// Makes a new Pair with the specified values.
		/// </summary>
		public Pair(F first, S second) {
			this.first = first;
			this.second = second;
		}

		/// <summary>
		/// gets or sets first value
		/// </summary>
		public F First {
			get { return first; }
			set { first = value; }
		}

		/// <summary>
		/// gets or sets second value
		/// </summary>
		public S Second {
			get { return second; }
			set { second = value; }
		}
	}
}
