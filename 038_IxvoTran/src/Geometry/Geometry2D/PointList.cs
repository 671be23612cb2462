using System.Drawing;
using System.Collections.Generic;

namespace IxvoTran.Geometry.Geometry2D
{
    /// <summary>
    /// Represents a list of points.
    /// </summary>
    public class PointList : List<PointF>
    {
        /// <summary>
        /// Creates an empty instance of the <see cref="PointList"/> class.
        /// </summary>
        public PointList() : base() { }

        /// <summary>
        /// Creates and initializes an instance of the <see cref="PointList"/> class.
        /// </summary>
        /// <param name="points">The initial content of the list.</param>
        public PointList(IEnumerable<PointF> points) : base(points) { }
    }

}
