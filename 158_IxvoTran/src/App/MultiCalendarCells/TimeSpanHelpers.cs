/*
 * Provides fixed TimeSpan constants and factory methods that build a TimeSpan by multiplying a
 * whole count by the matching ticks-per-unit value.
 */
namespace App.MultiCalendarCells
{
	using System;

	// Common time spans and tick-based factory methods
	internal static class TimeSpanHelpers
	{
		public static readonly TimeSpan Day = new TimeSpan(TimeSpan.TicksPerDay);
		public static readonly TimeSpan MinusDay = new TimeSpan(-TimeSpan.TicksPerDay);
		public static readonly TimeSpan Week = new TimeSpan(TimeSpan.TicksPerDay * 7);
		public static readonly TimeSpan MinusWeek = new TimeSpan(-TimeSpan.TicksPerDay * 7);
		public static readonly TimeSpan Hour = new TimeSpan(TimeSpan.TicksPerHour);
		public static readonly TimeSpan Minute = new TimeSpan(TimeSpan.TicksPerMinute);
		public static readonly TimeSpan Second = new TimeSpan(TimeSpan.TicksPerSecond);
		/// <summary>
		/// A single tick, 100 nanoseconds, the smallest step a TimeSpan can hold.
		/// </summary>
		public static readonly TimeSpan Tick = new TimeSpan(1L);

		public static TimeSpan FromSeconds(Int64 seconds)
		{
			// Inputs are whole numbers, so fractions are not possible; FromMinutes(90), for
			// example, gives 90 × 600,000,000 ticks, which is 1.5 hours.
			return new TimeSpan(seconds * TimeSpan.TicksPerSecond);
		}

		public static TimeSpan FromMinutes(Int64 minutes)
		{
			return new TimeSpan(minutes * TimeSpan.TicksPerMinute);
		}

		public static TimeSpan FromHours(Int64 hours)
		{
			return new TimeSpan(hours * TimeSpan.TicksPerHour);
		}

		public static TimeSpan FromDays(Int64 days)
		{
			return new TimeSpan(days * TimeSpan.TicksPerDay);
		}
	}
}
