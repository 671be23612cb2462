/*
 * Parses and formats TimeSpan values using the separators and signs of a given culture. TryParse
 * trims the input and strips a leading culture sign, which it applies at the end. It then splits
 * the input on the culture time separator and chooses a layout by token count, reading fractional
 * parts with DoubleParser.TryParseFormPercent. ToString sends an empty format to "c" and replaces
 * any one-character format before handing off to FormatTimeSpan. FormatTimeSpan walks the custom
 * format one character at a time, with the helpers NextCharPosition (peek), ZeroPad (run length),
 * ParseQuoteString (quoted literal) and ProcessDisplay (zero-padded number). Characters it does
 * not recognise are copied through as they are.
 */
using System;
using System.Globalization;
using System.Text;

namespace IxvoTran.Spreadsheet.Wpf.Presentation
{
	internal static class ImprovedTimeSpan
	{
		/// <summary>
		/// Entry n-1 is the "Dn" format that zero-pads a fraction to n digits; for example 5 with
		/// "D3" gives "005".
		/// </summary>
		private static string[] fractions = new string[] 
		{ 
			"D1", "D2", "D3", "D4", "D5", "D6", "D7" 
		};

		public static bool TryParse(string s, out TimeSpan result)
		{
			return TryParse(s, CultureInfo.CurrentCulture, out result);
		}

		public static bool TryParse(string s, IFormatProvider formatProvider, out TimeSpan result)
		{
			// A null provider falls back to the current culture, for both the sign and separator
			// lookups.
			if (formatProvider == null)
				formatProvider = CultureInfo.CurrentCulture;

			result = new TimeSpan();
			// Null or empty input returns false with a zero result.
			if (string.IsNullOrEmpty(s))
				return false;

			s = s.Trim();

			double d;
			int h = 0, m = 0, sec = 0;
			double ds = 0.0;

			DateTimeFormatInfo dtf = DateTimeFormatInfo.GetInstance(formatProvider);
			NumberFormatInfo nfi = NumberFormatInfo.GetInstance(formatProvider);
			bool negative = false;

			// Only one leading sign is removed; the stored flag negates the finished value in each
			// branch, so "-1:30" gives minus 1 hour 30 minutes.
			if (s.StartsWith(nfi.NegativeSign))
			{
				negative = true;
				s = s.Substring(nfi.NegativeSign.Length);
				s = s.Trim();
			}
			else if (s.StartsWith(nfi.PositiveSign))
			{
				s = s.Substring(nfi.PositiveSign.Length);
				s = s.Trim();
			}
			// Tokens are split on the culture's time separator; the number of tokens decides the
			// layout: [d.]hh:mm, [d.]hh:mm:ss or d:hh:mm:ss. Example: "1.02:30" gives 2 tokens and
			// reads as 1 day, 2 hours and 30 minutes.
			string[] tokens = s.Split(new string[] { dtf.TimeSeparator }, StringSplitOptions.None);
			if (tokens.Length == 0)
				return false;
			else if (tokens.Length == 1)
			{
				// <days>

				if (DoubleParser.TryParseFormPercent(tokens[0], NumberStyles.Any, formatProvider, out d))
				{
					if (negative)
						d = -d;

					result = TimeSpan.FromDays(d);
					return true;
				}
				else
				{
					return false;
				}
			}
			else if (tokens.Length == 2)
			{
				// <hh>:<mm> or <d>.<hh>:<mm>

				string[] tk = tokens[0].Split('.');
				// A '.' before the first separator splits off a leading count, and without it the
				// first token fills only m.
				if (tk.Length == 2)
				{
					if (!int.TryParse(tk[0], out h) || !int.TryParse(tk[1], out m))
						return false;
				}
				else if (tk.Length == 1)
				{
					if (!int.TryParse(tk[0], out m))
						return false;
				}
				else
				{
					return false;
				}

				if (!int.TryParse(tokens[1], out sec))
					return false;

				// The four-int constructor takes days, hours, minutes and seconds, so h, m and sec
				// land in days, hours and minutes. "02:30" gives 2 hours 30 minutes, and "1.02:30"
				// gives 1 day 2 hours 30 minutes.
				result = new TimeSpan(h, m, sec, 0);

				if (negative)
					result = result.Negate();

				return true;
			}
			else if (tokens.Length == 3)
			{
				// <hh>:<mm>:<s.fff> or <d>.<hh>:<mm>:<s.fff>

				string[] tk = tokens[0].Split('.');
				if (tk.Length == 2)
				{
					if (!int.TryParse(tk[0], out h) || !int.TryParse(tk[1], out m))
						return false;
				}
				else if (tk.Length == 1)
				{
					if (!int.TryParse(tk[0], out m))
						return false;
				}
				else
				{
					return false;
				}

				if (!int.TryParse(tokens[1], out sec))
					return false;

				// The third token holds seconds with an optional fraction, read as a double; for
				// example "1.02:30:15.5" adds 15.5 seconds to 1 day 2 hours 30 minutes.
				if (!DoubleParser.TryParseFormPercent(tokens[2], NumberStyles.Any, formatProvider, out ds))
					return false;

				try
				{
					TimeSpan r = new TimeSpan(h, m, sec, 0);
					// Seconds become ticks by scaling: 15.5 * 10,000,000 = 155,000,000 ticks, and
					// any sub-tick remainder is truncated by the cast.
					result = r.Add(TimeSpan.FromTicks((long)(ds * TimeSpan.TicksPerSecond)));
				}
				catch (OverflowException)
				{
					// An OverflowException from Add, when the sum passes the TimeSpan range,
					// becomes a false result.
					return false;
				}

				if (negative)
					result = result.Negate();

				return true;
			}
			else if (tokens.Length == 4)
			{
				// <d>:<hh>:<mm>:<s.fff>

				// Parse
				if (!int.TryParse(tokens[0], out h))
					return false;

				if (!int.TryParse(tokens[1], out m))
					return false;

				if (!int.TryParse(tokens[2], out sec))
					return false;

				if (!DoubleParser.TryParseFormPercent(tokens[3], NumberStyles.Any, formatProvider, out ds))
					return false;

				// Assign
				try
				{
					TimeSpan r = new TimeSpan(h, m, sec, 0);
					result = r.Add(TimeSpan.FromTicks((long)(ds * TimeSpan.TicksPerSecond)));
				}
				catch (OverflowException)
				{
					return false;
				}

				if (negative)
					result = result.Negate();

				return true;
			}
			else
			{
				// invalid TimeSpan string for parsing
				return false;
			}
		}

