using System;
using System.Globalization;
using System.Text;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Parses and formats TimeSpan values using the culture's time separator, sign symbols and
	/// decimal separator.
	/// </summary>
	internal static class TimeSpanExt
	{
		/// <summary>
		/// Zero-padding patterns for fraction output. Entry n-1 gives n digits, up to the seven
		/// digits of tick precision.
		/// </summary>
		static string[] FractionLengths = { "0", "00", "000", "0000", "00000", "000000", "0000000" };

		#region Public methods

		/// <summary>
		/// Converts a string to its TimeSpan equivalent using the rules for the currently 
		/// loaded locale.
		/// </summary>
		/// <param name="str">A string representation of the time span.</param>
		/// <param name="result">
		/// When this method returns, contains a TimeSpan object that is equivalent to 
		/// the time interval contained in <paramref name="str"/>, 
		/// if <paramref name="str"/> was converted successfully, and zero otherwise.
		/// </param>
		/// <returns>true if the conversion was successful, false otherwise</returns>
		public static bool TryParse(string str, out TimeSpan result)
		{
			return TryParse(str, null, out result);
		}
		
		/// <summary>
		/// Converts a string to its TimeSpan equivalent using the rules for a specific 
		/// culture.
		/// </summary>
		/// <param name="str">A string representation of the time span.</param>
		/// <param name="formatProvider">
		/// An System.IFormatProvider that supplies culture-specific formatting information.
		/// </param>
		/// <param name="result">
		/// When this method returns, contains a TimeSpan object that is equivalent to 
		/// the time interval contained in <paramref name="str"/>, 
		/// if <paramref name="str"/> was converted successfully, and zero otherwise.
		/// </param>
		/// <returns>true if the conversion was successful, false otherwise</returns>
		public static bool TryParse(string str, IFormatProvider formatProvider, out TimeSpan result)
		{
			if (formatProvider == null)
				formatProvider = CultureInfo.CurrentCulture;
			// On any false return the result stays TimeSpan.Zero.
			result = new TimeSpan();
			if (string.IsNullOrEmpty(str))
				return false;
			str = str.Trim();
			double totaldays = 0.0;
			int hours = 0;
			int minutes = 0;
			int seconds = 0;
			double fraction = 0.0;

			DateTimeFormatInfo dtfi = DateTimeFormatInfo.GetInstance(formatProvider);
			NumberFormatInfo nfi = NumberFormatInfo.GetInstance(formatProvider);
			bool isNeg = false;
			// The culture's sign is stripped first and applied at the end, so "-1:30" negates the
			// whole interval, not just the first field.
			if (str.StartsWith(nfi.NegativeSign))
			{
				isNeg = true;
				str = str.Substring(nfi.NegativeSign.Length);
				str = str.Trim();
			}
			else if (str.StartsWith(nfi.PositiveSign))
			{
				str = str.Substring(nfi.PositiveSign.Length);
				str = str.Trim();
			}
			// Splits on the culture time separator. The number of pieces (1 to 4) picks the
			// layout, and more than four pieces fails.
			string[] timespanFormats = str.Split(new string[] { dtfi.TimeSeparator }, StringSplitOptions.None);
			if (timespanFormats.Length == 0)
				return false;
			else if (timespanFormats.Length == 1)
			{
				// A lone number is taken as a count of days and may have a fraction, so "1.5"
				// gives 1 day 12 hours.
				if (double.TryParse(timespanFormats[0], NumberStyles.Any, formatProvider, out totaldays))
				{
					if (isNeg)
						totaldays = -totaldays;
					result = TimeSpan.FromDays(totaldays);
					return true;
				}
				return false;
			}
			else if (timespanFormats.Length == 2)
			{
				// [d.]hh:mm
				string[] days = timespanFormats[0].Split('.');
				// In the two-part form, "a.b:c" is read as hours a, minutes b, seconds c, and
				// "b:c" as minutes b, seconds c. For example, "2.30:15" gives 02:30:15.
				if (days.Length == 2)
				{
					if (!int.TryParse(days[0], out hours))
						return false;
					if (!int.TryParse(days[1], out minutes))
						return false;
				}
				else if (days.Length == 1)
				{
					if (!int.TryParse(days[0], out minutes))
						return false;
				}
				else
					return false;

				if (!int.TryParse(timespanFormats[1], out seconds))
					return false;

				// This constructor throws ArgumentOutOfRangeException instead of returning false
				// when the total is out of TimeSpan range.
				result = new TimeSpan(hours, minutes, seconds, 0);
				if (isNeg)
					result = result.Negate();
				return true;
			}
			else if (timespanFormats.Length == 3)
			{
				// [d.]hh:mm:ss
				string[] days = timespanFormats[0].Split('.');
				if (days.Length == 2)
				{
					if (!int.TryParse(days[0], out hours))
						return false;
					if (!int.TryParse(days[1], out minutes))
						return false;
				}
				else if (days.Length == 1)
				{
					if (!int.TryParse(days[0], out minutes))
						return false;
				}
				else
					return false;

				if (!int.TryParse(timespanFormats[1], out seconds))
					return false;
				// The last field is a count of seconds that may have a fraction. It is added to
				// the seconds field as ticks.
				if (!double.TryParse(timespanFormats[2], NumberStyles.Any, formatProvider, out fraction))
					return false;

				try
				{
					var time = new TimeSpan(hours, minutes, seconds, 0);
					// For example, fraction 2.5 adds 25,000,000 ticks, which is 2.5 seconds.
					result = time.Add(TimeSpan.FromTicks((long)(fraction * TimeSpan.TicksPerSecond)));

				}
				catch (OverflowException)
				{
					return false;
				}

				if (isNeg)
					result = result.Negate();
				return true;
			}
			else if (timespanFormats.Length == 4)
			{
				// d:hh:mm:ss
				if (!int.TryParse(timespanFormats[0], out hours))
					return false;

				if (!int.TryParse(timespanFormats[1], out minutes))
					return false;

				if (!int.TryParse(timespanFormats[2], out seconds))
					return false;
				if (!double.TryParse(timespanFormats[3], NumberStyles.Any, formatProvider, out fraction))
					return false;

				try
				{
					var time = new TimeSpan(hours, minutes, seconds, 0);
					result = time.Add(TimeSpan.FromTicks((long)(fraction * TimeSpan.TicksPerSecond)));
				}
				catch (OverflowException)
				{
					return false;
				}

				if (isNeg)
					result = result.Negate();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts the value of the current System.TimeSpan object to its equivalent
		/// string representation using the specified format and the formatting
		/// conventions of the current culture.
		/// </summary>
		/// <param name="value">TimeSpan that should be formatted</param>
		/// <param name="format">A TimeSpan format string</param>
		/// <returns>
		/// A string representation of the value of the current TimeSpan object as specified
		/// by format.
		/// </returns>
		/// <exception cref="System.FormatException">
		/// The value of format is invalid
		/// </exception>
		public static string ToString(TimeSpan value, string format)
		{
			return ToString(value, format, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Converts the value of the current System.TimeSpan object to its equivalent
		/// string representation using the specified culture-specific format information.
		/// </summary>
		/// <param name="value">TimeSpan that should be formatted</param>
		/// <param name="format">A TimeSpan format string</param>
		/// <param name="formatProvider">
		/// An System.IFormatProvider that supplies culture-specific formatting information.
		/// </param>
		/// <returns>
		/// A string representation of the value of the current TimeSpan object as specified
		/// by format and provider.
		/// </returns>
		/// <exception cref="System.FormatException">
		/// The value of format is invalid.
		/// </exception>
		public static string ToString(TimeSpan value, string format, IFormatProvider formatProvider)
		{
			// A null, empty or one-character format is treated as the constant "c" layout.
			if (string.IsNullOrEmpty(format))
				format = @"c";
			if (format.Length == 1)
			{
				NumberFormatInfo nfi = NumberFormatInfo.GetInstance(formatProvider);

				format = value.Days != 0 ? @"d.hh:mm:ss" : @"hh:mm:ss";
				if (value.Ticks % TimeSpan.TicksPerSecond != 0)
					format += @".fffffff";
				// For negative values the culture's negative sign is written first, as a quoted
				// literal, and the fields are formatted from the absolute value.
				if (value.Ticks < 0)
				{
					value = value.Duration();
					format = "\"" + nfi.NegativeSign + "\"" + format;
				}
			}
			return FormatCustomized(value, format, formatProvider, true);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Peek next char.
		/// </summary>
		/// <param name="value">String that should be formatted.</param>
		/// <param name="index">Index of current char.</param>
		/// <returns>Next char. If there is no next char the return value is -1.</returns>
		private static int PeekNextChar(string value, int index)
		{
			// Returns -1 at the end so callers can tell "no more characters" from any real char.
			if (index + 1 < value.Length)
				return value[index + 1];
			return -1;
		}

		/// <summary>
		/// Parses repeated format expressions.
		/// </summary>
		/// <param name="value">String that should be formatted.</param>
		/// <param name="index">Index of current char.</param>
		/// <param name="pattern">The pattern character.</param>
		/// <returns>The length of the format string.</returns>
		private static int ParseRepeat(string value, int index, char pattern)
		{
			int length = value.Length;
			int index2 = index + 1;
			while (index2 < length && value[index2] == pattern)
				index2++;
			// Length of the run of the same pattern character, counting the one at index. For
			// example, "hhh" starting at 0 gives 3.
			return index2 - index;
		}

		/// <summary>
		/// Format the string.
		/// </summary>
		/// <param name="value">String that should be formatted.</param>
		/// <param name="index">Index of current char.</param>
		/// <param name="result">Format result.</param>
		/// <returns>Number of chars processed.</returns>
		/// <exception cref="System.FormatException">
		/// Custom string is not closed.
		/// </exception>
		private static int FormatCustomString(string value, int index, StringBuilder result)
		{
			// Copies a quoted literal up to the matching quote, with backslash escaping the next
			// character. It returns the characters consumed, including both quotes.
			int length = value.Length;
			int indexRet = index;

			char quote = value[index++];

			bool found = false;
			while (index < length)
			{
				char ch2 = value[index++];
				if (ch2 == quote)
				{
					found = true;
					break;
				}
				if (ch2 == '\\')
				{
					if (index >= length)
						throw new FormatException();
					result.Append(value[index++]);
				}
				else
					result.Append(ch2);
			}
			if (!found)
				throw new FormatException();
			return index - indexRet;
		}

		/// <summary>
		/// Formats the string with zeros if text length is smeller maxZeroLength.
		/// </summary>
		/// <param name="result">Formatted string.</param>
		/// <param name="value">Value that sould be formatted.</param>
		/// <param name="zeroLength">Length of string that sould be formatted</param>
		/// <param name="formatProvider">An System.IFormatProvider that supplies
		/// culture-specific formatting information.</param>
		private static void FormatWithLeadingZeros(StringBuilder result, int value, int zeroLength,
			IFormatProvider formatProvider)
		{
			FormatWithLeadingZeros(result, value, zeroLength, formatProvider, false);
		}

		/// <summary>
		/// Formats the string with zeros if text length is smeller maxZeroLength.
		/// </summary>
		/// <param name="result">Formatted string.</param>
		/// <param name="value">Value that sould be formatted.</param>
		/// <param name="zeroLength">Length of string that sould be formatted</param>
		/// <param name="formatProvider">An System.IFormatProvider that supplies
		/// culture-specific formatting information.</param>
		/// <param name="unconstraint">If true the formatted string has no contraints
		/// in length.</param>
		private static void FormatWithLeadingZeros(StringBuilder result, int value, int zeroLength,
			IFormatProvider formatProvider, bool unconstraint)
		{
			if (!unconstraint)
			{
				// Outside the unconstrained case, padding is capped at two digits.
				if (zeroLength > 2)
					zeroLength = 2;
			}
			string zeros = new string('0', zeroLength);
			result.Append(value.ToString(zeros, formatProvider));
		}

		/// <summary>
		/// Formats a string to its string representation using a custom format.
		/// </summary>
		/// <param name="value">String that should be formatted.</param>
		/// <param name="format">The TimeSpan format string.</param>
		/// <param name="formatProvider">An System.IFormatProvider that supplies
		/// culture-specific formatting information.</param>
		/// <param name="isInterval">If true format as interval without format
		/// chars. Usefull e.g. for [dd] output, otherwise d.hh:mm will be used.</param>
		/// <returns>The formatted string.</returns>
		/// <exception cref="System.FormatException">
		/// Format is not supported
		/// </exception>
		private static string FormatCustomized(TimeSpan value, string format, IFormatProvider formatProvider,
			bool isInterval)
		{
			DateTimeFormatInfo info1 = DateTimeFormatInfo.GetInstance(formatProvider);
			// ts is the absolute time-of-day part, so every field below except days and hourstotal
			// is non-negative. Days and hourstotal keep the sign.
			long ts = value.Ticks % TimeSpan.TicksPerDay;
			if (value.Ticks < 0)
				ts = -ts;

			int days = (int)(value.Ticks / TimeSpan.TicksPerDay);
			int hours = (int)((ts / TimeSpan.TicksPerHour) % 24);
			// Total hours across days. Only "%h" uses it. For example, 1 day 3 hours gives 27.
			int hourstotal = (int)(value.Ticks / TimeSpan.TicksPerHour);
			int minutes = (int)((ts / TimeSpan.TicksPerMinute) % 60);
			int seconds = (int)((ts / TimeSpan.TicksPerSecond) % 60);
			long fraction = (long)(ts % TimeSpan.TicksPerSecond);

			int index = 0;
			StringBuilder result = new StringBuilder(16);
			int charConsumed;
			while (index < format.Length)
			{
				charConsumed = 0;
				char ch = format[index];
				switch (ch)
				{
					case ':':
						if (isInterval)
						{
							result.Append(info1.TimeSeparator);
							charConsumed = 1;
						}
						break;
					case '.':
						if (isInterval)
						{
							bool fNotHandled = false;
							// A '.' followed by f or F, optionally through '%', becomes the
							// culture decimal separator. Any other '.' is copied as it is.
							int ch2 = PeekNextChar(format, index);
							if (ch2 == (int)'%')
								ch2 = PeekNextChar(format, index + 1);
							if (ch2 >= 0)
							{
								char ch3 = (char)ch2;
								if (ch3 == 'f' || ch3 == 'F')
								{
									NumberFormatInfo info2 = NumberFormatInfo.GetInstance(formatProvider);
									result.Append(info2.NumberDecimalSeparator);
									charConsumed = 1;
									fNotHandled = true;
								}
							}
							if (!fNotHandled)
							{
								result.Append(ch);
								charConsumed = 1;
							}
						}
						break;
					case 'm':
						charConsumed = ParseRepeat(format, index, ch);
						if (charConsumed > 2)
							throw new FormatException();
						FormatWithLeadingZeros(result, minutes, charConsumed, formatProvider);
						break;
					case 's':
						charConsumed = ParseRepeat(format, index, ch);
						if (charConsumed > 2)
							throw new FormatException();
						FormatWithLeadingZeros(result, seconds, charConsumed, formatProvider);
						break;
					case '\\':
						int ch4 = PeekNextChar(format, index);
						if (ch4 < 0)
							throw new FormatException();
						result.Append((char)ch4);
						charConsumed = 2;
						break;
					case 'd':
						charConsumed = ParseRepeat(format, index, ch);
						// Days allow up to eight digits, and the padding is unconstrained so "ddd"
						// keeps three digits.
						if (charConsumed > 8)
							throw new FormatException();
						FormatWithLeadingZeros(result, days, charConsumed, formatProvider, true);
						break;
					case 'f':
						{
							// Fraction of a second
							charConsumed = ParseRepeat(format, index, ch);
							if (charConsumed > 7)
								throw new FormatException();
							// Drops the low tick digits to keep charConsumed digits. For example,
							// with "ff" and 1,234,567 ticks, 1,234,567 / 100000 gives 12.
							long millis = fraction / (long)Math.Pow(10,
								(7 - charConsumed));
							result.Append(millis.ToString(FractionLengths[charConsumed - 1], formatProvider));
							break;
						}
					case 'h':
						charConsumed = ParseRepeat(format, index, ch);
						if (charConsumed > 2)
							throw new FormatException();
						FormatWithLeadingZeros(result, hours, charConsumed, formatProvider);
						break;
					case '\"':
					case '\'':
						// Custom
						{
							StringBuilder builder = new StringBuilder();
							charConsumed = FormatCustomString(format, index, builder);
							result.Append(builder);
						}
						break;
					case '%':
						// % Format specifier char
						int ch5 = PeekNextChar(format, index);
						if (ch5 < 0 || ch5 == (int)'%')
							throw new FormatException();
						char nextFormatChar = (char)ch5;
						// "%h" gives total hours. Any other "%x" formats the single specifier x
						// through a recursive call.
						if (nextFormatChar == 'h')
							FormatWithLeadingZeros(result, hourstotal, 1, formatProvider);
						else
							result.Append(FormatCustomized(value, nextFormatChar.ToString(),
								formatProvider, isInterval));
						charConsumed = 2;
						break;
					case 'F':
						// Fraction of a second but don't append trailing zeros
						{
							charConsumed = ParseRepeat(format, index, ch);
							if (charConsumed > 7)
								throw new FormatException();
							long millis = fraction / (long)Math.Pow(10,
								(7 - charConsumed));
							int length = charConsumed;
							// Trailing zeros are removed, so with "FFF" a value of 500 becomes
							// "5", and zero writes nothing.
							while (length > 0 && millis % 10 == 0)
							{
								millis /= 10;
								length--;
							}
							if (length > 0)
								result.Append(millis.ToString(
									FractionLengths[length - 1], formatProvider));
						}
						break;
				}
				// Characters that no case consumed are copied to the output as they are. This also
				// covers ':' and '.' when isInterval is false.
				if (charConsumed == 0)
				{
					result.Append(ch);
					charConsumed = 1;
				}
				index += charConsumed;
			}
			return result.ToString();
		}

		#endregion
	}
}
