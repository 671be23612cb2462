namespace IxvoTran.Charting
{
    /// <summary>
    /// Represents a simple point in 2D with additional intensity information.
    /// </summary>
    public class HeatmapPoint
    {
        /// <summary>
        /// Initializes a new instance of the HeatmapPoint class.
        /// </summary>
        public HeatmapPoint()
            :this(0,0,1,1)
        {

        }

        /// <summary>
        /// Initializes a new instance of the HeatmapPoint class.
        /// </summary>
        /// <param name="x">The x-coordinate value.</param>
        /// <param name="y">The y-coordinate value.</param>
        /// <param name="intensity">The intensity value.</param>
        /// <param name="radius">The radius value.</param>
        public HeatmapPoint(double x, double y, double intensity, double radius)
        {
            X = x;
            Y = y;
            Intensity = intensity;
            Radius = radius;
        }

        double x;

        /// <summary>
        /// Gets or sets X-coordinate value.
        /// </summary>
        public double X
        {
            get { return x; }
            set { x = value; }
        }

        double y;

        /// <summary>
        /// Gets or sets Y-coordinate value.
        /// </summary>
        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        double intensity;

        /// <summary>
        /// Gets or sets the intensity value.
        /// </summary>
        public double Intensity
        {
            get { return intensity; }
            set { intensity = value; }
        }

        double radius;

        /// <summary>
        /// Gets or sets the radius value.
        /// </summary>
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        string innerLabel;
        string toolTip;

        /// <summary>
        /// Gets or sets the label of this instance.
        /// </summary>
        public string InnerLabel
        {
            get { return innerLabel; }
            set { innerLabel = value; }
        }

        /// <summary>
        /// Gets or sets the tool tip of this instance.
        /// </summary>
        public string ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; }
        }
    }
}
