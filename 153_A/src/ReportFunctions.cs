/*
 * Report functions are public methods that can be found by name through reflection, as
 * GetMethodParameterCount does, and each carries a Description text. The conversion functions
 * route through private convertTo* helpers that use the culture given to the constructor and fall
 * back to 0, false, a default DateTime or the object's own ToString when conversion fails. Random
 * keeps one shared generator and remembers its last value between calls. DatePart, DateAdd and
 * DateDiff share the interval codes "yyyy", "m", "d", "h", "n" and "s", and the month logic of
 * DateDiff steps through the private AddMonths and SubMonths helpers.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

class ReportFunctions
{
    /// <summary>
    /// Culture used by every conversion helper and by NumberToString, rather than the thread's
    /// current culture.
    /// </summary>
    System.Globalization.CultureInfo cultureInfo;

    public ReportFunctions(System.Globalization.CultureInfo cultureInfo)
    {

        this.cultureInfo = cultureInfo;
        // The seed is the millisecond part of the clock, so it is a value from 0 to 999.
        rnd = new Random(DateTime.Now.Millisecond);
        // Draws the first value now so that Random(0) has something to return before any positive
        // call.
        lastRand = rnd.NextDouble();
  
    }

    public int GetMethodParameterCount(string functionName)
    {
        // Matching is by exact, case-sensitive name among public methods, so "Power" gives 2 and
        // "Now" gives 0, while "power" gives -1.
        MethodInfo methodInfo = this.GetType().GetMethod(functionName);
        if (methodInfo == null)
            return -1;
        return methodInfo.GetParameters().Length;
    }

    [Description("Returns the current system date and time.")]
    public DateTime Now()
    {
        return DateTime.Now;
    }

    [Description("Represents the natural logarithmic base, specified by the constant, e.")]
    public double GetEuler()
    {
        return Math.E;
    }

    [Description("Represents the ratio of the circumference of a circle to its diameter, specified by the constant, n.")]
    public double GetPi()
    {
        return Math.PI;
    }

    [Description("Returns the index of the current report page.")]
    public int CurrentPageIndex()
    {
        return 0;
    }

    [Description("Returns the total number of pages in the report.")]
    public int PageCount()
    {
        return 0;
    }

    [Description("Returns the index of the current data range instance.")]
    public int CurrentInstanceIndex()
    {
        return 0;
    }

    [Description("Returns the total number of instances of the current data range.")]
    public int InstanceCount()
    {
        return 0;
    }

    [Description("Returns the average number from the specified source.")]
    public double Average(object expression)
    {
        return 0;
    }

    [Description("Returns the sum of all numbers in the specified source.")]
    public double Sum(object expression)
    {
        return 0;
    }

    [Description("Returns the minimal of all numbers in the specified source.")]
    public double Min(object expression)
    {
        return 0;
    }

    [Description("Returns the maximal of all numbers in the specified source.")]
    public double Max(object expression)
    {
        return 0;
    }

    [Description("Returns the number of elements in the specified source.")]
    public int CountElements(object expression)
    {
        return 0;
    }
    
    [Description("Returns the median value in the specified source.")]
    public double Median(object expression)
    {
        return 0;
    }
    
    [Description("Returns the current system date.")]
    public DateTime Today()
    {
        return DateTime.Today;
    }

    [Description("Returns the absolute value of the specified double-precision floating-point number.")]
    public double Abs(double x)
    {
        return Math.Abs(x);
    }

    [Description("Returns an Integer representing the character code corresponding to the first letter in a string.")]
    public double Asc(string str)
    {
        if (str == null)
            return -1;

        if (str.Length == 0)
            return -1;
        // The char widens to its UTF-16 code, so "A" gives 65 and only the first character is
        // looked at.
        return str[0];
    }

    [Description("Returns the angle, measured in radians, whose tangent is the specified number.")]
    public double Atan(double d)
    {
        return Math.Atan(d);
    }

    [Description("Returns a String containing the character associated with the specified character code.")]
    public string Chr(int code)
    {
        // The cast keeps the low 16 bits of the code, so 65 and 65601 both give "A".
        return new string((char)code, 1);
    }

    [Description("Converts the specified object to a boolean.")]
    public bool ToBoolean(object value)
    {
        return convertToBoolean(value);
    }

    [Description("Converts the specified object to a DateTime.")]
    public DateTime ToDateTime(object value)
    {
        return convertToDateTime(value);
    }

    [Description("Converts the specified object to a double.")]
    public double ToDouble(object value)
    {
        return convertToDouble(value);
    }

    [Description("Converts the specified object to an integer.")]
    public int ToInteger(object value)
    {
        return convertToInt(value);
    }

    [Description("Converts the specified object to a long.")]
    public long ToLong(object value)
    {
        return convertToLong(value);
    }

    [Description("Converts the specified object to a float.")]
    public float ToFloat(object value)
    {
        // Narrows the double result, so values beyond float range become infinity.
        return (float)convertToDouble(value);
    }

    [Description("Converts the specified object to a string.")]
    public string ToText(object value)
    {
        return convertToString(value);
    }

    [Description("Returns the cosine of the specified angle.")]
    public double Cos(double d)
    {
        return Math.Cos(d);
    }

    [Description("Returns the angle whose cosine is the specified number.")]
    public double Acos(double d)
    {
        return Math.Acos(d);
    }

    [Description("Returns an integer specifying a whole number between 1 and 31, inclusive, representing the day of the month of the specified date.")]
    public int Day(DateTime dateTime)
    {
        return dateTime.Day;
    }

    [Description("Returns e raised to the specified power.")]
    public double Exp(double d)
    {
        return Math.Exp(d);
    }

    [Description("Returns an integer specifying a whole number between 0 and 23, inclusive, representing the hour of the day of the specified date.")]
    public double Hour(DateTime dateTime)
    {
        return dateTime.Hour;
    }

    [Description("Returns the integer portion of the specified number.")]
    public int IntegerPart(double d)
    {
        // Floor rounds toward negative infinity, so 2.7 gives 2 but -2.5 gives -3.
        return (int)Math.Floor(d);
    }

    [Description("Returns a boolean value indicating whether the specified value can be converted to a date.")]
    public bool IsDate(object value)
    {
        // A failed conversion yields default(DateTime) with zero ticks; null also converts to that
        // value, so IsNull-style input and the minimum date both report false.
        return convertToDateTime(value).Ticks != 0;
    }

    [Description("Returns a boolean value indicating whether the specified value is null.")]
    public bool IsNull(object value)
    {
        return value == null;
    }

    /// <summary>
    /// The int and long converters catch their own exceptions and return 0, so only the direct
    /// double conversion can reach its catch block and decide the result.
    /// </summary>
    [Description("Returns a boolean value indicating whether the specified object can be converted to a number.")]
    public bool IsNumeric(object value)
    {
        try
        {
            convertToInt(value);
        }
        catch
        {
            return false;
        }

        try
        {
            convertToLong(value);
        }
        catch
        {
            return false;
        }

        try
        {
            Convert.ToDouble(value, this.cultureInfo);
        }
        catch
        {
            return false;
        }

        return true;
    }

    [Description("Returns the specified string converted to lowercase.")]
    public string LowerCase(string s)
    {
        if (s == null)
            return null;
        return s.ToLower();
    }

    [Description("Returns the number of characters in the specified string.")]
    public int Length(string s)
    {
        if (s == null)
            return 0;
        return s.Length;
    }

    [Description("Returns the natural (base e) logarithm of the specified value.")]
    public double Log(double d)
    {
        return Math.Log(d);
    }
    
    [Description("Returns a string containing a copy of the specified string without leading spaces.")]
    public string TrimLeft(string s)
    {
        if (s == null)
            return null;
        // Only space, tab, CR and LF are removed, whereas Trim strips every Unicode whitespace
        // character.
        return s.TrimStart(new char[] { ' ', '\t', '\r', '\n' });
    }

    [Description("Returns an integer specifying a whole number between 0 and 59, inclusive, representing the minute of the hour of the specified date.")]
    public int Minute(DateTime dateTime)
    {
        return dateTime.Minute;
    }

    [Description("Returns an integer specifying a whole number between 1 and 12, inclusive, representing the month of the year of the specified date.")]
    public int Month(DateTime dateTime)
    {
        return dateTime.Month;
    }

    [Description("Returns a specified number raised to the specified power.")]
    public double Power(double x, double y)
    {
        return Math.Pow(x, y);
    }
    
    /// <summary>
    /// Shared generator that positive Random calls advance.
    /// </summary>
    Random rnd;
    /// <summary>
    /// Last value drawn from rnd, returned unchanged by Random(0).
    /// </summary>
    double lastRand;

    /// <summary>
    /// Random(x) has three modes: a negative x seeds a fresh generator with x, so Random(-5)
    /// returns the same number on every call; zero repeats the last shared value; a positive x
    /// advances the shared generator and stores the result.
    /// </summary>
    [Description("Returns a single containing a random number.")]
    public double Random(int x)
    {
        if (x < 0)
            return new Random(x).NextDouble();
        if (x == 0)
            return lastRand;
        return lastRand = rnd.NextDouble();
    }

    [Description("Returns a string containing a copy of the specified string without trailing spaces.")]
    public string TrimRight(string s)
    {
        if (s == null)
            return null;
        return s.TrimEnd(new char[] { ' ', '\t', '\r', '\n' });
    } 

    [Description("Returns an integer specifying a whole number between 0 and 59, inclusive, representing the second of the minute of the specified date.")]
    public int Second(DateTime dateTime)
    {
        return dateTime.Second;
    }

    [Description("Returns a value indicating the sign of the specified number.")]
    public double Sign(double d)
    {
        // Math.Sign gives -1, 0 or 1 and throws ArithmeticException for NaN.
        return Math.Sign(d);
    } 

    [Description("Returns the sine of the specified angle.")]
    public double Sin(double d)
    {
        return Math.Sin(d);
    }

    [Description("Returns the angle whose sine is the specified number.")]
    public double Asin(double d)
    {
        return Math.Asin(d);
    }

    [Description("Returns a string consisting of the specified number of spaces.")]
    public string Spaces(int number)
    {
        // A negative count makes the string constructor throw ArgumentOutOfRangeException.
        return new String(' ', number);
    }

    [Description("Returns a double specifying the square root of a number.")]
    public double SquareRoot(double x)
    {
        return Math.Sqrt(x);
    }

    [Description("Returns a double specifying the square root of a number.")]
    public double SquareRootAlt(double x)
    {
        return Math.Sqrt(x);
    }

    [Description("Returns a string representation of the specified number.")]
    public string NumberToString(double d)
    {
        // Formats with the culture passed to the constructor.
        return d.ToString(this.cultureInfo);
    }

    [Description("Returns a string in which the character order of the specified string is reversed.")]
    public string Reverse(string s)
    {
        if (s == null)
            return null;

        // Reverses UTF-16 code units, so "abc" gives "cba" but a surrogate pair comes out in
        // swapped order.
        char[] characters = s.ToCharArray();
        Array.Reverse(characters);
        return new String(characters);
    }

    [Description("Returns the tangent of the specified angle.")]
    public double Tan(double d)
    {
        return Math.Tan(d);
    }

    [Description("Returns a string containing a copy of the specified string without leading and trailing spaces.")]
    public string Trim(string s)
    {
        if (s == null)
            return null;
        return s.Trim();
    }

    [Description("Returns the specified string converted to uppercase.")]
    public string UpperCase(string s)
    {
        if (s == null)
            return null;
        return s.ToUpper();
    }

    [Description("Returns an integer containing a whole number representing the day of the week of the specified date.")]
    public int WeekdayIndex(DateTime dateTime)
    {
            // Follows DayOfWeek, where Sunday is 0 and Saturday is 6.
            return (int)(dateTime.DayOfWeek);
    }

    [Description("Returns an integer containing a whole number representing the year of the specified date.")]
    public int Year(DateTime dateTime)
    {
        return (int)dateTime.Year;
    }

    [Description("Returns an integer specifying the position of the first occurrence of one string within another.")]
    public int FirstIndexOf(string s1, string s2)
    {
        // An empty search string returns -1 here instead of 0, which IndexOf would give.
        if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2))
            return -1;

        // IndexOf(string) compares with the thread's current culture, not cultureInfo.
        return s1.IndexOf(s2);
    }

    [Description("Returns an integer specifying the position of the last occurrence of one string within another.")]
    public int LastIndexOf(string s1, string s2)
    {
        if (s1 == null || s2 == null)
            return -1;

        if (string.IsNullOrEmpty(s1) || string.IsNullOrEmpty(s2))
            return -1;

        // Returns the start of the last match, so ("abcabc", "bc") gives 4.
        return s1.LastIndexOf(s2);
    }

    [Description("Returns a string containing the specified number of characters from the left side of the specified string.")]
    public string Left(string s, int length)
    {
        if (s == null)
            return null;

        // A length past the end returns the whole string, so Left("abc", 5) is "abc"; a negative
        // length makes Substring throw.
        if (length > s.Length)
            return s;

        return s.Substring(0, length);
    }

    [Description("Returns a string containing the specified number of characters from the right side of the specified string.")]
    public string Right(string s, int length)
    {
        if (s == null)
            return null;

        if (length > s.Length)
            return s;
        // Takes the tail starting at Length minus length, so Right("hello", 3) starts at 2 and
        // gives "llo".
        return s.Substring(s.Length - length);
    }

    [Description("Rounds the specified value to the specified precision.")]
    public double RoundTo(double v, int digits)
    {
        // Math.Round rounds midpoints to even, so RoundTo(2.5, 0) gives 2 and RoundTo(3.5, 0)
        // gives 4; digits outside 0 to 15 throw.
        return Math.Round(v, digits);
    }

    [Description("Returns an integer indicating the result of the comparison of the specified strings.")]
    public int CompareStrings(string s1, string s2)
    {
        // Culture-sensitive comparison with the current culture; null sorts before any string, and
        // the result is negative, zero or positive.
        return string.Compare(s1, s2);
    }

    [Description("Returns a string containing the specified character repeating the specified number of times.")]
    public string RepeatChar(int number, int ch)
    {
        // The count comes first and the character code second, so RepeatChar(3, 65) gives "AAA".
        return new String((char)ch, number);
    }

    [Description("Returns an integer containing the specified part of the specified date.")]
    public int DatePart(string part, DateTime date)
    {
        // Codes are case-sensitive and "m" means month while "n" means minute; any other code
        // returns 0.
        if (part == "yyyy") return date.Year;
        else if (part == "m") return date.Month;
        else if (part == "d") return date.Day;
        else if (part == "h") return date.Hour;
        else if (part == "n") return date.Minute;
        else if (part == "s") return date.Second;
        else return 0;
    }

    [Description("Returns a DateTime value containing a date to which the specified time interval has been added.")]
    public DateTime DateAdd(string interval, double number, DateTime date)
    {
        // Years and months are truncated to int, so adding 1.9 months adds one; AddMonths clamps
        // the day, so the 31st of January plus one month lands on the last day of February. Days,
        // hours, minutes and seconds keep fractions, and an unknown code returns the date
        // unchanged.
        switch (interval)
        {
            case "yyyy":
                return date.AddYears((int)number);
            case "m":
                return date.AddMonths((int)number);
            case "d":
                return date.AddDays(number);
            case "h":
                return date.AddHours(number);
            case "n":
                return date.AddMinutes(number);
            case "s":
                return date.AddSeconds(number);
        }
        return date;
    }

    [Description("Returns a long specifying the time intervals between the specified dates.")]
    public long DateDiff(string work, DateTime before, DateTime after)
    {
        // The difference is before minus after, so it is positive when before is the later date.
        TimeSpan diff = before - after;
        
        switch (work)
        {
            case "yyyy":
                // Only the year numbers are compared, so Dec 31 to Jan 1 counts as 1 year; the
                // result is before minus after, like the other units.
                return before.Year - after.Year;
            case "m":
                {
                    // Each step moves before to the first of the next or previous month, so only
                    // year and month matter: before on Jan 31 and after on Feb 1 take one
                    // AddMonths step and give -1.
                    long result = 0;
                    if (before < after)
                    {
                        while ((before.Year != after.Year) || (before.Month != after.Month))
                        {
                            before = AddMonths(before);
                            --result;
                        }
                    }
                    else
                    {
                        while ((before.Year != after.Year) || (before.Month != after.Month))
                        {
                            before = SubMonths(before);
                            ++result;
                        }
                    }

                    return result;
                }
            case "d":
                // The casts truncate toward zero, so 36 hours gives 1 day and -36 hours gives -1.
                return (long)diff.TotalDays;
            case "h":
                return (long)diff.TotalHours;
            case "n":
                return (long)diff.TotalMinutes;
            case "s":
                return (long)diff.TotalSeconds;
        }

        return 0;
    }

    /// <summary>
    /// Returns the first of the following month with the time dropped, wrapping December to January
    /// of the next year.
    /// </summary>
    private static DateTime AddMonths(DateTime date)
    {
        int month = date.Month;
        int year = date.Year;
        if (month == 12)
        {
            month = 1;
            year++;
        }
        else
        {
            month++;
        }

        return new DateTime(year, month, 1);
    }

    /// <summary>
    /// Returns the first of the preceding month with the time dropped, wrapping January to December
    /// of the previous year.
    /// </summary>
    private static DateTime SubMonths(DateTime date)
    {
        int month = date.Month;
        int year = date.Year;
        if (month == 1)
        {
            month = 12;
            year--;
        }
        else
        {
            month--;
        }

        return new DateTime(year, month, 1);
    }

    [Description("Returns a DateTime object for the specified year, month, and day.")]
    public DateTime DateSerial(int year, int month, int day)
    {
        // Month values outside 1 to 12 roll into the year, so month 0 becomes December of the
        // previous year and month 14 becomes February of the next.
        int y = year, m = month;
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

        DateTime value = new DateTime(y, m, 1);
        // The day is added as an offset from the 1st, so day 0 gives the last day of the previous
        // month and DateSerial(y, 13, 0) gives Dec 31 of y.
        value = value.AddDays(day - 1);
        return value;
    }

    [Description("Returns one of two parts, depending on the value of the specified condition.")]
    public object IfThen(bool expression, object truePart, object falsePart)
    {
        // Both parts arrive already evaluated, and the chosen one is returned as is, without
        // conversion.
        if (expression)
            return truePart;
        return falsePart;
    }

    [Description("Returns a string containing the specified number of characters from the specified string.")]
    public string Mid(string s, int start, int count)
    {
        if (s == null)
            return null;

        // Start is zero-based, and a start equal to the length also ends with "" through
        // Substring; a negative start throws.
        if (start > s.Length)
            return "";

        // Count is clamped to the end, so Mid("hello", 3, 10) gives "lo" while Mid("hello", 1, 3)
        // gives "ell".
        if (start + count > s.Length)
            return s.Substring(start);
        
        return s.Substring(start, count);
    }

    [Description("Returns a string in which the specified substring has been replaced with another substring.")]
    public string ReplaceText(string expression, string find, string replaceWith)
    {
        // Any null argument gives null.
        if (expression == null)
            return null;

        if (find == null)
            return null;

        if (replaceWith == null)
            return null;

       // An empty find string makes string.Replace throw ArgumentException.
       return expression.Replace(find, replaceWith);
    }
    

    private DateTime convertToDateTime(object value)
    {
        try
        {
            // Strings are parsed with cultureInfo's date format, and any exception is swallowed so
            // the result becomes default(DateTime), which IsDate relies on.
            return Convert.ToDateTime(value, this.cultureInfo);
        }
        catch { }

        return default(DateTime);
    }

    private bool convertToBoolean(object value)
    {
        try
        {
            // Strings must read "true" or "false" in any letter case; other text such as "yes"
            // throws and becomes false.
            return Convert.ToBoolean(value, this.cultureInfo);
        }
        catch { }

        return false;
    }

    private int convertToInt(object value)
    {
        try
        {
            // Fractional numbers round to even, so 2.5 gives 2 and 3.5 gives 4, while the string
            // "2.5" fails parsing; failures and overflow both end as 0.
            return Convert.ToInt32(value, this.cultureInfo);
        }
        catch { }

        return 0;
    }

    private long convertToLong(object value)
    {
        try
        {
            // Same rules as convertToInt but with 64-bit range.
            return Convert.ToInt64(value, this.cultureInfo);
        }
        catch { }

        return 0;
    }

    private double convertToDouble(object value)
    {
        try
        {
            // Strings are parsed with cultureInfo's separators, so "1,5" means 1.5 under a
            // comma-decimal culture.
            return Convert.ToDouble(value, this.cultureInfo);
        }
        catch { }

        return 0;
    }

    private string convertToString(object value)
    {
        // Null becomes an empty string rather than null.
        if (value == null)
            return "";

        try
        {
            System.IConvertible target = value as IConvertible;
            if (target != null)
            {
                // IConvertible values are formatted with cultureInfo, so 1.5 prints as "1,5" under
                // a comma-decimal culture; other objects fall through to their own ToString.
                return target.ToString(this.cultureInfo);
            }
        }
        catch { }

        return value.ToString();
    }

}
