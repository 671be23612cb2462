/*
 * Works out where a link's text label goes. The static GetLinkTextBounds picks an anchor point
 * from the link's points, based on the shape and text style; for Rotate it also returns an angle
 * through the ref parameter. It then returns a rectangle of the measured text size around that
 * point, shifted left and up. An instance keeps a clone of the points, the shape and a segment
 * count, and answers per-segment questions: length, midpoint and the index of the longest segment.
 * Bezier segment i uses the four points 3i to 3i+3.
 */
using System;
using System.Drawing;
using IxvoTran.Diagramming;
using Convert = IxvoTran.Geometry.Geometry2D.Convert;
using Utilities = IxvoTran.Utilities;

class LinkTextLayout
{
	public LinkTextLayout(LinkShape shape, PointCollection points, int segs)
	{
		_points = points.Clone();
		_shape = shape;
		_segments = segs;
	}

	public static RectangleF GetLinkTextBounds(
		Diagram diagram, Graphics gr, LinkShape shape,
		LinkTextStyle textStyle, PointCollection points, Color color, int segCount,
		string text, Font font, RectangleF r, ref float angle)
	{
		float labelX = 0, labelY = 0;
		angle = 0.0f;

		SizeF tsz = gr.MeasureString(text, font);

		switch (textStyle)
		{
			case LinkTextStyle.Rotate:
				int test, thick, thickIndex;
				float newX1 = 0, widthThick = 0;
				// test starts at the point just before the middle. For example, 6 points give test
				// 2, so the middle segment runs from point 2 to point 3.
				test = points.Count / 2 - 1;
				thick = 1;
				thickIndex = test;

				bool middleSegment = shape == LinkShape.Cascading ||
					(shape == LinkShape.Polyline && segCount % 2 == 1);

				if (shape == LinkShape.Bezier)
				{
					if (segCount % 2 == 1)
					{
						// Turns the point index into a Bezier segment index. With 10 points (3
						// segments), test is 4, and 5/3 gives segment 1, which is labelled at
						// t=0.5.
						test = (test + 1) / 3;
						PointF ptAt1 = Utilities.GetBezierPt(points, test, 0.5f);
						labelX = ptAt1.X;
						labelY = ptAt1.Y;
					}
					else
					{
						// An even segment count puts the label on the joint between the two middle
						// segments. With 13 points (4 segments), test is 5, 6/4 gives 1, and point
						// 6 is used.
						test = (test + 1) / 4;
						PointF ptAt2 = points[(test + 1) * 3];
						labelX = ptAt2.X;
						labelY = ptAt2.Y;
					}
				}
				else if (middleSegment)
				{
					newX1 = 0.0f;
					widthThick = 0.0f;

					//determine on which segment to be middle
					do
					{
						Convert.CartesianToPolar(points[test], points[test + 1], ref angle, ref newX1);
						//if find a thicker segment set the it's index
						if (newX1 > widthThick)
						{
							widthThick = newX1;
							thickIndex = test;
						}

						test = test + thick;
						// thick runs 1, -2, 3, -4, so the search widens outward from the middle.
						// From test 2 it visits 2, 3, 1, 4, 0. It stops when it leaves the range
						// or when the second value from CartesianToPolar reaches the text width. A
						// segment that stops the loop is also the largest seen so far, so
						// thickIndex ends on it.
						thick = (-Math.Sign(thick)) * (Math.Abs(thick) + 1);
					}
					while (test >= 0 && test < points.Count - 1 && (tsz.Width > newX1));

					//we still have not found a segment thick enough, so choose the thickest one
					test = thickIndex;
					labelX = (points[test].X + points[test + 1].X) / 2;
					labelY = (points[test].Y + points[test + 1].Y) / 2;
				}
				else
				{
					//no middle segment, so place the label on the middle point
					test++;
					labelX = points[test].X;
					labelY = points[test].Y;
				}

				if (shape == LinkShape.Bezier)
				{
					if (segCount % 2 == 1)
					{
						// The angle comes from a short chord around the label point. For the odd
						// case the chord spans t=0.45 to t=0.55 on the segment. For the even case
						// it spans the end of segment test to the start of segment test+1, across
						// the joint.
						PointF tempPt1 = Utilities.GetBezierPt(points, test, 0.45f);
						PointF tempPt2 = Utilities.GetBezierPt(points, test, 0.55f);
						Convert.CartesianToPolar(tempPt1, tempPt2, ref angle, ref newX1);
					}
					else
					{
						PointF tempPt1 = Utilities.GetBezierPt(points, test, 0.95f);
						PointF tempPt2 = Utilities.GetBezierPt(points, test + 1, 0.05f);
						Convert.CartesianToPolar(tempPt1, tempPt2, ref angle, ref newX1);
					}
				}
				else if (middleSegment)
				{
					Convert.CartesianToPolar(points[test], points[test + 1], ref angle, ref newX1);
				}
				else
				{
					// At a corner, the angles of the two adjacent segments are averaged.
					float angle2 = 0.0f;


					Convert.CartesianToPolar(points[test - 1], points[test], ref angle, ref newX1);
					Convert.CartesianToPolar(points[test], points[test + 1], ref angle2, ref widthThick);
					angle = (angle + angle2) / 2;
				}

				//correct angle
				angle = 180 - angle;
				// Example: 30 becomes 150 and is then folded to -30; 200 becomes -20 and stays.
				if (angle > 90 && angle < 270)
				{
					angle = angle - 180;
				}
				break;

			case LinkTextStyle.Center:

				// An odd count uses the middle point. An even count averages the two middle
				// points, for example points 1 and 2 of 4.
				if (points.Count % 2 == 1)
				{
					labelX = points[points.Count / 2].X;
					labelY = points[points.Count / 2].Y;
				}
				else
				{
					labelX = points[points.Count / 2 - 1].X + points[points.Count / 2].X;
					labelY = points[points.Count / 2 - 1].Y + points[points.Count / 2].Y;

					labelX = labelX / 2;
					labelY = labelY / 2;
				}
				break;

			case LinkTextStyle.Follow:
				SizeF textLengthHeight = gr.MeasureString(text, font);
				textLengthHeight.Width += GetMillimeterSize(diagram.MeasureUnit);
				textLengthHeight.Height += GetMillimeterSize(diagram.MeasureUnit);
				break;
		}

		RectangleF textRect = new RectangleF(
			labelX - (tsz.Width * 0.5f), labelY - (tsz.Height * 0.5f),
			tsz.Width, tsz.Height);

		// Moves the centred rectangle left by half the text height and up by a quarter of it.
		textRect.X -= tsz.Height * 0.5f;
		textRect.Y -= tsz.Height * 0.25f;

		return textRect;
	}

