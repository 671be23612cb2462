/*
 * Draws three-dimensional pie and doughnut charts by passing GraphicsPath shapes and brushes to a
 * PathOperator callback, then records the slice outlines on the chart. drawPies and drawDoughnuts
 * turn the list of slice boundary angles into Segment pieces, sort them, and paint every piece in
 * three passes: bottom face, side walls, then the top face once the rectangle is raised by
 * depth3D. A slice is split at 180 or at 360 when its ends fall on different sides of 180 or it
 * wraps. The segments field carries the list built by a draw call to getPathDataSimple, which
 * stores parallel point and index lists on the chart, and to getPathData.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Summary description for PiePainter.
	/// </summary>
	internal class PiePainter
	{
		/// <summary>
		/// Rebuilt by every draw call and read afterwards by the path-data methods and the Segments
		/// property; it stays null until the first draw call.
		/// </summary>
		private ArrayList segments;
		
		internal PiePainter()
		{
		}

        /// <summary>
        /// Draws a pie whose single slice fills the whole circle. It builds fixed segments cut at
        /// 0, 180 and the start angle, so from the per-piece arrays only angles[0], pieceOut[0],
        /// brushes[0] and wbrushes[0] are read. Returns true if any pathOperator call reported
        /// drawing.
        /// </summary>
        private bool drawOnePiecePie(PathOperator pathOperator, RectangleF pieRect, float[] angles,
            Brush[] brushes, Brush[] wbrushes, bool[] pieceOut, float outCoefficient,
            float depth3D, Brush bottomBrush, Brush interiorBrush, Pen pen)
        {
            bool drawn = false;
            bool isDrawn = false;
            float startAngle = normalizeAngle(angles[0]);

            // An exploded single slice moves the whole ellipse by outCoefficient percent of the
            // vector from the centre to the rim point at startAngle + 180.
            if (pieceOut[0])
            {
                float cX = pieRect.X + pieRect.Width/2.0f;
                float cY = pieRect.Y + pieRect.Height/2.0f;

                // A one-degree arc starting one degree early ends exactly on startAngle + 180. For
                // pieRect (0,0,100,100) and startAngle 0 it ends at (0,50), so dX = -50 and dY =
                // 0, and outCoefficient 10 shifts the pie by (-5, 0).
                float midAngle = normalizeAngle(startAngle + 180.0f - 1.0f);

                GraphicsPath path = new GraphicsPath();
                path.AddArc(pieRect, midAngle, 1.0f);
                PointF p = path.GetLastPoint();
                path.Dispose();

                float dX = p.X - cX;
                float dY = p.Y - cY;

                // RectangleF is a struct passed by value, so this offset and the later raise
                // affect only this call, not the caller's rectangle.
                pieRect.Offset(dX*outCoefficient/100.0f, dY*outCoefficient/100.0f);
            }

            this.segments = new ArrayList();

            // Cuts the circle so no segment crosses 0 or 180. Start 90 gives 0..90, 90..180 and
            // 180..360; start 270 gives 270..360, 0..180 and 180..270.
            if (startAngle == 0)
            {
                segments.Add(new Segment(0, 0, true, 180, 360, false, false, 0));
                segments.Add(new Segment(180, 0, false, 360, 360, false, false, 0));
            }
            else if (startAngle < 180.0)
            {
                segments.Add(new Segment(0, 0, false, startAngle, startAngle, true, false, 0));
                segments.Add(new Segment(startAngle, startAngle, false, 180, 180, false, false, 0));
                segments.Add(new Segment(180, startAngle, false, 360, 360, false, false, 0));
            }
            else
            {
                segments.Add(new Segment(startAngle, startAngle, false, 360, 360, false, false, 0));
                segments.Add(new Segment(0, 0, false, 180, 180, false, false, 0));
                segments.Add(new Segment(180, 180, false, startAngle, startAngle, true, false, 0));
            }

            // The Segment type defines the order, and every drawing loop below follows it.
            segments.Sort();

            GraphicsPath bottom = new GraphicsPath();
            // A 360-degree sweep makes the bottom face the full ellipse, whatever the start angle.
            bottom.AddPie(pieRect.X, pieRect.Y, pieRect.Width, pieRect.Height, startAngle, 360);
            isDrawn = pathOperator(bottom, bottomBrush, null);
            if (isDrawn)
            {
                drawn = true;
            }

            for (int i = 0; i < segments.Count; i++)
            {
                Segment segment = segments[i] as Segment;
                int segmentPosition = segment.index;

                // The same wall brush is passed for both brush arguments.
                isDrawn = segment.drawWalls(pathOperator,
                    pieRect, outCoefficient,
                    depth3D, pen,
                    wbrushes[segmentPosition], wbrushes[segmentPosition]);
                if (isDrawn)
                {
                    drawn = true;
                }
            }

            // Negative y moves up on screen, so the top face sits depth3D above the bottom face
            // and the walls fill the gap.
            pieRect.Offset(0, -depth3D);

            bottom.Reset();
            bottom.AddPie(pieRect.X, pieRect.Y, pieRect.Width, pieRect.Height, startAngle, 360);
            isDrawn = pathOperator(bottom, brushes[0], null);
            if (isDrawn)
            {
                drawn = true;
            }

            bottom.Dispose();

            return drawn;
        }
        /// <summary>
        /// Works like drawOnePiecePie, but the bottom and top faces are rings between pieRect and
        /// doughnutRect, and the walls are drawn by drawDoughnutWalls using both rectangles.
        /// </summary>
        private bool drawOnePieceDoughnut(PathOperator pathOperator, RectangleF pieRect, RectangleF doughnutRect, float[] angles,
            Brush[] brushes, Brush[] wbrushes, bool[] pieceOut, float outCoefficient,
            float depth3D, Brush bottomBrush, Brush interiorBrush, Pen pen)
        {
            bool drawn = false;
            bool isDrawn = false;
            float startAngle = normalizeAngle(angles[0]);

            if (pieceOut[0])
            {
                float cX = pieRect.X + pieRect.Width/2.0f;
                float cY = pieRect.Y + pieRect.Height/2.0f;

                float midAngle = normalizeAngle(startAngle + 180.0f - 1.0f);

                GraphicsPath path = new GraphicsPath();
                path.AddArc(pieRect, midAngle, 1.0f);
                PointF p = path.GetLastPoint();
                path.Dispose();

                float dX = p.X - cX;
                float dY = p.Y - cY;

                pieRect.Offset(dX*outCoefficient/100.0f, dY*outCoefficient/100.0f);
                // The inner rectangle moves by the same vector so the hole stays centred in the
                // exploded ring.
                doughnutRect.Offset(dX * outCoefficient / 100.0f, dY * outCoefficient / 100.0f);
            }

            this.segments = new ArrayList();

            if (startAngle == 0)
            {
                segments.Add(new Segment(0, 0, true, 180, 360, false, false, 0));
                segments.Add(new Segment(180, 0, false, 360, 360, false, false, 0));
            }
            else if (startAngle < 180.0)
            {
                segments.Add(new Segment(0, 0, false, startAngle, startAngle, true, false, 0));
                segments.Add(new Segment(startAngle, startAngle, false, 180, 180, false, false, 0));
                segments.Add(new Segment(180, startAngle, false, 360, 360, false, false, 0));
            }
            else
            {
                segments.Add(new Segment(startAngle, startAngle, false, 360, 360, false, false, 0));
                segments.Add(new Segment(0, 0, false, 180, 180, false, false, 0));
                segments.Add(new Segment(180, 180, false, startAngle, startAngle, true, false, 0));
            }

            segments.Sort();

            GraphicsPath bottom = new GraphicsPath();

            // Two closed ellipses in one path fill as a ring under GraphicsPath's default
            // alternate fill mode.
            bottom.AddArc(doughnutRect.Left, doughnutRect.Top, doughnutRect.Width, doughnutRect.Height, 0, 360);
            bottom.AddArc(pieRect.Left, pieRect.Top, pieRect.Width, pieRect.Height, 0, 360);

            isDrawn = pathOperator(bottom, bottomBrush, null);
            if (isDrawn)
            {
                drawn = true;
            }

            for (int i = 0; i < segments.Count; i++)
            {
                Segment segment = segments[i] as Segment;
                int segmentPosition = segment.index;

                isDrawn = segment.drawDoughnutWalls(pathOperator,
                    pieRect, doughnutRect, outCoefficient,
                    depth3D, pen,
                    wbrushes[segmentPosition], wbrushes[segmentPosition]);
                if (isDrawn)
                {
                    drawn = true;
                }
            }

            pieRect.Offset(0, -depth3D);
            doughnutRect.Offset(0, -depth3D);

            bottom.Reset();
            bottom.AddArc(doughnutRect.Left, doughnutRect.Top, doughnutRect.Width, doughnutRect.Height, 0, 360);
            bottom.AddArc(pieRect.Left, pieRect.Top, pieRect.Width, pieRect.Height, 0, 360);
            isDrawn = pathOperator(bottom, brushes[0], null);
            if (isDrawn)
            {
                drawn = true;
            }

            bottom.Dispose();

            return drawn;
        }

        /// <summary>
        /// Adds or subtracts 360 until the angle lies in 0..360. For example, -90 becomes 270 and
        /// 725 becomes 5. Exactly 360 is not folded, so 720 becomes 360.
        /// </summary>
        private float normalizeAngle(float angle)
		{
            for (; angle < 0.0; angle += 360f)
			{
			}
            for (; angle > 360.0; angle -= 360f)
			{
			}
			return angle;
		}

        /// <summary>
        /// Returns the index of the last piece for which a callback reported drawing, or -1 when
        /// there are no angles or nothing was drawn. brushes and wbrushes are indexed by piece
        /// number and need at least as many entries as angles.
        /// </summary>
        internal int drawPies(PieChart chart, PathOperator pathOperator, RectangleF pieRect, float[] angles,
                              Brush[] brushes, Brush[] wbrushes, bool[] pieceOut, float outCoefficient,
                              float depth3D, Brush bottomBrush, Brush interiorBrush, Pen pen)
		{
			int n = angles.Length;
			int drawnIndex = -1;
			bool isDrawn = false;

			if (n == 0)
			{
				return -1;
			}

			// Each piece needs its own explode flag, so a length mismatch is rejected before
			// anything is drawn.
			if (pieceOut.Length != n)
			{
                throw new Exception("ge");
			}

			// A single angle means one full-circle slice, which gets its own drawing routine and
			// reports index 0 when drawn.
			if (n == 1)
            {
                isDrawn = drawOnePiecePie(pathOperator, pieRect, angles,
                                        brushes, wbrushes, pieceOut, outCoefficient,
                                        depth3D, bottomBrush, interiorBrush, pen);
                if (isDrawn)
                {
                    Segment res = new Segment(angles[0], angles[0], true, 360f + angles[0], 360f + angles[0],
                                              false, pieceOut[0], 0);

                    return 0;
                }
                return -1;
			}
			
			// Piece i runs from angles[i] to angles[(i+1) % n], so the last piece wraps back to
			// angles[0]. For {30, 200, 300}: piece 0 splits into 30..180 and 180..200, piece 1
			// stays as 200..300, and piece 2 splits into 300..360 and 0..30.
			this.segments = new ArrayList();
			for (int i = 0; i < n; i++)
			{
				int index = i;
				int next = (i + 1) % n;
				float startAngle = normalizeAngle(angles[index]);
				float endAngle = normalizeAngle(angles[next]);
				// The inner if has no else. A piece whose normalized start is not after its end,
				// but whose ends lie on different sides of 180, falls through to the split below.
				if (startAngle <= endAngle)
					if ((startAngle >= 180.0 && endAngle >= 180.0) || (startAngle <= 180.0 && endAngle <= 180.0))
					{
						segments.Add(new Segment(angles[index], angles[index], true, angles[next], angles[next], true, pieceOut[i], i));
						continue;
					}
				// The comparisons use normalized angles, but each Segment receives the raw
				// angles[] values together with the boundary 360, 0 or 180. Both halves keep the
				// piece's index and explode flag.
				if (startAngle >= 180.0)
				{
					segments.Add(new Segment(angles[index], angles[index], true, 360f, angles[next], false, pieceOut[i], i));
					segments.Add(new Segment(0f, angles[index], false, angles[next], angles[next], true, pieceOut[i], i));
				}
				else if (startAngle < 180.0)
				{
					segments.Add(new Segment(angles[index], angles[index], true, 180f, angles[next], false, pieceOut[i], i));
					segments.Add(new Segment(180f, angles[index], false, angles[next], angles[next], true, pieceOut[i], i));
				}
			}

			segments.Sort();

			// First pass: bottom faces, all drawn with bottomBrush and the final flag false.
			for (int i = 0; i < segments.Count; i++)
			{
				Segment fig = segments[i] as Segment;
                isDrawn = fig.drawPie(pathOperator,
								pieRect, outCoefficient, pen, bottomBrush,
                                false);
				if (isDrawn)
				{
					// drawnIndex is overwritten on each success, so the last successful call
					// across all three passes decides the result.
					drawnIndex = fig.index;
				}
			}

			// Second pass: side walls in the same sorted order, after every bottom face has been
			// painted.
			for (int i = 0; i < segments.Count; i++)
			{
				Segment fig = segments[i] as Segment;
				int figIndex = fig.index;
				isDrawn = fig.drawWalls(pathOperator,
                                pieRect, outCoefficient,
                                depth3D, pen,
                                wbrushes[figIndex], wbrushes[figIndex]);
				if (isDrawn)
				{
					drawnIndex = fig.index;
				}
			}
			//Offset...
			pieRect.Offset(0, -depth3D);
            // Third pass: top faces in each piece's own brush. They are drawn last so that they
            // cover the walls.
            for (int i = 0; i < segments.Count; i++)
			{
				Segment fig = segments[i] as Segment;
				int figIndex = fig.index;
				isDrawn = fig.drawPie(pathOperator,
                                pieRect, outCoefficient, pen, brushes[figIndex],
                                true);
				if (isDrawn)
				{
					drawnIndex = figIndex;
				}
			}

			// pieRect has already been raised here, so the path data describes the top-face
			// position.
			getPathDataSimple(chart, pieRect, depth3D, chart.StartAngle >= 180.0, false);
            return drawnIndex;
		}

        /// <summary>
        /// Builds outline points for the doughnut's centre from two closed half-ellipses. For
        /// pieRect (0,0,100,60) and depth3D 20, the lower half (0 to 180 degrees, y downward) comes
        /// from (0,10,100,50), and the upper half comes from the same rectangle moved to
        /// (0,20,100,50).
        /// </summary>
        internal PointCollection getDoughnutCenter(RectangleF pieRect, float depth3D)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF ellipseRect = new RectangleF(
                                    pieRect.X, pieRect.Y + depth3D / 2f, 
                                    pieRect.Width, pieRect.Height - depth3D / 2f);
            path.StartFigure();
            path.AddArc(ellipseRect, 0f, 180f);
            path.CloseFigure();
            ellipseRect.Offset(0f, depth3D / 2f);
            path.StartFigure();
            path.AddArc(ellipseRect, 180f, 180f);
            path.CloseFigure();
            // Flatten replaces the arcs with line segments, so the path's points can be stored as
            // a plain point list. The points of both figures end up in one collection.
            path.Flatten();
            PointCollection res = new PointCollection(0);
            res.Add(path.PathData.Points);
            path.Dispose();
            return res;
        }

        /// <summary>
        /// Fills chart.pathData and chart.segmentData as parallel lists: entry k of segmentData is
        /// the piece index for outline k, or -1 for the doughnut centre. It runs after the drawing
        /// passes, so it reads whatever each segment's point collections hold at that moment.
        /// </summary>
        internal void getPathDataSimple(PieChart chart, RectangleF pieRect, float depth3D, bool reverse, bool doughnut)
        {
            PointContainer pathData = new PointContainer(0);
            // ArrayList.Clone is shallow: the copy holds the same Segment objects, and only the
            // list order is independent.
            ArrayList mySegments = (ArrayList)(this.segments.Clone());
            ArrayList segmentData = new ArrayList();

            // The centre outline is added first, and only when the depth is less than the
            // rectangle's height.
            if (doughnut && depth3D < pieRect.Height)
            {
                pathData.Add(getDoughnutCenter(pieRect, depth3D));
                segmentData.Add(-1);
            }

            // All top outlines come first, then all outer ones, then all inner ones. Each outline
            // is wrapped in its own PointCollection and paired with its segment's index.
            for (int i = 0; i < mySegments.Count; i++)
            {
                Segment segment = mySegments[i] as Segment;
                for (int j = 0; j < segment.topPointCollection.Count; j++)
                {
                    PointCollection t = new PointCollection(0);
                    t.Add(segment.topPointCollection[j]);
                    pathData.Add(t);
                    segmentData.Add(segment.index);
                }
            }

            // Outer outlines follow the top outlines, keeping the sorted segment order.
            for (int i = 0; i < mySegments.Count; i++)
            {
                Segment segment = mySegments[i] as Segment;
                for (int j = 0; j < segment.outerPointCollection.Count; j++)
                {
                    PointCollection t = new PointCollection(0);
                    t.Add(segment.outerPointCollection[j]);
                    pathData.Add(t);
                    segmentData.Add(segment.index);
                }
            }

            // Inner outlines come last, so a segment's entries end up spread across three blocks
            // of the lists.
            for (int i = 0; i < mySegments.Count; i++)
            {
                Segment segment = mySegments[i] as Segment;
                for (int j = 0; j < segment.innerPointCollection.Count; j++)
                {
                    PointCollection t = new PointCollection(0);
                    t.Add(segment.innerPointCollection[j]);
                    pathData.Add(t);
                    segmentData.Add(segment.index);
                }
            }

            // Both lists are assigned together so their lengths and positions stay matched.
            chart.segmentData = segmentData;
            chart.pathData = pathData;
        }

        /// <summary>
        /// Works from a sorted copy, so the order of this.segments used by the drawing passes is
        /// left unchanged.
        /// </summary>
        internal PointContainer getPathData(RectangleF pieRect, float depth3D, bool reverse, bool doughnut)
        {
            PointCollection pd = new PointCollection(0);
            PointContainer pathData = new PointContainer(0);
            ArrayList mySegments = (ArrayList)(this.segments.Clone());
            mySegments.Sort(new SegmentCmprr(0x00000000));
            // The doughnut centre outline is included under the same depth condition as in
            // getPathDataSimple.
            if (doughnut && depth3D < pieRect.Height)
            {
                pathData.Add(getDoughnutCenter(pieRect, depth3D));
            }
            if (pd.Count != 0)
                pathData.Add(pd);
            return pathData;
        }

        /// <summary>
        /// Mirrors drawPies: the same split, sort and three-pass order with the same return rule.
        /// Faces are drawn by drawDoughnut, which also takes doughnutRect and depth3D, and walls by
        /// drawDoughnutWalls.
        /// </summary>
        internal int drawDoughnuts(PieChart chart, PathOperator pathOperator, RectangleF pieRect, RectangleF doughnutRect, float[] angles,
                              Brush[] brushes, Brush[] wbrushes, bool[] pieceOut, float outCoefficient,
                              float depth3D, Brush bottomBrush, Brush interiorBrush, Pen pen)
        {
            int n = angles.Length;
            int drawnIndex = -1;
            bool isDrawn = false;

            if (n == 0)
            {
                return -1;
            }

            if (pieceOut.Length != n)
            {
                throw new Exception("ge");
            }

            // A single angle goes to the one-piece doughnut routine, and index 0 is returned when
            // it drew.
            if (n == 1)
            {
                isDrawn = drawOnePieceDoughnut(pathOperator, pieRect, doughnutRect, angles, brushes, wbrushes, pieceOut, outCoefficient, depth3D, bottomBrush, interiorBrush, pen);
                if (isDrawn)
                {
                    Segment res = new Segment(angles[0], angles[0], true, 360f + angles[0], 360f + angles[0], false, pieceOut[0], 0);

                    return 0;
                }
                return -1;
            }

            // Pieces are split exactly as in drawPies, giving two segments when a piece's ends
            // straddle 180 or wrap.
            this.segments = new ArrayList();
            for (int i = 0; i < n; i++)
            {
                int index = i;
                int next = (i + 1) % n;
                float startAngle = normalizeAngle(angles[index]);
                float endAngle = normalizeAngle(angles[next]);

                if (startAngle <= endAngle)
                    if ((startAngle >= 180.0 && endAngle >= 180.0) || (startAngle <= 180.0 && endAngle <= 180.0))
                    {
                        segments.Add(new Segment(angles[index], angles[index], true, angles[next], angles[next], true, pieceOut[i], i));
                        continue;
                    }
                if (startAngle >= 180.0)
                {
                    segments.Add(new Segment(angles[index], angles[index], true, 360f, angles[next], false, pieceOut[i], i));
                    segments.Add(new Segment(0f, angles[index], false, angles[next], angles[next], true, pieceOut[i], i));
                }
                else if (startAngle < 180.0)
                {
                    segments.Add(new Segment(angles[index], angles[index], true, 180f, angles[next], false, pieceOut[i], i));
                    segments.Add(new Segment(180f, angles[index], false, angles[next], angles[next], true, pieceOut[i], i));
                }
            }

            segments.Sort();

            // First pass: bottom rings drawn with bottomBrush and the final flag false.
            for (int i = 0; i < segments.Count; i++)
            {
                Segment fig = segments[i] as Segment;
                isDrawn = fig.drawDoughnut(pathOperator,
                                pieRect, doughnutRect, depth3D, outCoefficient, pen, bottomBrush,
                                false);
                if (isDrawn)
                {
                    drawnIndex = fig.index;
                }
            }

            // Second pass: walls between the inner and outer ellipses.
            for (int i = 0; i < segments.Count; i++)
            {
                Segment fig = segments[i] as Segment;
                int figIndex = fig.index;
                isDrawn = fig.drawDoughnutWalls(pathOperator,
                                pieRect, doughnutRect, outCoefficient,
                                depth3D, pen,
                                wbrushes[figIndex], wbrushes[figIndex]);
                if (isDrawn)
                {
                    drawnIndex = fig.index;
                }
            }
            //Offset...
            pieRect.Offset(0, -depth3D);
            // Both rectangles are raised together so the top ring lines up with the bottom ring.
            doughnutRect.Offset(0, -depth3D);
            // Third pass: top rings in each piece's brush, painted over the walls.
            for (int i = 0; i < segments.Count; i++)
            {
                Segment fig = segments[i] as Segment;
                int figIndex = fig.index;
                isDrawn = fig.drawDoughnut(pathOperator,
                                pieRect, doughnutRect, depth3D, outCoefficient, pen, brushes[figIndex],
                                true);
                if (isDrawn)
                {
                    drawnIndex = fig.index;
                }
            }

            // The raised doughnutRect is passed, so the centre outline is built from the inner
            // ellipse at top-face height.
            getPathDataSimple(chart, doughnutRect, depth3D, chart.StartAngle >= 180.0, true);
            return drawnIndex;
        }

        /// <summary>
        /// Returns the list from the most recent draw call, or null if nothing has been drawn. Both
        /// path-data methods clone this list, so they must follow a draw call.
        /// </summary>
        public ArrayList Segments
        {
            get{
                return this.segments;
            }
        }
	}
}
