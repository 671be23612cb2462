/*
 * Provides tolerance-based double comparisons and the parser that turns cell text into typed
 * spreadsheet values. Parse maps null or empty input to Blank and otherwise calls ParseValue.
 * ParseValue tries, in order: percent, plain number, currency under the invariant culture with a
 * replaced symbol, locale currency, time span, then date; it returns null if none matches. Parse
 * then tries a boolean and finally wraps the input as Text, so Parse never returns null.
 */
using System;
using static IxvoTran.Spreadsheet.Wpf.Expressions.HiddenStrings;
using System.Globalization;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    static class Util
    {
        /// <summary>
        /// Uses an absolute threshold that does not scale with magnitude, unlike AreClose.
        /// </summary>
        public static bool IsZero(Number value)
        {
            return System.Math.Abs(value.Value) < 1.1102230246251567e-15;
        }

        public static bool IsZero(double value)
        {
            return System.Math.Abs(value) < 1.1102230246251567e-15;
        }

        public static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
                return true;

            // The tolerance grows with the operands' magnitudes, and the added 10 keeps it above
            // zero near 0. Exact equality is checked first, so equal infinities count as close.
            double eps = (System.Math.Abs(value1) + System.Math.Abs(value2) + 10.0) * 1.1102230246251568e-16;
            double delta = value1 - value2;
            return (-eps < delta) && (eps > delta);
        }

        public static bool GreaterThan(double value1, double value2)
        {
            return (value1 > value2) && (AreClose(value1, value2) == false);
        }

        public static bool GreaterThanOrClose(double value1, double value2)
        {
            // The expression !(value1 <= value2) is also true when either value is NaN; the same
            // holds for LessThanOrClose.
            return !(value1 <= value2) || AreClose(value1, value2);
        }

        public static bool LessThan(double value1, double value2)
        {
            return (value1 < value2) && (AreClose(value1, value2) == false);
        }

        public static bool LessThanOrClose(double value1, double value2)
        {
            return !(value1 >= value2) || AreClose(value1, value2);
        }
    }

    /// <summary>
    /// Parses value expressions.
    /// </summary>
    static class ValueParser
    {
        /// <summary>
        /// InvariantCulture is read-only, so it must be cloned before its currency symbol can be
        /// replaced.
        /// </summary>
        static CultureInfo uncultured;

        static ValueParser()
        {
            uncultured = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            uncultured.NumberFormat.CurrencySymbol = _("ksnCPGF");
        }

        /// <summary>
        /// Returns Error.Value for null input and null when no form matches; a null locale means
        /// the current culture.
        /// </summary>
        public static Base ParseValue(string input, CultureInfo locale)
        {
            if (input == null)
                return Error.Value;

            if (locale == null)
                locale = CultureInfo.CurrentCulture;

            double number;

            // Try parsing input as a percentage, because
            // it always have the percent symbol at end.
            // Expression parser converts percentage to a double,
            // therefore if we can extract a double it's a percentage
            NumberFormatInfo numberFormat = NumberFormatInfo.GetInstance(locale);
            // Strips the locale's percent symbol and parses the rest loosely, so 12.5% in the
            // invariant culture becomes Percent(0.125).
            if (input.EndsWith(numberFormat.PercentSymbol) &&
                double.TryParse(input.Substring(0,
                        input.Length - numberFormat.PercentSymbol.Length),
                        NumberStyles.Any, locale, out number))
            {
                return new Percent(number / 100);
            }

            // Currency symbols are not allowed here, so currency text falls through to the checks
            // below.
            if (NumberUtilities.TryParseDouble(input,
                NumberStyles.AllowLeadingWhite |
                NumberStyles.AllowTrailingWhite |
                NumberStyles.AllowLeadingSign |
                NumberStyles.AllowDecimalPoint |
                NumberStyles.AllowThousands |
                NumberStyles.AllowExponent, locale, out number))
            {
                return new Number(number);
            }

            // Applies only when the locale is the invariant culture instance and the input starts
            // with a looked-up prefix; the text is then parsed with the altered culture.
            if (input.StartsWith(_("ksnCPGH")) &&
                locale == CultureInfo.InvariantCulture &&
                NumberUtilities.TryParseDouble(input,
                        NumberStyles.Currency, uncultured, out number))
            {
                return new Currency(number);
            }

            if (NumberUtilities.TryParseDouble(input,
                NumberStyles.Currency, locale, out number))
            {
                return new Currency(number);
            }

            TimeSpan time;
            if (TimeSpanUtilities.TryParse(input, locale, out time))
                return new Time(time);

            DateTime dateTime;
            if (DateTimeUtilities.TryParse(input,
                DateTimeStyles.AllowLeadingWhite |
                DateTimeStyles.AllowTrailingWhite |
                DateTimeStyles.AllowInnerWhite |
                DateTimeStyles.NoCurrentDateDefault, locale, out dateTime))
            {
                // NoCurrentDateDefault keeps time-only input from taking today's date, and any
                // result on DateTime.MinValue's day is returned as a Time.
                if (dateTime.Date == DateTime.MinValue)
                    return new Time(dateTime.TimeOfDay);
                return new Date(dateTime);
            }
            return null;
        }

        public static Base Parse(string input, CultureInfo locale)
        {
            if (string.IsNullOrEmpty(input))
                return Blank.Instance;

            Base result = ValueParser.ParseValue(input, locale);
            if (result != null)
                return result;

            bool logicalValue;
            // Tries bool.TryParse on the lowercased text; anything still unmatched is kept as
            // Text.
            if (bool.TryParse(input.ToLowerInvariant(), out logicalValue))
                return new Logical(logicalValue);

            return new Text(input);
        }
    }
}
