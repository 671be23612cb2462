using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	public class XmlPersistContext
	{
		private const int TYPE_SERIALIZED = 0;
		private const int TYPE_STRING = 1;
		private const int TYPE_BOOL = 2;
		private const int TYPE_BYTE = 3;
		private const int TYPE_CHAR = 4;
		private const int TYPE_DECIMAL = 5;
		private const int TYPE_DOUBLE = 6;
		private const int TYPE_SHORT = 7;
		private const int TYPE_INT = 8;
		private const int TYPE_LONG = 9;
		private const int TYPE_SBYTE = 10;
		private const int TYPE_FLOAT = 11;
		private const int TYPE_USHORT = 12;
		private const int TYPE_UINT = 13;
		private const int TYPE_ULONG = 14;

		private XDocument document;
		private Hashtable brushes;
		private Hashtable fonts;
		private Hashtable images;
		private BinaryFormatter binFormatter;
		private bool includeUnalteredProperties;
		private int fileVersion;
		private bool inplaceResources;

	    public static int LatestFormat = 1;
		
		public XmlPersistContext(XDocument document, int fileVersion)
		{
			this.document = document;
			this.fileVersion = fileVersion;
			this.includeUnalteredProperties = true;
			brushes = new Hashtable();
			fonts = new Hashtable();
			images = new Hashtable();
			inplaceResources = false;

			binFormatter = new BinaryFormatter();
		}

		public XElement AddChildElement(String elementName, XContainer parentElement)
		{
			XElement element = new XElement(elementName);
			parentElement.Add(element);

			return element;
		}

		public XElement AddChildElement(String elementName, XContainer parentElement, String innerText)
		{
			XElement element = new XElement(elementName, innerText);
			parentElement.Add(element);

			return element;
		}

		public XElement WriteString(String stringValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, stringValue);
		}

		public XElement WriteBool(bool boolValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromBoolean(boolValue));
		}

		public XElement WriteChar(char charValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromChar(charValue));
		}

		public XElement WriteDecimal(decimal decimalValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromDecimal(decimalValue));
		}

		public XElement WriteByte(byte byteValue, String elementName, XElement parentElement)
		{
			return AddChildElement (elementName, parentElement, Converter.FromByte (byteValue));
		}

		public XElement WriteSByte(sbyte byteValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromSByte(byteValue));
		}

		public XElement WriteInt(int intValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromInt32(intValue));
		}

		public XElement WriteShort(short shortValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromInt16(shortValue));
		}

		public XElement WriteLong(long longValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromInt64(longValue));
		}

		public XElement WriteUInt(uint uintValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromUInt32(uintValue));
		}

		public XElement WriteUShort(ushort ushortValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromUInt16(ushortValue));
		}

		public XElement WriteULong(ulong ulongValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromUInt64(ulongValue));
		}

		public XElement WriteFloat(float floatValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromSingle(floatValue));
		}

		public XElement WriteDouble(double doubleValue, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromDouble(doubleValue));
		}

		public XElement WriteDouble(double? doubleValue, string elementName, XElement parentElement)
		{
			if (doubleValue == null)
				return AddChildElement(elementName, parentElement);

			return WriteDouble((double)doubleValue, elementName, parentElement);
		}

		public XElement WriteDoubleList(IList<double> list, String elementName, String subElementName, XElement parentElement)
		{
			if (list == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);
			foreach (double part in list)
				WriteDouble(part, subElementName, element);

			return element;
		}

		public XElement WriteSizeF(SizeF size, String elementName, XElement parentElement)
		{
			string serialized = Converter.FromSingle((float)size.Width) + "," + Converter.FromSingle((float)size.Height);
			return AddChildElement(elementName, parentElement, serialized);
		}

		public XElement WriteRectangleF(RectangleF rectangle, String elementName, XElement parentElement)
		{
			string serialized = Converter.FromSingle((float)rectangle.X) + "," + Converter.FromSingle((float)rectangle.Y) + "," +
				Converter.FromSingle((float)rectangle.Width) + "," + Converter.FromSingle((float)rectangle.Height);
			return AddChildElement(elementName, parentElement, serialized);
		}

		public XElement WriteThickness(Thickness thickness, string elementName, XElement parentElement)
		{
			string serialized = Converter.FromSingle((float)thickness.Left) + ";" + Converter.FromSingle((float)thickness.Top) + ";" +
				Converter.FromSingle((float)thickness.Right) + ";" + Converter.FromSingle((float)thickness.Bottom);

			return AddChildElement(elementName, parentElement, serialized);
		}

		public XElement WritePointF(PointF point, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, SerializePoint(point));
		}

		public XElement WritePointF(float x, float y, string elementName, XElement parentElement)
		{
			XElement element = AddChildElement(elementName, parentElement);

			element.Add(new XAttribute("x", Converter.FromSingle(x)));
			element.Add(new XAttribute("y", Converter.FromSingle(y)));

			return element;
		}

		private string SerializePoint(PointF point)
		{
			return Converter.FromSingle((float)point.X) + ", " + Converter.FromSingle((float)point.Y);
		}

		private string Serialize(IxvoTran.Charting.Point3D point)
		{
			return Converter.FromDouble(point.X) + ", " + Converter.FromDouble(point.Y) + ", " + Converter.FromDouble(point.Z);
		}
		   
		public XElement WriteBrush(IxvoTran.Drawing.Brush brush, String elementName, XElement parentElement)
		{
			if (brush == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);
			if (inplaceResources)
			{
				WriteBrushContent(element, brush);
				return element;
			}

			int index;
			if (brushes.Contains(brush))
				index = (int)brushes[brush];
			else
			{
				index = brushes.Count;
				brushes[brush] = index;
			}

			element.Add(new XAttribute("brushIndex", Converter.FromInt32(index)));

			return element;
		}

		public XElement WriteBrushList(IList<IxvoTran.Drawing.Brush> list, string elementName, string subElementName, XElement parentElement)
		{
			if (list == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);
			foreach (IxvoTran.Drawing.Brush part in list)
				WriteBrush(part, subElementName, element);

			return element;
		}

		internal void WriteBrushTable(XElement parentElement)
		{
			if (inplaceResources)
				return;

			XElement brushList = AddChildElement("BrushList", parentElement);
			
			foreach (IxvoTran.Drawing.Brush brush in brushes.Keys)
			{
				int actualIndex = (int)brushes[brush];

				XElement bh = AddChildElement("Brush", brushList);
				if (actualIndex >= 0)
					bh.Add(new XAttribute("index", Converter.FromInt32(actualIndex)));
					
				WriteBrushContent(bh, brush);
			}
		}

		internal void WriteBrushContent(XElement element, IxvoTran.Drawing.Brush brush)
		{
			if (brush is IxvoTran.Drawing.SolidBrush)
			{
				IxvoTran.Drawing.SolidBrush solid = brush as IxvoTran.Drawing.SolidBrush;
				element.Add(new XAttribute("type", "Solid"));
				WriteColor(solid.Color, "color", element);
			}
#if MAUI || XAMARIN
			// The MAUI brushes hold their gradients as color and position arrays: the first and
			// last color are the two linear colors, the arrays the color blend.
			else if (brush is IxvoTran.Drawing.LinearGradientBrush linear)
			{
				element.Add(new XAttribute("type", "Linear"));
				WriteFloat((float)linear.Angle, "angle", element);
				WriteColor(linear.Colors[0], "linearColor1", element);
				WriteColor(linear.Colors[linear.Colors.Length - 1], "linearColor2", element);

				if (linear.Positions != null)
				{
					XElement colorBlend = AddChildElement("ColorBlend", element);
					WriteFloatArray(Array.ConvertAll(linear.Positions, p => (float)p), "positions", "position", colorBlend);
					WriteColorArray(linear.Colors, "colors", "color", colorBlend);
				}
			}
#if MAUI
			else if (brush is IxvoTran.Drawing.HatchBrush hatch)
			{
				element.Add(new XAttribute("type", "Hatch"));
				WriteColor(hatch.ForegroundColor, "foregroundColor", element);
				WriteColor(hatch.BackgroundColor, "backgroundColor", element);
			}
#endif
			else if (brush is IxvoTran.Drawing.PathGradientBrush path)
			{
				element.Add(new XAttribute("type", "Path"));
				XElement colorBlend = AddChildElement("Blend", element);
				if (path.Positions != null)
					WriteFloatArray(Array.ConvertAll(path.Positions, p => (float)p), "positions", "position", colorBlend);
				WriteColorArray(path.Colors, "colors", "color", colorBlend);
			}
#if MAUI
			else if (brush is IxvoTran.Drawing.TextureBrush texture)
			{
				element.Add(new XAttribute("type", "Texture"));
				WriteImage(texture.Image, "Image", element);
			}
#endif
#else
			else if (brush is IxvoTran.Drawing.LinearGradientBrush)
			{
				IxvoTran.Drawing.LinearGradientBrush linear = brush as IxvoTran.Drawing.LinearGradientBrush;
				element.Add(new XAttribute("type", "Linear"));
				WriteFloat(linear.Angle, "angle", element);

				if (linear.Blend != null)
				{
					XElement blend = AddChildElement("Blend", element);
					WriteFloatArray(linear.Blend.Positions, "positions", "position", blend);
					WriteFloatArray(linear.Blend.Factors, "factors", "factor", blend);
				}

				WriteColor(linear.LinearColors[0], "linearColor1", element);
				WriteColor(linear.LinearColors[1], "linearColor2", element);

				if (linear.InterpolationColors != null)
				{
					XElement colorBlend = AddChildElement("ColorBlend", element);
					WriteFloatArray(linear.InterpolationColors.Positions, "positions", "position", colorBlend);
					WriteColorArray(linear.InterpolationColors.Colors, "colors", "color", colorBlend);
				}
			}
			else if (brush is IxvoTran.Drawing.HatchBrush)
			{
				IxvoTran.Drawing.HatchBrush hatch = brush as IxvoTran.Drawing.HatchBrush;
				element.Add(new XAttribute("type", "Hatch"));

				WriteColor(hatch.ForegroundColor, "foregroundColor", element);
				WriteColor(hatch.BackgroundColor, "backgroundColor", element);
				WriteEnum(hatch.HatchStyle, "hatchStyle", element);
			}
			else if (brush is IxvoTran.Drawing.PathGradientBrush)
			{
				IxvoTran.Drawing.PathGradientBrush path = brush as IxvoTran.Drawing.PathGradientBrush;
				element.Add(new XAttribute("type", "Path"));

				WritePointF(path.CenterPoint, "centerPoint", element);
				WriteColor(path.CenterColor, "centerColor", element);
				WriteColor(path.SurroundingColor, "surroundingColor", element);

				if (path.InterpolationColors != null)
				{
					XElement colorBlend = AddChildElement("Blend", element);
					WriteFloatArray(path.InterpolationColors.Positions, "positions", "position", colorBlend);
					WriteColorArray(path.InterpolationColors.Colors, "colors", "color", colorBlend);
				}
			}
			else if (brush is IxvoTran.Drawing.TextureBrush)
			{
				IxvoTran.Drawing.TextureBrush texture = brush as IxvoTran.Drawing.TextureBrush;
				element.Add(new XAttribute("type", "Texture"));
				WriteEnum(texture.WrapMode, "wrapMode", element);
				WriteImage(texture.Image, "Image", element);
			}
#endif
		}

		public XElement WriteFloatArray(float[] array, string elementName, string subElementName, XElement parentElement)
		{
			if (array == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);
			foreach (float part in array)
				WriteFloat(part, subElementName, element);

			return element;
		}

		public XElement WriteColorArray(Color[] array, string elementName, string subElementName, XElement parentElement)
		{
			if (array == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);
			foreach (Color part in array)
				WriteColor(part, subElementName, element);

			return element;
		}

		public XElement WritePen(IxvoTran.Drawing.Pen pen, string elementName, XElement parentElement)
		{
			if (pen == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			WriteBrush(pen.Brush, "brush", element);
			WriteColor(pen.Color, "color", element);
#if MAUI || XAMARIN
			// A MAUI pen has no compound lines or dash offset.
			if (pen.DashPattern != null)
				WriteFloatArray(Array.ConvertAll(pen.DashPattern, d => (float)d), "dashPattern", "value", element);
			WriteEnum(pen.DashStyle, "dashStyle", element);
			WriteEnum(pen.LineJoin, "lineJoin", element);
			WriteFloat((float)pen.MiterLimit, "miterLimit", element);
			WriteFloat((float)pen.Width, "width", element);
#else
			WriteFloatArray(pen.CompoundArray, "compoundArray", "value", element);
			WriteFloat(pen.DashOffset, "dashOffset", element);
			WriteFloatArray(pen.DashPattern, "dashPattern", "value", element);
			WriteEnum(pen.DashStyle, "dashStyle", element);
			WriteEnum(pen.LineJoin, "lineJoin", element);
			WriteFloat(pen.MiterLimit, "miterLimit", element);
			WriteFloat(pen.Width, "width", element);
#endif

			return element;
		}

		public XElement WriteFont(Font font, string elementName, XElement parentElement)
		{
			if (font == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			WriteString(font.Name, "name", element);
			WriteFloat((float)font.Size, "size", element);
			WriteEnum(font.Unit, "unit", element);
			WriteBool(font.Bold, "bold", element);
			WriteBool(font.Italic, "italic", element);
			WriteBool(font.Underline, "underline", element);
			WriteBool(font.Strikeout, "strikeout", element);
#if !MAUI && !XAMARIN
			WriteInt(font.GdiCharSet, "gdiCharSet", element);
#endif

			return element;
		}

		public XElement WriteEnum(object enumValue, String elementName, XElement parentElement)
		{
			if (enumValue == null)
				return AddChildElement(elementName, parentElement);

			return WriteInt((int)enumValue, elementName, parentElement);
		}

		public XElement WriteStream(Stream stream, String elementName, XElement parentElement)
		{
			return WriteString(Converter.FromStream(stream), elementName, parentElement);
		}

		public XElement WriteImage(Image image, String elementName, XElement parentElement)
		{
			if (image == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			if (inplaceResources)
			{
				WriteImageContent(element, image);
				return element;
			}

			int index;
			if (images.Contains(image))
				index = (int)images[image];
			else
			{
				index = images.Count;
				images[image] = index;
			}

			element.Add(new XAttribute("imageIndex", Converter.FromInt32(index)));
			return element;
		}

		internal void WriteImageTable(XElement parentElement)
		{
			if (inplaceResources)
				return;

			XElement imageList = AddChildElement("ImageList", parentElement);
			imageList.Add(new XAttribute("count", Converter.FromInt32(images.Count)));

			foreach (Image image in images.Keys)
			{
				int actualIndex = (int)images[image];

				XElement ih = AddChildElement("Image", imageList);
				if (actualIndex >= 0)
					ih.Add(new XAttribute("index", Converter.FromInt32(actualIndex)));
															
				WriteImageContent(ih, image);
			}
		}

		internal void WriteImageContent(XElement element, Image image)
		{
			element.Value = Converter.FromImage(image);
		}

		public XElement WriteColor(Color color, String elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromColor(color));
		}

		public XElement WriteStringFormat(StringFormat stringFormat, String elementName, XElement parentElement)
		{
			if (stringFormat == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);
			
			WriteEnum(stringFormat.Alignment, "alignment", element);
#if MAUI || XAMARIN
			// GDI+'s NoWrap (0x1000) and NoClip (0x4000) flags.
			WriteInt((stringFormat.WrapText ? 0 : 0x1000) | (stringFormat.ClipText ? 0 : 0x4000), "formatFlags", element);
			WriteEnum(stringFormat.LineAlignment, "lineAlignment", element);
#else
				WriteEnum(stringFormat.FormatFlags, "formatFlags", element);
			WriteEnum(stringFormat.LineAlignment, "lineAlignment", element);
			WriteEnum(stringFormat.Trimming, "trimming", element);
#endif

			return element;
		}

		public XElement WriteDictionary(IDictionary dictionary, String elementName, XElement parentElement)
		{
			if (dictionary == null)
				return null;

			XElement element = AddChildElement(elementName, parentElement);

			foreach (object key in dictionary.Keys)
			{
				object value = dictionary[key];
				
				XElement childElement = AddChildElement("Item", element);
				WriteObject(key, "key", childElement);
				WriteObject(value, "value", childElement);
			}

			return element;
		}

		private XElement DoWriteObject(object objectValue, String elementName, XElement parentElement, bool throwErrors)
		{
			if (objectValue == null)
				return null;

			int objectType;
			XElement writtenElement = null;
			if (objectValue is string)
			{
				objectType = TYPE_STRING;
				writtenElement = WriteString((string)objectValue, elementName, parentElement);
			}
			else if (objectValue is bool)
			{
				objectType = TYPE_BOOL;
				writtenElement = WriteBool((bool)objectValue, elementName, parentElement);
			}
			else if (objectValue is byte)
			{
				objectType = TYPE_BYTE;
				writtenElement = WriteByte((byte)objectValue, elementName, parentElement);
			}
			else if (objectValue is char)
			{
				objectType = TYPE_CHAR;
				writtenElement = WriteChar((char)objectValue, elementName, parentElement);
			}
			else if (objectValue is decimal)
			{
				objectType = TYPE_DECIMAL;
				writtenElement = WriteDecimal((Decimal)objectValue, elementName, parentElement);
			}
			else if (objectValue is double)
			{
				objectType = TYPE_DOUBLE;
				writtenElement = WriteDouble((double)objectValue, elementName, parentElement);
			}
			else if (objectValue is short)
			{
				objectType = TYPE_SHORT;
				writtenElement = WriteShort((short)objectValue, elementName, parentElement);
			}
			else if (objectValue is int)
			{
				objectType = TYPE_INT;
				writtenElement = WriteInt((int)objectValue, elementName, parentElement);
			}
			else if (objectValue is long)
			{
				objectType = TYPE_LONG;
				writtenElement = WriteLong((long)objectValue, elementName, parentElement);
			}
			else if (objectValue is sbyte)
			{
				objectType = TYPE_SBYTE;
				writtenElement = WriteSByte((sbyte)objectValue, elementName, parentElement);
			}
			else if (objectValue is float)
			{
				objectType = TYPE_FLOAT;
				writtenElement = WriteFloat((float)objectValue, elementName, parentElement);
			}
			else if (objectValue is ushort)
			{
				objectType = TYPE_USHORT;
				writtenElement = WriteUShort((ushort)objectValue, elementName, parentElement);
			}
			else if (objectValue is uint)
			{
				objectType = TYPE_UINT;
				writtenElement = WriteUInt((uint)objectValue, elementName, parentElement);
			}
			else if (objectValue is ulong)
			{
				objectType = TYPE_ULONG;
				writtenElement = WriteULong((ulong)objectValue, elementName, parentElement);
			}
			else
			{
				objectType = TYPE_SERIALIZED;
				MemoryStream objectStream = new MemoryStream();
				bool failed = false;
				try
				{
					binFormatter.Serialize(objectStream, objectValue);
				}
				catch (SerializationException)
				{
					if (throwErrors)
					{
						objectStream.Close();
						throw;
					}
					failed = true;
				}

				if (!failed)
				{
					objectStream.Position = 0;
					writtenElement = WriteStream(objectStream, elementName, parentElement);
				}
			}

			if (writtenElement != null)
				writtenElement.Add(new XAttribute("valueType", Converter.FromInt32(objectType)));

			return writtenElement;
		}

		// Serializes an object.
		public XElement WriteObject(object objectValue, String elementName, XElement parentElement)
		{
			return DoWriteObject(objectValue, elementName, parentElement, true);
		}

		public String ReadString(String elementName, XElement parentElement)
		{
			return ReadString(elementName, parentElement, "");
		}

		public String ReadString(String elementName, XElement parentElement, String defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			return element.Value;
		}

		public bool ReadBool(String elementName, XElement parentElement)
		{
			return ReadBool(elementName, parentElement, false);
		}

		public bool ReadBool(String elementName, XElement parentElement, bool defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			return Converter.ToBoolean(element.Value);
		}

		public decimal ReadDecimal(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return decimal.Zero;

			return Converter.ToDecimal(element.Value);
		}

		public Byte ReadByte(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return 0;

			return Converter.ToByte(element.Value);
		}

		public SByte ReadSByte(string elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return 0;

			return Converter.ToSByte(element.Value);
		}

		public Char ReadChar(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return 'a';

			return Converter.ToChar(element.Value);
		}

		public int ReadInt(string elementName, XElement parentElement)
		{
			return ReadInt(elementName, parentElement, 0);
		}

		public int ReadInt(string elementName, XElement parentElement, int defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			return Converter.ToInt32(element.Value, 0);
		}

		public Int16 ReadShort(String elementName, XElement parentElement)
		{
			return ReadShort(elementName, parentElement, 0);
		}

		public Int16 ReadShort(String elementName, XElement parentElement, Int16 defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			return Converter.ToInt16(element.Value);
		}

		public long ReadLong(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return 0;

			return Converter.ToInt64(element.Value);
		}

		public uint ReadUInt(string elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return 0;

			return Converter.ToUint32(element.Value);
		}

		public ushort ReadUShort(string elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return 0;

			return Converter.ToUint16(element.Value);
		}

		public ulong ReadULong(string elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return 0;

			return Converter.ToUint64(element.Value);
		}

		public float ReadFloat(String elementName, XElement parentElement)
		{
			return ReadFloat(elementName, parentElement, 0);
		}

		public float ReadFloat(String elementName, XElement parentElement, float defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			return Converter.ToSingle(element.Value);
		}
			                                                        
		public double ReadDouble(String elementName, XElement parentElement)
		{
			return ReadDouble(elementName, parentElement, 0);
		}

		public double ReadDouble(String elementName, XElement parentElement, double defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			return Converter.ToDouble(element.Value);
		}

		public List<double> ReadDoubleList(string elementName, string subElementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			return ReadDoubleList(element, subElementName);
		}

		public List<double> ReadDoubleList(XElement element, string subElementName)
		{
			List<double> list = new List<double>();

			foreach (XElement childElement in element.Elements(subElementName))
				list.Add(Converter.ToDouble(childElement.Value));

			return list;
		}

		public double? ReadNullableDouble(string elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			return Converter.ToDouble(element.Value);
		}

		public SizeF ReadSizeF(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return new SizeF();

			string[] sizeVal = element.Value.Split(',');
			return new SizeF
			{
				Width = Converter.ToSingle(sizeVal[0].Trim()),
				Height = Converter.ToSingle(sizeVal[1].Trim())
			};
		}

		public RectangleF ReadRectangleF(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return new RectangleF();

			string[] rectVal = element.Value.Split(',');
			return new RectangleF
			{
				X = Converter.ToSingle(rectVal[0].Trim()),
				Y = Converter.ToSingle(rectVal[1].Trim()),
				Width = Converter.ToSingle(rectVal[2].Trim()),
				Height = Converter.ToSingle(rectVal[3].Trim()),
			};
		}

		public Thickness ReadThickness(string elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return new Thickness();

			string[] thicknessVal = element.Value.Split(';');
			return new Thickness()
			{
				Left = Converter.ToSingle(thicknessVal[0].Trim()),
				Top = Converter.ToSingle(thicknessVal[1].Trim()),
				Right = Converter.ToSingle(thicknessVal[2].Trim()),
				Bottom = Converter.ToSingle(thicknessVal[3].Trim())
			};
		}
 
		public PointF ReadPointF(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return new PointF();

			return ReadPointF(element);
		}

		public PointF ReadPointF(XElement element)
		{
			if (!string.IsNullOrEmpty(element.Value))
				return DeserializePoint(element.Value);

			XAttribute xAtt = element.Attribute("x");
			XAttribute yAtt = element.Attribute("y");

			if (xAtt == null || yAtt == null)
				return new PointF();

			float x = Converter.ToSingle(xAtt.Value);
			float y = Converter.ToSingle(yAtt.Value);

			return new PointF(x, y);
		}

		private PointF DeserializePoint(String pointString)
		{
			string[] point = pointString.Split(',');
			return new PointF
			{
				X = Converter.ToSingle(point[0].Trim()),
				Y = Converter.ToSingle(point[1].Trim())
			};
		}

		private IxvoTran.Charting.Point3D DeserializePoint3D(string pointString)
		{
			string[] point = pointString.Split(',');
			return new IxvoTran.Charting.Point3D()
			{
				X = Converter.ToSingle(point[0].Trim()),
				Y = Converter.ToSingle(point[1].Trim()),
				Z = Converter.ToSingle(point[2].Trim())
			};
		}

		public IxvoTran.Drawing.Brush ReadBrush(String elementName, XElement parentElement)
		{
			return ReadBrush(elementName, parentElement, null);
		}

		public IxvoTran.Drawing.Brush ReadBrush(String elementName, XElement parentElement, IxvoTran.Drawing.Brush defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			return ReadBrush(element, defaultValue);
		}

		public IxvoTran.Drawing.Brush ReadBrush(XElement element, IxvoTran.Drawing.Brush defaultValue)
		{
			if (element == null)
				return defaultValue;

			XAttribute indexAtt = element.Attribute("brushIndex");
			if (indexAtt == null || inplaceResources)
				return ReadBrushContent(element);

			int index = Converter.ToInt32(indexAtt.Value);
			if (!brushes.Contains(index))
				return defaultValue;

			return brushes[index] as IxvoTran.Drawing.Brush;	
		}

		public List<IxvoTran.Drawing.Brush> ReadBrushList(String elementName, String subElementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			return ReadBrushList(element, subElementName);
		}

		public List<IxvoTran.Drawing.Brush> ReadBrushList(XElement element, string subElementName)
		{
			List<IxvoTran.Drawing.Brush> list = new List<IxvoTran.Drawing.Brush>();

			foreach (XElement childElement in element.Elements(subElementName))
				list.Add(ReadBrush(childElement, null));

			return list;
		}

		internal void ReadBrushTable(XElement parentElement)
		{
			if (inplaceResources)
				return;

			XElement brushList = parentElement.Element("BrushList");
			if (brushList == null)
				throw new Exception(Res.strXmlInvalidFile);

			foreach (XElement el in brushList.Elements("Brush"))
			{
				int index = Converter.ToInt32(el.Attribute("index").Value);

				IxvoTran.Drawing.Brush brush = ReadBrushContent(el);
				if (brush != null)
					brushes[index] = brush;
			}
		}

		internal IxvoTran.Drawing.Brush ReadBrushContent(XElement element)
		{
			IxvoTran.Drawing.Brush actualBrush = null;

			switch (element.Attribute("type").Value)
			{
				case "Solid":
					actualBrush = new IxvoTran.Drawing.SolidBrush(Color.Empty);
					((IxvoTran.Drawing.SolidBrush)actualBrush).Color = ReadColor("color", element);
					break;
#if MAUI || XAMARIN
				case "Linear":
				{
					var linear = new IxvoTran.Drawing.LinearGradientBrush(
						ReadColor("linearColor1", element), ReadColor("linearColor2", element), ReadFloat("angle", element));
					XElement colorBlend = element.Element("ColorBlend");
					if (colorBlend != null)
					{
						linear.Positions = Array.ConvertAll(ReadFloatArray("positions", "position", colorBlend), p => (double)p);
						linear.Colors = ReadColorArray("colors", "color", colorBlend);
					}
					actualBrush = linear;
					break;
				}
#if MAUI
				case "Hatch":
					actualBrush = new IxvoTran.Drawing.HatchBrush(
						ReadColor("foregroundColor", element), ReadColor("backgroundColor", element));
					break;
#endif
				case "Path":
				{
#if XAMARIN
					var path = new IxvoTran.Drawing.PathGradientBrush(IxvoTran.Drawing.GraphicsFactory.CreatePath());
#else
					var path = new IxvoTran.Drawing.PathGradientBrush(new MauiGraphicsPath());
#endif
					XElement blend = element.Element("Blend");
					if (blend != null)
					{
						float[] positions = ReadFloatArray("positions", "position", blend);
						if (positions != null)
							path.Positions = Array.ConvertAll(positions, p => (double)p);
						path.Colors = ReadColorArray("colors", "color", blend);
					}
					actualBrush = path;
					break;
				}
#if MAUI
				case "Texture":
					actualBrush = new IxvoTran.Drawing.TextureBrush(ReadImage("Image", element));
					break;
#endif
#else
				case "Linear":
					actualBrush = new IxvoTran.Drawing.LinearGradientBrush(Color.Empty, Color.Empty, 0f);
					((IxvoTran.Drawing.LinearGradientBrush)actualBrush).Angle = ReadFloat("angle", element);

					XElement blendElement = element.Element("Blend");
					if (blendElement != null)
					{
						float[] positions = ReadFloatArray("positions", "position", blendElement);
						float[] factors = ReadFloatArray("factors", "factor", blendElement);

						((IxvoTran.Drawing.LinearGradientBrush)actualBrush).Blend = new Blend();
						((IxvoTran.Drawing.LinearGradientBrush)actualBrush).Blend.Positions = positions;
						((IxvoTran.Drawing.LinearGradientBrush)actualBrush).Blend.Factors = factors;
					}

					Color color1 = ReadColor("linearColor1", element);
					Color color2 = ReadColor("linearColor2", element);

					((IxvoTran.Drawing.LinearGradientBrush)actualBrush).LinearColors[0] = color1;
					((IxvoTran.Drawing.LinearGradientBrush)actualBrush).LinearColors[1] = color2;

					XElement colorBlend = element.Element("ColorBlend");
					if (colorBlend != null)
					{
						float[] positions = ReadFloatArray("positions", "position", colorBlend);
						Color[] colors = ReadColorArray("colors", "color", colorBlend);
						((IxvoTran.Drawing.LinearGradientBrush)actualBrush).InterpolationColors = new ColorBlend();
						((IxvoTran.Drawing.LinearGradientBrush)actualBrush).InterpolationColors.Positions = positions;
						((IxvoTran.Drawing.LinearGradientBrush)actualBrush).InterpolationColors.Colors = colors;
					}
					break;
				case "Hatch":
					actualBrush = new IxvoTran.Drawing.HatchBrush(HatchStyle.Percent50, Color.Empty);
					((IxvoTran.Drawing.HatchBrush)actualBrush).ForegroundColor = ReadColor("foregroundColor", element);
					((IxvoTran.Drawing.HatchBrush)actualBrush).BackgroundColor = ReadColor("backgroundColor", element);
					((IxvoTran.Drawing.HatchBrush)actualBrush).HatchStyle = (HatchStyle)ReadEnum("hatchStyle", element);
					break;
				case "Path":
					actualBrush = new IxvoTran.Drawing.PathGradientBrush(Color.Empty, Color.Empty);
					((IxvoTran.Drawing.PathGradientBrush)actualBrush).CenterPoint = ReadPointF("centerPoint", element);
					((IxvoTran.Drawing.PathGradientBrush)actualBrush).CenterColor = ReadColor("centerColor", element);
					((IxvoTran.Drawing.PathGradientBrush)actualBrush).SurroundingColor = ReadColor("surroundingColor", element);

					XElement path = element.Element("Blend");
					if (path != null)
					{
						float[] positions = ReadFloatArray("positions", "position", path);
						Color[] colors = ReadColorArray("colors", "color", path);
						((IxvoTran.Drawing.PathGradientBrush)actualBrush).InterpolationColors = new ColorBlend();
						((IxvoTran.Drawing.PathGradientBrush)actualBrush).InterpolationColors.Positions = positions;
						((IxvoTran.Drawing.PathGradientBrush)actualBrush).InterpolationColors.Colors = colors;
					}
					break;
				case "Texture":
					actualBrush = new IxvoTran.Drawing.TextureBrush((Image)null);
					((IxvoTran.Drawing.TextureBrush)actualBrush).WrapMode = (WrapMode)ReadEnum("wrapMode", element);
					((IxvoTran.Drawing.TextureBrush)actualBrush).Image = ReadImage("Image", element);
					break;
#endif
			}

			return actualBrush;
		}

		public float[] ReadFloatArray(String elementName, String subElementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			List<float> list = new List<float>();
			foreach (XElement childElement in element.Elements(subElementName))
				list.Add(Converter.ToSingle(childElement.Value));

			return list.ToArray();
		}

		public Color[] ReadColorArray(string elementName, string subElementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			List<Color> list = new List<Color>();
			foreach (XElement childElement in element.Elements(subElementName))
				list.Add(Converter.ToColor(childElement.Value));

			return list.ToArray();
		}

		public IxvoTran.Drawing.Pen ReadPen(String elementName, XElement parentElement)
		{
			return ReadPen(elementName, parentElement, null);
		}

		public IxvoTran.Drawing.Pen ReadPen(String elementName, XElement parentElement, IxvoTran.Drawing.Pen defaultPen)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultPen;

			IxvoTran.Drawing.Pen pen = new IxvoTran.Drawing.Pen(Color.Empty);

			pen.Brush = ReadBrush("brush", element);
			pen.Color = ReadColor("color", element);

#if MAUI || XAMARIN
			float[] dashPattern = ReadFloatArray("dashPattern", "value", element);
			if (dashPattern != null)
				pen.DashPattern = Array.ConvertAll(dashPattern, d => (double)d);
#else
			pen.CompoundArray = ReadFloatArray("compoundArray", "value", element);
			pen.DashOffset = ReadFloat("dashOffset", element);

			pen.DashPattern = ReadFloatArray("dashPattern", "value", element);
#endif

			pen.DashStyle = (DashStyle)ReadEnum("dashStyle", element);
			pen.LineJoin = (LineJoin)ReadEnum("lineJoin", element);
			pen.MiterLimit = ReadFloat("miterLimit", element);
			pen.Width = ReadFloat("width", element);

			return pen;
		}

		public Font ReadFont(String elementName, XElement parentElement)
		{
#if XAMARIN
			return ReadFont(elementName, parentElement, Font.Default);
#else
			return ReadFont(elementName, parentElement, null);
#endif
		}

		public Font ReadFont(String elementName, XElement parentElement, Font defaultFont)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultFont;

			String name = ReadString("name", element);
			float size = ReadFloat("size", element, 9);
			int unit = (int)ReadEnum("unit", element);
			GraphicsUnit gu = (GraphicsUnit)(unit == 7 ? 3 : unit);
			bool bold = ReadBool("bold", element);
			bool italic = ReadBool("italic", element);
			bool underline = ReadBool("underline", element);
			bool strikeout = ReadBool("strikeout", element);
			byte gdiCharSet = (byte)ReadInt("gdiCharSet", element);

			FontStyle style = 0;
			if (bold)
				style |= FontStyle.Bold;
			if (italic)
				style |= FontStyle.Italic;
			if (underline)
				style |= FontStyle.Underline;
			if (strikeout)
				style |= FontStyle.Strikeout;

#if XAMARIN
			return GdiNames.CreateFont(name, size, style);
#elif MAUI
			return new Font(name, size, style, gu);
#else
			return new Font(name, size, style, gu, gdiCharSet);
#endif
		}

		public object ReadEnum(String elementName, XElement parentElement)
		{
			return ReadInt(elementName, parentElement);
		}

		public object ReadEnum(string elementName, XElement parentElement, object defaultValue)
		{
			return ReadInt(elementName, parentElement, (int)defaultValue);
		}

		public object ReadNullableEnum(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			return Converter.ToInt32(element.Value, 0);
		}

		public Stream ReadStream(String elementName, XElement parentElement)
		{
			return Converter.ToStream(ReadString(elementName, parentElement));
		}

		public Image ReadImage(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			return ReadImageReference(element);
		}

		internal Image ReadImageReference(XElement element)
		{
			XAttribute indexAtt = element.Attribute("imageIndex");
			if (indexAtt == null || inplaceResources)
				return ReadImageContent(element);

			int index = Converter.ToInt32(indexAtt.Value);
			if (!images.Contains(index))
				return null;

			return images[index] as Image;
		}

		internal void ReadImageTable(XElement parentElement)
		{
			if (inplaceResources)
				return;

			XElement imageList = parentElement.Element("ImageList");
			if (imageList == null)
				throw new Exception(Res.strXmlInvalidFile);

			foreach (XElement el in imageList.Elements("Image"))
			{
				int index = Converter.ToInt32(el.Attribute("index").Value);

				Image image = ReadImageContent(el);
				if (image != null)
					images[index] = image;
			}
		}

		internal Image ReadImageContent(XElement element)
		{
			return Converter.ToImage(element.Value);
		}

		public Color ReadColor(String elementName, XElement parentElement)
		{
			return ReadColor(elementName, parentElement, Color.Black);
		}

		public Color ReadColor(String elementName, XElement parentElement, Color defaultValue)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defaultValue;

			return Converter.ToColor(element.Value);
		}

		public StringFormat ReadStringFormat(String elementName, XElement parentElement)
		{
			return ReadStringFormat(elementName, parentElement, null);
		}

		public StringFormat ReadStringFormat(String elementName, XElement parentElement, StringFormat defultFormat)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return defultFormat;

			StringFormat format = new StringFormat();
			format.Alignment = (StringAlignment)ReadEnum("alignment", element);
