/*
 * Converts between strings and primitive, color, enum and image values in both directions, using
 * static methods on a class that can't be instantiated from outside. Numeric parsers try the
 * invariant culture first and fall back to the current culture only when that throws. The numeric
 * and char formatters use the invariant culture, so their output doesn't depend on the user's
 * locale. ParseBool, ParseDecimal, ParseFloat, ParseDouble and ParseIntOrDefault swallow failures
 * and return false, zero or the caller's default. The other integer parsers let the
 * current-culture exception reach the caller. Images travel as hex or Base64 text through
 * in-memory streams, and colors as a known name or channel values.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Text;
using System.IO;

sealed class Converter
{
    /// <summary>
    /// Every member is static, so the private constructor keeps callers from creating instances.
    /// </summary>
    private Converter() { }
    /// <summary>
    /// Boolean.Parse accepts true or false in any letter case with surrounding whitespace. Anything
    /// else, including null, is caught and yields false, so unreadable text and a real false look
    /// the same.
    /// </summary>
    public static System.Boolean ParseBool(string text)
    {
        System.Boolean result = false;

        try 
        {
            result = System.Boolean.Parse(text);
        }
        catch 
        {
            result = false;
        }

        return result;
    }
    public static string BoolToString(System.Boolean value)
    {
        return value.ToString();
    }
    /// <summary>
    /// Tries the invariant culture, then the current culture only if that throws. If both throw,
    /// the result is zero.
    /// </summary>
    public static System.Decimal ParseDecimal(string text)
    {
        System.Decimal result = System.Decimal.Zero;

        try 
        {
            result = System.Decimal.Parse(text, invariantCulture);
        }
        catch 
        {
            try 
            {
                result = System.Decimal.Parse(text, CultureInfo.CurrentCulture);
            }
            catch 
            {
                result = System.Decimal.Zero;
            }
        }

        return result;
    }
    public static string DecimalToString(System.Decimal value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// The lowered text is compared with a resource string, and a match returns NaN before any
    /// numeric parsing.
    /// </summary>
    public static System.Single ParseFloat(string text)
    {
        if (text.ToLower() == ResourceStrings.ael(21795))
            return System.Single.NaN;

        // Stays zero when both the invariant and the current-culture parse throw.
        System.Single result = 0;

        try 
        {
            result = System.Single.Parse(text, invariantCulture);
        }
        catch 
        {
            try 
            {
                result = System.Single.Parse(text, CultureInfo.CurrentCulture);
            }
            catch 
            {
                result = 0;
            }
        }

        return result;
    }
    public static string FloatToString(System.Single value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Uses the same scheme as ParseFloat at double precision: a matching resource string gives
    /// NaN, otherwise invariant then current culture, and zero if both fail.
    /// </summary>
    public static System.Double ParseDouble(string text)
    {
        if (text.ToLower() == ResourceStrings.ael(21949))
            return System.Double.NaN;

        System.Double result = 0;

        try 
        {
            result = System.Double.Parse(text, invariantCulture);
        }
        catch 
        {
            try 
            {
                result = System.Double.Parse(text, CultureInfo.CurrentCulture);
            }
            catch 
            {
                result = 0;
            }
        }

        return result;
    }
    public static string DoubleToString(System.Double value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// NumberStyles.Any accepts group separators, a currency symbol, parentheses, a decimal point
    /// or an exponent, so "1e2" gives 100. Text outside 0..255 or unparsable text makes the
    /// current-culture retry throw, and that exception reaches the caller.
    /// </summary>
    public static System.Byte ParseByte(string text)
    {
        try 
        {
            return System.Byte.Parse(text, NumberStyles.Any, invariantCulture);
        }
        catch 
        {
            return System.Byte.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }
    }
    public static string ByteToString(System.Byte value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Same two-step parse as ParseByte with the range -128..127. A second failure propagates.
    /// </summary>
    public static System.SByte ParseSByte(string text)
    {
        try 
        {
            return System.SByte.Parse(text, NumberStyles.Any, invariantCulture);
        }
        catch 
        {
            return System.SByte.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }
    }
    public static string SByteToString(System.SByte value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// With NumberStyles.Any, "1,000" parses as 1000 in the invariant culture. A value above 65535
    /// throws from both attempts.
    /// </summary>
    public static System.UInt16 ParseUShort(string text)
    {
        try 
        {
            return System.UInt16.Parse(text, NumberStyles.Any, invariantCulture);
        }
        catch 
        {
            return System.UInt16.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }
    }
    public static string UShortToString(System.UInt16 value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Same two-step parse with NumberStyles.Any. A second failure propagates.
    /// </summary>
    public static System.UInt32 ParseUInt(string text)
    {
        try 
        {
            return System.UInt32.Parse(text, NumberStyles.Any, invariantCulture);
        }
        catch 
        {
            return System.UInt32.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }
    }
    public static string UIntToString(System.UInt32 value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Same two-step parse with NumberStyles.Any. A second failure propagates.
    /// </summary>
    public static System.UInt64 ParseULong(string text)
    {
        try 
        {
            return System.UInt64.Parse(text, NumberStyles.Any, invariantCulture);
        }
        catch 
        {
            return System.UInt64.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }
    }
    public static string ULongToString(System.UInt64 value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Keeps only the first character, so "xyz" gives 'x'. Empty text gives 'A'.
    /// </summary>
    public static System.Char ParseFirstChar(string text)
    {
        if (text.Length > 0)
            return text[0];
        return 'A';
    }
    public static string CharToString(System.Char value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Same two-step parse with NumberStyles.Any over the range -32768..32767.
    /// </summary>
    public static System.Int16 ParseShort(string text)
    {
        try 
        {
            return System.Int16.Parse(text, NumberStyles.Any, invariantCulture);
        }
        catch 
        {
            return System.Int16.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }
    }
    public static string ShortToString(System.Int16 value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Unlike the other integer parsers, this uses the default integer style, so "1,000" is
    /// rejected by both attempts and the exception escapes.
    /// </summary>
    public static System.Int32 ParseInt(string text)
    {
        try 
        {
            return System.Int32.Parse(text, invariantCulture);
        }
        catch 
        {
            return System.Int32.Parse(text, CultureInfo.CurrentCulture);
        }
    }
    /// <summary>
    /// Null or empty text returns defaultValue without parsing. For example, ("abc", 7) fails both
    /// attempts and returns 7.
    /// </summary>
    public static System.Int32 ParseIntOrDefault(string text, System.Int32 defaultValue)
    {
        if (text == null || text.Length == 0) return defaultValue;

        System.Int32 result = defaultValue;

        try 
        {
            result = System.Int32.Parse(text, invariantCulture);
        }
        catch 
        {
            try 
            {
                result = System.Int32.Parse(text, CultureInfo.CurrentCulture);
            }
            catch 
            {
                result = defaultValue;
            }
        }

        return result;
    }
    public static string IntToString(System.Int32 value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Same two-step parse with NumberStyles.Any. A second failure propagates.
    /// </summary>
    public static System.Int64 ParseLong(string text)
    {
        try 
        {
            return System.Int64.Parse(text, NumberStyles.Any, invariantCulture);
        }
        catch 
        {
            return System.Int64.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }
    }
    public static string LongToString(System.Int64 value)
    {
        return value.ToString(invariantCulture);
    }
    /// <summary>
    /// Tries three forms in order: a resource-string sentinel for Color.Empty, a known color name,
    /// then a hex ARGB string. Anything that fits none of them becomes Black.
    /// </summary>
    public static System.Drawing.Color ParseColor(string text)
    {
        if (text == ResourceStrings.ael(21928))
            return System.Drawing.Color.Empty;

        try 
        {
            // For names it doesn't recognise, FromName returns a color whose IsKnownColor is
            // false, so those fall through to the hex form.
            System.Drawing.Color c = System.Drawing.Color.FromName(text);
            if (c.IsKnownColor)
                return c;
        }
        catch (System.ArgumentException)
        {}

        // Only the nine-character form is accepted: '#' followed by four two-digit hex channels.
        if (text.Length != 9)
            return System.Drawing.Color.Black;

        if (text[0] != '#')
            return System.Drawing.Color.Black;

        System.Int32 a, r, g, b = 0;
        try 
        {
            // Each channel is two hex digits, so it always lands in 0..255 for FromArgb. For
            // example, "#80FF0000" gives a=128, r=255, g=0, b=0.
            a = System.Int32.Parse(text.Substring(1, 2), NumberStyles.AllowHexSpecifier);
            r = System.Int32.Parse(text.Substring(3, 2), NumberStyles.AllowHexSpecifier);
            g = System.Int32.Parse(text.Substring(5, 2), NumberStyles.AllowHexSpecifier);
            b = System.Int32.Parse(text.Substring(7, 2), NumberStyles.AllowHexSpecifier);
        }
        catch 
        {
            return System.Drawing.Color.Black;
        }

        return System.Drawing.Color.FromArgb(a, r, g, b);
    }
    /// <summary>
    /// Empty maps to a resource string, and named colors map to their Name. Any other color is
    /// written as a resource-string prefix followed by A, R, G and B, each formatted with one
    /// resource format string, in the channel order ParseColor reads.
    /// </summary>
    public static string ColorToString(System.Drawing.Color value)
    {
        if (value.IsEmpty)
            return ResourceStrings.ael(21906);

        if (value.IsNamedColor)
            return value.Name;

        return
            ResourceStrings.ael(21908) +
            value.A.ToString(ResourceStrings.ael(21914)) +
            value.R.ToString(ResourceStrings.ael(21914)) +
            value.G.ToString(ResourceStrings.ael(21914)) +
            value.B.ToString(ResourceStrings.ael(21914));
    }
    /// <summary>
    /// Each pair of characters is one hex byte, so "0aFF" gives {0x0A, 0xFF}. An odd trailing
    /// character is ignored because numbytes rounds down, and a non-hex pair throws
    /// FormatException.
    /// </summary>
    public static System.Drawing.Image HexToImage(string text)
    {
        System.Int32 numbytes = text.Length / 2;
        System.Byte[] arrbytes = new System.Byte[numbytes];
        for (System.Int32 i = 0; i < numbytes; ++i)
        {
            string teststr = text.Substring(i * 2, 2);
            arrbytes[i] = System.Byte.Parse(teststr, NumberStyles.HexNumber);
        }

        return System.Drawing.Image.FromStream(new System.IO.MemoryStream(arrbytes));
    }
    /// <summary>
    /// Decodes the same way as HexToImage, through HexToStream.
    /// </summary>
    public static System.Drawing.Image HexStringToImage(string text)
    {
        return System.Drawing.Image.FromStream(HexToStream(text));
    }
    /// <summary>
    /// Saves in the image's RawFormat so the bytes keep the encoding the image was loaded with,
    /// then hex-encodes the whole stream.
    /// </summary>
    public static string ImageToHex(System.Drawing.Image image)
    {
        MemoryStream stream = new MemoryStream();

        try
        {
            image.Save(stream, image.RawFormat);
        }
        catch (System.ArgumentNullException)
        {
            // if image was lazy loaded rawFormat is null
            // then we assume that it was BMP
            image.Save(stream, ImageFormat.Bmp);
        }

        return StreamToHex(stream);
    }
    /// <summary>
    /// The decoded bytes are wrapped in a non-writable MemoryStream that GDI+ reads the image from.
    /// </summary>
    public static System.Drawing.Image Base64ToImage(string text)
    {
        return System.Drawing.Image.FromStream(new System.IO.MemoryStream(System.Convert.FromBase64String(text), false));
    }
    /// <summary>
    /// Same save logic as ImageToHex. ToArray takes every byte written regardless of the stream's
    /// position.
    /// </summary>
    public static string ImageToBase64(System.Drawing.Image image)
    {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();

        try
        {
            image.Save(stream, image.RawFormat);
        }
        catch (System.ArgumentNullException)
        {
            // if image was lazy loaded rawFormat is null
            // then we assume that it was BMP
            image.Save(stream, ImageFormat.Bmp);
        }

        return System.Convert.ToBase64String(stream.ToArray());
    }
    /// <summary>
    /// The returned MemoryStream starts at position 0, ready to be read.
    /// </summary>
    public static Stream HexToStream(string text)
    {
        System.Int32 numbytes = text.Length / 2;
        System.Byte[] arrbytes = new System.Byte[numbytes];
        for (System.Int32 i = 0; i < numbytes; ++i)
        {
            string teststr = text.Substring(i * 2, 2);
            arrbytes[i] = System.Byte.Parse(teststr, NumberStyles.HexNumber);
        }

        return new System.IO.MemoryStream(arrbytes);
    }
    public static string StreamToHex(MemoryStream stream)
    {
        // ToArray copies exactly the bytes the stream holds; each byte becomes two characters.
        System.Int32 numBytes = (System.Int32)stream.Length;
        System.Byte[] bytes = stream.ToArray();

        StringBuilder buffer = new StringBuilder(2 * numBytes + 1);

        for (System.UInt32 i = 0; i < numBytes; ++i)
        {
            // Each byte is formatted with a resource format string under the invariant culture.
            buffer.AppendFormat(invariantCulture, ResourceStrings.ael(21919), bytes[i]);
        }

        return buffer.ToString();
    }
    public static Stream Base64ToStream(string text)
    {
        return new System.IO.MemoryStream(System.Convert.FromBase64String(text), false);
    }
    /// <summary>
    /// Seeks to the start, so bytes before the current position are included. The stream must
    /// support Length and Seek.
    /// </summary>
    public static string StreamToBase64(Stream stream)
    {
        // -load stream data into byte array (buf)
        System.Int32 numBytes = (System.Int32)stream.Length;

        System.Byte[] buffer = new System.Byte[numBytes];
        stream.Seek(0, SeekOrigin.Begin);
        int offset = 0;
        int read;
        // Loops because Stream.Read may return fewer bytes than requested. It stops at numBytes or
        // when Read returns 0.
        while (offset < numBytes && (read = stream.Read(buffer, offset, numBytes - offset)) > 0)
            offset += read;

        // convert byte array (buf) to string              
        return System.Convert.ToBase64String(buffer, 0, buffer.Length);
    }
    public static string ObjectToString(object o)
    {
        return o.ToString();
    }
    /// <summary>
    /// Resolves text to an enum value in up to three tries and returns null when all fail. The
    /// tries are the exact case-sensitive name, then the text as an integer matched against defined
    /// values, then the text from its first ASCII capital letter. For example, "xTop" on an enum
    /// with a Top member fails the first two tries and matches on the third.
    /// </summary>
    public static object ParseEnum(System.Type enumType, string valueNmae)
    {
        // A null type or empty name returns null without raising an exception.
        if (enumType == null || string.IsNullOrEmpty(valueNmae))
        {
            return null;
        }

        try
        {
            return Enum.Parse(enumType, valueNmae, false);
        }
        catch (System.ArgumentException)
        {
            // check if it is underlying type value
            try
            {
                // ParseInt throws FormatException for non-numeric text. That exception is
                // swallowed below, so the third try still runs.
                int underlyingValue = ParseInt(valueNmae);

                // iterate over all enum values
                foreach (object value in Enum.GetValues(enumType))
                {
                    // Returns the defined member whose value equals the parsed number. A number
                    // with no member falls through to the next try.
                    if ((int)value == underlyingValue)
                    {
                        return Enum.Parse(enumType, Enum.GetName(enumType, underlyingValue), false);
                    }
                }
            }
            catch (System.ArgumentException)
            {
            }
            catch (System.FormatException)
            {
            }


            // take substring from first capital letter
            int startIndex = 0;
            // startIndex stays 0 when there is no capital letter, so the full text is checked
            // again and the method returns null.
            for (int i = 0; i < valueNmae.Length; i++)
            {
                if (valueNmae[i] >= 'A' && valueNmae[i] <= 'Z')
                {
                    startIndex = i;
                    break;
                }
            }

            string newName = valueNmae.Substring(startIndex);
            if (Enum.IsDefined(enumType, newName))
            {
                return Enum.Parse(enumType, newName, false);
            }

            return null;
        }
    }

    /// <summary>
    /// Every invariant-culture parse and format in this class goes through this shared instance.
    /// </summary>
    private static System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
}
