/*
 * Provides the built-in functions of the scripting engine. Most are thin wrappers over Math,
 * string and DateTime members, and the string helpers mostly return null for null input. The
 * conversion functions (CBool, CDate, CDbl, CInt, CLong, CSng, CStr) all go through the private
 * Get* helpers at the end. Those helpers check the runtime type first, then try culture-aware
 * parsing, swallow any exception and fall back to a default. The constructor's culture drives
 * every parse in IsNumeric and the Get* helpers. The Random instance and the last drawn number are
 * shared state for Rnd.
 */
using System;
using System.Globalization;

namespace IxvoTran.Scripting
{
	/// <summary>
	/// Provides access to the functions available in the scripting engine.
	/// </summary>
	internal class Functions
	{
		/// <summary>
		/// Culture used by IsNumeric and by every number or date parse in the Get* helpers.
		/// </summary>
		private CultureInfo cultureInfo;

		public Functions(CultureInfo cultureInfo)
		{
			this.cultureInfo = cultureInfo;

			// The seed is the millisecond field of the current time, so it is always a value from
			// 0 to 999.
			random = new Random(DateTime.Now.Millisecond);
			// A number is drawn up front so that Rnd(0) has a value to return even before any
			// positive-argument call.
			lastRandomNumber = random.NextDouble();
		}

		public DateTime Now()
		{
			return DateTime.Now;
		}

		public double E()
		{
			return Math.E;
		}

		public double PI()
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
		/// Returns the UTF-16 code of the first character as a double, for example "A" gives 65.
		/// Null and empty strings both give -1.
		/// </summary>
		public double Asc(string value)
		{
			if (value == null)
				return -1;
			if (value.Length == 0)
				return -1;

			return value[0];
		}

		public double Atn(double value)
		{
			return Math.Atan(value);
		}

		public string Chr(int c)
		{
			return new string((char)c, 1);
		}

		public bool CBool(object value)
		{
			return GetBool(value);
		}

		public DateTime CDate(object value)
		{
			return GetDate(value);
		}

		public double CDbl(object value)
		{
			return GetDouble(value);
		}

		public int CInt(object value)
		{
			return GetInt32(value);
		}

		public long CLong(object value)
		{
			return GetInt64(value);
		}

		public float CSng(object value)
		{
			// Converts through double and then narrows to float, so strings follow the double
			// parsing rules.
			return (float)GetDouble(value);
		}

