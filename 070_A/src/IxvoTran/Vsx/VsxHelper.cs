/*
 * Shared helpers for stored values and plane geometry. A stored value is a KFM, an int, a bool, a
 * double, a string or null. Paired WriteValue and ReadValue methods carry it either through an XML
 * child element marked by attributes or through a binary stream led by a one-byte kind, and
 * ParseValue reads values from a source XML node. The geometry helpers convert angles, move
 * between points and polar offsets on a plane where y grows downward, test orientation, and rotate
 * point lists in place.
 */
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
    internal static class VsxHelper
    {
        /// <summary>
        /// Tolerance below which distances and coordinate differences count as zero in the geometry
        /// helpers.
        /// </summary>
        public const double Epsilon = 1E-08;

        public const double MillimetersPerInch = 25.4;

        public const double PixelsPerInch = 96;

        public const double PointsPerInch = 72;

        public static double RadiansToDegrees(double radians)
        {
            return radians * 180 / Math.PI;
        }

        public static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        /// <summary>
        /// A null node gives null. A node with a UCM.U(309) attribute becomes a KFM through KFM.YE,
        /// unless that attribute equals one of two specific values. In that case, as with no
        /// attribute, the text is returned as a double if it parses and otherwise as a string.
        /// </summary>
        public static object ParseValue(XmlNode node)
        {
            if (node == null)
            {
                return null;
            }
            XmlAttribute xmlAttribute = node.Attributes[UCM.U(309)];
            if (xmlAttribute != null)
            {
                if (!(xmlAttribute.Value == UCM.U(312)))
                {
                    if (!(xmlAttribute.Value == UCM.U(3976)))
                    {
                        return KFM.YE(node);
                    }
                }
            }
            double value;
            // Uses InnerText, so escaped markup in the text is read as the actual characters. NumberStyles.Any
            // also accepts thousands separators, so "1,000" gives 1000.
            if (double.TryParse(node.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return node.InnerText;
        }

        /// <summary>
        /// Appends the new element after the parent's existing children and returns it so the
        /// caller can fill it.
        /// </summary>
        public static XmlElement AppendElement(XmlElement parent, string name)
        {
            XmlElement xmlElement = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(xmlElement);
            return xmlElement;
        }

        public static XmlElement AppendElement(XmlElement parent, string name, string text)
        {
            XmlElement xmlElement = parent.OwnerDocument.CreateElement(name);
            xmlElement.InnerText = text;
            parent.AppendChild(xmlElement);
            return xmlElement;
        }

        /// <summary>
        /// Always appends exactly one child with the given name. A KFM keeps its expression in the
        /// UCM.U(309) attribute and its calculated value as text. An int, bool, double or string
        /// gets a UCM.U(227) type attribute plus invariant-culture text. Any other value, null
        /// included, becomes untyped text, and Convert.ToString turns null into an empty string.
        /// </summary>
        public static void WriteValue(XmlElement parent, string name, object value)
        {
            XmlElement xmlElement = VsxHelper.AppendElement(parent, name);
            if (value is KFM)
            {
                KFM kFM = (KFM)value;
                xmlElement.SetAttribute(UCM.U(309), kFM.Expression);
                xmlElement.InnerText = kFM.CalculatedValue;
                return;
            }
            if (value is int)
            {
                xmlElement.SetAttribute(UCM.U(227), UCM.U(3983));
                xmlElement.InnerText = Convert.ToString((int)value, CultureInfo.InvariantCulture);
                return;
            }
            if (value is bool)
            {
                xmlElement.SetAttribute(UCM.U(227), UCM.U(3986));
                // Convert.ToString writes True or False, which Convert.ToBoolean in ReadValue
                // accepts.
                xmlElement.InnerText = Convert.ToString((bool)value, CultureInfo.InvariantCulture);
                return;
            }
            if (value is double)
            {
                xmlElement.SetAttribute(UCM.U(227), UCM.U(3989));
                xmlElement.InnerText = Convert.ToString((double)value, CultureInfo.InvariantCulture);
                return;
            }
            if (value is string)
            {
                xmlElement.SetAttribute(UCM.U(227), UCM.U(3992));
                xmlElement.InnerText = (string)value;
                return;
            }
            xmlElement.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reverses the XmlElement WriteValue and expects the named child to exist, as that method
        /// always creates it. The UCM.U(309) attribute takes precedence over any type attribute,
        /// and a type tag outside the four known ones falls through to the untyped case.
        /// </summary>
        public static object ReadValue(XmlElement parent, string name)
        {
            XmlNode xmlNode = parent.SelectSingleNode(name);
            XmlAttribute xmlAttribute = xmlNode.Attributes[UCM.U(309)];
            if (xmlAttribute != null)
            {
                return KFM.YE(xmlNode);
            }
            string innerText = xmlNode.InnerText;
            XmlAttribute typeAttribute = xmlNode.Attributes[UCM.U(227)];
            if (typeAttribute != null)
            {
                string type = typeAttribute.Value;
                if (type != null)
                {
                    if (type == UCM.U(3983))
                    {
                        return Convert.ToInt32(innerText, CultureInfo.InvariantCulture);
                    }
                    if (type == UCM.U(3986))
                    {
                        return Convert.ToBoolean(innerText, CultureInfo.InvariantCulture);
                    }
                    if (type == UCM.U(3989))
                    {
                        return Convert.ToDouble(innerText, CultureInfo.InvariantCulture);
                    }
                    if (type == UCM.U(3992))
                    {
                        return innerText;
                    }
                }
            }
            // Untyped text comes back as a string, and empty untyped text as null. A null written
            // by WriteValue therefore reads back as null, while an empty string, which carries a
            // type tag, reads back as an empty string.
            if (!string.IsNullOrEmpty(innerText))
            {
                return innerText;
            }
            return null;
        }

        /// <summary>
        /// Writes a kind byte followed by the payload: 0 for null, 1 for a KFM as two nullable
        /// strings, 2 for int, 3 for bool, 4 for double and 5 for a length-prefixed string. Any
        /// other type is written as kind 0 and so reads back as null.
        /// </summary>
        public static void WriteValue(BinaryWriter writer, object value)
        {
            if (value == null)
            {
                writer.Write((byte)0);
                return;
            }
            if (value is KFM)
            {
                KFM kFM = (KFM)value;
                writer.Write((byte)1);
                VsxHelper.WriteNullableString(writer, kFM.Expression);
                VsxHelper.WriteNullableString(writer, kFM.CalculatedValue);
                return;
            }
            if (value is int)
            {
                writer.Write((byte)2);
                writer.Write((int)value);
                return;
            }
            if (value is bool)
            {
                writer.Write((byte)3);
                writer.Write((bool)value);
                return;
            }
            if (value is double)
            {
                writer.Write((byte)4);
                writer.Write((double)value);
                return;
            }
            if (value is string)
            {
                writer.Write((byte)5);
                writer.Write((string)value);
                return;
            }
            writer.Write((byte)0);
        }

        public static object ReadValue(BinaryReader reader)
        {
            byte kind = reader.ReadByte();
            return VsxHelper.ReadValue(reader, kind);
        }

        /// <summary>
        /// Takes the kind as an argument, so it can read a payload whose kind byte was already
        /// consumed. An unknown kind returns null without reading further.
        /// </summary>
        public static object ReadValue(BinaryReader reader, byte kind)
        {
            switch (kind)
            {
                case 0:
                    return null;

                case 1:
                    {
                        string expression = VsxHelper.ReadNullableString(reader);
                        string calculatedValue = VsxHelper.ReadNullableString(reader);
                        KFM kFM = new KFM(expression);
                        // The calculated value comes from the stream and is set after
                        // construction, replacing whatever the constructor left there.
                        kFM.CalculatedValue = calculatedValue;
                        return kFM;
                    }
                case 2:
                    return reader.ReadInt32();

                case 3:
                    return reader.ReadBoolean();

                case 4:
                    return reader.ReadDouble();

                case 5:
                    return reader.ReadString();

                default:
                    return null;
            }
        }

        /// <summary>
        /// A presence byte of 1 or 0 comes first, so null and an empty string stay distinct.
        /// </summary>
        public static void WriteNullableString(BinaryWriter writer, string value)
        {
            if (value == null)
            {
                writer.Write((byte)0);
                return;
            }
            writer.Write((byte)1);
            writer.Write(value);
        }

        /// <summary>
        /// Any presence byte other than 1 means null, and nothing more is consumed.
        /// </summary>
        public static string ReadNullableString(BinaryReader reader)
        {
            if (reader.ReadByte() == 1)
            {
                return reader.ReadString();
            }
            return null;
        }

        public static void WriteNullableInt(BinaryWriter writer, int? value)
        {
            if (!value.HasValue)
            {
                writer.Write((byte)0);
                return;
            }
            writer.Write((byte)1);
            writer.Write(value.Value);
        }

        public static int? ReadNullableInt(BinaryReader reader)
        {
            if (reader.ReadByte() == 1)
            {
                return new int?(reader.ReadInt32());
            }
            return null;
        }

        /// <summary>
        /// Only a KFM is converted, through its W; every other value is returned unchanged.
        /// </summary>
        public static object ResolveValue(object value)
        {
            if (value is KFM)
            {
                return ((KFM)value).W();
            }
            return value;
        }

        /// <summary>
        /// The angle is in degrees and runs counterclockwise on a y-down plane, since the sine term
        /// is subtracted. Example: origin (0,0), angle 90 and distance 10 give about (0, -10). A
        /// distance below Epsilon replaces result with origin itself.
        /// </summary>
        public static void GetPointAt(Point origin, double angle, double distance, ref Point result)
        {
            if (Math.Abs(distance) < VsxHelper.Epsilon)
            {
                result = origin;
                return;
            }
            result.X = origin.X + Math.Cos(angle * Math.PI / 180) * distance;
            result.Y = origin.Y - Math.Sin(angle * Math.PI / 180) * distance;
        }

        /// <summary>
        /// Inverse of GetPointAt, in degrees with y growing downward. Example: from (0,0) to (-1,1)
        /// gives dx -1 and dy 1; atan(1) is 45, plus 180 for the negative dx, so the angle is 225
        /// and the distance about 1.414. Coincident points give 0 and 0.
        /// </summary>
        public static void GetAngleAndDistance(Point from, Point to, ref double angle, ref double distance)
        {
            if (Math.Abs(from.X - to.X) < VsxHelper.Epsilon && Math.Abs(from.Y - to.Y) < VsxHelper.Epsilon)
            {
                angle = 0;
                distance = 0;
                return;
            }
            double dx = to.X - from.X;
            double dy = to.Y - from.Y;
            distance = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
            // When dx is exactly zero, the double division yields infinity and an angle of 90 or
            // -90, so results lie in [-90, 270).
            angle = Math.Atan(-dy / dx) * 180 / Math.PI;
            if (dx < 0)
            {
                angle += 180;
            }
        }

        /// <summary>
        /// Uses the sign of the cross product of the two offsets from origin: 1 when it is
        /// positive, otherwise -1, so collinear points give -1.
        /// </summary>
        public static int GetOrientation(Point origin, Point first, Point second)
        {
            double firstDx = first.X - origin.X;
            double secondDx = second.X - origin.X;
            double firstDy = first.Y - origin.Y;
            double secondDy = second.Y - origin.Y;
            if (firstDx * secondDy > firstDy * secondDx)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// The angle is in radians here, unlike the degree-based helpers. The standard rotation
        /// about center is written into each point's own X and Y, so the caller's Point objects
        /// change. Example: (1,0) rotated about (0,0) by π/2 becomes about (0,1).
        /// </summary>
        public static void RotatePoints(IList<Point> points, Point center, double angle)
        {
            if (angle == 0)
            {
                return;
            }
            foreach (Point current in points)
            {
                double x = Math.Cos(angle) * (current.X - center.X) - Math.Sin(angle) * (current.Y - center.Y) + center.X;
                double y = Math.Sin(angle) * (current.X - center.X) + Math.Cos(angle) * (current.Y - center.Y) + center.Y;
                // Both new coordinates are computed before either is stored, because y still needs
                // the old X.
                current.X = x;
                current.Y = y;
            }
        }
    }
}
