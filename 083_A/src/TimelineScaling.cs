/*
 * Picks units and label formats for the three timeline bands from how much time each unit of width
 * covers, and does date arithmetic in those units. ApplyTimelineSettings writes Unit, UnitCount
 * and Format into the calendar's bottom, middle and top TimelineSettings, choosing the bottom step
 * with GetUnitCount. RoundUpToUnit, SubtractUnits and AddUnits move dates to and between unit
 * boundaries, handling months and years by calendar rules. UnitSpan and UnitsToTimeSpan turn units
 * into durations: the second uses fixed lengths for months and years, and the first gives zero for
 * them.
 */
using System;
using IxvoTran.Scheduling.Wpf;

/// <summary>
/// Chooses timeline units and performs date arithmetic in timeline units.
/// </summary>
internal sealed class TimelineScaling
{
    /// <summary>
    /// The private constructor leaves only the static members usable.
    /// </summary>
    private TimelineScaling()
    {
    }

    internal static void ApplyTimelineSettings(Calendar calendar, TimeSpan viewInterval, double width)
    {
        ResourceViewSettings settings = calendar.ResourceViewSettings;

        // Each branch compares the interval per unit of width with a threshold, from seconds up to
        // years, and takes the first one that fits. For example, one hour over a width of 600
        // gives 6 seconds per unit, so the bottom band steps by 10 seconds under minute and hour
        // bands. A zero width makes the ratio infinite or NaN, every comparison fails, and the
        // year bands are used; a zero interval with a positive width gives second steps of 1.
        if ((viewInterval.TotalSeconds) / width < 30)
        {
            settings.BottomTimelineSettings.Unit = TimeUnit.Second;
            settings.BottomTimelineSettings.UnitCount = GetUnitCount(viewInterval.TotalSeconds / width, 1, 5, 10, 15, 20, 30);
            settings.BottomTimelineSettings.Format = "ss";

            settings.MiddleTimelineSettings.Unit = TimeUnit.Minute;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = "HH:mm";

            settings.TopTimelineSettings.Unit = TimeUnit.Hour;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = "dd/MM/yyyy HH";
        }
        else if ((viewInterval.TotalMinutes) / width < 30)
        {
            settings.BottomTimelineSettings.Unit = TimeUnit.Minute;
            settings.BottomTimelineSettings.UnitCount = GetUnitCount(viewInterval.TotalMinutes / width, 1, 5, 10, 15, 20, 30);
            settings.BottomTimelineSettings.Format = "HH:mm";

            settings.MiddleTimelineSettings.Unit = TimeUnit.Hour;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = "dd/MM/yyyy HH";

            settings.TopTimelineSettings.Unit = TimeUnit.Day;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = "dd/MM/yyyy";
        }
        else if ((viewInterval.TotalHours) / width < 12)
        {
            settings.BottomTimelineSettings.Unit = TimeUnit.Hour;
            settings.BottomTimelineSettings.UnitCount = GetUnitCount(viewInterval.TotalHours / width, 1, 2, 3, 4, 6, 12);
            settings.BottomTimelineSettings.Format = "HH";

            settings.MiddleTimelineSettings.Unit = TimeUnit.Day;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = "dd/MM/yyyy";

            settings.TopTimelineSettings.Unit = TimeUnit.Week;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = "dd/MM/yyyy";
        }
        else if ((viewInterval.TotalDays) / width < 2)
        {
            settings.BottomTimelineSettings.Unit = TimeUnit.Day;
            // Only 1 or 2 days are offered here; at 2 or more days per unit the week branch below
            // takes over.
            settings.BottomTimelineSettings.UnitCount = GetUnitCount(viewInterval.TotalDays / width, 1, 2);
            settings.BottomTimelineSettings.Format = "dd";

            settings.MiddleTimelineSettings.Unit = TimeUnit.Month;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = "MMMM yyyy";

            settings.TopTimelineSettings.Unit = TimeUnit.Year;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = "yyyy";
        }
        else if ((viewInterval.TotalDays) / width < 7)
        {
            // Between 2 and 7 days per unit, the bottom band steps a whole week.
            settings.BottomTimelineSettings.Unit = TimeUnit.Week;
            settings.BottomTimelineSettings.UnitCount = 1;
            settings.BottomTimelineSettings.Format = "dd";

            settings.MiddleTimelineSettings.Unit = TimeUnit.Month;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = "MMMM yyyy";

            settings.TopTimelineSettings.Unit = TimeUnit.Year;
            settings.TopTimelineSettings.UnitCount = 1;
            settings.TopTimelineSettings.Format = "yyyy";
        }else if ((viewInterval.TotalDays) / width < 365)
        {
            settings.BottomTimelineSettings.Unit = TimeUnit.Month;
            // Days are divided by 30 to get approximate months per unit; for example, 100 days per
            // unit gives about 3.3 and a step of 4 months.
            settings.BottomTimelineSettings.UnitCount = GetUnitCount(viewInterval.TotalDays / 30 / width, 1, 2, 3, 4, 6, 12);
            settings.BottomTimelineSettings.Format = "MMMM yyyy";

            settings.MiddleTimelineSettings.Unit = TimeUnit.Year;
            settings.MiddleTimelineSettings.UnitCount = 1;
            settings.MiddleTimelineSettings.Format = "yyyy";

            settings.TopTimelineSettings.Unit = TimeUnit.Year;
            settings.TopTimelineSettings.UnitCount = 5;
            settings.TopTimelineSettings.Format = "yyyy";
        }
        else
        {
            // At 365 days or more per unit, the bands step by 1, 5 and 10 years.
            settings.BottomTimelineSettings.Unit = TimeUnit.Year;
            settings.BottomTimelineSettings.UnitCount = 1;
            settings.BottomTimelineSettings.Format = "yyyy";

            settings.MiddleTimelineSettings.Unit = TimeUnit.Year;
            settings.MiddleTimelineSettings.UnitCount = 5;
            settings.MiddleTimelineSettings.Format = "yyyy";

            settings.TopTimelineSettings.Unit = TimeUnit.Year;
            settings.TopTimelineSettings.UnitCount = 10;
            settings.TopTimelineSettings.Format = "yyyy";
        }
    }

