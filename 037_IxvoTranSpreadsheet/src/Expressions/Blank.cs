/*
 * Represents an empty cell as one shared object that converts to the zero value of each target
 * type. Callers reach it through Instance because the constructor is private. Each To... override
 * maps the blank to zero, false, empty text or the date epoch, so arithmetic and text operations
 * on an empty cell behave as if it held 0 or "". Equality tests the type rather than the
 * reference, so any Blank equals any other.
 */
using System;

namespace IxvoTran.Spreadsheet.Expressions
{
	[Serializable]
	sealed class Blank
		: Base
	{
		static readonly Blank instance = new Blank();

		public static Blank Instance
		{
			get { return instance; }
		}

		Blank()
		{
		}
		
		public override string ToString()
		{
			return String.Empty;
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			return String.Empty;
		}

		/// <summary>
		/// Every Blank is equal under Equals, so all Blanks must share one hash; the hash of the
		/// empty string supplies that constant.
		/// </summary>
		public override int GetHashCode()
		{
			return String.Empty.GetHashCode();
		}
		
		public override bool Equals(object obj)
		{
			return obj is Blank;
		}

		/// <summary>
		/// A blank can only be compared with another blank, and the result is always equal; any
		/// other operand raises ArgumentException.
		/// </summary>
		protected override int CompareTo(object obj)
		{
			if (!(obj is Blank))
				throw new ArgumentException();
			
			return 0;
		}

		protected override Base ToNumber(IFormatProvider provider)
		{
			return Number.Zero;
		}

		protected override Base ToDate(IFormatProvider provider)
		{
			return Date.Zero;
		}

		protected override Base ToTime(IFormatProvider provider)
		{
			return Time.Zero;
		}

		protected override Base ToLogical(IFormatProvider provider)
		{
			return Logical.False;
		}

		protected override Base ToPercent(IFormatProvider provider)
		{
			return Percent.Zero;
		}

		protected override Base ToCurrency(IFormatProvider provider)
		{
			return Currency.Zero;
		}

		protected override Base ToNumeric(IFormatProvider provider)
		{
			return Number.Zero;
		}

		protected override Base ToText(IFormatProvider provider)
		{
			return Text.Empty;
		}

		/// <summary>
		/// Converting to blank returns the same object, since it is already the shared blank.
		/// </summary>
		protected override Base ToBlank(IFormatProvider provider)
		{
			return this;
		}

		protected override bool ToBoolean(IFormatProvider provider)
		{
			return false;
		}

		protected override byte ToByte(IFormatProvider provider)
		{
			return 0;
		}

		protected override char ToChar(IFormatProvider provider)
		{
			return '\0';
		}

		/// <summary>
		/// Date.Epoch is day zero, so a blank read as a DateTime matches its ToDate result,
		/// Date.Zero.
		/// </summary>
		protected override DateTime ToDateTime(IFormatProvider provider)
		{
			return Date.Epoch;
		}

		protected override decimal ToDecimal(IFormatProvider provider)
		{
			return decimal.Zero;
		}

		protected override double ToDouble(IFormatProvider provider)
		{
			return 0.0;
		}

		protected override short ToInt16(IFormatProvider provider)
		{
			return 0;
		}

		protected override int ToInt32(IFormatProvider provider)
		{
			return 0;
		}

		protected override long ToInt64(IFormatProvider provider)
		{
			return 0;
		}

		protected override sbyte ToSByte(IFormatProvider provider)
		{
			return 0;
		}

		protected override float ToSingle(IFormatProvider provider)
		{
			return 0;
		}

		protected override string ToString(IFormatProvider provider)
		{
			return String.Empty;
		}

		protected override ushort ToUInt16(IFormatProvider provider)
		{
			return 0;
		}

		protected override uint ToUInt32(IFormatProvider provider)
		{
			return 0;
		}

		protected override ulong ToUInt64(IFormatProvider provider)
		{
			return 0;
		}
	}
}
