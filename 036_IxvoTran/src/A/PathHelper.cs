/*
 * Geometry helpers for drawing SVG content with WPF types, with all angles in degrees:
 * trigonometry, distances, segment angles, polar conversion, line and ellipse-line intersection,
 * an elliptical-arc builder, an enlargement factor and marker placement. AddMarkers chooses the
 * start, mid and end marker for an element, falling back to its generic Marker, and calls
 * CreateMarkers on the element's PathDescriptor list. Before the end pass it reverses that list in
 * place, so the last point can be handled like a first point. CreateMarkers builds a per-position
 * transform from the point, marker scale, orientation and reference point, and appends a GdiMarker
 * to element.Markers for the renderer to draw later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Svg;
using System.Windows.Media;
using System.Windows;
using System.Collections;


namespace A
{
    internal class PathHelper
    {
        public PathHelper()
        {
        }

        public static double DegreesToRadians(double degrees)
        {
            return Math.PI / 180d * degrees;
        }

        /// <summary>
        /// Adds to the given path geometry the elliptical arc
        /// between two points.
        /// </summary>
        public void ApplyArcRotation(PathGeometry geometry, Point start, Point end, Point radius, double rotation, double largeArc, double sweep)
        {
            double x1 = start.X;
            double y1 = start.Y;
            double x2 = end.X;
            double y2 = end.Y;
            double rx = radius.X;
            double ry = radius.Y;

            // Moves the half-difference of the endpoints into the ellipse's own axes by rotating
            // it through -rotation, the first step of converting an endpoint arc to a center arc.
            double x_p = this.CosDegrees(rotation) * ((x1 - x2) / 2) + this.SinDegrees(rotation) * ((y1 - y2) / 2);
            double y_p = -this.SinDegrees(rotation) * ((x1 - x2) / 2) + this.CosDegrees(rotation) * ((y1 - y2) / 2);

            double sign;
            // Math.Abs means a negative radicand, which occurs when the radii are too small to
            // span the endpoints, still yields a root instead of NaN. Equal start and end points
            // make the denominator zero, so the center comes out non-finite.
            double radicand = (rx * rx * ry * ry - rx * rx * y_p * y_p - ry * ry * x_p * x_p)
                / (rx * rx * y_p * y_p + ry * ry * x_p * x_p);

            sign = Math.Sqrt(Math.Abs(radicand));
            // Chooses between the two candidate centers: when the largeArc and sweep values are
            // equal, the negative root is taken.
            if (largeArc == sweep)
                sign = -sign;

            double cx_p = sign * ((rx * y_p) / ry);
            double cy_p = -sign * ((ry * x_p) / rx);

            // Rotates the center back through rotation and shifts it onto the midpoint of the
            // endpoints.
            double centerX = this.CosDegrees(rotation) * cx_p - this.SinDegrees(rotation) * cy_p + (x1 + x2) / 2;
            double centerY = this.SinDegrees(rotation) * cx_p + this.CosDegrees(rotation) * cy_p + (y1 + y2) / 2;

            double a1 = 0;
            double da = 0;

            double a2 = 0;

            // a1 and a2 are filled by reference through WYV.K from the center and each endpoint,
            // and are treated as degree angles from here on.
            WYV.K(new Point(centerX, centerY),
            start, ref a1, ref da);

            WYV.K(new Point(centerX, centerY),
            end, ref a2, ref da);

            // Subtracts the rotation from each negated angle, then adds 360 until a2 is at least
            // a1: a1 = 350 and a2 = 10 give a2 = 370 and dtheta = 20.
            a2 = -a2 - rotation;
            a1 = -a1 - rotation;
            while (a2 < a1) { a2 += 360; }
            double dtheta = a2 - a1;
            while (dtheta > 360) { dtheta -= 360; }
            while (dtheta < -360) { dtheta += 360; }

            // A set largeArc forces a span of at least 180 degrees and a clear one a span of at
            // most 180, by swapping dtheta for its complement with the opposite sign: dtheta = 20
            // with largeArc set becomes -340.
            if (largeArc != 0)
            {
                if (Math.Abs(dtheta) < 180)
                    dtheta = (360 - Math.Abs(dtheta)) * -Math
                        .Sign(dtheta);
            }
            else if (Math.Abs(dtheta) > 180)
                dtheta = (360 - Math.Abs(dtheta)) * -Math
                    .Sign(dtheta);

            Rect bbox = new Rect(centerX - rx, centerY - ry, rx * 2, ry * 2);

            // A positive sweep runs clockwise on screen; the segment rotates the ellipse by
            // rotation about its center.
            PathFigure pf = new PathFigure();
            pf.StartPoint = start;
            // The ArcSegment takes its large-arc flag and direction from the adjusted dtheta
            // rather than from the largeArc and sweep arguments; the final true makes the segment
            // stroked.
            pf.Segments.Add(new ArcSegment(end, new Size(rx, ry), rotation, Math.Abs(dtheta) > 180, dtheta > 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true));

            // Each call adds its own PathFigure, so the arc starts a separate figure rather than
            // continuing an existing one.
            geometry.Figures.Add(pf);
        }

        /// <summary>
        /// Sine of angle in degrees.
        /// </summary>
        private double SinDegrees(double angle)
        {
            return Math.Sin(angle / 180d * Math.PI);
        }

        /// <summary>
        /// Cosine of angle in degrees.
        /// </summary>
        private double CosDegrees(double angle)
        {
            return Math.Cos(angle / 180d * Math.PI);
        }

        /// <summary>
        /// Calculates distance from two points.
        /// </summary>
        public static double Distance(Point first, Point second)
        {
            double dx =
            second.X - first.X;
            double dy = second.Y - first.Y;

            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Calculates angle of line segment in degrees.
        /// </summary>
        internal static double LineAngle(Point start, Point end)
        {
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;

            // Atan2 gives a value in the range -180 to 180: a segment from (0,0) to (-1,0) gives
            // 180.
            return Math.Atan2(dy, dx) * 180 / Math.PI;
        }

        /// <summary>
        /// Bisector of two directions in degrees, taken through the smaller turn between them.
        /// </summary>
        private static double BisectAngle(double inAngle, double outAngle)
        {
            // Wraps the difference into the range -180 to 180 before halving: an incoming 170 and
            // an outgoing -170 give delta 20 and a bisector of 180, not 0.
            double delta = outAngle - inAngle;
            if (delta > 180)
                delta -= 360;
            else if (delta < -180)
                delta += 360;
            return inAngle + delta / 2;
        }

        /// <summary>
        /// Calculates an isounifrom path enlargment
        /// factor.
        /// </summary>
        public static double GetEnlargementFactor(PathGeometry path,
        Rect rect)
        {
            // Uses the ellipse inscribed in the path's bounds. It finds where the line from the
            // bounds' center to rect's farthest corner crosses that ellipse, scales the bounds by
            // the ratio of the corner distance to the crossing distance, and returns the scaled
            // width over the original width plus 2.
            Rect bounds = path.Bounds;
            Point center = new Point(bounds.X + bounds.
            Width / 2, bounds.Y + bounds.Height / 2);

            double width = bounds.Width;
            double height = bounds.Height;

            Point topLeft = new Point(rect.Left, rect.Top);
            Point topRight = new
            Point(rect.Right, rect.Top);
            Point bottomLeft = new Point(rect.Left, rect.Bottom);
            Point bottomRight = new Point(rect.Right, rect.
            Bottom);

            double topLeftDistance = Distance(topLeft, center);
            double topRightDistance = Distance(topRight, center);

            double bottomLeftDistance = Distance(bottomLeft, center);
            double bottomRightDistance = Distance(bottomRight, center);

            // Keyed by distance, so the farthest corner is last; an equal distance replaces the
            // corner stored under that key.
            var corners = new SortedList();

            corners[topLeftDistance] = topLeft;

            corners[topRightDistance] = topRight;

            corners[bottomLeftDistance] = bottomLeft;

            corners[bottomRightDistance] = bottomRight;

            Point farthest = (Point)corners.GetByIndex(corners.
            Count - 1);
            Point intersection = new Point(double.NaN, double.
            NaN);

            // The segment runs from the center outward to the corner, so the crossing that lies
            // within it is the one toward that corner.
            EllipseLineIntersection(bounds, center, farthest, ref intersection);

            double cornerDistance = Distance(center, farthest);
            double ellipseDistance = Distance(center, intersection);

            // Both sides grow by the same ratio. For example, bounds of 100x50 with the corner
            // twice as far as the crossing give a width of 200 and a return value of 200 / 100 + 2
            // = 4.
            double newWidth = width * (cornerDistance / ellipseDistance);
            double newHeight = height * (cornerDistance / ellipseDistance);

            Point location = new Point(
            center.X - newWidth / 2,
            center.Y - newHeight / 2);

            Rect enlarged = new Rect(location, new System.Windows.Size(
            newWidth, newHeight));

            return enlarged.Width / bounds.Width + 2;
        }

        public static void ToPolar(Point origin, Point point, ref
        double angle, ref double radius)
        {
            // Coincident points return angle 0 and radius 0, which avoids the 0/0 in the atan
            // below.
            if (origin == point)
            {
                angle = 0;
                radius = 0;
                return;
            }

            double dx = point.X - origin.X;
            double dy = point.Y - origin.Y;

            radius = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));

            // dy is negated so angles run counterclockwise on a y-down surface. A point straight
            // above the origin gives -dy/0 = +infinity and 90; a point at relative (-1,0) gives 0
            // + 180 = 180. Results lie between -90 and 270.
            angle = Math.Atan(-dy / dx) * 180 / Math.PI;
            if (dx < 0)
                angle = angle + 180;
        }

        /// <summary>
        /// Inverse of ToPolar, with y subtracted to match: an angle of 90 and radius r land r units
        /// above the origin.
        /// </summary>
        public static void PolarToPoint(Point origin, double angle, double radius, ref Point result)
        {
            // A radius within double.Epsilon of zero returns the origin unchanged.
            if (Math.Abs(radius) < double.Epsilon)
            {
                result =
                origin;
                return;
            }
            result.X = origin.X + Math.Cos(angle * Math.PI / 180) * radius;
            result.Y = origin.Y - Math.Sin(angle * Math.PI / 180) * radius;
        }

        /// <summary>
        /// Intersects the two infinite lines through a1-a2 and b1-b2 in slope-intercept form. The
        /// result stays (MinValue, MinValue) when both lines are vertical or when their slopes are
        /// equal.
        /// </summary>
        public static Point LineIntersection(Point a1, Point a2, Point b1, Point b2)
        {
            Point result = new Point(double.MinValue, double.MinValue);


            if(a1.X == a2.X)
            {
                if (b1.X == b2.X)
                    return result;
            }


            // Only line a is vertical: line b is evaluated at a's x.
            if (a1.X == a2.X)
            {
                double slope = (b1.Y - b2.Y) / (b1.X - b2.X);
                // This formula gives the y at x = 0: (0,1) and (2,5) give slope 2 and intercept
                // (0*5 - 2*1) / (0 - 2) = 1.
                double intercept = (b1.X * b2.Y - b2.X * b1.Y) / (b1.X - b2.X);

                result.X = a1.X;
                result.Y = slope * result.X + intercept;

                return result;
            }


            if (b1.X == b2.X)
            {
                double slope = (a1.Y - a2.Y) / (a1.X - a2.X);
                double intercept = (a1.X * a2.Y - a2.X * a1.Y) / (a1.X - a2.X);

                result.X = b1.X;
                result.Y = slope * result.X + intercept;

                return result;
            }

            double slope1;
            double intercept1;

            double slope2;
            double intercept2;
            slope1 = (a1.Y - a2.Y) / (a1.X - a2.X);
            intercept1 = (a1.X * a2.Y - a2.X * a1.Y) / (a1.X - a2.X);

            slope2 = (b1.Y - b2.Y) / (b1.X - b2.X);
            intercept2 = (b1.X * b2.Y - b2.X * b1.Y) / (b1.X - b2.X);

            if (slope1 != slope2)
            {
                // Solves slope1*x + intercept1 = slope2*x + intercept2 for x, then takes y from
                // line a at that x.
                result.X = (intercept2 - intercept1) / (slope1 - slope2);
                result.Y = slope1 * (intercept2 - intercept1) / (slope1 - slope2) + intercept1;
            }

            return result;
        }

        /// <summary>
        /// Intersects the ellipse inscribed in the rect with the line through the two points.
        /// result receives the first root that lies within the segment's bounding box, otherwise
        /// the second root without a check. When the line misses the ellipse, the square root of a
        /// negative number makes result NaN.
        /// </summary>
        public static void EllipseLineIntersection(Rect ellipse, Point lineStart,
        Point lineEnd, ref Point result)
        {
            Rect lineBounds = new Rect(lineStart, lineEnd);
            double x1 = lineStart.X;

            double y1 = lineStart.Y;
            double x2 = lineEnd.X;

            double y2 = lineEnd.Y;
            double root;

            // For a line that is not vertical within 0.0001, it substitutes y = slope*x +
            // intercept into ((x-cx)/rx)^2 + ((y-cy)/ry)^2 = 1, multiplied through by rx^2*ry^2.
            // That gives qa*x^2 + qb*x + qc = 0.
            if (Math.Abs(x1 - x2) > 0.0001)
            {
                double centerX = (ellipse.Left + ellipse.Right) / 2;
                double centerY = (ellipse.Top + ellipse.Bottom) / 2;
                double radiusX = (ellipse.Right - ellipse.Left) / 2;

                double radiusY = (ellipse.Bottom - ellipse.Top) / 2;
                double slope = (y1 - y2) / (x1 - x2);

                double intercept = (x1 * y2 - x2 * y1) / (x1 - x2);
                double qa = radiusY * radiusY + slope * slope * radiusX * radiusX;
                double qb = 2 * slope * (intercept - centerY) * radiusX * radiusX - 2 * centerX * radiusY * radiusY;

                double qc = radiusY * radiusY * centerX * centerX + radiusX * radiusX * (intercept - centerY) * (intercept -
                centerY) - radiusX * radiusX * radiusY * radiusY;

                double solutionX1;
                root = Math.Sqrt(qb * qb - 4 * qa * qc);

                // two solutions
                solutionX1 = (-qb + root) / (2 * qa);
                double solutionX2 = (-qb - root) / (2 * qa);
                double solutionY1 = slope * solutionX1 + intercept;

                double solutionY2 = slope * solutionX2 + intercept;
                result.X = solutionX1;

                result.Y = solutionY1;
                // Rect(lineStart, lineEnd) spans both points, so this test keeps a root that lies
                // on the segment and not merely on the extended line.
                if (result.X >= lineBounds.Left && result.X <= lineBounds.
                Right && result.Y >= lineBounds.Top && result.Y <= lineBounds.Bottom)
                {
                    return;

                }
                result.X = solutionX2;
                result.Y = solutionY2;
            }
            else
            {
                double centerX = (ellipse.Left + ellipse.Right) / 2;

                double centerY = (ellipse.Top + ellipse.Bottom) / 2;
                double radiusX = (ellipse.Right - ellipse.Left) / 2;
                double radiusY = (ellipse.Bottom - ellipse.Top) / 2;
                // For a near-vertical line x is fixed at lineStart.X and the ellipse equation is
                // solved for y = cy ± ry*sqrt(1 - ((x-cx)/rx)^2), with the upper root tried first.
                // An x outside the ellipse gives NaN.
                double x = x1;

                // vertical line intersects the ellipse 
                double top = centerY - (double)Math.Sqrt((1 - (x - centerX) * (x - centerX) / (radiusX * radiusX)) * radiusY * radiusY);
                double bottom = centerY + (double)Math.Sqrt((1 - (x - centerX) * (x - centerX) / (radiusX * radiusX)) * radiusY * radiusY);

                result.X = x;
                result.Y = top;

                if (result.X >= lineBounds.Left && result.X <= lineBounds.Right && result.Y >= lineBounds.Top && result.Y <= lineBounds.Bottom)
                {
                    return; // we've found first intersection
                }

                // The lower root is taken when the upper one falls outside the segment's box.
                result.X = x;
                result.Y = bottom;
            }
        }

        internal static void CreateMarkers(DrawingContext context,
        SvgElement element, SvgMarker marker, ArrayList points, string position)

        {
            // An empty point list produces no markers.
            if (points.Count == 0)
            {
                return;
            }

            bool closed = false;
            // Only entries whose Type equals this value receive a mid marker.
            int changeType = 1;

            // A path whose first and last points are equal counts as closed. This affects only the
            // start and end orientation, which then bisects the closing corner.
            if (((TYV)points[points.Count - 1]).Point == ((TYV)points[0]).Point)
            {
                closed = true;
            }

            double scale = 1;
            // With 'strokeWidth' units the marker size follows the element's pen thickness: a 3x3
            // marker with thickness 2 becomes 6x6.
            if (marker.MarkerUnits == "strokeWidth")
            {
                scale =
                element.Pen.Thickness;
            }
            double markerWidth = marker.MarkerWidth * scale;
            double markerHeight = marker.MarkerHeight * scale;

            Rect viewBox = marker.ViewBox;
            // Without a viewBox the marker's own size is used as the box, so scaleX and scaleY
            // both come out as 1.
            if (viewBox.IsEmpty)
            {
                viewBox = new Rect(0, 0, markerWidth, markerHeight);
            }
            double scaleX = markerWidth / viewBox.Width;
            double scaleY = markerHeight / viewBox.Height;

            // The larger axis scale is applied to both axes: a 6x6 marker over a 3x2 viewBox gives
            // scales 2 and 3, and 3 is used.
            double maxScale = Math.Max(scaleX, scaleY);
            // NaN never compares equal, so the first mid point can never be mistaken for a repeat.
            Point lastPoint = new Point(double.NaN, double.NaN);

            // mid
            if (position == "mid")
            {
                int i;

                // internal positions of path (not start and end points)
                for (i = 1; i < points.Count - 1; i++)
                {
                    // positions where orientation changes
                    if (((TYV)points[i]).Type == changeType)
                    {
                        PathGeometry path = marker.Path.Clone();
                        Matrix transform = new Matrix();

                        Point point = ((TYV)points[i]).Point;

                        // if the current point is repeated, do not calculate the same marker
                        if (point != lastPoint)
                        {
                            Point next, previous;
                            // When the neighbouring entry repeats this point, the one beyond it is
                            // used if it exists, so a duplicated vertex still gets a real
                            // direction. The previous side does the same with i - 2.
                            if (((TYV)points[i + 1]).Point != point || i + 2 >= points.Count)
                            {
                                next = ((TYV)points[i + 1]).Point;
                            }
                            else
                            {
                                next = ((TYV)points[i + 2]).Point;
                            }
                            if (((TYV)points[i - 1]).Point != point || i < 2)
                            {
                                previous = ((TYV)points[i - 1]).Point;
                            }
                            else
                            {
                                previous = ((TYV)points[i - 2]).Point;
                            }



                            // Prepended steps apply in reverse order of the calls: a marker-space
                            // point is first shifted by (-RefX, -RefY), then rotated, then scaled,
                            // then moved onto the vertex.
                            transform.TranslatePrepend(point.X, point.Y);
                            transform.ScalePrepend(maxScale, maxScale);
                            double angle = 0;
                            // 'auto' bisects the incoming and outgoing segment directions; any
                            // other orient string is converted through SvgHelper.J.
                            if (marker.Orient == "auto")
                            {

                                double outAngle = LineAngle(point, next);
                                double inAngle = LineAngle(previous, point);
                                angle = BisectAngle(inAngle, outAngle);
                            }
                            else
                            {

                                angle = SvgHelper.J(marker.Orient);
                            }
                            transform.RotatePrepend(angle);
                            transform.TranslatePrepend(-marker.RefX, -marker.RefY);

                            // In the mid case this transform replaces the cloned path's own
                            // Transform. The start/end case below instead composes onto it and
                            // also prepends the element's matrix.
                            path.Transform = new MatrixTransform(transform);

                            Pen pen = marker.Pen.Clone();
                            SvgTransformHandler.ResolvePenWithMatrix(transform, pen);

                            GdiMarker gdiMarker = new GdiMarker(marker, path.Clone(), pen, marker.Brush, transform);

                            element.Markers.Add(gdiMarker);

                            lastPoint = point;
                        }
                    }
                }
            }
            else
            {
                PathGeometry path = marker.Path.Clone();
                Matrix transform = new Matrix();

                // Start and end share this branch. For 'end' the list arrives reversed, so
                // points[0] is the path's last point.
                Point point = ((TYV)points[0]).Point;
                Point next;

                Point previous = new Point(double.NaN, double.NaN);
                // A duplicate of the first point is skipped by taking index 2, clamped to the list
                // end. With a single point, next equals point, and LineAngle then gives 0.
                if (points.Count > 1 && ((TYV)points[1]).Point != point)
                {
                    next = ((TYV)points[1]).Point;
                }
                else
                {
                    next = ((TYV)points[Math.Min(2, points.Count - 1)]).Point;
                }
                transform.TranslatePrepend(point.X, point.Y);
                transform.ScalePrepend(maxScale, maxScale);

                if (closed)
                {
                    // For a closed path, previous becomes the entry before the repeated closing
                    // point, so the marker bisects the corner where the path closes.
                    if (((TYV)points[points.Count - 1]).Point != point)
                    {
                        previous = ((TYV)points[points.Count - 1]).Point;
                    }
                    else
                    {
                        previous = ((TYV)points[Math.Max(points.Count - 2, 0)]).Point;
                    }
                }
                double angle = 0;
                if (marker.Orient == "auto")
                {
                    // previous is still NaN for an open path, and WYV.V(previous) chooses between
                    // a single-segment direction and the bisector. For 'end', LineAngle(next,
                    // point) on the reversed list is the direction of travel into the path's final
                    // point.
                    if (WYV.V(previous))
                    {
                        if (position == "start")
                        {
                            angle = LineAngle(point, next);
                        }
                        else
                        {
                            angle = LineAngle(next, point);
                        }
                    }
                    else
                    {
                        double outAngle = LineAngle(point, next);
                        double inAngle = LineAngle(previous, point);
                        angle = BisectAngle(inAngle, outAngle);
                    }
                }
                else
                {
                    angle = SvgHelper.J(marker.Orient);
                }
                transform.RotatePrepend(angle);
                transform.TranslatePrepend(-marker.RefX, -marker.
                RefY);

                // Composes onto the marker path's existing transform and prepends the element's
                // matrix, while the GdiMarker is given transform alone.
                Matrix pathTransform = path.Transform.Value;
                pathTransform.Prepend(transform);
                pathTransform.Prepend(SvgTransformHandler.ComputeMatrix(element, true, false));

                path.Transform = new MatrixTransform(pathTransform);
                Pen pen = marker.Pen.Clone();
                SvgTransformHandler.ResolvePenWithMatrix(transform, pen);

                GdiMarker gdiMarker = new GdiMarker(marker, path.Clone(), pen, marker.Brush, transform);

                element.Markers.Add(gdiMarker);
            }
        }

        /// <summary>
        /// Each position uses its specific marker when set, and otherwise falls back to
        /// element.Marker.
        /// </summary>
        internal static void AddMarkers(DrawingContext context, SvgElement element)
        {
            SvgMarker startMarker = null;
            SvgMarker midMarker;
            midMarker =
            null;
            SvgMarker endMarker = null;
            ArrayList points = element

                .PathDescriptor;
            if (element.MarkerStart != null)
            {
                startMarker = element.MarkerStart;
            }
            else if (element.Marker != null)
            {
                startMarker = element.Marker;
            }

            if (element.MarkerEnd != null)
            {
                endMarker = element.MarkerEnd;
            }
            else if (element.Marker != null)
            {
                endMarker = element.Marker;
            }

            if (element.MarkerMid != null)
            {
                midMarker = element.MarkerMid;
            }
            else if (element.Marker != null)
            {
                midMarker = element.Marker;
            }

            if (startMarker != null)
            {
                CreateMarkers(context, element, startMarker, points, "start");
            }
            if (midMarker != null)
            {
                CreateMarkers(context, element, midMarker, points, "mid");
            }
            if (endMarker != null)
            {
                // The reversal comes after the start and mid passes because ArrayList.Reverse
                // changes element.PathDescriptor in place; the list stays reversed after this
                // call.
                points.Reverse();
                CreateMarkers(context, element, endMarker, points, "end");
            }
        }
    }
}
