using System;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A cubic Bézier element of a shape outline: start point, two control points and end point,
	/// in percents of the node rectangle. Written from its callers (Shape, the shape designer's
	/// BezierShape).
	/// </summary>
	public class BezierTemplate : ElementTemplate
	{
		private double[] coords = new double[8];

		/// <summary>Creates a new Bézier template.</summary>
		public BezierTemplate()
		{
		}

		/// <summary>Creates a Bézier template from its four points, given in percent.</summary>
		public BezierTemplate(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			coords = new double[] { x1, y1, x2, y2, x3, y3, x4, y4 };
		}

		/// <summary>Creates a Bézier template with a stroke of its own.</summary>
		public BezierTemplate(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4,
			Color color, DashStyle dashStyle, double width)
			: this(x1, y1, x2, y2, x3, y3, x4, y4)
		{
			Color = color;
			DashStyle = dashStyle;
			Width = width;
		}

		/// <summary>Gets the coordinates of the curve: start, two control points and end, as x, y pairs.</summary>
		public double[] Coordinates
		{
			get { return (double[])coords.Clone(); }
		}

		/// <summary>Creates a copy of this template.</summary>
		public override object Clone()
		{
			return CopyStrokeTo(new BezierTemplate(coords[0], coords[1], coords[2], coords[3],
				coords[4], coords[5], coords[6], coords[7]));
		}

		/// <summary>Determines whether this template equals the specified one.</summary>
		public override bool SameAs(ElementTemplate obj)
		{
			BezierTemplate other = obj as BezierTemplate;
			if (other == null)
				return false;
			for (int i = 0; i < 8; i++)
				if (!Same(coords[i], other.coords[i]))
					return false;
			return true;
		}

		internal override double[] ComputeGeometry(Rect bounds, double angle)
		{
			double[] arr = new double[8];
			FillGeometry(bounds, arr, angle);
			return arr;
		}

		internal override void FillGeometry(Rect bounds, double[] arr, double angle)
		{
			for (int i = 0; i < 4; i++)
			{
				Point p = MapPoint(coords[2 * i], coords[2 * i + 1], bounds, angle);
				arr[2 * i] = p.X;
				arr[2 * i + 1] = p.Y;
			}
		}

		internal override void UpdatePath(PathFigure figure, double[] arr)
		{
			MoveOrLineTo(figure, new Point(arr[0], arr[1]));
			figure.Segments.Add(new BezierSegment(new Point(arr[2], arr[3]),
				new Point(arr[4], arr[5]), new Point(arr[6], arr[7]), true));
		}

		internal override void UpdatePath(PathFigure figure, Size size)
		{
			UpdatePath(figure, new Rect(size));
		}

		/// <summary>Adds the curve, mapped into an area, to a path figure.</summary>
		public override void UpdatePath(PathFigure figure, Rect mapTo)
		{
			UpdatePath(figure, ComputeGeometry(mapTo, 0));
		}

		internal override Point StartPoint
		{
			get { return new Point(coords[0], coords[1]); }
		}

		internal override Point EndPoint
		{
			get { return new Point(coords[6], coords[7]); }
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
			foreach (double c in coords)
				if (OutOfRange(c))
					return true;
			return false;
		}

		internal override bool HitTest(Point pt, double[] arr, double tolerance)
		{
			Point[] points = new Point[4];
			for (int i = 0; i < 4; i++)
				points[i] = new Point(arr[2 * i], arr[2 * i + 1]);
			Point prev = points[0];
			for (int i = 1; i <= 20; i++)
			{
				Point next = Utilities.BezierPoint(points[0], points[1], points[2], points[3], i / 20.0);
				if (Utilities.DistToLineSegment(pt, prev, next) <= tolerance)
					return true;
				prev = next;
			}
			return false;
		}

		internal override void Draw(DrawingContext dc, Pen pen)
		{
			PathFigure figure = new PathFigure();
			UpdatePath(figure, coords);
			PathGeometry geometry = new PathGeometry();
			geometry.Figures.Add(figure);
			dc.DrawGeometry(null, GetElementPen(pen), geometry);
		}

		internal override string XmlName
		{
			get { return "Bezier"; }
		}

		internal override void __n8b9794607bbcacfe485db95b(XmlElement parent, XmlPersistContext context)
		{
			base.__n8b9794607bbcacfe485db95b(parent, context);
			for (int i = 0; i < 4; i++)
			{
				parent.SetAttribute("X" + (i + 1), Converter.FromSingle(coords[2 * i]));
				parent.SetAttribute("Y" + (i + 1), Converter.FromSingle(coords[2 * i + 1]));
			}
		}

		internal override void __n54f6c2c8befae0d0c8ac7725(XmlElement parent, XmlPersistContext context)
		{
			base.__n54f6c2c8befae0d0c8ac7725(parent, context);
			for (int i = 0; i < 4; i++)
			{
				coords[2 * i] = Converter.ToSingle(parent.GetAttribute("X" + (i + 1)));
				coords[2 * i + 1] = Converter.ToSingle(parent.GetAttribute("Y" + (i + 1)));
			}
		}
	}
}
