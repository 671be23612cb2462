/*
 * Shared geometry helpers: value conversion to and from XML and a tagged binary format, plus point
 * math in degrees (polar step, inverse, side test) and radians (rotation). ValueToXml and the
 * two-argument XmlToValue pair up through the Type and DataType attributes, and each binary
 * restore must read in the order its save wrote.
 */
using System;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Collections.Generic;


namespace IxvoTran.Vsx
{
	static class GeometryUtils
	{
		// Two values are considered equal if their
		// difference is less than epsilon
		public const double epsilon = 0.00000001;

		// Millimeters in one inch
		public const double inch = 25.4;

		// The system-defined resolution
		public const double dpi = 96;

		// PostScript resolution
		public const double ps = 72;

		public static double ToDegrees(double rad)
		{
			return rad * 180 / Math.PI;
		}

		public static double ToRad(double deg)
		{
			return deg * Math.PI / 180;
		}

		// Converts values that are part of an xml file
		public static Object XmlToValue(XmlNode node)
		{
			// A Type attribute other than DES or Content yields an expression result; otherwise
			// text that parses as a double becomes a double, and anything else stays a string.
			if (node == null)
				return null;

			XmlAttribute kind = node.Attributes["Type"];
			if (kind != null)
			{
				if (kind.Value != "DES" && kind.Value != "Content")
					return SerializableEvalResult.FromXml(node);
			}

			double val;
			if (double.TryParse(
				node.InnerText,
				NumberStyles.Any,
				CultureInfo.InvariantCulture,
				out val))
				return val;

			return node.InnerText;
		}

		public static XmlElement AddChildElement(
			XmlElement parent,
			string name)
		{
			// Creates the element in the parent's own document, which AppendChild requires, and
			// returns it.
			XmlElement child = parent.OwnerDocument.CreateElement(name);
			XmlNode newChild = parent.AppendChild(child);
			return child;
		}

		public static XmlElement AddChildElement(
			XmlElement parent,
			string name,
			string innerText)
		{
			XmlElement child = parent.OwnerDocument.CreateElement(name);
			child.InnerText = innerText;
			XmlNode newChild = parent.AppendChild(child);

			return child;
		}

