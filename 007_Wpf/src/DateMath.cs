using System;
using System.Globalization;
using IxvoTran.DataViews.Wpf;

/// <summary>
/// Date arithmetic in timeline units (<see cref="TimeUnit"/>), as the charts' timelines and
/// snapping use it. Results that would pass <see cref="DateTime.MaxValue"/> stay at it.
/// </summary>
internal static class DateMath
{
	internal static DateTime Min(DateTime first, DateTime second)
	{
		return first < second ? first : second;
	}

	internal static DateTime Max(DateTime first, DateTime second)
	{
		return first > second ? first : second;
	}

	/// <summary>
	/// Drops the parts of the date smaller than the unit: for Day the time of day, for Week the
	/// days since the culture's first day of the week, for Month the day.
	/// </summary>
	internal static DateTime Truncate(this DateTime date, TimeUnit unit, int count)
	{
		switch (unit)
		{
			case TimeUnit.Minute:
				return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
			case TimeUnit.Hour:
				return new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0);
			case TimeUnit.Day:
				return date.Date;
			case TimeUnit.Week:
				int offset = ((int)date.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
				return date.Date.Ticks >= TimeSpan.TicksPerDay * offset ? date.Date.AddDays(-offset) : DateTime.MinValue;
			case TimeUnit.Month:
				return new DateTime(date.Year, date.Month, 1);
			default:
				return new DateTime(date.Year, 1, 1);
		}
	}

	/// <summary>
	/// Moves a truncated date back to a multiple of <paramref name="count"/> units: for 6 hours
	/// 14:00 gives 12:00, for 3 months August gives July.
	/// </summary>
	internal static DateTime Align(this DateTime date, TimeUnit unit, int count)
	{
		if (count <= 1)
			return date;

		switch (unit)
		{
			case TimeUnit.Minute:
				return date.AddMinutes(-(date.Minute % count));
			case TimeUnit.Hour:
				return date.AddHours(-(date.Hour % count));
			case TimeUnit.Day:
				return date.AddDays(-((long)(date.Ticks / TimeSpan.TicksPerDay) % count));
			case TimeUnit.Week:
				return date.AddDays(-7 * ((long)(date.Ticks / (7 * TimeSpan.TicksPerDay)) % count));
			case TimeUnit.Month:
				return date.AddMonths(-((date.Month - 1) % count));
			default:
				return date.AddYears(-((date.Year - 1) % count));
		}
	}

	/// <summary>
	/// Gets the start of the period of <paramref name="count"/> units that holds the date.
	/// </summary>
	internal static DateTime Floor(this DateTime date, TimeUnit unit, int count)
	{
		return date.Truncate(unit, count).Align(unit, count);
	}

	/// <summary>
	/// Gets the end of the period of <paramref name="count"/> units that holds the date: the start
	/// of the next one.
	/// </summary>
	internal static DateTime Ceil(this DateTime date, TimeUnit unit, int count)
	{
		return date.Floor(unit, count).Advance(unit, count);
	}

	/// <summary>
	/// Adds <paramref name="count"/> units to the date.
	/// </summary>
	internal static DateTime Advance(this DateTime date, TimeUnit unit, int count)
	{
		TimeSpan step;
		switch (unit)
		{
			case TimeUnit.Minute: step = TimeSpan.FromMinutes(count); break;
			case TimeUnit.Hour: step = TimeSpan.FromHours(count); break;
			case TimeUnit.Day: step = TimeSpan.FromDays(count); break;
			case TimeUnit.Week: step = TimeSpan.FromDays(7 * count); break;
			case TimeUnit.Month:
				return date.Year * 12 + date.Month - 1 + count < 10000 * 12 ? date.AddMonths(count) : DateTime.MaxValue;
			default:
				return date.Year + count < 10000 ? date.AddYears(count) : DateTime.MaxValue;
		}
		return DateTime.MaxValue - date > step ? date + step : DateTime.MaxValue;
	}

	/// <summary>
	/// Rounds the date to the nearest second.
	/// </summary>
	internal static DateTime SafeRound(this DateTime date)
	{
		long remainder = date.Ticks % TimeSpan.TicksPerSecond;
		if (remainder < TimeSpan.TicksPerSecond / 2)
			return new DateTime(date.Ticks - remainder, date.Kind);
		long rounded = date.Ticks - remainder + TimeSpan.TicksPerSecond;
		return rounded <= DateTime.MaxValue.Ticks ? new DateTime(rounded, date.Kind) : DateTime.MaxValue;
	}
}
