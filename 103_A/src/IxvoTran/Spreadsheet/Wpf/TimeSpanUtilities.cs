/*
 * Parses and formats time intervals using the separators of a given culture. TryParse strips a
 * leading sign, splits the text on the culture's time separator, picks a layout from the number of
 * pieces and negates the result at the end. Format first resolves an empty or one-character
 * format. InternalCustomFormat then walks the format string character by character, using
 * NextChar, FormatDigits, FormatString and Append2Digits to read specifier runs, quoted literals
 * and zero-padded numbers. Malformed formats raise FormatException, while TryParse reports failure
 * by returning false.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal static class TimeSpanUtilities
	{
		public static bool TryParse(string s, out TimeSpan result)
		{
			return TryParse(s, CultureInfo.CurrentCulture, out result);
		}

		/// <summary>
		/// Attempts to convert the specified string representation of a time interval to its TimeSpan equivalent.
		/// A return value indicates whether the conversion succeeded or failed.
		/// </summary>
		/// <param name="s">A string that specifies a time interval.</param>
		/// <param name="provider">An object that supplies culture-specific format information about s.</param>
		/// <param name="result">
		/// When this method returns, contains the TimeSpan value equivalent to the time interval contained in s,
		/// if the conversion succeeded, or System.TimeSpan.Zero if the conversion failed.
		/// This parameter is passed uninitialized; any value originally supplied in result will be overwritten.
		/// </param>
		/// <returns>true if s was converted successfully; otherwise, false.</returns>
		/// <remarks>
		/// Formats: a single number of days, "[d.]hh:mm", "[d.]hh:mm:ss[.ff...]" and "d:hh:mm:ss[.ff...]",
		/// using the time separator of the culture. The seconds part may be any number.
		/// If the overall time is negative this is denoted by adding a minus at the start of the string.
		/// </remarks>
		public static bool TryParse(string s, IFormatProvider provider, out TimeSpan result)
		{
			if (provider == null)
				provider = CultureInfo.CurrentCulture;

			result = TimeSpan.Zero;

			if (string.IsNullOrEmpty(s))
				return false;

			s = s.Trim();

			double double1 = 0, double2 = 0;
			int int1 = 0, int2 = 0, int3 = 0;

			var dtFormat = DateTimeFormatInfo.GetInstance(provider);
			var nFormat = NumberFormatInfo.GetInstance(provider);
			bool negative = false;
			// The sign applies to the whole interval, so it is removed here and applied afterwards
			// by negating the parsed value.
			if (s.StartsWith(nFormat.NegativeSign))
			{
				negative = true;
				s = s.Substring(nFormat.NegativeSign.Length);
				s = s.Trim();
			}
			else if (s.StartsWith(nFormat.PositiveSign))
			{
				s = s.Substring(nFormat.PositiveSign.Length);
				s = s.Trim();
			}
			string[] parts = s.Split(new string[] { dtFormat.TimeSeparator }, StringSplitOptions.None);
			if (parts.Length == 0)
				return false;
			// One piece is a count of days that may be fractional: if the piece parses as 1.5, the
			// result is 36 hours.
			if (parts.Length == 1)
			{
				if (NumberUtilities.TryParseDouble(parts[0], NumberStyles.Any, provider, out double1))
				{
					if (negative)
						double1 = -double1;
					result = TimeSpan.FromDays(double1);
					return true;
				}
				return false;
			}
			if (parts.Length == 2)
			{
				// The first piece may carry days before a dot. Hours and minutes are not
				// range-checked, so with a colon separator 1.30:90 becomes 2 days, 7 hours and 30
				// minutes.
				var days_hh = parts[0].Split('.');
				if (days_hh.Length == 2)
				{
					if (!int.TryParse(days_hh[0], out int1)) return false;
					if (!int.TryParse(days_hh[1], out int2)) return false;
				}
				else if (days_hh.Length == 1)
				{
					if (!int.TryParse(days_hh[0], out int2)) return false;
				}
				else
				{
					return false;
				}

				if (!int.TryParse(parts[1], out int3))
					return false;

				try
				{
					// The constructor throws ArgumentOutOfRangeException when the total exceeds
					// the TimeSpan range, which turns into a false result.
					result = new TimeSpan(int1, int2, int3, 0);
				}
				catch (ArgumentOutOfRangeException) { return false; }
				if (negative)
					result = result.Negate();
				return true;
			}
			if (parts.Length == 3)
			{
				var days_hh = parts[0].Split('.');
				if (days_hh.Length == 2)
				{
					if (!int.TryParse(days_hh[0], out int1)) return false;
					if (!int.TryParse(days_hh[1], out int2)) return false;
				}
				else if (days_hh.Length == 1)
				{
					if (!int.TryParse(days_hh[0], out int2)) return false;
				}
				else
				{
					return false;
				}

				if (!int.TryParse(parts[1], out int3))
					return false;

				if (!NumberUtilities.TryParseDouble(parts[2], NumberStyles.Any, provider, out double2))
					return false;

				// Seconds may be fractional or larger than 59; 90.5 seconds adds 905000000 ticks.
				// On overflow false is returned.
				try
				{
					result = new TimeSpan(int1, int2, int3, 0).Add(TimeSpan.FromTicks((long)(double2 * TimeSpan.TicksPerSecond)));
				}
				catch (OverflowException) { return false; }
				catch (ArgumentOutOfRangeException) { return false; }

				if (negative)
					result = result.Negate();

				return true;
			}
			if (parts.Length == 4)
			{
				// Four pieces give days as their own field, as in 2:03:04:05.5.
				if (!int.TryParse(parts[0], out int1)) return false;
				if (!int.TryParse(parts[1], out int2)) return false;
				if (!int.TryParse(parts[2], out int3)) return false;
				if (!NumberUtilities.TryParseDouble(parts[3], NumberStyles.Any, provider, out double2)) return false;

				try
				{
					result = new TimeSpan(int1, int2, int3, 0).Add(TimeSpan.FromTicks((long)(double2 * TimeSpan.TicksPerSecond)));
				}
				catch (OverflowException) { return false; }
				catch (ArgumentOutOfRangeException) { return false; }

				if (negative)
					result = result.Negate();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Custom formatting for a TimeSpan.
		/// </summary>
		/// <param name="value">The TimeSpan on which to operate.</param>
		/// <param name="format">The format spec.</param>
		public static string Format(TimeSpan value, string format)
		{
			return Format(value, format, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Custom formatting for a TimeSpan that is culture-specific.
		/// </summary>
		/// <param name="value">The TimeSpan on which to operate.</param>
		/// <param name="format">The format spec.</param>
		/// <param name="provider">The format provider. The DateTimeFormatInfo implementation is used.</param>
		public static string Format(TimeSpan value, string format, IFormatProvider provider)
		{
			if (string.IsNullOrEmpty(format))
				format = Excel2007Formatting.TimeSpanGeneralFormat;
			// A single character format such as "g" becomes days, a literal dot and the general
			// format, with a literal minus for negative values whose day count carries no sign.
			if (format.Length == 1)
			{
				var nFormat = NumberFormatInfo.GetInstance(provider);
				format = @"%d\." + Excel2007Formatting.TimeSpanGeneralFormat;
				if (value.Ticks < 0 && value.Days == 0)
					format = @"\" + nFormat.NegativeSign + format;
			}
			return InternalCustomFormat(value, format, provider, true);
		}

		static string InternalCustomFormat(TimeSpan value, string format, IFormatProvider provider, bool useTimeSeparator)
		{
			var dtFormat = DateTimeFormatInfo.GetInstance(provider);
			// C# remainders keep the dividend's sign, so the within-day ticks are made positive,
			// while day, hh, mm and ss keep the sign of the value. For 1 day 2:03:04.5 this gives
			// day 1, h 2, hh 26, m 3, mm 1563, s 4, ss 93784 and f 5000000. For minus 1.5 hours,
			// day is 0, which is why Format adds the minus sign itself.
			var ticks = value.Ticks % TicksPerDay;
			if (value.Ticks < 0)
				ticks = -ticks;
			int day = (int)(value.Ticks / TicksPerDay);
			int h = (int)((ticks / TicksPerHour) % 24);
			int hh = (int)(value.Ticks / TicksPerHour);
			int m = (int)((ticks / TicksPerMinute) % 60);
			int mm = (int)(value.Ticks / TicksPerMinute);
			int s = (int)((ticks / TicksPerSecond) % 60);
			int ss = (int)(value.Ticks / TicksPerSecond);
			int f = (int)(ticks % TicksPerSecond);
			bool useFullHours = false;

			// Each case sets j to the number of format characters it consumed; a character no case
			// handles leaves j at 0 and is copied literally below.
			int i = 0;
			var result = new StringBuilder(16);
			while (i < format.Length)
			{
				char c = format[i];
				int j = 0;

				switch (c)
				{
					case ':':
						if (useTimeSeparator)
						{
							result.Append(dtFormat.TimeSeparator);
							j = 1;
						}
						break;
					// A dot followed by an f or F specifier, optionally after one %, becomes the
					// culture's decimal separator; any other dot stays a literal dot.
					case '.':
						if (useTimeSeparator)
						{
							bool isDecimalSeparator = false;
							int nextChar = NextChar(format, i);
							if (nextChar == '%')
								nextChar = NextChar(format, i + 1);
							if (nextChar >= 0)
							{
								char nextCh = (char)nextChar;
								if (nextCh == 'f' || nextCh == 'F')
								{
									var nNumFormat = NumberFormatInfo.GetInstance(provider);
									result.Append(nNumFormat.NumberDecimalSeparator);
									j = 1;
									isDecimalSeparator = true;
								}
							}
							if (!isDecimalSeparator)
							{
								result.Append(c);
								j = 1;
							}
						}
						break;
					// Minutes, seconds and hours within their unit accept runs of one or two
					// letters; three or more throw.
					case 'm':
						j = FormatDigits(format, i, c);
						if (j > 2) throw new FormatException(Resources.InvalidValue);
						Append2Digits(result, m, provider, j);
						break;
					case 's':
						j = FormatDigits(format, i, c);
						if (j > 2) throw new FormatException(Resources.InvalidValue);
						Append2Digits(result, s, provider, j);
						break;
					// A backslash copies the next character literally; a trailing backslash
					// throws.
					case '\\':
						int next2 = NextChar(format, i);
						if (next2 < 0)
							throw new FormatException(Resources.InvalidValue);
						result.Append((char)next2);
						j = 2;
						break;
					// Days may take up to eight digits and are padded to the run length without
					// the two-digit cap.
					case 'd':
						j = FormatDigits(format, i, c);
						if (j > MaxDD) throw new FormatException(Resources.InvalidValue);
						Append2Digits(result, day, provider, j, true);
						break;
					case 'f':
						j = FormatDigits(format, i, c);
						if (j > MaxFF) throw new FormatException(Resources.InvalidValue);
						// f holds the seven sub-second tick digits, so dropping 7 minus j trailing
						// digits keeps the leading j: with f 5000000, ff gives 50.
						long maxToDisplay = f / (long)Math.Pow(10, MaxFF - j);
						result.Append(maxToDisplay.ToString(IComparers[j - 1], provider));
						break;
					case 'h':
						j = FormatDigits(format, i, c);
						if (j > 2) throw new FormatException(Resources.InvalidValue);
						Append2Digits(result, h, provider, j);
						break;
					case '"':
					case '\'':
						var sb = new StringBuilder();
						j = FormatString(format, i, sb);
						result.Append(sb);
						break;
					// %h prints total hours unpadded. Any other %x formats x as a one-character
					// format through this method, so Format's single-character expansion does not
					// apply to it.
					case '%':
						int next = NextChar(format, i);
						if (next < 0 || next == '%')
							throw new FormatException(Resources.InvalidValue);
						char n = (char)next;
						if (n == 'h')
						{
							if (useFullHours) throw new FormatException(Resources.InvalidValue);
							Append2Digits(result, hh, provider, 1, true);
							useFullHours = true;
						}
						else
						{
							result.Append(InternalCustomFormat(value, n.ToString(), provider, useTimeSeparator));
						}
						j = 2;
						break;
					// Bracketed runs print the total hours, minutes or seconds, padded to up to
					// eight digits, so for the example above [hh] gives 26 and [mmm] gives 1563.
					// Only one such total, %h included, may appear in a format, and j covers the
					// run plus both brackets.
					case '[':
						int next3 = NextChar(format, i);
						if (next3 < 0) throw new FormatException(Resources.InvalidValue);
						char n3 = (char)next3;
						if (n3 == 'h')
						{
							j = FormatDigits(format, i + 1, n3);
							if (useFullHours || (j > 8)) throw new FormatException(Resources.InvalidValue);
							Append2Digits(result, hh, provider, j, true);
							useFullHours = true;
						}
						else if (n3 == 'm')
						{
							j = FormatDigits(format, i + 1, n3);
							if (useFullHours || (j > 8)) throw new FormatException(Resources.InvalidValue);
							Append2Digits(result, mm, provider, j, true);
							useFullHours = true;
						}
						else if (n3 == 's')
						{
							j = FormatDigits(format, i + 1, n3);
							if (useFullHours || (j > 8)) throw new FormatException(Resources.InvalidValue);
							Append2Digits(result, ss, provider, j, true);
							useFullHours = true;
						}
						else
						{
							throw new FormatException(Resources.InvalidValue);
						}
						n3 = (char)NextChar(format, i + j);
						if (n3 != ']') throw new FormatException(Resources.InvalidValue);
						j += 2;
						break;
					case 'F':
						j = FormatDigits(format, i, c);
						if (j > MaxFF) throw new FormatException(Resources.InvalidValue);
						// Works like f but strips trailing zeros and prints nothing when all kept
						// digits are zero: FF on 5000000 gives 5.
						long maxToDisplay2 = f / (long)Math.Pow(10, MaxFF - j);
						int i2 = j;
						for (; i2 > 0 && maxToDisplay2 % 10 == 0; maxToDisplay2 /= 10, i2--) ;
						if (i2 > 0)
							result.Append(maxToDisplay2.ToString(IComparers[i2 - 1], provider));
						break;
				}

				if (j == 0)
				{
					result.Append(c);
					j = 1;
				}

				i += j;
			}

			return result.ToString();
		}

		/// <summary>
		/// Returns the character after position i, or -1 at the end of the format.
		/// </summary>
		static int NextChar(string format, int i)
		{
			if (i + 1 < format.Length)
				return format[i + 1];
			return (int)-1;
		}

		/// <summary>
		/// Returns the length of the run of c starting at index, counting the character at index
		/// itself, so the result is at least 1.
		/// </summary>
		static int FormatDigits(string format, int index, char c)
		{
			var len = format.Length;
			int i = index + 1;
			for (; i < len && format[i] == c; i++) ;
			return i - index;
		}

		/// <summary>
		/// Copies the text between an opening quote and the next matching quote, applying backslash
		/// escapes, and returns the characters consumed including both quotes; an unterminated
		/// string throws.
		/// </summary>
		static int FormatString(string format, int index, StringBuilder result)
		{
			var len = format.Length;
			int start = index;
			char c = format[index++];
			bool foundEnd = false;
			while (index < len)
			{
				char d = format[index++];

				if (d == c)
				{
					foundEnd = true;
					break;
				}

				if (d == '\\')
				{
					if (index >= len)
						throw new FormatException(Resources.InvalidValue);
					result.Append(format[index++]);
				}
				else
				{
					result.Append(d);
				}
			}

			if (foundEnd)
				return index - start;

			throw new FormatException(Resources.InvalidValue);
		}

		static void Append2Digits(StringBuilder b, int num, IFormatProvider provider, int padding)
		{
			Append2Digits(b, num, provider, padding, false);
		}

		/// <summary>
		/// Zero-pads num to padding digits, capped at two unless unlimited; longer numbers are not
		/// cut, so 123 with padding 2 stays 123.
		/// </summary>
		static void Append2Digits(StringBuilder b, int num, IFormatProvider provider, int padding, bool unlimited)
		{
			if (!unlimited)
			{
				if (padding > 2) padding = 2;
			}
			string format = new string('0', padding);
			b.Append(num.ToString(format, provider));
		}

		const long TicksPerDay = TimeSpan.TicksPerDay;
		const long TicksPerHour = TimeSpan.TicksPerHour;
		const long TicksPerMinute = TimeSpan.TicksPerMinute;
		const long TicksPerSecond = TimeSpan.TicksPerSecond;
		const int MaxDD = 8;
		/// <summary>
		/// Seven fraction digits match the 10,000,000 ticks in one second.
		/// </summary>
		const int MaxFF = 7;

		/// <summary>
		/// Zero-padding formats, indexed by digit count minus one.
		/// </summary>
		static string[] IComparers = { @"0", @"00", @"000", @"0000", @"00000", @"000000", @"0000000" };
	}
}
