/*
 * Parses doubles with double.TryParse and then rejects text whose digit grouping does not fit the
 * provider's group separator and sizes. It also offers tolerance checks for integer and zero
 * values based on Epsilon.
 */
using System;
using System.Globalization;

namespace A
{
	internal static class NumberParsing
	{
		public static readonly double Epsilon = 1E-10;

		public static bool TryParse(string text, NumberStyles styles, IFormatProvider provider, out double result)
		{
			if (!double.TryParse(text, styles, provider, out result))
				return false;

			// With AllowThousands, the number group separator and sizes are checked; for any other
			// styles, the currency ones are checked.
			if ((styles & NumberStyles.AllowThousands) != 0)
				return NumberParsing.CheckNumberGroups(text, provider);
			return NumberParsing.CheckCurrencyGroups(text, provider);
		}

		private static bool CheckNumberGroups(string text, IFormatProvider provider)
		{
			NumberFormatInfo info = (NumberFormatInfo)provider.GetFormat(typeof(NumberFormatInfo));
			// A provider that yields no NumberFormatInfo skips the grouping check and accepts the
			// text.
			if (info == null)
				return true;

			return NumberParsing.CheckGroupSizes(text, info.NumberGroupSeparator, info.NumberGroupSizes);
		}

		private static bool CheckCurrencyGroups(string text, IFormatProvider provider)
		{
			NumberFormatInfo info = (NumberFormatInfo)provider.GetFormat(typeof(NumberFormatInfo));
			if (info == null)
				return true;

			return NumberParsing.CheckGroupSizes(text, info.CurrencyGroupSeparator, info.CurrencyGroupSizes);
		}

		/// <summary>
		/// Scans runs of digits split by the separator. The first run may have any length, and each
		/// later run must have a length listed in sizes. Example with "," and {3}: in
		/// "12,345,678.9", 12 is unchecked, 345 and 678 have length 3, and the '.' ends the scan
		/// with true.
		/// </summary>
		private static bool CheckGroupSizes(string text, string separator, int[] sizes)
		{
			bool firstGroup = true;
			bool seenDigits = false;
			bool isSeparator = false;

			int i = 0;
			int length = text.Length;

			int groupStart = -1;

			for (; i < length; ++i)
			{
				char ch = text[i];
				bool isDigit = ch >= '0' && ch <= '9';
				isSeparator = false;

				if (isDigit)
				{
					if (groupStart == -1)
						groupStart = i;

					seenDigits = true;
				}
				else
				{
					/* In order for there to be a group separator, all the previous things must have been numbers. */
					isSeparator = NumberParsing.MatchesAt(text, i, separator, 0, separator.Length);
					// Before any digit, a separator rejects the text, for example ",123".
					// seenDigits is never cleared, so this only applies to leading characters.
					if (seenDigits)
					{
						// Any listed size is accepted for any later group, whatever its position.
						if (!firstGroup && Array.IndexOf(sizes, i - groupStart) == -1)
							return false;

						// The first non-digit that is not a separator ends the check, so anything
						// after it, such as a fraction, is not checked.
						if (!isSeparator)
							return true;

						firstGroup = false;
					}
					else if (isSeparator)
						return false;

					groupStart = -1;
				}
			}

			/* The group separator is not valid if it is last in the non-numeric part of the string */
			if (isSeparator)
				return false;

			// A final run that reaches the end of the text is checked unless it is the only run.
			// For example, "1,23" fails because that run has length 2.
			if (groupStart != -1 && !firstGroup)
			{
				if (Array.IndexOf(sizes, text.Length - groupStart) == -1)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true only if count characters of value, starting at valueIndex, equal text
		/// starting at index. Running past the end of either string gives false.
		/// </summary>
		private static bool MatchesAt(string text, int index, string value, int valueIndex, int count)
		{
			int textLength = text.Length;
			int valueLength = value.Length;

			for (int i = 0; i < count; ++i)
			{
				if (index >= textLength || valueIndex >= valueLength)
					return false;

				if (text[index] != value[valueIndex])
					return false;

				++index;
				++valueIndex;
			}
			return true;
		}

		public static bool IsInteger(double value)
		{
			// Example: 2.99999999999 rounds to 3, and the difference of 1e-11 is below Epsilon, so
			// the result is true. NaN makes both this check and IsZero false.
			return Math.Abs(Math.Round(value) - value) < NumberParsing.Epsilon;
		}

        public static bool IsZero(double value)
        {
            return (Math.Abs(value) < NumberParsing.Epsilon);
        }
    }
}
