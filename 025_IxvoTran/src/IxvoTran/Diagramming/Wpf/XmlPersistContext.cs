using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	// XmlPersistContext stands in no WPF copy (139's Silverlight one writes LINQ XElements; 099
	// holds a GDI+ port on XmlDocument); written from its WPF callers: the items', labels', lane
	// headers' and theme's SaveToXml/LoadFromXml, which pass XmlDocument elements and WPF values.
	// Values go into child elements named by the caller, in the invariant culture; brushes, pens,
	// styles and hosted controls are written as XAML, images as base-64 PNG.
	/// <summary>
	/// Provides methods and data used to write diagram items to and read them from XML.
	/// </summary>
	public class XmlPersistContext
	{
		/// <summary>
		/// The version of the file format written by this version of the control.
		/// </summary>
		public static int LatestFormat = 1;

		/// <summary>
		/// Initializes a new instance of the XmlPersistContext class.
		/// </summary>
		public XmlPersistContext(Diagram diagram, XmlDocument document, int fileVersion)
		{
			this.diagram = diagram;
			this.document = document;
			this.fileVersion = fileVersion;
		}

		#region Properties

		/// <summary>Gets the diagram being saved or loaded.</summary>
		public Diagram Diagram
		{
			get { return diagram; }
		}

		/// <summary>Gets the XML document being written or read.</summary>
		public XmlDocument XmlDocument
		{
			get { return document; }
		}

		/// <summary>Gets the version of the file format.</summary>
		public int FileVersion
		{
			get { return fileVersion; }
		}

		/// <summary>Gets or sets the version of the class of the item being read.</summary>
		public int ClassVersion { get; set; }

		/// <summary>Gets or sets whether images are written into the elements that use them.</summary>
		internal bool InplaceResources { get; set; }

		#endregion

		#region Elements

		/// <summary>
		/// Adds a child element with the specified name.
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
			if (parentElement == null)
				return null;
			foreach (XmlNode node in parentElement.ChildNodes)
				if (node is XmlElement && node.Name == name)
					return (XmlElement)node;
			return null;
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

		private static string Format(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		private static double Parse(string text)
		{
			return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		#endregion

		#region Simple values

		/// <summary>Writes a string.</summary>
		public XmlElement WriteString(string value, string elementName, XmlElement parentElement)
		{
			return WriteText(value ?? "", elementName, parentElement);
		}

		/// <summary>Reads a string; an absent element gives an empty string.</summary>
		public string ReadString(string elementName, XmlElement parentElement)
		{
			return ReadText(elementName, parentElement) ?? "";
		}

		/// <summary>Writes a Boolean value.</summary>
		public XmlElement WriteBool(bool value, string elementName, XmlElement parentElement)
		{
			return WriteText(value ? "true" : "false", elementName, parentElement);
		}

		/// <summary>Reads a Boolean value; an absent element gives false.</summary>
		public bool ReadBool(string elementName, XmlElement parentElement)
		{
			return ReadBool(elementName, parentElement, false);
		}

		/// <summary>Reads a Boolean value; an absent element gives the default.</summary>
		public bool ReadBool(string elementName, XmlElement parentElement, bool defaultValue)
		{
			string text = ReadText(elementName, parentElement);
			return text != null ? XmlConvert.ToBoolean(text.ToLowerInvariant()) : defaultValue;
		}

		/// <summary>Writes an integer.</summary>
		public XmlElement WriteInt(int value, string elementName, XmlElement parentElement)
		{
			return WriteText(value.ToString(CultureInfo.InvariantCulture), elementName, parentElement);
		}

		/// <summary>Reads an integer; an absent element gives 0.</summary>
		public int ReadInt(string elementName, XmlElement parentElement)
		{
			return ReadInt(elementName, parentElement, 0);
		}

		/// <summary>Reads an integer; an absent element gives the default.</summary>
		public int ReadInt(string elementName, XmlElement parentElement, int defaultValue)
		{
			string text = ReadText(elementName, parentElement);
			return text != null ? int.Parse(text, CultureInfo.InvariantCulture) : defaultValue;
		}

		/// <summary>Writes a single-precision number.</summary>
		public XmlElement WriteFloat(double value, string elementName, XmlElement parentElement)
		{
			return WriteText(Format(value), elementName, parentElement);
		}

		/// <summary>Reads a single-precision number; an absent element gives 0.</summary>
		public float ReadFloat(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return text != null ? (float)Parse(text) : 0;
		}

		/// <summary>Writes a number.</summary>
		public XmlElement WriteDouble(double value, string elementName, XmlElement parentElement)
		{
			return WriteText(Format(value), elementName, parentElement);
		}

		/// <summary>Reads a number; an absent element gives 0.</summary>
		public double ReadDouble(string elementName, XmlElement parentElement)
		{
			return ReadDouble(elementName, parentElement, 0);
		}

		/// <summary>Reads a number; an absent element gives the default.</summary>
		public double ReadDouble(string elementName, XmlElement parentElement, double defaultValue)
		{
			string text = ReadText(elementName, parentElement);
			return text != null ? Parse(text) : defaultValue;
		}

		/// <summary>Writes a color as #AARRGGBB.</summary>
		public XmlElement WriteColor(Color value, string elementName, XmlElement parentElement)
		{
			return WriteText(value.ToString(CultureInfo.InvariantCulture), elementName, parentElement);
		}

		/// <summary>Reads a color; an absent element gives transparent.</summary>
		public Color ReadColor(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return string.IsNullOrEmpty(text) ? Colors.Transparent : (Color)ColorConverter.ConvertFromString(text);
		}

		/// <summary>Writes an enum value with its type.</summary>
		public XmlElement WriteEnum(object value, string elementName, XmlElement parentElement)
		{
			XmlElement element = WriteText(value.ToString(), elementName, parentElement);
			element.SetAttribute("type", value.GetType().AssemblyQualifiedName);
			return element;
		}

		/// <summary>Reads an enum value of the default's type; an absent element gives the default.</summary>
		public object ReadEnum(string elementName, XmlElement parentElement, object defaultValue)
		{
			string text = ReadText(elementName, parentElement);
			if (string.IsNullOrEmpty(text))
				return defaultValue;
			return Enum.Parse(defaultValue.GetType(), text);
		}

		/// <summary>Reads an enum value written with its type; an absent element gives 0.</summary>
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

		#endregion

		#region Geometry

		/// <summary>Writes a rectangle.</summary>
		public XmlElement WriteRect(Rect rect, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("left", Format(rect.Left));
			element.SetAttribute("top", Format(rect.Top));
			element.SetAttribute("right", Format(rect.Right));
			element.SetAttribute("bottom", Format(rect.Bottom));
			return element;
		}

		/// <summary>Reads a rectangle; an absent element gives an empty rectangle at the origin.</summary>
		public Rect ReadRect(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return new Rect();
			return new Rect(
				new Point(Parse(element.GetAttribute("left")), Parse(element.GetAttribute("top"))),
				new Point(Parse(element.GetAttribute("right")), Parse(element.GetAttribute("bottom"))));
		}

		/// <summary>Writes a size.</summary>
		public XmlElement WriteSizeF(Size size, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("width", Format(size.Width));
			element.SetAttribute("height", Format(size.Height));
			return element;
		}

		/// <summary>Reads a size; an absent element gives Size.Empty.</summary>
		public Size ReadSizeF(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null || !element.HasAttribute("width"))
				return Size.Empty;
			return new Size(Parse(element.GetAttribute("width")), Parse(element.GetAttribute("height")));
		}

		/// <summary>Writes a vector.</summary>
		public XmlElement WriteVector(Vector vector, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("x", Format(vector.X));
			element.SetAttribute("y", Format(vector.Y));
			return element;
		}

		/// <summary>Reads a vector; an absent element gives the zero vector.</summary>
		public Vector ReadVector(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return new Vector();
			return new Vector(Parse(element.GetAttribute("x")), Parse(element.GetAttribute("y")));
		}

		/// <summary>Writes a thickness.</summary>
		public XmlElement WriteThickness(Thickness thickness, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("left", Format(thickness.Left));
			element.SetAttribute("top", Format(thickness.Top));
			element.SetAttribute("right", Format(thickness.Right));
			element.SetAttribute("bottom", Format(thickness.Bottom));
			return element;
		}

		/// <summary>Reads a thickness; an absent element gives zero.</summary>
		public Thickness ReadThickness(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return new Thickness(0);
			return new Thickness(
				Parse(element.GetAttribute("left")), Parse(element.GetAttribute("top")),
				Parse(element.GetAttribute("right")), Parse(element.GetAttribute("bottom")));
		}

		/// <summary>Writes a list of points as "x,y x,y ..." text.</summary>
		public XmlElement WritePointCoordinates(PointCollection points, string elementName, XmlElement parentElement)
		{
			return WritePoints(points.GetArray(), elementName, parentElement);
		}

		/// <summary>Writes the points of a stroke as "x,y x,y ..." text.</summary>
		public XmlElement WritePointCoordinates(System.Windows.Input.StylusPointCollection points, string elementName, XmlElement parentElement)
		{
			List<Point> list = new List<Point>();
			foreach (System.Windows.Input.StylusPoint p in points)
				list.Add(new Point(p.X, p.Y));
			return WritePoints(list, elementName, parentElement);
		}

		private XmlElement WritePoints(IList<Point> points, string elementName, XmlElement parentElement)
		{
			List<string> parts = new List<string>();
			for (int i = 0; i < points.Count; i++)
				parts.Add(Format(points[i].X) + "," + Format(points[i].Y));
			return WriteText(string.Join(" ", parts), elementName, parentElement);
		}

		/// <summary>Reads the points of a stroke written by WritePointCoordinates.</summary>
		public System.Windows.Input.StylusPointCollection ReadPointCoordinates(string elementName, XmlElement parentElement)
		{
			System.Windows.Input.StylusPointCollection points = new System.Windows.Input.StylusPointCollection();
			foreach (Point p in ReadPointList(elementName, parentElement))
				points.Add(new System.Windows.Input.StylusPoint(p.X, p.Y));
			return points;
		}

		/// <summary>Reads a list of points written by WritePointCoordinates.</summary>
		public PointCollection ReadPointCollection(string elementName, XmlElement parentElement)
		{
			return new PointCollection(ReadPointList(elementName, parentElement));
		}

		private List<Point> ReadPointList(string elementName, XmlElement parentElement)
		{
			List<Point> points = new List<Point>();
			string text = ReadText(elementName, parentElement);
			if (string.IsNullOrEmpty(text))
				return points;
			foreach (string part in text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] xy = part.Split(',');
				points.Add(new Point(Parse(xy[0]), Parse(xy[1])));
			}
			return points;
		}

		#endregion

		#region Graphics objects

		/// <summary>Writes a font.</summary>
		public XmlElement WriteFont(Font font, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			if (font == null)
				return element;
			element.SetAttribute("name", font.Name);
			element.SetAttribute("size", Format(font.Size));
			element.SetAttribute("unit", font.Unit.Id.ToString(CultureInfo.InvariantCulture));
			element.SetAttribute("bold", font.Bold ? "true" : "false");
			element.SetAttribute("italic", font.Italic ? "true" : "false");
			element.SetAttribute("underline", font.Underline ? "true" : "false");
			return element;
		}

		/// <summary>Reads a font; an absent element gives null.</summary>
		public Font ReadFont(string elementName, XmlElement parentElement)
		{
			return ReadFont(elementName, parentElement, null);
		}

		/// <summary>Reads a font; an absent element gives the default.</summary>
		public Font ReadFont(string elementName, XmlElement parentElement, Font defaultValue)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null || !element.HasAttribute("name"))
				return defaultValue;

			GraphicsUnit unit = element.HasAttribute("unit") ?
				GraphicsUnit.FromId(int.Parse(element.GetAttribute("unit"), CultureInfo.InvariantCulture), GraphicsUnit.WpfPoint) :
				GraphicsUnit.WpfPoint;
			Font font = new Font(element.GetAttribute("name"), Parse(element.GetAttribute("size")), unit);
			if (element.GetAttribute("bold") == "true")
				font.Weight = FontWeights.Bold;
			if (element.GetAttribute("italic") == "true")
				font.Style = FontStyles.Italic;
			if (element.GetAttribute("underline") == "true")
				font.Decorations.Add(TextDecorations.Underline);
			return font;
		}

		/// <summary>Writes a text format.</summary>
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

		/// <summary>Reads a text format; an absent element gives null.</summary>
		public StringFormat ReadStringFormat(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null || !element.HasAttribute("alignment"))
				return null;
			StringFormat format = new StringFormat();
			format.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), element.GetAttribute("alignment"));
			format.LineAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), element.GetAttribute("line-alignment"));
			format.FormatFlags = (StringFormatFlags)int.Parse(element.GetAttribute("flags"), CultureInfo.InvariantCulture);
			format.Trimming = (StringTrimming)Enum.Parse(typeof(StringTrimming), element.GetAttribute("trimming"));
			return format;
		}

		/// <summary>
		/// Writes an anchor pattern: a registered one by its id, another one with its points.
		/// </summary>
		public XmlElement WriteAnchorPattern(AnchorPattern pattern, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			if (pattern == null)
				return element;
			if (pattern.Id != "")
			{
				element.SetAttribute("id", pattern.Id);
				return element;
			}
			foreach (AnchorPoint point in pattern.Points)
			{
				XmlElement p = AddChildElement("Point", element);
				p.SetAttribute("x", Format(point.X));
				p.SetAttribute("y", Format(point.Y));
				p.SetAttribute("in", point.AllowIncoming ? "true" : "false");
				p.SetAttribute("out", point.AllowOutgoing ? "true" : "false");
				p.SetAttribute("mark", point.MarkStyle.ToString());
			}
			return element;
		}

		/// <summary>
		/// Reads an anchor pattern written by WriteAnchorPattern; an absent or empty element gives
		/// null.
		/// </summary>
		public AnchorPattern ReadAnchorPattern(string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return null;
			if (element.HasAttribute("id"))
				return AnchorPattern.FromId(element.GetAttribute("id"));
			AnchorPointCollection points = new AnchorPointCollection();
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement p = node as XmlElement;
				if (p == null || p.Name != "Point")
					continue;
				points.Add(new AnchorPoint(Parse(p.GetAttribute("x")), Parse(p.GetAttribute("y")),
					p.GetAttribute("in") == "true", p.GetAttribute("out") == "true",
					(MarkStyle)Enum.Parse(typeof(MarkStyle), p.GetAttribute("mark"))));
			}
			return points.Count > 0 ? new AnchorPattern(points) : null;
		}

		/// <summary>Writes a brush as XAML; null writes an empty element.</summary>
		public XmlElement WriteBrush(Brush brush, string elementName, XmlElement parentElement)
		{
			return WriteText(brush != null ? XamlWriter.Save(brush) : "", elementName, parentElement);
		}

		/// <summary>Reads a brush; an empty or absent element gives null.</summary>
		public Brush ReadBrush(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return string.IsNullOrEmpty(text) ? null : XamlReader.Parse(text) as Brush;
		}

		/// <summary>Writes a pen as XAML; null writes an empty element.</summary>
		public XmlElement WritePen(Pen pen, string elementName, XmlElement parentElement)
		{
			return WriteText(pen != null ? XamlWriter.Save(pen) : "", elementName, parentElement);
		}

		/// <summary>Reads a pen; an empty or absent element gives null.</summary>
		public Pen ReadPen(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return string.IsNullOrEmpty(text) ? null : XamlReader.Parse(text) as Pen;
		}

		/// <summary>Writes an object, such as a hosted control, as XAML.</summary>
		public XmlElement WriteXaml(object value, string elementName, XmlElement parentElement)
		{
			return WriteText(value != null ? XamlWriter.Save(value) : "", elementName, parentElement);
		}

		/// <summary>Reads an object written as XAML; an empty or absent element gives null.</summary>
		public object ReadXaml(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			return string.IsNullOrEmpty(text) ? null : XamlReader.Parse(text);
		}

		/// <summary>Writes an image as base-64 PNG data.</summary>
		public XmlElement WriteImage(ImageSource image, string elementName, XmlElement parentElement)
		{
			return WriteText(ImageToString(image), elementName, parentElement);
		}

		/// <summary>Reads an image; an empty or absent element gives null.</summary>
		public ImageSource ReadImage(string elementName, XmlElement parentElement)
		{
			return StringToImage(ReadText(elementName, parentElement));
		}

		internal static string ImageToString(ImageSource image)
		{
			BitmapSource bitmap = image as BitmapSource;
			if (bitmap == null)
				return "";
			PngBitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(bitmap));
			using (MemoryStream stream = new MemoryStream())
			{
				encoder.Save(stream);
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		internal static ImageSource StringToImage(string text)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.CacheOption = BitmapCacheOption.OnLoad;
			image.StreamSource = new MemoryStream(Convert.FromBase64String(text));
			image.EndInit();
			return image;
		}

		/// <summary>Writes SVG content as its XML text.</summary>
		public XmlElement WriteSvg(IxvoTran.Svg.SvgContent svg, string elementName, XmlElement parentElement)
		{
			return WriteText(svg != null && svg.SvgElement != null ? svg.SvgElement.OuterXml : "", elementName, parentElement);
		}

		/// <summary>Reads SVG content written by WriteSvg; null when there is none.</summary>
		public IxvoTran.Svg.SvgContent ReadSvg(string elementName, XmlElement parentElement)
		{
			string text = ReadText(elementName, parentElement);
			if (string.IsNullOrEmpty(text))
				return null;
			XmlDocument document = new XmlDocument();
			document.LoadXml(text);
			IxvoTran.Svg.SvgContent svg = new IxvoTran.Svg.SvgContent();
			svg.Parse(document);
			return svg;
		}

		/// <summary>
		/// Writes a WPF style of the specified target type as XAML.
		/// </summary>
		public void WriteStyle(Type targetType, XmlElement element, Style style)
		{
			element.SetAttribute("TargetType", targetType.FullName);
			element.InnerText = style != null ? XamlWriter.Save(style) : "";
		}

		/// <summary>
		/// Reads a WPF style written by WriteStyle.
		/// </summary>
		public Style ReadStyle(Type targetType, XmlElement element)
		{
			if (element == null || string.IsNullOrEmpty(element.InnerText))
				return null;
			Style style = XamlReader.Parse(element.InnerText) as Style;
			if (style != null && style.TargetType == null)
				style.TargetType = targetType;
			return style;
		}

		#endregion

		#region Item references and tags

		/// <summary>
		/// Creates an item of a class registered with the diagram (Diagram.CreateItem).
		/// </summary>
		public object InstantiateItem(string itemClass)
		{
			return diagram.CreateItem(itemClass);
		}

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

		internal void SetItemId(DiagramItem item, int id)
		{
			itemsById[id] = item;
		}

		/// <summary>
		/// Writes a reference to an item that is saved elsewhere in the document.
		/// </summary>
		public XmlElement WriteItemReference(DiagramItem item, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			element.SetAttribute("id", (item != null ? GetItemId(item) : -1).ToString(CultureInfo.InvariantCulture));
			return element;
		}

		/// <summary>
		/// Reads a reference written by WriteItemReference; the item must have been read before.
		/// </summary>
		public DiagramItem ReadItemReference(XmlElement element)
		{
			DiagramItem item;
			int id = int.Parse(element.GetAttribute("id"), CultureInfo.InvariantCulture);
			return itemsById.TryGetValue(id, out item) ? item : null;
		}

		/// <summary>
		/// Writes an item's tag: the diagram's SerializeTag handlers may write it themselves, else
		/// a string, number or other value with a type converter is written as text with its type.
		/// </summary>
		public XmlElement WriteTag(object item, object tag, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			if (tag == null)
				return element;

			if (diagram != null && diagram.RaiseSerializeTag(item, tag, elementName, element, this))
				return element;

			element.SetAttribute("Type", tag.GetType().AssemblyQualifiedName);
			element.InnerText = Convert.ToString(tag, CultureInfo.InvariantCulture);
			return element;
		}

		/// <summary>
		/// Reads an item's tag written by WriteTag.
		/// </summary>
		public object ReadTag(object item, string elementName, XmlElement parentElement)
		{
			XmlElement element = SelectNode(parentElement, elementName);
			if (element == null)
				return null;

			if (diagram != null)
			{
				object tag;
				if (diagram.RaiseDeserializeTag(item, elementName, element, this, out tag))
					return tag;
			}

			string typeName = element.GetAttribute("Type");
			Type type = string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
			if (type == null)
				return null;
			if (type.IsEnum)
				return Enum.Parse(type, element.InnerText);
			return Convert.ChangeType(element.InnerText, type, CultureInfo.InvariantCulture);
		}

		#endregion

		private Diagram diagram;
		private XmlDocument document;
		private int fileVersion;
		private Dictionary<DiagramItem, int> itemIds = new Dictionary<DiagramItem, int>();
		private Dictionary<int, DiagramItem> itemsById = new Dictionary<int, DiagramItem>();
	}
}