    /// <summary>
    /// This returns the first candidate strictly greater than testValue, or the largest when none is. For
    /// example, 12 gives 15 from 1, 5, 10, 15, 20, 30, and 6 gives 10. A value equal to a candidate
    /// moves on to the next one.
    /// </summary>
    private static int GetUnitCount(double testValue, params int[] values)
    {
        foreach (int val in values)
            if (testValue < val)
                return val;
        // The last entry is the largest only because every caller passes its candidates in
        // ascending order.
        return values[values.Length - 1];
    }

    /// <summary>
    /// Rounds the date up to a whole multiple of the specified unit.
    /// </summary>
    public static DateTime RoundUpToUnit(DateTime date, TimeUnit unit, int count)
    {
        long ticks = date.Ticks;
        long tickun = 0;
        switch (unit)
        {
            case TimeUnit.Second:
                // Fixed-length units become a step in ticks multiplied by count, so a count of 0
                // leaves tickun at 0 and the date is returned unchanged below.
                tickun = count * TimeSpan.TicksPerSecond;
                break;
            case TimeUnit.Minute:
                tickun = count * TimeSpan.TicksPerMinute;
                break;
            case TimeUnit.Hour:
                tickun = count * TimeSpan.TicksPerHour;
                break;
            case TimeUnit.Day:
                tickun = count * TimeSpan.TicksPerDay;
                break;
            case TimeUnit.Week:
                tickun = count * TimeSpan.TicksPerDay * 7;
                break;
            case TimeUnit.Month:
                {
                    // Months are counted from year 0 so that blocks of count months line up across
                    // years. For example, the tenth day of month 5 with count 3 falls in the block
                    // starting at month 4, is past that start, and so rounds up to the first of
                    // month 7. A date exactly at a block start is returned as it is.
                    int month = date.Year * 12 + date.Month - 1;
                    month = month / count;
                    if (date.Ticks != new DateTime(month * count / 12, month * count % 12 + 1, 1, 0, 0, 0, 0).Ticks)
                        month += 1;
                    month *= count;

                    return new DateTime(month / 12, month % 12 + 1, 1, 0, 0, 0);
                }
            case TimeUnit.Year:
                {
                    // Years round up to a multiple of count the same way: any moment after the
                    // first of January of a multiple of count moves to the next multiple, so count
                    // 1 gives the start of the next year.
                    int year = date.Year;
                    year /= count;
                    if (date.Ticks != new DateTime(year * count, 1, 1, 0, 0, 0, 0).Ticks)
                        year += 1;
                    return new DateTime(year * count, 1, 1, 0, 0, 0, 0);
                }
        }

        if (tickun == 0)
            return date;

        // Boundaries are whole multiples of the step counted from DateTime's zero tick: 10:07 with
        // a 15-minute step becomes 10:15, and an exact multiple stays where it is.
        long units = ticks / tickun;
        if (ticks % tickun > 0)
            units++;
        // The result is built from ticks alone, so it has DateTimeKind.Unspecified whatever the
        // input's kind.
        return new DateTime(units * tickun);
    }

