/*
 * Supplies the built-in functions a script can call: maths, text, date and conversion helpers as
 * public instance methods. The public To* conversions delegate to private Convert* helpers that
 * test the boxed numeric type first, then parse text with the culture given at construction, and
 * return 0, false or a zero-tick DateTime instead of throwing. Date functions share the interval
 * codes yyyy, m, d, h, n and s, where m is months and n is minutes. Rnd keeps one generator and
 * its last result across calls.
 */
using System;
using System.Globalization;

namespace IxvoTran.Scripting
{
	class ScriptFunctions
	{
		public ScriptFunctions(CultureInfo culture)
		{
			this.culture = culture;
			// Millisecond is 0 to 999, so there are at most a thousand distinct starting
			// sequences.
			rnd = new Random(DateTime.Now.Millisecond);
			// Primes lastRandom so Rnd(0) has something to return before any other call.
			lastRandom = rnd.NextDouble();
		}

		public DateTime GetNow()
		{
			return DateTime.Now;
		}

		public double GetEulerNumber()
		{
			return Math.E;
		}

		public double GetPi()
		{
			return Math.PI;
		}

		public DateTime GetToday()
		{
			return DateTime.Today;
		}

		public double Abs(double x)
		{
			return Math.Abs(x);
		}

		/// <summary>
		/// Returns the UTF-16 code of the first char, for example 65 for "A", or -1 for null or
		/// empty text.
		/// </summary>
		public double FirstCharCode(string str)
		{
			if (str == null)
				return -1;
			if (str.Length == 0)
				return -1;
			return str[0];
		}

		public double Atan(double x)
		{
			return Math.Atan(x);
		}

		public string CharFromCode(int letterCode)
		{
			return new string((char)letterCode, 1);
		}

		public bool ToBoolean(object obj)
		{
			return ConvertToBoolean(obj);
		}

		public DateTime ToDate(object obj)
		{
			return ToDateTime(obj);
		}

		public double ToDouble(object obj)
		{
			return ConvertToDouble(obj);
		}

		public int ToInt(object obj)
		{
			return ConvertToInt(obj);
		}

		public long ToLong(object obj)
		{
			return ConvertToLong(obj);
		}

		public float ToSingle(object obj)
		{
			return (float)ConvertToDouble(obj);
		}

		public string ToText(object obj)
		{
			return ToString(obj);
		}

		public double Cos(double x)
		{
			return Math.Cos(x);
		}
		
		public double Acos(double x)
		{
			return Math.Acos(x);
		}

		public int DayOf(DateTime date)
		{
			return date.Day;
		}

		public double Exp(double x)
		{
			return Math.Exp(x);
		}

		public double HourOf(DateTime date)
		{
			return date.Hour;
		}

		public int Floor(double x)
		{
			return (int)Math.Floor(x);
		}

		/// <summary>
		/// ToDateTime yields a zero-tick value when it fails, so zero ticks means not a date; a
		/// value that fails to parse as a date but converts to a non-zero whole number counts as a
		/// date through the tick fallback.
		/// </summary>
		public bool IsDate(object exp)
		{
			return ToDateTime(exp).Ticks != 0;
		}

		public bool IsNull(object exp)
		{
			return exp == null;
		}

		/// <summary>
		/// Text must parse as a number in the culture, and any other value must be of a numeric
		/// type.
		/// </summary>
		public bool IsNumeric(object exp)
		{
			if (exp is string)
			{
				double d;
				return Double.TryParse((string)exp, NumberStyles.Float | NumberStyles.AllowThousands, culture, out d);
			}
			return exp is sbyte || exp is short || exp is int || exp is long || exp is byte
				|| exp is ushort || exp is uint || exp is ulong || exp is float || exp is double;
		}

		public string ToLowerCase(string s)
		{
			if (s == null)
				return null;
			return s.ToLower();
		}

		public int Length(string s)
		{
			if (s == null)
				return 0;
			return s.Length;
		}

		public double Log(double x)
		{
			return Math.Log(x);
		}

		public string TrimStart(string s)
		{
			if (s == null)
				return null;
			// Only space, tab, CR and LF are removed here, while Trim below uses the framework's
			// full whitespace set.
			return s.TrimStart(new char[] { ' ', '\t', '\r', '\n' });
		}

