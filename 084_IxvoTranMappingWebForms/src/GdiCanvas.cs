using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using IxvoTran.Mapping;

namespace IxvoTran.Mapping.WebForms
{
	/// <summary>
	/// Implements the ICanvas interface through Graphics object.
	/// </summary>
	public class GdiCanvas : ICanvasWithPalette<Color>
	{
		/// <summary>
		/// Graphics object drawing operations are forwarded to.
		/// </summary>
		public Graphics Graphics;
		Pen pen;
		SolidBrush brush;
		System.Drawing.Point zoomPos; 
		public double ZoomFactor;
		public Matrix Transform;

		IPalette<Color> palette = new GdiPalette();
		Color fillColor = Color.White;
		Color lineColor = Color.Black;

		TextAlignment horzAlign = TextAlignment.Center;
		TextAlignment vertAlign = TextAlignment.Center;

		double pixelSize = double.NaN;
		
		
		/// <summary>
		/// Initializes a new instance of the GdiCanvas class.
		/// </summary>
		/// <param name="graphics">Graphics object to draw in.</param>
		/// <param name="zoomOffset">Offset subtracted from the device positions of text.</param>
		public GdiCanvas(Graphics graphics, System.Drawing.Point zoomOffset)
		{
			this.Graphics = graphics;
			this.zoomPos = zoomOffset;
			
		}

		
		public void DrawString(string s, Point point, Rect bounds, 
			string fontName, double fontSize)
		{
			if (String.IsNullOrEmpty(s))
				return;

			PointF drawPos = new PointF((float)point.X, (float)point.Y);
			
			PointF[] pts = new PointF[] { drawPos };
			Transform.TransformPoints(pts);

			Graphics.TransformPoints(
				CoordinateSpace.Device, CoordinateSpace.World, pts);
			drawPos = pts[0];

			drawPos.X = drawPos.X - zoomPos.X;
			drawPos.Y = drawPos.Y - zoomPos.Y;

			Rectangle clipRect = new Rectangle();
			if (bounds != null)
				clipRect = ToGDIRect(Graphics, bounds);

			GraphicsState state = Graphics.Save();
			// The position is already in device pixels here, so the world transform is cleared for
			// the call and restored afterwards.
			Graphics.ResetTransform();

			Font font = new Font(fontName, (float)fontSize); 

			bool draw = true;
			if (bounds != null)
			{
				SizeF graphicsSize = Graphics.MeasureString(s, font);
				// Text is dropped only when it is more than 20% wider than its bounds. For
				// example, bounds 100 px wide still allow text up to 120 px.
				if (graphicsSize.Width > 1.2d * clipRect.Width)
					draw = false;
			}

			if (draw)
			{
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = (StringAlignment)horzAlign;
				stringFormat.LineAlignment = (StringAlignment)vertAlign;

				Graphics.DrawString(s, font, Brushes.Black, drawPos, stringFormat);
				stringFormat.Dispose();
			}
		
			font.Dispose();

			Graphics.Restore(state);
		}


		/// <summary>
		/// Returns the point that lies on the polyline at a specified length intervals.
		/// </summary>
		/// <param name="lengthFactor">A length coefficient ranging from 0 to 1 
		/// that specifies the point along the polyline at which to retrieve tangent
		/// and inclination.
		/// </param>
		/// <param name="segments">An array of points that define consecutive segments.</param>
		/// <param name="point">Point along the segment.</param>
		/// <param name="angle">Tangent to the point.</param>
		protected void PointAlongLength(float lengthFactor,
			PointF[] segments, out PointF point, out double angle)
		{
			double length = lengthFactor * GetLength(segments);
			double soFar = 0;

			for (int i = 0; i < segments.Length - 1; i++)
			{
				PointF spoint = segments[i];
				PointF next = segments[i + 1];

				double segmentLength = 
					Math.Sqrt((spoint.X - next.X) * (spoint.X - next.X) + (spoint.Y - next.Y) * (spoint.Y - next.Y));

				// Finds the first segment whose end passes the target length. A lengthFactor of
				// 0.5 on segments of lengths 6 and 4 lands 5 units into the first segment.
				if (soFar + segmentLength > length)
				{
                    // These are the unit direction components. A zero-length segment never gets
                    // here, because then soFar + 0 > length cannot be true when the earlier sum
                    // did not pass it.
                    double times = (next.X - spoint.X) / segmentLength;
                    double times2 = (next.Y - spoint.Y) / segmentLength;

                    double removeOffset = length - soFar;
					point = new PointF((float)(spoint.X + times * removeOffset), (float)(spoint.Y + times2 * removeOffset));
					angle = GetAngle(next, spoint);
					return;
				}
				soFar += segmentLength;
			}

			// length overdone
			point = segments[0];
			angle = 0;
		}

