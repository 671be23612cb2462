/*
 * Converts diagram items and the values they own into XML elements and reads them back, giving
 * item classes one context object with typed write and read helpers. Saving goes through
 * SaveItemToXml, which stamps each element with class id, class version and runtime id before the
 * item writes its own content; loading goes through LoadItemFromXml, which creates or reuses the
 * instance for that id and lets the item read itself. Brushes, effects and images are shared by
 * index: writers register each value in a per-context table and emit an Id, the table sections are
 * written afterwards, and readers need those sections loaded before any Id can resolve. Item
 * references share one id table, so an item referenced before its own element is read becomes the
 * same instance that element later fills.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Xml.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;

using IxvoTran.Drawing;
using System.Windows.Shapes;
using System.IO.IsolatedStorage;
using IxvoTran.Diagramming.VisualModel;
using System.Windows.Resources;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Each instance carries the lookup tables for one pass over a document; the same Hashtables
	/// change meaning with direction, mapping objects to indices while writing and indices to
	/// objects while reading.
	/// </summary>
	public class XmlPersistContext
	{
		/// <summary>
		/// Static, so it affects every context at once; when true, WritePen stores a plain Color
		/// instead of a brush reference and WriteFont stores the size converted to points with unit
		/// code 3.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool NetDiagramMode = false;

		private Diagram diagram;
		private XDocument document;
		/// <summary>
		/// classVersion is the Version attribute of the item or effect currently being loaded and
		/// is what item code sees through ClassVersion; fileVersion is fixed at construction and
		/// never changed here.
		/// </summary>
		int classVersion,
			fileVersion;
		
		/// <summary>
		/// While writing, maps each Brush to its index, the first new brush getting Count (0, then
		/// 1, and so on); while reading, maps the Index attribute from the Brushes section to the
		/// rebuilt Brush.
		/// </summary>
		private Hashtable brushes;
		/// <summary>
		/// Same two-way scheme as brushes: effect to index while writing, index to NodeEffect while
		/// reading, filled by WriteEffect and ReadEffects respectively.
		/// </summary>
		private Hashtable effects;
		/// <summary>
		/// Image to index while writing, index to ImageSource after ReadImages has run.
		/// </summary>
		private Hashtable images;
		/// <summary>
		/// Maps runtime ids to DiagramItem instances during loading; LoadItemFromXml and
		/// ReadItemReference both consult it, so every element and reference carrying one id yields
		/// one object.
		/// </summary>
		private Hashtable items;
		/// <summary>
		/// When true, brushes and effects are written inside the element that uses them rather than
		/// as an Id into a shared section, and ReadBrush reads any brush element as content.
		/// </summary>
		bool inplaceResources = false;

		/// <summary>
		/// Stores the diagram, document and file version and starts all four tables empty; the
		/// tables fill only as the write or read helpers are called.
		/// </summary>
		public XmlPersistContext(Diagram diagram, XDocument document, int fileVersion)
		{
			this.diagram = diagram;
			this.document = document;
			this.fileVersion = fileVersion;

			brushes = new Hashtable(); 
			effects = new Hashtable();
			images = new Hashtable();
			items = new Hashtable(); 
		}

		#region Writing utilities
		/// <summary>
		/// Writes the element header before handing over to the item: Class and Version from
		/// SetClassDescriptorAttributes, then Id from RuntimeIndex. This Id must equal what
		/// WriteItemReference writes for the same item, because on loading LoadItemFromXml and
		/// ReadItemReference meet in the items table by that number.
		/// </summary>
		internal void SaveItemToXml(
			DiagramItem item, XElement collectionElement, string elementName)
		{
			XElement e = new XElement(elementName);
			// The element is attached before SaveToXml runs, so the item writes into a node that
			// already sits in the collection.
			collectionElement.Add(e);
			SetClassDescriptorAttributes(item, e, "Class");
			e.SetAttribute("Id", Converter.FromInt32(item.RuntimeIndex));
			item.SaveToXml(e, this);
		}
		
		/// <summary>
		/// Creates new child element of the specified parent.
		/// </summary>
		/// <param name="elementName"></param>
		/// <returns></returns>
		public XElement AddChildElement(string elementName, XElement parentElement)
		{
			// XElement.Add appends, so children appear in the document in the order the write
			// calls are made, which keeps write order and read order aligned for readers that
			// enumerate children.
			XElement e = new XElement(elementName);
			parentElement.Add(e);
			return e;
		}

		/// <summary>
		/// Creates new child element of the specified parent
		/// and sets its inner value.
		/// </summary>
		/// <param name="elementName"></param>
		/// <returns></returns>
		public XElement AddChildElement(string elementName, XElement parentElement, string innerText)
		{
			XElement e = AddChildElement(elementName, parentElement);
			// Adding a string creates a text node; a null innerText adds nothing and leaves an
			// empty element.
			e.Add(innerText);
			return e;
		}

		public XElement WriteString(string stringValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, stringValue);
		}

		public XElement WriteStringFormat(StringFormat stringFormat, string elementName, XElement parentElement)
		{
			// A null format writes nothing and returns null; otherwise both alignments are stored
			// as ints, matching the ReadEnum casts in ReadStringFormat.
			if (stringFormat == null) return null;

			XElement e = AddChildElement(elementName, parentElement);
			WriteEnum(stringFormat.Alignment, "Alignment", e);
			WriteEnum(stringFormat.LineAlignment, "LineAlignment", e);
			return e;
		}

		public XElement WriteGroup(DiagramNode group, string elementName, XElement parentElement)
		{
			// A node without attachments writes no group element at all. Each attachment stores
			// only its node as a reference; Type, Data and Percents are fixed values (0, 0 and an
			// empty Rect) and Visible is always true, and ReadGroup reads back only the Item
			// references.
			if (group.Attachments == null || group.Attachments.Count == 0) return null;

			XElement e = AddChildElement(elementName, parentElement);
			// MainItem is a reference to the group node itself.
			WriteItemReference(group, "MainItem", e);

			XElement attachments = AddChildElement("Attachments", e);
			foreach (Attachment node in group.Attachments)
			{
				XElement attach = AddChildElement("Attachment", attachments);
				WriteItemReference(node.Node, "Item", attach);
				WriteEnum(0, "Type", attach);
				WriteInt(0, "Data", attach);
				WriteRectangleF(new Rect(), "Percents", attach);
			}

			WriteBool(true, "Visible", e);

			return e;
		}

		/// <summary>
		/// Every scalar writer follows one pattern: a single child element whose text is the
		/// Converter encoding of the value, decoded by the matching Read method with the same
		/// element name.
		/// </summary>
		public XElement WriteBool(bool boolValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromBoolean(boolValue));
		}

		public XElement WriteChar(char charValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromChar(charValue));
		}

		public XElement WriteDecimal(decimal decimalValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromDecimal(decimalValue));
		}

		public XElement WriteByte(byte byteValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromByte(byteValue));
		}

		public XElement WriteSByte(sbyte byteValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromSByte(byteValue));
		}

		public XElement WriteInt(int intValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromInt32(intValue));
		}

		public XElement WriteShort(short shortValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromInt16(shortValue));
		}

		public XElement WriteLong(long longValue, string elementName, XElement parentElement)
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

		public XElement WriteFloat(double floatValue, string elementName, XElement parentElement)
		{
			// Takes a double but encodes it through Converter.FromSingle, the routine also used
			// for sizes, rectangles and points; ReadFloat decodes with Converter.ToSingle, while
			// WriteDouble and ReadDouble use the Double routines.
			return AddChildElement(elementName, parentElement, Converter.FromSingle(floatValue));
		}

		public XElement WriteDouble(double doubleValue, string elementName, XElement parentElement)
		{
			return AddChildElement(elementName, parentElement, Converter.FromDouble(doubleValue));
		}

		public XElement WriteSizeF(Size size, string elementName, XElement parentElement)
		{
			// Width and height share one text node joined by ", "; ReadSizeF splits on the comma
			// and trims, so the space after it is harmless.
			string encoded =
				Converter.FromSingle(size.Width) + ", " +
				Converter.FromSingle(size.Height);

			return AddChildElement(elementName, parentElement, encoded);
		}

		public XElement WriteRectangleF(Rect rectangle, string elementName, XElement parentElement)
		{
			// Four values in the fixed order X, Y, Width, Height, comma-separated in one text
			// node; ReadRectangleF indexes the split parts in exactly this order.
			string encoded =
				Converter.FromSingle(rectangle.X) + ", " +
				Converter.FromSingle(rectangle.Y) + ", " +
				Converter.FromSingle(rectangle.Width) + ", " +
				Converter.FromSingle(rectangle.Height);

			return AddChildElement(elementName, parentElement, encoded);
		}

		public XElement WritePointF(Point point, string elementName, XElement parentElement)
		{
			// Text form "x, y", the form WritePointCollection uses and ReadPointCollection parses.
			return AddChildElement(elementName, parentElement, FromPointF(point));
		}

		public XElement WritePointF(double x, double y, string elementName, XElement parentElement)
		{
			// Attribute form with x and y attributes and no text; ReadPointF(XElement) accepts
			// this form as well as the text form.
			XElement pe = AddChildElement(elementName, parentElement);
            pe.SetAttribute("x", Converter.FromSingle(x));
            pe.SetAttribute("y", Converter.FromSingle(y));
            return pe;
		}

		private string FromPointF(Point point)
		{
			return
				Converter.FromSingle(point.X) + ", " +
				Converter.FromSingle(point.Y);
		}

		public XElement WriteAnchorPattern(AnchorPattern anchorPattern, string elementName, XElement parentElement)
		{
			// A null pattern writes nothing, which ReadAnchorPattern turns back into null.
			if (anchorPattern == null)
				return null;

			XElement e = AddChildElement(elementName, parentElement);
			e.SetAttribute("Id", anchorPattern.Id);
			
			// Patterns with a non-empty Id are stored by Id alone and rebuilt by
			// AnchorPattern.FromId on reading; only an empty Id leads to the point-by-point form
			// below.
			if (anchorPattern.Id == "")
			{
				XElement points = AddChildElement("Points", e);
				// ReadAnchorPattern does not use Count; it enumerates the AnchorPoint children
				// instead.
				points.SetAttribute("Count", 
					Converter.FromInt32(anchorPattern.Points.Count));
				
				foreach (AnchorPoint p in anchorPattern.Points)
				{
					XElement point = AddChildElement("AnchorPoint", points);
					WriteBool(p.AllowIncoming, "AllowIncoming", point);
					WriteBool(p.AllowOutgoing, "AllowOutgoing", point);
					// Only the color of the anchor's brush is stored; ReadAnchorPattern rebuilds a
					// SolidColorBrush from it.
					WriteColor(p.Brush, "Color", point);
					WriteInt (p.Column, "Column", point);
					WriteEnum(p.MarkStyle, "MarkStyle", point);
					WriteTag(p, p.Tag, "Tag", point);
					WriteXaml(p.ToolTip, "Tooltip", point);
					WriteFloat(p.X, "X", point);
					WriteFloat(p.Y, "Y", point);
				}
			}

			return e;
		}

		public XElement WriteNodeConstraints(NodeConstraints nodeConstraints, string elementName, XElement parentElement)
		{
			// Writes all eight constraints, default or not, as Constraint elements whose Type
			// attribute 0 to 7 selects the field; ReadNodeConstraints switches on the same
			// strings, so the numbering here and there must stay in step.
			if (nodeConstraints == null)
				return null;

			XElement node = AddChildElement(elementName, parentElement);

			XElement e = AddChildElement("Constraint", node);
			e.SetAttribute("Type", "0");
			WriteEnum(nodeConstraints.MoveDirection, "Value", e);

			e = AddChildElement("Constraint", node);
			e.SetAttribute("Type", "1");
			WriteFloat(nodeConstraints.MinWidth, "Value", e);
			
			e = AddChildElement("Constraint", node);
			e.SetAttribute("Type", "2");
			WriteFloat(nodeConstraints.MinHeight, "Value", e);

			e = AddChildElement("Constraint", node);
			e.SetAttribute("Type", "3");
			WriteFloat(nodeConstraints.MaxWidth, "Value", e);

			e = AddChildElement("Constraint", node);
			e.SetAttribute("Type", "4");
			WriteFloat(nodeConstraints.MaxHeight, "Value", e);

			e = AddChildElement("Constraint", node);
			e.SetAttribute("Type", "5");
			WriteBool(nodeConstraints.KeepInsideParent, "Value", e);

			e = AddChildElement("Constraint", node);
			e.SetAttribute("Type", "6");
			WriteBool(nodeConstraints.KeepRatio, "Value", e);

			e = AddChildElement("Constraint", node);
			e.SetAttribute("Type", "7");
			WriteBool(nodeConstraints.DisableMirroring, "Value", e);
		
			return node;
		}

		public XElement WriteShape(Shape shape, string elementName, XElement parentElement)
		{
			if (shape == null) return null;

			XElement e = AddChildElement(elementName, parentElement);
			// Only the shape's Id is stored; an empty Id is written as "Rectangle", and ReadShape
			// resolves the name with Shape.FromId.
			e.SetAttribute("Id", shape.Id == "" ? "Rectangle" : shape.Id);
			return e;
		}

		internal void SetClassDescriptorAttributes(DiagramItem item, XElement e, string classIdAttributeName)
		{
			Type t = item.GetType();
			ClassDescriptor d;
			// Registered types write their ClassId and ClassVersion; a type missing from
			// Diagram.TypeTable falls back to its full CLR name with version "1", which
			// InstantiateItem can later resolve through Utilities.GetLoadedType. The attribute
			// name is a parameter because item elements use Class while references use ClassId.
			Diagram.TypeTable.TryGetValue(t, out d);
			string clsid, version;
			if (d == null)
			{
				clsid = t.FullName;
				version = "1";
			}
			else
			{
				clsid = d.ClassId;
				version = Converter.FromInt32(d.ClassVersion);
			}
			
			e.SetAttribute(classIdAttributeName, clsid);
			e.SetAttribute("Version", version);
		}

		public XElement WriteItemReference(DiagramItem item, string elementName, XElement parentElement)
		{
			// A reference carries only Id, ClassId and Version, enough for ReadItemReference to
			// create a blank instance of the right class before the item's own element is loaded.
			if (item == null) return null;

			XElement e = AddChildElement(elementName, parentElement);
			e.SetAttribute("Id", Converter.FromInt32(item.RuntimeIndex));

			SetClassDescriptorAttributes(item, e, "ClassId");
			return e;
		}

		/// <summary>
		/// Writes a collection of points.
		/// </summary>
		/// <param name="points"></param>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public XElement WritePointCollection(List<Point> points, string elementName, XElement parentElement)
		{
			// A null list writes nothing, while an empty list writes an empty element that
			// ReadPointCollection reads back as an empty list.
			if (points == null)
				return null;

			XElement e = AddChildElement(elementName, parentElement);
			foreach (Point p in points)
				WritePointF(p, "Point", e);

			return e;
		}

		public XElement WriteBrush(Brush brush, string elementName, XElement parentElement)
		{
			// A null brush writes no element, so ReadBrush returns null for it.
			if (brush == null)	return null;

			int index;
			// Registers the brush on first use so later writers share its index: the first two
			// distinct brushes get 0 and 1, and a third use of the first brush writes Id 0 again.
			if (brushes.Contains(brush))
			{
				index = (int) brushes[brush];
			}
			else
			{
				index = brushes.Count;
				brushes[brush] = index;
			}

			XElement e = AddChildElement(elementName, parentElement);
			// In-place mode still registers the brush, but writes its full content here with an
			// Index attribute and no Id; ReadBrush then reads that content directly because the
			// element has no Id.
			if (inplaceResources)
			{
				WriteBrushContent(e, brush, index);
			}
			else e.SetAttribute("Id", Converter.FromInt32(index));
			
			return e;
		}

		internal void WriteBrushes(XElement parentElement)
		{
			// Emits every brush registered so far, so it must come after all WriteBrush calls
			// whose Ids should resolve; ReadBrushes keys each brush by its Index attribute, so
			// Hashtable enumeration order does not matter.
			XElement brushesElement = AddChildElement("Brushes", parentElement);
			foreach (Brush brush in brushes.Keys)
			{
				int index = (int)brushes[brush];

				XElement brushElement = AddChildElement("Brush", brushesElement);
				WriteBrushContent(brushElement, brush, index);
			}
		}

		internal void WriteBrushContent(XElement brushElement, Brush brush, int index)
		{
			// A negative index, as WritePen passes for an inline pen brush, omits the Index
			// attribute. Brushes other than SolidColorBrush and LinearGradientBrush get no Type
			// attribute, which ReadBrushContent turns into its default brush.
			if (index >= 0)
				brushElement.SetAttribute(
					"Index", Converter.FromInt32(index));

			if (brush is SolidColorBrush)
			{
				SolidColorBrush scBrush = brush as SolidColorBrush;
				brushElement.SetAttribute("Type", "Solid");
				WriteColor(scBrush, "Color", brushElement);
			}
			else if (brush is LinearGradientBrush)
			{
				LinearGradientBrush lgBrush = brush as LinearGradientBrush;
				brushElement.SetAttribute("Type", "Gradient");
				
				double gAngle = 0;
				double radius = 0;
				// The angle of the start-to-end vector is stored negated under Angle;
				// ReadBrushContent rebuilds the end point from the stored angle, not from the
				// original points.
				IxvoTran.Geometry2D.Convert.CartesianToPolar(lgBrush.StartPoint, lgBrush.EndPoint, ref gAngle, ref radius);
				WriteFloat(-gAngle, "Angle", brushElement);

				XElement colorBlend = AddChildElement("ColorBlend", brushElement);

				// Offsets and colors are split into two parallel arrays, written as Positions/Pos
				// and Colors/Color; ReadBrushContent pairs them again by index, so the two lists
				// come out with equal length.
				double[] positions = new double[lgBrush.GradientStops.Count];
				Color[] colors = new Color[positions.Length];

				for (int i = 0, iLen = positions.Length; i < iLen; ++i)
				{
					GradientStop stop = lgBrush.GradientStops[i];
					positions[i] = stop.Offset;
					colors[i] = stop.Color;
				}

				WriteFloatArray(positions, "Positions", "Pos", colorBlend);
				WriteColorArray(colors, "Colors", "Color", colorBlend);
			}
		}


		public XElement WriteEffect(NodeEffect effect, string elementName, XElement parentElement)
		{
			// A null effect still gets an empty element; having neither Id nor Class, it reads
			// back as null through ReadEffect, and CanReadEffect reports it readable.
			if (effect == null)
			{
				return AddChildElement(elementName, parentElement);
			}

			XElement effectElement = AddChildElement(elementName, parentElement);
			// In-place effects are not entered in the effects table and carry Class, Version and
			// their own fields directly.
			if (inplaceResources)
			{
				WriteEffectContent(effectElement, effect);
				return effectElement;
			}
			// Same first-use numbering as WriteBrush, so each distinct effect is written once in
			// WriteEffects and referenced by Id everywhere else.
			int index;
			if (effects.Contains(effect))
			{
				index = (int)effects[effect];
			}
			else
			{
				index = effects.Count;
				effects[effect] = index;
			}

			effectElement.SetAttribute("Id", Converter.FromInt32(index));

			return effectElement;
		}

		internal void WriteEffects(XElement parentElement)
		{
			// One Effect element per registered effect, each with the Index that ReadEffects keys
			// on; like WriteBrushes, it must follow every WriteEffect call whose Id should
			// resolve.
			XElement e = AddChildElement("Effects", parentElement);
			foreach (NodeEffect effect in effects.Keys)
			{
				int index = (int)effects[effect];
				XElement ee = AddChildElement("Effect", e);
				if (index >= 0)
					ee.SetAttribute(
						"Index", Converter.FromInt32(index));
				WriteEffectContent(ee, effect);
			}
		}

		private void WriteEffectContent(XElement effectElement, NodeEffect effect)
		{
			// Effects are written only for classes found in Diagram.TypeTable; the effect saves
			// its own fields into the element after Class and Version are set, and a null
			// descriptor ends in InvalidOperationException.
			ClassDescriptor d = Diagram.TypeTable[effect.GetType()];
			if (d != null)
			{
				effectElement.SetAttribute("Class", d.ClassId);
				effectElement.SetAttribute("Version", Converter.FromInt32(d.ClassVersion));

				effect.SaveToXml(effectElement, this);
			}
			else
			{
				throw new InvalidOperationException(effect + " cannot be serialized because its" +
				  " class hasn't been registered for serialization. Use RegisterClass to do that.");
			}
		}

		public XElement WriteFloatArray(double[] array, string elementName, string subElementName, XElement parentElement)
		{
			// Null writes nothing; each value becomes one sub-element, so ReadFloatArray can size
			// its result by counting them.
			if (array == null)
				return null;

			XElement e = AddChildElement(elementName, parentElement);
			foreach (double value in array)
			{
				WriteFloat(value, subElementName, e);
			}

			return e;
		}

		public XElement WriteDoubleCollection(
			DoubleCollection collection, string elementName, string subElementName, XElement parentElement)
		{
			if (collection == null)
				return null;

			XElement e = AddChildElement(elementName, parentElement);
			foreach (double value in collection)
			{
				WriteFloat(value, subElementName, e);
			}

			return e;
		}
		
		public XElement WriteColorArray(Color[] array, string elementName, string subElementName, XElement parentElement)
		{
			if (array == null)
				return null;

			XElement e = AddChildElement(elementName, parentElement);
			foreach (Color color in array)
			{
				WriteColor(color, subElementName, e);
			}

			return e;
		}

		public XElement WritePen(Pen pen, string elementName, XElement parentElement)
		{
			// Defaults to writing the brush as a shared reference through WriteBrush.
			return WritePen(pen, elementName, parentElement, false);
		}

		public XElement WritePen(Pen pen, string elementName, XElement parentElement, bool withBrushContent)
		{
			if (pen == null)
				return null;

			XElement e = AddChildElement(elementName, parentElement);
			// withBrushContent embeds the brush fully inside a Brush child with no Index and
			// without touching the brush table.
			if (withBrushContent)
			{
				XElement brushElement = AddChildElement("Brush", e);
				WriteBrushContent(brushElement, pen.Brush, -1);
			}
			else
			{
				if (NetDiagramMode)
					WriteColor(pen.Brush.ColorFromBrush(Colors.Black), "Color", e);
				else
					WriteBrush(pen.Brush, "Brush", e);
			}

			// Dash Id 5 is the only style whose Dashes and Offset are stored; for any other Id the
			// null collection writes no DashPattern element and DashOffset is 0, and ReadPen
			// rebuilds those styles from the Id alone with DashStyle.FromId.
			DoubleCollection collection = 
				pen.DashStyle.Id == 5 ? 
				pen.DashStyle.Dashes : null;
			double offset = 
				pen.DashStyle.Id == 5 ? 
				pen.DashStyle.Offset : 0;
			WriteDoubleCollection(collection, "DashPattern", "Pos", e);
			WriteDouble(offset, "DashOffset", e);
			WriteInt(pen.DashStyle.Id, "DashStyle", e);
			WriteFloat(pen.Thickness, "Width", e);
			return e;
		}
		
		public XElement WriteFont(Control control, string elementName, XElement parentElement)
		{
			if (control == null)
				return null;

			XElement e = AddChildElement(elementName, parentElement);
			// Only locally set values are written, as checked with ReadLocalValue, so inherited or
			// styled values leave their element out and ReadFont keeps the target's current value
			// for them.
			if (control.ReadLocalValue(Control.FontFamilyProperty) != DependencyProperty.UnsetValue)
				WriteString(
					((FontFamily)control.FontFamily).Source, 
					"Name", e);
			
			if (NetDiagramMode)
			{
				// Converts the size from the diagram's measure unit to points and tags it with
				// unit code 3, while the other branch keeps the raw size with
				// GraphicsUnit.WpfPoint's Id; ReadFont converts from whichever unit is stored into
				// the diagram's MeasureUnit.
				double fontSize = 
					diagram.MeasureUnit.Convert(control.FontSize, GraphicsUnit.Point);
				WriteFloat(fontSize, "Size", e);
				WriteInt(3, "Unit", e);
			}
			else
			{
				if (control.ReadLocalValue(Control.FontSizeProperty) != DependencyProperty.UnsetValue)
					WriteFloat(control.FontSize, "Size", e);
				WriteInt(GraphicsUnit.WpfPoint.Id, "Unit", e);
			}
			
			// Any weight other than Normal is stored as Bold true, so a SemiBold or Black weight
			// reads back as Bold.
			if (control.ReadLocalValue(Control.FontWeightProperty) != DependencyProperty.UnsetValue)
				WriteBool(!control.FontWeight.Equals(FontWeights.Normal), "Bold", e);
			
			if (control.ReadLocalValue(Control.FontStyleProperty) != DependencyProperty.UnsetValue)
				WriteBool((FontStyle)control.FontStyle == FontStyleItalic, "Italic", e);
			
			return e;
		}

		public XElement WriteFontFamily(FontFamily fontFamily, string elementName, XElement parentElement)
		{
			return WriteString(((FontFamily)fontFamily).Source, elementName, parentElement);
		}

		public XElement WriteFontStyle(object fontValue, string elementName, XElement parentElement)
		{
			// Encodes a Bold weight as 1, an Italic style as 2 and anything else, including other
			// weights and text decorations, as 0; ReadFontStyle maps these back and also turns 4
			// into Underline.
			int ft = 0;
			if (fontValue is FontWeight && ((FontWeight)fontValue).Equals(FontWeights.Bold))
				ft = 1;
			else if (fontValue is FontStyle && (FontStyle)fontValue == FontStyles.Italic)
				ft = 2;
				
			return WriteInt(ft, elementName, parentElement);
		}

		public XElement WriteEnum(object enumValue, string elementName, XElement parentElement)
		{
			// Unboxes to int, which works only for enums whose underlying type is int; the value
			// is stored as a plain number and ReadEnum returns it boxed as int.
			return WriteInt((int)enumValue, elementName, parentElement);
		}

		public XElement WriteStream(Stream stream, string elementName, XElement parentElement)
		{
			return WriteString(Converter.FromStream(stream), elementName, parentElement);
		}

		public XElement WriteImage(ImageSource image, string elementName, XElement parentElement)
		{
			if (image == null)
				return null;

			int index;
			// Registers the image the same way WriteBrush registers brushes and writes only its
			// Id.
			if (images.Contains(image))
			{
				index = (int)images[image];
			}
			else
			{
				index = images.Count;
				images[image] = index;
			}

			XElement e = AddChildElement(elementName, parentElement);
			e.SetAttribute("Id", Converter.FromInt32(index));
			return e;
		}

		internal void WriteImages(XElement parentElement)
		{
			// Records only the number of registered images as a Count attribute.
			XElement images = AddChildElement ("Images", parentElement);
			images.SetAttribute("Count", Converter.FromInt32(this.images.Count));
		}

		public XElement WriteTheme(Theme theme, string elementName, XElement parentElement)
		{
			if (theme == null) return null;

			// A null theme writes nothing; otherwise the theme serializes itself through its
			// SaveToXml.
			XElement themeElement = AddChildElement(elementName, parentElement);
			WriteThemeContent(themeElement, theme);

			return themeElement;
		}

		internal void WriteThemeContent(XElement themeElement, Theme theme)
		{
			theme.SaveToXml(themeElement, this);
		}

		public XElement WriteColor(Color color, string elementName, XElement parentElement)
		{
			// The three WriteColor overloads narrow a brush to its Color; the Brush overload
			// throws InvalidOperationException for any brush that is not a SolidColorBrush.
			return AddChildElement(elementName, parentElement, Converter.FromColor(color));
		}
		
		internal XElement WriteColor(Brush brush, string elementName, XElement parentElement)
		{
			if (brush is SolidColorBrush)
				return WriteColor(brush as SolidColorBrush, elementName, parentElement);
			else
				throw new InvalidOperationException("Currently only SolidColorBrush is supported");
		}

		internal XElement WriteColor(SolidColorBrush brush, string elementName, XElement parentElement)
		{
			return WriteColor(brush.Color, elementName, parentElement);
		}

		/// <summary>
		/// Persists a .NET Traits hashtable.
		/// </summary>
		/// <param name="traits"></param>
		/// <param name="elementName">The traits object name.</param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public XElement WriteTraits(
            Dictionary<object, object> traits, string elementName, XElement parentElement)
		{
			// Keys whose type carries XmlElementNameAttribute are written as "Name:key" text with
			// IsTraits set, and enum values as ints with IsEnum. ReadHashtable parses such keys
			// with Enum.Parse, so they must be enums of a type listed in GetType. Other pairs go
			// through WriteObject, so only the primitive types it knows survive.
			if (traits == null) return null;

			XElement e = AddChildElement(elementName, parentElement);
			
			foreach (KeyValuePair<object, object> kvp in traits)
			{
				object key = kvp.Key;
				object value = kvp.Value;

				XElement pe = AddChildElement("Pair", e);
				
				// see if we have an XmlElementName for the key of the dictionary
                object xmlElemNameAttr =
                    key.GetType().GetCustomAttributes(typeof(XmlElementNameAttribute), false).FirstOrDefault();

				// if so, use it as a key
				if (xmlElemNameAttr != null)
				{
					pe.SetAttribute("IsTraits", "1");

					// With attribute name std:TreeLayoutTraits and a key printing as X, the text
					// is std:TreeLayoutTraits:X; the reader splits at the last colon because the
					// name itself contains one.
					string traitsKey = string.Format("{0}:{1}", (xmlElemNameAttr as XmlElementNameAttribute).Name, key);

					WriteString(traitsKey, "Key", pe);
					if (value is Enum)
					{
						pe.SetAttribute("IsEnum", "1");
						// The boxed enum is unboxed to int, which only works for int-based enums;
						// reading returns the plain int, not the enum.
						WriteInt((int)value, "Value", pe);
					}
					else
					{
						WriteObject(value, "Value", pe);
					}
				}
				// if not, persist the original dictionary
				else
				{
					WriteObject(key, "Key", pe);
					WriteObject(value, "Value", pe);
				}
			}

			return e;
		}

		/// <summary>
		/// Persists a generic .NET hashtable.
		/// </summary>
		/// <param name="hashtable"></param>
		/// <param name="elementName">The hashtable name.</param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public XElement WriteHashtable(Dictionary<object, object> hashtable, string elementName, XElement parentElement)
		{
			// Plain pairs only: key and value both go through WriteObject, so a null value leaves
			// its element out and an unsupported type becomes an empty stream that ReadObject
			// returns as null.
			if (hashtable == null) return null;

			XElement e = AddChildElement(elementName, parentElement);
			foreach (var key in hashtable.Keys)
			{
				object value = hashtable[key];

				XElement pe = AddChildElement("Pair", e);
				WriteObject(key, "Key", pe);
				WriteObject(value, "Value", pe);
			}
			return e;
		}

		/// <summary>
		/// Persists an Object.
		/// </summary>
		/// <param name="objectValue"></param>
		/// <param name="elementName">The object name.</param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public XElement WriteObject(object objectValue, string elementName, XElement parentElement)
		{
			// The Type attribute codes 1 to 14 are the contract with ReadObject, which switches on
			// the same numbers; code 0 marks an unsupported type, stored as an empty stream and
			// read back as null. A null value writes no element at all.
			if (objectValue == null) return null;

			int objectType;
			XElement result;
		
			if (objectValue is string)
			{
				objectType = 1;
				result = WriteString((string)objectValue, elementName, parentElement);
			}
			else if (objectValue is bool)
			{
				objectType = 2;
				result = WriteBool((bool)objectValue, elementName, parentElement);
			}
			else if (objectValue is byte)
			{
				objectType = 3;
				result = WriteByte((byte)objectValue, elementName, parentElement);
			}
			else if (objectValue is char)
			{
				objectType = 4;
				result = WriteChar((char)objectValue, elementName, parentElement);
			}
			else if (objectValue is decimal)
			{
				objectType = 5;
				result = WriteDecimal((decimal)objectValue, elementName, parentElement);
			}
			else if (objectValue is double)
			{
				objectType = 6;
				result = WriteDouble((double)objectValue, elementName, parentElement);
			}
			else if (objectValue is short)
			{
				objectType = 7;
				result = WriteShort((short)objectValue, elementName, parentElement);
			}
			else if (objectValue is int)
			{
				objectType = 8;
				result = WriteInt((int)objectValue, elementName, parentElement);
			}
			else if (objectValue is long)
			{
				objectType = 9;
				result = WriteLong((long)objectValue, elementName, parentElement);
			}
			else if (objectValue is sbyte)
			{
				objectType = 10;
				result = WriteSByte((sbyte)objectValue, elementName, parentElement);
			}
			else if (objectValue is float)
			{
				objectType = 11;
				// The float is widened to double for WriteFloat; ReadObject's code 11 returns it
				// boxed as double, not float.
				result = WriteFloat((float)objectValue, elementName, parentElement);
			}
			else if (objectValue is ushort)
			{
				objectType = 12;
				result = WriteUShort((ushort)objectValue, elementName, parentElement);
			}
			else if (objectValue is uint)
			{
				objectType = 13;
				result = WriteUInt((uint)objectValue, elementName, parentElement);
			}
			else if (objectValue is ulong)
			{
				objectType = 14;
				result = WriteULong((ulong)objectValue, elementName, parentElement);
			}
			else
			{
				// unrecognized object, write an empty stream
				objectType = 0;

				Stream empty = new MemoryStream();
				empty.Position = 0;
				
				result = WriteStream(empty, elementName, parentElement);
			}
		
			result.SetAttribute("Type", Converter.FromInt32(objectType));
			return result;
		}

		/// <summary>
		/// Persists the user tag object of a diagram item. You can override this method in 
		/// order to persist arbitrary tag objects
		/// </summary>
		/// <param name="item">The DiagramItem whose tag is to be written</param>
		/// <param name="tagValue">An object that represents the tag and can be null</param>
		/// <param name="elementName">The name of the new element to be created</param>
		/// <param name="parentElement">The parent element under which tag info is to be written</param>
		/// <returns>The new XML element that is created</returns>
		public XElement WriteTag(object item, object tagValue, string elementName, XElement parentElement)
		{
			if (tagValue == null) return null;
			// The element is created first so a SerializeTag handler can write into it; if no
			// handler claims the tag, that element is removed and WriteObject writes the tag under
			// the same name instead, so the XML holds one tag element either way.
			XElement e = AddChildElement(elementName, parentElement);
			bool handled = false;
			if (diagram != null)
				handled = diagram.RaiseSerializeTag(item, tagValue, elementName, e, this);

			if (!handled)
			{
				e.Remove();
				WriteObject(tagValue, elementName, parentElement);
			}
			return e;
		}

		/// <summary>
		/// Persists the display element of a DiagramItem that has IsControl
		/// set to true 
		/// </summary>
		/// <param name="item">The item whose display element is to be written</param>
		/// <param name="elementName">The name of the new element to be created</param>
		/// <param name="parentElement">The parent element under which the display element is to be written</param>
		/// <returns>The new XML element that is created</returns>
		public XElement WriteControl(object item, string elementName, XElement parentElement)
		{
			if (item == null) return null;
			
			// The element is kept only if the Serializing handler returns true; otherwise it is
			// removed again and the control contributes nothing to the file.
			XElement e = AddChildElement(elementName, parentElement);
			if (!diagram.RaiseSerializing(item as ControlNode, e, this)) 
			{
				e.Remove();
			}

			return e;
		}

		#endregion

		#region Reading utilities

		/// <summary>
		/// Creates a new diagram item specified by the given class id.
		/// </summary>
		/// <param name="classId"></param>
		/// <returns></returns>
		private DiagramItem InstantiateItem(string classId)
		{
			// Tries the diagram's own factory first, then the class registered under classId, then
			// a loaded type of that name. For a type, a constructor taking a Diagram, public or
			// not, is preferred and a public parameterless one is the fallback; if nothing can be
			// built, InvalidOperationException names the class. An object that is not both a
			// UIElement and a DiagramItem fails its cast.
			DiagramItem result = diagram.CreateItem(classId) as DiagramItem;

			UIElement uie = null;

			ClassDescriptor d;
			Diagram.ClsidTable.TryGetValue(classId, out d);
			if (result == null)
			{
				Type type = d == null ? Utilities.GetLoadedType(classId) : d.ClassType;

				if (type != null)
				{
					BindingFlags noPublicConstructor =
						BindingFlags.NonPublic | BindingFlags.Instance
						| BindingFlags.Public;

					ConstructorInfo ci =
						type.GetConstructor(
							noPublicConstructor,
							null, new Type[] { typeof(Diagram) },
							null);

					if (ci != null)
						uie = (UIElement)ci.Invoke(new object[] { diagram });

					// if that fails, try default constructor (should exist for all items in this library)
					if (uie == null)
					{
						ci = type.GetConstructor(new Type[] { });
						if (ci != null)
							uie = (UIElement)ci.Invoke(new object[] { });
					}

					result = (DiagramItem)uie;
				}

				// We have failed to retrieve the type. Most probably the XAML file is corrupt.
				if (result == null)
				{
                    throw new InvalidOperationException(
                        string.Format("Failed to instantiate item of type '{0}'.",
					    d == null ? classId : d.ClassType.FullName));
				}
			}

			return result;
		}

        /// <summary>
        /// Creates a new instance of T specified by the given class id.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="classId"></param>
        /// <returns></returns>
        private T InstantiateObject<T>(string classId) where T : class
        {
            // Resolves classId only through Diagram.ClsidTable and calls the public parameterless
            // constructor. The five listed std ids return null instead of throwing, so callers can
            // skip those records; any other unregistered id throws.
            T result = default(T);

            ClassDescriptor d;
            Diagram.ClsidTable.TryGetValue(classId, out d);
            if (d == null)
            {
                if (classId == "std:ControlNodeStyle"
                || classId == "std:CompositeNodeStyle"
                || classId == "std:SvgNodeStyle"
                || classId == "std:EmbossEffect"
                || classId == "std:SmoothShadowEffect")
                    return default(T);

                throw new InvalidOperationException(classId + " cannot be deserialized because its" +
                  " class hasn't been registered for serialization. Use RegisterClass to do that.");
            }

            ConstructorInfo ci =
                d.ClassType.GetConstructor(new Type[] { });

            if (ci != null)
                result = ci.Invoke(null) as T;

            // We have failed to retrieve the type. Most probably the XAML file is corrupt.
            if (result == null)
            {
                throw new InvalidOperationException(
                    string.Format("Failed to instantiate object of type '{0}'.", d.ClassType.FullName));
            }

            return result;
        }

		internal DiagramItem LoadItemFromXml(XElement itemElement)
		{
			string classId = itemElement.GetAttribute("Class");
			int id = Converter.ToInt32(itemElement.GetAttribute("Id"));
			
			int version = Converter.ToInt32(itemElement.GetAttribute("Version")); 

			DiagramItem item;

			// Reuses the instance already in the table when a reference to this id was read
			// earlier, so those references and this element end up as one object; otherwise the
			// new instance is stored before loading so references met during LoadFromXml resolve
			// to it.
			if (items.Contains(id))
			{
				item = items[id] as DiagramItem;
			}
			else
			{
				item = InstantiateItem(classId);
				items[id] = item;
			}

			// Set before LoadFromXml so the item can read its stored version through ClassVersion;
			// RuntimeIndex is assigned after loading, so the saved id is the one the item ends
			// with.
			this.classVersion = version;
			item.LoadFromXml(itemElement, this);
			item.RuntimeIndex = id;

			return item;
		}

		public string ReadString(string elementName, XElement parentElement)
		{
			return ReadString(elementName, parentElement, "");
		}

		public string ReadString(string elementName, XElement parentElement, string defaultValue)
		{
			// A missing element gives defaultValue; a present but empty element gives its empty
			// Value, not the default.
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return defaultValue;
			return e.Value;
		}

		public StringFormat ReadStringFormat(string elementName, XElement parentElement)
		{
			// A missing element gives null; missing alignment children read as 0 through ReadEnum.
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;
			return new StringFormat()
			{
				Alignment = (StringAlignment)ReadEnum("Alignment", e),
				LineAlignment = (StringAlignment)ReadEnum("LineAlignment", e)
			};
		}

		internal List<Attachment> ReadGroup(DiagramNode masterNode, string elementName, XElement parentElement)
		{
			// Attachments are rebuilt from Item references only, each attached node getting
			// masterNode as its MasterNode; references that do not resolve to a DiagramNode are
			// dropped. The result is null when the group element is absent and empty when no
			// Attachment children exist.
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			List<Attachment> children = new List<Attachment>();

			XElement attachments = e.SelectSingleNode("Attachments");
			foreach (XElement attach in attachments.Elements("Attachment"))
			{
				Attachment child = new Attachment();

				child.Node = ReadItemReference("Item", attach) as DiagramNode;
				if (child.Node != null)
				{
					child.Node.MasterNode = masterNode;
					children.Add(child);
				}
			}

			return children;
		}

		/// <summary>
		/// Returns null when unspecified.
		/// </summary>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		internal bool? ReadBoolable(string elementName, XElement parentElement)
		{
			// Lets ReadFont tell an absent Bold or Italic element apart from a stored false.
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;
			return Converter.ToBoolean(e.Value);
		}

		public bool ReadBool(string elementName, XElement parentElement)
		{
			return ReadBool(elementName, parentElement, false);
		}

		public bool ReadBool(string elementName, XElement parentElement, bool defaultValue)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return defaultValue;
			return Converter.ToBoolean(e.Value);
		}

		public decimal ReadDecimal(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return new decimal();
			return Converter.ToDecimal(e.Value);
		}

		public byte ReadByte(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return 0;
			return Converter.ToByte(e.Value);
		}

		public sbyte ReadSByte(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return 0;
			return Converter.ToSByte(e.Value);
		}
		
		public char ReadChar(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			// An absent element yields the letter 'a', not '\0'.
			if (e == null) return 'a';
			return Converter.ToChar(e.Value);
		}

		public int ReadInt(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return 0;
			// The default 0 is both returned for a missing element and passed to
			// Converter.ToInt32; the overload below passes the caller's default in both places.
			return (int)Converter.ToInt32(e.Value, 0);
		}

		public int ReadInt(string elementName, XElement parentElement, int defaultValue)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			return e == null ? defaultValue : (int)Converter.ToInt32(e.Value, defaultValue);
		}

		public short ReadShort(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return 0;
			return Converter.ToInt16(e.Value);
		}

		public long ReadLong(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return 0;
			return Converter.ToInt64(e.Value);
		}
		
		public uint ReadUInt(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return 0;
			return Converter.ToUint32(e.Value);
		}

		public ushort ReadUShort(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return 0;   
			return Converter.ToUint16(e.Value);
		}

		public ulong ReadULong(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return 0;   
			return Converter.ToUint64(e.Value);
		}	

		public double ReadFloat(string elementName, XElement parentElement)
		{
			// Returns double despite the name; the default parameter is a float and a missing
			// element returns it widened to double.
			return ReadFloat(elementName, parentElement, 0);
		}

		public double ReadFloat(string elementName, XElement parentElement, float defaultValue)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return defaultValue;
			return Converter.ToSingle(e.Value);
		}

		public double ReadDouble(string elementName, XElement parentElement)
		{
			return ReadDouble(elementName, parentElement, 0);
		}

		public double ReadDouble(string elementName, XElement parentElement, double defaultValue)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			return e == null ? defaultValue : Converter.ToDouble(e.Value);
		}

		internal double? ReadDoubleNullable(string elementName, XElement parentElement, double? defaultValue)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			// ReadFont uses this so a missing Size leaves the font size unchanged instead of
			// setting it to 0.
			return e == null ? defaultValue : Converter.ToDouble(e.Value);
		}

		public Size ReadSizeF(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return new Size();

			// For text "3, 4.5", Split(',') gives "3" and " 4.5", and Trim removes the space left
			// by the ", " separator the writers use. Text with fewer than two parts throws
			// IndexOutOfRangeException.
			string[] items = e.Value.Split(',');
			return new Size()
			{
				Width = Converter.ToSingle(items[0].Trim()),
				Height = Converter.ToSingle(items[1].Trim())
			};
		}

		public Rect ReadRectangleF(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			// A missing element yields Rect.Empty, which differs from a zero-sized Rect at the
			// origin; callers can test IsEmpty to detect it.
			if (e == null) return Rect.Empty;

			string[] items = e.Value.Split(',');
			return new Rect()
			{
				X = Converter.ToSingle(items[0].Trim()),
				Y = Converter.ToSingle(items[1].Trim()),
				Width = Converter.ToSingle(items[2].Trim()),
				Height = Converter.ToSingle(items[3].Trim())
			};
		}

		public Point ReadPointF(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return new Point();
			return ReadPointF(e);
		}

		public Point ReadPointF(XElement element)
		{
			if (element == null) return new Point();

			// Accepts both point forms: non-empty text is parsed as "x, y"; otherwise the x and y
			// attributes are read, and an element with neither yields (0, 0).
			if (!string.IsNullOrEmpty(element.Value))
				return ToPointF(element.Value);
			else if (!element.HasAttribute("x") && !element.HasAttribute("y"))
				return new Point();
			
			double x = Converter.ToDouble(element.GetAttribute("x"));
			double y = Converter.ToDouble(element.GetAttribute("y"));
			return new Point(x, y);
		}

		private Point ToPointF(string text)
		{
			string[] items = text.Split(',');
			return new Point()
			{
				X = Converter.ToSingle(items[0].Trim()),
				Y = Converter.ToSingle(items[1].Trim())
			};
		}

		public AnchorPattern ReadAnchorPattern(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			string id = e.GetAttribute("Id");
			// Mirrors WriteAnchorPattern: an empty Id means inline points follow, anything else is
			// resolved by AnchorPattern.FromId. An empty Id without a Points child returns null
			// rather than an empty pattern.
			if (id == "")
			{
				AnchorPattern result = new AnchorPattern();

                XElement points = e.SelectSingleNode("Points");
                if (points == null) return null;

				foreach (XElement point in points.Elements("AnchorPoint"))
				{
					// Each anchor's brush is rebuilt as a SolidColorBrush from the stored Color,
					// and its tag goes through ReadTag so DeserializeTag handlers can take part.
					AnchorPoint p = new AnchorPoint(0, 0);
					p.AllowIncoming = ReadBool("AllowIncoming", point);
					p.AllowOutgoing = ReadBool("AllowOutgoing", point);
					p.Brush = new SolidColorBrush(ReadColor("Color", point));
					p.Column = ReadInt("Column", point);
					p.MarkStyle = (MarkStyle)ReadEnum("MarkStyle", point);
					p.Tag = ReadTag(p, "Tag", point);
					p.ToolTip = ReadString("Tooltip", point);
					p.X = ReadFloat("X", point);
					p.Y = ReadFloat("Y", point);
					result.Points.Add(p);
				}

				return result;
			}
			else
			{
				return AnchorPattern.FromId(id);
			}
		}

		public NodeConstraints ReadNodeConstraints(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			// Constraint types outside "0" to "7" are ignored, and constraints missing from the
			// XML keep the values of a freshly constructed NodeConstraints.
			NodeConstraints result = new NodeConstraints();

            foreach (XElement ce in e.SelectNodes("Constraint"))
			{
				switch (ce.GetAttribute("Type"))
				{
					case "0": result.MoveDirection = (DirectionConstraint) ReadEnum("Value", ce);
						break;

					case "1": result.MinWidth = ReadFloat ("Value", ce);
						break;

					case "2": result.MinHeight = ReadFloat ("Value", ce);
						break;

					case "3": result.MaxWidth = ReadFloat ("Value", ce);
						break;

					case "4": result.MaxHeight = ReadFloat ("Value", ce);
						break;

					case "5": result.KeepInsideParent = ReadBool ("Value", ce);
						break;

					case "6": result.KeepRatio = ReadBool ("Value", ce);
						break;

					case "7": result.DisableMirroring = ReadBool ("Value", ce);
						break;
				}
			}

			return result;
		}

		public Shape ReadShape(string elementName, XElement parentElement)
		{
			return ReadShape(elementName, parentElement, null);
		}
		public Shape ReadShape(string elementName, XElement parentElement, Shape defaultValue)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			// Falls back to defaultValue when the element, its Id, or a shape for that Id is
			// missing.
			if (e == null) return defaultValue;

			string id = e.GetAttribute("Id");
			if (id == null) return defaultValue;

			return Shape.FromId(id) ?? defaultValue;
		}

		public DiagramItem ReadItemReference(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			return ReadItemReference(e);
		}

		public DiagramItem ReadItemReference(XElement itemElement)
		{
			// The first time an id is seen, a blank instance is created from ClassId and stored,
			// so the later LoadItemFromXml for that id fills the same object instead of creating a
			// second one.
			int id = Converter.ToInt32(itemElement.GetAttribute("Id"));

			if (items.Contains(id))
				return items[id] as DiagramItem;

			string classId = itemElement.GetAttribute("ClassId");
			DiagramItem item = InstantiateItem(classId);                
			items[id] = item;

			return item;
		}

		/// <summary>
		/// Reads a collection of points.
		/// </summary>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public List<Point> ReadPointCollection(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			List<Point> points = new List<Point>();
            // Only the text form "x, y" is parsed here, matching WritePointCollection.
            foreach (XElement pe in e.SelectNodes("Point"))
				points.Add(ToPointF(pe.Value));

			return points;
		}

		public Brush ReadBrush(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			// An element without Id, or any element while inplaceResources is set, holds the brush
			// content itself. Otherwise the Id is looked up in the table filled by ReadBrushes; an
			// id not in the table gives null, since Hashtable's indexer returns null for missing
			// keys.
			if (!e.HasAttribute("Id") || inplaceResources)
				return ReadBrushContent(e);

			int index = Converter.ToInt32(e.GetAttribute("Id"), -1);
			
			return brushes[index] as Brush;
		}

		internal void ReadBrushes(XElement parentElement)
		{
			// Must run before any item reads brush Ids; unlike ReadEffects, a missing Brushes
			// section throws.
			XElement unionElement = parentElement.SelectSingleNode("Brushes");
			if (unionElement == null)
				throw new Exception("Brushes section not found.");
			
			foreach (XElement brushElement in unionElement.SelectNodes("Brush"))
			{
				int index = Converter.ToInt32(brushElement.GetAttribute("Index"));

				Brush brush = ReadBrushContent(brushElement);
				brushes[index] = brush;
			}
		}

		internal Brush ReadBrushContent(XElement brushElement)
		{
			Brush result = new SolidColorBrush(Color.FromArgb(100, 255, 0, 0));		// semi-transparent red

			string brushType = brushElement.GetAttribute("Type");

			// Switches on Type: Solid reads a single Color, Gradient builds a LinearGradientBrush;
			// any other or missing Type returns the default brush created above.
			switch (brushType)
			{
				case "Solid":
					result = new SolidColorBrush(ReadColor("Color", brushElement));
					break;

					// linear gradient in MS corresponds to angle in degrees starting from 3 o'clock position with upward counter-clockwise angle direction
				case "Gradient":
					double angle = ReadFloat("Angle", brushElement);
					
					double radAngle = Utilities.Radians(angle);
					double sin =  Math.Sin(radAngle);
					double cos =  Math.Cos(radAngle);

					Point endPoint;
					// The end point lies on the unit square's edge along the angle, found by
					// dividing by the larger of |sin| and |cos|: 0° gives (1, 0), 30° gives (1,
					// 0.577) and 60° gives (0.577, 1).
					if (Math.Abs(sin) < Math.Abs(cos))
						endPoint = new Point(1, sin / cos);
					else
						endPoint = new Point(cos / sin, 1);
					
					XElement elem = brushElement.SelectSingleNode("ColorBlend");
					if (elem != null)
					{
						double[] positions = ReadFloatArray ("Positions", "Pos", elem);
						Color[] colors = ReadColorArray ("Colors", "Color", elem);

						GradientStopCollection stops = new GradientStopCollection();
						int i = 0;

						// Colors are taken by the same index as positions, so the Colors list
						// needs at least as many entries as Positions.
						if (positions != null)
							foreach (double position in positions)
								stops.Add (new GradientStop()
								{
									Color  = colors[i++],
									Offset = position
								});

						// The WPF LinearGradientBrush(stops, angle) constructor sets start and end
						// points from the angle; the end point is then overwritten with the one
						// computed above and the spread method set to Reflect.
						result = new LinearGradientBrush(stops, angle);
					}
					else
					{
						// Two-color form used when there is no ColorBlend: Color1 and Color2 are
						// mixed per stop by Blend factors. Without a Blend, positions {0, 1} with
						// factors {1, 0} give a plain Color1-to-Color2 gradient.
						Color color1 = ReadColor("Color1", brushElement);
						Color color2 = ReadColor("Color2", brushElement);

						XElement blend = brushElement.SelectSingleNode("Blend");

						double[] positions, factors;
						if (blend == null) 
						{
							positions = new[] { 0.0, 1.0 };
							factors = new[] { 1.0, 0.0 };
						}
						else
						{
							positions = ReadFloatArray ("Positions", "Pos", blend);
							factors = ReadFloatArray ("Factors", "Fac", blend);
						}

						GradientStopCollection stops = new GradientStopCollection();
						
						int i = 0;
						foreach (double position in positions)
						{
							Color color = new Color();
							
							double f1 = factors[i];
							double f2 = 1 - f1;

							// Each channel is f1 parts Color1 plus (1 - f1) parts Color2,
							// truncated to byte; for factor 0.25 with alphas 255 and 55 the result
							// is 0.25 * 255 + 0.75 * 55 = 105.
							color.A = (byte) (f1 * color1.A + f2 * color2.A);
							color.R = (byte) (f1 * color1.R + f2 * color2.R);
							color.G = (byte) (f1 * color1.G + f2 * color2.G);
							color.B = (byte) (f1 * color1.B + f2 * color2.B);

							stops.Add (new GradientStop()
							{
								Color  = color,
								Offset = position
							});

							++i;
						}

						result = new LinearGradientBrush(stops, angle);
					}

					(result as LinearGradientBrush).EndPoint = endPoint;
					(result as LinearGradientBrush).SpreadMethod = GradientSpreadMethod.Reflect;

					break;
			}

			return result;
		}

		public NodeEffect ReadEffect(string elementName, XElement parentElement)
		{
			XElement effectElement = parentElement.SelectSingleNode(elementName);
			if (effectElement == null) return null;

			return ReadEffect(effectElement);
		}

		internal bool CanReadEffect(XElement element)
		{
			// Reports whether ReadEffect would yield something usable: an element with neither Id
			// nor Class stands for null and counts as readable, an inline effect only if it is
			// AeroEffect or GlassEffect (the two classes ReadEffectContent builds), and an Id only
			// if ReadEffects stored an effect under it.
			if (!element.HasAttribute("Id"))
			{
				if (!element.HasAttribute("Class"))
					return true;  // null
				else
				{
					string classId = element.GetAttribute("Class");
					if (classId == "std:AeroEffect" ||
						classId == "std:GlassEffect")
						return true;
					else 
						return false;
				}
			}
			else
			{
				int id = Converter.ToInt32(element.GetAttribute("Id"));
				return effects.Contains(id);
			}
		}

		public NodeEffect ReadEffect(XElement element)
		{
			// Inline content is read directly; an Id resolves through the table and gives null
			// when ReadEffects skipped that effect or never saw it.
			if (!element.HasAttribute("Id"))
				return ReadEffectContent(element);

			int id = Converter.ToInt32(element.GetAttribute("Id"));
			if (!effects.Contains(id))
                return null;

			return effects[id] as NodeEffect;
		}

		internal void ReadEffects(XElement parentElement)
		{
			// Unlike ReadBrushes, a missing Effects section is accepted. Effects whose content
			// reads as null are not stored, so their Ids later resolve to null.
			XElement effectsElement = parentElement.SelectSingleNode("Effects");
            if (effectsElement == null)
                return;

            foreach (XElement effectElement in effectsElement.SelectNodes("Effect"))
			{
				int index = Converter.ToInt32(effectElement.GetAttribute("Index"));
				NodeEffect effect = ReadEffectContent(effectElement);
				if(effect != null)
					effects[index] = effect;
			}
		}

		private NodeEffect ReadEffectContent(XElement effectElement)
		{
			// Only std:AeroEffect and std:GlassEffect are instantiated; every other class,
			// registered or not, yields null. A missing Version attribute counts as 1.
			if (!effectElement.HasAttribute("Class")) return null;
			
			string className = effectElement.GetAttribute("Class");
			int version = 1;
			if (effectElement.HasAttribute("Version"))
				version = Converter.ToInt32(effectElement.GetAttribute("Version"));

			NodeEffect effect = null;
            if (className == "std:AeroEffect" ||
                className == "std:GlassEffect")
                effect = InstantiateObject<NodeEffect>(className);

            if (effect == null)
                return null;  // old, obsolete effect (e.g. smooth shadow, emboss)

			// classVersion is swapped only while the effect's LoadFromXml runs, so an effect read
			// in the middle of an item's load leaves that item's ClassVersion intact afterwards.
			int savedVer = this.classVersion;
            this.classVersion = version;
			effect.LoadFromXml(effectElement, this);
            this.classVersion = savedVer;
			
			return effect;
		}

		public double[] ReadFloatArray(string elementName, string subElementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			// Counts matching children to size the array, then fills it in document order; an
			// element with no children gives an empty array and a missing element gives null.
			int i = 0;
			IEnumerable<XElement> elements = e.SelectNodes(subElementName);
			double[] result = new double[Enumerable.Count(elements)];
			foreach(XElement vEl in elements)
				result[i++] = Converter.ToSingle(vEl.Value);
			return result;
		}

		public DoubleCollection ReadDoubleCollection(string elementName, string subElementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			// A missing element gives null, which ReadPen turns into a fallback; a present one
			// always gives a new collection, empty if it has no children.
			List<XElement> dashElements = 
                new List<XElement>(e.Elements(subElementName));

			DoubleCollection result = new DoubleCollection();
			foreach (XElement vEl in dashElements)
				result.Add(Converter.ToSingle(vEl.Value));

			return result;
		}

		public Color[] ReadColorArray(string elementName, string subElementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			int i = 0;
			IEnumerable<XElement> elements = e.SelectNodes(subElementName);
			// Same sizing scheme as ReadFloatArray, decoding each child with Converter.ToColor.
			Color[] result = new Color[Enumerable.Count(elements)];
			foreach (XElement vEl in elements)
				result[i++] = Converter.ToColor(vEl.Value);
            
			return result;
		}

		public Pen ReadPen(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			// Reads two layouts. If the element's first child is named Pen, color, thickness and
			// dash data come from that child, the color from its Brush attribute and the thickness
			// from its Thickness attribute. Otherwise the fields WritePen writes are read from the
			// element itself.
			XElement child = FindChildElement(e);
			if (child != null && child.Name.LocalName == "Pen")
			{
				Color color = Converter.ToColor(child.GetAttribute("Brush"));
				Pen result = new Pen () { Brush = new SolidColorBrush (color)};
					
				XAttribute widthAttribute = child.Attribute("Thickness");
				if (widthAttribute != null)
					result.Thickness = Utilities.ReplaceZero(
						Converter.ToDouble(widthAttribute.Value), diagram.PixelSize);

				DashStyle dashStyle = new DashStyle();
				dashStyle.Dashes = ReadDoubleCollection("DashPattern", "Pos", child) ??
									new DoubleCollection();
				dashStyle.Offset = ReadDouble("DashOffset", child);
				dashStyle.Id = ReadInt("DashStyle", child);
				if (dashStyle.Id != 5)
					dashStyle = DashStyle.FromId(dashStyle.Id);
				result.DashStyle = dashStyle;

				return result;
			}
			else
			{
				Pen result = new Pen();

				// The brush is tried in turn as a brush reference or in-place content, then as a
				// Color child of a non-empty Brush element, then as a Color directly under the
				// pen, the layout WritePen writes in NetDiagramMode.
				Brush brush = ReadBrush("Brush", e);
				if (brush == null)
				{
					XElement brushElement = e.SelectSingleNode("Brush");
					if (brushElement != null && !brushElement.IsEmpty)
						brush = new SolidColorBrush(ReadColor("Color", brushElement));
				}
				if (brush == null)
					brush = new SolidColorBrush(ReadColor("Color", e));

				result.Brush = brush;
				result.Thickness = Utilities.ReplaceZero(
					ReadDouble("Width", e), diagram == null? 0 : diagram.PixelSize);

				DashStyle dashStyle = new DashStyle();
				// The dash array is read from DashPattern, as WritePen writes it, with
				// CompoundArray as the fallback.
				dashStyle.Dashes = ReadDoubleCollection("DashPattern", "Pos", e) ??
									ReadDoubleCollection("CompoundArray", "Pos", e);
				dashStyle.Offset = ReadDouble("DashOffset", e);
				dashStyle.Id = ReadInt("DashStyle", e);
				if (dashStyle.Id != 5)
					dashStyle = DashStyle.FromId(dashStyle.Id);
				result.DashStyle = dashStyle;

				return result;
			}
		}

		public void ReadFont(string elementName, XElement parentElement, Control dest)
		{
			// Sets only the properties present in the XML and leaves the rest of dest as it is.
			XElement fontElement = parentElement.SelectSingleNode(elementName);
			if (fontElement == null) return;

			string fontName = ReadString("Name", fontElement);
			// ReadString returns "" for a missing Name, so the length test keeps the current
			// family.
			if(fontName.Length > 0)
				dest.FontFamily = new FontFamily(fontName);

			double? fontSize = ReadDoubleNullable("Size", fontElement, null);
			if (fontSize.HasValue)
			{
				int measureUnit = ReadInt("Unit", fontElement);
				// The stored size is converted from the unit written beside it into the diagram's
				// MeasureUnit, so sizes written in points and in WPF points both arrive in the
				// diagram's unit.
				GraphicsUnit gu = GraphicsUnit.FromId(measureUnit, diagram);
				dest.FontSize = gu.Convert(fontSize.Value, diagram.MeasureUnit);
			}
				
			bool? bold = ReadBoolable("Bold", fontElement);
			if (bold.HasValue)
				dest.FontWeight = bold.Value ? FontWeights.Bold : FontWeights.Normal;

			bool? italic = ReadBoolable("Italic", fontElement);
			if (italic.HasValue)
				dest.FontStyle = italic.Value ? FontStyleItalic : FontStyleNormal;
		}

		public FontFamily ReadFontFamily(string elementName, XElement parentElement)
		{
			string sourceName = ReadString(elementName, parentElement);
			return new FontFamily(sourceName);
		}

		public object ReadFontStyle(string elementName, XElement parentElement)
		{
			// Returns a FontWeight, FontStyle or TextDecorationCollection boxed as object, so
			// callers must check the type; codes other than 1, 2 and 4 give FontStyles.Normal.
			int ft = ReadInt(elementName, parentElement);
			switch (ft)
			{
				case 1: return FontWeights.Bold;
				case 2: return FontStyles.Italic;
				case 4: return TextDecorations.Underline;
			}

			return FontStyles.Normal;
		}

		public GraphicsUnit ReadFontUnit(string elementName, XElement parentElement)
		{
			return GraphicsUnit.FromId(
				ReadInt(elementName, parentElement), GraphicsUnit.World);
		}

		public object ReadEnum(string elementName, XElement parentElement)
		{
			// Returns the number boxed as int; callers cast it to their enum, which unboxes
			// correctly only for int-based enums.
			int d = ReadInt(elementName, parentElement);
			return d;
		}

		public object ReadEnum(string elementName, XElement parentElement, object defaultValue)
		{
			// The cast requires the default to be a boxed int or an int-based enum.
			int d = ReadInt(elementName, parentElement, (int) defaultValue);
			return d;
		}

		public Stream ReadStream(string elementName, XElement parentElement)
		{
			string encoded = ReadString(elementName, parentElement);
			return Converter.ToStream(encoded);
		}

		public ImageSource ReadImage(string elementName, XElement parentElement)
		{
			// Looks the Id up in the table filled by ReadImages; an unknown id gives null.
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			int index = Converter.ToInt32(e.GetAttribute("Id"));
			return images[index] as ImageSource;
		}

		internal void ReadImages(XElement parentElement)
		{
			// Throws when the Images element is missing; images whose text does not convert are
			// left out, so their Ids resolve to null.
			XElement unionElement = parentElement.SelectSingleNode("Images");
			if (unionElement == null)
				throw new Exception("Images section not found.");

			foreach (XElement imageElement in unionElement.SelectNodes("Image"))
			{
				int index = Converter.ToInt32(imageElement.GetAttribute("Index"));
				ImageSource image = Converter.ToImage(imageElement.Value);
				if(image != null)
					images[index] = image;
			}
		}

		public Theme ReadTheme(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			return ReadThemeContent(e);
		}

		internal Theme ReadThemeContent(XElement element)
		{
			// Always builds a new Theme and lets it load itself from the element.
			Theme t = new Theme();
			t.LoadFromXml(element, this);
			return t;
		}

		public Color ReadColor(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			// A missing element gives Utilities.EmptyColor rather than a default-constructed
			// Color.
			return e == null ? Utilities.EmptyColor : Converter.ToColor(e.Value);
		}

		/// <summary>
		/// Reads a Hashtable element written with WriteHashtable.
		/// </summary>
		/// <param name="elementName"></param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
        public Dictionary<object, object> ReadHashtable(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			// Also reads WriteTraits output: pairs flagged IsTraits get an enum key rebuilt from
			// their "Name:key" text, and an IsEnum value comes back as a plain int rather than the
			// enum. A later pair with an equal key overwrites an earlier one.
			Dictionary<object, object> result = new Dictionary<object, object>();
			IEnumerable<XElement> pairs = e.Elements("Pair");
			foreach (XElement pe in pairs)
			{
				// by default, these are simple key-value pairs
				object key = null;
				object value = null;

                if (pe.Attribute("IsTraits") != null)
                {
                    string traits = ReadString("Key", pe);
                    // Splitting at the last colon keeps the colon inside names such as
                    // std:TreeLayoutTraits; std:TreeLayoutTraits:X gives type name
                    // std:TreeLayoutTraits and key text X, parsed case-insensitively. A name
                    // GetType does not list gives a null type, which Enum.Parse rejects with
                    // ArgumentNullException.
                    int index = traits.LastIndexOf(':');

                    string traitsName = traits.Substring(0, index);
                    string traitsKey = traits.Substring(index + 1);

                    Type keyType = GetType(traitsName);
                    key = Enum.Parse(keyType, traitsKey, true);

                    if (pe.Attribute("IsEnum") != null)
                        value = ReadInt("Value", pe);
                    else value = ReadObject("Value", pe);
                }
                else
                {
                    key = ReadObject("Key", pe);
                    value = ReadObject("Value", pe);
                }

                result[key] = value;
			}

			return result;
		}

        private static Type GetType(string name)
        {
            // Maps the five std names that can prefix traits keys to layout traits types; any
            // other name returns null.
            switch (name)
            {
                case "std:LayeredLayoutTraits":
                    return typeof(IxvoTran.Layout.LayeredLayoutTraits);

                case "std:TreeLayoutTraits":
                    return typeof(IxvoTran.Layout.TreeLayoutTraits);

                case "std:SpringLayoutTraits":
                    return typeof(IxvoTran.Layout.SpringLayoutTraits);

                case "std:SwimlaneLayoutTraits":
                    return typeof(IxvoTran.Layout.SwimlaneLayoutTraits);

                case "std:HierarchicalLayoutTraits":
                    return typeof(IxvoTran.Layout.HierarchicalLayoutTraits);
            }

            return null;
        }

		/// <summary>
		///  Reversed persistence of a nested (unrecognized) object.
		///  Detects whether the object type belongs to the supported primitive types.
		/// </summary>
		/// <param name="elementName">The Object name.</param>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public object ReadObject(string elementName, XElement parentElement)
		{
			// Reads the Type attribute and dispatches to the matching Read method, which looks the
			// element up again by name under parentElement. Codes 1 to 14 mirror WriteObject; 0
			// and unknown codes return null. Each result is boxed as its Read method's return
			// type, so code 11 comes back as double.
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			// get the type by Type attribute
            int objType = Converter.ToInt32(e.GetAttribute("Type"));

			// return string
            if (objType == 1)
            	return ReadString(elementName, parentElement);
            // return bool
			if (objType == 2)
				return ReadBool(elementName, parentElement);
			// return byte
			if (objType == 3)
				return ReadByte(elementName, parentElement);
			// return char
			if (objType == 4)
				return ReadChar(elementName, parentElement);
			// return decimal
            if (objType == 5)
				return ReadDecimal(elementName, parentElement);
			// return double
			if (objType == 6)
				return ReadDouble(elementName, parentElement);
			// return short
			if (objType == 7)
                return ReadShort(elementName, parentElement);
			// return int
			if (objType == 8)
				return ReadInt(elementName, parentElement);
			// return long
			if (objType == 9)
                return ReadLong(elementName, parentElement);
			// return sbyte
			if (objType == 10)
                return ReadSByte(elementName, parentElement);
			// return float
			if (objType == 11)
                return ReadFloat(elementName, parentElement);
			// return ushort
			if (objType == 12)
                return ReadUShort(elementName, parentElement);
			// return uint
			if (objType == 13)
                return ReadUInt(elementName, parentElement);
            // return ulong
            if (objType == 14)
                return ReadULong(elementName, parentElement);

			// nested unrecognized object
			return null;
		}

		/// <summary>
		/// Reads the user tag of a diagram item persisted with WriteTag
		/// </summary>
		/// <param name="item">The owner item of the tag</param>
		/// <param name="elementName">The name of the element that is to be read</param>
		/// <param name="parentElement">The parent XML element</param>
		/// <returns>The tag of </returns>
		public object ReadTag(object item, string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			object result = null;
			bool handled = false;
			// A DeserializeTag handler gets the first chance to produce the tag; when none handles
			// it, the element is read as a WriteObject value.
			if (diagram != null)
				handled = diagram.RaiseDeserializeTag(item, ref result, elementName, e, this);
				
			if (!handled) 
				return ReadObject(elementName, parentElement);
			else
				return result;
		}

		/// <summary>
		/// Reads the display element of a control note written with WriteControl
		/// </summary>
		/// <param name="elementName">The name of the element that is to be read</param>
		/// <param name="parentElement">The parent XML element</param>
		/// <returns>The control element</returns>
		public FrameworkElement ReadControl(ControlNode node, string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			FrameworkElement fe = null;
			// The control comes only from the Deserializing handler; if it declines, the element
			// is removed from the source document and the result is whatever the handler left in
			// fe.
			if (!diagram.RaiseDeserializing(node, ref fe, e, this))
			{
				e.Remove();
			}

			return fe;
		}

		internal static XElement FindChildElement(XElement elt)
		{
			// Returns the first child element, or null when there is none.
			foreach (XElement n in elt.Elements())
				return n;
            
			return null;
		}

		internal Style ReadStyle(string elementName, XElement parentElement)
		{
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null) return null;

			// The style's target type comes from TargetType through Diagram.ClsidTable; an
			// unregistered id yields null here, while WriteStyle throws for an unregistered type.
			string classId = e.GetAttribute("TargetType");

			ClassDescriptor d;
			Diagram.ClsidTable.TryGetValue(classId, out d);
			if (d == null) return null;

			Type type = d.ClassType;

			return ReadStyleContent(type, e);
		}

		internal Style ReadStyleContent(Type type, XElement styleElement)
		{
			if (!styleElement.HasAttribute("Class"))
				return null;

			// Each child element is one property whose Name is mapped back to the WPF name
			// (BackBrush to Background, Effects to EffectsSource, NodeEffects to
			// NodeEffectsSource) and suffixed with "Property" to find the static
			// DependencyProperty field on type or one of its bases.
			Style style = new Style();
			style.TargetType = type;

            foreach (XElement propertyElement in styleElement.Elements())
            {
				string propertyName = 
					propertyElement.GetAttribute("Name");
				if (propertyName == "BackBrush") 
					propertyName = "Background";
				else if (propertyName == "Effects")
					propertyName = "EffectsSource";
				else if (propertyName == "NodeEffects")
					propertyName = "NodeEffectsSource";

				propertyName = propertyName  + "Property";
				object propertyValue = ReadPropertyValue("Value", propertyElement);

                if (propertyName == "FontStyleProperty")
                {
                    // The combined FontStyle code from WriteStyleContent is split back into two
                    // setters: bit 2 means Italic, bit 1 Bold, and 0 sets both to Normal. For 3
                    // both Italic and Bold are set; for 1 only FontWeight is set, so FontStyle
                    // stays unset.
                    bool regular = ((int)propertyValue == 0);
                    bool italic = (((int)propertyValue & 2) == 2);
                    bool bold = (((int)propertyValue & 1) == 1);
                    if (regular || italic)
                    {
                        FontStyle fs = (italic) ? FontStyles.Italic : FontStyles.Normal;
                        DependencyProperty dp = GetDependencyProperty(type, "FontStyleProperty");
                        if(dp != null)
                            style.Setters.Add(new Setter(dp, fs));
                    }
                    if (regular || bold)
                    {
                        FontWeight fw = (bold) ? FontWeights.Bold : FontWeights.Normal;
                        DependencyProperty dp = GetDependencyProperty(type, "FontWeightProperty");
                        if (dp != null)
                            style.Setters.Add(new Setter(dp, fw));
                    }
                    continue;
                }

                // Names that no type defines are silently dropped.
                DependencyProperty property = GetDependencyProperty(type, propertyName);
                if (property != null)
                    style.Setters.Add(new Setter(property, propertyValue));
            }

			return style;
		}

		internal void WriteStyle(Type type, Style style, string elementName, XElement parentElement)
		{
			if (style == null) return;

			ClassDescriptor d;
			Diagram.TypeTable.TryGetValue(type, out d);
			// Unlike ReadStyle, an unregistered type throws here. TargetType holds the ClassId,
			// and WriteStyleContent writes the properties beneath it.
			if (d == null)
			{
				throw new InvalidOperationException(type + " is not registered for serialization. Use Diagram.RegisterClass to do that.");
			}

			XElement e = AddChildElement(elementName, parentElement);
			e.SetAttribute("TargetType", d.ClassId);

			WriteStyleContent(type, e, style);
		}

		internal void WriteStyleContent(Type type, XElement styleElement, Style style)
		{
			ClassDescriptor d;
			Diagram.TypeTable.TryGetValue(type, out d);
    
			// Writes one Property element per setter with a non-null, non-empty value and a name
			// found on style.TargetType, renaming Background, EffectsSource and NodeEffectsSource
			// to their stored forms. FontStyle and FontWeight setters are folded into one
			// FontStyle property written after the loop.
			if (d != null)
			{
				styleElement.SetAttribute("Class", d.ClassId + "Style");
				styleElement.SetAttribute("Version", Converter.FromInt32(d.ClassVersion));

                // Stays null until a FontStyle or FontWeight setter appears; Italic ORs in 2 and
                // Bold ORs in 1, so an Italic and a Bold setter give 3, while a Normal setter seen
                // first gives 0 without clearing bits set later or earlier.
                int? fontStyle = null;
                foreach (Setter s in style.Setters)
                {
                    if (s.Value == null)
                        continue;

					object val = s.Value;
					IList list = val as IList;
					if (list!=null && list.Count==0)
						continue;

					string propertyName = GetDiagrammingDPName(style.TargetType, s.Property);
					if (string.IsNullOrEmpty(propertyName))
						continue;

					if (propertyName == "Background") propertyName = "BackBrush";
					else if (propertyName == "EffectsSource") propertyName = "Effects";
					else if (propertyName == "NodeEffectsSource") propertyName = "NodeEffects";

                    if (propertyName == "FontStyle")
                    {
                        if(((FontStyle)val).Equals(FontStyles.Italic))
                        {
                            if(fontStyle == null)
                                fontStyle = 2;
                            else
                                fontStyle |= 2;
                        }
                        else
                        {
                            if(fontStyle == null)
                                fontStyle = 0;
                        }
                    }
                    else if (propertyName == "FontWeight")
                    {
					    bool bold = false;
						if (val is FontWeight)
							bold = ((FontWeight) val).Equals(FontWeights.Bold);
						else if (val is int)
							bold = (int) val >= 600;

                        if(bold)
                        {
                            if(fontStyle == null)
                                fontStyle = 1;
                            else
                                fontStyle |= 1;
                        }
                        else
                        {
                            if(fontStyle == null)
                                fontStyle = 0;
                        }
                    }
					else
                    {
                        XElement pe = AddChildElement("Property", styleElement);
                        pe.SetAttribute("Name", propertyName);
						if (val == null)
							continue;
						WritePropertyValue(val, "Value", pe);
                    }
                }

                if (fontStyle != null)
                {
                    XElement pe = AddChildElement("Property", styleElement);
                    pe.SetAttribute("Name", "FontStyle");
                    XElement ef = WriteInt(fontStyle.Value, "Value", pe);
                    // The "a:FontStyle" type makes ReadPropertyValue read the value with ReadInt,
                    // and ReadStyleContent then splits its bits.
                    ef.SetAttribute("Type", "a:FontStyle");
                }
			}
			else
			{
                throw new InvalidOperationException(style + " cannot be serialized because its" +
				  " class hasn't been registered for serialization. Use RegisterClass to do that.");
			}
		}

		private string GetDiagrammingDPName(Type targetType, DependencyProperty property)
		{
			// Only the target type itself is searched for a matching identifier.
			foreach (Type type in new Type[] { targetType })
			{
				string result = GetDPName(type, property);
				if (!string.IsNullOrEmpty(result))
					return result;
			}
			return null;
		}

		private string GetDPName(Type type, DependencyProperty property)
		{
			// Finds the static member whose value is this DependencyProperty and strips the
			// Property suffix, so BackgroundProperty yields Background; gives null when no member
			// matches.
			return InteropExtensions.GetDPIdentifiers(type)
                .Where(m => m.GetValue(null) == property)
                .Select(m => m.Name.Substring(0, m.Name.LastIndexOf("Property")))
                .FirstOrDefault();
		}

		private XElement WritePropertyValue(object value, string elementName, XElement parentElement)
		{
		    // Type codes 100 for brushes, 101 pens, 103 effects and 105 lists, plus "a:FontStyle"
		    // for font style values, are matched by ReadPropertyValue; font families use code 1,
		    // and everything else goes through WriteTag with WriteObject's numeric codes.
		    if (value == null)
			{
				return AddChildElement(elementName, parentElement);
			}
			else if (value is Brush)
			{
				XElement e = AddChildElement(elementName, parentElement);
				e.SetAttribute("Type", Converter.FromInt32(100));
				WriteBrush(value as Brush, "Brush", e);
            
				return e;
			}
			else if (value is Pen)
			{
				XElement e = AddChildElement(elementName, parentElement);
				e.SetAttribute("Type", Converter.FromInt32(101));
				WritePen(value as Pen, "Pen", e);
            
				return e;
			}
			else if (value is NodeEffect)
			{
				XElement e = AddChildElement(elementName, parentElement);
				e.SetAttribute("Type", Converter.FromInt32(103));    
				WriteEffect(value as NodeEffect, "Effect", e);
            
				return e;
			}
			else if (value is FontStyle || value is FontWeight ||
				value is TextDecorationCollection)
			{
				XElement e = WriteFontStyle(value, elementName, parentElement);
				e.SetAttribute("Type", "a:FontStyle");    
				return e;
			}
			else if (parentElement.GetAttribute("Name") == "FontSize")
			{
				// A FontSize value is converted to float through its string form, so it is written
				// with WriteObject's code 11 and read back as a double.
				return WriteTag(null, float.Parse( value.ToString() ), elementName, parentElement);
			}
			else if (value is IList)
			{
				IList ls = value as IList;

				XElement e = AddChildElement(elementName, parentElement);
				e.SetAttribute("Type", Converter.FromInt32(105));

				XElement le = AddChildElement("List", e);
				for (int i = 0; i < ls.Count; ++i)
				{
					object item = ls[i];
					XElement ie = AddChildElement("Item", le);
					// List items recurse, each under its own Item element, so a list can hold any
					// value this method writes, including nested lists.
					WritePropertyValue(item, "Value", ie);
				}

				return e;
			}
			else if (value is FontFamily)
			{
				XElement e = WriteFontFamily((FontFamily)value, elementName, parentElement);    
				e.SetAttribute("Type", Converter.FromInt32(1));

				return e;
			}
			
			return WriteTag(null, value, elementName, parentElement);
		}

		private static DependencyProperty GetDependencyProperty(Type type, string name)
		{
			MemberInfo property = null;
			// Walks from type up through its bases and takes the first public static field with
			// the name; returns null when none exists, which callers treat as a property to skip.
			for (Type t = type; t != null; t = t.GetBaseType())
			{
				property = t.GetField(name, BindingFlags.Static | BindingFlags.Public);
				if (property != null)
				{
					break;
				}
			}

			return property != null ? (DependencyProperty)property.GetValue(null) : null;
		}

		private object ReadPropertyValue(string elementName, XElement parentElement)
		{          
			XElement e = parentElement.SelectSingleNode(elementName);
			if (e == null)
				return null;

			return ReadPropertyValue(e, elementName, parentElement);
		}

		private object ReadPropertyValue(XElement valueElement, string elementName, XElement parentElement)
		{
			// Type strings starting with "a:" skip number parsing and keep code -1; they are all
			// read with ReadInt, except a:FontUnit, which becomes a GraphicsUnit.
			if (!valueElement.HasAttribute("Type"))
				return null;

			string type = valueElement.GetAttribute("Type");
			string propertyName = parentElement.GetAttribute("Name");

			int code = -1;
			if (!type.StartsWith("a:"))
				code = Converter.ToInt32(type, -1);

			// Codes outside the handled set fall to the FontFamily check and then to ReadTag,
			// which covers values written through WriteTag. WriteObject's code 1 for strings and
			// the FontFamily code 1 coincide, so FontFamily is recognised by the property name
			// instead.
			if (code == 100)
			{
				return ReadBrush("Brush", valueElement);
			}
			else if (code == 101)
			{
				return ReadPen("Pen", valueElement);
			}
			else if (code == 102)
			{
				return ReadImage("Image", valueElement);
			}
			else if (code == 103)
			{
				return ReadEffect("Effect", valueElement);
			}
			else if (code == -1)
			{
				string no_a = type.Substring(2);
				if (no_a == "FontStyle")
				{
					return ReadInt(elementName, parentElement);
				}
				else if (no_a == "FontUnit")
				{
					return ReadFontUnit(elementName, parentElement);
				}
				else
					return ReadInt(elementName, parentElement);
			}
			else if (code == 105)
			{
				// The list is typed for NodeEffect items, and IList.Add on it throws
				// ArgumentException for items of another type; items reading as null are skipped.
				IList ls = new List<NodeEffect>();
				
				XElement le = valueElement.SelectSingleNode("List");
				if (le != null)
				{
					foreach (XElement ie in le.Elements())
					{
						object item = ReadPropertyValue("Value", ie);
						if(item != null)	
							ls.Add(item);
					}
				}

				return ls;
			}
			else if (propertyName == "FontFamily")
			{
				return ReadFontFamily (elementName, parentElement);
			}

			return ReadTag(null, elementName, parentElement);
		}
		#endregion

		#region Model persistence utilities

		public XElement WriteXaml(object elt, string name, XElement parent)
		{
			if (elt == null)
				return null;
			
			XElement eltItem = new XElement(name);
			parent.Add(eltItem);
			
			Stream stm = new MemoryStream();
			XDocument xeltDoc = new XDocument();
            stm.Seek(0, SeekOrigin.Begin);

            XElement xeltRoot = xeltDoc.Root;
            eltItem.Add(xeltRoot);

			return xeltRoot;
		}

		#endregion

		#region Properties
		public Diagram Diagram
		{
			get { return diagram; }
		}
		
		public XDocument XmlDocument
		{
			get { return document; }
		}

		/// <summary>
		/// The Version attribute of the item being loaded, or of an effect while its own
		/// LoadFromXml runs; it is only meaningful during loading.
		/// </summary>
		public int ClassVersion
		{
			get { return classVersion; }
		}

		/// <summary>
		/// The value passed to the constructor; this class never changes it.
		/// </summary>
		public int FileVersion
		{
			get { return fileVersion; }
		}
	
		/// <summary>
		/// Reading with this set treats every brush element as content, so a file written with
		/// brush Ids would then yield default brushes; writers and readers need the same setting.
		/// </summary>
		internal bool InplaceResources
		{
			get { return inplaceResources; }
			set { inplaceResources = value; }
		}
		#endregion




        /// <summary>
        /// Cached values that WriteFont compares against and ReadFont assigns.
        /// </summary>
        private static FontStyle FontStyleNormal = FontStyles.Normal;
        private static FontStyle FontStyleItalic = FontStyles.Italic;

        public static int LatestFormat = 16;
	}
}
