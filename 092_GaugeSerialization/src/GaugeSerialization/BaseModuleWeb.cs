/*
 * Converts colors, PointF, Size and Thickness values to and from their web text or JSON forms.
 * ColorStrings picks a parse path by the string's prefix: a leading "#", one of two pooled
 * prefixes, or otherwise a color name. It formats a color back through a pooled format string,
 * with alpha scaled to 0..1. The three JavaScriptConverter subclasses map their types to and from
 * dictionaries for JavaScriptSerializer. They read numbers with the invariant culture, so the
 * decimal separator does not depend on the server locale.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.Collections;
using System.Globalization;

using IxvoTran;
using IxvoTran.Gauges;
using IxvoTran.Common.WebForms;

namespace GaugeSerialization
{
    internal static class ColorStrings
    {
        public static Color ParseColor(string input)
        {
            // A null input throws here, before any branch is tried.
            if (input.IndexOf("#") == 0)
                return ColorTranslator.FromHtml(input);
            else if (input.ToLower().StartsWith(StringPool.GetString(3150)))
            {
                // Strips the pooled prefix and the closing parenthesis, then splits on commas;
                // this branch reads four parts, and fewer throws IndexOutOfRangeException.
                string[] values = input.ToLower().Replace(StringPool.GetString(3159), "").Replace(")", "").Split(',');
                // Each component is parsed as a float and truncated toward zero, so "12.9" gives
                // 12; Color.FromArgb throws ArgumentException for results outside 0..255.
                int r = (int)float.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture);
                int g = (int)float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
                int b = (int)float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture);

                // The alpha fraction is scaled and floored: "0.5" gives 127.5, then 127, so a
                // color formatted with A=128 is read back with A=127.
                return Color.FromArgb(int.Parse(Math.Floor(255 * float.Parse(values[3], System.Globalization.CultureInfo.InvariantCulture)).ToString()), r, g, b);
            }
            else if (input.ToLower().StartsWith(StringPool.GetString(3173)))
            {
                string[] values = input.ToLower().Replace(StringPool.GetString(3180), "").Replace(")", "").Split(',');
                int r = (int)float.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture);
                int g = (int)float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
                int b = (int)float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture);

                // This form supplies only three components, so the color is fully opaque.
                return Color.FromArgb(255, r, g, b);
            }
            // Any other input is treated as a color name.
            return Color.FromName(input);
        }

        public static string FormatColor(Color input)
        {
            // Alpha is written as a fraction rounded to one decimal with the invariant culture:
            // A=128 gives 0.50196, written as 0.5, and A=255 gives 1.
            return string.Format(StringPool.GetString(3189), input.R, input.G, input.B, Math.Round(input.A / 255.0f, 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    internal class PointFConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(PointF) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // A missing X or Y key throws KeyNotFoundException; Convert.ToSingle accepts whichever
            // numeric type the serializer produced for the JSON number.
            return new PointF()
            {
                X = Convert.ToSingle(dictionary["X"], CultureInfo.InvariantCulture),
                Y = Convert.ToSingle(dictionary["Y"], CultureInfo.InvariantCulture)
            };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            var dictionary = new Dictionary<string, object>();
            PointF point = (PointF)obj;
            // IsEmpty is emitted for the client, but Deserialize never reads it, because it
            // follows from X and Y.
            dictionary.Add("IsEmpty", point.IsEmpty);
            dictionary.Add("X", point.X);
            dictionary.Add("Y", point.Y);
            return dictionary;
        }
    }

    internal class SizeConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Size) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // Convert.ToInt32 rounds fractional input to the nearest even integer, so 10.5 becomes
            // 10 and 11.5 becomes 12.
            return new Size()
            {
                Width = Convert.ToInt32(dictionary["Width"], CultureInfo.InvariantCulture),
                Height = Convert.ToInt32(dictionary["Height"], CultureInfo.InvariantCulture),
            };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            var dictionary = new Dictionary<string, object>();

            Size size = (Size)obj;
            // As with PointF, IsEmpty is output only and is recomputed from Width and Height on
            // the way back.
            dictionary.Add("IsEmpty", size.IsEmpty);
            dictionary.Add("Width", size.Width);
            dictionary.Add("Height", size.Height);
            return dictionary;
        }
    }

    internal class ThicknessConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get { return new List<Type>(new Type[] { typeof(Thickness) }); }
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            // IsRelative is unboxed directly, so it must arrive as a JSON boolean; a string such
            // as "true" throws InvalidCastException.
            return new Thickness()
            {
                Left = Convert.ToSingle(dictionary["Left"], CultureInfo.InvariantCulture),
                Top = Convert.ToSingle(dictionary["Top"], CultureInfo.InvariantCulture),
                Right = Convert.ToSingle(dictionary["Right"], CultureInfo.InvariantCulture),
                Bottom = Convert.ToSingle(dictionary["Bottom"], CultureInfo.InvariantCulture),
                IsRelative = (bool)dictionary["IsRelative"]
            };
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            var dictionary = new Dictionary<string, object>();
            Thickness t = (Thickness)obj;
            dictionary.Add("Left", t.Left);
            dictionary.Add("Top", t.Top);
            dictionary.Add("Right", t.Right);
            dictionary.Add("Bottom", t.Bottom);
            dictionary.Add("IsRelative", t.IsRelative);
            return dictionary;
        }
    }
}
