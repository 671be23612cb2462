/*
 * Converts between strings and primitive, color and enum values. Writers format with the invariant
 * culture. Readers try the invariant culture first and the current culture second, so text written
 * either way reads back. When text parses in neither culture, the floating-point, decimal, boolean
 * and defaulted integer readers return a fallback value, while the other integer readers let the
 * second parse's exception reach the caller. The class holds no state beyond the shared culture
 * and cannot be instantiated.
 */
using System;
using System.Windows.Media;

namespace IxvoTran.Scheduling {
    internal sealed class Converter {
        private Converter() {}
		/// <summary>
		/// First-choice culture for every parse and the only culture used when formatting.
		/// </summary>
		private static System.Globalization.CultureInfo _invariant = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// bool.Parse accepts True or False in any letter case, with surrounding spaces. Any other
        /// text, null included, gives false.
        /// </summary>
        public static bool ToBoolean(string s) {
			try {
				return bool.Parse(s);
			}
			catch {
				return false;
			}
        }

        public static string FromBoolean(bool val) {
			return val.ToString();
        }

        public static Decimal ToDecimal(string s) {
			try {
				return Decimal.Parse(s, _invariant);
			}
			catch {
				try {
					return Decimal.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch {
					return (Decimal) 0;
				}
			}
        }

        public static string FromDecimal(Decimal val) {
			return val.ToString(_invariant);
        }

        public static Single ToSingle(string s) {
			// Checked before parsing, so "NaN" in any letter case maps to NaN whatever either
			// culture's NaN symbol is.
			if (s.ToLower() == "nan")
				return Single.NaN;

			try {
				return Single.Parse(s, _invariant);
			}
			catch {
				try {
					return Single.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch {
					return (Single) 0;
				}
			}
        }

        public static string FromSingle(float val) {
			return val.ToString(_invariant);
        }

        public static Double ToDouble(string s) {
			if (s.ToLower() == "nan")
				return Double.NaN;

			try {
				return Double.Parse(s, _invariant);
			}
			catch {
				try {
					return Double.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch {
					return (Double) 0;
				}
			}
        }

        public static string FromDouble(Double val) {
			return val.ToString(_invariant);
        }

        public static Byte ToByte(string s) {
			try {
				// NumberStyles.Any admits signs, currency symbols, group separators, exponents and
				// a decimal point, so under the invariant culture "1,000" reads as 1000 and "1.0"
				// reads as 1.
				return Byte.Parse(s, System.Globalization.NumberStyles.Any, _invariant);
			}
			catch {
				// Reached only when the invariant parse throws. If this parse also fails, its
				// exception goes to the caller.
				return Byte.Parse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
        }

        public static string FromByte(Byte val) {
			return val.ToString(_invariant);
        }

        public static sbyte ToSByte(string s) {
			try {
				return sbyte.Parse(s, System.Globalization.NumberStyles.Any, _invariant);
			}
			catch {
				return sbyte.Parse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
        }

        public static string FromSByte(sbyte val) {
			return val.ToString(_invariant);
        }

        public static ushort ToUint16(string s) {
			try {
				return ushort.Parse(s, System.Globalization.NumberStyles.Any, _invariant);
			}
			catch {
				return ushort.Parse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
        }

        public static string FromUInt16(ushort val) {
			return val.ToString(_invariant);
        }

        public static uint ToUint32(string s) {
			try {
				return uint.Parse(s, System.Globalization.NumberStyles.Any, _invariant);
			}
			catch {
				return uint.Parse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
        }

        public static string FromUInt32(uint val) {
			return val.ToString(_invariant);
        }

        public static ulong ToUint64(string s) {
			try {
				return ulong.Parse(s, System.Globalization.NumberStyles.Any, _invariant);
			}
			catch {
				return ulong.Parse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
        }

        public static string FromUInt64(ulong val) {
			return val.ToString(_invariant);
        }

        /// <summary>
        /// Longer text keeps only its first character, and empty text gives 'A' instead of
        /// throwing.
        /// </summary>
        public static char ToChar(string s) {
            if(s.Length > 0) {
                return s[0];
            }
			return 'A';
        }

        public static string FromChar(char val) {
			return val.ToString(_invariant);
        }

        public static short ToInt16(string s) {
			try {
				return short.Parse(s, System.Globalization.NumberStyles.Any, _invariant);
			}
			catch {
				return short.Parse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
        }

        public static string FromInt16(short val) {
			return val.ToString(_invariant);
        }

        /// <summary>
        /// Uses the default integer style, so unlike the NumberStyles.Any readers it rejects group
        /// separators and decimal points.
        /// </summary>
        public static int ToInt32(string s) {
			try {
				return int.Parse(s, _invariant);
			}
			catch {
				return int.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
        }

      public static int ToInt32(string s,int defaultValue) {
		 // Null or empty text returns defaultValue before any parse. For example, ToInt32("x", 7)
		 // fails in both cultures and returns 7.
		 if (string.IsNullOrEmpty(s))return defaultValue;
			try {
				return int.Parse(s, _invariant);
			}
			catch {
				try {
					return int.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch {
					return defaultValue;
				}
			}
      }

        public static string FromInt32(int val) {
			return val.ToString(_invariant);
        }

        public static long ToInt64(string s) {
			try {
				return Int64.Parse(s, System.Globalization.NumberStyles.Any, _invariant);
			}
			catch {
				return Int64.Parse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
        }

        public static string FromInt64(long val) {
			return val.ToString(_invariant);
        }
		
		public static Color ToColor(string s) {
			// ColorConverter accepts named colors and hex forms such as #RRGGBB or #AARRGGBB, and
			// throws on other text. The cast unboxes its object result.
			return (Color) new ColorConverter().ConvertFrom(s);
		}

		public static string FromColor(Color val) {
			return new ColorConverter().ConvertTo(val, typeof(string)) as string; 
		}

        public static string FromEnum(object val) {
            return val.ToString();
        }

        public static object ToEnum(Type type, string s) {
            // A null type or null or empty text yields null instead of an exception.
            if(type == null || string.IsNullOrEmpty(s)) 
                return null;
            try {
                // With ignoreCase false, member names must match case exactly. Numeric text is
                // also accepted here.
                return Enum.Parse(type, s, false);
            }
            catch(ArgumentException) {
                try{
                    // Reads the text as an integer and looks up the member name for that value. If
                    // no member has it, GetName returns null and Enum.Parse throws
                    // ArgumentNullException, which the ArgumentException handler catches, so the
                    // method returns null.
                    int index = ToInt32(s);
                    string name = Enum.GetName(type, index);
                    return Enum.Parse(type, name, false);
                }
                catch(ArgumentException){}
                catch(FormatException){}
            }
            return null;
        }
    }
}
