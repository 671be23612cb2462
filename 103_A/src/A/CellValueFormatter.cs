/*
 * Turns cell values into display strings according to a spreadsheet-style format string whose
 * sections are separated by semicolons. Format picks the section that fits the value's sign, zero
 * or text case, and moves any color tag into LastColor. It then hands the work to FormatDate,
 * FormatTime or FormatNumber, depending on the value's type and on which patterns the section
 * matches. FormatNumber handles currency wrapping, '?' placeholders and fractions, using
 * ToFraction and GreatestCommonDivisor. The regex replacement callbacks live in the shared
 * Evaluators instance, and DateFormatContext carries the date and provider for the callbacks that
 * need them. LastColor is static and is reset by every Format call, so callers must read it right
 * after the call that set it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Media;
using IxvoTran.Common.Wpf.Utilities;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf.Formats;
namespace A
{
    internal static class CellValueFormatter
    {
        /// <summary>
        /// Patterns are built once and shared by every call; those created with IgnoreCase match
        /// format codes in any letter case.
        /// </summary>
        private static readonly Regex FirstLiteralRegex = new Regex(AMV.K(12327));
        private static readonly Regex SecondLiteralRegex = new Regex(AMV.K(31381));
        private static readonly Regex LiteralRegex = new Regex(AMV.K(16642));
        private static readonly Regex DateRegex = new Regex(AMV.K(9565), RegexOptions.IgnoreCase);
        private static readonly Regex DateTimeRegex = new Regex(AMV.K(31470), RegexOptions.IgnoreCase);
        private static readonly Regex DateLiteralRegex = new Regex(AMV.K(31551));
        private static readonly Regex LowerCaseRegex = new Regex(AMV.K(31594));
        private static readonly Regex UpperCaseRegex = new Regex(AMV.K(31699), RegexOptions.IgnoreCase);
        private static readonly Regex MillisecondsRegex = new Regex(AMV.K(31897), RegexOptions.IgnoreCase);
        private static readonly Regex TimeRegex = new Regex(AMV.K(31976), RegexOptions.IgnoreCase);
        private static readonly Regex TimeOnlyRegex = new Regex(AMV.K(32152), RegexOptions.IgnoreCase);
        private static readonly Regex SecondDateTokenRegex = new Regex(AMV.K(32181));
        private static readonly Regex FirstDateTokenRegex = new Regex(AMV.K(32256));
        private static readonly Regex NumberRegex = new Regex(AMV.K(32343));
        private static readonly Regex DecimalRegex = new Regex(AMV.K(32380));
        private static readonly Regex NumeratorRegex = new Regex(AMV.K(32437));
        private static readonly Regex DenominatorRegex = new Regex(AMV.K(32454));
        private static readonly Regex PaddingRegex = new Regex(AMV.K(32473));
        private static readonly Regex CurrencyRegex = new Regex(AMV.K(16420), RegexOptions.IgnorePatternWhitespace);
        private static readonly Regex ColorRegex = new Regex(AMV.K(32478), RegexOptions.IgnoreCase);
        /// <summary>
        /// Filled on first use by GetPalette and then reused for the rest of the process.
        /// </summary>
        private static Color[] paletteColors;
        public static string Format(object value, string format, CultureInfo culture)
        {
            // Passing false means that dates, times and numbers are rendered with the given format
            // string, not their defaults.
            return Format(value, format, culture, false);
        }
        /// <summary>
        /// Converts object to string using the specified format string
        /// </summary>
        /// <param name="value">The object to convert</param>
        /// <param name="format">Format string</param>
        /// <param name="culture">Culture info</param>
        /// <param name="useDefaultFormat">Format dates, times and numbers with their default format instead of the format string</param>
        public static string Format(object value, string format, CultureInfo culture, bool useDefaultFormat)
        {
            // Reset first so that a color from an earlier call never sticks to this result; only a
            // numeric section carrying a color tag sets it again below.
            CellValueFormatter.LastColor = null;

            if (value == null)
                return string.Empty;

            // Recurses on the element at [0, 0] of the value's Value, so only that single element
            // is ever shown.
            if (value is TWV)
            {
                return Format(((TWV)value).Value[0, 0], format, culture, useDefaultFormat);
            }

            // Any exception raised while formatting is swallowed here, and the method falls
            // through to value.ToString() at the end.
            try
            {
                if (!string.IsNullOrEmpty(format))
                {
                    // Removes every occurrence of a fixed substring, then rewrites each
                    // LiteralRegex match through EscapeMatch, before the section split and keyword
                    // checks look at the format.
                    format = format.Replace(AMV.K(1975), "");
                    format = Escape(LiteralRegex, format);

                    // A keyword format, compared case-insensitively, makes an IFormattable value
                    // use its own default rendering (null format). Other values carry on down the
                    // normal path.
                    if (format.ToLowerInvariant() == AMV.K(3275))
                    {
                        if (value is IFormattable)
                            return ((IFormattable)value).ToString(null, culture);
                    }

                    string[] sections = format.Split(';');
                    // With a single section hasSections is false, and the whole string acts as the
                    // format for every sign.
                    bool hasSections = sections.Length > 1;

                    if (value is Text)
                    {
                        if (format.Contains(AMV.K(3290)))
                        {
                            // The fourth section is used only when there are exactly four
                            // sections. Otherwise the whole format, semicolons included, becomes
                            // the text template: "a;b;c;d" gives "d", but "a;b" stays "a;b". A
                            // Text value whose format lacks the marker falls through to the
                            // IFormattable call further down.
                            string textFormat = hasSections && sections.Length == 4 ? sections[3] : format;
                            var text = value as Text;
                            // Padding matches become TextPadding's output, a fixed substring is
                            // dropped, and the marker is replaced by the text itself. The result
                            // is wrapped in a new Text before ToString.
                            return new Text(PaddingRegex.Replace(textFormat, Evaluators.Instance.TextPadding).Replace(AMV.K(21535), "").Replace(AMV.K(3290), text.Value)).ToString();
                        }
                    }
                    else if (value is Numeric)
                    {
                        var number = value as Numeric;

                        // Two keyword formats short-circuit for numbers: one renders the value as
                        // a Logical, the other as plain culture-specific text.
                        if (format.ToLowerInvariant() == AMV.K(3363))
                            return new Logical(number.Value).ToString(null, culture);
                        else if (format.ToLowerInvariant() == AMV.K(3290))
                            return new Text(number.Value.ToString(culture)).ToString();

                        // Section choice: a negative value with two or more sections takes
                        // sections[1], zero with three or more takes sections[2], and anything
                        // else takes sections[0]. With "0;(0);-", -5 picks "(0)" and 0 picks "-".
                        // With only two sections, zero falls back to sections[0].
                        if (hasSections)
                        {
                            if (number.Value < 0 && sections.Length >= 2)
                            {
                                format = sections[1];
                                if (!useDefaultFormat)
                                {
                                    // The absolute value is taken so that the negative section
                                    // supplies its own sign characters. Activator keeps the
                                    // runtime subtype (Date, Time and so on) for the checks below,
                                    // which requires that subtype to have a constructor taking the
                                    // value.
                                    number = (Numeric)Activator.CreateInstance(number.GetType(), Math.Abs(number.Value));
                                }
                            }
                            else if (number.Value == 0 && sections.Length >= 3)
                            {
                                format = sections[2];
                            }
                            else format = sections[0];
                        }

                        // An '@' in the chosen section treats the number like text: padding
                        // becomes NumberPadding's output and the marker is replaced by the
                        // culture-formatted value.
                        if (format.Contains('@'))
                        {
                            return new Text(PaddingRegex.Replace(format, Evaluators.Instance.NumberPadding).Replace(AMV.K(21535), "").Replace(AMV.K(3290), number.Value.ToString(culture))).ToString();
                        }

                        // Only the first color tag is parsed into LastColor, which may be null for
                        // an unknown name. Every color tag is then stripped so the number
                        // formatter never sees it.
                        Match colorMatch = ColorRegex.Match(format);
                        if (colorMatch.Success)
                        {
                            CellValueFormatter.LastColor = ParseColor(colorMatch.Groups[1].Value);
                            format = ColorRegex.Replace(format, "");
                        }

                        if (number is Date)
                        {
                            if (DateRegex.IsMatch(format))
                            {
                                // Under useDefaultFormat a null format is passed, so Date's own
                                // default rendering is used.
                                return FormatDate(number as Date, useDefaultFormat ? null : format, culture);
                            }
                        }
                        else if (number is Time)
                        {
                            if (TimeRegex.IsMatch(format) || TimeOnlyRegex.IsMatch(format))
                            {
                                return FormatTime(number as Time, useDefaultFormat ? null : format, culture);
                            }
                        }

                        // Plain numbers whose section has no currency pattern can still be shown
                        // as dates or times when the section matches those patterns.
                        if (number != null && !CurrencyRegex.IsMatch(format))
                        {
                            if (DateRegex.IsMatch(format))
                            {
                                // Date-time sections, and values at or below 1 (a time-of-day
                                // fraction such as 0.5), get a default pattern made of the
                                // culture's short date pattern, a fixed separator and the short
                                // time pattern. Other values get just the date default.
                                if ((DateTimeRegex.IsMatch(format) || number.Value <= 1))
                                {
                                    return FormatDate(new Date(number.Value), useDefaultFormat ? culture.DateTimeFormat.ShortDatePattern + AMV.K(3555) + culture.DateTimeFormat.ShortTimePattern : format, culture);
                                }
                                else
                                {
                                    return FormatDate(new Date(number.Value), useDefaultFormat ? null : format, culture);
                                }
                            }

                            if (TimeRegex.IsMatch(format) || TimeOnlyRegex.IsMatch(format))
                            {
                                return FormatTime(new Time(number.Value), useDefaultFormat ? null : format, culture);
                            }
                        }

                        // The value is always re-wrapped as a plain Number, so FormatNumber uses
                        // Number's formatting rather than that of a subtype such as Date.
                        return FormatNumber(new Number(number.Value), useDefaultFormat ? null : format, culture);
                    }
                }

                // This is reached for non-numeric values and for an empty format. After the
                // replacements above, the format string goes straight to the value's own
                // IFormattable implementation.
                if (value is IFormattable)
                    return ((IFormattable)value).ToString(format, culture);
            }
            catch (Exception)
            {
            }

            return value.ToString();
        }
        /// <summary>
        /// Infers which value type a format string implies. The checks run in a fixed order and the
        /// first match wins; null is returned when nothing matches. The format must not be null,
        /// because Contains is called on it directly.
        /// </summary>
        internal static Type GetFormatType(string format, CultureInfo culture)
        {
            if (format.Contains(AMV.K(31342)))
                return typeof(Percent);

            if (format.ToLowerInvariant() == AMV.K(3363))
                return typeof(Logical);

            // Matches if any key of the currency symbol table occurs anywhere in the format.
            if (IxvoTran.Spreadsheet.Wpf.Utilities.GetCurrencySymbols().Keys.Any(format.Contains))
                return typeof(Currency);

            // Because the time-only check runs first, a section matching both TimeOnlyRegex and
            // DateRegex is reported as Time. The next two branches both yield Date, so any other
            // non-currency date match becomes Date.
            if ((!CurrencyRegex.IsMatch(format) && TimeOnlyRegex.IsMatch(format)))
                return typeof(Time);
            else if ((!CurrencyRegex.IsMatch(format) && TimeRegex.IsMatch(format)) && (DateRegex.IsMatch(format)))
                return typeof(Date);
            else if ((DateRegex.IsMatch(format) && !CurrencyRegex.IsMatch(format)))
                return typeof(Date);
            else if ((!CurrencyRegex.IsMatch(format) && TimeRegex.IsMatch(format)))
                return typeof(Time);
            else if (NumberRegex.IsMatch(format) || DecimalRegex.IsMatch(format))
                return typeof(Number);

            return null;
        }

        /// <summary>
        /// With an empty format the date's default rendering is used. Otherwise the format passes
        /// through a chain of regex rewrites, and each pass works on the previous pass's output, so
        /// reordering the passes changes which text the later patterns see.
        /// </summary>
        private static string FormatDate(Date date, string format, IFormatProvider provider)
        {
            DateFormatContext context = new DateFormatContext();
            context.Value = date;
            context.Provider = provider;
            if (string.IsNullOrEmpty(format))
            {
                return context.Value.ToString(format, context.Provider);
            }

            format = EscapeLiterals(format);

            format = Escape(DateLiteralRegex, format);
            format = LowerCaseRegex.Replace(format, Evaluators.Instance.ToLower);

            bool trimLeading = false;
            // For two exact format strings a fixed prefix is inserted, and trimLeading later drops
            // the first character of the output. This relies on the prefix rendering as exactly
            // one character.
            if (format == AMV.K(8767) || format == AMV.K(8814))
            {
                format = format.Insert(0, AMV.K(3555));
                trimLeading = true;
            }

            format = UpperCaseRegex.Replace(format, Evaluators.Instance.ToUpper);

            // This pattern is compiled on each call rather than cached. Each match becomes the
            // uppercased first letter produced by DateFormatContext.FirstLetter.
            format = new Regex(AMV.K(31345)).Replace(format, context.FirstLetter);
            // The matched text itself serves as the numeric format for the millisecond value.
            format = MillisecondsRegex.Replace(format, context.Milliseconds);

            format = FirstDateTokenRegex.Replace(format, Evaluators.Instance.FirstDateToken);
            format = SecondDateTokenRegex.Replace(format, Evaluators.Instance.SecondDateToken);

            string result = context.Value.ToString(format, context.Provider);

            if (trimLeading) result = result.Substring(1, result.Length - 1);
            return result;
        }
        private static string FormatTime(Time time, string format, IFormatProvider provider)
        {
            // A null format gives Time's default rendering.
            return time.ToString(format, provider);
        }

        private static string FormatNumber(Numeric number, string format, IFormatProvider provider)
        {
            // An empty format uses the number's default rendering with no placeholder or currency
            // processing.
            if (string.IsNullOrEmpty(format))
            {
                return number.ToString(format, provider);
            }

            string result = string.Empty;
            Boolean hasCurrency = false;

            if (CurrencyRegex.IsMatch(format))
            {
                // Apostrophes become '&' while currency tokens are wrapped. They are turned back
                // into apostrophes after RestoreCurrency, so the wrapping pass never sees them.
                if (format.Contains('\''))
                {
                    format = format.Replace('\'', '&');
                }
                format = CurrencyRegex.Replace(format, Evaluators.Instance.WrapCurrency);
                hasCurrency = true;
            }

            if (format.Contains('?'))
            {
                // Without '/', each '?' is rendered as '0' first, and then runs of digits and
                // decimals are replaced by the evaluators' fixed strings. "??.??" is therefore
                // formatted as "00.00" before the replacement.
                if (!format.Contains('/'))
                {
                    string zeroFormat = format.Replace('?', '0');
                    result = number.ToString(zeroFormat, provider);
                    result = NumberRegex.Replace(result, Evaluators.Instance.ReplaceDigits);
                    result = DecimalRegex.Replace(result, Evaluators.Instance.ReplaceDecimals);
                }
                else
                {
                    int sign;
                    long whole;
                    long numerator;
                    long denominator;

                    // When the format has no '#', the whole value goes into the fraction, so 1.5
                    // with "?/?" becomes 3/2. With '#', it becomes whole 1 plus 1/2.
                    ToFraction(number.Value, format, provider, out sign, out whole, out numerator, out denominator);

                    // A zero numerator prints only the signed whole part: 2.0 with "# ?/?" gives
                    // "2", and 0 gives "0" because its sign is 0.
                    if (numerator == 0)
                    {
                        return (sign * whole).ToString(provider);
                    }

                    // Each part is formatted with the matching piece of the format after a fixed
                    // substring is replaced. The digits are then swapped for the evaluators' fixed
                    // strings.
                    string numeratorText = numerator.ToString(NumeratorRegex.Match(format).Value.Replace(AMV.K(4467), AMV.K(16812)), provider);
                    string denominatorText = denominator.ToString(DenominatorRegex.Match(format).Value.Replace(AMV.K(4467), AMV.K(16812)), provider);

                    numeratorText = NumberRegex.Replace(numeratorText, Evaluators.Instance.ReplaceNumeratorDigits);
                    denominatorText = NumberRegex.Replace(denominatorText, Evaluators.Instance.ReplaceDenominatorDigits);

                    // A composite format joins an optional minus text, the whole part plus a
                    // separator when it is nonzero, the numerator and the denominator.
                    result = string.Format(AMV.K(31354), (sign == -1) ? AMV.K(4654) : string.Empty, (whole != 0) ? whole.ToString() + AMV.K(3555) : string.Empty, numeratorText, denominatorText);
                }
            }
            else
            {
                result = number.ToString(format, provider);
            }

            if (hasCurrency)
            {
                result = CurrencyRegex.Replace(result, Evaluators.Instance.RestoreCurrency).Replace('&', '\'');
            }

            result = PaddingRegex.Replace(result, Evaluators.Instance.FinalPadding);
            return result;
        }

        /// <summary>
        /// Finds a fraction for the value's magnitude in two stages. A continued-fraction expansion
        /// is reduced by the GCD, and if its denominator still exceeds the limit set by the format,
        /// it is replaced by the best bounded approximation.
        /// </summary>
        private static void ToFraction(Double value, string format, IFormatProvider provider, out int sign, out long whole, out long numerator, out long denominator)
        {
            var iterations = 64;
            sign = Math.Sign(value);
            value = Math.Abs(value);

            long integerPart = 0;
            // A '#' in the format splits off the integer part, leaving only the fractional
            // remainder to approximate.
            if (format.Contains('#'))
            {
                integerPart = (long)value;
                value -= integerPart;
            }

            // The denominator limit is 10^n - 1, where n is the length of the denominator pattern
            // match; a two-character match gives 99.
            int maxDenominator = (int)Math.Pow(10, DenominatorRegex.Match(format).Length) - 1;

            long num = (long)value;
            double den = 1;
            double previousDen = 0;

            double remainder = value;
            long divisor;
            // For 0.75: the first pass gives den 1 and num 1, and the second gives den 4 and num
            // 3. The error is now zero, so the loop stops at 3/4.
            while (remainder != Math.Floor(remainder) && Math.Abs(value - (num / den)) > double.Epsilon)
            {
                remainder = 1 / (remainder - Math.Floor(remainder));
                var lastDen = den;

                // Each pass applies den = floor(remainder) * den + previousDen, the
                // continued-fraction denominator recurrence. The overflow checks below restore the
                // last good pair and stop.
                den = Math.Floor(remainder) * den + previousDen;
                if ((long)den == long.MinValue || (long)den == long.MaxValue)
                {
                    den = lastDen;
                    break;
                }

                var lastNum = num;
                num = (long)(value * den + 0.5);
                if (num == long.MinValue || num == long.MaxValue)
                {
                    den = lastDen;
                    num = lastNum;
                    break;
                }

                previousDen = lastDen;
                // Caps the expansion at a fixed number of passes (iterations starts at 64), so
                // values that never reach an integer remainder still terminate.
                if (iterations-- < 0)
                    break;
            }

            divisor = GreatestCommonDivisor(Math.Abs(num), (long)Math.Abs(den));
            num /= divisor;
            den /= divisor;

            if (num < 0)
                num = -num;
            if (den < 0)
                den = -den;

            // Over the limit, convergents of num/den are built until the next denominator would
            // reach the limit. Then the largest semiconvergent step that fits is compared with the
            // last convergent, and the closer one is kept. If the first stage yields 3333/10000
            // with limit 9, the convergent 1/3 beats the candidate 2/7 and is returned.
            if (den > maxDenominator)
            {
                long previousNumerator = 0;
                long previousDenominator = 1;
                long currentNumerator = 1;
                long currentDenominator = 0;

                long dividend = num;
                long divisorPart = (long)den;

                long quotient;
                while (true)
                {
                    quotient = (long)Math.Floor((double)dividend / divisorPart);
                    long nextDenominator = previousDenominator + quotient * currentDenominator;

                    if (nextDenominator >= maxDenominator)
                        break;

                    long temp = previousNumerator;
                    previousNumerator = currentNumerator;
                    previousDenominator = currentDenominator;
                    currentNumerator = temp + quotient * currentNumerator;
                    currentDenominator = nextDenominator;

                    long tempDividend = dividend;
                    dividend = divisorPart;
                    divisorPart = tempDividend - quotient * divisorPart;
                }

                long step = (long)Math.Floor((double)(maxDenominator - previousDenominator) / currentDenominator);
                double candidate = (double)(previousNumerator + step * currentNumerator) / (previousDenominator + step * currentDenominator);

                if (Math.Abs(((double)currentNumerator / currentDenominator) - value) >= Math.Abs(candidate - value) || currentDenominator >= maxDenominator)
                {
                    num = previousNumerator + step * currentNumerator;
                    den = previousDenominator + step * currentDenominator;
                }
                else
                {
                    num = currentNumerator;
                    den = currentDenominator;
                }
            }

            whole = integerPart;
            numerator = num;
            denominator = (long)den;
        }

        /// <summary>
        /// Binary GCD. A zero input returns the other value, and shared factors of two are counted
        /// in shift and restored at the end. For gcd(12, 18): these halve to 6 and 9 with shift 1,
        /// 6 reduces to 3, the subtraction steps reach 3, and 3 &lt;&lt; 1 gives 6.
        /// </summary>
        private static long GreatestCommonDivisor(long first, long second)
        {
            if (first == 0)
                return second;

            if (second == 0)
                return first;

            var shift = 0;

            while (((first | second) & 1) == 0)
            {
                first >>= 1;
                second >>= 1;
                shift++;
            }

            while ((first & 1) == 0)
                first >>= 1;

            do
            {
                while ((second & 1) == 0)
                    second >>= 1;

                if (first > second)
                {
                    long temp = second;
                    second = first;
                    first = temp;
                }
                second -= first;
            }
            while (second != 0);

            return first << shift;
        }
        /// <summary>
        /// Each kind of literal is escaped only when the format contains its marker substring,
        /// using the corresponding regex.
        /// </summary>
        private static string EscapeLiterals(string format)
        {
            if (format.Contains(AMV.K(12327)))
                format = Escape(FirstLiteralRegex, format);

            if (format.Contains(AMV.K(31381)))
                format = Escape(SecondLiteralRegex, format);

            return format;
        }
        private static string Escape(Regex regex, string format)
        {
            // Every match is rewritten by EscapeMatch, which wraps the matched text in a fixed
            // composite format.
            return regex.Replace(format, Evaluators.Instance.EscapeMatch);
        }

        private static Color? ParseColor(string name)
        {
            // Names carrying a fixed prefix are palette references, and the index is read from the
            // sixth character on. A failed parse leaves 0, which GetPaletteColor maps to null.
            name = name.ToLower();
            if (name.StartsWith(AMV.K(6465)))
            {
                int colorIndex;
                var _ = int.TryParse(name.Substring(5), out colorIndex);
                return GetPaletteColor(colorIndex);
            }
            else if (AMV.K(31384) == name)
            {
                return Colors.Black;
            }
            else if (AMV.K(31395) == name)
            {
                return Colors.White;
            }
            else if (AMV.K(31406) == name)
            {
                return Colors.Red;
            }
            else if (AMV.K(31413) == name)
            {
                return Colors.Green;
            }
            else if (AMV.K(31424) == name)
            {
                return Colors.Blue;
            }
            else if (AMV.K(31433) == name)
            {
                return Colors.Yellow;
            }
            else if (AMV.K(31446) == name)
            {
                return Colors.Magenta;
            }
            else if (AMV.K(31461) == name)
            {
                return Colors.Cyan;
            }
            else return default(Color?);
        }

        private static Color[] GetPalette()
        {
            // The array is built on first call and cached. It holds 64 ARGB entries and then the
            // window text and window system colors, read once at build time, for 66 entries in
            // total.
            return CellValueFormatter.paletteColors ?? (CellValueFormatter.paletteColors = new[]
			{
				FromArgbValue(4278190080L), FromArgbValue(4294967295L), FromArgbValue(4294901760L), FromArgbValue(4278255360L), FromArgbValue(4278190335L),
				FromArgbValue(4294967040L), FromArgbValue(4294902015L), FromArgbValue(4278255615L), FromArgbValue(4278190080L), FromArgbValue(4294967295L),
				FromArgbValue(4294901760L), FromArgbValue(4278255360L), FromArgbValue(4278190335L), FromArgbValue(4294967040L), FromArgbValue(4294902015L),
				FromArgbValue(4278255615L), FromArgbValue(4286578688L), FromArgbValue(4278222848L), FromArgbValue(4278190208L), FromArgbValue(4286611456L),
				FromArgbValue(4286578816L), FromArgbValue(4278222976L), FromArgbValue(4290822336L), FromArgbValue(4286611584L), FromArgbValue(4288256511L),
				FromArgbValue(4288230246L), FromArgbValue(4294967244L), FromArgbValue(4291624959L), FromArgbValue(4284874854L), FromArgbValue(4294934656L),
				FromArgbValue(4278216396L), FromArgbValue(4291611903L), FromArgbValue(4278190208L), FromArgbValue(4294902015L), FromArgbValue(4294967040L),
				FromArgbValue(4278255615L), FromArgbValue(4286578816L), FromArgbValue(4286578688L), FromArgbValue(4278222976L), FromArgbValue(4278190335L),
				FromArgbValue(4278242559L), FromArgbValue(4291624959L), FromArgbValue(4291624908L), FromArgbValue(4294967193L), FromArgbValue(4288269567L),
				FromArgbValue(4294941132L), FromArgbValue(4291598847L), FromArgbValue(4294954137L), FromArgbValue(4281558783L), FromArgbValue(4281584844L),
				FromArgbValue(4288269312L), FromArgbValue(4294953984L), FromArgbValue(4294940928L), FromArgbValue(4294927872L), FromArgbValue(4284901017L),
				FromArgbValue(4288059030L), FromArgbValue(4278203238L), FromArgbValue(4281571686L), FromArgbValue(4278203136L), FromArgbValue(4281545472L),
				FromArgbValue(4288230144L), FromArgbValue(4288230246L), FromArgbValue(4281545625L), FromArgbValue(4281545523L),
				System.Windows.SystemColors.WindowTextColor, System.Windows.SystemColors.WindowColor
			});
        }
        /// <summary>
        /// The bytes are unpacked assuming little-endian order: 0x11223344 gives A=0x11, R=0x22,
        /// G=0x33, B=0x44.
        /// </summary>
        private static Color FromArgbValue(long argb)
        {
            var bytes = BitConverter.GetBytes(argb);
            return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
        }
        private static Color? GetPaletteColor(int number)
        {
            // Palette numbers are 1-based, so valid inputs run from 1 to the palette length;
            // anything else returns null.
            var index = number - 1;
            var colors = GetPalette();
            if (index >= 0 && index < colors.Length)
                return colors[index];

            return null;
        }
        /// <summary>
        /// Set only by Format, and shared by all callers because it is static.
        /// </summary>
        internal static Color? LastColor { get; private set; }
        /// <summary>
        /// Holds the regex match callbacks in one shared instance. Many of them ignore the match
        /// text and return a fixed string.
        /// </summary>
        private sealed class Evaluators
        {
            public static readonly Evaluators Instance = new Evaluators();

            internal string TextPadding(Match match)
            {
                return AMV.K(3555);
            }

            internal string NumberPadding(Match match)
            {
                return AMV.K(3555);
            }

            internal string ToLower(Match match)
            {
                return match.Value.ToLowerInvariant();
            }

            internal string ToUpper(Match match)
            {
                return match.Value.ToUpperInvariant();
            }

            internal string FirstDateToken(Match match)
            {
                return AMV.K(20956);
            }

            internal string SecondDateToken(Match match)
            {
                return AMV.K(8847);
            }

            internal string WrapCurrency(Match match)
            {
                return string.Format(AMV.K(6485), match.Value.Trim());
            }

            internal string ReplaceDigits(Match match)
            {
                // Emits one piece per matched character, with '-' mapped to one fixed string and
                // every other character to another, so "-12" yields three pieces.
                string text = string.Empty;
                int i = 0;
                while (i < (int)match.Length)
                {
                    text += ((match.ToString()[i] == '-') ? AMV.K(4654) : AMV.K(3555));
                    i++;
                }
                return text;
            }

            internal string ReplaceDecimals(Match match)
            {
                string text = string.Empty;
                int i = 0;
                // Emits one fixed string per matched character, keeping the output length in step
                // with the match.
                while (i < match.Length)
                {
                    i++;
                    text += AMV.K(3555);
                }
                return text;
            }
            internal string ReplaceNumeratorDigits(Match match)
            {
                string text = string.Empty;
                for (int i = 0; i < match.Length; i++)
                {
                    text += AMV.K(3555);
                }
                return text;
            }
            internal string ReplaceDenominatorDigits(Match match)
            {
                string text = string.Empty;
                for (int i = 0; i < match.Length; i++)
                {
                    text += AMV.K(3555);
                }
                return text;
            }

            internal string RestoreCurrency(Match match)
            {
                // Converts the wrapped currency token back, using the table lookup in
                // CurrencyCodes.
                return IxvoTran.Spreadsheet.Wpf.CurrencyCodes.O(match.Value);
            }

            internal string FinalPadding(Match match)
            {
                return AMV.K(3555);
            }

            internal string EscapeMatch(Match match)
            {
                return string.Format(AMV.K(54498), match.Value);
            }
        }
        /// <summary>
        /// Carries the date and provider for the date callbacks; FormatDate sets both before any
        /// callback runs.
        /// </summary>
        private sealed class DateFormatContext
        {
            public Date Value;

            public IFormatProvider Provider;
            public DateFormatContext()
            {
            }
            internal string FirstLetter(Match match)
            {
                // Formats the date with a fixed format, uppercases the first character, and wraps
                // it the same way EscapeMatch does.
                return string.Format(AMV.K(54498), Date.WN(this.Value).ToString(AMV.K(54173), this.Provider).Substring(0, 1).ToUpperInvariant());
            }
            internal string Milliseconds(Match match)
            {
                Int32 milliseconds = Date.WN(this.Value).Millisecond;
                // Uses the matched text as the integer format for the millisecond value, so its
                // shape sets the number of digits.
                return milliseconds.ToString(match.Value, this.Provider);
            }
        }
    }
}