		private double GetLength(PointF[] points)
		{
			double length = 0;

			for (int i = 0; i < points.Length - 1; i++)
				length += GetDistance(points[i], points[i + 1]);

			return length;
		}

		private double GetDistance(PointF p1, PointF p2)
		{
			return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
		}

		private double GetAngle(PointF p1, PointF p2)
		{
			float dx = p2.X - p1.X;

			double lineAngle = Math.Atan2((p2.Y - p1.Y), dx) * 180 / Math.PI;
			// Mirrors the angle across the Y axis to suit GDI's clockwise rotation with Y pointing
			// down. The next step then folds angles between 90 and 270 by 180 so the text never
			// reads upside down.
			lineAngle = 180 - lineAngle;

			if (lineAngle > 90 && lineAngle < 270)
				lineAngle -= 180;

			return lineAngle;
		}



		/// <summary>
		/// Yields the points of the route, one by one.
		/// </summary>
		IEnumerable<Point> GetPoints(Point start, Vector offset, Point end, int steps)
		{
			Point center = new Point(0, 0);

			// add points between start & end
			for (int i = 0; i <= steps; i++)
			{
				// start moves forward by offset after each yield, so this yields steps + 1 points
				// spaced offset apart, beginning at start.
				center = start;
				start = offset + start;

				yield return center;
			}

			// The last stepped point usually falls short of end, so end is added to make sure the
			// far end of the segment is tested too.
			if (center != end)
				yield return end;
		}


		/// <summary>
		/// Estimates how much the label intersects external obstacles.
		/// </summary>
		double GetLabelCost(Label label, List<Rect> obstacles, Point center, double distanceFromCenter)
		{
			Rect rect = (Rect)label.BoundingBox.Clone();
			rect.SetCenter(center);

			if (label.Rotate)
				rect = GetRotatedBounds(rect, (float)label.RotationAngle);

			double cost = 0;

			// find intersections with obstacles
			foreach (Rect r in obstacles)
			{
				if (rect.Intersects(r))
				{
					Rect inter = rect.Intersect(r);
					double area = inter.Width * inter.Height;
					// Every intersecting obstacle adds 999999 on top of the running maximum, so
					// the cost grows with the number of obstacles hit. Any positive overlap puts
					// the cost at 999999 or more, which ArrangeLabel reads as failure.
					cost = Math.Max(cost, area) + 999999;	// obstacle intersection, highest weight
				}
			}

			return cost + distanceFromCenter;
		}

		/// <summary>
		/// Returns the distance between the given rectangle and the given direction.
		/// </summary>
		double GetDistanceAlongOffsetDirection(Rect rect, Vector offset)
		{
			Point center = 
				new Point(rect.XMin + rect.Width / 2, rect.YMin + rect.Height / 2);

			Vector v1 = new Vector(center, 
				new Point(rect.XMin, rect.YMin));
			Vector v2 = new Vector(center, 
				new Point(rect.XMin + rect.Width, rect.YMin));
			Vector v3 = new Vector(center, 
				new Point(rect.XMin + rect.Width, rect.YMin + rect.Height));
			Vector v4 = new Vector(center,
				new Point(rect.XMin, rect.YMin + rect.Height));

			List<double> list = new List<double>();

			// dot product of segment to the center, and the direction
			list.Add((v1.X * offset.X + v1.Y * offset.Y) / offset.Length);
			list.Add((v2.X * offset.X + v2.Y * offset.Y) / offset.Length);
			list.Add((v3.X * offset.X + v3.Y * offset.Y) / offset.Length);
			list.Add((v4.X * offset.X + v4.Y * offset.Y) / offset.Length);
			// After sorting, the largest projection is the corner reaching farthest in the offset
			// direction. An offset of zero length divides by zero.
			list.Sort();

			return list[3];
		}

