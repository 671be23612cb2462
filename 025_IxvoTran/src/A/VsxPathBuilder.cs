using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Vsx;
using WpfPoint = System.Windows.Point;

namespace A
{
    /// <summary>
    /// Turns a sequence of VSX drawing commands into path geometry.
    /// </summary>
    internal class VsxPathBuilder : GeometryVisitor
    {
        private Diagram diagram;
        private PathFigure figure;
        private double currentX, currentY;
        private double? startX, startY;
        private PathGeometry path;

        /// <summary>
        /// Initializes the path converter.
        /// </summary>
        /// <param name="diagram">Reference to the diagram.</param>
        public VsxPathBuilder(Diagram diagram)
        {
            this.diagram = diagram;
            Path = new PathGeometry();
        }

        /// <summary>
        /// Finishes the path.
        /// </summary>
        public void FinishFigure()
        {
            // A figure is closed only when the pen ends within 0.001 of its start in both axes;
            // figure itself is not reset here.
            if(figure != null)
            {
                if(startX.HasValue)
                    if(startY.HasValue &&
                        Math.Abs(startX.Value - currentX) < 0.001)
                        if(Math.Abs(startY.Value - currentY) < 0.001)
                            figure.IsClosed = true;
            }
        }

        /// <summary>
        /// Moves the pen to the specified point.
        /// </summary>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        public override void MoveTo(
            double x, double y)
        {
            // The previous figure must be finished before a new one replaces it, or its closing
            // check would be lost.
            FinishFigure();

            figure = new PathFigure();
            // The figure is added to the path at once, so a MoveTo with no following segments
            // still leaves an empty figure.
            Path.Figures.Add(figure);

            currentX = GraphicsUnit.Inch.Convert(x, diagram.MeasureUnit);
            currentY = GraphicsUnit.Inch.Convert(y, diagram.MeasureUnit);
            startX = currentX;
            startY = currentY;

            figure.StartPoint = new WpfPoint(currentX, currentY);
        }

