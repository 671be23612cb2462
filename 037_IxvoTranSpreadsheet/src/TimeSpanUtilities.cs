/*
 * Parses text into TimeSpan values and formats TimeSpan values with culture-aware patterns.
 * TryParse removes a leading sign, splits on the culture's time separator, chooses a layout from
 * the number of parts, builds the span and negates it when needed. Format turns an empty or
 * one-letter format into a fixed hours, minutes and seconds pattern. A private scanner then walks
 * the pattern, consuming runs of letters, quoted text, escapes and bracketed total fields. Each
 * helper reports how many pattern characters a token used, and that count moves the scanner's
 * index.
 */
using System;
using System.Globalization;
using System.Text;

namespace IxvoTran.Spreadsheet
{
	internal static class TimeSpanUtilities
	{
		public static bool TryParse(string s, out TimeSpan result)
		{
			return TimeSpanUtilities.TryParse(s, CultureInfo.CurrentCulture,
				out result);
		}

		public static bool TryParse(string s, IFormatProvider provider, out TimeSpan result)
		{
			if (provider == null)
				provider = CultureInfo.CurrentCulture;

			// Every false return leaves result as this zero span.
			result = new TimeSpan();

			if (string.IsNullOrEmpty(s))
				return false;

			// trim white space
			s = s.Trim();

			// accepted forms: d, [d.]h:m, [d.]h:m:s[.fff] and d:h:m:s[.fff]
			double days = 0.0;
			int wholeDays = 0;
			int hours = 0;
			int minutes = 0;
			double secFraction = 0.0;

			DateTimeFormatInfo dtfi = DateTimeFormatInfo.GetInstance(provider);
			NumberFormatInfo nfi = NumberFormatInfo.GetInstance(provider);

			bool isNegative = false;
			// The culture's sign is removed before splitting, so "-1:30" parses as 1:30 and is
			// negated at the end; a plus sign is just dropped.
			if (s.StartsWith(nfi.NegativeSign))
			{
				isNegative = true;
				s = s.Substring(nfi.NegativeSign.Length);
				s = s.Trim();
			}
			else if (s.StartsWith(nfi.PositiveSign))
			{
				s = s.Substring(nfi.PositiveSign.Length);
				s = s.Trim();
			}

			// With ':' as the separator, "1.02:30:15.5" gives three parts; with another separator
			// the same text is a single part.
			string[] strParts = s.Split(new string[] { dtfi.TimeSeparator }, StringSplitOptions.None);
			if (strParts.Length == 0)
				return false;

			// A single part is a day count that may have a fraction, so a value read as 1.5 gives
			// 36 hours. The sign is applied here because this path returns before the negation
			// further down.
			if (strParts.Length == 1)
			{
				if (NumberUtilities.TryParseDouble(strParts[0], NumberStyles.Any, provider, out days))
				{
					if (isNegative)
						days = -days;
					try
					{
						result = TimeSpan.FromDays(days);
					}
					catch (OverflowException)
					{
						return false;
					}
					return true;
				}

				return false;
			}
			else if (strParts.Length == 2 || strParts.Length == 3)
			{
				// The first part may join days and hours with a literal '.', not the culture's
				// decimal separator: "1.02" gives 1 day 2 hours, and "1.2.3" fails.
				string[] daysHours = strParts[0].Split('.');
				if (daysHours.Length == 2)
				{
					if (!int.TryParse(daysHours[0], out wholeDays) ||
						!int.TryParse(daysHours[1], out hours))
						return false;
				}
				else if (daysHours.Length == 1)
				{
					if (!int.TryParse(daysHours[0], out hours))
						return false;
				}
				else
				{
					return false;
				}

				if (!int.TryParse(strParts[1], out minutes))
					return false;

				// Hours and minutes are not range-checked; out-of-range values carry over, so
				// "0:90" gives 1 hour 30 minutes. Only the three part form has seconds; the two
				// part form leaves secFraction at 0.
				if (strParts.Length == 3 &&
					!NumberUtilities.TryParseDouble(strParts[2], NumberStyles.Any, provider, out secFraction))
					return false;
			}
			else if (strParts.Length == 4)
			{
				// Four parts read as days, hours, minutes and seconds, so "1:02:30:15" equals the
				// three-part "1.02:30:15".
				if (!int.TryParse(strParts[0], out wholeDays))
					return false;
				if (!int.TryParse(strParts[1], out hours))
					return false;
				if (!int.TryParse(strParts[2], out minutes))
					return false;

				if (!NumberUtilities.TryParseDouble(strParts[3], NumberStyles.Any,
					provider, out secFraction))
					return false;
			}
			else
			{
				return false;
			}

			// The TimeSpan constructor throws ArgumentOutOfRangeException when the days, hours and
			// minutes exceed the TimeSpan range, and Add throws OverflowException; both return
			// false.
			try
			{
				// Fractional seconds become ticks, 10^7 per second, so 1.5 seconds gives 15000000
				// ticks. On overflow the result stays at its earlier value and false is
				// returned.
				result = new TimeSpan(wholeDays, hours, minutes, 0).Add(
					TimeSpan.FromTicks((long)(secFraction * TimeSpan.TicksPerSecond)));
			}
			catch (OverflowException)
			{
				return false;
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}

			// Trace: "-1.02:30:15.5" loses its sign, splits into "1.02", "30" and "15.5", builds 1
			// day 2:30:15.5 and is negated here.
			if (isNegative)
				result = result.Negate();

			return true;
		}

