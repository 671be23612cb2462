using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Describes the outline of shape nodes and link arrowheads: a closed figure of line, arc,
	/// Bézier and round rectangle elements in percents of the node rectangle, decoration elements
	/// drawn on top of it, filled decorations, the area text is laid out in and the anchor points.
	/// Shapes with an id are kept in a shared catalog, from which Shape.FromId and the Shapes
	/// properties read them. Written from its callers (Shapes, ShapeNode, DiagramLink, the XML and
	/// JSON persistence, the shape designer).
	/// </summary>
	public class Shape
	{
		private static readonly Dictionary<string, Shape> catalog = new Dictionary<string, Shape>();
		private static readonly List<Shape> catalogOrder = new List<Shape>();
		private static Shape rectangle;

		private ElementTemplate[] outline;
		private ElementTemplate[] decorations;
		private ElementTemplate[] textArea;
		private ShapeDecoration[] shapeDecorations;
		private FillRule fillRule;
		private string id;
		private string displayName;
		private AnchorPattern anchorPattern;

		/// <summary>Creates a shape from its outline.</summary>
		public Shape(ElementTemplate[] outline, FillRule fillRule)
			: this(outline, null, null, fillRule, "", null)
		{
		}

		/// <summary>Creates a shape from its outline, adding it to the catalog under the id.</summary>
		public Shape(ElementTemplate[] outline, FillRule fillRule, string id)
			: this(outline, null, null, fillRule, id, null)
		{
		}

		/// <summary>
		/// Creates a polygon from the x,y pairs of its vertices, adding it to the catalog under the
		/// id (the arrowheads of ArrowHeads).
		/// </summary>
		public Shape(byte[] points, string id)
			: this(PolygonOutline(points), FillRule.EvenOdd, id)
		{
		}

		private static ElementTemplate[] PolygonOutline(byte[] points)
		{
			int count = points.Length / 2;
			ElementTemplate[] lines = new ElementTemplate[count];
			for (int i = 0; i < count; i++)
			{
				int next = (i + 1) % count;
				lines[i] = new LineTemplate(points[2 * i], points[2 * i + 1], points[2 * next], points[2 * next + 1]);
			}
			return lines;
		}

		/// <summary>Creates a shape with decorations and a text area.</summary>
		public Shape(ElementTemplate[] outline, ElementTemplate[] decorations, ElementTemplate[] textArea,
			FillRule fillRule, string id)
			: this(outline, decorations, textArea, fillRule, id, null)
		{
		}

		/// <summary>Creates a shape with decorations, a text area and filled decorations.</summary>
		public Shape(ElementTemplate[] outline, ElementTemplate[] decorations, ElementTemplate[] textArea,
			FillRule fillRule, string id, ShapeDecoration[] shapeDecorations)
		{
			this.outline = outline ?? new ElementTemplate[0];
			this.decorations = decorations;
			this.textArea = textArea;
			this.fillRule = fillRule;
			this.shapeDecorations = shapeDecorations;
			this.id = id ?? "";
			displayName = this.id;
			Register(this);
		}

		private static void Register(Shape shape)
		{
			if (string.IsNullOrEmpty(shape.id))
				return;
			lock (catalog)
			{
				Shape old;
				if (catalog.TryGetValue(shape.id, out old))
					catalogOrder.Remove(old);
				catalog[shape.id] = shape;
				catalogOrder.Add(shape);
			}
			if (ShapeAdded != null)
				ShapeAdded(shape, EventArgs.Empty);
		}

		/// <summary>
		/// Returns the shape of the catalog with the id, or null when there is none.
		/// </summary>
		public static Shape FromId(string id)
		{
			if (id == null)
				return null;
			lock (catalog)
			{
				Shape shape;
				return catalog.TryGetValue(id, out shape) ? shape : null;
			}
		}

		/// <summary>Gets the shapes of the catalog in the order they were added.</summary>
		public static Shape[] Shapes
		{
			get
			{
				lock (catalog)
					return catalogOrder.ToArray();
			}
		}

		/// <summary>Raised when a shape is added to the catalog.</summary>
		public static event EventHandler ShapeAdded;

		/// <summary>
		/// The rectangle outline nodes draw when they have no shape: four lines along the node's
		/// bounds. It has no id and is not in the catalog.
		/// </summary>
		internal static Shape DefaultRectangle
		{
			get
			{
				if (rectangle == null)
				{
					rectangle = new Shape(new ElementTemplate[]
					{
						new LineTemplate(0, 0, 100, 0),
						new LineTemplate(100, 0, 100, 100),
						new LineTemplate(100, 100, 0, 100),
						new LineTemplate(0, 100, 0, 0)
					}, FillRule.Nonzero);
				}
				return rectangle;
			}
		}

		/// <summary>Gets the id of the shape in the catalog; empty for shapes outside it.</summary>
		public string Id
		{
			get { return id; }
		}

		/// <summary>Gets or sets the name shape lists show for this shape.</summary>
		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		/// <summary>Gets the elements of the outline.</summary>
		public ElementTemplate[] Outline
		{
			get { return outline; }
		}

		/// <summary>Gets the decoration elements drawn on top of the shape.</summary>
		public ElementTemplate[] Decorations
		{
			get { return decorations; }
		}

		/// <summary>Gets the filled decorations of the shape.</summary>
		public ShapeDecoration[] ShapeDecorations
		{
			get { return shapeDecorations; }
		}

		/// <summary>Gets the elements of the text area; null lays the text out in the whole node.</summary>
		public ElementTemplate[] TextArea
		{
			get { return textArea; }
		}

		/// <summary>Gets the rule filling the outline.</summary>
		public FillRule FillRule
		{
			get { return fillRule; }
		}

		/// <summary>Gets or sets the anchor points nodes of this shape get.</summary>
		public AnchorPattern AnchorPattern
		{
			get { return anchorPattern; }
			set { anchorPattern = value; }
		}

		/// <summary>
		/// Builds a figure of the elements mapped into the rectangle, rotated around its center by
		/// the angle in degrees.
		/// </summary>
		internal static PathFigure CreateFigure(ElementTemplate[] elements, Rect rect, double angle, bool closed)
		{
			PathFigure figure = new PathFigure();
			figure.IsClosed = closed;
			figure.IsFilled = closed;
			if (elements == null)
				return figure;
			foreach (ElementTemplate element in elements)
			{
				if (element is RoundRectangleTemplate && figure.Segments.Count > 0)
					continue;
				element.UpdatePath(figure, element.ComputeGeometry(rect, angle));
			}
			return figure;
		}

		/// <summary>
		/// Returns the geometry of the outline in the rectangle, rotated by the angle around the
		/// rectangle's center.
		/// </summary>
		internal PathGeometry CreateGeometry(Rect rect, double angle)
		{
			PathGeometry geometry = new PathGeometry();
			geometry.FillRule = fillRule;
			if (outline.Length == 1 && outline[0] is RoundRectangleTemplate)
			{
				PathFigure rr = new PathFigure();
				outline[0].UpdatePath(rr, rect);
				rr.IsClosed = true;
				geometry.Figures.Add(rr);
				if (angle != 0)
					geometry.Transform = new RotateTransform(angle, rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
				return geometry;
			}
			geometry.Figures.Add(CreateFigure(outline.Length > 0 ? outline : DefaultRectangle.outline, rect, angle, true));
			return geometry;
		}

		/// <summary>
		/// Returns the geometry of the decoration elements in the rectangle, or null when the shape
		/// has none. Elements that continue the previous one share its figure.
		/// </summary>
		internal PathGeometry CreateDecorationGeometry(Rect rect, double angle)
		{
			if (decorations == null || decorations.Length == 0)
				return null;
			PathGeometry geometry = new PathGeometry();
			PathFigure figure = null;
			Point last = new Point();
			foreach (ElementTemplate element in decorations)
			{
				double[] coords = element.ComputeGeometry(rect, angle);
				PathFigure probe = new PathFigure();
				element.UpdatePath(probe, coords);
				if (figure == null || !element.CanJoinDecorationPath || probe.StartPoint != last)
				{
					figure = new PathFigure();
					figure.IsClosed = false;
					figure.IsFilled = false;
					geometry.Figures.Add(figure);
				}
				element.UpdatePath(figure, coords);
				last = ElementTemplate.LastPoint(figure);
			}
			return geometry;
		}

		/// <summary>Returns the area text is laid out in, for a node rectangle.</summary>
		internal Rect GetTextRect(Rect rect)
		{
			if (textArea == null || textArea.Length == 0)
				return rect;
			PathGeometry geometry = new PathGeometry();
			geometry.Figures.Add(CreateFigure(textArea, rect, 0, true));
			Rect bounds = geometry.Bounds;
			return bounds.IsEmpty ? rect : bounds;
		}

		/// <summary>Returns the outline in the rectangle as a polygon.</summary>
		internal Point[] GetPolygon(Rect rect, double angle)
		{
			PathGeometry flat = CreateGeometry(rect, angle).GetFlattenedPathGeometry();
			List<Point> points = new List<Point>();
			foreach (PathFigure figure in flat.Figures)
			{
				points.Add(figure.StartPoint);
				foreach (PathSegment segment in figure.Segments)
				{
					if (segment is LineSegment)
						points.Add(((LineSegment)segment).Point);
					else if (segment is PolyLineSegment)
						points.AddRange(((PolyLineSegment)segment).Points);
				}
			}
			return points.ToArray();
		}

		/// <summary>Returns true when the point lies inside the outline mapped into the rectangle.</summary>
		internal bool ContainsPoint(Point point, Rect rect, double angle)
		{
			return CreateGeometry(rect, angle).FillContains(point);
		}

		/// <summary>Draws the decoration elements and filled decorations in the rectangle.</summary>
		internal void DrawDecorations(DrawingContext dc, Pen pen, Rect rect, double angle)
		{
			if (shapeDecorations != null)
			{
				foreach (ShapeDecoration decoration in shapeDecorations)
				{
					PathGeometry geometry = new PathGeometry();
					geometry.FillRule = decoration.FillRule;
					geometry.Figures.Add(CreateFigure(decoration.Elements, rect, angle, true));
					dc.DrawGeometry(decoration.Brush, decoration.Pen ?? pen, geometry);
				}
			}
			if (decorations == null)
				return;
			foreach (ElementTemplate element in decorations)
			{
				PathFigure figure = new PathFigure();
				figure.IsClosed = false;
				figure.IsFilled = false;
				element.UpdatePath(figure, element.ComputeGeometry(rect, angle));
				PathGeometry geometry = new PathGeometry();
				geometry.Figures.Add(figure);
				dc.DrawGeometry(null, element.GetElementPen(pen), geometry);
			}
		}

		/// <summary>Draws the outline, in percent coordinates, with the pen.</summary>
		internal void DrawOutline(DrawingContext dc, Pen pen)
		{
			dc.DrawGeometry(null, pen, CreateGeometry(new Rect(0, 0, 100, 100), 0));
		}

		/// <summary>
		/// Returns the factor that maps the shape's percent coordinates to a 100 x 100 drawing.
		/// </summary>
		internal double GetOutlineScale()
		{
			return 1;
		}

		/// <summary>Returns true when the shapes have the same elements.</summary>
		internal bool SameAs(Shape other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return fillRule == other.fillRule && Same(outline, other.outline) &&
				Same(decorations, other.decorations) && Same(textArea, other.textArea);
		}

		private static bool Same(ElementTemplate[] a, ElementTemplate[] b)
		{
			if (a == null || b == null)
				return a == b;
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
				if (!a[i].SameAs(b[i]))
					return false;
			return true;
		}

		private static ElementTemplate[] CloneElements(ElementTemplate[] elements)
		{
			if (elements == null)
				return null;
			ElementTemplate[] copy = new ElementTemplate[elements.Length];
			for (int i = 0; i < elements.Length; i++)
				copy[i] = (ElementTemplate)elements[i].Clone();
			return copy;
		}

		/// <summary>
		/// Returns a copy of the shape with its elements mirrored or turned by a quarter turn
		/// (angle 90, 180 or 270), kept out of the catalog.
		/// </summary>
		internal Shape CreateRotatedCopy(double angle)
		{
			return new Shape(RotateElements(outline, angle), RotateElements(decorations, angle),
				RotateElements(textArea, angle), fillRule, "", shapeDecorations);
		}

		private static ElementTemplate[] RotateElements(ElementTemplate[] elements, double angle)
		{
			if (elements == null)
				return null;
			List<ElementTemplate> result = new List<ElementTemplate>();
			Rect unit = new Rect(0, 0, 100, 100);
			foreach (ElementTemplate element in elements)
			{
				double[] c = element.ComputeGeometry(unit, angle);
				ElementTemplate rotated;
				if (element is LineTemplate)
					rotated = new LineTemplate(c[0], c[1], c[2], c[3]);
				else if (element is BezierTemplate)
					rotated = new BezierTemplate(c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7]);
				else if (element is ArcTemplate)
					rotated = new ArcTemplate(c[0], c[1], c[2], c[3], c[4], c[5]);
				else
					rotated = (ElementTemplate)element.Clone();
				rotated.Color = element.Color;
				rotated.Width = element.Width;
				rotated.DashStyle = element.DashStyle;
				result.Add(rotated);
			}
			return result.ToArray();
		}

		/// <summary>Creates a copy of the shape, kept out of the catalog.</summary>
		public Shape Clone()
		{
			Shape copy = new Shape(CloneElements(outline), CloneElements(decorations), CloneElements(textArea),
				fillRule, "", shapeDecorations);
			copy.id = id;
			copy.displayName = displayName;
			copy.anchorPattern = anchorPattern;
			return copy;
		}

		/// <summary>Returns the id or, for shapes outside the catalog, the type name.</summary>
		public override string ToString()
		{
			return id.Length > 0 ? id : base.ToString();
		}

		#region XML

		private static ElementTemplate CreateElement(string xmlName)
		{
			switch (xmlName)
			{
				case "Line": return new LineTemplate();
				case "Arc": return new ArcTemplate();
				case "Bezier": return new BezierTemplate();
				default: return new RoundRectangleTemplate();
			}
		}

		private static void SaveElements(ElementTemplate[] elements, string name, XmlElement parent, XmlPersistContext context)
		{
			if (elements == null)
				return;
			XmlElement list = context.AddChildElement(name, parent);
			foreach (ElementTemplate element in elements)
			{
				XmlElement child = context.AddChildElement(element.XmlName, list);
				element.__n8b9794607bbcacfe485db95b(child, context);
			}
		}

		private static ElementTemplate[] LoadElements(string name, XmlElement parent, XmlPersistContext context)
		{
			XmlElement list = context.SelectNode(parent, name);
			if (list == null)
				return null;
			List<ElementTemplate> elements = new List<ElementTemplate>();
			foreach (XmlNode node in list.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				ElementTemplate element = CreateElement(child.Name);
				element.__n54f6c2c8befae0d0c8ac7725(child, context);
				elements.Add(element);
			}
			return elements.ToArray();
		}

		/// <summary>Saves the shape's elements to an XML element.</summary>
		internal void SaveToXml(XmlElement element, XmlPersistContext context)
		{
			element.SetAttribute("Id", id);
			context.WriteEnum(fillRule, "FillRule", element);
			SaveElements(outline, "Outline", element, context);
			SaveElements(decorations, "Decorations", element, context);
			SaveElements(textArea, "TextArea", element, context);
			if (anchorPattern != null)
				context.WriteAnchorPattern(anchorPattern, "AnchorPattern", element);
		}

		/// <summary>
		/// Returns the catalog's shape with the saved id, or a shape of the saved elements.
		/// </summary>
		internal static Shape LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			string savedId = element.GetAttribute("Id");
			Shape known = FromId(savedId);
			if (known != null)
				return known;
			ElementTemplate[] outline = LoadElements("Outline", element, context);
			if (outline == null)
				return null;
			Shape shape = new Shape(outline, LoadElements("Decorations", element, context),
				LoadElements("TextArea", element, context),
				(FillRule)context.ReadEnum("FillRule", element, FillRule.Nonzero), savedId);
			if (context.SelectNode(element, "AnchorPattern") != null)
				shape.anchorPattern = context.ReadAnchorPattern("AnchorPattern", element);
			return shape;
		}

		#endregion
	}

	/// <summary>
	/// A closed figure drawn filled on top of a shape, with a brush and pen of its own.
	/// </summary>
	public class ShapeDecoration
	{
		private ElementTemplate[] elements;

		/// <summary>Creates a filled decoration.</summary>
		public ShapeDecoration(ElementTemplate[] elements, Brush brush, FillRule fillRule, Pen pen)
		{
			this.elements = elements;
			Brush = brush;
			FillRule = fillRule;
			Pen = pen;
		}

		/// <summary>Gets the elements of the decoration's outline.</summary>
		public ElementTemplate[] Elements
		{
			get { return elements; }
		}

		/// <summary>Gets or sets the brush filling the decoration.</summary>
		public Brush Brush { get; set; }

		/// <summary>Gets or sets the pen of the decoration's outline; null uses the node's pen.</summary>
		public Pen Pen { get; set; }

		/// <summary>Gets or sets the rule filling the decoration.</summary>
		public FillRule FillRule { get; set; }
	}
}