		public bool ArrangeLabel(Shape shape, List<Rect> obstacles)
		{
			Label label = shape.Label;
			Rect bounds = (Rect)label.BoundingBox.Clone();

			// The search starts from float.MaxValue, so the first candidate always wins and center
			// is always replaced when at least one candidate is tested.
			double minCost = float.MaxValue;

			const double jumpStep = 4;

			// find near location
			Point center = new Point(bounds.XMin + bounds.Width / 2, bounds.YMin + bounds.Height / 2);
			Point near = center;

			// this is the reference point: distance from label's center

			PointF[] pts = ToPointFArray(shape.GetPoints());
			Transform.TransformPoints(pts);

			List<Point> points = new List<Point>();
			foreach (PointF p in pts)
				points.Add(new Point(p.X, p.Y));
			
			// A ZIndex of 0 marks a point shape. Its single point is replaced by a vertical
			// segment one font size above and below it, so the search still walks a segment. For
			// example, a point at (10, 50) with a font size of 8 becomes (10, 42) to (10, 58).
			if (shape.ZIndex == 0)	// point
			{
				points.Add(new Point(points[0].X, points[0].Y - label.FontSize));
				points.Add(new Point(points[0].X, points[0].Y + label.FontSize));
				points.Remove(points[0]);
			}
			
			// find nearest point
			for (int i = 0; i < points.Count - 1; i++)
			{
				Point p1 = points[i];
				Point p2 = points[i + 1];

				Vector d = new Vector(p1, p2);

				// for each segment, below, we'll test at these intervals
				int steps = (int)(d.Length / jumpStep);
				// Scales d to a length of exactly jumpStep. For example, a segment of length 10
				// gives 2 steps and a step vector 4 units long.
				d *= jumpStep / d.Length;

				foreach (Point p in GetPoints(p1, d, p2, steps))
				{
					double cost = GetLabelCost(label, obstacles,
						p, p.Distance(near));

					if (cost < minCost)
					{
						center = p;
						minCost = cost;
					}
				}
			}

			shape.Label.BoundingBox.SetCenter(center);

			// True only if the best candidate touched no obstacle, because any overlap pushes the
			// cost to at least 999999.
			return minCost < 999999;
		}


		public Rect GetRotatedBounds(Rect rect, float angle)
		{
			if (angle == 0)
				return rect;

			PointF[] pts = new PointF[4]
                {
                    new PointF((float)rect.XMin, (float)rect.YMin), 
                    new PointF((float)rect.XMax, (float)rect.YMin), 
                    new PointF((float)rect.XMax, (float)rect.YMax), 
                    new PointF((float)rect.XMin, (float)rect.YMax)
                };

			RotateAround(pts, ToPointF(rect.GetCenter()), angle);

			double xMin = Math.Min(pts[0].X, Math.Min(pts[1].X, Math.Min(pts[2].X, pts[3].X)));
			double yMin = Math.Min(pts[0].Y, Math.Min(pts[1].Y, Math.Min(pts[2].Y, pts[3].Y)));
			double xMax = Math.Max(pts[0].X, Math.Max(pts[1].X, Math.Max(pts[2].X, pts[3].X)));
			double yMax = Math.Max(pts[0].Y, Math.Max(pts[1].Y, Math.Max(pts[2].Y, pts[3].Y)));

			return new Rect(xMin, yMin, xMax, yMax);
		}

