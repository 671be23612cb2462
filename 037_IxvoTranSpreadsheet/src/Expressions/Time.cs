/*
 * Stores a duration or time of day as a fraction of a day, so a six-hour TimeSpan becomes 0.25.
 * Formatting, ToTimeSpan and the explicit TimeSpan cast all rebuild a TimeSpan with FromDays. The
 * operators add, negate or subtract the day fractions.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions 
{
	[Serializable]
	class Time
		: Numeric
	{
		public static readonly Time Zero = new Time(0d);

		public Time(double value) : 
			base(value)
		{
		}
		
		public Time(TimeSpan value) : base(value.TotalDays)
		{
		}
		
		public override string ToString(string format, IFormatProvider formatProvider)
		{
			if (String.IsNullOrEmpty(format))
				format = "G";
			
			return TimeSpanUtilities.Format
				(TimeSpan.FromDays(Value), format, formatProvider);
		}

		protected override Base ToTime(IFormatProvider provider)
		{
			return this;
		}
		
		public TimeSpan ToTimeSpan()
		{
			return TimeSpan.FromDays(Value);
		}
		
		public static explicit operator TimeSpan(Time t)
		{
			return TimeSpan.FromDays((double)t.Value);
		}
		
		public static Time operator+(Time t1, Time t2)
		{
			return new Time(t1.Value + t2.Value);
		}
		
		public static Time operator-(Time t)
		{
			return new Time(-t.Value);
		}
		
		public static Time operator-(Time t1, Time t2)
		{
			return new Time(t1.Value - t2.Value);
		}
	}
}
