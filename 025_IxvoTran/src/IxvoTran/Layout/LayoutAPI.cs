/*
 * Declares the contracts that layout algorithms work against. An IGraph owns node and link
 * collections, each INode reaches its links through OutLinks and InLinks, and each ILink names its
 * Origin and Destination and carries its Points. INode and ILink share IElement, which exposes
 * bounds, Traits and RuntimeData dictionaries and an IsVirtual flag. Routable and RoutingGrid
 * connect links to grid-based routing, while the enums and delegates configure tree layouts and
 * report progress.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Diagnostics.CodeAnalysis;
using IxvoTran.Geometry2D;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Both callbacks take the graph and an element collection and report a bool; the async form
    /// wraps the same result in a Task.
    /// </summary>
    [Access(AccessType.Public)]
    internal delegate bool LayoutCallback(IGraph graph, ElementCollection items);
    internal delegate System.Threading.Tasks.Task<bool> AsyncLayoutCallback(IGraph graph, ElementCollection items);

    [Access(AccessType.Public)]
    internal interface IGraph
	{
        Rect GetBounds(bool includeLinks);

		/// <summary>
		/// Each Create method for virtual nodes and links is paired with a matching Remove method,
		/// so a layout can add elements to the graph and take them out again.
		/// </summary>
		INode CreateVirtualNode(Rect bounds);
		void RemoveVirtualNode(INode node);
		ILink CreateVirtualLink(INode origin, INode destination);
		void RemoveVirtualLink(ILink link);

		NodeCollection Nodes { get; }
		LinkCollection Links { get; }

		Rect DocRect { get; }
		bool Directed { get; }
	}

    /// <summary>
    /// Command for constructing a new graph from a source.
    /// </summary>
    [Access(AccessType.Public)]
    internal interface IGraphBuilder
    {
        /// <summary>
        /// Creates an object that implements the IGraph interface.
        /// </summary>
        /// <returns>A new graph instance.</returns>
        IGraph Create();
    }

	internal enum AssistantPosition
	{
	    Unspecified,
		Left,
		Right
	}

	[Access(AccessType.Public)]
	internal interface IElement
	{
		Rect GetBounds();
		void Update();
		void UpdateFromSource();

		IDictionary Traits { get; }
		double Weight { get; }
		IDictionary RuntimeData { get; }
		bool IsVirtual { get; set; }
	}

	[Access(AccessType.Public)]
	internal interface INode : IElement, IComparable<INode>
	{
		LinkCollection OutLinks { get; }
		LinkCollection InLinks { get; }

		Rect Bounds { get; set; }
		Point Center { get; set;  }

        INode Master { get; }
        [Access(AccessType.Public)]
        NodeCollection Subordinates { get; }

        Point3D? Position3D { get; set; }
	}

	[Access(AccessType.Public)]
	internal interface ILink : Routable, IElement
	{
		void SetPoints(ArrayList points);
		INode GetOppositeNode(INode aNode);
		bool Intersects(Rect rect);

		INode Origin { get; }
		INode Destination { get; }

		PointList Points { get; set; }
		bool IsModified { get; set; }
		int UseCounter { get; set; }
		object Mark { get; set; }

		bool OriginAnchored { get; }
		bool DestinationAnchored { get; }
	}

	[Access(AccessType.Public)]
	internal enum Orientation
	{
		Vertical,
		Horizontal
	}

	[Access(AccessType.Public)]
	internal interface ISwimlaneGrid
	{
		void SetRowCount(int value);
		void SetColumnCount(int value);

		int GetRowCount();
		int GetColumnCount();

		void SetRowHeight(int index, double value);
		void SetColumnWidth(int index, double value);

		double GetRowHeight(int index);
		double GetColumnWidth(int index);

		void SetLeftMargin(double value);
		void SetTopMargin(double value);
	}

	/// <summary>
	/// The values are distinct bits, so directions combine with bitwise OR. For example,
	/// TopToBottom | LeftToRight gives 1 + 4 = 5, and (value &amp; LeftToRight) != 0 tests for a
	/// single direction.
	/// </summary>
	[Access(AccessType.Public)]
	[FlagsAttribute]
	internal enum TreeLayoutDirections
	{
		TopToBottom		= 1,
		BottomToTop		= 2,
		LeftToRight		= 4,
		RightToLeft		= 8
	}

	[Access(AccessType.Public)]
	internal enum TreeLayoutBalance
	{
		Original,
		Reversed,
		LeftHeavy,
		RightHeavy,
		Custom
	}

	[Access(AccessType.Public)]
	[SuppressMessage(
		"Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long")]
	internal interface ITreeLayout
	{
		/// <summary>
		/// The second overload adds a LayoutProgress delegate, which receives current and total
		/// counts.
		/// </summary>
		bool Arrange(INode rootNode, TreeLayoutInfo info);
		bool Arrange(INode rootNode, TreeLayoutInfo info, LayoutProgress progress);
	}

	[Access(AccessType.Public)]
	internal enum Direction
	{
		Straight,
		Reversed
	}

	[Access(AccessType.Public)]
	internal delegate void LayoutProgress(int current, int total);

	/// <summary>
	/// Both visit delegates pass the MethodCallVisitor along with the visited node or link.
	/// </summary>
	[Access(AccessType.Internal)]
	internal delegate void VisitOperation(TreeNode node,
		MethodCallVisitor visitor);
	[Access(AccessType.Internal)]
	internal delegate void VisitLinkOperation(
		ILink link, MethodCallVisitor visitor);

	[Access(AccessType.Internal)]
	internal interface ITreeNodeVisitor
	{
		void Visit(TreeNode node);
		void Visit(ILink link);
	}

	internal delegate void ProcessLink(ILink link);

    internal enum Moved { Yes, No }

    internal enum LaneRole
    {
        Main,
        Secondary
    }

    internal enum LayoutKeys
    {
        PathFinder
    }

    internal enum InternalKeys
    {
        SEMILEVEL_IN,
        SEMILEVEL_OUT,
        LEVEL_IN,
        LEVEL_OUT,
        LEVEL_NEXT,
        ROOT,
        SemiLevel,
        ConnectorTypedNodes
    }

    interface Routable
    {
        RouteDescriptor CreateRouteDescriptor();
        /// <summary>
        /// ApplyRoute receives integer grid points together with a RouteDescriptor of the type that
        /// CreateRouteDescriptor returns, and writes into a PointList supplied by the caller.
        /// </summary>
        void ApplyRoute(System.Collections.Generic.List<PointI> routePoints, RouteDescriptor routeDescriptor, PointList resultPoints);
    }

    /// <summary>
    /// The cost grid holds one byte per cell, while the open and closed grids hold PathNode
    /// entries; RowCount and ColumnCount give the grid's dimensions.
    /// </summary>
    interface RoutingGrid
    {
        byte[,] GetCostGrid();
        PathNode[,] GetClosedGrid();
        PathNode[,] GetOpenGrid();
        int RowCount { get; }
        int ColumnCount { get; }
    }
}
