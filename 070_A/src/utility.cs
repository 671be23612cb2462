/*
 * Shared helpers for a model's values, geometry and resource text. Values are plain or Formula
 * objects. ParseXmlNode, WriteXmlValue and SelectXmlValue map them to and from XML elements, and
 * WriteValue with ReadValue do the same for a tagged binary stream, where each writer must be
 * paired with its reader in the same order. The geometry helpers work in screen-style coordinates
 * where Y grows downward and take degrees, except RotatePoints, which takes radians. XML attribute
 * names and values come from ResourceStrings, whose table is loaded once from an embedded resource
 * on first use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;
using System.IO;
using IxvoTran.Vsx;

internal static class ModelUtils
{
    /// <summary>
    /// Tolerance below which OffsetPoint treats a distance as zero and GetPolarCoordinates treats
    /// two points as the same point.
    /// </summary>
    public const double Epsilon = 1e-008;
    public const double MillimetersPerInch = 25.4;
    public const double DefaultDpi = 96.0;
    public const double PointsPerInch = 72.0;

    public static double RadiansToDegrees(double radians)
    => radians * 180.0 / Math.PI;

    public static double DegreesToRadians(double degrees)
    => degrees * Math.PI / 180.0;

    public static object ParseXmlNode(XmlNode node)
    {
        if (node == null)
            return null;

        // A formula is returned only when this attribute exists and its value matches neither of
        // the two excluded strings; otherwise the node falls through to number or text parsing.
        var attribute = node.Attributes[ResourceStrings.GetString(30499)];
        if (attribute != null)
        {
            if (attribute.Value != ResourceStrings.GetString(30497) && attribute.Value != ResourceStrings.GetString(30524))
                return Formula.FromXml(node);
        }

        double number;
        // NumberStyles.Any with the invariant culture accepts forms such as "1,000" (1000) or
        // "-3.5e2" (-350), so "3.5" comes back as a boxed double and "abc" comes back as the
        // string "abc".
        if (double.TryParse(node.InnerXml,
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out number))
        {
            return number;
        }

        return node.InnerText;
    }

    public static XmlElement AddChildElement(XmlElement parent, string name)
    {
        var element = parent.OwnerDocument.CreateElement(name);
        parent.AppendChild(element);

        return element;
    }

    public static XmlElement AddTextElement(XmlElement parent, string name, string text)
    {
        var element = parent.OwnerDocument.CreateElement(name);
        element.InnerText = text;
        parent.AppendChild(element);

        return element;
    }

    /// <summary>
    /// Formulas store their expression in an attribute and their calculated value as text. Int,
    /// bool, double and string values get a type attribute so that SelectXmlValue can convert them
    /// back. Any other type is written as invariant text with no type attribute.
    /// </summary>
    public static void WriteXmlValue(XmlElement parent, string name, object value)
    {
        var element = AddChildElement(parent, name);
        if (value is Formula)
        {
            var formula = (Formula)value;
            element.SetAttribute(ResourceStrings.GetString(30477), formula.Expression);
            element.InnerText = formula.CalculatedValue;
        }
        else
        {
            if (value is int)
            {
                element.SetAttribute(ResourceStrings.GetString(31519), ResourceStrings.GetString(31517));
                element.InnerText = Convert.ToString((int)value, CultureInfo.InvariantCulture);
            }
            else if (value is bool)
            {
                element.SetAttribute(ResourceStrings.GetString(31519), ResourceStrings.GetString(31507));
                element.InnerText = Convert.ToString((bool)value, CultureInfo.InvariantCulture);
            }
            else if (value is double)
            {
                element.SetAttribute(ResourceStrings.GetString(31519), ResourceStrings.GetString(31724));
                element.InnerText = Convert.ToString((double)value, CultureInfo.InvariantCulture);
            }
            else if (value is string)
            {
                element.SetAttribute(ResourceStrings.GetString(31519), ResourceStrings.GetString(31706));
                element.InnerText = (string)value;
            }
            else
            {
                element.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    public static object SelectXmlValue(XmlElement parent, string xpath)
    {
        var node = parent.SelectSingleNode(xpath);
        // A formula attribute takes priority over any type attribute.
        if (node.Attributes[ResourceStrings.GetString(31700)] != null)
            return Formula.FromXml(node);

        var text = node.InnerText;
        var typeAttribute = node.Attributes[ResourceStrings.GetString(32549)];
        if (typeAttribute != null)
        {
            var typeName = typeAttribute.Value;
            if (typeName == ResourceStrings.GetString(32571))
                return Convert.ToInt32(text, CultureInfo.InvariantCulture);
            if (typeName == ResourceStrings.GetString(32569))
                return Convert.ToBoolean(text, CultureInfo.InvariantCulture);
            if (typeName == ResourceStrings.GetString(32575))
                return Convert.ToDouble(text, CultureInfo.InvariantCulture);
            if (typeName == ResourceStrings.GetString(32573))
                return text;
        }

        // An untyped element with empty text yields null rather than an empty string.
        if (!string.IsNullOrEmpty(text))
            return text;

        return null;
    }

    /// <summary>
    /// Writes a one-byte tag (0 null, 1 Formula, 2 int, 3 bool, 4 double, 5 string) followed by the
    /// payload. Unsupported types are written as tag 0, so they read back as null.
    /// </summary>
    public static void WriteValue(BinaryWriter writer, object value)
    {
        if (value == null)
        {
            writer.Write((byte)0);
        }
        else if (value is Formula)
        {
            var formula = (Formula)value;
            writer.Write((byte)1);
            WriteNullableString(writer, formula.Expression);
            WriteNullableString(writer, formula.CalculatedValue);
        }
        else if (value is int)
        {
            writer.Write((byte)2);
            writer.Write((int)value);
        }
        else if (value is bool)
        {
            writer.Write((byte)3);
            writer.Write((bool)value);
        }
        else if (value is double)
        {
            writer.Write((byte)4);
            writer.Write((double)value);
        }
        else if (value is string)
        {
            writer.Write((byte)5);
            writer.Write((string)value);
        }
        else
        {
            writer.Write((byte)0);
        }
    }

    public static object ReadValue(BinaryReader reader)
    {
        var kind = reader.ReadByte();
        return ReadValueOfKind(reader, kind);
    }

    /// <summary>
    /// Split out so a caller that has already read the tag byte can decode the payload. An unknown
    /// tag returns null without reading anything further.
    /// </summary>
    public static object ReadValueOfKind(BinaryReader reader, byte kind)
    {
        switch (kind)
        {
            case 0: return null;
            case 1:
                {
                    var expression = ReadNullableString(reader);
                    var calculatedValue = ReadNullableString(reader);
                    return new Formula(expression) { CalculatedValue = calculatedValue };
                }
            case 2: return reader.ReadInt32();
            case 3: return reader.ReadBoolean();
            case 4: return reader.ReadDouble();
            case 5: return reader.ReadString();
        }

        return null;
    }

    /// <summary>
    /// A flag byte of 1 is followed by a length-prefixed string, and 0 stands for null.
    /// ReadNullableString treats any flag other than 1 as null.
    /// </summary>
    public static void WriteNullableString(BinaryWriter writer, string value)
    {
        if (value == null)
        {
            writer.Write((byte)0);
        }
        else
        {
            writer.Write((byte)1);
            writer.Write(value);
        }
    }

    public static string ReadNullableString(BinaryReader reader)
    {
        var flag = reader.ReadByte();
        if (flag == 1)
            return reader.ReadString();

        return null;
    }

    public static void WriteNullableInt(BinaryWriter writer, int? value)
    {
        if (!value.HasValue)
        {
            writer.Write((byte)0);
        }
        else
        {
            writer.Write((byte)1);
            writer.Write((int)value.Value);
        }
    }

    public static int? ReadNullableInt(BinaryReader reader)
    {
        var flag = reader.ReadByte();
        if (flag == 1)
            return reader.ReadInt32();

        return null;
    }

    /// <summary>
    /// Formulas are cloned so the caller gets an independent copy, while every other value is
    /// returned unchanged.
    /// </summary>
    public static object ResolveValue(object value)
    {
        if (value is Formula)
            return ((Formula)value).Clone();

        return value;
    }

    /// <summary>
    /// Angle is in degrees, measured counterclockwise with Y pointing down. For example, origin
    /// (0,0), angle 90 and distance 10 give about (0,-10). In the near-zero branch, result is made
    /// to refer to origin; otherwise the object that result already refers to is updated in place,
    /// so it must not be null.
    /// </summary>
    public static void OffsetPoint(Point origin, double angle, double distance, ref Point result)
    {
        if (Math.Abs(distance) < Epsilon)
        {
            result = origin;
        }
        else
        {
            result.X = origin.X + Math.Cos(angle * Math.PI / 180.0) * distance;
            result.Y = origin.Y - Math.Sin(angle * Math.PI / 180.0) * distance;
        }
    }

    /// <summary>
    /// This is the inverse of OffsetPoint. Points within Epsilon of each other give angle 0 and
    /// distance 0. An exactly vertical pair makes -dy/dx infinite, so Atan returns ±90. The +180
    /// for dx&lt;0 puts the angle in [-90, 270). For example, (0,0) to (-10,0) gives 180, and (0,0)
    /// to (10,10) gives -45.
    /// </summary>
    public static void GetPolarCoordinates(Point from, Point to, ref double angle, ref double distance)
    {
        if (Math.Abs(from.X - to.X) < Epsilon)
        {
            if (Math.Abs(from.Y - to.Y) < Epsilon)
            {
                angle = 0.0;
                distance = 0.0;
                return;
            }
        }

        var dx = to.X - from.X;
        var dy = to.Y - from.Y;
        distance = Math.Sqrt(Math.Pow(dx, 2.0) + Math.Pow(dy, 2.0));
        angle = Math.Atan(-dy / dx) * 180.0 / Math.PI;
        if (dx < 0)
            angle += 180;
    }

    /// <summary>
    /// Sign of the cross product of the two vectors from origin. Collinear points (product equal)
    /// return -1, the same as the opposite turn. For example, origin (0,0), first (1,0) and second
    /// (0,1) give 1*1 &gt; 0*0, which returns 1.
    /// </summary>
    public static int GetOrientation(Point origin, Point first, Point second)
    {
        var dx1 = first.X - origin.X;
        var dx2 = second.X - origin.X;
        var dy1 = first.Y - origin.Y;
        var dy2 = second.Y - origin.Y;
        if (!(dx1 * dy2 > dy1 * dx2))
            return -1;
        return 1;
    }

    /// <summary>
    /// Angle is in radians and the points are mutated in place. The Point instances are modified
    /// through the foreach variable, which the language allows only for reference types. For
    /// example, (1,0) about (0,0) by π/2 becomes about (0,1).
    /// </summary>
    public static void RotatePoints(IList<Point> points, Point center, double angle)
    {
        if (angle == 0)
            return;

        foreach (var point in points)
        {
            var x = Math.Cos(angle) * (point.X - center.X) -
                Math.Sin(angle) * (point.Y - center.Y) + center.X;
            var y = Math.Sin(angle) * (point.X - center.X) +
                Math.Cos(angle) * (point.Y - center.Y) + center.Y;

            point.X = x;
            point.Y = y;
        }
    }
}

internal sealed class ResourceStrings
{
    public static string GetString(int id)
    {
        return StringTable.Instance.Lookup(id);
    }

    public static string DecodeText(int key)
    {
        var chars = "ÔÄüô".ToCharArray();
        for (var index = chars.Length - 1; index >= 0; index--)
        {
            // Since >> binds tighter than ^, each character is XORed with (0x950 >> 4) and then
            // with key. The loop direction does not affect the result.
            chars[index] = (char)(chars[index] ^ 0x950 >> 4 ^ key);
        }
        return new string(chars);
    }

    private delegate string DecodeString(int key);
    private sealed class StringTable
    {
        /// <summary>
        /// Assigned before Instance in the static constructor because the instance constructor
        /// calls it. Reversing the order would invoke a null delegate.
        /// </summary>
        private static readonly DecodeString decoder;
        public static readonly StringTable Instance;
        private Dictionary<int, string> strings;
        static StringTable()
        {
            decoder = DecodeText;
            Instance = new StringTable();
        }
        private StringTable()
        {
            var stream = ResourceStreamHelper.ro(System.Reflection.Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(decoder(0)));
            var length = stream.Length;
            strings = new Dictionary<int, string>();
            using (var reader = new BinaryReader(stream))
            {
                while (stream.Position < length)
                    strings.Add((int)stream.Position + 8 ^ 29290, reader.ReadString());
            }
        }

        public string Lookup(int id)
        {
            // Throws KeyNotFoundException for an id not in the table.
            return strings[id];
        }
    }
}
