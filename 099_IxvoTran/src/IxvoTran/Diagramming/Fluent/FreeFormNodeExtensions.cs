using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="FreeFormNode"/>.
    /// </summary> 
    public static class FreeFormNodeExtensions
    {
        /// <summary>
        /// Sets the <see cref="FreeFormNode.Points"/> property.
        /// </summary>
        public static T Points<T>(this T freeFormNode, List<PointF> value) where T : FreeFormNode
        {
            // The list reference passed in is what gets assigned; it is not copied here, so later
            // changes to the caller's list are not isolated from this node.
            freeFormNode.Points = value;
            return freeFormNode;
        }

        /// <summary>
        /// Sets the <see cref="FreeFormNode.Closed"/> property.
        /// </summary>
        public static T Closed<T>(this T freeFormNode, bool value) where T : FreeFormNode
        {
            freeFormNode.Closed = value;
            return freeFormNode;
        }

        /// <summary>
        /// Sets the <see cref="FreeFormNode.ConvertToShape"/> property.
        /// </summary>
        public static T ConvertToShape<T>(this T freeFormNode, bool value) where T : FreeFormNode
        {
            freeFormNode.ConvertToShape = value;
            return freeFormNode;
        }

        /// <summary>
        /// Sets the <see cref="FreeFormNode.Text"/> property.
        /// </summary>
        public static FreeFormNode Text(this FreeFormNode freeFormNode, string value)
        {
            // Returns FreeFormNode, not T, so a chain through this call loses any subclass type.
            freeFormNode.Text = value;
            return freeFormNode;
        }
    }
}
