using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using IxvoTran.Drawing;
#if MAUI
using GraphicObject = GdiGraphicObject;
#endif

namespace IxvoTran.Diagramming
{
	// 139's XmlPersistContext (Silverlight) writes LINQ XElements; the WinForms callers pass
	// XmlDocument elements, in the form of 123's XmlPersistContext (WebForms, XmlDocument). The
	// members are the ones the diagram's persistence code calls; values go into child elements
	// named by the caller, in the invariant culture.
	/// <summary>
	/// Holds the state of a diagram being saved to or loaded from XML and reads and writes the
	/// values of its items.
	/// </summary>
	public class XmlPersistContext
	{
		/// <summary>
		/// The newest version of the XML format.
		/// </summary>
		public static int LatestFormat = 1;

		private Diagram diagram;
		private XmlDocument document;
		private int fileVersion;
		private Dictionary<DiagramItem, int> itemIds = new Dictionary<DiagramItem, int>();
		private Dictionary<int, DiagramItem> itemsById = new Dictionary<int, DiagramItem>();

		/// <summary>
		/// Initializes a new context for a diagram (or null) and an XML document.
		/// </summary>
		public XmlPersistContext(Diagram diagram, XmlDocument document, int fileVersion)
		{
			this.diagram = diagram;
			this.document = document;
			this.fileVersion = fileVersion;
			this.TypeMap = new Dictionary<string, string>();
		}

		#region Properties

		/// <summary>
		/// Gets the diagram being saved or loaded.
		/// </summary>
		public Diagram Diagram
		{
			get { return diagram; }
		}

		/// <summary>
		/// Gets the XML document.
		/// </summary>
		public XmlDocument XmlDocument
		{
			get { return document; }
		}

		/// <summary>
		/// Gets the version of the format being read or written.
		/// </summary>
		public int FileVersion
		{
			get { return fileVersion; }
		}

		/// <summary>
		/// Gets or sets the location of the document, which relative resource paths refer to.
		/// </summary>
		public string BaseURI { get; set; }

		/// <summary>
		/// Gets or sets whether images are written inside the elements that use them.
		/// </summary>
		internal bool InplaceResources { get; set; }

		/// <summary>
		/// Gets or sets the map from class ids to the element names of the styles.
		/// </summary>
		internal Dictionary<string, string> TypeMap { get; set; }

		#endregion

		#region Elements

		/// <summary>
		/// Appends a new element with the specified name to the parent.
		/// </summary>
		public XmlElement AddChildElement(string elementName, XmlElement parentElement)
		{
			XmlElement element = document.CreateElement(elementName);
			parentElement.AppendChild(element);
			return element;
		}

		/// <summary>
		/// Returns the first child element with the specified name, or null.
		/// </summary>
		public XmlElement SelectNode(XmlElement parentElement, string name)
		{
			foreach (XmlNode node in parentElement.ChildNodes)
				if (node is XmlElement && node.Name == name)
					return (XmlElement)node;
			return null;
		}

		/// <summary>
		/// Returns the child elements with the specified name.
		/// </summary>
		public XmlNodeList SelectNodes(XmlElement parentElement, string name)
		{
			return parentElement.SelectNodes(name);
		}

		private XmlElement WriteText(string text, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.InnerText = text;
			return element;
		}

		private string ReadText(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			return element != null ? element.InnerText : null;
		}

		#endregion

		#region Simple values

		public XmlElement WriteString(string value, string elementName, XmlElement parentElement)
		{
			return WriteText(value ?? "", elementName, parentElement);
		}

		public string ReadString(string elementName, XmlElement parentElement)
		{
			return ReadText(elementName, parentElement) ?? "";
		}

		public XmlElement WriteBool(bool value, string elementName, XmlElement parentElement)
		{
			return WriteText(Converter.FromBoolean(value), elementName, parentElement);
		}

