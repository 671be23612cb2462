/*
 * Timeline helpers for a scheduling calendar, all static with no instances. J sizes the three
 * header rows of a calendar's resource view from a visible span split by a divisor, choosing each
 * row's unit, count and format. W rounds a date up to a unit boundary, K and P step a date
 * backward or forward by whole units, and U and O turn a unit into a duration. The methods share
 * no state and need no call order.
 */
using System;

using IxvoTran.Scheduling.Wpf;

namespace A
{
	internal sealed class TimelineScaling
	{
		private TimelineScaling() { }

		private static DateTime[] monthEnds = new DateTime[]
		{
			new DateTime(2000, 1, 28, 23, 59, 59),
			new DateTime(2000, 2, 28, 23, 59, 59),
			new DateTime(2000, 3, 28, 23, 59, 59),
			new DateTime(2000, 4, 28, 23, 59, 59),
			new DateTime(2000, 5, 28, 23, 59, 59),
			new DateTime(2000, 6, 28, 23, 59, 59),
			new DateTime(2000, 7, 28, 23, 59, 59),
			new DateTime(2000, 8, 28, 23, 59, 59),
			new DateTime(2000, 9, 28, 23, 59, 59),
			new DateTime(2000, 10, 28, 23, 59, 59),
			new DateTime(2000, 11, 28, 23, 59, 59),
			new DateTime(2000, 12, 28, 23, 59, 59)
		};

		/// <summary>
		/// Tests span / divisor against bands in rising units and takes the first that matches. For
		/// a 6-hour span and divisor 10, one division is 2160 seconds and 36 minutes, both past 30,
		/// but 0.6 hours is under 12, so the bottom row steps by 1 hour under day and week rows. A
		/// zero divisor with a positive span makes every quotient infinite, and a zero span gives
		/// NaN; both fail every test and land in the year band.
		/// </summary>
		public static void J(Calendar calendar, TimeSpan span, double divisor)
		{
			ResourceViewSettings settings = calendar.ResourceViewSettings;

			if (span.TotalSeconds / divisor < 30)
			{
				settings.BottomTimelineSettings.Unit = TimeUnit.Second;
				// ChooseStep takes the first step above the per-division seconds, so 12 seconds
				// gives 15.
				settings.BottomTimelineSettings.UnitCount = ChooseStep(span.TotalSeconds / divisor, 1, 5, 10, 15, 20, 30);
				settings.BottomTimelineSettings.Format = LZJ.J(20758);

				settings.MiddleTimelineSettings.Unit = TimeUnit.Minute;
				settings.MiddleTimelineSettings.UnitCount = 1;
				settings.MiddleTimelineSettings.Format = LZJ.J(20763);

				settings.TopTimelineSettings.Unit = TimeUnit.Hour;
				settings.TopTimelineSettings.UnitCount = 1;
				settings.TopTimelineSettings.Format = LZJ.J(13688);
			}
			else if (span.TotalMinutes / divisor < 30)
			{
				settings.BottomTimelineSettings.Unit = TimeUnit.Minute;
				settings.BottomTimelineSettings.UnitCount = ChooseStep(span.TotalMinutes / divisor, 1, 5, 10, 15, 20, 30);
				settings.BottomTimelineSettings.Format = LZJ.J(20763);

				settings.MiddleTimelineSettings.Unit = TimeUnit.Hour;
				settings.MiddleTimelineSettings.UnitCount = 1;
				settings.MiddleTimelineSettings.Format = LZJ.J(13688);

				settings.TopTimelineSettings.Unit = TimeUnit.Day;
				settings.TopTimelineSettings.UnitCount = 1;
				settings.TopTimelineSettings.Format = LZJ.J(20768);
			}
			else if (span.TotalHours / divisor < 12)
			{
				settings.BottomTimelineSettings.Unit = TimeUnit.Hour;
				settings.BottomTimelineSettings.UnitCount = ChooseStep(span.TotalHours / divisor, 1, 2, 3, 4, 6, 12);
				settings.BottomTimelineSettings.Format = LZJ.J(20781);

				settings.MiddleTimelineSettings.Unit = TimeUnit.Day;
				settings.MiddleTimelineSettings.UnitCount = 1;
				settings.MiddleTimelineSettings.Format = LZJ.J(20768);

				settings.TopTimelineSettings.Unit = TimeUnit.Week;
				settings.TopTimelineSettings.UnitCount = 1;
				settings.TopTimelineSettings.Format = LZJ.J(20768);
			}
			else if (span.TotalDays / divisor < 2)
			{
				settings.BottomTimelineSettings.Unit = TimeUnit.Day;
				settings.BottomTimelineSettings.UnitCount = ChooseStep(span.TotalDays / divisor, 1, 2);
				settings.BottomTimelineSettings.Format = LZJ.J(20786);

				settings.MiddleTimelineSettings.Unit = TimeUnit.Month;
				settings.MiddleTimelineSettings.UnitCount = 1;
				settings.MiddleTimelineSettings.Format = LZJ.J(20791);

				settings.TopTimelineSettings.Unit = TimeUnit.Year;
				settings.TopTimelineSettings.UnitCount = 1;
				settings.TopTimelineSettings.Format = LZJ.J(20798);
			}
			else if (span.TotalDays / divisor < 7)
			{
				settings.BottomTimelineSettings.Unit = TimeUnit.Week;
				settings.BottomTimelineSettings.UnitCount = 1;
				settings.BottomTimelineSettings.Format = LZJ.J(20786);

				settings.MiddleTimelineSettings.Unit = TimeUnit.Month;
				settings.MiddleTimelineSettings.UnitCount = 1;
				settings.MiddleTimelineSettings.Format = LZJ.J(20791);

				settings.TopTimelineSettings.Unit = TimeUnit.Year;
				settings.TopTimelineSettings.UnitCount = 1;
				settings.TopTimelineSettings.Format = LZJ.J(20798);
			}
			else if (span.TotalDays / divisor < 365)
			{
				settings.BottomTimelineSettings.Unit = TimeUnit.Month;
				// Months count as 30 days here; 120 days per division gives 4, and since
				// ChooseStep wants a step strictly above it, the row steps by 6 months.
				settings.BottomTimelineSettings.UnitCount = ChooseStep((span.TotalDays / 30) / divisor, 1, 2, 3, 4, 6, 12);
				settings.BottomTimelineSettings.Format = LZJ.J(20791);

				settings.MiddleTimelineSettings.Unit = TimeUnit.Year;
				settings.MiddleTimelineSettings.UnitCount = 1;
				settings.MiddleTimelineSettings.Format = LZJ.J(20798);

				settings.TopTimelineSettings.Unit = TimeUnit.Year;
				settings.TopTimelineSettings.UnitCount = 5;
				settings.TopTimelineSettings.Format = LZJ.J(20798);
			}
			else
			{
				settings.BottomTimelineSettings.Unit = TimeUnit.Year;
				settings.BottomTimelineSettings.UnitCount = 1;
				settings.BottomTimelineSettings.Format = LZJ.J(20798);

				settings.MiddleTimelineSettings.Unit = TimeUnit.Year;
				settings.MiddleTimelineSettings.UnitCount = 5;
				settings.MiddleTimelineSettings.Format = LZJ.J(20798);

				settings.TopTimelineSettings.Unit = TimeUnit.Year;
				settings.TopTimelineSettings.UnitCount = 10;
				settings.TopTimelineSettings.Format = LZJ.J(20798);
			}
		}

