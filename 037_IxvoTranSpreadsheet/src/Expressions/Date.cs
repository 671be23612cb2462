/*
 * Stores a date as a count of days from Epoch, with the fraction giving the time of day: a
 * DateTime 36 hours after Epoch becomes 1.5. Formatting turns the count back into a DateTime only
 * when it fits DateTime's range. The operators add or subtract plain day counts.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions 
{
	[Serializable]
	class Date
		: Numeric
	{
		public static readonly DateTime Epoch = new DateTime(1899, 12, 30);
		public static readonly Date Zero = new Date(0d);

		public Date(double value) : 
			base(value)
		{
		}
		
		public Date(DateTime value) : base((value - Epoch).TotalDays)
		{
		}

		public DateTime ToDateTime()
		{
			return Epoch.AddDays(Value);
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			if (ExtDateTime_IsValidDate(Value))
			{
				if (String.IsNullOrEmpty(format))
					format = "g";

				return ToDateTime(formatProvider).ToString(format, formatProvider);
			}
			else return Value.ToString(format, formatProvider);
		}

		/// <summary>
		/// Epoch's ticks plus the day count in ticks must lie strictly inside DateTime's tick
		/// range. Otherwise ToString prints the raw number instead of building a DateTime that
		/// cannot exist.
		/// </summary>
		bool ExtDateTime_IsValidDate(double in_date)
		{
			double ticks = Epoch.Ticks + in_date * TimeSpan.TicksPerDay;
			return (DateTime.MinValue.Ticks < ticks) && (ticks < DateTime.MaxValue.Ticks);
		}

		protected override Base ToText(IFormatProvider provider)
		{
			return new Text(Epoch.AddDays((double)Value).ToString(provider));
		}

		protected override Base ToDate(IFormatProvider provider)
		{
			return this;
		}

		public static explicit operator DateTime(Date d)
		{
			return Epoch.AddDays((double)d.Value);
		}
		
		public static Date operator+(Date d, Numeric n)
		{
			return new Date(d.Value + n.Value);
		}
		
		public static Date operator-(Date d, Numeric n)
		{
			return new Date(d.Value - n.Value);
		}
		
		public static Date operator-(Date d1, Date d2)
		{
			return new Date(d1.Value - d2.Value);
		}
	}
}
