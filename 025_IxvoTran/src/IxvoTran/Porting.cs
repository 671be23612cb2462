/*
 * Adapts drawing, geometry and text calls onto WPF's DrawingContext, path geometries and
 * FormattedText through stateless static helpers. The drawing helpers build a StreamGeometry or
 * PathGeometry, or pass rectangles and ellipses straight through, and then issue a single
 * DrawingContext call. The path-building helpers change the figure or geometry they are given and
 * return it, so calls can be chained. Text goes through NewFormattedText first; DrawString and
 * AlignString then choose the origin inside a layout rectangle, and MeasureString and Fit measure
 * without drawing. Transforms and guideline sets are pushed and popped on the caller's
 * DrawingContext, so every push needs a matching pop.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.IO;
using IxvoTran.Diagramming.Wpf;
using FormattedText = System.Windows.Media.FormattedText;
using TextAlignment = System.Windows.TextAlignment;
using TextTrimming = System.Windows.TextTrimming;

namespace IxvoTran
{
	#pragma warning disable CA1707
	static class Porting
	{
		/// <summary>
		/// Default-valued structs used as "nothing set" markers; EmptyColor has all four channels
		/// at zero.
		/// </summary>
		public static readonly System.Windows.Media.Color EmptyColor = new System.Windows.Media.Color();
		
		/// <summary>
		/// GetFigure treats a figure start equal to this (0,0) point as not yet assigned.
		/// </summary>
		public static readonly System.Windows.Point EmptyPoint = new System.Windows.Point();

		public static readonly System.Windows.Size EmptySize = new System.Windows.Size();

		/// <summary>
		/// This is the zero rectangle at (0,0) with no size, which differs from Rect.Empty, whose
		/// size is negative infinity.
		/// </summary>
		public static readonly System.Windows.Rect EmptyRect = new System.Windows.Rect();

		public static void DrawPath(
			System.Windows.Media.DrawingContext graphics,
			System.Windows.Media.Pen pen, 
			System.Windows.Media.Geometry gp)
		{
			graphics.DrawGeometry(null, pen, gp);
		}

		public static void DrawBezier(
			System.Windows.Media.DrawingContext graphics,
			System.Windows.Media.Pen elPen, 
			double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			// The figure is neither filled nor closed, so only the single cubic curve from (x1,y1)
			// to (x4,y4) is stroked.
			StreamGeometry path = new StreamGeometry();
			var f = path.Open();
			f.BeginFigure(new System.Windows.Point(x1, y1), false, false);
			f.BezierTo(new System.Windows.Point(x2, y2), new System.Windows.Point(x3, y3), new System.Windows.Point(x4, y4), true, true);
			f.Close();
			graphics.DrawGeometry(null, elPen, path);
		}
		
		public static void TranslateTransform(
			DrawingContext graphics,
			double x, double y)
		{
			// Each push stays on the context's stack until a matching RestoreTransform, and pushes
			// unwind in reverse order.
			graphics.PushTransform(new TranslateTransform(x, y));
		}
		
		public static void RotateTransform(
			DrawingContext graphics,
			double rotationAngle)
		{
			graphics.PushTransform(new RotateTransform(rotationAngle));
		}
		
		public static void RestoreTransform(
			DrawingContext graphics)
		{
			// Pop removes whatever was pushed last, whether a transform, guideline set or anything
			// else, so calls must be paired in strict nesting order.
			graphics.Pop();
		}
	
		public static PathGeometry Flatten(Geometry p, double d)
		{
			// The tolerance d is relative to the geometry's size, not an absolute distance in
			// device units.
			return p.GetFlattenedPathGeometry(d, ToleranceType.Relative);
		}
		
		public static PathGeometry Flatten(Geometry path)
		{
			return path.GetFlattenedPathGeometry();
		}
		
		public static PathGeometry Add(
			PathGeometry pg, 
			Point startPoint, 
			PathFigure fig)
		{
			// The given start point overwrites any start point already on fig before the figure is
			// appended.
			fig.StartPoint = startPoint;
			pg.Figures.Add(fig);
			return pg;
		}
		
		public static PathFigure Add(
			PathFigure pg, 
			PathSegment seg, 
			Point startPoint)
		{
			pg.StartPoint = startPoint;
			return Add(pg, seg);
		}
		
		public static PathFigure Add(
			PathFigure pg, 
			PathSegment seg)
		{
			pg.Segments.Add(seg);
			return pg;
		}
		
		public static PathGeometry Add(
			PathGeometry pg, 
			PathSegment seg)
		{
			// Appends to the last figure, so a prior StartFigure or Add of a figure picks the
			// target; a geometry with no figures makes the index -1 and the access throws.
			pg.Figures[pg.Figures.Count - 1].Segments.Add(seg);
			return pg;
		}
		
		public static PathGeometry Add(
			PathGeometry pg, 
			PathFigure fig)
		{
			pg.Figures.Add(fig);
			return pg;
		}
		
		public static PathFigure AddLine(
			PathFigure p,
			double x1, double y1, 
			double x2, double y2)
		{
			return AddLine(p, new Point(x1, y1), new Point(x2, y2));
		}
		
		public static PathFigure AddLine(
			PathFigure p,
			Point p1, Point p2)
		{
			// This sets the figure start to p1 on every call, so calling it twice on the same
			// figure moves the start; use AppendLine to continue from the current end.
			return Add(p, new LineSegment(p2, true), p1);
		}
		
		public static PathFigure AppendLine(
			PathFigure p,
			Point p1, Point p2)
		{
			// p1 is not read; the line runs from wherever the figure currently ends to p2.
			return Add(p, new LineSegment(p2, true));		
		}
		
		public static PathGeometry AddLine(
			PathGeometry pg,
			Point p1, Point p2)
		{
			// Creates a new figure for each line, so successive calls give separate, unconnected
			// figures in pg.
			return Add(pg, AddLine(new PathFigure(), p1, p2));
		}
		
		public static PathFigure GetFigure(
			Geometry p, 
			Point start)
		{
			// Only a PathGeometry is accepted; any other Geometry subtype makes the cast throw.
			PathGeometry path = (PathGeometry)p;
			
			if (path.Figures.Count == 0)
			{
				PathFigure path2 = new PathFigure();
				path.Figures.Add(path2);
			}

			PathFigure pf = path.Figures[path.Figures.Count - 1];

			// A start point of exactly (0,0) counts as unset and is replaced with start, including
			// a figure meant to begin at the origin.
			if (pf.StartPoint.Equals(EmptyPoint))
				pf.StartPoint = start;

			return pf;
		}

		public static void AddArc(PathFigure path, 
			double x, double y, 
			double w, double h, 
			double startAngle, double sweep, 
			bool setStartPoint)
		{
			AddArc(path, new Rect(x, y, w, h), 
				startAngle, sweep, setStartPoint);	
		}

		public static PathFigure AddArc(PathFigure pf, 
			Rect r, 
			double start, double sweep, 
			bool setStartPoint)
		{
			Arc arc;
			// ArcSegment takes radii, so the bounding box's width and height are halved; the same
			// size is used for both halves of a full ellipse.
			Size sz = new Size(r.Width / 2, r.Height / 2);
			if (sweep == 360 || sweep == -360)
			{
				// WPF doesn't bevel the arcs if 360 is passed as a
				// sweep angle so we have to split the ellipse on two halves
				sweep = sweep / 2;
				// With sweep halved, the first segment runs from the start to the opposite side
				// and the second returns to arc.startPoint; each sweep is 180, so bigArc is false
				// for both halves. An ArcSegment whose end equals its start draws nothing, so a
				// single segment could not form a full ellipse.
				arc = ArcConvert(r, start, sweep);
				pf.Segments.Add(new ArcSegment(arc.destPoint, sz, 0, arc.bigArc, arc.dir, true));
				pf.Segments.Add(new ArcSegment(arc.startPoint, sz, 0, arc.bigArc, arc.dir, true));
			}
			else
			{
				arc = ArcConvert(r, start, sweep);
				pf.Segments.Add(new ArcSegment(arc.destPoint, sz, 0, arc.bigArc, arc.dir, true));
			}

			// Without setStartPoint the arc begins at the figure's current end, which may not lie
			// on the ellipse; WPF then joins the two points with a straight segment.
			if (setStartPoint)
				pf.StartPoint = arc.startPoint;

			return pf;
		}

		/// <summary>
		/// Holds the endpoints and flags that ArcSegment needs, computed from an ellipse-and-angles
		/// description.
		/// </summary>
		internal class Arc
		{
			internal Point	startPoint;
			internal Point	destPoint;
			internal bool	bigArc;
			internal SweepDirection	dir;
		}

		internal static Arc ArcConvert(Rect r, double startAngle, double sweep)
		{
			Arc arc = new Arc();
			arc.startPoint = ArcPoint(r, startAngle);
			arc.destPoint = ArcPoint(r, startAngle + sweep);
			// The large-arc flag is needed because two endpoints and radii fit both a short and a
			// long arc; for example, a sweep of 270 sets it, and 90 or 180 do not.
			arc.bigArc = Math.Abs(sweep) > 180;
			// With y growing downward, increasing angles move clockwise on screen, so a positive
			// sweep maps to Clockwise; a zero sweep gives Counterclockwise and an arc of zero
			// length.
			arc.dir = sweep > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
			return arc;
		}

		public static void DrawArc(
			DrawingContext graphics,
			System.Windows.Media.Pen p, 
			Rect rc,
			double start, 
			double sweep)
		{
			PathGeometry pg = new PathGeometry();
			PathFigure pf = new PathFigure();

			// Passing true places the figure start on the ellipse at start, so only the arc is
			// stroked with no leading line.
			AddArc(pf, rc, start, sweep, true);
			pg.Figures.Add(pf);
			graphics.DrawGeometry(null, p, pg);
		}
		
		public static void DrawArc(
			DrawingContext graphics,
			System.Windows.Media.Pen elPen,
			double x, double y, double w, double h, 
			double a, double s)
		{
			DrawArc(graphics, elPen, new Rect(x, y, w, h), a, s);
		}

		public static Point ArcPoint(Rect r, double angle)
		{
			// The point lies on the ellipse inscribed in r, found from the center plus the radii
			// scaled by cos and sin; for r = (0,0,100,50), an angle whose radian value is 0 gives
			// (100,25).
			double a = Utilities.Radians(angle);
			System.Math.Cos(a);
			double xr = r.Width / 2;
			double yr = r.Height / 2;
			double xc = r.Left + xr, yc = r.Top + yr;
			return new Point(xc + xr * System.Math.Cos(a), yc + yr * System.Math.Sin(a));
		}
		
		static double Sqr(double d)
		{ return d * d; }
		
		public static System.Windows.Media.Color FromArgb(byte a, byte r, byte g, byte b)
		{
			return System.Windows.Media.Color.FromArgb(a, r, g, b);
		}

		public static System.Windows.Media.Color FromArgb(int a, int r, int g, int b)
		{
			// In the default unchecked context the byte casts keep only the low 8 bits, so 300
			// becomes 44 rather than being clamped to 255.
			return System.Windows.Media.Color.FromArgb((byte)a, (byte)r, (byte)g, (byte)b);
		}

		public static System.Windows.Media.Color FromArgb(int a, System.Windows.Media.Color c)
		{
			// Keeps c's RGB channels and replaces only its alpha.
			return System.Windows.Media.Color.FromArgb((byte)a, c.R, c.G, c.B);
		}

		public static System.Windows.Media.Color FromArgb(byte r, byte g, byte b)
		{
			// Alpha is fixed at 255, so the color is fully opaque.
			return System.Windows.Media.Color.FromArgb(255, r, g, b);
		}

		public static System.Windows.Media.Brush BrushFromArgb(int r, int g, int b)
		{
			return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)r, (byte)g, (byte)b));
		}

		public static void DrawRectangle(
			DrawingContext g,
			System.Windows.Media.Pen pen, 
			double x, double y, double width, double height)
		{
			g.DrawRectangle(null, pen, new System.Windows.Rect(x, y, width, height));
		}
		
		public static void DrawRectangle(
			DrawingContext g,
			System.Windows.Media.Brush brush, 
			double x, double y, double width, double height)
		{
			g.DrawRectangle(brush, null, new System.Windows.Rect(x, y, width, height));
		}

		public static void DrawRectangle(
			DrawingContext g,
			System.Windows.Media.Brush brush,
			System.Windows.Media.Pen pen, 
			double x, double y, double width, double height)
		{
			g.DrawRectangle(brush, pen, new System.Windows.Rect(x, y, width, height));
		}
		
		public static void DrawRectangle(
			DrawingContext g,
			System.Windows.Media.Pen pen, Rect r)
		{
			g.DrawRectangle(null, pen, r);
		}
		
		public static void DrawRectangle(
			DrawingContext g,
			System.Windows.Media.Brush brush, 
			System.Windows.Media.Pen pen, 
			Rect r)
		{
			g.DrawRectangle(brush, pen, r);
		}
	
		public static void DrawRectangle(
			DrawingContext g,
			System.Windows.Media.Brush brush, 
			Rect r)
		{
			g.DrawRectangle(brush, null, r);
		}

		public static void DrawEllipse(
			DrawingContext g,
			System.Windows.Media.Pen pen, Rect rect)
		{
			DrawEllipse(g, null, pen, rect);
		}

		public static void DrawEllipse(
			DrawingContext g,
			System.Windows.Media.Brush brush, 
			System.Windows.Media.Pen pen, 
			double x, double y, double w, double h)
		{
			DrawEllipse(g, brush, pen, new Rect(x, y, w, h));
		}

		public static void DrawEllipse(
			DrawingContext g,
			System.Windows.Media.Brush brush, System.Windows.Media.Pen pen, 
			Rect rect)
		{
			// DrawingContext takes an ellipse as a center and two radii, so the bounding rectangle
			// is converted to that form here.
			g.DrawEllipse(
				brush, pen,
				Center(rect), rect.Width / 2, rect.Height / 2);
		}

		public static void DrawEllipse(
			DrawingContext graphics,
			System.Windows.Media.Brush handlesBrush, 
			double x, double y, double w, double h)
		{
			DrawEllipse(graphics, handlesBrush, null, x, y, w, h);
		}

		public static void DrawEllipse(
			DrawingContext graphics,
			System.Windows.Media.Pen pen,
			double x, double y, double w, double h)
		{
			DrawEllipse(graphics, null, pen, x, y, w, h);
		}

		public static void DrawLine(
			DrawingContext g,
			System.Windows.Media.Pen pen, 
			double x1, double y1, double x2, double y2)
		{
			DrawLine(g, pen, new Point(x1, y1), new Point(x2, y2));
		}

        public static void DrawHLine(
            DrawingContext g,
            System.Windows.Media.Pen pen,
            double x1, double x2, double y)
        {
            // Each guideline set snaps the listed coordinates to device pixels while it is pushed;
            // Pop removes it again, so later drawing on g is not snapped.
            double HOff = pen.Thickness / 2;
            GuidelineSet gs = new GuidelineSet();
            // The X guidelines snap the horizontal line's two end x-coordinates, not its y.
            gs.GuidelinesX.Add(x1);   //hline = vert. guideline
            gs.GuidelinesX.Add(x2);
            g.PushGuidelineSet(gs);
            DrawLine(g, pen, new Point(x1, y), new Point(x2, y));
            g.Pop();

        }

        public static void DrawVLine(
            DrawingContext g,
            System.Windows.Media.Pen pen,
            double x, double y1, double y2)
        {
            double HOff = pen.Thickness / 2;

            GuidelineSet gs = new GuidelineSet();
            // The Y guidelines snap the vertical line's two end y-coordinates, not its x.
            gs.GuidelinesY.Add(y1);
            gs.GuidelinesY.Add(y2);
            g.PushGuidelineSet(gs);
            DrawLine(g, pen, new Point(x, y1), new Point(x, y2));
            g.Pop();
        }

		public static void DrawLine(
			DrawingContext g,
			System.Windows.Media.Pen pen, 
			Point p1, Point p2)
		{
			g.DrawLine(pen, p1, p2);
		}

		public static Point Center(System.Windows.Rect r)
		{
			return new System.Windows.Point((r.Left + r.Right)/2, (r.Top + r.Bottom)/2);
		}

		public static void DrawPolygon(
			DrawingContext graphics,
			System.Windows.Media.Brush brush, System.Windows.Media.Pen pen, 
			System.Windows.Point[] points)
		{
			System.Windows.Media.StreamGeometry sg = new System.Windows.Media.StreamGeometry();
			var sgc = sg.Open();
			// The figure is both filled and closed, so the last point joins back to points[0]; the
			// array needs at least one element or the index throws.
			sgc.BeginFigure(points[0], true, true);
			for (int i = 1; i < points.Length; i++)
				sgc.LineTo(points[i], true, true);
			sgc.Close();
			graphics.DrawGeometry(brush, pen, sg);
		}

		public static void DrawString(
			DrawingContext graphics, 
			string text, ITextAttributes textAttributes, 
			Brush brush, Point point)
		{
			// A zero-size rectangle plus ignoreAlignment draws left-aligned text with its top-left
			// at point and leaves MaxTextWidth unset.
			DrawString(graphics, 
				text, 
				textAttributes, 
				brush, 
				new System.Windows.Rect(point.X, point.Y, 0, 0), 
				true);
		}

		public static FormattedText DrawString(
			DrawingContext graphics,
			string text, 
			ITextAttributes textAttributes, 
			Brush brush, 
			System.Windows.Rect layoutRect, 
			bool ignoreAlignment,
			bool trimmed = false)
		{
#			pragma warning disable 0618
			var ft = NewFormattedText(text, textAttributes, brush, layoutRect.Size, trimmed);
#			pragma warning restore 0618

            // Forcing Left here overrides the alignment NewFormattedText copied from
            // textAttributes, so the text starts at layoutRect.Left.
            if (ignoreAlignment)
				ft.TextAlignment = TextAlignment.Left;

			Point pos = layoutRect.TopLeft;
			// A zero-height rectangle skips all positioning and draws at its top-left corner. For
			// Center, Top 10 and Height 40 with ft.Height 20 gives Y = 10 + (20 - 10) = 20.
			if (!ignoreAlignment && layoutRect.Height != 0)
			{
				if (layoutRect.Height != 0)
				{
					switch (textAttributes.TextVerticalAlignment)
					{
						case AlignmentY.Top:
							pos.Y = layoutRect.Top;
							break;
						case AlignmentY.Center:
							pos.Y = layoutRect.Top + (layoutRect.Height / 2 - (ft.Height) / 2);
							break;
						case AlignmentY.Bottom:
							pos.Y = layoutRect.Bottom - ft.Height;
							break;
					}
				}

				// NoWrap without trimming leaves MaxTextWidth unset in NewFormattedText, so
				// horizontal placement is done here by moving the origin; otherwise FormattedText
				// aligns within MaxTextWidth itself.
				if (textAttributes.TextWrapping == TextWrapping.NoWrap && !trimmed)
				{
					switch (textAttributes.TextAlignment)
					{
						case TextAlignment.Left:
							pos.X = layoutRect.Left;
							break;
						case TextAlignment.Center:
							pos.X = layoutRect.Left + layoutRect.Width / 2;
							break;
						case TextAlignment.Right:
							pos.X = layoutRect.Right - ft.Width;
							break;
					}
				}
			}
			
			// A null context only builds and returns the positioned FormattedText, which lets
			// callers measure without drawing.
			if (graphics != null)
				DrawText(graphics, ft, pos);
			
			return ft;
		}

		/// <summary>
		/// Computes the same origin as DrawString for an existing FormattedText but does not draw.
		/// Its horizontal step depends only on NoWrap and ignores trimming.
		/// </summary>
		public static Point AlignString(
			FormattedText ft, 
			ITextAttributes textAttributes, 
			Rect layoutRect)
		{
			Point pos = layoutRect.TopLeft;
			if (layoutRect.Height != 0)
			{
				if (layoutRect.Height != 0)
				{
					switch (textAttributes.TextVerticalAlignment)
					{
						case AlignmentY.Top:
							pos.Y = layoutRect.Top;
							break;
						case AlignmentY.Center:
							pos.Y = layoutRect.Top + (layoutRect.Height / 2 - (ft.Height) / 2);
							break;
						case AlignmentY.Bottom:
							pos.Y = layoutRect.Bottom - ft.Height;
							break;
					}
				}

				if (textAttributes.TextWrapping == TextWrapping.NoWrap)
				{
					switch (textAttributes.TextAlignment)
					{
						case TextAlignment.Left:
							pos.X = layoutRect.Left;
							break;
						case TextAlignment.Center:
							pos.X = layoutRect.Left + layoutRect.Width / 2;
							break;
						case TextAlignment.Right:
							pos.X = layoutRect.Right - ft.Width;
							break;
					}
				}
			}

			return pos;
		}

		public static void DrawText(
			System.Windows.Media.DrawingContext graphics,
			System.Windows.Media.FormattedText ft, 
			Point pos)
		{
			graphics.DrawText(ft, pos);
		}

		public static System.Windows.Media.FormattedText NewFormattedText(
			string text,
			ITextAttributes textAttributes,
			Brush brush,
			System.Windows.Size layoutSize,
			bool trimmed = false)
        {
            Typeface font = GetTypeface(textAttributes);

            double size = textAttributes.FontSize;
            // Culture comes from the current thread, and flow direction is always left-to-right.
            FormattedText ft = new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                font,
                size,
                brush);

            if (textAttributes.TextDecorations != null)
                ft.SetTextDecorations(textAttributes.TextDecorations);
				
			// don't set MaxTextWidth if TextWrapping is NoWrap - this causes the last letter to disappear when drawing to VectorGraphics	
			if (layoutSize.Width > 0 && (textAttributes.TextWrapping != TextWrapping.NoWrap || trimmed))
				ft.MaxTextWidth = layoutSize.Width;

			// Fit the height of one line including the decender height
			if (layoutSize.Height > 0 && textAttributes.ConstrainedHeight)
			{
				// Height minus Extent is the space below the ink that still belongs to the line.
				// For a layout height of 20 with Height 18 and Extent 14, emHeight is 4 and
				// MaxTextHeight becomes 24.
				var emHeight = ft.Height - ft.Extent;
				if (emHeight > 0)
				{
					var newHeight = layoutSize.Height + emHeight;
					if (newHeight > 0)
						ft.MaxTextHeight = newHeight;
				}
			}

            ft.TextAlignment = textAttributes.TextAlignment;
            ft.Trimming = textAttributes.TextTrimming;

            // Limiting to one line makes the trimming set above cut the text at MaxTextWidth
            // rather than wrap it.
            if (textAttributes.TextWrapping == TextWrapping.NoWrap && trimmed)
                ft.MaxLineCount = 1;

            return ft;
        }

		internal static void DrawStringAligned(
			DrawingContext graphics, 
			string text, 
			ITextAttributes textAttributes, 
			Point position)
		{
#			pragma warning disable 0618
			// Size.Empty has negative infinite dimensions, so neither MaxTextWidth nor
			// MaxTextHeight is set and horizontal alignment comes only from ft.TextAlignment.
			var ft = NewFormattedText(text, textAttributes, textAttributes.TextBrush, Size.Empty);
#			pragma warning restore 0618

            Point pos = position;
			// position is an anchor: Center puts the text's vertical middle on it, Bottom puts the
			// text's bottom edge on it.
			switch (textAttributes.TextVerticalAlignment)
			{
				case AlignmentY.Top:
					pos.Y = position.Y;
					break;
				case AlignmentY.Center:
					pos.Y = position.Y - ft.Height / 2;
					break;
				case AlignmentY.Bottom:
					pos.Y = position.Y - ft.Height;
					break;
			}

			graphics.DrawText(ft, pos);
		}

		public static TextAlignment[] alignments = 
		{ 
			TextAlignment.Left, 
			TextAlignment.Center, 
			TextAlignment.Right
		};

		public static TextAlignment Convert(StringAlignment a)
		{
#			pragma warning disable 0618
			// The enum's integer value indexes the table directly, so values outside 0 to 2 throw
			// IndexOutOfRangeException.
			return alignments[(int)a];
#			pragma warning restore 0618
		}

		public static TextTrimming Convert(StringTrimming t)
		{
			// Several values collapse: Character, EllipsisCharacter and EllipsisPath become
			// CharacterEllipsis, Word and EllipsisWord become WordEllipsis, and any value not
			// listed stays None.
			TextTrimming trim = TextTrimming.None;
			switch (t)
			{
				case StringTrimming.Character:
					trim = TextTrimming.CharacterEllipsis;
					break;
				case StringTrimming.EllipsisCharacter:
					trim = TextTrimming.CharacterEllipsis;
					break;
				case StringTrimming.EllipsisPath:
					trim = TextTrimming.CharacterEllipsis;
					break;
				case StringTrimming.EllipsisWord:
					trim = TextTrimming.WordEllipsis;
					break;
				case StringTrimming.None:
					trim = TextTrimming.None;
					break;
				case StringTrimming.Word:
					trim = TextTrimming.WordEllipsis;
					break;
			}

			return trim;
		}

        public static void FillPath(
			DrawingContext graphics,
			Brush brush, Geometry geometry)
		{
			graphics.DrawGeometry(brush, null, geometry);
		}

		public static void DrawLines(
			DrawingContext graphics,
			System.Windows.Media.Pen pen, 
			Point[] points)
		{
			// With fewer than two points there is no segment to draw, so the method returns
			// without drawing; the figure is left open, unlike DrawPolygon.
			if (points.Length < 2)
				return;

			PathGeometry path = new PathGeometry();
			PathFigure line = new PathFigure();
			line.StartPoint = points[0];
			for (int i = 1; i < points.Length; i++)
				line.Segments.Add(new LineSegment(points[i], true));
			path.Figures.Add(line);

			graphics.DrawGeometry(null, pen, path);
		}

		public static System.Windows.Size MeasureString(
			string text, 
			ITextAttributes textAttributes)
		{
			// A width of 0 means unconstrained, so the text is measured without wrapping at any
			// width.
			return MeasureString(text, textAttributes, 0);
		}

		public static System.Windows.Size MeasureString(
			string text, 
			ITextAttributes textAttributes,
			double maxWidth)
		{
#			pragma warning disable 0618
			return MeasureCharacterRanges(text, textAttributes, new System.Windows.Size(maxWidth, 0));
#			pragma warning restore 0618
		}

		public static System.Windows.Size MeasureCharacterRanges(
			string word, 
			ITextAttributes textAttributes,
			System.Windows.Size rect)
		{
			// A zero height in rect means MaxTextHeight is never set, so the measured height
			// covers every line.
			var ft = NewFormattedText(word, textAttributes, Brushes.Black, rect);
            ft.TextAlignment = TextAlignment.Left;	// Ensure default LOGFONT measurements

			return new System.Windows.Size(
				Math.Max(ft.Width, ft.MinWidth),	// Width may not be shorter than MinWidth
				ft.Height);
		}

		/// <summary>
		/// Returns how many leading characters fit in maxWidth on one line by measuring ever-longer
		/// prefixes. For "abc", if "ab" fits and "abc" does not, the loop breaks at i = 3 and
		/// returns 2. If all fit it returns text.Length, and empty text returns 0.
		/// </summary>
		public static int Fit(
			string text, 
			double maxWidth, 
			ITextAttributes textAttributes)
		{
			Typeface font = GetTypeface(textAttributes);

			int i = 1, chars = text.Length;
			for (; i <= chars; i++)
			{
				FormattedText ft = new FormattedText(
					text.Substring(0, i),
					System.Globalization.CultureInfo.CurrentCulture,
					System.Windows.FlowDirection.LeftToRight,
					font,
					textAttributes.FontSize,
					System.Windows.Media.Brushes.Black);

				ft.Trimming = TextTrimming.None;
				ft.TextAlignment = TextAlignment.Left;
				ft.MaxLineCount = 1;

				// The comparison is strict, so a prefix exactly maxWidth wide still counts as
				// fitting.
				if (maxWidth < ft.Width)
					break;
			}

			return i - 1;
		}

		private static Typeface GetTypeface(ITextAttributes textAttributes)
		{
			return new Typeface(
				textAttributes.FontFamily,
				textAttributes.FontStyle,
				textAttributes.FontWeight,
				textAttributes.FontStretch);
		}

		public static void DrawBeziers(
			System.Windows.Media.DrawingContext graphics,
			System.Windows.Media.Pen p, 
			Point[] points)
		{
			// The array must hold a start point plus three points per curve (4, 7, 10 ...); other
			// lengths of 4 or more run past the end on the last curve and throw.
			if (points.Length < 4)
				return;

			StreamGeometry sg = new StreamGeometry();
			var sgc = sg.Open();
			sgc.BeginFigure(points[0], false, false);
			for (int i = 1, count = points.Length; i < count; i += 3)
				sgc.BezierTo(points[i], points[i + 1], points[i + 2], true, true);
			sgc.Close();
			graphics.DrawGeometry(null, p, sg);
		}

		public static PathGeometry newPathGeometry(FillRule fillRule)
		{
			// PathGeometry's own default FillRule is EvenOdd, so the parameterless overload below
			// changes the default to Nonzero.
			return new PathGeometry
			{
				FillRule = fillRule
			};
		}

		public static PathGeometry newPathGeometry()
		{
			return newPathGeometry(FillRule.Nonzero);
		}

		public static PathFigure StartFigure(Geometry path)
		{
			var gp = (PathGeometry)path;
			var pf = new PathFigure();
			// The new empty figure becomes the last one, so later Add(PathGeometry, PathSegment)
			// calls append to it.
			gp.Figures.Add(pf);
			return pf;
		}

		public static List<System.Windows.Point> GetPathPoints(PathFigure fig)
		{
			List<Point> points = new List<Point>();
			// The points are copied out so the list no longer depends on the lazy enumeration over
			// fig.
			foreach (Point p in Points(fig))
				points.Add(p);

			return points;
		}

		public static void AddBezier(PathFigure path, Point[] points)
		{
			// The layout matches DrawBeziers: a start point, then three points per cubic segment,
			// and the figure's start is overwritten.
			path.StartPoint = points[0];
			for (int i = 1, count = points.Length; i < count; i += 3)
				path.Segments.Add(new BezierSegment(points[i], points[i + 1], points[i + 2], true));
		}

		public static void AddBezier(PathFigure path, double[] points)
		{
			// Elements 0 and 1 are not read; the segment continues from the figure's current end,
			// and the array needs at least eight elements.
			path.Segments.Add(new BezierSegment(
				new Point(points[2], points[3]),
				new Point(points[4], points[5]),
				new Point(points[6], points[7]),
				true));
		}

		public static PathFigure AddRectangle(PathFigure pf, Rect rect)
		{
			// Only three edges are added; the edge back to TopLeft is stroked only if the figure
			// is closed, though filling closes it implicitly.
			pf.StartPoint = rect.TopLeft;
			pf.Segments.Add(new LineSegment(rect.TopRight, true));
			pf.Segments.Add(new LineSegment(rect.BottomRight, true));
			pf.Segments.Add(new LineSegment(rect.BottomLeft, true));
			return pf;
		}

		public static IEnumerable<Point> Points(PathFigure f)
		{
			// Curves are flattened with WPF's default tolerance first, so every point comes from a
			// line or polyline segment.
			if (f.MayHaveCurves())
				f = f.GetFlattenedPathFigure();

			var lastPoint = f.StartPoint;
			yield return lastPoint;
			foreach (PathSegment seg in f.Segments)
				foreach (Point p in Points(seg))
				{
					// Consecutive duplicates are skipped: start (0,0) followed by points (0,0),
					// (5,0), (5,0) yields only (0,0) and (5,0).
					if (p != lastPoint)
						yield return p;
					lastPoint = p;
				}
		}

		public static IEnumerable<Point> Points(PathSegment seg)
		{
			var t = seg.GetType();

			if (typeof(LineSegment) == t)
			{
				yield return (seg as LineSegment).Point;
			}
			else
			{
				// Any segment that is not a LineSegment is cast to PolyLineSegment; other segment
				// types make the cast throw InvalidCastException.
				var poly = (PolyLineSegment)seg;
				foreach (Point p in poly.Points)
					yield return p;
			}
		}

		public static void AddTransforms(TransformGroup gr, GeneralTransform tr)
		{
			// Only Transform subclasses can join a TransformGroup; any other GeneralTransform
			// throws NotSupportedException.
			if (tr is Transform)
				gr.Children.Add(tr as Transform);
			else
				throw new NotSupportedException("unsupported transform type " + tr.GetType().FullName);
		}

		public static void Transform(Geometry path, System.Windows.Media.Matrix rotation)
		{
			// This replaces any transform already on the geometry rather than combining with it.
			path.Transform = new MatrixTransform(rotation);
		}

		public static PathFigure AddLines(PathFigure pf, params Point[] point)
		{
			// The first point overwrites the figure start, and each further point adds a line; an
			// empty array throws.
			pf.StartPoint = point[0];
			for (int i = 1, count = point.Length; i < count; i++)
				pf.Segments.Add(new LineSegment(point[i], true));
			return pf;
		}

		internal static void SetFont(Control c, Font f)
		{
			// Only Name, Size, Bold and Italic are read from f; Size is assigned unchanged, and
			// FontStretch is left as it is.
			c.FontFamily = new System.Windows.Media.FontFamily(f.Name);
			c.FontSize = f.Size;
			c.FontStyle = GetFontStyle(f);
			c.FontWeight = GetFontWeight(f);
		}

		private static System.Windows.FontWeight GetFontWeight(Font f)
		{
			return f.Bold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
		}

		private static System.Windows.FontStyle GetFontStyle(Font f)
		{
			return f.Italic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
		}

		internal static void SetFont(Control dest, Control src)
		{
			// All five font properties are copied as they are, including FontStretch, which the
			// Font overload does not set.
			dest.FontFamily = src.FontFamily;
			dest.FontSize = src.FontSize;
			dest.FontStretch = src.FontStretch;
			dest.FontStyle = src.FontStyle;
			dest.FontWeight = src.FontWeight;
		}

		internal static System.Windows.Media.Imaging.BitmapFrame ImageFromStream(Stream stream, bool close)
		{
			try
			{
				// OnLoad decodes the pixels completely during this call, so the returned frame
				// stays usable after the stream is closed.
				BitmapDecoder bmpDecoder = BitmapDecoder.Create(
				  stream,
				  BitmapCreateOptions.None,
				  BitmapCacheOption.OnLoad);

				// Only the first frame is returned, and a decoder with no frames gives null.
				return bmpDecoder.Frames.Count == 0 ? null : bmpDecoder.Frames[0];
			}
			finally
			{
				// When close is set, the stream is closed on every path, including when decoding throws.
				if (close)
					stream.Close();
			}
		}
	}
	#pragma warning restore CA1707
}