		public bool ReadBool(string elementName, XmlElement parentElement)
		{
			return ReadBool(elementName, parentElement, false);
		}

		public bool ReadBool(string elementName, XmlElement parentElement, bool defaultValue)
		{
			string text = ReadText(elementName, parentElement);
			return text != null ? Converter.ToBoolean(text) : defaultValue;
		}

		public XmlElement WriteInt(int value, string elementName, XmlElement parentElement)
		{
			return WriteText(Converter.FromInt32(value), elementName, parentElement);
		}

		public int ReadInt(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return text != null ? Converter.ToInt32(text) : 0;
		}

		public XmlElement WriteFloat(float value, string elementName, XmlElement parentElement)
		{
			return WriteText(Converter.FromSingle(value), elementName, parentElement);
		}

		public float ReadFloat(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return text != null ? Converter.ToSingle(text) : 0;
		}

		public XmlElement WriteColor(Color value, string elementName, XmlElement parentElement)
		{
			return WriteText(Converter.FromColor(value), elementName, parentElement);
		}

		public Color ReadColor(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return text != null ? Converter.ToColor(text) : Color.Empty;
		}

		public XmlElement WriteEnum(object value, string elementName, XmlElement parentElement)
		{
			return WriteText(value.ToString(), elementName, parentElement);
		}

		/// <summary>
		/// Reads an enumeration value written by WriteEnum; the type is the one of the default
		/// value.
		/// </summary>
		public object ReadEnum(string elementName, XmlElement parentElement, object defaultValue)
		{
			string text = ReadText(elementName, parentElement);
			if (string.IsNullOrEmpty(text))
				return defaultValue;
			return Enum.Parse(defaultValue.GetType(), text);
		}

		/// <summary>
		/// Reads an enumeration value written by WriteEnum as its underlying integer.
		/// </summary>
		public object ReadEnum(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return 0;
			string type = element.GetAttribute("type");
			Type enumType = string.IsNullOrEmpty(type) ? null : Type.GetType(type);
			if (enumType != null)
				return Enum.Parse(enumType, element.InnerText);
			int value;
			return int.TryParse(element.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public XmlElement WritePointF(PointF point, string elementName, XmlElement parentElement)
		{
			return WritePointF(point.X, point.Y, elementName, parentElement);
		}

		public XmlElement WritePointF(float x, float y, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("x", Converter.FromSingle(x));
			element.SetAttribute("y", Converter.FromSingle(y));
			return element;
		}

		public PointF ReadPointF(XmlElement element)
		{
			return new PointF(
				Converter.ToSingle(element.GetAttribute("x")),
				Converter.ToSingle(element.GetAttribute("y")));
		}

		public XmlElement WriteSizeF(SizeF size, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("width", Converter.FromSingle(size.Width));
			element.SetAttribute("height", Converter.FromSingle(size.Height));
			return element;
		}

		public SizeF ReadSizeF(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return SizeF.Empty;
			return new SizeF(
				Converter.ToSingle(element.GetAttribute("width")),
				Converter.ToSingle(element.GetAttribute("height")));
		}

		public XmlElement WriteRectangleF(RectangleF rect, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("left", Converter.FromSingle(rect.Left));
			element.SetAttribute("top", Converter.FromSingle(rect.Top));
			element.SetAttribute("right", Converter.FromSingle(rect.Right));
			element.SetAttribute("bottom", Converter.FromSingle(rect.Bottom));
			return element;
		}

		public RectangleF ReadRectangleF(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return RectangleF.Empty;
			return RectangleF.FromLTRB(
				Converter.ToSingle(element.GetAttribute("left")),
				Converter.ToSingle(element.GetAttribute("top")),
				Converter.ToSingle(element.GetAttribute("right")),
				Converter.ToSingle(element.GetAttribute("bottom")));
		}

		public XmlElement WriteThickness(Thickness thickness, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("left", Converter.FromSingle(thickness.Left));
			element.SetAttribute("top", Converter.FromSingle(thickness.Top));
			element.SetAttribute("right", Converter.FromSingle(thickness.Right));
			element.SetAttribute("bottom", Converter.FromSingle(thickness.Bottom));
			return element;
		}

		public Thickness ReadThickness(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return new Thickness(0);
			return new Thickness(
				Converter.ToSingle(element.GetAttribute("left")),
				Converter.ToSingle(element.GetAttribute("top")),
				Converter.ToSingle(element.GetAttribute("right")),
				Converter.ToSingle(element.GetAttribute("bottom")));
		}

		#endregion

		#region Graphics objects

		public XmlElement WriteFont(Font font, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			if (font == null)
				return element;
			element.SetAttribute("name", font.Name);
#if MAUI
			element.SetAttribute("size", Converter.FromSingle((float)font.Size));
#else
			element.SetAttribute("size", Converter.FromSingle(font.Size));
#endif
			element.SetAttribute("unit", font.Unit.ToString());
			element.SetAttribute("style", font.Style.ToString());
			return element;
		}

		public Font ReadFont(string elementName, XmlElement parentElement)
		{
			return ReadFont(elementName, parentElement, null);
		}

		public Font ReadFont(string elementName, XmlElement parentElement, Font defaultValue)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null || !element.HasAttribute("name"))
				return defaultValue;
			return new Font(
				element.GetAttribute("name"),
				Converter.ToSingle(element.GetAttribute("size")),
				(FontStyle)Enum.Parse(typeof(FontStyle), element.GetAttribute("style")),
				(GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), element.GetAttribute("unit")));
		}

