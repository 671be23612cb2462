/*
 * Turns a cell value and a format string into display text for a given culture. Format is the
 * entry point. It unwraps MLH values and picks a ';' section by sign. It then sends the value to
 * FormatDate, FormatTime or FormatNumber, and falls back to IFormattable or ToString. FormatNumber
 * handles currency tokens, '?' placeholders and fractions, using ToFraction and
 * GreatestCommonDivisor. AE uses the same regexes to infer a value type from a format, and all
 * regexes are static fields built once and shared by every call.
 */
using System;
using System.Linq;

namespace A {
    internal static class CellDisplayFormatter {
        /// <summary>
        /// Each regex is built once from a WSH.I string and shared by all calls, and .NET Regex
        /// instances support matching from several threads. QuoteLiterals uses literalRegexA only
        /// after checking that the format contains WSH.I(3135), the same string the pattern is
        /// built from.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex literalRegexA = new System.Text.RegularExpressions.Regex(WSH.I(3135));
        /// <summary>
        /// Used like literalRegexA, but guarded by a Contains check on its own pattern string
        /// WSH.I(23104).
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex literalRegexB = new System.Text.RegularExpressions.Regex(WSH.I(23104));
        /// <summary>
        /// Applied in Format before the ';' split, so QuoteMatch wraps its matches whatever section
        /// they end up in.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex sectionLiteralRegex = new System.Text.RegularExpressions.Regex(WSH.I(1545));
        /// <summary>
        /// Case-insensitive. It decides date routing in Format and in AE, and in both places a
        /// currency match overrides it.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex datePartRegex = new System.Text.RegularExpressions.Regex(WSH.I(20033), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        /// <summary>
        /// In Format, a match makes default formatting of a plain number use the short date plus
        /// short time patterns.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex dateTimeRegex = new System.Text.RegularExpressions.Regex(WSH.I(23121), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        private static readonly System.Text.RegularExpressions.Regex dateLiteralRegex = new System.Text.RegularExpressions.Regex(WSH.I(23202));
        /// <summary>
        /// lowerCaseRegex and upperCaseRegex run in that order in FormatDate, and their matches are
        /// folded to invariant case.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex lowerCaseRegex = new System.Text.RegularExpressions.Regex(WSH.I(23245));
        private static readonly System.Text.RegularExpressions.Regex upperCaseRegex = new System.Text.RegularExpressions.Regex(WSH.I(23350), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        /// <summary>
        /// Its match text becomes the numeric format string for the millisecond count in
        /// DateFormatState.FormatMilliseconds.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex millisecondRegex = new System.Text.RegularExpressions.Regex(WSH.I(23548), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        private static readonly System.Text.RegularExpressions.Regex timePartRegex = new System.Text.RegularExpressions.Regex(WSH.I(23627), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        /// <summary>
        /// In FormatDate, firstDateTokenRegex runs before secondDateTokenRegex, and each match
        /// becomes a fixed string.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex secondDateTokenRegex = new System.Text.RegularExpressions.Regex(WSH.I(23803));
        private static readonly System.Text.RegularExpressions.Regex firstDateTokenRegex = new System.Text.RegularExpressions.Regex(WSH.I(23878));
        /// <summary>
        /// Used by AE to classify formats and by FormatNumber to rewrite digits in '?' output and
        /// in fraction parts.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex numberRegex = new System.Text.RegularExpressions.Regex(WSH.I(23965));
        private static readonly System.Text.RegularExpressions.Regex secondNumberRegex = new System.Text.RegularExpressions.Regex(WSH.I(24002));
        /// <summary>
        /// numeratorRegex and denominatorRegex supply the format strings for the fraction parts.
        /// The length of the denominator match also caps the denominator in ToFraction.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex numeratorRegex = new System.Text.RegularExpressions.Regex(WSH.I(24059));
        private static readonly System.Text.RegularExpressions.Regex denominatorRegex = new System.Text.RegularExpressions.Regex(WSH.I(24076));
        /// <summary>
        /// Rewrites matches in the Text '@' path, the Numeric '@' path and at the end of
        /// FormatNumber.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex placeholderRegex = new System.Text.RegularExpressions.Regex(WSH.I(24095));
        /// <summary>
        /// IgnorePatternWhitespace makes whitespace in the pattern text insignificant. A match
        /// marks the format as currency: it blocks date and time routing and turns on token
        /// rewriting in FormatNumber.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex currencyRegex = new System.Text.RegularExpressions.Regex(WSH.I(2579), System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Calls the four-argument overload with defaultFormat false, so the chosen section's
        /// format is applied rather than the type's default.
        /// </summary>
        public static string Format(object value, string format, System.Globalization.CultureInfo culture) {
            return CellDisplayFormatter.Format(value, format, culture, false);
        }

        /// <summary>
        /// With defaultFormat true, a section is still picked, but a null format goes downstream so
        /// Date, Time and Number use their own default ToString, and a negative value keeps its
        /// sign. Any exception inside the try is swallowed and the value's ToString is returned
        /// instead.
        /// </summary>
        public static string Format(object value, string format, System.Globalization.CultureInfo culture, bool defaultFormat) {
            if (null == value) return string.Empty;
            // Only the top-left element of an MLH value is shown, and the recursion applies the
            // same format and flags to it.
            if (value is MLH) return CellDisplayFormatter.Format(((MLH)value).Value[0, 0], format, culture, defaultFormat);
            
            try {
                if (!string.IsNullOrEmpty(format)) {
                    // WSH.I(1576) is removed from the whole format before the split, so no section
                    // or formatter ever sees it.
                    format = format.Replace(WSH.I(1576), "");
                    format = CellDisplayFormatter.QuoteMatches(CellDisplayFormatter.sectionLiteralRegex, format);
                    // A format equal to WSH.I(13641), ignoring case, gives the value's own culture
                    // formatting with a null format string.
                    if (format.ToLowerInvariant() == WSH.I(13641) && value is System.IFormattable) return ((System.IFormattable)value).ToString((string)null, culture);
                    // Up to four sections are read: [1] for negatives, [2] for zero, [3] for text,
                    // and [0] otherwise. Any further sections are ignored.
                    string[] sections = format.Split(';');
                    bool hasSections = sections.Length > 1;
                    if (value is IxvoTran.Spreadsheet.Wpf.Expressions.Text) {
                        // Text is formatted here only when the format has the WSH.I(3226) token;
                        // otherwise it falls through to the IFormattable fallback.
                        if (format.Contains(WSH.I(3226))) {
                            // The fourth section is used only when there are exactly four
                            // sections. With two or three, the whole unsplit format, semicolons
                            // included, is used.
                            string text = hasSections && sections.Length == 4 ? sections[3] : format;
                            IxvoTran.Spreadsheet.Wpf.Expressions.Text textValue = value as IxvoTran.Spreadsheet.Wpf.Expressions.Text;
                            // Order matters here. placeholderRegex matches become WSH.I(13907),
                            // then WSH.I(1520) is removed, and only then is the token replaced
                            // with the text, so the inserted text is never rewritten.
                            return new IxvoTran.Spreadsheet.Wpf.Expressions.Text(placeholderRegex.Replace(text, ReplaceTextPlaceholder).Replace(WSH.I(1520), "").Replace(WSH.I(3226), textValue.Value)).ToString(); ;
                        }
                    }
                    if (value is IxvoTran.Spreadsheet.Wpf.Expressions.Numeric) {
                        IxvoTran.Spreadsheet.Wpf.Expressions.Numeric number = value as IxvoTran.Spreadsheet.Wpf.Expressions.Numeric;
                        // The WSH.I(13715) keyword shows the number as a Logical built from its
                        // value, ignoring sections.
                        if (format.ToLowerInvariant() == WSH.I(13715)) return new IxvoTran.Spreadsheet.Wpf.Expressions.Logical(number.Value).ToString((string)null, culture);

                        // A format that is only WSH.I(3226) prints the raw double with the
                        // culture.
                        if (format.ToLowerInvariant() == WSH.I(3226)) {
                            double numberValue = number.Value;
                            return new IxvoTran.Spreadsheet.Wpf.Expressions.Text(numberValue.ToString(culture)).ToString(); ;
                        }

                        if (hasSections) {
                            // Example with format "0;(0);-": -5 picks "(0)" and, unless
                            // defaultFormat is set, becomes 5. A value of 0 picks "-", and 7 picks
                            // "0". With only two sections, zero uses the first. Activator rebuilds
                            // the same runtime type, so a Date or Time stays one.
                            if (number.Value < Convert.ToDouble((object)0) && sections.Length >= 2) {
                                format = sections[1];
                                if (!defaultFormat) number = (IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)Activator.CreateInstance(number.GetType(), Math.Abs(number.Value));
                            } else if (number.Value == Convert.ToDouble((object)0) && sections.Length >= 3)
                                format = sections[2];
                            else
                                format = sections[0];
                        }

                        // A literal '@' in the chosen section sends the number through the text
                        // path, with the same replacement order used for Text values.
                        if (format.Contains("@")) return new IxvoTran.Spreadsheet.Wpf.Expressions.Text(placeholderRegex.Replace(format, ReplaceNumberPlaceholder).Replace(WSH.I(1520), "").Replace(WSH.I(3226), number.Value.ToString(culture))).ToString(); ;
                        // Date and Time instances are checked first so they keep their own type.
                        // Other Numerics are classified by the format alone below.
                        if (number is IxvoTran.Spreadsheet.Wpf.Expressions.Date)
                            if (CellDisplayFormatter.datePartRegex.IsMatch(format)) return CellDisplayFormatter.FormatDate(number as IxvoTran.Spreadsheet.Wpf.Expressions.Date, !defaultFormat ? format : (string)null, culture);

                        if (number is IxvoTran.Spreadsheet.Wpf.Expressions.Time)
                            if (CellDisplayFormatter.timePartRegex.IsMatch(format)) return CellDisplayFormatter.FormatTime(number as IxvoTran.Spreadsheet.Wpf.Expressions.Time, !defaultFormat ? format : (string)null, culture);

                        if (number != null)
                            if (CellDisplayFormatter.datePartRegex.IsMatch(format) && !CellDisplayFormatter.currencyRegex.IsMatch(format)) {
                                // A plain number is read as a date serial when the format has date
                                // parts and no currency match. With defaultFormat, a dateTimeRegex
                                // match or a value of at most 1.0 gets the short date pattern,
                                // WSH.I(13907) and the short time pattern; otherwise a null format
                                // gives Date's default.
                                if (dateTimeRegex.IsMatch(format) || number.Value <= 1.0) return CellDisplayFormatter.FormatDate(new IxvoTran.Spreadsheet.Wpf.Expressions.Date(number.Value), defaultFormat ? culture.DateTimeFormat.ShortDatePattern + WSH.I(13907) + culture.DateTimeFormat.ShortTimePattern : format, culture);
                                return CellDisplayFormatter.FormatDate(new IxvoTran.Spreadsheet.Wpf.Expressions.Date(number.Value), defaultFormat ? (string)null : format, culture);
                            }

                        // Reached only when no date part matched or a currency match blocked it.
                        if (number != null)
                            if (CellDisplayFormatter.timePartRegex.IsMatch(format) && !CellDisplayFormatter.currencyRegex.IsMatch(format)) return CellDisplayFormatter.FormatTime(new IxvoTran.Spreadsheet.Wpf.Expressions.Time(number.Value), defaultFormat ? (string)null : format, culture);

                        // Anything left is formatted as a new Number from the value, whatever its
                        // runtime Numeric type.
                        return CellDisplayFormatter.FormatNumber(new IxvoTran.Spreadsheet.Wpf.Expressions.Number(number.Value), defaultFormat ? (string)null : format, culture);
                    }
                }
                // Reached for an empty format, for values that are neither Text nor Numeric, and
                // for Text without the token.
                if (value is System.IFormattable) return ((System.IFormattable)value).ToString(format, culture);
            } catch (System.Exception) {

            }
            
           // Also reached after any exception above and for values that are not IFormattable.
           return value.ToString();
        }

        /// <summary>
        /// Infers the value type a format implies by testing in a fixed order, where the first hit
        /// wins: the percent token, the logical keyword, any key of LLH.EH() contained in the
        /// format, then time, date and number patterns. A format with both time and date parts
        /// gives Date. A currency match stops time and date patterns from deciding. Returns null
        /// when nothing matches; format must not be null.
        /// </summary>
        internal static System.Type AE(string format, System.Globalization.CultureInfo culture) {
            if (format.Contains(WSH.I(1587))) return typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Percent);
            if (format.ToLowerInvariant() == WSH.I(13715)) return typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Logical);
            if (LLH.EH().Keys.Any(new System.Func<string, bool>(format.Contains))) return typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Currency);
            if (CellDisplayFormatter.timePartRegex.IsMatch(format)) {
                if (!CellDisplayFormatter.currencyRegex.IsMatch(format)) {
                    if (CellDisplayFormatter.datePartRegex.IsMatch(format)) return typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Date);
                    return typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Time);
                }
            }
            if (CellDisplayFormatter.datePartRegex.IsMatch(format)) {
                if (!CellDisplayFormatter.currencyRegex.IsMatch(format)) return typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Date);
            }
            if (CellDisplayFormatter.numberRegex.IsMatch(format)) return typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Number);
            if (CellDisplayFormatter.secondNumberRegex.IsMatch(format)) return typeof(IxvoTran.Spreadsheet.Wpf.Expressions.Number);
            return null;
        }

        /// <summary>
        /// Rewrites a spreadsheet-style date format, step by step, into one that Date.ToString
        /// accepts. Each step works on the previous step's output, so their order matters. A null
        /// or empty format uses Date's default.
        /// </summary>
        private static string FormatDate(IxvoTran.Spreadsheet.Wpf.Expressions.Date date, string format, System.IFormatProvider provider) {
            if (string.IsNullOrEmpty(format)) {
                return date.ToString(format, provider);
            }
            bool padded = false;
            // Literals are wrapped by QuoteMatch before any case folding or token replacement runs
            // on the format.
            format = CellDisplayFormatter.QuoteLiterals(format);
            format = CellDisplayFormatter.QuoteMatches(CellDisplayFormatter.dateLiteralRegex, format);
            format = CellDisplayFormatter.lowerCaseRegex.Replace(format, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ToLower));
            // When the whole format equals WSH.I(10048) or WSH.I(10045), WSH.I(13907) is put in
            // front of it and the first character of the result is dropped afterwards.
            if (format == WSH.I(10048) || format == WSH.I(10045)) {
                format = format.Insert(0, WSH.I(13907));
                padded = true;
            }
            format = CellDisplayFormatter.upperCaseRegex.Replace(format, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ToUpper));
            // This regex is built on every call. Each DateFormatState carries the date and
            // provider into an instance MatchEvaluator.
            format = new System.Text.RegularExpressions.Regex(WSH.I(23068)).Replace(format, new System.Text.RegularExpressions.MatchEvaluator(new CellDisplayFormatter.DateFormatState
            {
                Value = date,
                Provider = provider
            }.FormatDayInitial));
            format = CellDisplayFormatter.millisecondRegex.Replace(format, new System.Text.RegularExpressions.MatchEvaluator(new CellDisplayFormatter.DateFormatState
            {
                Value = date,
                Provider = provider
            }.FormatMilliseconds));
            // Both date-token regexes run after the case folding and the day and millisecond
            // replacements, so they see the already rewritten format.
            format = CellDisplayFormatter.firstDateTokenRegex.Replace(format, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ReplaceFirstDateToken));
            format = CellDisplayFormatter.secondDateTokenRegex.Replace(format, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ReplaceSecondDateToken));
            string result = date.ToString(format, provider);
            if (padded) {
                result = result.Substring(1, result.Length - 1);
            }
            return result;
        }

        /// <summary>
        /// Passes straight to Time.ToString. A null format, used for defaultFormat, gives Time's
        /// default.
        /// </summary>
        private static string FormatTime(IxvoTran.Spreadsheet.Wpf.Expressions.Time time, string format, System.IFormatProvider provider) {
            return time.ToString(format, provider);
        }

        /// <summary>
        /// Handles currency tokens, '?' placeholders with or without a '/' fraction, and plain .NET
        /// numeric formats, then applies placeholder rewriting. A null or empty format uses the
        /// Numeric's default.
        /// </summary>
        private static string FormatNumber(IxvoTran.Spreadsheet.Wpf.Expressions.Numeric number, string format, System.IFormatProvider provider) {
            if (string.IsNullOrEmpty(format)) return number.ToString(format, provider);
            string result = string.Empty;
            bool hasCurrency = false;
            if (CellDisplayFormatter.currencyRegex.IsMatch(format)) {
                // Apostrophes become '&' before the currency rewrite, and '&' is turned back into
                // an apostrophe in the result afterwards.
                if (format.Contains("\'")) {
                    format = format.Replace('\'', '&');
                }
                // Each currency match is trimmed and put into the WSH.I(16804) template. After
                // formatting, the result is searched with currencyRegex again.
                format = CellDisplayFormatter.currencyRegex.Replace(format, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.FormatCurrencyToken));
                hasCurrency = true;
            }
            if (format.Contains("?")) {
                if (!format.Contains("/")) {
                    // '?' becomes '0' for .NET formatting. Example: "0.??" becomes "0.00", so 1.5
                    // gives "1.50" in a culture using '.' as the decimal separator. The matched
                    // digits are then rewritten character by character.
                    string zeroFormat = format.Replace('?', '0');
                    result = number.ToString(zeroFormat, provider);
                    result = CellDisplayFormatter.numberRegex.Replace(result, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ReplaceDigitsKeepSign));
                    result = CellDisplayFormatter.secondNumberRegex.Replace(result, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ReplaceDigits));
                } else {
                    int sign;
                    long whole;
                    long numerator;
                    long denominator;
                    // The fraction path runs only when the format contains both '?' and '/'.
                    CellDisplayFormatter.ToFraction(number.Value, format, provider, out sign, out whole, out numerator, out denominator);
                    // A zero numerator prints only sign × whole. For example, 3.0 with '#' gives
                    // whole 3 and prints "3", and a value of 0 has sign 0 and prints "0". This
                    // return skips the currency and placeholder steps.
                    if (numerator == 0L) {
                        long product = (long)sign * whole;
                        return product.ToString(provider);
                    }
                    // Each part's format string is its matched region of the format with
                    // WSH.I(14801) replaced by WSH.I(2980). numberRegex matches in the formatted
                    // text then become repeated WSH.I(13907).
                    string numeratorText = numerator.ToString(CellDisplayFormatter.numeratorRegex.Match(format).Value.Replace(WSH.I(14801), WSH.I(2980)), provider);
                    string denominatorText = denominator.ToString(CellDisplayFormatter.denominatorRegex.Match(format).Value.Replace(WSH.I(14801), WSH.I(2980)), provider);
                    numeratorText = CellDisplayFormatter.numberRegex.Replace(numeratorText, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ReplaceNumeratorDigits));
                    denominatorText = CellDisplayFormatter.numberRegex.Replace(denominatorText, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ReplaceDenominatorDigits));
                    // Fills the WSH.I(23077) template with the sign, the whole part followed by
                    // WSH.I(13907), the numerator and the denominator. The sign text appears only
                    // for -1 and the whole part only when it is non-zero.
                    result = string.Format(WSH.I(23077), new object[]
                    {
                        sign == -1 ? WSH.I(1584) : string.Empty,
                        whole == 0L ? string.Empty : (whole + WSH.I(13907)),
                        numeratorText,
                        denominatorText
                    });
                }
            } else {
                result = number.ToString(format, provider);
            }
            // Currency codes are resolved, and '&' restored, only when the format had a currency
            // match.
            if (hasCurrency) result = CellDisplayFormatter.currencyRegex.Replace(result, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ResolveCurrencyCode)).Replace('&', '\'');
            result = CellDisplayFormatter.placeholderRegex.Replace(result, new System.Text.RegularExpressions.MatchEvaluator(CellDisplayFormatter.ReplacePlaceholder));
            return result;
        }

        private static void ToFraction(double value, string format, System.IFormatProvider provider, out int sign, out long whole, out long numeratorResult, out long denominatorResult) {
            // Caps the convergent loop. Because the check is a post-decrement against zero, the
            // loop breaks on its 66th pass.
            int iterations = 64;
            sign = Math.Sign(value);
            value = Math.Abs(value);
            long wholePart = 0L;
            // A '#' anywhere in the format splits off the whole part. For example, 2.75 gives
            // whole 2 and then works on 0.75, giving 3/4. Without '#', the same value becomes 11/4
            // with whole 0.
            bool hasWholePart = format.Contains("#");
            if (hasWholePart) {
                wholePart = (long)value;
                value %= 1.0;
            }
            // A denominator match of length L sets the cap to 10^L - 1, so two characters give 99
            // and three give 999.
            int maxDenominator = (int)Math.Pow(10.0, (double)CellDisplayFormatter.denominatorRegex.Match(format).Length) - 1;
            long numerator = (long)value;
            double denominator = 1.0;
            double previousDenominator = 0.0;
            double remainder = value;
            // Builds continued-fraction convergents: each pass takes floor(remainder) as the next
            // quotient, sets the denominator to q·d plus the previous d, and rounds value·d for
            // the numerator. double.Epsilon is the smallest positive double, so the loop stops
            // only on an exact match or an integral remainder. For 0.75 the first pass gives 1/1;
            // the remainder then is about 3, giving 3/4 exactly.
            while (remainder != Math.Floor(remainder) && Math.Abs(value - (double)numerator / denominator) > double.Epsilon) {
                remainder = 1.0 / (remainder - Math.Floor(remainder));
                double lastDenominator = denominator;
                denominator = Math.Floor(remainder) * denominator + previousDenominator;
                // If a cast lands on long.MinValue or long.MaxValue, the step is undone and the
                // last convergent is kept.
                if ((long)denominator == long.MinValue || (long)denominator == long.MaxValue) {
                    denominator = lastDenominator;
                    break;
                }
                long lastNumerator = numerator;
                numerator = (long)(value * denominator + 0.5);
                if (numerator == long.MinValue || numerator == long.MaxValue) {
                    denominator = lastDenominator;
                    numerator = lastNumerator;
                    break;
                }
                previousDenominator = lastDenominator;
                if (iterations-- < 0) {
                    break;
                }
            }
            // Reduces to lowest terms, with the double denominator cast to long for the divisor.
            long divisor = CellDisplayFormatter.GreatestCommonDivisor(Math.Abs(numerator), (long)Math.Abs(denominator));
            numerator /= divisor;
            denominator /= divisor;
            if (numerator < 0L) {
                numerator = -numerator;
            }
            if (denominator < 0.0) {
                denominator = -denominator;
            }
            // Over the cap, walks the continued fraction of numerator/denominator until the next
            // denominator would reach the cap. It then compares the last convergent with the
            // largest semiconvergent that fits. Example: 3/16 (0.1875) with cap 9 reaches 1/5, and
            // the next denominator would be 16. steps = floor((9-1)/5) = 1 gives 1/6, and 1/5 is
            // closer.
            if (denominator > (double)maxDenominator) {
                long lowerNumerator = 0L;
                long lowerDenominator = 1L;
                long upperNumerator = 1L;
                long upperDenominator = 0L;
                long remainingNumerator = numerator;
                long remainingDenominator = (long)denominator;
                for (;;) {
                    long quotient = (long)Math.Floor((double)remainingNumerator / (double)remainingDenominator);
                    long nextDenominator = lowerDenominator + quotient * upperDenominator;
                    if (nextDenominator >= (long)maxDenominator) {
                        break;
                    }
                    long temp = lowerNumerator;
                    lowerNumerator = upperNumerator;
                    lowerDenominator = upperDenominator;
                    upperNumerator = temp + quotient * upperNumerator;
                    upperDenominator = nextDenominator;
                    temp = remainingNumerator;
                    remainingNumerator = remainingDenominator;
                    remainingDenominator = temp - quotient * remainingDenominator;
                }
                long steps = (long)Math.Floor((double)((long)maxDenominator - lowerDenominator) / (double)upperDenominator);
                double lowerValue = (double)(lowerNumerator + steps * upperNumerator) / (double)(lowerDenominator + steps * upperDenominator);
                double upperValue = (double)upperNumerator / (double)upperDenominator;
                // The convergent wins only if it is strictly closer and its denominator is below
                // the cap; ties go to the semiconvergent.
                if (Math.Abs(upperValue - value) < Math.Abs(lowerValue - value) && upperDenominator < (long)maxDenominator) {
                    numerator = upperNumerator;
                    denominator = (double)upperDenominator;
                } else {
                    numerator = lowerNumerator + steps * upperNumerator;
                    denominator = (double)(lowerDenominator + steps * upperDenominator);
                }
            }
            whole = wholePart;
            numeratorResult = numerator;
            denominatorResult = (long)denominator;
        }

        /// <summary>
        /// Binary GCD: moves common factors of two into shift and makes first odd. It then halves
        /// second to odd and subtracts the smaller value, until second is 0. Example, 12 and 18:
        /// shift 1 leaves 6 and 9, first becomes 3, second runs 9, 6, 3, 0, and 3 &lt;&lt; 1 gives
        /// 6. A zero argument returns the other, and callers pass absolute values.
        /// </summary>
        private static long GreatestCommonDivisor(long first, long second) {
            if (first == 0L) {
                return second;
            }
            if (second == 0L) {
                return first;
            }
            int shift = 0;
            while (((first | second) & 1L) == 0L) {
                first >>= 1;
                second >>= 1;
                shift++;
            }
            while ((first & 1L) == 0L) {
                first >>= 1;
            }
            while (second != 0L) {
                while ((second & 1L) == 0L) {
                    second >>= 1;
                }
                if (first > second) {
                    long temp = second;
                    second = first;
                    first = temp;
                }
                second -= first;
            }
            return first << shift;
        }

        /// <summary>
        /// Each pass runs only when the format contains its regex's own pattern string, and
        /// literalRegexA runs before literalRegexB.
        /// </summary>
        private static string QuoteLiterals(string format) {
            if (format.Contains(WSH.I(3135))) {
                format = CellDisplayFormatter.QuoteMatches(CellDisplayFormatter.literalRegexA, format);
            }
            if (format.Contains(WSH.I(23104))) {
                format = CellDisplayFormatter.QuoteMatches(CellDisplayFormatter.literalRegexB, format);
            }
            return format;
        }

        /// <summary>
        /// Every match goes through QuoteMatch, and text between matches is kept as is.
        /// </summary>
        private static string QuoteMatches(System.Text.RegularExpressions.Regex regex, string format) {
            return regex.Replace(format, CellDisplayFormatter.QuoteMatch);
        }

        /// <summary>
        /// Ignores the match, so every placeholder in a Text format becomes the same WSH.I(13907).
        /// </summary>
        private static string ReplaceTextPlaceholder(System.Text.RegularExpressions.Match match) {
            return WSH.I(13907);
        }

        /// <summary>
        /// Same replacement as ReplaceTextPlaceholder, used for the Numeric '@' path.
        /// </summary>
        private static string ReplaceNumberPlaceholder(System.Text.RegularExpressions.Match match) {
            return WSH.I(13907);
        }

        private static string ToLower(System.Text.RegularExpressions.Match match) {
            return match.Value.ToLowerInvariant();
        }

        private static string ToUpper(System.Text.RegularExpressions.Match match) {
            return match.Value.ToUpperInvariant();
        }

        /// <summary>
        /// Every firstDateTokenRegex match becomes the fixed WSH.I(23107), whatever was matched.
        /// </summary>
        private static string ReplaceFirstDateToken(System.Text.RegularExpressions.Match match) {
            return WSH.I(23107);
        }

        /// <summary>
        /// Every secondDateTokenRegex match becomes the fixed WSH.I(19154).
        /// </summary>
        private static string ReplaceSecondDateToken(System.Text.RegularExpressions.Match match) {
            return WSH.I(19154);
        }

        /// <summary>
        /// Trims whitespace around the currency match before putting it into the WSH.I(16804)
        /// template.
        /// </summary>
        private static string FormatCurrencyToken(System.Text.RegularExpressions.Match match) {
            return string.Format(WSH.I(16804), match.Value.Trim());
        }

        /// <summary>
        /// Produces one piece per matched character: '-' becomes WSH.I(1584) and anything else
        /// becomes WSH.I(13907).
        /// </summary>
        private static string ReplaceDigitsKeepSign(System.Text.RegularExpressions.Match match) {
            string result = string.Empty;
            int index = 0;
            while (index < match.Length) {
                if (match.ToString()[index] == '-')
                    result = result + WSH.I(1584);
                else
                    result = result + WSH.I(13907);
                index++;
            }
            return result;
        }

        /// <summary>
        /// Produces one WSH.I(13907) per matched character, with no special case for '-'.
        /// </summary>
        private static string ReplaceDigits(System.Text.RegularExpressions.Match match) {
            string result = string.Empty;
            int index = 0;
            while (index < match.Length) {
                index++;
                result = result + WSH.I(13907);
            }
            return result;
        }

        /// <summary>
        /// Produces one WSH.I(13907) per character of each numberRegex match in the formatted
        /// numerator.
        /// </summary>
        private static string ReplaceNumeratorDigits(System.Text.RegularExpressions.Match match) {
            string result = string.Empty;
            int index = 0;
            while (index < match.Length) {
                result = result + WSH.I(13907);
                index++;
            }
            return result;
        }

        /// <summary>
        /// Produces one WSH.I(13907) per character of each numberRegex match in the formatted
        /// denominator.
        /// </summary>
        private static string ReplaceDenominatorDigits(System.Text.RegularExpressions.Match match) {
            string result = string.Empty;
            int index = 0;
            while (index < match.Length) {
                result = result + WSH.I(13907);
                index++;
            }
            return result;
        }

        /// <summary>
        /// Each currency match in the formatted result is replaced by whatever CurrencyCodes.FE
        /// returns for it.
        /// </summary>
        private static string ResolveCurrencyCode(System.Text.RegularExpressions.Match match) {
            return IxvoTran.Spreadsheet.Wpf.CurrencyCodes.FE(match.Value);
        }

        /// <summary>
        /// Every placeholderRegex match in FormatNumber's result becomes WSH.I(13907).
        /// </summary>
        private static string ReplacePlaceholder(System.Text.RegularExpressions.Match match) {
            return WSH.I(13907);
        }

        /// <summary>
        /// Wraps the match in the WSH.I(23112) template; FormatDayInitial uses the same template
        /// for its letter.
        /// </summary>
        private static string QuoteMatch(System.Text.RegularExpressions.Match match) {
            return string.Format(WSH.I(23112), match.Value);
        }

        /// <summary>
        /// Holds the date and provider so its methods can act as MatchEvaluator delegates.
        /// FormatDate creates a fresh instance for each Replace call.
        /// </summary>
        private sealed class DateFormatState {
            public IxvoTran.Spreadsheet.Wpf.Expressions.Date Value;
            public System.IFormatProvider Provider;

            /// <summary>
            /// Ignores the match text, so every match becomes the same quoted letter for this date.
            /// </summary>
            public string FormatDayInitial(System.Text.RegularExpressions.Match match) {
                System.DateTime dateTime = IxvoTran.Spreadsheet.Wpf.Expressions.Date.ZC(this.Value);
                // Formats with the passed provider, so the day name comes from the culture passed
                // in. Only its first letter is kept, in upper case.
                return string.Format(WSH.I(23112), dateTime.ToString(WSH.I(41786), this.Provider).Substring(0, 1).ToUpperInvariant());
            }

            /// <summary>
            /// The matched text is the format string for the millisecond value, 0 to 999, formatted
            /// with the stored provider.
            /// </summary>
            public string FormatMilliseconds(System.Text.RegularExpressions.Match match) {
                int milliseconds = IxvoTran.Spreadsheet.Wpf.Expressions.Date.ZC(this.Value).Millisecond;
                return milliseconds.ToString(match.Value, Provider);
            }
        }
    }
}
