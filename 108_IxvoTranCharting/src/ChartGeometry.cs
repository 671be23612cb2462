using IxvoTran.Charting;
using IxvoTran.Drawing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using IxvoTran.Scripting;

internal static class ChartGeometry
{
	/// <summary>
	/// Returns the axis-aligned box around the rotated rectangle, not the rotated shape. For
	/// example, a 10x20 rectangle rotated 90 degrees gives a 20x10 box.
	/// </summary>
	public static RectangleF RotateRectangleBounds(RectangleF r, PointF center, float angleInDegrees)
	{

		// Early-exit optimization, 0 degree angle is an edge-case that will not change bounds

		if (angleInDegrees == 0)
		{
			return r;
		}

		GraphicsPath rr = CreateRotatedPath(r, center, angleInDegrees);

		return rr.GetBounds();

	}


	/// <summary>
	/// Rotates about the rectangle's own corner at the origin. Only the size of the result is used,
	/// so the box's position does not matter here.
	/// </summary>
	internal static SizeF RotateSize(SizeF s, double angleInDegrees)
	{

		PointF p = new PointF(0, 0);

		RectangleF r = new RectangleF(p, s);

		return RotateRectangleBounds(r, p, (float)angleInDegrees).Size;

	}

	// Get left edge center
	internal static PointF GetLeftMiddle(this RectangleF rect)
	{
		return new PointF(rect.X, rect.Y + rect.Height / 2.0f);
	}

	// Get right edge center
	internal static PointF GetRightMiddle(this RectangleF rect)
	{
		return new PointF(rect.Right, rect.Y + rect.Height / 2.0f);
	}

	// Get center
	internal static PointF GetCenter(this RectangleF rect)
	{
		return new PointF(rect.X + rect.Width / 2.0f, rect.Y + rect.Height / 2.0f);
	}

	internal static GraphicsPath CreateRotatedPath(RectangleF rect, PointF center, double angleInDegrees)
	{
#if XAMARIN
		GraphicsPath boundingPath = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
		GraphicsPath boundingPath = new GraphicsPath();
#endif

		boundingPath.AddRectangle(rect);

#if XAMARIN
		Matrix rotator = IxvoTran.Drawing.GraphicsFactory.CreateMatrix();
#else
		Matrix rotator = new Matrix();
#endif
		// The angle is in degrees and is cast to float for Matrix.
		rotator.RotateAt((float)angleInDegrees, center);
		boundingPath.Transform(rotator);

		return boundingPath;
	}

	/// <summary>
	/// Sorts in place by halving the gap (n/2, n/4 ... 1). The returned array is the same instance
	/// that was passed in.
	/// </summary>
	public static int[] ShellSortInts(ref int[] array)
	{
		int n = array.Length;
		for (int gap = n / 2; gap > 0; gap /= 2)
		{
			for (int i = gap; i < n; i++)
			{
				int temp = array[i];
				int j;
				for (j = i; j >= gap && array[j - gap] > temp; j -= gap)
				{
					array[j] = array[j - gap];
				}
				array[j] = temp;
			}
		}
		return array;
	}

	/// <summary>
	/// Same in-place gap sort, ordered by X only. Points with equal X may change their relative
	/// order.
	/// </summary>
	public static List<PointF> ShellSortPointsByX(ref List<PointF> array)
	{
		int n = array.Count;
		for (int gap = n / 2; gap > 0; gap /= 2)
		{
			for (int i = gap; i < n; i++)
			{
				PointF temp = array[i];
				int j = i;
				while (j >= gap && array[j - gap].X > temp.X)
				{
					array[j] = array[j - gap];
					j -= gap;
				}
				array[j] = temp;
			}
		}
		return array;
	}


	/// <summary>
	/// With screen Y pointing down, a positive angle moves clockwise from +X.
	/// </summary>
	public static PointF PointOnCircle(PointF Ellipse_livePointCenter, float width, float angleInDegrees)
	{
		float angleInRadians = (float)(angleInDegrees * (Math.PI / 180));

		float x = (float)(Ellipse_livePointCenter.X + width * Math.Cos(angleInRadians));
		float y = (float)(Ellipse_livePointCenter.Y + width * Math.Sin(angleInRadians));

		return new PointF(x, y);
	}

