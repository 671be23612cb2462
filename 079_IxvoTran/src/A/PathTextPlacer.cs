/*
 * Lays a string along a GDI+ path one glyph at a time, turning each glyph into a rotated outline
 * stored on a PositionedText span. LayoutText flattens the path, rasterises its edges into integer
 * points about one pixel apart with GetLinePoints, drops consecutive repeats and cuts the list to
 * begin at the given last point. DrawText then walks that list, using measured letter widths as
 * point counts, and DrawLetter adds each glyph's path and grows the span's bounds. The fields
 * carry one LayoutText call's arguments into these helpers.
 */
using IxvoTran.Drawing;
using IxvoTran.Svg;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
	internal class PathTextPlacer
	{
		private PathData pathData;

		/// <summary>
		/// Alignment, position and spacing start with these defaults, but LayoutText overwrites all
		/// three with Left, OverPath and 100 before drawing.
		/// </summary>
		private TextPathAlign align = TextPathAlign.Center;

		private string text;

		private Font font;

		private Pen pen;

		private Brush brush;

		private int spacingPercent = 100;

		private TextPathPosition position = TextPathPosition.CenterPath;

		private IGraphics graphics;

		private GraphicsPath path;

		private float angle;

		private float indent;

		private float dy;

		private PointF lastPoint;

		private PointF startPoint;

		private PositionedText span;

		public PathTextPlacer()
		{
		}

		//
		// Summary:
		//     Flattens the path for text.
		public void LayoutText(IGraphics g, string text, PositionedText span, Font font, Pen pen, Brush brush, float angle, GraphicsPath path, PointF lastPoint, float indent, float dy)
		{
			this.span = span;
			this.text = text;
			this.font = font;
			this.pen = pen;
			this.brush = brush;
			this.pathData = path.PathData;
			this.graphics = g;
			this.path = path;
			this.angle = angle;
			startPoint = lastPoint;
			this.indent = indent;
			this.dy = dy;
			this.align = TextPathAlign.Left;
			this.position = TextPathPosition.OverPath;
			this.spacingPercent = 100;
			int count = 0;
			PointF[] segment = new PointF[0];
			PointF[] points = new PointF[25001];
			GraphicsPath graphicsPath = new GraphicsPath(this.pathData.Points, this.pathData.Types);
			graphicsPath.FillMode = FillMode.Winding;
			graphicsPath.Flatten(null, 1f);
			PointF figureStart = graphicsPath.PathPoints[0];
			for (int i = 0; i <= graphicsPath.PathPoints.Length - 2; i++)
			{
				// A following type of 0 starts a new figure and the 0x80 flag closes the current
				// one; either way the figure is closed back to its first point.
				if (graphicsPath.PathTypes[i + 1] == 0 || (graphicsPath.PathTypes[i] & 0x80) == 128)
				{
					segment = GetLinePoints(graphicsPath.PathPoints[i], figureStart, 1);
					Array.ConstrainedCopy(segment, 0, points, count, segment.Length);
					// Only the first point of the closing line is kept, since count moves by one
					// and later copies write over the rest.
					count++;
					figureStart = graphicsPath.PathPoints[i + 1];
				}
				else
				{
					segment = GetLinePoints(graphicsPath.PathPoints[i], graphicsPath.PathPoints[i + 1], 1);
					Array.ConstrainedCopy(segment, 0, points, count, segment.Length);
					// Advancing by length minus one lets the next edge overwrite this edge's end
					// point, which is its own start, so shared corners appear once.
					count += segment.Length - 1;
				}
			}
			graphicsPath.Dispose();
			segment = new PointF[count];
			Array.Copy(points, segment, count);
			points = RemoveDuplicatePoints(segment);
			// Uses exact PointF equality; when the given point is found past index 0 the list is
			// cut so this span continues from there, otherwise the whole outline is used.
			int startIndex = ((IList<PointF>)points).IndexOf(lastPoint);
			if (startIndex > 0)
			{
				PointF[] trimmed = new PointF[points.Length - startIndex];
				Array.ConstrainedCopy(points, startIndex, trimmed, 0, points.Length - startIndex);
				points = trimmed;
			}
			count = points.Length - 1;
			DrawText(points, count);
		}

		//
		// Summary:
		//     Removes the duplicate points.
		private static PointF[] RemoveDuplicatePoints(PointF[] points)
		{
			// Only consecutive repeats are dropped; a point equal to a non-adjacent earlier one is
			// kept, and empty input yields an empty array.
			PointF[] result = new PointF[points.Length + 1];
			PointF previous = default(PointF);
			int count = 0;
			for (int i = 0; i <= points.Length - 1; i++)
			{
				if (i == 0 || points[i].X != previous.X || points[i].Y != previous.Y)
				{
					result[count] = points[i];
					count++;
				}
				previous = points[i];
			}
			points = new PointF[count];
			Array.Copy(result, points, count);
			return points;
		}

		//
		// Summary:
		//     Draws the text.
		private void DrawText(PointF[] points, int pointNumber)
		{
			IGraphics graphics = this.graphics;
			int offset = 0;
			PointF previousPoint = default(PointF);
			int index = 0;
			double totalWidth = 0.0;
			int i = 0;
			while (i <= this.text.Length - 1)
			{
				totalWidth += (double)GetLetterWidth(graphics, i);
				i++;
			}
			switch (align)
			{
			case TextPathAlign.Left:
				previousPoint = points[0];
				offset = 0;
				break;
			case TextPathAlign.Center:
				// Example: pointNumber 200 and totalWidth 80 give offset 60, so text starts 60
				// points in; a negative offset starts previousPoint at index 0 while the loop
				// below skips letters that would fall before it.
				offset = (int)(((double)pointNumber - totalWidth) / 2.0);
				if (offset > 0)
				{
					previousPoint = points[offset];
				}
				else
				{
					previousPoint = points[0];
				}
				break;
			case TextPathAlign.Right:
				offset = (int)((double)pointNumber - totalWidth - (double)GetLetterWidth(graphics, this.text.Length - 1) * (double)spacingPercent / 100.0);
				if (offset > 0)
				{
					previousPoint = points[offset];
				}
				else
				{
					previousPoint = points[0];
				}
				break;
			}
			for (index = 0; index <= this.text.Length - 1; index++)
			{
				int letterWidth = (int)((float)GetLetterWidth(graphics, index) * (float)spacingPercent / 100f);
				// A letter is drawn only if its middle index is not negative and its end index is
				// before pointNumber; offset advances either way, so letters past the end of the
				// path are dropped.
				if (offset + letterWidth / 2 >= 0 && offset + letterWidth < pointNumber)
				{
					offset += letterWidth;
					PointF point = points[offset];
					// Each letter sits at the middle of its run of points and is angled along the
					// chord from the previous letter's end; e.g. offset 0 and width 10 place it at
					// points[5] with the angle from points[0] to points[10].
					PointF letterPoint = points[offset - letterWidth / 2];
					float letterAngle = (float)GetAngle(previousPoint, point);
					DrawLetter(graphics, this.text[index].ToString(), letterAngle, letterPoint);
					previousPoint = points[offset];
				}
				else
				{
					offset += letterWidth;
				}
			}
		}

		//
		// Summary:
		//     Gets the width of a letter.
		private float GetLetterWidth(IGraphics g, int index)
		{
			SizeF textSize = g.MeasureString(this.text, font);
			string letter = this.text.Substring(index, 1);
			if (letter == YQM.U(196))
			{
				letter = YQM.U(5680);
			}
			StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
			CharacterRange[] ranges = new CharacterRange[1]
			{
				new CharacterRange(0, letter.Length)
			};
			stringFormat.SetMeasurableCharacterRanges(ranges);
			RectangleF layoutRectangle = new RectangleF(0f, 0f, textSize.Width, textSize.Height);
			RectangleF[] regions = g.MeasureCharacterRanges(letter, font, layoutRectangle, stringFormat);
			stringFormat.Dispose();
			return regions[0].Width;
		}

		//
		// Summary:
		//     Measures the angle of the line.
		private static double GetAngle(PointF p1, PointF p2)
		{
			double distance = Math.Sqrt(Math.Pow((double)(p2.X - p1.X), 2.0) + Math.Pow((double)(p2.Y - p1.Y), 2.0));
			if (distance == 0.0)
			{
				return 0.0;
			}
			// Returns degrees in GDI+ coordinates with y growing downwards; for leftward motion
			// the dy sign flips and 180 is subtracted, so (10,0) to (0,0) gives -180, while (0,0)
			// to (10,10) gives 45.
			if (p1.X > p2.X)
			{
				return Math.Asin((double)(p1.Y - p2.Y) / distance) * 180.0 / Math.PI - 180.0;
			}
			return Math.Asin((double)(p2.Y - p1.Y) / distance) * 180.0 / Math.PI;
		}

		//
		// Summary:
		//     Draws a letter.
		private void DrawLetter(IGraphics g, string letter, float letterAngle, PointF point)
		{
			letterAngle -= angle;
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Center;
			g.CompositingQuality = CompositingQuality.HighQuality;
			GraphicsPath graphicsPath = new GraphicsPath(FillMode.Winding);
			int x = (int)(point.X + indent);
			int y = (int)(point.Y + dy);
			// OverPath lifts the glyph by the full font size and CenterPath by half, while centred
			// alignment puts x at the glyph's horizontal middle.
			switch (position)
			{
			case TextPathPosition.OverPath:
				graphicsPath.AddString(letter, this.font.FontFamily, (int)this.font.Style, this.font.Size, new Point(x, (int)((float)y - this.font.Size)), stringFormat);
				break;
			case TextPathPosition.UnderPath:
				graphicsPath.AddString(letter, this.font.FontFamily, (int)this.font.Style, this.font.Size, new Point(x, y), stringFormat);
				break;
			case TextPathPosition.CenterPath:
				graphicsPath.AddString(letter, this.font.FontFamily, (int)this.font.Style, this.font.Size, new Point(x, (int)((float)y - this.font.Size / 2f)), stringFormat);
				break;
			}
			stringFormat.Dispose();
			Matrix matrix = new Matrix();
			matrix.RotateAt(letterAngle, new PointF(x, y));
			graphicsPath.Transform(matrix);
			matrix.Dispose();
			// A clone is stored because the local path is disposed below; the span's bounds start
			// from the first glyph and are then united with each next one.
			int index = span.Paths.Add(graphicsPath.Clone());
			RectangleF bounds = graphicsPath.GetBounds();
			if (span.Bounds.IsEmpty)
			{
				span.Bounds = bounds;
			}
			else
			{
				span.Bounds = RectangleF.Union(span.Bounds, bounds);
			}
			LastPoint = point;
			graphicsPath.Dispose();
		}

		//
		// Summary:
		//     Calculates the points of a line with the Bresenham algorithm.
		public PointF[] GetLinePoints(PointF start, PointF end, int interval)
		{
			// Endpoints are truncated to integers first, then one point is emitted per pixel step
			// along the longer axis, both ends included, into a buffer of 10001 slots.
			int count = 0;
			PointF[] points = new PointF[10001];
			int step = interval;
			start.X = (int)start.X;
			start.Y = (int)start.Y;
			end.X = (int)end.X;
			end.Y = (int)end.Y;
			long deltaX = (long)(end.X - start.X);
			long deltaY = (long)(end.Y - start.Y);
			long error = 0L;
			long stepX;
			if (deltaX < 0)
			{
				deltaX = -deltaX;
				stepX = -1L;
			}
			else
			{
				stepX = 1L;
			}
			long stepY;
			if (deltaY < 0)
			{
				deltaY = -deltaY;
				stepY = -1L;
			}
			else
			{
				stepY = 1L;
			}
			int doubleMajor;
			int doubleMinor;
			// Example with (0,0) to (4,2): doubled deltas are 8 and 4, the error exceeds 4 on
			// every second x step, so the points are (0,0),(1,0),(2,1),(3,1),(4,2).
			if (deltaX > deltaY)
			{
				doubleMajor = (int)(deltaX + deltaX);
				doubleMinor = (int)(deltaY + deltaY);
				while (true)
				{
					if (step == interval)
					{
						points[count].X = start.X;
						points[count].Y = start.Y;
						count++;
					}
					else
					{
						step += interval;
					}
					if ((int)start.X == (int)end.X)
					{
						break;
					}
					start.X = start.X + (float)stepX;
					error += doubleMinor;
					if (error > deltaX)
					{
						start.Y = start.Y + (float)stepY;
						error -= doubleMajor;
					}
				}
			}
			else
			{
				doubleMajor = (int)(deltaY + deltaY);
				doubleMinor = (int)(deltaX + deltaX);
				while (true)
				{
					if (step == interval)
					{
						points[count].X = start.X;
						points[count].Y = start.Y;
						count++;
					}
					else
					{
						step += interval;
					}
					if ((int)start.Y == (int)end.Y)
					{
						break;
					}
					start.Y = start.Y + (float)stepY;
					error += doubleMinor;
					if (error > deltaY)
					{
						start.X = start.X + (float)stepX;
						error -= doubleMajor;
					}
				}
			}
			PointF[] result = new PointF[count];
			Array.Copy(points, result, count);
			return result;
		}

		public PointF LastPoint
		{
			get
			{
				return this.lastPoint;
			}
			set
			{
				this.lastPoint = value;
			}
		}
	}
}
