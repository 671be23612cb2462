/*
 * Parses date text with DateTime.TryParse and then refuses any input whose whole text matches one
 * of two compiled regular expressions. The second expression is consulted only when the provider
 * is a CultureInfo whose date separator differs from a fixed string. The class also adds weekend
 * and weekday tests to DateTime.
 */
namespace A
{
    using System;
    using System.Globalization;

    internal static class DateTimeHelper
    {
        /// <summary>
        /// Both patterns are built once, when the class is first used, and shared by every call;
        /// RegexOptions.Compiled trades startup time for faster matching.
        /// </summary>
        private static System.Text.RegularExpressions.Regex crtDatePattern = new System.Text.RegularExpressions.Regex(
            AMV.K(17964), System.Text.RegularExpressions.RegexOptions.Compiled);

        private static System.Text.RegularExpressions.Regex customDatePattern = new System.Text.RegularExpressions.Regex(
            AMV.K(18005), System.Text.RegularExpressions.RegexOptions.Compiled);

        // DateTime.Parse might "fix" invalid dates.
        // This method solves this problem.
        public static bool TryParseStrict(string input, DateTimeStyles styles, IFormatProvider provider, out DateTime result)
        {
            if (DateTime.TryParse(input, provider, styles, out result))
            {
                // On this path result already holds the parsed value, so a false return from the
                // check below still leaves result filled in.
                return DateTimeHelper.IsNotAdjusted(input, provider);
            }

            return false;
        }

        // This method makes sure DateTime.Parse did not fix the input.
        private static bool IsNotAdjusted(string input, IFormatProvider provider)
        {
            var match = DateTimeHelper.crtDatePattern.Match(input);

            if (match.Success)
            {
                // A match counts only when its length equals the input length, so the pattern must
                // span the whole string; a partial match inside longer text is ignored and does
                // not reject the input.
                if (match.Length == input.Length)
                {
                    return false;
                }
            }

            CultureInfo culture = provider as CultureInfo;
            if (culture != null)
            {
                // Providers that are not a CultureInfo skip this second check entirely, and so
                // does a culture whose separator equals the fixed string.
                if (culture.DateTimeFormat.DateSeparator != AMV.K(3259))
                {
                    match = DateTimeHelper.customDatePattern.Match(input);

                    if (match.Success)
                    {
                        if (match.Length == input.Length)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public static bool IsWeekend(this DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
        }

        public static bool IsWeekday(this DateTime date)
        {
            return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
        }
    }
}
