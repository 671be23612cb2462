using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;

#if SILVERLIGHT
namespace IxvoTran.Gauges.Silverlight
#else
namespace IxvoTran.Gauges.Wpf
#endif
{
	[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class ArcArea : Control
    {
        public ArcArea()
        {
            this.DefaultStyleKey = typeof(ArcArea);
            // The path is rebuilt on every size change because its geometry is computed from the
            // actual width and height, not scaled by layout.
            this.SizeChanged +=
                (s, e) => { RecreatePath(); };
        }

        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double),
            typeof(ArcArea), new PropertyMetadata(0.0));

        public static readonly DependencyProperty EndAngleProperty =
            DependencyProperty.Register("EndAngle", typeof(double),
            typeof(ArcArea), new PropertyMetadata(0.0));

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return base.ArrangeOverride(arrangeBounds);
        }

        void RecreatePath()
        {
            Path p = GetTemplateChild("AnnulusSectionPath") as Path;

            // Before the template is applied there is no path part, so nothing is drawn. The next
            // size change retries.
            if (p != null)
                p.Data = CreateShape(
                    new Size(this.ActualWidth, this.ActualHeight));
        }

        Geometry CreateShape(Size size)
        {
            // If the margins take up more than the available size, the ellipse body would have a
            // negative width or height, so an empty geometry is returned instead.
            if (size.Width < this.Margin.Left + this.Margin.Right
				|| size.Height < this.Margin.Top + this.Margin.Bottom)
                return Geometry.Empty;

            // The ellipse body is the area inside the margins. Angles are in degrees with 0 at the
            // right. Because screen y grows downward, increasing angles move clockwise.
            Point pStart = GetPointOnEllipse(
                this.Margin.Left, this.Margin.Top,
                size.Width - (this.Margin.Left + this.Margin.Right),
                size.Height - (this.Margin.Top + this.Margin.Bottom),
                StartAngle);

            Point pEnd = GetPointOnEllipse(
                this.Margin.Left, this.Margin.Top,
                size.Width - (this.Margin.Left + this.Margin.Right),
                size.Height - (this.Margin.Top + this.Margin.Bottom),
                EndAngle);

            // The figure is closed and filled, so the shape between the two arcs is painted as one
            // area.
            PathFigure pf = new PathFigure()
            {
                StartPoint = pStart,
                IsClosed = true,
                IsFilled = true
            };

            // The outer arc runs clockwise from the start point to the end point on the ellipse,
            // using the body's half width and half height as radii.
            pf.Segments.Add(new ArcSegment()
            {
                Point = pEnd,
                Size = new Size(
                    (size.Width - (this.Margin.Left + this.Margin.Right)) / 2,
                    (size.Height - (this.Margin.Top + this.Margin.Bottom)) / 2),
                IsLargeArc = ((EndAngle - StartAngle) % 360 + 360) % 360 > 180,
                SweepDirection = SweepDirection.Clockwise
            });

            // The return arc goes counterclockwise back to the start point. This closes the
            // section before the figure's implicit closing line.
            pf.Segments.Add(new ArcSegment()
            {
                Point = pStart,
                Size = new Size(
                    size.Width - (this.Margin.Left + this.Margin.Right),
                    size.Height - (this.Margin.Top + this.Margin.Bottom)),
                IsLargeArc = false,
                SweepDirection = SweepDirection.Counterclockwise
            });

            PathGeometry pg = new PathGeometry();
            pg.Figures.Add(pf);

            return pg;
        }

        /// <summary>
        /// Converts an angle from degrees to radians.
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        private static double AngleToPoint(double angle)
        {
            // For example, 90 degrees becomes π/2, and 180 degrees becomes π.
            return angle / 180 * Math.PI;
        }

        /// <summary>
        /// Returns the coordinates of a point along an ellipse given an angle
        /// at which the point can be found.
        /// </summary>
        /// <param name="x">Ellipse's body origin x coordinate.</param>
        /// <param name="y">Ellipse's body origin y coordinate.</param>
        /// <param name="width">Ellipse's body width.</param>
        /// <param name="height">Ellipse's body height.</param>
        /// <param name="angle">The angle where the point will be found.</param>
        /// <returns>A point.</returns>
        private Point GetPointOnEllipse(double x, double y, double width,
            double height, double angle)
        {
            // Obtain the angle of the point in radians.
            double r = AngleToPoint(angle);
            double _Cos = Math.Cos(r);

            // Find the ellipse's radii.
            double a = width / 2;
            double b = height / 2;

            // When the angle is 90 degrees or 270 degrees, there will be no cos,
            // thus no tan and fraction division by zero is undefined. In these
            // cases we will return the top or the bottom point of the prolate
            // spheroid along with the angle supplied.
            if (_Cos == 0)
            {
                // With no horizontal component, the point lies straight above or below the centre,
                // where Sin(r) is either 1 or -1.
                return new Point()
                {
                    X = x + a,
                    Y = y + b + b * Math.Sin(r)
                };
            }
            else
            {
                // Otherwise calculate the correct coordinates for the point - 
                // the first quadrant.
                double _Sin = Math.Sin(r);

                // First we create a traversal step in a star shape that we 
                // will translate to the next quadrants. We obtain the
                // cathetus from the ellipse parameter equations, where given
                // r and a and r and b are cathetuses, cos and sin are
                // respectively the hypotenuses for a and b cathetuses.
                double commonCoef =
                    1 / Math.Sqrt(Math.Pow(_Cos / a, 2) + Math.Pow(_Sin / b, 2));

                // commonCoef is the ellipse's polar radius at this angle. For a=100, b=50 and 45°,
                // it is 1/sqrt(0.00005+0.0002) ≈ 63.25, giving offsets of about 44.7 and 44.7 from
                // the centre.
                double _PointX = commonCoef * _Cos;
                double _PointY = commonCoef * _Sin;

                // Translate the point in the right quadrant.
                return new Point()
                {
                    X = x + a + _PointX,
                    Y = y + b + _PointY
                };
            }
        }

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set { SetValue(EndAngleProperty, value); }
        }
    }
}
