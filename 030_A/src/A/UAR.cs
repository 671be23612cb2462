/*
 * Provides runtime support for an expression language. UAR hooks the application domain so that an
 * assembly stored as a manifest resource of the executing assembly can be loaded and its resources
 * found. GAR supplies built-in functions for math, text, dates and loose type conversion, parsing
 * and formatting with one culture. ZAR splits an expression string into a list of OAR tokens whose
 * VAR kind depends on bracket, '@' and ':' context. CAR reads and writes a named property on an
 * object, or on the value of another CAR, and falls back to EvaluationContext.EvaluateMember when
 * no property is found; PAR, FAR and MAR are read-only holders.
 */
namespace A {
	using System;
	using System.Resources;
	using System.Reflection;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	using IxvoTran.Scripting;
	
	internal class UAR {
		
		/// <summary>
		/// Loaded once in the static constructor; ResolveResource hands it out whenever it contains
		/// the requested manifest resource name.
		/// </summary>
		private static readonly Assembly resourceAssembly;
		
		static UAR() {
			String name;
			// Both handlers are registered before the Assembly.Load below, because that load names
			// an assembly found only through ResolveAssembly, which returns the bytes from the
			// embedded resource.
			AppDomain.CurrentDomain.ResourceResolve += ResolveResource;
			AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
			
			Assembly executing = Assembly.GetExecutingAssembly();
			
			name = GetResourceName(executing);
			
			resourceAssembly = Assembly.Load(name);
		}
		
		/// <summary>
		/// Has no body; calling it forces the static constructor to run, so the handlers are
		/// registered and the resource assembly is loaded before anything else needs them.
		/// </summary>
		internal static void O() {
		}
		
		private static Assembly ResolveAssembly(Object sender, ResolveEventArgs args) {
			String name;
			
			Assembly executing = Assembly.GetExecutingAssembly();
			
			name = GetResourceName(executing);
			
			// args.Name is a full display name, so StartsWith matches the simple name plus '&'
			// followed by any version or culture part.
			if (args.Name.StartsWith(name)) {
				Stream stream = executing.GetManifestResourceStream(name);
				byte[] data;
				// The manifest stream named like the assembly is passed with 97L to BAR.PR, and
				// the returned bytes are loaded as an in-memory assembly.
				data = BAR.PR(97L, stream);
				return Assembly.Load(data);
			}
			return null;
		}
		
		/// <summary>
		/// Keeps the simple name, dropping everything from the first comma, and appends '&amp;';
		/// for example, "Tool, Culture=neutral" becomes "Tool&amp;".
		/// </summary>
		private static String GetResourceName(Assembly assembly) {
			String name = assembly.FullName;
			
			int comma = name.IndexOf(',');
			if (comma >= 0) {
				name = name.Substring(0, comma);
			}
			
			return String.Concat(name, '&');
		}
		
		private static Assembly ResolveResource(Object sender, ResolveEventArgs args) {
			String[] names;
			
			// While the static constructor is still running the field is null, so lookups made
			// during that load return null.
			if (UAR.resourceAssembly != null) {
				names = UAR.resourceAssembly.GetManifestResourceNames();
				foreach (String name in names) {
					// Matching is an exact, case-sensitive comparison against each manifest
					// resource name.
					if (name == args.Name) {
						return UAR.resourceAssembly;
					}
				}
				return null;
			}
			return UAR.resourceAssembly;
		}
	}
	
	internal class PAR {
		
		private String name;
		
		public PAR(String name) {
			this.name = name;
		}
		
		public String Name {
			get {
				return name;
			}
		}
	}
	
	internal class FAR {
		
		private String representation;
		
		public FAR(String representation) {
			this.representation = representation;
		}
		
		public String Representation {
			get {
				return representation;
			}
		}
	}
	
	internal class MAR {
		
		private double value;
		
		private String unit;
		
		public MAR(double value, String unit) {
			Value = value;
			Unit = unit;
		}
		
		public double Value {
			get {
				return value;
			}
			
			private set {
				this.value = value;
			}
		}
		
		public String Unit {
			get {
				return unit;
			}
			
			private set {
				unit = value;
			}
		}
	}
	
	internal class GAR {
		
		/// <summary>
		/// Used for every parse and format in this class, including VP and the private To*
		/// conversions.
		/// </summary>
		private System.Globalization.CultureInfo culture;
		private double lastRandom;
		private System.Random random;
		
		public GAR(System.Globalization.CultureInfo culture) {
			this.culture = culture;
			// The seed is the millisecond part of the current time, so it is a number from 0 to
			// 999.
			random = new System.Random(DateTime.Now.Millisecond);
			// Holds a fraction in [0,1) until RP is called with a positive seed.
			lastRandom = random.NextDouble();
		}
		
