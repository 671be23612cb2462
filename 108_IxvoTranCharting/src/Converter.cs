using System;
namespace IxvoTran.Charting
{
	using System.Globalization;
	using System.Collections;
	using System.Text;
	using System.IO;
#if !MAUI && !XAMARIN
	using System.Drawing;
#endif
	using System.Drawing.Imaging;

	/// <summary>
	/// A class that converts different data types to/from a string representation.
	/// </summary>
	public static class Converter
	{
		#region Basic type conversions

		/// <summary>
		/// Any text that bool.Parse rejects, including null, yields false.
		/// </summary>
		public static bool ToBoolean(string s)
		{
			try
			{
				return bool.Parse(s);
			}
			catch 
			{
				return false;
			}
		}

		public static string FromBoolean(bool val)
		{
			return val.ToString();
		}

		/// <summary>
		/// Parses with the invariant culture first and then the current culture. If both fail it
		/// returns zero rather than throwing.
		/// </summary>
		public static decimal ToDecimal(string s)
		{
			try
			{
				return decimal.Parse(s, culture);
			}
			catch 
			{
				try
				{
					return decimal.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch 
				{
					return decimal.Zero;
				}
			}
		}

		public static string FromDecimal(decimal val)
		{
			return val.ToString(culture);
		}

		public static float ToSingle(string s)
		{
			// NaN is accepted case-insensitively before parsing. A null string throws at this
			// point.
			if (s.ToLower() == "nan")
				return float.NaN;

			try
			{
				return float.Parse(s, culture);
			}
			catch 
			{
				try
				{
					return float.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return 0.0f;
				}
			}
		}

		public static string FromSingle(float val)
		{
			return val.ToString(culture);
		}

		public static double ToDouble(string s)
		{
			try
			{
				return double.Parse(s, culture);
			}
			catch
			{
				try
				{
					return double.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return 0.0;
				}
			}
		}

		public static string FromDouble(double val)
		{
			return val.ToString(culture);
		}

		/// <summary>
		/// Unlike the floating types, the integer parsers have no final fallback. If both cultures
		/// fail, the exception from the current-culture parse propagates.
		/// </summary>
		public static byte ToByte(string s)
		{
			try
			{
				return byte.Parse(s, culture);
			}
			catch
			{
				return byte.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string FromByte(byte val)
		{
			return val.ToString(culture);
		}

		public static sbyte ToSByte(string s)
		{
			try
			{
				return sbyte.Parse(s, culture);
			}
			catch
			{
				return sbyte.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string FromSByte(sbyte val)
		{
			return val.ToString(culture);
		}

		public static ushort ToUint16(string s)
		{
			try
			{
				return ushort.Parse(s, culture);	
			}
			catch
			{
				return ushort.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string FromUInt16(ushort val)
		{
			return val.ToString(culture);
		}

		public static uint ToUint32(string s)
		{
			try
			{
				return uint.Parse(s, culture);	
			}
			catch
			{
				return uint.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string FromUInt32(uint val)
		{
			return val.ToString(culture);
		}

		public static ulong ToUint64(string s)
		{
			try
			{
				return ulong.Parse(s, culture);	
			}
			catch
			{
				return ulong.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string FromUInt64(ulong val)
		{
			return val.ToString(culture);
		}

		/// <summary>
		/// An empty string yields 'A'.
		/// </summary>
		public static char ToChar(string s)
		{
			if (s.Length > 0)
				return s[0];
			else
				return 'A';
		}

		public static string FromChar(char val)
		{
			return val.ToString(culture);
		}

		public static short ToInt16(string s)
		{
			try
			{
				return short.Parse(s, culture);
			}
			catch
			{
				return short.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		public static string FromInt16(short val)
		{
			return val.ToString(culture);
		}

		public static int ToInt32(string s)
		{
			try
			{
				return int.Parse(s, culture);
			}
			catch
			{
				return int.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Null, empty or unparsable text returns defaultValue instead of throwing.
		/// </summary>
		public static int ToInt32(string s, int defaultValue)
		{
			if (s == null || s.Length == 0)
				return defaultValue;
			try
			{
				return int.Parse(s, culture);
			}
			catch
			{
				try
				{
					return int.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return defaultValue;
				}
			}
		}

		public static string FromInt32(int val)
		{
			return val.ToString(culture);
		}

		public static long ToInt64(string s)
		{
			try
			{
				return long.Parse(s, culture);
			}
			catch
			{
				return long.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
    
		public static string FromInt64(long val)
		{
			return val.ToString(culture);
		}

		/// <summary>
		/// Only "#AARRGGBB" is accepted, with alpha first. Any other length, a missing '#', or bad
		/// hex yields Black.
		/// </summary>
		public static Color ToColor(string s)
		{
			if (s.Length != "#AARRGGBB".Length) 
			{
				return Color.Black;
			}

			if (s[0] != '#') 
			{
				return Color.Black;
			}

			int r, g, b, a;
			try 
			{
				a = Int32.Parse(s.Substring(1, 2), NumberStyles.AllowHexSpecifier); 
				r = Int32.Parse(s.Substring(3, 2), NumberStyles.AllowHexSpecifier);
				g = Int32.Parse(s.Substring(5, 2), NumberStyles.AllowHexSpecifier);
				b = Int32.Parse(s.Substring(7, 2), NumberStyles.AllowHexSpecifier);
			}    
			catch 
			{
				return Color.Black;
			}

			// "#00000000" maps to Color.Empty rather than transparent black. As a result,
			// FromColor(Color.Empty) round-trips back to Empty.
			if (a == 0 && r == 0 && g == 0 && b == 0)
				return Color.Empty;
            
			return Color.FromArgb(a, r, g, b);
		}

		public static string FromColor(Color val)
		{
			return "#" + val.A.ToString(@"X2") + val.R.ToString(@"X2") + val.G.ToString(@"X2") + val.B.ToString(@"X2");
        }

        /// <summary>
        /// Reads two hex digits per byte. An odd trailing character is ignored.
        /// </summary>
        public static Image ImageFromString(string s)
        {
            int stringLength = s.Length;
            int arrayLength = stringLength / 2;
            byte[] byteArray = new byte[arrayLength];
            for (int i = 0; i < arrayLength; i++)
            {
                string value = s.Substring(i * 2, 2);
                byteArray[i] = byte.Parse(value, System.Globalization.NumberStyles.HexNumber);
            }

            MemoryStream stream = new MemoryStream(byteArray);
            return Image.FromStream(stream);
        }
        #endregion

        #region Images

        public static Image ToImageV4(string s)
		{
            return Image.FromStream(ToStreamV4(s));
		}

		/// <summary>
		/// Some images have a RawFormat that Save cannot encode, so this falls back to BMP. The
		/// result is hex text, two digits per byte.
		/// </summary>
		public static string FromImageV4(Image val)
		{
			MemoryStream stream = new MemoryStream();
#if MAUI || XAMARIN
            val.Save(stream);
#else
            try
            {
                val.Save(stream, val.RawFormat);
            }
            catch (ArgumentNullException)
            {
                val.Save(stream, ImageFormat.Bmp);
            }
#endif
            return FromStreamV4(stream);
		}

        public static Image ToImage(string s)
        {
            byte[] data = Convert.FromBase64String(s);
            System.IO.MemoryStream stream = new System.IO.MemoryStream(data, false);

            return Image.FromStream(stream);
        }

        /// <summary>
        /// Falls back to PNG here. The encoding is Base64, unlike the V4 hex form.
        /// </summary>
        public static string FromImage(Image val)
        {
            MemoryStream stream = new MemoryStream();

#if MAUI || XAMARIN
            val.Save(stream);
#else
            try
            {
                val.Save(stream, val.RawFormat);
            }
            catch (ArgumentNullException)
            {
                val.Save(stream, ImageFormat.Png);
            }
#endif

            byte[] data = stream.ToArray();
            return Convert.ToBase64String(data);
        }

        #endregion

        #region Streams

        public static System.IO.Stream ToStreamV4(string s)
		{
            int stringLength = s.Length;
            int arrayLength = stringLength / 2;
            byte[] byteArray = new byte[arrayLength];
            for (int i = 0; i < arrayLength; i++)
            {
                string value = s.Substring(i * 2, 2);
                byteArray[i] = byte.Parse(value, System.Globalization.NumberStyles.HexNumber);
            }

            return new MemoryStream(byteArray);
		}

		public static string FromStreamV4(MemoryStream val)
		{
            // Only Length bytes of the buffer are written, so unused buffer capacity is left out.
            int arrayLength = (int)val.Length;
            byte[] byteArray = val.ToArray();

            StringBuilder sb = new StringBuilder(2 * arrayLength + 1);
            for (uint i = 0; i < arrayLength; i++)
            {
                sb.AppendFormat(@"{0:X2}", byteArray[i]);
            }

            return sb.ToString();
		}

        public static System.IO.Stream ToStream(string s)
        {
            byte[] data = Convert.FromBase64String(s);
            return new System.IO.MemoryStream(data, false);
        }

        public static string FromStream(System.IO.Stream val)
        {
            int len = (int)val.Length;
            byte[] data = new byte[len];
            // Rewinds the stream first so all Length bytes are read from the start, whatever the
            // current position was.
            val.Seek(0, SeekOrigin.Begin);
            val.Read(data, 0, len);

            return Convert.ToBase64String(data);
        }

        #endregion

        #region Enum conversions

		public static string FromEnum(object val)
		{
			return val.ToString();
		}

		/// <summary>
		/// Tries in order: the exact name, then an integer value, then the text from the first
		/// capital letter onward, mapped through fixes. Returns null if nothing matches.
		/// </summary>
		public static object ToEnum(Type type, string s)
		{
			try
			{
				return System.Enum.Parse(type, s, false);
			}
			catch { }
			try
			{
				int i = ToInt32(s);
				foreach(object enumValue in System.Enum.GetValues(type))
				{
					// The unboxing cast to int throws for enums whose underlying type is not int.
					// The catch then moves on to the next strategy.
					if ((int)enumValue == i)
					{
						string name = System.Enum.GetName(type, i);
						return System.Enum.Parse(type, name, false);
					}
				}
			}
			catch { }
			int index = 0;
			// If there is no capital letter, index stays 0 and the whole string is tried.
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] >= 'A' && s[i] <= 'Z')
				{
					index = i;
					break;
				}
			}
			string rightword = s.Substring(index);
			if (System.Enum.IsDefined(type, rightword))
				return System.Enum.Parse(type, rightword, false);
			else if (fixes.Contains(rightword))
			{
			    rightword = fixes[rightword] as string;
			}

			if (System.Enum.IsDefined(type, rightword))
				return System.Enum.Parse(type, rightword, false);

			return null;
		}

		#endregion

		private static System.Globalization.CultureInfo culture 
			= System.Globalization.CultureInfo.InvariantCulture; // CultureInfo - independence
		private static Hashtable fixes = new Hashtable();
	}
}
