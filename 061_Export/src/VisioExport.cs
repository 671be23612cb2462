using System;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Windows;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Geometry2D;
using Color = System.Windows.Media.Color;
using Convert = IxvoTran.Geometry2D.Convert;

internal class NativeMethods
{
	/// <summary>
	/// SetLastError lets callers read the Win32 error through Marshal.GetLastWin32Error after a
	/// failed call.
	/// </summary>
	[DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
	internal static extern int GetDeviceCaps(IntPtr hd, int index);
	// import api functions to get device context
	[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
	internal static extern IntPtr GetActiveWindow();
	[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
	internal static extern IntPtr GetDC(IntPtr hwnd);
	/// <summary>
	/// Every DC taken with GetDC must be handed back through ReleaseDC with the same window handle.
	/// </summary>
	[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
	internal static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
}

/// <summary>
/// Provides auxiliary methods that are used for exporting in Visio formats.
/// </summary>
internal class LinkLabelLayout
{
	private readonly LinkShape linkshape;
	private readonly PointCollection points;
	private readonly int segments;

	/// <summary>
	/// Creates a new instance to be initialized with <see cref="LinkShape"/> and points.
	/// </summary>
	/// <param name="linkShape">Link shape of the link.</param>
	/// <param name="pointsOfTheLink">Set of points that the link contains.</param>
	/// <param name="segmentsOfTheLink">Segments of the link.</param>
	public LinkLabelLayout(LinkShape linkShape, PointCollection pointsOfTheLink, int segmentsOfTheLink)
	{
		// The points are cloned so that later changes to the caller's collection do not alter the
		// segment measurements.
		this.points = pointsOfTheLink.Clone();
		this.linkshape = linkShape;
		this.segments = segmentsOfTheLink;
	}

	/// <summary>
	/// Calculates the position of the label of the link in the Visio chart.
	/// </summary>
	/// <param name="diagram">Diagram that we export.</param>
	/// <param name="link">Link that contains the lable.</param>
	/// <param name="style">Style of the text.</param>
	/// <param name="pointsOfTheLink">Set of points that the link contains.</param>
	/// <param name="color">Color of the text.</param>
	/// <param name="segments">Number of the segments of the link</param>
	/// <param name="content">Text of the label.</param>
	/// <param name="textStyle">The Visio attributes of the text.</param>
	/// <param name="linkBox">Original label position in the diagram.</param>
	/// <param name="angle">Calculated angle of the text.</param>
	/// <returns>Returns label position in Visio.</returns>
	public static Rect GetLabelBounds(Diagram diagram, LinkShape link, LinkTextStyle style, PointCollection pointsOfTheLink, Color color, int segments, string content, ITextAttributes textStyle, Rect linkBox, ref double angle)
	{
		double centerX = 0.0;
		double centerY = 0.0;
		angle = 0.0;
		Size contentSize = diagram.MeasureString(content, textStyle, 0);

		if (style == LinkTextStyle.Rotate)
		{
			int firstPoint, step, w;
			double c, maxCurrSegLen;

			firstPoint = pointsOfTheLink.Count / 2 - 1;
			step = 1;
			w = firstPoint;
			c = 0.0;
			maxCurrSegLen = 0.0;

			if (link == LinkShape.Bezier)
			{
				// For Bezier links the midpoint index is turned into a curve index, because each
				// curve takes three points after the shared start point.
				firstPoint = (firstPoint + 1) / 4;
				if (segments % 2 == 1)
				{
					Point center = Utilities.GetBezierPt(pointsOfTheLink, firstPoint, 0.5);
					centerX = center.X;
					centerY = center.Y;
				}
				else
				{
					// With an even number of curves, the label sits on the end point that two
					// middle curves share. The angle is then taken from 0.95 of one curve to 0.05
					// of the next.
					Point center = pointsOfTheLink[(firstPoint + 1) * 3];
					centerX = center.X;
					centerY = center.Y;
				}
			}
			else if (link == LinkShape.Cascading || (link == LinkShape.Polyline && segments % 2 == 1))
			{
				// Searches outward from the middle for the longest segment. It stops once a
				// segment is at least as long as the caption, or once the index leaves the point
				// range. The longest segment seen is kept in w.
				do
				{
					Convert.CartesianToPolar(pointsOfTheLink[firstPoint], pointsOfTheLink[firstPoint + 1], ref angle, ref c);
					if (c > maxCurrSegLen)
					{
						maxCurrSegLen = c;
						w = firstPoint;
					}

					firstPoint += step;
					// Alternates the search outward from the middle segment: the step runs 1, -2,
					// 3, -4, so the indices visited are m, m+1, m-1, m+2, m-2 and so on.
					step = -Math.Sign(step) * (Math.Abs(step) + 1);
				}
				while ((firstPoint >= 0) && (firstPoint < pointsOfTheLink.Count - 1) && contentSize.Width > c);

				firstPoint = w;

				centerX = (pointsOfTheLink[firstPoint].X + pointsOfTheLink[firstPoint + 1].X) / 2;
				centerY = (pointsOfTheLink[firstPoint].Y + pointsOfTheLink[firstPoint + 1].Y) / 2;
			}
			else
			{
				// The even-segment polyline case anchors the label on the middle vertex. The angle
				// is then the mean of the directions of the two segments that meet there.
				firstPoint++;
				centerX = pointsOfTheLink[firstPoint].X;
				centerY = pointsOfTheLink[firstPoint].Y;
			}

			if (link == LinkShape.Bezier)
			{
				if (segments % 2 == 1)
				{
					Point before = Utilities.GetBezierPt(pointsOfTheLink, firstPoint, 0.45f);
					Point after = Utilities.GetBezierPt(pointsOfTheLink, firstPoint, 0.55f);
					Convert.CartesianToPolar(before, after, ref angle, ref c);
				}
				else
				{
					Point before = Utilities.GetBezierPt(pointsOfTheLink, firstPoint, 0.95f);
					Point after = Utilities.GetBezierPt(pointsOfTheLink, firstPoint + 1, 0.05f);
					Convert.CartesianToPolar(before, after, ref angle, ref c);
				}
			}
			else if (link == LinkShape.Cascading || (link == LinkShape.Polyline && segments % 2 == 1))
			{
				Convert.CartesianToPolar(pointsOfTheLink[firstPoint], pointsOfTheLink[firstPoint + 1], ref angle, ref c);
			}
			else
			{
				double angel1 = 0.0;
				double angel2 = 0.0;
				Convert.CartesianToPolar(pointsOfTheLink[firstPoint - 1], pointsOfTheLink[firstPoint], ref angle, ref c);
				Convert.CartesianToPolar(pointsOfTheLink[firstPoint], pointsOfTheLink[firstPoint + 1], ref angel2, ref angel1);
				angle = (angle + angel2) / 2;
			}

			// Mirrors the polar angle and then folds angles between 90 and 270 degrees back by
			// 180, so the caption never reads upside down. For example, 200 becomes 20.
			angle = 180 - angle;
			if (angle > 90 && angle < 270)
			{
				angle = angle - 180;
			}
		}
		else if (style == LinkTextStyle.Center)
		{
			// set center X and Y
			if ((pointsOfTheLink.Count % 2) == 1)
			{
				centerX = pointsOfTheLink[pointsOfTheLink.Count / 2].X;
				centerY = pointsOfTheLink[pointsOfTheLink.Count / 2].Y;
			}
			else
			{
				// An even point count has no single middle point, so the two middle points are
				// averaged.
				centerX = pointsOfTheLink[pointsOfTheLink.Count / 2 - 1].X + pointsOfTheLink[pointsOfTheLink.Count / 2].X;
				centerY = pointsOfTheLink[pointsOfTheLink.Count / 2 - 1].Y + pointsOfTheLink[pointsOfTheLink.Count / 2].Y;
				centerX /= 2;
				centerY /= 2;
			}
		}
		else if (style == LinkTextStyle.Follow)
		{
			// This size is computed and then dropped; only contentSize affects the result below.
			Size size = diagram.MeasureString(content, textStyle, 0);
			size.Width += GetUnitFactor(diagram.MeasureUnit);
			size.Height += GetUnitFactor(diagram.MeasureUnit);
		}

		// The rect is centred on the anchor. It is then shifted left by half the text height and
		// up by a quarter of it. For example, with height 8 it moves 4 left and 2 up.
		Rect bound = new Rect(centerX - contentSize.Width * 0.5, centerY - contentSize.Height * 0.5, contentSize.Width, contentSize.Height);
		bound.X -= contentSize.Height * 0.5;
		bound.Y -= contentSize.Height * 0.25;

		return bound;
	}

        /// <summary>
        /// Calculates the length of selected segment.
        /// </summary>
        /// <param name="segmentIndex">Index of the segment which length is calculated.</param>
        /// <returns>Returns the length of the segment.</returns>
        public double GetSegmentLength(int segmentIndex)
        {
            switch (this.linkshape)
            {
                case LinkShape.Bezier:
                    {
                        // Each Bezier segment uses four points, with the end point shared with the
                        // next segment. Segment i therefore starts at index 3*i.
                        int bezPt = segmentIndex * 3;
                        double x0 = points[bezPt].X;
                        double y0 = points[bezPt++].Y;
                        double x1 = points[bezPt].X;
                        double y1 = points[bezPt++].Y;
                        double x2 = points[bezPt].X;
                        double y2 = points[bezPt++].Y;
                        double x3 = points[bezPt].X;
                        double y3 = points[bezPt].Y;
                        // The curve length is approximated by summing the chord lengths of the
                        // flattened polyline from ApproxBezier.
                        PointCollection pts = new PointCollection(Utilities.ApproxBezier(
                            new Point[] { new Point(x0, y0), new Point(x1, y1),
                                     new Point(x2, y2), new Point(x3, y3) }, 0, 30));

                        double length = 0;
                        for (int i = 0; i < pts.Count - 1; i++)
                        {
                            double dx = pts[i].X - pts[i + 1].X;
                            double dy = pts[i].Y - pts[i + 1].Y;
                            length += Math.Sqrt(dx * dx + dy * dy);
                        }
                        // The result is narrowed to float precision before it is returned as a
                        // double.
                        return (float)length;
                    }
                case LinkShape.Polyline:
                case LinkShape.Cascading:
                    return Utilities.Distance(points[segmentIndex], points[segmentIndex + 1]);
            }
            // Link shapes other than Bezier, Polyline and Cascading report zero length.
            return 0.0;
        }

        /// <summary>
        /// Calculates the index of the segment with the longest length.
        /// </summary>
        /// <returns></returns>
        public int GetLongestSegmentIndex()
        {
            int longest = 0;
            double length = 0f;

            // Ties keep the earlier index, and index 0 is returned when every length is zero or
            // segments is not positive.
            for (int i = 0; i < this.segments; i++)
            {
                double temp = GetSegmentLength(i);
                if (temp > length)
                {
                    length = temp;
                    longest = i;
                }
            }

            return longest;
        }
        
        /// <summary>
        /// Gets the center point of the selected segment.
        /// </summary>
        /// <param name="segmentIndex">Index of the segment for which to calculate the center.</param>
        /// <returns>Returns the Point of the center of the selected segment.</returns>
        public Point GetSegmentMidpoint(int segmentIndex)
        {
            if (linkshape == LinkShape.Bezier)
            {
                int bezPt = segmentIndex * 3;

                double x0 = points[bezPt].X;
                double y0 = points[bezPt++].Y;
                double x1 = points[bezPt].X;
                double y1 = points[bezPt++].Y;
                double x2 = points[bezPt].X;
                double y2 = points[bezPt++].Y;
                double x3 = points[bezPt].X;
                double y3 = points[bezPt].Y;

                // This is the cubic Bezier point at t = 0.5, with weights 1/8, 3/8, 3/8 and 1/8.
                // For example, x values 0, 0, 8 and 8 give 4.
                double x = 1 / 8.0 * x0 + 3 / 8.0 * x1 + 3 / 8.0 * x2 + 1 / 8.0 * x3;
                double y = 1 / 8.0 * y0 + 3 / 8.0 * y1 + 3 / 8.0 * y2 + 1 / 8.0 * y3;

                return new Point((float)x, (float)y);
            }
            else
            {
                return new Point((points[segmentIndex].X + points[segmentIndex + 1].X) / 2, (points[segmentIndex].Y + points[segmentIndex + 1].Y) / 2);
            }
        }

        /// <summary>
        /// Converts IxvoTran measure unit to a double value.
        /// </summary>
        /// <param name="mu">The measure unit.</param>
        /// <returns>Returns measure unit as double.</returns>
        public static double GetUnitFactor(GraphicsUnit mu)
        {
            // These factors are what GetLabelBounds adds to the label size. Units not listed fall
            // back to 1.
            if (mu == GraphicsUnit.Millimeter)
            {
                return 1;
            }
            else if (mu == GraphicsUnit.Inch)
            {
                return 1 / 12f;
            }
            else if (mu == GraphicsUnit.Point)
            {
                return 6;
            }
            else if (mu == GraphicsUnit.Pixel)
            {
                return 3;
            }
            else if (mu == GraphicsUnit.WpfPoint)
            {
                return 8;
            }

            return 1;
        }
}

/// <summary>
/// Holds a labelled value with an id and a unit. It is immutable after construction.
/// </summary>
internal class MeasurementLabel
{
	public readonly int Id;
	public readonly double Value;
	public readonly string Title = string.Empty;
	public readonly string Unit = string.Empty;

	public MeasurementLabel(int id, string title, double value, string unit)
	{
		Id = id;
		Title = title;
		Unit = unit;
		Value = value;
	}

	public static explicit operator string(MeasurementLabel label)
	{
		// A fresh culture is built from the current LCID so that its NumberFormat can be changed;
		// the shared current-culture instance is not touched.
		NumberFormatInfo formatInfo = new CultureInfo(CultureInfo.CurrentCulture.LCID).NumberFormat;
		formatInfo.NumberDecimalSeparator = Algorithm.hh(0x3a92);
		// An empty group separator keeps large values from being split into digit groups.
		formatInfo.NumberGroupSeparator = "";

		// The format arguments are passed in the order Title, Id, Unit, Value.
		return string.Format(formatInfo, Algorithm.hh(0x3a82), new object[] { label.Title, label.Id, label.Unit, label.Value });
	}
}
