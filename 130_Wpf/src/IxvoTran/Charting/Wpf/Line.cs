/*
 * Holds the point sets for one chart series and turns them into a WPF Shape when CreateShape is
 * called. The None and Area2DStack types become a filled Polygon, or a closed Bezier Path when
 * isSmooth is set; every other type becomes a stroked Path. Smooth paths are built from
 * upperPoints and lowerPoints through GetBezierPoints, which expands each list into cubic Bezier
 * points, while straight shapes use shapePoints directly. These internal collections have to be
 * filled before CreateShape runs; pathPoints is what Points and DataPoints return.
 */
namespace IxvoTran.Charting.Wpf
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>Represents a shape object that is used to draw a line or chart form bar chart.</summary>
    public class Line : ChartElement, IChartSeries
    {
        /// <summary>
        /// Holds the vertices of the straight shapes; CreateAreaShape moves its first and last X in
        /// place and gives this same collection to the Polygon.
        /// </summary>
        internal PointCollection shapePoints;

        /// <summary>
        /// Returned by Points and DataPoints; the shape builders never read it.
        /// </summary>
        internal PointCollection pathPoints;

        /// <summary>
        /// Upper edge, read only by smooth paths; the constructor does not create it, so it must be
        /// set before a smooth shape is built.
        /// </summary>
        internal PointCollection upperPoints;

        /// <summary>
        /// Lower edge, likewise read only by smooth paths and not created by the constructor.
        /// </summary>
        internal PointCollection lowerPoints;

        /// <summary>
        /// When true, both area and line shapes are drawn as Bezier paths instead of straight
        /// segments.
        /// </summary>
        internal bool isSmooth = false;

        internal LineType lineType;

        internal int seriesIndex;

        internal PointCollection bufferPoints = new PointCollection();

        /// <summary>Initializes a new instance of the Line class.</summary>
        internal Line()
        {
            this.shapePoints = new PointCollection();
            this.pathPoints = new PointCollection();
            this.lineType = Wpf.LineType.None;
            // SeriesIndex reports -1 until this field is changed.
            this.seriesIndex = -1;
        }

        /// <summary>Creates a visible shape object to represent this chart element.</summary>
        /// <returns><see cref="T:System.Windows.Shapes.Shape" /> object to represent this chart element.</returns>
        public override Shape CreateShape()
        {
            // None and Area2DStack are the filled types; every other LineType goes to the line
            // builder.
            Shape shape = null;
            if ((this.LineType == LineType.None) || (this.LineType == LineType.Area2DStack))
            {
                shape = this.CreateAreaShape();
            }
            else
            {
                shape = this.CreateLineShape();
            }
            // Tag links the shape back to this Line, and the shape is also stored through
            // base.Shape before being returned.
            shape.Tag = this;
            shape.Effect = base.Effect;
            base.Shape = shape;
            return shape;
        }

        private Shape CreateAreaShape()
        {
            Shape shape = null;
            if (this.isSmooth)
            {
                shape = this.CreateSmoothPath();
            }
            else
            {
                shape = new Polygon();
                // The offset is 0.5 when the stroke thickness is odd or fractional and 0 when it
                // is an even whole number. Example: thickness 1 turns a first X of 10.7 into 10.5,
                // and thickness 2 turns it into 10.
                double offset = ((base.StrokeThickness % 2.0) > 0.0) ? 0.5 : 0.0;
                // Only the two end points move, and only in X; with 0 or 1 point nothing changes.
                // The writes go into shapePoints itself, and a second call leaves them as they
                // are, since 10.5 truncates back to 10.5.
                if (this.shapePoints.Count > 1)
                {
                    Point first = this.shapePoints[0];
                    Point last = this.shapePoints[this.shapePoints.Count - 1];
                    first = new Point(((int)first.X) + offset, first.Y);
                    last = new Point(((int)last.X) + offset, last.Y);
                    this.shapePoints[0] = first;
                    this.shapePoints[this.shapePoints.Count - 1] = last;
                }
                ((Polygon)shape).Points = this.shapePoints;
            }
            // Fill is copied only on this path; the line builder sets stroke properties only.
            shape.Fill = base.Fill;
            shape.Stroke = base.Stroke;
            shape.StrokeThickness = base.StrokeThickness;
            shape.StrokeDashArray = base.StrokeDashArray;
            shape.StrokeDashCap = base.StrokeDashCap;
            shape.StrokeDashOffset = base.StrokeDashOffset;
            shape.StrokeEndLineCap = base.StrokeEndLineCap;
            shape.StrokeLineJoin = base.StrokeLineJoin;
            shape.StrokeMiterLimit = base.StrokeMiterLimit;
            shape.StrokeStartLineCap = base.StrokeStartLineCap;
            return shape;
        }

        private Path CreateSmoothPath()
        {
            Path path = new Path();
            PathGeometry geometry = new PathGeometry();
            PathFigure item = new PathFigure();
            // The figure closes back to its start for every type except Line.
            item.IsClosed=LineType != LineType.Line;
            item.Segments.Clear();
            // For stacked areas the figure runs along the upper curve, takes a straight edge to
            // the lower curve's start, then follows the lower curve. Closing the figure joins the
            // lower curve's end back to upper[0].
            if (this.LineType == LineType.Area2DStack)
            {
                PointCollection upper = this.GetBezierPoints(this.upperPoints, 0.5);
                if (upper.Count > 0)
                {
                    item.StartPoint = upper[0];
                    // GetBezierPoints gives a start point followed by triples of control, control
                    // and end, so stepping by 3 from index 1 makes one cubic segment per gap
                    // between source points.
                    for (int i = 1; i < upper.Count; i += 3)
                    {
                        item.Segments.Add(new BezierSegment(upper[i], upper[i + 1], upper[i + 2], true));
                    }
                    PointCollection lower = this.GetBezierPoints(this.lowerPoints, 0.5);
                    item.Segments.Add(new LineSegment(lower[0], true));
                    if (lower.Count > 0)
                    {
                        for (int j = 1; j < lower.Count; j += 3)
                        {
                            item.Segments.Add(new BezierSegment(lower[j], lower[j + 1], lower[j + 2], true));
                        }
                    }
                }
            }
            else if ((this.LineType == LineType.None) || (this.LineType == LineType.Line))
            {
                // Here only the upper edge is curved, and the figure joins lower[0] with a
                // straight edge. When lowerPoints has fewer than 3 entries, one more edge runs to
                // upper[0]'s X at lower[0]'s height.
                PointCollection upper = this.GetBezierPoints(this.upperPoints, 0.5);
                if (upper.Count > 0)
                {
                    item.StartPoint = upper[0];
                    for (int k = 1; k < upper.Count; k += 3)
                    {
                        item.Segments.Add(new BezierSegment(upper[k], upper[k + 1], upper[k + 2], true));
                    }
                    PointCollection lower = this.GetBezierPoints(this.lowerPoints, 0.5);
                    if (lower.Count > 0)
                    {
                        item.Segments.Add(new LineSegment(lower[0], true));
                        if (this.lowerPoints.Count < 3)
                        {
                            item.Segments.Add(new LineSegment(new Point(upper[0].X, lower[0].Y), true));
                        }
                    }
                }
            }
            geometry.Figures.Add(item);
            // Once frozen, the geometry can no longer be modified.
            geometry.Freeze();
            path.Data = geometry;
            return path;
        }

        /// <summary>
        /// Puts one control point on each side of points[1], each offset by factor times the vector
        /// from points[0] to points[2], so the curve passes points[1] parallel to that chord.
        /// Example: (0,0), (10,10), (20,0) with factor 1/6 give (6.67, 10) and (13.33, 10).
        /// </summary>
        private void GetControlPoints(Point[] points, double factor, out Point before, out Point after)
        {
            double dx = points[2].X - points[0].X;
            double dy = points[2].Y - points[0].Y;
            before = new Point(points[1].X - (factor * dx), points[1].Y - (factor * dy));
            after = new Point(points[1].X + (factor * dx), points[1].Y + (factor * dy));
        }

        /// <summary>
        /// Gives the point a fraction factor of the way from start to end; factor 1/6 from (0,0) to
        /// (12,6) gives (2,1).
        /// </summary>
        private void Interpolate(Point start, Point end, double factor, out Point result)
        {
            result = new Point((factor * (end.X - start.X)) + start.X, (factor * (end.Y - start.Y)) + start.Y);
        }

        /// <summary>
        /// Expands n points into 3n - 2 Bezier points: every source point is kept, with a control
        /// point on each side of it, or on one side at the two ends. Example for P0, P1, P2: P0,
        /// c0, b1, P1, a1, c2, P2, which is two cubic segments. An empty source returns an empty
        /// collection, and a single point throws because source[1] is read.
        /// </summary>
        private PointCollection GetBezierPoints(PointCollection source, double smoothness)
        {
            Point after;
            Point before;
            if (source.Count == 0)
            {
                return new PointCollection();
            }
            // A smoothness of 0.5 gives a factor of 1/6, the share of the neighbour distance used
            // for each control offset.
            double factor = smoothness / 3.0;
            int count = (source.Count * 3) - 2;
            Point[] points = new Point[count];
            for (int i = 0; i < count; i++)
            {
                points[i] = new Point();
            }
            // The first control point lies a factor of the way from the first point toward the
            // second; the last one lies a factor of the way from the last point back toward the
            // one before it.
            this.Interpolate(source[0], source[1], factor, out before);
            points[0] = source[0];
            points[1] = before;
            // Each interior point source[j + 1] fills slots 3j + 2 to 3j + 4: incoming control,
            // the point itself, outgoing control.
            for (int j = 0; j < (source.Count - 2); j++)
            {
                this.GetControlPoints(new Point[] { source[j], source[j + 1], source[(j + 2) % source.Count] }, factor, out before, out after);
                points[(3 * j) + 2] = before;
                points[(3 * j) + 3] = source[j + 1];
                points[(3 * j) + 4] = after;
            }
            this.Interpolate(source[source.Count - 1], source[source.Count - 2], factor, out before);
            points[count - 2] = before;
            points[count - 1] = source[source.Count - 1];
            return new PointCollection(points);
        }

        private Shape CreateLineShape()
        {
            // Smooth lines reuse CreateSmoothPath; otherwise an empty Path gets the StreamGeometry
            // built below.
            Path path = this.isSmooth ? this.CreateSmoothPath() : new Path();
            path.Stroke = base.Stroke;
            path.StrokeThickness = base.StrokeThickness;
            path.StrokeDashArray = base.StrokeDashArray;
            path.StrokeDashCap = base.StrokeDashCap;
            path.StrokeDashOffset = base.StrokeDashOffset;
            path.StrokeEndLineCap = base.StrokeEndLineCap;
            path.StrokeStartLineCap = base.StrokeStartLineCap;
            path.StrokeLineJoin = base.StrokeLineJoin;
            path.StrokeMiterLimit = base.StrokeMiterLimit;
            // Freeze needs a non-null Stroke that can be frozen; a null Stroke throws here.
            path.Stroke.Freeze();
            if (!this.isSmooth)
            {
                StreamGeometry geometry = new StreamGeometry();
                geometry.FillRule = FillRule.EvenOdd;
                using (StreamGeometryContext context = geometry.Open())
                {
                    for (int i = 0; i < this.shapePoints.Count; i++)
                    {
                        Point point = this.shapePoints[i];
                        if (i == 0)
                        {
                            // One open figure runs through shapePoints in order; the Path has no
                            // Fill, so only the stroke shows, and empty shapePoints give a
                            // geometry with no figure.
                            context.BeginFigure(point, true, false);
                        }
                        else
                        {
                            context.LineTo(point, true, false);
                        }
                    }
                }
                geometry.Freeze();
                path.Data = geometry;
            }
            return path;
        }

        /// <summary>Gets the polyline made up of nodes.</summary>
        public PointCollection Points
        {
            get
            {
                // Points and DataPoints both return the same pathPoints collection, not a copy.
                return this.pathPoints;
            }
        }

        /// <summary>Gets a value indicating the type of the line.</summary>
        public LineType LineType
        {
            get
            {
                return this.lineType;
            }
        }

        /// <summary>Gets the sequence number of the series the line calculates data from.</summary>
        public int SeriesIndex
        {
            get
            {
                return this.seriesIndex;
            }
        }

        /// <summary>Gets the polyline made up of nodes.</summary>
        public PointCollection DataPoints
        {
            get
            {
                return this.pathPoints;
            }
        }
    }
}
