using System;
using System.Windows;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;

namespace A {
    class LinkGeometry {
        LinkShape shape;

        #region ctor

        public LinkGeometry(LinkShape lineType, PointCollection points) {
            // Cloning keeps later edits to the caller's collection from changing the measured
            // geometry.
            this.points = points.Clone();
            this.shape = lineType;
            this.segmentCount = lineType == LinkShape.Bezier ? (this.points.Count - 1) / 3 : this.points.Count - 1;
        }

        #endregion

        #region Properties

        private PointCollection points = null;
        private int segmentCount = 0;

        #endregion

        /// <summary>
        /// Gets length of a spline segment (between two control points); the segments
        /// that are independent of each other (no common control points) can be found
        /// at indexes 0, 3, 6, 9...
        /// </summary>
        /// <param name="segment">
        /// control point index where segment length should be calculated
        /// </param>
        public double GetSegmentLength(int segment) {
            switch (this.shape) {
                case LinkShape.Bezier:
                    // Bezier segment i uses control points 3i to 3i+3, so segment 2 reads points
                    // 6, 7, 8 and 9, and the collection needs at least 3i+4 points.
                    int index = 3 * segment;
                    Point[] controlPoints = new Point[] {
                        points[index++],points[index++],points[index++],points[index]
                    };
                    // The curve is treated as a 30-step polyline, so the summed chords slightly
                    // underestimate the true arc length.
                    PointCollection approximation = new PointCollection(Utilities.ApproxBezier(controlPoints, 0, 30));
                    double length = 0;
                    for (int i = 0; i < approximation.Count - 1; i++) {
                        var next = approximation[i + 1];
                        var current = approximation[i];
                        double dx = current.X - next.X;
                        double dy = current.Y - next.Y;
                        length += System.Math.Sqrt(dx * dx + dy * dy);
                    }
                    // The result is narrowed to float precision before being widened back to
                    // double.
                    return (float)length;
                case LinkShape.Polyline:
                case LinkShape.Cascading:
                    // Polyline and cascading segment i runs from points[i] to points[i+1].
                    return IxvoTran.Utilities.Distance(points[segment], points[segment + 1]);
                default:
                    // Other link shapes always report zero length.
                    return 0;
            }
        }

        /// <summary>
        /// Gets index of spline segment that is longest
        /// </summary>
        public int GetLongestSegment() {
            int longest = 0;
            double maxLength = 0;
            for (int i = 0; i < segmentCount; i++) {
                double length = GetSegmentLength(i);
                // The strict comparison keeps the earliest segment on ties, and index 0 is
                // returned when no length exceeds zero.
                if (length > maxLength) {
                    maxLength = length;
                    longest = i;
                }
            }
            return longest;
        }

        /// <summary>
        /// Gets point that is 0.5 (half of spline length) away from 
        /// first control point (of the segment)
        /// </summary>
        /// <param name="segment">segment index</param>
        public Point GetSegmentMidpoint(int segment) {
            switch (this.shape) {
                case LinkShape.Bezier:
                    int index = 3 * segment;
                    double x0 = this.points[0 + index].X, y0 = this.points[0 + index].Y;
                    double x1 = this.points[1 + index].X, y1 = this.points[1 + index].Y;
                    double x2 = this.points[2 + index].X, y2 = this.points[2 + index].Y;
                    double x3 = this.points[3 + index].X, y3 = this.points[3 + index].Y;
                    // This is the parametric midpoint, which matches half the arc length only for
                    // evenly parameterised curves.
                    double t = 0.5;
                    // At t = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8, summing to 1.
                    double b0 = (1 - t) * (1 - t) * (1 - t);
                    double b1 = 3 * t * (1 - t) * (1 - t);
                    double b2 = 3 * t * t * (1 - t);
                    double b3 = t * t * t;
                    double x = b0 * x0 + b1 * x1 + b2 * x2 + b3 * x3;
                    double y = b0 * y0 + b1 * y1 + b2 * y2 + b3 * y3;
                    return new Point((float)x, (float)y);
                default:
                    // Straight segments use the plain average of their two end points.
                    Point start = points[segment]; Point end = points[segment + 1];
                    return new Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);
            }
        }

        /// <summary>
        /// Converts 1 mm to units.
        /// </summary>
        public static float MillimeterToUnits(GraphicsUnit unit) {
            // Returns how many target units equal one millimetre, so callers multiply millimetre
            // values by it.
            return (float)GraphicsUnit.Millimeter.Convert(1, unit);
        }
    }
}