		public DateTime I() {
			return DateTime.Now;
		}
		
		public double U() {
			return Math.E;
		}
		
		public double K() {
			return Math.PI;
		}
		
		public DateTime W() {
			return DateTime.Today;
		}
		
		public double J(double value) {
			return Math.Abs(value);
		}
		
		/// <summary>
		/// Returns the UTF-16 code of the first character as a double; "A" gives 65, and null or
		/// empty text gives -1.
		/// </summary>
		public double RR(String text) {
			
			if (text == null) {
				return -1;
			}
			
			if (text.Length == 0) {
				return -1;
			}
			
			return text[0];
		}
		
		public double PR(double value) {
			return Math.Atan(value);
		}
		
		/// <summary>
		/// Inverse of RR: 65 gives "A". The code is cast to char without range checking, so only
		/// its low 16 bits are kept.
		/// </summary>
		public String FR(int code) {
			return new string((char)code, 1);
		}
		
		public bool MR(object value) {
			return ToBoolean(value);
		}
		
		public DateTime GR(object value) {
			return ToDateTime(value);
		}
		
		public double ZR(object value) {
			return ToDouble(value);
		}
		
		public int CR(object value) {
			return ToInt32(value);
		}
		
		public long TR(object value) {
			return ToInt64(value);
		}
		
		/// <summary>
		/// Converts through the double path, so text parses in the culture before narrowing to
		/// float.
		/// </summary>
		public float ER(object value) {
			return (float)ToDouble(value);
		}
		
		public String OR(object value) {
			return ToText(value);
		}
		
		public double VR(double value) {
			return Math.Cos(value);
		}
		
		public double XR(double value) {
			return Math.Acos(value);
		}
		
		public int BR(DateTime date) {
			return date.Day;
		}
		
		public double IR(double value) {
			return Math.Exp(value);
		}
		
		public double UR(DateTime date) {
			return date.Hour;
		}
		
		/// <summary>
		/// Rounds toward negative infinity: 2.7 gives 2 but -2.5 gives -3, unlike a plain cast.
		/// </summary>
		public int DR(double value) {
			return (int)Math.Floor(value);
		}
		
		/// <summary>
		/// ToDateTime returns a DateTime with zero ticks when every conversion fails, so this
		/// reports whether the value can be read as a date.
		/// </summary>
		public bool SR(object value) {
			return ToDateTime(value).Ticks != 0;
		}
		
		public bool NR(object value) {
			return value == null;
		}
		
		/// <summary>
		/// Text must parse as a number in the culture, and any other value must be of a numeric
		/// type.
		/// </summary>
		public bool YR(object value) {
			
			// Float allows surrounding whitespace, a sign, a decimal point and an exponent; with
			// AllowThousands, text such as "1,234.5" passes in a culture that uses ',' for
			// grouping.
			if (value is String) {
				double parsed;
				return Double.TryParse((String)value, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, culture, out parsed);
			}
			
			return value is sbyte || value is short || value is int || value is long || value is byte
				|| value is ushort || value is uint || value is ulong || value is float || value is double;
		}
		
		public String LR(String text) {
			if (text == null) {
				return null;
			}
			else {
				return text.ToLower();
			}
		}
		
		public int AR(String text) {
			if (text == null) {
				return 0;
			}
			else {
				return text.Length;
			}
		}
		
		public double KR(double value) {
			return Math.Log(value);
		}
		
		public String WR(String text) {
			if (text == null) {
				return null;
			}
			else {
				// Removes only space, tab, CR and LF, whereas IP uses Trim and removes every
				// Unicode whitespace character.
				return text.TrimStart(new char[] {' ', '\t', '\r', '\n'});
			}
		}
		
		public int JR(DateTime date) {
			return date.Minute;
		}
		
		public int HR(DateTime date) {
			return date.Month;
		}
		
		public double QP(double value, double power) {
			return Math.Pow(value, power);
		}
		
		/// <summary>
		/// A negative seed returns the first value of a fresh generator seeded with it, repeatable
		/// for the same seed, and leaves lastRandom alone; zero repeats the last value; a positive
		/// seed draws a new one and stores it.
		/// </summary>
		public double RP(int seed) {
			if (seed < 0) {
				Random seeded = new Random(seed);
				return seeded.NextDouble();
			}
			else if (seed == 0) {
				return lastRandom;
			}
			else {
				return lastRandom = random.NextDouble();
			}
		}
		
		public String PP(String text) {
			if (text == null) {
				return null;
			}
			else {
				return text.TrimEnd(new char[] {' ', '\t', '\r', '\n'});
			}
		}
		
		public int MP(DateTime date) {
			return date.Second;
		}
		
		public double GP(double value) {
			return Math.Sign(value);
		}
		