		public int MinuteOf(DateTime date)
		{
			return date.Minute;
		}

		public int MonthOf(DateTime date)
		{
			return date.Month;
		}

		public double Power(double x, double y)
		{
			return Math.Pow(x, y);
		}

		/// <summary>
		/// A negative seed builds a fresh generator, so the same seed always gives the same value
		/// and lastRandom is untouched; zero repeats the last shared value; a positive seed only
		/// draws the next shared value and remembers it.
		/// </summary>
		public double Rnd(int seed)
		{
			if (seed < 0)
			{
				Random rnd = new Random(seed);
				return rnd.NextDouble();
			}
			
			if (seed == 0)
			{
				return lastRandom;
			}

			lastRandom = rnd.NextDouble();
			return lastRandom;
		}

		public string TrimEnd(string s)
		{
			if (s == null)
				return null;
			return s.TrimEnd(new char[] { ' ', '\t', '\r', '\n' });
		}

		public int SecondOf(DateTime date)
		{
			return date.Second;
		}

		public double Sign(double x)
		{
			return Math.Sign(x);
		}

		public double Sin(double x)
		{
			return Math.Sin(x);
		}
		
		public double Asin(double x)
		{
			return Math.Asin(x);
		}

		public string Space(int length)
		{
			return new string(' ', length);
		}

		public double Sqrt(double x)
		{
			return Math.Sqrt(x);
		}

		public double SquareRoot(double x)
		{
			return Math.Sqrt(x);
		}

		public string ToCulturalText(double x)
		{			
			// Formats with the script culture, so 1.5 comes out as "1,5" where the culture uses a
			// decimal comma.
			return Convert.ToString(x, culture);
		}

		public string Reverse(string s)
		{
			if (s == null)
				return null;
			char[] chars = s.ToCharArray();
			Array.Reverse(chars);
			return new string(chars);
		}

		public double Tan(double x)
		{
			return Math.Tan(x);
		}

		public string Trim(string s)
		{
			if (s == null)
				return null;
			return s.Trim();
		}

		public string ToUpperCase(string s)
		{
			if (s == null)
				return null;
			return s.ToUpper();
		}

		public int WeekdayOf(DateTime date)
		{
			return (int)date.DayOfWeek;
		}

		public int YearOf(DateTime date)
		{
			return date.Year;
		}

