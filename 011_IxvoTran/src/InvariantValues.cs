/*
 * Converts numbers, colors, booleans, enums and streams to and from text, always formatting
 * numbers with the invariant culture so the text reads the same on any machine. Numeric parsing
 * tries the invariant culture first and falls back to the current culture. Float and double give 0
 * when both attempts fail, while short, int and long let the second failure's exception reach the
 * caller. Colors use nine-character "#AARRGGBB" hex text, and streams round-trip through Base64.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.IO;

internal sealed class InvariantValues
{
    /// <summary>
    /// Shared by every numeric Format method and by each first parse attempt.
    /// </summary>
    static private CultureInfo invariantCulture = CultureInfo.InvariantCulture;

    /// <summary>
    /// Private constructor, so the class is used only through its static members.
    /// </summary>
    private InvariantValues()
    {
    }

    public static float ParseFloat(string text)
    {
        try
        {
            return float.Parse(text, invariantCulture);
        }
        catch
        {
            try
            {
                return float.Parse(text, CultureInfo.CurrentCulture);
            }
            catch
            {
                // Null text, or text neither culture accepts, yields 0 instead of throwing.
                return (float)0;
            }
        }
    }

    public static string FormatFloat(float value)
    {
        return value.ToString(invariantCulture);
    }

    public static double ParseDouble(string text)
    {
        try
        {
            return Double.Parse(text, invariantCulture);
        }
        catch
        {
            try
            {
                return Double.Parse(text, CultureInfo.CurrentCulture);
            }
            catch
            {
                return (double)0;
            }
        }
    }

    public static string FormatDouble(double value)
    {
        return value.ToString(invariantCulture);
    }

    public static short ParseShort(string text)
    {
        try
        {
            return short.Parse(text, invariantCulture);
        }
        catch
        {
            // No inner catch here, so an exception from the current-culture parse reaches the
            // caller.
            return short.Parse(text, CultureInfo.CurrentCulture);
        }
    }

    public static string FormatShort(short value)
    {
        return value.ToString(invariantCulture);
    }

    public static int ParseInt(string text)
    {
        try
        {
            return int.Parse(text, invariantCulture);
        }
        catch
        {
            return int.Parse(text, CultureInfo.CurrentCulture);
        }
    }

    public static string FormatInt(int value)
    {
        return value.ToString(invariantCulture);
    }

    public static long ParseLong(string text)
    {
        try
        {
            return long.Parse(text, invariantCulture);
        }
        catch
        {
            return long.Parse(text, CultureInfo.CurrentCulture);
        }
    }

    public static string FormatLong(long value)
    {
        return value.ToString(invariantCulture);
    }

    public static Color ParseColor(string text)
    {
        // Example: "#FF102030" passes both checks and gives alpha 255, red 16, green 32, blue 48;
        // any other length, or a first character other than '#', gives black.
        if (text.Length != 9)
        {
            return Color.Black;
        }

        if (text[0] != '#')
        {
            return Color.Black;
        }

        int alpha;
        int red;
        int green;
        int blue;

        try
        {
            // Each two-digit hex pair parses to 0–255, which keeps FromArgb in range; a non-hex
            // digit throws and is caught below.
            alpha = Int32.Parse(text.Substring(1, 2), NumberStyles.AllowHexSpecifier);
            red = Int32.Parse(text.Substring(3, 2), NumberStyles.AllowHexSpecifier);
            green = Int32.Parse(text.Substring(5, 2), NumberStyles.AllowHexSpecifier);
            blue = Int32.Parse(text.Substring(7, 2), NumberStyles.AllowHexSpecifier);
        }
        catch
        {
            return Color.Black;
        }

        return Color.FromArgb(alpha, red, green, blue);
    }

    public static string FormatColor(Color color)
    {
        return eq.gc(0x4C0F) + color.A.ToString(eq.gc(0x4C09)) +
                   color.R.ToString(eq.gc(0x4C09)) + color.G.ToString(eq.gc(0x4C09)) + color.B.ToString(eq.gc(0x4C09));
    }

    public static Stream Base64ToStream(string text)
    {
        // The bytes are wrapped in a read-only stream that starts at position 0.
        return new MemoryStream(Convert.FromBase64String(text), false);
    }

    public static string StreamToBase64(Stream stream)
    {
        int length = (int)stream.Length;
        byte[] buffer = new byte[length];
        // Encodes the whole stream from its start, whatever its current position.
        stream.Seek(0, SeekOrigin.Begin);
        int offset = 0;
        int read;
        // Loops because Read may return fewer bytes than requested, and stops once Read returns 0.
        while (offset < length && (read = stream.Read(buffer, offset, length - offset)) > 0)
        {
            offset += read;
        }
        return Convert.ToBase64String(buffer);
    }

    public static string FormatBool(bool value)
    {
        // Produces "True" or "False", which ParseBool reads back.
        return value.ToString();
    }

    public static bool ParseBool(string text)
    {
        try
        {
            return bool.Parse(text);
        }
        catch
        {
            // Null or unrecognized text yields false.
            return false;
        }
    }

    public static Object ParseEnum(Type enumType, string text, bool caseSensitive)
    {
        // Enum.Parse takes an ignore-case flag, so the caseSensitive argument is negated; parse
        // failures reach the caller.
        return Enum.Parse(enumType, text, !caseSensitive);
    }
}
