/*
 * Helpers for the layout engine that pick nodes out of ArrayLists by their LogicID trait, gather
 * the nodes reachable from a node through the ArrayLists stored in its runtime data, and measure
 * node groups as bounding rectangles or spans along the tree orientation. Most lookups leave their
 * latest trait or runtime-data value in the shared static Misc field before using it. The
 * collectors GetConnectedComponent and GetUnvisitedNeighbors take a node's direct lists first,
 * then hand each entry to the recursive AddDescendantsUnique or AddDescendantsExcluding, which
 * follow the IsUnordered lists downward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using IxvoTran.Layout;

internal class GroupBoundsHelper
{
	/// <summary>
	/// Scratch slot shared by every method here for the latest trait or runtime-data lookup; its
	/// value carries no meaning from one call to the next.
	/// </summary>
	private static object Misc;
	public const string LinkedToOtherGroup = "linked_to_othr_grp";
	public const string MainGroup = "main_group";
	public const string Ordered = "ordered";
	public const string MovedDistance = "moved_distance";
	public const string SizeCodeA = "56";
	public const string SizeCodeB = "35";

	/// <summary>
	/// Returns the first node whose LogicID is in firstDescendant, or nodes[0] if none matches, so
	/// nodes must hold at least one entry.
	/// </summary>
	internal static LayoutNode FindFirstWithLogicId( ArrayList nodes, ArrayList firstDescendant )
	{
		LayoutNode source = (LayoutNode)nodes[0];
		foreach ( LayoutNode node in nodes )
		{
			if ( (Misc = node.Traits[FlowLayoutTraits.LogicID]) != null && firstDescendant.Contains( Misc.ToString() ) )
			{
				source = node;
				break;
			}
		}

		return source;
	}

	internal static LayoutNode FindReadyItemByLogicId( string desLID, ArrayList nodes,
		ArrayList firstDescendant )
	{
		LayoutNode source = (LayoutNode)nodes[0];
		foreach ( LayoutNode node in nodes )
		{
			try
			{
				// A node counts as a match only if the runtime value under this resource key
				// unboxes to int zero; a missing, null or non-int value throws and the empty catch
				// skips that node.
				NodeDataHelper.TryGetRuntimeData( node, ResourceStrings.GetString( 17699 ), out Misc );
				if ( (int)Misc == 0 )
				{
					if ( (Misc = node.Traits[FlowLayoutTraits.LogicID]) != null && firstDescendant.Contains( Misc.ToString() ) )
					{
						source = node;
						break;
					}
				}
			}
			catch 
			{ }				
		}

		return source;
	}


	/// <summary>
	/// Keeps every node whose LogicID is in firstDescendant except source itself, in input order; a
	/// node listed twice in nodes is returned twice.
	/// </summary>
	internal static ArrayList CollectOtherItemsByLogicId( LayoutNode source, ArrayList nodes, ArrayList firstDescendant )
	{
		ArrayList rootGrps = new ArrayList();
		foreach ( LayoutNode n in nodes )
		{
			if ( (Misc = n.Traits[FlowLayoutTraits.LogicID]) != null && firstDescendant.Contains( Misc.ToString() ) &&
				n != source )
			{
				rootGrps.Add( n );
			}
		}

		return rootGrps;
	}

	/// <summary>
	/// Origins of incoming links come first, then destinations of outgoing links; a neighbour
	/// joined by several links appears once per link.
	/// </summary>
	internal static ArrayList GetLinkedItems( LayoutNode src)
	{
		ArrayList nodes = new ArrayList();
		foreach ( IDiagramLink lnk in src.InLinks )
		{
			nodes.Add( lnk.Origin );
		}
		foreach ( IDiagramLink lnk in src.OutLinks )
		{
			nodes.Add( lnk.Destination );
		}

		return nodes;
	}

	/// <summary>
	/// Result order follows allNodes, not orderedGrps, and a node appearing twice in allNodes is
	/// kept once.
	/// </summary>
	internal static ArrayList IntersectPreservingOrder( ArrayList allNodes, ArrayList orderedGrps )
	{
		ArrayList grpNodes = new ArrayList();

		foreach ( object n in allNodes )
		{
			if ( orderedGrps.Contains( n ) && !grpNodes.Contains( n ) )
			{
				grpNodes.Add( n );
			}
		}

		return grpNodes;
	}

	internal static ArrayList IntersectWithBounds( ArrayList allNodes, ArrayList orderedGrps, out Rect OuterBoundary )
	{
		ArrayList grpNodes = new ArrayList();
		Rect outerBondary = Rect.Empty;
		LayoutNode tempNode = null;

		foreach ( object n in allNodes )
		{
			if ( orderedGrps.Contains( n ) && !grpNodes.Contains( n ) )
			{
				grpNodes.Add( n );
			}
		}

		//calculation of outer boundary
		if ( grpNodes.Count > 0 )
		{
			// The span runs between the positions, in orderedGrps, of the first and last matches
			// in allNodes order, and every LayoutNode inside it widens the boundary, matched or
			// not. Example: orderedGrps [A,B,C,D] and allNodes [C,A] give grpNodes [C,A] and
			// indices 2 and 0, so the boundary covers A, B and C.
			int iFirstNodeInAll = orderedGrps.IndexOf( grpNodes[0] );
			int iLastNodeInAll = orderedGrps.IndexOf( grpNodes[grpNodes.Count - 1] );

			for ( int i = Math.Min( iFirstNodeInAll, iLastNodeInAll ); i <= Math.Max( iFirstNodeInAll, iLastNodeInAll ); i++ )
			{
				tempNode = orderedGrps[i] as LayoutNode;
				if ( tempNode != null )
				{
					if ( outerBondary.IsEmpty )
					{
						outerBondary = LayoutExtensions.GetLayoutBounds( tempNode );
					}

					// Each node's full rectangle widens the boundary. With no matches the result
					// is Rect.Empty.
					if ( tempNode != null )
						outerBondary.Union( LayoutExtensions.GetLayoutBounds( tempNode ) );
				}
			}
		}
		OuterBoundary = outerBondary;
		return grpNodes;
	}

	internal static ArrayList GetAllLinks( LayoutNode rootNode )
	{
		ArrayList links = new ArrayList();

		links.AddRange( rootNode.InLinks );
		links.AddRange( rootNode.OutLinks );

		return links;
	}

	/// <summary>
	/// Horizontal orientations measure along X (left to right edge), all others along Y (top to
	/// bottom edge). Example: nodes spanning 10 to 30 and 20 to 50 give 10 + 0.5 × 40 = 30. On an
	/// empty list the sentinels combine to positive infinity.
	/// </summary>
	internal static double GetMidpointAlongOrientation( ArrayList nodes, SimpleOrientation allTreesOrient )
	{
		double minX = Double.MaxValue;
		double maxX = Double.MinValue;

		if ( allTreesOrient == SimpleOrientation.LeftToRight || allTreesOrient == SimpleOrientation.RightToLeft )
		{
			foreach ( LayoutNode node in nodes )
			{
				if ( minX > LayoutExtensions.GetLayoutBounds( node ).X )
					minX = LayoutExtensions.GetLayoutBounds( node ).X;

				if ( maxX < LayoutExtensions.GetLayoutBounds( node ).Right )
					maxX = LayoutExtensions.GetLayoutBounds( node ).Right;
			}
		}
		else
		{
			foreach ( LayoutNode node in nodes )
			{

				if ( minX > LayoutExtensions.GetLayoutBounds( node ).Y )
					minX = LayoutExtensions.GetLayoutBounds( node ).Y;

				if ( maxX < LayoutExtensions.GetLayoutBounds( node ).Bottom )
					maxX = LayoutExtensions.GetLayoutBounds( node ).Bottom;
			}
		}

		return ( minX + 0.5 * Math.Abs( maxX - minX ) );
	}

	/// <summary>
	/// Returns the span length and the low edge through minX. Example: nodes spanning 10 to 30 and
	/// 20 to 50 return 40 with minX 10; an empty list returns 200000 with minX 100000.
	/// </summary>
	internal static double GetExtentAlongOrientation( ArrayList nodes, SimpleOrientation allTreesOrient, out double minX )
	{
		minX = 100000;
		double maxX = -100000;
		if ( allTreesOrient == SimpleOrientation.LeftToRight || allTreesOrient == SimpleOrientation.RightToLeft )
		{
			foreach ( LayoutNode node in nodes )
			{
				if ( minX > LayoutExtensions.GetLayoutBounds( node ).X )
					minX = LayoutExtensions.GetLayoutBounds( node ).X;

				if ( maxX < LayoutExtensions.GetLayoutBounds( node ).Right )
					maxX = LayoutExtensions.GetLayoutBounds( node ).Right;
			}
		}
		else
		{
			foreach ( LayoutNode node in nodes )
			{
				if ( minX > LayoutExtensions.GetLayoutBounds( node ).Y )
					minX = LayoutExtensions.GetLayoutBounds( node ).Y;

				if ( maxX < LayoutExtensions.GetLayoutBounds( node ).Bottom )
					maxX = LayoutExtensions.GetLayoutBounds( node ).Bottom;
			}
		}

		return Math.Abs( maxX - minX );
	}

	/// <summary>
	/// In-links are checked first and out-links only when no in-link matched; a link without a
	/// LogicID trait is compared using the resource default string instead, and a link that throws
	/// is skipped.
	/// </summary>
	internal static Boolean HasLinkWithLogicId( LayoutNode node, string groupLogicID )
	{
		Boolean linkedOtherGrp = false;
		foreach ( IDiagramLink lnk in node.InLinks )
		{
			try
			{
				string lid = ResourceStrings.GetString( 17696 );
				if ( (Misc = lnk.Traits[FlowLayoutTraits.LogicID]) != null )
				{
					lid = Misc.ToString();
				}
				if ( lid == groupLogicID )
				{
					linkedOtherGrp = true;
					break;
				}
			}
			catch
			{
			}
		}
		if ( !linkedOtherGrp )
		{
			foreach ( IDiagramLink lnk in node.OutLinks )
			{
				try
				{
					string lid = ResourceStrings.GetString( 17696 );
					if ( (Misc = lnk.Traits[FlowLayoutTraits.LogicID]) != null )
					{
						lid = Misc.ToString();
					}
					if ( lid == groupLogicID )
					{
						linkedOtherGrp = true;
						break;
					}
				}
				catch
				{
				}
			}
		}
		return linkedOtherGrp;
	}

	/// <summary>
	/// Collects the node, then the entries of its five runtime-data lists in fixed order, then the
	/// unordered descendants of each entry. A key that is present must hold an ArrayList, since
	/// AddRange throws on null; a node held by two lists is added twice.
	/// </summary>
	internal static ArrayList GetConnectedComponent( LayoutNode node )
	{
		ArrayList allNodes = new ArrayList();
		allNodes.Add( node );
		ArrayList rootGrps = new ArrayList();
		ArrayList tempSrtAry = new ArrayList();

		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsHomogeneousAsParallel, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			rootGrps.AddRange( tempSrtAry );
		}
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsHomogeneousAsCascading, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			rootGrps.AddRange( tempSrtAry );
		}
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsParallel, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			rootGrps.AddRange( tempSrtAry );
		}
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsCascading, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			rootGrps.AddRange( tempSrtAry );
		}
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsUnordered, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			rootGrps.AddRange( tempSrtAry );
		}
		allNodes.AddRange( rootGrps );

		foreach ( object n in rootGrps )
		{
			allNodes = AddDescendantsUnique( (LayoutNode)n, allNodes );
		}

		return allNodes;
	}

	/// <summary>
	/// Same gathering as GetConnectedComponent, but only list entries with a LogicID not in
	/// firstDesendant are kept; entries lacking the trait are dropped.
	/// </summary>
	internal static ArrayList GetUnvisitedNeighbors( LayoutNode node, ArrayList firstDesendant )
	{
		ArrayList allNodes = new ArrayList();
		allNodes.Add( node );
		ArrayList rootGrps = new ArrayList();
		ArrayList tempSrtAry = new ArrayList();

		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsHomogeneousAsParallel, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			foreach ( LayoutNode item in tempSrtAry )
			{
				if ( (Misc = item.Traits[FlowLayoutTraits.LogicID]) != null &&
					!firstDesendant.Contains( Misc.ToString() ) )
				{
					rootGrps.Add( item );
				}
			}
		}
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsHomogeneousAsCascading, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			foreach ( LayoutNode item in tempSrtAry )
			{
				if ( (Misc = item.Traits[FlowLayoutTraits.LogicID]) != null &&
					!firstDesendant.Contains( Misc.ToString() ) )
				{
					rootGrps.Add( item );
				}
			}
		}
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsParallel, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			foreach ( LayoutNode item in tempSrtAry )
			{
				if ( (Misc = item.Traits[FlowLayoutTraits.LogicID]) != null &&
					!firstDesendant.Contains( Misc.ToString() ) )
				{
					rootGrps.Add( item );
				}
			}
		}
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsCascading, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			foreach ( LayoutNode item in tempSrtAry )
			{
				if ( (Misc = item.Traits[FlowLayoutTraits.LogicID]) != null &&
					!firstDesendant.Contains( Misc.ToString() ) )
				{
					rootGrps.Add( item );
				}
			}
		}
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsUnordered, out Misc ) )
		{
			tempSrtAry = Misc as ArrayList;
			foreach ( LayoutNode item in tempSrtAry )
			{
				if ( (Misc = item.Traits[FlowLayoutTraits.LogicID]) != null &&
					!firstDesendant.Contains( Misc.ToString() ) )
				{
					rootGrps.Add( item );
				}
			}
		}
		allNodes.AddRange( rootGrps );

		foreach ( object n in rootGrps )
		{
			allNodes = AddDescendantsExcluding( (LayoutNode)n, allNodes, firstDesendant );
		}

		return allNodes;
	}

	/// <summary>
	/// Follows IsUnordered lists recursively, appending children that have a LogicID outside
	/// firstDesendant.
	/// </summary>
	internal static ArrayList AddDescendantsExcluding( LayoutNode node, ArrayList rootGrps, ArrayList firstDesendant )
	{
		ArrayList tempAry = new ArrayList();
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsUnordered, out Misc ) )
		{
			tempAry = Misc as ArrayList;
			int totalItems = tempAry.Count;
			foreach ( LayoutNode item in tempAry )
			{
				// Counts the children that are neither listed nor excluded. Example: children
				// [P,Q,R] with P listed, Q's LogicID in firstDesendant and R new gives 3 − 2 = 1,
				// so P and R are appended and P, Q and R are all recursed into.
				if ( rootGrps.Contains( item ) || (Misc = item.Traits[FlowLayoutTraits.LogicID]) == null ||
					firstDesendant.Contains( Misc.ToString() ) )
				{
					totalItems--;
				}
			}

			// This is the recursion stop: return unchanged once every unordered child is already
			// listed or excluded. If any child is new, all qualifying children are appended again,
			// including ones already present.
			if ( totalItems == 0 )
			{
				return rootGrps;
			}

			foreach ( LayoutNode item in tempAry )
			{
				if ( (Misc = item.Traits[FlowLayoutTraits.LogicID]) != null &&
					!firstDesendant.Contains( Misc.ToString() ) )
				{
					rootGrps.Add( item );
				}
			}

			// Recursion visits every child, excluded ones too, so the subtree under an excluded
			// child can still add nodes.
			foreach ( var item in tempAry )
			{
				rootGrps = AddDescendantsExcluding( (LayoutNode)item, rootGrps, firstDesendant );
			}
		}

		return rootGrps;
	}

	/// <summary>
	/// Like AddDescendantsExcluding without the LogicID filter: stops once every IsUnordered child
	/// is already listed, otherwise appends the whole child list and recurses into each child.
	/// Recursion ends on cycles because the children appended here are already listed when a later
	/// call reaches them.
	/// </summary>
	internal static ArrayList AddDescendantsUnique( LayoutNode node, ArrayList rootGrps )
	{
		ArrayList tempAry = new ArrayList();
		if ( NodeDataHelper.TryGetRuntimeData( node, DisplayMode.IsUnordered, out Misc ) )
		{
			tempAry = Misc as ArrayList;
			int totalItems = tempAry.Count;
			foreach ( LayoutNode item in tempAry )
			{
				if ( rootGrps.Contains( item ) )
				{
					totalItems--;
				}
			}

			if ( totalItems == 0 )
			{
				return rootGrps;
			}

			rootGrps.AddRange( tempAry );

			foreach ( var item in tempAry )
			{
				rootGrps = AddDescendantsUnique( (LayoutNode)item, rootGrps );
			}
		}

		return rootGrps;
	}

	/// <summary>
	/// An empty list yields a zero-size rectangle at the origin, not Rect.Empty.
	/// </summary>
	internal static Rect GetBoundingRect( ArrayList nodes )
	{
		Rect b = new Rect( 0, 0, 0, 0 );
		if ( nodes.Count > 0 )
		{
			// Seeds the running edges from the first node so the loop only needs to widen them.
			double X = LayoutExtensions.GetLayoutBounds( nodes[0] as LayoutNode ).X;
			double Y = LayoutExtensions.GetLayoutBounds( nodes[0] as LayoutNode ).Y;
			double Right = LayoutExtensions.GetLayoutBounds( nodes[0] as LayoutNode ).Right;
			double Bottom = LayoutExtensions.GetLayoutBounds( nodes[0] as LayoutNode ).Bottom;

			foreach ( LayoutNode n in nodes )
			{
				if ( LayoutExtensions.GetLayoutBounds( n ).X < X )
				{
					X = LayoutExtensions.GetLayoutBounds( n ).X;
				}
				if ( LayoutExtensions.GetLayoutBounds( n ).Y < Y )
				{
					Y = LayoutExtensions.GetLayoutBounds( n ).Y;
				}
				if ( LayoutExtensions.GetLayoutBounds( n ).Right > Right )
				{
					Right = LayoutExtensions.GetLayoutBounds( n ).Right;
				}
				if ( LayoutExtensions.GetLayoutBounds( n ).Bottom > Bottom )
				{
					Bottom = LayoutExtensions.GetLayoutBounds( n ).Bottom;
				}
			}

			// Example: nodes at (0,0,10,10) and (20,5,10,10) end with X 0, Y 0, Right 30 and
			// Bottom 15, giving Rect(0,0,30,15).
			b = new Rect( X, Y, Math.Abs( Right - X ), Math.Abs( Bottom - Y ) );
		}
		return b;
	}
}
