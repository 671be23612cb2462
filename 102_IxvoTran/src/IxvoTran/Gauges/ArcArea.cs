using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Gauges
{
    /// <summary>
    /// Represents a figure shaped by two elliptical arcs with the same stroke and fill.
    /// </summary>
    public class ArcArea : PathFigure
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcArea" /> class.
        /// </summary>
        public ArcArea()
        {
            this.arc1 = new ArcSegment();
            // The first arc runs clockwise (the long way when the angles span more than 180
            // degrees) and the second the short way counterclockwise, so the two bend differently
            // and enclose an area.
            this.arc1.IsCounterclockwise = false;

            this.arc2 = new ArcSegment();
            this.arc2.IsLargeArc = false;
            this.arc2.IsCounterclockwise = true;

            this.Segments.Add(this.arc1);
            this.Segments.Add(this.arc2);
            this.IsClosed = true;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Positions the arcs of the figure for the current size.
        /// </summary>
        protected override void ArrangeOverride()
        {
            // In relative mode the layout works in a fixed 100 by 100 space; otherwise it uses the
            // desired size.
            this.Arrange(this.RelativeCoordinates ? Utils.s_Size100x100 : this.DesiredSize);

            base.ArrangeOverride();
        }

        internal override void Draw(IxvoTran.Drawing.IGraphics graph)
        {
            base.Draw(graph);
        }


        private void Arrange(SizeF size)
        {
            // If the margins exceed the size, the previous arc geometry is kept unchanged.
            if (size.Width < this.Margin.Left + this.Margin.Right ||
                size.Height < this.Margin.Top + this.Margin.Bottom) return;

            PointF startPoint = GetEllipsePoint(Margin.Left, Margin.Top,
                size.Width - (Margin.Left + Margin.Right),
                size.Height - (Margin.Top + Margin.Bottom),
                this.StartAngle);

            PointF endPoint = GetEllipsePoint(Margin.Left, Margin.Top,
                size.Width - (Margin.Left + Margin.Right),
                size.Height - (Margin.Top + Margin.Bottom),
                this.EndAngle);

            this.StartPoint = startPoint;

            this.arc1.Point = endPoint;
            this.arc1.IsLargeArc = ((this.EndAngle - this.StartAngle) % 360 + 360) % 360 > 180;
            this.arc1.Size = new SizeF(size.Width - (Margin.Left + Margin.Right),
                size.Height - (Margin.Top + Margin.Bottom));

            this.arc2.Point = startPoint;
            // The return arc is given double the radii, so it is flatter and bows only slightly
            // away from the chord between the end and start points.
            this.arc2.Size = new SizeF(
                (size.Width - (Margin.Left + Margin.Right)) * 2,
                (size.Height - (Margin.Top + Margin.Bottom)) * 2);
        }

        /// <summary>
        /// Converts the given angle to radians.
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        private static float ToRad(float angle)
        {
            return (float)(angle / 180f * Math.PI);
        }

        /// <summary>
        /// Gets a point on ellipse.
        /// </summary>
        /// <param name="xOffset">Start X coordinate of rectangle.</param>
        /// <param name="yOffset">Start Y coordinate of rectangle.</param>
        /// <param name="w">Width of rectangle.</param>
        /// <param name="h">Height of rectangle.</param>
        /// <param name="angle">Angle specified in degrees.</param>
        /// <returns>Returns the point (x, y) on the ellipse.</returns>
        private PointF GetEllipsePoint(float xOffset, float yOffset, float w, float h, float angle)
        {
            float angleInRad = ToRad(angle);

            // Angles are in degrees and measured clockwise from +X on screen, because y grows
            // downward.
            float cosAngle = (float)Math.Cos(angleInRad);
            // Width and height are 2 times a and b radius relative.
            float a = w / 2f; // half width
            float b = h / 2f; // half height.

            float sx, sy;
            // At 90 or 270 degrees the point lies straight above or below the centre at distance
            // b.
            if (cosAngle == 0)
            {
                sx = 0;
                sy = (float)(b * Math.Sin(angleInRad));
            }
            else
            {
                float sinAngle = (float)Math.Sin(angleInRad);
                // t calculated using the formnula of ellipse length in polar coordinates.
                // http://mathworld.wolfram.com/Ellipse.html Equation (16)
                float t = (float) (1/Math.Sqrt(
                        Math.Pow(cosAngle/a,2) + 
                        Math.Pow(sinAngle/b, 2)));
                sx = t*cosAngle;
                sy = t*sinAngle;
            }
           
            // Add the point (xOffset, yOffset) to position it properly in the plane.
            return new PointF
            {
                X = xOffset + a + sx, 
                Y = yOffset + b + sy
            };
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the starting angle of the arc in degrees.
        /// </summary>
        /// <value>The starting angle.</value>
        public float StartAngle
        {
            get { return this.startAngle; }
            set { this.startAngle = value; }
        }

        /// <summary>
        /// Gets or sets the ending angle of the arc in degrees.
        /// </summary>
        /// <value>The ending angle.</value>
        public float EndAngle
        {
            get { return this.endAngle; }
            set { this.endAngle = value; }
        }
        #endregion
        #region Fields

        private ArcSegment arc1;
        private ArcSegment arc2;
        private float startAngle;
        private float endAngle;
        #endregion
    }
}
