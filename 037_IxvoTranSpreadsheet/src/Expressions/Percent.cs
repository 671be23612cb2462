/*
 * Holds a percentage as its fraction, so 25 percent is stored as 0.25, and formats it with the
 * standard "P" pattern by default. Addition, negation and subtraction return new Percent values.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions 
{
	[Serializable]
	class Percent
		: Numeric
	{
		public static readonly Percent Zero = new Percent(0d);

		public Percent(double value) : 
			base(value)
		{
		}
		
		public override string ToString(string format, IFormatProvider formatProvider)
		{
			if (String.IsNullOrEmpty(format))
				format = "P";
			
			return Value.ToString(format, formatProvider);
		}
		
		/// <summary>
		/// The value is already a percent, so conversion returns the same object.
		/// </summary>
		protected override Base ToPercent(IFormatProvider provider)
		{
			return this;
		}
		
		public static Percent operator+(Percent p1, Percent p2)
		{
			return new Percent(p1.Value + p2.Value);
		}
		
		public static Percent operator-(Percent t)
		{
			return new Percent(-t.Value);
		}
		
		public static Percent operator-(Percent p1, Percent p2)
		{
			return new Percent(p1.Value - p2.Value);
		}
	}
}