	public static RectangleF GetLabelBounds(float ArrorwWidth, float ArrowHeight, float startAngle, float sweepAngle, float relativeWith)
	{
		PointF pointOnEllipse = new PointF(relativeWith, relativeWith);

		PointF startPoint = PointOnCircle(pointOnEllipse, relativeWith, startAngle);
		PointF sweepPoint = PointOnCircle(pointOnEllipse, relativeWith, sweepAngle);
		RectangleF startRect = new RectangleF(startPoint.X - ArrorwWidth, startPoint.Y, startPoint.X, startPoint.Y + 10);
		RectangleF sweepRect = new RectangleF(sweepPoint.X, sweepPoint.Y, sweepPoint.X + ArrowHeight, sweepPoint.Y + 10);


		RectangleF boundsRect = new RectangleF(0, 0, 2 * relativeWith, 2 * relativeWith);

		boundsRect = RectangleF.Union(boundsRect, startRect);
		boundsRect = RectangleF.Union(boundsRect, sweepRect);
		// Only the size of the union is kept; the origin is reset to 0,0.
		return new RectangleF(0, 0, boundsRect.Width, boundsRect.Height);

	}


	public static bool IsPointInSector(PointF point, RectangleF rectangle, float startAngle, float sweepAngle)
	{
		PointF center = new PointF(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
		// The radius is Width/2, so the test treats the rectangle as a circle.
		if (IxvoTran.Utilities.Distance(point, center) > rectangle.Width / 2)
		{
			return false;
		}
		double angle = ToDegrees(Math.Atan2(point.Y - center.Y, point.X - center.X));

		// Atan2 gives (-180,180]; this maps it to [0,360) before the range check.
		if (angle < 0)
		{
			angle = angle + 360;
		}

		return (angle >= startAngle && angle <= startAngle + sweepAngle);
	}



	public static bool IsPointInPolygon(PointF point, List<PointF> Points)
	{
		bool result = false;
		var arr = Points.ToArray();
		int j = arr.Length - 1;
		for (int i = 0; i < arr.Length; i++)
		{
			// This is an even-odd ray cast toward -X. The division only runs when the edge
			// straddles point.Y, so the two Y values differ.
			if ((((arr[i].Y < point.Y) && (arr[j].Y >= point.Y)) || (arr[j].Y < point.Y && arr[i].Y >= point.Y)) && (arr[i].X + ((point.Y - arr[i].Y) / (arr[j].Y - arr[i].Y) * (arr[j].X - arr[i].X)) < point.X))
				result = !result;

			// j trails i, so the first pass tests the closing edge from the last point to the
			// first.
			j = i;
		}
		return result;
	}

	internal static double ToRadians(double x)
	{
		return (Math.PI * x / 180.0);
	}

	internal static double ToDegrees(double x)
	{
		return (180.0 * x / Math.PI);
	}

	internal static PointF RotatePoint(PointF point, PointF centerPoint, double rotationAngle)
	{
		double radAngle = rotationAngle * (Math.PI / 180);
		double cos = Math.Cos(radAngle);
		double sin = Math.Sin(radAngle);

		return new PointF()
		{
			X = (float)((cos * (point.X - centerPoint.X)) - (sin * (point.Y - centerPoint.Y)) + centerPoint.X),
			Y = (float)((sin * (point.X - centerPoint.X)) + (cos * (point.Y - centerPoint.Y)) + centerPoint.Y)
		};
	}

	internal static RectangleF GetPointsBounds(List<PointF> points)
	{
		// An empty list gives an empty rectangle at the origin.
		if (points.Count == 0)
			return new RectangleF(0, 0, 0, 0);
		else
		{
#if XAMARIN
			GraphicsPath gPath = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
			GraphicsPath gPath = new GraphicsPath();
#endif
			gPath.AddLines(points.ToArray());
			RectangleF bRect = gPath.GetBounds();
			gPath.Dispose();

			return bRect;
		}
	}

	internal static IxvoTran.Drawing.Brush ScaleBrushOpacity(IxvoTran.Drawing.Brush brush, double alpha)
	{
		// Only alpha is scaled. For example, A=200 with alpha 0.5 gives 100. Any other brush type
		// yields null.
		if (brush is IxvoTran.Drawing.SolidBrush)
		{
			IxvoTran.Drawing.SolidBrush solid = (IxvoTran.Drawing.SolidBrush)brush;
#if XAMARIN
			return new IxvoTran.Drawing.SolidBrush(solid.Color.MultiplyAlpha(alpha));
#endif
			return new IxvoTran.Drawing.SolidBrush(Color.FromArgb(
				(int)(solid.Color.A * alpha),
				(int)(solid.Color.R),
				(int)(solid.Color.G),
				(int)(solid.Color.B)));
		}
#if MAUI || XAMARIN
		else if (brush is IxvoTran.Drawing.LinearGradientBrush)
		{
			// The brush is cloned so that the caller's brush keeps its colors.
			IxvoTran.Drawing.LinearGradientBrush lgb = (IxvoTran.Drawing.LinearGradientBrush)brush.Clone();
			lgb.Colors = lgb.Colors.Select(c => c.WithAlpha((float)(c.Alpha * alpha))).ToArray();
			return lgb;
		}
		else if (brush is IxvoTran.Drawing.PathGradientBrush)
		{
			IxvoTran.Drawing.PathGradientBrush pgb = (IxvoTran.Drawing.PathGradientBrush)brush.Clone();
			pgb.Colors = pgb.Colors.Select(c => c.WithAlpha((float)(c.Alpha * alpha))).ToArray();
			return pgb;
		}
#else
		else if (brush is IxvoTran.Drawing.LinearGradientBrush)
		{
			// The brush is cloned so that the caller's brush keeps its colors.
			IxvoTran.Drawing.LinearGradientBrush lgb = (IxvoTran.Drawing.LinearGradientBrush)brush.Clone();

			Color[] colors = lgb.LinearColors;
			for (int i = 0; i < colors.Length; i++)
				colors[i] = Color.FromArgb(
					(int)(colors[i].A * alpha),
					(int)(colors[i].R),
					(int)(colors[i].G),
					(int)(colors[i].B));

			return lgb;
		}
		else if (brush is IxvoTran.Drawing.PathGradientBrush)
		{
			IxvoTran.Drawing.PathGradientBrush pgb = (IxvoTran.Drawing.PathGradientBrush)brush.Clone();

			pgb.CenterColor = Color.FromArgb(
				(int)(pgb.CenterColor.A * alpha),
				(int)(pgb.CenterColor.R),
				(int)(pgb.CenterColor.G),
				(int)(pgb.CenterColor.B));

			pgb.SurroundingColor = Color.FromArgb(
				(int)(pgb.SurroundingColor.A * alpha),
				(int)(pgb.SurroundingColor.R),
				(int)(pgb.SurroundingColor.G),
				(int)(pgb.SurroundingColor.B));

			return pgb;
		}
#endif

		return null;
	}

	internal static PointF[] GetScatterMarkerPoints(PointF point, ScatterType scatterType, double size)
	{
		var sizeF = (float)size;
		if (scatterType == ScatterType.Diamond)
			return new PointF[] 
				{
					new PointF(point.X, point.Y - sizeF/2),
					new PointF(point.X - sizeF/2, point.Y),
					new PointF(point.X, point.Y + sizeF/2),
					new PointF(point.X + sizeF/2, point.Y),
				};

		else
			return new PointF[] 
			{
				new PointF(point.X, point.Y - sizeF/2),
				new PointF(point.X + sizeF/2, point.Y + sizeF/2),
				new PointF(point.X - sizeF/2, point.Y + sizeF/2)
			};
	}

	public static GraphicsPath CreateRoundedRectPath(double x,
		double y,
		double width,
		double height,
		double topleft,
		double topRight,
		double bottomRight,
		double bottomLeft)
	{
#if XAMARIN
		GraphicsPath path = IxvoTran.Drawing.GraphicsFactory.CreatePath();
#else
		GraphicsPath path = new GraphicsPath();
#endif

		try
		{
			// Radii are used as the size of each arc's bounding box. A straight edge is skipped
			// when the two corners on that side already span it.
			if (topleft + topRight < width)
				path.AddLine(
					(float)(x + topleft),
					(float)y,
					(float)(x + width - topRight),
					(float)y);

			// A zero radius skips the arc, leaving a square corner.
			if (topRight > 0)
				path.AddArc(
					(float)(x + width - topRight),
					(float)y,
					(float)topRight,
					(float)topRight,
					270, 90);

			if (topRight + bottomRight < height)
				path.AddLine(
					(float)(x + width),
					(float)(y + topRight),
					(float)(x + width),
					(float)(y + height - bottomRight));

			if (bottomRight > 0)
				path.AddArc(
					(float)(x + width - bottomRight),
					(float)(y + height - bottomRight),
					(float)bottomRight,
					(float)bottomRight,
					0, 90);

			if (bottomRight + bottomLeft < width)
				path.AddLine(
					(float)(x + width - bottomRight),
					(float)(y + height),
					(float)(x + bottomLeft),
					(float)(y + height));

			if (bottomLeft > 0)
				path.AddArc(
					(float)x,
					(float)(y + height - bottomLeft),
					(float)bottomLeft,
					(float)bottomLeft,
					90, 90);

			if (topleft + bottomLeft < height)
				path.AddLine(
					(float)x,
					(float)(y + height - bottomLeft),
					(float)x,
					(float)(y + topleft));

			if (topleft > 0)
				path.AddArc(
					(float)x,
					(float)y,
					(float)topleft,
					(float)topleft,
					180, 90);

			path.CloseFigure();
		}
		catch (Exception)
		{
			// If building the path throws, the shape falls back to a plain rectangle.
			path.AddRectangle(new RectangleF(
				(float)x, (float)y,
				(float)width, (float)height));
		}

		return path;
	}

	public static string FormatDateTime(double dateTimeValue, DateTimeFormat dateTimeFormat, string customDateTimeFormat, string dateTimePrefix, string dateTimeSufix)
	{
		SortedList SortedFormats = new SortedList(9);

		SortedFormats.Add(@"d", DateTimeFormat.ShortDate);
		SortedFormats.Add(@"D", DateTimeFormat.LongDate);
		SortedFormats.Add(@"t", DateTimeFormat.ShortTime);
		SortedFormats.Add(@"T", DateTimeFormat.LongTime);
		SortedFormats.Add(@"m", DateTimeFormat.MonthDateTime);
		SortedFormats.Add(@"y", DateTimeFormat.YearDateTime);
		SortedFormats.Add(@"f", DateTimeFormat.FullDateTime);
		SortedFormats.Add(@"", DateTimeFormat.CustomDateTime);

		string returnValue = "";

		string newFormat = customDateTimeFormat;
		// The value is read as DateTime ticks.
		DateTime dateTime = new DateTime((long)dateTimeValue);


		switch (dateTimeFormat)
		{
			case DateTimeFormat.CustomDateTime:
				break;
			case DateTimeFormat.None:
				break;
			default:
				// Predefined formats map back to their one-letter standard format string by value
				// lookup.
				int keyIndex = SortedFormats.IndexOfValue(dateTimeFormat);
				newFormat = SortedFormats.GetKey(keyIndex).ToString();
				break;
		}
		returnValue = dateTime.ToString(newFormat);

		int prefixlength = dateTimePrefix.Length;
		if (prefixlength > 0)
		{
			// A non-empty prefix or suffix is joined to the date with a single space.
			returnValue = returnValue.Insert(0, @" ");
			returnValue = returnValue.Insert(0, dateTimePrefix);
		}

		int sufixlength = dateTimeSufix.Length;
		if (sufixlength > 0)
		{
			returnValue = returnValue.Insert(returnValue.Length, @" ");
			returnValue = returnValue.Insert(returnValue.Length, dateTimeSufix);
		}

		return returnValue;
	}
}
