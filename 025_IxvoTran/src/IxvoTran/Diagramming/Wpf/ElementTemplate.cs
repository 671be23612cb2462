using System;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The base class of the elements a shape outline is built of: lines, arcs, Bézier curves and
	/// round rectangles. Coordinates of an element are percents of the node rectangle (0..100 on
	/// each axis). Written from its callers (RoundRectangleTemplate, Shape, the shape designer's
	/// element classes).
	/// </summary>
	public abstract class ElementTemplate : ICloneable
	{
		private Color color = new Color();
		private double width = -1;
		private DashStyle dashStyle = DashStyles.Solid;

		/// <summary>
		/// Initializes a new instance of the ElementTemplate class.
		/// </summary>
		protected ElementTemplate()
		{
		}

		/// <summary>
		/// Gets or sets the color of this element; a transparent zero color keeps the node's pen.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		/// <summary>
		/// Gets or sets the width of this element's stroke; -1 keeps the node's pen width.
		/// </summary>
		public double Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// Gets or sets the dash style of this element's stroke.
		/// </summary>
		public DashStyle DashStyle
		{
			get { return dashStyle; }
			set { dashStyle = value; }
		}

		/// <summary>Creates a copy of this element.</summary>
		public abstract object Clone();

		/// <summary>Determines whether this element equals the specified one.</summary>
		public abstract bool SameAs(ElementTemplate obj);

		/// <summary>Adds the element, mapped into an area, to a path figure.</summary>
		public abstract void UpdatePath(PathFigure figure, Rect mapTo);

		/// <summary>Maps the start point of the element from percent to concrete coordinates.</summary>
		public abstract Point GetStartPoint(Rect mapTo);

		/// <summary>
		/// Returns the element's concrete coordinates in the bounds, with the element rotated by
		/// the angle (degrees) around the center of the bounds.
		/// </summary>
		internal abstract double[] ComputeGeometry(Rect bounds, double angle);

		/// <summary>
		/// Fills an array of the size ComputeGeometry returns with the element's concrete coordinates.
		/// </summary>
		internal abstract void FillGeometry(Rect bounds, double[] arr, double angle);

		/// <summary>Adds the element to a figure, from coordinates ComputeGeometry returned.</summary>
		internal abstract void UpdatePath(PathFigure figure, double[] coords);

		/// <summary>Adds the element, mapped into a size, to a figure.</summary>
		internal abstract void UpdatePath(PathFigure figure, Size size);

		/// <summary>The start point of the element, in percent.</summary>
		internal abstract Point StartPoint { get; }

		/// <summary>The end point of the element, in percent.</summary>
		internal abstract Point EndPoint { get; }

		/// <summary>Maps the start point of the element from percent to a size.</summary>
		internal abstract Point GetStartPoint(Size hostSize);

		/// <summary>Returns true when a coordinate of the element lies outside 0..100.</summary>
		internal abstract bool __nbc07fdc0d074166add6118ab();

		/// <summary>Returns true when the point lies on the element given by concrete coordinates.</summary>
		internal abstract bool HitTest(Point pt, double[] coords, double tolerance);

		/// <summary>Draws the element (in percent coordinates) with the pen.</summary>
		internal abstract void Draw(DrawingContext dc, Pen pen);

		/// <summary>The name of the element in XML files.</summary>
		internal abstract string XmlName { get; }

		/// <summary>
		/// Whether the element continues the path of the previous element when decorations are
		/// drawn as one path.
		/// </summary>
		internal virtual bool CanJoinDecorationPath
		{
			get { return true; }
		}

		/// <summary>
		/// Returns the pen to draw this element with: the node's pen, changed in the properties
		/// this element sets.
		/// </summary>
		internal Pen GetElementPen(Pen pen)
		{
			if (color == new Color() && width == -1 && dashStyle == DashStyles.Solid)
				return pen;
			Pen result = pen != null ? pen.Clone() : new Pen(Brushes.Black, 1);
			if (color != new Color())
				result.Brush = new SolidColorBrush(color);
			if (width != -1)
				result.Thickness = width;
			result.DashStyle = dashStyle;
			return result;
		}

		/// <summary>Whether the element defines a pen of its own.</summary>
		internal bool DefinesPen
		{
			get { return color != new Color() && width > 0; }
		}

		/// <summary>Saves the element's stroke to XML.</summary>
		internal virtual void __n8b9794607bbcacfe485db95b(XmlElement parent, XmlPersistContext context)
		{
			if (color != new Color())
				context.WriteColor(color, "Color", parent);
			if (width != -1)
				context.WriteDouble(width, "Width", parent);
			if (dashStyle != DashStyles.Solid)
				context.WriteXaml(dashStyle, "DashStyle", parent);
		}

		/// <summary>Loads the element's stroke from XML.</summary>
		internal virtual void __n54f6c2c8befae0d0c8ac7725(XmlElement parent, XmlPersistContext context)
		{
			if (context.SelectNode(parent, "Color") != null)
				color = context.ReadColor("Color", parent);
			if (context.SelectNode(parent, "Width") != null)
				width = context.ReadDouble("Width", parent);
			if (context.SelectNode(parent, "DashStyle") != null)
				dashStyle = context.ReadXaml("DashStyle", parent) as DashStyle ?? DashStyles.Solid;
		}

		/// <summary>Copies the stroke of this element to another one.</summary>
		internal T CopyStrokeTo<T>(T copy) where T : ElementTemplate
		{
			copy.color = color;
			copy.width = width;
			copy.dashStyle = dashStyle;
			return copy;
		}

		/// <summary>Maps a point in percent to the bounds, rotated by the angle around their center.</summary>
		internal static Point MapPoint(double x, double y, Rect bounds, double angle)
		{
			Point pt = new Point(x, y);
			if (angle != 0)
				pt = InternalUtils.RotatePointAt(pt, new Point(50, 50), angle);
			return InternalUtils.RectPtFromPercent(pt, bounds);
		}

		/// <summary>
		/// Starts the figure at the point when it has no segments yet, else connects it to the point
		/// with a line.
		/// </summary>
		internal static void MoveOrLineTo(PathFigure figure, Point point)
		{
			if (figure.Segments.Count == 0)
				figure.StartPoint = point;
			else if (LastPoint(figure) != point)
				figure.Segments.Add(new LineSegment(point, true));
		}

		/// <summary>Returns the end point of the figure's last segment, or its start point.</summary>
		internal static Point LastPoint(PathFigure figure)
		{
			if (figure.Segments.Count == 0)
				return figure.StartPoint;
			PathSegment last = figure.Segments[figure.Segments.Count - 1];
			if (last is LineSegment)
				return ((LineSegment)last).Point;
			if (last is BezierSegment)
				return ((BezierSegment)last).Point3;
			if (last is ArcSegment)
				return ((ArcSegment)last).Point;
			if (last is PolyLineSegment)
			{
				var points = ((PolyLineSegment)last).Points;
				return points[points.Count - 1];
			}
			if (last is PolyBezierSegment)
			{
				var points = ((PolyBezierSegment)last).Points;
				return points[points.Count - 1];
			}
			return figure.StartPoint;
		}

		/// <summary>Returns true when the value lies outside 0..100.</summary>
		internal static bool OutOfRange(double value)
		{
			return value < 0 || value > 100;
		}

		internal static bool Same(double a, double b)
		{
			return Math.Abs(a - b) < 0.0001;
		}
	}
}
