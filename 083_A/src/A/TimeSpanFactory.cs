using System;

namespace A
{
	internal static class TimeSpanFactory
	{
		/// <summary>
		/// TimeSpan ticks are 100 ns. These are one day, minus one day, one week, minus one week,
		/// one hour, one minute, one second and one tick.
		/// </summary>
		public static readonly TimeSpan I = new TimeSpan(864000000000L);
		public static readonly TimeSpan J = new TimeSpan(-864000000000L);
		public static readonly TimeSpan V = new TimeSpan(6048000000000L);
		public static readonly TimeSpan W = new TimeSpan(-6048000000000L);
		public static readonly TimeSpan K = new TimeSpan(36000000000L);
		public static readonly TimeSpan P = new TimeSpan(600000000L);
		public static readonly TimeSpan U = new TimeSpan(10000000L);
		public static readonly TimeSpan O = new TimeSpan(1L);
		/// <summary>
		/// Multiplies by ticks per unit with no overflow check. For example, BJ(2) returns
		/// 1,728,000,000,000 ticks.
		/// </summary>
		public static TimeSpan IJ(long seconds)
		{
			return new TimeSpan(seconds * 10000000L);
		}

		public static TimeSpan JJ(long minutes)
		{
			return new TimeSpan(minutes * 600000000L);
		}

		public static TimeSpan FJ(long hours)
		{
			return new TimeSpan(hours * 36000000000L);
		}

		public static TimeSpan BJ(long days)
		{
			return new TimeSpan(days * 864000000000L);
		}
	}
}