		public static string ToString(TimeSpan value, string format)
		{
			return ToString(value, format, CultureInfo.CurrentCulture);
		}

		public static string ToString(TimeSpan value, string format, IFormatProvider formatProvider)
		{
			// Every one-character format, "c" included, is replaced by "0", prefixed with the
			// quoted negative sign for negative values. Because '0' has no case in FormatTimeSpan,
			// the output is the literal text "0" or "-0".
			if (string.IsNullOrEmpty(format))
				format = "c";

			if (format.Length == 1)
			{
				NumberFormatInfo nfi2 = NumberFormatInfo.GetInstance(formatProvider);
				format = "0";
				if (value.Ticks < 0)
					format = @"""" + nfi2.NegativeSign + @""""+ format;
			}

			return FormatTimeSpan(value, format, formatProvider, true);
		}

		// format strings
		// s - second - S[0-59]
		// m - minute - m[0-59]
		// h - hour - h[0-23]
		// d - day - d[0-365]
		// f - 0.xxxxxx
		// F - fraction, but remove trailing zeroes
		// % - once
		// [ - literal start
		// ] - literal end
		// " - enclosed in quotes - literal display
		// ' - enclosed in single quote - literal display
		// \ - escaping - literal display
		private static string FormatTimeSpan(TimeSpan value, string format, IFormatProvider formatProvider, bool useDisplay)
		{
			DateTimeFormatInfo dtfi = DateTimeFormatInfo.GetInstance(formatProvider);

			// days 
			long nSeconds = value.Ticks % TimeSpan.TicksPerDay;
			// nSeconds holds the ticks within the current day, made non-negative, so hours,
			// minutes, seconds and fraction are magnitudes, while days and the *Left totals keep
			// the sign. For -1.5 hours (-54,000,000,000 ticks) this gives hours 1, minutes 30,
			// days 0, hoursLeft -1 and minutesLeft -90.
			if (value.Ticks < 0)
			{
				nSeconds = -nSeconds;
			}

			int days = (int)(value.Ticks / TimeSpan.TicksPerDay);
			int hours = (int)((nSeconds / TimeSpan.TicksPerHour)) % 24;
			// The *Left values are whole totals in one unit, truncated toward zero, and are used
			// by [h], [m], [s] and %h.
			int hoursLeft = (int)(value.Ticks / TimeSpan.TicksPerHour);
			int minutes = (int)((nSeconds / TimeSpan.TicksPerMinute)) % 60;
			int minutesLeft = (int)(value.Ticks / TimeSpan.TicksPerMinute);
			int secondsLeft = (int)(value.Ticks / TimeSpan.TicksPerSecond);
			int seconds = (int)((nSeconds / TimeSpan.TicksPerSecond)) % 60;
			long fraction = nSeconds % TimeSpan.TicksPerSecond;

			// Once a total ([h], [m] or [s]) or %h has been written, any further total throws
			// FormatException, so "[h]:[m]" is rejected.
			bool hoursFormatted = false;
			int i = 0;
			StringBuilder result = new StringBuilder(16);

			while (i < format.Length)
			{
				char ch = format[i];
				int tokLen = 0;

				switch (ch)
				{
					case ':':
						// Every call here passes useDisplay as true, including the recursive call
						// for '%'.
						if (useDisplay)
						{
							result.Append(dtfi.TimeSeparator);
							tokLen = 1;
						}
						break;
					case '.':
						// . is not part of display format, it is shown only if it is present in the format
						if (useDisplay)
						{
							bool isDecimal = false;
							int nextChar = NextCharPosition(format, i);
							// A '%' right after the dot is skipped when peeking, so ".%f" also
							// gets the culture decimal separator; the "%f" that follows is
							// formatted on the next pass.
							if (nextChar == '%')
							{
								nextChar = NextCharPosition(format, i + 1);
							}
							if (nextChar >= 0)
							{
								char ch2 = (char)nextChar; // chr
								if (ch2 == 'f' || ch2 == 'F')
								{
									NumberFormatInfo nfi = NumberFormatInfo.GetInstance(formatProvider);
									result.Append(nfi.NumberDecimalSeparator);
									tokLen = 1;
									isDecimal = true;
								}
							}
							if (!isDecimal)
							{
								result.Append(ch);
								tokLen = 1;
							}
						}
						break;
					case 'm':
						// A run of one letter writes the value unpadded and a run of two pads it
						// to two digits; "mmm" throws.
						tokLen = ZeroPad(format, i, ch);
						if (tokLen > 2)
							throw new FormatException();

						ProcessDisplay(result, minutes, tokLen, formatProvider);
						break;
					case 's':
						tokLen = ZeroPad(format, i, ch);
						if (tokLen > 2)
							throw new FormatException();

						ProcessDisplay(result, seconds, tokLen, formatProvider);
						break;
					case '\\':
						{
							// A backslash writes the next character as is and consumes both
							// characters; a trailing backslash throws.
							int nextChar = NextCharPosition(format, i);
							if (nextChar < 0)
								throw new FormatException();

							result.Append((char)nextChar);
							tokLen = 2;
						}
						break;
					case 'd':
						tokLen = ZeroPad(format, i, ch);
						if (tokLen > 8)
							throw new FormatException();

						// Up to eight d's set a minimum width that longer values still pass, so
						// days -3 with "dd" gives "-03".
						ProcessDisplay(result, days, tokLen, formatProvider, true);
						break;
					case 'f':
						tokLen = ZeroPad(format, i, ch);
						if (tokLen > 7)
							throw new FormatException();

						// The run length picks how many leading digits of the seven-digit tick
						// fraction are kept. For 1,234,567 ticks and "fff": 1,234,567 / 10^4 =
						// 123.4567, truncated to 123, giving "123".
						long tmp = (long)(fraction / Math.Pow(10, (7 - tokLen)));
						result.Append(tmp.ToString(fractions[tokLen - 1], formatProvider));
						break;
					case 'h':
						tokLen = ZeroPad(format, i, ch);
						if (tokLen > 2)
							throw new FormatException();

						ProcessDisplay(result, hours, tokLen, formatProvider);
						break;
					case '"':
					case '\'':
						{
							StringBuilder literal = new StringBuilder();

							// ParseQuoteString returns the count of characters from the opening to
							// the closing quote inclusive, which becomes the step.
							tokLen = ParseQuoteString(format, i, literal);
							result.Append(literal);
						}
						break;
					case '%':
						int tmpNext = NextCharPosition(format, i);
						// Only "%h" writes total hours (unpadded) and counts as a total; any other
						// "%x" formats the single character x by recursion, as "%m" gives minutes.
						// "%%" or a trailing '%' throws.
						if (tmpNext < 0 || tmpNext == '%')
							throw new FormatException();

						char chPercent = (char)tmpNext;
						if (chPercent == 'h')
						{
							if (hoursFormatted)
								throw new FormatException();

							ProcessDisplay(result, hoursLeft, 1, formatProvider);
							hoursFormatted = true;
						}
						else
						{
							result.Append(FormatTimeSpan(value, chPercent.ToString(), formatProvider, useDisplay));
						}
						tokLen = 2;
						break;
					case '[':
						{
							int tmpNext2 = NextCharPosition(format, i);
							if (tmpNext2 < 0)
								throw new FormatException();

							char ch2 = (char)tmpNext2;
							if (ch2 == 'h')
							{
								// ZeroPad starts at the letter after '[', so it returns the letter
								// run alone; for "[hh]" with 30 total hours that gives tokLen 2,
								// output "30", and four characters consumed.
								tokLen = ZeroPad(format, i + 1, ch2);
								if (hoursFormatted || tokLen > 8)
									throw new FormatException();

								ProcessDisplay(result, hoursLeft, tokLen, formatProvider, true);
								hoursFormatted = true;
							}
							else if (ch2 == 'm')
							{
								tokLen = ZeroPad(format, i + 1, ch2);
								if (hoursFormatted || tokLen > 8)
									throw new FormatException();

								ProcessDisplay(result, minutesLeft, tokLen, formatProvider, true);
								hoursFormatted = true;
							}
							else if (ch2 == 's')
							{
								tokLen = ZeroPad(format, i + 1, ch2);
								if (hoursFormatted || tokLen > 8)
									throw new FormatException();

								ProcessDisplay(result, secondsLeft, tokLen, formatProvider, true);
								hoursFormatted = true;
							}
							else
							{
								throw new FormatException();
							}
							ch2 = (char)NextCharPosition(format, i + tokLen);
							if (ch2 != ']')
								throw new FormatException();

							tokLen += 2;
						}
						break;
					case 'F':
						// It's like 'f', but trims all zeroes on the end
						tokLen = ZeroPad(format, i, ch);
						if (tokLen > 7)
							throw new FormatException();

						// For "FFF" and 1,200,000 ticks, 1,200,000 / 10^4 = 120, which trims to 12
						// with two digits, giving "12". An all-zero fraction writes nothing.
						long tmp2 = (long)(fraction / Math.Pow(10, (7 - tokLen)));
						int digits = tokLen;

						// Remove trailing zeroes
						while(digits > 0)
						{
							if (tmp2 % 10 != 0)
								break;

							tmp2 = tmp2 / 10;
							digits--;
						}

						// Only put them into the result if after removing them we still have some remaining
						if (digits > 0)
							result.Append(tmp2.ToString(fractions[digits - 1], formatProvider));
						break;
				}

				// If we still haven't found what the tokLen should be
				if (tokLen == 0)
				{
					result.Append(ch);
					tokLen = 1;
				}
			
				i += tokLen;
			}

			return result.ToString();
		}