		public double ZP(double value) {
			return Math.Sin(value);
		}
		
		public double CP(double value) {
			return Math.Asin(value);
		}
		
		/// <summary>
		/// A negative count makes the String constructor throw ArgumentOutOfRangeException.
		/// </summary>
		public String TP(int count) {
			return new String(' ', count);
		}
		
		public double EP(double value) {
			return Math.Sqrt(value);
		}
		
		public double OP(double value) {
			return Math.Sqrt(value);
		}
		
		public String VP(double value) {
			return Convert.ToString(value, culture);
		}
		
		public String XP(String text) {
			if (text == null) {
				return null;
			}
			else {
				char[] chars = text.ToCharArray();
				
				Array.Reverse(chars);
				return new String(chars);
			}
		}
		
		public double BP(double value) {
			return Math.Tan(value);
		}
		
		public String IP(String text) {
			if (text == null) {
				return null;
			}
			else {
				return text.Trim();
			}
		}
		
		public String UP(String text) {
			if (text == null) {
				return null;
			}
			else {
				return text.ToUpper();
			}
		}
		
		public int DP(DateTime date) {
			return (int)date.DayOfWeek;
		}
		
		public int SP(DateTime date) {
			return date.Year;
		}
		
		/// <summary>
		/// Null or empty text or search gives -1 instead of an exception or the 0 that IndexOf
		/// returns for an empty search.
		/// </summary>
		public int NP(String text, String search) {
			
			if (String.IsNullOrEmpty(text) || String.IsNullOrEmpty(search)) {
				return -1;
			}
			
			return text.IndexOf(search);
		}
		
		public int YP(String text, String search) {
			if (String.IsNullOrEmpty(text) || String.IsNullOrEmpty(search)) {
				return -1;
			}
			
			return text.LastIndexOf(search);
		}
		
		/// <summary>
		/// A count past the end returns the whole text: "abc" with 5 gives "abc", "abcdef" with 2
		/// gives "ab". A negative count makes Substring throw.
		/// </summary>
		public String LP(String text, int count) {
			if (text == null) {
				return null;
			}
			else if (count > text.Length) {
				return text;
			}
			else {
				return text.Substring(0, count);
			}
		}
		
		/// <summary>
		/// Takes from the end: "abcdef" with 2 gives "ef"; a count larger than the length returns
		/// the text unchanged.
		/// </summary>
		public String AP(String text, int count) {
			if (text == null) {
				return null;
			}
			else if (count > text.Length) {
				return text;
			}
			else {
				return text.Substring(text.Length - count);
			}
		}
		
		/// <summary>
		/// Math.Round rounds midpoints to even by default, so 2.5 with 0 digits gives 2 and 3.5
		/// gives 4.
		/// </summary>
		public double KP(double value, int digits) {
			return Math.Round(value, digits);
		}
		
		/// <summary>
		/// A null first argument throws NullReferenceException; CompareTo uses the current culture,
		/// not the culture field.
		/// </summary>
		public int WP(String first, String second) {
			return first.CompareTo(second);
		}
		
		/// <summary>
		/// Repeats one character: 3 and 42 give "***".
		/// </summary>
		public String JP(int count, int code) {
			return new String((char)code, count);
		}
		
		public int HP(String part, DateTime date) {
			// Part names are compared by ordinal, case-sensitive equality with the strings from
			// IAR.O; the six branches select year, month, day, hour, minute and second, and any
			// other text gives 0.
			if (part == IAR.O(89)) {
				return date.Year;
			}
			else if (part == IAR.O(92)) {
				return date.Month;
			}
			else if (part == IAR.O(95)) {
				return date.Day;
			}
			else if (part == IAR.O(98)) {
				return date.Hour;
			}
			else if (part == IAR.O(101)) {
				return date.Minute;
			}
			else if (part == IAR.O(104)) {
				return date.Second;
			}
			else {
				return 0;
			}
		}
		
		/// <summary>
		/// Year and month amounts are truncated to int, so 1.9 years adds one year; day, hour,
		/// minute and second accept fractions, so 1.5 days adds 36 hours. An unknown part returns
		/// the date unchanged.
		/// </summary>
		public DateTime QF(String part, double amount, DateTime date) {
			if (part == IAR.O(89)) {
				return date.AddYears((int)amount);
			}
			else if (part == IAR.O(92)) {
				return date.AddMonths((int)amount);
			}
			else if (part == IAR.O(95)) {
				return date.AddDays(amount);
			}
			else if (part == IAR.O(98)) {
				return date.AddHours(amount);
			}
			else if (part == IAR.O(101)) {
				return date.AddMinutes(amount);
			}
			else if (part == IAR.O(104)) {
				return date.AddSeconds(amount);
			}
			else {
				return date;
			}
		}
		
