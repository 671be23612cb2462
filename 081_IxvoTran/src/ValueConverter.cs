using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Globalization;
using IxvoTran.Reporting;

/// <summary>
/// Contains static methods for easy conversion of different types to strings and vice versa.
/// </summary>
internal sealed class ValueConverter
{
	ValueConverter ()
	{
	}

	/// <summary>
	/// Converts the specified string representation of a logical value to its System.Boolean equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>true if s is equal to System.Boolean.TrueString; false otherwise.</returns>
	public static bool ParseBool (string s)
	{
		// Any input Boolean.Parse rejects, including null, yields false instead of throwing.
		try
		{
			return Boolean.Parse(s);
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Converts a boolean value to its string representation.
	/// </summary>
	/// <param name="b">The boolean value to convert.</param>
	/// <returns>An equivalent String containing "true" or "false".</returns>
	public static string FormatBool (bool b)
	{
		return b.ToString();
	}


	/// <summary>
	/// Converts the specified string representation of a real number to its System.Decimal equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.Decimal number that is equivalent to the numeric value contained in the s parameter.</returns>
	public static decimal ParseDecimal (string s)
	{
		// The invariant culture is tried first so that stored values read back the same on any
		// machine; the current culture is a fallback for text a user typed, and 0 is returned when
		// both fail.
		try
		{
			return Decimal.Parse (s, ValueConverter.culture);
		}
		catch
		{
			try
			{
				return Decimal.Parse (s, CultureInfo.CurrentCulture);
			}
			catch
			{
				return 0;
			}
		}			
	}

	/// <summary>
	/// Converts a decimal value to its string representation.
	/// </summary>
	/// <param name="dec">The System.Decimal value to convert.</param>
	/// <returns>An equivalent string containing the decimal number in invariant format.</returns>
	public static string FormatDecimal (decimal dec)
	{
		return dec.ToString(culture);
	}
	
	
	/// <summary>
	/// Converts the specified string representation of a real number to its System.Single equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.Single number that is equivalent to the numeric value contained in the s parameter.</returns>
	public static float ParseFloat (string s)
	{
		// The NaN token is matched case-insensitively against a resource string before parsing; a
		// null s throws here, because this check sits outside the try.
		if (s.ToLower () == Res.GetString (ResID.Utilities_String_NaN).ToLower ())
			return Single.NaN;

		try
		{
			return Single.Parse (s, ValueConverter.culture);
		}
		catch
		{
			try
			{
				return Single.Parse (s, CultureInfo.CurrentCulture);
			}
			catch
			{
				return 0;
			}
		}			
	}

	/// <summary>
	/// Converts a float number to its string representation.
	/// </summary>
	/// <param name="f">The System.Single value to convert.</param>
	/// <returns>An equivalent string containing the float number in invariant format.</returns>
	public static string FormatFloat (float f)
	{
		return f.ToString(culture);
	}

	
	/// <summary>
	/// Converts the specified string representation of a real number to its System.Double equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.Double number that is equivalent to the numeric value contained in the s parameter.</returns>
	public static double ParseDouble (string s)
	{
		if (s.ToLower () == Res.GetString (ResID.Utilities_String_NaN).ToLower ())
			return Double.NaN;

		try
		{
			return Double.Parse (s, ValueConverter.culture);
		}
		catch
		{
			try
			{
				return Double.Parse (s, CultureInfo.CurrentCulture);
			}
			catch
			{
				return 0;
			}
		}			
	}

	/// <summary>
	/// Converts a double value to its string representation.
	/// </summary>
	/// <param name="d">The System.Double value to convert.</param>
	/// <returns>An equivalent string containing the double number in invariant format.</returns>
	public static string FormatDouble (double d)
	{
		return d.ToString(culture);
	}


	/// <summary>
	/// Converts the specified string representation of an 8-bit unsigned integer to its System.Byte equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.Byte that is equivalent to the numeric value contained in the s parameter.</returns>
	public static byte ParseByte (string s)
	{
		// Unlike the decimal and float parsers, the integer parsers have no final fallback. If
		// both cultures reject the input, or it overflows, the exception from the current-culture
		// attempt reaches the caller.
		try 
		{
			return Byte.Parse (s, NumberStyles.Any, culture);
		}
		catch
		{
			return Byte.Parse (s, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts a byte value to its string representation.
	/// </summary>
	/// <param name="b">The System.Byte value to convert.</param>
	/// <returns>An equivalent string containing the byte value in invariant format.</returns>
	public static string FormatByte (byte b)
	{
		return b.ToString (culture);
	}

	/// <summary>
	/// Converts the specified string representation of an 8-bit signed integer to its System.SByte equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.SByte that is equivalent to the numeric value contained in the s parameter.</returns>
	public static sbyte ParseSByte (string s)
	{
		try 
		{
			return SByte.Parse (s, NumberStyles.Any, culture);
		}
		catch
		{
			return SByte.Parse (s, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts a signed 8-bit value to its string representation.
	/// </summary>
	/// <param name="b">The System.SByte value to convert.</param>
	/// <returns>An equivalent string containing the byte value in invariant format.</returns>
	public static string FormatSByte (sbyte b)
	{
		return b.ToString (culture);
	}


	/// <summary>
	/// Converts the specified string representation of an unsigned 16-bit integer to its System.UInt16 equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.UInt16 that is equivalent to the numeric value contained in the s parameter.</returns>
	public static ushort ParseUShort (string s)
	{
		try 
		{
			return UInt16.Parse (s, NumberStyles.Any, culture);
		}
		catch
		{
			return UInt16.Parse (s, NumberStyles.Any, CultureInfo.CurrentCulture);
		}			
	}

	/// <summary>
	/// Converts an unsigned 16-bit value to its string representation.
	/// </summary>
	/// <param name="i">The System.UInt16 value to convert.</param>
	/// <returns>An equivalent string containing the unsigned short value in invariant format. </returns>
	public static string FormatUShort (ushort i)
	{
		return i.ToString(culture);
	}


	/// <summary>
	/// Converts the specified string representation of an unsigned 32-bit integer to its System.UInt32 equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.UInt32 that is equivalent to the numeric value contained in the s parameter.</returns>
	public static uint ParseUInt (string s)
	{
		try 
		{
			return UInt32.Parse (s, NumberStyles.Any, culture);
		}
		catch
		{
			return UInt32.Parse (s, NumberStyles.Any, CultureInfo.CurrentCulture);
		}			
	}

	/// <summary>
	/// Converts an unsigned 32-bit value to its string representation.
	/// </summary>
	/// <param name="i">The System.UInt32 value to convert.</param>
	/// <returns>An equivalent string containing the unsigned integer value in invariant format. </returns>
	public static string FormatUInt (uint i)
	{
		return i.ToString(culture);
	}


	/// <summary>
	/// Converts the specified string representation of an unsigned 64-bit integer to its System.UInt64 equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.UInt64 that is equivalent to the numeric value contained in the s parameter.</returns>
	public static ulong ParseULong (string s)
	{
		try 
		{
			return UInt64.Parse (s, NumberStyles.Any, culture);
		}
		catch
		{
			return UInt64.Parse (s, NumberStyles.Any, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts an unsigned 64-bit value to its string representation.
	/// </summary>
	/// <param name="u">The System.UInt64 value to convert.</param>
	/// <returns>An equivalent string containing the unsigned long value in invariant format. </returns>
	public static string FormatULong (ulong u)
	{
		return u.ToString(culture);
	}

	
	/// <summary>
	/// Converts the specified string representation of an unicode character to its System.Char equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.Char that is equivalent to the character contained in the s parameter.</returns>
	public static char ParseChar (string s)
	{
		// An empty string gives 'A'; a longer string gives only its first character.
		if (s.Length > 0)
			return s [0];
		return 'A';
	}

	/// <summary>
	/// Converts an unicode character to its string representation.
	/// </summary>
	/// <param name="c">The System.Char value to convert.</param>
	/// <returns>An equivalent string containing a single character. </returns>
	public static string FormatChar (char c)
	{	
		return c.ToString(culture);
	}

	
	/// <summary>
	/// Converts the specified string representation of a 16-bit signed integer to its System.Int16 equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.Int16 that is equivalent to the numeric value contained in the s parameter.</returns>
	public static short ParseShort (string s)
	{
		try 
		{
			return Int16.Parse (s, NumberStyles.Any, culture);
		}
		catch
		{
			return Int16.Parse (s, NumberStyles.Any, CultureInfo.CurrentCulture);
		}		
	}

	/// <summary>
	/// Converts a short value to its string representation.
	/// </summary>
	/// <param name="i">The System.Int16 value to convert.</param>
	/// <returns>An equivalent string containing the short value in invariant format. </returns>
	public static string FormatShort (short i)
	{
		return i.ToString(culture);
	}


	/// <summary>
	/// Converts the specified string representation of a 32-bit signed integer to its System.Int32 equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.Int32 that is equivalent to the numeric value contained in the s parameter.</returns>
	public static int ParseInt (string s)
	{
		try
		{
			// This uses the default Integer style with no NumberStyles.Any, so thousands
			// separators and currency symbols are rejected here, while ParseLong and the others
			// accept them.
			return Int32.Parse (s, culture);
		}
		catch
		{
			return Int32.Parse (s, CultureInfo.CurrentCulture);
		}		
	}

	/// <summary>
	/// Converts the specified string representation of a 32-bit signed integer to its System.Int32 equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <param name="def">A default value returned if s is null (or Nothing in Visual Basic) or a valid string representation could not be found.</param>
	/// <returns>A System.Int32 that is equivalent to the numeric value contained in the s parameter.</returns>
	public static int ParseIntOrDefault (string s, int def)
	{
		// Null or empty input returns def without attempting a parse.
		if (s == null || s.Length == 0)
			return def;
		try
		{
			return Int32.Parse (s, culture);
		}
		catch
		{
			try
			{
				return Int32.Parse (s, CultureInfo.CurrentCulture);
			}
			catch
			{
				return def;
			}
		}		
	}

	/// <summary>
	/// Converts an int value to its string representation.
	/// </summary>
	/// <param name="i">The System.Int32 value to convert.</param>
	/// <returns>An equivalent string containing the int value in invariant format. </returns>
	public static string FormatInt (int i)
	{
		return i.ToString(culture);
	}


	/// <summary>
	/// Converts the specified string representation of a 64-bit signed integer to its System.Int64 equivalent.
	/// </summary>
	/// <param name="s">A string containing the value to convert.</param>
	/// <returns>A System.Int64 that is equivalent to the numeric value contained in the s parameter.</returns>
	public static long ParseLong (string s)
	{
		try 
		{
			return Int64.Parse (s, NumberStyles.Any, culture);
		}
		catch
		{
			return Int64.Parse (s, NumberStyles.Any, CultureInfo.CurrentCulture);
		}		
	}

	/// <summary>
	/// Converts an long value to its string representation.
	/// </summary>
	/// <param name="l">The System.Int64 value to convert.</param>
	/// <returns>An equivalent string containing the long value in invariant format. </returns>
	public static string FormatLong (long l)
	{
		return l.ToString(culture);
	}	
	

	/// <summary>
	/// Converts the specified string representation of a color to its System.Drawing.Color equivalent.
	/// </summary>
	/// <param name="s">A string containing the color to convert.</param>
	/// <returns>A System.Drawing.Color that is equivalent to the color contained in the s parameter.</returns>
	/// <remarks>The color string must use one of the following formats:
	/// <list type="bullet"><item><term>a color name</term></item><item>AARRGGBB</item></list>
	/// For example, "Blue" and "#FFFF0000" are valid representation of colors.
	/// </remarks>
	public static Color ParseColor (string s)
	{
		// The resource string marking an empty colour maps back to Color.Empty, so it round-trips
		// with FormatColor.
		if (s == Res.GetString (ResID.Utilities_String_Empty))
			return Color.Empty;

		try
		{
			Color c = Color.FromName (s);
			// Only known colour names are accepted; any other text falls through to the #AARRGGBB
			// form.
			if (c.IsKnownColor)
				return c;
		}
		catch (ArgumentException)
		{
		}

		// Anything other than "#" followed by exactly eight hex digits gives Black. For example,
		// "#80FF0000" is red at alpha 128.
		if (s.Length != 9)
			return Color.Black;
		if (s[0] != '#')
			return Color.Black;

		int a, r, g, b;
		try
		{
			a = Int32.Parse (s.Substring (1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			r = Int32.Parse (s.Substring (3, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			g = Int32.Parse (s.Substring (5, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			b = Int32.Parse (s.Substring (7, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
		}
		catch
		{
			return Color.Black;
		}

		return Color.FromArgb (a, r, g, b);
	}

	/// <summary>
	/// Converts an instance of the System.Drawing.Color structure to its string representation.
	/// </summary>
	/// <param name="c">The System.Drawing.Color value to convert.</param>
	/// <returns>A string that consists of argb hexadecimal pairs. For example, if the value of
	/// c is Red a string of #FFFF0000 is returned.</returns>
	public static string FormatColor (Color c)
	{
		if (c.IsEmpty)
			return Res.GetString (ResID.Utilities_String_Empty);

		// Named colours are written by name, which ParseColor reads back through Color.FromName.
		if (c.IsNamedColor)
		{				
			return c.Name;
		}
		else
		{
			return "#" + c.A.ToString ("X2") + c.R.ToString ("X2") + c.G.ToString ("X2") + c.B.ToString ("X2");
		}
	}


	/// <summary>
	/// Converts the hexadecimal representation of an image to an instance of the System.Drawing.Image class.
	/// </summary>
	/// <param name="s">The string that contains the hexadecimal representation of the image.</param>
	/// <returns>An equivalent System.Drawing.Image object.</returns>
	public static Image ParseHexImage (string s)
	{
		// With an odd length the last character is ignored. Each pair of characters becomes one
		// byte, so "FF00" gives { 0xFF, 0x00 }.
		int length = s.Length / 2;
		byte[] bytes = new byte[length];
		for (int i = 0; i < length; ++i)
		{
			string str = s.Substring (i * 2, 2);
			bytes[i] = byte.Parse (str, NumberStyles.HexNumber);
		}

		// The stream is not disposed here; GDI+ requires the stream to stay open for the lifetime
		// of an image loaded from it.
		return Image.FromStream (new MemoryStream (bytes));			
	}

	/// <summary>
	/// Converts the string representation of an image to an instance of the System.Drawing.Image class.
	/// </summary>
	/// <param name="s">The string that contains the hexadecimal representation of the image.</param>
	/// <returns>An equivalent System.Drawing.Image object.</returns>
	public static Image ParseHexImageStream (string s)
	{
		return Image.FromStream (HexToStream (s));			
	}

	/// <summary>
	/// Converts an instance of the System.Drawing.Image class to its hexadecimal representation.
	/// </summary>
	/// <param name="image">The System.Drawing.Image value to convert.</param>
	/// <returns>A string which contains the hex representation of the image object.</returns>
	public static string FormatHexImage (Image image)
	{
		MemoryStream ms = new MemoryStream ();
		try
		{
			// The image is saved in its own format when it has one; the catch writes a BMP instead
			// when saving in that format throws ArgumentNullException.
			image.Save (ms, image.RawFormat);
		}
		catch (ArgumentNullException)
		{
			image.Save (ms, ImageFormat.Bmp);
		}

		return StreamToHex (ms);
	}

	/// <summary>
	/// Converts the base64 string representation of an image to an instance of the System.Drawing.Image class.
	/// </summary>
	/// <param name="base64">The base 64 string representation of the image.</param>
	/// <returns>An equivalent System.Drawing.Image object.</returns>
	public static Image ParseBase64Image (string base64)
	{
		return Image.FromStream (new MemoryStream (System.Convert.FromBase64String (base64), false));
	}

	/// <summary>
	/// Converts an instance of the System.Drawing.Image class to its base64 string representation.
	/// </summary>
	/// <param name="image">The System.Drawing.Image object to convert.</param>
	/// <returns>A string which contains the base64 representation of the image object.</returns>
	public static string FormatBase64Image(Image image) 
	{
		MemoryStream ms = new MemoryStream();
		try
		{
			image.Save(ms, image.RawFormat);
		}
        catch (ArgumentNullException)
		{
			image.Save(ms, ImageFormat.Bmp);
		}

		byte[] buffer = ms.ToArray();

		return System.Convert.ToBase64String(buffer);
	}

	/// <summary>
	/// Converts the string representation of an image to a stream that can be readed with Image.FromStream () method.
	/// </summary>
	/// <param name="hex">The hexadecimal representation of the image.</param>
	/// <returns>A Stream that stores the hexadecimal image.</returns>
	public static Stream HexToStream (string hex)
	{
		int length = hex.Length / 2;
		byte[] bytes = new byte[length];
		for (int i = 0; i < length; ++i)
		{
			string str = hex.Substring (i * 2, 2);
			bytes[i] = byte.Parse (str, NumberStyles.HexNumber);
		}

		MemoryStream ms = new MemoryStream (bytes);
		return ms;
	}

	/// <summary>
	/// Converts an instance of a System.IO.MemoryStream to its hexadecimal representation.
	/// </summary>
	/// <param name="ms">The System.IO.MemoryStream to convert.</param>
	/// <returns>A string which contains the hex representation of the MemoryStream.</returns>
	public static string StreamToHex (MemoryStream ms)
	{
		int size = (int)ms.Length;
		// ToArray copies exactly the bytes the stream holds, so the loop stops at Length.
		byte[] bytes = ms.ToArray ();

		// Two hex characters are needed per byte.
		StringBuilder sb = new StringBuilder (2 * size + 1);

		for (uint i = 0; i < size; i ++)
		{
			sb.AppendFormat(culture, Res.GetString(ResID.Utilities_String_ByteFormat), bytes[i]);
		}
		return sb.ToString ();
	}

	/// <summary>
	/// Converts the string representation of an image to a stream that can be readed with Image.FromStream () method.
	/// </summary>
	/// <param name="base64">The base 64 string representation of the image.</param>
	/// <returns>A Stream that stores the image.</returns>
	public static Stream Base64ToStream(string base64)
	{
		return new MemoryStream(System.Convert.FromBase64String(base64), false);
	}

	/// <summary>
	/// Converts the image from the stream to its base64 string representation.
	/// </summary>
	/// <param name="image">The Stream that stores the image.</param>
	/// <returns>The base 64 string representation of the image.</returns>
	public static string StreamToBase64(Stream image)
	{
		int size = (int)image.Length;
		byte[] bytes = new byte[size];
		// The stream is rewound first so that the whole content is encoded whatever the current
		// position is.
		image.Seek(0, SeekOrigin.Begin);
		int offset = 0;
		int read;
		while (offset < size && (read = image.Read(bytes, offset, size - offset)) > 0)
			offset += read;
		return System.Convert.ToBase64String(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// Converts an instance of any type to its System.String equivalent.
	/// </summary>
	/// <param name="value">The value to convert.</param>
	/// <returns>An equivalent string.</returns>
	public static string FormatObject (object value)
	{
		return value.ToString ();
	}

	/// <summary>
	/// Converts a string to a value of the specified enumeration type.
	/// </summary>
	/// <returns>An equivalent object of type enumType.</returns>
	public static object ParseEnum (Type enumType, string value)
	{
		if (enumType == null || value == null || value.Length == 0)
		{
			return null;
		}

		try 
		{
			// The name is matched case-sensitively first; the fallbacks below run only when that
			// throws ArgumentException.
			return Enum.Parse (enumType, value, false);
		}
		catch (ArgumentException)
		{
			// This code is tolerant and works with both short and long enumeration item names

			// first, try to get the value by number
			try 
			{
				// For numeric text, a defined value with that number is returned. ParseInt may
				// throw OverflowException, which is not caught here.
				int val = ParseInt (value);
				foreach (object valueObj in Enum.GetValues (enumType))
				{
					// This unboxing cast assumes the enum's underlying type is int and throws
					// InvalidCastException for any other underlying type.
					if ((int)valueObj == val)
						return Enum.Parse(enumType, Enum.GetName(enumType, val), false);
				}
			}
			catch (ArgumentException) { }
			catch (FormatException) { }

			// next, strip the leading characters before the first capital letter and retrieve the value again
			int startIndex = 0;
			// When the text has no capital letter, startIndex stays 0 and the whole value is
			// checked again as it is.
			for (int i = 0; i < value.Length; ++i)
			{
				if (value[i] >= 'A' && value[i] <= 'Z')
				{
					startIndex = i;
					break;
				}
			}

			string newValue = value.Substring (startIndex);

			if (Enum.IsDefined (enumType, newValue))
				return Enum.Parse (enumType, newValue, false);

			return null;
		}
	}

	/// <summary>
	/// The invariant culture is the primary format for every Format method and the first choice for
	/// every Parse method.
	/// </summary>
	static CultureInfo culture = CultureInfo.InvariantCulture;
}
