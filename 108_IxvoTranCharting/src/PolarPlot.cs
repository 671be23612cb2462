namespace IxvoTran.Charting
{
    using System.Collections.ObjectModel;
#if !MAUI && !XAMARIN
    using System.Drawing;
#endif
    using IxvoTran.Charting.Components;

    /// <summary>
    /// Represents a component that displays numeric data using two axes ("Angular" and "Radial").
    /// </summary>
    public class PolarPlot : Plot
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolarPlot"/> class.
        /// </summary>
        public PolarPlot()
        {
            this.SeriesRenderers = new ObservableCollection<SeriesRenderer>();
            // This overrides the field default of 0, so a new polar plot leaves 50 units between
            // the rings and its borders.
            this.Padding = 50;
        }

        /// <summary>
        /// Creates a <see cref="PlotController"/> for the component.
        /// </summary>
        /// <param name="context">Rendering context that provides the requesting adapter and additional data.</param>
        /// <returns>A <see cref="PlotController"/> object or <c>null</c>.</returns>
        public override ComponentController CreateController(RenderContext context)
        {
            // AllowRotate defaults to true, so a RotationController is created unless rotation is
            // switched off.
            if (this.AllowRotate)
            {
                return new RotationController(context);
            }

            return null;
        }

        /// <summary>
        /// Accepts a visitor object that performs a custom operation on the component.
        /// </summary>
        /// <param name="visitor">The <see cref="ComponentVisitor"/> object.</param>
        /// <remarks>This method implements the Visitor pattern.</remarks>
        public override void Visit(ComponentVisitor visitor)
        {
            visitor.VisitPlot(this);
        }

        /// <summary>
        /// Rotates a point around another one.
        /// </summary>
        /// <param name="pointToRotate">Point to rotate.</param>
        /// <param name="centerPoint">Center of rotation.</param>
        /// <param name="angleInDegrees">The angle in degrees.</param>
        /// <returns>Resulting point coordinates.</returns>
        protected PointF RotatePoint(PointF pointToRotate, PointF centerPoint, double angleInDegrees)
        {
            double angleInRadians = angleInDegrees * (System.Math.PI / 180);
            double cosTheta = System.Math.Cos(angleInRadians);
            double sinTheta = System.Math.Sin(angleInRadians);

            // This is a standard 2D rotation about the center. Because screen Y grows downward, a
            // positive angle turns clockwise on screen. For example, rotating (10,0) about (0,0)
            // by 90 degrees gives approximately (0,10), since cos 90° is not exactly 0 in floating
            // point.
            return new PointF
            {
                X = (float)(cosTheta * (pointToRotate.X - centerPoint.X) -
                            sinTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.X),
                Y = (float)(sinTheta * (pointToRotate.X - centerPoint.X) +
                            cosTheta * (pointToRotate.Y - centerPoint.Y) + centerPoint.Y)
            };
        }

        /// <summary>
        /// Gets or sets the distance between the outer edges of the rings and the component borders.
        /// </summary>
        public int Padding
        {
            // The setters for Padding and StartAngle do not trigger a redraw.
            get { return this.padding; }
            set { this.padding = value; }
        }

        /// <summary>
        /// Gets or sets the angle from which the circles start to revolve around.
        /// </summary>
        public float StartAngle
        {
            get { return this.startAngle; }
            set { this.startAngle = value; }
        }

        /// <summary>
        /// Gets or sets whether to create a default <see cref="RotationController"/> for the plot.
        /// </summary>
        public bool AllowRotate
        {
            get { return this.allowRotate; }
            set 
            {
                // This value is read only in CreateController. Changing it does not affect a
                // controller that already exists.
                if (this.allowRotate != value)
                {
                    this.allowRotate = value;
                }
            }
        }

        private float startAngle;
        private int padding = 0;
        bool allowRotate = true;
    }
}
