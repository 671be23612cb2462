using System;
using System.Globalization;

namespace App.VisualBasic
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }

    class VisualBasicFunctions
    {
        CultureInfo ci;
        double rndNum;
        System.Random r;

        public VisualBasicFunctions(CultureInfo cultureInfo)
        {
            ci = cultureInfo;
            // Seeding from the current millisecond gives only 1000 distinct seeds, so two
            // instances created in the same millisecond produce the same sequence.
            r = new Random(DateTime.Now.Millisecond);
            // A first value is drawn up front so Rnd(0) has something to repeat before any other
            // call.
            rndNum = r.NextDouble();
        }

        /// <summary>
        /// Returns a date and time value representing the current date and time according to the settings of the user's computer. 
        /// </summary>
        public DateTime Now()
        { 
            return DateTime.Now; 
        }

        /// <summary>
        /// Returns base of the natural logarithm.
        /// </summary>
        public double EulerNumber()
        {
            return Math.E;
        }

        /// <summary>
        /// Returns the value of pi.
        /// </summary>
        public double PI()
        {
            return Math.PI; 
        }

        /// <summary>
        /// Returns a date value representing the current date according to the settings of the user's computer. Time is not part of the value returned.
        /// </summary>
        public DateTime Today()
        {
            return DateTime.Today; 
        }

        /// <summary>
        /// Returns the absolute value of a specified number.
        /// </summary>
        public double Abs(double value)
        {
            return Math.Abs(value); 
        }

        /// <summary>
        /// Returns the integer value that represents the first character of the given string in the Unicode (UTF-16 encoded) character set. 
        /// If the string is null or empty, -1 is returned.
        /// </summary>
        public double Asc(string value)
        {
            if (value == null)
                return -1;

            if (value.Length == 0)
                return -1;

            // The UTF-16 code unit is returned as a double, and -1 marks null or empty input.
            return value[0];
        }

        /// <summary>
        /// Returns the arctangent (the angle in radians whose tangent is the specified value) of a specified number.
        /// </summary>
        public double Atn(double value)
        {
            return Math.Atan(value);
        }
        
        /// <summary>
        /// Returns a string containing the single character corresponding to the specified character code. 
        /// For example, Chr(65) returns "A".
        /// </summary>
        public string Chr(int c)
        {
            // The code is cast straight to a UTF-16 char, so values outside 0 to 65535 wrap.
            return new string((char)c, 1);
        }

        /// <summary>
        /// Converts the specified object to a Boolean value. 
        /// If the value cannot be converted, false is returned.
        /// </summary>
        public bool CBool(object value)
        {
            return toBool(value);
        }

        /// <summary>
        /// Converts the specified object to a Date value. 
        /// If the value cannot be converted, the default date is returned.
        /// </summary>
        public DateTime CDate(object value)
        {
            return toDateTime(value);
        }

        /// <summary>
        /// Converts the specified object to a Double value. 
        /// If the value cannot be converted, 0 is returned.
        /// </summary>
        public double CDbl(object value)
        {
            return toDouble(value);
        }

        /// <summary>
        /// Converts the specified object to an Integer value. 
        /// If the value cannot be converted, 0 is returned.
        /// </summary>
        public int CInt(object value)
        {
            return toInt(value);
        }

        /// <summary>
        /// Converts the specified object to a long value. 
        /// If the value cannot be converted, 0 is returned.
        /// </summary>
        public long CLong(object value)
        {
            return toLong(value);
        }

        /// <summary>
        /// Converts the specified object to a float value. 
        /// If the value cannot be converted, 0 is returned.
        /// </summary>
        public float CSng(object value)
        {
            return (float)toDouble(value);
        }

        /// <summary>
        /// Converts the specified object to a string value. 
        /// A null object is converted to an empty string.
        /// </summary>
        public string CStr(object value)
        {
            return toString(value);
        }

        /// <summary>
        /// Returns the cosine of a specified angle.
        /// </summary>
        public double Cos(double value)
        {
            return Math.Cos(value);
        }

        /// <summary>
        /// Returns the arccosine of a specified angle.
        /// </summary>
        public double Acos(double value)
        {
            return Math.Acos(value);
        }

        /// <summary>
        /// Returns a variable of type Integer that specifies the day of the month of a specified date value.
        /// </summary>
        public int Day(DateTime date)
        {
            return date.Day;
        }

        /// <summary>
        /// Returns base of the natural logarithms raised to a specified power.
        /// </summary>
        public double Exp(double value)
        {
            return Math.Exp(value);
        }

        /// <summary>
        /// Returns a value representing the hour of a specified Date value.
        /// </summary>
        public double Hour(DateTime date)
        {
            return date.Hour;
        }

        /// <summary>
        /// Returns the integer part of a specified double-precision floating-point number.
        /// </summary>
        public int Int(double value)
        {
            // Floor, not truncation, so negative values round down: Int(-2.5) is -3, not -2.
            return (int)Math.Floor(value);
        }

        /// <summary>
        /// Returns a Boolean value that indicates whether an expression represents a date or a time.
        /// </summary>
        public bool IsDate(object value)
        {
            // A value counts as a date only if conversion gives non-zero ticks, so anything that
            // converts to 0001-01-01 00:00:00 reports false, as does the number 0.
            return toDateTime(value).Ticks != 0;
        }

        /// <summary>
        /// Returns a Boolean value that indicates whether an object is null.
        /// </summary>
        public bool IsNull(object value)
        {
            return value == null;
        }

        /// <summary>
        /// Returns a Boolean value that indicates whether an object is Numeral.
        /// </summary>
        public bool IsNumeric(object value)
        {
            // The converters swallow their own parse failures and return 0, so text is parsed
            // directly first; the other tries only guard against a cast failure.
            try
            {
                if (value is string)
                    double.Parse((string)value, ci);
                toInt(value);
            }
            catch
            {
                return false;
            }

            try
            {
                toLong(value);
            }
            catch
            {
                return false;
            }

            try
            {
                toDouble(value);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a format string where each character is convertred to lower case.
        /// </summary>
        public string LCase(string value)
        {
            if (value == null)
                return null;

            return value.ToLower();
        }

        /// <summary>
        /// Returns the number of characters in a specified string, or 0 for null.
        /// </summary>
        public int Len(string value)
        {
            if (value == null)
                return 0;

            return value.Length;
        }

        /// <summary>
        /// Returns the natural logarithm of a specified number.
        /// </summary>
        public double Log(double value)
        {
            return Math.Log(value);
        }

        /// <summary>
        /// Returns a format string that contains a copy of a supplied string with leading white space removed.
        /// </summary>
        public string LTrim(string value)
        {
            if (value == null)
                return null;

            return value.TrimStart(' ', '\t', '\r', '\n');
        }

        /// <summary>
        /// Returns a value specifying the minute of a specified Date value.
        /// </summary>
        public int Minute(DateTime date)
        {
            return date.Minute;
        }

        /// <summary>
        /// Returns a value specifying the month of a specified Date value.
        /// </summary>
        public int Month(DateTime date)
        {
            return date.Month;
        }

        /// <summary>
        /// Returns a specified number raised to a specified power.
        /// </summary>
        public double Pow(double value, double power)
        {
            return Math.Pow(value, power);
        }

        /// <summary>
        /// Returns a random number in the range [0, 1).
        /// </summary>
        public double Rnd(int type)
        {
            // A negative argument reseeds with that value, so the same negative number always
            // yields the same result, e.g. Rnd(-1) twice gives equal numbers.
            if (type < 0)
                return new Random(type).NextDouble();

            // Zero repeats the most recent value without advancing the generator.
            if (type == 0)
                return rndNum;

            // Any positive argument advances the shared generator and remembers the result for
            // later Rnd(0) calls.
            return rndNum = r.NextDouble();
        }

        /// <summary>
        /// Returns a format string that contains a copy of a supplied string with trailing white space removed.
        /// </summary>
        public string RTrim(string value)
        {
            if (value == null)
                return null;

            return value.TrimEnd(' ', '\t', '\r', '\n');
        }

        /// <summary>
        /// Returns a value specifying the second of a specified Date value.
        /// </summary>
        public int Second(DateTime date)
        {
            return date.Second;
        }

        /// <summary>
        /// Returns an integer whose sign matches that of its numeric argument.
        /// </summary>
        public double Sgn(double value)
        {
            return Math.Sign(value);
        }

        /// <summary>
        /// Returns the sine of an angle with a specified radian measure.
        /// </summary>
        public double Sin(double value)
        {
            return Math.Sin(value);
        }

        /// <summary>
        /// Returns the arcsine of an angle with a specified radian measure.
        /// </summary>
        public double Asin(double value)
        {
            return Math.Asin(value);
        }

        /// <summary>
        /// Returns a string consisting of the specified number of space characters (ASCII 32).
        /// </summary>
        public string Space(int count)
        {
            return new string(' ', count);
        }

        /// <summary>
        /// Returns the square root of a double value.
        /// </summary>
        public double Sqr(double value)
        {
            return Math.Sqrt(value);
        }

        /// <summary>
        /// Returns the square root of a double value.
        /// </summary>
        public double Sqrt(double value)
        {
            return Math.Sqrt(value);
        }

        /// <summary>
        /// Returns a string representation of a value
        /// </summary>
        public String Str(double value)
        {
            return Convert.ToString(value, ci);
        }

        /// <summary>
        /// Returns a string value, with characters in reverse order, from a specified string.
        /// </summary>
        public string StrReverse(string value)
        {
            if (value == null) return null;
            char[] chars = value.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        /// <summary>
        /// Returns the tangent of a specified angle.
        /// </summary>
        public double Tan(double value)
        {
            return Math.Tan(value);
        }

        /// <summary>
        /// Returns a format string that contains a copy of a supplied string without leading and trailing white space.
        /// </summary>
        public string Trim(string value)
        {
            if (value == null)
                return null;

            return value.Trim();
        }

        /// <summary>
        /// Returns a format string in which all letters have been converted to uppercase.
        /// </summary>
        public string UCase(string value)
        {
            if (value == null)
                return null;

            return value.ToUpper();
        }

        /// <summary>
        /// Returns a value specifying the day of the week of a specified Date value.
        /// </summary>
        public int Weekday(DateTime date)
        {
            // Sunday is 0 and Saturday is 6, following DayOfWeek.
            return (int)date.DayOfWeek;
        }

        /// <summary>
        /// Returns a value specifying the year of a specified Date value.
        /// </summary>
        public int Year(DateTime date)
        {
            return date.Year;
        }

        /// <summary>
        /// Returns the zero-based position of the first occurrence of one string within another, or -1.
        /// </summary>
        public int InStr(string a, string b)
        {
            // An empty or null string on either side gives -1, so searching for "" never reports
            // position 0.
            if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
            {
                return -1;
            }
            else
            {
                return a.IndexOf(b);
            }
        }

        /// <summary>
        /// Returns the zero-based position of the last occurrence of one string within another, or -1.
        /// </summary>
        public int InStrRev(string a, string b)
        {
            if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
            {
                return -1;
            }
            else
            {
                return a.LastIndexOf(b);
            }
        }

        /// <summary>
        /// Returns a string that contains all characters from the left part of a string specified with length.
        /// </summary>
        public string Left(string a, int length)
        {
            if (a == null) return null;
            // A length beyond the string returns it whole; a negative length is not handled here
            // and Substring rejects it.
            if (length > a.Length)
            {
                return a;
            }
            else
            {
                return a.Substring(0, length);
            }
        }

        /// <summary>
        /// Returns a string that contains all characters from the right part of a string specified with length.
        /// </summary>
        public string Right(string a, int length)
        {
            if (a == null) return null;
            if (length > a.Length)
            {
                return a;
            }
            else
            {
                // Takes the last length characters, e.g. Right("hello", 2) gives "lo".
                return a.Substring(a.Length - length);
            }
        }

        /// <summary>
        /// Rounds a specified value to the specified number of decimal places.
        /// </summary>
        public double Round(double value, int digits)
        {
            return Math.Round(value, digits);
        }

        /// <summary>
        /// The numerical value returned acccording to compare result for string a and string b.
        /// </summary>
        public int StrComp(string a, string b)
        {
            // Ordinal or culture rules follow string.CompareTo; a null in a throws.
            return a.CompareTo(b);
        }

        /// <summary>
        /// Returns a string containing a character, with a specified length.
        /// </summary>
        public string String(int count, int c)
        {
            return new string((char)c, count);
        }

        /// <summary>
        /// Returns part of a date.
        /// </summary>
        public int DatePart(string part, DateTime date)
        {
            // Part names come from the Messages table by index; the same indices select the same
            // units in DateAdd and DateDiff and must stay aligned across all three methods.
            if (part == Messages.GetString(1)) return date.Year;
            if (part == Messages.GetString(4)) return date.Month;
            if (part == Messages.GetString(7)) return date.Day;
            if (part == Messages.GetString(10)) return date.Hour;
            if (part == Messages.GetString(13)) return date.Minute;
            if (part == Messages.GetString(16)) return date.Second;

            // An unrecognised part name yields 0 rather than an error.
            return 0;
        }

        /// <summary>
        /// Returns new date by adding a time interval to a specified date.
        /// </summary>
        public DateTime DateAdd(string type, double count, DateTime date)
        {
            // Years and months accept only whole numbers, so the count is truncated toward zero:
            // 1.9 adds one year, while days and smaller units keep the fraction.
            if (type == Messages.GetString(1)) return date.AddYears((int)count);
            if (type == Messages.GetString(4)) return date.AddMonths((int)count);
            if (type == Messages.GetString(7)) return date.AddDays(count);
            if (type == Messages.GetString(10)) return date.AddHours(count);
            if (type == Messages.GetString(13)) return date.AddMinutes(count);
            if (type == Messages.GetString(16)) return date.AddSeconds(count);

            // An unrecognised interval name returns the date unchanged.
            return date;
        }

        /// <summary>
        /// Returns the number of time intervals between two specified dates.
        /// </summary>
        public long DateDiff(string part, DateTime a, DateTime b)
        {
            // Day, hour, minute and second differences are a minus b, truncated toward zero; 36
            // hours in days gives 1.
            TimeSpan result = a - b;
            if (part == Messages.GetString(1))
            {
                // Only the calendar years are compared, so 31 Dec and 1 Jan of the next year are 1
                // apart; the result is a minus b, like the other units.
                return a.Year - b.Year;
            }
            if (part == Messages.GetString(4))
            {
                #region Quarter
                // Months are counted by stepping a one calendar month at a time toward b until
                // year and month match; the day of the month is ignored, so 31 Jan to 1 Feb counts
                // as one month. The result is positive when a is later than b and negative when a
                // is earlier.
                long _dateDiffMonths = 0;
                //we are going back in time (negative results case)
                if (a < b)
                {
                    while (a.Year != b.Year || a.Month != b.Month)
                    {
                        DateTime a2;
                        if (a.Month == 12)
                        {
                            // Stepping always lands on the first of the month, which avoids
                            // invalid dates such as 31 February during the walk.
                            a2 = new DateTime(a.Year + 1, 1, 1);
                        }
                        else
                        {
                            a2 = new DateTime(a.Year, a.Month + 1, 1);
                        }
                        {
                            a = a2;
                        }
                        _dateDiffMonths--;
                    }
                }
                else
                {
                    while (a.Year != b.Year || a.Month != b.Month)
                    {
                        DateTime a2;
                        if (a.Month == 1)
                        {
                            a2 = new DateTime(a.Year - 1, 12, 1);
                        }
                        else
                        {
                            a2 = new DateTime(a.Year, a.Month - 1, 1);
                        }
                        a = a2;
                        _dateDiffMonths++;
                    }
                }

                return _dateDiffMonths;
                #endregion
            }
            if (part == Messages.GetString(7))
            {
                return (long)result.TotalDays;
            }
            if (part == Messages.GetString(10))
            {
                return (long)result.TotalHours;
            }
            if (part == Messages.GetString(13))
            {
                return (long)result.TotalMinutes;
            }
            if (part == Messages.GetString(16))
            {
                return (long)result.TotalSeconds;
            }

            return 0;
        }

        /// <summary>
        /// Returns a Date value representing a specified year, month, and day, with the time information set to midnight.
        /// </summary>
        public DateTime DateSerial(int year, int month, int day)
        {
            int y2 = year;
            int m2 = month;

            // Months outside 1 to 12 carry into the year: month 0 becomes December of the previous
            // year, and month 14 becomes February of the next.
            while (m2 <= 0) 
            {
                m2 += 12;
                y2--;
            }

            while (m2 > 12)
            {
                m2 -= 12;
                y2++;
            }

            DateTime dt = new DateTime(y2, m2, 1);
            // Days are added relative to the first of the month, so day 0 gives the last day of
            // the previous month and day 32 spills into the next month.
            dt = dt.AddDays(day - 1);
            return dt;
        }

        /// <summary>
        /// Returns one of two objects, depending on the evaluation of an expression.
        /// </summary>
        public object IIf(bool condition, object a, object b)
        {
            if (condition)
                return a;

            return b;
        }

        /// <summary>
        /// Returns a substring from specified string. Returned substring starts from specified zero-based position.
        /// </summary>
        public string Mid(string value, int pos, int length)
        {
            if (value == null)
                return null;

            // pos is zero-based; a start past the end gives an empty string, while a start equal
            // to the length falls through and also yields empty.
            if (pos > value.Length)
                return "";

            // A length running past the end is clipped to the rest of the string, e.g. Mid("abc",
            // 1, 10) is "bc".
            if (pos + length > value.Length)
                return value.Substring(pos);

            return value.Substring(pos, length);
        }

        /// <summary>
        /// Returns a string in which every occurrence of a specified substring has been replaced with another substring.
        /// </summary>
        public string Replace(string value, string oldValue, string newValue)
        {
            if (value == null)
                return null;

            // A null argument in any position makes the whole result null.
            if (oldValue == null)
                return null;

            if (newValue == null)
                return null;

            return value.Replace(oldValue, newValue);
        }

        #region Converters

        /// <summary>
        /// Tries, in order: an actual DateTime, text parsed under the chosen culture, then the
        /// value as a tick count. If all of these fail, the result is DateTime's default, which
        /// IsDate treats as not a date.
        /// </summary>
        private DateTime toDateTime(object value)
        {
            if (value is DateTime)
                return (DateTime)value;

            try
            {
                String str = toString(value);
                return DateTime.Parse(str, ci);
            }
            catch
            {
            }

            long ticks;
            try
            {
                // toLong returns 0 for unconvertible input, so a value that fails to parse usually
                // ends up at tick 0 here.
                ticks = toLong(value);
                return new DateTime(ticks);
            }
            catch
            {
            }

            return new DateTime();
        }

        /// <summary>
        /// Text naming a Boolean, such as "True", is read first; otherwise a numeric reading is
        /// tried before the text form.
        /// </summary>
        private bool toBool(object value)
        {
            if (value is bool)
                return (bool)value;

            bool parsed;
            if (value is string && bool.TryParse((string)value, out parsed))
                return parsed;

            // Convert numeric to bool
            try
            {
                int i = toInt(value);
                return (i == 0) ? false : true;
            }
            catch
            {
            }

            try
            {
                string v = toString(value);
                return bool.Parse(v);
            }
            catch
            {
            }

            return false;
        }

        private int toInt(object value)
        {
            if (value is sbyte)
                return ((sbyte)value);

            if (value is short)
                return ((short)value);

            if (value is int)
                return (int)value;

            // Wider and unsigned types are cast unchecked, so out-of-range values wrap; for
            // example 4294967295u becomes -1.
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

            // Fractional values are truncated toward zero: 2.9 gives 2 and -2.9 gives -2.
            if (value is float)
                return (int)(float)value;

            if (value is double)
                return (int)(double)value;

            if (value is string)
            {
                try
                {
                    // Integer parsing comes first so plain whole numbers avoid passing through
                    // double; text with decimals falls back to parsing as a double and truncating.
                    return int.Parse(value as string, ci);
                }
                catch { }

                try
                {
                    return (int)double.Parse(value as string, ci);
                }
                catch { }
            }

            // Null, unparsable text and any other type all become 0.
            return 0;
        }

        private long toLong(object value)
        {
            if (value is sbyte)
                return ((sbyte)value);

            if (value is short)
                return ((short)value);

            if (value is int)
                return ((int)value);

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
                    // Same order as toInt: integer parse first, then a double parse truncated
                    // toward zero.
                    return long.Parse(value as string, ci);
                }
                catch { }

                try
                {
                    return (long)double.Parse(value as string, ci);
                }
                catch { }
            }

            return 0;
        }

        private double toDouble(object value)
        {
            if (value is sbyte)
                return ((sbyte)value);

            if (value is short)
                return ((short)value);

            if (value is int)
                return ((int)value);

            if (value is long)
                return ((long)value);

            if (value is byte)
                return ((byte)value);

            if (value is ushort)
                return (ushort)value;

            if (value is uint)
                return (uint)value;

            if (value is ulong)
                return (ulong)value;

            if (value is float)
                return ((float)value);

            if (value is double)
                return ((double)value);

            if (value is string)
            {
                try
                {
                    // Parsing uses the supplied culture, so decimal separators follow that culture
                    // rather than the user's settings.
                    return double.Parse(value as string, ci);
                }
                catch { }
            }

            return 0;
        }

        private String toString(object value)
        {
            // Null becomes an empty string, so numeric and date converters given null see ""
            // rather than null.
            if (value == null)
                return "";

            return Convert.ToString(value, ci);
        }

        public Type TypeOf(object value)
        {
            if (value == null)
                return null;

            return value.GetType();
        }

        #endregion
    }
}
