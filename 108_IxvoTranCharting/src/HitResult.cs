using System;
using System.Linq;

using IxvoTran.Charting;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Provides information about a hit test.
    /// </summary>
    public class HitResult : EventArgs
    {
        Plot plot;
        SeriesRenderer renderer;
        int index;
        double value;
        Series series;
        float distance;

        /// <summary>
        /// Initializes a new instance of the HitResult class.
        /// </summary>
        /// <param name="renderer">The renderer that was hit.</param>
        /// <param name="index">The index of the hit point.</param>
        /// <param name="value">The data value at the hit point.</param>
        /// <param name="series">The series where the element was found.</param>
        public HitResult(SeriesRenderer renderer, int index, double value, Series series)
        {
            this.Index = index;
            this.Value = value;
            this.Series = series;
            this.Renderer = renderer;
        }

        /// <summary>
        /// Gets or sets the plot used for hit testing.
        /// </summary>
        public Plot Plot
        {
            get { return plot; }
            set { plot = value; }
        }

        /// <summary>
        /// Gets the SeriesRenderer instance where the element was found.
        /// </summary>
        public SeriesRenderer Renderer
        {
            get { return renderer; }
            private set { renderer = value; }
        }

        /// <summary>
        /// Gets the index of the element found.
        /// </summary>
        public int Index
        {
            get { return index; }
            private set { index = value; }
        }

        /// <summary>
        /// Gets the data value of the element found.
        /// </summary>
        public double Value
        {
            get { return value; }
            private set { this.value = value; }
        }

        /// <summary>
        /// Gets the series where the element was found.
        /// </summary>
        public Series Series
        {
            get { return series; }
            private set { series = value; }
        }

        /// <summary>
        /// Gets the distance from the hit to the test point.
        /// </summary>
        public float Distance
        {
            get { return distance; }
            internal set { distance = value; }
        }
    }
}