    /// <summary>
    /// Moves date back by count units, mirroring AddUnits for the fixed-length units; unit values
    /// outside the switch return the date unchanged.
    /// </summary>
    public static DateTime SubtractUnits(DateTime date, TimeUnit unit, int count)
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
            case TimeUnit.Month:
                {
                    DateTime result = date;
                    while (count > 0)
                    {
                        // Each step subtracts the length of the month before result's month: month
                        // receives the year and day that previous month's number, wrapping from
                        // January to December of the prior year. From the first of a month this
                        // lands on the first of the previous month, which is what RoundUpToUnit's
                        // Month branch produces.
                        int month = result.Year;
                        int day = result.Month - 1;
                        if (day == 0)
                        {
                            month -= 1;
                            day = 12;
                        }
                        int length = DateTime.DaysInMonth(month, day);
                        result -= TimeSpanFactory.FromDays(length);
                        count--;
                    }
                    return result;
                }
            case TimeUnit.Year:
                {
                    // The day is clamped to the length of the target month, so February 29 minus
                    // one year becomes February 28; the time of day is kept.
                    int year = date.Year - count;
                    int month = date.Month;
                    int day = date.Day;
                    int length = DateTime.DaysInMonth(year, month);
                    if (day > length)
                        day = length;
                    return new DateTime(year, month, day, date.Hour, date.Minute, date.Second, date.Millisecond);
                }
        }
        return date;
    }

    /// <summary>
    /// Moves date forward by count units; unit values outside the switch return the date unchanged.
    /// </summary>
    public static DateTime AddUnits(DateTime date, TimeUnit unit, int count)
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
                {
                    // Whole calendar months are added, with the day clamped to the target month. A
                    // count of zero or less returns the date unchanged.
                    DateTime result = date;
                    if (count > 0)
                        result = date.AddMonths(count);
                    return result;
                }
            case TimeUnit.Year:
                {
                    // Uses the same clamping as SubtractUnits, so February 29 plus one year gives
                    // February 28.
                    int year = date.Year + count;
                    int month = date.Month;
                    int day = date.Day;
                    int length = DateTime.DaysInMonth(year, month);
                    if (day > length)
                        day = length;
                    return new DateTime(year, month, day, date.Hour, date.Minute, date.Second, date.Millisecond);
                }
        }
        return date;
    }

    public static TimeSpan UnitSpan(TimeUnit unit, float count)
    {
        // Scales one unit by a fractional count; for example, Hour with 1.5 gives 90 minutes.
        // Month and Year are not in the switch, so ticks stays 0 and the result is zero.
        long ticks = 0;
        switch (unit)
        {
            case TimeUnit.Second:
                ticks = TimeSpanFactory.FromSeconds(1L).Ticks;
                break;
            case TimeUnit.Minute:
                ticks = TimeSpanFactory.FromMinutes(1L).Ticks;
                break;
            case TimeUnit.Hour:
                ticks = TimeSpanFactory.FromHours(1L).Ticks;
                break;
            case TimeUnit.Day:
                ticks = TimeSpanFactory.FromDays(1L).Ticks;
                break;
            case TimeUnit.Week:
                ticks = TimeSpanFactory.FromDays(7L).Ticks;
                break;
        }
        return TimeSpan.FromTicks((long)(ticks * count));
    }

    public static TimeSpan UnitsToTimeSpan(TimeUnit unit, int count)
    {
        switch (unit)
        {
            case TimeUnit.Second:
                return TimeSpan.FromSeconds((double)count);
            case TimeUnit.Minute:
                return TimeSpan.FromMinutes((double)count);
            case TimeUnit.Hour:
                return TimeSpan.FromHours((double)count);
            case TimeUnit.Day:
                return TimeSpan.FromDays((double)count);
            case TimeUnit.Week:
                return TimeSpan.FromDays((double)(count * 7));
            // Months and years use fixed lengths of 30 and 365 days, and any other unit value
            // gives one day.
            case TimeUnit.Month:
                return TimeSpan.FromDays((double)(count * 30));
            case TimeUnit.Year:
                return TimeSpan.FromDays((double)(count * 365));
        }
        return TimeSpan.FromDays(1);
    }
}
