/*
 * Parses date text with the framework parser, then rejects some texts it would accept if they
 * match either of two fixed patterns in full; also offers weekend and workday tests.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace A
{
    internal static class DateTimeHelper
    {
        /// <summary>
        /// Both patterns are compiled once and shared by every call.
        /// </summary>
        private static Regex fullPattern = new Regex(ERZ.U(20897), RegexOptions.Compiled);

        private static Regex separatorPattern = new Regex(ERZ.U(20938), RegexOptions.Compiled);

        /// <summary>
        /// Returns true only when both DateTime.TryParse and IsAcceptedDateText succeed. On a
        /// rejection, result still holds the parsed value, so callers must check the return value.
        /// Null text fails inside TryParse before any pattern runs.
        /// </summary>
        public static bool TryParse(string text, DateTimeStyles styles, IFormatProvider provider, out DateTime result)
        {
            if (DateTime.TryParse(text, provider, styles, out result))
            {
                return IsAcceptedDateText(text, provider);
            }

            return false;
        }

        private static bool IsAcceptedDateText(string text, IFormatProvider provider)
        {
            var match = fullPattern.Match(text);
            // A match as long as the text must start at index zero and cover all of it; partial
            // matches do not reject.
            if (match.Success)
            {
                if (match.Length == text.Length)
                {
                    return false;
                }
            }

            var cultureInfo = provider as CultureInfo;
            // Only a CultureInfo provider gets the separator check; any other provider skips it.
            if (cultureInfo != null)
            {
                if (cultureInfo.DateTimeFormat.DateSeparator != ERZ.U(2936))
                {
                    match = separatorPattern.Match(text);
                    if (match.Success)
                    {
                        if (match.Length == text.Length)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Saturday and Sunday form the weekend regardless of culture; IsWorkday is its exact
        /// complement.
        /// </summary>
        public static bool IsWeekend(this DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
        }

        public static bool IsWorkday(this DateTime date)
        {
            return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
        }
    }
}
