using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Used to determine whether an Z-order argument comes from a node.
    /// </summary>
    internal interface IZOrderComparable : IComparable
    {
        /// <summary>
        /// Typed overloads let each item kind compare itself with any other kind without casting
        /// from object.
        /// </summary>
        int CompareTo(DiagramNode obj);
        int CompareTo(DiagramLink obj);
        int CompareTo(AdornerVisual obj);
        int CompareTo(Selection obj);
    }

    /// <summary>
    /// Passed to visiting operation wnen the tree traversal reaches a node.
    /// </summary>
    /// <param name="node">Visited node.</param>
    /// <param name="relatedItem">The diagram item being processed.</param>
    /// <returns>True if the children of this node should be visited, false
    /// if the visiting operation should be skipped over the children.</returns>
    internal delegate bool VisitNode(DiagramNode node, DiagramItem relatedItem);

    /// <summary>
    /// Passed to visiting operation wnen the tree traversal reaches an item.
    /// </summary>
    /// <param name="item">Visited item.</param>
    internal delegate void VisitItem(DiagramItem item);

    /// <summary>
    /// Passed to visiting operation wnen the tree traversal reaches an
    /// item, providing the bounding rectangle for this item.
    /// </summary>
    /// <param name="item">Visited item.</param>
    /// <param name="rect">Bounding rectangle of the visited item.</param>
    internal delegate bool ItemRectFunction(DiagramItem item, Rect rect);

    /// <summary>
    /// Contains constants for accessing runtime data on links.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Obsolete")]
    internal enum RuntimeDataKey
    {
        /// <summary>
        /// The number of links that a link is crossed with.
        /// </summary>
        LinkCrossings,
        /// <summary>
        /// Used by the layout graph classes.
        /// </summary>
        LayoutData,
        /// <summary>
        /// Indicates if a shape was modified through a data template.
        /// </summary>
        ModifiedThroughMaster
    }

    /// <summary>
    /// Order in which a diagram draws its items in the ZIndex enumeration.
    /// </summary>
    internal enum ZIndexPass
    {
        /// <summary>
        /// The passes run in declaration order, so reordering the members changes the sequence in
        /// which items are enumerated for drawing.
        /// </summary>
        Init,
        Collection,
        Selection,
        /// <summary>
        /// Each Pop pass follows the pass that pushed the matching ancestors, Selection before
        /// PopSelectedAncestors and Active before PopActiveAncestors.
        /// </summary>
        PopSelectedAncestors,
        Active,
        PopActiveAncestors
    }

    /// <summary>
    /// The sides that diagram items can have.
    /// </summary>
    internal enum Side
    {
        /// <summary>
        /// Orientation that is parallel to the Y axis (vertical).
        /// </summary>
        Left,
        /// <summary>
        /// Orientation that is parallel to the X axis (horizontal).
        /// </summary>
        Top,
        /// <summary>
        /// Orientation that is parallel to the Y axis (vertical).
        /// </summary>
        Right,
        /// <summary>
        /// Orientation that is parallel to the X axis (horizontal).
        /// </summary>
        Bottom
    }

    /// <summary>
    /// Lets internal code reach a view's foreground layer and visible area without depending on a
    /// concrete view type.
    /// </summary>
    internal interface IDiagramView
	{
		DiagramLaneLayer ForegroundLayer
		{
			get;
		}

		/// <summary>
		/// A method rather than a property, so callers should expect the visible rectangle to be
		/// recomputed on each call.
		/// </summary>
		Rect Viewport();
	}
}
