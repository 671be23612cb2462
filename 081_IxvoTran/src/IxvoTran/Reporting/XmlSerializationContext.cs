using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
using HatchBrush = IxvoTran.Drawing.HatchBrush;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;
using TextureBrush = IxvoTran.Drawing.TextureBrush;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Provides methods to help read and write Report objects from and to XML data.
	/// </summary>
	public sealed class XmlSerializationContext
	{
		/// <summary>
		/// Initializes a new instance of the XmlSerializationContext class.
		/// </summary>
		/// <param name="report">The report object to serialize/deserialize.</param>
		/// <param name="document">The document object to write/read xml data.</param>
		public XmlSerializationContext(Report report, XmlDocument document)
			: this(report, Report.FormatVersion, document)
		{
		}

		internal XmlSerializationContext(Report report, IDesignerHost designerHost, XmlDocument document)
			: this(report, designerHost, Report.FormatVersion, document)
		{
		}

		/// <summary>
		/// Initializes a new instance of the XmlSerializationContext class.
		/// </summary>
		/// <param name="report">The report object to serialize/deserialize.</param>
		/// <param name="fileVersion">The version of the report file format to use when serializing.</param>
		/// <param name="document">The document object to write/read xml data.</param>
		public XmlSerializationContext(Report report, int fileVersion, XmlDocument document)
			: this(report, null, fileVersion, document)
		{
		}

		internal XmlSerializationContext(Report report, IDesignerHost designerHost, int fileVersion, XmlDocument document)
		{
			_report = report;
			_designerHost = designerHost;
			_fileVersion = fileVersion;
			_document = document;

			_brushes = new Hashtable();
			_images = new Hashtable();
			_formatter = new BinaryFormatter();
			_formatter.Binder = new SerializationTypeBinder();
		}

		/// <summary>
		/// Adds a new xml element with the specified name to the specified parent element.
		/// </summary>
		/// <param name="elementName">The name of the new element.</param>
		/// <param name="parentNode">The parent element of the new element.</param>
		/// <returns>The new element.</returns>
		public XmlElement AddChildElement(string elementName, XmlNode parentNode)
		{
			XmlElement childElement = _document.CreateElement(elementName);
			parentNode.AppendChild(childElement);
			return childElement;
		}

		/// <summary>
		/// Adds a new xml element with the specified name to the specified parent element.
		/// </summary>
		/// <param name="elementName">The name of the new element.</param>
		/// <param name="parentNode">The parent element of the new element.</param>
		/// <param name="innerText">The inner text of the new element.</param>
		/// <returns>The new element.</returns>
		public XmlElement AddChildElement(string elementName, XmlNode parentNode, string innerText)
		{
			XmlElement childElement = AddChildElement(elementName, parentNode);
			childElement.InnerText = innerText;
			return childElement;
		}

		internal IComponent CreateNamedComponent(Type type, string name)
		{
			if (name == "")
				name = null;

			if (_designerHost != null)
				return _designerHost.CreateComponent(type, name);

			IComponent comp = Activator.CreateInstance(type) as IComponent;
			if (comp == null)
				return null;

			if (!string.IsNullOrEmpty(name))
			{
				Page pageComp = comp as Page;
				if (pageComp != null)
					pageComp.Name = name;

				ReportItem itemComp = comp as ReportItem;
				if (itemComp != null)
					itemComp.Name = name;
			}

			return comp;
		}

		/// <summary>
		/// Serializes a data source.
		/// </summary>
		/// <param name="dataSource">The data source object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element or null
		/// if the object cannot be serializsed.</returns>
		public XmlElement WriteDataSource(object dataSource, string elementName, XmlElement parentElement)
		{
			SerializeDataSourceEventArgs ea = new SerializeDataSourceEventArgs();
			ea.DataSource = dataSource;
			OnSerializeDataSource(ea);

			if (string.IsNullOrEmpty(ea.Name))
				return null;

			return WriteString(ea.Name, elementName, parentElement);
		}

		/// <summary>
		/// Deserializes a data source.
		/// </summary>
		/// <param name="elementName">The name of the xml element from which to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized data source or null if the specified element does not exists.</returns>
		public object ReadDataSource(string elementName, XmlElement parentElement)
		{
			string name = ReadString(elementName, parentElement);
			if (string.IsNullOrEmpty(name))
				return null;

			SerializeDataSourceEventArgs ea = new SerializeDataSourceEventArgs();
			ea.Name = name;
			OnDeserializeDataSource(ea);

			return ea.DataSource;
		}

		internal IComponent FindComponent(string name)
		{
			if (_designerHost == null)
				return null;

			IContainer container = _designerHost.GetService(typeof(IContainer)) as IContainer;
			if (container == null)
				return null;

			return container.Components[name];
		}

		internal XmlElement WriteReportItem(ReportItem item, XmlElement parentElement)
		{
			string elementName = "Unknown";

			if (item is Barcode)
				elementName = "Barcode";
			else if (item is BarChart)
				elementName = "BarChart";
			else if (item is Canvas)
				elementName = "Canvas";
			else if (item is ControlWrapper)
				elementName = "ControlWrapper";
			else if (item is SideBySideContainer)
				elementName = "SideBySideContainer";
			else if (item is DataRange)
				elementName = "DataRange";
			else if (item is DataRangeSection)
				elementName = "DataRangeSection";
			else if (item is Ellipse)
				elementName = "Ellipse";
			else if (item is Label)
				elementName = "Label";
			else if (item is Line)
				elementName = "Line";
			else if (item is LineChart)
				elementName = "LineChart";
			else if (item is PageBreak)
				elementName = "PageBreak";
			else if (item is PageSection)
				elementName = "PageSection";
			else if (item is Picture)
				elementName = "Picture";
			else if (item is PieChart)
				elementName = "PieChart";
			else if (item is RadarChart)
				elementName = "RadarChart";

			XmlElement element = AddChildElement(elementName, parentElement);
			item.SaveProperties(element, this);
			element.SetAttribute("Name", item.Name);
			return element;
		}

		internal ReportItem ReadReportItem(XmlElement element)
		{
			string itemName = element.GetAttribute("Name");
			Type itemType = null;

			switch (element.Name)
			{
				// ReportItems
				case "Barcode":
					itemType = typeof(Barcode);
					break;
				case "BarChart":
					itemType = typeof(BarChart);
					break;
				case "Canvas":
					itemType = typeof(Canvas);
					break;
				case "ControlWrapper":
					itemType = typeof(ControlWrapper);
					break;
				case "DataRange":
					itemType = typeof(DataRange);
					break;
				case "SideBySideContainer":
					itemType = typeof(SideBySideContainer);
					break;
				case "DataRangeSection":
					itemType = typeof(DataRangeSection);
					break;
				case "Ellipse":
					itemType = typeof(Ellipse);
					break;
				case "Label":
					itemType = typeof(Label);
					break;
				case "Line":
					itemType = typeof(Line);
					break;
				case "LineChart":
					itemType = typeof(LineChart);
					break;
				case "PageBreak":
					itemType = typeof(PageBreak);
					break;
				case "PageSection":
					itemType = typeof(PageSection);
					break;
				case "Picture":
					itemType = typeof(Picture);
					break;
				case "PieChart":
					itemType = typeof(PieChart);
					break;
				case "RadarChart":
					itemType = typeof(RadarChart);
					break;
			}

			if (itemType == null)
				return null;

			ReportItem item = CreateNamedComponent(itemType, itemName) as ReportItem;
			if (item == null)
				return null;

			item.LoadProperties(element, this);
			return item;
		}

		internal XmlElement WriteReportItems(IList<ReportItem> collection, string elementName, XmlElement parentElement)
		{
			XmlElement collElement = AddChildElement(elementName, parentElement);
			foreach (ReportItem reportItem in collection)
				WriteReportItem(reportItem, collElement);

			return collElement;
		}

		internal IList<ReportItem> ReadReportItems(string elementName, XmlElement parentElement)
		{
			List<ReportItem> collection = new List<ReportItem>();

			XmlElement collElement = Utilities2.SelectSingleElement(parentElement, elementName);
			if (collElement == null)
				return collection;

			foreach (XmlElement command in collElement.ChildNodes)
			{
				ReportItem child = ReadReportItem(command);
				if (child != null)
					collection.Add(child);
			}

			return collection;
		}

		/// <summary>
		/// Serializes a string.
		/// </summary>
		/// <param name="value">The string to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteString(string value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, value);
		}

		/// <summary>
		/// Serializes bool value.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteBool(bool value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatBool(value));
		}

		/// <summary>
		/// Serializes a Unicode character.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteChar(char value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatChar(value));
		}

		/// <summary>
		/// Serializes a decimal value.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteDecimal(decimal value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatDecimal(value));
		}

		/// <summary>
		/// Serializes an 8-bit unsigned integer.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteByte(byte value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatByte(value));
		}

		/// <summary>
		/// Serializes an 8-bit signed integer.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteSByte(sbyte value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatSByte(value));
		}

		/// <summary>
		/// Serializes a 32-bit integer.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteInt(int value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatInt(value));
		}

		/// <summary>
		/// Serializes a 16-bit integer.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteShort(short value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatShort(value));
		}

		/// <summary>
		/// Serializes a 64-bit integer.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteLong(long value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatLong(value));
		}

		/// <summary>
		/// Serializes a 32-bit unsigned integer.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteUInt(uint value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatUInt(value));
		}

		/// <summary>
		/// Serializes a 16-bit unsigned integer.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteUShort(ushort value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatUShort(value));
		}

		/// <summary>
		/// Serializes a 64-bit unsigned integer.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteULong(ulong value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatULong(value));
		}

		/// <summary>
		/// Serializes a float value.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteFloat(float value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatFloat(value));
		}

		/// <summary>
		/// Serializes a double value.
		/// </summary>
		/// <param name="value">The the value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteDouble(double value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatDouble(value));
		}

		/// <summary>
		/// Serializes a SizeF value.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteSizeF(SizeF value, string elementName, XmlElement parentElement)
		{
			String text = ValueConverter.FormatFloat(value.Width) + ", " + ValueConverter.FormatFloat(value.Height);
			return AddChildElement(elementName, parentElement, text);
		}
		
		/// <summary>
		/// Serializes a RectangleF value.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteRectangleF(RectangleF value, string elementName, XmlElement parentElement)
		{
			String rectF = ValueConverter.FormatFloat(value.X) + ", " + ValueConverter.FormatFloat(value.Y) + ", " + ValueConverter.FormatFloat(value.Width) + ", " + ValueConverter.FormatFloat(value.Height);
			return AddChildElement(elementName, parentElement, rectF);
		}

		/// <summary>
		/// Serializes a PointF value.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WritePointF(PointF value, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, WritePointF(value));
		}

		private string WritePointF(PointF pointF)
		{
			return ValueConverter.FormatFloat(pointF.X) + ", " + ValueConverter.FormatFloat(pointF.Y);
		}

		/// <summary>
		/// Serializes a Location object.
		/// </summary>
		/// <param name="location">The location object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element or null if
		/// the object cannot be serializsed.</returns>
		public XmlElement WriteLocation(Location location, string elementName, XmlElement parentElement)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(location);
			if (converter == null || !converter.CanConvertTo(typeof(string)))
				return null;

			return AddChildElement(elementName, parentElement, (string)converter.ConvertTo(location, typeof(string)));
		}

		/// <summary>
		/// Serializes a Dimension object.
		/// </summary>
		/// <param name="dimension">The Dimension object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element or null if
		/// the object cannot be serializsed.</returns>
		public XmlElement WriteDimension(Dimension dimension, string elementName, XmlElement parentElement)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(dimension);
			if (converter == null || !converter.CanConvertTo(typeof(string)))
				return null;

			return AddChildElement(elementName, parentElement, (string)converter.ConvertTo(dimension, typeof(string)));
		}

		/// <summary>
		/// Serializes a Margins object.
		/// </summary>
		/// <param name="margins">The Margins object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element or null if
		/// the object cannot be serializsed.</returns>
		public XmlElement WriteMargins(Margins margins, string elementName, XmlElement parentElement)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(margins);
			if (converter == null || !converter.CanConvertTo(typeof(string)))
				return null;

			return AddChildElement(elementName, parentElement, (string)converter.ConvertTo(margins, typeof(string)));
		}

		internal XmlElement WriteBrushes(BrushCollection collection, string elementName, string subElementName, XmlElement parentElement)
		{
			if (collection == null)
				return null;

			XmlElement collectionElement = AddChildElement(elementName, parentElement);
			foreach (Brush br in collection)
				WriteBrush(br, subElementName, collectionElement);

			return collectionElement;
		}

		internal XmlElement WritePens(PenCollection collection, string elementName, string subElementName, XmlElement parentElement)
		{
			if (collection == null)
				return null;

			XmlElement collectionElement = AddChildElement(elementName, parentElement);
			foreach (Pen pen in collection)
				WritePen(pen, subElementName, collectionElement);

			return collectionElement;
		}

		/// <summary>
		/// Serializes a Border object.
		/// </summary>
		/// <param name="border">The Border object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteBorder(Border border, string elementName, XmlElement parentElement)
		{
			if (border == null)
				return null;

			XmlElement borderElement = AddChildElement(elementName, parentElement);

			WriteEnum(border.LeftAlignment, "LeftAlignment", borderElement);
			WriteColor(border.LeftColor, "LeftColor", borderElement);
			WriteEnum(border.LeftDashStyle, "LeftDashStyle", borderElement);
			WriteBool(border.LeftVisible, "LeftVisible", borderElement);
			WriteFloat(border.LeftWidth, "LeftWidth", borderElement);

			WriteEnum(border.TopAlignment, "TopAlignment", borderElement);
			WriteColor(border.TopColor, "TopColor", borderElement);
			WriteEnum(border.TopDashStyle, "TopDashStyle", borderElement);
			WriteBool(border.TopVisible, "TopVisible", borderElement);
			WriteFloat(border.TopWidth, "TopWidth", borderElement);

			WriteEnum(border.RightAlignment, "RightAlignment", borderElement);
			WriteColor(border.RightColor, "RightColor", borderElement);
			WriteEnum(border.RightDashStyle, "RightDashStyle", borderElement);
			WriteBool(border.RightVisible, "RightVisible", borderElement);
			WriteFloat(border.RightWidth, "RightWidth", borderElement);

			WriteEnum(border.BottomAlignment, "BottomAlignment", borderElement);
			WriteColor(border.BottomColor, "BottomColor", borderElement);
			WriteEnum(border.BottomDashStyle, "BottomDashStyle", borderElement);
			WriteBool(border.BottomVisible, "BottomVisible", borderElement);
			WriteFloat(border.BottomWidth, "BottomWidth", borderElement);

			return borderElement;
		}

		/// <summary>
		/// Serializes a Brush object.
		/// </summary>
		/// <param name="brush">The brush object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteBrush(Brush brush, string elementName, XmlElement parentElement)
		{
			if (brush == null)
				return null;

			int brushId;
			if (_brushes.Contains(brush))
				brushId = (int)_brushes[brush];
			else
			{
				brushId = _brushes.Count;
				_brushes[brush] = brushId;
			}

			XmlElement brushElement = AddChildElement(elementName, parentElement);
			brushElement.SetAttribute("Id", ValueConverter.FormatInt(brushId));
			return brushElement;
		}

		internal void WriteBrushTable(XmlElement parentElement)
		{
			XmlElement brushesElement = AddChildElement("Brushes", parentElement);
			foreach (Brush brush in _brushes.Keys)
			{
				int id = (int)_brushes[brush];
				XmlElement brushElement = AddChildElement("Brush", brushesElement);
				brushElement.SetAttribute("Id", ValueConverter.FormatInt(id));

				if (brush is SolidBrush)
				{
					SolidBrush solidBrush = brush as SolidBrush;
					brushElement.SetAttribute("Type", "SolidBrush");
					WriteColor(solidBrush.Color, "Color", brushElement);
				}
				else if (brush is LinearGradientBrush)
				{
					LinearGradientBrush linearBrush = brush as LinearGradientBrush;
					brushElement.SetAttribute("Type", "LinearGradientBrush");
					WriteFloat(linearBrush.Angle, "Angle", brushElement);

					if (linearBrush.Blend != null)
					{
						XmlElement blendElement = AddChildElement("Blend", brushElement);
						WriteFloatArray(linearBrush.Blend.Positions, "Positions", "Position", blendElement);
						WriteFloatArray(linearBrush.Blend.Factors, "Factors", "Factor", blendElement);
					}

					WriteColor(linearBrush.LinearColors[0], "StartColor", brushElement);
					WriteColor(linearBrush.LinearColors[1], "EndColor", brushElement);

					if (linearBrush.InterpolationColors != null)
					{
						XmlElement blendElement = AddChildElement("InterpolationColors", brushElement);
						WriteFloatArray(linearBrush.InterpolationColors.Positions, "Positions", "Position", blendElement);
						WriteColorArray(linearBrush.InterpolationColors.Colors, "Colors", "Color", blendElement);
					}

				}
				else if (brush is HatchBrush)
				{
					HatchBrush hatchBrush = brush as HatchBrush;
					brushElement.SetAttribute("Type", "HatchBrush");
					WriteColor(hatchBrush.ForegroundColor, "ForegroundColor", brushElement);
					WriteColor(hatchBrush.BackgroundColor, "BackgroundColor", brushElement);
					WriteEnum(hatchBrush.HatchStyle, "HatchStyle", brushElement);
				}
				else if (brush is PathGradientBrush)
				{
					PathGradientBrush pathBrush = brush as PathGradientBrush;
					brushElement.SetAttribute("Type", "PathGradientBrush");
					WritePointF(pathBrush.CenterPoint, "Center", brushElement);
					WriteColor(pathBrush.CenterColor, "CenterColor", brushElement);
					WriteColor(pathBrush.SurroundingColor, "SurroundingColor", brushElement);

					if (pathBrush.InterpolationColors != null)
					{
						XmlElement blendElement = AddChildElement("Blend", brushElement);
						WriteFloatArray(pathBrush.InterpolationColors.Positions, "Positions", "Position", blendElement);
						WriteColorArray(pathBrush.InterpolationColors.Colors, "Colors", "Color", blendElement);
					}
				}
				else if (brush is TextureBrush)
				{
					TextureBrush textureBrush = brush as TextureBrush;
					brushElement.SetAttribute("Type", "TextureBrush");
					WriteEnum(textureBrush.WrapMode, "WrapMode", brushElement);
					WriteImage(textureBrush.Image, "Image", brushElement);
				}
			}
		}

		/// <summary>
		/// Serializes an array of floating point values.
		/// </summary>
		/// <param name="array">The array to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="subElementName">The name of the elements to create for each value inside the array.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteFloatArray(float[] array, string elementName, string subElementName, XmlElement parentElement)
		{
			if (array == null)
				return null;

			XmlElement arrayElement = AddChildElement(elementName, parentElement);
			foreach (float value in array)
				WriteFloat(value, subElementName, arrayElement);

			return arrayElement;
		}

		/// <summary>
		/// Serializes an array of Color objects.
		/// </summary>
		/// <param name="array">The array to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="subElementName">The name of the elements to create for each value inside the array.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteColorArray(Color[] array, string elementName, string subElementName, XmlElement parentElement)
		{
			if (array == null)
				return null;

			XmlElement arrayElement = AddChildElement(elementName, parentElement);
			foreach (Color color in array)
				WriteColor(color, subElementName, arrayElement);

			return arrayElement;
		}


		/// <summary>
		/// Serializes a Pen object.
		/// </summary>
		/// <param name="pen">The Pen object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WritePen(Pen pen, string elementName, XmlElement parentElement)
		{
			if (pen == null)
				return null;

			XmlElement penElement = AddChildElement(elementName, parentElement);

			WriteBrush(pen.Brush, "Brush", penElement);
			WriteColor(pen.Color, "Color", penElement);
			WriteFloatArray(pen.CompoundArray, "CompoundArray", "Value", penElement);
			WriteFloat(pen.DashOffset, "DashOffset", penElement);
			WriteFloatArray(pen.DashPattern, "DashPattern", "Value", penElement);
			WriteEnum(pen.DashStyle, "DashStyle", penElement);
			WriteEnum(pen.LineJoin, "LineJoin", penElement);
			WriteFloat(pen.MiterLimit, "MiterLimit", penElement);
			WriteFloat(pen.Width, "Width", penElement);

			return penElement;
		}

		/// <summary>
		/// Serializes a DateTime value.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteDateTime(DateTime value, string elementName, XmlElement parentElement)
		{
			XmlElement element = AddChildElement(elementName, parentElement);
			WriteInt(value.Year, "Year", element);
			WriteInt(value.Month, "Month", element);
			WriteInt(value.Day, "Day", element);
			WriteInt(value.Hour, "Hour", element);
			
			WriteInt(value.Minute, "Minute", element);
			WriteInt(value.Second, "Second", element);
			WriteInt(value.Millisecond, "Millisecond", element);
			return element;
		}

		/// <summary>
		/// Serializes a Font object.
		/// </summary>
		/// <param name="font">The Font object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteFont(Font font, string elementName, XmlElement parentElement)
		{
			if (font == null)
				return null;

			XmlElement fontElement = AddChildElement(elementName, parentElement);

			WriteString(font.Name, "Name", fontElement);
			WriteFloat(font.Size, "Size", fontElement);
			WriteEnum(font.Unit, "Unit", fontElement);
			WriteBool(font.Bold, "Bold", fontElement);
			WriteBool(font.Italic, "Italic", fontElement);
			WriteBool(font.Underline, "Underline", fontElement);
			WriteBool(font.Strikeout, "Strikeout", fontElement);
			WriteInt(font.GdiCharSet, "GdiCharSet", fontElement);

			return fontElement;
		}

		/// <summary>
		/// Serializes an Enum value.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteEnum(object value, string elementName, XmlElement parentElement)
		{
			return WriteInt((int)value, elementName, parentElement);
		}

		/// <summary>
		/// Serializes a Stream object.
		/// </summary>
		/// <param name="stream">The stream to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteStream(Stream stream, string elementName, XmlElement parentElement)
		{
			return WriteString(ValueConverter.StreamToBase64(stream), elementName, parentElement);
		}

		/// <summary>
		/// Serializes an Image object.
		/// </summary>
		/// <param name="image">The image object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteImage(Image image, string elementName, XmlElement parentElement)
		{
			if (image == null)
				return null;

			int imageId;
			if (_images.Contains(image))
				imageId = (int)_images[image];
			else
			{
				imageId = _images.Count;
				_images[image] = imageId;
			}

			XmlElement imageElement = AddChildElement(elementName, parentElement);
			imageElement.SetAttribute("Id", ValueConverter.FormatInt(imageId));
			return imageElement;
		}

		internal void WriteImageTable(XmlElement parentElement)
		{
			XmlElement imagesElement = AddChildElement("Images", parentElement);
			imagesElement.SetAttribute("Count", ValueConverter.FormatInt(_images.Count));

			foreach (Image image in _images.Keys)
			{
				int id = (int)_images[image];

				XmlElement imageElement = AddChildElement("Image", imagesElement);
				imageElement.SetAttribute("Id", ValueConverter.FormatInt(id));
				imageElement.InnerText = ValueConverter.FormatBase64Image(image);
			}
		}

		/// <summary>
		/// Serializes a Color object.
		/// </summary>
		/// <param name="color">The color object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteColor(Color color, string elementName, XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, ValueConverter.FormatColor(color));
		}

		/// <summary>
		/// Serializes a StringFormat object.
		/// </summary>
		/// <param name="stringFormat">The StringFormat object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>	
		public XmlElement WriteStringFormat(StringFormat stringFormat, string elementName, XmlElement parentElement)
		{
			if (stringFormat == null)
				return null;

			XmlElement strFormatElement = AddChildElement(elementName, parentElement);

			WriteEnum(stringFormat.Alignment, "Alignment", strFormatElement);
			WriteEnum(stringFormat.FormatFlags, "FormatFlags", strFormatElement);
			WriteEnum(stringFormat.LineAlignment, "LineAlignment", strFormatElement);
			WriteEnum(stringFormat.Trimming, "Trimming", strFormatElement);

			return strFormatElement;
		}

		/// <summary>
		/// Serializes a Hashtable object.
		/// </summary>
		/// <param name="hashtable">The Hashtable object to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteHashtable(Hashtable hashtable, string elementName, XmlElement parentElement)
		{
			if (hashtable == null)
				return null;

			XmlElement hashtableElement = AddChildElement(elementName, parentElement);
			foreach (object key in hashtable.Keys)
			{
				object val = hashtable[key];

				XmlElement itemElement = AddChildElement("Item", hashtableElement);
				WriteObject(key, "Key", itemElement);
				WriteObject(val, "Value", itemElement);
			}

			return hashtableElement;
		}

		private XmlElement WriteObject(object value, string elementName, XmlElement parentElement, bool throwException)
		{
			if (value == null)
				return null;

			int typeId = 0;
			XmlElement objectElement = null;

			if (value is string)
			{
				typeId = 1;
				objectElement = WriteString(value as string, elementName, parentElement);
			}
			else if (value is bool)
			{
				typeId = 2;
				objectElement = WriteBool((bool)value, elementName, parentElement);
			}
			else if (value is byte)
			{
				typeId = 3;
				objectElement = WriteByte((byte)value, elementName, parentElement);
			}
			else if (value is char)
			{
				typeId = 4;
				objectElement = WriteChar((char)value, elementName, parentElement);
			}
			else if (value is decimal)
			{
				typeId = 5;
				objectElement = WriteDecimal((decimal)value, elementName, parentElement);
			}
			else if (value is double)
			{
				typeId = 6;
				objectElement = WriteDouble((double)value, elementName, parentElement);
			}
			else if (value is short)
			{
				typeId = 7;
				objectElement = WriteShort((short)value, elementName, parentElement);
			}
			else if (value is int)
			{
				typeId = 8;
				objectElement = WriteInt((int)value, elementName, parentElement);
			}
			else if (value is long)
			{
				typeId = 9;
				objectElement = WriteLong((long)value, elementName, parentElement);
			}
			else if (value is sbyte)
			{
				typeId = 10;
				objectElement = WriteSByte((sbyte)value, elementName, parentElement);
			}
			else if (value is float)
			{
				typeId = 11;
				objectElement = WriteFloat((float)value, elementName, parentElement);
			}
			else if (value is ushort)
			{
				typeId = 12;
				objectElement = WriteUShort((ushort)value, elementName, parentElement);
			}
			else if (value is uint)
			{
				typeId = 13;
				objectElement = WriteUInt((uint)value, elementName, parentElement);
			}
			else if (value is ulong)
			{
				typeId = 14;
				objectElement = WriteULong((ulong)value, elementName, parentElement);
			}
			else
			{
				typeId = 0;
				MemoryStream stream = new MemoryStream();

				bool failed = false;
				try
				{
					_formatter.Serialize(stream, value);
				}
				catch (SerializationException)
				{
					if (throwException)
					{
						stream.Close();
						throw;
					}

					failed = true;
				}

				if (!failed)
				{
					stream.Position = 0;
					objectElement = WriteStream(stream, elementName, parentElement);
				}
				else
				{
					TypeConverter converter = TypeDescriptor.GetConverter(value);
					if (converter != null && converter.CanConvertTo(typeof(string)))
					{
						string val = string.Format("{0}:{1}", value.GetType().FullName,
							converter.ConvertTo(value, typeof(string)) as string);

						objectElement = WriteString(val, elementName, parentElement);
					}
				}
			}

			if (objectElement != null)
				objectElement.SetAttribute("Type", ValueConverter.FormatInt(typeId));

			return objectElement;
		}

		/// <summary>
		/// Serializes an object of any .NET primitive type.
		/// </summary>
		/// <param name="value">The value to serialize.</param>
		/// <param name="elementName">The name of the xml element to create.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>An XmlElement object representing the new element.</returns>
		public XmlElement WriteObject(object value, string elementName, XmlElement parentElement)
		{
			return WriteObject(value, elementName, parentElement, true);
		}

		/// <summary>
		/// Deserializes a string value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized string value.</returns>
		public string ReadString(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return "";

			return element.InnerText;
		}

		/// <summary>
		/// Deserializes a string to Boolean value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <param name="defaultValue">The default value returned in case the element does not exist.</param>
		/// <returns>The deserialized Boolean value.</returns>
		public bool ReadBool(string elementName, XmlElement parentElement, bool defaultValue)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return defaultValue;

			return ValueConverter.ParseBool(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to Boolean value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Boolean value.</returns>
		public bool ReadBool(string elementName, XmlElement parentElement)
		{
			return ReadBool(elementName, parentElement, false);
		}

		/// <summary>
		/// Deserializes a string to Decimal value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Decimal value.</returns>
		public decimal ReadDecimal(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return Decimal.Zero;

			return ValueConverter.ParseDecimal(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to Byte value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Byte value.</returns>
		public byte ReadByte(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseByte(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to SByte value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized SByte value.</returns>
		public sbyte ReadSByte(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseSByte(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to Char value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Char value.</returns>
		public char ReadChar(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 'a';

			return ValueConverter.ParseChar(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to Int value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Int value.</returns>
		public int ReadInt(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseIntOrDefault(element.InnerText, 0);
		}

		/// <summary>
		/// Deserializes a string to Short value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Short value.</returns>
		public short ReadShort(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseShort(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to Long value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Long value.</returns>
		public long ReadLong(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseLong(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to UInt value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized UInt value.</returns>
		public uint ReadUInt(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseUInt(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to UShort value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized UShort value.</returns>
		public ushort ReadUShort(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseUShort(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to ULong value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized ULong value.</returns>
		public ulong ReadULong(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseULong(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to Float value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Float value.</returns>
		public float ReadFloat(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseFloat(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to Double value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Double value.</returns>
		public double ReadDouble(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return 0;

			return ValueConverter.ParseDouble(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to a SizeF structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized SizeF structure.</returns>
		public SizeF ReadSizeF(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null)
				return SizeF.Empty;

			string[] sizes = element.InnerText.Split(',');
			return new SizeF()
			{
				Width = ValueConverter.ParseFloat(sizes[0].Trim()),
				Height = ValueConverter.ParseFloat(sizes[1].Trim())
			};
		}

		/// <summary>
		/// Deserializes a string to a RectangleF structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized RectangleF structure.</returns>
		public RectangleF ReadRectangleF(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null)
				return RectangleF.Empty;

			string[] dims = element.InnerText.Split(',');
			return new RectangleF()
			{
				X = ValueConverter.ParseFloat(dims[0].Trim()),
				Y = ValueConverter.ParseFloat(dims[1].Trim()),
				Width = ValueConverter.ParseFloat(dims[2].Trim()),
				Height = ValueConverter.ParseFloat(dims[3].Trim()),
			};
		}

		/// <summary>
		/// Deserializes a string to a PointF structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized PointF structure.</returns>
		public PointF ReadPointF(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null)
				return PointF.Empty;

			return ReadPointF(element.InnerText);
		}

		private PointF ReadPointF(string data)
		{
			string[] pt = data.Split(',');
			return new PointF()
			{
				X = ValueConverter.ParseFloat(pt[0].Trim()),
				Y = ValueConverter.ParseFloat(pt[1].Trim()),
			};
		}

		/// <summary>
		/// Deserializes a string to a Location structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Location structure.</returns>
		public Location ReadLocation(string elementName, XmlElement parentElement)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Location));
			if (converter == null || !converter.CanConvertFrom(typeof(string)))
				return Location.Empty;

			return (Location)converter.ConvertFrom(ReadString(elementName, parentElement));
		}

		/// <summary>
		/// Deserializes a string to a Dimension structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Dimension structure.</returns>
		public Dimension ReadDimension(string elementName, XmlElement parentElement)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Dimension));
			if (converter == null || !converter.CanConvertFrom(typeof(string)))
				return Dimension.Empty;

			return (Dimension)converter.ConvertFrom(ReadString(elementName, parentElement));
		}

		/// <summary>
		/// Deserializes a string to a Margins structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Margins structure.</returns>
		public Margins ReadMargins(string elementName, XmlElement parentElement)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Margins));
			if (converter == null || !converter.CanConvertFrom(typeof(string)))
				return null;

			return (Margins)converter.ConvertFrom(ReadString(elementName, parentElement));
		}

		internal BrushCollection ReadBrushes(string elementName, string subElementName, XmlElement parentElement)
		{
			XmlElement collectionElement = Utilities2.SelectSingleElement(parentElement, elementName);
			if (collectionElement == null)
				return null;

			XmlNodeList subElements = Utilities2.SelectNodeList(collectionElement, subElementName);

			BrushCollection brCollection = new BrushCollection();

			foreach (XmlElement element in subElements)
				brCollection.Add(ReadBrush(element));

			return brCollection;
		}

		internal PenCollection ReadPens(string elementName, string subElementName, XmlElement parentElement)
		{
			XmlElement collectionElement = Utilities2.SelectSingleElement(parentElement, elementName);
			if (collectionElement == null)
				return null;

			XmlNodeList subElements = Utilities2.SelectNodeList(collectionElement, subElementName);

			PenCollection penCollection = new PenCollection();

			foreach (XmlElement element in subElements)
				penCollection.Add(ReadPen(element));

			return penCollection;
		}

		/// <summary>
		/// Deserializes a string to a Border structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Border structure.</returns>
		public Border ReadBorder(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return null;

			Border border = new Border();

			border.LeftAlignment = (PenAlignment)ReadEnum("LeftAlignment", element);
			border.LeftColor = ReadColor("LeftColor", element);
			border.LeftDashStyle = (DashStyle)ReadEnum("LeftDashStyle", element);
			border.LeftVisible = ReadBool("LeftVisible", element);
			border.LeftWidth = ReadFloat("LeftWidth", element);

			border.TopAlignment = (PenAlignment)ReadEnum("TopAlignment", element);
			border.TopColor = ReadColor("TopColor", element);
			border.TopDashStyle = (DashStyle)ReadEnum("TopDashStyle", element);
			border.TopVisible = ReadBool("TopVisible", element);
			border.TopWidth = ReadFloat("TopWidth", element);

			border.RightAlignment = (PenAlignment)ReadEnum("RightAlignment", element);
			border.RightColor = ReadColor("RightColor", element);
			border.RightDashStyle = (DashStyle)ReadEnum("RightDashStyle", element);
			border.RightVisible = ReadBool("RightVisible", element);
			border.RightWidth = ReadFloat("RightWidth", element);

			border.BottomAlignment = (PenAlignment)ReadEnum("BottomAlignment", element);
			border.BottomColor = ReadColor("BottomColor", element);
			border.BottomDashStyle = (DashStyle)ReadEnum("BottomDashStyle", element);
			border.BottomVisible = ReadBool("BottomVisible", element);
			border.BottomWidth = ReadFloat("BottomWidth", element);

			return border;
		}


		/// <summary>
		/// Deserializes a string to a Brush.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Brush structure.</returns>
		public Brush ReadBrush(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return null;

			return ReadBrush(element);
		}

		private Brush ReadBrush(XmlElement element)
		{
			// WriteBrush marks a reference with "Id"; "Ref" is read as well.
			string refName = element.HasAttribute("Ref") ? "Ref" : "Id";
			if (element.HasAttribute(refName))
			{
				int id = ValueConverter.ParseInt(element.GetAttribute(refName));
				if (!_brushes.Contains(id))
					return null;

				return _brushes[id] as Brush;
			}

			XmlElement subElement = Utilities2.SelectSingleElement(element, "Brush");
			if (subElement != null)
				return GraphicObject.Deserialize(subElement.InnerText) as Brush;
			return null;
		}

		internal void ReadBrushTable(XmlElement parentElement)
		{
			XmlElement brushesElement = Utilities2.SelectSingleElement(parentElement, "Brushes");
			if (brushesElement == null)
				return;

			foreach (XmlElement brushElement in Utilities2.SelectNodeList(brushesElement, "Brush"))
			{
				Brush brush = null;

				int id = ValueConverter.ParseInt(brushElement.GetAttribute("Id"));
				string type = brushElement.GetAttribute("Type");
				switch (type)
				{
					case "SolidBrush":
						brush = new SolidBrush(Color.Empty) { Color = ReadColor("Color", brushElement) };
						break;
					case "LinearGradientBrush":
						LinearGradientBrush linearBrush = new LinearGradientBrush(Color.Empty, Color.Empty, 0);
						linearBrush.Angle = ReadFloat("Angle", brushElement);

						XmlElement blendElement = brushElement.SelectSingleNode("Blend") as XmlElement;
						if (blendElement != null)
						{
							float[] positions = ReadFloatArray("Positions", "Position", blendElement);
							float[] factors = ReadFloatArray("Factors", "Factor", blendElement);

							linearBrush.Blend = new Blend();
							linearBrush.Blend.Positions = positions;
							linearBrush.Blend.Factors = factors;
						}
						linearBrush.LinearColors[0] = ReadColor("StartColor", brushElement);
						linearBrush.LinearColors[1] = ReadColor("EndColor", brushElement);
						XmlElement iColorsElement = brushElement.SelectSingleNode("InterpolationColors") as XmlElement;
						if (iColorsElement != null)
						{
							float[] positions = ReadFloatArray("Positions", "Position", iColorsElement);
							Color[] colors = ReadColorArray("Colors", "Color", iColorsElement);

							linearBrush.InterpolationColors = new ColorBlend();
							linearBrush.InterpolationColors.Positions = positions;
							linearBrush.InterpolationColors.Colors = colors;

						}
						brush = linearBrush;
						break;
					case "HatchBrush":
						brush = new HatchBrush(HatchStyle.Percent50, Color.Empty)
						{
							ForegroundColor = ReadColor("ForegroundColor", brushElement),
							BackgroundColor = ReadColor("BackgroundColor", brushElement),
							HatchStyle = (HatchStyle)ReadEnum("HatchStyle", brushElement)
						};
						break;
					case "PathGradientBrush":
						PathGradientBrush pathBrush = new PathGradientBrush(Color.Empty, Color.Empty);
						pathBrush.CenterPoint = ReadPointF("Center", brushElement);
						pathBrush.CenterColor = ReadColor("CenterColor", brushElement);
						pathBrush.SurroundingColor = ReadColor("SurroundingColor", brushElement);

						XmlElement pBlendElement = brushElement.SelectSingleNode("Blend") as XmlElement;
						if (pBlendElement != null)
						{
							float[] positions = ReadFloatArray("Positions", "Position", pBlendElement);
							Color[] colors = ReadColorArray("Colors", "Color", pBlendElement);

							pathBrush.InterpolationColors = new ColorBlend();
							pathBrush.InterpolationColors.Positions = positions;
							pathBrush.InterpolationColors.Colors = colors;
						}

						brush = pathBrush;

						break;
					case "TextureBrush":
						brush = new TextureBrush((Image)null)
						{
							WrapMode = (WrapMode)ReadEnum("WrapMode", brushElement),
							Image = ReadImage("Image", brushElement)
						};
						break;
				}

				_brushes[id] = brush;
			}
		}

		/// <summary>
		/// Deserializes a string to an array of floating point values.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="subElementName">The name of the elements to read for each value inside the array.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized array.</returns>
		public float[] ReadFloatArray(string elementName, string subElementName, XmlElement parentElement)
		{
			XmlElement arrayElement = Utilities2.SelectSingleElement(parentElement, elementName);
			if (arrayElement == null)
				return null;

			int counter = 0;

			XmlNodeList values = Utilities2.SelectNodeList(arrayElement, subElementName);
			float[] floats = new float[values.Count];
			foreach (XmlElement value in values)
				floats[counter++] = ValueConverter.ParseFloat(value.InnerText);

			return floats;
		}

		/// <summary>
		/// Deserializes a string to an array of Color structures.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="subElementName">The name of the elements to read for each value inside the array.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized array.</returns>
		public Color[] ReadColorArray(string elementName, string subElementName, XmlElement parentElement)
		{
			XmlElement arrayElement = Utilities2.SelectSingleElement(parentElement, elementName);
			if (arrayElement == null)
				return null;

			int counter = 0;

			XmlNodeList values = Utilities2.SelectNodeList(arrayElement, subElementName);
			Color[] colors = new Color[values.Count];
			foreach (XmlElement value in values)
				colors[counter++] = ValueConverter.ParseColor(value.InnerText);

			return colors;
		}

		/// <summary>
		/// Deserializes a string to a Pen structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Pen structure.</returns>
		public Pen ReadPen(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return null;

			return ReadPen(element);
		}

		private Pen ReadPen(XmlElement element)
		{
			return new Pen(Color.Empty)
			{
				Brush = ReadBrush("Brush", element),
				Color = ReadColor("Color", element),
				CompoundArray = ReadFloatArray("CompoundArray", "Value", element),
				DashOffset = ReadFloat("DashOffset", element),
				DashPattern = ReadFloatArray("DashPattern", "Value", element),
				DashStyle = (DashStyle)ReadEnum("DashStyle", element),
				LineJoin = (LineJoin)ReadEnum("LineJoin", element),
				MiterLimit = ReadFloat("MiterLimit", element),
				Width = ReadFloat("Width", element)
			};
		}

		/// <summary>
		/// Deserializes a string to a DateTime structure.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized DateTime structure.</returns>
		public DateTime ReadDateTime(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return DateTime.MinValue;

			return new DateTime(
			   ReadInt("Year", element),
			   ReadInt("Month", element),
			   ReadInt("Day", element),
			   ReadInt("Hour", element),
			   ReadInt("Minute", element),
			   ReadInt("Second", element),
			   ReadInt("Millisecond", element));
		}

		/// <summary>
		/// Deserializes a string to a Font instance.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Font instance.</returns>
		public Font ReadFont(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return null;

			string name = ReadString("Name", element);
			float size = ReadFloat("Size", element);
			GraphicsUnit unit = (GraphicsUnit)ReadEnum("Unit", element);
			bool b = ReadBool("Bold", element);
			bool i = ReadBool("Italic", element);
			bool u = ReadBool("Underline", element);
			bool s = ReadBool("Strikeout", element);
			byte GdiCharSet = (byte)ReadInt("GdiCharSet", element);

			FontStyle style = (FontStyle)0;
			if (b) style |= FontStyle.Bold;
			if (i) style |= FontStyle.Italic;
			if (u) style |= FontStyle.Underline;
			if (s) style |= FontStyle.Strikeout;

			return new Font(name, size, style, unit, GdiCharSet);
		}

		/// <summary>
		/// Deserializes a string to an enum value.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized enum value.</returns>
		public object ReadEnum(string elementName, XmlElement parentElement)
		{
			return ReadInt(elementName, parentElement);
		}

		/// <summary>
		/// Deserializes a string to a Stream instance.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Stream instance.</returns>
		public Stream ReadStream(string elementName, XmlElement parentElement)
		{
			return ValueConverter.Base64ToStream(ReadString(elementName, parentElement));
		}

		/// <summary>
		/// Deserializes a string to an Image reference.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Image instance.</returns>
		public Image ReadImage(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return null;

			int id = ValueConverter.ParseInt(element.GetAttribute(element.HasAttribute("Ref") ? "Ref" : "Id"));
			if (!_images.Contains(id))
				return null;

			return _images[id] as Image;
		}

		internal void ReadImageTable(XmlElement parentElement)
		{
			XmlElement imagesElement = Utilities2.SelectSingleElement(parentElement, "Images");
			if (imagesElement == null)
				return;

			foreach (XmlElement imageElement in Utilities2.SelectNodeList(imagesElement, "Image"))
			{
				int id = ValueConverter.ParseInt(imageElement.GetAttribute("Id"));
				Image image = ValueConverter.ParseBase64Image(imageElement.InnerText);

				if (image != null)
					_images[id] = image;
			}
		}

		/// <summary>
		/// Deserializes a string to a Color instance.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Color instance.</returns>
		public Color ReadColor(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return Color.Black;

			return ValueConverter.ParseColor(element.InnerText);
		}

		/// <summary>
		/// Deserializes a string to a StringFormat instance.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized StringFormat instance.</returns>
		public StringFormat ReadStringFormat(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null)
				return null;

			return new StringFormat()
			{
				Alignment = (StringAlignment)ReadEnum("Alignment", element),
				FormatFlags = (StringFormatFlags)ReadEnum("FormatFlags", element),
				LineAlignment = (StringAlignment)ReadEnum("LineAlignment", element),
				Trimming = (StringTrimming)ReadEnum("Trimming", element)
			};
		}

		/// <summary>
		/// Deserializes a string to a Hashtable instance.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized Hashtable instance.</returns>
		public Hashtable ReadHashtable(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return null;

			Hashtable hashtable = new Hashtable();
			foreach (XmlElement item in Utilities2.SelectNodeList(element, "Item"))
			{
				object key = ReadObject("Key", item);
				object val = ReadObject("Value", item);

				hashtable[key] = val;
			}

			return hashtable;
		}

		/// <summary>
		/// Deserializes an object of any .NET primitive type.
		/// </summary>
		/// <param name="elementName">The name of the xml element to read.</param>
		/// <param name="parentElement">The parent xml element.</param>
		/// <returns>The deserialized value.</returns>
		public object ReadObject(string elementName, XmlElement parentElement)
		{
			XmlElement element = Utilities2.SelectSingleElement(parentElement, elementName);
			if (element == null)
				return null;

			int typeId = 0;
			if (element.HasAttribute("Type"))
				typeId = ValueConverter.ParseInt(element.GetAttribute("Type"));

			if (typeId == 0)
			{
				try
				{
					Stream stream = ReadStream(elementName, parentElement);
					if (stream.Length > 0)
						return _formatter.Deserialize(stream);
				}
				catch { }

				string[] tokens = ReadString(elementName, parentElement).Split(new char[] { ':' },
					2, StringSplitOptions.None);

				Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
				Type type = null;

				foreach (Assembly assembly in assemblies)
				{
					type = assembly.GetType(tokens[0], false);
					if (type != null) break;
				}

				if (type != null)
				{
					TypeConverter converter = TypeDescriptor.GetConverter(type);
					if (converter != null && converter.CanConvertFrom(typeof(string)))
						return converter.ConvertFrom(tokens[1]);
				}
			}

			if (typeId == 1) return ReadString(elementName, parentElement);
			if (typeId == 2) return ReadBool(elementName, parentElement);
			if (typeId == 3) return ReadByte(elementName, parentElement);
			if (typeId == 4) return ReadChar(elementName, parentElement);
			if (typeId == 5) return ReadDecimal(elementName, parentElement);
			if (typeId == 6) return ReadDouble(elementName, parentElement);
			if (typeId == 7) return ReadShort(elementName, parentElement);
			if (typeId == 8) return ReadInt(elementName, parentElement);
			if (typeId == 9) return ReadLong(elementName, parentElement);
			if (typeId == 10) return ReadSByte(elementName, parentElement);
			if (typeId == 11) return ReadFloat(elementName, parentElement);
			if (typeId == 12) return ReadUShort(elementName, parentElement);
			if (typeId == 13) return ReadUInt(elementName, parentElement);
			if (typeId == 14) return ReadULong(elementName, parentElement);

			return null;
		}

		private void OnSerializeDataSource(SerializeDataSourceEventArgs ea)
		{
			if (_serializeDataSource != null)
				_serializeDataSource(this, ea);
		}

		private void OnDeserializeDataSource(SerializeDataSourceEventArgs ea)
		{
			if (_deserializeDataSource != null)
				_deserializeDataSource(this, ea);
		}

		/// <summary>
		/// Gets an XmlDocument for the current context.
		/// </summary>
		public XmlDocument XmlDocument { get { return _document; } }

		/// <summary>
		/// Occurs when a data source is serialzed.
		/// </summary>
		public event EventHandler<SerializeDataSourceEventArgs> SerializeDataSource
		{
			add { _serializeDataSource += value; }
			remove { _serializeDataSource -= value; }
		}

		/// <summary>
		/// Occurs when a data source is deserialzed.
		/// </summary>
		public event EventHandler<SerializeDataSourceEventArgs> DeserializeDataSource
		{
			add { _deserializeDataSource += value; }
			remove { _deserializeDataSource -= value; }
		}

		private EventHandler<SerializeDataSourceEventArgs> _serializeDataSource;
		private EventHandler<SerializeDataSourceEventArgs> _deserializeDataSource;
		private Report _report;
		private IDesignerHost _designerHost;
		private int _fileVersion;
		private XmlDocument _document;
		private Hashtable _brushes;
		private Hashtable _images;
		private BinaryFormatter _formatter;
	}
}
