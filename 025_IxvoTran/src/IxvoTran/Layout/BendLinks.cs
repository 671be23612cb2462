/*
 * Computes bent point routes for graph links from node bounds and writes each route back to its
 * link. The constructor indexes every node in an ITensor and fills orderRules with a routine name
 * for each pair of side directions. GetCurrentBendFnctn narrows the sides an origin and a
 * destination may use, looks the pair up and dispatches through BendWithCurrentFunction to a
 * Simple* routine, which falls back to the plain bend routine when the key is not a Pair. Each
 * routine picks one end as its working origin by position, builds points from it, reverses them
 * when that end is the link's destination, and hands them to SetLinkProp. SetLinkProp records the
 * route under the "LinkAllPoints" runtime key, which IsCrossed reads back, so the crossing checks
 * in the direction-aware and AddBend routines test the route stored last. Attachment slots along a
 * node side come from TakeAllSideLinks, which reads flowRules and per-node data at call time.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections;

namespace IxvoTran.Layout
{
	internal class BendLinks
	{
		/// <summary>
		/// Maps a key built from an origin side and a destination side to the name of a bend
		/// routine; RuleManagement fills it with all sixteen ordered pairs of the four directions,
		/// and GetCurrentBendFnctn looks names up here.
		/// </summary>
		internal LayoutRules orderRules = new LayoutRules();
		/// <summary>
		/// Rules read at routing time: the OrderingRule entry (NodeRules or ConnectorRules),
		/// per-LogicID direction entries and a StandardCall flag. Nothing in this class writes to
		/// it; with no OrderingRule entry TakeAllSideLinks treats the rule as NodeRules.
		/// </summary>
		internal LayoutRules flowRules = new LayoutRules();

		internal IGraph tempGraph;
		internal NodeCollection nodes;
		internal LinkCollection links;
		/// <summary>
		/// LogicID value compared against each link's LogicID trait; in TakeAllSideLinks a link
		/// carrying exactly this value gets a slot group of its own, and links with a different
		/// value whose far end is not a listed neighbour are grouped apart from the rest.
		/// </summary>
		internal string cntrlFlow;
		/// <summary>
		/// Layout orientation; RightToLeft and TopToBottom make slot positions count from a node's
		/// left or top edge, other values from its right or bottom, and it also selects edges in
		/// the RT, LD and three-argument RT routines and neighbour data in TakeAllSideLinks.
		/// </summary>
		internal SimpleOrientation _simpleOrntsn;
		/// <summary>
		/// Node index queried through TakeCrrntXVctr and TakeCrrntYVctr; the direction-aware Z
		/// routines and the AddBend routines test a route against the node arrays it returns for an
		/// end node.
		/// </summary>
		internal ITensor _tensor;

		/// <summary>
		/// Captures the graph's node and link collections, indexes every node in a new ITensor and
		/// registers the bend-routine table, so the object can route as soon as it is built. Routes
		/// read node bounds live, while the tensor keeps whatever FillGraphTensorCntrfd built at
		/// construction.
		/// </summary>
		internal BendLinks(IGraph igraph, string CntrlFlow, SimpleOrientation simpleOrntsn)
		{
			tempGraph = igraph;
			nodes = igraph.Nodes;
			links = igraph.Links;
			cntrlFlow = CntrlFlow;
			_simpleOrntsn = simpleOrntsn;

			ArrayList fnl_List = new ArrayList();
			foreach (INode node in nodes)
			{
				fnl_List.Add(node);
			}
			_tensor = new ITensor();
			_tensor.FillGraphTensorCntrfd(fnl_List);
			RuleManagement();
		}
	#region Connecting Rules

		//*Y_ZType_Bend -if A.i+1(B).y > A.i(A).y
		internal void Y_ZType_Bend(ILink l, object bendPos)
		{
			// Draws a four-point Z route running down from the upper node's bottom edge to the
			// lower node's top edge. orgn is the node with the smaller center Y; when that is the
			// link's destination the points are still built from it and reversed at the end, so
			// the stored list starts at the link's origin. Equal center Ys count as Reverse.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().Y < l.Destination.GetLayoutCenter().Y)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double dist;
			// bendPos is the drop below orgn's bottom, not a fraction; null or any non-double, a
			// boxed int included, takes half the vertical gap. Example: orgn bottom 100 and dstn
			// top 160 give dist 30 and the horizontal run at y 130. Vertically overlapping nodes
			// give a negative dist.
			if (bendPos == null || (!(bendPos is double)))
			{
				dist = (dstn.GetLayoutBounds().Top - orgn.GetLayoutBounds().Bottom) / 2;
			}
			else
			{
				dist = (double)bendPos;
			}
			// Start and end X are the link's slots on each node, so several links on one side fan
			// out instead of sharing one X; a link missing from its slot group gets X 0.
			double startX = LinkXPointCoordnte(l, orgn);
			double endX = LinkXPointCoordnte(l, dstn);
			Point pt1 = new Point(startX, orgn.GetLayoutBounds().Bottom);
			Point pt2 = new Point(startX, orgn.GetLayoutBounds().Bottom + dist);
			Point pt3 = new Point(endX, orgn.GetLayoutBounds().Bottom + dist);
			Point pt4 = new Point(endX, dstn.GetLayoutBounds().Top);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			pts.Add(pt4);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}


		//*X_ZType_Bend -if A.i+1(B).x > A.i(A).x
		internal void X_ZType_Bend(ILink l, object bendPos)
		{
			// Horizontal counterpart of Y_ZType_Bend: orgn is the node with the smaller center X,
			// the route leaves its right edge at its slot Y, turns at Right + dist and enters
			// dstn's left edge at dstn's slot Y. The default dist halves the gap, e.g. Right 50
			// and Left 130 put the turn at x 90.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double dist;
			if (bendPos == null || (!(bendPos is double)))
			{
				dist = (dstn.GetLayoutBounds().Left - orgn.GetLayoutBounds().Right) / 2;
			}
			else
			{
				dist = (double)bendPos;
			}
			double endY = LinkYPointCoordnte(l, dstn);
			double startY = LinkYPointCoordnte(l, orgn);
			Point pt1 = new Point(orgn.GetLayoutBounds().Right, startY);
			Point pt2 = new Point(orgn.GetLayoutBounds().Right + dist, startY);
			Point pt3 = new Point(orgn.GetLayoutBounds().Right + dist, endY);
			Point pt4 = new Point(dstn.GetLayoutBounds().Left, endY);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			pts.Add(pt4);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}


		//*Y_ZType_Bend -with backward and forward order
		internal void Y_ZType_Bend(ILink l, object bendPos, OrderDirection nod)
		{
			// First routes the plain Z bend so LinkAllPoints holds it, then tests that route
			// against the nodes the tensor returns along X for orgn; the Z route is kept unchanged
			// when there is no such array or no crossing.
			INodeInfoArray myarr = new INodeInfoArray();
			INodeInfoArray brr = new INodeInfoArray();
			Y_ZType_Bend(l, bendPos);
			INode orgn, dstn;
			Order order = Order.Right;
			// Upward makes the lower node (greater bounds Y) the working origin and Downward the
			// upper one, each reversing the final points when that node is the link's destination;
			// any other direction keeps the link's own ends and never reverses.
			if (nod == OrderDirection.Upward)
			{
				if (l.Origin.GetLayoutBounds().Y > l.Destination.GetLayoutBounds().Y)
				{
					orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					dstn = l.Origin;orgn = l.Destination;
					order = Order.Reverse;
				}
			}
			else
			{
				if (nod == OrderDirection.Downward)
				{
					if (l.Origin.GetLayoutBounds().Y < l.Destination.GetLayoutBounds().Y)
					{
						orgn = l.Origin;dstn = l.Destination;
					}
					else
					{
						dstn = l.Origin;orgn = l.Destination;
						order = Order.Reverse;
					}
				}
				else
				{
					orgn = l.Origin;dstn = l.Destination;
				}
			}
			if (_tensor.TakeCrrntXVctr(orgn, out myarr))
			{
				if (IsCrossed(l, myarr.NodeArray))
				{
					ArrayList pts = new ArrayList();
					// Replacement L route: leaves orgn's left edge when orgn lies right of dstn at
					// orgn's center Y, runs to dstn's center X, then enters dstn at its bottom
					// when dstn lies wholly above orgn's top, otherwise at its top.
					if (orgn.GetLayoutBounds().X > dstn.GetLayoutBounds().X)
					{
						pts.Add(new Point(orgn.GetLayoutBounds().X, orgn.GetLayoutCenter().Y));
						pts.Add(new Point(dstn.GetLayoutCenter().X, orgn.GetLayoutCenter().Y));
						double yPoint;
						if (dstn.GetLayoutBounds().Bottom < orgn.GetLayoutBounds().Y)
							yPoint = dstn.GetLayoutBounds().Bottom;
						else
							yPoint = dstn.GetLayoutBounds().Top;
						pts.Add(new Point(dstn.GetLayoutCenter().X, yPoint));
						// Stored at once so the IsCrossed calls below test this L route rather
						// than the Z route.
						SetLinkProp(l, pts);
						if (_tensor.TakeCrrntXVctr(dstn, out myarr))
						{
							// If the L route still crosses a node in dstn's X array, or one in
							// orgn's Y array, it is swapped for a route leaving orgn vertically at
							// its center X (from its bottom when orgn is wholly above dstn, else
							// its top), turning at dstn's center Y and ending at dstn's right
							// edge. That route is not tested again.
							if (IsCrossed(l, myarr.NodeArray) || (_tensor.TakeCrrntYVctr(orgn, out brr) && IsCrossed(l, brr.NodeArray)))
							{
								if (orgn.GetLayoutBounds().Bottom < dstn.GetLayoutBounds().Y)
									yPoint = orgn.GetLayoutBounds().Bottom;
								else
									yPoint = orgn.GetLayoutBounds().Top;
								pts = new ArrayList();
								pts.Add(new Point(orgn.GetLayoutCenter().X, yPoint));
								pts.Add(new Point(orgn.GetLayoutCenter().X, dstn.GetLayoutCenter().Y));
								pts.Add(new Point(dstn.GetLayoutBounds().Right, dstn.GetLayoutCenter().Y));
							}
						}

					}
					else
					{
						pts.Add(new Point(orgn.GetLayoutBounds().Right, orgn.GetLayoutCenter().Y));
						pts.Add(new Point(dstn.GetLayoutCenter().X, orgn.GetLayoutCenter().Y));
						double yPoint;
						if (dstn.GetLayoutBounds().Bottom < orgn.GetLayoutBounds().Y)
							yPoint = dstn.GetLayoutBounds().Bottom;
						else
							yPoint = dstn.GetLayoutBounds().Top;
						pts.Add(new Point(dstn.GetLayoutCenter().X, yPoint));
						SetLinkProp(l, pts);
						if (_tensor.TakeCrrntXVctr(dstn, out myarr))
						{
							// Same fallback as the mirrored branch, but ending at dstn's left edge
							// because here orgn lies left of or level with dstn.
							if (IsCrossed(l, myarr.NodeArray) || (_tensor.TakeCrrntYVctr(orgn, out brr) && IsCrossed(l, brr.NodeArray)))
							{
								if (orgn.GetLayoutBounds().Bottom < dstn.GetLayoutBounds().Y)
									yPoint = orgn.GetLayoutBounds().Bottom;
								else
									yPoint = orgn.GetLayoutBounds().Top;
								pts = new ArrayList();
								pts.Add(new Point(orgn.GetLayoutCenter().X, yPoint));
								pts.Add(new Point(orgn.GetLayoutCenter().X, dstn.GetLayoutCenter().Y));
								pts.Add(new Point(dstn.GetLayoutBounds().Left, dstn.GetLayoutCenter().Y));
							}
						}
					}
					// Reversed only in the Upward and Downward cases whose working origin was the
					// link's destination; this final SetLinkProp replaces the unreversed L route
					// stored above.
					if (order == Order.Reverse)
					{
						pts.Reverse();
					}
					SetLinkProp(l, pts);
				}
			}
		}

		//*XZ with Backward and Forward order
		internal void X_ZType_Bend(ILink l, object bendPos, OrderDirection nod)
		{
			// Horizontal counterpart: routes the plain horizontal Z bend first, then tests it
			// against the nodes the tensor returns along Y for orgn and replaces it only on a
			// crossing.
			INodeInfoArray myarr = new INodeInfoArray(); ;
			INodeInfoArray brr = new INodeInfoArray();
			X_ZType_Bend(l, bendPos);
			INode orgn, dstn;
			Order order = Order.Right;
			// Leftward makes the node with the smaller bounds X the working origin and Rightward
			// the one with the larger X, reversing when that node is the link's destination; other
			// directions keep the link's ends.
			if (nod == OrderDirection.Leftward)
			{
				if (l.Origin.GetLayoutBounds().X < l.Destination.GetLayoutBounds().X)
				{
					orgn = l.Origin;dstn = l.Destination;
				}
				else
				{
					dstn = l.Origin;orgn = l.Destination;
					order = Order.Reverse;
				}
			}
			else
			{
				if (nod == OrderDirection.Rightward)
				{
					if (l.Origin.GetLayoutBounds().X > l.Destination.GetLayoutBounds().X)
					{
						orgn = l.Origin;dstn = l.Destination;
					}
					else
					{
						dstn = l.Origin;orgn = l.Destination;
						order = Order.Reverse;
					}
				}
				else
				{
					orgn = l.Origin;dstn = l.Destination;
				}
			}
			if (_tensor.TakeCrrntYVctr(orgn, out myarr))
			{
				if (IsCrossed(l, myarr.NodeArray))
				{
					ArrayList pts = new ArrayList();
					// Replacement route leaves orgn's top when orgn lies below dstn (its bottom
					// otherwise) at orgn's center X, turns at dstn's center Y and enters dstn at
					// its right edge when dstn is wholly left of orgn, else at its left edge.
					if (orgn.GetLayoutBounds().Y > dstn.GetLayoutBounds().Y)
					{
						pts.Add(new Point(orgn.GetLayoutCenter().X, orgn.GetLayoutBounds().Top));
						pts.Add(new Point(orgn.GetLayoutCenter().X, dstn.GetLayoutCenter().Y));
						double xPoint;
						if (dstn.GetLayoutBounds().Right < orgn.GetLayoutBounds().X)
							xPoint = dstn.GetLayoutBounds().Right;
						else
							xPoint = dstn.GetLayoutBounds().Left;
						pts.Add(new Point(xPoint, dstn.GetLayoutCenter().Y));
						SetLinkProp(l, pts);
						if (_tensor.TakeCrrntYVctr(dstn, out myarr))
						{
							// On a further crossing against dstn's Y array or orgn's X array the
							// points become a list starting at orgn's right edge when orgn is
							// wholly left of dstn (left edge otherwise), then orgn's center, then
							// dstn's center X at orgn's bottom; it is not tested again.
							if (IsCrossed(l, myarr.NodeArray) || (_tensor.TakeCrrntXVctr(orgn, out brr) && IsCrossed(l, brr.NodeArray)))
							{
								if (orgn.GetLayoutBounds().Right < dstn.GetLayoutBounds().X)
									xPoint = orgn.GetLayoutBounds().Right;
								else
									xPoint = orgn.GetLayoutBounds().Left;
								pts = new ArrayList();
								pts.Add(new Point(xPoint, orgn.GetLayoutCenter().Y));
								pts.Add(new Point(orgn.GetLayoutCenter().X, orgn.GetLayoutCenter().Y));
								pts.Add(new Point(dstn.GetLayoutCenter().X, orgn.GetLayoutBounds().Bottom));
							}
						}
					}
					else
					{
						pts.Add(new Point(orgn.GetLayoutCenter().X, orgn.GetLayoutBounds().Bottom));
						pts.Add(new Point(orgn.GetLayoutCenter().X, dstn.GetLayoutCenter().Y));
						double xPoint;
						if (dstn.GetLayoutBounds().Right < orgn.GetLayoutBounds().X)
							xPoint = dstn.GetLayoutBounds().Right;
						else
							xPoint = dstn.GetLayoutBounds().Left;
						pts.Add(new Point(xPoint, dstn.GetLayoutCenter().Y));
						SetLinkProp(l, pts);
						if (_tensor.TakeCrrntYVctr(dstn, out myarr))
						{
							// Same fallback as the mirrored branch, with its last point at orgn's
							// top instead of its bottom.
							if (IsCrossed(l, myarr.NodeArray) || (_tensor.TakeCrrntXVctr(orgn, out brr) && IsCrossed(l, brr.NodeArray)))
							{
								if (orgn.GetLayoutBounds().Right < dstn.GetLayoutBounds().X)
									xPoint = orgn.GetLayoutBounds().Right;
								else
									xPoint = orgn.GetLayoutBounds().Left;
								pts = new ArrayList();
								pts.Add(new Point(xPoint, orgn.GetLayoutCenter().Y));
								pts.Add(new Point(orgn.GetLayoutCenter().X, orgn.GetLayoutCenter().Y));
								pts.Add(new Point(dstn.GetLayoutCenter().X, orgn.GetLayoutBounds().Top));
							}
						}
					}
					if (order == Order.Reverse)
					{
						pts.Reverse();
					}
					SetLinkProp(l, pts);
				}
			}
		}

		//*Right to bottom Graph layout
		internal void RT_GType_Bend(ILink l, object bendPos)
		{
			// Three-point L: orgn is the node with the smaller center X, the route leaves its
			// right edge at its center Y and runs distX to the right. By default distX reaches
			// dstn's center X exactly, e.g. Right 100 and dstn center 180 give 80; the drop then
			// ends at dstn's top for TopToBottom and at its bottom otherwise.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double distX;
			if (bendPos == null || (!(bendPos is double)))
			{
				distX = dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Right;
			}
			else
			{
				distX = (double)bendPos;
			}
			Point pt1 = new Point(orgn.GetLayoutBounds().Right, orgn.GetLayoutCenter().Y);
			Point pt2 = new Point(orgn.GetLayoutBounds().Right + distX, orgn.GetLayoutCenter().Y);
			Point pt3;
			if (_simpleOrntsn == SimpleOrientation.TopToBottom)
				pt3 = new Point(orgn.GetLayoutBounds().Right + distX, dstn.GetLayoutBounds().Top);
			else
				pt3 = new Point(orgn.GetLayoutBounds().Right + distX, dstn.GetLayoutBounds().Bottom);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}

		//*Bottom to Right Graph layout
		internal void LT_GType_Bend(ILink l, object bendPos)
		{
			// Mirror of RT_GType_Bend: orgn is the node with the larger center X and the route
			// leaves its left edge. The default distX is negative, e.g. Left 300 and dstn center
			// 220 give -80 so the turn lands at x 220; the route ends at dstn's top for every
			// orientation.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().X > l.Destination.GetLayoutCenter().X)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double distX;
			if (bendPos == null || (!(bendPos is double)))
			{
				distX = dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Left;
			}
			else
			{
				distX = (double)bendPos;
			}
			Point pt1 = new Point(orgn.GetLayoutBounds().Left, orgn.GetLayoutCenter().Y);
			Point pt2 = new Point(orgn.GetLayoutBounds().Left + distX, orgn.GetLayoutCenter().Y);
			Point pt3 = new Point(orgn.GetLayoutBounds().Left + distX, dstn.GetLayoutBounds().Top);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}
		//*Graph Layout(Right to Down)
		internal void RD_GType_Bend(ILink l, object bendPos)
		{
			// Routes straight instead when the centers' vertical offset is under half the
			// difference of the two widths. Example: widths 120 and 80 allow up to 20, so centers
			// 15 apart go to YStrt; with equal widths the limit is 0 and the L route is drawn.
			if (Math.Abs(l.Origin.GetLayoutCenter().Y - l.Destination.GetLayoutCenter().Y) < Math.Abs(l.Origin.GetLayoutBounds().Width - l.Destination.GetLayoutBounds().Width) / 2)
			{
				YStrt(l);
				return; ;
			}
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double distX;
			if (bendPos == null || (!(bendPos is double)))
			{
				distX = dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Right;
			}
			else
			{
				distX = (double)bendPos;
			}
			double y;
			// Enters dstn from below when its center is above orgn's, otherwise from above; equal
			// centers enter at the top.
			if (dstn.GetLayoutCenter().Y < orgn.GetLayoutCenter().Y)
				y = dstn.GetLayoutBounds().Bottom;
			else
				y = dstn.GetLayoutBounds().Top;
			// The leaving Y is orgn's slot for this link rather than its center, so several links
			// off one side do not overlap.
			double orgnYPt = LinkYPointCoordnte(l, orgn);
			Point pt1 = new Point(orgn.GetLayoutBounds().Right, orgnYPt);
			Point pt2 = new Point(orgn.GetLayoutBounds().Right + distX, orgnYPt);
			Point pt3 = new Point(orgn.GetLayoutBounds().Right + distX, y);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}
		internal void LD_GType_Bend(ILink l, object bendPos)
		{
			// Vertical counterpart of RD_GType_Bend's test: a horizontal center offset under half
			// the width difference draws the straight XStrt route instead.
			if (Math.Abs(l.Origin.GetLayoutCenter().X - l.Destination.GetLayoutCenter().X) < Math.Abs(l.Origin.GetLayoutBounds().Width - l.Destination.GetLayoutBounds().Width) / 2)
			{
				XStrt(l);
				return;
			}
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			// For RightToLeft the working origin is the node with the larger center X and the
			// route leaves its left edge; otherwise it is the node with the smaller center X and
			// leaves its right edge.
			if (_simpleOrntsn == SimpleOrientation.RightToLeft)
			{
				if (l.Origin.GetLayoutCenter().X > l.Destination.GetLayoutCenter().X)
				{
					order = Order.Right;orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					dstn = l.Origin;orgn = l.Destination;
				}
			}
			else
			{
				if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
				{
					order = Order.Right;orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					dstn = l.Origin;orgn = l.Destination;
				}
			}
			double distX;
			if (bendPos == null || (!(bendPos is double)))
			{
				// The default distX reaches dstn's center X from whichever edge the route leaves.
				if (_simpleOrntsn == SimpleOrientation.RightToLeft)
				{
					distX = dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Left;
				}
				else
				{
					distX = dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Right;
				}
			}
			else
			{
				distX = (double)bendPos;
			}
			double y;
			if (dstn.GetLayoutCenter().Y < orgn.GetLayoutCenter().Y)
				y = dstn.GetLayoutBounds().Bottom;
			else
				y = dstn.GetLayoutBounds().Top;
			// Sign -1 places the leaving point within the origin by its slot, counted from Bottom
			// when StandardCall is set; otherwise the plain slot position is used.
			double elbowPointy = LinkYPointCoordnte(l, orgn, -1);
			Point pt1, pt2, pt3;
			if (_simpleOrntsn == SimpleOrientation.RightToLeft)
			{
				pt1 = new Point(orgn.GetLayoutBounds().Left, elbowPointy);
				pt2 = new Point(orgn.GetLayoutBounds().Left + distX, elbowPointy);
				pt3 = new Point(orgn.GetLayoutBounds().Left + distX, y);
			}
			else
			{
				pt1 = new Point(orgn.GetLayoutBounds().Right, elbowPointy);
				pt2 = new Point(orgn.GetLayoutBounds().Right + distX, elbowPointy);
				pt3 = new Point(orgn.GetLayoutBounds().Right + distX, y);
			}
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}
		internal void LD_GType_Bend(ILink l, object bendPos2, object bendPos1)
		{
			// Five-point route that passes below dstn: it leaves orgn's side at its slot Y, runs
			// distX across, moves to a horizontal line distY below dstn's bottom, runs to dstn's
			// slot X and comes back up into dstn's bottom. Orientation picks the ends and the
			// leaving edge as in the two-argument overload.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (_simpleOrntsn == SimpleOrientation.RightToLeft)
			{
				if (l.Origin.GetLayoutCenter().X > l.Destination.GetLayoutCenter().X)
				{
					order = Order.Right;orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					dstn = l.Origin;orgn = l.Destination;
				}
			}
			else
			{
				if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
				{
					order = Order.Right;orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					dstn = l.Origin;orgn = l.Destination;
				}
			}
			double distY;
			// bendPos1 sets distY and bendPos2 sets distX. The default distY halves the gap
			// between a dstn above and orgn, e.g. dstn bottom 200 and orgn top 260 give 30 and the
			// crossing line at y 230.
			if (bendPos1 == null || (!(bendPos1 is double)))
			{
				distY = (orgn.GetLayoutBounds().Top - dstn.GetLayoutBounds().Bottom) / 2;
			}
			else
			{
				distY = (double)bendPos1;
			}
			double distX;
			// The default distX is half of dstn's center X minus orgn's left edge.
			if (bendPos2 == null || (!(bendPos2 is double)))
			{
				distX = (dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Left) / 2;
			}
			else
			{
				distX = (double)bendPos2;
			}
			double endPointX = LinkXPointCoordnte(l, dstn);
			double sttPointY = LinkYPointCoordnte(l, orgn);
			Point pt1, pt2, pt3;
			if (_simpleOrntsn == SimpleOrientation.RightToLeft)
			{
				pt1 = new Point(orgn.GetLayoutBounds().Left, sttPointY);
				pt2 = new Point(orgn.GetLayoutBounds().Left + distX, sttPointY);
				pt3 = new Point(orgn.GetLayoutBounds().Left + distX, dstn.GetLayoutBounds().Bottom + distY);
			}
			else
			{
				pt1 = new Point(orgn.GetLayoutBounds().Right, sttPointY);
				pt2 = new Point(orgn.GetLayoutBounds().Right + distX, sttPointY);
				pt3 = new Point(orgn.GetLayoutBounds().Right + distX, dstn.GetLayoutBounds().Bottom + distY);
			}
			Point pt4 = new Point(endPointX, dstn.GetLayoutBounds().Bottom + distY);
			Point pt5 = new Point(endPointX, dstn.GetLayoutBounds().Bottom);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			pts.Add(pt4);
			pts.Add(pt5);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}
		internal void LT_GType_Bend(ILink l, object bendPos2, object bendPos1)
		{
			// Five-point route from the node with the larger center X: leaves its left edge at its
			// center Y, runs distX, moves to distY below dstn's bottom, runs to dstn's center X
			// and ends at dstn's top. Defaults halve the same gaps as LD_GType_Bend's
			// three-argument overload.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().X > l.Destination.GetLayoutCenter().X)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double distY;
			if (bendPos1 == null || (!(bendPos1 is double)))
			{
				distY = (orgn.GetLayoutBounds().Top - dstn.GetLayoutBounds().Bottom) / 2;
			}
			else
			{
				distY = (double)bendPos1;
			}
			double distX;
			if (bendPos2 == null || (!(bendPos2 is double)))
			{
				distX = (dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Left) / 2;
			}
			else
			{
				distX = (double)bendPos2;
			}
			Point pt1 = new Point(orgn.GetLayoutBounds().Left, orgn.GetLayoutCenter().Y);
			Point pt2 = new Point(orgn.GetLayoutBounds().Left + distX, orgn.GetLayoutCenter().Y);
			Point pt3 = new Point(orgn.GetLayoutBounds().Left + distX, dstn.GetLayoutBounds().Bottom + distY);
			Point pt4 = new Point(dstn.GetLayoutCenter().X, dstn.GetLayoutBounds().Bottom + distY);
			Point pt5 = new Point(dstn.GetLayoutCenter().X, dstn.GetLayoutBounds().Top);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			pts.Add(pt4);
			pts.Add(pt5);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}
		internal void DL_GType_Bend(ILink l, object bendPos2, object bendPos1)
		{
			// Loop around orgn's left side: orgn is the node with the larger center Y, the route
			// leaves its left edge at center Y, runs distX, moves to orgn's top plus distY,
			// returns to orgn's left X and ends at dstn's bottom at that X. With dstn above, distY
			// defaults negative, e.g. dstn bottom 100 and orgn top 160 give -30 and a turn at y
			// 130.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().Y > l.Destination.GetLayoutCenter().Y)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double distY;
			if (bendPos1 == null || (!(bendPos1 is double)))
			{
				distY = (dstn.GetLayoutBounds().Bottom - orgn.GetLayoutBounds().Top) / 2;
			}
			else
			{
				distY = (double)bendPos1;
			}
			double distX;
			if (bendPos2 == null || (!(bendPos2 is double)))
			{
				distX = (dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Left) / 2;
			}
			else
			{
				distX = (double)bendPos2;
			}
			Point pt1 = new Point(orgn.GetLayoutBounds().Left, orgn.GetLayoutCenter().Y);
			Point pt2 = new Point(orgn.GetLayoutBounds().Left + distX, orgn.GetLayoutCenter().Y);
			Point pt3 = new Point(orgn.GetLayoutBounds().Left + distX, orgn.GetLayoutBounds().Top + distY);
			Point pt4 = new Point(orgn.GetLayoutBounds().Left, orgn.GetLayoutBounds().Top + distY);
			Point pt5 = new Point(orgn.GetLayoutBounds().Left, dstn.GetLayoutBounds().Bottom);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			pts.Add(pt4);
			pts.Add(pt5);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}
		internal void RT_GType_Bend(ILink l, object bendPos2, object bendPos1)
		{
			// Five-point route from the node with the smaller center X: leaves its right edge at
			// its slot Y, runs distX, moves to distY off dstn's edge, runs to dstn's slot X and
			// enters dstn. TopToBottom uses dstn's top edge for the last three points, other
			// orientations its bottom.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double distY;
			if (bendPos1 == null || (!(bendPos1 is double)))
			{
				distY = (dstn.GetLayoutBounds().Bottom - orgn.GetLayoutBounds().Top) / 2;
			}
			else
			{
				distY = (double)bendPos1;
			}
			double distX;
			if (bendPos2 == null || (!(bendPos2 is double)))
			{
				distX = (dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Right) / 2;
			}
			else
			{
				distX = (double)bendPos2;
			}
			double endPointX = LinkXPointCoordnte(l, dstn);
			double sttPointY = LinkYPointCoordnte(l, orgn);
			Point pt1 = new Point(orgn.GetLayoutBounds().Right, sttPointY);
			Point pt2 = new Point(orgn.GetLayoutBounds().Right + distX, sttPointY);
			Point pt3, pt4, pt5;
			if (_simpleOrntsn == SimpleOrientation.TopToBottom)
			{
				pt3 = new Point(orgn.GetLayoutBounds().Right + distX, dstn.GetLayoutBounds().Top + distY);
				pt4 = new Point(endPointX, dstn.GetLayoutBounds().Top + distY);
				pt5 = new Point(endPointX, dstn.GetLayoutBounds().Top);
			}
			else
			{
				pt3 = new Point(orgn.GetLayoutBounds().Right + distX, dstn.GetLayoutBounds().Bottom + distY);
				pt4 = new Point(endPointX, dstn.GetLayoutBounds().Bottom + distY);
				pt5 = new Point(endPointX, dstn.GetLayoutBounds().Bottom);
			}
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			pts.Add(pt4);
			pts.Add(pt5);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}
		internal void TR_GType_Bend(ILink l, object bendPos2, object bendPos1)
		{
			// The same loop as DL_GType_Bend but on orgn's right side, ending at dstn's top at
			// orgn's right X; orgn is the node with the larger center Y and each default halves
			// the matching gap.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().Y > l.Destination.GetLayoutCenter().Y)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			double distY;
			if (bendPos1 == null || (!(bendPos1 is double)))
			{
				distY = (dstn.GetLayoutBounds().Bottom - orgn.GetLayoutBounds().Top) / 2;
			}
			else
			{
				distY = (double)bendPos1;
			}
			double distX;
			if (bendPos2 == null || (!(bendPos2 is double)))
			{
				distX = (dstn.GetLayoutCenter().X - orgn.GetLayoutBounds().Right) / 2;
			}
			else
			{
				distX = (double)bendPos2;
			}
			Point pt1 = new Point(orgn.GetLayoutBounds().Right, orgn.GetLayoutCenter().Y);
			Point pt2 = new Point(orgn.GetLayoutBounds().Right + distX, orgn.GetLayoutCenter().Y);
			Point pt3 = new Point(orgn.GetLayoutBounds().Right + distX, orgn.GetLayoutBounds().Top + distY);
			Point pt4 = new Point(orgn.GetLayoutBounds().Right, orgn.GetLayoutBounds().Top + distY);
			Point pt5 = new Point(orgn.GetLayoutBounds().Right, dstn.GetLayoutBounds().Top);
			pts.Add(pt1);
			pts.Add(pt2);
			pts.Add(pt3);
			pts.Add(pt4);
			pts.Add(pt5);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			SetLinkProp(l, pts);
		}
		//*Simple Connector Rules

		//*YStrt connection rule
		internal void YStrt(ILink l)
		{
			// Straight horizontal link at the left node's center Y, from its right edge to the
			// other node's left edge. The midpoint is inserted twice, giving four points so
			// SetLinkProp adds none; ends at x 100 and 200 put both middle points at x 150.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().X < l.Destination.GetLayoutCenter().X)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			Point pt1 = new Point(orgn.GetLayoutBounds().Right, orgn.GetLayoutCenter().Y);
			Point pt2 = new Point(dstn.GetLayoutBounds().Left, orgn.GetLayoutCenter().Y);
			pts.Add(pt1);
			pts.Add(pt2);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			Point start = (Point)pts[0];
			Point finish = (Point)pts[1];
			Point midPoint = new Point(start.X + (finish.X - start.X) / 2, start.Y);
			pts.Insert(1, midPoint);
			pts.Insert(2, midPoint);
			SetLinkProp(l, pts);
		}
		//*XStrt connection rule
		internal void XStrt(ILink l)
		{
			// Vertical counterpart: from the upper node's bottom at its center X to the other
			// node's top at that same X with the midpoint doubled; the lower node's center X is
			// not used, so the line stays vertical even when the nodes are offset.
			ArrayList pts = new ArrayList();
			INode orgn, dstn;
			Order order = Order.Reverse;
			if (l.Origin.GetLayoutCenter().Y < l.Destination.GetLayoutCenter().Y)
			{
				order = Order.Right;orgn = l.Origin;
				dstn = l.Destination;
			}
			else
			{
				dstn = l.Origin;orgn = l.Destination;
			}
			Point pt1 = new Point(orgn.GetLayoutCenter().X, orgn.GetLayoutBounds().Bottom);
			Point pt2 = new Point(orgn.GetLayoutCenter().X, dstn.GetLayoutBounds().Top);
			pts.Add(pt1);
			pts.Add(pt2);
			if (order == Order.Reverse)
			{
				pts.Reverse();
			}
			Point start = (Point)pts[0];
			Point finish = (Point)pts[1];
			Point midPoint = new Point(start.X, start.Y + (finish.Y - start.Y) / 2);
			pts.Insert(1, midPoint);
			pts.Insert(2, midPoint);
			SetLinkProp(l, pts);
		}
		//*YStrtAddBend
		internal void YStrtAddBend(ILink l, double bend)
		{
			// Keeps the straight YStrt route unless origin and destination are separated in the
			// origin's tensor Y array once sorted with XBoundsCenterComparer; only then does it
			// detour around the nodes by bend past the outermost edge.
			INodeInfoArray myarr = new INodeInfoArray();
			if (!_tensor.TakeCrrntYVctr(l.Origin, out myarr))
			{
				YStrt(l);
				return;
			}
			myarr.NodeArray.Sort(new XBoundsCenterComparer());
			// Neighbouring indexes mean no node lies between the ends in that array, so the
			// straight line is kept.
			if (!IsCrossed(l.Origin, l.Destination, myarr.NodeArray))
			{
				YStrt(l);
				return;
			}
			object OrderingRule;
			string rule = "";
			if (flowRules.GetLayoutRule(FlowLayoutTraits.OrderingRule, out OrderingRule))
				rule = OrderingRule.ToString();
			ArrayList pts = new ArrayList();

			// bendBelow stays true only under ConnectorRules when the link's LogicID has a rule of
			// Downward or Leftward. Otherwise it becomes true when the origin's center lies right
			// of the destination's and the rule is either not ConnectorRules or ConnectorRules
			// with a LogicID that has no rule of its own.
			bool bendBelow = true;
			if (rule != PreferredRules.ConnectorRules.ToString() || !l.Traits.Contains(FlowLayoutTraits.LogicID) || (!flowRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out OrderingRule)) || ((((OrderDirection)OrderingRule) != OrderDirection.Downward) && ((OrderDirection)OrderingRule != OrderDirection.Leftward)))
			{
				bendBelow = (l.Origin.GetLayoutCenter().X > l.Destination.GetLayoutCenter().X) && (rule != PreferredRules.ConnectorRules.ToString() || (rule == PreferredRules.ConnectorRules.ToString() && l.Traits.Contains(FlowLayoutTraits.LogicID) && !flowRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out OrderingRule)));
			}
			if (bendBelow)
			{
				double largest_Y;
				// Example: bottoms 100 and 140 with bend 20 put the horizontal run at y 160, below
				// both nodes; the route leaves and re-enters through the bottom edges at the
				// center Xs.
				largest_Y = Math.Max(l.Origin.GetLayoutBounds().Bottom, l.Destination.GetLayoutBounds().Bottom);
				pts.Add(new Point(l.Origin.GetLayoutCenter().X, l.Origin.GetLayoutBounds().Bottom));
				pts.Add(new Point(l.Origin.GetLayoutCenter().X, largest_Y + bend));
				pts.Add(new Point(l.Destination.GetLayoutCenter().X, largest_Y + bend));
				pts.Add(new Point(l.Destination.GetLayoutCenter().X, l.Destination.GetLayoutBounds().Bottom));
			}
			else
			{
				// bendAbove stays true for a LogicID rule of Upward or Rightward; otherwise it
				// follows the same rule test as bendBelow without the position check. Under
				// ConnectorRules with a link that has no LogicID both flags end false and pts
				// stays empty.
				bool bendAbove = true;
				if (rule != PreferredRules.ConnectorRules.ToString() || !l.Traits.Contains(FlowLayoutTraits.LogicID) || (!flowRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out OrderingRule)) || (((OrderDirection)OrderingRule != OrderDirection.Upward) && ((OrderDirection)OrderingRule != OrderDirection.Rightward)))
				{
					bendAbove = rule != PreferredRules.ConnectorRules.ToString() || (rule == PreferredRules.ConnectorRules.ToString() && l.Traits.Contains(FlowLayoutTraits.LogicID) && !flowRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out OrderingRule));
				}
				if (bendAbove)
				{
					double smallest_Y;
					// The horizontal run lies bend above the higher of the two top edges.
					smallest_Y = Math.Min(l.Origin.GetLayoutBounds().Top, l.Destination.GetLayoutBounds().Top);
					pts.Add(new Point(l.Origin.GetLayoutCenter().X, l.Origin.GetLayoutBounds().Top));
					pts.Add(new Point(l.Origin.GetLayoutCenter().X, smallest_Y - bend));
					pts.Add(new Point(l.Destination.GetLayoutCenter().X, smallest_Y - bend));
					pts.Add(new Point(l.Destination.GetLayoutCenter().X, l.Destination.GetLayoutBounds().Top));
				}
			}
			SetLinkProp(l, pts);
		}
		//**XStrtAddBend
		internal void XStrtAddBend(ILink l, double bend)
		{
			// Same scheme along X: keeps XStrt unless the ends are separated in the origin's
			// tensor X array sorted with YBoundsCenterComparer, then detours by bend past the
			// outermost left or right edge.
			INodeInfoArray myarr = new INodeInfoArray();
			if (!_tensor.TakeCrrntXVctr(l.Origin, out myarr))
			{
				XStrt(l);
				return;
			}
			myarr.NodeArray.Sort(new YBoundsCenterComparer());
			if (!IsCrossed(l.Origin, l.Destination, myarr.NodeArray))
			{
				XStrt(l);
				return;
			}
			object OrderingRule;
			string rule = "";
			if (flowRules.GetLayoutRule(FlowLayoutTraits.OrderingRule, out OrderingRule))
				rule = OrderingRule.ToString();

			ArrayList pts = new ArrayList();

			// bendLeft stays true for a LogicID rule of Leftward or Downward under ConnectorRules;
			// otherwise it needs the origin's center above the destination's plus the same rule
			// test as in YStrtAddBend.
			bool bendLeft = true;
			if (rule != PreferredRules.ConnectorRules.ToString() || !l.Traits.Contains(FlowLayoutTraits.LogicID) || (!flowRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out OrderingRule)) || (((OrderDirection)OrderingRule != OrderDirection.Leftward) && ((OrderDirection)OrderingRule != OrderDirection.Downward)))
			{
				bendLeft = (l.Origin.GetLayoutCenter().Y < l.Destination.GetLayoutCenter().Y) && (rule != PreferredRules.ConnectorRules.ToString() || (rule == PreferredRules.ConnectorRules.ToString() && l.Traits.Contains(FlowLayoutTraits.LogicID) && !flowRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out OrderingRule)));
			}
			if (bendLeft)
			{
				double smallest_X;
				// Example: left edges 40 and 70 with bend 15 put the vertical run at x 25; both
				// ends connect at their left edges at their center Ys.
				smallest_X = Math.Min(l.Origin.GetLayoutBounds().Left, l.Destination.GetLayoutBounds().Left);
				pts.Add(new Point(l.Origin.GetLayoutBounds().Left, l.Origin.GetLayoutCenter().Y));
				pts.Add(new Point(smallest_X - bend, l.Origin.GetLayoutCenter().Y));
				pts.Add(new Point(smallest_X - bend, l.Destination.GetLayoutCenter().Y));
				pts.Add(new Point(l.Destination.GetLayoutBounds().Left, l.Destination.GetLayoutCenter().Y));
			}
			else
			{
				// bendRight stays true for a LogicID rule of Rightward or a value of Upward;
				// otherwise it follows the rule test alone, with no position check.
				bool bendRight = true;
				if (rule != PreferredRules.ConnectorRules.ToString() || !l.Traits.Contains(FlowLayoutTraits.LogicID) || (!flowRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out OrderingRule)) || ((OrderDirection)OrderingRule != OrderDirection.Rightward))
				{
					// OrderingRule here can be the ordering-rule value itself, not a direction;
					// it is compared only when it is an OrderDirection.
					if (!(OrderingRule is OrderDirection) || (OrderDirection)OrderingRule != OrderDirection.Upward)
					{
						bendRight = rule != PreferredRules.ConnectorRules.ToString() || (rule == PreferredRules.ConnectorRules.ToString() && l.Traits.Contains(FlowLayoutTraits.LogicID) && !flowRules.GetLayoutRule(l.Traits[FlowLayoutTraits.LogicID].ToString(), out OrderingRule));
					}
				}
				if (bendRight)
				{
					double largest_X;
					// The vertical run lies bend right of the larger of the two right edges.
					largest_X = Math.Max(l.Origin.GetLayoutBounds().Right, l.Destination.GetLayoutBounds().Right);
					pts.Add(new Point(l.Origin.GetLayoutBounds().Right, l.Origin.GetLayoutCenter().Y));
					pts.Add(new Point(largest_X + bend, l.Origin.GetLayoutCenter().Y));
					pts.Add(new Point(largest_X + bend, l.Destination.GetLayoutCenter().Y));
					pts.Add(new Point(l.Destination.GetLayoutBounds().Right, l.Destination.GetLayoutCenter().Y));
				}
			}
			SetLinkProp(l, pts);
		}
		internal void SimpleLD_GType_Bend(ILink l, object key)
		{
			// The key is the side pair GetCurrentBendFnctn matched; a FirstObject of Leftward
			// keeps the link's own direction, any other first side routes from the destination and
			// reverses. Non-Pair keys fall back to LD_GType_Bend with its default bend.
			if ((key != null) && (key is Pair))
			{
				double x1, y1, x2, y2;
				INode orgn, dstn;
				Order order = Order.Right;
				if (((Pair)key).FirstObject.ToString() == OrderDirection.Leftward.ToString())
				{
					orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					order = Order.Reverse;
					orgn = l.Destination;
					dstn = l.Origin;
				}
				// L route: leaves orgn's left edge at its slot Y, runs level to dstn's slot X and
				// turns into dstn.
				y1 = LinkYPointCoordnte(l, orgn);
				x1 = orgn.GetLayoutBounds().Left;
				x2 = LinkXPointCoordnte(l, dstn);
				// Enters dstn's top when the destination side is Upward, or when the route is
				// reversed and the first side is Upward; otherwise its bottom. Example: key
				// (Downward, Leftward) reverses, and since neither test holds the route ends at
				// the bottom of the link's origin.
				if ((((Pair)key).SecondObject.ToString() == OrderDirection.Upward.ToString()) || ((order == Order.Reverse) && (((Pair)key).FirstObject.ToString() == OrderDirection.Upward.ToString())))
					y2 = dstn.GetLayoutBounds().Top;
				else
					y2 = dstn.GetLayoutBounds().Bottom;
				Point pt1, pt2, pt3;
				ArrayList pts = new ArrayList();
				{
					pt1 = new Point(x1, y1);
					pt2 = new Point(x2, y1);
					pt3 = new Point(x2, y2);
					pts.Add(pt1);
					pts.Add(pt2);
					pts.Add(pt3);
				}
				if (order == Order.Reverse)
				{
					pts.Reverse();
				}
				SetLinkProp(l, pts);
			}
			else
			{
				LD_GType_Bend(l, null);
			}
		}

		internal void SimpleRD_GType_Bend(ILink l, object key)
		{
			// Same as SimpleLD_GType_Bend, but a FirstObject of Rightward keeps the direction and
			// the route leaves orgn's right edge; non-Pair keys fall back to RD_GType_Bend, which
			// may draw straight.
			if ((key != null) && (key is Pair))
			{
				double x1, y1, x2, y2;
				INode orgn, dstn;
				Order order = Order.Right;
				if (((Pair)key).FirstObject.ToString() == OrderDirection.Rightward.ToString())
				{
					orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					order = Order.Reverse;
					orgn = l.Destination;
					dstn = l.Origin;
				}
				y1 = LinkYPointCoordnte(l, orgn);
				x1 = orgn.GetLayoutBounds().Right;
				x2 = LinkXPointCoordnte(l, dstn);
				if ((((Pair)key).SecondObject.ToString() == OrderDirection.Upward.ToString()) || ((order == Order.Reverse) && (((Pair)key).FirstObject.ToString() == OrderDirection.Upward.ToString())))
					y2 = dstn.GetLayoutBounds().Top;
				else
					y2 = dstn.GetLayoutBounds().Bottom;
				Point pt1, pt2, pt3;
				ArrayList pts = new ArrayList();
				{
					pt1 = new Point(x1, y1);
					pt2 = new Point(x2, y1);
					pt3 = new Point(x2, y2);
					pts.Add(pt1);
					pts.Add(pt2);
					pts.Add(pt3);
				}


				if (order == Order.Reverse)
				{
					pts.Reverse();
				}
				SetLinkProp(l, pts);
			}
			else
			{
				RD_GType_Bend(l, null);
			}
		}
		internal void SimpleY_ZType_Bend(ILink l, object key)
		{
			// Uses the key instead of bend offsets: a FirstObject of Downward keeps the link's
			// direction, anything else swaps ends and reverses. The Z leaves orgn's bottom at its
			// slot X, turns halfway down the gap to dstn's top, and ends at dstn's top or bottom
			// by the same Upward test as SimpleLD_GType_Bend.
			if ((key != null) && (key is Pair))
			{
				double x1, y1, x2, y2;
				double dist = 0;
				INode orgn, dstn;
				Order order = Order.Right;
				if (((Pair)key).FirstObject.ToString() == OrderDirection.Downward.ToString())
				{
					orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					order = Order.Reverse;
					orgn = l.Destination;
					dstn = l.Origin;
				}
				y1 = orgn.GetLayoutBounds().Bottom;
				x1 = LinkXPointCoordnte(l, orgn);
				x2 = LinkXPointCoordnte(l, dstn);
				if ((((Pair)key).SecondObject.ToString() == OrderDirection.Upward.ToString()) || ((order == Order.Reverse) && (((Pair)key).FirstObject.ToString() == OrderDirection.Upward.ToString())))
					y2 = dstn.GetLayoutBounds().Top;
				else
					y2 = dstn.GetLayoutBounds().Bottom;
				dist = (dstn.GetLayoutBounds().Top - orgn.GetLayoutBounds().Bottom) / 2;
				Point pt1 = new Point(x1, y1);
				Point pt2 = new Point(x1, y1 + dist);
				Point pt3 = new Point(x2, y1 + dist);
				Point pt4 = new Point(x2, y2);
				ArrayList pts = new ArrayList();
				{
					pts.Add(pt1);
					pts.Add(pt2);
					pts.Add(pt3);
					pts.Add(pt4);
				}
				if (order == Order.Reverse)
				{
					pts.Reverse();
				}
				SetLinkProp(l, pts);
			}
			else
			{
				Y_ZType_Bend(l, null);
			}
		}
		internal void SimpleX_ZType_Bend(ILink l, object key)
		{
			// A FirstObject of Rightward keeps the link's direction, anything else swaps ends and
			// reverses; the Z leaves orgn's right edge at its slot Y and ends on dstn's left edge
			// when a side is Leftward under the same test as the vertical version, else on its
			// right edge.
			if ((key != null) && (key is Pair))
			{
				double x1, y1, x2, y2;
				double dist = 0;
				INode orgn, dstn;
				Order order = Order.Right;
				if (((Pair)key).FirstObject.ToString() == OrderDirection.Rightward.ToString())
				{
					orgn = l.Origin;
					dstn = l.Destination;
				}
				else
				{
					order = Order.Reverse;
					orgn = l.Destination;
					dstn = l.Origin;
				}
				x1 = orgn.GetLayoutBounds().Right;
				y1 = LinkYPointCoordnte(l, orgn);
				y2 = LinkYPointCoordnte(l, dstn);
				if ((((Pair)key).SecondObject.ToString() == OrderDirection.Leftward.ToString()) || ((order == Order.Reverse) && (((Pair)key).FirstObject.ToString() == OrderDirection.Leftward.ToString())))
					x2 = dstn.GetLayoutBounds().Left;
				else
					x2 = dstn.GetLayoutBounds().Right;
				// This distance is half the gap from the origin's Right to the destination's Left,
				// as in X_ZType_Bend.
				dist = (dstn.GetLayoutBounds().Left - orgn.GetLayoutBounds().Right) / 2;
				Point pt1 = new Point(x1, y1);
				Point pt2 = new Point(x1 + dist, y1);
				Point pt3 = new Point(x1 + dist, y2);
				Point pt4 = new Point(x2, y2);
				ArrayList pts = new ArrayList();
				{
					pts.Add(pt1);
					pts.Add(pt2);
					pts.Add(pt3);
					pts.Add(pt4);
				}
				if (order == Order.Reverse)
				{
					pts.Reverse();
				}
				SetLinkProp(l, pts);
			}
			else
			{
				X_ZType_Bend(l, null);
			}
		}
		//*Connection rule management (Ordering Rule)
		private void RuleManagement()
		{
			string str = OrderDirection.Downward.ToString() + OrderDirection.Upward.ToString();
			// Registers all sixteen ordered pairs of the four directions: a horizontal and a
			// vertical side map to LD_GType_Bend when Leftward is one of them and to RD_GType_Bend
			// when Rightward is, two horizontal sides to X_ZType_Bend and two vertical sides to
			// Y_ZType_Bend. Keys use the directions' ToString names, matching the strings
			// GetCurrentBendFnctn builds.
			object orderKey = orderRules.BuildKey(OrderDirection.Leftward.ToString(), OrderDirection.Upward.ToString());
			orderRules.AddLayoutRule(orderKey, "LD_GType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Leftward.ToString(), OrderDirection.Downward.ToString());
			orderRules.AddLayoutRule(orderKey, "LD_GType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Downward.ToString(), OrderDirection.Leftward.ToString());
			orderRules.AddLayoutRule(orderKey, "LD_GType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Upward.ToString(), OrderDirection.Leftward.ToString());
			orderRules.AddLayoutRule(orderKey, "LD_GType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Rightward.ToString(), OrderDirection.Upward.ToString());
			orderRules.AddLayoutRule(orderKey, "RD_GType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Rightward.ToString(), OrderDirection.Downward.ToString());
			orderRules.AddLayoutRule(orderKey, "RD_GType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Downward.ToString(), OrderDirection.Rightward.ToString());
			orderRules.AddLayoutRule(orderKey, "RD_GType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Upward.ToString(), OrderDirection.Rightward.ToString());
			orderRules.AddLayoutRule(orderKey, "RD_GType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Rightward.ToString(), OrderDirection.Leftward.ToString());
			orderRules.AddLayoutRule(orderKey, "X_ZType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Leftward.ToString(), OrderDirection.Rightward.ToString());
			orderRules.AddLayoutRule(orderKey, "X_ZType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Leftward.ToString(), OrderDirection.Leftward.ToString());
			orderRules.AddLayoutRule(orderKey, "X_ZType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Rightward.ToString(), OrderDirection.Rightward.ToString());
			orderRules.AddLayoutRule(orderKey, "X_ZType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Downward.ToString(), OrderDirection.Upward.ToString());
			orderRules.AddLayoutRule(orderKey, "Y_ZType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Upward.ToString(), OrderDirection.Downward.ToString());
			orderRules.AddLayoutRule(orderKey, "Y_ZType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Upward.ToString(), OrderDirection.Upward.ToString());
			orderRules.AddLayoutRule(orderKey, "Y_ZType_Bend");
			orderKey = orderRules.BuildKey(OrderDirection.Downward.ToString(), OrderDirection.Downward.ToString());
			orderRules.AddLayoutRule(orderKey, "Y_ZType_Bend");
		}


		internal bool GetCurrentBendFnctn(ILink l, object orgnPssblePos, object dstntnPssblepos)
		{
			// Returns false without touching the link when either side set is null or no pair of
			// candidate sides has a registered routine; otherwise routes the link through the
			// first match and returns that dispatch result.
			if ((orgnPssblePos == null) || (dstntnPssblepos == null))
			{
				return false;
			}
			string firstKey = "", secondKey = "";
			object lytRule;
			object keyOrdr = null;
			ArrayList orgnlyr = new ArrayList();
			// A single value becomes its string name; a list holding both Rightward and Leftward
			// narrows to the one pointing at a destination lying wholly to that side. Example: an
			// origin spanning x 0 to 100 and a destination starting at x 150 reduce the pair to
			// Rightward. Overlapping spans keep the whole list, and when both pairs are present
			// only the horizontal one is narrowed.
			if (!(orgnPssblePos is ArrayList))
			{
				orgnlyr.Add(orgnPssblePos.ToString());
			}
			else
			{
				ArrayList pos = (orgnPssblePos as ArrayList);
				if (pos.Contains(OrderDirection.Rightward) && (pos.Contains(OrderDirection.Leftward)))
				{
					if (l.Destination.GetLayoutBounds().X > l.Origin.GetLayoutBounds().Right)
						orgnlyr.Add(OrderDirection.Rightward);
					else
						if (l.Destination.GetLayoutBounds().Right < l.Origin.GetLayoutBounds().X)
							orgnlyr.Add(OrderDirection.Leftward);
						else
							orgnlyr = pos;
				}
				else
					if (pos.Contains(OrderDirection.Upward) && (pos.Contains(OrderDirection.Downward)))
					{
						// Downward when the destination's top lies below the origin's bottom,
						// Upward when its bottom lies above the origin's top.
						if (l.Destination.GetLayoutBounds().Top > l.Origin.GetLayoutBounds().Bottom)
							orgnlyr.Add(OrderDirection.Downward);
						else
							if (l.Destination.GetLayoutBounds().Bottom < l.Origin.GetLayoutBounds().Top)
								orgnlyr.Add(OrderDirection.Upward);
							else
								orgnlyr = pos;
					}
					else
					{
						orgnlyr = pos;
					}
			}
			ArrayList dstnlyr = new ArrayList();
			if (!(dstntnPssblepos is ArrayList))
			{
				dstnlyr.Add(dstntnPssblepos.ToString());
			}
			else
			{
				ArrayList pos = (dstntnPssblepos as ArrayList);
				// Destination candidates are narrowed with the test seen from the destination:
				// Rightward when the origin lies wholly right of the destination, Downward when
				// the origin's top is below the destination's bottom.
				if (pos.Contains(OrderDirection.Rightward) && (pos.Contains(OrderDirection.Leftward)))
				{
					if (l.Origin.GetLayoutBounds().X > l.Destination.GetLayoutBounds().Right)
						dstnlyr.Add(OrderDirection.Rightward);
					else
						if (l.Origin.GetLayoutBounds().Right < l.Destination.GetLayoutBounds().X)
							dstnlyr.Add(OrderDirection.Leftward);
						else
							dstnlyr = pos;
				}
				else
					if (pos.Contains(OrderDirection.Upward) && (pos.Contains(OrderDirection.Downward)))
					{
						if (l.Origin.GetLayoutBounds().Top > l.Destination.GetLayoutBounds().Bottom)
							dstnlyr.Add(OrderDirection.Downward);
						else
							if (l.Origin.GetLayoutBounds().Bottom < l.Destination.GetLayoutBounds().Top)
								dstnlyr.Add(OrderDirection.Upward);
							else
								dstnlyr = pos;
					}
					else
					{
						dstnlyr = pos;
					}
			}

			// Origin candidates are tried in list order against destination candidates in list
			// order and the first registered pair wins, so list order sets preference when a list
			// was kept whole.
			foreach (object firstObj in orgnlyr)
			{
				firstKey = firstObj.ToString();
				foreach (object secObj in dstnlyr)
				{
					secondKey = secObj.ToString();
					keyOrdr = orderRules.BuildKey(firstKey, secondKey);
					if (orderRules.GetLayoutRule(keyOrdr, out lytRule))
					{
						return BendWithCurrentFunction(l, keyOrdr, lytRule.ToString());
					}
				}
			}
			return false;
		}

		internal bool BendWithCurrentFunction(ILink l, object key, string str)
		{
			// Maps a routine name from orderRules to its key-driven Simple* variant, passing the
			// key on so it can read the sides; an unknown name returns false and leaves the link
			// as it was.
			if (str == "LD_GType_Bend")
			{
				SimpleLD_GType_Bend(l, key);
				return true;
			}
			if (str == "RD_GType_Bend")
			{
				SimpleRD_GType_Bend(l, key);
				return true;
			}
			if (str == "Y_ZType_Bend")
			{
				SimpleY_ZType_Bend(l, key);
				return true;
			}
			if (str == "X_ZType_Bend")
			{
				SimpleX_ZType_Bend(l, key);
				return true;
			}
			return false;
		}
		#endregion

		#region "Help methods"
		//**Check if an Array list contains there between or not
		private bool IsCrossed(INode o, INode d, ArrayList arr)
		{
			// True unless the two nodes sit at neighbouring indexes. A node absent from arr has
			// index -1, so two absent nodes count as crossed, while an absent origin with the
			// destination at index 0 counts as adjacent.
			int index = arr.IndexOf(o);
			int index1 = arr.IndexOf(d);

			if (Math.Abs(index - index1) == 1)
				return false;
			return true;
		}

		//**Checks if the bend intersects any existing shape.
		//This function is called for those bends that have only two actual points and don't have any
		//midpoints.
		private bool IsCrossed(Rect rf, INode o, INode d, ArrayList arr)
		{
			// Reports whether rf intersects the bounds of any node in arr other than the two ends,
			// stopping at the first hit; an empty arr gives false.
			INode n;
			bool iscross = false;
			for (int i = 0; i < arr.Count; i++)
			{
				n = (INode)arr[i];
				if ((n != o) && (n != d))
				{
					if (n.GetLayoutBounds().IntersectsWith(rf))
					{
						iscross = true;
						break;
					}
				}
			}
			return iscross;
		}
		//**Checks if the bend intersects any existing shape.
		//This function is called for those bends that are more than two points and having
		//either a horizontal or vertical midpoint.This is called for purely vertical mid point
		private bool IsCrossed(ILink l, ArrayList arry)
		{
			// Tests the route stored by SetLinkProp under LinkAllPoints, or the straight line
			// between the two centers when none is stored, one segment at a time against arry.
			ArrayList points = new ArrayList();
			if (!l.RuntimeData.Contains("LinkAllPoints"))
			{
				points.Add(l.Origin.GetLayoutCenter());
				points.Add(l.Destination.GetLayoutCenter());
			}
			else
			{
				points = (ArrayList)l.RuntimeData["LinkAllPoints"];
			}
			bool iscross = false;
			Point startPoint = (Point)points[0];
			{
				Point endPoint;
				for (int i = 1; i < points.Count; i++)
				{
					endPoint = (Point)points[i];
					Rect v = new Rect(0, 0, 0, 0);
					// A segment counts as horizontal or vertical when its ends differ by at most 2
					// * Constants.E on that axis; it becomes a box 0.1 thick, with 0.1 added to
					// its length so a zero-length segment still has area. A segment that is
					// neither stays a zero-size rectangle at (0, 0).
					if (Math.Abs(startPoint.Y - endPoint.Y) <= 2 * Constants.E)
					{
						v = new Rect(Math.Min(startPoint.X, endPoint.X), startPoint.Y, Math.Abs(endPoint.X - startPoint.X) + 0.1f,
						0.1f);
					}
					else
						if (Math.Abs(startPoint.X - endPoint.X) <= 2 * Constants.E)
						{
							v = new Rect(startPoint.X, Math.Min(startPoint.Y, endPoint.Y), 0.1f, Math.Abs(endPoint.Y - startPoint.Y) + 0.1f);
						}

					if (IsCrossed(v, l.Origin, l.Destination, arry))
					{
						iscross = true;
						break;
					}
					else
						startPoint = endPoint;
				}
			}
			return iscross;
		}

		//**Takes all the links connected from one direction of a node
		//these sides are decided from the ordering rules
		//The node given as an argument may be source or target of the link.
		private ArrayList TakeAllSideLinks(INode inode, ILink l)
		{
			// Returns the ordered group of links sharing l's slot set on inode, which the
			// slot-coordinate methods index to space attachment points. Unless the ordering rule
			// is NodeRules, the default when flowRules has none, the group is l alone, and so it
			// is for a link whose LogicID equals cntrlFlow.
			object result;
			string str = PreferredRules.NodeRules.ToString();
			if (flowRules.GetLayoutRule(FlowLayoutTraits.OrderingRule, out result))
				str = result.ToString();
			if (str == PreferredRules.NodeRules.ToString())
			{
				if ((l.Traits[FlowLayoutTraits.LogicID] != null) && ((result = l.Traits[FlowLayoutTraits.LogicID]).ToString() == cntrlFlow))
				{
					return new ArrayList(new object[] { l });
				}
				// _list holds neighbour nodes: the LEVEL_NEXT data when present, otherwise for
				// RightToLeft the semilevel and level in-neighbours when inode is the upper end of
				// l and the out-neighbours when it is not; for other orientations it stays empty.
				ArrayList _list = new ArrayList();
				if (DataOperations.Get(inode, InternalKeys.LEVEL_NEXT, out result))
				{
					_list = result as ArrayList;
				}
				else
					if (_simpleOrntsn == SimpleOrientation.RightToLeft)
					{
						if ((inode == l.Origin && inode.GetLayoutCenter().Y < l.Destination.GetLayoutCenter().Y) || (inode == l.Destination && inode.GetLayoutCenter().Y < l.Origin.GetLayoutCenter().Y))
						{
							if (DataOperations.Get(inode, InternalKeys.SEMILEVEL_IN, out result))
								_list.AddRange(result as ArrayList);
							if (DataOperations.Get(inode, InternalKeys.LEVEL_IN, out result))
								_list.AddRange(result as ArrayList);
						}
						else
						{
							if (DataOperations.Get(inode, InternalKeys.SEMILEVEL_OUT, out result))
								_list.AddRange(result as ArrayList);
							if (DataOperations.Get(inode, InternalKeys.LEVEL_OUT, out result))
								_list.AddRange(result as ArrayList);
						}
					}

				ArrayList cntrlLinks = new ArrayList();
				ArrayList flowLinks = new ArrayList();
				// Links with a LogicID other than cntrlFlow whose far end is not in _list form one
				// group; all others, including links with no LogicID, form the other. The group
				// holding l is sorted with FlowLayout.LinkComparer and returned, and a link not
				// attached to inode gets an empty list.
				foreach (ILink l1 in inode.InLinks)
				{
					if ((l1.Traits[FlowLayoutTraits.LogicID] != null) && ((result = l1.Traits[FlowLayoutTraits.LogicID]).ToString() != cntrlFlow) && (!_list.Contains(l1.Origin)))
					{
						cntrlLinks.Add(l1);
					}
					else
						flowLinks.Add(l1);
				}
				foreach (ILink l2 in inode.OutLinks)
				{
					if ((l2.Traits[FlowLayoutTraits.LogicID] != null) && ((result = l2.Traits[FlowLayoutTraits.LogicID]).ToString() != cntrlFlow) && (!_list.Contains(l2.Destination)))
					{
						cntrlLinks.Add(l2);
					}
					else
						flowLinks.Add(l2);
				}

				if (flowLinks.Contains(l))
				{
					flowLinks.Sort(new FlowLayout.LinkComparer(inode, _simpleOrntsn));
					return flowLinks;
				}
				else
					if (cntrlLinks.Contains(l))
					{
						cntrlLinks.Sort(new FlowLayout.LinkComparer(inode, _simpleOrntsn));
						return cntrlLinks;
					}
					else
						return new ArrayList();
			}
			return new ArrayList(new object[] { l });
		}

		//**Takes the control flow point from node's left for X from which a link can be drawn
		//in such a way that its logic is depicted
		private double LinkXPointCoordnte(ILink l, INode n)
		{
			// Splits the node's width into Count + 1 equal gaps and places the link at its index +
			// 1, from the left edge for RightToLeft and TopToBottom, from the right otherwise.
			// Example: X 10, width 90, two links, index 0 gives 40, or Right 100 minus 30 gives
			// 70. A link missing from its group gets the absolute coordinate 0.
			ArrayList _list = TakeAllSideLinks(n, l);
			int pos = _list.IndexOf(l);
			if (pos >= 0)
			{
				if (_simpleOrntsn == SimpleOrientation.RightToLeft || _simpleOrntsn == SimpleOrientation.TopToBottom)
				{
					return n.GetLayoutBounds().X + (pos + 1) * n.GetLayoutBounds().Width / (_list.Count + 1);
				}
				else
				{
					return n.GetLayoutBounds().Right - (pos + 1) * n.GetLayoutBounds().Width / (_list.Count + 1);
				}
			}
			return 0;
		}
		//**Takes the control flow point from node's left for Y from which a link can be drawn
		//in such a way that its logic is depicted
		private double LinkYPointCoordnte(ILink l, INode n)
		{
			// The same spacing down the node's height, from the top for RightToLeft and
			// TopToBottom and from the bottom otherwise; 0 when the link is not in its group.
			ArrayList _list = TakeAllSideLinks(n, l);
			int pos = _list.IndexOf(l);
			if (pos >= 0)
			{
				if (_simpleOrntsn == SimpleOrientation.RightToLeft || _simpleOrntsn == SimpleOrientation.TopToBottom)
				{
					return n.GetLayoutBounds().Y + (pos + 1) * n.GetLayoutBounds().Height / (_list.Count + 1);
				}
				else
				{
					return n.GetLayoutBounds().Bottom - (pos + 1) * n.GetLayoutBounds().Height / (_list.Count + 1);
				}
			}
			return 0;
		}

		//**Takes the control flow point from node's left for Y from which a link can be drawn
		//in such a way that its logic is depicted
		//The MethodUsed to calculate the startX and endX while drawing a link with horizantal or
		//vertical mid point only.
		internal double LinkXPointCoordnte(ILink l, INode n, ArrayList nLinks)
		{
			// Variant over a caller-supplied link list that counts from the left edge for every
			// orientation.
			int pos = nLinks.IndexOf(l);
			if (pos >= 0)
			{
				return n.GetLayoutBounds().X + (pos + 1) * n.GetLayoutBounds().Width / (nLinks.Count + 1);
			}
			return 0;
		}
		//**Takes the control flow point from node's left for Y from which a link can be drawn
		//in such a way that its logic is depicted
		//The MethodUsed to calculate the startY and endY while drawing a link with horizantal or
		//vertical mid point only.
		internal double LinkYPointCoordnte(ILink l, INode n, ArrayList nLinks)
		{
			// Variant over a caller-supplied link list that counts down from the top edge for
			// every orientation.
			int pos = nLinks.IndexOf(l);
			if (pos >= 0)
			{
				return n.GetLayoutBounds().Y + (pos + 1) * n.GetLayoutBounds().Height / (nLinks.Count + 1);
			}
			return 0;
		}

		internal double LinkYPointCoordnte(ILink l, Rect rect, ArrayList nLinks)
		{
			// Same spacing as the node overload, applied to an arbitrary rectangle.
			int pos = nLinks.IndexOf(l);
			if (pos >= 0)
			{
				return rect.Y + (pos + 1) * rect.Height / (nLinks.Count + 1);
			}
			return 0;
		}

		//**Takes the control flow point from downward for Y from which a link can be drawn
		//in such a way that its logic is depicted
		private double LinkYPointCoordnte(ILink l, INode n, int sign)//the sign of AdditionalBend for Yaxes
		{
			// With StandardCall set, measures the slot from the edge opposite to the two-argument
			// version, scaled by sign: from Bottom for RightToLeft and TopToBottom, otherwise from
			// the top with the sign flipped. Example with sign -1: Bottom 200, height 60, two
			// links, index 0 gives 180, or top 140 plus 20 gives 160.
			bool std_Call = false;
			object value;
			if (flowRules.GetLayoutRule("StandardCall", out value))
			{
				// The StandardCall entry must hold a bool, since it is unboxed directly.
				std_Call = (bool)value;
			}
			if (std_Call)
			{
				ArrayList _list = TakeAllSideLinks(n, l);
				int pos = _list.IndexOf(l);

				if (pos >= 0)
				{
					if (_simpleOrntsn == SimpleOrientation.RightToLeft || _simpleOrntsn == SimpleOrientation.TopToBottom)
					{
						return n.GetLayoutBounds().Bottom + sign * (pos + 1) * n.GetLayoutBounds().Height / (_list.Count + 1);
					}
					else
					{
						return n.GetLayoutBounds().Y - sign * (pos + 1) * n.GetLayoutBounds().Height / (_list.Count + 1);
					}
				}
				return 0;
			}
			else
			{
				// When StandardCall is not set the plain slot position on the side is returned,
				// which LD_GType_Bend then uses as the Y of its first two points.
				return LinkYPointCoordnte(l, n);
			}
		}
		//**Sets the link properties
		public void SetLinkProp(ILink l, ArrayList pts)
		{
			// A two-point route gets its midpoint inserted, so it is stored with three points; the
			// straight routes built here already carry four and are left as they are.
			if (pts.Count == 2)
			{
				Point midPt = PointOperations.MiddlePoint((Point)pts[0], (Point)pts[1]);
				pts.Insert(1, midPt);
			}
			l.SetPoints(pts);
			// The list is recorded under LinkAllPoints, where IsCrossed(ILink, ArrayList) reads
			// the route back, so later crossing checks see the points from the latest call.
			if (l.RuntimeData.Contains("LinkAllPoints"))
			{
				l.RuntimeData["LinkAllPoints"] = pts;
			}
			else
			{
				l.RuntimeData.Add("LinkAllPoints", pts);
			}
		}
		#endregion
	}
}