		public long RF(String part, DateTime first, DateTime second) {
			
			// The span is first minus second, so the day through second results are positive when
			// first is later and are truncated toward zero: 36 hours give 1 day.
			TimeSpan span = first - second;
			
			if (part == IAR.O(89)) {
				// The year part ignores months and days: 31 Dec and 1 Jan of the next year are 1
				// apart.
				return first.Year - second.Year;
			}
			else if (part == IAR.O(92)) {
				// Counts calendar-month boundaries and ignores the day: with first on the 1st of a
				// month and second on the 31st two months earlier, first steps back twice and the
				// result is 2. When first is earlier it steps forward and counts down, giving a
				// negative result.
				int month;
				long count = 0;
				
				if (first < second) {
					while (first.Year != second.Year || first.Month != second.Month) {
    					month = first.Month;
    					int year = first.Year;
    					if (month == 12) {
    						month = 1;
    						year = year + 1;
    					}
    					else {
    						month = month + 1;
    					}
    					// Resetting to day 1 keeps every step valid; keeping a day such as 31
    					// would make the DateTime constructor throw for shorter months.
    					first = new DateTime(year, month, 1);
    					count = count - 1;
					}
				}
				else {
					while (first.Year != second.Year || first.Month != second.Month) {
    					month = first.Month;
    					int year = first.Year;
    					if (month == 1) {
    						month = 12;
    						year = year - 1;
    					}
    					else {
    						month = month - 1;
    					}
    					first = new DateTime(year, month, 1);
    					count = count + 1;
					}
				}
				
				return count;
			}
			else if (part == IAR.O(95)) {
				return (long)span.TotalDays;
			}
			else if (part == IAR.O(98)) {
				return (long)span.TotalHours;
			}
			else if (part == IAR.O(101)) {
				return (long)span.TotalMinutes;
			}
			else if (part == IAR.O(104)) {
				return (long)span.TotalSeconds;
			}
			else {
				return 0;
			}
		}
		
		/// <summary>
		/// Months outside 1 to 12 roll into neighbouring years and the day is added as an offset,
		/// so PF(y, 14, 0) gives the last day of January of year y + 1 and PF(y, 0, 1) gives 1
		/// December of year y - 1.
		/// </summary>
		public DateTime PF(int year, int month, int day) {
			
			int normalizedYear = year;
			int normalizedMonth = month;
			
			while (normalizedMonth <= 0) {
				normalizedMonth = normalizedMonth + 12;
				normalizedYear = normalizedYear - 1;
			}
			
			while (normalizedMonth > 12) {
				normalizedMonth = normalizedMonth - 12;
				normalizedYear = normalizedYear + 1;
			}
			
			DateTime result = new DateTime(normalizedYear, normalizedMonth, 1);
			
			result = result.AddDays(day - 1);
			
			return result;
		}
		
		public object FF(bool condition, object whenTrue, object whenFalse) {
			return condition ? whenTrue : whenFalse;
		}
		
		/// <summary>
		/// A start past the end gives ""; a length running past the end returns the rest, so
		/// "hello", 1, 10 gives "ello". A negative start or length makes Substring throw.
		/// </summary>
		public String MF(String text, int start, int length) {
			if (text == null) {
				return null;
			}
			else if (start > text.Length) {
				return "";
			}
			else if (start + length > text.Length) {
				return text.Substring(start);
			}
			else {
				return text.Substring(start, length);
			}
		}
		
		/// <summary>
		/// Any null argument gives null; an empty oldValue makes String.Replace throw
		/// ArgumentException.
		/// </summary>
		public String GF(String text, String oldValue, String newValue) {
			if (text == null) {
				return null;
			}
			else if (oldValue == null) {
				return null;
			}
			else if (newValue == null) {
				return null;
			}
			else {
				return text.Replace(oldValue, newValue);
			}
		}
		
		/// <summary>
		/// Tries in order: an actual DateTime, text parsed in the culture, the value read as a tick
		/// count, and finally the default DateTime. Null becomes "" and then 0 ticks, so it ends as
		/// the default date.
		/// </summary>
		private DateTime ToDateTime(object value) {
			if (value is DateTime) {
				return (DateTime)value;
			}
			
			try {
				return DateTime.Parse(ToText(value), culture);
			}
			catch {
			}
			
			try {
				return new DateTime(ToInt64(value));
			}
			catch {
			}
			
			return new DateTime();
		}
		
		private bool ToBoolean(object value) {
			if (value is bool) {
				return (bool)value;
			}
			
			// Numeric values map nonzero to true. Strings that do not parse as numbers go on to
			// bool.Parse.
			try {
				int number = ToInt32(value);
				// Zero counts as false only when the value really is numeric; for text such as
				// "false", ToInt32 gives 0 and YR fails, so bool.Parse decides, and "True" gives
				// true.
				if (number != 0 || YR(value)) {
					return number != 0;
				}
			}
			catch {
			}
			
			try {
				return bool.Parse(ToText(value));
			}
			catch {
			}
			
			return false;
		}
		
