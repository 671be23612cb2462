/*
 * Converts between strings and values of bool, char, numeric types, colors, images, streams, web
 * unit types, font names and enums, through pairs of static Parse and Format methods. Every Format
 * method that takes a culture uses the invariant culture. The numeric parsers try the invariant
 * culture first and fall back to the current culture, so text written here reads back the same on
 * any machine. On bad input some parsers return a fixed fallback such as false, zero, Black, Empty
 * or null, while the integer parsers other than the two-argument ParseInt32 let the second
 * culture's exception escape. Image conversions build on the hex and Base64 stream helpers.
 */
using System;

namespace Converters
{
	sealed class ValueConverter 
	{
		/// <summary>
		/// Cached once and shared by every invariant Parse and Format call, so formatted numbers
		/// keep '.' as the decimal separator whatever the machine's culture.
		/// </summary>
		static System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
		
		/// <summary>
		/// Only static members follow, so the private constructor keeps the class from being
		/// created.
		/// </summary>
		private ValueConverter() {}
		/// <summary>
		/// bool.Parse ignores case and surrounding white space, and any failure, including null,
		/// yields false rather than an exception.
		/// </summary>
		public static bool ParseBool(string text)
		{
			try {
				return bool.Parse(text);
			} catch {
				return false;
			}
		}
		public static string FormatBool(bool value)
		{
			return value.ToString();
		}
		/// <summary>
		/// Invariant parsing is tried first, and only text it rejects reaches the current-culture
		/// attempt. If both fail, the result is zero, so bad input cannot be told apart from "0".
		/// </summary>
		public static decimal ParseDecimal(string text)
		{
			try {
				return decimal.Parse(text, invariantCulture);
			} catch {
				try {
					return decimal.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
				} catch {
					return decimal.Zero;
				}
			}
		}
		public static string FormatDecimal(decimal value)
		{
			return value.ToString(invariantCulture);
		}
		/// <summary>
		/// Text whose lowercase form equals StringTable string 2032 maps to NaN before any numeric
		/// parse. Otherwise the invariant, then current, culture is tried, ending at 0.
		/// </summary>
		public static float ParseSingle(string text)
		{
			if(text.ToLower() == StringTable.GetString(2032)) return float.NaN;
			try {
				return float.Parse(text, invariantCulture);
			} catch {
				try {
					return float.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
				} catch {
					return 0;
				}
			}
		}
		public static string FormatSingle(float value)
		{
			return value.ToString(invariantCulture);
		}
		/// <summary>
		/// Follows the same order as ParseSingle: the StringTable 2032 check gives NaN, then
		/// invariant parsing, then current-culture parsing, then 0.
		/// </summary>
		public static double ParseDouble(string text)
		{
			if(text.ToLower() == StringTable.GetString(2032)) return double.NaN;
			try {
				return double.Parse(text, invariantCulture);
			} catch {
				try {
					return double.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
				} catch {
					return 0;
				}
			}
		}
		public static string FormatDouble(double value)
		{
			return value.ToString(invariantCulture);
		}
		/// <summary>
		/// NumberStyles.Any also admits signs, currency symbols and a decimal point, so "12.0"
		/// reads as 12. If both cultures reject the text, the current-culture exception propagates
		/// to the caller. The integer parsers below follow the same pattern.
		/// </summary>
		public static byte ParseByte(string text)
		{
			try {
				return byte.Parse(text, System.Globalization.NumberStyles.Any, invariantCulture);
			} catch {
				return byte.Parse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		public static string FormatByte(byte value)
		{
			return value.ToString(invariantCulture);
		}
		public static sbyte ParseSByte(string text)
		{
			try {
				return sbyte.Parse(text, System.Globalization.NumberStyles.Any, invariantCulture);
			} catch {
				return sbyte.Parse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		public static string FormatSByte(sbyte value)
		{
			return value.ToString(invariantCulture);
		}
		public static ushort ParseUInt16(string text)
		{
			try {
				return ushort.Parse(text, System.Globalization.NumberStyles.Any, invariantCulture);
			} catch {
				return ushort.Parse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		public static string FormatUInt16(ushort value)
		{
			return value.ToString(invariantCulture);
		}
		public static uint ParseUInt32(string text)
		{
			try {
				return uint.Parse(text, System.Globalization.NumberStyles.Any, invariantCulture);
			} catch {
				return uint.Parse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		public static string FormatUInt32(uint value)
		{
			return value.ToString(invariantCulture);
		}
		public static ulong ParseUInt64(string text)
		{
			try {
				return ulong.Parse(text, System.Globalization.NumberStyles.Any, invariantCulture);
			} catch {
				return ulong.Parse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		public static string FormatUInt64(ulong value)
		{
			return value.ToString(invariantCulture);
		}
		/// <summary>
		/// Only the first character is kept, so "xyz" gives 'x'. Empty text gives 'A', and null
		/// fails on Length.
		/// </summary>
		public static char ParseChar(string text)
		{
			if (text.Length > 0) return text[0];
			return 'A';
		}
		public static string FormatChar(char value)
		{
			return value.ToString(invariantCulture);
		}
		public static short ParseInt16(string text)
		{
			try {
				return short.Parse(text, System.Globalization.NumberStyles.Any, invariantCulture);
			} catch {
				return short.Parse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		public static string FormatInt16(short value)
		{
			return value.ToString(invariantCulture);
		}
		/// <summary>
		/// Uses the default integer style rather than NumberStyles.Any, so currency symbols or
		/// decimal points make it throw once both cultures fail.
		/// </summary>
		public static int ParseInt32(string text)
		{
			try {
				return int.Parse(text, invariantCulture);
			} catch {
				return int.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		/// <summary>
		/// Never throws on format errors. Null or empty text and text both cultures reject all
		/// return defaultValue; for example, ("abc", 7) gives 7.
		/// </summary>
		public static int ParseInt32(string text, int defaultValue)
		{
			if (string.IsNullOrEmpty(text)) return defaultValue;
			try {
				return int.Parse(text, invariantCulture);
			} catch {
				try {
					return int.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
				} catch {
					return defaultValue;
				}
			}
		}
		public static string FormatInt32(int value)
		{
			return value.ToString(invariantCulture);
		}
		public static long ParseInt64(string text)
		{
			try {
				return long.Parse(text, System.Globalization.NumberStyles.Any, invariantCulture);
			} catch {
				return long.Parse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		public static string FormatInt64(long value)
		{
			return value.ToString(invariantCulture);
		}
		/// <summary>
		/// StringTable string 2039 is the same token FormatColor writes for Color.Empty, so the two
		/// round-trip. A known color name wins next. Otherwise only nine-character '#' text is
		/// decoded as AARRGGBB hex, so "#80FF0000" gives alpha 128, red 255, green 0, blue 0. Any
		/// other shape or bad hex digit gives Black.
		/// </summary>
		public static System.Drawing.Color ParseColor(string text)
		{
			if(text == StringTable.GetString(2039)) return System.Drawing.Color.Empty;
			try {
				System.Drawing.Color namedColor = System.Drawing.Color.FromName(text);
				if (namedColor.IsKnownColor) return namedColor;
			} catch (System.ArgumentException) {}
			if (text.Length != 9) return System.Drawing.Color.Black;
			if (text[0] != '#') return System.Drawing.Color.Black;

			int alpha, red, green, blue;
			try {
				alpha = int.Parse(text.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
				red = int.Parse(text.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
				green = int.Parse(text.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
				blue = int.Parse(text.Substring(7, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			} catch {
				return System.Drawing.Color.Black;
			}
			return System.Drawing.Color.FromArgb(alpha, red, green, blue);
		}
		public static string FormatColor(System.Drawing.Color value)
		{
			if (value.IsEmpty)
				return StringTable.GetString(2039);
			if (value.IsNamedColor)
				return value.Name;
			
			// Writes the StringTable 2024 prefix and then each channel through format string 2027,
			// in the same A, R, G, B order ParseColor reads.
			return StringTable.GetString(2024) + value.A.ToString(StringTable.GetString(2027)) + value.R.ToString(StringTable.GetString(2027)) + value.G.ToString(StringTable.GetString(2027)) + value.B.ToString(StringTable.GetString(2027));
		}
		/// <summary>
		/// Each pair of hex digits becomes one byte. An odd trailing digit is dropped, so "ABC"
		/// yields the single byte 0xAB.
		/// </summary>
		public static System.Drawing.Image HexToImage(string text)
		{
			int length = text.Length / 2;
			byte[] bytes = new byte[length];
			for (int i = 0; i < length; i++) {
				string pair = text.Substring(i*2, 2);
				bytes[i] = byte.Parse(pair, System.Globalization.NumberStyles.HexNumber);
			}
			return System.Drawing.Image.FromStream(new System.IO.MemoryStream(bytes));
		}
		public static System.Drawing.Image ParseImageFromHex(string text)
		{
			return System.Drawing.Image.FromStream(HexToStream(text));
		}
		/// <summary>
		/// Images whose raw format cannot be saved, signalled by ArgumentNullException, are written
		/// as BMP instead. StreamToHex then reads every saved byte regardless of the stream's
		/// position.
		/// </summary>
		public static string ImageToHex(System.Drawing.Image value)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			try {
				value.Save(stream, value.RawFormat);
			} catch (System.ArgumentNullException) {
				value.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			return StreamToHex(stream);
		}
		/// <summary>
		/// An unparsable unit string gives Unit.Empty instead of an exception.
		/// </summary>
		internal static System.Web.UI.WebControls.Unit ParseUnit(string text)
		{
			try {
				return new System.Web.UI.WebControls.Unit(text);
			} catch {
				return System.Web.UI.WebControls.Unit.Empty;
			}
		}
		internal static string FormatUnit(System.Web.UI.WebControls.Unit value)
		{
			return value.ToString();
		}
		internal static System.Web.UI.WebControls.FontUnit ParseFontUnit(string text)
		{
			System.Web.UI.WebControls.FontUnit result;
			System.Web.UI.WebControls.FontUnitConverter converter = new System.Web.UI.WebControls.FontUnitConverter();
			try {
				result = (System.Web.UI.WebControls.FontUnit)converter.ConvertFromInvariantString(text);
			} catch {
				result = System.Web.UI.WebControls.FontUnit.Empty;
			}
			return result;
		}
		internal static string FormatFontUnit(System.Web.UI.WebControls.FontUnit value)
		{
			System.Web.UI.WebControls.FontUnitConverter converter = new System.Web.UI.WebControls.FontUnitConverter();
			return converter.ConvertToInvariantString(value);
		}
		/// <summary>
		/// Returns null, not an empty array, when the converter rejects the text.
		/// </summary>
		internal static string[] ParseFontNames(string text)
		{
			string[] result;
			System.Web.UI.WebControls.FontNamesConverter converter = new System.Web.UI.WebControls.FontNamesConverter();
			try {
				result = (string[])converter.ConvertFromInvariantString(text);
			} catch {
				result = null;
			}
			return result;
		}
		internal static string FormatFontNames(string[] value)
		{
			System.Web.UI.WebControls.FontNamesConverter converter = new System.Web.UI.WebControls.FontNamesConverter();
			return converter.ConvertToInvariantString(value);
		}
		public static System.Drawing.Image Base64ToImage(string text)
		{
			return System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(text), false));
		}
		/// <summary>
		/// Uses the same raw-format, then BMP, fallback as ImageToHex, encoding the whole buffer
		/// from ToArray.
		/// </summary>
		public static string ImageToBase64(System.Drawing.Image value)
		{
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			try {
				value.Save(stream, value.RawFormat);
			} catch (System.ArgumentNullException) {
				value.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			return System.Convert.ToBase64String(stream.ToArray());
		}
		/// <summary>
		/// Decodes pairs the same way as HexToImage but returns the stream open at position zero.
		/// ParseImageFromHex relies on this.
		/// </summary>
		public static System.IO.Stream HexToStream(string text)
		{
			int length = text.Length / 2;
			byte[] bytes = new byte[length];
			for (int i = 0; i < length; i++) {
				string pair = text.Substring(i*2, 2);
				bytes[i] = byte.Parse(pair, System.Globalization.NumberStyles.HexNumber);
			}
			return new System.IO.MemoryStream(bytes);
		}
		public static string StreamToHex(System.IO.MemoryStream value)
		{
			int length = (int)value.Length;
			// ToArray copies exactly the bytes the stream holds, so the loop stops at Length.
			byte[] bytes = value.ToArray();
			System.Text.StringBuilder builder = new System.Text.StringBuilder(2 * length + 1);
			for (uint i = 0; i < length; i++) {
				builder.AppendFormat(invariantCulture, StringTable.GetString(2050), bytes[i]);
			}
			return builder.ToString();
		}
		public static System.IO.Stream Base64ToStream(string text)
		{
			return new System.IO.MemoryStream(System.Convert.FromBase64String(text), false);
		}
		/// <summary>
		/// Needs a seekable stream, since it reads Length and rewinds to the start. The loop
		/// repeats Read because a single call may return fewer bytes than asked. If the stream ends
		/// early, the bytes not read stay zero and are still encoded.
		/// </summary>
		public static string StreamToBase64(System.IO.Stream value)
		{
			int length = (int)value.Length;
			byte[] bytes = new byte[length];
			value.Seek(0, System.IO.SeekOrigin.Begin);
			int offset = 0;
			int read;
			while (offset < length && (read = value.Read(bytes, offset, length - offset)) > 0)
				offset += read;
			return System.Convert.ToBase64String(bytes, 0, bytes.Length);
		}
		public static string ObjectToString(object value)
		{
			return value.ToString();
		}
		/// <summary>
		/// Name matching is case-sensitive. Null type or empty text gives null rather than an
		/// exception.
		/// </summary>
		public static object ParseEnum(System.Type enumType, string text)
		{
			if(enumType == null || string.IsNullOrEmpty(text)) return null;
			try {
				return System.Enum.Parse(enumType, text, false);
			} catch (System.ArgumentException) {
				try {
					// Numeric text is accepted only when it equals a defined member; a number
					// outside int range throws OverflowException from ParseInt32, which neither
					// handler below catches.
					int number = ParseInt32(text);
					foreach (int enumValue in System.Enum.GetValues(enumType))
						if (enumValue == number) return System.Enum.Parse(enumType, System.Enum.GetName(enumType, number), false);
				} catch (System.ArgumentException) {
				} catch (System.FormatException) {}
				// Skips everything before the first ASCII capital letter and retries. For example,
				// "fontBold" becomes "Bold" if the enum defines it. Text with no capital is
				// checked whole, and an undefined name yields null.
				int start = 0;
				for (int i = 0; i < text.Length; i++)
					if (text[i] >= 'A' && text[i] <= 'Z') { start = i; break; }
				string name = text.Substring(start);
				if(System.Enum.IsDefined(enumType, name)) return System.Enum.Parse(enumType, name, false);
				return null;
			}
		}
	}
}
