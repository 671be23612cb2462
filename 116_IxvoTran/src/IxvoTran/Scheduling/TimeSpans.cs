namespace IxvoTran.Scheduling
{
    using System;

    /// <summary>
    /// Provides constant time spans and class methods for
    /// creating time spans from milliseconds, seconds, minutes,
    /// hours and days.
    /// </summary>
    public sealed class TimeSpans
    {
        /// <summary>
        /// The private constructor means this class is never instantiated. It only holds static
        /// members.
        /// </summary>
        private TimeSpans()
        {
        }

        /// <summary>
        /// Time span of one day.
        /// </summary>
        public readonly static TimeSpan Day = new TimeSpan(TimeSpan.TicksPerDay);

        /// <summary>
        /// Time span of one day in negative value.
        /// </summary>
        public readonly static TimeSpan MinusDay = new TimeSpan(-TimeSpan.TicksPerDay);

        /// <summary>
        /// Time span of one week.
        /// </summary>
        public readonly static TimeSpan Week = new TimeSpan(TimeSpan.TicksPerDay * 7);

        /// <summary>
        /// Time span of one week in negative value.
        /// </summary>
        public readonly static TimeSpan MinusWeek = new TimeSpan(-TimeSpan.TicksPerDay * 7);

        /// <summary>
        /// Time span of one hour.
        /// </summary>
        public readonly static TimeSpan Hour = new TimeSpan(TimeSpan.TicksPerHour);

        /// <summary>
        /// Time span of one minute.
        /// </summary>
        public readonly static TimeSpan Minute = new TimeSpan(TimeSpan.TicksPerMinute);

        /// <summary>
        /// Time span of one second.
        /// </summary>
        public readonly static TimeSpan Second = new TimeSpan(TimeSpan.TicksPerSecond);

        /// <summary>
        /// Time span of one tick.
        /// </summary>
        public readonly static TimeSpan Tick = new TimeSpan(1);

        /// <summary>
        /// Creates a time span that represents the specified number of seconds.
        /// </summary>
        /// <param name="seconds">
        /// The number of seconds.
        /// </param>
        /// <returns>
        /// A time span that represents the specified number of seconds.
        /// </returns>
        public static TimeSpan FromSeconds(long seconds)
        {
            // Unlike TimeSpan.FromSeconds, this takes whole seconds and multiplies in long
            // arithmetic. For example, 90 seconds gives 900,000,000 ticks.
            return new TimeSpan(seconds * TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Creates a time span that represents the specified number of minutes.
        /// </summary>
        /// <param name="minutes">
        /// The number of minutes.
        /// </param>
        /// <returns>
        /// A time span that represents the specified number of minutes.
        /// </returns>
        public static TimeSpan FromMinutes(long minutes)
        {
            return new TimeSpan(minutes * TimeSpan.TicksPerMinute);
        }

        /// <summary>
        /// Creates a time span that represents the specified number of hours.
        /// </summary>
        /// <param name="hours">
        /// The number of hours.
        /// </param>
        /// <returns>
        /// A time span that represents the specified number of hours.
        /// </returns>
        public static TimeSpan FromHours(long hours)
        {
            return new TimeSpan(hours * TimeSpan.TicksPerHour);
        }

        /// <summary>
        /// Creates a time span that represents the specified number of days.
        /// </summary>
        /// <param name="days">
        /// The number of days.
        /// </param>
        /// <returns>
        /// A time span that represents the specified number of days.
        /// </returns>
        public static TimeSpan FromDays(long days)
        {
            // For example, 2 days gives 2 × 864,000,000,000 = 1,728,000,000,000 ticks.
            return new TimeSpan(days * TimeSpan.TicksPerDay);
        }
    }
}