		/// <summary>
		/// Integer casts are unchecked, so (long)4294967296 wraps to 0. Floating values truncate
		/// toward zero, so -2.7 gives -2. Text tries integer parsing, then double parsing in the
		/// culture; anything else, null included, gives 0.
		/// </summary>
		private int ToInt32(object value) {
			if (value is sbyte) {
				return (sbyte)value;
			}
			else if (value is short) {
				return (short)value;
			}
			else if (value is int) {
				return (int)value;
			}
			else if (value is long) {
				return (int)(long)value;
			}
			else if (value is byte) {
				return (byte)value;
			}
			else if (value is ushort) {
				return (ushort)value;
			}
			else if (value is uint) {
				return (int)(uint)value;
			}
			else if (value is ulong) {
				return (int)(ulong)value;
			}
			else if (value is float) {
				return (int)(float)value;
			}
			else if (value is double) {
				return (int)(double)value;
			}
			else if (value is String) {
				
				try {
					return Int32.Parse(value as string, culture);
				}
				catch {
				}
				
				try {
					return (int)double.Parse(value as string, culture);
				}
				catch {
				}
				
				return 0;
			}
			else {
				return 0;
			}
		}
		
		/// <summary>
		/// Mirrors ToInt32 at 64 bits; a ulong above long.MaxValue wraps to a negative number.
		/// </summary>
		private long ToInt64(object value) {
			if (value is sbyte) {
				return (sbyte)value;
			}
			else if (value is short) {
				return (short)value;
			}
			else if (value is int) {
				return (int)value;
			}
			else if (value is long) {
				return (long)value;
			}
			else if (value is byte) {
				return (byte)value;
			}
			else if (value is ushort) {
				return (ushort)value;
			}
			else if (value is uint) {
				return (uint)value;
			}
			else if (value is ulong) {
				return (long)(ulong)value;
			}
			else if (value is float) {
				return (long)(float)value;
			}
			else if (value is double) {
				return (long)(double)value;
			}
			else if (value is String) {
				
				try {
					return Int64.Parse(value as string, culture);
				}
				catch {
				}
				
				try {
					return (long)double.Parse(value as string, culture);
				}
				catch {
				}
				
				return 0;
			}
			else {
				return 0;
			}
		}
		
		/// <summary>
		/// Numeric types widen to double; only text is parsed, and text that fails parsing, like
		/// any other type, gives 0.
		/// </summary>
		private double ToDouble(object value) {
			if (value is sbyte) {
				return (sbyte)value;
			}
			else if (value is short) {
				return (short)value;
			}
			else if (value is int) {
				return (int)value;
			}
			else if (value is long) {
				return (long)value;
			}
			else if (value is byte) {
				return (byte)value;
			}
			else if (value is ushort) {
				return (ushort)value;
			}
			else if (value is uint) {
				return (uint)value;
			}
			else if (value is ulong) {
				return (ulong)value;
			}
			else if (value is float) {
				return (float)value;
			}
			else if (value is double) {
				return (double)value;
			}
			else if (value is String) {
				
				try {
					return double.Parse(value as string, culture);
				}
				catch {
				}
				
				return 0;
			}
			else {
				return 0;
			}
		}
		
		/// <summary>
		/// Null becomes "" rather than null, so the parsing fallbacks in ToDateTime and ToBoolean
		/// see text and fail through their catch blocks.
		/// </summary>
		private String ToText(object value) {
			
			if (value == null) {
				return "";
			}
			
			return Convert.ToString(value, culture);
		}
		
		public Type XF(object value) {
			if (value == null) {
				return null;
			}
			else {
				return value.GetType();
			}
		}
	}
	
	internal class ZAR {
		
		/// <summary>
		/// The six patterns are static and compiled once from strings returned by IAR.O, then
		/// shared by every tokenizer instance.
		/// </summary>
		private static Regex numberPattern;
		
		private static Regex referencePattern;
		
		private static Regex namePattern;
		
		private static Regex operatorWordPattern;
		
		private static Regex symbolPattern;
		
		private static Regex whitespacePattern;
		
		private List<OAR> tokens;
		
		private int position;
		
		private CompileOptions options;
		
		private String text;
		
		/// <summary>
		/// Set by '[' and cleared by ']'; inside brackets Reference is skipped and QuotedInBrackets
		/// is enabled.
		/// </summary>
		private bool inBrackets;
		
