using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Possible links orientation.
    /// </summary>
    public enum LinkOrientation
    {
        /// <summary>
        /// Links orientation is automatically determined
        /// by link source and destination points.
        /// </summary>
        Auto, 
        /// <summary>
        /// Links are oriented horizontally.
        /// </summary>
        Horizontal, 
        /// <summary>
        /// Links are oriented vertically.
        /// </summary>
        Vertical 
    }

    /// <summary>
    /// Represents types of link port alignments.
    /// </summary>
    public enum LinkPortAlignment
    {
        /// <summary>
        /// All outgoing links share the same port.
        /// </summary>
        Out,

        /// <summary>
        /// All incoming links share the same port.
        /// </summary>
        In
    }
}