		public string CStr(object value)
		{
			return GetString(value);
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
		/// Floors instead of truncating, so Int(-2.5) is -3 while Int(2.5) is 2.
		/// </summary>
		public int Int(double value)
		{
			return (int)Math.Floor(value);
		}

		public bool IsDate(object value)
		{
			// Relies on GetDate returning a 0-tick DateTime when every conversion fails. For
			// example "abc" fails DateTime.Parse, GetInt64 then gives 0, and the result is false.
			// A real DateTime.MinValue also reports false.
			return GetDate(value).Ticks != 0;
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
			if (value is string)
			{
				double d;
				return double.TryParse((string)value, NumberStyles.Float | NumberStyles.AllowThousands, cultureInfo, out d);
			}

			// Only these ten types count, so decimal, bool and char values report false.
			return value is sbyte || value is short || value is int || value is long || value is byte
				|| value is ushort || value is uint || value is ulong || value is float || value is double;
		}

		public string LCase(string value)
		{
			if (value == null)
				return null;

			// ToLower and ToUpper use the thread's current culture, not the culture given to the
			// constructor.
			return value.ToLower();
		}

		public int Len(string value)
		{
			if (value == null)
				return 0;

			return value.Length;
		}

		public double Log(double value)
		{
			return Math.Log(value);
		}

		public string LTrim(string value)
		{
			if (value == null)
				return null;

			// Only space, tab, CR and LF are stripped here and in RTrim, whereas Trim strips every
			// character char.IsWhiteSpace accepts.
			return value.TrimStart(new char[] { ' ', '\t', '\r', '\n' });
		}

		public int Minute(DateTime date)
		{
			return date.Minute;
		}

		public int Month(DateTime date)
		{
			return date.Month;
		}

		public double Pow(double value, double power)
		{
			return Math.Pow(value, power);
		}

		private double lastRandomNumber;
		private Random random;

		/// <summary>
		/// A negative argument seeds a fresh Random with that argument, so the same negative value
		/// always yields the same number and leaves lastRandomNumber untouched. Zero repeats the
		/// last stored draw. A positive argument draws a new number and stores it.
		/// </summary>
		public double Rnd(int type)
		{
			if (type < 0)
				return new Random(type).NextDouble();

			if (type == 0)
				return lastRandomNumber;

			return lastRandomNumber = random.NextDouble();
		}

		public string RTrim(string value)
		{
			if (value == null)
				return null;

			return value.TrimEnd(new char[] { ' ', '\t', '\r', '\n' });
		}

		public int Second(DateTime date)
		{
			return date.Second;
		}

		public double Sgn(double value)
		{
			// Returns -1, 0 or 1 as a double. Math.Sign throws ArithmeticException for NaN.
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

		public string Space(int count)
		{
			return new string(' ', count);
		}

		public double Sqr(double value)
		{
			return Math.Sqrt(value);
		}

		public double Sqrt(double value)
		{
			return Math.Sqrt(value);
		}

		public string Str(double value)
		{
			// Formats with the thread's current culture, not the constructor's.
			return value.ToString();
		}

		public string StrReverse(string value)
		{
			if (value == null)
				return null;

			char[] chars = value.ToCharArray();
		
			Array.Reverse(chars);
			return new string(chars);
		}

		public double Tan(double value)
		{
			return Math.Tan(value);
		}

		public string Trim(string value)
		{
			if (value == null)
				return null;

			return value.Trim();
		}

		public string UCase(string value)
		{
			if (value == null)
				return null;

			return value.ToUpper();
		}

		public int Weekday(DateTime date)
		{
			return (int)date.DayOfWeek;
		}

		public int Year(DateTime date)
		{
			return date.Year;
		}

		/// <summary>
		/// The result is a zero-based index, and -1 means not found or an empty argument. For
		/// example InStr("abcabc", "c") is 2 and InStrRev gives 5.
		/// </summary>
		public int InStr(string a, string b)
		{
			if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
				return -1;

			return a.IndexOf(b);
		}

		public int InStrRev(string a, string b)
		{
			if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
				return -1;

			return a.LastIndexOf(b);
		}

		public string Left(string a, int length)
		{
			if (a == null)
				return null;

			// Lengths past the end return the whole string. A negative length makes Substring
			// throw.
			if (length > a.Length )
				return a;

			return a.Substring(0, length);
		}

		public string Right(string a, int length)
		{
			if (a == null)
				return null;

			if (length > a.Length)
				return a;

			// Takes the last characters: Right("hello", 2) is "lo".
			return a.Substring(a.Length - length);
		}

		public double Round(double value, int digits)
		{
			// Math.Round rounds halves to even by default, so Round(2.5, 0) is 2 and Round(3.5, 0)
			// is 4.
			return Math.Round(value, digits);
		}

		public int StrComp(string a, string b)
		{
			// The sign of the result gives the order. a must not be null, and a null b sorts
			// first, giving a positive result.
			return a.CompareTo(b);
		}

		/// <summary>
		/// Repeats character c count times: String(3, 65) is "AAA".
		/// </summary>
		public string String(int count, int c)
		{
			return new string((char)c, count);
		}

		/// <summary>
		/// Part codes are case-sensitive: "y" year, "m" month, "d" day, "h" hour, "n" minute, "s"
		/// second. Any other code returns 0.
		/// </summary>
		public int DatePart(string part, DateTime date)
		{
			switch (part)
			{
				case "y": return date.Year;
				case "m": return date.Month;
				case "d": return date.Day;
				case "h": return date.Hour;
				case "n": return date.Minute;
				case "s": return date.Second;
			}

			return 0;
		}

		/// <summary>
		/// Year and month counts are truncated to int, so 1.9 months adds one month. Days, hours,
		/// minutes and seconds keep their fractions. An unknown type returns the date unchanged.
		/// </summary>
		public DateTime DateAdd(string type, double count, DateTime date)
		{
			switch (type)
			{
				case "y": return date.AddYears((int)count);
				case "m": return date.AddMonths((int)count);
				case "d": return date.AddDays(count);
				case "h": return date.AddHours(count);
				case "n": return date.AddMinutes(count);
				case "s": return date.AddSeconds(count);
			}

			return date;
		}

		/// <summary>
		/// The result is positive when a is later than b. The "d", "h", "n" and "s" parts truncate
		/// the TimeSpan toward zero. "y" compares calendar years only, so 2021-01-01 minus
		/// 2020-12-31 gives 1.
		/// </summary>
		public long DateDiff(string part, DateTime a, DateTime b)
		{
			TimeSpan s = a - b;
			long result;

			switch (part)
			{
				case "y": return a.Year - b.Year;
				// Moves a one calendar month at a time toward b's month and counts the steps,
				// resetting the day to 1, so day of month and time are ignored. For example a =
				// Jan 31 and b = Mar 1 of the same year steps to Feb and then Mar, giving -2.
				case "m":
					result = 0;
					if (a < b)
						while (a.Year != b.Year || a.Month != b.Month)
						{
							int month = a.Month;
							int year = a.Year;

							if (month==12)
							{
								month = 1;
								year++;
							} else
								month++;
							
							a = new DateTime(year, month, 1);

							result--;
						}
					else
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

							result++;
						}
					return result;

				case "d": return (long)s.TotalDays;
				case "h": return (long)s.TotalHours;
				case "n": return (long)s.TotalMinutes;
				case "s": return (long)s.TotalSeconds;
			}

			return 0;
		}

		/// <summary>
		/// Months outside 1..12 roll the year: month 0 becomes December of the year before, month
		/// 14 becomes February of the next year. The day is added as an offset from the 1st, so day
		/// 0 is the last day of the month before. For example DateSerial(2020, 14, 0) gives Feb 1
		/// 2021 minus one day, which is Jan 31 2021.
		/// </summary>
		public DateTime DateSerial(int year, int month, int day)
		{
			int y = year;
			int m = month;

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

			DateTime result = new DateTime(y, m, 1);
			result = result.AddDays(day - 1);

			return result;
		}

		public object IIf(bool condition, object a, object b)
		{
			return condition ? a : b;
		}

		/// <summary>
		/// pos is zero-based because it goes straight to Substring, so Mid("hello", 1, 3) is "ell".
		/// A length running past the end returns the rest of the string. A negative pos or length
		/// makes Substring throw.
		/// </summary>
		public string Mid(string value, int pos, int length)
		{
			if (value == null)
				return null;

			if (pos > value.Length)
				return "";

			if (pos + length > value.Length)
				return value.Substring(pos);

			return value.Substring(pos, length);
		}

		/// <summary>
		/// Any null argument yields null. An empty oldValue makes string.Replace throw
		/// ArgumentException.
		/// </summary>
		public string Replace(string value, string oldValue, string newValue)
		{
			if (value == null)
				return null;
			if (oldValue == null)
				return null;
			if (newValue == null)
				return null;

			return value.Replace(oldValue, newValue);
		}

		#region Variant conversion

		/// <summary>
		/// Tries three routes in order: an actual DateTime, then the value's text parsed with the
		/// culture, then the value as an integer tick count. If every route fails it returns
		/// default(DateTime), which has 0 ticks. A null value becomes "", fails the parse, and ends
		/// as new DateTime(0).
		/// </summary>
		private DateTime GetDate(object value)
		{
			if (value is DateTime)
				return (DateTime)value;

			try
			{
				string s = GetString(value);
				return DateTime.Parse(s, cultureInfo);
			} catch { }

			try
			{
				long l = GetInt64(value);
				return new DateTime(l);
			}
			catch { }

			return new DateTime();
		}

		/// <summary>
		/// bool values pass through. Otherwise a nonzero integer conversion means true. The
		/// IsNumeric check is needed because GetInt32 also returns 0 on failure: "0.4" converts to
		/// 0 and is numeric, so it gives false. "True" converts to 0 but is not numeric, so it
		/// falls through to bool.Parse. Anything else is false.
		/// </summary>
		private bool GetBool(object value)
		{
			if (value is bool)
				return (bool)value;

			try
			{
				int number = GetInt32(value);
				if (number != 0 || IsNumeric(value))
					return number != 0;
			}
			catch { }

			try
			{
				string s = GetString(value);
				return bool.Parse(s);
			}
			catch { }

			return false;
		}

		/// <summary>
		/// Floating values are cast and so truncated toward zero, and wider integer types are
		/// narrowed by cast. A string is parsed as int first, then as a double that is truncated,
		/// so "2.7" gives 2. Every other value gives 0.
		/// </summary>
		private int GetInt32(object value)
		{
			if (value is sbyte)
				return (sbyte)value;
			if (value is short)
				return (short)value;
			if (value is int)
				return (int)value;
			if (value is long)
				return (int)(long)value;
			if (value is byte)
				return (byte)value;
			if (value is ushort)
				return (ushort)value;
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
				try { return int.Parse(value as string, cultureInfo); }
				catch { }
				try { return (int)double.Parse(value as string, cultureInfo); }
				catch { }
			}

			return 0;
		}

