using System.Collections.Generic;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Represents an entity that can be routed.
    /// </summary>
    public interface Routable
    {
        /// <summary>
        /// Returns a structure that describes how the link must be rounted.
        /// </summary>
        /// <returns>A structure that describes how the link must be rounted.</returns>
        RouteDescriptor CreateRouteDescriptor();

        /// <summary>
        /// Express a set of routing grid cells as actual path (open polyline).
        /// </summary>
        /// <param name="routePoints">Points in routing grid that are part of the path.</param>
        /// <param name="descriptor">Instance of the <see cref="RouteDescriptor"/>.</param>
        /// <returns>An open polyline composed of the routing points that correspond
        /// to the start and end of the path as well as turning points along the path.</returns>
        void ApplyRoute(List<PointI> routePoints, RouteDescriptor routeDescriptor, PointList resultPoints);
    }

    /// <summary>
    /// Provides a common interface for routing algorithms.
    /// </summary>
    public interface RoutingGrid
    {
        /// <summary>
        /// Returns the underlying grid structure in which each element represents a graph node
        /// with some cost associated to the cell.
        /// </summary>
        /// <returns>The two-dimensional array that represents the routing grid.</returns>
        byte[,] GetCostGrid();

        /// <summary>
        /// Returns a 2D array of nodes that are already expanded and will not be expanded again -
        /// used internally by the path finding algorithms.
        /// </summary>
        /// <returns>2D array of expanded nodes.</returns>
        PathNode[,] GetClosedGrid();

        /// <summary>
        ///  Returns a 2D array of nodes next in line to be expanded - used internally by the path
        /// finding algorithms.
        /// </summary>
        /// <returns>2D array of nodes next in line to be expanded.</returns>
        PathNode[,] GetOpenGrid();

        /// <summary>
        /// Returns the count of columns in the routing grid.
        /// </summary>
        int ColumnCount { get; }

        /// <summary>
        /// Returns the count of rows in the routing grid.
        /// </summary>
        int RowCount { get; }
    }
}
