/*
 * Turns spreadsheet values into display strings under spreadsheet-style format strings, and
 * guesses a value type from raw cell text. Format normalizes the format, chooses a
 * semicolon-separated section by the value's sign, and dispatches on the runtime type. Text is
 * handled directly, Date, Time and plain numbers go through FormatDate or FormatTime, and
 * everything else goes through FormatNumber. FormatNumber handles currency tokens, digit masking
 * and fractions, with ToFraction and GreatestCommonDivisor producing bounded-denominator
 * fractions. GetContentType applies the same shared regexes in a fixed priority order. Formatting
 * errors are swallowed and the value's ToString is returned instead.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using IxvoTran.Spreadsheet.Wpf;

namespace A {
    internal static class ValueFormatter
    {
        /// <summary>
        /// These patterns are built once when the type initializes and are shared by every call.
        /// </summary>
        static readonly Regex LiteralRegexA = new Regex(ERZ.U(12168));
        static readonly Regex LiteralRegexB = new Regex(ERZ.U(41009));
        static readonly Regex FormatLiteralRegex = new Regex(ERZ.U(19593));
        static readonly Regex DateRegex = new Regex(ERZ.U(9406), RegexOptions.IgnoreCase);
        static readonly Regex DateTimeRegex = new Regex(ERZ.U(41021), RegexOptions.IgnoreCase);
        static readonly Regex DateLiteralRegex = new Regex(ERZ.U(41102));
        static readonly Regex LowerCaseRegex = new Regex(ERZ.U(41145));
        static readonly Regex UpperCaseRegex = new Regex(ERZ.U(41250), RegexOptions.IgnoreCase);
        static readonly Regex MillisecondRegex = new Regex(ERZ.U(41448), RegexOptions.IgnoreCase);
        static readonly Regex TimeRegex = new Regex(ERZ.U(41527), RegexOptions.IgnoreCase);
        static readonly Regex SecondTokenRegex = new Regex(ERZ.U(41703));
        static readonly Regex FirstTokenRegex = new Regex(ERZ.U(41778));
        static readonly Regex NumberRegex = new Regex(ERZ.U(41865));
        static readonly Regex DecimalRegex = new Regex(ERZ.U(41902));
        static readonly Regex NumeratorRegex = new Regex(ERZ.U(41959));
        static readonly Regex DenominatorRegex = new Regex(ERZ.U(41976));
        static readonly Regex PaddingRegex = new Regex(ERZ.U(41995));
        static readonly Regex CurrencyRegex = new Regex(ERZ.U(19371), RegexOptions.IgnorePatternWhitespace);
        #region Methods
        /// <summary>
        /// Formats an expression result.
        /// </summary>
        /// <param name="value">The expression result.</param>
        /// <param name="format">A format string.</param>
        /// <param name="culture">Formatting information.</param>
        /// <returns>String that represents the value.</returns>
        public static string Format(object value, string format, CultureInfo culture) {
            // Delegates with useDefaults false, so the format string is honoured and a negative
            // value loses its sign when a negative section is chosen.
            return Format(value, format, culture, false);
        }

        /// <summary>
        /// Formats an expression result.
        /// </summary>
        /// <param name="value">The expression result.</param>
        /// <param name="format">The format string to use.</param>
        /// <param name="culture">Formatting information.</param>
        /// <param name="useDefaults">If set to <c>true</c>, the culture's default formats are used instead of the format string
        /// and negative values keep their sign.</param>
        /// <returns>String that represents the value.</returns>
        public static string Format(object value, string format, CultureInfo culture, bool useDefaults) {
            if (value == null) {
                return string.Empty;
            }

            // A JXZ value is formatted through the element at [0, 0] of its Value, recursively,
            // with the same arguments.
            if (value is JXZ) {
                return Format(((JXZ)value).Value[0, 0], format, culture, useDefaults);
            }
            // Any exception in the branches below is caught, so a bad format degrades to
            // value.ToString() at the end instead of failing.
            try {
                if (!string.IsNullOrEmpty(format)) {
                    // Normalizes one substring of the format and then quotes literal runs, so
                    // later token replacements do not touch them.
                    format = format.Replace(ERZ.U(293), ERZ.U(1121 +23));
                    format = QuoteMatches(FormatLiteralRegex, format);

                    // A specific keyword format returns the culture's default text for any
                    // IFormattable value, before sections are considered.
                    if (format.ToLowerInvariant() == ERZ.U(2952) && value is IFormattable) {
                        return ((IFormattable)value).ToString(null, culture);
                    }

                    // Sections are split naively on ';', so a semicolon inside quotes also splits.
                    // For example, "0;(0);-" gives three sections.
                    var sections = format.Split(new[] { ';' });
                    var hasSections = sections.Length > 1;

                    if (value is Text) {
                        if (format.Contains(ERZ.U(2967))) {
                            // The fourth section is used only when there are exactly four
                            // sections; otherwise the whole format, semicolons included, serves as
                            // the text template. Text without the placeholder token falls through
                            // to the generic handling below.
                            var textFormat = hasSections && sections.Length == 4 ? sections[3] : format;
                            var text = value as Text;

                            return new Text(PaddingRegex.Replace(textFormat, ReplaceTextPadding).Replace(ERZ.U(24253), ERZ.U(1121 +23)).Replace(ERZ.U(2967), text.Value)).ToString();
                        }
                    }

                    if (value is Numeric) {
                        var numeric = value as Numeric;

                        // A keyword format shows the numeric value as a Logical.
                        if (format.ToLowerInvariant() == ERZ.U(3040)) {
                            return new Logical(numeric.Value)
                                .ToString(null, culture);
                        }

                        if (format.ToLowerInvariant() == ERZ.U(2967)) {
                            var number = numeric.Value;

                            return new Text(number.ToString(culture)).ToString();
                        }

                        // Section choice: a negative value with at least two sections takes the
                        // second, zero with at least three takes the third, and anything else
                        // takes the first. For example, -5 with "0;(0)" picks "(0)" and, without
                        // defaults, formats 5. With one section, negatives keep their sign.
                        if (hasSections) {
                            if (numeric.Value < 0 && sections.Length >= 2) {
                                format = sections[1];

                                if (!useDefaults) {
                                    // Rebuilds the same runtime type with the absolute value, so
                                    // the chosen section supplies any sign markers itself. The
                                    // type needs a constructor accepting that value, or the catch
                                    // below takes over.
                                    numeric = (Numeric)Activator.CreateInstance(numeric.GetType(), Math.Abs(numeric.Value));
                                }
                            }
                            else if (numeric.Value == 0 && sections.Length >= 3) {
                                format = sections[2];
                            }
                            else {
                                format = sections[0];
                            }
                        }

                        // A numeric section containing '@' is treated as a text template filled
                        // with the value's culture string.
                        if (format.Contains('@')) {
                            return new Text(PaddingRegex.Replace(format, ReplaceNumberPadding).Replace(ERZ.U(24253), ERZ.U(1121 +23)).Replace(ERZ.U(2967), numeric.Value.ToString(culture))).ToString();
                        }

                        // Date and Time subtypes are checked before the generic numeric checks so
                        // that they keep their own type. A non-matching format falls through to
                        // the later checks.
                        if (numeric is Date) {
                            if (DateRegex.IsMatch(format)) {
                                return FormatDate(numeric as Date, useDefaults ? null : format, culture);
                            }
                        }

                        if (numeric is Time) {
                            if (TimeRegex.IsMatch(format)) {
                                var time = numeric as Time;
                                var timeFormat = (!useDefaults) ? format : (null);

                                return FormatTime(time, timeFormat, culture);
                            }
                        }

                        if (numeric != null) {
                            // A plain number under a date-like format without a currency token
                            // becomes a Date. With defaults, a date-time format or a value of 1 or
                            // less uses the short date and short time patterns joined together;
                            // otherwise it uses the date default.
                            if (DateRegex.IsMatch(format)) {
                                if (!CurrencyRegex.IsMatch(format)) {
                                    if (DateTimeRegex.IsMatch(format) || numeric.Value <= 1) {
                                        return FormatDate(new Date(numeric.Value), useDefaults ? culture.DateTimeFormat.ShortDatePattern + ERZ.U(3232) + culture.DateTimeFormat.ShortTimePattern : format, culture);
                                    }
                                    return FormatDate(new Date(numeric.Value), useDefaults ? null : format, culture);
                                }
                            }
                        }

                        if (numeric != null) {
                            // Time-like formats without currency make the number a Time. This
                            // check runs after the date check, so a format matching both is
                            // treated as a date.
                            if (TimeRegex.IsMatch(format)) {
                                if (!CurrencyRegex.IsMatch(format)) {
                                    return FormatTime(new Time(numeric.Value), useDefaults ? null : format, culture);
                                }
                            }
                        }

                        // Anything left is formatted as a Number built from the possibly
                        // sign-stripped value.
                        return FormatNumber(new Number(numeric.Value), useDefaults ? null : format, culture);
                    }
                }

                // Non-numeric values, Text lacking the placeholder, and empty formats reach here;
                // IFormattable receives the normalized format, which may be null or empty.
                if (value is IFormattable) {
                    return ((IFormattable)value).ToString(format, culture);
                }
            }
            catch (Exception) {
            }

            return value.ToString();
        }

        /// <summary>
        /// Gets the <see cref="System.Type"/> of a cell content.
        /// </summary>
        /// <param name="content">The cell content to process.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use.</param>
        /// <returns>The Type of a cell content.</returns>
        internal static Type GetContentType(string content, CultureInfo culture) {
            if (content.Contains(ERZ.U(39233))) {
                return typeof(Percent);
            }

            if (content.ToLowerInvariant() == ERZ.U(3040)) {
                return typeof(Logical);
            }

            // Currency is detected when any key of the UUZ.XZ() collection occurs anywhere in the
            // content.
            if (UUZ.XZ().Keys.Any(content.Contains)) {
                return typeof(Currency);
            }

            if (TimeRegex.IsMatch(content)) {
                if (!CurrencyRegex.IsMatch(content)) {
                    // Text matching both the time and date patterns counts as a Date, because Date
                    // carries both parts.
                    if (DateRegex.IsMatch(content)) {
                        return typeof(Date);
                    }

                    return typeof(Time);
                }
            }

            if (DateRegex.IsMatch(content)) {
                if (!CurrencyRegex.IsMatch(content)) {
                    return typeof(Date);
                }
            }

            if (NumberRegex.IsMatch(content)) {
                return typeof(Number);
            }

            if (DecimalRegex.IsMatch(content)) {
                return typeof(Number);
            }

            return null;
        }

        /// <summary>
        /// Rewrites the spreadsheet date format into a .NET custom format step by step: quote
        /// literals, then normalize letter case, then substitute tokens. An empty format uses the
        /// Date default.
        /// </summary>
        static string FormatDate(Date date, string format, IFormatProvider provider) {
            var prefixed = false;

            if (string.IsNullOrEmpty(format)) {
                return date.ToString(format, provider);
            }

            format = QuoteLiterals(format);
            format = QuoteMatches(DateLiteralRegex, format);
            format = LowerCaseRegex.Replace(format, ToLower);
            prefixed = false;

            if (format == ERZ.U(8444) || format == ERZ.U(8491)) {
                format = format.Insert(0, ERZ.U(3232));
                prefixed = true;
            }

            format = UpperCaseRegex.Replace(format, ToUpper);
            // The pattern is compiled on every call. Each match becomes the quoted, upper-cased
            // first letter of the date rendered with another format.
            format = new Regex(ERZ.U(40973)).Replace(format, match => string.Format(ERZ.U(41012), Date.TX(date).ToString(ERZ.U(12745), provider).Substring(0, 1).ToUpperInvariant()));
            // The matched text itself is the numeric format for the millisecond count, so a
            // zero-padded match pads the milliseconds.
            format = MillisecondRegex.Replace(format, match => Date.TX(date).Millisecond.ToString(match.Value, provider));
            format = FirstTokenRegex.Replace(format, ReplaceFirstToken);
            format = SecondTokenRegex.Replace(format, ReplaceSecondToken);

            var result = date.ToString(format, provider);

            if (prefixed) {
                result = result.Substring(1, result.Length - 1);
            }

            return result;
        }

        static string FormatTime(Time time, string format, IFormatProvider provider) {
            return time.ToString(format, provider);
        }

        /// <summary>
        /// Prepares a .NET numeric format. Currency tokens are wrapped, '?' placeholders are
        /// expanded to digits and masked, or a fraction is built; then currency and padding tokens
        /// in the output are resolved.
        /// </summary>
        static string FormatNumber(Numeric numeric, string format, IFormatProvider provider) {
            if (string.IsNullOrEmpty(format)) {
                return numeric.ToString(format, provider);
            }

            var result = string.Empty;
            var hasCurrency = false;

            if (CurrencyRegex.IsMatch(format)) {
                if (format.Contains('\'')) {
                    format = format.Replace('\'', '&');
                }
                format = CurrencyRegex.Replace(format, WrapCurrency);
                hasCurrency = true;
            }

            if (format.Contains('?')) {
                if (!format.Contains('/')) {
                    // Without '/', '?' acts as a digit placeholder. The value is formatted with
                    // '0' in its place, then the digit runs matched in the result are masked
                    // character by character, keeping minus signs.
                    var zeroFormat = format.Replace('?', '0');
                    result = numeric.ToString(zeroFormat, provider);
                    result = NumberRegex.Replace(result, MaskDigitsKeepSign);
                    result = DecimalRegex.Replace(result, MaskDigits);
                }
                else {
                    int sign;
                    long whole, numerator, denominator;
                    // When the format has no '#', whole stays 0 and the value becomes an improper
                    // fraction: 1.5 gives 3/2 rather than 1 1/2.
                    ToFraction(numeric.Value, format, provider, out sign, out whole, out numerator, out denominator);
                    string numeratorText, denominatorText;

                    // A zero numerator means the value was whole, so only the signed integer part
                    // is printed. This yields 0 when there is no '#'.
                    if (numerator == 0) {
                        long integer = sign * whole;
                        return integer.ToString(provider);
                    }

                    // The placeholder runs found by the numerator and denominator patterns, with
                    // one substring replaced, become .NET formats for each part. The digits are
                    // then masked.
                    numeratorText = numerator.ToString(NumeratorRegex.Match(format).Value.Replace(ERZ.U(4144), ERZ.U(12798)), provider);
                    denominatorText = denominator.ToString(DenominatorRegex.Match(format).Value.Replace(ERZ.U(4144), ERZ.U(12798)), provider);
                    numeratorText = NumberRegex.Replace(numeratorText, MaskNumerator);
                    denominatorText = NumberRegex.Replace(denominatorText, MaskDenominator);
                    // The sign and whole part, each followed by its separator, are added only when
                    // they are present.
                    var fraction = string.Format(ERZ.U(40982), sign == -1 ? ERZ.U(4331) : string.Empty, whole != 0 ? whole + ERZ.U(3232) : string.Empty, numeratorText, denominatorText);
                    result = fraction;
                }
            }
            else
            {
                result = numeric.ToString(format, provider);
            }

            if (hasCurrency)
            {
                // Wrapped currency tokens in the output are replaced with what CurrencyCodes.QA
                // returns for the matched text, and the apostrophes are put back.
                result = CurrencyRegex.Replace(result, ResolveCurrency).Replace('&', '\'');
            }

            result = PaddingRegex.Replace(result, ReplacePadding);

            return result;
        }

        /// <summary>
        /// Finds a fraction for the value by continued-fraction expansion, then limits the
        /// denominator to as many digits as the denominator placeholder run has. With '#' in the
        /// format, only the fractional part is expanded and the integer part is returned as whole.
        /// </summary>
        static void ToFraction(double value, string format, IFormatProvider provider, out int sign, out long whole, out long numerator, out long denominator) {
            var iterations = 64;

            sign = Math.Sign(value);
            value = Math.Abs(value);
            var integerPart = 0L;

            var hasIntegerPart = format.Contains('#');

            if (hasIntegerPart) {
                integerPart = (long)value;
                value %= 1.0d;
            }

            // The denominator limit is 10^n - 1 for a placeholder run of length n. For example, n
            // = 2 gives 99 and n = 1 gives 9.
            var maxDenominator = (int)Math.Pow(10.0d, DenominatorRegex.Match(format).Length) - 1;

            var num = (long)value;
            double den = 1.0d, previousDen = 0.0d;
            var rest = value;
            double savedDen;
            long savedNum;
            // Each pass advances one continued-fraction term. For 0.75, the first pass gives den 1
            // and num 1; the next has rest ≈ 3, giving den 4 and num 3, which matches exactly and
            // ends at 3/4. The body runs at most 66 times.
            while (rest != Math.Floor(rest) && Math.Abs(value - num / den) > double.Epsilon) {
                rest = 1.0d / (rest - Math.Floor(rest));

                savedDen = den;
                den = Math.Floor(rest) * den + previousDen;
                // If a term pushes the denominator to a long limit, the last good denominator is
                // kept and the expansion stops.
                if ((long)den == long.MinValue || (long)den == long.MaxValue) {
                    den = savedDen;
                    break;
                }

                savedNum = num;
                num = (long)((value * den) + 0.5);
                if (num == long.MinValue || num == long.MaxValue) {
                    den = savedDen;
                    num = savedNum;
                    break;
                }

                previousDen = savedDen;
                if (iterations-- < 0) {
                    break;
                }
            }

            // Reduces the fraction; GreatestCommonDivisor requires non-negative inputs, hence the
            // absolute values.
            var divisor = GreatestCommonDivisor(Math.Abs(num), (long)Math.Abs(den));
            num /= divisor;
            den /= divisor;

            if (num < 0) {
                num = -num;
            }

            if (den < 0) {
                den = -den;
            }

            // When the fraction's denominator is too large, this finds the closest fraction within
            // the limit. Convergents of num/den are built until the next denominator would reach
            // the limit. The largest semiconvergent that fits is then compared with the last
            // convergent. For example, 0.3 = 3/10 with a limit of 9 gives convergent 1/3 and
            // semiconvergent 2/7; 2/7 is closer, so it wins.
            if (den > maxDenominator) {
                var lowerNum = 0L;
                var lowerDen = 1L;
                var upperNum = 1L;
                var upperDen = 0L;
                var dividend = num;
                var divisorTerm = (long)den;
                long quotient, temp, nextDen;
                do {
                    quotient = (long)Math.Floor((double)dividend / divisorTerm);
                    nextDen = lowerDen + quotient * upperDen;
                    if (nextDen >= maxDenominator) {
                        break;
                    }

                    temp = lowerNum;
                    lowerNum = upperNum;
                    lowerDen = upperDen;
                    upperNum = temp + quotient * upperNum;
                    upperDen = nextDen;

                    temp = dividend;
                    dividend = divisorTerm;
                    divisorTerm = temp - quotient * divisorTerm;
                }
                while (true);

                var steps = (long)Math.Floor((maxDenominator - lowerDen) / (double)upperDen);
                double semiconvergent = (double)(lowerNum + steps * upperNum) / (lowerDen + steps * upperDen);
                double convergent = (double)upperNum / upperDen;

                // Ties and a convergent denominator already at the limit both choose the
                // semiconvergent.
                if (Math.Abs(convergent - value) >= Math.Abs(semiconvergent - value) || upperDen >= maxDenominator) {
                    num = lowerNum + steps * upperNum;
                    den = lowerDen + steps * upperDen;
                }
                else {
                    num = upperNum;
                    den = upperDen;
                }
            }

            whole = integerPart;
            numerator = num;
            denominator = (long)den;
        }

        /// <summary>
        /// Binary GCD: common factors of two are counted in shift, and odd values are then
        /// repeatedly subtracted. For example, (12, 18) becomes (6, 9) with shift 1, then 3
        /// remains, and the result is 3 &lt;&lt; 1 = 6. Zero returns the other argument.
        /// </summary>
        static long GreatestCommonDivisor(long first, long second) {
            if (first == 0L) {
                return second;
            }

            if (second == 0L) {
                return first;
            }

            var shift = 0;

            while (((first | second) & 1L) == 0L) {
                first >>= 1;
                second >>= 1;
                ++shift;
            }

            while ((first & 1L) == 0L) {
                first >>= 1;
            }

            do {
                while ((second & 1L) == 0L) {
                    second >>= 1;
                }

                if (first > second) {
                    var temp = second;
                    second = first;
                    first = temp;
                }

                second -= first;
            }
            while (second != 0L);

            return first << shift;
        }

        /// <summary>
        /// Each literal pattern runs only when the format contains its marker text.
        /// </summary>
        static string QuoteLiterals(string format) {
            if (format.Contains(ERZ.U(12168))) {
                format = QuoteMatches(LiteralRegexA, format);
            }

            if (format.Contains(ERZ.U(41009))) {
                format = QuoteMatches(LiteralRegexB, format);
            }

            return format;
        }

        static string QuoteMatches(Regex regex, string input) {
            return regex.Replace(input, QuoteMatch);
        }

        static string ReplaceTextPadding(Match match) {
            return ERZ.U(3232);
        }

        static string ReplaceNumberPadding(Match match) {
            return ERZ.U(3232);
        }

        static string ToLower(Match match) {
            return match.Value.ToLowerInvariant();
        }

        static string ToUpper(Match match) {
            return match.Value.ToUpperInvariant();
        }

        static string ReplaceFirstToken(Match match) {
            return ERZ.U(12793);
        }

        static string ReplaceSecondToken(Match match) {
            return ERZ.U(8524);
        }

        static string WrapCurrency(Match match) {
            // Surrounding whitespace is trimmed before the token is placed in the wrapper
            // template.
            return string.Format(ERZ.U(6162), match.Value.Trim());
        }

        /// <summary>
        /// Produces one replacement piece per matched character, keeping '-' as its own piece, so
        /// the sign survives the masking.
        /// </summary>
        static string MaskDigitsKeepSign(Match match) {
            var result = string.Empty;

            for (var i = 0; i < match.Length; ++i) {
                if (match.ToString()[i] == '-') {
                    result += ERZ.U(4331);
                }
                else {
                    result += ERZ.U(3232);
                }
            }

            return result;
        }

        static string MaskDigits(Match match) {
            var result = string.Empty;

            for (var i = 0; i < match.Length; ++i) {
                result += ERZ.U(3232);
            }

            return result;
        }

        static string MaskNumerator(Match match) {
            var result = string.Empty;

            for (var i = 0; i < match.Length; ++i) {
                result += ERZ.U(3232);
            }

            return result;
        }

        static string MaskDenominator(Match match) {
            var result = string.Empty;

            for (var i = 0; i < match.Length; ++i) {
                result += ERZ.U(3232);
            }

            return result;
        }

        static string ResolveCurrency(Match match) {
            return IxvoTran.Spreadsheet.Wpf.CurrencyCodes.QA(match.Value);
        }

        static string ReplacePadding(Match match) {
            return ERZ.U(3232);
        }

        static string QuoteMatch(Match match) {
            return string.Format(ERZ.U(41012), match.Value);
        }
        #endregion
    }
}
