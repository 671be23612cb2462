using IxvoTran.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Charting.Components;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Determines what shape is used to display spokes in the RadarElement.
    /// </summary>
    public enum RadarType
    {
        /// <summary>
        /// The spokes are drawn with interconnected line segments.
        /// </summary>
        Polygon,

        /// <summary>
        /// The spokes are drawn with a circle segment.
        /// </summary>
        Pie
    }

    /// <summary>
    ///  Determines how a RadarElement is grid_drawn.
    /// </summary>
    public enum RadarGridType
    {
        /// <summary>
        /// The spokes are interconnected with lines.
        /// </summary>
        Spiderweb,
        /// <summary>
        /// Spokes are interconnected by segments of hyperbole.
        /// </summary>
        Radar
    }
}
