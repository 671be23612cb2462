using System.Windows.Input;

namespace IxvoTran.Diagramming.Wpf.Fluent
{
    /// <summary>
    /// Provides a fluent-style API for setting FreeFormNode properties.
    /// </summary>
    public static class FreeFormNodeExtensions
    {
	    /// <summary>
        /// Gets or sets a StylusPointCollection that represents the polyline or polygon.
        /// </summary>
        public static T Points<T>(this T freeFormNode, StylusPointCollection value)
            where T : FreeFormNode
        {
            // The same instance is returned so further setters can be chained; generic T keeps the
            // caller's derived node type in the chain.
            freeFormNode.Points = value;
            return freeFormNode;
        }

	    /// <summary>
        /// Gets or sets whether the node represents a polygon.
        /// </summary>
        public static T Closed<T>(this T freeFormNode, bool value)
            where T : FreeFormNode
        {
            // Assigns the property directly, with no check or conversion, so any side effects come
            // from FreeFormNode's own setter.
            freeFormNode.Closed = value;
            return freeFormNode;
        }
    }
}
