using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides constant time units - hour, minute, second and tick.
	/// </summary>
	/// <remarks>
	/// You can use the constants provided in this class to modify number of days, hours, minutes, 
	/// seconds and ticks in a DateTime object. For example, the expression <code>myDate + 2 * TimeSpans.Hour</code> 
	/// returns a date that is two hours later than the current date stored in myDate, and the expression
	/// <code>myDate + 50 * TimeSpans.Second</code>
	/// returns a date 50 seconds later. You can also use these constants with the Add, Subtract,
	/// AddHours, AddMinutes, AddSeconds and AddTicks methods of <see cref="DateTime"/>.
	/// For example call <code>myDate.Add(4 * TimeSpans.Hour)</code> to get a date that is four hours later.
	/// <para>
	/// You cannot access the constructor of this class directly, because you cannot instantiate it.
	/// </para>
	/// </remarks>
	internal static class TimeSpans {
		/// <summary>
		/// Represents an one hour time span.
		/// </summary>
		public static readonly TimeSpan Hour   = new TimeSpan(1 * TimeSpan.TicksPerHour);

		/// <summary>
		/// Represents an one minute time span.
		/// </summary>
		public static readonly TimeSpan Minute = new TimeSpan(1 * TimeSpan.TicksPerMinute);

		/// <summary>
		/// Represents an one second time span.
		/// </summary>
		public static readonly TimeSpan Second = new TimeSpan(1 * TimeSpan.TicksPerSecond);

		/// <summary>
		/// Represents an one tick time span.
		/// </summary>
		public static readonly TimeSpan Tick   = new TimeSpan(1);

		/// <summary>
		/// Represents an one day time span
		/// </summary>
		public static readonly TimeSpan Day    = new TimeSpan(1 * TimeSpan.TicksPerDay);

		/// <summary>
		/// Represents an minus one day time span
		/// </summary>
		public static readonly TimeSpan MinusDay = new TimeSpan(-1 * TimeSpan.TicksPerDay);

		/// <summary>
		/// Represents an one week time span
		/// </summary>
		public static readonly TimeSpan Week   = new TimeSpan(7 * TimeSpan.TicksPerDay);

		/// <summary>
		/// Represents an minus one week time span
		/// </summary>
		public static readonly TimeSpan MinusWeek = new TimeSpan(-7 * TimeSpan.TicksPerDay);

        /// <summary>
        /// Whole counts keep results exact tick multiples. Example: FromHours(2) is 2 *
        /// 36,000,000,000 = 72,000,000,000 ticks. In the default unchecked context, an oversized
        /// count wraps instead of throwing.
        /// </summary>
        public static TimeSpan FromSeconds(long seconds) {
            return new TimeSpan(seconds * TimeSpan.TicksPerSecond);
        }

        public static TimeSpan FromMinutes(long minutes) {
            return new TimeSpan(minutes * TimeSpan.TicksPerMinute);
        }

        public static TimeSpan FromHours(long hours) {
            return new TimeSpan(hours * TimeSpan.TicksPerHour);
        }

        public static TimeSpan FromDays(long days) {
            return new TimeSpan(days * TimeSpan.TicksPerDay);
        }
	}
}
