/*
 * Provides callable helpers for math, text, dates and type conversion over loosely typed values.
 * The public To* and Is* methods route through private Parse* helpers. These try the numeric types
 * first and culture-aware text parsing next. When all of that fails they give zero, false or the
 * default date instead of throwing. Text parsing and number formatting use the culture given to
 * the constructor. Random numbers come from one shared Random, whose last result is kept for
 * NextRandom.
 */
namespace A {
    using System;
    using System.Globalization;

    internal class ScriptFunctions
    {
        public ScriptFunctions(CultureInfo culture)
        {
            this.culture = culture;
            // The seed is the millisecond component of the clock, a value from 0 to 999.
            random = new Random(DateTime.Now.Millisecond);
            // The first stored value is a value in [0,1), so NextRandom(0) before any positive
            // call returns it.
            lastRandom = random.NextDouble();
        }

        public DateTime Now()
        {
            return DateTime.Now;
        }

        public double E()
        {
            return Math.E;
        }

        public double Pi()
        {
            return Math.PI;
        }

        public DateTime Today()
        {
            return DateTime.Today;
        }

        public double Abs(double value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// Returns the UTF-16 code of the first character as a double, so Asc of A is 65; null and
        /// empty text both give -1.
        /// </summary>
        public double Asc(string value)
        {
            if (value == null) {
                return -1.0;
            }
            if (value.Length == 0) {
                return -1.0;
            }
            return value[0];
        }

        public double Atan(double value)
        {
            return Math.Atan(value);
        }

        /// <summary>
        /// Casts the code to char, so Chr(65) gives A, and Asc(Chr(n)) returns n for any n from 0
        /// to 65535.
        /// </summary>
        public string Chr(int code)
        {
            return new string((char)code, 1);
        }

        public bool ToBoolean(object value)
        {
            return ParseBoolean(value);
        }

        public DateTime ToDate(object value)
        {
            return ParseDate(value);
        }

        public double ToDouble(object value)
        {
            return ParseDouble(value);
        }

        public int ToInteger(object value)
        {
            return ParseInteger(value);
        }

        public long ToLong(object value)
        {
            return ParseLong(value);
        }

        /// <summary>
        /// Parses as a double first and then narrows to float, so digits beyond float precision are
        /// lost.
        /// </summary>
        public float ToSingle(object value)
        {
            return (float)ParseDouble(value);
        }

        public string ToText(object value)
        {
            return ConvertToText(value);
        }

        public double Cos(double value)
        {
            return Math.Cos(value);
        }

        public double Acos(double value)
        {
            return Math.Acos(value);
        }

        public int Day(DateTime date)
        {
            return date.Day;
        }

        public double Exp(double value)
        {
            return Math.Exp(value);
        }

        public double Hour(DateTime date)
        {
            return date.Hour;
        }

        /// <summary>
        /// Floors before casting, so -2.5 gives -3 rather than the -2 a plain cast would give.
        /// </summary>
        public int Floor(double value)
        {
            return (int)Math.Floor(value);
        }

        /// <summary>
        /// ParseDate returns the default date, tick zero, when every parse fails. Such values read
        /// as not a date, and so does any value that really resolves to tick zero.
        /// </summary>
        public bool IsDate(object value)
        {
            return ParseDate(value).Ticks != 0;
        }

        public bool IsNull(object value)
        {
            return value == null;
        }

        /// <summary>
        /// Text must parse as a number in the culture, and any other value must be of a numeric
        /// type.
        /// </summary>
        public bool IsNumeric(object value)
        {
            // Example: in a culture that uses ',' for thousands, 1,234.5 counts as numeric because
            // AllowThousands is included.
            if (value is string) {
                double d;
                return double.TryParse((string)value, NumberStyles.Float | NumberStyles.AllowThousands, culture, out d);
            }
            return value is sbyte || value is short || value is int || value is long || value is byte
                || value is ushort || value is uint || value is ulong || value is float || value is double;
        }

        /// <summary>
        /// ToLower without arguments uses the thread's current culture, not the culture field;
        /// UpperCase behaves the same way.
        /// </summary>
        public string LowerCase(string value)
        {
            if (value == null) {
                return null;
            }
            return value.ToLower();
        }

        /// <summary>
        /// Null counts as length 0, the same as empty text.
        /// </summary>
        public int Length(string value)
        {
            if (value == null) {
                return 0;
            }
            return value.Length;
        }

        public double Log(double value)
        {
            return Math.Log(value);
        }

        /// <summary>
        /// Trims only space, tab, CR and LF. That is a narrower set than Trim, which removes all
        /// Unicode white space; TrimEnd uses the same four characters.
        /// </summary>
        public string TrimStart(string value)
        {
            if (value == null) {
                return null;
            }
            return value.TrimStart(' ', '\t', '\r', '\n');
        }

        public int Minute(DateTime date)
        {
            return date.Minute;
        }

        public int Month(DateTime date)
        {
            return date.Month;
        }

        public double Power(double value, double exponent)
        {
            return Math.Pow(value, exponent);
        }

        /// <summary>
        /// The seed selects one of three modes. A negative seed builds a fresh Random from it, so
        /// repeated calls with the same negative seed return the same value and the shared sequence
        /// is left alone. Zero repeats the last shared value. A positive seed draws the next value
        /// and remembers it. Example: NextRandom(1) returns r, and NextRandom(0) then returns r
        /// again.
        /// </summary>
        public double NextRandom(int seed)
        {
            if (seed < 0) {
                return new Random(seed).NextDouble();
            }
            if (seed == 0) {
                return lastRandom;
            }
            return lastRandom = random.NextDouble();
        }

        public string TrimEnd(string value)
        {
            if (value == null) {
                return null;
            }
            return value.TrimEnd(' ', '\t', '\r', '\n');
        }

        public int Second(DateTime date)
        {
            return date.Second;
        }

        public double Sign(double value)
        {
            return Math.Sign(value);
        }

        public double Sin(double value)
        {
            return Math.Sin(value);
        }

        public double Asin(double value)
        {
            return Math.Asin(value);
        }

        /// <summary>
        /// A negative count throws from the string constructor.
        /// </summary>
        public string Spaces(int count)
        {
            return new string(' ', count);
        }

        public double Sqrt(double value)
        {
            return Math.Sqrt(value);
        }

        public double SquareRoot(double value)
        {
            return Math.Sqrt(value);
        }

        /// <summary>
        /// Formats with the constructor's culture, so the decimal separator follows that culture.
        /// </summary>
        public string NumberToText(double value)
        {
            return Convert.ToString(value, culture);
        }

        public string Reverse(string value)
        {
            if (value == null) {
                return null;
            }
            char[] array = value.ToCharArray();
            Array.Reverse(array);
            return new string(array);
        }

        public double Tan(double value)
        {
            return Math.Tan(value);
        }

        public string Trim(string value)
        {
            if (value == null) {
                return null;
            }
            return value.Trim();
        }

        public string UpperCase(string value)
        {
            if (value == null) {
                return null;
            }
            return value.ToUpper();
        }

        public int WeekDay(DateTime date)
        {
            return (int)date.DayOfWeek;
        }

        public int Year(DateTime date)
        {
            return date.Year;
        }

        /// <summary>
        /// Null or empty text or search gives -1. Otherwise the result is the zero-based position
        /// of the first match, found with culture-sensitive comparison.
        /// </summary>
        public int IndexOf(string value, string search)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(search)) {
                return -1;
            }
            return value.IndexOf(search);
        }

