using IxvoTran.Charting.Serialization;
using IxvoTran.Drawing;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using HatchBrush = IxvoTran.Drawing.HatchBrush;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
using Color = System.Drawing.Color;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Provides member and static methods for serializing and deserializing
	/// charts in XmlDocument format.
	/// </summary>
	public sealed partial class XmlSerializationContext : SerializationContext
	{
		private XmlDocument document;
		private BinaryFormatter formatter;
		private int classVersion = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlSerializationContext"/> class.
		/// </summary>
		public XmlSerializationContext(Chart chart, int fileVersion, XmlDocument document)
			: base(chart, fileVersion)
		{
			this.document = document;
			formatter = new BinaryFormatter();
			formatter.Binder = new ChartTypeBinder();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlSerializationContext"/> class.
		/// </summary>
		public XmlSerializationContext(Chart chart, XmlDocument document)
			: this(chart, Chart.CurrentVersion, document)
		{
		}

		#region Document serialization

		/// <summary>
		/// Adds a new child element to a specified XML element.
		/// </summary>
		/// <param name="elementName">The name of the element.</param>
		/// <param name="parentNode">Parent node.</param>
		/// <returns>The newly created child element.</returns>
		public XmlElement AddChildElement(string elementName, XmlNode parentNode)
		{
			XmlElement element = document.CreateElement(elementName);
			parentNode.AppendChild(element);
			return element;
		}

		/// <summary>
		/// Adds a new child element to a specified XML element.
		/// </summary>
		/// <param name="elementName">The name of the element.</param>
		/// <param name="parentNode">Parent node.</param>
		/// <param name="innerText">The inner Text of the created element.</param>
		/// <returns>The newly created child element.</returns>
		public XmlElement AddChildElement(string elementName, XmlNode parentNode, string innerText)
		{
			XmlElement element = AddChildElement(elementName, parentNode);
			element.InnerText = innerText;
			return element;
		}

		/// <summary>
		/// Writes a string value to the XML stream.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XML element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The XML element created to store the value.</returns>
		public XmlElement WriteString(string value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, value);
		}

		/// <summary>
		/// Writes a boolean value to the XML stream.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XML element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The XML element created to store the value.</returns>
		public XmlElement WriteBool(bool value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Convert.ToString(value));
		}

		/// <summary>
		/// Writes an integer value to the XML stream.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XML element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The XML element created to store the value.</returns>
		public XmlElement WriteInt(int value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Convert.ToString(value));
		}

		/// <summary>
		/// Writes a long value to the XML stream.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XML element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The XML element created to store the value.</returns>
		public XmlElement WriteLong(long value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Convert.ToString(value));
		}

		/// <summary>
		/// Writes a float value to the XML stream.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XML element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The XML element created to store the value.</returns>
		public XmlElement WriteFloat(float value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConvert.ToString(value));
		}

		/// <summary>
		/// Writes a SizeF value to the XML stream.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XML element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The XML element created to store the value.</returns>
		public XmlElement WriteSizeF(SizeF value, string elementName, XmlElement parentElement)
		{
			string strValue = XmlConvert.ToString(value.Width) + ", " + XmlConvert.ToString(value.Height);
			return AddChildElement(elementName, parentElement, strValue);
		}

		/// <summary>
		/// Writes a double value to the XML stream.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XML element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The XML element created to store the value.</returns>
		public XmlElement WriteDouble(double value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConvert.ToString(value));
		}

		/// <summary>
		/// Writes a PointF value to an XML element.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the PointF value.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WritePointF(PointF value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, PointToString(value));
		}

		private string PointToString(PointF point)
		{
			return XmlConvert.ToString(point.X) + ", " + XmlConvert.ToString(point.Y);
		}

		/// <summary>
		/// Writes a Brush value to an XML element.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the brush.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WriteBrush(Brush brush, string elementName, XmlElement parentElement)
		{
			// check object for null
			if (brush == null)
				return null;

			// create element
			XmlElement element = AddChildElement(elementName, parentElement);

			// detect the brush type
			if (brush is SolidBrush)
			{
				SolidBrush solidBrush = brush as SolidBrush;

				element.SetAttribute("brushType", "SolidBrush");

				// save data
				WriteColor(solidBrush.Color, "color", element);
			}
			else if (brush is LinearGradientBrush)
			{
				LinearGradientBrush linearBrush = brush as LinearGradientBrush;

				element.SetAttribute("brushType", "LinearGradientBrush");

				WriteFloat(linearBrush.Angle, "angle", element);
				
				if (linearBrush.Blend != null)
				{
					XmlElement blendElement = AddChildElement("blend", element);
					XmlElement blendPositionsElement = WriteFloatArray(linearBrush.Blend.Positions, "positions", "position", blendElement);
					XmlElement blendElementsElement = WriteFloatArray(linearBrush.Blend.Factors, "factors", "factor", blendElement);
				}

				WriteColor(linearBrush.LinearColors[0], "color1", element);
				WriteColor(linearBrush.LinearColors[1], "color2", element);

				if (linearBrush.InterpolationColors != null)
				{
					XmlElement blendElement = AddChildElement("colorBlend", element);
					WriteFloatArray(linearBrush.InterpolationColors.Positions, "positions", "position", blendElement);
					WriteColorArray(linearBrush.InterpolationColors.Colors, "colors", "color", blendElement);
				}
			}
			else if (brush is HatchBrush)
			{
				HatchBrush hatchBrush = brush as HatchBrush;

				element.SetAttribute("brushType", "HatchBrush");

				WriteColor(hatchBrush.ForegroundColor, "foregroundColor", element);
				WriteColor(hatchBrush.BackgroundColor, "backgroundColor", element);
				XmlElement hatchStyleElement = WriteEnum(hatchBrush.HatchStyle, "hatchStyle", element);
			}
			else if (brush is PathGradientBrush)
			{
				PathGradientBrush pgBrush = brush as PathGradientBrush;

				element.SetAttribute("brushType", "PathGradientBrush");

				XmlElement centerPointElement = WritePointF(pgBrush.CenterPoint, "centerPoint", element);
				XmlElement centerColorElement = WriteColor(pgBrush.CenterColor, "centerColor", element);
				XmlElement surroundColorElement = WriteColor(pgBrush.SurroundingColor, "surroundColor", element);

				if (pgBrush.InterpolationColors != null)
				{
					XmlElement blendElement = AddChildElement("blend", element);
					XmlElement icPositionsElement = WriteFloatArray(pgBrush.InterpolationColors.Positions, "positions", "position", blendElement);
					XmlElement icColorsElement = WriteColorArray(pgBrush.InterpolationColors.Colors, "colors", "color", blendElement);
				}
			}

			// return created XmlElement
			return element;
		}

		/// <summary>
		/// Writes a float array to an XML element.
		/// </summary>
		/// <param name="array">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the array.</param>
		/// <param name="subElementName">Name of the XML sub-elements that will store the float values.</param>
		/// <param name="parentElement">Parent XmlElement.</param>
		/// <returns>The created XmlElement.</returns>
		public XmlElement WriteFloatArray(float[] array, string elementName, string subElementName, XmlElement parentElement)
		{
			// check object for null
			if (array == null)
				return null;

			// create element
			XmlElement element = AddChildElement(elementName, parentElement);

			// save data
			foreach (float val in array)
				WriteFloat(val, subElementName, element);

			// return created XmlElement
			return element;
		}

		/// <summary>
		/// Writes a Color array to an XML elemet.
		/// </summary>
		/// <param name="array">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the array.</param>
		/// <param name="subElementName">Name of the XML sub-elements that will store the Color values.</param>
		/// <param name="parentElement">Parent XmlElement.</param>
		/// <returns>The created XmlElement.</returns>
		public XmlElement WriteColorArray(System.Drawing.Color[] array, string elementName, string subElementName, XmlElement parentElement)
		{
			// check object for null
			if (array == null)
				return null;

			// create element
			XmlElement element = AddChildElement(elementName, parentElement);

			// save data
			foreach (System.Drawing.Color val in array)
				WriteColor(val, subElementName, element);

			// return created XmlElement
			return element;
		}

		/// <summary>
		/// Writes a Pen value to an XML element.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the pen.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WritePen(IxvoTran.Drawing.Pen pen, string elementName, XmlElement parentElement)
		{
			// check object for null
			if (pen == null)
				return null;

			// create element
			XmlElement element = AddChildElement(elementName, parentElement);

			// save data
			XmlElement brushElement = WriteBrush(pen.Brush, "brush", element);
			WriteColor(pen.Color, "color", element);
			WriteFloatArray(pen.CompoundArray, "compoundArray", "value", element);
			WriteFloat(pen.DashOffset, "dashOffset", element);
			WriteFloatArray(pen.DashPattern, "dashPattern", "value", element);
			XmlElement dshStyleElement = WriteEnum(pen.DashStyle, "dashStyle", element);
			XmlElement lineJoinElement = WriteEnum(pen.LineJoin, "lineJoin", element);
			WriteFloat(pen.MiterLimit, "miterLimit", element);
			WriteFloat(pen.Width, "width", element);

			// return created XmlElement
			return element;
		}

		/// <summary>
		/// Writes a DateTime value to an XML element.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the DateTime.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WriteDateTime(DateTime value, string elementName, XmlElement parentElement)
		{
			// create element
			XmlElement element = AddChildElement(elementName, parentElement);

			// save data
			XmlElement yearElement = WriteInt(value.Year, "year", element);
			XmlElement monthElement = WriteInt(value.Month, "month", element);
			XmlElement dayElement = WriteInt(value.Day, "day", element);
			XmlElement hourElement = WriteInt(value.Hour, "hour", element);
			XmlElement minuteElement = WriteInt(value.Minute, "minute", element);
			XmlElement secondElement = WriteInt(value.Second, "second", element);
			XmlElement millisecondElement = WriteInt(value.Millisecond, "millisecond", element);

			// return created XmlElement
			return element;
		}

		internal XmlElement WriteMargins(Margins value, string elementName, XmlElement parentElement)
		{
			if (value == null)
				return null;

			XmlElement element = AddChildElement(elementName, parentElement);

			// save data
			WriteFloat(value.Bottom, "bottom", element);
			XmlElement leftElement = WriteFloat(value.Left, "left", element);
			XmlElement rightElement = WriteFloat(value.Right, "right", element);
			XmlElement topElement = WriteFloat(value.Top, "top", element);

			// return created XmlElement
			return element;
		}

		/// <summary>
		/// Writes a Font value to an XML element.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the Font.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WriteFont(System.Drawing.Font font, string elementName, XmlElement parentElement)
		{
			// check object for null
			if (font == null)
				return null;

			// create element
			XmlElement element = AddChildElement(elementName, parentElement);

			// save data
			XmlElement nameElement = WriteString(font.Name, "name", element);
			XmlElement sizeElement = WriteFloat(font.Size, "size", element);
			XmlElement unitElement = WriteEnum(font.Unit, "unit", element);
			XmlElement boldElement = WriteBool(font.Bold, "bold", element);
			XmlElement italicElement = WriteBool(font.Italic, "italic", element);
			XmlElement underlineElement = WriteBool(font.Underline, "underline", element);
			XmlElement strikeoutElement = WriteBool(font.Strikeout, "strikeout", element);
			XmlElement gdiCharSetElement = WriteInt(font.GdiCharSet, "gdiCharSet", element);

			// return created XmlElement
			return element;
		}

		/// <summary>
		/// Writes an enumerable value into the XML stream.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XML element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The XML element created to store the value.</returns>
		public XmlElement WriteEnum(object value, string elementName, XmlElement parentElement)
		{
			return WriteInt((int)value, elementName, parentElement);
		}

		/// <summary>
		/// Writes a Stream value to an XML element.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the stream.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WriteStream(Stream stream, string elementName, XmlElement parentElement)
		{
			return WriteString(stream.ToBase64String(), elementName, parentElement);
		}

		/// <summary>
		/// Writes a Color value to an XML element.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the color.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WriteColor(System.Drawing.Color color, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, color.ToHexString());
		}

		/// <summary>
		/// Writes an object to an XML element.
		/// </summary>
		/// <param name="value">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the object.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WriteObject(object value, string elementName, XmlElement parentElement)
		{
			return WriteObject(value, elementName, parentElement, true);
		}

		/// <summary>
		/// Writes a value list.
		/// </summary>
		/// <param name="list">The value list to save.</param>
		/// <param name="elementName">Name of the XmlElement that will store the value list.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created to store the value list.</returns>
		/// <remarks>A value list contains any number of items of any type. An item of a value
		/// list may be nested in a value list itself.</remarks>
		public XmlElement WriteValueList(IList list, string elementName, XmlElement parentElement)
		{
			// check object for null
			if (list == null)
				return null;

			// create element
			XmlElement element = document.CreateElement(elementName);

			// save data
			int elementIndex = 1;
			foreach (object item in list)
			{
				WriteObject(item, "i" + elementIndex.ToString(), element);
				++elementIndex;
			}

			// return created XmlElement
			parentElement.AppendChild(element);

			return element;
		}

		/// <summary>
		/// Writes an IList value into the XML stream.
		/// </summary>
		/// <param name="list">The value to write.</param>
		/// <param name="elementName">Name of the XmlElement that will store the object.</param>
		/// <param name="parentElement">Parent for the created XmlElement element.</param>
		/// <returns>The XmlElement, created from the value.</returns>
		public XmlElement WriteIList(IList list, string elementName, XmlElement parentElement)
		{
			XmlElement element = document.CreateElement(elementName);

			if (list != null && list.IsValidList())
			{
				bool isDateTimeList = Chart.IsDateTimeList(list);
				int elementIndex = 1;
				foreach (object item in list)
				{
					int elementSubIndex = 1;
					IList valueList = item as IList;
					if (isDateTimeList)
					{
						XmlElement valueListElement = document.CreateElement("s" + elementIndex.ToString());
						foreach (DateTime val in valueList)
						{
							valueListElement.AppendChild(WriteDateTime(val, "value" + elementSubIndex.ToString(), valueListElement));
							++elementSubIndex;
						}
						element.AppendChild(valueListElement);
					}
					else
					{
						XmlElement valueListElement = document.CreateElement("o" + elementIndex.ToString());
						foreach (object val in valueList)
						{
							valueListElement.AppendChild(WriteObject(val, "value" + elementSubIndex.ToString(), valueListElement));
							++elementSubIndex;
						}
						element.AppendChild(valueListElement);
					}

					++elementIndex;
				}

				XmlNode ndChildElement = parentElement.AppendChild(element);

				return element;
			}

			return null;
		}

		#endregion

		#region Document deserialization

		/// <summary>
		/// Reads a string value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public string ReadString(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			if (element == null)
				return "";

			return element.InnerText;
		}

		/// <summary>
		/// Reads a boolean value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <param name="defaultValue">Default value to read if value is missing.</param>
		/// <returns>The value read from the XML element.</returns>
		public bool ReadBool(string elementName, XmlElement parentElement, bool defaultValue)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return defaultValue;

			// convert string to bool
			return Convert.ToBoolean(element.InnerText);
		}

		/// <summary>
		/// Reads a boolean value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public bool ReadBool(string elementName, XmlElement parentElement)
		{
			return ReadBool(elementName, parentElement, false);
		}

		/// <summary>
		/// Reads an int value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public int ReadInt(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return 0;

			// convert string to int
			return Convert.ToInt32(element.InnerText);
		}

		/// <summary>
		/// Reads a long value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public long ReadLong(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return 0;

			// convert string to long
			return Convert.ToInt64(element.InnerText);
		}

		/// <summary>
		/// Reads a float value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public float ReadFloat(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);
			if (element == null)
				return 0.0f;

			// convert string to float
			return XmlConvert.ToSingle(element.InnerText);
		}

		/// <summary>
		/// Reads a double value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public double ReadDouble(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return 0.0;

			// convert string to double
			return XmlConvert.ToDouble(element.InnerText);
		}

		/// <summary>
		/// Reads a SizeF value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public SizeF ReadSizeF(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;

			// check object for null
			if (element == null)
				return SizeF.Empty;

			// convert string to SizeF
			string[] coords = element.InnerText.Split(',');

			SizeF sizeValue = new SizeF();
			sizeValue.Width = XmlConvert.ToSingle(coords[0].Trim());
			sizeValue.Height = XmlConvert.ToSingle(coords[1].Trim());

			return sizeValue;
		}

		/// <summary>
		/// Reads a PointF value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public PointF ReadPointF(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;

			// check object for null
			if (element == null)
				return PointF.Empty;

			// convert string to PointF
			return ParsePointF(element.InnerText);
		}

		private PointF ParsePointF(string text)
		{
			string[] coords = text.Split(',');

			PointF pointValue = new PointF();
			pointValue.X = XmlConvert.ToSingle(coords[0].Trim());
			pointValue.Y = XmlConvert.ToSingle(coords[1].Trim());

			return pointValue;
		}

		/// <summary>
		/// Reads a Brush value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The Brush value read from the XML element.</returns>
		public IxvoTran.Drawing.Brush ReadBrush(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			Brush brush = null;

			switch (element.GetAttribute("brushType"))
			{
				case "SolidBrush":
					SolidBrush solidBrush = new SolidBrush(Color.Empty);	// create default brush

					solidBrush.Color = ReadColor("color", element);

					brush = solidBrush;
					break;
				case "LinearGradientBrush":
					LinearGradientBrush linearBrush = new LinearGradientBrush(Color.Empty, Color.Empty, 0); // create default brush

					// read data
					linearBrush.Angle = ReadFloat("angle", element);
				
					XmlElement blendElement = element.SelectSingleNode("blend") as XmlElement;
					if (blendElement != null)
					{
						float[] positions = ReadFloatArray("positions", "position", blendElement);
						float[] factors = ReadFloatArray("factors", "factor", blendElement);
						linearBrush.Blend = new Blend();
						linearBrush.Blend.Positions = positions;
						linearBrush.Blend.Factors = factors;
					}

					linearBrush.LinearColors[0] = ReadColor("color1", element);
					linearBrush.LinearColors[1] = ReadColor("color2", element);

					XmlElement colorBlendElement = element.SelectSingleNode("colorBlend") as XmlElement;
					if (colorBlendElement != null)
					{
						float[] positions = ReadFloatArray("positions", "position", colorBlendElement);
						System.Drawing.Color[] colors = ReadColorArray("colors", "color", colorBlendElement);
						linearBrush.InterpolationColors = new ColorBlend();
						linearBrush.InterpolationColors.Positions = positions;
						linearBrush.InterpolationColors.Colors = colors;
					}

					brush = linearBrush;
					break;
				case "HatchBrush":
					HatchBrush hatchBrush = new HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, Color.Empty);

					hatchBrush.ForegroundColor = ReadColor("foregroundColor", element);
					hatchBrush.BackgroundColor = ReadColor("backgroundColor", element);
					hatchBrush.HatchStyle = (System.Drawing.Drawing2D.HatchStyle)ReadEnum("hatchStyle", element);

					brush = hatchBrush;
					break;
				case "PathGradientBrush":
					PathGradientBrush pgBrush = new PathGradientBrush(Color.Empty, Color.Empty);

					pgBrush.CenterPoint = ReadPointF("centerPoint", element);
					pgBrush.CenterColor = ReadColor("centerColor", element);
					pgBrush.SurroundingColor = ReadColor("surroundColor", element);

					XmlElement icBlendElement = element.SelectSingleNode("blend") as XmlElement;
					if (icBlendElement != null)
					{
						float[] positions = ReadFloatArray("positions", "position", icBlendElement);
						System.Drawing.Color[] colors = ReadColorArray("colors", "color", icBlendElement);
						pgBrush.InterpolationColors = new ColorBlend();
						pgBrush.InterpolationColors.Positions = positions;
						pgBrush.InterpolationColors.Colors = colors;
					}

					brush = pgBrush;
					break;
			}

			return brush;
		}

		/// <summary>
		/// Reads a float array from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="subElementName">Name of the XML sub-elements whose value to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public float[] ReadFloatArray(string elementName, string subElementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			int i = 0;
			ArrayList subElementsList = element.Read(subElementName);
			float[] array = new float[subElementsList.Count];

			foreach (XmlElement subElement in subElementsList)
				array[i++] = XmlConvert.ToSingle(subElement.InnerText);

			return array;
		}

		/// <summary>
		/// Reads a Color array from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="subElementName">Name of the XML sub-elements whose value to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public System.Drawing.Color[] ReadColorArray(string elementName, string subElementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			int i = 0;
			ArrayList subElementsList = element.Read(subElementName);
			System.Drawing.Color[] array = new System.Drawing.Color[subElementsList.Count];

			foreach (XmlElement subElement in subElementsList)
				array[i++] = subElement.InnerText.ToColor();

			return array;
		}

		/// <summary>
		/// Reads a Pen value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The Pen value read from the XML element.</returns>
		public IxvoTran.Drawing.Pen ReadPen(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			// create default object
			IxvoTran.Drawing.Pen pen = new IxvoTran.Drawing.Pen(System.Drawing.Color.Empty);

			// read data
			pen.Brush = ReadBrush("brush", element);
			pen.Color = ReadColor("color", element);
			pen.CompoundArray = ReadFloatArray("compoundArray", "value", element);
			pen.DashOffset = ReadFloat("dashOffset", element);
			pen.DashPattern = ReadFloatArray("dashPattern", "value", element);
			pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)ReadEnum("dashStyle", element);
			pen.LineJoin = (System.Drawing.Drawing2D.LineJoin)ReadEnum("lineJoin", element);
			pen.MiterLimit = ReadFloat("miterLimit", element);
			pen.Width = ReadFloat("width", element);

			return pen;
		}

		/// <summary>
		/// Reads a DateTime value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The DateTime value read from the XML element.</returns>
		public DateTime ReadDateTime(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return DateTime.MinValue;

			return new DateTime(
				ReadInt("year", element),	
				ReadInt("month", element),	
				ReadInt("day", element),	
				ReadInt("hour", element),	
				ReadInt("minute", element),	
				ReadInt("second", element),	
				ReadInt("millisecond", element));
		}

		internal Margins ReadMargins(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			Margins value = new Margins();

			// read data
			value.Bottom = ReadFloat("bottom", element);
			value.Left = ReadFloat("left", element);
			value.Right = ReadFloat("right", element);
			value.Top = ReadFloat("top", element);

			return value;
		}

		/// <summary>
		/// Reads a Font value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The Font value read from the XML element.</returns>
		public System.Drawing.Font ReadFont(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			// read data
			string name = ReadString("name", element);
			float size = ReadFloat("size", element);
			System.Drawing.GraphicsUnit unit = (System.Drawing.GraphicsUnit)ReadEnum("unit", element);
			bool bold = ReadBool("bold", element);
			bool italic = ReadBool("italic", element);
			bool underline = ReadBool("underline", element);
			bool strikeout = ReadBool("strikeout", element);
			int gdiCharSet = ReadInt("gdiCharSet", element);

			System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
			if (bold)
				fontStyle |= System.Drawing.FontStyle.Bold;
			if (italic)
				fontStyle |= System.Drawing.FontStyle.Italic;
			if (underline)
				fontStyle |= System.Drawing.FontStyle.Underline;
			if (strikeout)
				fontStyle |= System.Drawing.FontStyle.Strikeout;

			// create object
			return new System.Drawing.Font(name, size, fontStyle, unit, (byte)gdiCharSet);
		}

		/// <summary>
		/// Reads an enumerable from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The enumerable read from the XML element.</returns>
		public object ReadEnum(string elementName, XmlElement parentElement)
		{
			return ReadInt(elementName, parentElement);
		}

		/// <summary>
		/// Reads a Stream value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The Stream value read from the XML element.</returns>
		public Stream ReadStream(string elementName, XmlElement parentElement)
		{
			return ReadString(elementName, parentElement).FromBase64String();
		}

		/// <summary>
		/// Reads a Color value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The Color value read from the XML element.</returns>
		public System.Drawing.Color ReadColor(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return System.Drawing.Color.Black;

			// convert string to Color
			return element.InnerText.ToColor();
		}

		/// <summary>
		/// Reads an object from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The object read from the XML element.</returns>
		public object ReadObject(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			int objectType = 0;
			if (element.HasAttribute("type"))
				objectType = XmlConvert.ToInt32(element.GetAttribute("type"));

			// binary serialization
			if (objectType == 0)
			{
				try
				{
					Stream stream = ReadStream(elementName, parentElement);
					if (stream.Length > 0)
						return formatter.Deserialize(stream);
				}
				catch
				{
					// ignore
				}

				// type converter usage
				string typeAndData = ReadString(elementName, parentElement);
				string[] typeDataParts = typeAndData.Split(new char[] { ':' }, 2, StringSplitOptions.None);

				AppDomain domain = AppDomain.CurrentDomain;
				Assembly[] assemblies = domain.GetAssemblies();
				Type type = null;
				foreach (Assembly assembly in assemblies)
				{
					type = assembly.GetType(typeDataParts[0], false);
					if (type != null)
						break;
				}

				if (type != null)
				{
					TypeConverter converter = TypeDescriptor.GetConverter(type);
					if (converter != null)
					{
						if (converter.CanConvertFrom(typeof(string)))
							return converter.ConvertFrom(typeDataParts[1]);
					}
				}
			}

			// direct conversion
			if (objectType == 1)
				return ReadString(elementName, parentElement);
			if (objectType == 2)
				return ReadBool(elementName, parentElement);
			if (objectType == 3)
				return ReadDouble(elementName, parentElement);
			if (objectType == 4)
				return ReadInt(elementName, parentElement);
			if (objectType == 5)
				return ReadLong(elementName, parentElement);
			if (objectType == 6)
				return ReadFloat(elementName, parentElement);

			// cannot create the object
			return null;
		}

		/// <summary>
		/// Reads a value list from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value list read from the XML element.</returns>
		/// <remarks>A value list contains any number of items of any type. An item of a value
		/// list may be nested in a value list itself.</remarks>
		public ArrayList ReadValueList(string elementName, XmlElement parentElement)
		{
			// search for a node containing the searched value
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			ArrayList arrayList = new ArrayList();
			foreach (XmlElement itemElement in element.ChildNodes)
				arrayList.Add(ReadObject(itemElement.Name, element));

			return arrayList;
		}

		/// <summary>
		/// Reads an IList value from the XML stream.
		/// </summary>
		/// <param name="elementName">Name of the XML element to read.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <returns>The value read from the XML element.</returns>
		public ArrayList ReadIList(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.ReadNode(elementName);

			// check object for null
			if (element == null)
				return null;

			ArrayList list = new ArrayList();

			foreach (XmlElement item in element.ChildNodes)
			{
				ArrayList valueList = new ArrayList();

				foreach(XmlElement val in item.ChildNodes)
				{
					if(item.Name.Contains("s"))
						valueList.Add(ReadDateTime(val.Name, item));
					else
						valueList.Add(ReadObject(val.Name, item));
				}

				list.Add(valueList);
			}

			return list;
		}

		#endregion

		internal bool IsEmptyBrush(Brush brush)
		{
			if (brush == null)
				return false;

			if (!(brush is SolidBrush))
				return false;

			SolidBrush solidBrush = brush as SolidBrush;
			if (solidBrush.Color.IsEmpty)
				return true;

			return false;
		}

		#region Properties

		/// <summary>
		/// Gets on which class version this serialization context operates.
		/// </summary>
		public int ClassVersion
		{
			get { return classVersion; }
		}

		#endregion



		#region Properties

		/// <summary>
		/// Gets the XmlDocument in which operations are performed.
		/// </summary>
		public XmlDocument XmlDocument
		{
			get { return document; }
		}

		#endregion
	}
}
