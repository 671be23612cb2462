/*
 * Parses and formats TimeSpan values using the separators and signs of a culture. TryParse trims
 * the text, removes a leading culture sign and splits on the culture time separator. It reads the
 * pieces according to how many there are, and negates the result at the end if a minus sign was
 * removed. Format rewrites an empty or one-character format into a fixed custom pattern and passes
 * it to FormatCore. FormatCore scans the pattern left to right, using CountRepeat, ParseQuoted and
 * PeekNext to decide how many characters each token consumes, and AppendPadded to write numbers.
 */
using System;
using System.Text;
using System.Globalization;

namespace A
{
    internal static class TimeSpanFormat
    {
        public static bool TryParse(string text, out TimeSpan result)
        {
            return TryParse(text, CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// Holds one format string per fraction digit count, indexed by the count minus one, so
        /// repeat values 1 to 7 map to entries 0 to 6.
        /// </summary>
        static string[] FractionFormats = new string[] { LKR.U(16593), LKR.U(36427), LKR.U(36432), LKR.U(36439), LKR.U(36448), LKR.U(36459), LKR.U(36472) };

        public static bool TryParse(string text, IFormatProvider provider, out TimeSpan result)
        {
            // A null provider falls back to the current culture, and null or empty text fails
            // before any parsing.
            if (provider == null)
                provider = CultureInfo.CurrentCulture;

            result = default(TimeSpan);

            if (string.IsNullOrEmpty(text))
                return false;

            text = text.Trim();

            double day = 0.0;
            int hours = 0,
                minutes = 0,
                seconds = 0;

            var dtfi = DateTimeFormatInfo.GetInstance(provider);
            var nfi = NumberFormatInfo.GetInstance(provider);

            bool negative = false;
            // The sign comes from the culture's NumberFormatInfo, and the remainder is trimmed
            // again, so a space between the sign and the number is allowed.
            if (text.StartsWith(nfi.NegativeSign))
            {
                negative = true;
                text = text.Substring(nfi.NegativeSign.Length);
                text = text.Trim();
            }
            else if (text.StartsWith(nfi.PositiveSign))
            {
                text = text.Substring(nfi.PositiveSign.Length);
                text = text.Trim();
            }

            var tokens = text.Split(new[] { dtfi.TimeSeparator }, StringSplitOptions.None);

            if (tokens.Length == 0)
                return false;
            // A single piece is a number of days: if OJR.U reports success, the value goes to
            // TimeSpan.FromDays, so a parsed 1.5 gives 36 hours.
            if (tokens.Length == 1)
            {
                if (OJR.U(tokens[0], NumberStyles.Any, provider, out day))
                {
                    if (negative)
                        day = -day;

                    result = TimeSpan.FromDays(day);
                    return true;
                }

                return false;
            }
            if (tokens.Length == 2)
            {
                // With two pieces, the first may hold hours and minutes joined by a literal '.',
                // and otherwise it is minutes alone. The second piece is seconds.
                var hMinutes = tokens[0].Split('.');
                if (hMinutes.Length == 2)
                {
                    if (!int.TryParse(hMinutes[0], out hours) ||
                        !int.TryParse(hMinutes[1], out minutes))
                        return false;
                }
                else if (hMinutes.Length == 1)
                {
                    if (!int.TryParse(hMinutes[0], out minutes))
                        return false;
                }
                else
                    return false;

                if (!int.TryParse(tokens[1], out seconds))
                    return false;

                // Fields are not range-checked; the constructor sums them, so 90 minutes and 0
                // seconds give 1:30:00.
                result = new TimeSpan(hours, minutes, seconds, 0);
                if (negative)
                    result = result.Negate();
                return true;
            }
            if (tokens.Length == 3)
            {
                // Three pieces are read like two, plus a trailing fraction.
                var hMinutes = tokens[0].Split('.');
                if (hMinutes.Length == 2)
                {
                    if (!int.TryParse(hMinutes[0], out hours) ||
                        !int.TryParse(hMinutes[1], out minutes))
                        return false;
                }
                else if (hMinutes.Length == 1)
                {
                    if (!int.TryParse(hMinutes[0], out minutes))
                        return false;
                }
                else
                    return false;

                if (!int.TryParse(tokens[1], out seconds))
                    return false;

                double milliseconds;
                if (!OJR.U(tokens[2], NumberStyles.Any, provider, out milliseconds))
                    return false;

                try
                {
                    var span = new TimeSpan(hours, minutes, seconds, 0);
                    // The last piece is multiplied by TicksPerSecond, so it is added as seconds: a
                    // parsed 0.25 adds 250 milliseconds. TimeSpan.Add throws OverflowException
                    // when the sum leaves TimeSpan's range, and that becomes a false return.
                    result = span.Add(TimeSpan.FromTicks((long)(milliseconds * TimeSpan.TicksPerSecond)));
                }
                catch (OverflowException)
                {
                    return false;
                }


                if (negative)
                    result = result.Negate();
                return true;
            }
            if (tokens.Length == 4)
            {
                // Four pieces are plain hours, minutes and seconds with no '.' split, followed by
                // the same seconds-based fraction.
                if (!int.TryParse(tokens[0], out hours))
                    return false;
                if (!int.TryParse(tokens[1], out minutes))
                    return false;
                if (!int.TryParse(tokens[2], out seconds))
                    return false;

                double milliseconds;
                if (!OJR.U(tokens[3], NumberStyles.Any, provider, out milliseconds))
                    return false;

                try
                {
                    var span = new TimeSpan(hours, minutes, seconds, 0);
                    result = span.Add(TimeSpan.FromTicks((long)(milliseconds * TimeSpan.TicksPerSecond)));
                }
                catch (OverflowException)
                {
                    return false;
                }

                if (negative)
                    result = result.Negate();
                return true;
            }


            // Five or more pieces are rejected.
            return false;
        }

        public static string Format(TimeSpan value, string format)
        {
            return Format(value, format, CultureInfo.CurrentCulture);
        }

        public static string Format(TimeSpan value, string format, IFormatProvider provider)
        {
            // A null or empty format is replaced by a fixed default before the length check below.
            if (string.IsNullOrEmpty(format))
                format = LKR.U(3561);

            // Any one-character format, whatever the letter, becomes the same fixed pattern. For
            // negative values, the culture's negative sign, framed by another fixed string, is put
            // in front.
            if (format.Length == 1)
            {
                NumberFormatInfo nfi = NumberFormatInfo.GetInstance(provider);

                format = LKR.U(30020);

                if (value.Ticks < 0)
                {
                    format = LKR.U(12327) + nfi.NegativeSign + LKR.U(12327) + format;
                }
            }

            return FormatCore(value, format, provider, true);
        }

        static string FormatCore(TimeSpan value, string format, IFormatProvider provider, bool localized)
        {
            var dtfi = DateTimeFormatInfo.GetInstance(provider);

            // The C# remainder keeps the sign of the dividend, so it is negated for negative
            // spans. That makes the hour, minute, second and fraction fields non-negative, while
            // day and hours keep the sign. Example: for -1.5 hours the remainder becomes 1.5 hours
            // in ticks, so hour is 1 and minutes is 30. Day is 0 and hours is -1, because division
            // truncates toward zero.
            long remainder = value.Ticks % TimeSpan.TicksPerDay;
            if (value.Ticks < 0)
                remainder = -remainder;

            int day = (int)(value.Ticks / TimeSpan.TicksPerDay);
            int hour = (int)((remainder / TimeSpan.TicksPerHour) % 24);
            // hours is the signed total of whole hours and is used only by the '%h' token; hour is
            // the hour within the day.
            int hours = (int)(value.Ticks / TimeSpan.TicksPerHour);
            int minutes = (int)((remainder / TimeSpan.TicksPerMinute) % 60);
            int seconds = (int)((remainder / TimeSpan.TicksPerSecond) % 60);
            // Despite its name, this holds the ticks inside the current second, 0 to 9,999,999,
            // which are seven fraction digits.
            int milliseconds = (int)((remainder) % TimeSpan.TicksPerSecond);

            int i = 0;
            var builder = new StringBuilder(16);

            // Every case sets repeat to the number of format characters it consumed. A case that
            // leaves it at 0 makes the character a literal, which is appended below.
            while (i < format.Length)
            {
                char c1 = format[i];
                int repeat = 0;
                switch (c1)
                {
                    case '"':
                    case '\'':
                        var quoted = new StringBuilder();
                        repeat = ParseQuoted(format, i, quoted);
                        builder.Append(quoted);
                        break;
                    case '%':
                        {
                            // '%' applies the next character as a one-character format. '%h'
                            // writes the signed total hours, and any other character goes through
                            // a recursive FormatCore call on just that character. A trailing '%'
                            // or '%%' throws.
                            var c = PeekNext(format, i);
                            if (c < 0 || c == '%')
                                throw new FormatException(LKR.U(36382));
                            char c2 = (char)c;
                            if (c2 == 'h')
                                AppendPadded(builder, hours, 1, provider);
                            else
                                builder.Append(FormatCore(value, c2.ToString(), provider, localized));
                            repeat = 2;
                        }
                        break;
                    case '\\':
                        {
                            // A backslash copies the next character literally, and a trailing
                            // backslash throws.
                            int c = PeekNext(format, i);
                            if (c < 0)
                                throw new FormatException(LKR.U(36382));
                            builder.Append((char)c);
                            repeat = 2;
                        }
                        break;
                    case 'd':
                        repeat = CountRepeat(format, i, c1);
                        if (repeat > 8)
                            throw new FormatException(LKR.U(36382));
                        // Days allow up to eight 'd's and are padded to the full count, because
                        // unlimited is passed.
                        AppendPadded(builder, day, repeat, provider, true);
                        break;
                    case 'h':
                        repeat = CountRepeat(format, i, c1);
                        // Hours, minutes and seconds accept one or two letters.
                        if (repeat > 2)
                            throw new FormatException(LKR.U(36382));
                        AppendPadded(builder, hour, repeat, provider);
                        break;
                    case 'm':
                        repeat = CountRepeat(format, i, c1);
                        if (repeat > 2)
                            throw new FormatException(LKR.U(36382));
                        AppendPadded(builder, minutes, repeat, provider);
                        break;
                    case 's':
                        repeat = CountRepeat(format, i, c1);
                        if (repeat > 2)
                            throw new FormatException(LKR.U(36382));
                        AppendPadded(builder, seconds, repeat, provider);
                        break;
                    case 'f':
                        repeat = CountRepeat(format, i, c1);
                        if (repeat > 7)
                            throw new FormatException(LKR.U(36382));
                        // The seven-digit tick fraction is divided down to repeat digits,
                        // truncating: with 1,234,567 ticks, 'ff' gives 1,234,567 / 100,000 = 12.
                        long fraction = milliseconds / (long)Math.Pow(10, 7 - repeat);
                        builder.Append(fraction.ToString(FractionFormats[repeat - 1], provider));
                        break;
                    case 'F':
                        {
                            repeat = CountRepeat(format, i, c1);
                            if (repeat > 7)
                                throw new FormatException(LKR.U(36382));

                            // omits trailing zeros
                            long v = milliseconds / (long)Math.Pow(10, 7 - repeat);
                            // Example: 'FFF' with 1,200,000 ticks gives v = 120. One zero is
                            // dropped, leaving 12 with removed = 2, so entry 1 of FractionFormats
                            // is used. A zero fraction drops every digit and writes nothing.
                            var removed = repeat;
                            while (removed > 0)
                            {
                                if (v % 10 == 0)
                                {
                                    v /= 10;
                                    removed--;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            if (removed > 0)
                                builder.Append(v.ToString(FractionFormats[removed - 1], provider));
                        }
                        break;
                    case ':':
                        // When not localized, repeat stays 0, so ':' is written as a literal
                        // colon.
                        if (localized)
                        {
                            builder.Append(dtfi.TimeSeparator);
                            repeat = 1;
                        }
                        break;
                    case '.':
                        // '.' becomes the culture's decimal separator only when the next
                        // character, skipping one '%', is 'f' or 'F'; otherwise the dot is kept as
                        // it is.
                        if (localized)
                        {
                            bool matched = false;
                            int decimalSeparator = PeekNext(format, i);
                            if (decimalSeparator == '%')
                                decimalSeparator = PeekNext(format, i + 1);

                            if (decimalSeparator >= 0)
                            {

                                char d = (char)decimalSeparator;
                                if (d == 'F' || d == 'f')
                                {
                                    var numberFormat = NumberFormatInfo.GetInstance(provider);
                                    builder.Append(numberFormat.NumberDecimalSeparator);
                                    repeat = 1;
                                    matched = true;
                                }
                            }

                            if (!matched)
                            {
                                builder.Append(c1);
                                repeat = 1;
                            }
                        }
                        break;
                    default:
                        break;
                }
                if (repeat == 0)
                {
                    builder.Append(c1);
                    repeat = 1;
                }
                i += repeat;
            }

            return builder.ToString();
        }

        private static int PeekNext(string format, int pos)
        {
            // Returns the following character as an int, or -1 at the end of the format.
            if (pos + 1 < format.Length)
                return format[pos + 1];
            else
                return -1;
        }

        /// <summary>
        /// Counts the run of c starting at pos, including pos itself, so 'hh' at 0 gives 2.
        /// </summary>
        static int CountRepeat(string format, int pos, char c)
        {
            int length = format.Length;
            int i = pos + 1;
            while (i < length)
            {
                if (format[i] != c)
                    break;
                i++;
            }
            return i - pos;
        }

        /// <summary>
        /// Copies the text between a quote and its matching quote, with a backslash escaping the
        /// next character. It returns the number of characters consumed including both quotes, so
        /// 'ab' gives 4. An unclosed quote or a trailing backslash throws.
        /// </summary>
        static int ParseQuoted(string format, int pos, StringBuilder result)
        {
            int length = format.Length;
            int i = pos;
            char c = format[pos++];
            bool flag = false;
            while (pos < length)
            {
                char ch2 = format[pos++];
                if (ch2 == c)
                {
                    flag = true;
                    break;
                }
                if (ch2 == '\\')
                {
                    if (pos >= length)
                        throw new FormatException(LKR.U(36382));
                    result.Append(format[pos++]);
                    continue;
                }
                result.Append(ch2);
            }
            if (!flag)
                throw new FormatException(LKR.U(36382));
            return pos - i;
        }

        private static void AppendPadded(StringBuilder builder, int value, int digits, IFormatProvider provider)
        {
            AppendPadded(builder, value, digits, provider, false);
        }

        static void AppendPadded(StringBuilder builder, int value, int digits, IFormatProvider provider, bool unlimited)
        {
            // Only days pass unlimited. Every other field is limited to two zero-padded digits, so
            // 'h' writes 5 and 'hh' writes 05.
            if (!unlimited)
            {
                if (digits > 2)
                    digits = 2;
            }
            string format = new string('0', digits);
            builder.Append(value.ToString(format, provider));
        }
    }
}
