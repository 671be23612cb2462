/*
 * Helpers for angle and unit conversion, point geometry, and storing loosely typed values
 * (StencilExpression, int, bool, double, string, null) in XML or binary form. Writers and readers
 * come in pairs that share a tag attribute or tag byte. ReadValue(XmlNode) reads untagged nodes by
 * trying a number and otherwise keeping the text. MovePoint and GetAngleAndDistance use degrees
 * with Y growing downward, while Rotate takes radians.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.IO;
using IxvoTran.Vsx;

namespace A
{
	internal static class Utilities
	{
		// Fields

		public const double Epsilon = 1E-08;

		/// <summary>
		/// Unit conversion factors, each given per inch.
		/// </summary>
		public const double MillimetersPerInch = 25.4;

		public const double PixelsPerInch = 96.0;

		public const double PointsPerInch = 72.0;

		// Methods

		public static double ToDegrees(double radians)
		{
			// Example: Math.PI gives 180.
			return radians * 180.0 / Math.PI;
		}

		public static double ToRadians(double degrees)
		{
			return degrees * Math.PI / 180.0;
		}

		public static object ReadValue(XmlNode node)
		{
			// A missing node gives null. A "type" attribute other than the two excluded values
			// sends the node to StencilExpression.SQ.
			if (node == null)
			{
				return null;
			}
			XmlAttribute xmlAttribute = node.Attributes["type"];
			if (xmlAttribute != null)
			{
				if (xmlAttribute.Value != ELV.K(206))
				{
					if (xmlAttribute.Value != ELV.K(3217))
					{
						return StencilExpression.SQ(node);
					}
				}
			}
			double result;
			// NumberStyles.Any accepts thousands separators, so "1,000" gives 1000.0. Text like
			// "abc" is returned as is, and empty content returns an empty string rather than null.
			if (double.TryParse(node.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			return node.InnerText;
		}

		public static XmlElement AddElement(XmlElement element, string name)
		{
			// The element is created by the parent's owner document and appended as the last
			// child.
			XmlElement xmlElement = element.OwnerDocument.CreateElement(name);
			XmlNode newChild = element.AppendChild(xmlElement);
			return xmlElement;
		}

		public static XmlElement AddElement(XmlElement element, string name, string InnerText)
		{
			XmlElement xmlElement = element.OwnerDocument.CreateElement(name);
			xmlElement.InnerText = InnerText;
			XmlNode newChild = element.AppendChild(xmlElement);
			return xmlElement;
		}

		/// <summary>
		/// An expression keeps its text in the "type" attribute and its calculated value as
		/// content. An int, bool, double or string gets a "t" tag and invariant-culture text.
		/// </summary>
		public static void WriteValue(XmlElement element, string name, object value)
		{
			XmlElement xmlElement = AddElement(element, name);
			if (value is StencilExpression)
			{
				StencilExpression stencilExpression = (StencilExpression)value;
				xmlElement.SetAttribute("type", stencilExpression.Expression);
				xmlElement.InnerText = stencilExpression.CalculatedValue;
				return;
			}
			if (value is int)
			{
				xmlElement.SetAttribute("t", ELV.K(3224));
				xmlElement.InnerText = Convert.ToString((int)value, CultureInfo.InvariantCulture);
				return;
			}
			if (value is bool)
			{
				xmlElement.SetAttribute("t", ELV.K(3227));
				xmlElement.InnerText = Convert.ToString((bool)value, CultureInfo.InvariantCulture);
				return;
			}
			if (value is double)
			{
				xmlElement.SetAttribute("t", ELV.K(3230));
				xmlElement.InnerText = Convert.ToString((double)value, CultureInfo.InvariantCulture);
				return;
			}
			if (value is string)
			{
				xmlElement.SetAttribute("t", ELV.K(3233));
				xmlElement.InnerText = (string)value;
				return;
			}
			// Untagged values, null included, are written as plain text. Null gives empty content,
			// which ReadValue(XmlElement, string) turns back into null.
			xmlElement.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static object ReadValue(XmlElement element, string name)
		{
			// The named child must exist, and any "type" attribute marks an expression, whatever
			// its value.
			XmlNode node = element.SelectSingleNode(name);
			if (node.Attributes["type"] != null)
			{
				return StencilExpression.SQ(node);
			}
			string text = node.InnerText;
			XmlAttribute xmlAttribute = node.Attributes["t"];
			if (xmlAttribute != null)
			{
				string valueType = xmlAttribute.Value;
				if (valueType == ELV.K(3224))
				{
					return Convert.ToInt32(text, CultureInfo.InvariantCulture);
				}
				if (valueType == ELV.K(3227))
				{
					return Convert.ToBoolean(text, CultureInfo.InvariantCulture);
				}
				if (valueType == ELV.K(3230))
				{
					return Convert.ToDouble(text, CultureInfo.InvariantCulture);
				}
				if (valueType == ELV.K(3233))
				{
					return text;
				}
			}
			// An unknown or missing "t" tag falls through to this check, so empty text becomes
			// null. A string that carries the string tag comes back even when empty.
			if (!string.IsNullOrEmpty(text))
			{
				return text;
			}
			return null;
		}

		/// <summary>
		/// One tag byte comes before each value: 0 null, 1 expression (two flagged strings), 2 int,
		/// 3 bool, 4 double, 5 string.
		/// </summary>
		public static void WriteValue(BinaryWriter writer, object valueOrExpression)
		{
			if (valueOrExpression == null)
			{
				writer.Write((byte)0);
				return;
			}
			if (valueOrExpression is StencilExpression)
			{
				StencilExpression stencilExpression = (StencilExpression)valueOrExpression;
				writer.Write((byte)1);
				WriteString(writer, stencilExpression.Expression);
				WriteString(writer, stencilExpression.CalculatedValue);
				return;
			}
			if (valueOrExpression is int)
			{
				writer.Write((byte)2);
				writer.Write((int)valueOrExpression);
				return;
			}
			if (valueOrExpression is bool)
			{
				writer.Write((byte)3);
				writer.Write((bool)valueOrExpression);
				return;
			}
			if (valueOrExpression is double)
			{
				writer.Write((byte)4);
				writer.Write((double)valueOrExpression);
				return;
			}
			if (valueOrExpression is string)
			{
				writer.Write((byte)5);
				writer.Write((string)valueOrExpression);
				return;
			}
			// Any other type is stored as tag 0 and reads back as null.
			writer.Write((byte)0);
		}

		public static object ReadValue(BinaryReader reader)
		{
			byte typeIndicator = reader.ReadByte();
			return ReadValue(reader, typeIndicator);
		}

		/// <summary>
		/// Taking the tag as a parameter lets a caller that has already read the byte decode the
		/// rest. An unknown tag returns null without reading further.
		/// </summary>
		public static object ReadValue(BinaryReader reader, byte typeIndicator)
		{
			switch (typeIndicator)
			{
			case 0:
				return null;
			case 1:
			{
				string expression = ReadString(reader);
				return new StencilExpression(expression)
				{
					CalculatedValue = ReadString(reader)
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
		/// The one-byte flag keeps null distinct from an empty string.
		/// </summary>
		public static void WriteString(BinaryWriter writer, string text)
		{
			if (text == null)
			{
				writer.Write(false);
			}
			else
			{
				writer.Write(true);
				writer.Write(text);
			}
		}

		public static string ReadString(BinaryReader reader)
		{
			byte flag = reader.ReadByte();
			// Any flag other than 1 means null.
			if (flag == 1)
			{
				return reader.ReadString();
			}
			return null;
		}

		public static void WriteNullableInt(BinaryWriter writer, int? number)
		{
			if (number.HasValue)
			{
				writer.Write(true);
				writer.Write(number.Value);
			}
			else
			{
				writer.Write(false);
			}
		}

		public static int? ReadNullableInt(BinaryReader reader)
		{
			if (reader.ReadByte() == 1)
			{
				return new int?(reader.ReadInt32());
			}
			return null;
		}

		public static object Evaluate(object exprOrValue)
		{
			if (exprOrValue is StencilExpression)
			{
				return ((StencilExpression)exprOrValue).I();
			}
			return exprOrValue;
		}

		/// <summary>
		/// The angle is in degrees and Y points down, so angle 90 at distance 10 from (0,0) gives
		/// about (0,-10). A distance under 1E-08 copies the source point.
		/// </summary>
		public static void MovePoint(Point sourcePoint, double angle, double distance, ref Point newPoint)
		{
			if (Math.Abs(distance) < 1E-08)
			{
				newPoint = sourcePoint;
				return;
			}
			newPoint.X = sourcePoint.X + Math.Cos(angle * Math.PI / 180.0) * distance;
			newPoint.Y = sourcePoint.Y - Math.Sin(angle * Math.PI / 180.0) * distance;
		}

		/// <summary>
		/// Returns the angle in degrees on MovePoint's convention. Points within 1E-08 on both axes
		/// give 0 and 0.
		/// </summary>
		public static void GetAngleAndDistance(Point p1, Point p2, ref double angle, ref double distance)
		{
			if (Math.Abs(p1.X - p2.X) < 1E-08)
			{
				if (Math.Abs(p1.Y - p2.Y) < 1E-08)
				{
					angle = 0.0;
					distance = 0.0;
					return;
				}
			}
			double dx = p2.X - p1.X;
			double dy = p2.Y - p1.Y;
			distance = Math.Sqrt(Math.Pow(dx, 2.0) + Math.Pow(dy, 2.0));
			// dy is negated because Y grows downward. When dx is 0, the division gives an
			// infinity, so a step of (0,-1) gives 90. Adding 180 for dx < 0 makes (-1,0) give 180,
			// so results lie between -90 and 270.
			angle = Math.Atan(-dy / dx) * 180.0 / Math.PI;
			if (dx < 0.0)
			{
				angle += 180.0;
			}
		}

		public static int GetSide(Point vectorStart, Point vectorEnd, Point testPoint)
		{
			double vectorDx = vectorEnd.X - vectorStart.X;
			double testDx = testPoint.X - vectorStart.X;
			double vectorDy = vectorEnd.Y - vectorStart.Y;
			double testDy = testPoint.Y - vectorStart.Y;
			// The result is the sign of the cross product: 1 when positive, -1 otherwise, so a
			// point on the line gives -1. For example, start (0,0), end (1,0) and test (0,1) give
			// 1*1 > 0*0, so the result is 1.
			if (!(vectorDx * testDy > vectorDy * testDx))
			{
				return -1;
			}
			return 1;
		}

		public static void Rotate(IList<Point> points, Point center, double radians)
		{
			if (radians == 0.0)
			{
				return;
			}
			foreach (Point item in points)
			{
				Point point = item;
				// This is the standard rotation about center: (1,0) about (0,0) by π/2 gives about
				// (0,1).
				double x = Math.Cos(radians) * (point.X - center.X) - Math.Sin(radians) * (point.Y - center.Y) + center.X;
				double y = Math.Sin(radians) * (point.X - center.X) + Math.Cos(radians) * (point.Y - center.Y) + center.Y;
				point.X = x;
				point.Y = y;
			}
		}
	}
}
