/*
 * Implements the built-in functions of an expression language as public instance methods, each
 * with a Description attribute giving its user-facing meaning. K looks a method up by name through
 * reflection and reports its parameter count. Loosely typed arguments go through private To*
 * helpers. These helpers apply the culture passed to the constructor and turn any conversion
 * failure into a default value instead of an exception. The random function shares the random and
 * lastRandom fields across calls, so its result depends on the seeds passed in earlier calls.
 */
namespace A
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;


    class ExpressionFunctions
    {
        /// <summary>
        /// Format provider passed to every Convert call, to TV and to ToText, so the same text can
        /// convert differently from one culture to another.
        /// </summary>
        CultureInfo culture;

        /// <summary>
        /// Last value JV handed out for a positive seed; JV(0) returns it again.
        /// </summary>
        double lastRandom;

        /// <summary>
        /// Created once per instance, so successive positive-seed JV calls advance one shared
        /// sequence.
        /// </summary>
        Random random;

        public ExpressionFunctions(CultureInfo culture)
        {
            this.culture = culture;
            // The seed is the millisecond part of the current time, a value from 0 to 999, so two
            // instances made in the same millisecond produce the same sequence.
            random = new Random(DateTime.Now.Millisecond);
            // Holds a value in [0, 1) from NextDouble until JV is called with a
            // positive seed.
            lastRandom = random.NextDouble();
        }

        public int K(string name)
        {
            // GetMethod(string) matches case-sensitively and sees only public methods, including
            // those inherited from object, so the private To* helpers report -1.
            MethodInfo method = GetType().GetMethod(name);
            if (method == null)
                return -1;
            else
                return method.GetParameters().Length;
        }

        [Description("Returns the current system date and time.")]
        public DateTime I() { return DateTime.Now; }

        [Description("Represents the natural logarithmic base, specified by the constant, e.")]
        public double J() { return Math.E; }

        [Description("Represents the ratio of the circumference of a circle to its diameter, specified by the constant, n.")]
        public double W() { return Math.PI; }

        [Description("Returns the index of the current report page.")]
        public int U() { return 0; }

        [Description("Returns the total number of pages in the report.")]
        public int PF() { return 0; }

        [Description("Returns the index of the current data range instance.")]
        public int FF() { return 0; }

        [Description("Returns the total number of instances of the current data range.")]
        public int VF() { return 0; }


        [Description("Returns the average number from the specified source.")]
        public double CF(Object source) { return 0.0; }

        [Description("Returns the sum of all numbers in the specified source.")]
        public double LF(Object source) { return 0.0; }

        [Description("Returns the minimal of all numbers in the specified source.")]
        public double EF(Object source) { return 0.0; }

        [Description("Returns the maximal of all numbers in the specified source.")]
        public double HF(Object source) { return 0.0; }

        [Description("Returns the number of elements in the specified source.")]
        public int XF(Object source) { return 0; }

        [Description("Returns the median value in the specified source.")]
        public double GF(Object source) { return 0.0; }


        [Description("Returns the current system date.")]
        public DateTime OF() { return DateTime.Today; }

        [Description("Returns the absolute value of the specified double-precision floating-point number.")]
        public double KF(double value) { return Math.Abs(value); }

        [Description("Returns an Integer representing the character code corresponding to the first letter in a string.")]
        public double IF(string text)
        {
            if (text == null)
                return -1;

            if (text.Length == 0)
                return -1;

            // Returns the UTF-16 code unit of the first character, widened to double: "Abc" gives
            // 65, while null and empty both give -1.
            return (int)text[0];
        }

        [Description("Returns the angle, measured in radians, whose tangent is the specified number.")]
        public double JF(double value) { return Math.Atan(value); }

        /// <summary>
        /// The code is cast straight to a single UTF-16 char, so 65 gives "A".
        /// </summary>
        [Description("Returns a String containing the character associated with the specified character code.")]
        public string WF(int code) { return new string((char)code, 1); }

        [Description("Converts the specified object to a boolean.")]
        public bool RF(Object value) { return ToBool(value); }

        [Description("Converts the specified object to a DateTime.")]
        public DateTime MF(Object value) { return ToDate(value); }

        [Description("Converts the specified object to a double.")]
        public double ZF(Object value) { return ToDouble(value); }

        [Description("Converts the specified object to an integer.")]
        public int YF(Object value) { return ToInt(value); }

        [Description("Converts the specified object to a long.")]
        public long BF(Object value) { return ToLong(value); }

        /// <summary>
        /// Narrows the double conversion, so a failed conversion also yields 0.
        /// </summary>
        [Description("Converts the specified object to a float.")]
        public float SF(Object value) { return (float)ToDouble(value); }

        [Description("Converts the specified object to a string.")]
        public string TF(Object value) { return ToText(value); }

        [Description("Returns the cosine of the specified angle.")]
        public double NF(double value) { return Math.Cos(value); }

        [Description("Returns the angle whose cosine is the specified number.")]
        public double AF(double value) { return Math.Acos(value); }

        [Description("Returns an integer specifying a whole number between 1 and 31, inclusive, representing the day of the month of the specified date.")]
        public int DF(DateTime date) { return date.Day; }

        [Description("Returns e raised to the specified power.")]
        public double QF(double value) { return Math.Exp(value); }

        [Description("Returns an integer specifying a whole number between 0 and 23, inclusive, representing the hour of the day of the specified date.")]
        public double PV(DateTime date) { return date.Hour; }

        /// <summary>
        /// Uses floor rather than truncation, so 2.7 gives 2 and -2.5 gives -3. YF goes through
        /// Convert.ToInt32 instead, which rounds 2.7 to 3.
        /// </summary>
        [Description("Returns the integer portion of the specified number.")]
        public int FV(double value) { return (int)Math.Floor(value); }

        [Description("Returns a boolean value indicating whether the specified value can be converted to a date.")]
        public bool VV(object value)
        {
            // ToDate returns default DateTime, whose Ticks are 0, on any failure. A value that
            // converts to exactly DateTime.MinValue, such as null, also reports false.
            return ToDate(value).Ticks != 0;
        }

        [Description("Returns a boolean value indicating whether the specified value is null.")]
        public bool CV(object value) { return value == null; }

        /// <summary>
        /// The int and long helpers catch every exception and return 0, so only the direct double
        /// conversion can report false.
        /// </summary>
        [Description("Returns a boolean value indicating whether the specified object can be converted to a number.")]
        public bool LV(object value)
        {
            try
            {
                int asInt = ToInt(value);
            }
            catch
            {
                return false;
            }

            try
            {
                long asLong = ToLong(value);
            }
            catch
            {
                return false;
            }

            try
            {
                // Only this call can throw here, for example on text that is not a number in the
                // stored culture or on an object that is not IConvertible; null converts to 0 and
                // passes.
                double asDouble = Convert.ToDouble(value, culture);
            }
            catch
            {
                return false;
            }

            return true;
        }

        [Description("Returns the specified string converted to lowercase.")]
        public string EV(string text)
        {
            if (text == null)
                return null;

            // ToLower applies the current thread culture, not the culture field.
            return text.ToLower();
        }

        [Description("Returns the number of characters in the specified string.")]
        public int HV(string text)
        {
            if (text == null)
                return 0;

            return text.Length;
        }

        [Description("Returns the natural (base e) logarithm of the specified value.")]
        public double XV(double value) { return Math.Log(value); }

        [Description("Returns a string containing a copy of the specified string without leading spaces.")]
        public string GV(string text)
        {
            if (text == null)
                return null;

            // Strips only space, tab, CR and LF. DV calls Trim() instead, which removes every
            // Unicode white-space character.
            return text.TrimStart(new char[] { ' ', '\t', '\r', '\n' });
        }

        [Description("Returns an integer specifying a whole number between 0 and 59, inclusive, representing the minute of the hour of the specified date.")]
        public int OV(DateTime date) { return date.Minute; }

        [Description("Returns an integer specifying a whole number between 1 and 12, inclusive, representing the month of the year of the specified date.")]
        public int KV(DateTime date) { return date.Month; }

        [Description("Returns a specified number raised to the specified power.")]
        public double IV(double value, double power) { return Math.Pow(value, power); }

        [Description("Returns a single containing a random number.")]
        public double JV(int seed)
        {
            // A negative seed builds a fresh Random from that seed, so the same negative seed
            // always yields the same value and leaves lastRandom and the shared sequence
            // untouched.
            if (seed < 0)
                return new Random(seed).NextDouble();

            // Zero returns the previous value without advancing the sequence.
            if (seed == 0)
                return lastRandom;

            // For a positive seed only its sign matters: the next value of the shared sequence is
            // stored and returned.
            return lastRandom = random.NextDouble();

        }

        [Description("Returns a string containing a copy of the specified string without trailing spaces.")]
        public string WV(string text)
        {
            if (text == null)
                return null;

            // Trims the same four characters as GV, at the end of the text instead.
            return text.TrimEnd(new char[] { ' ', '\t', '\r', '\n' });
        }

        [Description("Returns an integer specifying a whole number between 0 and 59, inclusive, representing the second of the minute of the specified date.")]
        public int RV(DateTime date) { return date.Second; }

        /// <summary>
        /// Math.Sign returns -1, 0 or 1, widened to double here; a NaN argument makes Math.Sign
        /// throw ArithmeticException.
        /// </summary>
        [Description("Returns a value indicating the sign of the specified number.")]
        public double UV(double value) { return Math.Sign(value); }

        [Description("Returns the sine of the specified angle.")]
        public double MV(double value) { return Math.Sin(value); }

        [Description("Returns the angle whose sine is the specified number.")]
        public double ZV(double value) { return Math.Asin(value); }

        /// <summary>
        /// A negative count makes the string constructor throw ArgumentOutOfRangeException.
        /// </summary>
        [Description("Returns a string consisting of the specified number of spaces.")]
        public string YV(int count) { return new string(' ', count); }

        [Description("Returns a double specifying the square root of a number.")]
        public double BV(double value) { return Math.Sqrt(value); }

        [Description("Returns a double specifying the square root of a number.")]
        public double SV(double value) { return Math.Sqrt(value); }

        /// <summary>
        /// Formats with the culture given to the constructor.
        /// </summary>
        [Description("Returns a string representation of the specified number.")]
        public string TV(double value) { return value.ToString(culture); }

        [Description("Returns a string in which the character order of the specified string is reversed.")]
        public string NV(string text)
        {
            if (text == null)
                return null;

            char[] chars = text.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        [Description("Returns the tangent of the specified angle.")]
        public double AV(double value) { return Math.Tan(value); }

        [Description("Returns a string containing a copy of the specified string without leading and trailing spaces.")]
        public string DV(string text)
        {
            if (text == null)
                return null;

            return text.Trim();
        }

        [Description("Returns the specified string converted to uppercase.")]
        public string QV(string text)
        {
            if (text == null)
                return null;

            return text.ToUpper();
        }

        /// <summary>
        /// DayOfWeek numbers Sunday as 0 through Saturday as 6.
        /// </summary>
        [Description("Returns an integer containing a whole number representing the day of the week of the specified date.")]
        public int PC(DateTime date) { return (int)date.DayOfWeek; }

        [Description("Returns an integer containing a whole number representing the year of the specified date.")]
        public int FC(DateTime date) { return date.Year; }

        [Description("Returns an integer specifying the position of the first occurrence of one string within another.")]
        public int VC(string text, string search)
        {
            // Null or empty text or search gives -1, so an empty search counts as not found rather
            // than as position 0. IndexOf(string) compares using the current culture.
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
                return -1;

            return text.IndexOf(search);
        }

        [Description("Returns an integer specifying the position of the last occurrence of one string within another.")]
        public int CC(string text, string search)
        {
            // The position is zero-based as in VC; null and empty inputs both give -1.
            if (text == null || search == null)
                return -1;

            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
                return -1;

            return text.LastIndexOf(search);
        }

        [Description("Returns a string containing the specified number of characters from the left side of the specified string.")]
        public string LC(string text, int length)
        {
            if (text == null)
                return null;

            // A length beyond the end returns the whole string, while a negative length still
            // reaches Substring, which throws.
            if (length > text.Length)
                return text;

            return text.Substring(0, length);
        }

        [Description("Returns a string containing the specified number of characters from the right side of the specified string.")]
        public string EC(string text, int length)
        {
            if (text == null)
                return null;

            if (length > text.Length)
                return text;

            // Takes the last length characters: "report" with 2 becomes Substring(4), giving "rt".
            return text.Substring(text.Length - length);
        }

        /// <summary>
        /// Math.Round with a digit count rounds half to even, so HC(2.5, 0) is 2 and HC(3.5, 0) is
        /// 4.
        /// </summary>
        [Description("Rounds the specified value to the specified precision.")]
        public double HC(double value, int digits) { return Math.Round(value, digits); }

        /// <summary>
        /// A null string compares as less than any instance.
        /// </summary>
        [Description("Returns an integer indicating the result of the comparison of the specified strings.")]
        public int XC(string first, string second) { return string.Compare(first, second); }

        /// <summary>
        /// Arguments come in the order count, then code: GC(3, 65) gives "AAA".
        /// </summary>
        [Description("Returns a string containing the specified character repeating the specified number of times.")]
        public string GC(int count, int code) { return new string((char)code, count); }

        [Description("Returns an integer containing the specified part of the specified date.")]
        public int OC(string part, DateTime date)
        {
            // Part codes are case-sensitive: "yyyy" year, "m" month, "d" day, "h" hour, "n"
            // minute, "s" second; any other text gives 0.
            if (part == "yyyy")
                return date.Year;
            else if (part == "m")
                return date.Month;
            else if (part == "d")
                return date.Day;
            else if (part == "h")
                return date.Hour;
            else if (part == "n")
                return date.Minute;
            else if (part == "s")
                return date.Second;

            return 0;
        }

        [Description("Returns a DateTime value containing a date to which the specified time interval has been added.")]
        public DateTime KC(string interval, double amount, DateTime date)
        {
            // Uses the same codes as OC. Years and months take (int)amount and drop the fraction,
            // so 1.9 adds one year; the other units keep the fraction. An unknown code returns the
            // date unchanged.
            if (interval == "yyyy")
                return date.AddYears((int)amount);
            else if (interval == "m")
                return date.AddMonths((int)amount);
            else if (interval == "d")
                return date.AddDays(amount);
            else if (interval == "h")
                return date.AddHours(amount);
            else if (interval == "n")
                return date.AddMinutes(amount);
            else if (interval == "s")
                return date.AddSeconds(amount);

            return date;
        }

        /// <summary>
        /// The result is first minus second.
        /// </summary>
        [Description("Returns a long specifying the time intervals between the specified dates.")]
        public long IC(string interval, DateTime first, DateTime second)
        {
            // Computed from the original dates, before the month branch moves first. The day,
            // hour, minute and second results cast its totals to long, truncating toward zero, so
            // 36 hours gives 1 day and -36 hours gives -1.
            TimeSpan difference = first - second;

            // Compares year numbers only, so December of one year minus January of the next gives
            // -1.
            if (interval == "yyyy")
                return first.Year - second.Year;
            else if (interval == "m")
            {
                long months = 0;

                // Steps first one month at a time toward second's month, counting down when first
                // is earlier and up otherwise; days are ignored. First in November and second in
                // February of the next year takes three steps and gives -3.
                if (first < second)
                {
                    while (first.Year != second.Year || first.Month != second.Month)
                    {
                        int month = first.Month;
                        int year = first.Year;

                        if (month == 12)
                        {
                            month = 1;
                            year++;
                        }
                        else
                        {
                            month++;
                        }

                        // Moving to day 1 keeps each step valid, since a day such as 31 does not
                        // exist in every month.
                        first = new DateTime(year, month, 1);
                        months--;
                    }
                }
                else
                {
                    while (first.Year != second.Year || first.Month != second.Month)
                    {
                        int month = first.Month;
                        int year = first.Year;

                        if (month == 1)
                        {
                            month = 12;
                            year--;
                        }
                        else
                        {
                            month--;
                        }

                        first = new DateTime(year, month, 1);
                        months++;
                    }
                }

                return months;
            }
            else if (interval == "d")
                return (long)difference.TotalDays;
            else if (interval == "h")
                return (long)difference.TotalHours;
            else if (interval == "n")
                return (long)difference.TotalMinutes;
            else if (interval == "s")
                return (long)difference.TotalSeconds;

            // An unknown interval code gives 0.
            return 0;
        }

        [Description("Returns a DateTime object for the specified year, month, and day.")]
        public DateTime JC(int year, int month, int day)
        {
            int actualYear = year;
            int actualMonth = month;

            // Months outside 1 to 12 roll into neighbouring years: 13 becomes 1 of the next year,
            // and 0 becomes 12 of the previous year.
            while (actualMonth <= 0)
            {
                actualMonth += 12;
                actualYear--;
            }

            while (actualMonth > 12)
            {
                actualMonth -= 12;
                actualYear++;
            }

            DateTime result = new DateTime(actualYear, actualMonth, 1);
            // The day is an offset from the 1st, so it rolls too. Year 2021, month 13, day 0 gives
            // January 1 of 2022 minus one day, the last day of December 2021.
            result = result.AddDays(day - 1);

            return result;
        }

        [Description("Returns one of two parts, depending on the value of the specified condition.")]
        public object WC(bool condition, object truePart, object falsePart)
        {
            if (!condition)
                return falsePart;

            return truePart;
        }

        [Description("Returns a string containing the specified number of characters from the specified string.")]
        public string RC(string text, int start, int length)
        {
            if (text == null)
                return null;

            // start is zero-based, and a start past the end gives "". A start equal to the length
            // reaches Substring(start) and also yields "".
            if (start > text.Length)
                return "";

            // A length running past the end is cut to the tail, so "hello", 3, 10 gives "lo".
            if (start + length > text.Length)
                return text.Substring(start);

            return text.Substring(start, length);
        }

        [Description("Returns a string in which the specified substring has been replaced with another substring.")]
        public string MC(string text, string oldValue, string newValue)
        {
            // Any null argument makes the whole result null rather than leaving the text
            // unchanged.
            if (text == null)
                return null;

            if (oldValue == null)
                return null;

            if (newValue == null)
                return null;

            return text.Replace(oldValue, newValue);
        }

        /// <summary>
        /// Any conversion failure yields default DateTime, which VV reads as not a date.
        /// </summary>
        DateTime ToDate(object value)
        {
            try
            {
                return Convert.ToDateTime(value, culture);
            }
            catch
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// Accepts "true"/"false" text in any letter case, and numbers, where any nonzero value is
        /// true; anything else yields false.
        /// </summary>
        bool ToBool(object value)
        {
            try
            {
                return Convert.ToBoolean(value, culture);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds doubles half to even (2.5 gives 2, 2.7 gives 3). Text that does
        /// not parse, and values outside the Int32 range, fall through to 0.
        /// </summary>
        int ToInt(object value)
        {
            try
            {
                return Convert.ToInt32(value, culture);
            }
            catch
            {
            }

            return 0;
        }

        long ToLong(object value)
        {
            try
            {
                return Convert.ToInt64(value, culture);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Null converts to 0 inside Convert itself, and a failure also returns 0.0, so the two
        /// cannot be told apart from the result.
        /// </summary>
        double ToDouble(object value)
        {
            try
            {
                return Convert.ToDouble(value, culture);
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Null becomes the empty string. IConvertible values such as numbers and dates are
        /// formatted with the stored culture; other objects, or a failed conversion, use the
        /// object's own ToString().
        /// </summary>
        string ToText(object value)
        {
            if (value == null)
                return "";

            try
            {
                IConvertible convertible = value as IConvertible;
                if (convertible != null)
                    return convertible.ToString(culture);
            }
            catch
            {
            }

            return value.ToString();
        }
    }
}