		/// <summary>
		/// Returns the first step strictly greater than value, e.g. 7 with steps 1, 5, 10 gives 10.
		/// A value at or above every step gives the largest step.
		/// </summary>
		private static int ChooseStep(double value, params int[] steps)
		{
			foreach (int step in steps)
				if (value < step)
					return step;
			// steps must hold at least one value or this index throws; every caller here passes
			// two or more.
			return steps[steps.Length - 1];
		}

		/// <summary>
		/// Rounds date up to the nearest boundary at or after it; a date already on a boundary
		/// comes back unchanged. For seconds through weeks, boundaries are multiples of count units
		/// from tick zero, so 10:07 with Minute and 5 gives 10:10, and one-week boundaries fall on
		/// Mondays because DateTime.MinValue is a Monday.
		/// </summary>
		public static DateTime W(DateTime date, TimeUnit unit, int count)
		{
			long ticks = date.Ticks;
			long step = 0;

			switch (unit)
			{
				case TimeUnit.Second:
					step = count * TimeSpan.TicksPerSecond;
					break;
				case TimeUnit.Minute:
					step = count * TimeSpan.TicksPerMinute;
					break;
				case TimeUnit.Hour:
					step = count * TimeSpan.TicksPerHour;
					break;
				case TimeUnit.Day:
					step = count * TimeSpan.TicksPerDay;
					break;
				case TimeUnit.Week:
					step = count * TimeSpan.TicksPerDay * 7L;
					break;
				case TimeUnit.Month:
					{
						// Months are numbered from year zero as year*12 + month-1 and floored to a
						// multiple of count. For 15 May 2023 and count 3 that is 24280 / 3 = 8093,
						// i.e. 1 April 2023; the date differs, so the index becomes 8094, giving 1
						// July 2023.
						int index = (date.Year * 12 + date.Month - 1) / count;
						if (date.Ticks != new DateTime(index * count / 12, (index * count) % 12 + 1, 1).Ticks)
							++index;

						int months = index * count;
						return new DateTime(months / 12, months % 12 + 1, 1);
					}
				case TimeUnit.Year:
					{
						// Years round up the same way: 2023 with count 5 floors to 2020, which is
						// not the date, so 1 January 2025 comes back.
						int index = date.Year / count;
						if (date.Ticks != new DateTime(index * count, 1, 1).Ticks)
							++index;
						return new DateTime(index * count, 1, 1);
					}
			}

			// Step stays zero for a count of zero or a unit the switch does not handle, and the
			// date is returned as is instead of dividing by zero.
			if (step == 0)
				return date;

			// Ceiling division: any leftover ticks push the result to the next whole step.
			long steps = ticks / step;
			if (ticks % step > 0)
				++steps;
			return new DateTime(steps * step);
		}