        /// <summary>
        /// Returns the start of the last match: searching abab for ab gives 2.
        /// </summary>
        public int LastIndexOf(string value, string search)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(search)) {
                return -1;
            }
            return value.LastIndexOf(search);
        }

        /// <summary>
        /// A length longer than the text returns the whole text; a negative length reaches
        /// Substring, which throws.
        /// </summary>
        public string Left(string value, int length)
        {
            if (value == null) {
                return null;
            }
            if (length > value.Length) {
                return value;
            }
            return value.Substring(0, length);
        }

        /// <summary>
        /// Right of hello with 3 takes Substring(2), which is llo; a length past the text returns
        /// the text unchanged.
        /// </summary>
        public string Right(string value, int length)
        {
            if (value == null) {
                return null;
            }
            if (length > value.Length) {
                return value;
            }
            return value.Substring(value.Length - length);
        }

        /// <summary>
        /// Math.Round with digits rounds midpoints to even, so Round(2.5, 0) is 2 and Round(3.5, 0)
        /// is 4.
        /// </summary>
        public double Round(double value, int digits)
        {
            return Math.Round(value, digits);
        }

        /// <summary>
        /// Uses culture-sensitive ordering by the current culture and returns a negative, zero or
        /// positive number. A non-null value compared with null is positive.
        /// </summary>
        public int Compare(string value, string other)
        {
            return value.CompareTo(other);
        }

        /// <summary>
        /// The count comes first: Repeat(3, 65) gives AAA.
        /// </summary>
        public string Repeat(int count, int code)
        {
            return new string((char)code, count);
        }

        /// <summary>
        /// The part name is compared in order against six AFQ entries, which select year, month,
        /// day, hour, minute or second; any other name gives 0.
        /// </summary>
        public int DatePart(string part, DateTime date)
        {
            if (part == AFQ.K(89)) {
                return date.Year;
            }
            if (part == AFQ.K(92)) {
                return date.Month;
            }
            if (part == AFQ.K(95)) {
                return date.Day;
            }
            if (part == AFQ.K(98)) {
                return date.Hour;
            }
            if (part == AFQ.K(101)) {
                return date.Minute;
            }
            if (part == AFQ.K(104)) {
                return date.Second;
            }
            return 0;
        }

        /// <summary>
        /// Year and month amounts are truncated to int, so 2.9 adds 2. Day, hour, minute and second
        /// amounts keep their fraction, so 1.5 days adds 36 hours. An unrecognized part returns the
        /// date unchanged.
        /// </summary>
        public DateTime DateAdd(string part, double amount, DateTime date)
        {
            if (part == AFQ.K(89)) {
                return date.AddYears((int)amount);
            }
            if (part == AFQ.K(92)) {
                return date.AddMonths((int)amount);
            }
            if (part == AFQ.K(95)) {
                return date.AddDays(amount);
            }
            if (part == AFQ.K(98)) {
                return date.AddHours(amount);
            }
            if (part == AFQ.K(101)) {
                return date.AddMinutes(amount);
            }
            if (part == AFQ.K(104)) {
                return date.AddSeconds(amount);
            }
            return date;
        }

        /// <summary>
        /// The result is first minus second.
        /// </summary>
        public long DateDiff(string part, DateTime first, DateTime second)
        {
            // Computed before the branch but used only by the day, hour, minute and second parts.
            // Their totals are truncated toward zero: a difference of -1.9 days gives -1.
            TimeSpan timeSpan = first - second;
            if (part == AFQ.K(89)) {
                // The year part ignores month and day, so two dates one day apart across a year
                // boundary differ by 1.
                return first.Year - second.Year;
            }
            if (part == AFQ.K(92)) {
                // Steps first one month at a time toward second, resetting it to day 1, until year
                // and month match. The count is negative when first is earlier, and the day of
                // month plays no part: three calendar months earlier gives -3.
                long months = 0L;
                if (first < second) {
                    while (first.Year != second.Year || first.Month != second.Month) {
                        int month = first.Month;
                        int year = first.Year;
                        if (month == 12) {
                            month = 1;
                            year++;
                        } else {
                            month++;
                        }
                        first = new DateTime(year, month, 1);
                        months -= 1L;
                    }
                    return months;
                }
                while (first.Year != second.Year || first.Month != second.Month) {
                    int month = first.Month;
                    int year = first.Year;
                    if (month == 1) {
                        month = 12;
                        year--;
                    } else {
                        month--;
                    }
                    first = new DateTime(year, month, 1);
                    months += 1L;
                }
                return months;
            } else {
                if (part == AFQ.K(95)) {
                    return (long)timeSpan.TotalDays;
                }
                if (part == AFQ.K(98)) {
                    return (long)timeSpan.TotalHours;
                }
                if (part == AFQ.K(101)) {
                    return (long)timeSpan.TotalMinutes;
                }
                if (part == AFQ.K(104)) {
                    return (long)timeSpan.TotalSeconds;
                }
                return 0;
            }
        }

        /// <summary>
        /// Month overflow is folded into the year before the date is built, and day is then added
        /// as an offset from the first of that month. Month 13 becomes January of the next year and
        /// month 0 becomes December of the previous one. Day 0 gives the last day of the previous
        /// month, and day 32 spills into the next month.
        /// </summary>
        public DateTime DateSerial(int year, int month, int day)
        {
            int normalizedYear = year;
            int normalizedMonth = month;
            while (normalizedMonth <= 0) {
                normalizedMonth += 12;
                normalizedYear--;
            }
            while (normalizedMonth > 12) {
                normalizedMonth -= 12;
                normalizedYear++;
            }
            DateTime dateTime = new DateTime(normalizedYear, normalizedMonth, 1);
            return dateTime.AddDays(day - 1);
        }

        /// <summary>
        /// Both outcomes are already evaluated by the time this is called; it only selects one of
        /// them.
        /// </summary>
        public object Choose(bool condition, object whenTrue, object whenFalse)
        {
            if (!condition) {
                return whenFalse;
            }
            return whenTrue;
        }

        /// <summary>
        /// Start is zero-based. Mid of hello with start 1 and length 3 is ell, and with start 3 and
        /// length 10 it is lo. A start equal to the length gives empty text, and a start beyond it
        /// returns empty without calling Substring.
        /// </summary>
        public string Mid(string value, int start, int length)
        {
            if (value == null) {
                return null;
            }
            if (start > value.Length) {
                return "";
            }
            if (start + length > value.Length) {
                return value.Substring(start);
            }
            return value.Substring(start, length);
        }

        /// <summary>
        /// Any null argument makes the result null rather than throwing.
        /// </summary>
        public string Replace(string value, string oldValue, string newValue)
        {
            if (value == null) {
                return null;
            }
            if (oldValue == null) {
                return null;
            }
            if (newValue == null) {
                return null;
            }
            return value.Replace(oldValue, newValue);
        }

        /// <summary>
        /// Tries an actual DateTime first, then culture-aware text parsing, then the value as a
        /// tick count through ParseLong. Because ParseLong gives 0 for anything it cannot read,
        /// text such as abc ends as new DateTime(0), which equals the default result.
        /// </summary>
        private DateTime ParseDate(object value)
        {
            if (value is DateTime) {
                return (DateTime)value;
            }
            try {
                return DateTime.Parse(ConvertToText(value), culture);
            } catch {
            }
            try {
                return new DateTime(ParseLong(value));
            } catch {
            }
            return default(DateTime);
        }

        /// <summary>
        /// Numeric interpretation comes first, so any non-zero number is true; text that is not
        /// numeric goes on to bool.Parse.
        /// </summary>
        private bool ParseBoolean(object value)
        {
            // Example: the text 0.5 gives ParseInteger 0 but IsNumeric true, so the result is
            // false. The text abc gives 0 and is not numeric, so it reaches bool.Parse, which
            // throws and leaves false.
            if (value is bool) {
                return (bool)value;
            }
            try {
                int number = ParseInteger(value);
                if (number != 0 || IsNumeric(value)) {
                    return number != 0;
                }
            } catch {
            }
            try {
                return bool.Parse(ConvertToText(value));
            } catch {
            }
            return false;
        }

        /// <summary>
        /// Integral and floating types are cast to int, with fractions truncated toward zero, and
        /// values beyond int's range do not keep their value. Strings try int.Parse and then
        /// double.Parse, so 3.7 in a culture using '.' gives 3 and -3.7 gives -3. Any other type,
        /// including null, bool and DateTime, gives 0.
        /// </summary>
        private int ParseInteger(object value)
        {
            if (value is sbyte) {
                return (sbyte)value;
            }
            if (value is short) {
                return (short)value;
            }
            if (value is int) {
                return (int)value;
            }
            if (value is long) {
                return (int)(long)value;
            }
            if (value is byte) {
                return (byte)value;
            }
            if (value is ushort) {
                return (ushort)value;
            }
            if (value is uint) {
                return (int)(uint)value;
            }
            if (value is ulong) {
                return (int)(ulong)value;
            }
            if (value is float) {
                return (int)(float)value;
            }
            if (value is double) {
                return (int)(double)value;
            }
            if (value is string) {
                try {
                    return int.Parse(value as string, culture);
                } catch {
                }
                try {
                    return (int)double.Parse(value as string, culture);
                } catch {
                }
            }
            return 0;
        }

        /// <summary>
        /// Follows the same order as ParseInteger with long as the target; a ulong above
        /// long.MaxValue does not keep its value.
        /// </summary>
        private long ParseLong(object value)
        {
            if (value is sbyte) {
                return (sbyte)value;
            }
            if (value is short) {
                return (short)value;
            }
            if (value is int) {
                return (int)value;
            }
            if (value is long) {
                return (long)value;
            }
            if (value is byte) {
                return (byte)value;
            }
            if (value is ushort) {
                return (ushort)value;
            }
            if (value is uint) {
                return (uint)value;
            }
            if (value is ulong) {
                return (long)(ulong)value;
            }
            if (value is float) {
                return (long)(float)value;
            }
            if (value is double) {
                return (long)(double)value;
            }
            if (value is string) {
                try {
                    return long.Parse(value as string, culture);
                } catch {
                }
                try {
                    return (long)double.Parse(value as string, culture);
                } catch {
                }
            }
            return 0L;
        }

        /// <summary>
        /// Strings get a single double.Parse attempt with the culture; types not listed here, null
        /// included, give 0.0.
        /// </summary>
        private double ParseDouble(object value)
        {
            if (value is sbyte) {
                return (sbyte)value;
            }
            if (value is short) {
                return (short)value;
            }
            if (value is int) {
                return (int)value;
            }
            if (value is long) {
                return (long)value;
            }
            if (value is byte) {
                return (byte)value;
            }
            if (value is ushort) {
                return (ushort)value;
            }
            if (value is uint) {
                return (uint)value;
            }
            if (value is ulong) {
                return (ulong)value;
            }
            if (value is float) {
                return (float)value;
            }
            if (value is double) {
                return (double)value;
            }
            if (value is string) {
                try {
                    return double.Parse(value as string, culture);
                } catch {
                }
            }
            return 0.0;
        }

        /// <summary>
        /// Null becomes empty text, so the parsers above never pass null to DateTime.Parse or
        /// bool.Parse.
        /// </summary>
        private string ConvertToText(object value)
        {
            if (value == null) {
                return "";
            }
            return Convert.ToString(value, culture);
        }

        /// <summary>
        /// Null gives null instead of throwing.
        /// </summary>
        public Type GetTypeOf(object value)
        {
            if (value == null) {
                return null;
            }
            return value.GetType();
        }

        /// <summary>
        /// Used for parsing and for NumberToText, but not by the case, search or comparison
        /// helpers.
        /// </summary>
        private CultureInfo culture;

        /// <summary>
        /// The value that NextRandom(0) repeats; only positive seeds replace it.
        /// </summary>
        private double lastRandom;

        private Random random;
    }
}