		public static void ValueToXml(XmlElement parent, string name, Object value)
		{
			XmlElement node = AddChildElement(parent, name);

			// Expressions store the expression in Type and the calculated value as text; other
			// kinds record DataType so XmlToValue(parent, name) can restore the type.
			if (value is SerializableEvalResult)
			{
				SerializableEvalResult des = (SerializableEvalResult)value;
				node.SetAttribute("Type", des.Expression);
				node.InnerText = des.CalculatedValue;
			}
			else if (value is int)
			{
				node.SetAttribute("DataType", "Integer");
				node.InnerText = Convert.ToString((int)value, CultureInfo.InvariantCulture);
			}
			else if (value is bool)
			{
				node.SetAttribute("DataType", "Boolean");
				node.InnerText = Convert.ToString((bool)value, CultureInfo.InvariantCulture);
			}
			else if (value is double)
			{
				node.SetAttribute("DataType", "Double");
				node.InnerText = Convert.ToString((double)value, CultureInfo.InvariantCulture);
			}
			else if (value is string)
			{
				node.SetAttribute("DataType", "Content");
				node.InnerText = (string)value;
			}
			else
				node.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static object XmlToValue(XmlElement parent, string name)
		{
			XmlNode node = parent.SelectSingleNode(name);
			XmlAttribute kind = node.Attributes["Type"];

			if (kind != null)
				return SerializableEvalResult.FromXml(node);
			else
			{
				string valstr = node.InnerText;
				XmlAttribute datatype = node.Attributes["DataType"];
				if (datatype != null)
				{
					switch (datatype.Value)
					{
						case "Integer":
							return Convert.ToInt32(valstr, CultureInfo.InvariantCulture);
						case "Boolean":
							return Convert.ToBoolean(valstr, CultureInfo.InvariantCulture);
						case "Double":
							return Convert.ToDouble(valstr, CultureInfo.InvariantCulture);
						case "Content":
							return valstr;
					}
				}

				// An unrecognized or missing DataType falls back to the raw text, with empty text
				// read as null.
				if (!string.IsNullOrEmpty(valstr))
					return valstr;

				return null;
			}
		}

		public static void BinarySave(BinaryWriter writer, Object value)
		{
			// Tags: 0 null or unsupported type, 1 expression, 2 int, 3 bool, 4 double, 5 string.
			// An expression writes its two strings, each with its own presence byte.
			if (value == null)
				writer.Write((byte)0);
			else if (value is SerializableEvalResult)
			{
				SerializableEvalResult des = (SerializableEvalResult)value;

				writer.Write((byte)1);
				BinarySave(writer, des.Expression);
				BinarySave(writer, des.CalculatedValue);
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
				writer.Write((byte)0);
		}

		/// <summary>
		/// Reads the tag byte, then the payload; the overload taking a kind lets a caller that
		/// already read the tag continue.
		/// </summary>
		public static Object BinaryRestore(BinaryReader reader)
		{
			byte kind = reader.ReadByte();
			return BinaryRestore(reader, kind);
		}

		public static Object BinaryRestore(BinaryReader reader, byte kind)
		{
			switch (kind)
			{
				case 0:
					return null;
				case 1:
					{
						string expression = BinaryReadString(reader);
						string calculatedValue = BinaryReadString(reader);

						SerializableEvalResult des =
							new SerializableEvalResult(expression);
						des.CalculatedValue = calculatedValue;

						return des;
					}
				case 2:
					return reader.ReadInt32();
				case 3:
					return reader.ReadBoolean();
				case 4:
					return reader.ReadDouble();
				case 5:
					return reader.ReadString();
			}

			// Unknown tags return null without consuming more bytes.
			return null;
		}

		public static void BinarySave(BinaryWriter writer, string s)
		{
			// A presence byte of 1 precedes the string so null survives the round trip;
			// BinaryReadString reads it back.
			if (s == null)
				writer.Write((byte)0);
			else
			{
				writer.Write((byte)1);
				writer.Write(s);
			}
		}

		public static string BinaryReadString(BinaryReader reader)
		{
			byte kind = reader.ReadByte();
			// Any byte other than 1 means null.
			if (kind == 1)
				return reader.ReadString();

			return null;
		}

		public static void BinarySave(BinaryWriter writer, int? i)
		{
			// Same presence-byte scheme as strings, read back by BinaryRestoreNullableInt32.
			if (i == null)
				writer.Write((byte)0);
			else
			{
				writer.Write((byte)1);
				writer.Write(i.Value);
			}
		}

		public static int? BinaryRestoreNullableInt32(BinaryReader reader)
		{
			byte kind = reader.ReadByte();
			if (kind == 1)
				return reader.ReadInt32();

			return null;
		}

		public static object RawValue(object obj)
		{
			// Expression results become their native value; other objects pass through unchanged.
			if (obj is SerializableEvalResult)
				return ((SerializableEvalResult)obj).ToNative();

			return obj;
		}

		// Point and vector operations
		//////////////////////////////

		// Polar coordinates conversion
		public static void AngleDistance(
			Point c,
			double angle,
			double distance,
			ref Point r)
		{
			// A near-zero distance returns the centre itself.
			if (Math.Abs(distance) < epsilon)
			{
				r = c;
				return;
			}

			// Angle is in degrees and Y is subtracted, so c=(0,0), angle 90, distance 10 gives r
			// of about (0,-10).
			r.X = c.X + Math.Cos(angle * Math.PI / 180) * distance;
			r.Y = c.Y - Math.Sin(angle * Math.PI / 180) * distance;
		}

		public static void Inverse(
			Point u,
			Point v,
			ref double angle,
			ref double distance)
		{
			// Coincident points give angle 0 and distance 0.
			if (Math.Abs(u.X - v.X) < epsilon
				&& Math.Abs(u.Y - v.Y) < epsilon)
			{
				angle = 0;
				distance = 0;

				return;
			}

			double deltaX = v.X - u.X;
			double deltaY = v.Y - u.Y;

			distance = Math.Sqrt(Math.Pow(deltaX, 2) + Math.Pow(deltaY, 2));
			// Uses -deltaY to match AngleDistance; atan covers only -90..90, so a negative deltaX
			// adds 180. Example: u=(0,0), v=(-1,0) gives 0+180=180; v=(0,-5) divides by zero to
			// +infinity, giving 90.
			angle = Math.Atan((-deltaY) / deltaX) * 180 / Math.PI;

			if (deltaX < 0)
				angle = angle + 180;
		}

		// Whether W lies to the left or the right of UV vector
		public static int SideOf(Point u, Point v, Point w)
		{
			double aux1 = v.X - u.X;
			double aux2 = w.X - u.X;
			double aux3 = v.Y - u.Y;
			double aux4 = w.Y - u.Y;
			double det = aux1 * aux4 - aux3 * aux2;

			// Collinear points (det 0) count as -1, the same as the other side.
			if (det > 0)
				return 1;

			return -1;
		}

		// Rotates [points] around [c] by [angle]
		public static void Rotate(IList<Point> points, Point c, double angle)
		{
			// Angle here is in radians, unlike AngleDistance.
			if (angle == 0)
				return;

			foreach (Point p in points)
			{
				double x = Math.Cos(angle) * (p.X - c.X) - Math.Sin(angle) * (p.Y - c.Y) + c.X;
				double y = Math.Sin(angle) * (p.X - c.X) + Math.Cos(angle) * (p.Y - c.Y) + c.Y;
				// Assigning through the foreach variable compiles only because Point is a class,
				// so each list element is changed in place.
				p.X = x;
				p.Y = y;
			}
		}
	}
}
