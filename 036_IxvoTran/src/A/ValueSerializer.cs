using System;
using System.Linq;
using System.Windows.Media;
using System.Globalization;
using System.IO;

namespace A
{
    /// <summary>
    /// Provides methods for serialization of a subset of .NET types - int, double, float, bool. 
    /// </summary>
    static class ValueSerializer
    {
        /// <summary>
        /// Invariant culture makes text written by the Format methods read back identically on any
        /// machine, whatever the user's regional settings.
        /// </summary>
        private static System.Globalization.CultureInfo culture = CultureInfo.InvariantCulture;

        #region Serialization

        /// <summary>
        /// Converts a string to a single precision floating point number.
        /// </summary>
        public static float ParseSingle(string value)
        {
            // Invariant culture is tried first and the current culture second; if both fail the
            // result is 0, so null, empty or malformed text never throws here.
            try
            {
                return float.Parse(value, ValueSerializer.culture);
            }
            catch (Exception)
            {
                try
                {
                    // try to recover with a culture dependant deserialization
                    return float.Parse(value, CultureInfo.CurrentCulture);
                }
                catch
                {
                    // A failed parse returns 0 and cannot be told apart from a successfully parsed
                    // "0".
                    return 0f;
                }
            }
        }

        /// <summary>
        /// Converts a single precision floating point number to string.
        /// </summary>
        public static string FormatSingle(float value)
        {
            // Invariant formatting uses '.' as the decimal separator, which ParseSingle reads back
            // on its first attempt.
            return value.ToString(ValueSerializer.culture);
        }

        /// <summary>
        /// Converts a string to a double precision floating point number.
        /// </summary>
        public static double ParseDouble(string value)
        {
            // Same fallback as ParseSingle: invariant, then current culture, then 0 with no
            // exception.
            try
            {
                return Double.Parse(value, ValueSerializer.culture);
            }
            catch (Exception)
            {
                try
                {
                    // try to recover with a culture dependant deserialization
                    return Double.Parse(value, CultureInfo.CurrentCulture);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Converts a double precision floating point number to string.
        /// </summary>
        public static string FormatDouble(double value)
        {
            return value.ToString(ValueSerializer.culture);
        }

        /// <summary>
        /// Converts a string to a signed 16bit number.
        /// </summary>
        public static short ParseInt16(string value)
        {
            // Unlike the floating point parsers, the current-culture retry is not guarded, so
            // format, overflow or null errors from the second attempt reach the caller; "70000"
            // overflows in both cultures and throws.
            try
            {
                return Int16.Parse(value, ValueSerializer.culture);
            }
            catch (Exception)
            {
                // try to recover with a culture dependant deserialization
                return Int16.Parse(value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Converts a signed 16bit number to string.
        /// </summary>
        public static string FormatInt16(short value)
        {
            return value.ToString(ValueSerializer.culture);
        }

        /// <summary>
        /// Converts a string to a signed 32bit number.
        /// </summary>
        public static int ParseInt32(string value)
        {
            // Same two-step parse as ParseInt16; a failure of the current-culture attempt
            // propagates to the caller.
            try
            {
                return Int32.Parse(value, ValueSerializer.culture);
            }
            catch (Exception)
            {
                // try to recover with a culture dependant deserialization
                return Int32.Parse(value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Converts a signed 32bit number to string.
        /// </summary>
        public static string FormatInt32(int value)
        {
            return value.ToString(ValueSerializer.culture);
        }

        /// <summary>
        /// Converts a string to a signed 64bit number.
        /// </summary>
        public static long ParseInt64(string value)
        {
            // Same two-step parse as ParseInt16; a failure of the current-culture attempt
            // propagates to the caller.
            try
            {
                return Int64.Parse(value, ValueSerializer.culture);
            }
            catch (Exception)
            {
                // try to recover with a culture dependant deserialization
                return Int64.Parse(value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Converts a signed 64bit number to string.
        /// </summary>
        public static string FormatInt64(long value)
        {
            return value.ToString(ValueSerializer.culture);
        }

        /// <summary>
        /// Converts a color string to a color value.
        /// </summary>
        public static Color ParseColor(string value)
        {
            // Only the nine-character "#AARRGGBB" form is accepted; "#FF0000" or any string not
            // starting with '#' gives opaque black.
            if (value.Length != 9) return Colors.Black;
            if (value[0] != '#') return Colors.Black;

            int alpha, red, green, blue;
            try
            {
                // Hex digits without a prefix; two digits cover 0 to 255, so the byte casts below
                // never truncate.
                alpha = Int32.Parse(value.Substring(1, 2), NumberStyles.AllowHexSpecifier);
                red = Int32.Parse(value.Substring(3, 2), NumberStyles.AllowHexSpecifier);
                green = Int32.Parse(value.Substring(5, 2), NumberStyles.AllowHexSpecifier);
                blue = Int32.Parse(value.Substring(7, 2), NumberStyles.AllowHexSpecifier);
            }
            catch (Exception)
            {
                // Any non-hex digit makes the whole color opaque black rather than a partial
                // color.
                return Colors.Black;
            }

            return Color.FromArgb((byte)alpha, (byte)red, (byte)green, (byte)blue);
        }

        /// <summary>
        /// Converts a color value to a color string.
        /// </summary>
        public static string FormatColor(Color value)
        {
            // "X2" pads each channel to two uppercase digits, so the result is always nine
            // characters and ParseColor reads it back; opaque red gives "#FFFF0000".
            return "#" + value.A.ToString("X2") + value.R.ToString("X2") + value.G.ToString("X2") + value.B.ToString("X2");
        }

        /// <summary>
        /// Loads an image from a Base64 encoded string.
        /// </summary>
        public static Stream ParseImage(string value)
        {
            // The stream wraps the decoded bytes read-only; text that is not valid Base64 throws
            // FormatException.
            return new MemoryStream(Convert.FromBase64String(value), false);
        }

        /// <summary>
        /// Converts an image stream to a Base64 encoded string.
        /// </summary>
        public static string FormatImage(Stream value)
        {
            // The stream must be seekable with a known Length; the int cast limits it to 2 GB.
            int length = (int)value.Length;
            Byte[] buffer = new Byte[length];
            // Rewinding first means the whole stream is encoded regardless of its current
            // position.
            value.Seek(0, SeekOrigin.Begin);
            int offset = 0, read;
            while (offset < length && (read = value.Read(buffer, offset, length - offset)) > 0) offset += read;

            return Convert.ToBase64String(buffer);
        }

        /// <summary>
        /// Converts a Boolean value to string.
        /// </summary>
        public static string FormatBoolean(bool value)
        {
            // Produces "True" or "False", which Boolean.Parse accepts when reading it back.
            return value.ToString();
        }

        /// <summary>
        /// Converts a string to a Boolean value.
        /// </summary>
        public static bool ParseBoolean(string value)
        {
            try
            {
                // Boolean.Parse ignores case and surrounding white space; anything else, including
                // null, yields false.
                return Boolean.Parse(value);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Converts a string to an enum value.
        /// </summary>
        public static object ParseEnum(System.Type enumType, string value, bool caseSensitive)
        {
            // The flag is inverted because Enum.Parse takes ignoreCase; unknown names throw.
            return Enum.Parse(enumType, value, !caseSensitive);
        }

        #endregion
    }
}
