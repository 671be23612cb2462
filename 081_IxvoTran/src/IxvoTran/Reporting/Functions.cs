/*
 * Supplies a flat set of named functions over text, numbers and dates, each tagged with Category
 * and Description attributes so they can be grouped and described by whatever reads those
 * attributes. Most functions forward to a Math, String or DateTime member and add null handling or
 * small rules of their own. The conversion and inspection functions go through the private
 * ConvertTo helpers at the end, which catch parse failures and fall back to defaults such as 0,
 * false or a zero-tick DateTime. The only state is a random generator and its last value, shared
 * by the constructor and Rnd.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;


namespace IxvoTran.Reporting
{
	/// <summary>
	/// A Category value such as "Date &amp; Time;Conversion" lists two groups separated by a
	/// semicolon.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Functions
	{
		/// <summary>
		/// Value of the last Rnd draw, which Rnd(0) returns again; the constructor fills it so
		/// Rnd(0) has a value before any positive call.
		/// </summary>
		private double _lastRandom;
		private Random _random;

		public Functions()
		{
			// The seed is the current millisecond, a number from 0 to 999.
			_random = new Random(DateTime.Now.Millisecond);
			_lastRandom = _random.NextDouble();
		}

		[Category(@"Date & Time")]
		[Description(@"Returns the current system date and time.")]
		public DateTime Now()
		{
			return DateTime.Now;
		}

		[Category(@"Math")]
		[Description(@"Represents the natural logarithmic base, specified by the constant, e.")]
		public double EulerConstant()
		{
			return Math.E;
		}

		[Category(@"Math")]
		[Description(@"Represents the ratio of the circumference of a circle to its diameter, specified by the constant, n.")]
		public double PI()
		{
			return Math.PI;
		}

		[Category(@"Miscellaneous")]
		[Description(@"Returns the index of the current report page.")]
		public int PageCurrent()
		{
			return 0;
		}

		[Category(@"Miscellaneous")]
		[Description(@"Returns the total number of pages in the report.")]
		public int PageCount()
		{
			return 0;
		}

		[Category(@"Miscellaneous")]
		[Description(@"Returns the index of the current data range instance.")]
		public int RangeItemCurrent()
		{
			return 0;
		}

		[Category(@"Miscellaneous")]
		[Description(@"Returns the total number of instances of the current data range.")]
		public int RangeItemCount()
		{
			return 0;
		}

		[Category(@"Aggregate")]
		[Description(@"Returns the average number from the specified source.")]
		public double Avg(object source)
		{
			return 0;
		}

		[Category(@"Aggregate")]
		[Description(@"Returns the sum of the values in the specified source.")]
		public double Sum(object source)
		{
			return 0;
		}

		[Category(@"Aggregate")]
		[Description(@"Returns the minimal of all numbers in the specified source.")]
		public double Min(object source)
		{
			return 0;
		}

		[Category(@"Aggregate")]
		[Description(@"Returns the maximal of all numbers in the specified source.")]
		public double Max(object source)
		{
			return 0;
		}

		[Category(@"Aggregate")]
		[Description(@"Returns the number of the values in the specified source.")]
		public double Count(object source)
		{
			return 0;
		}

		[Category(@"Aggregate")]
		[Description(@"Returns the median value in the specified source.")]
		public double Median(object source)
		{
			return 0;
		}

		[Category(@"Date & Time")]
		[Description(@"Returns the current system date.")]
		public DateTime Today()
		{
			return DateTime.Today;
		}

		[Category(@"Math")]
		[Description(@"Returns the absolute value of the specified double-precision floating-point number.")]
		public double Abs(double value)
		{
			return Math.Abs(value);
		}

		[Category(@"Text")]
		[Description(@"Returns an Integer representing the character code corresponding to the first letter in a string.")]
		public double Asc(string value)
		{
			// Gives the UTF-16 code of the first character, so "A" gives 65; null and empty both
			// give -1, which no char produces.
			if (value == null)
				return -1;

			else if (value.Length == 0)
				return -1;

			else
				return (double)value[0];
		}

		[Category(@"Math")]
		[Description(@"Returns the angle, measured in radians, whose tangent is the specified number.")]
		public double Atn(double value)
		{
			return Math.Atan(value);
		}

		[Category(@"Text")]
		[Description(@"Returns a String containing the character associated with the specified character code.")]
		public string Chr(int c)
		{
			// The int is cast to a single char, so 65 gives "A".
			return new String((char)c, 1);
		}

		[Category(@"Conversion")]
		[Description(@"Converts the specified object to a boolean.")]
		public bool CBool(object value)
		{
			return ConvertToBool(value);
		}

		[Category(@"Date & Time;Conversion")]
		[Description(@"Converts the specified object to a DateTime.")]
		public DateTime CDate(object value)
		{
			return ConvertToDateTime(value);
		}

		[Category(@"Conversion")]
		[Description(@"Converts the specified object to a double.")]
		public double CDbl(object value)
		{
			return ConvertToDouble(value);
		}

		[Category(@"Conversion")]
		[Description(@"Converts the specified object to an integer.")]
		public int CInt(object value)
		{
			return ConvertToInteger(value);
		}

		[Category(@"Conversion")]
		[Description(@"Converts the specified object to a long.")]
		public long CLong(object value)
		{
			return ConvertToLong(value);
		}

		[Category(@"Conversion")]
		[Description(@"Converts the specified object to a float.")]
		public float CSng(object value)
		{
			// Narrows the double from ConvertToDouble, so text it cannot parse also gives 0 here.
			return (float)ConvertToDouble(value);
		}

		[Category(@"Conversion")]
		[Description(@"Converts the specified object to a string.")]
		public string CStr(object value)
		{
			return ConvertToString(value);
		}

		[Category(@"Math")]
		[Description(@"Returns the cosine of the specified angle.")]
		public double Cos(double value)
		{
			return Math.Cos(value);
		}

		[Category(@"Math")]
		[Description(@"Returns the angle whose cosine is the specified number.")]
		public double Acos(double value)
		{
			return Math.Acos(value);
		}

		[Category(@"Date & Time")]
		[Description(@"Returns an integer specifying a whole number between 1 and 31, inclusive, representing the day of the month of the specified date.")]
		public int Day(DateTime date)
		{
			return date.Day;
		}

		[Category(@"Math")]
		[Description(@"Returns e raised to the specified power.")]
		public double Exp(double value)
		{
			return Math.Exp(value);
		}

		[Category(@"Date & Time")]
		[Description(@"Returns an integer specifying a whole number between 0 and 23, inclusive, representing the hour of the day of the specified date.")]
		public double Hour(DateTime date)
		{
			return date.Hour;
		}

		[Category(@"Math;Conversion")]
		[Description(@"Returns the integer portion of the specified number.")]
		public int Int(double value)
		{
			// Floors rather than truncates: Int(-2.5) is -3, while CInt(-2.5) truncates to -2.
			return (int)Math.Floor(value);
		}

		[Category(@"Inspection")]
		[Description(@"Returns a boolean value indicating whether the specified value can be converted to a date.")]
		public bool IsDate(object value)
		{
			// ConvertToDateTime falls back to a DateTime with zero ticks when the value neither
			// parses nor converts to ticks, and that zero is read as "not a date": null or "abc"
			// give false, and so does DateTime.MinValue itself.
			return ConvertToDateTime(value).Ticks != 0;
		}

		[Category(@"Inspection")]
		[Description(@"Returns a boolean value indicating whether the specified value is null.")]
		public bool IsNull(object value)
		{
			return value == null;
		}

		[Category(@"Inspection")]
		[Description(@"Returns a boolean value indicating whether the specified object can be converted to a number.")]
		public bool IsNumeric(object value)
		{
			if (value == null)
				return false;
			try
			{
				ConvertToInteger(value);
			}
			catch
			{
				return false;
			}
			try
			{
				ConvertToLong(value);
			}
			catch
			{
				return false;
			}
			try
			{
				// ConvertToDouble returns 0 for text it cannot parse, so the text is converted
				// directly here.
				Convert.ToDouble(value);
			}
			catch
			{
				return false;
			}

			return true;
		}

		[Category(@"Text")]
		[Description(@"Returns the specified string converted to lowercase.")]
		public string LCase(string value)
		{
			// Null passes through unchanged; ToLower uses the current culture's casing rules.
			if (value == null)
				return null;

			else
				return value.ToLower();
		}

		[Category(@"Text")]
		[Description(@"Returns the number of characters in the specified string.")]
		public int Len(string value)
		{
			// Null counts as length 0 rather than throwing.
			if (value == null)
				return 0;
			
			else
				return value.Length;
		}

		[Category(@"Math")]
		[Description(@"Returns the natural (base e) logarithm of the specified value.")]
		public double Log(double value)
		{
			return Math.Log(value);
		}

		[Category(@"Text")]
		[Description(@"Returns a string containing a copy of the specified string without leading spaces.")]
		public string LTrim(string value)
		{
			if (value == null)
				return null;

			// Only space, tab, CR and LF are stripped here, a narrower set than the default
			// whitespace that String.Trim removes in Trim below.
			return value.TrimStart(new char[]{ ' ', '\t', '\r', '\n' });
		}

		[Category(@"Date & Time")]
		[Description(@"Returns an integer specifying a whole number between 0 and 59, inclusive, representing the minute of the hour of the specified date.")]
		public int Minute(DateTime date)
		{
			return date.Minute;
		}

		[Category(@"Date & Time")]
		[Description(@"Returns an integer specifying a whole number between 1 and 12, inclusive, representing the month of the year of the specified date.")]
		public int Month(DateTime date)
		{
			return date.Month;
		}

		[Category(@"Math")]
		[Description(@"Returns a specified number raised to the specified power.")]
		public double Pow(double value, double power)
		{
			return Math.Pow(value, power);
		}

		[Category(@"Math")]
		[Description(@"Returns a single containing a random number.")]
		public double Rnd(int type)
		{
			// A negative argument builds a new generator seeded with that value, so the same
			// negative number gives the same result on every call and leaves _lastRandom alone;
			// zero repeats the last draw; a positive value draws the next number and stores it for
			// later Rnd(0) calls.
			if (type < 0)
			{
				return new Random(type).NextDouble();
			}
			else if (type == 0)
			{
				return _lastRandom;
			}
			else
			{
				return _lastRandom = _random.NextDouble();
			}
		}

		[Category(@"Text")]
		[Description(@"Returns a string containing a copy of the specified string without trailing spaces.")]
		public string RTrim(string value)
		{
			if (value == null)
				return null;

			return value.TrimEnd(new char[]{ ' ', '\t', '\r', '\n' });
		}

		[Category(@"Date & Time")]
		[Description(@"Returns an integer specifying a whole number between 0 and 59, inclusive, representing the second of the minute of the specified date.")]
		public int Second(DateTime date)
		{
			return date.Second;
		}

		[Category(@"Math")]
		[Description(@"Returns a value indicating the sign of the specified number.")]
		public double Sgn(double value)
		{
			// Math.Sign gives -1, 0 or 1, returned as a double; a NaN argument makes it throw
			// ArithmeticException.
			return Math.Sign(value);
		}

		[Category(@"Math")]
		[Description(@"Returns the sine of the specified angle.")]
		public double Sin(double value)
		{
			return Math.Sin(value);
		}

		[Category(@"Math")]
		[Description(@"Returns the angle whose sine is the specified number.")]
		public double Asin(double value)
		{
			return Math.Asin(value);
		}

		[Category(@"Text")]
		[Description(@"Returns a string consisting of the specified number of spaces.")]
		public string Space(int count)
		{
			// A negative count makes the String constructor throw ArgumentOutOfRangeException.
			return new String(' ', count);
		}

		[Category(@"Math")]
		[Description(@"Returns a double specifying the square root of a number.")]
		public double Sqr(double value)
		{
			// Sqr and Sqrt give the same result; a negative argument gives NaN.
			return Math.Sqrt(value);
		}

		[Category(@"Math")]
		[Description(@"Returns a double specifying the square root of a number.")]
		public double Sqrt(double value)
		{
			return Math.Sqrt(value);
		}

		[Category(@"Conversion")]
		[Description(@"Returns a string representation of the specified number.")]
		public string Str(double value)
		{
			// Formatted with the current culture, so the decimal separator follows the machine's
			// settings.
			return value.ToString();
		}

		[Category(@"Text")]
		[Description(@"Returns a string in which the character order of the specified string is reversed.")]
		public string StrReverse(string value)
		{
			if (value == null)
				return null;

			// The characters are reversed in a copied array and a new string is built from it; the
			// input string is left as it is.
			char[] chars = value.ToCharArray();
			Array.Reverse(chars);
			return new String(chars);
		}

		[Category(@"Math")]
		[Description(@"Returns the tangent of the specified angle.")]
		public double Tan(double value)
		{
			return Math.Tan(value);
		}

		[Category(@"Text")]
		[Description(@"Returns a string containing a copy of the specified string without leading and trailing spaces.")]
		public string Trim(string value)
		{
			if (value == null)
				return null;

			return value.Trim();
		}

		[Category(@"Text")]
		[Description(@"Returns the specified string converted to uppercase.")]
		public string UCase(string value)
		{
			if (value == null)
				return null;
			
			else
				return value.ToUpper();
		}

		[Category(@"Date & Time")]
		[Description(@"Returns an integer containing a whole number representing the day of the week of the specified date.")]
		public int Weekday(DateTime date)
		{
			// Uses DayOfWeek numbering, where Sunday is 0 and Saturday is 6.
			return (int)date.DayOfWeek;
		}

		[Category(@"Date & Time")]
		[Description(@"Returns an integer containing a whole number representing the year of the specified date.")]
		public int Year(DateTime date)
		{
			return date.Year;
		}

		[Category(@"Text")]
		[Description(@"Returns an integer specifying the position of the first occurrence of one string within another.")]
		public int InStr(string a, string b)
		{
			// Gives a zero-based index, so InStr("Report", "po") is 2; -1 means not found or that
			// either argument is null or empty.
			if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
				return -1;

			return a.IndexOf(b);
		}

		[Category(@"Text")]
		[Description(@"Returns an integer specifying the position of the last occurrence of one string within another.")]
		public int InStrRev(string a, string b)
		{
			if (a == null || b == null)
				return -1;

			if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
				return -1;

			// The last match wins, so InStrRev("a.b.c", ".") is 3.
			return a.LastIndexOf(b);
		}

		[Category(@"Text")]
		[Description(@"Returns a string containing the specified number of characters from the left side of the specified string.")]
		public string Left(string a, int length)
		{
			if (a == null)
				return null;

			// A length past the end gives back the whole string; otherwise Left("Report", 3) is
			// "Rep".
			if (length > a.Length)
				return a;

			return a.Substring(0, length);
		}

		[Category(@"Text")]
		[Description(@"Returns a string containing the specified number of characters from the right side of the specified string.")]
		public string Right(string a, int length)
		{
			if (a == null)
				return null;

			if (length > a.Length)
				return a;

			// Takes the tail starting at Length - length: Right("Report", 2) starts at 6 - 2 = 4
			// and gives "rt".
			return a.Substring(a.Length - length);
		}

		[Category(@"Math")]
		[Description(@"Rounds the specified value to the specified precision.")]
		public double Round(double value, int digits)
		{
			// Math.Round rounds midpoints to even, so Round(2.5, 0) is 2 and Round(3.5, 0) is 4;
			// digits outside 0 to 15 throw ArgumentOutOfRangeException.
			return Math.Round(value, digits);
		}

		[Category(@"Text")]
		[Description(@"Returns an integer indicating the result of the comparison of the specified strings.")]
		public int StrComp(string a, string b)
		{
			// Culture-sensitive comparison; a null string sorts first.
			return string.Compare(a, b);
		}

		[Category(@"Text")]
		[Description(@"Returns a string containing the specified character repeating the specified number of times.")]
		public string String(int count, int c)
		{
			// The character code comes second: String(3, 42) gives "***".
			return new String((char)c, count);
		}

		[Category(@"Date & Time")]
		[Description(@"Returns an integer containing the specified part of the specified date.")]
		public int DatePart(string part, DateTime date)
		{
			// The codes are exact and case-sensitive, with "MM" for month and "mm" for minute; any
			// other code gives 0. DateAdd and DateDiff use "mm" for months instead.
			if (part == @"yyyy")
				return date.Year;

			else if (part == @"MM")
				return date.Month;

			else if (part == @"dd")
				return date.Day;

			else if (part == @"HH")
				return date.Hour;

			else if (part == @"mm")
				return date.Minute;

			else if (part == @"ss")
				return date.Second;

			else
				return 0;
		}

		[Category(@"Date & Time")]
		[Description(@"Returns a DateTime value containing a date to which the specified time interval has been added.")]
		public DateTime DateAdd(string type, double count, DateTime date)
		{
			// Years and months cast count to int, so 1.9 adds one year, while the other units keep
			// fractions, so "hh" with 1.5 adds 90 minutes; an unknown code returns the date
			// unchanged.
			if (type == @"yyyy")
				return date.AddYears((int)count);

			else if (type == @"mm")
				return date.AddMonths((int)count);

			else if (type == @"dd")
				return date.AddDays(count);

			else if (type == @"hh")
				return date.AddHours(count);

			else if (type == @"nn")
				return date.AddMinutes(count);

			else if (type == @"ss")
				return date.AddSeconds(count);

			else
				return date;
		}

		[Category(@"Date & Time")]
		[Description(@"Returns a long specifying the time intervals between the specified dates.")]
		public long DateDiff(string part, DateTime a, DateTime b)
		{
			// The span is used only by "dd", "hh", "nn" and "ss", whose totals are truncated
			// toward zero: a 36-hour span gives 1 for "dd", and -36 hours gives -1.
			TimeSpan span = a - b;

			// Only the year numbers are compared, so 2021-01-01 against 2020-12-31 gives 1.
			if (part == @"yyyy")
				return a.Year - b.Year;

			else if (part == @"mm")
			{
				// Moves a one calendar month at a time toward b and counts the steps, negative
				// when a is earlier. For a = 2020-03-15 and b = 2020-01-20 it goes to February
				// (1), then January (2), giving 2, and the days are ignored. Each step sets the
				// day to 1, which is valid in every month.
				long count = 0;
				if (a < b)
				{
					while (a.Year != b.Year || a.Month != b.Month)
					{
						int month = a.Month;
						int year = a.Year;
						if (month == 12)
						{
							month = 1;
							year++;
						}
						else
							month++;

						a = new DateTime(year, month, 1);

						count--;
					}
				}
				else
				{
					while (a.Year != b.Year || a.Month != b.Month)
					{
						int month = a.Month;
						int year = a.Year;
						if (month == 1)
						{
							month = 12;
							year--;
						}
						else
							month--;

						a = new DateTime(year, month, 1);

						count++;
					}
				}
				return count;
			}

			else if (part == @"dd")
				return (long)span.TotalDays;

			else if (part == @"hh")
				return (long)span.TotalHours;

			else if (part == @"nn")
				return (long)span.TotalMinutes;

			else if (part == @"ss")
				return (long)span.TotalSeconds;

			// Any other part code gives 0.
			return 0;
		}

		[Category(@"Date & Time")]
		[Description(@"Returns a DateTime object for the specified year, month, and day.")]
		public DateTime DateSerial(int year, int month, int day)
		{
			int y = year;
			int m = month;

			// The month is brought into 1 to 12 by carrying whole years: month 14 of 2020 becomes
			// February 2021, month 0 becomes December 2019, and month -12 becomes December 2018.
			while (m <= 0)
			{
				m += 12;
				y--;
			}
			while (m > 12)
			{
				m -= 12;
				y++;
			}
			DateTime date = new DateTime(y, m, 1);
			// The day is added as an offset from the 1st, so out-of-range days roll over: day 0
			// gives the last day of the previous month, and day 31 in February 2021 gives 3 March
			// 2021.
			date = date.AddDays(day - 1);
			return date;
		}

		[Category(@"Program Flow")]
		[Description(@"Returns one of two parts, depending on the value of the specified condition.")]
		public object IIf(bool condition, object a, object b)
		{
			// Both a and b are already evaluated by the caller before this choice is made, because
			// they are ordinary arguments.
			if (condition == false)
				return b;
			
			else 
				return a;
		}

		[Category(@"Text")]
		[Description(@"Returns a string containing the specified number of characters from the specified string.")]
		public string Mid(string value, int pos, int length)
		{
			// Positions are zero-based: Mid("Report", 2, 3) gives "por". A pos equal to the length
			// gives "" through Substring, and a run past the end gives the rest, so Mid("Report",
			// 4, 10) gives "rt".
			if (value == null)
				return null;

			if (pos > value.Length)
				return "";

			if (pos + length > value.Length)
				return value.Substring(pos);

			else
				return value.Substring(pos, length);
		}

		[Category(@"Text")]
		[Description(@"Returns a string in which the specified substring has been replaced with another substring.")]
		public string Replace(string value, string oldValue, string newValue)
		{
			// A null in any argument gives null; an empty oldValue makes String.Replace throw
			// ArgumentException.
			if (value == null)
				return null;

			if (oldValue == null)
				return null;

			if (newValue == null)
				return null;

			return value.Replace(oldValue, newValue);
		}

		#region Helper functions

        /// <summary>
        /// Tries in order: unbox a DateTime, parse the value's string form with the current
        /// culture, then read it as a tick count. If none succeeds it returns a DateTime with zero
        /// ticks, which IsDate treats as failure.
        /// </summary>
        DateTime ConvertToDateTime(object a)
        {
            if (a is DateTime)
                return (DateTime)a;

            try
            {
                return DateTime.Parse(ConvertToString(a));
            }
            catch
            {
            }
            try
            {
                // Text that is not a number gives 0 from ConvertToLong, and so a DateTime with
                // zero ticks, the same as the final fallback.
                return new DateTime(ConvertToLong(a));
            }
            catch
            {
            }

            return new DateTime();
        }
        bool ConvertToBool(object a)
        {
            if (a is bool)
                return (bool)a;

            // Text naming a Boolean, such as "True", is read before the numeric reading, which
            // gives 0 for it.
            bool parsed;
            if (a is string && bool.TryParse((string)a, out parsed))
                return parsed;

            try
            {
                // Any nonzero number means true: 2 gives true, and "0" or "abc" give false because
                // both convert to 0.
                return ConvertToInteger(a) != 0;
            }
            catch
            {
            }
            try
            {
                return bool.Parse(ConvertToString(a));
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// Integer types are cast directly, and float or double values are truncated toward zero
        /// (2.9 gives 2, -2.9 gives -2). Text is tried with int.Parse and then double.Parse with
        /// truncation, so "3.7" gives 3. Any other type, null included, gives 0.
        /// </summary>
        int ConvertToInteger(object a)
        {
            if (a is sbyte)
                return (sbyte)a;
            if (a is short)
                return (short)a;
            if (a is int)
                return (int)a;
            if (a is long)
                return (int)(long)a;
            if (a is byte)
                return (byte)a;
            if (a is ushort)
                return (ushort)a;
            if (a is uint)
                return (int)(uint)a;
            if (a is ulong)
                return (int)(ulong)a;
            if (a is float)
                return (int)(float)a;
            if (a is double)
                return (int)(double)a;
            if (a is string)
            {
                try
                {
                    return int.Parse(a as string);
                }
                catch
                {
                }
                try
                {
                    return (int)double.Parse(a as string);
                }
                catch
                {
                }
            }
            return 0;
        }
        /// <summary>
        /// Same rules as ConvertToInteger, but with a long result, so "3.7" gives 3 here too.
        /// </summary>
        long ConvertToLong(object a)
        {
            if (a is sbyte)
                return (sbyte)a;
            if (a is short)
                return (short)a;
            if (a is int)
                return (int)a;
            if (a is long)
                return (long)a;
            if (a is byte)
                return (byte)a;
            if (a is ushort)
                return (ushort)a;
            if (a is uint)
                return (uint)a;
            if (a is ulong)
                return (long)(ulong)a;
            if (a is float)
                return (long)(float)a;
            if (a is double)
                return (long)(double)a;
            if (a is string)
            {
                try
                {
                    return long.Parse(a as string);
                }
                catch
                {
                }
                try
                {
                    return (long)double.Parse(a as string);
                }
                catch
                {
                }
            }
            return 0;
        }
        /// <summary>
        /// Numeric types are widened to double, and text goes through double.Parse with the current
        /// culture; text that fails to parse and every other type give 0.
        /// </summary>
        double ConvertToDouble(object a)
        {
            if (a is sbyte)
                return (sbyte)a;
            if (a is short)
                return (short)a;
            if (a is int)
                return (int)a;
            if (a is long)
                return (long)a;
            if (a is byte)
                return (byte)a;
            if (a is ushort)
                return (ushort)a;
            if (a is uint)
                return (uint)a;
            if (a is ulong)
                return (ulong)a;
            if (a is float)
                return (float)a;
            if (a is double)
                return (double)a;
            if (a is string)
            {
                try
                {
                    return double.Parse(a as string);
                }
                catch
                {
                }
            }
            return 0;
        }
        string ConvertToString(object a)
        {
            // Null becomes "", so DateTime.Parse and bool.Parse get text rather than null.
            if (a == null)
            {
                return "";
            }
            return a.ToString();
        }

		#endregion
	}
}
