/*
 * Lays out a tree-shaped diagram along either a vertical or a horizontal flow, then routes the
 * links between its nodes. Each TreeBranch kind follows the same two passes. MeasureBreadth
 * computes contentSpan and fullSpan across the flow. PlaceChildren then positions the branch
 * around a center `position`, starting at level `top`, and returns the far edge it reached so the
 * caller can stack the next item beyond it. NodeItem holds one vertex, LayerItem stacks its
 * children along the flow, and MergeItem puts branches side by side between a head node and its
 * merge nodes. LinkItem stands for a bare link that takes no breadth. In Vertical mode X is the
 * breadth axis and Y the depth axis; the other mode swaps them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

#pragma warning disable CA1416 // Member is unsupported on: 'Android','iOS','macOS/OSX','tvOS'
namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Orders links by where their origin starts across the flow: the left edge in Vertical mode,
	/// the top edge otherwise. After sorting, index 0 holds the link whose origin lies nearest the
	/// left or top.
	/// </summary>
	internal class LinkOriginComparer : IComparer<LayoutEdge>
	{
		private RouteMode mode;

		public LinkOriginComparer(RouteMode mode)
		{
			this.mode = mode;
		}

		/// <summary>
		/// Equal positions return 0, and List.Sort is not stable, so links whose origins start at
		/// the same coordinate can come out in either order.
		/// </summary>
		public int Compare(LayoutEdge first, LayoutEdge second)
		{
			float firstPos;
			if (mode == RouteMode.Vertical)
			{
				firstPos = first.Origin.Bounds.X;
			}
			else
			{
				firstPos = first.Origin.Bounds.Y;
			}

			float secondPos;
			if (mode == RouteMode.Vertical)
			{
				secondPos = second.Origin.Bounds.X;
			}
			else
			{
				secondPos = second.Origin.Bounds.Y;
			}

			if (firstPos < secondPos)
			{
				return -1;
			}
			if (firstPos > secondPos)
			{
				return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Leaf branch that wraps a single vertex; the other branch kinds place and route around it.
	/// </summary>
	internal class NodeItem : TreeBranch
	{
		private LayoutVertex node;
		internal NodeItem(TreeLayoutArranger arranger, LayoutVertex node) : base(arranger)
		{
			this.node = node;
		}


		/// <summary>
		/// The breadth is the node's width in Vertical mode (its height otherwise), and contentSpan
		/// and fullSpan are set equal. The spacing arguments are ignored. depthIndex copies
		/// loopDepth so that an enclosing LayerItem can take the maximum of it.
		/// </summary>
		internal override float MeasureBreadth(float branchSpacing, float linkSpacing, RouteMode mode)
		{
			depthIndex = loopDepth;

			if (mode == RouteMode.Vertical)
			{
				contentSpan = fullSpan = node.Bounds.Width;
			}
			else
			{
				contentSpan = fullSpan = node.Bounds.Height;
			}

			return contentSpan;
		}

		/// <summary>
		/// Centers the node on `position` across the flow, with its near edge at `top`. For
		/// example, in Vertical mode with position 100, width 40 and top 20, the node goes to (80,
		/// 20). Setting `arranged` lets LayerItem and MergeItem skip a node that has already been
		/// placed.
		/// </summary>
		internal override float PlaceChildren(float position, float top, float layerSpacing, RouteMode mode)
		{
			arranged = true;
			if (mode == RouteMode.Vertical)
			{
				NodeAnchors.SetLocation(node, position - node.Bounds.Width / 2, top);
				return node.Bounds.Bottom;
			}
			else
			{
				NodeAnchors.SetLocation(node, top, position - node.Bounds.Height / 2);
				return node.Bounds.Right;
			}
		}

		internal override List<LayoutEdge> GetIncomingLinks()
		{
			return node.OutLinks;
		}

		internal override List<LayoutEdge> GetOutgoingLinks()
		{
			return node.InLinks;
		}

		internal LayoutVertex Node
		{
			get
			{
				return node;
			}
		}
	}

	/// <summary>
	/// Branch whose children are stacked one after another along the flow, each starting past the
	/// previous one's far edge.
	/// </summary>
	internal class LayerItem : TreeBranch
	{
		/// <summary>
		/// The insertion order is the stacking order. GetIncomingLinks reads the last child and
		/// GetOutgoingLinks reads the first.
		/// </summary>
		private List<TreeBranch> children;
		internal LayerItem(TreeLayoutArranger arranger) : base(arranger)
		{
			children = new List<TreeBranch>();
		}

		internal LayerItem(TreeLayoutArranger arranger, NodeItem node) : this(arranger)
		{
			children.Add(node);
		}

		/// <summary>
		/// contentSpan is the widest child, and depthIndex is the largest loop depth of this layer
		/// or any child. fullSpan adds one linkSpacing lane per depth level for the links routed
		/// beside the content. Example: children 40 and 60 wide, depth 2 and linkSpacing 10 give a
		/// content of 60 and a full breadth of 80.
		/// </summary>
		internal override float MeasureBreadth(float branchSpacing, float linkSpacing, RouteMode mode)
		{
			depthIndex = LoopDepth;
			contentSpan = 0;


			foreach (TreeBranch child in children)
			{
				child.MeasureBreadth(branchSpacing, linkSpacing, mode);

				contentSpan = Math.Max(contentSpan, child.ContentBreadth);
				depthIndex = Math.Max(depthIndex, child.depthIndex);
			}

			fullSpan = contentSpan + depthIndex * linkSpacing;

			return fullSpan;
		}

		internal override float PlaceChildren(float position, float top, float layerSpacing, RouteMode mode)
		{
			// `gap` starts at 0 so the first child begins exactly at `top`; every later child is
			// pushed one layerSpacing further.
			TreeBranch previous = null;
			float gap = 0;

			foreach (TreeBranch child in children)
			{
				// A child that is already arranged, for instance a node placed by an enclosing
				// MergeItem, is not moved. It still becomes `previous`, so the merge check below
				// can pair it with the next child.
				if (child.Arranged)
				{
					previous = child;
					continue;
				}

				// A child with an incoming link is centered on the bottom or right anchor of that
				// link's origin. This replaces `position` for this child and for every child after
				// it.
				if (child.IncomingLink != null)
				{
					PointF pnt = NodeAnchors.BottomOrRightAnchor(child.IncomingLink.Origin, mode);
					position = (mode == RouteMode.Vertical) ? pnt.X : pnt.Y;
				}

				float offset = gap;

				top += offset;

				// `top` becomes the child's far edge, so the next child stacks beyond it.
				top = child.PlaceChildren(position, top, layerSpacing, mode);
				gap = layerSpacing;

				// When the previous child can merge with this one, its incoming links that
				// KeepReversedLinks keeps are drawn as straight segments. They are spread evenly
				// across the narrower of the two end nodes, using the first link's origin and
				// destination for every link. Example: 3 links over a breadth of 60 sit at
				// start+15, start+30 and start+45.
				if (previous != null && previous.CanMergeWith(child))
				{
					List<LayoutEdge> list = previous.GetIncomingLinks();
					if (list != null)
					{
						List<LayoutEdge> al = arranger.KeepReversedLinks(list);
						if (al.Count > 0)
						{
							LayoutVertex origin = al[0].Origin;
							LayoutVertex destination = al[0].Destination;

							float breadth = Math.Min(NodeAnchors.GetSideExtent(origin, mode), NodeAnchors.GetSideExtent(destination, mode));
							float start = NodeAnchors.NodeCenterCoordinate(origin, mode) - breadth / 2;

							for (int i2 = 0; i2 < al.Count; i2++)
							{
								LayoutEdge link = al[i2];

								if (mode == RouteMode.Vertical)
								{
									float x = start + (i2 + 1) * breadth / (al.Count + 1);
									NodeAnchors.SetPoints(link, new PointF[]{
										new PointF(x, origin.Bounds.Bottom),
										new PointF(x, destination.Bounds.Top)
									});
								}
								else
								{
									float y = start + (i2 + 1) * breadth / (al.Count + 1);
									NodeAnchors.SetPoints(link, new PointF[]{
										new PointF(origin.Bounds.Right, y),
										new PointF(destination.Bounds.Left, y)
									});
								}
							}
						}
					}
				}

				previous = child;
			}

			// Second pass, run after every child is placed. Each NodeItem's forward outgoing
			// links, sorted by OrientationComparer, are routed out to lanes beyond the layer's
			// content.
			foreach (TreeBranch child in children)
			{
				if (child is NodeItem)
				{
					List<LayoutEdge> incOut = KeepForwardLinks(child.GetOutgoingLinks());
					incOut.Sort(new OrientationComparer(mode));

					for (int index = 0; index < incOut.Count; index++)
					{
						LayoutEdge link = incOut[index];

						RectangleF lot = link.Origin.Bounds,
							rib = link.Destination.Bounds;

						float lot_pos = NodeAnchors.NodeCenterOrthogonal(link.Origin, mode),
							rib_pos = NodeAnchors.NodeCenterOrthogonal(link.Destination, mode);

						// Uses `position` as the first loop left it, which may be a child's origin
						// anchor rather than the value passed in. Example: position 100, content
						// 60, full 80, LoopDepth 2 and padding 10 give lane 140 for index 0 and
						// 150 for index 1.
						float pos = (position - (ContentBreadth / 2)) + FullBreadth
							- ((child.LoopDepth - 1 - index) * arranger.LinkPadding);

						// The path leaves the origin's right side (bottom side in horizontal
						// mode), runs along the lane, and returns to the destination on that same
						// side.
						if (mode == RouteMode.Vertical)
						{
							NodeAnchors.SetPoints(link, new PointF[]{
								new PointF(lot.Right, lot_pos),
								new PointF(pos, lot_pos),
								new PointF(pos, rib_pos),
								new PointF(rib.Right, rib_pos)
							});
						}
						else
						{
							NodeAnchors.SetPoints(link, new PointF[]{
								new PointF(lot_pos, lot.Bottom),
								new PointF(lot_pos, pos),
								new PointF(rib_pos, pos),
								new PointF(rib_pos, rib.Bottom)
							});
						}
					}
				}
			}

			return top;
		}

		/// <summary>
		/// An empty layer makes this index throw.
		/// </summary>
		internal override List<LayoutEdge> GetIncomingLinks()
		{
			return children[children.Count - 1].GetIncomingLinks();
		}

		internal override List<LayoutEdge> GetOutgoingLinks()
		{
			return children[0].GetOutgoingLinks();
		}

		internal override void AddChild(TreeBranch child)
		{
			children.Add(child);
			base.AddChild(child);
		}
	}

	/// <summary>
	/// Result of FindBranchItems. Hub is the single non-link branch. FirstInflow and SecondInflow
	/// are the LinkItem branches, taken in the order they appear in `branches`.
	/// </summary>
	internal class BranchItems
	{
		public TreeBranch Hub;
		public TreeBranch SecondInflow;
		public TreeBranch FirstInflow;

		public BranchItems()
		{
		}
	}

	/// <summary>
	/// Branch that runs from a head node, through branches laid side by side, to one or more merge
	/// nodes where those branches join again.
	/// </summary>
	internal class MergeItem : TreeBranch
	{
		private NodeItem headNode;
		private List<TreeBranch> branches;
		private List<NodeItem> mergeNodes;
		/// <summary>
		/// Holds branchSpacing from MeasureBreadth so PlaceChildren can reuse it as the gap between
		/// side-by-side branches.
		/// </summary>
		private float spacing;
		/// <summary>
		/// Maps the link that was current when AddMergeNode ran to its merge node; GroupByMergeNode
		/// uses this mapping.
		/// </summary>
		private Dictionary<LayoutEdge, NodeItem> linkMergeNodes;
		/// <summary>
		/// Computed in MeasureBreadth; PlaceChildren reads it to choose a routing scheme, so
		/// measuring must happen first.
		/// </summary>
		private BranchItems branchItems;

		internal MergeItem(TreeLayoutArranger arranger, NodeItem head) : base(arranger)
		{
			headNode = head;
			branches = new List<TreeBranch>();
			linkMergeNodes = new Dictionary<LayoutEdge, NodeItem>();
			mergeNodes = new List<NodeItem>();
		}

		/// <summary>
		/// Three cases. With a hub and inflow links, the widest of hub, head and first merge node
		/// gets 2·branchSpacing added, leaving one margin on each side for the inflows. With only
		/// two LinkItems, 2·linkSpacing is added to the wider end node. Otherwise branch breadths
		/// are summed with branchSpacing between them; for example 40 and 60 with spacing 20 give
		/// 120.
		/// </summary>
		internal override float MeasureBreadth(float branchSpacing, float linkSpacing, RouteMode mode)
		{
			spacing = branchSpacing;

			headNode.MeasureBreadth(branchSpacing, linkSpacing, mode);
			foreach (NodeItem mergeNode in mergeNodes)
			{
				mergeNode.MeasureBreadth(branchSpacing, linkSpacing, mode);
			}

			branchItems = FindBranchItems();
			if (branchItems != null)
			{
				contentSpan = branchItems.Hub.MeasureBreadth(branchSpacing, linkSpacing, mode);
				contentSpan = Math.Max(contentSpan, headNode.ContentBreadth);
				// FindBranchItems only returns a value when there is exactly one merge node, so
				// index 0 exists here.
				contentSpan = Math.Max(contentSpan, mergeNodes[0].ContentBreadth);
				contentSpan += 2 * branchSpacing;
			}
			else if (HasOnlyLinkBranches())
			{
				contentSpan = 2 * linkSpacing + Math.Max(headNode.ContentBreadth, mergeNodes[0].ContentBreadth);
			}
			else
			{
				contentSpan = branchSpacing * (branches.Count - 1);

				foreach (TreeBranch branch in branches)
				{
					contentSpan += branch.MeasureBreadth(branchSpacing, linkSpacing, mode);
				}
				contentSpan = Math.Max(contentSpan, headNode.ContentBreadth);
			}

			// No extra lane breadth is reserved, unlike LayerItem.
			fullSpan = contentSpan;
			return fullSpan;
		}

		/// <summary>
		/// Draws a two-point link from the origin's bottom or right anchor to the destination's top
		/// or left anchor.
		/// </summary>
		private void RouteStraight(LayoutEdge link, RouteMode mode)
		{
			PointF pnt0 = NodeAnchors.BottomOrRightAnchor(link.Origin, mode);
			PointF pnt3 = NodeAnchors.TopOrLeftAnchor(link.Destination, mode);
			NodeAnchors.SetPoints(link, new PointF[] { pnt0, pnt3 });
		}

		/// <summary>
		/// Order of work: place the head unless it is already arranged, then the branches, then the
		/// merge nodes beyond them. Links are routed last because routing reads the final node
		/// bounds. The method returns the deepest edge reached.
		/// </summary>
		internal override float PlaceChildren(float position, float top, float layerSpacing, RouteMode mode)
		{
			if (!headNode.Arranged)
			{
				top = headNode.PlaceChildren(position, top, layerSpacing, mode) + layerSpacing;
			}

			float bottom = top;
			List<TreeBranch> ordered = GroupByMergeNode(branches);

			if (branchItems == null)
			{
				// `offset` starts at the content's left edge and jumps to each child's center.
				// After each child it moves past the rest of that child's full breadth plus
				// `spacing`. Example: position 100, content 120, children 40 and 60, spacing 20
				// give centers 60 and 130, covering 40 to 160.
				float offset = position - ContentBreadth / 2;

				foreach (TreeBranch child in ordered)
				{
					offset += child.ContentBreadth / 2;
					bottom = Math.Max(bottom, child.PlaceChildren(offset, top, layerSpacing, mode));
					offset += child.FullBreadth - child.ContentBreadth / 2 + spacing;
				}
			}
			else
			{
				// In the hub case only the hub is placed here; its LinkItems are routed further
				// down.
				bottom = branchItems.Hub.PlaceChildren(position, top, layerSpacing, mode);
			}

			if (mergeNodes.Count == 1)
			{
				bottom = mergeNodes[0].PlaceChildren(position, bottom + layerSpacing, layerSpacing, mode);
			}
			else
			{
				// With several merge nodes, each is centered on the union of the origins of its
				// reversed incoming links. It is placed one layerSpacing past the far edge of
				// those origins, in topological order.
				mergeNodes.Sort(CompareTopologicalOrder);

				foreach (NodeItem mergeNode in mergeNodes)
				{
					List<LayoutEdge> incOut = arranger.KeepReversedLinks(mergeNode.GetOutgoingLinks());
					float center = GetOriginsCenter(incOut, mode);
					float levelTop = GetOriginsFarEdge(incOut, mode);

					bottom = Math.Max(bottom, mergeNode.PlaceChildren(center, levelTop + layerSpacing, layerSpacing, mode));
				}
			}

			// The inflow links run around the hub on opposite sides, at the edges of contentSpan.
			// FirstInflow goes on the right or bottom side and SecondInflow on the left or top
			// side.
			if (branchItems != null)
			{
				if (branchItems.FirstInflow != null)
				{
					LayoutEdge link = branchItems.FirstInflow.IncomingLink;

					LayoutVertex nSrc = link.Origin;
					LayoutVertex nDst = link.Destination;
					PointF s = NodeAnchors.RightOrBottomAnchor(nSrc, mode);
					PointF d = NodeAnchors.RightOrBottomAnchor(nDst, mode);

					float dy = position + contentSpan / 2;
					PointF p1, p4;
					if (mode == RouteMode.Vertical)
					{
						p1 = new PointF(dy, s.Y);
						p4 = new PointF(dy, d.Y);
					}
					else
					{
						p1 = new PointF(s.X, dy);
						p4 = new PointF(d.X, dy);
					}

					NodeAnchors.SetPoints(link, new PointF[] { s, p1, p4, d });
				}

				if (branchItems.SecondInflow != null)
				{
					LayoutEdge link = branchItems.SecondInflow.IncomingLink;

					LayoutVertex nSrc = link.Origin;
					LayoutVertex nDst = link.Destination;
					PointF s = NodeAnchors.LeftOrTopAnchor(nSrc, mode);
					PointF d = NodeAnchors.LeftOrTopAnchor(nDst, mode);

					float dy = position - contentSpan / 2;
					PointF p1, p4;
					if (mode == RouteMode.Vertical)
					{
						p1 = new PointF(dy, s.Y);
						p4 = new PointF(dy, d.Y);
					}
					else
					{
						p1 = new PointF(s.X, dy);
						p4 = new PointF(d.X, dy);
					}

					NodeAnchors.SetPoints(link, new PointF[] { s, p1, p4, d });
				}
			}
			else if (ordered.Count == 2)
			{
				LayoutEdge la = ordered[0].IncomingLink;
				LayoutEdge lb = ordered[1].IncomingLink;
				LayoutVertex lad = la.Destination;
				LayoutVertex lbd = lb.Destination;

				PointF lad_pnt = NodeAnchors.TopOrLeftAnchor(lad, mode);
				PointF lbd_pnt = NodeAnchors.TopOrLeftAnchor(lbd, mode);
				LayoutVertex no = headNode.Node;
				bool is_node = mergeNodes.Contains(arranger.GetOrCreateBlock(la.Destination));
				if (NodeAnchors.PointAlongAxis(lad_pnt, mode) < NodeAnchors.NodeLeftOrTop(no, mode))
				{
					PointF p1 = NodeAnchors.LeftOrTopAnchor(no, mode);
					PointF p2 = PointF.Empty;

					if (mode == RouteMode.Vertical)
					{
						p2 = new PointF(lad_pnt.X, p1.Y);
					}
					else
					{
						p2 = new PointF(p1.X, lad_pnt.Y);
					}

					NodeAnchors.SetPoints(la, new PointF[] { p1, p2, lad_pnt });
				}

				else if (!is_node)
				{
					PointF p0 = NodeAnchors.BottomOrRightAnchor(no, mode);
					float y = (NodeAnchors.PointAcrossAxis(p0, mode) + NodeAnchors.PointAcrossAxis(lad_pnt, mode)) / 2;

					if (mode == RouteMode.Vertical)
					{
						NodeAnchors.SetPoints(la, new PointF[] { p0,
							new PointF(p0.X, y), new PointF(lad_pnt.X, y),
							lad_pnt });
					}
					else
					{
						NodeAnchors.SetPoints(la, new PointF[] { p0,
							new PointF(y, p0.Y), new PointF(y, lad_pnt.Y),
							lad_pnt });
					}
				}
				else if (is_node)
				{
					PointF p0 = NodeAnchors.LeftOrTopAnchor(no, mode);
					// Writes the first point of the link's existing point list in place, so the
					// rest of the route set earlier is kept.
					NodeAnchors.GetPoints(la)[0] = p0;
				}

				is_node = mergeNodes.Contains(arranger.GetOrCreateBlock(lb.Destination));
				if (NodeAnchors.PointAlongAxis(lbd_pnt, mode) > NodeAnchors.NodeRightOrBottom(no, mode))
				{
					PointF p1 = NodeAnchors.RightOrBottomAnchor(no, mode);
					PointF p2 = PointF.Empty;

					if (mode == RouteMode.Vertical)
					{
						p2 = new PointF(lbd_pnt.X, p1.Y);
					}
					else
					{
						p2 = new PointF(p1.X, lbd_pnt.Y);
					}

					NodeAnchors.SetPoints(lb, new PointF[] { p1, p2, lbd_pnt });
				}

				else if (!is_node)
				{
					PointF p0 = NodeAnchors.BottomOrRightAnchor(no, mode);
					float y = (NodeAnchors.PointAcrossAxis(p0, mode) + NodeAnchors.PointAcrossAxis(lbd_pnt, mode)) / 2;

					if (mode == RouteMode.Vertical)
					{
						NodeAnchors.SetPoints(lb, new PointF[] { p0,
							new PointF(p0.X, y), new PointF(lbd_pnt.X, y),
							lbd_pnt });
					}
					else
					{
						NodeAnchors.SetPoints(lb, new PointF[] { p0,
							new PointF(y, p0.Y), new PointF(y, lbd_pnt.Y),
							lbd_pnt });
					}
				}

				else if (is_node)
				{
					PointF p0 = NodeAnchors.RightOrBottomAnchor(no, mode);
					NodeAnchors.GetPoints(lb)[0] = p0;
				}
			}
			else
			{
				// General case. Start points are spread evenly along each origin's side. The outer
				// links bend closest to the origin and the inner ones farther away. Example with 4
				// links: fractions 1/5 to 4/5, lanes 1, 2, 2, 1, each lane step being
				// layerSpacing/3.
				for (int j = 0; j < ordered.Count; j++)
				{
					LayoutEdge link = ordered[j].IncomingLink;
					LayoutVertex origin = link.Origin;
					LayoutVertex destination = link.Destination;
					float xval = (j + 1) * NodeAnchors.GetSideExtent(origin, mode) / (ordered.Count + 1) + NodeAnchors.NodeLeftOrTop(origin, mode);

					int i2 = (j < ordered.Count / 2) ? j + 1 : ordered.Count - j;
					float yval = NodeAnchors.NodeBottomOrRight(origin, mode) + (i2) * layerSpacing / (ordered.Count / 2 + 1);

					PointF p4 = NodeAnchors.TopOrLeftAnchor(destination, mode);

					if (mode == RouteMode.Vertical)
					{
						NodeAnchors.SetPoints(link, new PointF[]{
							new PointF(xval, origin.Bounds.Bottom),
							new PointF(xval, yval),
							new PointF(p4.X, yval), p4
						});
					}
					else
					{
						NodeAnchors.SetPoints(link, new PointF[]{
							new PointF(origin.Bounds.Right, xval),
							new PointF(yval, xval),
							new PointF(yval, p4.Y), p4
						});
					}
				}
			}


			// In the hub case the hub's link and the first merge node's reversed incoming links
			// are drawn straight, except those coming from the head, whose inflow routes stay as
			// set.
			if (branchItems != null)
			{
				RouteStraight(branchItems.Hub.IncomingLink, mode);

				List<LayoutEdge> incOut0 = mergeNodes[0].GetOutgoingLinks();
				foreach (LayoutEdge link in arranger.KeepReversedLinks(incOut0))
				{
					if (link.Origin != headNode.Node)
					{
						RouteStraight(link, mode);
					}
				}
			}
			else
			{
				foreach (NodeItem mergeNode in mergeNodes)
				{
					List<LayoutEdge> incomingOutputLinks = arranger.KeepReversedLinks(mergeNode.GetOutgoingLinks());
					// Sorting by origin makes index 0 the link coming from the left or top, so it
					// is routed on the merge node's near side.
					incomingOutputLinks.Sort(new LinkOriginComparer(mode));

					if (incomingOutputLinks.Count == 2)
					{
						LayoutEdge link = incomingOutputLinks[0];
						LayoutEdge other = incomingOutputLinks[1];

						// When both branches are bare links, the two links wrap around head and
						// merge node together. They run just outside the two nodes' combined
						// extent, padded by LinkPadding, one on each side.
						if (HasOnlyLinkBranches())
						{
							float near = MinNearEdge(headNode, mergeNodes[0], mode) - arranger.LinkPadding;
							float far = MaxFarEdge(headNode, mergeNodes[0], mode) + arranger.LinkPadding;
							PointF headStart = NodeAnchors.LeftOrTopAnchor(headNode.Node, mode);
							PointF headEnd = NodeAnchors.RightOrBottomAnchor(headNode.Node, mode);

							PointF mergeStart = NodeAnchors.LeftOrTopAnchor(mergeNodes[0].Node, mode);
							PointF mergeEnd = NodeAnchors.RightOrBottomAnchor(mergeNodes[0].Node, mode);

							if (mode == RouteMode.Vertical)
							{
								NodeAnchors.SetPoints(link, new PointF[] { headStart, new PointF(near, headStart.Y), new PointF(near, mergeStart.Y), mergeStart });
								NodeAnchors.SetPoints(other, new PointF[] { headEnd, new PointF(far, headEnd.Y), new PointF(far, mergeEnd.Y), mergeEnd });
							}
							else
							{
								NodeAnchors.SetPoints(link, new PointF[] { headStart, new PointF(headStart.X, near), new PointF(mergeStart.X, near), mergeStart });
								NodeAnchors.SetPoints(other, new PointF[] { headEnd, new PointF(headEnd.X, far), new PointF(mergeEnd.X, far), mergeEnd });
							}

							continue;
						}

						LayoutVertex firstOrigin = link.Origin;
						LayoutVertex secondOrigin = other.Origin;

						PointF nOrg = NodeAnchors.BottomOrRightAnchor(firstOrigin, mode);
						PointF mOrg = NodeAnchors.BottomOrRightAnchor(secondOrigin, mode);

						LayoutVertex no = headNode.Node;
						// First link. An origin outside the merge node's near edge enters from the
						// side. A link from the head keeps its route and ends at the merge node's
						// near anchor. Any other link jogs at the midpoint into the top or left
						// anchor.
						if (NodeAnchors.PointAlongAxis(nOrg, mode) < NodeAnchors.NodeLeftOrTop(mergeNode.Node, mode))
						{
							PointF p1 = NodeAnchors.LeftOrTopAnchor(mergeNode.Node, mode);
							PointF p2 = PointF.Empty;
							if (mode == RouteMode.Vertical)
							{
								p2 = new PointF(nOrg.X, p1.Y);
							}
							else
							{
								p2 = new PointF(p1.X, nOrg.Y);
							}
							NodeAnchors.SetPoints(link, new PointF[] { nOrg, p2, p1 });
						}

						else if (firstOrigin == no)
						{
							PointF p0 = NodeAnchors.LeftOrTopAnchor(mergeNode.Node, mode);
							PointList pnts = NodeAnchors.GetPoints(link);
							// PointF is a struct, so this is a copy; the edited point has to be
							// written back into the list below.
							PointF p4 = pnts[pnts.Count - 2];

							if (mode == RouteMode.Vertical)
							{
								p4.Y = p0.Y;
							}
							else
							{
								p4.X = p0.X;
							}
							pnts[pnts.Count - 2] = p4;
							pnts[pnts.Count - 1] = p0;
						}

						else if (firstOrigin != no)
						{
							PointF p3 = NodeAnchors.TopOrLeftAnchor(mergeNode.Node, mode);
							float y = 0;

							if (mode == RouteMode.Vertical)
							{
								y = (p3.Y + nOrg.Y) / 2;
							}
							else
							{
								y = (p3.X + nOrg.X) / 2;
							}

							if (mode == RouteMode.Vertical)
							{
								NodeAnchors.SetPoints(link, new PointF[] { nOrg,
									new PointF(nOrg.X, y), new PointF(p3.X, y),
									p3 });
							}
							else
							{
								NodeAnchors.SetPoints(link, new PointF[] { nOrg,
									new PointF(y, nOrg.Y), new PointF(y, p3.Y),
									p3 });
							}
						}


						// Mirror of the first-link cases for the second link, on the far side of
						// the merge node.
						if (NodeAnchors.PointAlongAxis(mOrg, mode) > NodeAnchors.NodeRightOrBottom(mergeNode.Node, mode))
						{
							PointF p1 = NodeAnchors.RightOrBottomAnchor(mergeNode.Node, mode);
							PointF p2 = PointF.Empty;
							if (mode == RouteMode.Vertical)
							{
								p2 = new PointF(mOrg.X, p1.Y);
							}
							else
							{
								p2 = new PointF(p1.X, mOrg.Y);
							}
							NodeAnchors.SetPoints(other, new PointF[] { mOrg, p2, p1 });
						}

						else if (secondOrigin == no)
						{
							PointList pnts = NodeAnchors.GetPoints(other);
							PointF p2 = pnts[pnts.Count - 2];
							// The end side is chosen from where the existing second-to-last point
							// lies relative to the merge node's near edge.
							PointF target = NodeAnchors.PointAlongAxis(p2, mode) < NodeAnchors.NodeLeftOrTop(mergeNode.Node, mode) ? NodeAnchors.LeftOrTopAnchor(mergeNode.Node, mode) : NodeAnchors.RightOrBottomAnchor(mergeNode.Node, mode);

							if (mode == RouteMode.Vertical)
							{
								p2.Y = target.Y;
							}
							else
							{
								p2.X = target.X;
							}
							pnts[pnts.Count - 2] = p2;
							pnts[pnts.Count - 1] = target;
						}

						else if (secondOrigin != no)
						{
							PointF p3 = NodeAnchors.TopOrLeftAnchor(mergeNode.Node, mode);
							float y = 0;

							if (mode == RouteMode.Vertical)
							{
								y = (p3.Y + mOrg.Y) / 2;
							}
							else
							{
								y = (p3.X + mOrg.X) / 2;
							}

							if (mode == RouteMode.Vertical)
							{
								NodeAnchors.SetPoints(other, new PointF[] { mOrg,
									new PointF(mOrg.X, y), new PointF(p3.X, y),
									p3 });
							}
							else
							{
								NodeAnchors.SetPoints(other, new PointF[] { mOrg,
									new PointF(y, mOrg.Y), new PointF(y, p3.Y),
									p3 });
							}
						}
					}
					else
					{
						// With a number of links other than two, entry points are spread along the
						// destination's side. The links bend on lanes before its top or left edge,
						// with the outer links closest to it.
						for (int index = 0; index < incomingOutputLinks.Count; index++)
						{
							LayoutEdge link = incomingOutputLinks[index];
							LayoutVertex origin = link.Origin;
							LayoutVertex destination = link.Destination;

							float cross = (index + 1) * NodeAnchors.GetSideExtent(destination, mode) / (incomingOutputLinks.Count + 1) + NodeAnchors.NodeLeftOrTop(destination, mode);

							int lane = (index < incomingOutputLinks.Count / 2) ? index + 1 : incomingOutputLinks.Count - index;
							float level = NodeAnchors.NodeTopOrLeft(destination, mode) - lane * layerSpacing / (incomingOutputLinks.Count / 2 + 1);

							PointF pnt0 = NodeAnchors.BottomOrRightAnchor(origin, mode);

							if (mode == RouteMode.Vertical)
							{
								NodeAnchors.SetPoints(link, new PointF[]{
									pnt0,
									new PointF(pnt0.X, level),
									new PointF(cross, level),
									new PointF(cross, destination.Bounds.Top)
								});
							}
							else
							{
								NodeAnchors.SetPoints(link, new PointF[]{
									pnt0,
									new PointF(level, pnt0.Y),
									new PointF(level, cross),
									new PointF(destination.Bounds.Left, cross)
								});
							}
						}
					}
				}
			}

			// The head's forward outgoing links leave its center and go half a layerSpacing out.
			// They then cross to lanes beyond the content and enter the destination's right or
			// bottom side. Example: position 100, content 120, LoopDepth 1 and padding 10 give
			// lanes 160, 170 and so on.
			List<LayoutEdge> outIn = KeepForwardLinks(headNode.GetOutgoingLinks());
			outIn.Sort(new OrientationComparer(mode));

			for (int index = 0; index < outIn.Count; index++)
			{
				LayoutEdge link = outIn[index];

				RectangleF lot = link.Origin.Bounds,
					rib = link.Destination.Bounds;

				float lot_pos = NodeAnchors.NodeCenterCoordinate(link.Origin, mode);
				float lot_lanes = NodeAnchors.NodeCenterOrthogonal(link.Origin, mode);
				float rib_pos = NodeAnchors.NodeCenterOrthogonal(link.Destination, mode);

				float pos = (position - (ContentBreadth / 2)) + FullBreadth
					+ ((headNode.LoopDepth - 1 + index) * arranger.LinkPadding);

				if (mode == RouteMode.Vertical)
				{
					NodeAnchors.SetPoints(link, new PointF[]{
						new PointF(lot_pos, lot.Bottom),
						new PointF(lot_pos, lot.Bottom + layerSpacing / 2),
						new PointF(pos, lot.Bottom + layerSpacing / 2),
						new PointF(pos, rib_pos),
						new PointF(rib.Right, rib_pos)
					});
				}
				else
				{
					NodeAnchors.SetPoints(link, new PointF[]{
						new PointF(lot.Right, lot_pos),
						new PointF(lot.Right + layerSpacing / 2, lot_pos),
						new PointF(lot.Right + layerSpacing / 2, pos),
						new PointF(rib_pos, pos),
						new PointF(rib_pos, rib.Bottom)
					});
				}
			}

			return bottom;
		}

		/// <summary>
		/// Returns the branches whose incoming link has a recorded merge node first, grouped by
		/// that node. The remaining branches follow in their original order, so branches sharing a
		/// merge node end up next to each other.
		/// </summary>
		private List<TreeBranch> GroupByMergeNode(List<TreeBranch> children)
		{
			Dictionary<NodeItem, List<TreeBranch>> branchesByMergeNode = new Dictionary<NodeItem, List<TreeBranch>>();

			foreach (TreeBranch child in children)
			{
				if (linkMergeNodes.ContainsKey(child.IncomingLink))
				{
					NodeItem mergeNode = linkMergeNodes[child.IncomingLink];
					if (!branchesByMergeNode.ContainsKey(mergeNode))
					{
						branchesByMergeNode[mergeNode] = new List<TreeBranch>();
					}

					branchesByMergeNode[mergeNode].Add(child);
				}
			}

			List<TreeBranch> grouped = new List<TreeBranch>();
			foreach (var entry in branchesByMergeNode)
			{
				grouped.AddRange(entry.Value);
			}

			foreach (TreeBranch child in children)
			{
				if (!linkMergeNodes.ContainsKey(child.IncomingLink))
				{
					grouped.Add(child);
				}
			}

			return grouped;
		}

		/// <summary>
		/// Compares by the arranger's TopologicalOrder index. A node missing from that mapping
		/// compares equal to any other node.
		/// </summary>
		internal int CompareTopologicalOrder(NodeItem first, NodeItem second)
		{
			Dictionary<LayoutVertex, int> lastLayerMapping = arranger.TopologicalOrder;
			if (lastLayerMapping.ContainsKey(first.Node))
			{
				if (lastLayerMapping.ContainsKey(second.Node))
				{
					int firstOrder = lastLayerMapping[first.Node];
					int secondOrder = lastLayerMapping[second.Node];

					if (firstOrder < secondOrder)
					{
						return -1;
					}
					if (firstOrder > secondOrder)
					{
						return 1;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the center, across the flow, of the union of all origin bounds; an empty list
		/// gives 0. An origin whose bounds have no width or height is replaced by the next origin
		/// rather than united with it.
		/// </summary>
		private float GetOriginsCenter(List<LayoutEdge> links, RouteMode mode)
		{
			RectangleF originsBounds = RectangleF.Empty;

			foreach (LayoutEdge link in links)
			{
				RectangleF bounds = link.Origin.Bounds;

				RectangleF united;
				if (!originsBounds.IsEmpty)
				{
					united = RectangleF.Union(bounds, originsBounds);
				}
				else
				{
					united = bounds;
				}
				originsBounds = united;
			}

			if (mode != RouteMode.Vertical)
			{
				return originsBounds.Y + originsBounds.Height / 2;
			}
			return originsBounds.X + originsBounds.Width / 2;
		}

		/// <summary>
		/// Uses the same union as GetOriginsCenter but returns its far edge along the flow: Bottom
		/// in Vertical mode, Right otherwise.
		/// </summary>
		private float GetOriginsFarEdge(List<LayoutEdge> links, RouteMode mode)
		{
			RectangleF originsBounds = RectangleF.Empty;
			foreach (LayoutEdge link in links)
			{
				RectangleF bounds = link.Origin.Bounds;

				RectangleF united;
				if (!originsBounds.IsEmpty)
				{
					united = RectangleF.Union(bounds, originsBounds);
				}
				else
				{
					united = bounds;
				}
				originsBounds = united;
			}

			if (mode != RouteMode.Vertical)
			{
				return originsBounds.Right;
			}
			return originsBounds.Bottom;
		}

		/// <summary>
		/// Returns null when there is no merge node; LayerItem checks for null before using the
		/// list.
		/// </summary>
		internal override List<LayoutEdge> GetIncomingLinks()
		{
			if (mergeNodes.Count > 0)
			{
				return mergeNodes[0].GetIncomingLinks();
			}
			return null;
		}

		internal override List<LayoutEdge> GetOutgoingLinks()
		{
			return headNode.GetOutgoingLinks();
		}

		internal override void AddChild(TreeBranch child)
		{
			branches.Add(child);
			base.AddChild(child);
		}

		/// <summary>
		/// Lists only the merge nodes' vertices; the head is not included.
		/// </summary>
		internal override List<LayoutVertex> GetNodes()
		{
			List<LayoutVertex> list = new List<LayoutVertex>();
			foreach (NodeItem mergeNode in mergeNodes)
			{
				list.Add(mergeNode.Node);
			}

			return list;
		}

		/// <summary>
		/// Refuses only when the other branch is a MergeItem whose head is one of this item's merge
		/// nodes. LayerItem uses this to decide whether to draw straight links between neighbours.
		/// </summary>
		internal override bool CanMergeWith(TreeBranch branch)
		{
			MergeItem mergeItem = branch as MergeItem;
			if (mergeItem != null)
			{
				if (mergeNodes.Contains(mergeItem.headNode))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Needs `currentLink` to be set first. The node is stored once, the current link is mapped
		/// to it, and the node is claimed as parent branch if it has none. A link that ends
		/// directly at the node becomes a LinkItem branch, added without base.AddChild.
		/// </summary>
		internal void AddMergeNode(NodeItem node)
		{
			if (!mergeNodes.Contains(node))
			{
				mergeNodes.Add(node);
			}

			linkMergeNodes[currentLink] = node;

			if(node.parentBranch == null)  
			{
				node.parentBranch = this;
			} 

			if (currentLink.Destination == node.Node)
			{
				branches.Add(new LinkItem(arranger, currentLink));
			}
		}

		/// <summary>
		/// True only for exactly two LinkItem branches and a single merge node.
		/// </summary>
		private bool HasOnlyLinkBranches()
		{
			if (branches.Count == 2)
			{
				if (branches[0] is LinkItem && branches[1] is LinkItem)
				{
					return mergeNodes.Count == 1;
				}
			}

			return false;
		}

		/// <summary>
		/// Requires exactly one merge node, exactly one non-link branch and one or two LinkItems;
		/// any other mix gives null.
		/// </summary>
		private BranchItems FindBranchItems()
		{
			if (mergeNodes.Count != 1)
			{
				return null;
			}

			int linkCount = 0;
			int otherCount = 0;

			foreach (TreeBranch branch in branches)
			{
				if (branch is LinkItem)
				{
					linkCount++;
				}
				else
				{
					otherCount++;
				}
			}

			if (otherCount != 1 || linkCount > 2 || linkCount < 1)
			{
				return null;
			}

			BranchItems items = new BranchItems();
			foreach (TreeBranch branch in branches)
			{
				if (branch is LinkItem)
				{
					if (items.FirstInflow == null)
					{
						items.FirstInflow = branch;
					}
					else
					{
						items.SecondInflow = branch;
					}
				}
				else
				{
					items.Hub = branch;
				}
			}

			return items;
		}

		/// <summary>
		/// Nearest edge across the flow of the two nodes: the smaller Left in Vertical mode,
		/// otherwise the smaller Top.
		/// </summary>
		private float MinNearEdge(NodeItem first, NodeItem second, RouteMode mode)
		{
			if (mode == RouteMode.Vertical)
			{
				return Math.Min(first.Node.Bounds.Left, second.Node.Bounds.Left);
			}

			return Math.Min(first.Node.Bounds.Top, second.Node.Bounds.Top);
		}

		/// <summary>
		/// Farthest edge across the flow of the two nodes: the larger Right in Vertical mode,
		/// otherwise the larger Bottom.
		/// </summary>
		private float MaxFarEdge(NodeItem first, NodeItem second, RouteMode mode)
		{
			if (mode == RouteMode.Vertical)
			{
				return Math.Max(first.Node.Bounds.Right, second.Node.Bounds.Right);
			}

			return Math.Max(first.Node.Bounds.Bottom, second.Node.Bounds.Bottom);
		}

		internal List<NodeItem> MergeNodes
		{
			get
			{
				return mergeNodes;
			}
		}
	}

	/// <summary>
	/// Stands for a link that runs straight from a head to a merge node. It reports zero breadth
	/// and places no node.
	/// </summary>
	internal class LinkItem : TreeBranch
	{
		internal LinkItem(TreeLayoutArranger arranger, LayoutEdge link) : base(arranger)
		{
			IncomingLink = link;
		}


		internal override float MeasureBreadth(float branchSpacing, float linkSpacing, RouteMode mode)
		{
			return 0;
		}

		/// <summary>
		/// Routes the link from the origin's left or top anchor out to the lane at `position`, then
		/// into the destination's matching anchor. It returns the origin's far edge, so it never
		/// pushes the parent's bottom past the origin.
		/// </summary>
		internal override float PlaceChildren(float position, float top, float layerSpacing, RouteMode mode)
		{
			PointF pnt0 = NodeAnchors.LeftOrTopAnchor(IncomingLink.Origin, mode);
			PointF pnt3 = NodeAnchors.LeftOrTopAnchor(IncomingLink.Destination, mode);

			if (mode == RouteMode.Vertical)
			{
				NodeAnchors.SetPoints(IncomingLink, new PointF[] { pnt0, 
					new PointF(position, pnt0.Y), new PointF(position, pnt3.Y), pnt3 });
			}
			else
			{
				NodeAnchors.SetPoints(IncomingLink, new PointF[] { pnt0, 
					new PointF(pnt0.X, position), new PointF(pnt3.X, position), pnt3 });
			}

			return NodeAnchors.NodeBottomOrRight(IncomingLink.Origin, mode);
		}

		/// <summary>
		/// Returns null for both directions, so callers skip link handling for this branch.
		/// </summary>
		internal override List<LayoutEdge> GetIncomingLinks()
		{
			return null;
		}

		internal override List<LayoutEdge> GetOutgoingLinks()
		{
			return null;
		}
	}
}
