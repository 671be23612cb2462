using System;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A straight line element of a shape outline, from one point to another in percents of the
	/// node rectangle. Written from its callers (Shape, the shape designer's LineShape).
	/// </summary>
	public class LineTemplate : ElementTemplate
	{
		private double x1, y1, x2, y2;

		/// <summary>Creates a new line template.</summary>
		public LineTemplate()
		{
		}

		/// <summary>Creates a line template between two points given in percent.</summary>
		public LineTemplate(double x1, double y1, double x2, double y2)
		{
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
		}

		/// <summary>Creates a line template with a stroke of its own.</summary>
		public LineTemplate(double x1, double y1, double x2, double y2, Color color, DashStyle dashStyle, double width)
			: this(x1, y1, x2, y2)
		{
			Color = color;
			DashStyle = dashStyle;
			Width = width;
		}

		/// <summary>Gets the coordinates of the line: x1, y1, x2, y2.</summary>
		public double[] Coordinates
		{
			get { return new double[] { x1, y1, x2, y2 }; }
		}

		/// <summary>Creates a copy of this template.</summary>
		public override object Clone()
		{
			return CopyStrokeTo(new LineTemplate(x1, y1, x2, y2));
		}

		/// <summary>Determines whether this template equals the specified one.</summary>
		public override bool SameAs(ElementTemplate obj)
		{
			LineTemplate other = obj as LineTemplate;
			return other != null && Same(x1, other.x1) && Same(y1, other.y1) &&
				Same(x2, other.x2) && Same(y2, other.y2);
		}

		internal override double[] ComputeGeometry(Rect bounds, double angle)
		{
			double[] arr = new double[4];
			FillGeometry(bounds, arr, angle);
			return arr;
		}

		internal override void FillGeometry(Rect bounds, double[] arr, double angle)
		{
			Point a = MapPoint(x1, y1, bounds, angle);
			Point b = MapPoint(x2, y2, bounds, angle);
			arr[0] = a.X;
			arr[1] = a.Y;
			arr[2] = b.X;
			arr[3] = b.Y;
		}

		internal override void UpdatePath(PathFigure figure, double[] coords)
		{
			MoveOrLineTo(figure, new Point(coords[0], coords[1]));
			figure.Segments.Add(new LineSegment(new Point(coords[2], coords[3]), true));
		}

		internal override void UpdatePath(PathFigure figure, Size size)
		{
			UpdatePath(figure, new Rect(size));
		}

		/// <summary>Adds the line, mapped into an area, to a path figure.</summary>
		public override void UpdatePath(PathFigure figure, Rect mapTo)
		{
			UpdatePath(figure, ComputeGeometry(mapTo, 0));
		}

		internal override Point StartPoint
		{
			get { return new Point(x1, y1); }
		}

		internal override Point EndPoint
		{
			get { return new Point(x2, y2); }
		}

		internal override Point GetStartPoint(Size hostSize)
		{
			return InternalUtils.SizePtFromPercent(StartPoint, hostSize);
		}

		/// <summary>Maps the start point from percent to the area.</summary>
		public override Point GetStartPoint(Rect mapTo)
		{
			return InternalUtils.RectPtFromPercent(StartPoint, mapTo);
		}

		internal override bool __nbc07fdc0d074166add6118ab()
		{
			return OutOfRange(x1) || OutOfRange(y1) || OutOfRange(x2) || OutOfRange(y2);
		}

		internal override bool HitTest(Point pt, double[] coords, double tolerance)
		{
			return Utilities.DistToLineSegment(pt, new Point(coords[0], coords[1]),
				new Point(coords[2], coords[3])) <= tolerance;
		}

		internal override void Draw(DrawingContext dc, Pen pen)
		{
			dc.DrawLine(GetElementPen(pen), StartPoint, EndPoint);
		}

		internal override string XmlName
		{
			get { return "Line"; }
		}

		internal override void __n8b9794607bbcacfe485db95b(XmlElement parent, XmlPersistContext context)
		{
			base.__n8b9794607bbcacfe485db95b(parent, context);
			parent.SetAttribute("X1", Converter.FromSingle(x1));
			parent.SetAttribute("Y1", Converter.FromSingle(y1));
			parent.SetAttribute("X2", Converter.FromSingle(x2));
			parent.SetAttribute("Y2", Converter.FromSingle(y2));
		}

		internal override void __n54f6c2c8befae0d0c8ac7725(XmlElement parent, XmlPersistContext context)
		{
			base.__n54f6c2c8befae0d0c8ac7725(parent, context);
			x1 = Converter.ToSingle(parent.GetAttribute("X1"));
			y1 = Converter.ToSingle(parent.GetAttribute("Y1"));
			x2 = Converter.ToSingle(parent.GetAttribute("X2"));
			y2 = Converter.ToSingle(parent.GetAttribute("Y2"));
		}
	}
}
