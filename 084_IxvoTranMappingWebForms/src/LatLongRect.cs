namespace IxvoTran.Mapping.WebForms
{
    /// <summary>
    /// Defines a rectangular region in a geographic coordinate system. 
    /// </summary>
    public class LatLongRect
    {
        /// <summary>
        /// All four bounds start at zero, so a default-constructed rectangle reports IsEmpty as
        /// true.
        /// </summary>
        private double minLat = 0;      // bottom
        private double minLong = 0;     // left
        private double maxLat = 0;      // top
        private double maxLong = 0;     // right

        /// <summary>
        /// Initializes a new instance of the LatLongRect class.
        /// </summary>
        public LatLongRect() { }

        /// <summary>
        /// Initializes a new instance of the LatLongRect class.
        /// </summary>
        /// <param name="minLatitude">The minimum latitude of the rectangle.</param>
        /// <param name="minLongitude">The minimum longitude of the rectangle.</param>
        /// <param name="maxLatitude">The maximum latitude</param>
        /// <param name="maxLongitude">The maximum longitude</param>
        public LatLongRect(double minLatitude, double minLongitude, double maxLatitude, double maxLongitude)
        {
            // The values are stored as given, with no check that the minimum is below the maximum
            // and no clamping to valid latitude or longitude ranges.
            minLat = minLatitude;
            minLong = minLongitude;
            maxLat = maxLatitude;
            maxLong = maxLongitude;
        }

        /// <summary>
        /// Gets the minimum latitude of the rectangle.
        /// </summary>
        public double MinLatitude
        {
            get { return minLat; }
        }

        /// <summary>
        /// Gets the minimum longitude of the rectangle.
        /// </summary>
        public double MinLongitude
        {
            get { return minLong; }
        }

        /// <summary>
        /// Gets the maximum latitude of the rectangle.
        /// </summary>
        public double MaxLatitude
        {
            get { return maxLat; }
        }

        /// <summary>
        /// Gets the maximum longitude of the rectangle.
        /// </summary>
        public double MaxLongitude
        {
            get { return maxLong; }
        }

        /// <summary>
        /// Gets whether this rectangle is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Emptiness means only that all four bounds are exactly zero. A zero-area
                // rectangle elsewhere, or one with inverted bounds, is not treated as empty.
                return minLat == 0 && minLong == 0 &&
                  maxLat == 0 && maxLong == 0;
            }
        }
    }
}