		/// <summary>
		/// Same order as GetInt32 but widened to long.
		/// </summary>
		private long GetInt64(object value)
		{
			if (value is sbyte)
				return (sbyte)value;
			if (value is short)
				return (short)value;
			if (value is int)
				return (int)value;
			if (value is long)
				return (long)value;
			if (value is byte)
				return (byte)value;
			if (value is ushort)
				return (ushort)value;
			if (value is uint)
				return (uint)value;
			if (value is ulong)
				return (long)(ulong)value;
			if (value is float)
				return (long)(float)value;
			if (value is double)
				return (long)(double)value;
			if (value is string)
			{
				try { return long.Parse(value as string, cultureInfo); }
				catch { }
				try { return (long)double.Parse(value as string, cultureInfo); }
				catch { }
			}

			return 0;
		}

		/// <summary>
		/// Strings are parsed only as double, with no integer fallback. Any failure or other type
		/// gives 0.
		/// </summary>
		private double GetDouble(object value)
		{
			if (value is sbyte)
				return (sbyte)value;
			if (value is short)
				return (short)value;
			if (value is int)
				return (int)value;
			if (value is long)
				return (long)value;
			if (value is byte)
				return (byte)value;
			if (value is ushort)
				return (ushort)value;
			if (value is uint)
				return (uint)value;
			if (value is ulong)
				return (ulong)value;
			if (value is float)
				return (float)value;
			if (value is double)
				return (double)value;
			if (value is string)
			{
				try { return double.Parse(value as string, cultureInfo); }
				catch { }
			}
			return 0;
		}

		/// <summary>
		/// null becomes "" so callers can parse without a null check.
		/// </summary>
		private string GetString(object value)
		{
			if (value == null)
				return "";

			return value.ToString();
		}

		#endregion

		/// <summary>
		/// Returns null for null instead of throwing.
		/// </summary>
		public Type TypeOf(object value)
		{
			if (value == null)
				return null;

			return value.GetType();
		}
	}
}
