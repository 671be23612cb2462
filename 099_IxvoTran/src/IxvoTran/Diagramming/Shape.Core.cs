using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
#if !MAUI
using Pen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Describes the outline of shape nodes and link arrowheads: a closed figure of line, arc and
	/// Bézier elements in percents of the node rectangle, optional decoration elements drawn on
	/// top of it, and the area text is laid out in. Shapes with an id are kept in a shared
	/// catalog, from which Shape.FromId and the Shapes and ArrowHeads properties read them.
	/// Written from its callers (Shapes, ShapeConverter, ShapeLibrary, PersistContext, ShapeNode
	/// and DiagramLink users, the shape list controls of the view).
	/// </summary>
	[TypeConverter(typeof(ShapeConverter))]
	public class Shape : IPersists
	{
		private ElementTemplate[] outline;
		private ElementTemplate[] decorations;
		private ElementTemplate[] textArea;
		private ShapeDecoration[] shapeDecorations;
		private FillMode fillMode;
		private string id;
		private string displayName;
		private bool isArrowhead;

		/// <summary>
		/// Initializes a new shape without an id; it is not added to the catalog.
		/// </summary>
		public Shape(ElementTemplate[] outline, FillMode fillMode)
			: this(outline, null, null, fillMode, "")
		{
		}

		/// <summary>
		/// Initializes a new shape and adds it to the catalog under the specified id.
		/// </summary>
		public Shape(ElementTemplate[] outline, FillMode fillMode, string id)
			: this(outline, null, null, fillMode, id)
		{
		}

		/// <summary>
		/// Initializes a new shape with decorations and a text area, and adds it to the catalog
		/// when the id is not empty.
		/// </summary>
		public Shape(ElementTemplate[] outline, ElementTemplate[] decorations,
			ElementTemplate[] textArea, FillMode fillMode, string id)
		{
			this.outline = outline ?? new ElementTemplate[0];
			this.decorations = decorations;
			this.textArea = textArea;
			this.fillMode = fillMode;
			this.id = id ?? "";
			this.displayName = this.id;

			if (this.id != "")
				UpdateID(this);
		}

		/// <summary>
		/// Initializes a new shape with decorations and filled decorations, and adds it to the
		/// catalog when the id is not empty.
		/// </summary>
		public Shape(ElementTemplate[] outline, ElementTemplate[] decorations, FillMode fillMode,
			string id, ShapeDecoration[] shapeDecorations)
			: this(outline, decorations, null, fillMode, id)
		{
			this.shapeDecorations = shapeDecorations;
		}

		#region Catalog

		private static readonly Dictionary<string, Shape> catalog = new Dictionary<string, Shape>();
		private static readonly List<Shape> catalogOrder = new List<Shape>();
		private static volatile bool catalogReady;

		/// <summary>
		/// Returns the catalog shape with the specified id, or null.
		/// </summary>
		public static Shape FromId(string id)
		{
			EnsureCatalog();
			Shape shape;
			if (id != null && catalog.TryGetValue(id, out shape))
				return shape;
			return null;
		}

		/// <summary>
		/// Gets the shapes of the catalog, in the order they were added.
		/// </summary>
		public static Shape[] Shapes
		{
			get
			{
				EnsureCatalog();
				return catalogOrder.ToArray();
			}
		}

		/// <summary>
		/// Adds a shape with an id to the catalog, replacing a catalog shape with the same id.
		/// </summary>
		internal static void UpdateID(Shape shape)
		{
			if (string.IsNullOrEmpty(shape.id))
				return;

			Shape old;
			if (catalog.TryGetValue(shape.id, out old))
				catalogOrder[catalogOrder.IndexOf(old)] = shape;
			else
				catalogOrder.Add(shape);
			catalog[shape.id] = shape;

			EventHandler handler = ShapeAdded;
			if (handler != null)
				handler(shape, EventArgs.Empty);
		}

		/// <summary>
		/// Raised when a shape is added to the catalog (the shape tool bars of the WinForms view
		/// redraw their buttons).
		/// </summary>
		public static event EventHandler ShapeAdded;

		private static readonly object catalogLock = new object();
		private static bool catalogLoading;

		/// <summary>
		/// Registers the predefined shapes on first use. Another thread asking meanwhile waits
		/// until the catalog is complete (without the lock it could see a half-filled catalog and
		/// get null for a predefined id); a lookup from the registration itself, on the same
		/// thread, returns at once.
		/// </summary>
		private static void EnsureCatalog()
		{
			if (catalogReady)
				return;
			lock (catalogLock)
			{
				if (catalogReady || catalogLoading)
					return;
				catalogLoading = true;
				try
				{
					PredefinedShapes.Register();
				}
				finally
				{
					catalogLoading = false;
					catalogReady = true;
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the id of the shape in the catalog; an empty string for a shape outside it.
		/// </summary>
		public string Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gets or sets the name shown for the shape in shape lists.
		/// </summary>
		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		/// <summary>
		/// Gets whether the shape is one of the link arrowheads.
		/// </summary>
		public bool IsArrowhead
		{
			get { return isArrowhead; }
			internal set { isArrowhead = value; }
		}

		/// <summary>
		/// Gets the elements of the shape outline.
		/// </summary>
		public ElementTemplate[] Outline
		{
			get { return outline; }
		}

		/// <summary>
		/// Gets the elements drawn on top of the filled outline, or null.
		/// </summary>
		public ElementTemplate[] Decorations
		{
			get { return decorations; }
		}

		/// <summary>
		/// Gets the filled figures drawn on top of the outline, or null.
		/// </summary>
		public ShapeDecoration[] ShapeDecorations
		{
			get { return shapeDecorations; }
		}

		/// <summary>
		/// Gets the elements of the area text is laid out in, or null for the whole rectangle.
		/// </summary>
		public ElementTemplate[] TextArea
		{
			get { return textArea; }
		}

		/// <summary>
		/// Gets how the interior of a self-crossing outline is filled.
		/// </summary>
		public FillMode FillMode
		{
			get { return fillMode; }
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Returns the closed outline of the shape in the specified rectangle, rotated by the
		/// specified angle (degrees) about the rectangle's center.
		/// </summary>
		internal GraphicsPath CreatePath(RectangleF rect, float rotationAngle)
		{
			GraphicsPath path = CreatePath(outline, rect);
			path.CloseFigure();
			Rotate(path, rect, rotationAngle);
			return path;
		}

		/// <summary>
		/// Returns the decoration elements in the specified rectangle, or null.
		/// </summary>
		internal GraphicsPath CreateDecorationPath(RectangleF rect, float rotationAngle)
		{
			if (decorations == null || decorations.Length == 0)
				return null;
			GraphicsPath path = new GraphicsPath();
			foreach (ElementTemplate element in decorations)
			{
				path.StartFigure();
				element.AppendToPath(path, rect, 1);
			}
			Rotate(path, rect, rotationAngle);
			return path;
		}

		/// <summary>
		/// Returns the bounds of the text area in the specified rectangle.
		/// </summary>
		internal RectangleF GetTextRect(RectangleF rect)
		{
			if (textArea == null || textArea.Length == 0)
				return rect;
			using (GraphicsPath path = CreatePath(textArea, rect))
				return path.GetBounds();
		}

		/// <summary>
		/// Returns the outline as a polygon in the specified rectangle.
		/// </summary>
		internal PointF[] GetPolygon(RectangleF rect, float rotationAngle)
		{
			using (GraphicsPath path = CreatePath(rect, rotationAngle))
			{
				path.Flatten();
#if MAUI
				return GdiPointNames.ToPointFs(path.PathPoints);
#else
				return path.PathPoints;
#endif
			}
		}

		/// <summary>
		/// Returns true when the point lies in the filled outline in the specified rectangle.
		/// </summary>
		internal bool ContainsPoint(PointF point, RectangleF rect, float rotationAngle)
		{
			using (GraphicsPath path = CreatePath(rect, rotationAngle))
				return path.IsVisible(point);
		}

		/// <summary>
		/// Draws the decoration elements in the specified rectangle.
		/// </summary>
		internal void DrawDecorations(IGraphics graphics, Pen pen, RectangleF rect)
		{
			if (decorations == null)
				return;
			foreach (ElementTemplate element in decorations)
				element.Draw(graphics, pen, rect, 1);
		}

		private static GraphicsPath CreatePath(ElementTemplate[] elements, RectangleF rect)
		{
			GraphicsPath path = new GraphicsPath();
			foreach (ElementTemplate element in elements)
				element.AppendToPath(path, rect, 1);
			return path;
		}

		private static void Rotate(GraphicsPath path, RectangleF rect, float rotationAngle)
		{
			if (rotationAngle == 0)
				return;
			using (Matrix m = new Matrix())
			{
				m.RotateAt(rotationAngle, new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
				path.Transform(m);
			}
		}

		#endregion

		#region Persistence

		int IPersists.GetClassId()
		{
			return 26;
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			writer.Write(id);
			writer.Write(displayName ?? "");
			writer.Write((int)fillMode);
			SaveElements(outline, writer, context);
			SaveElements(decorations, writer, context);
			SaveElements(textArea, writer, context);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			id = reader.ReadString();
			displayName = reader.ReadString();
			fillMode = (FillMode)reader.ReadInt32();
			outline = LoadElements(reader, context) ?? new ElementTemplate[0];
			decorations = LoadElements(reader, context);
			textArea = LoadElements(reader, context);
		}

		void IPersists.SetReference(int refId, object target, PersistContext context)
		{
		}

		private static void SaveElements(ElementTemplate[] elements, BinaryWriter writer, PersistContext context)
		{
			if (elements == null)
			{
				writer.Write(-1);
				return;
			}
			writer.Write(elements.Length);
			foreach (ElementTemplate element in elements)
			{
				writer.Write(element.XmlName);
				element.SaveTo(writer, context);
			}
		}

		private static ElementTemplate[] LoadElements(BinaryReader reader, PersistContext context)
		{
			int count = reader.ReadInt32();
			if (count == -1)
				return null;
			ElementTemplate[] elements = new ElementTemplate[count];
			for (int i = 0; i < count; i++)
			{
				elements[i] = ElementTemplate.FromXmlName(reader.ReadString());
				elements[i].LoadFrom(reader, context);
			}
			return elements;
		}

		/// <summary>
		/// Writes the shape's id, fill mode and elements under the specified element.
		/// </summary>
		internal void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			xmlElement.SetAttribute("id", id);
			xmlElement.SetAttribute("name", displayName ?? "");
			xmlElement.SetAttribute("fill-mode", fillMode.ToString());
			WriteElements(outline, "outline", xmlElement, context);
			WriteElements(decorations, "decorations", xmlElement, context);
			WriteElements(textArea, "text-area", xmlElement, context);
		}

		/// <summary>
		/// Reads what SaveToXml wrote.
		/// </summary>
		internal void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			id = xmlElement.GetAttribute("id");
			displayName = xmlElement.HasAttribute("name") ? xmlElement.GetAttribute("name") : id;
			if (xmlElement.HasAttribute("fill-mode"))
				fillMode = (FillMode)Enum.Parse(typeof(FillMode), xmlElement.GetAttribute("fill-mode"));
			outline = ReadElements("outline", xmlElement, context) ?? new ElementTemplate[0];
			decorations = ReadElements("decorations", xmlElement, context);
			textArea = ReadElements("text-area", xmlElement, context);
		}

		private static void WriteElements(ElementTemplate[] elements, string name,
			XmlElement parent, XmlPersistContext context)
		{
			if (elements == null)
				return;
			XmlElement container = context.AddChildElement(name, parent);
			foreach (ElementTemplate element in elements)
				element.SaveToXml(context.AddChildElement(element.XmlName, container), context);
		}

		private static ElementTemplate[] ReadElements(string name, XmlElement parent, XmlPersistContext context)
		{
			XmlElement container = context.SelectNode(parent, name);
			if (container == null)
				return null;
			List<ElementTemplate> elements = new List<ElementTemplate>();
			foreach (XmlNode node in container.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				ElementTemplate element = ElementTemplate.FromXmlName(child.Name);
				if (element == null)
					continue;
				element.LoadFromXml(child, context);
				elements.Add(element);
			}
			return elements.ToArray();
		}

		#endregion
	}
}