		private SizeF GetStringSize(String str, Font font, StringFormat stringFormat)
		{
			SizeF size = new SizeF(0, 0);
			SizeF wordSize = size;
			List<String> lines = CreateWordWrappedLines(str);

			foreach (string line in lines)
			{
				wordSize = Graphics.MeasureString(line, font, 
					int.MaxValue, stringFormat);
				size.Width = Math.Max(size.Width, wordSize.Width);
			}

			// Height assumes every line has the height of the last measured one. With no lines,
			// wordSize stays zero, so the height is 0.
			size.Height = wordSize.Height * lines.Count;
			return size;
		}

		private List<String> CreateWordWrappedLines(String str)
		{
			String[] split_values = str.Split(' ');
			List<String> createdList = new List<string>();
			String curStr = String.Empty;

			foreach (String split in split_values)			
			{
				// Words shorter than 4 characters are gathered onto the pending line. A word of 4
				// or more characters closes the line, together with whatever is pending. For
				// example, "to the Main Street" gives "to the Main" and "Street".
				if (split.Length < 4)
					curStr = (curStr + " " + split).Trim();
				else
				{
					createdList.Add((curStr + " " + split).Trim());
					curStr = String.Empty;
				}
			}

			if (curStr.Length > 0)
				createdList.Add(curStr);

			return createdList;
		}

		private static void RotateAround(PointF[] pts, PointF pointCenter, float angle)
		{
			Matrix matrix = new Matrix();
			matrix.RotateAt(angle, pointCenter);
			matrix.TransformPoints(pts);
			matrix.Dispose();
		}
		

		
		public Rect UpdateLabel(Shape shape)
		{
			Label label = shape.Label;

			// The box is calculated once and cached on the label. Later calls return it unchanged
			// even if the shape or transform changes.
			if (label.BoundingBox != null)
				return label.BoundingBox;

			PointF anchor = new PointF(0, 0);
			double rotationAngle = 0;

			
			PointF[] pts;
			// A ZIndex of 1 marks a line shape whose label is centred at half its length and
			// turned along it. Other shapes are anchored at their centre with no rotation.
			if (shape.ZIndex == 1)
				pts = ToPointFArray(shape.GetPoints());
			else
				pts = new PointF[]
					{ 
						ToPointF(shape.GetCenter()) 
					};

			Transform.TransformPoints(pts);
			Graphics.TransformPoints(
					CoordinateSpace.Device, CoordinateSpace.World, pts);


			if (shape.ZIndex == 1)
			{
				PointAlongLength(0.5f, pts, out anchor, out rotationAngle);
				label.RotationAngle = rotationAngle;
			}
			else
			{
                // for points
				anchor = pts[0];
			}

			PointF drawPos = new PointF((float)anchor.X, (float)anchor.Y);

			drawPos.X = drawPos.X - zoomPos.X;
			drawPos.Y = drawPos.Y - zoomPos.Y;

			StringFormat stringFormat = new StringFormat();

			// text alignment
			if (shape is IxvoTran.Mapping.Point)
			{
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Near;
			}
			else
			{
				stringFormat.Alignment = StringAlignment.Center;
				stringFormat.LineAlignment = StringAlignment.Center;
			}

			Font font = new Font(label.FontName, (float)label.FontSize);
			SizeF strSize = new SizeF(0, 0);
			if(label.WordWrap)
				strSize = GetStringSize(label.Text, font, stringFormat);
			else
				strSize = Graphics.MeasureString(label.Text, font, 
					int.MaxValue, stringFormat);
			font.Dispose();

			// x
			double x = 0;
			switch (stringFormat.Alignment)
			{
				case StringAlignment.Near:
					x = drawPos.X;
					break;
				case StringAlignment.Center:
					x = drawPos.X - strSize.Width / 2;
					break;
				case StringAlignment.Far:
					x = drawPos.X - strSize.Width;
					break;
			}

			// y
			double y = 0;
			switch (stringFormat.LineAlignment)
			{
				case StringAlignment.Near:
					y = drawPos.Y;
					break;
				case StringAlignment.Center:
					y = drawPos.Y - strSize.Height / 2;
					break;
				case StringAlignment.Far:
					y = drawPos.Y - strSize.Height;
					break;
			}

			RectangleF box = new RectangleF((float)x, (float)y, strSize.Width, strSize.Height);
			stringFormat.Dispose();

			label.BoundingBox = new Rect(box.X, box.Y, box.Right,
				box.Bottom);

			return label.BoundingBox;
		}

