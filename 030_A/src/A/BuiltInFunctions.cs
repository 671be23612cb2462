using System;
using System.Linq;
using System.Globalization;

namespace A
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    /// <exclude/>
    internal class BuiltInFunctions
    {
        public BuiltInFunctions(CultureInfo cultureInfo)
        {
            this.cultureInfo = cultureInfo;
            // The seed is the millisecond part of the clock, 0 to 999. lastRandom is primed here
            // so that Rnd_i(0) has a value before any positive call.
            random = new Random(DateTime.Now.Millisecond);
            lastRandom = random.NextDouble();
        }

        #region Now
        public DateTime Now()
        {
            return DateTime.Now;            
        }
        #endregion

        #region E
        public double E()
        {
            return Math.E;
        }
        #endregion

        #region PI
        public double PI()
        {
            return Math.PI;
        }
        #endregion

        #region Today
        public DateTime Today()
        {
            return DateTime.Today;
        }
        #endregion

        #region Abs
        public double Abs(double value)
        {
            return Math.Abs(value);
        }
        #endregion

        #region Asc
        public double Asc(string value)
        {
            if (value == null)
                return -1;

            if (value.Length == 0)
                return -1;

            // The UTF-16 code unit of the first character is returned as a double, so "A" gives
            // 65; null or empty text gives -1.
            return value[0];
        }
        #endregion

        #region Atan
        public double Atan(double value)
        {
            return Math.Atan(value);
        }
        #endregion

        #region Chr
        public string Chr(int value)
        {
            // The int is cast straight to a char, so only its low 16 bits count; 65 gives "A".
            return new String((char)value, 1);
        }
        #endregion

        #region CBool
        public bool CBool(object value)
        {
            return ToBool(value);
        }
        #endregion

        #region CDate
        public DateTime CDate(object value)
        {
            return ToDateTime(value);
        }
        #endregion

        #region CDbl
        public double CDbl(object value)
        {
            return ToDouble(value);
        }
        #endregion

        #region CInt
        public int CInt(object value)
        {
            return ToInt(value);
        }
        #endregion
        
        #region CLng
        public long CLng(object value)
        {
            return ToLong(value);
        }
        #endregion

        #region CSng
        public float CSng(object value)
        {
            return (float)ToDouble(value);
        }
        #endregion
        
        #region CStr
        public string CStr(object value)
        {
            return ToString(value);
        }
        #endregion

        #region Cos
        public double Cos(double value)
        {
            return Math.Cos(value);
        }
        #endregion

        #region Acos
        public double Acos(double value)
        {
            return Math.Acos(value);
        }
        #endregion

        #region DatePart_d

        public int DatePart_d(DateTime date)
        {
            return date.Day;
        }
        #endregion

        #region Exp
        public double Exp(double value)
        {
            return Math.Exp(value);
        }
        #endregion

        #region DatePart_h
        public double DatePart_h(DateTime date)
        {
            return date.Hour;
        }
        #endregion

        #region Int
        public int Int(double value)
        {
            // This floors rather than truncates: -2.5 gives -3 and 2.5 gives 2.
            return (int) Math.Floor(value);
        }
        #endregion

        #region IsDate
        public bool IsDate(object value)
        {
            // ToDateTime returns the default DateTime (zero ticks) when conversion fails, so any
            // value that ends at tick 0 reads as not a date.
            DateTime dt = ToDateTime(value);
            return dt.Ticks != 0;
        }
        #endregion

        #region IsEmpty
        public bool IsEmpty(object value)
        {
            // Only null counts as empty; an empty string returns false.
            return (value == null);
        }
        #endregion
        

        #region IsNumeric
        /// <summary>
        /// Text must parse as a number in the culture, and any other value must be of a numeric
        /// type.
        /// </summary>
        public bool IsNumeric(object value)
        {
            if (value is string)
            {
                double d;
                // AllowThousands lets grouped text such as "1,234.5" pass under a culture that
                // uses those separators. decimal and bool are not in the type list below, so they
                // are not numeric.
                return double.TryParse((string)value, NumberStyles.Float | NumberStyles.AllowThousands, cultureInfo, out d);
            }

            return value is sbyte || value is short || value is int || value is long || value is byte
                || value is ushort || value is uint || value is ulong || value is float || value is double;
        }
        #endregion

        #region LCase

        public string LCase(string str)
        {
            if (str == null)
                return null;
            // ToLower uses the thread's current culture, not the cultureInfo field.
            return str.ToLower();
        }

        #endregion

        #region Len

        public int Len(string str)
        {
            if (str == null)
                return 0;
            return str.Length;
        }
        #endregion

        #region Log
        public double Log(double val)
        {
            return Math.Log(val);
        }
        #endregion

        #region LTrim
        public string LTrim(string value)
        {
            if (value == null)
                return null;
            // Only space, tab, CR and LF are removed, whereas Trim removes all Unicode white
            // space.
            return value.TrimStart(' ', '\t', '\r', '\n');
        }
        #endregion

        #region DatePart_n
        public int DatePart_n(DateTime date)
        {
            return date.Minute;
        }
        #endregion

        #region DatePart_m
        public int DatePart_m(DateTime date)
        {
            return date.Month;
        }
        #endregion

        #region Pow
        public double Pow(double left, double right)
        {
            return Math.Pow(left, right);
        }
        #endregion

        #region Rnd_i
        public double Rnd_i(int n)
        {
            // A negative n seeds a fresh Random with n, so the same negative n repeats its value
            // and leaves the shared state alone. Zero returns the previous result again. A
            // positive n draws the next value and stores it in lastRandom.
            if (n < 0)
            {
                Random r = new Random(n);
                return r.NextDouble();
            }
            else if (n == 0)
            {
                return lastRandom;
            }
            else
            {
                return lastRandom = random.NextDouble();
            }
        }
        #endregion

        #region RTrim
        public string RTrim(string value)
        {
            if (value == null)
                return null;
            return value.TrimEnd(' ', '\t', '\r', '\n');
        }

        #endregion

        #region DatePart_s
        public int DatePart_s(DateTime date)
        {
            return date.Second;
        }

        #endregion

        #region Sgn
        public double Sgn(double value)
        {
            // Math.Sign gives -1, 0 or 1, returned here as a double; a NaN input throws
            // ArithmeticException.
            return Math.Sign(value);
        }
        #endregion

        #region Sin
        public double Sin(double value)
        {
            return Math.Sin(value);
        }
        #endregion

        #region Asin
        public double Asin(double value)
        {
            return Math.Asin(value);
        }
        #endregion

        #region Space
        public string Space(int count)
        {
            // A negative count makes the string constructor throw ArgumentOutOfRangeException.
            return new string(' ', count);
        }
        #endregion

        #region Sqr
        public double Sqr(double value)
        {
            return Math.Sqrt(value);
        }
        #endregion

        #region Sqrt
        public double Sqrt(double value)
        {
            return Math.Sqrt(value);
        }
        #endregion

        #region Str
        public string Str(double value)
        {
            // The field culture controls the decimal separator, so 1.5 becomes "1,5" under a
            // culture that uses a comma.
            return Convert.ToString(value, cultureInfo);
        }
        #endregion

        #region StrReverse
        public string StrReverse(string value)
        {
            if (value == null)
                return null;

            char[] ch = value.ToCharArray();
            Array.Reverse(ch);
            return new string(ch);
        }
        #endregion

        #region Tan
        public double Tan(double value)
        {
            return Math.Tan(value);
        }

        #endregion

        #region Trim
        public string Trim(string value)
        {
            if (value == null)
                return null;
            // String.Trim removes all Unicode white space, which is more than LTrim and RTrim
            // remove.
            return value.Trim();
        }
        #endregion

        #region UCase
        public string UCase(string value)
        {
            if (value == null)
                return null;
            return value.ToUpper();
        }

        #endregion
        
        #region WeekDay
        public int WeekDay(DateTime date)
        {
            // DayOfWeek numbers Sunday as 0 through Saturday as 6.
            return (int) date.DayOfWeek;
        }

        #endregion

        #region DatePart_y
        public int DatePart_y(DateTime date)
        {
            return date.Year;
        }
        #endregion

        #region InStr
        public int InStr(string haystack, string needle)
        {
            // Positions are zero-based: InStr("abcabc", "bc") gives 1. A miss gives -1, the same
            // as a null or empty argument.
            if (String.IsNullOrEmpty(haystack) || String.IsNullOrEmpty(needle))
                return -1;
            return haystack.IndexOf(needle);
        }

        #endregion

        #region InStrRev
        public int InStrRev(string haystack, string needle)
        {
            if (String.IsNullOrEmpty(haystack) || String.IsNullOrEmpty(needle))
                return -1;
            // LastIndexOf finds the last match, so InStrRev("abcabc", "bc") gives 4.
            return haystack.LastIndexOf(needle);
        }
        #endregion

        #region Left

        public string Left(string haystack, int position)
        {
            if (haystack == null)
                return null;
            // A length beyond the text returns the text whole: Left("abc", 5) gives "abc" and
            // Left("abc", 2) gives "ab".
            if (position > haystack.Length)
                return haystack;

            return haystack.Substring(0, position);
        }

        #endregion

        #region Right

        public string Right(string haystack, int position)
        {
            if (haystack == null)
                return null;
            if (position > haystack.Length)
                return haystack;

            // The last position characters are taken, so Right("abcd", 2) runs Substring(2) and
            // gives "cd".
            return haystack.Substring(haystack.Length - position);
        }
        #endregion

        #region Round
        public double Round(double val, int numDigits)
        {
            // Math.Round uses banker's rounding by default: Round(2.5, 0) gives 2 and Round(3.5,
            // 0) gives 4. numDigits must be between 0 and 15.
            return Math.Round(val, numDigits);
        }
        #endregion

        #region StrComp
        public int StrComp(string left, string right)
        {
            // CompareTo compares under the current culture and returns a negative, zero or
            // positive value; a null right side makes the result positive.
            return (left.CompareTo(right));
        }
        #endregion

        #region StrDup
        public string StrDup(int number, int character)
        {
            // The count comes first and the character code second, so StrDup(3, 42) gives "***".
            return new string((char)character, number);
        }
        #endregion

        #region DatePart
        public int DatePart(string intervalStr, DateTime date)
        {
            // The interval must equal a StringTable entry exactly. Offset 354 selects the year,
            // 357 the month, 360 the day, 363 the hour, 366 the minute and 369 the second. DateAdd
            // and DateDiff use the same offsets. Text that matches none of them returns 0.
            if (intervalStr == StringTable.Get(354))
                return date.Year;
            else if (intervalStr == StringTable.Get(357))
                return date.Month;
            else if (intervalStr == StringTable.Get(360))
                return date.Day;
            else if (intervalStr == StringTable.Get(363))
                return date.Hour;
            else if (intervalStr == StringTable.Get(366))
                return date.Minute;
            else if (intervalStr == StringTable.Get(369))
                return date.Second;

            return 0;
        }
        #endregion

        #region DateAdd
        public DateTime DateAdd(string intervalStr, double number, DateTime date)
        {
            // Years and months use the whole-number part of number, so 2.9 adds 2 months. Days
            // through seconds keep the fraction, so 1.5 days adds 36 hours. An unmatched interval
            // returns date unchanged.
            if (intervalStr == StringTable.Get(354))
                return date.AddYears((int)number);
            else if (intervalStr == StringTable.Get(357))
                return date.AddMonths((int)number);
            else if (intervalStr == StringTable.Get(360))
                return date.AddDays(number);
            else if (intervalStr == StringTable.Get(363))
                return date.AddHours(number);
            else if (intervalStr == StringTable.Get(366))
                return date.AddMinutes(number);
            else if (intervalStr == StringTable.Get(369))
                return date.AddSeconds(number);

            return date;
        }
        #endregion

        #region DateDiff
        /// <summary>
        /// The result is the sign of dt1 - dt2. Time units truncate toward zero.
        /// </summary>
        public long DateDiff(string interval, DateTime dt1, DateTime dt2)
        {
            TimeSpan diff = dt1 - dt2;

            if (interval == StringTable.Get(354))
            {
                // Only the year fields are compared: dt1 = 1 Jan 2021 and dt2 = 31 Dec 2020 give
                // 1.
                return dt1.Year - dt2.Year;
            }
            else if (interval == StringTable.Get(357))
            {
                long diffMonths = 0;

                // Months count calendar-month boundaries by stepping dt1 one month at a time until
                // its year and month match dt2's; days are ignored. For example, dt1 = 30 Jan and
                // dt2 = 2 Mar of the same year step to Feb, then Mar, giving -2.
                if (dt1 < dt2)
                {
                    while (dt1.Year != dt2.Year || dt1.Month != dt2.Month)
                    {
                        int month = dt1.Month;
                        int year = dt1.Year;

                        if (month == 12)
                        {
                            month = 1;
                            year++;
                        }
                        else
                            month++;

                        // Building each step on day 1 keeps every date valid, so stepping from 31
                        // Jan never tries to build 31 Feb.
                        dt1 = new DateTime(year, month, 1);
                        diffMonths--;
                    }
                }
                else
                {
                    // Stepping goes backward here: dt1 = 1 Mar and dt2 = 31 Jan step to Feb, then
                    // Jan, giving 2.
                    while (dt1.Year != dt2.Year || dt1.Month != dt2.Month)
                    {
                        int month = dt1.Month;
                        int year = dt1.Year;

                        if (month == 1)
                        {
                            month = 12;
                            year--;
                        }
                        else
                            month--;

                        dt1 = new DateTime(year, month, 1);
                        diffMonths++;
                    }
                }

                return diffMonths;
            }
            else if (interval == StringTable.Get(360))
            {
                // For example, -36 hours gives -1 day, not -2.
                return (long) diff.TotalDays;
            }
            else if (interval == StringTable.Get(363))
            {
                return (long)diff.TotalHours;
            }
            else if (interval == StringTable.Get(366))
            {
                return (long)diff.TotalMinutes;
            }
            else if (interval == StringTable.Get(369))
            {
                return (long)diff.TotalSeconds;
            }
            return 0;
        }
        #endregion

        #region DateSerial
        public DateTime DateSerial(int year, int month, int day)
        {
            int yearn = year;
            int monthn = month;

            // A month out of range rolls into the next or previous year: month 0 becomes December
            // of year - 1, and month 14 becomes February of year + 1.
            while (monthn <= 0)
            {
                monthn += 12;
                yearn--;
            }

            while (monthn > 12)
            {
                monthn -= 12;
                yearn++;
            }

            DateTime dt = new DateTime(yearn, monthn, 1);
            // The day is added as an offset from the 1st, so day 0 gives the last day of the
            // previous month and day 32 of January gives 1 February.
            dt = dt.AddDays(day - 1);

            return dt;
        }
        #endregion

        #region IIf

        public object IIf(bool val, object then, object other)
        {
            // Both alternatives arrive already computed as arguments; val only decides which one
            // is returned.
            if (val)
                return then;
            else
                return other;
        }
        #endregion

        #region Mid
        public string Mid(string input, int index, int length)
        {
            if (input == null)
                return null;

            // index is zero-based. An index past the end gives empty text, and a span running past
            // the end is cut there: Mid("abcdef", 4, 5) gives "ef".
            if (index > input.Length)
                return "";
            if (index + length > input.Length)
                return input.Substring(index);

            return input.Substring(index, length);
        }
        #endregion


        #region Replace
        public string Replace(string input, string oldValue, string newValue)
        {
            // A null in any of the three arguments returns null instead of reaching
            // String.Replace.
            if (input == null)
                return null;
            if (oldValue == null)
                return null;
            if (newValue == null)
                return null;

            return input.Replace(oldValue, newValue);
        }
        #endregion

        #region ToDateTime
        DateTime ToDateTime(object value)
        {
            if (value is DateTime)
                return (DateTime)value;

            // Conversions are tried in order: a DateTime as it is, then text parsed under
            // cultureInfo, then the value read as a tick count through ToLong. Ticks outside
            // DateTime's range make the constructor throw, which also ends in the default value.
            try
            {
                string str = ToString(value);
                return DateTime.Parse(str, cultureInfo);
            }
            catch
            {
            }

            try
            {
                long l = ToLong(value);
                return new DateTime(l);
            }
            catch
            {
            }

            return new DateTime();
        }
        #endregion

        #region ToBool
        /// <summary>
        /// A number converts to true when non-zero. Text is tried as a number first, so a bool word
        /// reaches Boolean.Parse only when it is not numeric. Anything else is false.
        /// </summary>
        bool ToBool(object value)
        {
            if (value is bool)
                return (bool)value;

            try
            {
                // ToInt turns text it cannot parse into 0, so IsNumeric separates a real zero from
                // a parse failure. "0" and "0.5" both give false, while "True" goes on to
                // Boolean.Parse.
                int i = ToInt(value);
                if (i != 0 || IsNumeric(value))
                    return (i != 0);
            }
            catch
            {
            }

            try
            {
                string str = ToString(value);
                // Boolean.Parse accepts only "true" or "false" in any letter case, with
                // surrounding white space; other text throws and ends at false.
                return Boolean.Parse(str);
            }
            catch
            {
            }

            return false;
        }
        #endregion

        #region ToInt
        int ToInt(object value)
        {
            // Fractional values are truncated toward zero, so 2.9 gives 2 and -2.9 gives -2.
            if (value is sbyte)
                return (int)(sbyte)value;
            if (value is short)
                return (int)(short)value;
            if (value is int)
                return (int)value;
            if (value is long)
                return (int)(long)value;
            if (value is byte)
                return (int)(byte)value;
            if (value is ushort)
                return (int)(ushort)value;
            if (value is uint)
                return (int)(uint)value;
            if (value is ulong)
                return (int)(ulong)value;
            if (value is float)
                return (int)(float)value;
            if (value is double)
                return (int)(double)value;
            if (value is string)
            {
                try
                {
                    // Integer parsing is tried first. Text such as "2.9" fails it and falls back
                    // to Double.Parse, then truncates to 2. Text that fails both parses gives 0.
                    return Int32.Parse(value as string, cultureInfo);
                }
                catch
                {
                    try
                    {
                        return (int)Double.Parse(value as string, cultureInfo);
                    }
                    catch
                    {
                    }
                }
            }
            return 0;
        }
        #endregion

        #region ToLong
        long ToLong(object value)
        {
            if (value is sbyte)
                return (long)(sbyte)value;
            if (value is short)
                return (long)(short)value;
            if (value is int)
                return (long)(int)value;
            if (value is long)
                return (long)value;
            if (value is byte)
                return (long)(byte)value;
            if (value is ushort)
                return (long)(ushort)value;
            if (value is uint)
                return (long)(uint)value;
            if (value is ulong)
                return (long)(ulong)value;
            if (value is float)
                return (long)(float)value;
            if (value is double)
                return (long)(double)value;
            if (value is string)
            {
                try
                {
                    // This uses the same two-step parse as ToInt, but the result is a long.
                    return Int64.Parse(value as string, cultureInfo);
                }
                catch
                {
                    try
                    {
                        return (long)Double.Parse(value as string, cultureInfo);
                    }
                    catch
                    {
                    }
                }
            }
            return 0;
        }
        #endregion

        #region ToDouble
        double ToDouble(object value)
        {
            if (value is sbyte)
                return (double)(sbyte)value;
            if (value is short)
                return (double)(short)value;
            if (value is int)
                return (double)(int)value;
            if (value is long)
                return (double)(long)value;
            if (value is byte)
                return (double)(byte)value;
            if (value is ushort)
                return (double)(ushort)value;
            if (value is uint)
                return (double)(uint)value;
            if (value is ulong)
                return (double)(ulong)value;
            if (value is float)
                return (double)(float)value;
            if (value is double)
                return (double)value;
            if (value is string)
            {
                try
                {
                    // Text that cannot be parsed gives 0, and so does any type not checked above,
                    // such as bool or decimal.
                    return Double.Parse(value as string, cultureInfo);
                }
                catch
                {
                }
            }
            return 0;
        }
        #endregion
        
        #region ToString
        string ToString(object value)
        {
            // Null becomes empty text, so the parse calls in ToDateTime and ToBool always get a
            // string and fail into their catch blocks.
            if (value == null)
                return "";

            return Convert.ToString(value, cultureInfo);
        }
        #endregion

        #region GetType
        public Type GetType(object o)
        {
            // This one-argument overload returns the runtime type of its argument, or null when
            // the argument is null.
            if (o == null)
                return null;
            return o.GetType();
        }

        #endregion
        /// <summary>
        /// This culture is used by IsNumeric, Str and all text conversions; the casing functions do
        /// not use it.
        /// </summary>
        readonly CultureInfo cultureInfo;
        
        /// <summary>
        /// The last value Rnd_i drew for a positive argument, returned again when Rnd_i gets 0.
        /// </summary>
        double lastRandom;
        Random random;
    }
}
