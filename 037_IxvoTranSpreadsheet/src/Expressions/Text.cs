using System;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Expressions 
{
	[Serializable]
	class Text
		: Base
	{
		private string value;
		public static readonly Text Empty = new Text("");

		/// <summary>
		/// Null becomes "", so value is never null and hashing, equality, comparison and IsEmpty
		/// need no null checks.
		/// </summary>
		public Text(string value)
		{
			this.value = value ?? "";
		}

		public override string ToString()
		{
			return value;
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			return value;
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}
		
		public override bool Equals(object obj)
		{
			return (obj is Text) && (((Text)obj).value == value);
		}
		
		protected override int CompareTo(object obj)
		{
			if (!(obj is Text))
				throw new ArgumentException();
			
			return value.CompareTo(((Text)obj).value);
		}
		
		public static Text operator+(Text t1, Text t2)
		{
			return new Text(t1.value + t2.value);
		}

		/// <summary>
		/// NumberStyles.Any allows signs, thousands separators, parentheses and the provider's
		/// currency symbol. "$12.50" first loses its "$" and then yields Number(12.5).
		/// </summary>
		protected override Base ToNumber(IFormatProvider provider)
		{
			double result;

			if (Double.TryParse(HandleCurrencyFormat(value), NumberStyles.Any, provider, out result))
				return new Number(result);
			else return Error.Value.WithMessage("Cannot convert text to number");
		}

		/// <summary>
		/// The text must be a plain day count: "2" becomes Date(2), while text written in a date
		/// layout fails to parse and yields Error.Value.
		/// </summary>
		protected override Base ToDate(IFormatProvider provider)
		{
			double result;

			if (Double.TryParse(value, NumberStyles.Any, provider, out result))
				return new Date(result);
			else return Error.Value.WithMessage("Cannot convert text to date");
		}

		protected override Base ToTime(IFormatProvider provider)
		{
			double result;

			if (Double.TryParse(value, NumberStyles.Any, provider, out result))
				return new Time(result);
			else return Error.Value.WithMessage("Cannot convert test to time");
		}

		/// <summary>
		/// Numbers are tried before words: "0" gives False and "2.5" gives True through the Logical
		/// constructor. Only after that does Boolean.TryParse accept "true" or "false" in any
		/// letter case.
		/// </summary>
		protected override Base ToLogical(IFormatProvider provider)
		{
			double doubleResult;
			if (Double.TryParse(value, NumberStyles.Any, provider, out doubleResult))
				return new Logical(doubleResult);

			bool booleanResult;
			if (Boolean.TryParse(value, out booleanResult))
				return new Logical(booleanResult);
			else return Error.Value.WithMessage("Cannot convert text to logical");
		}

		protected override Base ToPercent(IFormatProvider provider)
		{
			// The percent symbol is stripped and the number divided by 100: "25%" gives
			// Percent(0.25). With no provider the symbol stays, and the parse fails.
			string val = value.Trim();
			bool hadSymbol = false;

			// GetFormat may return null, so the symbol is stripped only when a NumberFormatInfo is
			// available and the text ends with its PercentSymbol.
			if (provider != null)
			{
				NumberFormatInfo nfi = (NumberFormatInfo)provider.GetFormat(typeof(NumberFormatInfo));
				if (nfi != null && val.EndsWith(nfi.PercentSymbol))
				{
					val = val.Substring(0, val.Length - nfi.PercentSymbol.Length);
					hadSymbol = true;
				}
			}

			double result;
			// Text without the symbol is taken as the fraction itself, so "0.25" also gives
			// Percent(0.25), not 0.0025.
			if (Double.TryParse(val, NumberStyles.Any, provider, out result))
				return new Percent(hadSymbol ? result / 100 : result);
			else return Error.Value.WithMessage("Cannot convert text to percent");
		}

		protected override Base ToCurrency(IFormatProvider provider)
		{
			double result;

			if (Double.TryParse(value, NumberStyles.Any, provider, out result))
				return new Currency(result);
			else return Error.Value.WithMessage("Cannot convert text to currency");
		}

        protected override Base ToNumeric(IFormatProvider provider)
        {
            double result;

            if (Double.TryParse(HandleCurrencyFormat(value), NumberStyles.Any, provider, out result))
                return new Number(result);
            else return Error.Value.WithMessage("Cannot convert text to numeric");
        }

        protected override Base ToText(IFormatProvider provider)
		{
			return this;
		}

		/// <summary>
		/// A single text value becomes a 1×1 matrix, or in ToSequence a one-item sequence, holding
		/// itself.
		/// </summary>
		protected override Base ToMatrix(IFormatProvider provider)
		{
			return new Matrix(new Base[,] { { this } });
		}

		protected override Base ToSequence(IFormatProvider provider)
		{
			return new Sequence(new Base[] { this });
		}

		protected override bool ToBoolean(IFormatProvider provider)
		{
			return !Util.IsZero(ToDouble(provider));
		}

		protected override byte ToByte(IFormatProvider provider)
		{
			return (byte)ToDouble(provider);
		}

		protected override char ToChar(IFormatProvider provider)
		{
			// The cast goes through ushort, so the number becomes a UTF-16 code unit: "65" gives
			// 'A'.
			return (char)(ushort)ToDouble(provider);
		}

		protected override DateTime ToDateTime(IFormatProvider provider)
		{
			return Date.Epoch.AddDays(ToDouble(provider));
		}

		protected override decimal ToDecimal(IFormatProvider provider)
		{
			return (decimal)ToDouble(provider);
		}

		protected override double ToDouble(IFormatProvider provider)
		{
			return Double.Parse(HandleCurrencyFormat(value), provider);
		}

        /// <summary>
        /// Only a "$" at position 0 is removed: "$5" becomes "5", but "-$5" and " $5" pass through
        /// unchanged.
        /// </summary>
        static string HandleCurrencyFormat(string val)
        {
            if (val.StartsWith("$"))
                return val.Substring(1);

            return val;
        }

        /// <summary>
        /// The integer conversions cast the parsed double, so fractions are truncated toward zero:
        /// "3.9" gives 3 and "-3.9" gives -3.
        /// </summary>
        protected override short ToInt16(IFormatProvider provider)
		{
			return (short)ToDouble(provider);
		}

		protected override int ToInt32(IFormatProvider provider)
		{
			return (int)ToDouble(provider);
		}

		protected override long ToInt64(IFormatProvider provider)
		{
			return (long)ToDouble(provider);
		}

		protected override sbyte ToSByte(IFormatProvider provider)
		{
			return (sbyte)ToDouble(provider);
		}

		protected override float ToSingle(IFormatProvider provider)
		{
			return (float)ToDouble(provider);
		}

		protected override string ToString(IFormatProvider provider)
		{
			return value;
		}

		protected override ushort ToUInt16(IFormatProvider provider)
		{
			return (ushort)ToDouble(provider);
		}

		protected override uint ToUInt32(IFormatProvider provider)
		{
			return (uint)ToDouble(provider);
		}

		protected override ulong ToUInt64(IFormatProvider provider)
		{
			return (ulong)ToDouble(provider);
		}

		public string Value
		{
			get 
			{ 
				return value; 
			}
		}

		public bool IsEmpty
		{
			get { return value.Length == 0; }
		}
	}
}