		// returns the bounding rectangle of a given rect in world to client transformed space
		private Rect GetClippingRect(Graphics graphics, Rect label)
		{
			PointF labelMin = new PointF((float)label.XMin, (float)label.YMin);
			PointF labelMax = new PointF((float)label.XMax, (float)label.YMax);
			Rectangle clientBoundingRect = Rectangle.FromLTRB((int)labelMin.X, (int)labelMin.Y, (int)labelMax.X, (int)labelMax.Y);

			PointF P = new PointF(clientBoundingRect.Left, clientBoundingRect.Top);
			PointF Q = new PointF(clientBoundingRect.Right, clientBoundingRect.Bottom);
			PointF[] corners = new PointF[] { P, Q };
			graphics.Transform = this.Transform;
			graphics.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, corners);
			graphics.ResetTransform();
			P = corners[0];
			Q = corners[1];
			Rect ret = new Rect(ToPoint(P), ToPoint(Q));
			return ret;
		}



		/// <summary>
		/// Draw a label at the given position
		/// </summary>
		/// <param name="label">Label</param>
		public void DrawLabel(Label label)
		{
			if (string.IsNullOrEmpty(label.Text))
				return;

			if (!label.Visible)
				return;
	
			float fontSize = 0;

			// Rounds the zoom to the nearest 0.5, then caps it at 1 so text never grows past its
			// set size. A zoom of 0.24 rounds to 0 and hides the label.
			double zoomFactor = Math.Round(ZoomFactor * 2, MidpointRounding.AwayFromZero) / 2;
			zoomFactor = Math.Min(zoomFactor, 1);
			fontSize = (float)label.FontSize * (float)zoomFactor;

			// spare devision by zero exception
			if (fontSize == 0)
				return;

			Font font = new Font(label.FontName, fontSize);
			SolidBrush textBrush = new SolidBrush(pen != null? pen.Color: lineColor);
			StringFormat textFormat = new StringFormat { Alignment = (StringAlignment)horzAlign, LineAlignment = (StringAlignment)vertAlign };
			
			GraphicsState state = Graphics.Save();

			Rect rect = GetClippingRect(Graphics, label.BoundingBox);
			PointF p1 = ToPointF(rect.GetLocation());
			PointF p2 = ToPointF(rect.GetCenter());
			
			if (label.Rotate)
			{
				Graphics.TranslateTransform(p2.X, p2.Y);
				Graphics.RotateTransform(-(float)label.RotationAngle);
				Graphics.TranslateTransform(-p2.X, -p2.Y);
			}

			if (label.WordWrap)
			{
				List<String> lines = CreateWordWrappedLines(label.Text);
				foreach (string line in lines)
				{ 
					Graphics.DrawString(line, font, textBrush, p1,
						textFormat);
					// Each wrapped line moves down by the font's line height. It relies on the
					// same split that GetStringSize measured.
					p1.Y += font.Height;
				}
			}
			else
				Graphics.DrawString(label.Text, font, textBrush, p1,
					textFormat);
			Graphics.Restore(state);

			textFormat.Dispose();
			textBrush.Dispose();
			font.Dispose();
		}


		/// <summary>
		/// Draws a point icon in point.
		/// </summary>
		/// <param name="point">Point to draw.</param>
		public void DrawPoint(IxvoTran.Mapping.Point point)
		{
			PointF pt = ToPointF(point);
			PointF[] pts = new PointF[]{ pt };
			this.Transform.TransformPoints(pts);
			pt = pts[0];

			// The point marker's radius is always two pixels, whatever the zoom.
			float dw = (float)(2 * GetPixelSize());
			var pen = new Pen(this.pen != null? this.pen.Color: this.lineColor, 0);
			Graphics.DrawEllipse(pen, pt.X - dw, pt.Y - dw, 2 * dw, 2 * dw);
			pen.Dispose();
		}