		/// <summary>
		/// Moves date back by count units; unlike P, months go back by the length of the previous
		/// month rather than by calendar months.
		/// </summary>
		public static DateTime K(DateTime date, TimeUnit unit, int count)
		{
			switch (unit)
			{
				case TimeUnit.Second:
					return date - TimeSpanFactory.FromSeconds(count);
				case TimeUnit.Minute:
					return date - TimeSpanFactory.FromMinutes(count);
				case TimeUnit.Hour:
					return date - TimeSpanFactory.FromHours(count);
				case TimeUnit.Day:
					return date - TimeSpanFactory.FromDays(count);
				case TimeUnit.Week:
					return date - TimeSpanFactory.FromDays(count * 7);
				// Each pass subtracts the day count of the month before result's month, so 15
				// March 2023 becomes 15 February, but 31 March 2023 minus 28 days becomes 3 March.
				case TimeUnit.Month:
					DateTime result = date;
					for (; count > 0; --count)
					{
						int year = result.Year, month = result.Month - 1;
						if (month == 0)
						{
							--year;
							month = 12;
						}
						int days = DateTime.DaysInMonth(year, month);
						result -= TimeSpanFactory.FromDays(days);
					}
					return result;
				case TimeUnit.Year:
					{
						// Clamps the day as P does: 29 February 2024 back one year gives 28
						// February 2023; ticks below a millisecond are dropped.
						int year = date.Year - count, month = date.Month, day = date.Day;
						int days = DateTime.DaysInMonth(year, month);
						if (day > days)
							day = days;
						return new DateTime(year, month, day, date.Hour, date.Minute, date.Second, date.Millisecond);
					}
				default:
					return date;
			}
		}

		/// <summary>
		/// Moves date forward by count units; months add calendar months, so January 31 plus one
		/// month gives February 28 or 29.
		/// </summary>
		public static DateTime P(DateTime date, TimeUnit unit, int count)
		{
			switch (unit)
			{
				case TimeUnit.Second:
					return date + TimeSpanFactory.FromSeconds(count);
				case TimeUnit.Minute:
					return date + TimeSpanFactory.FromMinutes(count);
				case TimeUnit.Hour:
					return date + TimeSpanFactory.FromHours(count);
				case TimeUnit.Day:
					return date + TimeSpanFactory.FromDays(count);
				case TimeUnit.Week:
					return date + TimeSpanFactory.FromDays(count * 7);
				case TimeUnit.Month:
					DateTime result = date;
					// A count of zero or less leaves the date unchanged, so P never moves months
					// backward.
					if (count > 0)
						result = date.AddMonths(count);
					return result;
				case TimeUnit.Year:
					{
						int year = date.Year + count, month = date.Month, day = date.Day;
						int days = DateTime.DaysInMonth(year, month);
						if (day > days)
							day = days;
						return new DateTime(year, month, day, date.Hour, date.Minute, date.Second, date.Millisecond);
					}
				default:
					return date;
			}
		}

		/// <summary>
		/// Scales one unit's tick length by factor, so Hour with 1.5 gives 90 minutes; Month, Year
		/// and any other unit leave ticks at zero and give an empty span.
		/// </summary>
		public static TimeSpan U(TimeUnit unit, float factor)
		{
			long ticks = 0;
			switch (unit)
			{
				case TimeUnit.Second:
					ticks = TimeSpanFactory.FromSeconds(1).Ticks;
					break;
				case TimeUnit.Minute:
					ticks = TimeSpanFactory.FromMinutes(1).Ticks;
					break;
				case TimeUnit.Hour:
					ticks = TimeSpanFactory.FromHours(1).Ticks;
					break;
				case TimeUnit.Day:
					ticks = TimeSpanFactory.FromDays(1).Ticks;
					break;
				case TimeUnit.Week:
					ticks = TimeSpanFactory.FromDays(7).Ticks;
					break;
			}
			return TimeSpan.FromTicks((long)(ticks * factor));
		}

		/// <summary>
		/// Nominal lengths: months are 30 days and years 365, so Month with count 2 gives 60 days;
		/// an unhandled unit gives one day whatever the count.
		/// </summary>
		public static TimeSpan O(TimeUnit unit, int count)
		{
			switch (unit)
			{
				case TimeUnit.Second:
					return TimeSpan.FromSeconds(count);
				case TimeUnit.Minute:
					return TimeSpan.FromMinutes(count);
				case TimeUnit.Hour:
					return TimeSpan.FromHours(count);
				case TimeUnit.Day:
					return TimeSpan.FromDays(count);
				case TimeUnit.Week:
					return TimeSpan.FromDays(7 * count);
				case TimeUnit.Month:
					return TimeSpan.FromDays(30 * count);
				case TimeUnit.Year:
					return TimeSpan.FromDays(365 * count);
				default:
					return TimeSpan.FromDays(1);
			}
		}
	}
}
