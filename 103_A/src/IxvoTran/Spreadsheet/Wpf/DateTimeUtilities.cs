using IxvoTran.Common;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Custom DateTimeUtilities static class for proper parsing of dates.
    /// </summary>
    static class DateTimeUtilities
    {
        /// <summary>
        /// Matches a string made only of digits with optional surrounding whitespace, such as "
        /// 2024 ", which DateTime.TryParse would otherwise accept as a date.
        /// </summary>
        private static Regex _yearIsNumberOnlyRegex = new Regex($@"^\s*\d+\s*$", RegexOptions.Compiled);

        /// <summary>
        /// Matches a leading day-month-year with a three-letter month, such as "12-Mar-24 ",
        /// followed by at least one whitespace character.
        /// </summary>
        private static Regex _amPmRegex = new Regex($@"^\s*\d+-[A-Za-z]{{3}}-\d+\s+", RegexOptions.Compiled);


        /// <summary>
        /// Custom DateTime.TryParse method with parameters DateTimeStyles, IFormatProvider instead of IFormatProvider, DateTimeStyles
        /// </summary>
        /// <param name="s">string representation of Datetime</param>
        /// <param name="style">DateTimeStyle</param>
        /// <param name="provider">IFormatProvider</param>
        /// <param name="result">Resulting DateTime</param>
        /// <returns>true if the DateTimeUtilities.TryParse method is successful;otherwise, false.</returns>
        public static bool TryParse(string s, DateTimeStyles style, IFormatProvider provider, out DateTime result)
        {
            // Both checks must pass: the framework parse decides the value, and the extra check
            // rejects inputs that parse but should stay text, so a bare number typed into a cell
            // is not turned into a date.
            return DateTime.TryParse(s, provider, style, out result) && ContainsOnlyOneOrNoNumericSegmentBesidesTheTime(s, provider);
        }

        /// <summary>
        /// Returns false for inputs that DateTime.TryParse accepts but that should not count as
        /// dates; true means no rule rejected the string.
        /// </summary>
        private static bool ContainsOnlyOneOrNoNumericSegmentBesidesTheTime(string str, IFormatProvider formatProvider)
        {
            // Matches a string that consists of a single number only
            Match match = _yearIsNumberOnlyRegex.Match(str);
            // The regex is anchored at both ends, so a successful match already covers the whole
            // string; the length comparison below always holds when it succeeds.
            if (match.Success)
            {
                // If the whole string is a single number, it is not treated as a date.
                bool containsNoTimePart = match.Length == str.Length;
                if (containsNoTimePart)
                {
                    // A lone number such as "5" or "2024" is rejected even though the framework
                    // parses it as a date.
                    return false;
                }
            }

            // Check for the day-month-year form with a textual month when the date separator is not a slash
            if (formatProvider is CultureInfo culture && culture.DateTimeFormat.DateSeparator != "/")
            {
                // The pattern requires trailing whitespace, so a full match means the string ends
                // right after the date part with nothing following it.
                match = _amPmRegex.Match(str);
                // Only a match spanning the whole string rejects it; text after the whitespace,
                // such as a time, lets the string through.
                if (match.Success && match.Length == str.Length)
                {
                    return false;
                }
            }

            // Anything not caught above is accepted, including the empty string if the framework
            // parse had already succeeded.
            return true;
        }

        /// <summary>
        /// Returns true if the Datetime's day of week is SATURDAY or SUNDAY.
        /// </summary>
        /// <param name="date">The date to check</param>
        /// <returns>true or false</returns>
        public static bool IsWeekend(this DateTime date)
        {
            // Saturday and Sunday are fixed here and do not depend on the culture's week
            // definition.
            return (date.DayOfWeek == DayOfWeek.Saturday) ||
                   (date.DayOfWeek == DayOfWeek.Sunday);
        }

        /// <summary>
        /// Returns true if the Datetime's day of week is not a SATURDAY or SUNDAY.
        /// </summary>
        /// <param name="date">The date to check.</param>
        /// <returns>true or false.</returns>
        public static bool IsWeekday(this DateTime date)
        {
            // Any day that is not Saturday or Sunday, so Monday through Friday.
            return !date.IsWeekend();
        }
    }
}