		/// <summary>
		/// Draws a polyline.
		/// </summary>
		/// <param name="points">Array of polyline points.</param>
		public void DrawPolyline(IList<Point> points)
		{
            PointF[] mapPoints = ToPointFArray(points);
			this.Transform.TransformPoints(mapPoints);

			// Line widths use a zoom rounded to the nearest 0.5 and capped at 2, so widths stay
			// within twice the pen width.
			double zoomFactor = Math.Round(ZoomFactor * 2, MidpointRounding.AwayFromZero) / 2;
            zoomFactor = Math.Min(zoomFactor, 2);

			if (pen != null)
			{
				float penWidth = 0;
				if (pen.Width > 0)
				{
					// When the zoom rounds to 0 but the scaled width still tops 1 pixel, the width
					// is taken from the true zoom, rounded to quarter pixels. For example, a width
					// of 5 at zoom 0.24 gives 1.2, which rounds to 1.25.
					if (zoomFactor == 0 && pen.Width * ZoomFactor > 1)
						penWidth = (float)(Math.Round(pen.Width * ZoomFactor * 4, MidpointRounding.AwayFromZero) / 4);
					else
						penWidth = pen.Width * (float)zoomFactor;

					// some spare devision errors
					if (penWidth == 0)
						return;
				}

				Pen drawPen = new Pen(this.pen.Color, penWidth);
				drawPen.DashStyle = this.pen.DashStyle;
				Graphics.DrawLines(drawPen, mapPoints);
				drawPen.Dispose();
			}
			else
			{
				if (lineColor.IsEmpty || Color.Transparent == lineColor)
					return;

				Pen p = new Pen(lineColor, 0);
				Graphics.DrawLines(p, mapPoints);
				p.Dispose();
			}
		}

		public void FillPolygon(IList<Point> points)
		{
			PointF[] mapPoints = ToPointFArray(points);
			Transform.TransformPoints(mapPoints);

			// A brush made here is disposed after the single fill; the one set by SetBrush is kept
			// for later fills and disposed when SetBrush replaces it.
			SolidBrush brush = this.brush != null? this.brush: new SolidBrush(this.fillColor);
			Graphics.FillPolygon(brush, mapPoints);
			if (brush != this.brush)
				brush.Dispose();
		}

		/// <summary>
		/// Excludes the given polygon from drawing.
		/// </summary>
		/// <param name="points">Polygon to exclude.</param>
		public void ClipExclude(IList<Point> points)
		{            
			PointF[] mapPoints = ToPointFArray(points);
			Transform.TransformPoints(mapPoints);

			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(mapPoints);
			Graphics.SetClip(path, CombineMode.Exclude);
			path.Dispose();
		}


		/// <summary>
		/// Excludes the given polygons from drawing.
		/// </summary>
		/// <param name="points">List of polygons to exclude.</param>
		public void ClipExclude(List<IList<Point>> points)
		{
			if (points.Count == 0)
				return;

			GraphicsPath path = new GraphicsPath();

			foreach (IList<Point> polygon in points)
			{
				PointF[] mapPoints = ToPointFArray(polygon);
				Transform.TransformPoints(mapPoints);

				path.AddPolygon(mapPoints);
			}

			Graphics.SetClip(path, CombineMode.Exclude);
			path.Dispose();
		}


		/// <summary>
		/// Resets clipping state.
		/// </summary>
		public void ResetClip()
		{
			Graphics.ResetClip();
		}


		/// <summary>
		/// Sets the filling color.
		/// </summary>
		/// <param name="color">New filling color.</param>
		public void SetFillColor(int color)
		{
			// Indexes past the palette fall back to LightGray. Negative indexes are not guarded.
			this.fillColor = color < Palette.FillColors.Length? 
				Palette.FillColors[color]: Color.LightGray;
		}

		
		/// <summary>
		/// Sets the pen color.
		/// </summary>
		public void SetLineColor()
		{
			lineColor = Palette.LineColor;
		}

