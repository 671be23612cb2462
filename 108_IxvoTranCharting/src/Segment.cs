/*
 * Models one angular slice of a 3D pie or doughnut chart and draws its faces through a
 * caller-supplied PathOperator delegate. The constructor normalizes the slice's own angles into
 * 0–360 and keeps the enclosing piece's angles separately. That way a piece split into several
 * segments still draws its top face and its explode offset as one unit. CompareTo gives a
 * back-to-front painting order, and each wall method draws surfaces from farthest to nearest so
 * later fills cover earlier ones. Each face's outline is appended to one of three point
 * collections, which grow with every draw call and are not cleared by this class.
 */
using System;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Sortable slice of a chart piece; the IComparable order is the order in which slices should
    /// be painted.
    /// </summary>
    internal class Segment : IComparable
    {
        /// <summary>
        /// start and end are this slice's normalized angles in degrees; pieceStart and pieceEnd are
        /// the whole piece's angles, stored exactly as passed in.
        /// </summary>
        internal float start, pieceStart;
        /// <summary>
        /// When false, the public drawPie and drawDoughnut wrappers draw nothing, and the side wall
        /// at start is skipped.
        /// </summary>
        internal bool drawStart;
        internal float end, pieceEnd;
        /// <summary>
        /// When false, the side wall at end is skipped.
        /// </summary>
        internal bool drawEnd;
        /// <summary>
        /// Marks an exploded piece; the draw methods then shift their rectangles outward with
        /// getOutPiecePos.
        /// </summary>
        internal bool isOut;
        /// <summary>
        /// Stored here but not read by any code in this class.
        /// </summary>
        internal int index;
        internal float sweep, pieceSweep;
        /// <summary>
        /// Flattened outlines of the top faces, the radial side walls and the curved rim walls,
        /// appended as they are drawn.
        /// </summary>
        public PointCollection topPointCollection, innerPointCollection, outerPointCollection;

        public Segment(
            float start, float pieceStart, bool drawStart, 
            float end, float pieceEnd, bool drawEnd,
            bool isOut, int index)
        {
            // Example: start 350, end 10 gives -340, which normalizes to a sweep of 20. A full
            // circle (start 0, end 360) leaves 360 unchanged, so it is forced to 0, and every
            // sweep > 0 test then skips the curved walls.
            sweep = normalizeAngle(end - start);
            if (sweep == 360) sweep = 0;

            // Unlike sweep, a pieceSweep of 360 is kept, so a full piece still draws its top face.
            pieceSweep = normalizeAngle(pieceEnd - pieceStart);

            // After normalization, start and end lie in 0..360, with 360 itself kept as 360.
            this.start = normalizeAngle(start);
            this.pieceStart = pieceStart;
            this.drawStart = drawStart;

            this.end = normalizeAngle(end);
            this.pieceEnd = pieceEnd;
            this.drawEnd = drawEnd;

            this.isOut = isOut;
            this.index = index;

            topPointCollection = new PointCollection(0);
            innerPointCollection = new PointCollection(0);
            outerPointCollection = new PointCollection(0);
        }

        public float PieceStart
        {
            get
            {
                return this.pieceStart;
            }
        }

        public float PieceEnd
        {
            get
            {
                return this.pieceEnd;
            }
        }

        /// <summary>
        /// Orders segments back to front. In GDI+ angles run clockwise with Y pointing down, so 270
        /// is the far top of the ellipse and 90 is the near bottom.
        /// </summary>
        public int CompareTo(object obj)
        {
            Segment br = obj as Segment;
            // Reference equality only: two distinct segments with equal angles still go through
            // the full comparison.
            if (this == br) return 0;

            // The midpoint is the plain average of the stored angles. For example, 200..250 gives
            // 225 and counts as back half, while 20..60 gives 40 and counts as front half.
            float mp1 = (start + end) / 2;
            float mp2 = (br.start + br.end) / 2;

            // Any back-half segment (midpoint 180 or more) sorts before any front-half one, so it
            // is painted first.
            if (mp1 >= 180 && mp2 < 180) return -1;
            if (mp1 < 180 && mp2 >= 180) return 1;

            if (mp1 >= 180 && mp2 >= 180)
            {
                // Each back segment is ranked by its edge nearest 270. Example: 250..300 has
                // nearest edge 250, distance 20; 190..230 has distance 40. The first sorts earlier
                // because it lies deeper behind the chart.
                float tar1 = this.nearest(start, end, 270f);
                float tar2 = this.nearest(br.start, br.end, 270f);

                float d1 = Math.Abs(270f - tar1);
                float d2 = Math.Abs(270f - tar2);

                if (d1 < d2) return -1;
                else if (d1 > d2) return 1;
                else
                {
                    // On equal distances, a segment whose range contains 270 goes first.
                    if (start <= 270 && 270 < end) return -1;
                    else if (br.start <= 270 && 270 < br.end) return 1;
                    else return 0;
                }
            }

            if (mp1 < 180 && mp2 < 180)
            {
                // Front segments use the opposite rule: the one nearer 90 is the closest to the
                // viewer, so it sorts later and is painted on top.
                float tar1 = this.nearest(start, end, 90f);
                float tar2 = this.nearest(br.start, br.end, 90f);

                float d1 = Math.Abs(90f - tar1);
                float d2 = Math.Abs(90f - tar2);

                if (d1 < d2) return 1;
                else if (d1 > d2) return -1;
                else
                {
                    // On equal distances, a segment containing 90 goes last.
                    if (start <= 90 && 90 < end) return 1;
                    else if (br.start <= 90 && 90 < br.end) return -1;
                    else return 0;
                }
            }

            return 0;
        }

        public float nearest(float a1, float a2, float target)
        {
            // Returns whichever of a1 and a2 is closer to target; on a tie it returns a2.
            return Math.Abs(target - a1) < Math.Abs(target - a2) ? a1 : a2;
        }

        /// <summary>
        /// Brings an angle into 0..360 by whole turns. Example: -30 becomes 330 and 725 becomes 5.
        /// </summary>
        private float normalizeAngle(float angle)
        {
            while (angle < 0) angle += 360;
            while (angle > 360) angle -= 360;
            return angle;
        }

        /// <summary>
        /// Draws one ring-sector face, the area between the hole ellipse and the outer ellipse from
        /// angle through angle+sweep, and returns the delegate's result.
        /// </summary>
        internal bool drawDoughnut(
            PathOperator pathOperator,
            System.Drawing.RectangleF pieRect,
            System.Drawing.RectangleF doughnutRect,
            float angle, float sweep,
            float depth3D,
            bool pieceOut, float outCoefficient,
            Brush brush, Pen pen,
            bool isArea)
        {
            bool res = false;

            if (pieceOut)
            {
                // Both ellipses move by the same offset along the piece's mid-angle, so the hole
                // stays centred in an exploded piece.
                pieRect = getOutPiecePos(pieRect, outCoefficient, angle + (sweep / 2));
                doughnutRect = getOutPiecePos(doughnutRect, outCoefficient, angle + (sweep / 2));
            }

            GraphicsPath gp = new GraphicsPath();
            gp.StartFigure();
            // Reversing the inner arc makes it end at angle. The outer arc added next then starts
            // at the same angle, GDI+ joins them with a radial line, and CloseFigure supplies the
            // second radial edge.
            gp.AddArc(doughnutRect, angle, sweep);
            gp.Reverse();
            gp.AddArc(pieRect, angle, sweep);
            gp.CloseFigure();

            if (isArea)
            {
                // The outline is flattened on a clone so the path handed to the delegate keeps its
                // curves.
                GraphicsPath gptemp = (GraphicsPath)gp.Clone();
                gptemp.Flatten();
                topPointCollection.Add(gptemp.PathData.Points);
                gptemp.Dispose();
            }

            res = pathOperator(gp, brush, pen);

            gp.Dispose();

            return res;
        }        

        internal bool drawPie(
            PathOperator pathOperator,
            System.Drawing.RectangleF pieRect,
            float outCoefficient,
            Pen pen,
            Brush brush, bool asArea)
        {
            // The && short-circuits: with drawStart false, nothing is drawn and the result is
            // false. Note that pen and brush arrive here in the opposite order from the private
            // overload.
            return (drawStart && drawPie(pathOperator, pieRect,
                this.pieceStart, this.pieceSweep, isOut, outCoefficient, brush, pen, asArea));
        }

        internal bool drawDoughnut(
            PathOperator pathOperator,
            System.Drawing.RectangleF pieRect,
            System.Drawing.RectangleF doughnutRect,
            float depth3D, float outCoefficient,
            Pen pen,
            Brush brush, bool isTop)
        {
            // isTop is passed on as isArea, so only top faces add their outline to
            // topPointCollection.
            return (drawStart && drawDoughnut(pathOperator, pieRect, doughnutRect,
                this.pieceStart, this.pieceSweep, depth3D, isOut,
                outCoefficient, brush, pen, isTop));
        }

        /// <summary>
        /// Draws a doughnut slice's walls from farthest to nearest: the far curved wall, then the
        /// two radial side walls, then the near curved wall. Returns true if any drawing call
        /// returned true.
        /// </summary>
        internal bool drawDoughnutWalls(PathOperator pathOperator,
            System.Drawing.RectangleF pieRect, System.Drawing.RectangleF doughnutRect,
            float outCoefficient, float depth3D, Pen pen,
            Brush interior, Brush outWall)
        {
            bool res = false, tres = false;

            // Back-half slice: the outer rim faces away from the viewer, so it is drawn first with
            // the interior brush and not recorded.
            if (start >= 180)
            {
                if (sweep > 0)
                {
                    tres = drawOuterWall(pathOperator, pieRect, pieceStart, pieceSweep, start, sweep,
                        isOut, false, depth3D, outCoefficient, interior, pen, false);
                    if (tres) res = true;
                }

                // The side wall at the edge nearer 270 is deeper in the scene and is drawn first.
                // Example: start 200, end 260 gives distances 70 and 10, so the wall at end is
                // drawn first.
                float d1 = Math.Abs(270 - start);
                float d2 = Math.Abs(270 - end);

                float angle1 = 0, angle2 = 0;
                bool drawAngle1 = false, drawAngle2 = false;

                if (d1 < d2)
                {
                    angle1 = start; drawAngle1 = drawStart;
                    angle2 = end; drawAngle2 = drawEnd;
                }
                else
                {
                    angle1 = end; drawAngle1 = drawEnd;
                    angle2 = start; drawAngle2 = drawStart;
                }

                // The pieceSweep > 0 guard keeps drawInnerDoughnutWall from locating its wall
                // point with a zero-length arc.
                if (drawAngle1 && pieceSweep > 0)
                {
                    tres = drawInnerDoughnutWall(pathOperator, pieRect, doughnutRect, pieceStart, pieceSweep, angle1,
                        isOut, depth3D, outCoefficient, interior, pen);
                    if (tres) res = true;
                }
                if (drawAngle2 && pieceSweep > 0)
                {
                    tres = drawInnerDoughnutWall(pathOperator, pieRect, doughnutRect, pieceStart, pieceSweep, angle2,
                        isOut, depth3D, outCoefficient, interior, pen);
                    if (tres) res = true;
                }

                // The hole's wall is the nearest surface of a back slice, so it is drawn last and
                // its outline is recorded.
                if (sweep > 0)
                {
                    tres = drawOuterWall(pathOperator, doughnutRect, pieceStart, pieceSweep, start, sweep,
                        isOut, true, depth3D, outCoefficient, interior, pen, true);
                    if (tres) res = true;
                }
            }
            else if (start < 180)
            {
                // Front-half slice: the hole's wall is now behind the rest, so it is drawn first
                // and not recorded.
                if (sweep > 0)
                {
                    tres = drawOuterWall(pathOperator, doughnutRect, pieceStart, pieceSweep, start, sweep,
                        isOut, true, depth3D, outCoefficient, interior, pen, false);
                    if (tres) res = true;
                }

                float d1 = Math.Abs(90 - start);
                float d2 = Math.Abs(90 - end);

                float angle1 = 0, angle2 = 0;
                bool drawAngle1 = false, drawAngle2 = false;

                // For front slices the comparison is reversed: the edge farther from 90 is deeper
                // and is drawn first.
                if (d1 > d2)
                {
                    angle1 = start; drawAngle1 = drawStart;
                    angle2 = end; drawAngle2 = drawEnd;
                }
                else
                {
                    angle1 = end; drawAngle1 = drawEnd;
                    angle2 = start; drawAngle2 = drawStart;
                }

                if (drawAngle1 && pieceSweep > 0)
                {
                    tres = drawInnerDoughnutWall(pathOperator, pieRect, doughnutRect, pieceStart, pieceSweep, angle1,
                        isOut, depth3D, outCoefficient, interior, pen);
                    if (tres) res = true;
                }
                if (drawAngle2 && pieceSweep > 0)
                {
                    tres = drawInnerDoughnutWall(pathOperator, pieRect, doughnutRect, pieceStart, pieceSweep, angle2,
                        isOut, depth3D, outCoefficient, interior, pen);
                    if (tres) res = true;
                }

                // The outer rim faces the viewer here, so it is drawn last with outWall and its
                // outline is recorded.
                if (sweep > 0)
                {
                    tres = drawOuterWall(pathOperator, pieRect, pieceStart, pieceSweep, start, sweep,
                        isOut, false, depth3D, outCoefficient, outWall, pen, true);
                    if (tres) res = true;
                }
            }

            return res;
        }

        /// <summary>
        /// Same painting order as drawDoughnutWalls, for a slice without a hole, so the side walls
        /// meet at the ellipse centre.
        /// </summary>
        internal bool drawWalls(PathOperator pathOperator,
            System.Drawing.RectangleF pieRect,
            float outCoefficient, float depth3D, 
            Pen pen,
            Brush interior, Brush outWall)
        {
            bool res = false, tres = false;

            // A back slice's visible sides are only its far rim and radial walls; no front rim
            // wall is drawn in this branch.
            if (start >= 180)
            {
                if (sweep > 0)
                {
                    tres = drawOuterWall(pathOperator, pieRect, pieceStart, pieceSweep, start, sweep,
                        isOut, false, depth3D, outCoefficient, interior, pen, false);
                    if (tres) res = true;
                }

                float d1 = Math.Abs(270 - start);
                float d2 = Math.Abs(270 - end);

                float angle1 = 0, angle2 = 0;
                bool drawAngle1 = false, drawAngle2 = false;

                if (d1 < d2)
                {
                    angle1 = start; drawAngle1 = drawStart;
                    angle2 = end; drawAngle2 = drawEnd;
                }
                else
                {
                    angle1 = end; drawAngle1 = drawEnd;
                    angle2 = start; drawAngle2 = drawStart;
                }

                if (drawAngle1 && pieceSweep > 0)
                {
                    tres = drawInnerWall(pathOperator, pieRect, pieceStart, pieceSweep, angle1,
                        isOut, outCoefficient, depth3D, interior, pen);
                    if (tres) res = true;
                }
                if (drawAngle2 && pieceSweep > 0)
                {
                    tres = drawInnerWall(pathOperator, pieRect, pieceStart, pieceSweep, angle2,
                        isOut, outCoefficient, depth3D, interior, pen);
                    if (tres) res = true;
                }
            }
            else if (start < 180)
            {
                // A front slice has no far rim to draw, so it starts directly with the side walls
                // and their deeper-first order.
                float d1 = Math.Abs(90 - start);
                float d2 = Math.Abs(90 - end);

                float angle1 = 0, angle2 = 0;
                bool drawAngle1 = false, drawAngle2 = false;

                if (d1 > d2)
                {
                    angle1 = start; drawAngle1 = drawStart;
                    angle2 = end; drawAngle2 = drawEnd;
                }
                else
                {
                    angle1 = end; drawAngle1 = drawEnd;
                    angle2 = start; drawAngle2 = drawStart;
                }

                if (drawAngle1 && pieceSweep > 0)
                {
                    tres = drawInnerWall(pathOperator, pieRect, pieceStart, pieceSweep, angle1,
                        isOut, outCoefficient, depth3D, interior, pen);
                    if (tres) res = true;
                }
                if (drawAngle2 && pieceSweep > 0)
                {
                    tres = drawInnerWall(pathOperator, pieRect, pieceStart, pieceSweep, angle2,
                        isOut, outCoefficient, depth3D, interior, pen);
                    if (tres) res = true;
                }

                // The visible front rim is drawn last, over the side walls, and its outline is
                // recorded.
                if (sweep > 0)
                {
                    tres = drawOuterWall(pathOperator, pieRect, pieceStart, pieceSweep, start, sweep,
                        isOut, false, depth3D, outCoefficient, outWall, pen, true);
                    if (tres) res = true;
                }
            }

            return res;
        }



        /// <summary>
        /// Draws a filled pie wedge from angle through angle+sweep on pieRect, shifted outward if
        /// exploded, and returns the delegate's result.
        /// </summary>
        private bool drawPie(PathOperator pathOperator,
            System.Drawing.RectangleF pieRect, float angle, float sweep,
            bool pieceOut, float outCoefficient, Brush brush, Pen pen, bool isArea)
        {
            bool res = false;
            if (pieceOut) pieRect = getOutPiecePos(pieRect, outCoefficient, angle + (sweep / 2));

            GraphicsPath gp = new GraphicsPath();
            gp.AddPie(pieRect.X, pieRect.Y, pieRect.Width, pieRect.Height, angle, sweep);

            if (isArea)
            {
                GraphicsPath gptemp = (GraphicsPath)gp.Clone();
                gptemp.Flatten();
                topPointCollection.Add(gptemp.PathData.Points);
                gptemp.Dispose();
            }

            res = pathOperator(gp, brush, pen);

            gp.Dispose();

            return res;
        }

        /// <summary>
        /// Builds the curved band between the ellipse at pieRect and the same ellipse raised by
        /// depth3D, over this slice's angle and sweep. The explode shift uses the piece's
        /// mid-angle, so all segments of one piece move together.
        /// </summary>
        private bool drawOuterWall(PathOperator pathOperator,
            System.Drawing.RectangleF pieRect,
            float pieceAngle, float pieceSweep,
            float angle, float sweep,
            bool pieceOut, bool doughnut, float depth3D, float outCoefficient,
            Brush brush, Pen pen, bool isArea)
        {
            bool res = false;
            // A translucent black (alpha 100) overlay that darkens the wall after the base fill.
            SolidBrush sbrush = new SolidBrush(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Black));
            if (pieceOut) pieRect = getOutPiecePos(pieRect, outCoefficient, pieceAngle + (pieceSweep / 2));

            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(pieRect, angle, sweep);

            // The arc ends at angle+sweep; the vertical edge starts at that end point and rises by
            // depth3D.
            System.Drawing.PointF pt1 = gp.GetLastPoint();
            System.Drawing.PointF pt2 = new System.Drawing.PointF(pt1.X, pt1.Y - depth3D);
            gp.AddLine(pt1, pt2);

            // Negative Y moves the ellipse up. The upper arc runs backwards from angle+sweep to
            // angle, so the figure is a continuous loop.
            pieRect.Offset(0, -depth3D);
            gp.AddArc(pieRect, angle + sweep, -sweep);

            gp.CloseFigure();

            // The first pass fills with the given brush and no pen; its result is discarded.
            pathOperator(gp, brush, null);

            if (isArea)
            {
                // This undoes the earlier upward shift so the recorded outline is rebuilt from the
                // base ellipse, using the same points as the drawn band.
                pieRect.Offset(0, depth3D);
                GraphicsPath gptemp = new GraphicsPath();
                gptemp.AddArc(pieRect, angle, sweep);

                gptemp.AddLine(pt1, pt2);

                pieRect.Offset(0, -depth3D);
                gptemp.AddArc(pieRect, angle + sweep, -sweep);

                gptemp.Flatten();
                outerPointCollection.Add(gptemp.PathPoints);
                gptemp.Dispose();
            }

            // The overlay pass with the pen supplies the returned result.
            res = pathOperator(gp, sbrush, pen);
            gp.Dispose();

            return res;
        }

        /// <summary>
        /// Draws the radial side wall of a doughnut slice at the single angle given: a
        /// quadrilateral from the hole rim to the outer rim, raised by depth3D. Its outline is
        /// always added to innerPointCollection.
        /// </summary>
        private bool drawInnerDoughnutWall(PathOperator pathOperator,
            System.Drawing.RectangleF pieRect, System.Drawing.RectangleF doughnutRect,
            float pangle, float psweep, float angle, bool pieceOut, float depth3D,
            float outCoefficient,
            Brush brush, Pen pen)
        {
            bool res = false;
            Brush sbrush = new SolidBrush(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Black));
            if (pieceOut)
            {
                pieRect = getOutPiecePos(pieRect, outCoefficient, pangle + (psweep / 2));
                doughnutRect = getOutPiecePos(doughnutRect, outCoefficient, pangle + (psweep / 2));
            }

            GraphicsPath gp1 = new GraphicsPath();
            GraphicsPath gp = new GraphicsPath();
            // Any arc ending at angle yields the ellipse point at that angle through GetLastPoint.
            // This requires psweep > 0, which the callers check.
            gp1.AddArc(doughnutRect, angle - psweep, psweep);

            System.Drawing.PointF pt1 = gp1.GetLastPoint();

            // The same path object is reused to find the matching point on the outer ellipse.
            gp1.Reset();
            gp1.AddArc(pieRect, angle - psweep, psweep);

            System.Drawing.PointF p1 = new System.Drawing.PointF(pt1.X, pt1.Y - depth3D);
            System.Drawing.PointF pt2 = gp1.GetLastPoint();
            System.Drawing.PointF p2 = new System.Drawing.PointF(pt2.X, pt2.Y - depth3D);

            // The four lines go bottom-inner, top-inner, top-outer, bottom-outer, back to start.
            gp.AddLine(pt1, p1);
            gp.AddLine(p1, p2);
            gp.AddLine(p2, pt2);
            gp.AddLine(pt2, pt1);
            gp.CloseFigure();

            innerPointCollection.Add(gp.PathData.Points);

            // Fill with the given brush, then the darkening overlay with the pen, as in
            // drawOuterWall; only the second result is returned.
            pathOperator(gp, brush, null);

            res = pathOperator(gp, sbrush, pen);
            gp.Dispose();
            gp1.Dispose();

            return res;
        }

        /// <summary>
        /// Like drawInnerDoughnutWall, but the wall's inner edge is the ellipse centre, as in a
        /// solid pie.
        /// </summary>
        private bool drawInnerWall(PathOperator pathOperator,
            System.Drawing.RectangleF pieRect,
            float pangle, float psweep, float angle,
            bool pieceOut, float outCoefficient, float depth3D,
            Brush brush, Pen pen)
        {
            bool res = false;

            if (pieceOut) pieRect = getOutPiecePos(pieRect, outCoefficient, pangle + (psweep / 2));

            Brush sbrush = new SolidBrush(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Black));

            GraphicsPath gp1 = new GraphicsPath();
            GraphicsPath gp = new GraphicsPath();
            gp1.AddArc(pieRect, angle - psweep, psweep);

            // The ellipse centre, the shared apex of every slice of a plain pie.
            System.Drawing.PointF pt1 = new System.Drawing.PointF(pieRect.Left + pieRect.Width / 2, pieRect.Top + pieRect.Height / 2);
            System.Drawing.PointF p1 = new System.Drawing.PointF(pt1.X, pt1.Y - depth3D);
            System.Drawing.PointF pt2 = gp1.GetLastPoint();
            System.Drawing.PointF p2 = new System.Drawing.PointF(pt2.X, pt2.Y - depth3D);

            gp.AddLine(pt1, p1);
            gp.AddLine(p1, p2);
            gp.AddLine(p2, pt2);
            gp.AddLine(pt2, pt1);
            gp.CloseFigure();

            innerPointCollection.Add(gp.PathData.Points);

            pathOperator(gp, brush, null);

            res = pathOperator(gp, sbrush, pen);
            gp.Dispose();
            gp1.Dispose();

            return res;
        }

        /// <summary>
        /// Moves an ellipse outward along angle by outCoefficient percent of the centre-to-rim
        /// vector. Example: rect (0,0,200,100), angle 0, coefficient 10 gives rim point (200,50)
        /// and centre (100,50), so the offset is (10,0); angle 90 gives (100,100) and an offset of
        /// (0,5).
        /// </summary>
        private System.Drawing.RectangleF getOutPiecePos(
            System.Drawing.RectangleF rect, float outCoefficient, float angle)
        {
            float cx = rect.X + rect.Width / 2;
            float cy = rect.Y + rect.Height / 2;

            GraphicsPath gp = new GraphicsPath();
            // A one-degree arc that ends at angle gives the rim point at that angle through
            // GetLastPoint.
            gp.AddArc(rect, angle - 1f, 1f);
            System.Drawing.PointF p = gp.GetLastPoint();
            gp.Dispose();

            float dx = p.X - cx;
            float dy = p.Y - cy;

            // The rectangle is offset without resizing, so the exploded ellipse keeps its size.
            rect.Offset(dx * outCoefficient / 100, dy * outCoefficient / 100);
            return rect;
        }
    }
}
