/*
 * Holds a numeric amount tagged as money. With no format given it uses the standard "C" currency
 * pattern. Addition, negation, subtraction, multiplication and division each build a new Currency
 * from the operands' values, so the result stays a Currency.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions 
{
	[Serializable]
	class Currency
		: Numeric
	{
		public static readonly Currency Zero = new Currency(0d);

		public Currency(double value) : 
			base(value)
		{
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			if (String.IsNullOrEmpty(format))
				format = "C";
			
			return Value.ToString(format, formatProvider);
		}

		/// <summary>
		/// The value is already currency, so conversion returns the same object.
		/// </summary>
		protected override Base ToCurrency(IFormatProvider provider)
		{
			return this;
		}
		
		public static Currency operator+(Currency c1, Currency c2)
		{
			return new Currency(c1.Value + c2.Value);
		}
		
		public static Currency operator-(Currency c)
		{
			return new Currency(-c.Value);
		}
		
		public static Currency operator-(Currency c1, Currency c2)
		{
			return new Currency(c1.Value - c2.Value);
		}
		
		public static Currency operator*(Currency c1, Currency c2)
		{
			return new Currency(c1.Value * c2.Value);
		}
		
		public static Currency operator/(Currency c1, Currency c2)
		{
			return new Currency(c1.Value / c2.Value);
		}
	}
}