		/// <summary>
		/// Sets the highlight color.
		/// </summary>
		public void SetHighlightColor()
		{
			lineColor = fillColor = Palette.HighlightColor;
		}


		/// <summary>
		/// Sets the alignment of a subsequently drawn text.
		/// </summary>
		public void SetTextAlignment(TextAlignment horzAlignment, TextAlignment vertAlignment)
		{
			horzAlign = horzAlignment;
			vertAlign = vertAlignment;
		}


		/// <summary>
		/// Returns size of a pixel expressed in map units.
		/// </summary>
		/// <returns>Pixel resolution.</returns>
		public double GetPixelSize()
		{
			// The size is cached after the first call, so later changes to Transform are not
			// reflected here.
			if (!double.IsNaN(pixelSize))
				return pixelSize;

			PointF[] pts = new PointF[]
            	{
            		new PointF(0, 0), 
            		new PointF(1, 0)
            	};
			
			Matrix t = this.Transform.Clone();	
            t.Invert();
			t.TransformPoints(pts);

			Graphics.TransformPoints(
				CoordinateSpace.World, CoordinateSpace.Device, pts);

			// This is the width along X of one device pixel, measured back in map units. It also
			// sets the shared hit-test tolerance to 4 pixels.
			this.pixelSize = pts[1].X - pts[0].X;
			IxvoTran.Mapping.Shape.HitTestDistance = 4 * pixelSize;

			return pixelSize;
		}

		Rectangle ToGDIRect(Graphics graphics, Rect r)
		{
			PointF labelMin = new PointF((float)r.XMin, (float)r.YMin);
			PointF labelMax = new PointF((float)r.XMax, (float)r.YMax);
			PointF[] pts = new PointF[] { labelMin, labelMax };

			this.Transform.TransformPoints(pts);
			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
			labelMin = pts[0];
			labelMax = pts[1];
		    return Rectangle.FromLTRB((int)labelMin.X, (int)labelMin.Y, (int)labelMax.X, (int)labelMax.Y);
		}


		#region Transforms

		internal static PointF ToPointF(Point p)
		{
			return new PointF((float)p.X, (float)p.Y);
		}

		internal static IxvoTran.Mapping.Point ToPoint(PointF p)
		{
			return new IxvoTran.Mapping.Point(p.X, p.Y);
		}


		internal static PointF[] ToPointFArray(IList<Point> points)
		{
			PointF[] pts = new PointF[points.Count];

			for (int i = 0; i < points.Count; i++)
				pts[i] = ToPointF(points[i]);

			return pts;
		}

		#endregion


		#region ICanvasWithPalette<Color> Members

		/// <summary>
		/// Canvas palette.
		/// </summary>
		public IPalette<Color> Palette
		{
			get { return palette; }
			set { palette = value; }
		}


		/// <summary>
		/// Sets pen to be used for subsequent operations.
		/// </summary>
		/// <param name="penKey">A MapFeature argument passed to <see cref="StreetMapLayer.GetFeaturePen" />.</param>
		/// <param name="isBorderPen">Passed as second argument to <see cref="StreetMapLayer.GetFeaturePen" />.</param>

		public void SetPen(MapFeature penKey, bool isBorderPen)
		{
			pen = StreetMapLayer.GetFeaturePen(penKey, isBorderPen);
		}
		

		/// <summary>
		/// Sets brush to be used for subsequent fill operations.
		/// </summary>
		/// <param name="brushKey">A MapFeature argument passed to <see cref="StreetMapLayer.GetFeatureBrush" />.</param>

		public void SetBrush(MapFeature brushKey)
		{
			if (brush != null)
				brush.Dispose();
			brush = StreetMapLayer.GetFeatureBrush(brushKey);
		}

		#endregion
	}

}