        /// <summary>
        /// Draws a line from the current position of the pen to the specified point.
        /// </summary>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        public override void LineTo(
            double x, double y)
        {
            // Drawing commands that arrive before any MoveTo are ignored.
            if(figure == null)
                return;

            double x2 = GraphicsUnit.Inch.Convert(x, diagram.MeasureUnit);
            double y2 = GraphicsUnit.Inch.Convert(y, diagram.MeasureUnit);

            figure.Segments.Add(
                new LineSegment(new WpfPoint(x2, y2), true));
            currentX = x2;
            currentY = y2;
        }

        /// <summary>
        /// Draws an circle shaped arc from the current position of the pen to specified point.
        /// </summary>
        /// <param name="cpx">X-coordinate of the arc's control point.</param>
        /// <param name="cpy">Y-coordinate of the arc's control point.</param>
        /// <param name="x">X-coordinate of the endpoint.</param>
        /// <param name="y">Y-coordinate of the endpoint.</param>
        /// <param name="angle">The angle in degrees the arc is rotated from the current coordinate system.</param>
        /// <param name="ratio">Ratio of the horizontal radius to the vertical radius.</param>
        /// <remarks>
        /// The arc is drawn from the current position of the pen to the specified (x,y) point.
        /// The angle specifies how much the arc should be rotated on its center.
        /// The ratio gives the ratio between the horizontal radius and the vertical radius.
        /// </remarks>
        public override void EllipticalArcTo(double cpx, double cpy,
            double x, double y, double angle, double ratio)
        {
            if(figure == null)
                return;

            // currentX and currentY are already in diagram units, so only the new points need
            // converting.
            double cpx2 = GraphicsUnit.Inch.Convert(cpx, diagram.MeasureUnit);
            double cpy2 = GraphicsUnit.Inch.Convert(cpy, diagram.MeasureUnit);
            double x2 = GraphicsUnit.Inch.Convert(x, diagram.MeasureUnit);
            double y2 = GraphicsUnit.Inch.Convert(y, diagram.MeasureUnit);
            double a = IxvoTran.Utilities.Degrees(angle);
            double r = ratio;

            EllipticalArc ar = new EllipticalArc(
                new List<IxvoTran.Vsx.Point>(
                new IxvoTran.Vsx.Point[] { new IxvoTran.Vsx.Point(currentX, currentY),
                new IxvoTran.Vsx.Point(cpx2, cpy2),
                new IxvoTran.Vsx.Point(x2, y2) }), a, r);

            // The WPF arc takes half the computed bounds as its radii, sets the large-arc flag for
            // sweeps above 180 degrees, and picks its direction from the sign of the sweep.
            figure.Segments.Add(
                new ArcSegment(new WpfPoint(x2, y2),
                new Size(ar.Bounds.Width / 2, ar.Bounds.Height / 2),
                a, Math.Abs(ar.Sweep) > 180,
                ar.Sweep > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true));
            currentX = x2;
            currentY = y2;
        }

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="cpx">X-coordinate of the ellipses center.</param>
        /// <param name="cpy">Y-coordinate of the ellipse's center.</param>
        /// <param name="ax">X-coordinate of the start point.</param>
        /// <param name="ay">Y-coordinate of the start point.</param>
        /// <param name="bx">X-coordinate of the end point.</param>
        /// <param name="by">Y-coordinate of the end point.</param>
        /// <remarks>
        /// This method translates to 2 ellipse shaped arcs.
        /// </remarks>
        public override void Ellipse(double cpx, double cpy,
            double ax, double ay, double bx, double by)
        {
            // Unlike the other commands, an ellipse with no open figure starts one at its start
            // point instead of being ignored.
            double cpx2 = GraphicsUnit.Inch.Convert(cpx, diagram.MeasureUnit);
            double cpy2 = GraphicsUnit.Inch.Convert(cpy, diagram.MeasureUnit);
            double ax2 = GraphicsUnit.Inch.Convert(ax, diagram.MeasureUnit);
            double ay2 = GraphicsUnit.Inch.Convert(ay, diagram.MeasureUnit);
            double bx2 = GraphicsUnit.Inch.Convert(bx, diagram.MeasureUnit);
            double by2 = GraphicsUnit.Inch.Convert(by, diagram.MeasureUnit);

            if(figure == null)
            {
                figure = new PathFigure();
                figure.StartPoint = new WpfPoint(ax2, ay2);
                Path.Figures.Add(figure);
                currentX = ax2;
                currentY = ay2;
                startX = ax2;
                startY = ay2;
            }

            IxvoTran.Vsx.Ellipse f =
                new IxvoTran.Vsx.Ellipse(
                new IxvoTran.Vsx.Point(cpx2, cpy2),
                new IxvoTran.Vsx.Point(ax2, ay2),
                new IxvoTran.Vsx.Point(bx2, by2));

            // Nothing is added when the ellipse has no bounds. The pen position is left unchanged.
            if(f.Bounds != null)
                DG.JV(figure, ToRect(f.Bounds), 0, 360, false);
        }

        /// <summary>
        /// Draws an arc.
        /// </summary>
        /// <param name="x">X-coordinate of the endpoint.</param>
        /// <param name="y">Y-coordinate of the endpoint.</param>
        /// <param name="a">Arc angle.</param>
        public override void ArcTo(double x, double y, double a)
        {
            if(figure == null)
                return;

            // This expects the start point to be specified.

            double x2 = GraphicsUnit.Inch.Convert(x, diagram.MeasureUnit);
            double y2 = GraphicsUnit.Inch.Convert(y, diagram.MeasureUnit);
            // The arc parameter is a distance, so it is converted like a coordinate; it is the
            // bulge between the chord and the arc, and its sign picks the side.
            double a2 = GraphicsUnit.Inch.Convert(a, diagram.MeasureUnit);
            if(a2 == 0)
            {
                LineTo(x, y);
                return;
            }
            WpfPoint start = new WpfPoint(currentX, currentY);
            WpfPoint end = new WpfPoint(x2, y2);
            double dx = currentX - x2, dy = currentY - y2;

            double angle = a2;
            double len = Math.Sqrt(dx * dx + dy * dy);
            // Radius from chord length L and bulge h: (4h^2 + L^2) / (8|h|). With L = 4 and h = 2
            // this gives 2, a half circle.
            double r = (4 * angle * angle + len * len) / (8 * Math.Abs(angle));
            WpfPoint m = new WpfPoint((currentX + x2) / 2, (currentY + y2) / 2);
            Vector n = new Vector(
                end.X - start.X, end.Y - start.Y);
            n.Normalize();
            // The centre lies r - |h| from the chord midpoint, so for L = 4, h = 2 it is the
            // midpoint itself; the sign of the bulge decides which helper gives the direction.
            WpfPoint center = angle > 0 ?
                m + IxvoTran.Utilities.PH(n) * (r - angle) : 
                m + IxvoTran.Utilities.ZH(n) * (r + angle);

            // n1 only receives the distances, which are not used.
            double n1 = 0, n2 = 0, n12 = 0;
            IxvoTran.Geometry2D.Convert.CartesianToPolar(
                center, start, ref n2, ref n1);
            IxvoTran.Geometry2D.Convert.CartesianToPolar(
                center, end, ref n12, ref n1);
            // The angles are negated before they are passed on below.
            n2 = -n2;
            n12 = -n12;

            // This makes the sweep n12 - n2 negative for a negative bulge and positive otherwise,
            // adding 360 where the raw angles would give the wrong sign.
            if(angle < 0)
            {
                if(n12 > n2) n2 += 360;
            }
            else
            {
                if(n12 < n2) n12 += 360;
            }

            // Passes the circle's bounding square, the start angle and the sweep.
            DG.JV(figure, new System.Windows.Rect(
                center.X - r, center.Y - r, r * 2, r * 2),
                n2, n12 - n2, false);
            currentX = x2;
            currentY = y2;
        }

        /// <summary>
        /// Draws connected lines.
        /// </summary>
        /// <param name="x">X-coordinate of the endpoint.</param>
        /// <param name="y">Y-coordinate of the endpoint.</param>
        /// <param name="polyline">Array of x, y pairs for the lines.</param>
        /// <remarks>
        /// Points closer than two pixels to the previously added point are skipped.
        /// </remarks>
        public override void PolylineTo(double x, double y, double[] polyline)
        {
            if(figure == null)
                return;

            // Points are thinned against two pixels, converted to diagram units.
            double minDist = Constants.GetPixel(diagram.MeasureUnit) * 2;
            GraphicsUnit unit = diagram.MeasureUnit;
            List<WpfPoint> points = new List<WpfPoint>((polyline.Length / 2) + 1);
            WpfPoint? point = null;
            // Integer division ignores a trailing odd value in the array.
            for(int i = 0; i < polyline.Length / 2; i++)
            {
                double pointX = GraphicsUnit.Inch.Convert(polyline[i * 2], unit);
                double pointY = GraphicsUnit.Inch.Convert(polyline[i * 2 + 1], unit);
                if(point.HasValue)
                {
                    // The distance is |dx| + |dy| to the last kept point, not to the last input
                    // point; the first point is always kept.
                    double delta = Math.Abs(pointX - point.Value.X) +
                        Math.Abs(pointY - point.Value.Y);
                    if(delta <= minDist)
                        continue;
                }

                point = new WpfPoint(pointX, pointY);
                points.Add(point.Value);
            }

            WpfPoint pt = new WpfPoint(
                GraphicsUnit.Inch.Convert(x, unit),
                GraphicsUnit.Inch.Convert(y, unit));
            // The endpoint is always appended, even when it lies within the thinning distance.
            points.Add(pt);

            figure.Segments.Add(
                new PolyLineSegment(points, true));
            currentX = pt.X;
            currentY = pt.Y;
        }

        private System.Windows.Rect ToRect(IxvoTran.Vsx.Rect rect)
        {
            return new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        /// <summary>
        /// Returns the path that was formed by the commands.
        /// </summary>
        public PathGeometry Path
        {
            get { return path; }
            set { path = value; }
        }
    }
}
