/*
 * Builds TimeSpan values from whole units by multiplying the count by the framework's
 * ticks-per-unit constant. Commonly used spans are exposed as shared read-only fields.
 */
using System;

internal static class TimeSpanFactory
{
	public static TimeSpan FromSeconds(long seconds)
	{
		// Example: 90 seconds become 90 × 10,000,000 = 900,000,000 ticks.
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
		return new TimeSpan(days * TimeSpan.TicksPerDay);
	}

	public static readonly TimeSpan OneDay = new TimeSpan(TimeSpan.TicksPerDay);
	/// <summary>
	/// Adding a negative span moves a date backwards.
	/// </summary>
	public static readonly TimeSpan NegativeOneDay = new TimeSpan(-TimeSpan.TicksPerDay);
	public static readonly TimeSpan OneWeek = new TimeSpan(7 * TimeSpan.TicksPerDay);
	public static readonly TimeSpan NegativeOneWeek = new TimeSpan(-7 * TimeSpan.TicksPerDay);
	public static readonly TimeSpan OneHour = new TimeSpan(TimeSpan.TicksPerHour);
	public static readonly TimeSpan OneMinute = new TimeSpan(TimeSpan.TicksPerMinute);
	public static readonly TimeSpan OneSecond = new TimeSpan(TimeSpan.TicksPerSecond);
	/// <summary>
	/// One tick is 100 nanoseconds, the smallest nonzero TimeSpan.
	/// </summary>
	public static readonly TimeSpan OneTick = new TimeSpan(1L);
}