		public XmlElement WriteStringFormat(StringFormat format, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			if (format == null)
				return element;
			element.SetAttribute("alignment", format.Alignment.ToString());
			element.SetAttribute("line-alignment", format.LineAlignment.ToString());
			element.SetAttribute("flags", ((int)format.FormatFlags).ToString(CultureInfo.InvariantCulture));
			element.SetAttribute("trimming", format.Trimming.ToString());
			return element;
		}

		public StringFormat ReadStringFormat(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null || !element.HasAttribute("alignment"))
				return null;
			StringFormat format = new StringFormat();
			format.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), element.GetAttribute("alignment"));
			format.LineAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), element.GetAttribute("line-alignment"));
			format.FormatFlags = (StringFormatFlags)Converter.ToInt32(element.GetAttribute("flags"));
			format.Trimming = (StringTrimming)Enum.Parse(typeof(StringTrimming), element.GetAttribute("trimming"));
			return format;
		}

		/// <summary>
		/// Writes a brush as the text form of IxvoTran.Drawing's GraphicObject.Serialize.
		/// </summary>
		public XmlElement WriteBrush(IxvoTran.Drawing.Brush brush, string elementName, XmlElement parentElement)
		{
			return WriteText(brush != null ? GraphicObject.Serialize(brush) : "", elementName, parentElement);
		}

		public IxvoTran.Drawing.Brush ReadBrush(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return string.IsNullOrEmpty(text) ? null : GraphicObject.Deserialize(text) as IxvoTran.Drawing.Brush;
		}

		/// <summary>
		/// Writes a pen as the text form of IxvoTran.Drawing's GraphicObject.Serialize.
		/// </summary>
		public XmlElement WritePen(IxvoTran.Drawing.Pen pen, string elementName, XmlElement parentElement)
		{
			return WriteText(pen != null ? GraphicObject.Serialize(pen) : "", elementName, parentElement);
		}

		public IxvoTran.Drawing.Pen ReadPen(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return string.IsNullOrEmpty(text) ? null : GraphicObject.Deserialize(text) as IxvoTran.Drawing.Pen;
		}

		/// <summary>
		/// Writes an image as base64 text.
		/// </summary>
		public XmlElement WriteImage(Image image, string elementName, XmlElement parentElement)
		{
			return WriteText(image != null ? Converter.FromImage(image) : "", elementName, parentElement);
		}

		public Image ReadImage(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			return element != null ? ReadImage(element) : null;
		}

		public Image ReadImage(XmlElement element)
		{
			return string.IsNullOrEmpty(element.InnerText) ? null : Converter.ToImage(element.InnerText);
		}

		#endregion

		#region Item references

		/// <summary>
		/// Returns the number the item is saved under, giving it one on first use.
		/// </summary>
		internal int GetItemId(DiagramItem item)
		{
			int id;
			if (!itemIds.TryGetValue(item, out id))
			{
				id = itemIds.Count;
				itemIds[item] = id;
			}
			return id;
		}

		/// <summary>
		/// Records the item read under the specified number.
		/// </summary>
		internal void SetItemId(DiagramItem item, int id)
		{
			itemsById[id] = item;
		}

		/// <summary>
		/// Writes a reference to an item as its number.
		/// </summary>
		public XmlElement WriteItemReference(DiagramItem item, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("id", Converter.FromInt32(item != null ? GetItemId(item) : -1));
			return element;
		}

		/// <summary>
		/// Returns the item a reference written by WriteItemReference refers to, or null.
		/// </summary>
		public DiagramItem ReadItemReference(XmlElement element)
		{
			DiagramItem item;
			int id = Converter.ToInt32(element.GetAttribute("id"));
			return itemsById.TryGetValue(id, out item) ? item : null;
		}

		#endregion

		#region Styles

		/// <summary>
		/// Writes the settings a style holds values for, with its class id.
		/// </summary>
		public void WriteStyle(XmlElement element, Style style)
		{
			var registered = Diagram.TypeTable[style.GetType()] as ClassDescriptor;
			if (registered != null)
				element.SetAttribute("StyleClass", registered.ClassId);
			foreach (IProperty property in style.GetProperties())
			{
				if (!property.HasValue)
					continue;
				object value = property.GetValue();
				XmlElement p = AddChildElement("Property", element);
				p.SetAttribute("Name", property.Name);
				WriteValue(value, p);
			}
		}

		/// <summary>
		/// Reads a style written by WriteStyle.
		/// </summary>
		public Style LoadStyle(XmlElement element)
		{
			Style style = null;
			var registered = Diagram.ClsidTable[element.GetAttribute("StyleClass")] as ClassDescriptor;
			if (registered != null)
				style = Activator.CreateInstance(registered.ClassType, true) as Style;
			if (style == null)
				style = new Style();

			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement p = node as XmlElement;
				if (p == null || p.Name != "Property")
					continue;
				IProperty property = style.GetProperty(p.GetAttribute("Name"));
				if (property != null)
					property.SetValue(ReadValue(p));
			}
			return style;
		}

		private void WriteValue(object value, XmlElement element)
		{
			if (value == null)
				return;
			element.SetAttribute("Type", value.GetType().AssemblyQualifiedName);
#if MAUI
			if (GraphicObject.Is(value))
#else
			if (value is GraphicObject)
#endif
#if MAUI
				element.InnerText = GraphicObject.Serialize(value);
#else
				element.InnerText = GraphicObject.Serialize((GraphicObject)value);
#endif
			else if (value is Color)
				element.InnerText = Converter.FromColor((Color)value);
			else if (value is IFormattable)
				element.InnerText = ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			else
				element.InnerText = value.ToString();
		}

		private object ReadValue(XmlElement element)
		{
			Type type = Type.GetType(element.GetAttribute("Type"));
			if (type == null)
				return null;
			string text = element.InnerText;
#if MAUI
			if (GraphicObject.IsAssignableFrom(type))
#else
			if (typeof(GraphicObject).IsAssignableFrom(type))
#endif
				return GraphicObject.Deserialize(text);
			if (type == typeof(Color))
				return Converter.ToColor(text);
			if (type.IsEnum)
				return Enum.Parse(type, text);
			return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
