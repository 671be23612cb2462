namespace IxvoTran.Charting
{
    /// <summary>
    /// Describes how to draw axes in radar plots.
    /// </summary>
    public class RadarAxisOptions : AxisRenderer
    {
        /// <summary>
        /// Initializes a new instance of <see cref="RadarAxisOptions"/> class.
        /// </summary>
        /// <param name="axis">The <see cref="Axis"/> object to describe.</param>
        public RadarAxisOptions(Axis axis) 
            : base(axis)
        {
        }

        /// <inheritdoc />
        protected override Axis EffectiveAxis(RenderContext context)
        {
            // When no axis was given to the constructor, the context's X axis is used instead.
            return Axis ?? context.GetXAxis();
        }

        /// <inheritdoc />
        public override void Measure(double maxWidth, double maxHeight, RenderContext context)
        {
        }

        /// <inheritdoc />
        public override void Draw(RenderContext context)
        {
        }
    }
}
