/*
 * Parses date text with DateTime.TryParse, then rejects input whose whole text has a year-slash or
 * day-dash-year shape; it also provides weekend and weekday tests.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet
{
	internal static class DateTimeUtilities
	{
		public static bool TryParse(string s, DateTimeStyles style, IFormatProvider provider, out DateTime result)
		{
			// When the filter rejects the text, false is returned, but result still holds the
			// parsed value.
			return DateTime.TryParse(s, provider, style, out result) && acceptParsedString(s, provider);
		}

		static bool acceptParsedString(string s, IFormatProvider provider)
		{
			// Only a match spanning the whole string rejects it; for example, "2024/5" has length
			// 6 and the match has length 6.
			Match match = invalidValueRegex.Match(s);

			if (match.Success)
			{
				if (match.Length == s.Length)
				{
					return false;
				}
			}

			// Providers that are not a CultureInfo skip this second check.
			if (provider is CultureInfo ci)
			{
				if (ci.DateTimeFormat.DateSeparator != "/")
				{
					match = otherInvalidValueRegex.Match(s);

					if (match.Success && match.Length == s.Length)
					{
						return false;
					}
				}
			}

			return true;
		}

		public static bool IsWeekend(this DateTime date) => date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;

		public static bool IsWeekday(this DateTime date) => date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;


		static Regex invalidValueRegex = new Regex(@"\d{3,4}/\d{1,2}/?(\d{3,4})?", RegexOptions.Compiled);
		static Regex otherInvalidValueRegex = new Regex(@"\d{1,2}-\d{3,4}/?/?(\d{3,4})?", RegexOptions.Compiled);
	}
}
