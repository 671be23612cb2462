/*
 * Geometry routines that turn SVG path data into WPF geometry and place markers. DrawArc converts
 * an SVG endpoint arc into an ArcSegment figure. The angle and polar helpers work in degrees, with
 * ToPolar and FromPolar treating y as pointing up, and GetFitScale relies on IntersectEllipse.
 * DrawMarkers picks the start, mid and end markers for an element and hands its PathDescriptor
 * list to DrawMarker, which builds a placement matrix for each marker and appends a GdiMarker to
 * the element's Markers. Before the end pass the list is reversed in place.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Svg;
using PathDescriptorEntry = IxvoTran.Svg.PathDecriptorData;

internal class PathGeometryHelper
{
	public static double DegreesToRadians(double d)
	{
		return (Math.PI / 180) * d;
	}

	/// <summary>
	/// Takes rotationAngle in degrees and the SVG large-arc (fa) and sweep (fs) flags as numbers.
	/// The centre is worked out only to measure the start and end angles, because the ArcSegment
	/// itself is built from the endpoints, radii, sweep and large-arc choice.
	/// </summary>
	public void DrawArc(PathGeometry pathGeom, Point startPoint, Point endPoint, Point radius, double rotationAngle, double fa, double fs)
	{
		double x1 = startPoint.X;
		double y1 = startPoint.Y;
		double x2 = endPoint.X;
		double y2 = endPoint.Y;
		double rx = radius.X;
		double ry = radius.Y;

		// Half the chord from end to start, rotated by -rotationAngle into the ellipse's own axes.
		double _x1_ = Cosd(rotationAngle) * ((x1 - x2) / 2) + Sind(rotationAngle) * ((y1 - y2) / 2);
		double _y1_ = -Sind(rotationAngle) * ((x1 - x2) / 2) + Cosd(rotationAngle) * ((y1 - y2) / 2);

		// Factor that places the centre on the chord's perpendicular bisector. Math.Abs keeps the
		// root real when the radicand is negative. When the endpoints coincide the denominator is
		// zero and step1 is infinite.
		double step1 = Math.Sqrt(Math.Abs((rx * rx * ry * ry - rx * rx * _y1_ * _y1_ - ry * ry * _x1_ * _x1_) / (rx * rx * _y1_ * _y1_ + ry * ry * _x1_ * _x1_)));

		// When the two flags are equal, the centre is picked on the other side of the chord.
		if (fa == fs) step1 = -step1;
		double _cx_ = step1 * (rx * _y1_ / ry);
		double _cy_ = -step1 * (ry * _x1_ / rx);

		// Rotates the centre back into the path's axes and moves it to the chord midpoint.
		double cx = Cosd(rotationAngle) * _cx_ - Sind(rotationAngle) * _cy_ + (x1 + x2) / 2;
		double cy = Sind(rotationAngle) * _cx_ + Cosd(rotationAngle) * _cy_ + (y1 + y2) / 2;

		double theta1 = 0, startLength = 0, theta2 = 0, endLength = 0;
		GeometryHelper.ComputeAngleAndLength(new Point(cx, cy), startPoint, ref theta1, ref startLength);
		GeometryHelper.ComputeAngleAndLength(new Point(cx, cy), endPoint, ref theta2, ref endLength);
		theta2 = -theta2 - rotationAngle;
		theta1 = -theta1 - rotationAngle;
		// Raises theta2 until it is not below theta1, so the sweep lands in [0, 360).
		while (theta2 < theta1)
			theta2 += 360;
		double sweepAngle = theta2 - theta1;
		while (sweepAngle > 360)
			sweepAngle -= 360;
		while (sweepAngle < -360)
			sweepAngle += 360;

		// Makes the sweep agree with the large-arc flag by taking the complementary arc in the
		// opposite direction. With fa set, 90 becomes -270; with fa clear, 270 becomes -90.
		if (fa != 0)
		{
			if (Math.Abs(sweepAngle) < 180)
			{
				sweepAngle = (360 - Math.Abs(sweepAngle)) * -Math.Sign(sweepAngle);
			}
		}
		else
		{
			if (Math.Abs(sweepAngle) > 180)
				sweepAngle = (360 - Math.Abs(sweepAngle)) * -Math.Sign(sweepAngle);
		}
		// Adds the arc as a figure of its own; a positive sweep runs clockwise on screen, and the
		// segment rotates the ellipse by rotationAngle about its centre (cx, cy).
		PathFigure figure = new PathFigure { StartPoint = startPoint };
		figure.Segments.Add(new ArcSegment(endPoint, new Size(rx, ry), rotationAngle, Math.Abs(sweepAngle) > 180, sweepAngle > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true));
		pathGeom.Figures.Add(figure);
	}
	/// <summary>
	/// Sine and cosine of an angle given in degrees.
	/// </summary>
	double Sind(double angle)
	{
		return Math.Sin((angle / 180) * Math.PI);
	}
	double Cosd(double angle)
	{
		return Math.Cos((angle / 180) * Math.PI);
	}
	public static double Distance(Point p1, Point p2)
	{
		double dx = p2.X - p1.X;
		double dy = p2.Y - p1.Y;
		return Math.Sqrt(dx * dx + dy * dy);
	}
	/// <summary>
	/// Angle of the vector p1→p2 in degrees, between -180 and 180. Because WPF's y axis points
	/// down, a positive value turns clockwise on screen.
	/// </summary>
	internal static double AngleDegrees(Point p1, Point p2)
	{
		var dx = p2.X - p1.X;
		return Math.Atan2(p2.Y - p1.Y, dx) * 180 / Math.PI;
	}

	/// <summary>
	/// Returns the factor by which the ellipse inscribed in the path bounds must grow about the
	/// bounds centre to reach the corner of rect farthest from that centre, plus 2. Example: bounds
	/// and rect both 0,0,100,100 give a corner distance of 70.71 and an ellipse radius of 50 along
	/// that diagonal, so the result is 1.414 + 2 = 3.414.
	/// </summary>
	public static double GetFitScale(PathGeometry path, Rect rect)
	{
		Rect bounds = path.Bounds;
		Point pathCenter = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
		double pathWidth = bounds.Width;
		double pathHeight = bounds.Height;
		Point lt = new Point(rect.Left, rect.Top);
		Point rt = new Point(rect.Right, rect.Top);
		Point lb = new Point(rect.Left, rect.Bottom);
		Point rb = new Point(rect.Right, rect.Bottom);
		double ltdis = PathGeometryHelper.Distance(lt, pathCenter);
		double rtdis = PathGeometryHelper.Distance(rt, pathCenter);
		double lbdis = PathGeometryHelper.Distance(lb, pathCenter);
		double rbdis = PathGeometryHelper.Distance(rb, pathCenter);

		// SortedList keys on distance, so an equal distance replaces the corner stored before it,
		// and the last entry is always the farthest one.
		SortedList points = new SortedList();
		points[ltdis] = lt;
		points[rtdis] = rt;
		points[lbdis] = lb;
		points[rbdis] = rb;
		Point ep = (Point)points.GetByIndex(points.Count - 1);//find the biggest

		Point inter = new Point(double.NaN, double.NaN);
		// Intersects the line from the centre to that corner with the ellipse inscribed in bounds;
		// scale2 is that point's distance from the centre.
		IntersectEllipse(bounds, pathCenter, ep, ref inter);

		double scale1 = Distance(pathCenter, ep);
		double scale2 = Distance(pathCenter, inter);
		double newWidth = pathWidth * (scale1 / scale2);
		double newHeight = pathHeight * (scale1 / scale2);
		Rect fits = new Rect(
			new Point(pathCenter.X - newWidth / 2, pathCenter.Y - newHeight / 2),
			new Size(newWidth, newHeight));

		return fits.Width / bounds.Width + 2;
	}

	/// <summary>
	/// The angle is in degrees, counterclockwise with y pointing up, and lies between -90 and 270:
	/// Atan covers (-90, 90) and a negative x offset adds 180. A point straight above has offx 0,
	/// so -offy/0 is +infinity and the angle is 90.
	/// </summary>
	public static void ToPolar(Point zero, Point destination, ref double angle, ref double distance)
	{
		if (zero == destination)
		{
			angle = 0;
			distance = 0;
			return;
		}

		double offx = destination.X - zero.X;
		double offy = destination.Y - zero.Y;

		distance = Math.Sqrt(Math.Pow(offx, 2) + Math.Pow(offy, 2));
		angle = Math.Atan(-offy / offx) * 180 / Math.PI;
		if (offx < 0) { angle = angle + 180; }
	}

	/// <summary>
	/// Inverse of ToPolar. The sine term is subtracted from y, so 90 degrees lands above center.
	/// Only ret's coordinates are written, through the ref parameter.
	/// </summary>
	public static void FromPolar(Point center, double angle, double distance, ref Point ret)
	{
		if (Math.Abs(distance) < Double.Epsilon)
		{
			ret = center;
			return;
		}
		ret.X = center.X + Math.Cos(angle * Math.PI / 180) * distance;
		ret.Y = center.Y - Math.Sin(angle * Math.PI / 180) * distance;
	}

	/// <summary>
	/// Each line is taken through its two points as y = kx + b, with b = (x1*y2 - x2*y1)/(x1 - x2).
	/// Returns (MinValue, MinValue) when both lines are vertical or when the slopes are equal.
	/// Example: (0,0)-(2,2) and (0,2)-(2,0) give slopes 1 and -1 and intercepts 0 and 2, so the
	/// result is (1,1).
	/// </summary>
	public static Point LineIntersection(Point l0p1, Point l0p2, Point l1p1, Point l1p2)
	{
		Point ret = new Point(double.MinValue, double.MinValue);
		if (l0p1.X == l0p2.X)
		{
			if (l1p1.X == l1p2.X)
				return ret;
		}
		// From here at most one line is vertical. A vertical line fixes x, and y comes from the
		// other line's equation.
		if (l0p1.X == l0p2.X)
		{
			double k1 = (l1p1.Y - l1p2.Y) / (l1p1.X - l1p2.X);
			double b1 = (l1p1.X * l1p2.Y - l1p2.X * l1p1.Y) / (l1p1.X - l1p2.X);
			ret.X = l0p1.X;
			ret.Y = k1 * ret.X + b1;
			return ret;
		}
		if (l1p1.X == l1p2.X)
		{
			double k0 = (l0p1.Y - l0p2.Y) / (l0p1.X - l0p2.X);
			double b0 = (l0p1.X * l0p2.Y - l0p2.X * l0p1.Y) / (l0p1.X - l0p2.X);
			ret.X = l1p1.X;
			ret.Y = k0 * ret.X + b0;
			return ret;
		}
		double x1 = l0p1.X;
		double y1 = l0p1.Y;
		double x2 = l0p2.X;
		double y2 = l0p2.Y;

		double x3 = l1p1.X;
		double y3 = l1p1.Y;
		double x4 = l1p2.X;
		double y4 = l1p2.Y;

		double A1 = (y1 - y2) / (x1 - x2);
		double B1 = (x1 * y2 - x2 * y1) / (x1 - x2);
		double A2 = (y3 - y4) / (x3 - x4);
		double B2 = (x3 * y4 - x4 * y3) / (x3 - x4);
		if (A1 != A2)
		{
			ret.X = (B2 - B1) / (A1 - A2);
			ret.Y = A1 * (B2 - B1) / (A1 - A2) + B1;
		}
		return ret;
	}

	/// <summary>
	/// Find intersect of line with the ellipse bounded by rect
	/// p0,p1: two points for line
	/// </summary>
	public static void IntersectEllipse(Rect rect, Point p0, Point p1, ref Point intersectPoint)
	{
		// Rect normalises the two points into the box they span, whatever their order. A root is
		// accepted when it lies inside that box, which selects the intersection between p0 and p1.
		Rect rcLine = new Rect(p0, p1);
		double x01, y01, x02, y02;
		x01 = p0.X;
		y01 = p0.Y;
		x02 = p1.X;
		y02 = p1.Y;
		if (Math.Abs(x01 - x02) > 0.0001)
		{
			//ellipse
			double ellipseLeft = rect.Left;
			double ellipseRight = rect.Right;
			double ellipseTop = rect.Top;
			double ellipseBottom = rect.Bottom;
			double ellipseCenterX = (ellipseLeft + ellipseRight) / 2;
			double ellipseCenterY = (ellipseTop + ellipseBottom) / 2;

			double ellipseHalfWidth = (ellipseRight - ellipseLeft) / 2;
			double ellipseHalfHeight = (ellipseBottom - ellipseTop) / 2;

			// Substituting y = kx + b into the ellipse equation gives A x² + B x + C = 0. A
			// negative discriminant makes rt NaN.
			double k = (y01 - y02) / (x01 - x02);
			double b = (x01 * y02 - x02 * y01) / (x01 - x02);

			double A = ellipseHalfHeight * ellipseHalfHeight + k * k * ellipseHalfWidth * ellipseHalfWidth;
			double B = 2 * k * (b - ellipseCenterY) * ellipseHalfWidth * ellipseHalfWidth - 2 * ellipseCenterX * ellipseHalfHeight * ellipseHalfHeight;
			double C = ellipseHalfHeight * ellipseHalfHeight * ellipseCenterX * ellipseCenterX + ellipseHalfWidth * ellipseHalfWidth * (b - ellipseCenterY) * (b - ellipseCenterY) - ellipseHalfWidth * ellipseHalfWidth * ellipseHalfHeight * ellipseHalfHeight;
			double X1, X2, Y1, Y2;
			double rt = Math.Sqrt(B * B - 4 * A * C);
			X1 = (double)((-B + rt) / (2 * A));
			X2 = (double)((-B - rt) / (2 * A));
			Y1 = k * X1 + b;
			Y2 = k * X2 + b;

			//two solutions: one is in the line and rectangle, the other just in rectangle
			intersectPoint.X = X1;
			intersectPoint.Y = Y1;
			if (intersectPoint.X >= rcLine.Left && intersectPoint.X <= rcLine.Right && intersectPoint.Y >= rcLine.Top && intersectPoint.Y <= rcLine.Bottom)
			{
				return;
			}
			else
			{
				intersectPoint.X = X2;
				intersectPoint.Y = Y2;
				if (intersectPoint.X >= rcLine.Left && intersectPoint.X <= rcLine.Right && intersectPoint.Y >= rcLine.Top)
				{
					return;
				}
			}
		}
		else//vartical line
		{
			//ellipse
			double ellipseLeft = rect.Left;
			double ellipseRight = rect.Right;
			double ellipseTop = rect.Top;
			double ellipseBottom = rect.Bottom;
			double ellipseCenterX = (ellipseLeft + ellipseRight) / 2;
			double ellipseCenterY = (ellipseTop + ellipseBottom) / 2;

			double ellipseHalfWidth = (ellipseRight - ellipseLeft) / 2;
			double ellipseHalfHeight = (ellipseBottom - ellipseTop) / 2;
			double X1 = x01;
			// A near-vertical line fixes x at p0.X. Y1 is the smaller-y point of the ellipse at
			// that x and Y3 the larger, and they are tried in that order.
			double Y1 = ellipseCenterY - (double)Math.Sqrt((1 - (X1 - ellipseCenterX) * (X1 - ellipseCenterX) / (ellipseHalfWidth * ellipseHalfWidth)) * ellipseHalfHeight * ellipseHalfHeight);
			double Y3 = ellipseCenterY + (double)Math.Sqrt((1 - (X1 - ellipseCenterX) * (X1 - ellipseCenterX) / (ellipseHalfWidth * ellipseHalfWidth)) * ellipseHalfHeight * ellipseHalfHeight);

			intersectPoint.X = X1;
			intersectPoint.Y = Y1;
			if (intersectPoint.X >= rcLine.Left && intersectPoint.X <= rcLine.Right && intersectPoint.Y >= rcLine.Top && intersectPoint.Y <= rcLine.Bottom)
			{
				return;
			}
			else
			{
				intersectPoint.X = X1;
				intersectPoint.Y = Y3;
				if (intersectPoint.X >= rcLine.Left && intersectPoint.X <= rcLine.Right && intersectPoint.Y >= rcLine.Top)
				{
					return;
				}
			}
		}
	}
	/// <summary>
	/// Places marker instances using refPoints, whose entries carry a Point and a Type, and appends
	/// each placement to element.Markers as a GdiMarker. type selects either the mid-point pass or
	/// a single placement at refPoints[0]. The end marker reaches that single placement through the
	/// reversed list DrawMarkers passes.
	/// </summary>
	internal static void DrawMarker(DrawingContext dc, SvgElement element, SvgMarker marker, ArrayList refPoints, string type)
	{
		if (refPoints.Count == 0)
			return;
		bool isCompleted = false;
		// A path whose last point repeats its first counts as closed; the single placement then
		// bisects the closing and opening directions.
		if (((PathDescriptorEntry)refPoints[refPoints.Count - 1]).Point == ((PathDescriptorEntry)refPoints[0]).Point)
		{
			isCompleted = true;
		}
		double factor = 1;
		// For one MarkerUnits value, the marker size is multiplied by the element's pen thickness.
		// Example: width 3 and thickness 2 give 6, and against a 10 by 5 view box that yields
		// scaleX 0.6, scaleY 1.2 and a scale of 0.6.
		if (marker.MarkerUnits == ResourceStrings.GetString(21618))
		{
			factor = element.Pen.Thickness;
		}
		double markerWidth = marker.MarkerWidth * factor;
		double markerHeight = marker.MarkerHeight * factor;
		Rect vbox = marker.ViewBox;
		// An empty view box is replaced by one of the marker's own size, which makes the scale 1.
		if (vbox.IsEmpty) vbox = new Rect(0, 0, markerWidth, markerHeight);

		double scaleX = markerWidth / vbox.Width;
		double scaleY = markerHeight / vbox.Height;
		// The smaller of the two scales is used for both axes, so the marker keeps its aspect
		// ratio and fits inside its size.
		double scale = Math.Min(scaleX, scaleY);

		Point preMidPoint = new Point(Double.NaN, Double.NaN);

		if (type == ResourceStrings.GetString(21795))
		{
			{
				// Only interior entries with Type 1 get a mid marker; the first and last entries
				// are never visited.
				for (int i = 1; i < refPoints.Count - 1; i++)
				{
					if (((PathDescriptorEntry)refPoints[i]).Type == 1)
					{
						PathGeometry path = marker.Path.Clone();
						Matrix matrix = new Matrix();
						Point p = ((PathDescriptorEntry)refPoints[i]).Point;
						if (p == preMidPoint)//skip when overlap with last one
							continue;

						Point next, pre;
						// When a neighbour equals p, the entry beyond it is used if the index
						// allows, so a repeated vertex still yields a direction.
						if (((PathDescriptorEntry)refPoints[i + 1]).Point != p || i + 2 >= refPoints.Count)
							next = ((PathDescriptorEntry)refPoints[i + 1]).Point;
						else
							next = ((PathDescriptorEntry)refPoints[i + 2]).Point;
						if (((PathDescriptorEntry)refPoints[i - 1]).Point != p || i < 2)
							pre = ((PathDescriptorEntry)refPoints[i - 1]).Point;
						else
							pre = ((PathDescriptorEntry)refPoints[i - 2]).Point;

						// Prepending means the steps apply to marker coordinates in reverse order:
						// shift by -RefX,-RefY, rotate, scale, then move to p. The reference point
						// therefore lands on the vertex.
						matrix.TranslatePrepend(p.X, p.Y);
						matrix.ScalePrepend(scale, scale);
						double deg = 0;
						if (marker.Orient == ResourceStrings.GetString(21799))
						{
							double nextDeg = PathGeometryHelper.AngleDegrees(p, next);
							double preDeg = PathGeometryHelper.AngleDegrees(pre, p);
							// Bisects the incoming and outgoing directions; across the ±180
							// boundary the average is turned half a turn, so 170 and -170 give 180.
							deg = (nextDeg + preDeg) / 2;
							if (Math.Abs(nextDeg - preDeg) > 180) deg += 180;
						}
						else
							deg = SvgHelper.GetOrient(marker.Orient);

						matrix.RotatePrepend(deg);
						matrix.TranslatePrepend(-marker.RefX, -marker.RefY);

						path.Transform = new MatrixTransform(matrix);
						Pen pen = marker.Pen.Clone();
						// The pen is cloned before being adjusted for the placement matrix, so the
						// adjustment goes to the copy.
						SvgTransformHandler.ResolvePenWithMatrix(matrix, pen);
						GdiMarker gm = new GdiMarker(marker, path.Clone(), pen, marker.Brush, matrix);
						element.Markers.Add(gm);

						preMidPoint = p;
					}
				}
			}
		}
		else
		{
			PathGeometry path = marker.Path.Clone();
			Matrix matrix = new Matrix();
			Point start = ((PathDescriptorEntry)refPoints[0]).Point;
			Point next;
			Point end = new Point(Double.NaN, Double.NaN);

			// A repeated start point looks one entry further ahead for the direction, where there
			// is one.
			if (refPoints.Count > 1 && ((PathDescriptorEntry)refPoints[1]).Point != start)
				next = ((PathDescriptorEntry)refPoints[1]).Point;
			else
				next = ((PathDescriptorEntry)refPoints[Math.Min(2, refPoints.Count - 1)]).Point;

			matrix.TranslatePrepend(start.X, start.Y);
			matrix.ScalePrepend(scale, scale);

			// On a closed path the last entry equals start, so end is taken from the entry before
			// it (index 0 for a one-entry list).
			if (isCompleted)
			{
				if (((PathDescriptorEntry)refPoints[refPoints.Count - 1]).Point != start)
					end = ((PathDescriptorEntry)refPoints[refPoints.Count - 1]).Point;
				else
					end = ((PathDescriptorEntry)refPoints[Math.Max(refPoints.Count - 2, 0)]).Point;
			}
			double deg = 0;
			if (marker.Orient == ResourceStrings.GetString(21799))
			{
				// With no end point, the angle follows the first segment in one of its two senses,
				// chosen by type. For the reversed list DrawMarkers passes with the end marker,
				// next→start runs along the path into its final point.
				if (GeometryHelper.IsNaNPoint(end))
				{
					if (type == ResourceStrings.GetString(21805))
						deg = PathGeometryHelper.AngleDegrees(start, next);
					else
						deg = PathGeometryHelper.AngleDegrees(next, start);
				}
				else
				{
					double outDeg = PathGeometryHelper.AngleDegrees(start, next);
					double inDeg = PathGeometryHelper.AngleDegrees(end, start);
					deg = (outDeg + inDeg) / 2;
					if (Math.Abs(outDeg - inDeg) > 180) deg += 180;
				}
			}
			else
				deg = SvgHelper.GetOrient(marker.Orient);

			matrix.RotatePrepend(deg);
			matrix.TranslatePrepend(-marker.RefX, -marker.RefY);

			// The marker path keeps its existing transform. The element's matrix applies first,
			// then the placement matrix, then the path's own transform.
			Matrix trans = path.Transform.Value;
			trans.Prepend(matrix);
			trans.Prepend(SvgTransformHandler.ComputeMatrix(element, true, false));
			path.Transform = new MatrixTransform(trans);

			Pen pen = marker.Pen.Clone();
			SvgTransformHandler.ResolvePenWithMatrix(matrix, pen);
			GdiMarker gm = new GdiMarker(marker, path.Clone(), pen, marker.Brush, matrix);
			element.Markers.Add(gm);
		}
	}
	/// <summary>
	/// Each position uses its specific marker when set and otherwise falls back to element.Marker.
	/// refPoints is the element's own PathDescriptor list, so when an end marker exists, the
	/// Reverse leaves that list reversed after this returns.
	/// </summary>
	internal static void DrawMarkers(DrawingContext dc, SvgElement element)
	{
		SvgMarker startMarker = null;
		SvgMarker midMarker = null;
		SvgMarker endMarker = null;
		ArrayList refPoints = element.PathDescriptor;
		if (element.MarkerStart != null)
			startMarker = element.MarkerStart;
		else if (element.Marker != null)
			startMarker = element.Marker;
		if (element.MarkerEnd != null)
			endMarker = element.MarkerEnd;
		else if (element.Marker != null)
			endMarker = element.Marker;
		if (element.MarkerMid != null)
			midMarker = element.MarkerMid;
		else if (element.Marker != null)
			midMarker = element.Marker;

		if (startMarker != null)
			DrawMarker(dc, element, startMarker, refPoints, ResourceStrings.GetString(21841));//the sequence of start, middle, and end is too important. 
		//middleMaker
		if (midMarker != null)
			DrawMarker(dc, element, midMarker, refPoints, ResourceStrings.GetString(21929));
		//EndMarker
		if (endMarker != null)
		{
			//first should revert item 
			refPoints.Reverse();
			DrawMarker(dc, element, endMarker, refPoints, ResourceStrings.GetString(21909));
		}
	}
}
