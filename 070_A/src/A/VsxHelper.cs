/*
 * Shared helpers for style and geometry values: unit constants, angle conversion, a codec for
 * untyped values, and small point operations. A raw value is null, a KFP formula, or a boxed int,
 * bool, double or string. WriteValue and ReadValue encode it as XML (a name attribute for
 * formulas, a type attribute otherwise) or as binary (a kind byte, then the payload). ParseValue
 * reads the imported form, which has only a name attribute and text.
 */
using IxvoTran.Vsx;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
namespace A
{
	internal static class VsxHelper
	{
		/// <summary>
		/// Same tolerance as the literal used in OffsetPoint and GetAngleAndDistance.
		/// </summary>
		public const double Epsilon = 1E-08;
		public const double MillimetersPerInch = 25.4;
		public const double PixelsPerInch = 96.0;
		public const double PointsPerInch = 72.0;
		public static double RadiansToDegrees(double radians)
		{
			return radians * 180.0 / Math.PI;
		}
		public static double DegreesToRadians(double degrees)
		{
			return degrees * Math.PI / 180.0;
		}
		/// <summary>
		/// A name attribute other than THEMEVAL or CALCULATED marks a formula, which goes to
		/// KFP.WN. Otherwise, text that parses invariantly becomes a double (with NumberStyles.Any,
		/// "1,000" gives 1000), and anything else is returned as the raw string.
		/// </summary>
		public static object ParseValue(XmlNode node)
		{
			if (node == null)
			{
				return null;
			}
			XmlAttribute xmlAttribute = node.Attributes["name"];
			if (xmlAttribute != null)
			{
				string value = xmlAttribute.Value;
				if (value != "THEMEVAL" && value != "CALCULATED")
				{
					return KFP.WN(node);
				}
			}
			double num;
			if (double.TryParse(node.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
			{
				return num;
			}
			return node.InnerText;
		}
		public static XmlElement AppendElement(XmlElement parent, string name)
		{
			XmlElement xmlElement = parent.OwnerDocument.CreateElement(name);
			XmlNode xmlNode = parent.AppendChild(xmlElement);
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
		/// Formulas keep their expression in the name attribute and their calculated value as text.
		/// Typed primitives get a type attribute so ReadValue can restore the exact type. Anything
		/// else, null included, is written as untyped text; null gives an empty element.
		/// </summary>
		public static void WriteValue(XmlElement parent, string name, object value)
		{
			XmlElement xmlElement = VsxHelper.AppendElement(parent, name);
			if (value is KFP)
			{
				KFP kFP = (KFP)value;
				xmlElement.SetAttribute("name", kFP.Expression);
				xmlElement.InnerText = kFP.CalculatedValue;
				return;
			}
			if (value is int)
			{
				xmlElement.SetAttribute("type", "int");
				xmlElement.InnerText = Convert.ToString((int)value, CultureInfo.InvariantCulture);
				return;
			}
			if (value is bool)
			{
				xmlElement.SetAttribute("type", "bool");
				xmlElement.InnerText = Convert.ToString((bool)value, CultureInfo.InvariantCulture);
				return;
			}
			if (value is double)
			{
				xmlElement.SetAttribute("type", "double");
				xmlElement.InnerText = Convert.ToString((double)value, CultureInfo.InvariantCulture);
				return;
			}
			if (value is string)
			{
				xmlElement.SetAttribute("type", "string");
				xmlElement.InnerText = (string)value;
				return;
			}
			xmlElement.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Mirror of WriteValue: a name attribute means a formula, and a known type attribute
		/// converts the text back. Otherwise, non-empty text returns as a string and empty text as
		/// null.
		/// </summary>
		public static object ReadValue(XmlElement parent, string name)
		{
			XmlNode xmlNode = parent.SelectSingleNode(name);
			if (xmlNode.Attributes["name"] != null)
			{
				return KFP.WN(xmlNode);
			}
			string innerText = xmlNode.InnerText;
			XmlAttribute xmlAttribute = xmlNode.Attributes["type"];
			if (xmlAttribute != null)
			{
				string value = xmlAttribute.Value;
				if (value == "int")
				{
					return Convert.ToInt32(innerText, CultureInfo.InvariantCulture);
				}
				if (value == "bool")
				{
					return Convert.ToBoolean(innerText, CultureInfo.InvariantCulture);
				}
				if (value == "double")
				{
					return Convert.ToDouble(innerText, CultureInfo.InvariantCulture);
				}
				if (value == "string")
				{
					return innerText;
				}
			}
			if (!string.IsNullOrEmpty(innerText))
			{
				return innerText;
			}
			return null;
		}
		/// <summary>
		/// Kind bytes are 0 for null, 1 for a formula (two optional strings), 2 int, 3 bool, 4
		/// double and 5 string; ReadValue(reader, kind) must use the same numbers.
		/// </summary>
		public static void WriteValue(BinaryWriter writer, object value)
		{
			if (value == null)
			{
				writer.Write((byte)0);
				return;
			}
			if (value is KFP)
			{
				KFP kFP = (KFP)value;
				writer.Write((byte)1);
				VsxHelper.WriteOptionalString(writer, kFP.Expression);
				VsxHelper.WriteOptionalString(writer, kFP.CalculatedValue);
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
			// Values of any other type get kind 0 and therefore read back as null.
			writer.Write((byte)0);
		}
		public static object ReadValue(BinaryReader reader)
		{
			byte b = reader.ReadByte();
			return VsxHelper.ReadValue(reader, b);
		}
		/// <summary>
		/// Lets a caller that has already read the kind byte decode the payload. Unknown kinds
		/// return null and read nothing more.
		/// </summary>
		public static object ReadValue(BinaryReader reader, byte kind)
		{
			switch (kind)
			{
			case 0:
				return null;
			case 1:
			{
				string expression = VsxHelper.ReadOptionalString(reader);
				string calculatedValue = VsxHelper.ReadOptionalString(reader);
				return new KFP(expression)
				{
					CalculatedValue = calculatedValue
				};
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
		/// A presence byte of 1 precedes the string so that null survives a round trip;
		/// ReadOptionalString treats any other byte as absent.
		/// </summary>
		public static void WriteOptionalString(BinaryWriter writer, string value)
		{
			if (value == null)
			{
				writer.Write((byte)0);
				return;
			}
			writer.Write((byte)1);
			writer.Write(value);
		}
		public static string ReadOptionalString(BinaryReader reader)
		{
			byte b = reader.ReadByte();
			if (b == 1)
			{
				return reader.ReadString();
			}
			return null;
		}
		public static void WriteOptionalInt(BinaryWriter writer, int? value)
		{
			if (!value.HasValue)
			{
				writer.Write((byte)0);
				return;
			}
			writer.Write((byte)1);
			writer.Write(value.Value);
		}
		public static int? ReadOptionalInt(BinaryReader reader)
		{
			byte b = reader.ReadByte();
			if (b == 1)
			{
				return new int?(reader.ReadInt32());
			}
			return null;
		}
		public static object ResolveValue(object value)
		{
			if (value is KFP)
			{
				return ((KFP)value).J();
			}
			return value;
		}
		/// <summary>
		/// Moves distance along an angle in degrees, subtracting the sine from Y, so 90 degrees and
		/// distance 10 from (0,0) gives about (0,-10). Because Point is mutated in place elsewhere,
		/// it is a reference type: a near-zero distance makes result the origin object itself,
		/// while otherwise result's existing object is overwritten.
		/// </summary>
		public static void OffsetPoint(Point origin, double angle, double distance, ref Point result)
		{
			if (Math.Abs(distance) < 1E-08)
			{
				result = origin;
				return;
			}
			result.X = origin.X + Math.Cos(angle * Math.PI / 180.0) * distance;
			result.Y = origin.Y - Math.Sin(angle * Math.PI / 180.0) * distance;
		}
		/// <summary>
		/// Inverse of OffsetPoint. The angle is Atan(-dy/dx) in degrees, plus 180 when dx is
		/// negative; for example, (0,0) to (-1,-1) gives -45 + 180 = 135 with distance √2. When dx
		/// is zero, the division yields ±infinity and the result is ±90.
		/// </summary>
		public static void GetAngleAndDistance(Point from, Point to, ref double angle, ref double distance)
		{
			if (Math.Abs(from.X - to.X) < 1E-08 && Math.Abs(from.Y - to.Y) < 1E-08)
			{
				angle = 0.0;
				distance = 0.0;
				return;
			}
			double num = to.X - from.X;
			double num2 = to.Y - from.Y;
			distance = Math.Sqrt(Math.Pow(num, 2.0) + Math.Pow(num2, 2.0));
			angle = Math.Atan(-num2 / num) * 180.0 / Math.PI;
			if (num < 0.0)
			{
				angle += 180.0;
			}
		}
		/// <summary>
		/// Compares the cross terms of both points relative to origin: 1 when x1·y2 exceeds y1·x2,
		/// otherwise -1, so collinear points give -1. For example, first (1,0) and second (0,1)
		/// around (0,0) give 1.
		/// </summary>
		public static int GetSide(Point origin, Point first, Point second)
		{
			double x = first.X - origin.X;
			double x2 = second.X - origin.X;
			double num = first.Y - origin.Y;
			double num2 = second.Y - origin.Y;
			double num3 = x * num2;
			double num4 = num * x2;
			if (!(num3 > num4))
			{
				return -1;
			}
			return 1;
		}
		/// <summary>
		/// Rotates each point about center by angle in radians, in place. For example, (1,0)
		/// rotated by π/2 around (0,0) becomes about (0,1); an angle of exactly 0 leaves the list
		/// untouched.
		/// </summary>
		public static void RotatePoints(IList<Point> points, Point center, double angle)
		{
			if (angle == 0.0)
			{
				return;
			}
			foreach (Point current in points)
			{
				double x = Math.Cos(angle) * (current.X - center.X) - Math.Sin(angle) * (current.Y - center.Y) + center.X;
				double y = Math.Sin(angle) * (current.X - center.X) + Math.Cos(angle) * (current.Y - center.Y) + center.Y;
				current.X = x;
				current.Y = y;
			}
		}
	}
}
