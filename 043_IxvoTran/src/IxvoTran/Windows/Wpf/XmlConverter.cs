using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;

namespace IxvoTran.Windows.Wpf
{
    /// <summary>
    /// Converts the values that <see cref="IxvoTran.UI.Wpf.XmlSerializationContext"/> saves to and
    /// from text, in the invariant culture so that saved layouts read back the same on any machine.
    /// </summary>
    internal static class XmlConverter
    {
        static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

        public static string FromBoolean(bool val) { return val.ToString(invariant); }
        public static bool ToBoolean(string s) { return bool.Parse(s); }

        public static string FromByte(byte val) { return val.ToString(invariant); }
        public static byte ToByte(string s) { return byte.Parse(s, invariant); }

        public static string FromSByte(sbyte val) { return val.ToString(invariant); }
        public static sbyte ToSByte(string s) { return sbyte.Parse(s, invariant); }

        public static string FromChar(char val) { return val.ToString(); }
        public static char ToChar(string s) { return s[0]; }

        public static string FromInt16(short val) { return val.ToString(invariant); }
        public static short ToInt16(string s) { return short.Parse(s, invariant); }

        public static string FromUInt16(ushort val) { return val.ToString(invariant); }
        public static ushort ToUint16(string s) { return ushort.Parse(s, invariant); }

        public static string FromInt32(int val) { return val.ToString(invariant); }
        public static int ToInt32(string s) { return int.Parse(s, invariant); }

        /// <summary>
        /// Returns <paramref name="defaultValue"/> for text that isn't an integer.
        /// </summary>
        public static int ToInt32(string s, int defaultValue)
        {
            int result;
            return int.TryParse(s, NumberStyles.Integer, invariant, out result) ? result : defaultValue;
        }

        public static string FromUInt32(uint val) { return val.ToString(invariant); }
        public static uint ToUint32(string s) { return uint.Parse(s, invariant); }

        public static string FromInt64(long val) { return val.ToString(invariant); }
        public static long ToInt64(string s) { return long.Parse(s, invariant); }

        public static string FromUInt64(ulong val) { return val.ToString(invariant); }
        public static ulong ToUint64(string s) { return ulong.Parse(s, invariant); }

        /// <summary>
        /// Writes a coordinate or size with single precision.
        /// </summary>
        public static string FromSingle(double val) { return ((float)val).ToString("R", invariant); }
        public static float ToSingle(string s) { return float.Parse(s, NumberStyles.Float, invariant); }

        public static string FromDouble(double val) { return val.ToString("R", invariant); }
        public static double ToDouble(string s) { return double.Parse(s, NumberStyles.Float, invariant); }

        public static string FromDecimal(decimal val) { return val.ToString(invariant); }
        public static decimal ToDecimal(string s) { return decimal.Parse(s, NumberStyles.Number, invariant); }

        /// <summary>
        /// Writes a color as #AARRGGBB.
        /// </summary>
        public static string FromColor(Color val) { return val.ToString(invariant); }
        public static Color ToColor(string s) { return (Color)ColorConverter.ConvertFromString(s); }

        /// <summary>
        /// Writes the dashes and the offset of a dash style, separated by spaces, the offset last.
        /// </summary>
        public static string FromDashStyle(DashStyle val)
        {
            return string.Join(" ", val.Dashes.Concat(new[] { val.Offset }).Select(FromDouble));
        }

        public static DashStyle ToDashStyle(string s)
        {
            double[] values = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ToDouble).ToArray();
            return new DashStyle(values.Take(values.Length - 1), values[values.Length - 1]);
        }

        /// <summary>
        /// Writes the bytes of a stream, from its start, as base64 text.
        /// </summary>
        public static string FromStream(Stream val)
        {
            MemoryStream copy = new MemoryStream();
            val.Position = 0;
            val.CopyTo(copy);
            return Convert.ToBase64String(copy.ToArray());
        }

        public static Stream ToStream(string s) { return new MemoryStream(Convert.FromBase64String(s)); }
    }
}