		public static string Format(TimeSpan value, string format)
		{
			return TimeSpanUtilities.Format(value, format, CultureInfo.CurrentCulture);
		}

		public static string Format(TimeSpan value, string format, IFormatProvider provider)
		{
			// A null or empty format becomes "c", which the one-letter branch below then replaces.
			if (string.IsNullOrEmpty(format))
				format = "c";

			// Every one-letter format maps to the same pattern, which has no day field, so 26
			// hours prints as 02:00:00. The quoted colons stay ':' whatever the culture's
			// separator. Because h, m and s print magnitudes only, a negative span gets the
			// culture's negative sign as a quoted prefix.
			if (format.Length == 1)
			{
				NumberFormatInfo nfi = NumberFormatInfo.GetInstance(provider);
				format = "hh':'mm':'ss";
				if (value.Ticks < 0)
					format = "'" + nfi.NegativeSign + "'" + format;
			}

			return Format(value, format, provider, true);
		}

		private static string Format(TimeSpan a, string fmt, IFormatProvider dfi, bool useSeparators)
		{
			var dtfi = DateTimeFormatInfo.GetInstance(dfi);

			// second is the tick remainder within the day, made non-negative, so the fields
			// derived from it are magnitudes. days and the total fields divide the raw ticks and
			// keep the span's sign.
			long second = a.Ticks % TimeSpan.TicksPerDay;
			if (a.Ticks < 0)
				second = -second;

			// For 1 day 2:03:04.5 this gives days 1, hours 2, totalHours 26, minutes 3,
			// totalMinutes 1563, seconds 4 and totalSeconds 93784.
			int days = (int)(a.Ticks / TimeSpan.TicksPerDay);
			int hours = (int)((second / TimeSpan.TicksPerHour) % 24);
			int totalHours = (int)(a.Ticks / TimeSpan.TicksPerHour);
			int minutes = (int)((second / TimeSpan.TicksPerMinute) % 60);
			int totalMinutes = (int)(a.Ticks / TimeSpan.TicksPerMinute);
			int seconds = (int)((second / TimeSpan.TicksPerSecond) % 60);
			int totalSeconds = (int)(a.Ticks / TimeSpan.TicksPerSecond);

			// milliseconds holds the ticks within the current second, 0 to 9999999, which the f
			// and F fields scale down; for 4.5 seconds it is 5000000.
			int milliseconds = (int)(second % TimeSpan.TicksPerSecond);

			// bShowSeconds records that a total field (%h, [h], [m] or [s]) has been written; a
			// second such field in the same pattern throws.
			bool bShowSeconds = false;

			// nRepeat is how many pattern characters the current token used. A case that leaves it
			// at 0 has the character copied as is, and the index moves by nRepeat.
			int i = 0;
			var szBuilder = new StringBuilder(16);
			while (i < fmt.Length)
			{
				char ch = fmt[i];
				int nRepeat = 0;

				switch (ch)
				{
					// constant
					case ':':
						if (useSeparators)
						{
							szBuilder.Append(dtfi.TimeSeparator);
							nRepeat = 1;
						}
						break;
					case '.':
						if (useSeparators)
						{
							bool bDecimalSeparator = false;
							// A '.' becomes the culture's decimal separator only when the next
							// character, after one optional '%', is f or F, as in ".ff"; otherwise
							// it stays a literal '.'.
							int ch2 = GetCharacter(fmt, i);
							if (ch2 == '%')
								ch2 = GetCharacter(fmt, i + 1);
							if (ch2 >= 0)
							{
								char chDec = (char)ch2;
								if (chDec == 'f' || chDec == 'F')
								{
									NumberFormatInfo numfmt = NumberFormatInfo.GetInstance(dfi);
									szBuilder.Append(numfmt.NumberDecimalSeparator);
									nRepeat = 1;
									bDecimalSeparator = true;
								}
							}
							if (!bDecimalSeparator)
							{
								szBuilder.Append(ch);
								nRepeat = 1;
							}
						}

						break;
					case 'm':
						// GetNext counts the run including this character, so "mm" pads 3 minutes
						// to "03" and "m" prints "3"; runs longer than two throw.
						nRepeat = GetNext(fmt, i, ch);
						if (nRepeat > 2)
							throw new FormatException("Invalid time format pattern");
						AppendInt(szBuilder, minutes, nRepeat, dfi);
						break;
					case 's':
						nRepeat = GetNext(fmt, i, ch);
						if (nRepeat > 2)
							throw new FormatException("Invalid time format pattern");
						AppendInt(szBuilder, seconds, nRepeat, dfi);
						break;

					// escaped character
					case '\\':
						// A backslash copies the next pattern character literally and uses two
						// characters; a trailing backslash throws.
						int nextChar = GetCharacter(fmt, i);
						if (nextChar < 0)
							throw new FormatException("Invalid time format pattern");
						szBuilder.Append((char)nextChar);
						nRepeat = 2;
						break;

					case 'd':
						// Days allow runs of up to 8 and are padded to the run length; a negative
						// day count keeps its sign.
						nRepeat = GetNext(fmt, i, ch);
						if (nRepeat > 8)
							throw new FormatException("Invalid time format pattern");
						AppendInt(szBuilder, days, nRepeat, dfi, true);
						break;
					case 'f':
						{
							// The run length n selects the leading fraction digits: 5000000 ticks
							// with "ff" gives 5000000 / 10^5 = 50, and "f" gives 5.
							nRepeat = GetNext(fmt, i, ch);
							if (nRepeat > 7)
								throw new FormatException("Invalid time format pattern");
							long nWriteValue = milliseconds /
								(long)System.Math.Pow(10, 7 - nRepeat);
							szBuilder.Append(nWriteValue.ToString(floatingFormats[nRepeat - 1], dfi));
							break;
						}
					case 'h':
						nRepeat = GetNext(fmt, i, ch);
						if (nRepeat > 2)
							throw new FormatException("Invalid time format pattern");
						AppendInt(szBuilder, hours, nRepeat, dfi);
						break;

					// single-quoted string literal
					case '\'':
					case '"':
						var collectedString = new StringBuilder();
						// The returned count includes both quotes, so 'ab' uses four characters
						// and appends ab.
						nRepeat = AppendQuotedString(fmt, i, collectedString);
						szBuilder.Append(collectedString);
						break;

					// custom format specifier
					case '%':
						// %h writes unpadded total hours and counts as the pattern's total field.
						// %x for any other x formats x alone through a recursive call, so "%m"
						// gives unpadded minutes. Both forms use two characters.
						int nextCh = GetCharacter(fmt, i);
						if (nextCh < 0 || nextCh == '%')
							throw new FormatException("Invalid time format pattern");
						char nextMeaning = (char)nextCh;
						if (nextMeaning == 'h')
						{
							if (bShowSeconds)
								throw new FormatException("Invalid time format pattern");
							AppendInt(szBuilder, totalHours, 1, dfi);
							{
								bShowSeconds = true;
							}
						}
						else
						{
							szBuilder.Append(Format(a, nextMeaning.ToString(), dfi, useSeparators));
						}
						nRepeat = 2;
						break;

					// simplified time pattern
					case '[':
						// [h], [m] or [s], with runs such as [hh], writes the signed total hours,
						// minutes or seconds padded to the run length, at most 8; for 1 day 2:03,
						// "[h]" gives 26.
						nextCh = GetCharacter(fmt, i);
						if (nextCh < 0)
							throw new FormatException("Invalid time format pattern");
						nextMeaning = (char)nextCh;

						if (nextMeaning == 'h')
						{
							nRepeat = GetNext(fmt, i + 1, nextMeaning);
							if (bShowSeconds || nRepeat > 8)
								throw new FormatException("Invalid time format pattern");
							AppendInt(szBuilder, totalHours, nRepeat, dfi, true);
							bShowSeconds = true;
						}
						else if (nextMeaning == 'm')
						{
							nRepeat = GetNext(fmt, i + 1, nextMeaning);
							if (bShowSeconds || nRepeat > 8)
								throw new FormatException("Invalid time format pattern");
							AppendInt(szBuilder, totalMinutes, nRepeat, dfi, true);
							bShowSeconds = true;
						}
						else if (nextMeaning == 's')
						{
							nRepeat = GetNext(fmt, i + 1, nextMeaning);
							if (bShowSeconds || nRepeat > 8)
								throw new FormatException("Invalid time format pattern");
							AppendInt(szBuilder, totalSeconds, nRepeat, dfi, true);
							bShowSeconds = true;
						}
						else
						{
							throw new FormatException("Invalid time format pattern");
						}
						// GetCharacter reads the character after the run, index 3 in "[hh]", which
						// must be ']'. A missing character becomes U+FFFF after the cast and also
						// fails. The two brackets are added to the count.
						nextMeaning = (char)GetCharacter(fmt, i + nRepeat);
						if (nextMeaning != ']')
							throw new FormatException("Invalid time format pattern");
						nRepeat += 2;
						break;

					// trailing (non zero) sec fraction pattern
					// (only used with custom format strings)
					case 'F':
						{
							// Works like f but strips trailing zeros: 5000000 ticks with "FFF" is
							// 500, trimmed to "5". A zero fraction writes nothing, although a
							// preceding '.' has already written the decimal separator.
							nRepeat = GetNext(fmt, i, ch);
							if (nRepeat > 7)
								throw new FormatException("Invalid time format pattern");
							long remainer = milliseconds /
								(long)System.Math.Pow(10, 7 - nRepeat);
							int j = nRepeat;
							while (j > 0 && remainer % 10 == 0)
							{
								remainer /= 10;
								j--;
							}
							if (j > 0)
								szBuilder.Append(remainer.ToString(floatingFormats[j - 1], dfi));
							break;
						}
				}

				if (nRepeat == 0)
				{
					szBuilder.Append(ch);
					nRepeat = 1;
				}
				i += nRepeat;
			}
			return szBuilder.ToString();
		}