		/// <summary>
		/// Set by '@' and cleared only by ']'; it enables Colon, ExclamationAfterAt and
		/// QuotedAfterAt and makes Not step aside.
		/// </summary>
		private bool afterAt;
		
		private bool afterColon;
		
		static ZAR() {
			RegexOptions Q = RegexOptions.None;
			
			Q = RegexOptions.Compiled;
			
			numberPattern = new Regex(IAR.O(149), Q);
			referencePattern = new Regex(IAR.O(194), Q);
			namePattern = new Regex(IAR.O(207), Q);
			operatorWordPattern = new Regex(IAR.O(220), Q);
			symbolPattern = new Regex(IAR.O(287), Q);
			whitespacePattern = new Regex(IAR.O(314), Q);
		}
		
		/// <summary>
		/// Tokenizes the whole expression at construction; a null expression throws on its Length.
		/// </summary>
		public ZAR(String expression, CompileOptions compileOptions) {
			
			options = compileOptions;
			position = 0;
			text = expression;
			inBrackets = false;
			afterAt = false;
			afterColon = false;
			
			tokens = new List<OAR>(); 
			while (position < expression.Length) {
				// Recognizers run in this order and the first that consumes input wins, so order
				// decides ambiguity: the two-character CompoundOperator3, 4 and 2 come before the
				// one-character Less and Greater, and FourLetterWord comes before Number and Name.
				// The options pick Not or ExclamationReference for '!' and Power or Caret for '^'.
				// Each recognizer that returns true must advance position, or the loop never ends.
				if (Reference() || Whitespace() || OpenBracket() || CloseBracket() || OpenParenthesis() || CloseParenthesis() || FourLetterWord() || Number() || OperatorWord() || Name() || Symbol() || QuotedInBrackets() || Plus() || Minus() || Multiply() || Divide() || Modulo() || CompoundOperator3() || CompoundOperator4() || CompoundOperator2() || Less() || Greater() || CompoundOperator1() || (!compileOptions.InterpretExclamationAsReference && Not()) || CompoundOperator5() || Ampersand() || CompoundOperator6() || Pipe() || (compileOptions.InterpretCircumflexAsPower ? Power() : Caret()) || (compileOptions.InterpretExclamationAsReference && ExclamationReference()) || Dot() || Equal() || Comma() || At() || ExclamationAfterAt() || QuotedAfterAt() || Colon() || QuotedAfterColon() || Separator()) {
				}
				else {
					// No recognizer accepted the current character; the message is formatted with
					// that character, its position and the full expression.
					throw new Exception(String.Format(IAR.O(325), expression[position], position, expression));
				}
			}
		}
		
		/// <summary>
		/// Callers reach this only while position is inside the text, so the index is always valid.
		/// </summary>
		private bool Matches(char c) {
			return text[position] == c;
		}
		
		private bool Matches(String s) {
			return text.Substring(position).StartsWith(s);
		}
		
		/// <summary>
		/// Regex.Match searches forward from position, so a match found later in the text is
		/// rejected by the index check, and zero-length matches are rejected so a recognizer always
		/// advances.
		/// </summary>
		private bool Matches(Regex pattern, out int length) {
			length = 0;
			
			Match match = pattern.Match(text, position);
			if (match == null) {
				return false;
			}
			if (match.Length == 0) {
				return false;
			}
			if (match.Index != position) {
				return false;
			}
			
			length = match.Length;
			return true;
		}
		
