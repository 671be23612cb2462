using System;
using System.Windows;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
    internal sealed class ResourceViewHelper
    {
		/// <summary>
		/// The constructor is private, so the type is used only through its static members.
		/// </summary>
		private ResourceViewHelper()
		{
		}

		private static DateTime[] monthSamples = new DateTime[]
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
		/// The span per division (span / divisor) is checked against a limit in seconds, then
		/// minutes, hours, days and years, and the first limit it falls under wins. The bottom
		/// count is rounded up to a fixed step list, and the middle and top rows get coarser fixed
		/// units. Example: a 2-hour span with divisor 10 is 720 seconds, which is not under 30, but
		/// 12 minutes is, so the bottom becomes 15 minutes, the middle 1 hour and the top 1 day.
		/// </summary>
		public static void U(Calendar calendar, TimeSpan span, double divisor)
		{
			ResourceViewSettings resourceViewSettings = calendar.ResourceViewSettings;
			if (span.TotalSeconds / divisor < 30.0)
			{
				resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Second;
				TimelineSettings bottomSettings = resourceViewSettings.BottomTimelineSettings;
				int unitCount = ResourceViewHelper.RoundUpToStep(span.TotalSeconds / divisor, new int[]
				{
					1,
					5,
					10,
					15,
					20,
					30
				});
				bottomSettings.UnitCount = unitCount;
				resourceViewSettings.BottomTimelineSettings.Format = DVA.U(12036);
				resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Minute;
				resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
				resourceViewSettings.MiddleTimelineSettings.Format = DVA.U(12041);
				resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Hour;
				resourceViewSettings.TopTimelineSettings.UnitCount = 1;
				resourceViewSettings.TopTimelineSettings.Format = DVA.U(1778);
				return;
			}
			if (span.TotalMinutes / divisor < 30.0)
			{
				resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Minute;
				TimelineSettings bottomSettings = resourceViewSettings.BottomTimelineSettings;
				int unitCount = ResourceViewHelper.RoundUpToStep(span.TotalMinutes / divisor, new int[]
				{
					1,
					5,
					10,
					15,
					20,
					30
				});
				bottomSettings.UnitCount = unitCount;
				resourceViewSettings.BottomTimelineSettings.Format = DVA.U(12041);
				resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Hour;
				resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
				resourceViewSettings.MiddleTimelineSettings.Format = DVA.U(1778);
				resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Day;
				resourceViewSettings.TopTimelineSettings.UnitCount = 1;
				resourceViewSettings.TopTimelineSettings.Format = DVA.U(12046);
				return;
			}
			if (span.TotalHours / divisor < 12.0)
			{
				resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Hour;
				TimelineSettings bottomSettings = resourceViewSettings.BottomTimelineSettings;
				int unitCount = ResourceViewHelper.RoundUpToStep(span.TotalHours / divisor, new int[]
				{
					1,
					2,
					3,
					4,
					6,
					12
				});
				bottomSettings.UnitCount = unitCount;
				resourceViewSettings.BottomTimelineSettings.Format = DVA.U(12059);
				resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Day;
				resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
				resourceViewSettings.MiddleTimelineSettings.Format = DVA.U(12046);
				resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Week;
				resourceViewSettings.TopTimelineSettings.UnitCount = 1;
				resourceViewSettings.TopTimelineSettings.Format = DVA.U(12046);
				return;
			}
			// Below 2 days the bottom count is 1 or 2: RoundUpToStep gives 1 for values under 1
			// and 2 for anything from 1 up.
			if (span.TotalDays / divisor < 2.0)
			{
				resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Day;
				TimelineSettings bottomSettings = resourceViewSettings.BottomTimelineSettings;
				int unitCount = ResourceViewHelper.RoundUpToStep(span.TotalDays / divisor, new int[]
				{
					1,
					2
				});
				bottomSettings.UnitCount = unitCount;
				resourceViewSettings.BottomTimelineSettings.Format = DVA.U(12064);
				resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Month;
				resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
				resourceViewSettings.MiddleTimelineSettings.Format = DVA.U(12069);
				resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Year;
				resourceViewSettings.TopTimelineSettings.UnitCount = 1;
				resourceViewSettings.TopTimelineSettings.Format = DVA.U(12076);
				return;
			}
			// From 2 to under 7 days per division, the bottom is always a single week.
			if (span.TotalDays / divisor < 7.0)
			{
				resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Week;
				resourceViewSettings.BottomTimelineSettings.UnitCount = 1;
				resourceViewSettings.BottomTimelineSettings.Format = DVA.U(12064);
				resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Month;
				resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
				resourceViewSettings.MiddleTimelineSettings.Format = DVA.U(12069);
				resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Year;
				resourceViewSettings.TopTimelineSettings.UnitCount = 1;
				resourceViewSettings.TopTimelineSettings.Format = DVA.U(12076);
				return;
			}
			// Months are counted as 30 days here: 1000 days with divisor 10 is 100 days, or 3.33
			// months, which rounds up to 4.
			if (span.TotalDays / divisor < 365.0)
			{
				resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Month;
				TimelineSettings bottomSettings = resourceViewSettings.BottomTimelineSettings;
				int unitCount = ResourceViewHelper.RoundUpToStep(span.TotalDays / 30.0 / divisor, new int[]
				{
					1,
					2,
					3,
					4,
					6,
					12
				});
				bottomSettings.UnitCount = unitCount;
				resourceViewSettings.BottomTimelineSettings.Format = DVA.U(12069);
				resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Year;
				resourceViewSettings.MiddleTimelineSettings.UnitCount = 1;
				resourceViewSettings.MiddleTimelineSettings.Format = DVA.U(12076);
				resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Year;
				resourceViewSettings.TopTimelineSettings.UnitCount = 5;
				resourceViewSettings.TopTimelineSettings.Format = DVA.U(12076);
				return;
			}
			// From 365 days per division up, single years sit under 5-year and 10-year rows.
			resourceViewSettings.BottomTimelineSettings.Unit = TimeUnit.Year;
			resourceViewSettings.BottomTimelineSettings.UnitCount = 1;
			resourceViewSettings.BottomTimelineSettings.Format = DVA.U(12076);
			resourceViewSettings.MiddleTimelineSettings.Unit = TimeUnit.Year;
			resourceViewSettings.MiddleTimelineSettings.UnitCount = 5;
			resourceViewSettings.MiddleTimelineSettings.Format = DVA.U(12076);
			resourceViewSettings.TopTimelineSettings.Unit = TimeUnit.Year;
			resourceViewSettings.TopTimelineSettings.UnitCount = 10;
			resourceViewSettings.TopTimelineSettings.Format = DVA.U(12076);
		}

		/// <summary>
		/// Returns the first step that is strictly greater than value, so a value equal to a step
		/// moves to the next one: 5.0 gives 10. Past the last step it returns the largest step.
		/// </summary>
		private static int RoundUpToStep(double value, params int[] steps)
		{
			// Steps are read in order, so they must be ascending for the first match to be the
			// smallest larger step.
			foreach (int step in steps)
			{
				if (value < (double)step)
				{
					return step;
				}
			}
			return steps[steps.Length - 1];
		}

		/// <summary>
		/// Rounds date up to the next boundary of a block of unitCount units; a date already on a
		/// boundary is returned unchanged.
		/// </summary>
		public static DateTime I(DateTime date, TimeUnit unit, int unitCount)
		{
			long ticks = date.Ticks;
			long unitTicks = 0L;
			switch (unit)
			{
			case TimeUnit.Second:
				unitTicks = (long)unitCount * TimeSpan.TicksPerSecond;
				break;
			case TimeUnit.Minute:
				unitTicks = (long)unitCount * TimeSpan.TicksPerMinute;
				break;
			case TimeUnit.Hour:
				unitTicks = (long)unitCount * TimeSpan.TicksPerHour;
				break;
			case TimeUnit.Day:
				unitTicks = (long)unitCount * TimeSpan.TicksPerDay;
				break;
			case TimeUnit.Week:
				unitTicks = (long)unitCount * TimeSpan.TicksPerDay * 7L;
				break;
			// Months are counted from year 0 (year * 12 + month - 1) and split into blocks of
			// unitCount. A date that is not exactly midnight on its block's first day moves to the
			// next block. Example: 15 Feb 2021 with 3-month blocks is month 24253, in block 8084,
			// which starts 1 Jan 2021, so the result is 1 Apr 2021.
			case TimeUnit.Month:
			{
				int monthIndex = date.Year * 12 + date.Month - 1;
				int blockIndex = monthIndex / unitCount;
				if (date.Ticks != new DateTime(blockIndex * unitCount / 12, blockIndex * unitCount % 12 + 1, 1, 0, 0, 0, 0).Ticks)
				{
					blockIndex++;
				}
				int blockStartMonth = blockIndex * unitCount;
				return new DateTime(blockStartMonth / 12, blockStartMonth % 12 + 1, 1, 0, 0, 0);
			}
			// Years follow the same rule: 2023 with 5-year blocks gives 1 Jan 2025, while 1 Jan
			// 2020 stays unchanged.
			case TimeUnit.Year:
			{
				int yearBlock = date.Year / unitCount;
				if (date.Ticks != new DateTime(yearBlock * unitCount, 1, 1, 0, 0, 0, 0).Ticks)
				{
					yearBlock++;
				}
				return new DateTime(yearBlock * unitCount, 1, 1, 0, 0, 0, 0);
			}
			}
			// A unit not handled above leaves unitTicks at zero, and the date is returned
			// unchanged rather than divided by zero.
			if (unitTicks == 0L)
			{
				return date;
			}
			// This is ceiling division on ticks counted from 1 January of year 1, so 10:07 with
			// 15-minute blocks becomes 10:15. Day and week blocks are aligned to that origin too,
			// so week blocks start on a Monday, its weekday.
			long unitsFromZero = ticks / unitTicks;
			if (ticks % unitTicks > 0L)
			{
				unitsFromZero += 1L;
			}
			return new DateTime(unitsFromZero * unitTicks);
		}

		/// <summary>
		/// Steps date back by unitCount units; the tick-based units use the same GVA calls as W,
		/// subtracted instead of added.
		/// </summary>
		public static DateTime V(DateTime date, TimeUnit unit, int unitCount)
		{
			switch (unit)
			{
			case TimeUnit.Second:
				return date - GVA.QA((long)unitCount);
			case TimeUnit.Minute:
				return date - GVA.AA((long)unitCount);
			case TimeUnit.Hour:
				return date - GVA.ZA((long)unitCount);
			case TimeUnit.Day:
				return date - GVA.XA((long)unitCount);
			case TimeUnit.Week:
				return date - GVA.XA((long)(unitCount * 7));
			// Each step subtracts an amount based on the length of the month before result's
			// month. A unitCount of zero or less skips the loop and returns date unchanged.
			case TimeUnit.Month:
			{
				DateTime result = date;
				while (unitCount > 0)
				{
					int year = result.Year;
					int previousMonth = result.Month - 1;
					if (previousMonth == 0)
					{
						year--;
						previousMonth = 12;
					}
					int span = DateTime.DaysInMonth(year, previousMonth);
					result -= GVA.XA((long)span);
					unitCount--;
				}
				return result;
			}
			// The day is clamped to the target month's length, so 29 Feb 2024 minus one year gives
			// 28 Feb 2023; the time of day is kept.
			case TimeUnit.Year:
			{
				int targetYear = date.Year - unitCount;
				int month = date.Month;
				int day = date.Day;
				int daysInMonth = DateTime.DaysInMonth(targetYear, month);
				if (day > daysInMonth)
				{
					day = daysInMonth;
				}
				return new DateTime(targetYear, month, day, date.Hour, date.Minute, date.Second, date.Millisecond);
			}
			default:
				return date;
			}
		}

		/// <summary>
		/// Steps date forward by unitCount units, using the same unit cases as V in the other
		/// direction.
		/// </summary>
		public static DateTime W(DateTime date, TimeUnit unit, int unitCount)
		{
			switch (unit)
			{
			case TimeUnit.Second:
				return date + GVA.QA((long)unitCount);
			case TimeUnit.Minute:
				return date + GVA.AA((long)unitCount);
			case TimeUnit.Hour:
				return date + GVA.ZA((long)unitCount);
			case TimeUnit.Day:
				return date + GVA.XA((long)unitCount);
			case TimeUnit.Week:
				return date + GVA.XA((long)(unitCount * 7));
			// A count of zero or less leaves the date unchanged, because only positive counts
			// reach AddMonths.
			case TimeUnit.Month:
			{
				DateTime result = date;
				// Whole calendar months are added, so 1 March goes to 1 April and 31 January to
				// the last day of February.
				if (unitCount > 0)
					result = date.AddMonths(unitCount);
				return result;
			}
			// The day is clamped as in V, so 29 Feb 2024 plus one year gives 28 Feb 2025.
			case TimeUnit.Year:
			{
				int targetYear = date.Year + unitCount;
				int month = date.Month;
				int day = date.Day;
				int daysInMonth = DateTime.DaysInMonth(targetYear, month);
				if (day > daysInMonth)
				{
					day = daysInMonth;
				}
				return new DateTime(targetYear, month, day, date.Hour, date.Minute, date.Second, date.Millisecond);
			}
			default:
				return date;
			}
		}

		/// <summary>
		/// Scales one unit's tick length by a count that may be fractional, so 1.5 gives one and a
		/// half units. Month, Year and any other unit leave the length at zero and return
		/// TimeSpan.Zero.
		/// </summary>
		public static TimeSpan P(TimeUnit unit, float unitCount)
		{
			long unitTicks = 0L;
			switch (unit)
			{
			case TimeUnit.Second:
				unitTicks = GVA.QA(1L).Ticks;
				break;
			case TimeUnit.Minute:
				unitTicks = GVA.AA(1L).Ticks;
				break;
			case TimeUnit.Hour:
				unitTicks = GVA.ZA(1L).Ticks;
				break;
			case TimeUnit.Day:
				unitTicks = GVA.XA(1L).Ticks;
				break;
			case TimeUnit.Week:
				unitTicks = GVA.XA(7L).Ticks;
				break;
			}
			return TimeSpan.FromTicks((long)((float)unitTicks * unitCount));
		}

        /// <summary>
        /// Gives a fixed length for every unit, counting months as 30 days and years as 365, so
        /// Month with 2 is 60 days; any other unit gives one day.
        /// </summary>
        public static TimeSpan K(TimeUnit unit, int unitCount)
        {
			switch (unit)
			{
			case TimeUnit.Second:
				return TimeSpan.FromSeconds((double)unitCount);
			case TimeUnit.Minute:
				return TimeSpan.FromMinutes((double)unitCount);
			case TimeUnit.Hour:
				return TimeSpan.FromHours((double)unitCount);
			case TimeUnit.Day:
				return TimeSpan.FromDays((double)unitCount);
			case TimeUnit.Week:
				return TimeSpan.FromDays((double)(7 * unitCount));
			case TimeUnit.Month:
				return TimeSpan.FromDays((double)(30 * unitCount));
			case TimeUnit.Year:
				return TimeSpan.FromDays((double)(365 * unitCount));
			default:
				return TimeSpan.FromDays(1.0);
			}
        }
	}
}