		/// <summary>
		/// Returns the character after start, or -1 past the end, so callers can test for it before
		/// casting.
		/// </summary>
		private static int GetCharacter(string s, int start)
		{
			if (start + 1 < s.Length)
				return s[start + 1];
			return -1;
		}

		/// <summary>
		/// Counts the run of ch beginning at start, including that position, so "hhh" from 0
		/// returns 3 and any call returns at least 1.
		/// </summary>
		private static int GetNext(string s, int start, char ch)
		{
			int strLen = s.Length;
			int i = start + 1;
			while (i < strLen && s[i] == ch)
				i++;
			return i - start;
		}

		/// <summary>
		/// The result gets the text between the quotes. A missing closing quote, or a backslash as
		/// the last character, throws FormatException.
		/// </summary>
		private static int AppendQuotedString(string s, int start, StringBuilder result)
		{
			int strLen = s.Length;
			int i = start;
			char start_ch = s[start++];
			bool found = false;
			while (start < strLen)
			{
				char ch = s[start++];
				if (ch == start_ch)
				{
					found = true;
					break;
				}
				else if (ch == '\\')
				{
					if (start >= strLen)
						throw new FormatException("Invalid time format pattern");
					result.Append(s[start++]);
				}
				else
				{
					result.Append(ch);
				}
			}

			if (!found)
				throw new FormatException("Invalid time format pattern");

			return start - i;
		}

		private static void AppendInt(StringBuilder result, int i, int nDigits, IFormatProvider provider)
		{
			AppendInt(result, i, nDigits, provider, false);
		}

		/// <summary>
		/// Pads with a custom format made of nDigits zeros, so 3 with two digits prints "03". A
		/// longer value prints in full, and a negative value keeps its sign. Without bFixedCount
		/// the width is capped at two.
		/// </summary>
		private static void AppendInt(StringBuilder result, int i, int nDigits,
			IFormatProvider provider, bool bFixedCount)
		{
			if (!bFixedCount)
			{
				// hours of the day, minutes and seconds use at most two digits
				if (nDigits > 2)
					nDigits = 2;
			}

			string s = new string('0', nDigits);
			result.Append(i.ToString(s, provider));
		}

		/// <summary>
		/// Entry n - 1 pads to n digits for the f and F fields.
		/// </summary>
		private static string[] floatingFormats = new string[]
		{
			"0",
			"00",
			"000",
			"0000",
			"00000",
			"000000",
			"0000000"
		};
	}
}