		public int IndexOf(string s1, string s2)
		{
			// Null or empty on either side gives -1, so searching for "" never reports index 0.
			if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2))
				return -1;
			return s1.IndexOf(s2);
		}

		public int LastIndexOf(string s1, string s2)
		{
			if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2))
				return -1;
			return s1.LastIndexOf(s2);
		}

		public string Left(string s, int length)
		{
			if (s == null)
				return null;
			if (length > s.Length)
				return s;
			return s.Substring(0, length);
		}

		public string Right(string s, int length)
		{
			if (s == null)
				return null;
			if (length > s.Length)
				return s;
			// Takes the last length chars: Right("hello", 2) starts at 5 - 2 = 3 and gives "lo".
			return s.Substring(s.Length - length);
		}

		public double Round(double x, int digits)
		{
			// Math.Round rounds midpoints to even, so Round(2.5, 0) is 2.
			return Math.Round(x, digits);
		}

		public int Compare(string s1, string s2)
		{
			return s1.CompareTo(s2);
		}

		/// <summary>
		/// The count comes first and the char code second: FillChar(3, 42) gives "***".
		/// </summary>
		public string FillChar(int number, int c)
		{
			return new string((char)c, number);
		}

		public int DatePart(string interval, DateTime d1)
		{
			if (interval == "yyyy")
				return d1.Year;
			if (interval == "m")
				return d1.Month;
			if (interval == "d")
				return d1.Day;
			if (interval == "h")
				return d1.Hour;
			if (interval == "n")
				return d1.Minute;
			if (interval == "s")
				return d1.Second;
			return 0;
		}

		public DateTime DateAdd(string interval, double x, DateTime d1)
		{
			// Years and months truncate x to a whole number, so 1.9 adds one month; the other
			// units keep the fraction. An unknown interval returns d1 unchanged.
			if (interval == "yyyy")
				return d1.AddYears((int)x);
			if (interval == "m")
				return d1.AddMonths((int)x);
			if (interval == "d")
				return d1.AddDays(x);
			if (interval == "h")
				return d1.AddHours(x);
			if (interval == "n")
				return d1.AddMinutes(x);
			if (interval == "s")
				return d1.AddSeconds(x);
			return d1;
		}

		/// <summary>
		/// The result is d1 minus d2, so it is positive when d1 is later.
		/// </summary>
		public long DateDiff(string interval, DateTime d1, DateTime d2)
		{
			// For d, h, n and s the span's total is truncated toward zero, so 36 hours gives 1 for
			// "d"; yyyy only subtracts year numbers and ignores month and day.
			TimeSpan span = d1 - d2;

			if (interval == "yyyy")
				return d1.Year - d2.Year;
			if (interval == "m")
			{
				long count = 0;

				// Walks d1 one calendar month at a time toward d2, moving it to the first of each
				// month, and counts the steps, so day and time are ignored: from the 1st of one
				// month back to the 28th of the month before counts 1.
				if (d1 >= d2)
				{
					while (d1.Year != d2.Year || d1.Month != d2.Month)
					{
						int month = d1.Month;
						int year = d1.Year;

						if (month == 1)
						{
							month = 12;
							year--;
						}
						else
							month--;

						d1 = new DateTime(year, month, 1);

						count++;
					}
				}
				else
				{
					while (d1.Year != d2.Year || d1.Month != d2.Month)
					{
						int month = d1.Month;
						int year = d1.Year;

						if (month == 12)
						{
							month = 1;
							year++;
						}
						else
							month++;

						d1 = new DateTime(year, month, 1);

						count--;
					}
				}

				return count;
			}
			if (interval == "d")
				return (long)span.TotalDays;
			if (interval == "h")
				return (long)span.TotalHours;
			if (interval == "n")
				return (long)span.TotalMinutes;
			if (interval == "s")
				return (long)span.TotalSeconds;
			return 0;
		}

		public DateTime DateSerial(int year, int month, int day)
		{
			// Month is first folded into 1..12 by moving whole years, then the day is added as an
			// offset from the 1st. For example month 14 becomes February of the next year, and day
			// 0 yields the last day of the month before.
			int nextYear = year;
			int nextMonth = month;

			// make sure month is in the valid range,
			// increase or decrease year if necessary
			while (nextMonth <= 0)
			{
				nextMonth += 12;
				nextYear -= 1;
			}

			while (nextMonth > 12)
			{
				nextMonth -= 12;
				nextYear += 1;
			}

			DateTime date = new System.DateTime(nextYear, nextMonth, 1);

			// now increase the day, could advance month or even year
			date = date.AddDays(day - 1);
			return date;
		}

		/// <summary>
		/// Both values are already computed when this runs; it only picks one.
		/// </summary>
		public object IIf(bool arg1, object arg2, object arg3)
		{
			if (arg1)
				return arg2;
			return arg3;
		}

		public string Mid(string s, int startIndex, int length)
		{
			if (s == null)
				return null;
			// startIndex is zero-based and length is clipped to the end: Mid("abcdef", 2, 3) is
			// "cde" and Mid("abcdef", 4, 10) is "ef".
			if (startIndex > s.Length)
				return "";
			if (startIndex + length > s.Length)
				return s.Substring(startIndex);
			return s.Substring(startIndex, length);
		}

		public string ReplaceText(string s, string find, string replace)
		{
			if (s == null)
				return null;
			if (find == null)
				return null;
			if (replace == null)
				return null;
			return s.Replace(find, replace);
		}

		/// <summary>
		/// Tries, in order, an actual DateTime, text parsed with the culture, then the value as a
		/// tick count; the tick step is guarded because new DateTime throws for counts out of
		/// range, and the final default has zero ticks.
		/// </summary>
		private DateTime ToDateTime(object o)
		{
			if (o is DateTime)
				return (DateTime)o;
			try
			{
				return DateTime.Parse(ToString(o), culture);
			}
			catch
			{
			}
			try
			{
				return new DateTime(ConvertToLong(o));
			}
			catch
			{
			}
			return new DateTime();
		}

		/// <summary>
		/// Numbers and numeric strings are true when non-zero. Text that is not numeric, such as
		/// "True", is read with bool.Parse.
		/// </summary>
		private bool ConvertToBoolean(object o)
		{
			// Traces: "0" gives 0 and is numeric, so false; "3" gives 3, so true; "True" gives 0
			// and is not numeric, so bool.Parse reads it; "abc" fails both and gives false.
			if (o is bool)
				return (bool)o;
			try
			{
				int i = ConvertToInt(o);
				if (i != 0 || IsNumeric(o))
					return i != 0;
			}
			catch
			{
			}
			try
			{
				return bool.Parse(ToString(o));
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Integer text is parsed first, then decimal text whose value is truncated toward zero, so
		/// "3.9" gives 3 under a culture with a decimal point; floats and doubles also truncate.
		/// Anything else, null included, gives 0.
		/// </summary>
		private int ConvertToInt(object o)
		{
			if (o is sbyte)
				return (sbyte)o;
			if (o is short)
				return (short)o;
			if (o is int)
				return (int)o;
			if (o is long)
				return (int)(long)o;
			if (o is byte)
				return (byte)o;
			if (o is ushort)
				return (ushort)o;
			if (o is uint)
				return (int)(uint)o;
			if (o is ulong)
				return (int)(ulong)o;
			if (o is float)
				return (int)(float)o;
			if (o is double)
				return (int)(double)o;
			if (o is string)
			{
				try
				{
					return Int32.Parse((string)o, culture);
				}
				catch
				{
				}
				try
				{
					return (int)Double.Parse((string)o, culture);
				}
				catch
				{
				}
			}
			return 0;
		}

		/// <summary>
		/// Same order as ConvertToInt but widened to 64 bits, so a long keeps its full value here.
		/// </summary>
		private long ConvertToLong(object o)
		{
			if (o is sbyte)
				return (sbyte)o;
			if (o is short)
				return (short)o;
			if (o is int)
				return (int)o;
			if (o is long)
				return (long)o;
			if (o is byte)
				return (byte)o;
			if (o is ushort)
				return (ushort)o;
			if (o is uint)
				return (uint)o;
			if (o is ulong)
				return (long)(ulong)o;
			if (o is float)
				return (long)(float)o;
			if (o is double)
				return (long)(double)o;
			if (o is string)
			{
				try
				{
					return Int64.Parse((string)o, culture);
				}
				catch
				{
				}
				try
				{
					return (long)Double.Parse((string)o, culture);
				}
				catch
				{
				}
			}
			return 0;
		}

		/// <summary>
		/// Text goes straight to Double.Parse with the culture; anything that is neither numeric
		/// nor parseable text gives 0.0.
		/// </summary>
		private double ConvertToDouble(object o)
		{
			if (o is sbyte)
				return (sbyte)o;
			if (o is short)
				return (short)o;
			if (o is int)
				return (int)o;
			if (o is long)
				return (long)o;
			if (o is byte)
				return (byte)o;
			if (o is ushort)
				return (ushort)o;
			if (o is uint)
				return (uint)o;
			if (o is ulong)
				return (ulong)o;
			if (o is float)
				return (float)o;
			if (o is double)
				return (double)o;
			if (o is string)
			{
				try
				{
					return Double.Parse((string)o, culture);
				}
				catch
				{
				}
			}
			return 0.0;
		}

		/// <summary>
		/// Null becomes empty text, which DateTime.Parse and bool.Parse reject, so callers fall
		/// through to their defaults.
		/// </summary>
		private string ToString(object o)
		{
			if (o == null)
				return "";
			return Convert.ToString(o, culture);
		}

		public Type GetTypeOf(object obj)
		{
			if (obj == null)
				return null;
			return obj.GetType();
		}
		
		/// <summary>
		/// Culture for number and date parsing and for turning values into text.
		/// </summary>
		private CultureInfo culture;
		/// <summary>
		/// Last value drawn from the shared generator, returned again by Rnd(0).
		/// </summary>
		private double lastRandom;
		private Random rnd;
	}
}
