/*
 * Stores a truth value as 0 or 1. Both constructors collapse any input to one of those two values,
 * so comparing with True or False is enough to read it back. The bool conversion and the !, & and
 * | operators rely on that comparison and build new Logical results.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions 
{
	[Serializable]
	class Logical
		: Numeric
	{
		public static readonly Logical True = new Logical(1d);
		public static readonly Logical False = new Logical(0d);

		public Logical(double value) : 
			base(Util.IsZero(value) ? 0 : 1)
		{
		}
		
		public Logical(bool value) : 
			base(value ? 1 : 0)
		{
		}
		
		public override string ToString()
		{
            return ToString(null, null);
        }
		
		public override string ToString(string format, IFormatProvider formatProvider)
		{
			if (String.IsNullOrEmpty(format))
				format = "A";

			return Value.ToString(format, formatProvider);
		}
		
		protected override Base ToLogical(IFormatProvider provider)
		{
			return this;
		}
		
		/// <summary>
		/// The provider is ignored here: ToString() formats with a null format and provider, which
		/// falls back to the default "A" format.
		/// </summary>
		protected override Base ToText(IFormatProvider provider)
		{
			return new Text(ToString());
		}
		
		public static implicit operator bool(Logical value)
		{
			return (Numeric)value == (Numeric)True;
		}
		
		public static Logical operator!(Logical value)
		{
			return new Logical((Numeric)value == (Numeric)False);
		}
		
		public static Logical operator&(Logical l1, Logical l2)
		{
			return new Logical((bool)l1 & (bool)l2);
		}
		
		public static Logical operator|(Logical l1, Logical l2)
		{
			return new Logical((bool)l1 | (bool)l2);
		}
	}
}
