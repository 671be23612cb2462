namespace Drarotro.Look.BusinessProcesses.Extensions
{
    using System;

    /// <summary>
    /// This class provides access to extension methods for System.DateTime.
    /// </summary>
    public static class DateTimeExtension
    {
        /// <summary>
        /// Convenience method for checking if a date is greater than another date.
        /// </summary>
        /// <param name="aDate1">First date</param>
        /// <param name="aDate2">Second date</param>
        /// <returns>True if the first date is greater than the second date</returns>
        public static bool IsGreaterThan(this DateTime aDate1, DateTime aDate2)
        {
            // DateTime.CompareTo looks only at ticks, so two values with different Kind (local vs
            // UTC) can compare as equal or ordered by their raw clock values.
            return aDate1.CompareTo(aDate2) > 0;
        }

        /// <summary>
        /// Convenience method for checking if a date is less than another date.
        /// </summary>
        /// <param name="aDate1">First date</param>
        /// <param name="aDate2">Second date</param>
        /// <returns>True if the first date is less than the second date</returns>
        public static bool IsLessThan(this DateTime aDate1, DateTime aDate2)
        {
            return aDate1.CompareTo(aDate2) < 0;
        }

        /// <summary>
        /// Convenience method for checking if a date is equal to another date.
        /// </summary>
        /// <param name="aDate1">First date</param>
        /// <param name="aDate2">Second date</param>
        /// <returns>True if the first date is equal to the second date</returns>
        public static bool IsEqual(this DateTime aDate1, DateTime aDate2)
        {
            // Equality is exact to the tick, so dates that differ only in time of day are not
            // equal.
            return aDate1.CompareTo(aDate2) == 0;
        }

        /// <summary>
        /// Parses a date string, returning DateTime.MinValue if it cannot be parsed.
        /// </summary>
        /// <param name="date">The text to parse</param>
        public static DateTime TryParse(string date)
        {
            DateTime dateTime;
            // The return value is ignored on purpose: on failure the out value is set to
            // DateTime.MinValue, so null, empty or malformed text all yield MinValue. Parsing uses
            // the current culture, so the same text can parse differently on other machines.
            DateTime.TryParse(date, out dateTime);
            return dateTime;
        }
    }
}
