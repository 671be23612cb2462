/*
 * Converts between strings and values of many types: booleans, numbers, chars, colors, web Unit
 * and FontUnit values, font-name lists, byte streams as hex or Base64, and enums. Each
 * ToString-style method writes an invariant-culture or converter-invariant form that its matching
 * Parse method reads back on its first attempt. Most Parse methods try the invariant culture first
 * and the current culture second. Some then fall back to a default value, while others let the
 * current-culture exception reach the caller. The only shared state is the cached invariant
 * culture, and no call order is needed.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Globalization;

namespace App.About
{
    internal sealed class ValueConverter
    {
        /// <summary>
        /// The private constructor leaves the class usable only through its static methods.
        /// </summary>
        private ValueConverter() { }

        /// <summary>
        /// Shared by every invariant-first parse and by the ToString helpers, so written text does
        /// not depend on the machine's culture.
        /// </summary>
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        #region Primitive datatypes
        
        public static bool ParseBoolean(string text)
        {
            try
            {
                // bool.Parse accepts only "True" or "False", ignoring case and surrounding
                // whitespace. Any other text, including null, is caught below and read as false.
                return bool.Parse(text);
            }
            catch
            {
                return false;
            }
        }

        public static string BooleanToString(bool value)
        {
            return value.ToString();
        }

        public static decimal ParseDecimal(string text)
        {
            try
            {
                // Because this attempt runs first, it wins whenever the invariant culture accepts
                // the text; for example, "2.5" gives 2.5 here. The current culture is used only
                // for text the invariant culture rejects, and 0 is the last resort.
                return decimal.Parse(text, inv);
            }
            catch
            {
                try
                {
                    return decimal.Parse(text, CultureInfo.CurrentCulture);
                }
                catch
                {
                    return 0.0M;
                }
            }
        }

        public static string DecimalToString(decimal value)
        {
            return value.ToString(inv);
        }

        public static float ParseSingle(string text)
        {
            // XmlConvert writes NaN as "NaN", so the lowercase comparison also accepts "nan" or
            // "NAN" before the numeric parse is tried.
            if (text.ToLower() == System.Xml.XmlConvert.ToString(Double.NaN).ToLower())
                return Single.NaN;

            try
            {
                return float.Parse(text, inv);
            }
            catch
            {
                try
                {
                    return float.Parse(text, CultureInfo.CurrentCulture);
                }
                catch
                {
                    return 0.0f;
                }
            }
        }

        public static string SingleToString(float value)
        {
            return value.ToString(inv);
        }

        public static double ParseDouble(string text)
        {
            // Same lowercase NaN check as ParseSingle, so "nan" returns Double.NaN, not the 0
            // default.
            if (text.ToLower() == System.Xml.XmlConvert.ToString(Double.NaN).ToLower())
                return Double.NaN;

            try
            {
                return double.Parse(text, inv);
            }
            catch
            {
                try
                {
                    return double.Parse(text, CultureInfo.CurrentCulture);
                }
                catch
                {
                    return 0.0d;
                }
            }
        }

        public static string DoubleToString(double value)
        {
            return value.ToString(inv);
        }

        public static byte ParseByte(string text)
        {
            try
            {
                // NumberStyles.Any admits signs, thousands separators, currency symbols and
                // exponents. The fallback is not guarded, so text both cultures reject, such as
                // "300" for a byte, throws OverflowException or FormatException to the caller.
                return byte.Parse(text, NumberStyles.Any, inv);
            }
            catch
            {
                return byte.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
            }
        }

        public static string ByteToString(byte value)
        {
            return value.ToString(inv);
        }

        public static sbyte ParseSByte(string text)
        {
            try
            {
                return sbyte.Parse(text, NumberStyles.Any, inv);
            }
            catch
            {
                return sbyte.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
            }
        }

        public static string SByteToString(sbyte value)
        {
            return value.ToString(inv);
        }

        public static ushort ParseUInt16(string text)
        {
            try
            {
                return ushort.Parse(text, NumberStyles.Any, inv);
            }
            catch
            {
                return ushort.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
            }
        }

        public static string UInt16ToString(ushort value)
        {
            return value.ToString(inv);
        }

        public static uint ParseUInt32(string text)
        {
            try
            {
                return uint.Parse(text, NumberStyles.Any, inv);
            }
            catch
            {
                return uint.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
            }
        }

        public static string UInt32ToString(uint value)
        {
            return value.ToString(inv);
        }

        public static ulong ParseUInt64(string text)
        {
            try
            {
                return ulong.Parse(text, NumberStyles.Any, inv);
            }
            catch
            {
                return ulong.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
            }
        }

        public static string UInt64ToString(ulong value)
        {
            return value.ToString(inv);
        }

        public static char ParseChar(string text)
        {
            // An empty string gives 'A'. Text longer than one character keeps only its first char,
            // so "xyz" gives 'x'.
            if (text.Length > 0)
                return text[0];
            else
                return 'A';
        }

        public static string CharToString(char value)
        {
            return value.ToString(inv);
        }

        public static short ParseInt16(string text)
        {
            try
            {
                return short.Parse(text, NumberStyles.Any, inv);
            }
            catch
            {
                return short.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
            }
        }

        public static string Int16ToString(short value)
        {
            return value.ToString(inv);
        }

        public static int ParseInt32(string text)
        {
            try
            {
                // Unlike the other integer parsers, this uses the default Integer style, so
                // thousands separators or currency symbols are rejected. If both cultures fail,
                // the exception from the second attempt reaches the caller.
                return int.Parse(text, inv);
            }
            catch
            {
                return int.Parse(text, CultureInfo.CurrentCulture);
            }
        }

        public static int ParseInt32OrDefault(string text, int defaultValue)
        {
            // Null or empty input never reaches int.Parse and returns the caller's default
            // directly. Any later parse failure also ends in that default, so this method does not
            // throw on bad text.
            if (String.IsNullOrEmpty(text))
                return defaultValue;

            try
            {
                return int.Parse(text, inv);
            }
            catch
            {
                try
                {
                    return int.Parse(text, CultureInfo.CurrentCulture);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        public static string Int32ToString(int value)
        {
            return value.ToString(inv);
        }

        public static long ParseInt64(string text)
        {
            try
            {
                return long.Parse(text, NumberStyles.Any, inv);
            }
            catch
            {
                return long.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
            }
        }

        public static string Int64ToString(long value)
        {
            return value.ToString(inv);
        }

        public static Color ParseColor(string color)
        {
            // This is the same marker that ColorToString writes for Color.Empty, so the two
            // methods round-trip an empty color.
            if (color == StringPool.ReadString(24254))
                return Color.Empty;

            try
            {
                // Color.FromName also returns a value for unknown names, but that value is not a
                // known color. Only names like "Red" are returned here; anything else falls
                // through to hex parsing.
                Color resultAsKnown = Color.FromName(color);
                if (resultAsKnown.IsKnownColor)
                    return resultAsKnown;
            }
            catch (ArgumentException)
            { }
            
            // The only numeric form accepted is "#AARRGGBB", nine characters long. A six-digit
            // "#FF0000" has seven characters and gives Black.
            if (color.Length != 9)
                return Color.Black;

            if (color[0] != '#')
                return Color.Black;
            
            int a, r, g, b;
            try
            {
                // Each pair is read as hex, for example "#80FF0000" gives a=128, r=255, g=0 and
                // b=0. Two hex digits cannot exceed 255, so FromArgb receives valid components.
                a = int.Parse(color.Substring(1, 2), NumberStyles.AllowHexSpecifier);
                r = int.Parse(color.Substring(3, 2), NumberStyles.AllowHexSpecifier);
                g = int.Parse(color.Substring(5, 2), NumberStyles.AllowHexSpecifier);
                b = int.Parse(color.Substring(7, 2), NumberStyles.AllowHexSpecifier);
            }
            catch
            {
                return Color.Black;
            }

            return Color.FromArgb(a, r, g, b);
        }

        public static string ColorToString(Color c)
        {
            if (c.IsEmpty)
                return StringPool.ReadString(24254);

            // Named colors are written by name, which ParseColor resolves through FromName on the
            // way back.
            if (c.IsNamedColor)
                return c.Name;

            // Unnamed colors are written as uppercase "#AARRGGBB"; for example,
            // FromArgb(128,255,0,0) gives "#80FF0000", which ParseColor reads back.
            string result = "#" + c.A.ToString("X2") + c.R.ToString("X2") +
                c.G.ToString("X2") + c.B.ToString("X2");

            return result;
        }

        internal static Unit ParseUnit(string val)
        {
            try
            {
                return new Unit(val);
            }
            catch
            {
                // Any text the Unit constructor rejects becomes Unit.Empty instead of an
                // exception.
                return Unit.Empty;
            }
        }

        /// <summary>
        /// Converts a Unit value to its string representation.
        /// </summary>
        internal static string UnitToString(Unit val)
        {
            return val.ToString();
        }

        internal static FontUnit ParseFontUnit(string text)
        {
            FontUnit result;
            FontUnitConverter c = new FontUnitConverter();

            try
            {
                // The text is converted with the invariant culture, matching FontUnitToString, and
                // a failure gives FontUnit.Empty.
                result = (FontUnit)c.ConvertFromInvariantString(text);
            }
            catch
            {
                result = FontUnit.Empty;
            }

            return result;
        }

        internal static string FontUnitToString(FontUnit u)
        {
            FontUnitConverter c = new FontUnitConverter();
            return c.ConvertToInvariantString(u);
        }

        internal static string[] ParseFontNames(string text)
        {
            FontNamesConverter c = new FontNamesConverter();
            string[] result;

            try
            {
                result = (string[])c.ConvertFromInvariantString(text);
            }
            catch
            {
                // Unparseable text returns null, not an empty array, so callers must check for
                // null.
                result = null;
            }

            return result;
        }

        internal static string FontNamesToString(string[] names)
        {
            FontNamesConverter c = new FontNamesConverter();
            return c.ConvertToInvariantString(names);
        }
        #endregion

        #region Complex datatypes
        public static Stream HexStringToStream(string text)
        {
            // Two hex characters make one byte, and an odd trailing character is dropped; for
            // example, "0AFF" gives the bytes 0x0A and 0xFF. Non-hex pairs throw FormatException.
            int streamLen = text.Length / 2;
            byte[] binData = new byte[streamLen];
            for (int p = 0; p < streamLen; p++)
            {
                string data = text.Substring(p * 2, 2);
                binData[p] = byte.Parse(data, NumberStyles.HexNumber);
            }
            
            // The stream starts at position 0 over the decoded bytes.
            return new MemoryStream(binData);
        }

        public static string MemoryStreamToHexString(MemoryStream ms)
        {
            int msLength = (int) ms.Length;            
            // The capacity holds two hex digits per byte, so the builder need not grow.
            StringBuilder imageText = new StringBuilder(2*msLength + 1);
            // ToArray copies exactly the bytes the stream holds, so the loop stops at Length.
            byte[] buff = ms.ToArray();

            for (uint p = 0; p < msLength; p++)
            {
                // Each byte becomes two uppercase hex digits, the inverse of HexStringToStream.
                imageText.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}", buff[p]);
            }

            return imageText.ToString();
        }

        public static Stream Base64ToStream(string text)
        {
            // Passing false makes the stream read-only. Invalid Base64 throws FormatException from
            // Convert.
            return new MemoryStream(Convert.FromBase64String(text), false);
        }

        public static string StreamToBase64(Stream stream)
        {
            int len = (int)stream.Length;
            byte[] buffer = new byte[len];

            // Rewinds first, so the whole stream is encoded whatever its position was, and the
            // position ends at the last byte read. The stream must support Seek and Length.
            stream.Seek(0, SeekOrigin.Begin);
            int offset = 0;
            int read;
            // The loop is needed because Read may return fewer bytes than requested. If the stream
            // ends early, the rest of the buffer stays zero and is still encoded.
            while (offset < len && (read = stream.Read(buffer, offset, len - offset)) > 0)
                offset += read;

            return Convert.ToBase64String(buffer, 0, buffer.Length);
        }

        public static string ObjectToString(object value)
        {
            // A null value throws NullReferenceException.
            return value.ToString();
        }

        public static object ParseEnum(Type type, string valueString)
        {
            if (type == null || String.IsNullOrEmpty(valueString))
                return null;
                
            try
            {
                // The match is case-sensitive. Enum.Parse also takes numeric text and
                // comma-separated names, and only an ArgumentException moves on to the fallbacks
                // below.
                return Enum.Parse(type, valueString, false);
            }
            catch (ArgumentException)
            {
                try
                {
                    // This fallback compares the number with each defined value. Unboxing to int
                    // throws for enums with another underlying type; the catch below swallows that
                    // and moves on to the next fallback.
                    int intVal = ParseInt32(valueString);
                    foreach (object eVal in Enum.GetValues(type))
                    {
                        if ((int)eVal == intVal)
                            return Enum.Parse(type, Enum.GetName(type, intVal), false);
                    }
                }
                catch (Exception)
                { }

                // This fallback keeps the text from its first ASCII capital letter onward; for
                // example, "myValue" becomes "Value". Text with no capital is kept whole.
                int index = 0;
                for (int i = 0; i < valueString.Length; i++)
                {
                    if ((valueString[i] >= 'A') && (valueString[i] <= 'Z'))
                    {
                        index = i;
                        break;
                    }
                }
                string word = valueString.Substring(index);

                if (Enum.IsDefined(type, word))
                    return Enum.Parse(type, word, false);

                if (Enum.IsDefined(type, word))
                    return Enum.Parse(type, word, false);

                // Text that matches through none of these steps gives null.
                return null;
            }
        }
        #endregion
    }
}
