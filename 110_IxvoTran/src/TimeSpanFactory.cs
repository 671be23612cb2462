using System;

/// <summary>
/// Provides properties for quick acces to common durations, such as hour,
/// week, etc.
/// </summary>
static class TimeSpanFactory
{
	/// <summary>
	/// Gets one tick duration.
	/// </summary>
	public static readonly TimeSpan OneTick = new TimeSpan(1);

	/// <summary>
	/// Gets one seconds duration.
	/// </summary>
	public static readonly TimeSpan OneSecond = new TimeSpan(1 * TimeSpan.TicksPerSecond);

	/// <summary>
	/// Gets one minute duration.
	/// </summary>
	public static readonly TimeSpan OneMinute = new TimeSpan(1 * TimeSpan.TicksPerMinute);

	/// <summary>
	/// Gets one hour duration.
	/// </summary>
	public static readonly TimeSpan OneHour = new TimeSpan(1 * TimeSpan.TicksPerHour);

	/// <summary>
	/// Gets one day duration.
	/// </summary>
	public static readonly TimeSpan OneDay = new TimeSpan(1 * TimeSpan.TicksPerDay);

	/// <summary>
	/// Gets minus one day duration.
	/// </summary>
	public static readonly TimeSpan NegativeOneDay = -OneDay;

	/// <summary>
	/// Gets one week duration.
	/// </summary>
	public static readonly TimeSpan OneWeek = new TimeSpan(7 * TimeSpan.TicksPerDay);

	/// <summary>
	/// Gets minus one week duration.
	/// </summary>
	public static readonly TimeSpan NegativeOneWeek = -OneWeek;


	/// <summary>
	/// Gets a specified number of seconds.
	/// </summary>
	public static TimeSpan FromSeconds(long seconds)
	{
		// The multiplication is unchecked, so seconds beyond about 922 billion wrap around
		// silently instead of throwing; the same holds for the other From methods at their own
		// limits.
		return new TimeSpan(seconds * TimeSpan.TicksPerSecond);
	}

	/// <summary>
	/// Gets a specified number of minutes.
	/// </summary>
	public static TimeSpan FromMinutes(long minutes)
	{
		return new TimeSpan(minutes * TimeSpan.TicksPerMinute);
	}

	/// <summary>
	/// Gets a specified number of hours.
	/// </summary>
	public static TimeSpan FromHours(long hours)
	{
		return new TimeSpan(hours * TimeSpan.TicksPerHour);
	}

	/// <summary>
	/// Gets a specified number of days.
	/// </summary>
	public static TimeSpan FromDays(long days)
	{
		// Example: FromDays(2) is 2 * 864000000000 = 1728000000000 ticks. Unlike
		// TimeSpan.FromDays, the argument is whole, so no rounding takes place.
		return new TimeSpan(days * TimeSpan.TicksPerDay);
	}
}
