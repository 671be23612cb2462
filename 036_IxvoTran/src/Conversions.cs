using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

/// <summary>
/// Provides utilities for serializing/deserializing SVG attributes.
/// </summary>
static class Conversions
{
	/// <summary>
	/// Shared format for reading and writing attribute numbers, so text written on one machine
	/// reads back the same on another whatever its regional settings.
	/// </summary>
	static System.Globalization.CultureInfo svgCulture = System.Globalization.CultureInfo.InvariantCulture;

	/// <summary>
	/// Converts string to float number.
	/// </summary>
	public static float ParseSingle(string v)
	{
		try
		{
			// Invariant format is tried first; on failure the current culture is tried, and if
			// that also fails the result is 0 rather than an exception, so null or empty input
			// gives 0.
			return float.Parse(v, svgCulture);
		}
		catch
		{
			try
			{
				return float.Parse(v, System.Globalization.CultureInfo.CurrentCulture);
			}
			catch
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Converts float number to string.
	/// </summary>
	public static string FormatSingle(float v)
	{
		return v.ToString(svgCulture);
	}

	/// <summary>
	/// Converts string to double number.
	/// </summary>
	public static double ParseDouble(string v)
	{
		try
		{
			// Same fallback order as ParseSingle: invariant, then current culture, then 0 for text
			// neither accepts.
			return double.Parse(v, svgCulture);
		}
		catch
		{
			try
			{
				return double.Parse(v, System.Globalization.CultureInfo.CurrentCulture);
			}
			catch
			{
				return 0;
			}
		}
	}

	/// <summary>
	/// Converts double number to string.
	/// </summary>
	public static string FormatDouble(double v)
	{
		return v.ToString(svgCulture);
	}

	/// <summary>
	/// Converts string to short number.
	/// </summary>
	public static short ParseInt16(string v)
	{
		try
		{
			// Unlike the floating-point parsers there is no final default here: if the
			// current-culture attempt also fails, its exception reaches the caller.
			return short.Parse(v, svgCulture);
		}
		catch (Exception)
		{
			// Try to convert value using current culture
			return Int16.Parse(v, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts short number to string.
	/// </summary>
	public static string FormatInt16(short v)
	{
		return v.ToString(svgCulture);
	}

	/// <summary>
	/// Converts string to int number.
	/// </summary>
	public static int ParseInt32(string v)
	{
		try
		{
			return int.Parse(v, svgCulture);
		}
		catch (Exception)
		{
			// Try to convert value using current culture
			return Int32.Parse(v, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts int number to string.
	/// </summary>
	public static string FormatInt32(int v)
	{
		return v.ToString(svgCulture);
	}

	/// <summary>
	/// Converts string to long number.
	/// </summary>
	public static long ParseInt64(string v)
	{
		try
		{
			return long.Parse(v, svgCulture);
		}
		catch (Exception)
		{
			// Try to convert value using current culture
			return Int64.Parse(v, CultureInfo.CurrentCulture);
		}
	}

	/// <summary>
	/// Converts long number to string.
	/// </summary>
	public static string FormatInt64(long v)
	{
		return v.ToString(svgCulture);
	}

	/// <summary>
	/// Converts 9-character string into a color.
	/// </summary>
	public static Color ParseColor(string v)
	{
		// Only the "#AARRGGBB" form is accepted, alpha first; any other length or a missing '#'
		// yields opaque black instead of an error.
		if (v.Length != 9)
			return Colors.Black;
		if (v[0] != '#')
			return Colors.Black;
		int a, r, g, b;
		try
		{
			// Each pair is two hex digits, so the values lie in 0..255 and the byte casts below
			// lose nothing. Example: "#80FF0000" gives A=128, R=255, G=0, B=0.
			a = Int32.Parse(v.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			r = Int32.Parse(v.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			g = Int32.Parse(v.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			b = Int32.Parse(v.Substring(7, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
		}
		catch
		{
			return Colors.Black;
		}
		return Color.FromArgb((byte)a, (byte)r, (byte)g, (byte)b);
	}

	/// <summary>
	/// Converts color value to string.
	/// </summary>
	public static string FormatColor(Color v)
	{
		// Writes the same alpha-first "#AARRGGBB" layout that ParseColor reads, so a colour
		// survives a round trip.
		return "#" + v.A.ToString("X2") + v.R.ToString("X2") + v.G.ToString("X2") + v.B.ToString("X2");
	}

	/// <summary>
	/// Converts a string containing base-64 encoded data into a stream.
	/// </summary>
	public static System.IO.Stream Base64ToStream(string v)
	{
		// The stream wraps the decoded bytes and is created read-only.
		return new System.IO.MemoryStream(Convert.FromBase64String(v), false);
	}

	/// <summary>
	/// Converts a stream containing image data into a string of base-64 encoded data.
	/// </summary>
	public static string StreamToBase64(System.IO.Stream v)
	{
		// The whole stream is read from its start regardless of its current position.
		int len = (int)v.Length;
		byte[] data = new byte[len];
		v.Seek(0, System.IO.SeekOrigin.Begin);
		int offset = 0;
		int read;
		while (offset < len && (read = v.Read(data, offset, len - offset)) > 0)
			offset += read;
		return Convert.ToBase64String(data);
	}

	/// <summary>
	/// Converts Boolean value to string.
	/// </summary>
	public static string FormatBool(bool v)
	{
		// Produces "True" or "False", which ParseBool reads back.
		return v.ToString();
	}

	/// <summary>
	/// Converts string to Boolean value.
	/// </summary>
	public static bool ParseBool(string v)
	{
		try
		{
			// Any text other than true or false, in any letter case, and null all give false.
			return bool.Parse(v);
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Converts string to a value of the specified enumeration type.
	/// </summary>
	public static object ParseEnum(Type enumType, string v, bool caseSensitive)
	{
		// The last argument to Enum.Parse means ignore case, hence the negation.
		return Enum.Parse(enumType, v, !caseSensitive);
	}
}
