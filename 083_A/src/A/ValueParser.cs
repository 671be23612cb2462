/*
 * Converts between strings and primitive, Color and enum values, with each type having a pair of
 * methods overloaded by direction. Numeric formatting uses the invariant culture. Parsing tries
 * the invariant culture first and the current culture second. After that, bool, decimal, float,
 * double and the int overload with a default return a fallback value, while the other integer
 * parsers let the second exception escape.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace A
{
	sealed class ValueParser 
	{
		private ValueParser()
		{
		}

		/// <summary>
		/// Shared invariant provider, so numbers written by this class use the same separators on
		/// every machine.
		/// </summary>
		static System.Globalization.IFormatProvider inv =
			System.Globalization.CultureInfo.InvariantCulture;

		//bool
		public static bool ParseBool(string val)
		{
			try
			{
				// bool.Parse accepts True or False in any letter case with surrounding whitespace;
				// anything else, null included, yields false.
				return bool.Parse(val);
			}
			catch
			{
				return false;
			}
		}

		public static string ParseBool(bool val)
		{
			return val.ToString() as string;
		}

		//decimal
		public static decimal ParseDecimal(string val)
		{
			try
			{
				// The current culture is tried only when the invariant parse throws; text that
				// fails both, or null, yields 0.
				return decimal.Parse(val, inv);
			}
			catch
			{
				try
				{
					return decimal.Parse(val, 
						System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return (decimal)0;
				}
			}
		}
 
		public static string ParseDecimal(decimal val)
		{
			return val.ToString(inv) as string;
		}

		//float 
		public static float ParseSingle(string val)
		{
			// A match of the lowercased text against a StringTable entry returns NaN before any
			// numeric parse; val must not be null, since ToLower runs outside the try.
			if (val.ToLower() == StringTable.Get(582))
				return float.NaN;
			try
			{
				return float.Parse(val, inv);
			}
			catch
			{
				try
				{
					return float.Parse(val, 
						System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return (float)0;
				}
			}	
		}

		public static string ParseSingle(float val)
		{
			return val.ToString(inv) as string;
		}

		//double
		public static double ParseDouble(string val)
		{
			if (val.ToLower() == StringTable.Get(582))
				return double.NaN;
			try
			{
				return double.Parse(val, inv);
			}
			catch
			{
				try
				{
					return double.Parse(val, 
						System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return (double)0;
				}
			}
		}

		public static string ParseDouble(double val)
		{
			return val.ToString(inv) as string;
		}

		//byte
		public static byte ParseByte(string val)
		{
			try
			{
				// NumberStyles.Any allows currency symbols, group separators, exponents,
				// parentheses and whitespace, so "12.0" reads as 12. A second failure propagates,
				// for example an OverflowException for "300".
				return byte.Parse(val, 
					System.Globalization.NumberStyles.Any, inv);
			}
			catch
			{
				return byte.Parse(val, 
					System.Globalization.NumberStyles.Any, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string ParseByte(byte val)
		{
			return val.ToString(inv) as string;
		}


		//sbyte
		public static sbyte ParseSByte(string val)
		{
			try
			{
				return sbyte.Parse(val, 
					System.Globalization.NumberStyles.Any, inv);
			}
			catch
			{
				return sbyte.Parse(val, 
					System.Globalization.NumberStyles.Any, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string ParseSByte(sbyte val)
		{
			return val.ToString(inv) as string;
		}

		//ushort
		public static ushort ParseUInt16(string val)
		{
			try
			{
				return ushort.Parse(val, 
					System.Globalization.NumberStyles.Any, inv);
			}
			catch
			{
				return ushort.Parse(val, 
					System.Globalization.NumberStyles.Any, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string ParseUInt16(ushort val)
		{
			return val.ToString(inv) as string;
		}

		//uint
		public static uint ParseUInt32(string val)
		{
			try
			{
				return uint.Parse(val, 
					System.Globalization.NumberStyles.Any, inv);
			}
			catch
			{
				return uint.Parse(val, 
					System.Globalization.NumberStyles.Any, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string ParseUInt32(uint val)
		{
			return val.ToString(inv) as string;
		}

		//ulong
		public static ulong ParseUInt64(string val)
		{
			try
			{
				return ulong.Parse(val, 
					System.Globalization.NumberStyles.Any, inv);
			}
			catch
			{
				return ulong.Parse(val, 
					System.Globalization.NumberStyles.Any, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string ParseUInt64(ulong val)
		{
			return val.ToString(inv) as string;
		}

		//char
		public static char ParseChar(string val)
		{
			// Only the first character is kept and empty text yields 'A'; null throws at Length.
			if (val.Length > 0)
				return val[0];
			return 'A';
		}

		public static string ParseChar(char val)
		{
			return val.ToString(inv) as string;
		}

		//short
		public static short ParseInt16(string val)
		{
			try
			{
				return short.Parse(val, 
					System.Globalization.NumberStyles.Any, inv);
			}
			catch
			{
				return short.Parse(val, 
					System.Globalization.NumberStyles.Any, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string ParseInt16(short val)
		{
			return val.ToString(inv) as string;
		}

		//int
		public static int ParseInt32(string val)
		{
			try
			{
				// Unlike the other integer parsers, this one uses the default Integer style, so
				// group separators and decimal points are rejected, and a second failure
				// propagates.
				return int.Parse(val, inv);
			}
			catch
			{
				return int.Parse(val, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}	
        
        public static int ParseInt32(string val, int defaultValue)
        {
            // Null or empty text returns defaultValue without parsing, as does text that both
            // cultures reject, so ("abc", 5) returns 5.
            if (string.IsNullOrEmpty(val))
                return defaultValue;
			try
			{
				return int.Parse(val, inv);
			}
			catch
			{
				try
				{
					return int.Parse(val, 
						System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return defaultValue;
				}
			}
		}

		public static string ParseInt32(int val)
		{
			return val.ToString(inv) as string;
		}

		//long
		public static long ParseInt64(string val)
		{
			try
			{
				return long.Parse(val, 
					System.Globalization.NumberStyles.Any, inv);
			}
			catch
			{
				return long.Parse(val, 
					System.Globalization.NumberStyles.Any, 
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string ParseInt64(long val)
		{
			return val.ToString(inv) as string;
		}

		//Color
		public static Color ParseWpfColorEnum(string val)
		{
			// ColorConverter accepts named colors and #-prefixed hex forms and throws on other
			// text; formatting back gives its string form, such as #FFFF0000 for red.
			return (Color)(new System.Windows.Media.ColorConverter()).ConvertFrom(val);
		}

		public static string ParseWpfColorEnum(Color color)
		{
			return (new System.Windows.Media.ColorConverter()).
				ConvertTo(color, typeof(string)) as string;
		}

		//enum
		public static string ParseEnum(object enu)
		{
			return enu.ToString() as string;
		}

		public static object ParseEnum(Type type, string value)
		{
			// A null type or empty text returns null rather than throwing.
			if (type == null || string.IsNullOrEmpty(value)) return null;
			try
			{
				// Names are matched case-sensitively; the false argument turns off ignore-case.
				return Enum.Parse(type, value, false);
			}
			catch (ArgumentException)
			{
				try
				{
					// Fallback: read the text as an int, look up its declared name and parse that.
					// For an undefined value GetName returns null, and the ArgumentNullException
					// that follows derives from ArgumentException, so it is caught. An
					// OverflowException is not among the caught types and propagates.
					int enumValue = ValueParser.ParseInt32(value);
					return Enum.Parse(type, Enum.GetName(type, enumValue), false);
				}
				catch (ArgumentException)
				{
				}
				catch (FormatException)
				{
				}
			}
			// Every case that resolves to no value ends here with null.
			return null;
		}
	}
}
