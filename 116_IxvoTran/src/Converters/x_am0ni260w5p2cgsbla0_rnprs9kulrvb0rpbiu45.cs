/*
 * Provides culture-tolerant text conversions for scheduling data and a string table read from an
 * embedded resource. StringTable's static constructor decompresses a manifest resource into one
 * byte array once. GetString then reads length-prefixed strings from that array at fixed byte
 * offsets, and ValueConverters uses those strings when formatting colors. The parse methods try
 * the invariant culture first and then the current culture. The float, double and boolean parsers
 * fall back to a default value when parsing fails.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.IO;
using System.Security;
using SR = System.Reflection;
namespace Converters
{
    [SecuritySafeCritical]
    internal class StringTable
    {
        static StringTable()
        {
            // The static constructor runs once per AppDomain, so the resource is loaded a single
            // time before any GetString call.
            if (resourceBytes == null)
            {
                string name = "TWluZEZ1c2lvbi5TY2hlZHRenvitecW5nLldlYkZvcm1zJA==";
                byte[] data = Convert.FromBase64String(name);
                name = Encoding.UTF8.GetString(data, 0, data.Length);
                // The resource name is the UTF-8 text of the decoded Base64 literal.
                Stream stream = SR.Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                resourceBytes = Decompressor.Decompress(97L, stream);
            }
        }
    /// <summary>
    /// Reads a length prefix at offset, then that many bytes as UTF-16. A first byte below 0x80 is
    /// the whole length (0 to 127). A first byte of 10xxxxxx takes 14 bits from two bytes, so 0x81
    /// 0x02 gives 0x0102 = 258 bytes, which is 129 characters. A first byte of 11xxxxxx takes 30
    /// bits from four bytes.
    /// </summary>
    internal static string GetString(int offset)
    {
        int n = 0;
        if ((resourceBytes[offset] & 0x80) == 0)
        {
            n = resourceBytes[offset];
            offset++;
        }
        else if ((resourceBytes[offset] & 0x40) == 0)
        {
            n = ((resourceBytes[offset] & ~0x80) << 8) | resourceBytes[offset + 1];
            offset += 2;
        }
        else
        {
            n = ((resourceBytes[offset] & ~0xC0) << 24) | (resourceBytes[offset + 1] << 16) | (resourceBytes[offset + 2] << 8) | resourceBytes[offset + 3];
            offset += 4;
        }
        // A zero length returns an empty string without decoding.
        if (n < 1)
            return string.Empty;
        string rv = Encoding.Unicode.GetString(resourceBytes, offset, n);
        // Interning makes repeated reads of the same entry return one shared instance.
        return string.Intern(rv);
    }
    /// <summary>
    /// Assigned only by the static constructor and indexed directly by GetString.
    /// </summary>
    internal static readonly byte[] resourceBytes;
    }
}
namespace Converters
{
    /// <summary>
    /// All conversion behavior is inherited from ResourceConverter for Contact.
    /// </summary>
    class ContactConverter : ResourceConverter<IxvoTran.Scheduling.Contact>
    {
    }
}
namespace Converters
{
    internal sealed class ValueConverters
    {
        /// <summary>
        /// The private constructor prevents instances; every member is static.
        /// </summary>
        private ValueConverters()
        {
        }
        private static System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// The invariant Float style rejects group separators, so "1,000" fails the first parse. It
        /// then succeeds as 1000 under a current culture whose group separator is a comma. Any text
        /// that neither parse accepts yields 0.
        /// </summary>
        public static float ParseSingle(string text)
        {
            try
            {
                return float.Parse(text, System.Globalization.NumberStyles.Float, invariantCulture);
            }
            catch
            {
                try
                {
                    return float.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
                }
                catch
                {
                    return 0f;
                }
            }
        }
        public static string FormatSingle(float value)
        {
            return value.ToString(invariantCulture);
        }
        public static double ParseDouble(string text)
        {
            try
            {
                return double.Parse(text, System.Globalization.NumberStyles.Float, invariantCulture);
            }
            catch
            {
                try
                {
                    return double.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
                }
                catch
                {
                    return 0;
                }
            }
        }
        public static string FormatDouble(double value)
        {
            return value.ToString(invariantCulture);
        }
        /// <summary>
        /// Unlike the floating-point parsers, the integer parsers have no final default. An
        /// exception from the current-culture attempt reaches the caller.
        /// </summary>
        public static short ParseInt16(string text)
        {
            try
            {
                return short.Parse(text, invariantCulture);
            }
            catch
            {
                return short.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
            }
        }
        public static string FormatInt16(short value)
        {
            return value.ToString(invariantCulture);
        }
        public static int ParseInt32(string text)
        {
            try
            {
                return int.Parse(text, invariantCulture);
            }
            catch
            {
                return int.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
            }
        }
        public static string FormatInt32(int value)
        {
            return value.ToString(invariantCulture);
        }
        public static long ParseInt64(string text)
        {
            try
            {
                return long.Parse(text, invariantCulture);
            }
            catch
            {
                return long.Parse(text, System.Globalization.CultureInfo.CurrentCulture);
            }
        }
        public static string FormatInt64(long value)
        {
            return value.ToString(invariantCulture);
        }
        /// <summary>
        /// Accepts only "#AARRGGBB". For example, "#80FF0000" gives a=128, r=255, g=0, b=0. A wrong
        /// length, a missing '#' or a non-hex digit returns Black.
        /// </summary>
        public static System.Drawing.Color ParseColor(string text)
        {
            if (text.Length != 9)
                return System.Drawing.Color.Black;
            if (text[0] != '#')
                return System.Drawing.Color.Black;
            int a, r, g, b;
            try
            {
                a = int.Parse(text.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                r = int.Parse(text.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                g = int.Parse(text.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                b = int.Parse(text.Substring(7, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            catch
            {
                return System.Drawing.Color.Black;
            }
            return System.Drawing.Color.FromArgb(a, r, g, b);
        }
        public static string FormatColor(System.Drawing.Color value)
        {
            // Writes the string-table prefix at 2024, then formats the alpha, red, green and blue
            // channels in that order, each with the format string at 2027.
            return StringTable.GetString(2024) + value.A.ToString(StringTable.GetString(2027)) + value.R.ToString(StringTable.GetString(2027)) + value.G.ToString(StringTable.GetString(2027)) + value.B.ToString(StringTable.GetString(2027));
        }
        public static System.Drawing.Image ImageFromBase64(string text)
        {
            return System.Drawing.Image.FromStream(StreamFromBase64(text));
        }
        public static string ImageToBase64(System.Drawing.Image value)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            try
            {
                // If saving in the image's own format raises ArgumentNullException, the image is
                // saved as BMP instead.
                value.Save(ms, value.RawFormat);
            }
            catch (System.ArgumentNullException)
            {
                value.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            }
            return StreamToBase64(ms);
        }
        public static System.IO.Stream StreamFromBase64(string text)
        {
            // The stream wraps the decoded bytes and is not writable.
            System.IO.MemoryStream ms = new System.IO.MemoryStream(System.Convert.FromBase64String(text), false);
            return ms;
        }
        public static string StreamToBase64(System.IO.Stream value)
        {
            int length = (int)value.Length;
            byte[] result = new byte[length];
            // Rewinds to the start, so the stream must support seeking. Position is not restored
            // afterward.
            long oldpos = value.Seek(0, System.IO.SeekOrigin.Begin);
            int offset = 0;
            int read;
            // Read may return fewer bytes than requested, so it loops until Length bytes arrive.
            // If the stream ends early, the remaining bytes stay zero.
            while (offset < length && (read = value.Read(result, offset, length - offset)) > 0)
                offset += read;
            return System.Convert.ToBase64String(result);
        }
        public static string FormatBoolean(bool value)
        {
            return value.ToString();
        }
        public static bool ParseBoolean(string text)
        {
            try
            {
                // Accepts "True" or "False" in any case, with surrounding whitespace allowed. Any
                // other text, or null, returns false.
                return bool.Parse(text);
            }
            catch
            {
                return false;
            }
        }
        public static object ParseEnum(System.Type enumType, string text, bool caseSensitive)
        {
            // The flag is inverted because Enum.Parse takes ignoreCase, so caseSensitive false
            // matches names in any case.
            return System.Enum.Parse(enumType, text, !caseSensitive);
        }
    }
}
