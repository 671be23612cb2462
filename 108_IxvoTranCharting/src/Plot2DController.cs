namespace IxvoTran.Charting
{
    using System.Collections.Generic;
    using IxvoTran.Charting.Components;
    using IxvoTran.Drawing;

    /// <summary>
    /// Base class for the controllers of all two-dimensional plots.
    /// </summary>
    public class Plot2DController : PlotController
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="Plot2DController"/> class.
        /// </summary>
        /// <param name="renderContext">Contains the container of the component.</param>
        /// <param name="vertical">Whether to pan over the vertical axis.</param>
        public Plot2DController(RenderContext renderContext, bool vertical)
            :base(renderContext)
        {
            this.Vertical = vertical;
        }

        /// <summary>
        /// Prepares for a pan operation on axes.
        /// </summary>
        /// <param name="x">The starting X coordinate of the movement.</param>
        /// <param name="y">The starting Y coordinate of the movement.</param>
        public override void OnMouseDown(double x, double y)
        {
            // For any component that is not a Plot2D this does nothing, and no ranges are
            // recorded.
            Plot2D plot = this.Component as Plot2D;
            if (plot == null)
                return;

            IEnumerable<Axis> axes = this.Vertical ?
                plot.GetYAxes(this.renderContext) :
                plot.GetXAxes(this.renderContext);

            foreach (Axis axis in axes)
            {
                // The resolution is axis units per pixel along the panned direction. For example,
                // a range of 0..200 over 400 pixels gives 0.5.
                double resolution = (axis.EffectiveMaxValue - axis.EffectiveMinValue) /
                    (this.Vertical ?
                        this.renderContext.Component.ActualHeight :
                        this.renderContext.Component.ActualWidth);

                // This is a snapshot taken at the start of the drag. An entry for the same axis
                // from an earlier press is overwritten.
                this.axisRanges[axis] = new AxisInfo()
                {
                    Resolution = resolution,
                    Origin = axis.EffectiveMinValue,
                    Range = (axis.EffectiveMaxValue - axis.EffectiveMinValue)
                };
            }
        }

        /// <summary>
        /// Converts a pixel values to values on a specified axis.
        /// </summary>
        /// <param name="axis">The axis to calculate the value for.</param>
        /// <param name="value">The pixel position to calculate the value for.</param>
        /// <returns>A value from the specified axis.</returns>
        protected double PlotToAxisValue(Axis axis, double value)
        {
            // The axis must have been recorded by OnMouseDown, otherwise the dictionary lookup
            // throws. Vertical values are flipped because pixel Y grows downward. For example,
            // with a height of 400, a value of 100, a resolution of 0.5 and a minimum of 0, the
            // result is 150.
            if (this.Vertical)
                return axis.EffectiveMinValue + ((this.renderContext.Component.ActualHeight - value) *
                    this.axisRanges[axis].Resolution);
            else
                return axis.EffectiveMinValue + (value * this.axisRanges[axis].Resolution);
        }

        /// <summary>
        /// Gets or sets whether the default behavior is to pan over the vertical axis.
        /// </summary>
        public bool Vertical { get; set; }

        /// <summary>
        /// Entries are keyed by axis instance and are filled in OnMouseDown.
        /// </summary>
        protected Dictionary<Axis, AxisInfo> axisRanges = new Dictionary<Axis, AxisInfo>();

        protected struct AxisInfo
        {
            public double Resolution, Origin, Range;
        }
    }
}
