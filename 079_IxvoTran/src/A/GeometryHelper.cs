/*
 * Provides geometry routines on System.Drawing types: degree and polar conversions, distances,
 * line and ellipse intersections, an elliptical arc appended to a GraphicsPath from its endpoints,
 * and marker placement along a path. DrawMarkers chooses start, mid and end markers for an
 * element, each falling back to the element's general marker. It calls PlaceMarkers for each one,
 * and PlaceMarkers adds a transformed copy of the marker path per vertex to the element's Markers
 * list. ComputeFitScale chains Distance and IntersectEllipseLine. AppendArc needs an instance
 * because its helpers SinDegrees and CosDegrees are instance methods.
 */
using System;
using System.Collections;

namespace A
{
    internal class GeometryHelper
    {
        public GeometryHelper()
        {
        }

        /// <summary>
        /// Multiplies by pi/180, so 180 degrees gives Math.PI.
        /// </summary>
        public static double DegreesToRadians(double degrees)
        {
            double result = Math.PI / 180 * degrees;
            return result;
        }

        /// <summary>
        /// Appends an elliptical arc given by its endpoints, radii, x-axis rotation in degrees and
        /// two flags. It converts these to centre form and draws the arc with GraphicsPath.AddArc.
        /// Any non-zero largeArc selects a sweep of at least 180 degrees, and whether the two flags
        /// are equal decides which of the two candidate centres is used.
        /// </summary>
        public void AppendArc(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.PointF start, System.Drawing.PointF end, System.Drawing.PointF radius, float rotation, int largeArc, int sweep)
        {
            float x1 = start.X;
            float y1 = start.Y;
            float x2 = end.X;
            float y2 = end.Y;
            float rx = radius.X;
            float ry = radius.Y;
            // Half the start-to-end vector, rotated by minus the rotation, gives the start point
            // in a frame centred on the chord midpoint and aligned with the ellipse axes.
            double x1Prime = CosDegrees(rotation) * ((x1 - x2) / 2f) + SinDegrees(rotation) * ((y1 - y2) / 2f);
            double y1Prime = -SinDegrees(rotation) * ((x1 - x2) / 2f) + CosDegrees(rotation) * ((y1 - y2) / 2f);
            // Scale from (x1', y1') to the centre in that frame. The absolute value keeps the
            // square root real when the radii are too small to span the chord; the radii
            // themselves are not enlarged.
            double factor = Math.Sqrt(Math.Abs((rx * rx * ry * ry - rx * rx * y1Prime * y1Prime - ry * ry * x1Prime * x1Prime) / (rx * rx * y1Prime * y1Prime + ry * ry * x1Prime * x1Prime)));
            // Two ellipses with these radii pass through both points; equal flags negate the
            // factor, which chooses the other of the two possible centres.
            if (largeArc == sweep)
            {
                factor = -factor;
            }
            double centerXPrime = factor * (rx * y1Prime / ry);
            double centerYPrime = -factor * (ry * x1Prime / rx);
            // Rotates the centre back by the rotation and shifts it by the chord midpoint into
            // path coordinates.
            double centerX = CosDegrees(rotation) * centerXPrime - SinDegrees(rotation) * centerYPrime + (x1 + x2) / 2f;
            double centerY = SinDegrees(rotation) * centerXPrime + CosDegrees(rotation) * centerYPrime + (y1 + y2) / 2f;
            float startAngle = 0f;
            float startRadius = 0f;
            float endAngle = 0f;
            float endRadius = 0f;
            IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(new System.Drawing.PointF((float)centerX, (float)centerY), start, ref startAngle, ref startRadius);
            IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(new System.Drawing.PointF((float)centerX, (float)centerY), end, ref endAngle, ref endRadius);
            // The polar angles are negated and the rotation is subtracted before they are used as
            // AddArc angles, because the arc is drawn unrotated and rotated afterwards.
            endAngle = -endAngle - rotation;
            startAngle = -startAngle - rotation;
            // Makes endAngle at least startAngle, so the sweep starts non-negative; for example,
            // start 300 and end 20 become end 380 and sweep 80.
            while (endAngle < startAngle)
            {
                endAngle += 360f;
            }
            float sweepAngle = endAngle - startAngle;
            // Brings the sweep back into 0 to 360 when endAngle started more than a full turn
            // above startAngle.
            while (sweepAngle > 360f)
            {
                sweepAngle -= 360f;
            }
            while (sweepAngle < -360f)
            {
                sweepAngle += 360f;
            }
            // Switches to the complementary arc in the opposite direction when the sweep size
            // disagrees with largeArc: with largeArc set, 90 becomes -270; without it, 270 becomes
            // -90.
            if (largeArc != 0)
            {
                if (Math.Abs(sweepAngle) < 180f)
                {
                    sweepAngle = (360f - Math.Abs(sweepAngle)) * -Math.Sign(sweepAngle);
                }
            }
            else if (Math.Abs(sweepAngle) > 180f)
            {
                sweepAngle = (360f - Math.Abs(sweepAngle)) * -Math.Sign(sweepAngle);
            }
            // The arc is built unrotated around the computed centre.
            System.Drawing.RectangleF arcRect = new System.Drawing.RectangleF((float)(centerX - rx), (float)(centerY - ry), rx * 2f, ry * 2f);
            System.Drawing.Drawing2D.GraphicsPath arc = new System.Drawing.Drawing2D.GraphicsPath();
            arc.AddArc(arcRect, startAngle, sweepAngle);
            // The rotation is applied about the arc centre (translate, rotate, translate back) to
            // the arc alone, which then joins the figure open in the path.
            System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
            matrix.Translate((float)centerX, (float)centerY);
            matrix.Rotate(rotation);
            matrix.Translate((float)(-centerX), (float)(-centerY));
            arc.Transform(matrix);
            path.AddPath(arc, true);
            arc.Dispose();
            matrix.Dispose();
        }

