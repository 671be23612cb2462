namespace IxvoTran.Scheduling
{
    using System;

    /// <summary>
    /// Contains static methods and predefined time span intervals.
    /// </summary>
    internal static class TimeSpans
    {
        /// <summary>
        /// Creates a new time span structure representing the specified amount of seconds.
        /// </summary>
        /// <param name="seconds">The number of seconds to be represented by the new time span.</param>
        /// <returns>A new instance of the <b>TimeSpan</b> structure.</returns>
        public static TimeSpan FromSeconds(long seconds)
        {
            // Takes whole seconds as a long with no double rounding; the multiplication can
            // overflow for very large values.
            return new TimeSpan(seconds * TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Creates a new time span structure representing the specified amount of minutes.
        /// </summary>
        /// <param name="minutes">The number of minutes to be represented by the new time span.</param>
        /// <returns>A new instance of the <b>TimeSpan</b> structure.</returns>
        public static TimeSpan FromMinutes(long minutes)
        {
            // Whole minutes are converted straight to ticks, so the result is exact.
            return new TimeSpan(minutes * TimeSpan.TicksPerMinute);
        }

        /// <summary>
        /// Creates a new time span structure representing the specified amount of hours.
        /// </summary>
        /// <param name="hours">The number of hours to be represented by the new time span.</param>
        /// <returns>A new instance of the <b>TimeSpan</b> structure.</returns>
        public static TimeSpan FromHours(long hours)
        {
            // Whole hours are converted straight to ticks, so the result is exact.
            return new TimeSpan(hours * TimeSpan.TicksPerHour);
        }

        /// <summary>
        /// Creates a new time span structure representing the specified amount of days.
        /// </summary>
        /// <param name="days">The number of days to be represented by the new time span.</param>
        /// <returns>A new instance of the <b>TimeSpan</b> structure.</returns>
        public static TimeSpan FromDays(long days)
        {
            // Whole days are converted straight to ticks, so the result is exact; 1 day is
            // 864,000,000,000 ticks.
            return new TimeSpan(days * TimeSpan.TicksPerDay);
        }

        /// <summary>
        /// Time span representing one day.
        /// </summary>
        public readonly static TimeSpan Day = TimeSpan.FromDays(1);

        /// <summary>
        /// Time span representing minus one day.
        /// </summary>
        public readonly static TimeSpan MinusDay = TimeSpan.FromDays(-1);

        /// <summary>
        /// Time span representing one week.
        /// </summary>
        public readonly static TimeSpan Week = TimeSpan.FromDays(7);

        /// <summary>
        /// Time span representing minus one week.
        /// </summary>
        public readonly static TimeSpan MinusWeek = TimeSpan.FromDays(-7);

        /// <summary>
        /// Time span representing one hour.
        /// </summary>
        public readonly static TimeSpan Hour = TimeSpan.FromHours(1);

        /// <summary>
        /// Time span representing one minute.
        /// </summary>
        public readonly static TimeSpan Minute = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Time span representing one second.
        /// </summary>
        public readonly static TimeSpan Second = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Time span representing one tick, the smallest unit of a time span.
        /// </summary>
        public readonly static TimeSpan Tick = TimeSpan.FromTicks(1);
    }
}
