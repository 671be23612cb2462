using System;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Converts values to and from the invariant text the XML and XLSX writers and readers use.
	/// Colors (#AARRGGBB), images and streams (base64) are written in the same text forms as
	/// 011's internal IxvoTran.Convert; that class is not called, because making it visible here
	/// would hide System.Convert from the whole assembly.
	/// </summary>
	internal static class Converter
	{
		private static readonly CultureInfo culture = CultureInfo.InvariantCulture;

		/// <summary>
		/// Reads a color written as #AARRGGBB; other text gives black.
		/// </summary>
		public static Color ToColor(string s)
		{
			if (s == null || s.Length != 9 || s[0] != '#')
				return Color.Black;

			int argb;
			if (!int.TryParse(s.Substring(1), NumberStyles.AllowHexSpecifier, culture, out argb))
				return Color.Black;
			return Color.FromArgb(argb);
		}

		/// <summary>
		/// Writes a color as #AARRGGBB.
		/// </summary>
		public static string FromColor(Color value)
		{
			return "#" + FromColor3(value);
		}

		/// <summary>
		/// Writes a color as SpreadsheetML wants it: alpha, red, green, blue in hex (AARRGGBB).
		/// </summary>
		public static string FromColor3(Color value)
		{
			return value.A.ToString("X2") + value.R.ToString("X2") + value.G.ToString("X2") + value.B.ToString("X2");
		}

		/// <summary>
		/// Writes a color as DrawingML wants it (srgbClr): red, green, blue in hex (RRGGBB).
		/// </summary>
		public static string FromColor4(Color value)
		{
			return value.R.ToString("X2") + value.G.ToString("X2") + value.B.ToString("X2");
		}

		/// <summary>
		/// Reads an image written by <see cref="FromImage"/>.
		/// </summary>
		public static Image ToImage(string s)
		{
			return Image.FromStream(ToStream(s));
		}

		/// <summary>
		/// Writes an image in its own format (a bitmap when it has none) as base64 text.
		/// </summary>
		public static string FromImage(Image value)
		{
			var stream = new MemoryStream();
			try
			{
				value.Save(stream, value.RawFormat);
			}
			catch (ArgumentNullException)
			{
				value.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			return FromStream(stream);
		}

		/// <summary>
		/// Reads a stream written as base64 text.
		/// </summary>
		public static Stream ToStream(string s)
		{
			return new MemoryStream(System.Convert.FromBase64String(s), false);
		}

		/// <summary>
		/// Writes the whole stream, from its start, as base64 text.
		/// </summary>
		public static string FromStream(Stream value)
		{
			byte[] data = new byte[value.Length];
			value.Seek(0, SeekOrigin.Begin);
			int read = 0;
			while (read < data.Length)
			{
				int n = value.Read(data, read, data.Length - read);
				if (n <= 0)
					break;
				read += n;
			}
			return System.Convert.ToBase64String(data);
		}

		public static float ToSingle(string s) { return float.Parse(s, NumberStyles.Float, culture); }
		public static string FromSingle(float value) { return value.ToString("R", culture); }
		public static double ToDouble(string s) { return double.Parse(s, NumberStyles.Float, culture); }
		public static string FromDouble(double value) { return value.ToString("R", culture); }

		/// <summary>
		/// Reads a boolean; text that is not one gives false.
		/// </summary>
		public static bool ToBoolean(string s)
		{
			bool result;
			return bool.TryParse(s, out result) && result;
		}

		/// <summary>
		/// Reads an integer; text that is not one gives <paramref name="defaultValue"/>.
		/// </summary>
		public static int ToInt32(string s, int defaultValue)
		{
			int result;
			return int.TryParse(s, NumberStyles.Integer, culture, out result) ? result : defaultValue;
		}

		public static int ToInt32(string s) { return int.Parse(s, culture); }
		public static short ToInt16(string s) { return short.Parse(s, culture); }
		public static long ToInt64(string s) { return long.Parse(s, culture); }
		public static byte ToByte(string s) { return byte.Parse(s, culture); }
		public static sbyte ToSByte(string s) { return sbyte.Parse(s, culture); }
		public static char ToChar(string s) { return char.Parse(s); }
		public static decimal ToDecimal(string s) { return decimal.Parse(s, culture); }
		public static uint ToUint32(string s) { return uint.Parse(s, culture); }
		public static ushort ToUint16(string s) { return ushort.Parse(s, culture); }
		public static ulong ToUint64(string s) { return ulong.Parse(s, culture); }

		public static string FromInt32(int value) { return value.ToString(culture); }
		public static string FromInt16(short value) { return value.ToString(culture); }
		public static string FromInt64(long value) { return value.ToString(culture); }
		public static string FromByte(byte value) { return value.ToString(culture); }
		public static string FromSByte(sbyte value) { return value.ToString(culture); }
		public static string FromChar(char value) { return value.ToString(); }
		public static string FromDecimal(decimal value) { return value.ToString(culture); }
		public static string FromUInt32(uint value) { return value.ToString(culture); }
		public static string FromUInt16(ushort value) { return value.ToString(culture); }
		public static string FromUInt64(ulong value) { return value.ToString(culture); }
	}
}
