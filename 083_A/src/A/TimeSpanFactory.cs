/*
 * Provides fixed TimeSpan constants built from tick counts, plus factories that multiply a whole
 * count of a unit by that unit's ticks. Working in long ticks keeps every result an exact tick
 * multiple.
 */
using System;

namespace A
{
	internal static class TimeSpanFactory
	{
		public static readonly TimeSpan OneDay = new TimeSpan(TimeSpan.TicksPerDay);
		public static readonly TimeSpan NegativeOneDay = new TimeSpan(-TimeSpan.TicksPerDay);
		public static readonly TimeSpan OneWeek = new TimeSpan(TimeSpan.TicksPerDay * 7);
		public static readonly TimeSpan NegativeOneWeek = new TimeSpan(-TimeSpan.TicksPerDay * 7);
		public static readonly TimeSpan OneHour = new TimeSpan(TimeSpan.TicksPerHour);
		public static readonly TimeSpan OneMinute = new TimeSpan(TimeSpan.TicksPerMinute);
		public static readonly TimeSpan OneSecond = new TimeSpan(TimeSpan.TicksPerSecond);
		/// <summary>
		/// The smallest positive TimeSpan: one tick of 100 nanoseconds.
		/// </summary>
		public static readonly TimeSpan OneTick = new TimeSpan(1L);
		/// <summary>
		/// Multiplies by ticks per unit with no overflow check. For example, FromDays(2) returns
		/// 1,728,000,000,000 ticks.
		/// </summary>
		public static TimeSpan FromSeconds(long seconds)
		{
			return new TimeSpan(seconds * TimeSpan.TicksPerSecond);
		}

		public static TimeSpan FromMinutes(long minutes)
		{
			return new TimeSpan(minutes * TimeSpan.TicksPerMinute);
		}

		public static TimeSpan FromHours(long hours)
		{
			return new TimeSpan(hours * TimeSpan.TicksPerHour);
		}

		public static TimeSpan FromDays(long days)
		{
			// For example, FromDays(-1) equals NegativeOneDay.
			return new TimeSpan(days * TimeSpan.TicksPerDay);
		}
	}
}