		/// <summary>
		/// Returns the next character as an int, or -1 at the end, so callers can test for the end
		/// and compare with character literals.
		/// </summary>
		private static int NextCharPosition(string format, int index)
		{
			if (index + 1 < format.Length)
				return format[index + 1];

			return -1;
		}

		/// <summary>
		/// Returns the length of the run of ch starting at index; for "hh:" at 0 it returns 2.
		/// </summary>
		private static int ZeroPad(string format, int index, char ch)
		{
			int len = format.Length;
			int offset;
			for (offset = index + 1; offset < len && format[offset] == ch; offset++)
			{
			}

			return offset - index;
		}

		private static int ParseQuoteString(string format, int index, StringBuilder literal)
		{
			int len = format.Length;
			int startPosition = index;
			// The opening character, single or double quote, is the only one that can close the
			// literal, and a backslash inside copies the next character as is.
			char quotationMark = format[index++];
			bool closingQuotation = false;

			while (index < len)
			{
				char ch1 = format[index++];
				if (ch1 == quotationMark)
				{
					closingQuotation = true;
					break;
				}
				if (ch1 == '\\')
				{
					if (index >= len)
						throw new FormatException();

					literal.Append(format[index++]);
				}
				else
				{
					literal.Append(ch1);
				}
			}

			if (closingQuotation)
				return index - startPosition;

			throw new FormatException();
		}

		private static void ProcessDisplay(StringBuilder sb, int time, int maxDigits, IFormatProvider formatProvider)
		{
			ProcessDisplay(sb, time, maxDigits, formatProvider, false);
		}

		/// <summary>
		/// Without allowMoreDigits the width is capped at two; the "0"-repeated custom format sets
		/// a minimum width only, so 5 gives "05" and 123 with "00" gives "123".
		/// </summary>
		private static void ProcessDisplay(StringBuilder sb, int time, int maxDigits, IFormatProvider formatProvider, bool allowMoreDigits)
		{
			if (!allowMoreDigits)
			{
				if (maxDigits > 2)
					maxDigits = 2;
			}
			
			string timeDigits = new string('0', maxDigits);
			sb.Append(time.ToString(timeDigits, formatProvider));
		}
	}
}
