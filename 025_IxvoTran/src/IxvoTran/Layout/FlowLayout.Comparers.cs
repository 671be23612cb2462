/*
 * Supplies non-generic IComparer classes that the flow layout can use to sort nodes, lanes, links
 * and groups. The position comparers round layout X and Y to two decimals and compare on one axis.
 * On a tie they fall back to the other axis, and a SimpleOrientation sets the direction of each
 * axis. LinkComparer ranks links by the position of their end opposite a reference node. The
 * priority comparers read an integer from node traits, and GroupPriorityComparer hands each
 * group's start node to NodePriorityComparer. Every Compare returns 0 for the same reference and
 * sorts null before any non-null item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IxvoTran.Layout
{
	internal partial class FlowLayout
	{
		/// <summary>
		/// Implements IComparer to order Items by X and Y position
		/// </summary>
		internal partial class NodeComparer : IComparer
		{
			/// <summary>
			/// Implement IComparer.Compare - Compare by X and Y dimension order
			/// </summary>
			public int Compare(object x, object y)
			{
				// The same reference gives 0 and a null item precedes every other item, so
				// null-free lists never reach the casts with null.
				if (x == y)
					return 0;
				if (x == null)
					return -1;
				if (y == null)
					return 1;
				// Items must be INode, or the cast throws InvalidCastException.
				INode node = (INode)x;
				INode cur = (INode)y;
				// Rounding to two decimals makes nearly equal positions tie: X values 10.004 and
				// 10.001 both become 10.00, so the order falls to Y.
				double xLaneNodeIndex = Math.Round(node.GetLayoutBounds().X, 2);
				double yLaneNodeIndex = Math.Round(cur.GetLayoutBounds().X, 2);
				double xSubLaneIndex = Math.Round(node.GetLayoutBounds().Y, 2);
				double ySubLaneIndex = Math.Round(cur.GetLayoutBounds().Y, 2);
				// RightToLeft puts columns from largest X to smallest, and nodes in one column go
				// by Y ascending.
				if (_sortOrder == SimpleOrientation.RightToLeft)
				{
					if (xLaneNodeIndex == yLaneNodeIndex)
						return Comparer.Default.Compare(xSubLaneIndex, ySubLaneIndex);
					else
						return Comparer.Default.Compare(yLaneNodeIndex, xLaneNodeIndex);
				}
				else if (_sortOrder == SimpleOrientation.BottomToTop)
				{
					// BottomToTop puts larger Y first, and on a Y tie larger X first.
					if (xSubLaneIndex == ySubLaneIndex)
						return Comparer.Default.Compare(yLaneNodeIndex, xLaneNodeIndex);
					else
						return Comparer.Default.Compare(ySubLaneIndex, xSubLaneIndex);
				}
				else if (_sortOrder == SimpleOrientation.TopToBottom)
				{
					// TopToBottom puts smaller Y first, and on a Y tie smaller X first.
					if (xSubLaneIndex == ySubLaneIndex)
						return Comparer.Default.Compare(xLaneNodeIndex, yLaneNodeIndex);
					else
						return Comparer.Default.Compare(xSubLaneIndex, ySubLaneIndex);
				}
				else
				{
					// Every other orientation, LeftToRight included, sorts by X ascending and then
					// by Y ascending.
					if (xLaneNodeIndex == yLaneNodeIndex)
						return Comparer.Default.Compare(xSubLaneIndex, ySubLaneIndex);
					else
						return Comparer.Default.Compare(xLaneNodeIndex, yLaneNodeIndex);
				}
			}
		}
		/// <summary>
		/// Implements IComparer to order Items by X,Y diemension
		/// </summary>
		[Access(AccessType.Internal)]
		internal class LaneComparer : IComparer
		{
			/// <summary>
			/// The parameterless constructor sets this to LeftToRight.
			/// </summary>
			private SimpleOrientation _sortOrder;

			public LaneComparer()
			{
				_sortOrder = SimpleOrientation.LeftToRight;
			}

			public LaneComparer(SimpleOrientation sortOrder)
			{
				_sortOrder = sortOrder;
			}

			/// <summary>
			/// Implement IComparer.Compare - Compare by X and Y dimension order
			/// </summary>
			public int Compare(object x, object y)
			{
				if (x == y)
					return 0;
				if (x == null)
					return -1;
				if (y == null)
					return 1;
				Lane lane = (Lane)x;
				Lane cur = (Lane)y;
				Rect laneRect = lane.GetLayoutBounds();
				Rect prRect = cur.GetLayoutBounds();
				// The SubLane values hold the X coordinates and the LaneNode values hold the Y
				// coordinates of the two lanes.
				double xSubLaneIndex = Math.Round(laneRect.X, 2);
				double ySubLaneIndex = Math.Round(prRect.X, 2);
				double xLaneNodeIndex = Math.Round(laneRect.Y, 2);
				double yLaneNodeIndex = Math.Round(prRect.Y, 2);
				// Horizontal orientations sort lanes by Y ascending, then by X ascending. Lanes at
				// (0, 100) and (50, 100) tie on Y, so the one at X 0 comes first.
				if (_sortOrder == SimpleOrientation.LeftToRight || _sortOrder == SimpleOrientation.RightToLeft)
				{
					if (xLaneNodeIndex == yLaneNodeIndex)
					{
						return Comparer.Default.Compare(xSubLaneIndex, ySubLaneIndex);
					}
					return Comparer.Default.Compare(xLaneNodeIndex, yLaneNodeIndex);
				}
				else
				{
					// Vertical orientations sort by X ascending, and lanes sharing an X go from
					// larger Y to smaller.
					if (xSubLaneIndex == ySubLaneIndex)
					{
						return Comparer.Default.Compare(yLaneNodeIndex, xLaneNodeIndex);
					}
					return Comparer.Default.Compare(xSubLaneIndex, ySubLaneIndex);
				}
			}
		}// end LaneComparer

		/// <summary>
		/// Implements IComparer to order Items by adjace node
		/// </summary>
		[Access(AccessType.Internal)]
		internal class LinkComparer : IComparer
		{
			private SimpleOrientation _sortOrder;
			/// <summary>
			/// The reference node whose links are being sorted; each link is ranked by the layout
			/// position of its other end.
			/// </summary>
			private INode _node;

			public LinkComparer(INode iNode)
			{
				_sortOrder = SimpleOrientation.LeftToRight;
				_node = iNode;
			}

			public LinkComparer(INode iNode, SimpleOrientation sortOrder)
			{
				_sortOrder = sortOrder;
				_node = iNode;
			}

			/// <summary>
			/// Implement IComparer.Compare - Compare by adjace node
			/// </summary>
			public int Compare(object x, object y)
			{
				if (x == y)
					return 0;
				if (x == null)
					return -1;
				if (y == null)
					return 1;
				ILink node = (ILink)x;
				ILink cur = (ILink)y;
				INode nodeN;
				// For x, the Destination is used when the Origin is _node, and otherwise the
				// Origin is used.
				if (node.Origin == _node)
					nodeN = node.Destination;
				else
					nodeN = node.Origin;
				INode curN;
				// For y the test is made on the Destination: the Origin is used when the
				// Destination is _node, and otherwise the Destination is used.
				if (cur.Destination == _node)
					curN = cur.Origin;
				else
					curN = cur.Destination;
				double xNodeIndex = Math.Round(nodeN.GetLayoutBounds().X, 2);
				double yNodeIndex = Math.Round(curN.GetLayoutBounds().X, 2);
				double xLaneIndex = Math.Round(nodeN.GetLayoutBounds().Y, 2);
				double yLaneIndex = Math.Round(curN.GetLayoutBounds().Y, 2);
				// RightToLeft, BottomToTop and TopToBottom order the chosen end nodes in the same
				// way as NodeComparer.
				if (_sortOrder == SimpleOrientation.RightToLeft)
				{
					if (xNodeIndex == yNodeIndex)
						return Comparer.Default.Compare(xLaneIndex, yLaneIndex);
					else
						return Comparer.Default.Compare(yNodeIndex, xNodeIndex);
				}
				else if (_sortOrder == SimpleOrientation.BottomToTop)
				{
					if (xLaneIndex == yLaneIndex)
						return Comparer.Default.Compare(yNodeIndex, xNodeIndex);
					else
						return Comparer.Default.Compare(yLaneIndex, xLaneIndex);
				}
				else if (_sortOrder == SimpleOrientation.TopToBottom)
				{
					if (xLaneIndex == yLaneIndex)
						return Comparer.Default.Compare(xNodeIndex, yNodeIndex);
					else
						return Comparer.Default.Compare(xLaneIndex, yLaneIndex);
				}
				else
				{
					// In the default orientation a tie on X puts the larger Y first, whereas
					// NodeComparer puts the smaller Y first.
					if (xNodeIndex == yNodeIndex)
						return Comparer.Default.Compare(yLaneIndex, xLaneIndex);
					else
						return Comparer.Default.Compare(xNodeIndex, yNodeIndex);
				}
			}
		}

		/// <summary>
		/// Implements IComparer to order Group by Group.StartGroupNode priority
		/// </summary>
		[Access(AccessType.Internal)]
		internal class GroupPriorityComparer : IComparer
		{
			private NodePriorityComparer.SortOrder _sortOrder;
			private NodePriorityComparer.PriorityType _prType;

			/// <summary>
			/// Defaults are Ascending order and LinkedProcess, which makes the node comparer read
			/// the general Priority trait.
			/// </summary>
			public GroupPriorityComparer()
			{
				_sortOrder = NodePriorityComparer.SortOrder.Ascending;
				_prType = NodePriorityComparer.PriorityType.LinkedProcess;
			}
			public GroupPriorityComparer(NodePriorityComparer.SortOrder sortOrder)
			{
				_sortOrder = sortOrder;
				_prType = NodePriorityComparer.PriorityType.LinkedProcess;
			}

			public GroupPriorityComparer(NodePriorityComparer.SortOrder sortOrder, NodePriorityComparer.PriorityType prType)
			{
				_sortOrder = sortOrder;
				_prType = prType;
			}

			/// <summary>
			/// Implement IComparer.Compare - Compare by Node priority
			/// </summary>
			public int Compare(object x, object y)
			{
				if (x == y)
					return 0;
				if (x == null)
					return -1;
				if (y == null)
					return 1;
				Group nodeGroup = (Group)x;
				Group curGroup = (Group)y;
				// A new NodePriorityComparer is built with these settings on every call. Groups
				// with a null StartGroupNode fall under its null rule and come first.
				NodePriorityComparer nodePriorityComparer = new NodePriorityComparer(this._sortOrder, this._prType);
				return nodePriorityComparer.Compare(nodeGroup.StartGroupNode, curGroup.StartGroupNode);
			}
		}

		/// <summary>
		/// Implements IComparer to order Items by priority
		/// </summary>
		[Access(AccessType.Internal)]
		internal class NodePriorityComparer : IComparer
		{
			private SortOrder _sortOrder;
			private PriorityType _priorityParam;

			/// <summary>
			/// Selects the trait that Compare reads: Horizontal reads HorizontalPriority,
			/// MainProcess reads MainProcessPriority, and LinkedProcess reads Priority.
			/// </summary>
			public enum PriorityType
			{
				Horizontal,
				MainProcess,
				LinkedProcess
			}
			public enum SortOrder
			{
				Ascending,
				Descending
			}
			public NodePriorityComparer()
			{
				this._sortOrder = SortOrder.Ascending;
				this._priorityParam = PriorityType.LinkedProcess;
			}
			public NodePriorityComparer(SortOrder sortOrder)
			{
				this._sortOrder = sortOrder;
				this._priorityParam = PriorityType.LinkedProcess;
			}

			public NodePriorityComparer(SortOrder sortOrder, PriorityType priorityParam)
			{
				this._sortOrder = sortOrder;
				this._priorityParam = priorityParam;
			}

			/// <summary>
			/// Implement IComparer.Compare - Compare by priority
			/// </summary>
			public int Compare(object x, object y)
			{
				if (x == y)
					return 0;
				if (x == null)
					return -1;
				if (y == null)
					return 1;
				INode node = (INode)x;
				INode node2 = (INode)y;
				// A missing trait, or a value that is not a boxed int, leaves that node's priority
				// at 0.
				int num = 0;
				int num2 = 0;
				object obj;
				if (this._priorityParam == PriorityType.Horizontal)
				{
					if (node.Traits.Contains(FlowLayoutTraits.HorizontalPriority))
					{
						obj = node.Traits[FlowLayoutTraits.HorizontalPriority];
						if (obj is int)
							num = (int)obj;
					}
					if (node2.Traits.Contains(FlowLayoutTraits.HorizontalPriority))
					{
						obj = node2.Traits[FlowLayoutTraits.HorizontalPriority];
						if (obj is int)
							num2 = (int)obj;
					}
				}
				else if (_priorityParam == PriorityType.MainProcess)
				{
					if (node.Traits.Contains(FlowLayoutTraits.MainProcessPriority))
					{
						obj = node.Traits[FlowLayoutTraits.MainProcessPriority];
						if (obj is int)
							num = (int)obj;
					}
					if (node2.Traits.Contains(FlowLayoutTraits.MainProcessPriority))
					{
						obj = node2.Traits[FlowLayoutTraits.MainProcessPriority];
						if (obj is int)
							num2 = (int)obj;
					}
				}
				else
				{
					if (node.Traits.Contains(FlowLayoutTraits.Priority))
					{
						obj = node.Traits[FlowLayoutTraits.Priority];
						if (obj is int)
							num = (int)obj;
					}
					if (node2.Traits.Contains(FlowLayoutTraits.Priority))
					{
						obj = node2.Traits[FlowLayoutTraits.Priority];
						if (obj is int)
							num2 = (int)obj;
					}
				}
				// Ascending returns Compare(num2, num), so the higher number sorts first:
				// priorities 3 and 5 give a positive result and 5 precedes 3. Descending reverses
				// this, and equal priorities give 0 in both branches.
				if (_sortOrder == SortOrder.Ascending)
				{
					if (num == num2)
						return Comparer.Default.Compare(num, num2);
					else
						return Comparer.Default.Compare(num2, num);
				}
				else
				{
					if (num == num2)
						return Comparer.Default.Compare(num2, num);
					else
						return Comparer.Default.Compare(num, num2);
				}
			}
		}
	}
}
