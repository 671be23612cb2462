/*
 * Converts spreadsheet values to display strings using Excel-style number format codes, and infers
 * a value type from a format code. Format picks a section of a ';'-separated code by the sign of
 * the value, then sends the value to date, time, number or text rendering. The date and number
 * paths rewrite Excel codes into .NET custom format strings with the compiled regexes below, then
 * call ToString. Fraction codes go through SplitFraction and GCD, which find a numerator and
 * denominator that fit the code's digit limit. A color code found in the format is kept in static
 * LastColor, which every Format call resets first, so callers must read it right after the call
 * and before formatting anything else.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using IxvoTran.Spreadsheet.Wpf.Expressions;
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Media;

	internal static class ExcelCompatibilityUtils
	{
        /// <summary>
        /// Palette for indexed color codes, built lazily by GetColors and then reused.
        /// </summary>
        private static Color[] colors;
        /// <summary>
        /// Color taken from the code of the last formatted value, or null when there was none. It
        /// is static, so all callers share it; it is exposed through LastColor.
        /// </summary>
        private static Color? lastColor;

        /// <summary>
        /// Lazily matches a double-quoted segment, and the next regex matches a single-quoted one;
        /// [\w\W] matches any character, line breaks included.
        /// </summary>
        private static readonly Regex quotedRegex = new Regex(@"""([\w\W]*?)""");
        private static readonly Regex quotedRegex2 = new Regex("'([\\w\\W]*?)'");
        /// <summary>
        /// Matches a '#' that is not preceded by '?' and not followed by '-', '.', '%' or '/';
        /// Format wraps each such match as a literal before it does anything else.
        /// </summary>
        private static readonly Regex octothorpeRegex = new Regex(@"(?<!\?)#(?!(-|\.|%|/))");
        /// <summary>
        /// Matches exactly two 'd' in either case, so 'ddd' and 'dddd' do not match; a match marks
        /// a date format.
        /// </summary>
        private static readonly Regex ddRegex = new Regex(@"(?<!d)dd(?!d)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches exactly four 'a'. When a day code is also present, it sends the value down the
        /// date path even when the value is above 1.
        /// </summary>
        private static readonly Regex atRegex = new Regex(@"(?<!a)aaaa(?!a)", RegexOptions.IgnoreCase);
        private static readonly Regex yRegex = new Regex(@"(?<!y)yy(?!y)");
        private static readonly Regex mRegex = new Regex(@"(?<!m)mmmm(?!m)");
        /// <summary>
        /// Matches exactly two 'm' that are not next to ':', so minutes in 'hh:mm' or 'mm:ss' stay
        /// as they are, while a month 'mm' is uppercased to .NET's 'MM'.
        /// </summary>
        private static readonly Regex mmRegex = new Regex(@"(?<!m|:)mm(?!m|:)", RegexOptions.IgnoreCase);
        private static readonly Regex qRegex = new Regex(@"(?<!q)qqqq(?!q)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Format and ExcelFormatToType treat a match as a time format, unless fraction digits
        /// follow a '/'.
        /// </summary>
        private static readonly Regex sRegex = new Regex(@"(?<!s)ss.0*(?!s)", RegexOptions.IgnoreCase);
        /// <summary>
        /// A 'q' followed by month or quarter letters; ValueToStringDate deletes such runs before
        /// calling ToString.
        /// </summary>
        private static readonly Regex quarterRegex = new Regex(@"([qQ])([mMqQ]+)");
        /// <summary>
        /// amRegex matches A/P in either case; amRegex2 and amRegex3 match only the uppercase AM/PM
        /// and A/P forms.
        /// </summary>
        private static readonly Regex amRegex = new Regex(@"[aA]{1}/[pP]{1}");
        private static readonly Regex amRegex2 = new Regex(@"AM/PM");
        private static readonly Regex amRegex3 = new Regex(@"A/P");

        /// <summary>
        /// A single '#' or '?' not preceded by '?' and not followed by '-', '.', '%', 'x' or '/';
        /// its first match becomes the numerator's format.
        /// </summary>
        private static readonly Regex digitZeroRegex = new Regex(@"(?<!\?)[#?](?!(-|\.|%|x|/))");
        /// <summary>
        /// Runs of '?' followed by a space. The length of the first match sets SplitFraction's
        /// denominator limit, and the match, with '?' turned into '0', becomes the denominator's
        /// format.
        /// </summary>
        private static readonly Regex wholePartRegex = new Regex(@"[?]+ ");
        /// <summary>
        /// Same as the previous regex, but with '0' allowed too; every match is collapsed to one
        /// space in text and number output.
        /// </summary>
        private static readonly Regex wholePartRegex2 = new Regex(@"[?0]+ ");
        /// <summary>
        /// A run of '0', or of '#'/'?', directly after '/', i.e. the denominator part of a fraction
        /// code. A match keeps a format out of the date and time paths.
        /// </summary>
        private static readonly Regex fractionPartRegex = new Regex(@"((?<=/)[0]+)|((?<=/)[#?]+)", RegexOptions.IgnorePatternWhitespace);
        private static readonly Regex colorRegex = new Regex(@"(?<!"")[?](?!"")(?!\')", RegexOptions.IgnoreCase);

        /// <summary>
        /// Formats numeric value by {Excel's format codes}(https://support.office.com/en-ie/article/number-format-codes-5026bbd6-04bc-48cd-bf33-80f18b4eae68).
        /// </summary>
        /// <param name="val">Value which is to be formated.</param>
        /// <param name="format">The format code.</param>
        /// <param name="ci">CultureInfo containing the corresponding number format information. If <code>null</code> (<code>Nothing</code> in Visual Basic) the current system culture is used.</param>
        /// <returns>Formatted value</returns>
        public static string Format(object val, string format, CultureInfo ci)
        {
            return Format(val, format, ci, false);
        }

        /// <summary>
        /// Formats numeric value by {Excel's format codes}(https://support.office.com/en-ie/article/number-format-codes-5026bbd6-04bc-48cd-bf33-80f18b4eae68).
        /// </summary>
        /// <param name="val">Value which is to be formated.</param>
        /// <param name="format">The format code.</param>
        /// <param name="ci">CultureInfo containing the corresponding number format information. If <code>null</code> (<code>Nothing</code> in Visual Basic) the current system culture is used.</param>
        /// <param name="exportFormatOnly">When this is `true` the value is not formatted by the format code; the format code only selects how the value is interpreted.</param>
        /// <returns>Formatted value</returns>
        public static string Format(object val, string format, CultureInfo ci, bool exportFormatOnly)
        {
            // Cleared on every call, early returns included, so LastColor reflects only this
            // value's format.
            LastColor = null;
            if (val == null)
            {
                return string.Empty;
            }

            // For an array result, only the top-left element is formatted.
            if (val is ArrayExpression)
            {
                return Format(((ArrayExpression)val).Value[0, 0], format, ci, exportFormatOnly);
            }

            try
            {
                if (!string.IsNullOrEmpty(format))
                {
                    // Backslash escapes are dropped outright, and the escaped character stays as a
                    // plain format character.
                    format = format.Replace(@"\", "");
                    // This runs before the General check and the section split, so every section
                    // sees the quoted '#'.
                    format = QuoteMatches(octothorpeRegex, format);

                    // General on any formattable value uses the culture's default rendering and
                    // ignores every other rule.
                    if (format.ToLowerInvariant() == MathParser.GeneralFormat && val is IFormattable)
                    {
                        return ((IFormattable)val).ToString(null, ci);
                    }

                    // If the format contains more than one section, the section to use depends
                    // on whether the value is positive, negative or zero.
                    string[] sectionParts = format.Split(new char[] { ';' });

                    bool multipleSections = sectionParts.Length > 1;

                    if (val is Text)
                    {
                        if (format.Contains(MathParser.TextFormat))
                        {
                            // The fourth section is used alone only when there are exactly four
                            // sections; otherwise the whole format string is used, semicolons
                            // included.
                            string textFormatString = multipleSections && sectionParts.Length == 4 ? sectionParts[3] : format;

                            Text textValue = val as Text;
                            // Digit runs followed by a space collapse to one space, the
                            // TextFormatChars.TextFormat marker is removed, and each
                            // MathParser.TextFormat placeholder gets the text. A Text value whose
                            // format lacks the placeholder falls through to the IFormattable path
                            // below.
                            var result = wholePartRegex2.Replace(textFormatString, (m) => " ").Replace(TextFormatChars.TextFormat, string.Empty).Replace(MathParser.TextFormat, textValue.Value);
                            return new Text(result).ToString();
                        }
                    }

                    if (val is Numeric)
                    {
                        Numeric value = val as Numeric;

                        // The Logical and Text formats apply only when they equal the whole format
                        // code, compared case-insensitively.
                        if (format.ToLowerInvariant() == MathParser.LogicalFormat)
                        {
                            return new Logical(value.Value).ToString(null, ci);
                        }
                        else if (format.ToLowerInvariant() == MathParser.TextFormat)
                        {
                            return new Text(value.Value.ToString(ci)).ToString();
                        }

                        if (multipleSections)
                        {
                            // Section choice, e.g. for '0.00;(0.00);0': -3 takes '(0.00)', 0 takes
                            // the third section and 5 takes '0.00'. With only two sections, zero
                            // uses the first.
                            if (value.Value < 0 && sectionParts.Length >= 2)
                            {
                                format = sectionParts[1];

                                if (!exportFormatOnly)
                                {
                                    // The sign now comes from the section's own text, so the value
                                    // is rebuilt as its absolute value with the same runtime type;
                                    // this needs a constructor that accepts that value. Export
                                    // mode keeps the sign because the format is not applied.
                                    value = (Numeric)Activator.CreateInstance(
                                    value.GetType(),
                                    new object[] { Math.Abs(value.Value) });
                                }
                            }
                            else if (value.Value == 0 && sectionParts.Length >= 3)
                            {
                                format = sectionParts[2];
                            }
                            else
                            {
                                format = sectionParts[0];
                            }
                        }

                        // Any '@' in the chosen section renders the number as text, using the same
                        // substitutions as the text path.
                        if (format.Contains('@'))
                        {
                            var result = wholePartRegex2.Replace(format, (m) => " ").Replace(TextFormatChars.TextFormat, string.Empty).Replace(MathParser.TextFormat, value.Value.ToString(ci));
                            return new Text(result).ToString();
                        }

                        // On a match, the matched group is looked up as a color and stored in
                        // lastColor, and the matched text is removed from the format before
                        // rendering.
                        Match colorMatch = colorRegex.Match(format);
                        if (colorMatch.Success)
                        {
                            // look for cell color code
                            lastColor = GetColorFromCode(colorMatch.Groups[1].Value);
                            format = colorRegex.Replace(format, "");
                        }

                        // Typed values are checked first: a Date with a day code, or a Time with a
                        // seconds code, is rendered as its own type. In export mode the format
                        // becomes null, so the type's default rendering is used.
                        if (value is Date)
                        {
                            if (ddRegex.IsMatch(format))
                            {
                                return ValueToStringDate(value as Date, exportFormatOnly ? null : format, ci);
                            }
                        }

                        if (value is Time)
                        {
                            if (sRegex.IsMatch(format))
                            {
                                Time time = value as Time;
                                return ValueToStringTime(time, exportFormatOnly ? null : format, ci);
                            }
                        }

                        // Any other numeric value that has a day code and no fraction part is read
                        // as a date serial.
                        if (value != null && ddRegex.IsMatch(format))
                        {
                            if (!fractionPartRegex.IsMatch(format))
                            {
                                // In export mode this branch pairs the culture's short date and
                                // short time patterns, and the other branch uses the default
                                // rendering. Outside export mode, both branches apply the format
                                // unchanged.
                                if (atRegex.IsMatch(format) || value.Value <= 1)
                                {
                                    return ValueToStringDate(new Date(value.Value), exportFormatOnly ? ci.DateTimeFormat.ShortDatePattern + " " + ci.DateTimeFormat.ShortTimePattern : format, ci);
                                }
                                else
                                {
                                    return ValueToStringDate(new Date(value.Value), exportFormatOnly ? null : format, ci);
                                }
                            }
                        }

                        if (value != null)
                        {
                            // A seconds code without a fraction part reads the number as a time.
                            if (sRegex.IsMatch(format))
                            {
                                if (!fractionPartRegex.IsMatch(format))
                                {
                                    return ValueToStringTime(new Time(value.Value), exportFormatOnly ? null : format, ci);
                                }
                            }
                        }

                        // Everything else is rendered as a plain number.
                        return ValueToStringNumber(new Number(value.Value), exportFormatOnly ? null : format, ci);
                    }
                }

                // Reached for a null or empty format, or for a non-numeric value that the text
                // path did not handle; the raw format string goes to IFormattable.
                if (val is IFormattable)
                {
                    return ((IFormattable)val).ToString(format, ci);
                }
            }
            catch (Exception)
            {
            }

            // Any exception above, and any value that is not IFormattable, falls back to plain
            // ToString.
            return val.ToString();
        }

        /// <summary>
        /// Infers the value type a format code implies, testing in this order: percent, logical, a
        /// currency symbol, a seconds code (Date if a day code is also present, else Time), a day
        /// code alone, then AM/PM or A/P as Number. Returns null when nothing matches. A seconds
        /// code followed by fraction digits skips the day-code test and goes straight to the AM/PM
        /// checks.
        /// </summary>
        internal static Type ExcelFormatToType(string format, CultureInfo ci)
        {
            if (format.Contains(MathParser.PercentageFormat))
            {
                return typeof(Percent);
            }
            else if (format.ToLowerInvariant() == MathParser.LogicalFormat)
            {
                return typeof(Logical);
            }
            else if (CurrencyUtils.GetCurrencyChars().Keys.Any(format.Contains))
            {
                return typeof(Currency);
            }
            else if (sRegex.IsMatch(format))
            {
                if (!fractionPartRegex.IsMatch(format))
                {
                    if (ddRegex.IsMatch(format))
                    {
                        return typeof(Date);
                    }
                    else
                    {
                        return typeof(Time);
                    }
                }
            }
            else if (ddRegex.IsMatch(format) && !fractionPartRegex.IsMatch(format))
            {
                return typeof(Date);
            }

            if (amRegex2.IsMatch(format))
            {
                return typeof(Number);
            }
            if (amRegex3.IsMatch(format))
            {
                return typeof(Number);
            }

            return null;
        }

        private static string ValueToStringDate(Date value, string format, IFormatProvider ci)
        {
            // The helper carries the value and the provider into the MatchEvaluator callbacks,
            // which receive only the Match.
            ValueToStringHelper helper = new ValueToStringHelper();
            helper.Value = value;
            helper.Provider = ci;

            // A null or empty format uses the type's default rendering; export mode reaches this
            // with null.
            if (string.IsNullOrEmpty(format))
            {
                var result = helper.Value.ToString(format, helper.Provider);
                return result;
            }

            format = ReplaceQuotedLiterals(format);
            // Exactly two case-sensitive 'y' are wrapped as literal text by QuoteMatches.
            format = QuoteMatches(yRegex, format);

            // Four 'm' in either case become lowercase 'mmmm'. mmRegex and the single-'m' pass
            // both skip longer runs, so 'mmmm' reaches ToString unchanged.
            format = mRegex.Replace(format, m => m.Value.ToLowerInvariant());

            bool isOnlyMonthFormat = false;
            // In .NET a one-character format string is a standard specifier, so the leading space
            // makes it a custom format; the extra first character is cut from the output below.
            if (format == "m" || format == "M")
            {
                format = format.Insert(0, " ");
                isOnlyMonthFormat = true;
            }

            format = mmRegex.Replace(format, m => m.Value.ToUpperInvariant());

            // A single lowercase 'm' is replaced by the month name's first letter, uppercased and
            // quoted, e.g. March gives a literal 'M'.
            format = new Regex(@"(?<!m)m(?!m)").Replace(format, new MatchEvaluator(helper.HandleMonthInitial));

            // Four 'q' are replaced by the date's millisecond component, formatted with the
            // matched text.
            format = qRegex.Replace(format, new MatchEvaluator(helper.HandleMilliseconds));
            // An A/P marker becomes 'Q', and the next pass deletes any q/Q followed by m or q
            // letters.
            format = amRegex.Replace(format, m => "Q");
            format = quarterRegex.Replace(format, m => "");

            string output = helper.Value.ToString(format, helper.Provider);

            // Drops the leading space that was added for a bare 'm' or 'M'.
            if (isOnlyMonthFormat)
            {
                output = output.Substring(1, output.Length - 1);
            }

            return output;
        }

        private static string ValueToStringTime(Time value, string format, IFormatProvider ci)
        {
            return value.ToString(format, ci);
        }

        /// <summary>
        /// Renders a number with a format code. '?' placeholders and fractions, which .NET custom
        /// numeric formats do not treat as digit codes, get special handling; all other codes go
        /// straight to ToString. At the end, digit runs followed by a space are collapsed to one
        /// space.
        /// </summary>
        private static string ValueToStringNumber(Numeric value, string format, IFormatProvider ci)
        {
            if (string.IsNullOrEmpty(format))
            {
                return value.ToString(format, ci);
            }

            string retVal = string.Empty;
            bool handleQuestionL = false;

            // Denominator digits after '/' are wrapped with TextFormatChars.DoubleQuote.
            // Apostrophes are swapped for '&' while this is done, and the swap is undone after
            // rendering.
            if (fractionPartRegex.IsMatch(format))
            {
                if (format.Contains("\'"))
                {
                    format = format.Replace('\'', '&');
                }

                format = fractionPartRegex.Replace(format, (m) => string.Format(TextFormatChars.DoubleQuote, m.Value.Trim()));
                handleQuestionL = true;
            }

            if (format.Contains('?'))
            {
                if (!format.Contains('/'))
                {
                    // Without '/', each '?' becomes '0' for .NET, and any AM/PM or A/P text in the
                    // output is replaced by the same number of spaces.
                    string replacedFormat = format.Replace('?', '0');
                    retVal = value.ToString(replacedFormat, ci);
                    retVal = amRegex2.Replace(retVal, EvaluatorToMinusOrSpaces);
                    retVal = amRegex3.Replace(retVal, EvaluatorToSpaces);
                }
                else
                {
                    int s;
                    long integerPart;
                    long n;
                    long d;

                    // SplitFraction yields the sign, the whole part and a reduced numerator and
                    // denominator, e.g. 1.75 with a '#' code and a denominator limit of at least 4
                    // gives s=1, integerPart=1, n=3, d=4.
                    SplitFraction(value.Value, format, ci, out s, out integerPart, out n, out d);

                    // A zero numerator prints the signed whole part alone, which is 0 when the
                    // code has no '#'.
                    if (n == 0)
                    {
                        return (s * integerPart).ToString(ci);
                    }

                    // The numerator and denominator get their formats from the first single
                    // placeholder and the first '?' run with a trailing space, with '?' turned
                    // into '0'; AM/PM text in either is blanked.
                    string numerator = n.ToString(digitZeroRegex.Match(format).Value.Replace(TextFormatChars.QuestionMark, TextFormatChars.NumberZero), ci);
                    string denominator = d.ToString(wholePartRegex.Match(format).Value.Replace(TextFormatChars.QuestionMark, TextFormatChars.NumberZero), ci);
                    numerator = amRegex2.Replace(numerator, EvaluatorToSpaces);
                    denominator = amRegex2.Replace(denominator, EvaluatorToSpaces);

                    // Assembled as the sign, then the whole part and a space if it is nonzero,
                    // then 'n/d', e.g. '-1 3/4' for -1.75 under the same limits.
                    retVal = string.Format("{0}{1}{2}/{3}", s == -1 ? TextFormatChars.Minus : string.Empty, integerPart != 0 ? integerPart + " " : string.Empty, numerator, denominator);
                }
            }
            else
            {
                retVal = value.ToString(format, ci);
            }

            if (handleQuestionL)
            {
                // Fraction matches in the output are mapped through CurrencyCodes.GetSymbol, and
                // '&' is turned back into apostrophes.
                retVal = fractionPartRegex.Replace(retVal, m => CurrencyCodes.GetSymbol(m.Value))
                                .Replace('&', '\'');
            }

            retVal = wholePartRegex2.Replace(retVal, m => " ");

            return retVal;
        }

        /// <summary>
        /// Builds a string as long as the match, keeping each '-' as TextFormatChars.Minus and
        /// turning every other character into a space, so the output width does not change.
        /// </summary>
        private static string EvaluatorToMinusOrSpaces(Match m)
        {
            string result = string.Empty;
            for (int i = 0; i < m.Length; i++)
            {
                if (m.ToString()[i] == '-')
                {
                    result += TextFormatChars.Minus;
                }
                else
                {
                    result += " ";
                }
            }

            return result;
        }

        private static string EvaluatorToSpaces(Match m)
        {
            return new string(' ', m.Length);
        }

        /// <summary>
        /// Splits a number into sign, whole part and a fraction n/d whose denominator stays within
        /// a limit. The whole part is split off only when the code contains '#'; otherwise it stays
        /// in the numerator. The limit is 10^k − 1, where k is the length of the first
        /// wholePartRegex match: '?? ' gives k=3 and 999, and no match gives 0.
        /// </summary>
        private static void SplitFraction(double input, string format, IFormatProvider ci, out int s, out long ip, out long n, out long d)
        {
            // Caps the continued-fraction loop at about 65 passes, so inputs whose expansion does
            // not terminate still stop.
            int maxSteps = 64;

            s = Math.Sign(input);
            input = Math.Abs(input);

            long integerPart = 0;
            if (format.Contains('#'))
            {
                integerPart = (long)input;
                input = input % 1;
            }

            int maxFDigitCount = (int)Math.Pow(10, wholePartRegex.Match(format).Length) - 1;
            long N = (long)input;
            double D = 1;
            double D0 = 0;
            // Continued-fraction expansion: x1 holds the remaining term, D and D0 the last two
            // denominators, and N is rounded from input·D, so N/D is the current convergent. For
            // example, 0.75 gives 1/1 after one pass and 3/4 after the second, where N/D equals
            // the input and the loop ends.
            double x1 = input;
            while (x1 != Math.Floor(x1) && Math.Abs(input - N / D) > double.Epsilon)
            {
                x1 = 1 / (x1 - Math.Floor(x1));
                double D2 = D;
                D = Math.Floor(x1) * D + D0;

                // If the denominator or numerator hits a long boundary on the cast, the previous
                // convergent is restored and the expansion stops.
                if ((long)D == long.MinValue || (long)D == long.MaxValue)
                {
                    D = D2;
                    break;
                }

                long N2 = N;
                N = (long)(input * D + 0.5);
                if (N == long.MinValue || N == long.MaxValue)
                {
                    D = D2;
                    N = N2;
                    break;
                }

                D0 = D2;

                if (maxSteps-- < 0)
                {
                    break;
                }
            }

            // Reduces the fraction by its greatest common divisor; both parts are then made
            // non-negative.
            long gcd = GCD(Math.Abs(N), (long)Math.Abs(D));

            N /= gcd;
            D /= gcd;

            if (N < 0)
            {
                N = -N;
            }

            if (D < 0)
            {
                D = -D;
            }

            // The denominator is over the limit, so the closest fraction whose denominator fits is
            // searched for. The loop walks the continued fraction of N/D, keeps the last two
            // convergents as ns0/ds1 and ns1/ds0, and stops before the next denominator would
            // reach the limit.
            if (D > maxFDigitCount)
            {
                long ns0 = 0;
                long ns1 = 1;
                long ds1 = 1;
                long ds0 = 0;
                long n2 = N, d2 = (long)D;
                while (true)
                {
                    long an2 = (long)Math.Floor((double)n2 / (double)d2);
                    long ds2 = ds1 + an2 * ds0;
                    if (ds2 >= maxFDigitCount)
                    {
                        break;
                    }

                    long tmp = ns0;
                    ns0 = ns1;
                    ds1 = ds0;
                    ns1 = tmp + an2 * ns1;
                    ds0 = ds2;
                    long tmp2 = n2;
                    n2 = d2;
                    d2 = tmp2 - an2 * d2;
                }

                // step3 is the largest multiplier that keeps the semiconvergent's denominator
                // within the limit. The semiconvergent n3 is compared with the last convergent
                // ns1/ds0, and the one closer to the input is kept; ties, or a convergent
                // denominator at the limit, go to the semiconvergent.
                long step3 = (long)Math.Floor((double)(maxFDigitCount - ds1) / (double)ds0);
                double n3 = (double)(ns0 + step3 * ns1) / (double)(ds1 + step3 * ds0);

                if (Math.Abs((double)ns1 / (double)ds0 - input) >= Math.Abs(n3 - input) || ds0 >= maxFDigitCount)
                {
                    N = ns0 + step3 * ns1;
                    D = ds1 + step3 * ds0;
                }
                else
                {
                    N = ns1;
                    D = ds0;
                }
            }

            ip = integerPart;
            n = N;
            d = (long)D;
        }

        /// <summary>
        /// Binary GCD using shifts and subtraction on non-negative inputs; if either argument is
        /// zero, the other is returned. Example: GCD(12, 18) strips one shared factor of 2 (k=1),
        /// reduces 6 and 9 to 3, and returns 3 &lt;&lt; 1 = 6.
        /// </summary>
        private static long GCD(long a, long b)
        {
            if (a == 0)
            {
                return b;
            }
            if (b == 0)
            {
                return a;
            }

            int k = 0;
            // Counts the shared factors of two in k; the final shift restores them.
            while (((a | b) & 1) == 0)
            {
                a >>= 1;
                b >>= 1;
                ++k;
            }
            while ((a & 1) == 0)
            {
                a >>= 1;
            }

            // Both values are odd here. Subtracting the smaller from the larger leaves an even
            // difference, whose factors of two are stripped on the next pass, until b reaches 0
            // and a holds the odd part of the GCD.
            do
            {
                while ((b & 1) == 0)
                {
                    b >>= 1;
                }
                if (a > b)
                {
                    long tmp = b;
                    b = a;
                    a = tmp;
                }
                b = b - a;
            } while (b != 0);

            return a << k;
        }

        /// <summary>
        /// Passes the format through QuoteMatches for double-quoted and then single-quoted
        /// segments, each pass behind its own Contains check.
        /// </summary>
        private static string ReplaceQuotedLiterals(string format)
        {
            if (format.Contains(quotedRegex.ToString()))
            {
                format = QuoteMatches(quotedRegex, format);
            }

            if (format.Contains(quotedRegex2.ToString()))
            {
                format = QuoteMatches(quotedRegex2, format);
            }

            return format;
        }

        private static string QuoteMatches(Regex quoteSymbol, string format)
        {
            return quoteSymbol.Replace(format, EvaluatorQuote);
        }

        /// <summary>
        /// The whole match, quote characters included, fills TextFormatChars.LiteralFormat.
        /// </summary>
        private static string EvaluatorQuote(Match m)
        {
            return string.Format(TextFormatChars.LiteralFormat, m.Value);
        }

        /// <summary>
        /// Maps a color code, lowercased first, to a color. An indexed code goes to the palette,
        /// the eight named codes map to the matching WPF Colors, and anything else returns null.
        /// </summary>
        private static Color? GetColorFromCode(string colorName)
        {
            colorName = colorName.ToLower();

            if (colorName.StartsWith(MathParser.ColorIndexFormat))
            {
                int n;
                // If the index does not parse, n stays 0, which the palette lookup rejects by
                // returning null.
                var isNumeric = int.TryParse(colorName.Substring(5), out n);

                return SearchColorIndexedPalette(n);
            }

            if (MathParser.ColorFormatBlack == colorName)
            {
                return Colors.Black;
            }

            if (MathParser.ColorFormatWhite == colorName)
            {
                return Colors.White;
            }

            if (MathParser.ColorFormatRed == colorName)
            {
                return Colors.Red;
            }

            if (MathParser.ColorFormatGreen == colorName)
            {
                return Colors.Green;
            }

            if (MathParser.ColorFormatBlue == colorName)
            {
                return Colors.Blue;
            }

            if (MathParser.ColorFormatYellow == colorName)
            {
                return Colors.Yellow;
            }

            if (MathParser.ColorFormatMagenta == colorName)
            {
                return Colors.Magenta;
            }

            if (MathParser.ColorFormatCyan == colorName)
            {
                return Colors.Cyan;
            }

            return null;
        }

        /// <summary>
        /// Builds the indexed palette on first use and caches it: 64 fixed ARGB entries followed by
        /// the system window text and window colors as read at that time, 66 entries in all.
        /// </summary>
        private static Color[] GetColors()
        {
            if (colors == null)
            {
                colors = new[] {
                GetArgbToColor(0xff000000), GetArgbToColor(0xffffffff), GetArgbToColor(0xffff0000), GetArgbToColor(0xff00ff00), 
                GetArgbToColor(0xff0000ff), GetArgbToColor(0xffffff00), GetArgbToColor(0xffff00ff), GetArgbToColor(0xff00ffff), 
                GetArgbToColor(0xff000000), GetArgbToColor(0xffffffff), GetArgbToColor(0xffff0000), GetArgbToColor(0xff00ff00), 
                GetArgbToColor(0xff0000ff), GetArgbToColor(0xffffff00), GetArgbToColor(0xffff00ff), GetArgbToColor(0xff00ffff), 
                GetArgbToColor(0xff800000), GetArgbToColor(0xff008000), GetArgbToColor(0xff000080), GetArgbToColor(0xff808000), 
                GetArgbToColor(0xff800080), GetArgbToColor(0xff008080), GetArgbToColor(0xffc0c0c0), GetArgbToColor(0xff808080), 
                GetArgbToColor(0xff9999ff), GetArgbToColor(0xff993366), GetArgbToColor(0xffffffcc), GetArgbToColor(0xffccffff), 
                GetArgbToColor(0xff660066), GetArgbToColor(0xffff8080), GetArgbToColor(0xff0066cc), GetArgbToColor(0xffccccff), 
                GetArgbToColor(0xff000080), GetArgbToColor(0xffff00ff), GetArgbToColor(0xffffff00), GetArgbToColor(0xff00ffff), 
                GetArgbToColor(0xff800080), GetArgbToColor(0xff800000), GetArgbToColor(0xff008080), GetArgbToColor(0xff0000ff), 
                GetArgbToColor(0xff00ccff), GetArgbToColor(0xffccffff), GetArgbToColor(0xffccffcc), GetArgbToColor(0xffffff99), 
                GetArgbToColor(0xff99ccff), GetArgbToColor(0xffff99cc), GetArgbToColor(0xffcc99ff), GetArgbToColor(0xffffcc99), 
                GetArgbToColor(0xff3366ff), GetArgbToColor(0xff33cccc), GetArgbToColor(0xff99cc00), GetArgbToColor(0xffffcc00), 
                GetArgbToColor(0xffff9900), GetArgbToColor(0xffff6600), GetArgbToColor(0xff666699), GetArgbToColor(0xff969696), 
                GetArgbToColor(0xff003366), GetArgbToColor(0xff339966), GetArgbToColor(0xff003300), GetArgbToColor(0xff333300), 
                GetArgbToColor(0xff993300), GetArgbToColor(0xff993366), GetArgbToColor(0xff333399), GetArgbToColor(0xff333333), 
                SystemColors.WindowTextColor, SystemColors.WindowColor };
            }
            return colors;
        }

        private static Color GetArgbToColor(long argb)
        {
            // BitConverter gives the long's bytes in machine order; on a little-endian system byte
            // 0 is the lowest, so 0xAARRGGBB yields A from byte 3, R from byte 2, G from byte 1
            // and B from byte 0.
            byte[] rgbval = BitConverter.GetBytes(argb);
            return Color.FromArgb(rgbval[3], rgbval[2], rgbval[1], rgbval[0]);
        }

        private static Color? SearchColorIndexedPalette(int index)
        {
            // Indexes are 1-based: index 1 returns the first entry, and anything outside 1 to 66
            // returns null.
            int realIndex = index - 1;

            var colorset = GetColors();
            if (realIndex >= 0 && realIndex < colorset.Length)
            {
                return colorset[realIndex];
            }

            return null;
        }

        /// <summary>
        /// Color from the most recent Format call, or null; Format resets it on entry.
        /// </summary>
        internal static Color? LastColor
        {
            get
            {
                return lastColor;
            }

            private set
            {
                lastColor = value;
            }
        }

        /// <summary>
        /// Carries the date and format provider into the regex MatchEvaluator callbacks used by
        /// ValueToStringDate.
        /// </summary>
        private sealed class ValueToStringHelper
        {
            public Date Value;
            public IFormatProvider Provider;

            internal string HandleMonthInitial(Match m)
            {
                DateTime date = Date.ToDateTime(Value);
                return string.Format(TextFormatChars.LiteralFormat, date.ToString(MathParser.MonthNameFormat, Provider).Substring(0, 1).ToUpperInvariant());
            }

            internal string HandleMilliseconds(Match m)
            {
                return Date.ToDateTime(Value).Millisecond.ToString(m.Value, Provider);
            }
        }
    }
}
