using IxvoTran.Windows.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Xml;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Serializes controls into XML.
	/// </summary>
	/// <remarks>
	/// <para>Serialization leaves a trace in the XML document of all
	/// properties, which value is different from property default value.
	/// Here is an example code, which serializes DockControl:</para>
	/// <code>
	/// // serialize the state of the component
	/// XmlDocument document = new XmlDocument();
	/// XmlElement dockElement = document.CreateElement("DockControl");
	/// document.AppendChild(dockElement);
	/// XmlSerializationContext context =
	///   new XmlSerializationContext(dockControl, document);
	/// dockControl.Serialize(context, dockElement);
	/// </code>
	/// </remarks>
	/// <seealso cref="XmlDeserializationContext">XmlDeserializationContext Class</seealso>
	public partial class XmlSerializationContext
	{
		#region Constructors

		/// <summary>
		/// Constructs the serialization context.
		/// </summary>
		/// <param name="control">The control being serialized.</param>
		/// <param name="fileVersion">Identifier of the format version being written.</param>
		/// <param name="document">The XML document to write to.</param>
		public XmlSerializationContext(Control control, int fileVersion, XmlDocument document)
		{
			this.document = document;
			this.control = control;
			this.fileVersion = fileVersion;
		}

		/// <summary>
		/// Constructs the serialization context.
		/// </summary>
		/// <param name="control">The control being serialized.</param>
		/// <param name="document">The XML document to write to.</param>
		/// <remarks>This overload uses format version 6.</remarks>
		public XmlSerializationContext(Control control, XmlDocument document)
			: this(control, 6, document)
		{
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Adds a child element with specified name to an xml element.
		/// </summary>
		/// <param name="elementName">Name of the element to add.</param>
		/// <param name="parentElement">Destination element, as XmlElement.</param>
		/// <returns>The XML element that has been added.</returns>
		public XmlElement AddChildElement(string elementName, XmlElement parentElement)
		{
			XmlElement child = document.CreateElement(elementName);
			parentElement.AppendChild(child);
			return child;
		}

		/// <summary>
		/// Adds a child element with specified name to an xml element.
		/// </summary>
		/// <param name="elementName">Name of the element to add.</param>
		/// <param name="parentNode">Destination element, as XmlNode.</param>
		/// <returns>The XML element that has been added.</returns>
		public XmlElement AddChildElement(string elementName, XmlNode parentNode)
		{
			XmlElement child = document.CreateElement(elementName);
			parentNode.AppendChild(child);
			return child;
		}

		/// <summary>
		/// Adds a child element with specified name and text to an xml element.
		/// </summary>
		/// <param name="elementName">Name of the element to add.</param>
		/// <param name="parentElement">Destination element, as XmlElement.</param>
		/// <param name="innerText">Text to write into the element.</param>
		/// <returns>The XML element that has been added.</returns>
		public XmlElement AddChildElement(string elementName, XmlElement parentElement, string innerText)
		{
			XmlElement child = AddChildElement(elementName, parentElement);
			child.InnerText = innerText;
			return child;
		}

		/// <summary>
		/// Serializes a DockElement.
		/// </summary>
		/// <param name="item">The DockElement to serialize.</param>
		/// <param name="control">The element which contains the item.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteDockElement(object item, ItemsControl control, string elementName,
			XmlElement parentElement)
		{
			if (item == null || control == null)
				return null;

			// When item is not itself a DockElement it is a data item, so its generated container
			// is used; if no container exists yet, nothing is written and null is returned.
			DockElement element = item is DockElement ?
				item as DockElement :
				control.ItemContainerGenerator.ContainerFromItem(item) as DockElement;
			if (element == null)
				return null;

			// A FloatWindow host means the element is floating; its current window bounds are
			// copied into FloatWindowRect so the value written below matches the window on screen.
			Window containerWindow = Window.GetWindow(element);
			if (containerWindow is FloatWindow)
			{
				// This is to overcome a bug in WPF when an attempt to access the properties of a window
				// or its content causes UI virtualization but with bad timing and no new window coordinates are set.
				FloatWindow f = containerWindow as FloatWindow;
				element.FloatWindowRect = new Rect(f.Left, f.Top, f.Width, f.Height);
			}

			// The child writes below must keep the same element names as ReadDockElement uses,
			// since reading looks each value up by name rather than by position.
			XmlElement elementNode = AddChildElement(elementName, parentElement);
			WriteBool(element.IsActive, ActiveElementName, elementNode);
			WriteSize(element.DockSize, DockSizeElementName, elementNode);
			WriteEnum(element.Dock, DockElementName, elementNode);
			WriteCustomRect(element.ContainerRect, ContainerRectElementName, elementNode);
			WriteRectangle(element.ArrangeRect, ArrangeRectElementName, elementNode);
			WriteString(element.Id, IdElementName, elementNode);
			WriteBool(element.IsCollapsed, IsCollapsedElementName, elementNode);
			WriteBool(element.PendingCollapsed, PendingCollapsedElementName, elementNode);
			WriteBool(element.SuspendAnimation, SuspendAnimationElementName, elementNode);
			WriteBool(element.AnimationInProgress, AnimationInProgressElementName, elementNode);
			WriteSize(element.FloatSize, FloatSizeElementName, elementNode);
			WriteRectangle(element.FloatWindowRect, FloatWindowRectElementName, elementNode);
			// Children are nested under ItemsElementName, and each child element is named
			// ChildItemElementName plus its index, for example a prefix followed by 0, 1, 2, so
			// the reader can find item i by name.
			XmlElement items = AddChildElement(ItemsElementName, elementNode);

			for (int i = 0; i < element.Items.Count; i++)
			{
				object curObject = element.Items[i];

				// A child that is neither a DockElement nor a DockItem is a data item; its kind is
				// inferred from the parent: DockWindowBase parents hold DockItems, all other
				// parents hold DockElements.
				if (curObject is DockElement)
					WriteDockElement(curObject, element, ChildItemElementName + items.ChildNodes.Count, items);
				else if (curObject is DockItem)
					WriteDockItem(curObject, element, ChildItemElementName + items.ChildNodes.Count, items);
				else if (element is DockWindowBase) // items are DockItems
					WriteDockItem(curObject, element, ChildItemElementName + items.ChildNodes.Count, items);
				else                                // items are DockElement's
					WriteDockElement(curObject, element, ChildItemElementName + items.ChildNodes.Count, items);
			}

			// The type attribute written here is what ReadDockElement uses to choose which class
			// to construct, so every branch must use one of the names the reader checks.
			if (element is DockWindowBase)
			{
				if (element is DockWindow)
					elementNode.SetAttribute(TypeAttributeName, DockWindowName);
				else if (element is TabbedDocument)
					elementNode.SetAttribute(TypeAttributeName, TabbedDocumentName);
				else if (element is AutoHideWindow)
				{
					elementNode.SetAttribute(TypeAttributeName, AutoHideWindowName);
					WriteBool((element as AutoHideWindow).IsOpen, IsOpenElementName, elementNode);
				}
			}
			else
			{
				// Any element that is not a DockWindowBase is treated as a DockContainer; only
				// containers carry an orientation.
				DockContainer container = element as DockContainer;
				WriteEnum(container.Orientation, OrientationElementName, elementNode);

				// A FloatDockContainer is tagged with DockGroupName and a plain container with
				// DockContainerName, matching the reader's mapping back to the two classes.
				if (element is FloatDockContainer)
					elementNode.SetAttribute(TypeAttributeName, DockGroupName);
				else
					elementNode.SetAttribute(TypeAttributeName, DockContainerName);
			}

			return elementNode;
		}

		/// <summary>
		/// Serializes a DockItem.
		/// </summary>
		/// <param name="item">The DockItem to serialize.</param>
		/// <param name="control">The element which contains the item.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteDockItem(object item, ItemsControl control, string elementName,
			XmlElement parentElement)
		{
			if (item == null || control == null)
				return null;

			// Same container lookup as in WriteDockElement; a data item with no generated
			// container is not written.
			DockItem dockItem = item is DockItem ?
				item as DockItem :
				control.ItemContainerGenerator.ContainerFromItem(item) as DockItem;
			if (dockItem == null)
				return null;

			XmlElement elementNode = AddChildElement(elementName, parentElement);

			// Every item is tagged DockItemName, the value ReadDockElement tests to decide between
			// ReadDockItem and ReadDockElement for a child.
			elementNode.SetAttribute(TypeAttributeName, DockItemName);
			WriteString(dockItem.Header, HeaderElementName, elementNode);
			WriteRectangle(dockItem.ArrangeRect, ArrangeRectElementName, elementNode);
			WriteString(dockItem.Id, IdElementName, elementNode);
			// Only bitmap icons are stored, as a base64 PNG string; icons of any other ImageSource
			// type are not written, so they come back empty after reading.
			if (dockItem.Icon is BitmapSource)
			{
				BitmapSource source = dockItem.Icon as BitmapSource;
				string imageString = FromImage(source);
				WriteString(imageString, IconElementName, elementNode);
			}

			return elementNode;
		}

		/// <summary>
		/// Deserializes a DockElement.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public DockElement ReadDockElement(string elementName, XmlElement parentElement)
		{
			// Returns null when the named element is absent, so callers adding the result to a
			// collection may add a null entry.
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return null;

			string type = element.GetAttribute(TypeAttributeName);

			DockElement dock = null;
			// The type attribute selects the class; a value outside these five leaves dock null
			// and the property assignments below throw.
			if (type == DockWindowName)
				dock = new DockWindow();
			else if (type == TabbedDocumentName)
				dock = new TabbedDocument();
			else if (type == AutoHideWindowName)
				dock = new AutoHideWindow();
			else if (type == DockGroupName)
				dock = new FloatDockContainer();
			else if (type == DockContainerName)
				dock = new DockContainer();

			dock.IsActive = ReadBool(ActiveElementName, element);
			dock.DockSize = ReadSize(DockSizeElementName, element);
			dock.Dock = (Dock)ReadEnum(DockElementName, element);
			// Activation is applied as soon as IsActive is known, before the remaining properties
			// are read; control is cast to DockControl, so this requires the context to have been
			// built with a DockControl.
			if (dock.IsActive)
				(control as DockControl).SetActiveContainer(dock);
			dock.ContainerRect = ReadCustomRect(ContainerRectElementName, element);
			dock.ArrangeRect = ReadRectangle(ArrangeRectElementName, element);
			dock.Id = ReadString(IdElementName, element);
			dock.IsCollapsed = ReadBool(IsCollapsedElementName, element);
			dock.PendingCollapsed = ReadBool(PendingCollapsedElementName, element);
			dock.SuspendAnimation = ReadBool(SuspendAnimationElementName, element);
			dock.AnimationInProgress = ReadBool(AnimationInProgressElementName, element);
			dock.FloatSize = ReadSize(FloatSizeElementName, element);
			dock.FloatWindowRect = ReadRectangle(FloatWindowRectElementName, element);
			// Orientation and IsOpen are read only for the classes that WriteDockElement wrote
			// them for.
			if (dock is DockContainer)
				(dock as DockContainer).Orientation = (Orientation)ReadEnum(OrientationElementName, element);
			if (dock is AutoHideWindow)
				(dock as AutoHideWindow).IsOpen = ReadBool(IsOpenElementName, element);

			// Children are looked up under ChildItemsElementName, which must name the same node
			// the writer created with ItemsElementName.
			XmlElement items = element.SelectSingleNode(ChildItemsElementName) as XmlElement;

			if (items != null)
			{
				// Each child is read back by its indexed name rather than by taking the node
				// directly, so the nodes must be named in order starting from 0, as the writer
				// produces them.
				for (int i = 0; i < items.ChildNodes.Count; i++)
				{
					// Non-element nodes such as comments or whitespace become null here and
					// GetAttribute then throws.
					XmlElement child = items.ChildNodes[i] as XmlElement;
					string childType = child.GetAttribute(TypeAttributeName);

					if (childType == DockItemName)
					{
						DockItem dockItem = ReadDockItem(ChildItemElementName + i.ToString(), items);
						dock.Items.Add(dockItem);
					}
					else
					{
						DockElement dockElement = ReadDockElement(ChildItemElementName + i.ToString(), items);
						dock.Items.Add(dockElement);
					}
				}
			}

			return dock;
		}

		/// <summary>
		/// Deserializes a DockItem.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public DockItem ReadDockItem(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return null;

			// The type attribute is read but unused; ReadDockElement has already checked it before
			// calling here.
			string type = element.GetAttribute(TypeAttributeName);

			DockItem item = new DockItem();
			item.Header = ReadString(HeaderElementName, element);
			item.ArrangeRect = ReadRectangle(ArrangeRectElementName, element);
			item.Id = ReadString(IdElementName, element);
			// A missing icon element yields the empty default from ReadString, which means no icon
			// is restored.
			string icon = ReadString(IconElementName, element);
			if (icon != "")
			{
				ImageSource imageSource = ToImage(icon);
				// The icon is only assigned when decoding produced an image, otherwise the item
				// keeps its default.
				if (imageSource != null)
					item.Icon = imageSource;
			}

			return item;
		}

		/// <summary>
		/// Serializes an image into a string.
		/// </summary>
		public static string FromImage(BitmapSource val)
		{
			// The bitmap is encoded as PNG so any pixel format can be written and decoded again by
			// ToImage.
			MemoryStream binaryStream = new MemoryStream();

			BitmapFrame bitmapFrame = BitmapFrame.Create(val);
			PngBitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add(bitmapFrame);
			encoder.Save(binaryStream);

			return Convert.ToBase64String(binaryStream.ToArray());
		}

		/// <summary>
		/// Deserializes an image from a string.
		/// </summary>
		public static ImageSource ToImage(string s)
		{
			// Invalid base64 throws here, before the try block, so that failure reaches the
			// caller.
			byte[] image = Convert.FromBase64String(s);
			try
			{
				// The bytes are loaded through a temporary file with CacheOption OnLoad, which
				// reads the full image during EndInit so the file can be deleted immediately
				// afterwards.
				string fileName = Path.GetTempFileName();
				try
				{
					using (FileStream fs = new FileStream(fileName, FileMode.Create))
						fs.Write(image, 0, image.Length);

					BitmapImage localImage = new BitmapImage();
					localImage.BeginInit();
					localImage.CacheOption = BitmapCacheOption.OnLoad;
					localImage.UriSource = new Uri(fileName);

					localImage.EndInit();

					return localImage;
				}
				finally
				{
					File.Delete(fileName);
				}
			}
			catch (Exception)
			{
				MemoryStream stream = new MemoryStream(image, false);
				BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
				return decoder.Frames[0];
			}
		}

		/// <summary>
		/// Serializes a string property.
		/// </summary>
		/// <param name="stringValue">String to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteString(string stringValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, stringValue);
		}

		/// <summary>
		/// Serializes a bool value.
		/// </summary>
		/// <param name="boolValue">The bool value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteBool(bool boolValue, string elementName,
			XmlElement parentElement)
		{
			// All scalar writers go through XmlConverter so that the corresponding Read methods,
			// which use the matching XmlConverter parsers, can read the text back.
			return AddChildElement(elementName, parentElement, XmlConverter.FromBoolean(boolValue));
		}

		/// <summary>
		/// Serializes a char value.
		/// </summary>
		/// <param name="charValue">The char value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteChar(char charValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromChar(charValue));
		}

		/// <summary>
		/// Serializes a decimal value.
		/// </summary>
		/// <param name="decimalValue">The decimal value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteDecimal(decimal decimalValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromDecimal(decimalValue));
		}

		/// <summary>
		/// Serializes a byte value.
		/// </summary>
		/// <param name="byteValue">The byte value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteByte(byte byteValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromByte(byteValue));
		}

		/// <summary>
		/// Serializes a signed byte value.
		/// </summary>
		/// <param name="byteValue">The signed byte value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteSByte(sbyte byteValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromSByte(byteValue));
		}

		/// <summary>
		/// Serializes an int value.
		/// </summary>
		/// <param name="intValue">The int value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteInt(int intValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromInt32(intValue));
		}

		/// <summary>
		/// Serializes a short value.
		/// </summary>
		/// <param name="shortValue">The short value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteShort(short shortValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromInt16(shortValue));
		}

		/// <summary>
		/// Serializes a long value.
		/// </summary>
		/// <param name="longValue">The long value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteLong(long longValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromInt64(longValue));
		}

		/// <summary>
		/// Serializes a UInt value.
		/// </summary>
		/// <param name="uintValue">The UInt value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteUInt(uint uintValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromUInt32(uintValue));
		}

		/// <summary>
		/// Serializes a UShort value.
		/// </summary>
		/// <param name="ushortValue">The UShort value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteUShort(ushort ushortValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromUInt16(ushortValue));
		}

		/// <summary>
		/// Serializes a ULong value.
		/// </summary>
		/// <param name="ulongValue">The ULong value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteULong(ulong ulongValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromUInt64(ulongValue));
		}

		/// <summary>
		/// Serializes a double value.
		/// </summary>
		/// <param name="doubleValue">The double value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteDouble(double doubleValue, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, XmlConverter.FromDouble(doubleValue));
		}

		/// <summary>
		/// Serializes a Size value.
		/// </summary>
		/// <param name="size">The Size value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteSize(Size size, string elementName,
			XmlElement parentElement)
		{
			// Sizes are written as "width, height"; ReadSize splits on the comma, so the converter
			// output must not contain commas itself.
			string sizeValue = XmlConverter.FromSingle(size.Width) + ", " +
				XmlConverter.FromSingle(size.Height);

			return AddChildElement(elementName, parentElement, sizeValue);
		}

		/// <summary>
		/// Serializes a Rect value.
		/// </summary>
		/// <param name="rectangle">The Rect value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteRectangle(Rect rectangle, string elementName,
			XmlElement parentElement)
		{
			// Rect is written as "x, y, width, height"; ReadRectangle expects exactly this order.
			string rectValue = XmlConverter.FromSingle(rectangle.X) + ", " +
				XmlConverter.FromSingle(rectangle.Y) + ", " +
				XmlConverter.FromSingle(rectangle.Width) + ", " +
				XmlConverter.FromSingle(rectangle.Height);

			return AddChildElement(elementName, parentElement, rectValue);
		}

		/// <summary>
		/// Serializes a CustomRect value.
		/// </summary>
		/// <param name="rectangle">The CustomRect value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteCustomRect(CustomRect rectangle, string elementName,
			XmlElement parentElement)
		{
			// CustomRect uses the order left, top, width, height, matching ReadCustomRect.
			string rectValue = XmlConverter.FromSingle(rectangle.Left) + ", " +
				XmlConverter.FromSingle(rectangle.Top) + ", " +
				XmlConverter.FromSingle(rectangle.Width) + ", " +
				XmlConverter.FromSingle(rectangle.Height);

			return AddChildElement(elementName, parentElement, rectValue);
		}

		/// <summary>
		/// Serializes a Thickness value.
		/// </summary>
		/// <param name="thickness">The Thickness value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteThickness(Thickness thickness, string elementName,
			XmlElement parentElement)
		{
			// Thickness is written with all four sides; ReadThickness also accepts one or two
			// values, which this writer never produces.
			string thicknessValue = XmlConverter.FromSingle(thickness.Left) + ", " +
				XmlConverter.FromSingle(thickness.Top) + ", " +
				XmlConverter.FromSingle(thickness.Right) + ", " +
				XmlConverter.FromSingle(thickness.Bottom);
			return AddChildElement(elementName, parentElement, thicknessValue);
		}

		/// <summary>
		/// Serializes an Effect value.
		/// </summary>
		/// <param name="effect">The Effect value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteEffect(Effect effect, string elementName, XmlElement parentElement)
		{
			// A null effect writes nothing and returns null, so readers get null back from the
			// missing element.
			if (effect == null) return null;

			// Effect types other than DropShadowEffect and BlurEffect produce an element with no
			// type attribute, which ReadEffect turns into null.
			XmlElement effectElement = AddChildElement(elementName, parentElement);
			if (effect is DropShadowEffect)
			{
				effectElement.SetAttribute(TypeAttributeName, DropShadowName);
				DropShadowEffect drop = effect as DropShadowEffect;
				WriteDouble(drop.BlurRadius, DropShadowEffectRadiusElementName, effectElement);
				WriteColor(drop.Color, DropShadowEffectColorElementName, effectElement);
				WriteDouble(drop.Direction, DropShadowEffectDirectionElementName, effectElement);
				WriteDouble(drop.Opacity, DropShadowEffectOpacityElementName, effectElement);
				WriteDouble(drop.ShadowDepth, DropShadowEffectDepthElementName, effectElement);
			}
			else if (effect is BlurEffect)
			{
				effectElement.SetAttribute(TypeAttributeName, BlurEffectName);
				BlurEffect blur = effect as BlurEffect;
				WriteDouble(blur.Radius, BlurEffectRadiusElementName, effectElement);
			}
			return effectElement;
		}

		/// <summary>
		/// Serializes a Point value.
		/// </summary>
		/// <param name="point">The Point value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WritePoint(Point point, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement, FormatPoint(point));
		}
		/// <summary>
		/// Serializes a Point value.
		/// </summary>
		/// <param name="point">The Point value to write.</param>
		private string FormatPoint(Point point)
		{
			return XmlConverter.FromSingle(point.X) + ", " +
				XmlConverter.FromSingle(point.Y);
		}

		/// <summary>
		/// Serializes a PointCollection value.
		/// </summary>
		/// <param name="points">The PointCollection value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WritePointCollection(PointCollection points, string elementName,
			XmlElement parentElement)
		{
			// A null collection writes nothing; an empty collection writes an empty element.
			if (points == null) return null;

			XmlElement pointsElement = AddChildElement(elementName, parentElement);
			foreach (Point point in points)
				WritePoint(point, PointCollectionPointName, pointsElement);

			return pointsElement;
		}

		/// <summary>
		/// Serializes a GradientStopCollection value.
		/// </summary>
		/// <param name="stops">The GradientStopCollection value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteGradientStopCollection(GradientStopCollection stops,
			string elementName, XmlElement parentElement)
		{
			// Stops are written under GradientStopCollectionStopName with color and offset child
			// names; ReadGradientStopCollection looks them up by GradientElementName,
			// GradientColorElementName and GradientOffsetElementName.
			XmlElement gradStopCollectionElement = AddChildElement(elementName, parentElement);
			foreach (GradientStop stop in stops)
				WriteGradientStop(stop, GradientStopCollectionStopName, gradStopCollectionElement);

			return gradStopCollectionElement;
		}

		/// <summary>
		/// Serializes a GradientStop value.
		/// </summary>
		/// <param name="stop">The GradientStop value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteGradientStop(GradientStop stop, string elementName,
			XmlElement parentElement)
		{
			XmlElement gradStopElement = AddChildElement(elementName, parentElement);
			WriteColor(stop.Color, GradientStopColorElementName, gradStopElement);
			WriteDouble(stop.Offset, GradientStopOffsetElementName, gradStopElement);

			return gradStopElement;
		}

		/// <summary>
		/// Serializes a Brush value.
		/// </summary>
		/// <param name="brush">The Brush value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteBrush(Brush brush, string elementName, XmlElement parentElement)
		{
			// A null brush writes nothing; brushes other than solid, linear and radial produce an
			// element with no type attribute, which ReadBrush returns as null.
			if (brush == null) return null;

			XmlElement brushElement = AddChildElement(elementName, parentElement);

			if (brush is SolidColorBrush)
			{
				SolidColorBrush solid = brush as SolidColorBrush;
				// Brushes store their kind under TypeElementName, not TypeAttributeName as dock
				// elements and effects do; ReadBrush reads the same attribute.
				brushElement.SetAttribute(TypeElementName, SolidColorBrushName);
				WriteColor(solid.Color, BrushColorElementName, brushElement);
			}

			else if (brush is LinearGradientBrush)
			{
				LinearGradientBrush lin = brush as LinearGradientBrush;
				brushElement.SetAttribute(TypeElementName, LinearGradientBrushName);
				WritePoint(lin.StartPoint, BrushStartPointElementName, brushElement);
				WritePoint(lin.EndPoint, BrushEndPointElementName, brushElement);
				WriteDouble(lin.Opacity, BrushOpacityElementName, brushElement);
				WriteEnum(lin.ColorInterpolationMode, GradientColorInterpolationModeElementName, brushElement);
				WriteEnum(lin.MappingMode, GradientMappingMethodElementName, brushElement);
				WriteEnum(lin.SpreadMethod, BrushSpreadMethodElementName, brushElement);
				WriteGradientStopCollection(lin.GradientStops, GradientStopsElementName, brushElement);
			}
			else if (brush is RadialGradientBrush)
			{
				RadialGradientBrush rad = brush as RadialGradientBrush;
				brushElement.SetAttribute(TypeElementName, RadialGradientBrushName);
				WritePoint(rad.Center, BrushCenterElementName, brushElement);
				WriteDouble(rad.RadiusX, BrushRadiusXElementName, brushElement);
				WriteDouble(rad.RadiusY, BrushRadiusYElementName, brushElement);
				WriteDouble(rad.Opacity, BrushOpacityElementName, brushElement);
				WriteEnum(rad.ColorInterpolationMode, GradientColorInterpolationModeElementName, brushElement);
				WriteEnum(rad.MappingMode, GradientMappingMethodElementName, brushElement);
				WriteEnum(rad.SpreadMethod, BrushSpreadMethodElementName, brushElement);
				WriteGradientStopCollection(rad.GradientStops, GradientStopsElementName, brushElement);
			}

			return brushElement;
		}

		/// <summary>
		/// Serializes a list of Brushes.
		/// </summary>
		/// <param name="brushes">The List[Brush] of Brushes to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteBrushList(List<Brush> brushes, string elementName,
			XmlElement parentElement)
		{
			XmlElement brushListElement = AddChildElement(elementName, parentElement);
			for (int i = 0; i < brushes.Count; i++)
			{
				if (brushes[i] != null)
				{
					// Each brush element is named after its runtime type plus its list index, for
					// example SolidColorBrush0, so names stay distinct; null entries are skipped,
					// so the indexes in the names can have gaps and ReadBrushList returns a
					// shorter list.
					string brushElementName = brushes[i].GetType().Name + i.ToString();
					WriteBrush(brushes[i], brushElementName, brushListElement);
				}
			}
			return brushListElement;
		}

		/// <summary>
		/// Serializes a list of Colors.
		/// </summary>
		/// <param name="array">The array of Colors to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="subElementName">Name of the array item element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteColorArray(Color[] array, string elementName,
			string subElementName, XmlElement parentElement)
		{
			if (array == null)
				return null;

			XmlElement arrayElement = AddChildElement(elementName, parentElement);
			foreach (Color value in array)
				WriteColor(value, subElementName, arrayElement);

			return arrayElement;
		}

		/// <summary>
		/// Serializes a list of double values.
		/// </summary>
		/// <param name="array">The list of double values to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="subElementName">Name of the array item element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteDoubleArray(double[] array, string elementName,
			string subElementName, XmlElement parentElement)
		{
			if (array == null)
				return null;

			XmlElement arrayElement = AddChildElement(elementName, parentElement);
			foreach (double value in array)
				WriteDouble(value, subElementName, arrayElement);

			return arrayElement;
		}

		/// <summary>
		/// Serializes a list of double values.
		/// </summary>
		/// <param name="array">The DoubleCollection of double values to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteDoubleCollection(DoubleCollection array, string elementName,
			XmlElement parentElement)
		{
			if (array == null)
				return null;

			XmlElement arrayElement = AddChildElement(elementName, parentElement);
			for (int i = 0; i < array.Count; i++)
				WriteDouble(array[i], DashOffsetElementName + i.ToString(), arrayElement);

			return arrayElement;
		}

		/// <summary>
		/// Serializes a Pen.
		/// </summary>
		/// <param name="pen">The Pen value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WritePen(Pen pen, string elementName, XmlElement parentElement)
		{
			if (pen == null) return null;

			XmlElement penElement = AddChildElement(elementName, parentElement);
			WriteBrush(pen.Brush, PenBrushElementName, penElement);
			// Write DashStyle as a string
			var t = pen.ReadLocalValue(Pen.DashStyleProperty);
			if (t != DependencyProperty.UnsetValue)
			{
				string dashStyle = XmlConverter.FromDashStyle((DashStyle)t);
				WriteString(dashStyle, DashStyleElementName, penElement);
			}
			WriteEnum(pen.LineJoin, PenLineJoinElementName, penElement);
			WriteDouble(pen.MiterLimit, MiterLimitElementName, penElement);
			WriteDouble(pen.Thickness, PenThicknessElementName, penElement);

			return penElement;
		}

		/// <summary>
		/// Serializes a FontFamily value.
		/// </summary>
		/// <param name="fontFamily">The double value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteFontFamily(FontFamily fontFamily, string elementName, XmlElement parentElement)
		{
			return WriteString(fontFamily.ToString(), elementName, parentElement);
		}

		/// <summary>
		/// Serializes a FontStyle value.
		/// </summary>
		/// <param name="fontValue">The double value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteFontStyle(object fontValue, string elementName, XmlElement parentElement)
		{
			return WriteString(fontValue.ToString(), elementName, parentElement);
		}

		/// <summary>
		/// Serializes a FontWeight value.
		/// </summary>
		/// <param name="fontValue">The double value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteFontWeight(object fontValue, string elementName, XmlElement parentElement)
		{
			return WriteString(fontValue.ToString(), elementName, parentElement);
		}

		/// <summary>
		/// Serializes an enum value.
		/// </summary>
		/// <param name="enumValue">The enum value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteEnum(object enumValue, string elementName, XmlElement parentElement)
		{
			// Enums are stored as their int value, so renumbering an enum changes the meaning of
			// saved documents; the unboxing cast requires an enum whose underlying type is int.
			return WriteInt((int)enumValue, elementName, parentElement);
		}

		/// <summary>
		/// Serializes a stream.
		/// </summary>
		/// <param name="stream">The stream to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteStream(Stream stream, string elementName,
			XmlElement parentElement)
		{
			return WriteString(XmlConverter.FromStream(stream), elementName, parentElement);
		}

		/// <summary>
		/// Serializes a Color value.
		/// </summary>
		/// <param name="color">The Color value to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public XmlElement WriteColor(Color color, string elementName,
			XmlElement parentElement)
		{
			return AddChildElement(elementName, parentElement,
				XmlConverter.FromColor(color));
		}

		internal XmlElement WriteSolidBrush(Brush item, string propertyName, XmlElement element)
		{
			if (item is SolidColorBrush)
				return this.WriteSolidColorBrush(item as SolidColorBrush, propertyName, element);
			else
				throw new InvalidOperationException("Only SolidColorBrush instances can be serialized.");
		}

		internal XmlElement WriteSolidColorBrush(SolidColorBrush brush, string propertyName, XmlElement element)
		{
			return this.WriteColor(brush.Color, propertyName, element);
		}

		/// <summary>
		/// Serializes an object.
		/// </summary>
		/// <param name="objectValue">The object to write.</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <remarks>Comes with serialization support of value types.</remarks>
		public XmlElement WriteObject(object objectValue, string elementName,
			XmlElement parentElement)
		{
			if (objectValue == null)
				return null;

			int objectType;
			XmlElement element;
			if (objectValue is string)
			{
				objectType = 1;
				element = WriteString(objectValue as string, elementName, parentElement);
			}
			else if (objectValue is bool)
			{
				objectType = 2;
				element = WriteBool((bool)objectValue, elementName, parentElement);
			}
			else if (objectValue is byte)
			{
				objectType = 3;
				element = WriteByte((byte)objectValue, elementName, parentElement);
			}
			else if (objectValue is char)
			{
				objectType = 4;
				element = WriteChar((char)objectValue, elementName, parentElement);
			}
			else if (objectValue is decimal)
			{
				objectType = 5;
				element = WriteDecimal((decimal)objectValue, elementName, parentElement);
			}
			else if (objectValue is double)
			{
				objectType = 6;
				element = WriteDouble((double)objectValue, elementName, parentElement);
			}
			else if (objectValue is short)
			{
				objectType = 7;
				element = WriteShort((short)objectValue, elementName, parentElement);
			}
			else if (objectValue is int)
			{
				objectType = 8;
				element = WriteInt((int)objectValue, elementName, parentElement);
			}
			else if (objectValue is long)
			{
				objectType = 9;
				element = WriteLong((long)objectValue, elementName, parentElement);
			}
			else if (objectValue is sbyte)
			{
				objectType = 10;
				element = WriteSByte((sbyte)objectValue, elementName, parentElement);
			}
			else if (objectValue is float)
			{
				objectType = 11;
				// A float is written with the double writer and tagged 11; ReadObject reads it
				// back through ReadFloat and returns it as a float.
				element = WriteDouble((float)objectValue, elementName, parentElement);
			}
			else if (objectValue is ushort)
			{
				objectType = 12;
				element = WriteUShort((ushort)objectValue, elementName, parentElement);
			}
			else if (objectValue is uint)
			{
				objectType = 13;
				element = WriteUInt((uint)objectValue, elementName, parentElement);
			}
			else if (objectValue is ulong)
			{
				objectType = 14;
				element = WriteULong((ulong)objectValue, elementName, parentElement);
			}
			else
			{
				// Values of any other type are written from an empty stream, so their state is not
				// stored; the objectType 0 they carry makes ReadObject return null.
				objectType = 0;
				MemoryStream objectState = new MemoryStream();
				objectState.Position = 0;
				element = WriteStream(objectState, elementName, parentElement);
			}
			// The objectType code is the key ReadObject uses to choose the reader, so the numbers
			// 1 to 14 must stay paired with the same types on both sides.
			element.SetAttribute(ObjectValueAttributeName, XmlConverter.FromInt32(objectType));
			return element;
		}
		#endregion

		#region Public Methods - Reading data

		/// <summary>
		/// Deserializes a string property.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public string ReadString(string elementName, XmlElement parentElement)
		{
			return ReadString(elementName, parentElement, "");
		}

		/// <summary>
		/// Deserializes a string property.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <param name="defaultValue">Default value that will be returned if the element does not exist.</param>
		public string ReadString(string elementName, XmlElement parentElement, string defaultValue)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return defaultValue;
			return element.InnerText;
		}

		/// <summary>
		/// Deserializes a bool value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public bool ReadBool(string elementName, XmlElement parentElement)
		{
			return ReadBool(elementName, parentElement, false);
		}

		/// <summary>
		/// Deserializes a bool value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <param name="defaultValue">Default value that will be returned if the element does not exist.</param>
		public bool ReadBool(string elementName, XmlElement parentElement, bool defaultValue)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return defaultValue;
			return XmlConverter.ToBoolean(element.InnerText);
		}

		/// <summary>
		/// Deserializes a decimal value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public decimal ReadDecimal(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToDecimal(element.InnerText);
		}

		/// <summary>
		/// Deserializes a byte value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public byte ReadByte(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToByte(element.InnerText);
		}

		/// <summary>
		/// Deserializes a byte value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public sbyte ReadSByte(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToSByte(element.InnerText);
		}

		/// <summary>
		/// Deserializes a char value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public char ReadChar(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			// A missing element yields 'a' rather than the null character.
			if (element == null) return 'a';
			return XmlConverter.ToChar(element.InnerText);
		}

		/// <summary>
		/// Deserializes an int value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public int ReadInt(string elementName, XmlElement parentElement)
		{
			return ReadInt(elementName, parentElement, 0);
		}

		/// <summary>
		/// Deserializes an int value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <param name="defaultValue">Default value that will be returned when the element does not exist.</param>
		public int ReadInt(string elementName, XmlElement parentElement, int defaultValue)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element != null)
				return XmlConverter.ToInt32(element.InnerText, defaultValue);

			return defaultValue;
		}

		/// <summary>
		/// Deserializes a short value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public short ReadShort(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToInt16(element.InnerText);
		}

		/// <summary>
		/// Deserializes a long value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public long ReadLong(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToInt64(element.InnerText);
		}

		/// <summary>
		/// Deserializes a UInt value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public uint ReadUInt(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToUint32(element.InnerText);
		}

		/// <summary>
		/// Deserializes a UShort value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public ushort ReadUShort(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToUint16(element.InnerText);
		}

		/// <summary>
		/// Deserializes a ULong value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public ulong ReadULong(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToUint64(element.InnerText);
		}

		/// <summary>
		/// Deserializes a float value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public double ReadFloat(string elementName, XmlElement parentElement)
		{
			return ReadFloat(elementName, parentElement, 0);
		}

		/// <summary>
		/// Deserializes a float value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <param name="defaultValue">Default value that will be returned when the element does not exist.</param>
		public double ReadFloat(string elementName, XmlElement parentElement, float defaultValue)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return defaultValue;
			return XmlConverter.ToSingle(element.InnerText);
		}

		/// <summary>
		/// Deserializes a double value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public double ReadDouble(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return 0;
			return XmlConverter.ToDouble(element.InnerText);
		}

		/// <summary>
		/// Deserializes a Size value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Size ReadSize(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return new Size();

			// Expects "width, height"; fewer than two comma-separated parts makes the index below
			// throw.
			string[] vals = element.InnerText.Split(',');
			Size res = new Size();
			double width = XmlConverter.ToDouble(vals[0].Trim());
			double height = XmlConverter.ToDouble(vals[1].Trim());
			// An infinite dimension cannot be stored in a regular Size, so Size.Empty, whose sides
			// are negative infinity, is returned instead.
			if (double.IsInfinity(width) || double.IsInfinity(height))
			{
				res = Size.Empty;
			}
			else
			{
				res = new Size(width, height);
			}

			return res;
		}

		/// <summary>
		/// Deserializes an Effect object.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Effect ReadEffect(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (element == null) return null;

			Effect effect = null;
			string effectType = element.GetAttribute(TypeAttributeName);
			if (effectType == DropShadowName)
			{
				effect = new DropShadowEffect()
				{
					BlurRadius = ReadDouble(DropShadowEffectRadiusElementName, element),
					Color = ReadColor(DropShadowEffectColorElementName, element),
					Direction = ReadDouble(DropShadowEffectDirectionElementName, element),
					Opacity = ReadDouble(DropShadowEffectOpacityElementName, element),
					ShadowDepth = ReadDouble(DropShadowEffectDepthElementName, element),
				};
			}
			// This is a separate if rather than else-if; the two type names are distinct, so at
			// most one branch runs, and unknown types give null.
			if (effectType == BlurEffectName)
			{
				effect = new BlurEffect()
				{
					Radius = ReadDouble(BlurEffectRadiusElementName, element)
				};
			}
			return effect;
		}

		/// <summary>
		/// Deserializes a list of Brushes.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public List<Brush> ReadBrushList(string elementName, XmlElement parentElement)
		{
			XmlElement brushListsElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (brushListsElement == null) return null;

			List<Brush> result = new List<Brush>();
			for (int i = 0; i < brushListsElement.ChildNodes.Count; i++)
			{
				// Children are read by their own node names, which WriteBrushList makes unique by
				// adding the index; duplicate names would make every lookup return the first one.
				Brush resultBrush = ReadBrush(brushListsElement.ChildNodes[i].Name, brushListsElement);
				result.Add(resultBrush);
			}

			return result;
		}

		/// <summary>
		/// Deserializes a Rect value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Rect ReadRectangle(string elementName, XmlElement parentElement)
		{
			XmlElement rectElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			// A missing element returns Rect.Empty rather than a zero rectangle, so callers can
			// tell an absent value from a stored one.
			if (rectElement == null) return Rect.Empty;
			string[] values = rectElement.InnerText.Split(',');
			// Width and Height are assigned through setters, which reject negative values;
			// Rect.Empty itself is written with negative infinity sizes, so it is returned directly.
			if (float.IsNegativeInfinity(XmlConverter.ToSingle(values[2].Trim())))
				return Rect.Empty;
			return new Rect()
			{
				X = XmlConverter.ToSingle(values[0].Trim()),
				Y = XmlConverter.ToSingle(values[1].Trim()),
				Width = XmlConverter.ToSingle(values[2].Trim()),
				Height = XmlConverter.ToSingle(values[3].Trim()),
			};
		}

		/// <summary>
		/// Deserializes a CustomRect value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public CustomRect ReadCustomRect(string elementName, XmlElement parentElement)
		{
			XmlElement rectElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (rectElement == null) return new CustomRect();
			string[] values = rectElement.InnerText.Split(',');
			return new CustomRect()
			{
				Left = XmlConverter.ToSingle(values[0].Trim()),
				Top = XmlConverter.ToSingle(values[1].Trim()),
				Width = XmlConverter.ToSingle(values[2].Trim()),
				Height = XmlConverter.ToSingle(values[3].Trim()),
			};
		}

		/// <summary>
		/// Deserializes a Thickness value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Thickness ReadThickness(string elementName, XmlElement parentElement)
		{
			XmlElement thicknessElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (thicknessElement == null) return new Thickness();
			string[] values = thicknessElement.InnerText.Split(',');
			Thickness result = new Thickness();
			// One value sets all four sides and two values set left/right and top/bottom, for
			// example "2, 5" gives left 2, top 5, right 2, bottom 5.
			if (values.Length == 1)
			{
				result.Left = XmlConverter.ToSingle(values[0].Trim());
				result.Top = XmlConverter.ToSingle(values[0].Trim());
				result.Right = XmlConverter.ToSingle(values[0].Trim());
				result.Bottom = XmlConverter.ToSingle(values[0].Trim());
			}
			else if (values.Length == 2)
			{
				result.Left = XmlConverter.ToSingle(values[0].Trim());
				result.Top = XmlConverter.ToSingle(values[1].Trim());
				result.Right = XmlConverter.ToSingle(values[0].Trim());
				result.Bottom = XmlConverter.ToSingle(values[1].Trim());
			}
			else
			{
				result.Left = XmlConverter.ToSingle(values[0].Trim());
				result.Top = XmlConverter.ToSingle(values[1].Trim());
				result.Right = XmlConverter.ToSingle(values[2].Trim());
				result.Bottom = XmlConverter.ToSingle(values[3].Trim());
			}
			return result;
		}

		/// <summary>
		/// Deserializes a Point value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Point ReadPoint(string elementName, XmlElement parentElement)
		{
			XmlElement pointElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (pointElement == null) return new Point();
			return ReadPointElement(pointElement.InnerText);
		}

		/// <summary>
		/// Deserializes a Point value.
		/// </summary>
		/// <param name="element">XML element.</param>
		public Point ReadPoint(XmlElement element)
		{
			if (!string.IsNullOrEmpty(element.InnerText))
				return ReadPointElement(element.InnerText);

			// When the element has no text, the point may be stored as X and Y attributes; with
			// neither attribute present the origin is returned.
			if (!element.HasAttribute(PointXAttributeName) && !element.HasAttribute(PointYAttributeName))
				return new Point();

			double x = XmlConverter.ToDouble(element.GetAttribute(PointXAttributeName));
			double y = XmlConverter.ToDouble(element.GetAttribute(PointYAttributeName));

			return new Point(x, y);
		}

		/// <summary>
		/// Deserializes a Point value.
		/// </summary>
		/// <param name="value">The Point value to deserialize.</param>
		private Point ReadPointElement(string value)
		{
			// Expects "x, y"; values are parsed as single precision, so doubles written at higher
			// precision are rounded on the way back.
			string[] values = value.Split(',');
			return new Point()
			{
				X = XmlConverter.ToSingle(values[0].Trim()),
				Y = XmlConverter.ToSingle(values[1].Trim()),
			};
		}

		/// <summary>
		/// Deserializes a PointCollection value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public PointCollection ReadPointCollection(string elementName, XmlElement parentElement)
		{
			XmlElement pointsElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (pointsElement == null) return null;

			PointCollection result = new PointCollection(0);
			foreach (XmlElement element in pointsElement.SelectNodes(BendPointElementName))
				result.Add(ReadPointElement(element.InnerText));

			return result;
		}

		/// <summary>
		/// Deserializes a GradientStopCollection.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public GradientStopCollection ReadGradientStopCollection(string elementName, XmlElement parentElement)
		{
			XmlElement gradientStopsElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (gradientStopsElement == null) return null;

			GradientStopCollection result = new GradientStopCollection();
			foreach (XmlElement element in gradientStopsElement.SelectNodes(GradientElementName))
				result.Add(ReadGradientStopElement(element));

			return result;
		}

		/// <summary>
		/// Deserializes a GradientStop.
		/// </summary>
		/// <param name="element">XML element.</param>
		private GradientStop ReadGradientStopElement(XmlElement element)
		{
			// Both child elements are required; a missing color or offset makes SelectSingleNode
			// return null and InnerText throws.
			string color = element.SelectSingleNode(GradientColorElementName).InnerText;
			string offset = element.SelectSingleNode(GradientOffsetElementName).InnerText;
			return new GradientStop()
			{
				Color = XmlConverter.ToColor(color),
				Offset = XmlConverter.ToDouble(offset),
			};
		}

		/// <summary>
		/// Deserializes a Brush value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Brush ReadBrush(string elementName, XmlElement parentElement)
		{
			XmlElement brushElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (brushElement == null) return null;
			Brush result = null;
			string brushType = brushElement.GetAttribute(TypeElementName);
			if (brushType == SolidColorBrushName)
			{
				result = new SolidColorBrush(ReadColor(BrushColorElementName, brushElement));
			}
			if (brushType == LinearGradientBrushName)
			{
				LinearGradientBrush linearBrush = new LinearGradientBrush()
				{
					StartPoint = ReadPoint(BrushStartPointElementName, brushElement),
					EndPoint = ReadPoint(BrushEndPointElementName, brushElement),
				};
				linearBrush.Opacity = ReadDouble(BrushOpacityElementName, brushElement);
				linearBrush.ColorInterpolationMode =
					(ColorInterpolationMode)ReadEnum(GradientColorInterpolationModeElementName, brushElement);
				linearBrush.MappingMode =
					(BrushMappingMode)ReadEnum(GradientMappingMethodElementName, brushElement);
				linearBrush.SpreadMethod =
					(GradientSpreadMethod)ReadEnum(BrushSpreadMethodElementName, brushElement);
				linearBrush.GradientStops = ReadGradientStopCollection(GradientStopsElementName, brushElement);
				result = linearBrush;
			}
			if (brushType == RadialGradientBrushName)
			{
				RadialGradientBrush radialBrush = new RadialGradientBrush()
				{
					Center = ReadPoint(BrushCenterElementName, brushElement),
					RadiusX = ReadDouble(BrushRadiusXElementName, brushElement),
					RadiusY = ReadDouble(BrushRadiusYElementName, brushElement),
				};
				radialBrush.Opacity = ReadDouble(BrushOpacityElementName, brushElement);
				radialBrush.ColorInterpolationMode =
					(ColorInterpolationMode)ReadEnum(GradientColorInterpolationModeElementName, brushElement);
				radialBrush.MappingMode =
					(BrushMappingMode)ReadEnum(GradientMappingMethodElementName, brushElement);
				radialBrush.SpreadMethod =
					(GradientSpreadMethod)ReadEnum(BrushSpreadMethodElementName, brushElement);
				radialBrush.GradientStops = ReadGradientStopCollection(GradientStopsElementName, brushElement);
				result = radialBrush;
			}
			return result;
		}

		/// <summary>
		/// Deserializes an array of Colors.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="subElementName">Name of the array item element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Color[] ReadColorArray(string elementName, string subElementName, XmlElement parentElement)
		{
			XmlElement colorArrayElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (colorArrayElement == null) return null;

			int i = 0;
			XmlNodeList array = colorArrayElement.SelectNodes(subElementName);
			Color[] dest = new Color[array.Count];
			foreach (XmlElement element in array)
				dest[i++] = XmlConverter.ToColor(element.InnerText);

			return dest;
		}

		/// <summary>
		/// Deserializes an array of doubles.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="subElementName">Name of the array item element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public double[] ReadDoubleArray(string elementName, string subElementName, XmlElement parentElement)
		{
			XmlElement doubleArrayElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (doubleArrayElement == null) return null;

			int i = 0;
			XmlNodeList array = doubleArrayElement.SelectNodes(subElementName);
			double[] dest = new double[array.Count];
			foreach (XmlElement element in array)
				dest[i++] = XmlConverter.ToDouble(element.InnerText);

			return dest;
		}
		/// <summary>
		/// Deserializes an array of doubles.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public DoubleCollection ReadDoubleCollection(string elementName, XmlElement parentElement)
		{
			XmlElement doubleArrayElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (doubleArrayElement == null) return null;
			DoubleCollection dest = new DoubleCollection();

			for (int i = 0; i < doubleArrayElement.ChildNodes.Count; i++)
				dest.Add(XmlConverter.ToDouble(doubleArrayElement.ChildNodes[i].InnerText));

			return dest;
		}

		/// <summary>
		/// Deserializes a Pen value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Pen ReadPen(string elementName, XmlElement parentElement)
		{
			XmlElement penElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (penElement == null) return null;

			// The return value is discarded, so this call has no effect on the result.
			GetLastChildElement(penElement);

			Pen result = new Pen();
			Brush brush = ReadBrush(PenBrushElementName, penElement);
			// When no brush element exists, a solid brush is built from a separate color element,
			// which defaults to a zero color if that is missing too.
			result.Brush = brush ?? new SolidColorBrush(ReadColor(PenColorElementName, penElement));

			// DashStyle is only assigned when it was stored, matching WritePen, which writes it
			// only when set locally.
			if (penElement.SelectSingleNode(DashStyleElementName) != null)
			{
				string dashStyle = ReadString(DashStyleElementName, penElement);
				result.DashStyle = XmlConverter.ToDashStyle(dashStyle);
			}
			result.LineJoin = (PenLineJoin)ReadEnum(PenLineJoinElementName, penElement);
			result.MiterLimit = ReadDouble(MiterLimitElementName, penElement);
			var pt = ReadFloat(PenThicknessElementName, penElement);
			result.Thickness = pt;

			return result;
		}

		/// <summary>
		/// Deserializes a FontFamily value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public FontFamily ReadFontFamily(string elementName, XmlElement parentElement)
		{
			// The named element is required; a missing one throws instead of returning a default
			// font.
			return new FontFamily((parentElement.SelectSingleNode(elementName) as XmlElement).InnerText);
		}

		/// <summary>
		/// Deserializes a FontStyle value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public object ReadFontStyle(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			FontStyleConverter converter = new FontStyleConverter();
			return converter.ConvertFromString(element.InnerText);
		}

		/// <summary>
		/// Deserializes a FontWeight value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public object ReadFontWeight(string elementName, XmlElement parentElement)
		{
			XmlElement element = parentElement.SelectSingleNode(elementName) as XmlElement;
			FontWeightConverter converter = new FontWeightConverter();
			return converter.ConvertFromString(element.InnerText);
		}

		/// <summary>
		/// Deserializes an enum value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public object ReadEnum(string elementName, XmlElement parentElement)
		{
			return ReadInt(elementName, parentElement);
		}

		/// <summary>
		/// Deserializes an enum value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <param name="defaultValue">Default value that will be returned when the element does not exist.</param>
		public object ReadEnum(string elementName, XmlElement parentElement, object defaultValue)
		{
			return ReadInt(elementName, parentElement, (int)defaultValue);
		}

		/// <summary>
		/// Deserializes a stream.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Stream ReadStream(string elementName, XmlElement parentElement)
		{
			return XmlConverter.ToStream(ReadString(elementName, parentElement));
		}

		/// <summary>
		/// Deserializes a Color value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		public Color ReadColor(string elementName, XmlElement parentElement)
		{
			XmlElement colorElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (colorElement == null)
			{
				// When no direct child has the name, the search falls back to any descendant with
				// that tag name, so a nested element can be picked up; indexing an empty list
				// returns null here.
				colorElement = parentElement.GetElementsByTagName(elementName)[0] as XmlElement;
				if (colorElement == null) return new Color();
			}
			return XmlConverter.ToColor(colorElement.InnerText);
		}

		/// <summary>
		/// Deserializes an object value.
		/// </summary>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="parentElement">Parent XML element.</param>
		/// <remarks>Comes with serialization support of value types.</remarks>
		public object ReadObject(string elementName, XmlElement parentElement)
		{
			XmlElement objectElement = parentElement.SelectSingleNode(elementName) as XmlElement;
			if (objectElement == null) return null;

			// The type code written by WriteObject picks the reader; the value is then read again
			// by name through the matching Read method.
			int objectType = XmlConverter.ToInt32(objectElement.GetAttribute(ObjectValueAttributeName));
			if (objectType == 1)
				return this.ReadString(elementName, parentElement);
			else if (objectType == 2)
				return this.ReadBool(elementName, parentElement);
			else if (objectType == 3)
				return this.ReadByte(elementName, parentElement);
			else if (objectType == 4)
				return this.ReadChar(elementName, parentElement);
			else if (objectType == 5)
				return this.ReadDecimal(elementName, parentElement);
			else if (objectType == 6)
				return this.ReadDouble(elementName, parentElement);
			else if (objectType == 7)
				return this.ReadShort(elementName, parentElement);
			else if (objectType == 8)
				return this.ReadInt(elementName, parentElement);
			else if (objectType == 9)
				return this.ReadLong(elementName, parentElement);
			else if (objectType == 10)
				return this.ReadSByte(elementName, parentElement);
			else if (objectType == 11)
				return (float)this.ReadFloat(elementName, parentElement);
			else if (objectType == 12)
				return this.ReadUShort(elementName, parentElement);
			else if (objectType == 13)
				return this.ReadUInt(elementName, parentElement);
			else if (objectType == 14)
				return this.ReadULong(elementName, parentElement);
			// Code 0 and unknown codes both produce null.
			return null;
		}
		#endregion

		#region Utils

		/// <summary>
		/// Retrieves the last XmlElement child from an XmlElement.
		/// </summary>
		/// <param name="item">The XML element from which we need to retrieve the child.</param>
		internal static XmlElement GetLastChildElement(XmlElement item)
		{
			XmlNodeList itemList = item.ChildNodes;
			// Scans from the end so trailing text, comment or whitespace nodes are skipped;
			// returns null when there is no child element.
			for (int i = itemList.Count - 1; i >= 0; i--)
			{
				if (itemList[i].NodeType == XmlNodeType.Element)
					return itemList[i] as XmlElement;
			}
			return null;
		}

		#endregion

		#region Public Methods - Select

		/// <summary>
		/// Returns all the child nodes with the specified name.
		/// </summary>
		/// <param name="parentElement">Parent XML element.</param>
		/// <param name="name">Name of the child node.</param>
		public XmlNodeList SelectNodes(XmlElement parentElement, string name)
		{
			return parentElement.SelectNodes(name);
		}

		/// <summary>
		/// Returns the first child node with the specified name.
		/// </summary>
		/// <param name="parentElement">Parent XML element.</param>
		/// <param name="name">Name of the child node.</param>
		public XmlElement SelectNode(XmlElement parentElement, string name)
		{
			return parentElement.SelectSingleNode(name) as XmlElement;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the XML document, which is being written.
		/// </summary>
		public XmlDocument XmlDocument
		{
			get { return document; }
		}

		/// <summary>
		/// Gets the format version, which is being written.
		/// </summary>
		public int FileVersion
		{
			get { return fileVersion; }
		}

		/// <summary>
		/// Gets or sets the base URI for the serialized document.
		/// </summary>
		public string BaseURI
		{
			get
			{
				// An explicitly set non-empty base URI takes priority; otherwise the document's
				// own BaseURI is used.
				if (!string.IsNullOrEmpty(baseUri))
					return baseUri;

				return document.BaseURI;
			}

			set { this.baseUri = value; }
		}

		internal bool InplaceResources
		{
			get { return this.inplaceResources; }
			set { this.inplaceResources = value; }
		}

		#endregion

		#region Private Fields
		private XmlDocument document;
		private string baseUri;
		private Control control;
		private int fileVersion;
		private bool inplaceResources;
		#endregion

		/// <summary>
		/// Latest serialization format supported.
		/// </summary>
		/// <remarks>Currently this value is set to <b>16</b>.</remarks>
		public static int LatestFormat = 16;
	}
}