		private bool Whitespace() {
			int length = 0;
			
			if (Matches(whitespacePattern, out length)) {
				// Only one character is consumed even if the pattern matched more; later loop
				// passes consume the rest. No token is produced.
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool OpenParenthesis() {
			if (Matches('(')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.K));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool CloseParenthesis() {
			if (Matches(')')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.W));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool OpenBracket() {
			// A second '[' inside brackets is not a bracket token and falls through to later
			// recognizers.
			if (!inBrackets) {
				if (Matches('[')) {
					tokens.Add(new OAR(text.Substring(position, 1), VAR.I));
					position = position + 1;
					inBrackets = true;
					return true;
				}
			}
			return false;
		}
		
		private bool CloseBracket() {
			if (inBrackets) {
				if (Matches(']')) {
					tokens.Add(new OAR(text.Substring(position, 1), VAR.U));
					position = position + 1;
					inBrackets = false;
					// Closing the bracket also ends any '@' or ':' context, so those modes never
					// outlast a bracketed section.
					afterAt = false;
					afterColon = false;
					return true;
				}
			}
			return false;
		}
		
		private bool Plus() {
			if (Matches('+')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.CR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Minus() {
			if (Matches('-')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.TR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Multiply() {
			if (Matches('*')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.ER));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Divide() {
			if (Matches('/')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.OR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Modulo() {
			if (Matches('%')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.VR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Less() {
			if (Matches('<')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.XR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Greater() {
			if (Matches('>')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.BR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Equal() {
			if (Matches('=')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.RP));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool CompoundOperator1() {
			
			// Compound operators consume two characters and keep both in the token text.
			if (Matches(IAR.O(107))) {
				tokens.Add(new OAR(text.Substring(position, 2), VAR.IR));
				position = position + 2;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool CompoundOperator2() {
			
			if (Matches(IAR.O(112))) {
				tokens.Add(new OAR(text.Substring(position, 2), VAR.UR));
				position = position + 2;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool CompoundOperator3() {
			
			if (Matches(IAR.O(117))) {
				tokens.Add(new OAR(text.Substring(position, 2), VAR.DR));
				position = position + 2;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool CompoundOperator4() {
			
			if (Matches(IAR.O(122))) {
				tokens.Add(new OAR(text.Substring(position, 2), VAR.SR));
				position = position + 2;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Not() {
			// After '@' the '!' is left for ExclamationAfterAt, which produces a different token
			// kind.
			if (afterAt) {
				return false;
			}
			
			if (Matches('!')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.NR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Ampersand() {
			if (Matches('&')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.YR));
				position = position + 1;
				return true;
			}
			
			return false;
		}
		
		private bool Pipe() {
			if (Matches('|')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.KR));
				position = position + 1;
				return true;
			}
			
			return false;
		}
		
		private bool Caret() {
			if (Matches('^')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.LR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Power() {
			if (Matches('^')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.AR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool CompoundOperator5() {
			
			if (Matches(IAR.O(127))) {
				tokens.Add(new OAR(text.Substring(position, 2), VAR.WR));
				position = position + 2;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool CompoundOperator6() {
			
			if (Matches(IAR.O(132))) {
				tokens.Add(new OAR(text.Substring(position, 2), VAR.JR));
				position = position + 2;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool ExclamationReference() {
			if (Matches('!')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.QP));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Dot() {
			if (Matches('.')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.HR));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool At() {
			if (Matches('@')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.MP));
				position = position + 1;
				afterAt = true;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Colon() {
			if (afterAt) {
				if (Matches(':')) {
					tokens.Add(new OAR(text.Substring(position, 1), VAR.CP));
					position = position + 1;
					afterColon = true;
					return true;
				}
			}
			return false;
		}
		
		private bool Separator() {
			
			// Accepts ';' or the string from IAR.O(137), but only one character is taken into the
			// token and consumed.
			if (Matches(';') || Matches(IAR.O(137))) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.EP));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Comma() {
			if (Matches(',')) {
				tokens.Add(new OAR(text.Substring(position, 1), VAR.PP));
				position = position + 1;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Reference() {
			// Inside brackets references are not recognized, so bracketed text goes to the
			// bracket-aware recognizers.
			if (inBrackets) {
				return false;
			}
			int length = 0;
			
			if (Matches(referencePattern, out length)) {
				tokens.Add(new OAR(text.Substring(position, length), VAR.P));
				position = position + length;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Number() {
			
			int length = 0;
			
			if (Matches(numberPattern, out length)) {
				tokens.Add(new OAR(text.Substring(position, length), VAR.J));
				position = position + length;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Name() {
			bool afterDot = false;
			OAR last;
			
			last = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;
			
			if (last != null) {
				// A name directly after a Dot token is typed VAR.J, like a number, instead of
				// VAR.MR.
				if (last.Type == VAR.HR) {
					afterDot = true;
				}
			}
			
			int length = 0;
			
			if (Matches(namePattern, out length)) {
				tokens.Add(new OAR(text.Substring(position, length), afterDot ? VAR.J : VAR.MR));
				position = position + length;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool FourLetterWord() {
			
			int length = 4;
			
			if (text.Substring(position).StartsWith(IAR.O(140))) {
				// The word is accepted only when followed by the end of text or a non-letter, so a
				// longer word starting with it falls through to Name.
				if (text.Length == position + length || !Char.IsLetter(text[position + length])) {
					tokens.Add(new OAR(text.Substring(position, length), VAR.O));
					position = position + length;
					return true;
				}
				else {
					return false;
				}
			}
			else {
				return false;
			}
		}
		
		private bool QuotedInBrackets() {
			
			if (inBrackets) {
				if (!afterAt && !afterColon) {
					// A quote as the last character cannot open a string. Otherwise the token
					// holds the text between the quotes without them, ending at the next quote
					// with no escaping: "a b" yields a b. An unclosed quote returns false, so the
					// constructor throws unless a later recognizer matches.
					if (position != text.Length - 1) {
						if (text[position] == '"') {
							int end = position + 1;
							
							while (end != text.Length) {
								if (text[end] == '"') {
									tokens.Add(new OAR(text.Substring(position + 1, end - 1 - position), VAR.GR));
									position = end + 1;
									return true;
								}
								end = end + 1;
							}
							return false;
						}
					}
				}
			}
			return false;
		}
		
		private bool OperatorWord() {
			OAR last;
			
			last = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;
			
			if (last != null) {
				// After a number-typed token or a dot, operator words are not recognized, so such
				// a word is left for Name.
				if (last.Type == VAR.J || last.Type == VAR.HR) {
					return false;
				}
			}
			
			int length = 0;
			
			if (Matches(operatorWordPattern, out length)) {
				tokens.Add(new OAR(text.Substring(position, length), VAR.FR));
				position = position + length;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool Symbol() {
			
			int length = 0;
			
			if (Matches(symbolPattern, out length)) {
				tokens.Add(new OAR(text.Substring(position, length), VAR.ZR));
				position = position + length;
				return true;
			}
			else {
				return false;
			}
		}
		
		private bool QuotedAfterAt() {
			
			if (afterAt) {
				if (!afterColon) {
					if (position != text.Length - 1) {
						if (text[position] == '"') {
							int end = position + 1;
							
							while (end != text.Length) {
								if (text[end] == '"') {
									// Unlike QuotedInBrackets, the token text here keeps both
									// quote characters.
									tokens.Add(new OAR(text.Substring(position, end + 1 - position), VAR.GP));
									position = end + 1;
									return true;
								}
								end = end + 1;
							}
							return false;
						}
					}
				}
			}
			return false;
		}
		
		private bool ExclamationAfterAt() {
			if (afterAt) {
				if (!afterColon) {
					if (Matches('!')) {
						tokens.Add(new OAR(text.Substring(position, 1), VAR.ZP));
						position = position + 1;
						return true;
					}
				}
			}
			return false;
		}
		
		private bool QuotedAfterColon() {
			
			if (afterColon) {
				if (position != text.Length - 1) {
					if (text[position] == '"') {
						int end = position + 1;
						
						while (end != text.Length) {
							if (text[end] == '"') {
								// Also keeps both quotes; the token kind is VAR.TP instead of
								// VAR.GP.
								tokens.Add(new OAR(text.Substring(position, end + 1 - position), VAR.TP));
								position = end + 1;
								return true;
							}
							end = end + 1;
						}
						return false;
					}
				}
			}
			return false;
		}
		
		public List<OAR> Tokens {
			get {
				return tokens;
			}
		}
	}
	
	/// <summary>
	/// Either wraps a target object directly, with the property looked up once at construction, or
	/// chains on another CAR whose value becomes the owner on every access.
	/// </summary>
	internal class CAR {
		
		private object target;
		
		private System.Reflection.PropertyInfo property;
		
		private bool chained;
		
		private String propertyName;
		
		private EvaluationContext context;
		
		public CAR(object target, String propertyName, EvaluationContext context) {
			this.context = context;
			this.target = target;
			// Looks up instance or static, public or non-public properties; when none is found,
			// property stays null and reads go through EvaluateMember.
			this.property = target.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			this.propertyName = propertyName;
		}
		
		public CAR(CAR target, String propertyName, EvaluationContext context) {
			this.context = context;
			this.target = target;
			this.propertyName = propertyName;
			this.chained = true;
		}
		
		private object GetValue(CAR caller) {
			object owner = ResolveTarget();
			
			if (property != null) {
				return property.GetValue(owner, null);
			}
			else {
				// caller is null only for the outermost read through Value; inner reads from a
				// chained CAR pass that CAR, and the flag goes to EvaluateMember as its third
				// argument.
				return context.EvaluateMember(owner, propertyName, caller == null);
			}
		}
		
		private object ResolveTarget() {
			
			object owner = target;
			
			if (chained) {
				owner = (target as CAR).GetValue(this);
				// For a chained CAR the property is looked up once, from the runtime type of the
				// first owner seen, and reused on later accesses.
				if (property == null) {
					property = owner.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				}
			}
			
			return owner;
		}
		
		public object Value {
			get {
				return GetValue(null);
			}
			set {
				object owner = ResolveTarget();
				
				// If direct assignment throws, a TypeConverter for the property type is tried:
				// text "42" for an int property is converted to 42. A null value, or one the
				// converter cannot take, leaves the property unchanged without an error.
				try {
					property.SetValue(owner, value, null);
				}
				catch {
					
					System.ComponentModel.TypeConverter converter = null;
					converter = System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType);
					if (converter != null) {
						if (value != null) {
							if (converter.CanConvertFrom(value.GetType())) {
								property.SetValue(owner, converter.ConvertFrom(value), null);
							}
						}
					}
				}
			}
		}
	}
}