	public int GetLongestSegmentIndex()
	{
		// Returns 0 when no segment has a positive length. On ties, the first longest segment
		// wins.
		int retval = 0;
		float longest = 0.0f;
		for (int i = 0; i < _segments; i++)
		{
			float len = GetSegmentLength(i);
			if (len > longest)
			{
				longest = len;
				retval = i;
			}
		}
		return retval;
	}
	/// <summary>
	/// Calculates segment's length
	/// </summary>
	public float GetSegmentLength(int segment)
	{
		switch (_shape)
		{
			case LinkShape.Polyline:
			case LinkShape.Cascading:
				{
					return Utilities.Distance(_points[segment], _points[segment + 1]);
				}

			case LinkShape.Bezier:
				{
					int index = segment * 3;
					// The length is approximated by summing the chords of the polyline that
					// ApproxBezier returns.
					PointCollection pts = new PointCollection(Utilities.ApproxBezier(
						new PointF[]
					{
					_points[index++], _points[index++], _points[index++], _points[index]
					},
						0, 30));

					double length = 0;
					for (int i = 0; i < pts.Count - 1; i++)
					{
						PointF p1 = pts[i], p2 = pts[i + 1];
						float dx = p1.X - p2.X, dy = p1.Y - p2.Y;

						length += Math.Sqrt(dx * dx + dy * dy);
					}
					return (float)length;
				}

			default:
				return 0;
		}
	}

	public PointF GetSegmentMidpoint(int segment)
	{
		switch (_shape)
		{
			case LinkShape.Bezier:
				{
					int index = segment * 3;
					float x1 = _points[index].X, y1 = _points[index].Y;
					float x2 = _points[1 + index].X, y2 = _points[1 + index].Y;
					float x3 = _points[2 + index].X, y3 = _points[2 + index].Y;
					float x4 = _points[3 + index].X, y4 = _points[3 + index].Y;

					// A cubic Bezier at t=0.5 reduces to (p1 + 3·p2 + 3·p3 + p4) / 8.
					double rate = 0.5;
					double bx = (1 - rate) * (1 - rate) * (1 - rate) * x1
						+ 3 * rate * (1 - rate) * (1 - rate) * x2
						+ 3 * rate * rate * (1 - rate) * x3
						+ rate * rate * rate * x4;
					double by = (1 - rate) * (1 - rate) * (1 - rate) * y1
						+ 3 * rate * (1 - rate) * (1 - rate) * y2
						+ 3 * rate * rate * (1 - rate) * y3
						+ rate * rate * rate * y4;

					return new PointF((float)bx, (float)by);
				}

			// Any unlisted shape uses the straight-line midpoint.
			default:
			case LinkShape.Polyline:
			case LinkShape.Cascading:
				{
					PointF pt1 = _points[segment], pt2 = _points[segment + 1];
					return new PointF((pt1.X + pt2.X) / 2, (pt1.Y + pt2.Y) / 2);
				}
		}
	}

	/// <summary>
	/// The Follow case adds this to the measured text width and height as padding.
	/// </summary>
	public static float GetMillimeterSize(MeasureUnit ms)
	{
		return (float)MeasureUnit.Millimeter.Convert(1, ms, null);
	}

	LinkShape _shape;
	PointCollection _points;
	/// <summary>
	/// _segments bounds the loop in GetLongestSegmentIndex, so it has to fit the number of segments
	/// in _points.
	/// </summary>
	int _segments;
}