        /// <summary>
        /// Degree-based sine, used only by AppendArc's rotation steps.
        /// </summary>
        private double SinDegrees(double x)
        {
            return Math.Sin(x / 180.0 * Math.PI);
        }

        private double CosDegrees(double x)
        {
            return Math.Cos(x / 180.0 * Math.PI);
        }

        /// <summary>
        /// Euclidean distance; the coordinate differences are computed in float and then widened to
        /// double.
        /// </summary>
        public static double Distance(System.Drawing.PointF first, System.Drawing.PointF second)
        {
            double dx = (double)(second.X - first.X);
            double dy = (double)(second.Y - first.Y);
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Direction from one point to another in degrees via Atan2, from -180 to 180. It turns the
        /// same way as Matrix.Rotate, so PlaceMarkers passes it straight to Rotate; with y growing
        /// downward, (0,0) to (0,1) gives 90.
        /// </summary>
        internal static float AngleBetween(System.Drawing.PointF from, System.Drawing.PointF to)
        {
            double x = (double)(to.X - from.X);
            double y = (double)(to.Y - from.Y);
            double a = Math.Atan2(y, x);
            return (float)(a * 180.0 / Math.PI);
        }

        /// <summary>
        /// Returns a scale factor based on how far the farthest corner of rect lies from the centre
        /// of the path's bounds, relative to where that direction meets the ellipse inscribed in
        /// the bounds. Only the width of the rectangle built at the end is used, so the result
        /// reduces to far / near + 2. Example: bounds and rect both (0,0,10,10) give far 7.071 to
        /// corner (10,10), a crossing at (8.536,8.536), near 5, and a result of about 3.414.
        /// </summary>
        public static float ComputeFitScale(System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.RectangleF rect)
        {
            System.Drawing.RectangleF bounds = path.GetBounds();
            System.Drawing.PointF center = new System.Drawing.PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
            float width = bounds.Width;
            float height = bounds.Height;
            System.Drawing.PointF topLeft = new System.Drawing.PointF(rect.Left, rect.Top);
            System.Drawing.PointF topRight = new System.Drawing.PointF(rect.Right, rect.Top);
            System.Drawing.PointF bottomLeft = new System.Drawing.PointF(rect.Left, rect.Bottom);
            System.Drawing.PointF bottomRight = new System.Drawing.PointF(rect.Right, rect.Bottom);
            double distTopLeft = Distance(topLeft, center);
            double distTopRight = Distance(topRight, center);
            double distBottomLeft = Distance(bottomLeft, center);
            double distBottomRight = Distance(bottomRight, center);
            // SortedList is keyed by distance, so a corner at an equal distance replaces the
            // earlier one. The farthest corner is taken from the last index.
            SortedList sortedList = new SortedList();
            sortedList[distTopLeft] = topLeft;
            sortedList[distTopRight] = topRight;
            sortedList[distBottomLeft] = bottomLeft;
            sortedList[distBottomRight] = bottomRight;
            System.Drawing.PointF farthest = (System.Drawing.PointF)sortedList.GetByIndex(sortedList.Count - 1);
            System.Drawing.PointF intersection = System.Drawing.PointF.Empty;
            // The line runs from the centre to the farthest corner, so the segment check in
            // IntersectEllipseLine picks the crossing on that side.
            IntersectEllipseLine(bounds, center, farthest, ref intersection);
            float farDistance = (float)Distance(center, farthest);
            float nearDistance = (float)Distance(center, intersection);
            float scaledWidth = width * (farDistance / nearDistance);
            float scaledHeight = height * (farDistance / nearDistance);
            System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(new System.Drawing.PointF(center.X - scaledWidth / 2f, center.Y - scaledHeight / 2f), new System.Drawing.SizeF(scaledWidth, scaledHeight));
            return rectangleF.Width / bounds.Width + 2f;
        }

        /// <summary>
        /// Polar form of to relative to from: a length, and an angle in degrees counter-clockwise
        /// with y up, hence the negated dy. Atan covers only -90 to 90, so 180 is added when dx is
        /// negative, giving a range of -90 to 270. Example: (0,0) to (-1,-1) gives -45 + 180 = 135
        /// and length 1.414; a dx of zero gives plus or minus 90 through an infinite ratio.
        /// </summary>
        public static void ToPolar(System.Drawing.PointF from, System.Drawing.PointF to, ref float angle, ref float length)
        {
            // Equal points return zero angle and zero length instead of dividing zero by zero.
            if (from == to)
            {
                angle = 0f;
                length = 0f;
                return;
            }
            float dx = to.X - from.X;
            float dy = to.Y - from.Y;
            length = (float)Math.Sqrt(Math.Pow((double)dx, 2.0) + Math.Pow((double)dy, 2.0));
            angle = (float)(Math.Atan((double)(-dy / dx)) * 180.0 / Math.PI);
            if (dx < 0f)
            {
                angle += 180f;
            }
        }

        /// <summary>
        /// Inverse of ToPolar: moves from the origin by the given distance at an angle that is
        /// counter-clockwise with y up, which is why Sin is subtracted.
        /// </summary>
        public static void FromPolar(System.Drawing.PointF origin, float angle, float distance, ref System.Drawing.PointF result)
        {
            // Only an exactly zero or denormal distance short-circuits; otherwise, for example,
            // angle 90 and distance 10 from (0,0) give about (0,-10).
            if (Math.Abs(distance) < float.Epsilon)
            {
                result = origin;
                return;
            }
            result.X = (float)(origin.X + Math.Cos(angle * Math.PI / 180.0) * distance);
            result.Y = (float)(origin.Y - Math.Sin(angle * Math.PI / 180.0) * distance);
        }

        /// <summary>
        /// Intersection of the two infinite lines through a1-a2 and b1-b2, computed from slope and
        /// y-intercept forms. It returns (float.MinValue, float.MinValue) when both lines are
        /// vertical or the slopes are equal, which includes coincident lines. Example: (0,0)-(2,2)
        /// and (0,2)-(2,0) have slopes 1 and -1 and intercepts 0 and 2, so they meet at (1,1).
        /// </summary>
        public static System.Drawing.PointF LineIntersection(System.Drawing.PointF a1, System.Drawing.PointF a2, System.Drawing.PointF b1, System.Drawing.PointF b2)
        {
            System.Drawing.PointF result = new System.Drawing.PointF(float.MinValue, float.MinValue);
            if (a1.X == a2.X && b1.X == b2.X)
            {
                return result;
            }
            // The vertical tests use exact float equality, so a line only slightly off vertical
            // goes through the general slope path.
            if (a1.X == a2.X)
            {
                float slopeB = (b1.Y - b2.Y) / (b1.X - b2.X);
                // The intercept (x1*y2 - x2*y1)/(x1 - x2) equals y1 - slope*x1.
                float offsetB = (b1.X * b2.Y - b2.X * b1.Y) / (b1.X - b2.X);
                result.X = a1.X;
                result.Y = slopeB * result.X + offsetB;
                return result;
            }
            if (b1.X == b2.X)
            {
                float slopeA = (a1.Y - a2.Y) / (a1.X - a2.X);
                float offsetA = (a1.X * a2.Y - a2.X * a1.Y) / (a1.X - a2.X);
                result.X = b1.X;
                result.Y = slopeA * result.X + offsetA;
                return result;
            }
            float slope1 = (a1.Y - a2.Y) / (a1.X - a2.X);
            float offset1 = (a1.X * a2.Y - a2.X * a1.Y) / (a1.X - a2.X);
            float slope2 = (b1.Y - b2.Y) / (b1.X - b2.X);
            float offset2 = (b1.X * b2.Y - b2.X * b1.Y) / (b1.X - b2.X);
            if (slope1 != slope2)
            {
                result.X = (offset2 - offset1) / (slope1 - slope2);
                result.Y = slope1 * (offset2 - offset1) / (slope1 - slope2) + offset1;
            }
            return result;
        }

        /// <summary>
        /// Writes into result a point where the line through lineStart and lineEnd meets the
        /// ellipse inscribed in the rectangle, preferring a crossing inside the segment's bounding
        /// box. If neither candidate lies in that box, result keeps the last candidate tried. If
        /// the line misses the ellipse, the square root is NaN and result holds NaN.
        /// </summary>
        public static void IntersectEllipseLine(System.Drawing.RectangleF ellipse, System.Drawing.PointF lineStart, System.Drawing.PointF lineEnd, ref System.Drawing.PointF result)
        {
            // Bounding box of the segment, used to choose which of the two intersections lies
            // between the endpoints.
            System.Drawing.RectangleF rectangleF = System.Drawing.RectangleF.FromLTRB(Math.Min(lineStart.X, lineEnd.X), Math.Min(lineStart.Y, lineEnd.Y), Math.Max(lineStart.X, lineEnd.X), Math.Max(lineStart.Y, lineEnd.Y));
            float x = lineStart.X;
            float y = lineStart.Y;
            float x2 = lineEnd.X;
            float y2 = lineEnd.Y;
            // Lines within 0.0001 of vertical take the constant-x branch, which avoids a huge
            // slope.
            if (Math.Abs(x - x2) > 0.0001)
            {
                float centerX = (ellipse.Left + ellipse.Right) / 2f;
                float centerY = (ellipse.Top + ellipse.Bottom) / 2f;
                float radiusX = (ellipse.Right - ellipse.Left) / 2f;
                float radiusY = (ellipse.Bottom - ellipse.Top) / 2f;
                float slope = (y - y2) / (x - x2);
                float offset = (x * y2 - x2 * y) / (x - x2);
                // Substituting y = slope*x + offset into ((x-cx)/rx)^2 + ((y-cy)/ry)^2 = 1 and
                // multiplying by rx^2*ry^2 gives qa*x^2 + qb*x + qc = 0 with these coefficients.
                double qa = radiusY * radiusY + slope * slope * radiusX * radiusX;
                double qb = 2f * slope * (offset - centerY) * radiusX * radiusX - 2f * centerX * radiusY * radiusY;
                double qc = radiusY * radiusY * centerX * centerX + radiusX * radiusX * (offset - centerY) * (offset - centerY) - radiusX * radiusX * radiusY * radiusY;
                double root = Math.Sqrt(qb * qb - 4.0 * qa * qc);
                float solutionX1 = (float)((-qb + root) / (2.0 * qa));
                float solutionX2 = (float)((-qb - root) / (2.0 * qa));
                float solutionY1 = slope * solutionX1 + offset;
                float solutionY2 = slope * solutionX2 + offset;
                result.X = solutionX1;
                result.Y = solutionY1;
                if (result.X >= rectangleF.Left && result.X <= rectangleF.Right && result.Y >= rectangleF.Top && result.Y <= rectangleF.Bottom)
                {
                    return;
                }
                result.X = solutionX2;
                result.Y = solutionY2;
                if (result.X >= rectangleF.Left && result.X <= rectangleF.Right && result.Y >= rectangleF.Top && result.Y <= rectangleF.Bottom)
                {
                    return;
                }
            }
            else
            {
                float centerX = (ellipse.Left + ellipse.Right) / 2f;
                float centerY = (ellipse.Top + ellipse.Bottom) / 2f;
                float radiusX = (ellipse.Right - ellipse.Left) / 2f;
                float radiusY = (ellipse.Bottom - ellipse.Top) / 2f;
                float x3 = x;
                // Solves the ellipse equation for y at this x; upperY has the smaller y value.
                float upperY = centerY - (float)Math.Sqrt((double)((1f - (x3 - centerX) * (x3 - centerX) / (radiusX * radiusX)) * radiusY * radiusY));
                float lowerY = centerY + (float)Math.Sqrt((double)((1f - (x3 - centerX) * (x3 - centerX) / (radiusX * radiusX)) * radiusY * radiusY));
                result.X = x3;
                result.Y = upperY;
                if (result.X >= rectangleF.Left && result.X <= rectangleF.Right && result.Y >= rectangleF.Top && result.Y <= rectangleF.Bottom)
                {
                    return;
                }
                result.X = x3;
                result.Y = lowerY;
            }
        }

        /// <summary>
        /// Adds transformed copies of the marker's path to element.Markers. When position matches
        /// the value DrawMarkers passes for mid markers, one copy goes at each qualifying interior
        /// point; otherwise a single copy goes at points[0]. Each copy is scaled from the marker's
        /// view box to its size, rotated, and moved so the marker's reference point lands on the
        /// vertex. An empty list adds nothing.
        /// </summary>
        internal static void PlaceMarkers(IxvoTran.Drawing.IGraphics graphics, IxvoTran.Svg.SvgElement element, IxvoTran.Svg.SvgMarker marker, ArrayList points, string position)
        {
            if (points.Count == 0)
            {
                return;
            }
            bool closed = false;
            // A path whose last point repeats its first is treated as closed, which changes the
            // angle of the terminal marker.
            if (((GVM)points[points.Count - 1]).Point == ((GVM)points[0]).Point)
            {
                closed = true;
            }
            float unitScale = 1f;
            // When MarkerUnits matches this YQM value, the marker size is multiplied by the
            // element's pen width.
            if (marker.MarkerUnits == YQM.U(134))
            {
                unitScale = element.Pen.Width;
            }
            float markerWidth = marker.MarkerWidth * unitScale;
            float markerHeight = marker.MarkerHeight * unitScale;
            System.Drawing.RectangleF viewBox = marker.ViewBox;
            // With no view box, the box equals the marker size, so the scale is 1.
            if (viewBox.IsEmpty)
            {
                viewBox = new System.Drawing.RectangleF(0f, 0f, markerWidth, markerHeight);
            }
            float scaleX = markerWidth / viewBox.Width;
            float scaleY = markerHeight / viewBox.Height;
            // One uniform scale, the larger of the two axis scales. Example: a 6 by 6 marker over
            // a 10 by 5 view box gives 0.6 and 1.2, so 1.2 is used.
            float scale = Math.Max(scaleX, scaleY);
            // NaN never compares equal, so the first interior point is never skipped as a repeat.
            System.Drawing.PointF lastPoint = new System.Drawing.PointF(float.NaN, float.NaN);
            if (position == YQM.U(157))
            {
                // Covers interior points only, since the first and last belong to the start and
                // end markers. Only entries with Type 1 get a marker, and a position equal to the
                // previously marked one is skipped.
                for (int i = 1; i < points.Count - 1; i++)
                {
                    if (((GVM)points[i]).Type == 1)
                    {
                        System.Drawing.PointF point = ((GVM)points[i]).Point;
                        if (!(point == lastPoint))
                        {
                            System.Drawing.Drawing2D.GraphicsPath graphicsPath = (System.Drawing.Drawing2D.GraphicsPath)marker.Path.Clone();
                            System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
                            System.Drawing.PointF next;
                            // When the neighbour repeats this point, the one beyond it is used, as
                            // long as that index exists, so the direction is not taken from a
                            // zero-length step.
                            if (((GVM)points[i + 1]).Point != point || i + 2 >= points.Count)
                            {
                                next = ((GVM)points[i + 1]).Point;
                            }
                            else
                            {
                                next = ((GVM)points[i + 2]).Point;
                            }
                            System.Drawing.PointF previous;
                            if (((GVM)points[i - 1]).Point != point || i < 2)
                            {
                                previous = ((GVM)points[i - 1]).Point;
                            }
                            else
                            {
                                previous = ((GVM)points[i - 2]).Point;
                            }
                            // Matrix calls prepend by default, so a marker point is first shifted
                            // by -RefX,-RefY, then rotated, then scaled, then moved to the vertex;
                            // the reference point therefore lands exactly on the vertex.
                            matrix.Translate(point.X, point.Y);
                            matrix.Scale(scale, scale);
                            float angle = 0f;
                            // Computes the angle bisecting the incoming and outgoing directions.
                            // Example: in 170 and out -170 give delta -340, which is corrected to
                            // 20, so the angle is 180 rather than 0.
                            if (marker.Orient == YQM.U(164))
                            {
                                float outAngle = AngleBetween(point, next);
                                float inAngle = AngleBetween(previous, point);
                                // The average of the in and out angles, taken along the
                                // shorter turn.
                                float delta = outAngle - inAngle;
                                if (delta > 180f)
                                {
                                    delta -= 360f;
                                }
                                else if (delta < -180f)
                                {
                                    delta += 360f;
                                }
                                angle = inAngle + delta / 2f;
                            }
                            else
                            {
                                angle = IxvoTran.Svg.SvgHelper.I(marker.Orient);
                            }
                            matrix.Rotate(angle);
                            matrix.Translate(-marker.RefX, -marker.RefY);
                            graphicsPath.Transform(matrix);
                            // Each marker gets its own pen clone, adjusted by SVM.P with the
                            // matrix. GdiMarker receives clones of the path and matrix, so the
                            // local ones can be disposed below.
                            System.Drawing.Pen pen = (System.Drawing.Pen)marker.Pen.Clone();
                            SVM.P(matrix, pen);
                            IxvoTran.Svg.GdiMarker gdiMarker = new IxvoTran.Svg.GdiMarker(marker, (System.Drawing.Drawing2D.GraphicsPath)graphicsPath.Clone(), pen, marker.Brush, matrix.Clone());
                            element.Markers.Add(gdiMarker);
                            matrix.Dispose();
                            graphicsPath.Dispose();
                            lastPoint = point;
                        }
                    }
                }
                return;
            }
            // Start or end marker, placed once at points[0]. For the end marker, DrawMarkers
            // reverses the list beforehand, so points[0] is then the path's last point.
            System.Drawing.Drawing2D.GraphicsPath terminalPath = (System.Drawing.Drawing2D.GraphicsPath)marker.Path.Clone();
            System.Drawing.Drawing2D.Matrix terminalMatrix = new System.Drawing.Drawing2D.Matrix();
            System.Drawing.PointF first = ((GVM)points[0]).Point;
            System.Drawing.PointF second = first;
            // second is the next point that differs from first. If points[1] repeats first,
            // points[2] is taken without further checks. With a single point, second stays equal
            // to first, which gives angle 0.
            if (points.Count > 1 && ((GVM)points[1]).Point != first)
            {
                second = ((GVM)points[1]).Point;
            }
            else if (points.Count > 2)
            {
                second = ((GVM)points[2]).Point;
            }
            terminalMatrix.Translate(first.X, first.Y);
            terminalMatrix.Scale(scale, scale);
            System.Drawing.PointF closingPoint = System.Drawing.PointF.Empty;
            bool hasClosingPoint = false;
            // For a closed path the last point equals the first, so the point before it serves as
            // the incoming neighbour.
            if (closed && points.Count > 1)
            {
                hasClosingPoint = true;
                if (((GVM)points[points.Count - 1]).Point != first)
                {
                    closingPoint = ((GVM)points[points.Count - 1]).Point;
                }
                else
                {
                    closingPoint = ((GVM)points[points.Count - 2]).Point;
                }
            }
            float markerAngle = 0f;
            if (marker.Orient == YQM.U(164))
            {
                if (!hasClosingPoint)
                {
                    // For the start marker the angle follows first to second; otherwise, with the
                    // list reversed, second to first is the direction of travel into the path's
                    // end.
                    if (position == YQM.U(173))
                    {
                        markerAngle = AngleBetween(first, second);
                    }
                    else
                    {
                        markerAngle = AngleBetween(second, first);
                    }
                }
                else
                {
                    // Closed path: the plain mean of the outgoing and incoming angles, so 90 and 0
                    // give 45.
                    float outAngle2 = AngleBetween(first, second);
                    float inAngle2 = AngleBetween(closingPoint, first);
                    markerAngle = (outAngle2 + inAngle2) / 2f;
                }
            }
            else
            {
                markerAngle = IxvoTran.Svg.SvgHelper.I(marker.Orient);
            }
            terminalMatrix.Rotate(markerAngle);
            terminalMatrix.Translate(-marker.RefX, -marker.RefY);
            terminalPath.Transform(terminalMatrix);
            // Only the path also receives the matrix SVM.U builds for the element. The pen and the
            // stored matrix use terminalMatrix only, and mid markers skip this step.
            terminalPath.Transform(SVM.U(element, true, false));
            System.Drawing.Pen terminalPen = (System.Drawing.Pen)marker.Pen.Clone();
            SVM.P(terminalMatrix, terminalPen);
            IxvoTran.Svg.GdiMarker terminalMarker = new IxvoTran.Svg.GdiMarker(marker, (System.Drawing.Drawing2D.GraphicsPath)terminalPath.Clone(), terminalPen, marker.Brush, terminalMatrix.Clone());
            element.Markers.Add(terminalMarker);
            terminalMatrix.Dispose();
            terminalPath.Dispose();
        }

        /// <summary>
        /// Resolves which marker applies at each position, with each specific property falling back
        /// to element.Marker, then places them in start, mid, end order.
        /// </summary>
        internal static void DrawMarkers(IxvoTran.Drawing.IGraphics graphics, IxvoTran.Svg.SvgElement element)
        {
            IxvoTran.Svg.SvgMarker markerStart = null;
            IxvoTran.Svg.SvgMarker markerMid = null;
            IxvoTran.Svg.SvgMarker markerEnd = null;
            ArrayList pathDescriptor = element.PathDescriptor;
            if (element.MarkerStart != null)
            {
                markerStart = element.MarkerStart;
            }
            else if (element.Marker != null)
            {
                markerStart = element.Marker;
            }
            if (element.MarkerEnd != null)
            {
                markerEnd = element.MarkerEnd;
            }
            else if (element.Marker != null)
            {
                markerEnd = element.Marker;
            }
            if (element.MarkerMid != null)
            {
                markerMid = element.MarkerMid;
            }
            else if (element.Marker != null)
            {
                markerMid = element.Marker;
            }
            if (markerStart != null)
            {
                GeometryHelper.PlaceMarkers(graphics, element, markerStart, pathDescriptor, YQM.U(173));
            }
            if (markerMid != null)
            {
                GeometryHelper.PlaceMarkers(graphics, element, markerMid, pathDescriptor, YQM.U(157));
            }
            if (markerEnd != null)
            {
                // The end marker must come last. The list is reversed in place so PlaceMarkers can
                // treat the path's final point as points[0], while start and mid need the original
                // order.
                pathDescriptor.Reverse();
                GeometryHelper.PlaceMarkers(graphics, element, markerEnd, pathDescriptor, YQM.U(184));
            }
        }
    }
}
