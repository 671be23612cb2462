using System;
using System.Windows;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// An elliptic arc element of a shape outline: a part of the ellipse inscribed in a rectangle
	/// (in percents of the node rectangle), from a start angle over a sweep angle, both in degrees,
	/// positive angles turning clockwise. Written from its callers (Shape, the shape designer's
	/// ArcShape).
	/// </summary>
	public class ArcTemplate : ElementTemplate
	{
		private double x, y, width, height;
		private double startAngle, sweepAngle;

		/// <summary>Creates a new arc template.</summary>
		public ArcTemplate()
		{
		}

		/// <summary>Creates an arc template of the ellipse in the rectangle given in percent.</summary>
		public ArcTemplate(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
			this.startAngle = startAngle;
			this.sweepAngle = sweepAngle;
		}

		/// <summary>Creates an arc template with a stroke of its own.</summary>
		public ArcTemplate(double x, double y, double width, double height, double startAngle, double sweepAngle,
			Color color, DashStyle dashStyle, double penWidth)
			: this(x, y, width, height, startAngle, sweepAngle)
		{
			Color = color;
			DashStyle = dashStyle;
			Width = penWidth;
		}

		/// <summary>Gets the rectangle of the arc's ellipse, in percent.</summary>
		public Rect Bounds
		{
			get { return new Rect(x, y, width, height); }
		}

		/// <summary>Gets the start angle of the arc, in degrees.</summary>
		public double StartAngle
		{
			get { return startAngle; }
		}

		/// <summary>Gets the sweep angle of the arc, in degrees.</summary>
		public double SweepAngle
		{
			get { return sweepAngle; }
		}

		/// <summary>Creates a copy of this template.</summary>
		public override object Clone()
		{
			return CopyStrokeTo(new ArcTemplate(x, y, width, height, startAngle, sweepAngle));
		}

		/// <summary>Determines whether this template equals the specified one.</summary>
		public override bool SameAs(ElementTemplate obj)
		{
			ArcTemplate other = obj as ArcTemplate;
			return other != null && Same(x, other.x) && Same(y, other.y) && Same(width, other.width) &&
				Same(height, other.height) && Same(startAngle, other.startAngle) && Same(sweepAngle, other.sweepAngle);
		}

		/// <summary>Returns the point of the ellipse inscribed in the rectangle at the angle.</summary>
		internal static Point EllipsePoint(Rect rect, double angle)
		{
			double a = angle * Math.PI / 180;
			return new Point(
				rect.X + rect.Width / 2 + rect.Width / 2 * Math.Cos(a),
				rect.Y + rect.Height / 2 + rect.Height / 2 * Math.Sin(a));
		}

		/// <summary>The concrete coordinates: the ellipse rectangle and the angles.</summary>
		internal override double[] ComputeGeometry(Rect bounds, double angle)
		{
			double[] arr = new double[6];
			FillGeometry(bounds, arr, angle);
			return arr;
		}

		internal override void FillGeometry(Rect bounds, double[] arr, double angle)
		{
			Point center = MapPoint(x + width / 2, y + height / 2, bounds, angle);
			double w = width * bounds.Width / 100;
			double h = height * bounds.Height / 100;
			bool swap = Math.Abs(Math.IEEERemainder(angle, 180)) == 90;
			if (swap)
			{
				// a quarter turn exchanges the ellipse axes
				double t = w;
				w = h;
				h = t;
			}
			arr[0] = center.X - w / 2;
			arr[1] = center.Y - h / 2;
			arr[2] = w;
			arr[3] = h;
			arr[4] = startAngle + angle;
			arr[5] = sweepAngle;
		}

		internal override void UpdatePath(PathFigure figure, double[] coords)
		{
			Rect rect = new Rect(coords[0], coords[1], Math.Max(0, coords[2]), Math.Max(0, coords[3]));
			double start = coords[4];
			double sweep = coords[5];
			MoveOrLineTo(figure, EllipsePoint(rect, start));
			Size radius = new Size(rect.Width / 2, rect.Height / 2);
			SweepDirection direction = sweep >= 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
			// a full turn does not draw as one arc segment: it is split in two halves
			int parts = Math.Abs(sweep) > 180 ? 2 : 1;
			for (int i = 1; i <= parts; i++)
			{
				Point end = EllipsePoint(rect, start + sweep * i / parts);
				figure.Segments.Add(new ArcSegment(end, radius, 0, false, direction, true));
			}
		}

		internal override void UpdatePath(PathFigure figure, Size size)
		{
			UpdatePath(figure, new Rect(size));
		}

		/// <summary>Adds the arc, mapped into an area, to a path figure.</summary>
		public override void UpdatePath(PathFigure figure, Rect mapTo)
		{
			UpdatePath(figure, ComputeGeometry(mapTo, 0));
		}

		internal override Point StartPoint
		{
			get { return EllipsePoint(Bounds, startAngle); }
		}

		internal override Point EndPoint
		{
			get { return EllipsePoint(Bounds, startAngle + sweepAngle); }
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
			return OutOfRange(x) || OutOfRange(y) || OutOfRange(x + width) || OutOfRange(y + height);
		}

		internal override bool HitTest(Point pt, double[] coords, double tolerance)
		{
			PathFigure figure = new PathFigure();
			UpdatePath(figure, coords);
			PathGeometry geometry = new PathGeometry();
			geometry.Figures.Add(figure);
			return geometry.StrokeContains(new Pen(Brushes.Black, 2 * tolerance), pt);
		}

		internal override void Draw(DrawingContext dc, Pen pen)
		{
			PathFigure figure = new PathFigure();
			UpdatePath(figure, ComputeGeometry(new Rect(0, 0, 100, 100), 0));
			PathGeometry geometry = new PathGeometry();
			geometry.Figures.Add(figure);
			dc.DrawGeometry(null, GetElementPen(pen), geometry);
		}

		internal override string XmlName
		{
			get { return "Arc"; }
		}

		internal override void __n8b9794607bbcacfe485db95b(XmlElement parent, XmlPersistContext context)
		{
			base.__n8b9794607bbcacfe485db95b(parent, context);
			parent.SetAttribute("X", Converter.FromSingle(x));
			parent.SetAttribute("Y", Converter.FromSingle(y));
			parent.SetAttribute("Width", Converter.FromSingle(width));
			parent.SetAttribute("Height", Converter.FromSingle(height));
			parent.SetAttribute("StartAngle", Converter.FromSingle(startAngle));
			parent.SetAttribute("SweepAngle", Converter.FromSingle(sweepAngle));
		}

		internal override void __n54f6c2c8befae0d0c8ac7725(XmlElement parent, XmlPersistContext context)
		{
			base.__n54f6c2c8befae0d0c8ac7725(parent, context);
			x = Converter.ToSingle(parent.GetAttribute("X"));
			y = Converter.ToSingle(parent.GetAttribute("Y"));
			width = Converter.ToSingle(parent.GetAttribute("Width"));
			height = Converter.ToSingle(parent.GetAttribute("Height"));
			startAngle = Converter.ToSingle(parent.GetAttribute("StartAngle"));
			sweepAngle = Converter.ToSingle(parent.GetAttribute("SweepAngle"));
		}
	}
}
