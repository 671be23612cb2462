using System;

namespace A
{
    /// <summary>
    /// Provides static methods for creating <see cref="TimeSpan"/> instances.
    /// </summary>
    internal static class TimeSpans
    {
        /// <summary>
        /// Represents one day.
        /// </summary>
        public static readonly TimeSpan Day = new TimeSpan(TimeSpan.TicksPerDay); 

        /// <summary>
        /// Represents minus one day.
        /// </summary>
        public static readonly TimeSpan MinusDay = new TimeSpan(-TimeSpan.TicksPerDay);

        /// <summary>
        /// Represents one week.
        /// </summary>
        public static readonly TimeSpan Week = new TimeSpan(TimeSpan.TicksPerDay * 7);

        /// <summary>
        /// Represents minus one week.
        /// </summary>
        public static readonly TimeSpan MinusWeek = new TimeSpan(-TimeSpan.TicksPerDay * 7); 

        /// <summary>
        /// Represents an hour.
        /// </summary>
        public static readonly TimeSpan Hour = new TimeSpan(TimeSpan.TicksPerHour);

        /// <summary>
        /// Represents a minute.
        /// </summary>
        public static readonly TimeSpan Minute = new TimeSpan(TimeSpan.TicksPerMinute);

        /// <summary>
        /// Represents a second.
        /// </summary>
        public static readonly TimeSpan Second = new TimeSpan(TimeSpan.TicksPerSecond);

        /// <summary>
        /// Represents a single tick.
        /// </summary>
        public static readonly TimeSpan Tick = new TimeSpan(1L);

        /// <summary>
        /// Returns a <see cref="TimeSpan"/> representing the specified number of seconds.
        /// </summary>
        /// <param name="seconds">The seconds.</param>
        public static TimeSpan FromSeconds(Int64 seconds)
        {
            // One second is 10,000,000 ticks of 100 ns each. The product is a plain long
            // multiplication, so inputs above about 922,337,203,685 seconds overflow.
            return new TimeSpan(seconds * TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Returns a <see cref="TimeSpan"/> representing the specified number of minutes.
        /// </summary>
        /// <param name="minutes">The minutes.</param>
        public static TimeSpan FromMinutes(Int64 minutes)
        {
            // One minute is 60 × 10,000,000 = 600,000,000 ticks. Unlike TimeSpan.FromMinutes, this
            // takes whole minutes only, and no rounding is applied.
            return new TimeSpan(minutes * TimeSpan.TicksPerMinute);
        }

        /// <summary>
        /// Returns a <see cref="TimeSpan"/> representing the specified number of hours.
        /// </summary>
        /// <param name="hours">The hours.</param>
        public static TimeSpan FromHours(Int64 hours)
        {
            // One hour is 3,600 × 10,000,000 = 36,000,000,000 ticks. The result is exact for whole
            // hours.
            return new TimeSpan(hours * TimeSpan.TicksPerHour);
        }

        /// <summary>
        /// Returns a <see cref="TimeSpan"/> representing the specified number of days.
        /// </summary>
        /// <param name="days">The days.</param>
        public static TimeSpan FromDays(Int64 days)
        {
            // One day is 86,400 × 10,000,000 = 864,000,000,000 ticks. Inputs beyond about
            // ±10,675,199 days exceed the long range.
            return new TimeSpan(days * TimeSpan.TicksPerDay);
        }
    }
}
