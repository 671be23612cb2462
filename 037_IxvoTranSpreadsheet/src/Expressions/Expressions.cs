/*
 * Provides two helpers for spreadsheet expression values. Util compares doubles with a
 * magnitude-scaled tolerance so that rounding noise doesn't flip equality or ordering. ValueParser
 * turns cell text into a typed value. Parse maps empty input to Blank, then tries ParseValue's
 * ordered chain of percent, plain number, currency, time and date. After that it tries a
 * true/false literal and keeps anything else as text.
 */
using System;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Expressions
{
	internal static class Util
	{
		public static bool IsZero(Number value)
		{
			// A fixed absolute threshold, independent of the value's magnitude, unlike AreClose.
			return Math.Abs(value.Value) < 1.1102230246251567E-15;
		}

		public static bool IsZero(double value)
		{
			return Math.Abs(value) < 1.1102230246251567E-15;
		}

		public static bool AreClose(double value1, double value2)
		{
			if (value1 == value2)
			{
				return true;
			}

			// The tolerance grows with the operands' magnitudes; the added 10 gives values near
			// zero a small absolute margin. E.g. 1.0 and 1.0 + 1e-15 differ by about 1.11e-15,
			// below (1 + 1 + 10) * 1.11e-16 ≈ 1.33e-15, so they count as close.
			var tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10d) * 1.1102230246251568E-16;
			var difference = value1 - value2;
			return -tolerance < difference && tolerance > difference;
		}

		public static bool GreaterThan(double value1, double value2)
		{
			// The strict comparisons also require the values not to be close, so nearly equal
			// values are neither greater nor less.
			return value1 > value2 && !Util.AreClose(value1, value2);
		}

		public static bool GreaterThanOrClose(double value1, double value2)
		{
			// The negated <= is also true when either value is NaN.
			return !(value1 <= value2) || Util.AreClose(value1, value2);
		}

		public static bool LessThan(double value1, double value2)
		{
			return value1 < value2 && !Util.AreClose(value1, value2);
		}

		public static bool LessThanOrClose(double value1, double value2)
		{
			return !(value1 >= value2) || Util.AreClose(value1, value2);
		}
	}

	internal static class ValueParser
	{
		private static CultureInfo currencyCulture;

		static ValueParser()
		{
			// A copy of the invariant culture with its own currency symbol, used only for the
			// invariant-locale currency attempt below.
			ValueParser.currencyCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			ValueParser.currencyCulture.NumberFormat.CurrencySymbol = ig.fkn(65044);
		}

		public static Base ParseValue(string input, CultureInfo locale)
		{
			// Parse never reaches this because it turns null and empty input into Blank first;
			// direct callers get the error value.
			if (input == null)
			{
				return Error.Value;
			}

			if (locale == null)
			{
				locale = CultureInfo.CurrentCulture;
			}

			NumberFormatInfo instance = NumberFormatInfo.GetInstance(locale);
			// The percent symbol is stripped before parsing and the number divided by 100, e.g.
			// 12.5 followed by the locale's percent symbol becomes a Percent of 0.125.
			if (input.EndsWith(instance.PercentSymbol) && double.TryParse(input.Substring(0, input.Length - instance.PercentSymbol.Length), NumberStyles.Any, locale, out var number))
			{
				return new Percent(number / 100d);
			}

			// Plain numbers are tried before currency, so a bare number becomes Number rather than
			// Currency.
			if (NumberUtilities.TryParseDouble(input, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, locale, out number))
			{
				return new Number(number);
			}

			// The locale test is a reference comparison, so only the InvariantCulture instance
			// itself takes this branch.
			if (input.StartsWith(ig.fkn(65030)) && locale == CultureInfo.InvariantCulture && NumberUtilities.TryParseDouble(input, NumberStyles.Currency, ValueParser.currencyCulture, out number))
			{
				return new Currency(number);
			}

			if (NumberUtilities.TryParseDouble(input, NumberStyles.Currency, locale, out number))
			{
				return new Currency(number);
			}

			if (TimeSpanUtilities.TryParse(input, locale, out var time))
			{
				return new Time(time);
			}

			if (DateTimeUtilities.TryParse(input, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault, locale, out var dateTime))
			{
				// Under NoCurrentDateDefault, input with only a time part yields the minimum date,
				// so such input is returned as Time rather than Date.
				if (dateTime.Date == DateTime.MinValue)
				{
					return new Time(dateTime.TimeOfDay);
				}

				return new Date(dateTime);
			}

			// Null means no value type matched; Parse then tries a boolean and finally falls back
			// to text.
			return null;
		}

		public static Base Parse(string input, CultureInfo locale)
		{
			if (string.IsNullOrEmpty(input))
			{
				return Blank.Instance;
			}

			var b = ValueParser.ParseValue(input, locale);
			if (b != null)
			{
				return b;
			}

			// Only true/false literals, in any letter case, become Logical; everything else is
			// kept verbatim as Text.
			if (bool.TryParse(input.ToLowerInvariant(), out var result))
			{
				return new Logical(result);
			}

			return new Text(input);
		}
	}
}