#if MAUI || XAMARIN
			int flags = ReadInt("formatFlags", element);
			format.WrapText = (flags & 0x1000) == 0;
			format.ClipText = (flags & 0x4000) == 0;
			format.LineAlignment = (StringAlignment)ReadEnum("lineAlignment", element);
#else
			format.FormatFlags = (StringFormatFlags)ReadEnum("formatFlags", element);
			format.LineAlignment = (StringAlignment)ReadEnum("lineAlignment", element);
			format.Trimming = (StringTrimming)ReadEnum("trimming", element);
#endif

			return format;
		}

		public Hashtable ReadHashtable(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			Hashtable ht = new Hashtable();
			foreach (XElement childElement in element.Elements("Item"))
			{
				object key = ReadObject("key", childElement);
				object value = ReadObject("value", childElement);

				ht[key] = value;
			}

			return ht;
		}

		public object ReadObject(String elementName, XElement parentElement)
		{
			XElement element = parentElement.Element(elementName);
			if (element == null)
				return null;

			int type = Converter.ToInt32(element.Attribute("valueType").Value);
			if (type == TYPE_SERIALIZED)
				return binFormatter.Deserialize(ReadStream(elementName, parentElement));
			if (type == TYPE_STRING)
				return ReadString(elementName, parentElement);
			if (type == TYPE_BOOL)
				return ReadBool(elementName, parentElement);
			if (type == TYPE_BYTE)
				return ReadByte(elementName, parentElement);
			if (type == TYPE_CHAR)
				return ReadChar(elementName, parentElement);
			if (type == TYPE_DECIMAL)
				return ReadDecimal(elementName, parentElement);
			if (type == TYPE_DOUBLE)
				return ReadDouble(elementName, parentElement);
			if (type == TYPE_SHORT)
				return ReadShort(elementName, parentElement);
			if (type == TYPE_INT)
				return ReadInt(elementName, parentElement);
			if (type == TYPE_LONG)
				return ReadLong(elementName, parentElement);
			if (type == TYPE_SBYTE)
				return ReadSByte(elementName, parentElement);
			if (type == TYPE_FLOAT)
				return ReadFloat(elementName, parentElement);
			if (type == TYPE_USHORT)
				return ReadUShort(elementName, parentElement);
			if (type == TYPE_UINT)
				return ReadUInt(elementName, parentElement);
			if (type == TYPE_ULONG)
				return ReadULong(elementName, parentElement);

			return null;
		}

		public XDocument XmlDocument
		{
			get { return document; }
		}

		public int FileVersion
		{
			get { return fileVersion; }
		}

		public bool IncludeUnalteredProperties
		{
			get { return includeUnalteredProperties; }
			set { includeUnalteredProperties = value; }
		}

		internal bool InplaceResources
		{
			get {return inplaceResources;}
			set {inplaceResources = value;}
		}
	}
}
