using System;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing;
using IxvoTran.Gauges;


    /// <summary>
    /// An elliptical arc segment given in SVG endpoint form, added to a GraphicsPath as a
    /// centre-based arc.
    /// </summary>
    class ArcSegment : StrokedPathBase
    {
        #region Constructors


        /// <summary>
        /// Initializes a new instance of the <see cref="ArcSegment"/> class.
        /// </summary>
        public ArcSegment()
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ArcSegment"/> class.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="size">The size.</param>
        /// <param name="rotationAngle">The rotation angle.</param>
        /// <param name="isLargeArc">if set to <c>true</c> [is large arc].</param>
        /// <param name="isCounterclockwise">if set to <c>true</c> [is counterclockwise].</param>
        /// <param name="isStroked">if set to <c>true</c> [is stroked].</param>
        public ArcSegment(PointF point, SizeF size, float rotationAngle,
            bool isLargeArc, bool isCounterclockwise, bool isStroked)
        {
            this.Point = point;
            this.Size = size;
            this.RotationAngle = rotationAngle;
            this.IsLargeArc = isLargeArc;
            this.IsCounterclockwise = isCounterclockwise;
            this.IsStroked = isStroked;
        }

        #endregion
        #region Methods
        /// <summary>
        /// Applies the segment.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="start">The start.</param>
        /// <param name="closeFigure">if set to <c>true</c> [close figure].</param>
        /// <returns>PointF.</returns>
        public override PointF ComputePoint(GraphicsPath g, PointF start, bool closeFigure)
        {
            PointF center;
            float startAngle;
            float sweepAngle;

            ArcSegment.ArcConversion(
                start,
                this.Point,
                this.IsLargeArc,
                this.IsCounterclockwise,
                this.Size.Width / 2,
                this.Size.Height / 2,
                0, // no ellipse rotation
                out center,
                out startAngle,
                out sweepAngle);

            // Degenerate input such as zero radii or coincident endpoints yields NaN, and the
            // segment is then skipped without moving the current point.
            if (float.IsNaN(center.X) ||
                float.IsNaN(center.Y) ||
                float.IsNaN(startAngle) ||
                float.IsNaN(sweepAngle))
            {
                return start;
            }

            // With closeFigure set and the segment unstroked, the arc is left out and the closing
            // line stands in for it.
            if (!closeFigure || this.IsStroked)
            {
                if (this.Size.Width > 0 && this.Size.Height > 0)
                    g.AddArc(GetBoundingRectangle(center, this.Size),
                        startAngle, sweepAngle);
            }
            else
            {
                g.StartFigure(); // no need for line back to figure start, since closeFigure creates it
            }

            return this.Point;
        }

        private static RectangleF GetBoundingRectangle(PointF center, SizeF size)
        {
            return new RectangleF(
                center.X - size.Width/2,
                center.Y - size.Height/2,
                size.Width, size.Height);
        }

        /// <summary>
        ///  Description:
        ///     Converts Arc to center form
        /// A better explanation at http://mathworld.wolfram.com/ArcCenter.html or
        /// http://www.w3.org/TR/SVG/implnote.html#ArcConversionEndpointToCenter 
        /// 
        /// computes arc info similar to canvas arc object and SVG arc
        /// </summary>
        /// <param name="p1">The p1.</param>
        /// <param name="p2">The p2.</param>
        /// <param name="isLargeArc">if set to <c>true</c> [is large arc].</param>
        /// <param name="isCounterclockwise">if set to <c>true</c> [is counterclockwise].</param>
        /// <param name="rx">The rx.</param>
        /// <param name="ry">The ry.</param>
        /// <param name="rotationAngleDegrees">The rotation angle degrees.</param>
        /// <param name="center">The center.</param>
        /// <param name="startAngleDegrees">The start angle degrees.</param>
        /// <param name="sweepAngleDegrees">The sweep angle degrees.</param>
        static private void ArcConversion(
            PointF p1,
            PointF p2,
            bool isLargeArc,
            bool isCounterclockwise,
            float rx,
            float ry,        // the 2 radius of the ellipse
            float rotationAngleDegrees,   // angle in degrees of the rotation
            out PointF center,
            out float startAngleDegrees,   // note the swapped name from arcInfo, returning in degrees
            out float sweepAngleDegrees)   // again returning in degrees
        {
            var centerF = new PointF();       // we do not want to alter input variables
            double startAngleRadians, sweepAngleRadians;

            Matrix scale = new Matrix();
            scale.Rotate(-rotationAngleDegrees);
            // Scaling x by ry/rx turns the ellipse into a circle of radius ry so the circle
            // formulas apply; the inverse matrix maps the centre back afterwards.
            scale.Scale(ry / rx, 1);
            p1 = Utils.Transform(scale, p1);
            p2 = Utils.Transform(scale, p2);

            PointF midPoint = new PointF((p1.X + p2.X) / 2f, (p1.Y + p2.Y) / 2f);
            var dist = new Vector(p2.X - p1.X, p2.Y - p1.Y);
            double halfDist = dist.Length / 2;

            // normal (skewed) to the chord from p1 to p2 ( previously orthogonalToP1P2 )
            Vector normal;
            // The flags choose on which side of the chord the centre lies, as in the SVG
            // endpoint-to-centre rules.
            if ((isLargeArc) == (isCounterclockwise))
                normal = new Vector(-dist.Y, dist.X);
            else
                normal = new Vector(dist.Y, -dist.X);
            normal.Normalize();

            // distance from chord to center
            double distFromChordToCenter = ry * ry - halfDist * halfDist;
            // If the radius is too small to span the chord, the centre is put at the midpoint
            // rather than scaling up the radius as SVG does.
            Vector chordToCenter = (float)(distFromChordToCenter > 0 ? Math.Sqrt(distFromChordToCenter) : 0) * normal;

            centerF = midPoint;
            centerF.X += (float)chordToCenter.X;
            centerF.Y += (float)chordToCenter.Y;

            startAngleRadians = Math.Atan2(p1.Y - centerF.Y, p1.X - centerF.X); // (-Pi, Pi]
            sweepAngleRadians = Math.Atan2(p2.Y - centerF.Y, p2.X - centerF.X); // (-Pi, Pi]

            // Adding 2π to one angle makes the difference match the requested large or small arc.
            if ((isLargeArc) == (Math.Abs(sweepAngleRadians - startAngleRadians) < Math.PI))
            {
                if (startAngleRadians < sweepAngleRadians)
                    startAngleRadians += 2 * Math.PI;
                else
                    sweepAngleRadians += 2 * Math.PI;
            }

            // convert to degrees
            startAngleDegrees = (float)((startAngleRadians * 180 / Math.PI) % 360);

            if (isCounterclockwise)
            {
                startAngleRadians = startAngleRadians < 0 ?
                    2 * Math.PI - Math.Abs(startAngleRadians) : startAngleRadians;
                sweepAngleRadians = sweepAngleRadians < 0 ?
                    2 * Math.PI - Math.Abs(sweepAngleRadians) : sweepAngleRadians;
            }
            sweepAngleDegrees = (float)(((sweepAngleRadians - startAngleRadians) * 180 / Math.PI) % 360);

            startAngleDegrees = startAngleDegrees < 0 ?
                360 - Math.Abs(startAngleDegrees) : startAngleDegrees;
            if (!isCounterclockwise)
            {
                sweepAngleDegrees = sweepAngleDegrees < 0 ?
                    360 - Math.Abs(sweepAngleDegrees) : sweepAngleDegrees;
            }
            // A small arc that came out longer than 180 degrees is turned into the equivalent
            // negative sweep.
            if (sweepAngleDegrees > 180 && !(isLargeArc))
            {
                sweepAngleDegrees -= 360;
            }
            if (!scale.IsInvertible)
            {
                center = new PointF(float.NaN, float.NaN);
                scale.Dispose();
                return;
            }
            scale.Invert();
            center = Utils.Transform(scale, centerF);

            scale.Dispose();
        }
        #endregion
        #region Properties

        public bool IsLargeArc { get; set; }

        public PointF Point { get; set; }

        public float RotationAngle { get; set; }

        public SizeF Size { get; set; }

        public bool IsCounterclockwise { get; set; }

        #endregion
    }
