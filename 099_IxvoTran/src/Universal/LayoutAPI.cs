#if UWP
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	// The UWP layout engine's view of a graph (IxvoTran/Layout), a version that stands in no part
	// (025's LayoutAPI.cs is the WPF one): written from the engine's calls, only the members its
	// built files call.

	[Access(AccessType.Public)]
	internal interface IElement
	{
	}

	[Access(AccessType.Public)]
	internal interface INode : IElement
	{
		// A node's bounds (InfoArray read them under the hidden name god).
		Rect Bounds { get; }

		// The node's links, and its incoming ones.
		LinkCollection Links { get; }

		LinkCollection Input { get; }

		// The same incoming links (GraphSplitter's name), and the outgoing ones.
		LinkCollection Incoming { get; }

		LinkCollection Outgoing { get; }

		// Its layout traits (keyed by the *Traits values, as TreeLayoutTraits.Assistant).
		IDictionary<object, object> Data { get; }

		double Weight { get; }

		// The node's private data of the layouts (DataOperations), under its hidden name.
		IDictionary<object, object> gob { get; }

		// A layout's data on the node, by key (Path keeps its PathStats here).
		object this[object key] { get; set; }
	}

	[Access(AccessType.Public)]
	internal interface ILink : IElement
	{
		List<Point> Points { get; }

		// The same points (LinkSegment's and LinkInfo's names).
		List<Point> Route { get; }

		List<Point> ControlPoints { get; }

		INode Origin { get; }

		INode Destination { get; }

		// The same two ends (GraphSplitter's names).
		INode From { get; }

		INode To { get; }

		// The destination again (Path's name, on a directed graph) and the end opposite a node.
		INode DestNode { get; }

		INode OtherNode(INode node);

		double Weight { get; }
	}

	[Access(AccessType.Public)]
	internal interface IGraph
	{
		NodeCollection Nodes { get; }

		LinkCollection Links { get; }

		bool Directed { get; }
	}

	[Access(AccessType.Public)]
	internal interface IGraphBuilder
	{
		IGraph CreateInstance();
	}

	[Access(AccessType.Internal)]
	internal interface ITreeNodeVisitor
	{
		void Visit(TreeNode node);

		void Visit(ILink link);
	}

	[Access(AccessType.Public)]
	internal delegate bool LayoutCallback(IGraph graph, ElementCollection items);

	[Access(AccessType.Internal)]
	internal delegate void VisitOperation(TreeNode node, MethodCallVisitor visitor);

	[Access(AccessType.Internal)]
	internal delegate void VisitLinkOperation(ILink link, MethodCallVisitor visitor);

	[Access(AccessType.Public)]
	internal interface ISwimlaneGrid
	{
	}

	[Access(AccessType.Public)]
	internal enum TreeLayoutBalance
	{
		// Natural (the default) keeps the order the tree was built in.
		Natural,
		Relaxed,
		BalanceLowLevelsRightTop,
		BalanceLowLevelsLeftDown,
		BalanceBothWeightOrderingTypes
	}

	internal enum LayoutKeys
	{
		PathStats
	}

	internal enum AssistantPosition
	{
		Left,
		Right
	}

	[Access(AccessType.Public)]
	internal enum Orientation
	{
		// The values of IxvoTran.Diagramming.Layout.Orientation; the cascade layout's two
		// directions read as these.
		Vertical = 0,
		Horizontal = 1,
		Left2Right = 1
	}

	[Access(AccessType.Public)]
	internal enum Direction
	{
		// Forward is top to bottom or left to right, as the orientation gives it.
		Forward = 0,
		TopToBottom = 0,
		LeftToRight = 0,
		Reverse = 1,
		Either = 2
	}
}
#endif
