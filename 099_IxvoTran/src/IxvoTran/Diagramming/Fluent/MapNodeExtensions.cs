using System.Drawing;

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="MapNode"/>.
    /// </summary> 
    public static class MapNodeExtensions
    {
        /// <summary>
        /// Sets the <see cref="MapNode.Content"/> property.
        /// </summary>
        public static T Content<T>(this T mapNode, MapContent value) where T : MapNode
        {
            mapNode.Content = value;
            return mapNode;
        }
 
        /// <summary>
        /// Sets the <see cref="MapNode.DrawLabels"/> property.
        /// </summary>
        public static T DrawLabels<T>(this T mapNode, bool value) where T : MapNode
        {
            mapNode.DrawLabels = value;
            return mapNode;
        }

        /// <summary>
        /// Sets the <see cref="MapNode.FillColors"/> property.
        /// </summary>
        public static T FillColors<T>(this T mapNode, Color[] value) where T : MapNode
        {
            // The array reference is assigned as passed, with no copy made here.
            mapNode.FillColors = value;
            return mapNode;
        }
   }
}
