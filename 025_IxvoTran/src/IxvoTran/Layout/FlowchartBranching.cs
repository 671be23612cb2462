using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a splitting of the link flow into multiple branches
	/// </summary>
	internal class FlowchartBranching : FlowchartBlock
	{
		private FlowchartNode rootNode;
		private List<FlowchartBlock> branches;
		private List<FlowchartNode> mergeNodes;

		private double branchPadding;
		private Dictionary<GraphLink, FlowchartNode> mergeMap;

		private CenteredBranchingDescriptor centeredBranching;

		internal FlowchartBranching(FlowchartLayout flowchartLayout, FlowchartNode rootNode)
			: base(flowchartLayout)
		{
			this.rootNode = rootNode;
			this.branches = new List<FlowchartBlock>();
			this.mergeMap = new Dictionary<GraphLink, FlowchartNode>();
			this.mergeNodes = new List<FlowchartNode>();
		}

		internal override double Measure(double branchPadding,
			double linkPadding, Orientation orientation)
		{
			this.branchPadding = branchPadding;

			this.rootNode.Measure(branchPadding, linkPadding, orientation);
			foreach (FlowchartNode node in this.mergeNodes)
			{
				node.Measure(branchPadding, linkPadding, orientation);
			}

			this.centeredBranching = CenterNonEmptyBranch();

			if (this.centeredBranching != null)
			{
				this.contentBreadth = this.centeredBranching.MiddleBlock.Measure(branchPadding, linkPadding,
					orientation);

				this.contentBreadth = Math.Max(this.contentBreadth, this.rootNode.ContentBreadth);
				this.contentBreadth = Math.Max(this.contentBreadth, this.mergeNodes[0].ContentBreadth);

				this.contentBreadth += 2 * branchPadding;
			}
			else if (TwoEmptyBranches())
			{
				this.contentBreadth = 2 * linkPadding +
					Math.Max(this.rootNode.ContentBreadth, this.mergeNodes[0].ContentBreadth);
			}
			else
			{
				this.contentBreadth = branchPadding * (this.branches.Count - 1);
				foreach (FlowchartBlock branch in this.branches)
				{
					this.contentBreadth += branch.Measure(branchPadding, linkPadding, orientation);
				}

				// measure root node 
				this.contentBreadth = Math.Max(this.contentBreadth, this.rootNode.ContentBreadth);
			}

			this.fullBreadth = this.contentBreadth;

			return this.fullBreadth;
		}

		private void ConnectNodeBorderCenters(GraphLink link, Orientation o)
		{
			Point origin = Tools.GetLFarCenter(link.Origin, o);
			Point dest = Tools.GetLNearCenter(link.Destination, o);
			Tools.SetLinkPoints(link, new Point[] { origin, dest });
		}

		internal override double Arrange(double b, double l, double offset, Orientation o)
		{
			// if we don't have incomming links arrange the root node.
			// this means that we are the only block from the layout
			if (!this.rootNode.Arranged)
				l = this.rootNode.Arrange(b, l, offset, o) + offset;

			double f = l;

			// arrange the branches, by sorting merging branches first
			List<FlowchartBlock> branches = SortBranches(this.branches);

			// we need to link all branch blocks with their merge nodes
			List<GraphLink> mergeLinks = null;
			// point of origin for backward links in layout from left to right:
			// here we set the X-coordinate and on each backlink we set the Y-coordinate
			List<GraphLink> backLinks;

			// len is the length of the free space(from 0, in branching direction) until the first obstacle(blocks or nodes)
			if (centeredBranching == null)
			{
				// Walks from the near edge of the branching's breadth, centered on b. Each block
				// is arranged at its own content center and then the walk skips past its full
				// breadth plus padding. For example, with b=100, a breadth of 60 and blocks of 20
				// and 20 with padding 20, the first center is 80 and the second is 120.
				double len = b - ContentBreadth / 2;
				foreach (FlowchartBlock block in branches)
				{
					len += block.ContentBreadth / 2;

					// f keeps the furthest length reached by any branch, so the merge node can be
					// placed below all of them.
					f = Math.Max(f, block.Arrange(len, l, offset, o));

					// FullBreadth can exceed ContentBreadth because of back links, so the step
					// uses the full breadth to leave room for them.
					len += block.FullBreadth - block.ContentBreadth / 2 + branchPadding;
				}
			}
			else
			{
				// A centered branching arranges only the middle block at the axis. The empty side
				// branches are routed by hand further down, using the contentBreadth edges.
				f = centeredBranching.MiddleBlock.Arrange(b, l, offset, o);
			}

			// if we have only one merge node, arrange it in the center
			// of the layout as a separate block in the flow chart
			if (mergeNodes.Count == 1)
			{
				// A single merge node sits on the branching axis, one offset past the furthest
				// branch.
				f = mergeNodes[0].Arrange(b, f + offset, offset, o);
			}
			else
			{
				// Merge nodes are arranged in topological order so that a merge that feeds another
				// one is placed first, and its bounds are then known when the later merge is
				// placed.
				this.mergeNodes.Sort(CompareTopologicalOrder);
				// we have multiple merge nodes
				// arrange them in a backward link
				// and calculate free space
				foreach (FlowchartNode merge in this.mergeNodes)
				{
					// find all merge links for this merge node
					List<GraphLink> links = flowchartLayout.GetDownLinks(merge.GetInLinks());

					// calculate the center along branching and non-branching axes
					double branchingAxis = CenterOfOriginNodes(links, o);

					// calulate the position across the length for the node to be arranged
					// the position should not interfer with any other node
					double lengthAxis = FarOfOriginNodes(links, o);

					// Each of several merge nodes is centered over the nodes that feed it and
					// placed one offset beyond the furthest of them.
					f = Math.Max(f, merge.Arrange(branchingAxis, lengthAxis + offset, offset, o));
				}
			}

			if (centeredBranching != null)
			{
				if (centeredBranching.RightBlock != null)
				{
					GraphLink rightLink = centeredBranching.RightBlock.IncomingLink;
					GraphNode org = rightLink.Origin;
					GraphNode dest = rightLink.Destination;

					Point org_loc = Tools.GetBFarCenter(org, o);
					Point dest_loc = Tools.GetBFarCenter(dest, o);

					// The right empty branch is routed along the far edge of the content breadth.
					// The left one below uses the near edge, and Measure added branchPadding on
					// each side to leave room for these lines.
					double branchAxisPosition = b + contentBreadth / 2;

					Point a;
					Point c;
					if (o == Orientation.Horizontal)
					{
						a = new Point(branchAxisPosition, org_loc.Y);
						c = new Point(branchAxisPosition, dest_loc.Y);
					}
					else
					{
						a = new Point(org_loc.X, branchAxisPosition);
						c = new Point(dest_loc.X, branchAxisPosition);
					}
					Tools.SetLinkPoints(rightLink, org_loc, a, c, dest_loc);
				}

				if (centeredBranching.LeftBlock != null)
				{
					GraphLink leftLink = centeredBranching.LeftBlock.IncomingLink;
					GraphNode org = leftLink.Origin;
					GraphNode dest = leftLink.Destination;

					Point org_loc = Tools.GetBNearCenter(org, o);
					Point dest_loc = Tools.GetBNearCenter(dest, o);

					double branchAxisPosition = b - contentBreadth / 2;

					Point a;
					Point c;
					if (o == Orientation.Horizontal)
					{
						a = new Point(branchAxisPosition, org_loc.Y);
						c = new Point(branchAxisPosition, dest_loc.Y);
					}
					else
					{
						a = new Point(org_loc.X, branchAxisPosition);
						c = new Point(dest_loc.X, branchAxisPosition);
					}
					Tools.SetLinkPoints(leftLink, org_loc, a, c, dest_loc);
				}
			}
			else
			// link the center axis
			if (branches.Count == 2)
			{
				GraphLink first = branches[0].IncomingLink;
				GraphLink second = branches[1].IncomingLink;

				GraphNode firstDest = first.Destination;
				GraphNode secondDest = second.Destination;

				Point firstDestPoint = Tools.GetLNearCenter(firstDest, o);
				Point secondDestPoint = Tools.GetLNearCenter(secondDest, o);

				// the root node is in the center
				// split the job in multiple steps
				GraphNode root = this.rootNode.Node;

				// FIRST

				// check if we are under the root node
				bool firstMerge = mergeNodes.Contains(flowchartLayout.GetFlowchartNode(first.Destination));

				// The first branch target lies entirely before the root's near edge, so the link
				// leaves the root's side and makes a single bend.
				if (Tools.GetB(firstDestPoint, o) < Tools.GetBNear(root, o))
				{
					// we are not under the root node, but we are left to it
					Point origin = Tools.GetBNearCenter(root, o);

					Point center = new Point();
					if (o == Orientation.Horizontal)
						center = new Point(firstDestPoint.X, origin.Y);
					else
						center = new Point(origin.X, firstDestPoint.Y);

					Tools.SetLinkPoints(first, origin, center, firstDestPoint);
				}
				else if (!firstMerge)
				{
					// we are free, do a line that must be under other lines 
					Point origin = Tools.GetLFarCenter(root, o);

					// The target overlaps the root across the breadth, so the link drops from the
					// root's far side and turns at halfway along the length.
					double y = (Tools.GetL(origin, o) + Tools.GetL(firstDestPoint, o)) / 2;
					if (o == Orientation.Horizontal)
					{
						Tools.SetLinkPoints(first,
							origin,
							new Point(origin.X, y),
							new Point(firstDestPoint.X, y),
							firstDestPoint);
					}
					else
					{
						Tools.SetLinkPoints(first,
							origin,
							new Point(y, origin.Y),
							new Point(y, firstDestPoint.Y),
							firstDestPoint);
					}
				}
				else if (firstMerge)
				{
					// we are under the root node, do the first line to the root node
					PointList points = Tools.GetLinkPoints(first);
					// The link was already routed by the branch, and only its start is moved onto
					// the root's near side. This edits the cached point list in place.
					points[0] = Tools.GetBNearCenter(root, o);
				}


				// SECOND

				bool secondMerge = mergeNodes.Contains(flowchartLayout.GetFlowchartNode(second.Destination));

				// This mirrors the first branch on the far side of the root.
				if (Tools.GetB(secondDestPoint, o) > Tools.GetBFar(root, o))
				{
					// we are not under the root node but right to it
					Point origin = Tools.GetBFarCenter(root, o);

					Point center = new Point();
					if (o == Orientation.Horizontal)
						center = new Point(secondDestPoint.X, origin.Y);
					else
						center = new Point(origin.X, secondDestPoint.Y);

					Tools.SetLinkPoints(second, origin, center, secondDestPoint);
				}
				else if (!secondMerge)
				{
					// we are free, do a line that must be under othe lines
					Point origin = Tools.GetLFarCenter(root, o);

					double y = (Tools.GetL(origin, o) + Tools.GetL(secondDestPoint, o)) / 2;
					if (o == Orientation.Horizontal)
					{
						Tools.SetLinkPoints(second,
							origin,
							new Point(origin.X, y),
							new Point(secondDestPoint.X, y),
							secondDestPoint);
					}
					else
					{
						Tools.SetLinkPoints(second,
							origin,
							new Point(y, origin.Y),
							new Point(y, secondDestPoint.Y),
							secondDestPoint);
					}
				}
				else if (secondMerge)
				{
					// we are under the blocks, do the first line to the block center
					PointList points = Tools.GetLinkPoints(second);
					points[0] = Tools.GetBFarCenter(root, o);
				}
			}
			else
			{
				// add break points to the links of the inner branches
				for (int i = 0; i < branches.Count; i++)
				{
					GraphLink branchLink = branches[i].IncomingLink;
					GraphNode pred = branchLink.Origin;
					GraphNode succ = branchLink.Destination;

					// Link starts are spread evenly across the predecessor's breadth. With 3
					// branches they fall at 1/4, 2/4 and 3/4 of that breadth.
					double center = (i + 1) * Tools.GetBreadth(pred, o) / (branches.Count + 1)
						+ Tools.GetBNear(pred, o);

					// split the backward links in top-down order
					// this cannot produce intersections between backward links
					int branchOrder = i < branches.Count / 2 ? i + 1 : branches.Count - i;
					double linkLength = Tools.GetLFar(pred, o) + branchOrder * offset / (branches.Count / 2 + 1);

					Point firstMergePoint = Tools.GetLNearCenter(succ, o);

					if (o == Orientation.Horizontal)
					{
						Tools.SetLinkPoints(branchLink,
							new Point(center, pred.Bounds.Bottom),
							new Point(center, linkLength),
							new Point(firstMergePoint.X, linkLength),
							firstMergePoint);
					}
					else
					{
						Tools.SetLinkPoints(branchLink,
							new Point(pred.Bounds.Right, center),
							new Point(linkLength, center),
							new Point(linkLength, firstMergePoint.Y),
							firstMergePoint);
					}
				}
			}

			if (centeredBranching != null)
			{
				ConnectNodeBorderCenters(centeredBranching.MiddleBlock.IncomingLink, o);
				// Links from the root straight into the merge node are skipped because the
				// empty-branch routing above already set them.
				foreach (GraphLink link in flowchartLayout.GetDownLinks(mergeNodes[0].GetInLinks()))
				{
					if (link.Origin != rootNode.Node)
					{
						ConnectNodeBorderCenters(link, o);
					}
				}
			}
			else
			{
				// approach depends on the merge node arrangement
				foreach (FlowchartNode merge in mergeNodes)
				{
					// find all merge links for this merge node
					mergeLinks = flowchartLayout.GetDownLinks(merge.GetInLinks());
					// order them by their origin x- or y-coordinate
					mergeLinks.Sort(new BOriginComparer(o));

					// check if we have exactly two merge links
					if (mergeLinks.Count == 2)
					{
						GraphLink firstMergeLink = mergeLinks[0];
						GraphLink secondMergeLink = mergeLinks[1];

						if (TwoEmptyBranches())
						{
							// we have 2 empty branches
							double nearestBranch = GetBNearest(this.rootNode, this.mergeNodes[0], o)
								- flowchartLayout.LinkPadding;
							double furthestBranch = GetBFurthest(this.rootNode, this.mergeNodes[0], o)
								+ flowchartLayout.LinkPadding;

							// link
							Point rootNodePreviewLinkPoint = Tools.GetBNearCenter(this.rootNode.Node, o);
							Point rootNodeNextLinkPoint = Tools.GetBFarCenter(this.rootNode.Node, o);
							Point mergeNodePreviewLinkPoint = Tools.GetBNearCenter(this.mergeNodes[0].Node, o);
							Point mergeNodeNextLinkPoint = Tools.GetBFarCenter(this.mergeNodes[0].Node, o);

							if (o == Orientation.Horizontal)
							{
								Tools.SetLinkPoints(firstMergeLink,
									rootNodePreviewLinkPoint,
									new Point(nearestBranch, rootNodePreviewLinkPoint.Y),
									new Point(nearestBranch, mergeNodePreviewLinkPoint.Y),
									mergeNodePreviewLinkPoint);
								Tools.SetLinkPoints(secondMergeLink,
									rootNodeNextLinkPoint,
									new Point(furthestBranch, rootNodeNextLinkPoint.Y),
									new Point(furthestBranch, mergeNodeNextLinkPoint.Y),
									mergeNodeNextLinkPoint);
							}
							else
							{
								Tools.SetLinkPoints(firstMergeLink,
									rootNodePreviewLinkPoint,
									new Point(rootNodePreviewLinkPoint.X, nearestBranch),
									new Point(mergeNodePreviewLinkPoint.X, nearestBranch),
									mergeNodePreviewLinkPoint);
								Tools.SetLinkPoints(secondMergeLink,
									rootNodeNextLinkPoint,
									new Point(rootNodeNextLinkPoint.X, furthestBranch),
									new Point(mergeNodeNextLinkPoint.X, furthestBranch),
									mergeNodeNextLinkPoint);
							}
						}
						else
						{
							GraphNode firstOrigin = firstMergeLink.Origin;
							GraphNode secondOrigin = secondMergeLink.Origin;

							Point firstOriginPoint = Tools.GetLFarCenter(firstOrigin, o);
							Point secondOriginPoint = Tools.GetLFarCenter(secondOrigin, o);

							// the root node is not merging
							GraphNode root = this.rootNode.Node;

							// FIRST:							
							if (Tools.GetB(firstOriginPoint, o) < Tools.GetBNear(merge.Node, o))
							{
								// we are not under the merge node, but we are left to it
								Point destination = Tools.GetBNearCenter(merge.Node, o);
								Point center = new Point();
								if (o == Orientation.Horizontal)
									center = new Point(firstOriginPoint.X, destination.Y);
								else
									center = new Point(destination.X, firstOriginPoint.Y);

								Tools.SetLinkPoints(firstMergeLink, firstOriginPoint, center, destination);
							}
							else if (firstMergeLink.Origin == root)
							{
								// we are under the merge node, do the second line to the block center
								Point destination = Tools.GetBNearCenter(merge.Node, o);
								PointList points = Tools.GetLinkPoints(firstMergeLink);
								// The last segment of a link already routed from the root is bent
								// onto the merge node's near side. It needs at least two points,
								// which the earlier branch routing provides.
								Point endPoint = points[points.Count - 2];

								if (o == Orientation.Horizontal)
									endPoint.Y = destination.Y;
								else
									endPoint.X = destination.X;

								points[points.Count - 2] = endPoint;
								points[points.Count - 1] = destination;
							}
							else if (firstMergeLink.Origin != root)
							{
								Point firstDestinationPoint = Tools.GetLNearCenter(merge.Node, o);

								// we are free, do a line that must be under other lines 
								double endY = 0;
								if (o == Orientation.Horizontal)
									endY = (firstDestinationPoint.Y + firstOriginPoint.Y) / 2;
								else
									endY = (firstDestinationPoint.X + firstOriginPoint.X) / 2;

								if (o == Orientation.Horizontal)
								{
									Tools.SetLinkPoints(firstMergeLink,
										firstOriginPoint,
										new Point(firstOriginPoint.X, endY),
										new Point(firstDestinationPoint.X, endY),
										firstDestinationPoint);
								}
								else
								{
									Tools.SetLinkPoints(firstMergeLink,
										firstOriginPoint,
										new Point(endY, firstOriginPoint.Y),
										new Point(endY, firstDestinationPoint.Y),
										firstDestinationPoint);
								}
							}

							// SECOND:

							if (Tools.GetB(secondOriginPoint, o) > Tools.GetBFar(merge.Node, o))
							{
								// we are not under the merge node, but we are right to it
								Point destination = Tools.GetBFarCenter(merge.Node, o);
								Point center = new Point();
								if (o == Orientation.Horizontal)
									center = new Point(secondOriginPoint.X, destination.Y);
								else
									center = new Point(destination.X, secondOriginPoint.Y);

								Tools.SetLinkPoints(secondMergeLink, secondOriginPoint, center, destination);
							}
							else if (secondMergeLink.Origin == root)
							{
								// we are under the merge node, do the second line to the block center
								PointList points = Tools.GetLinkPoints(secondMergeLink);
								Point endPoint = points[points.Count - 2];

								// The end is attached to whichever side of the merge node the
								// previous bend lies on.
								Point destination = Tools.GetB(endPoint, o) < Tools.GetBNear(merge.Node, o) ?
									Tools.GetBNearCenter(merge.Node, o) :
									Tools.GetBFarCenter(merge.Node, o);

								if (o == Orientation.Horizontal)
									endPoint.Y = destination.Y;
								else
									endPoint.X = destination.X;

								points[points.Count - 2] = endPoint;
								points[points.Count - 1] = destination;
							}
							else if (secondMergeLink.Origin != root)
							{
								Point secondDestinationPoint = Tools.GetLNearCenter(merge.Node, o);

								// we are free, do a line that must be under othe lines
								double endY = 0;
								if (o == Orientation.Horizontal)
									endY = (secondDestinationPoint.Y + secondOriginPoint.Y) / 2;
								else
									endY = (secondDestinationPoint.X + secondOriginPoint.X) / 2;

								if (o == Orientation.Horizontal)
								{
									Tools.SetLinkPoints(secondMergeLink,
										secondOriginPoint,
										new Point(secondOriginPoint.X, endY),
										new Point(secondDestinationPoint.X, endY),
										secondDestinationPoint);
								}
								else
								{
									Tools.SetLinkPoints(secondMergeLink,
										secondOriginPoint,
										new Point(endY, secondOriginPoint.Y),
										new Point(endY, secondDestinationPoint.Y),
										secondDestinationPoint);
								}
							}
						}
					}
					else
					{
						// standard merge
						for (int i = 0; i < mergeLinks.Count; i++)
						{
							GraphLink mergeLink = mergeLinks[i];
							// mayby branch
							GraphNode origin = mergeLink.Origin;
							// surely a merge node
							GraphNode destination = mergeLink.Destination;

							// Merge links end at evenly spaced points across the merge node's
							// breadth.
							double branchSpecific = (i + 1) * Tools.GetBreadth(destination, o) /
								(mergeLinks.Count + 1) +
								Tools.GetBNear(destination, o);
							// These links bend before the merge node using the same symmetric
							// ordering as the branch links. Their depth is subtracted because they
							// approach from the near side.
							int mergeIndex = i < mergeLinks.Count / 2 ? i + 1 : mergeLinks.Count - i;
							double mergeSpecific = Tools.GetLNear(destination, o) -
								mergeIndex * offset / (mergeLinks.Count / 2 + 1);

							Point origPointSpecific = Tools.GetLFarCenter(origin, o);

							if (o == Orientation.Horizontal)
							{
								Tools.SetLinkPoints(mergeLink,
									origPointSpecific,
									new Point(origPointSpecific.X, mergeSpecific),
									new Point(branchSpecific, mergeSpecific),
									new Point(branchSpecific, destination.Bounds.Top));
							}
							else
							{
								Tools.SetLinkPoints(mergeLink,
									origPointSpecific,
									new Point(mergeSpecific, origPointSpecific.Y),
									new Point(mergeSpecific, branchSpecific),
									new Point(destination.Bounds.Left, branchSpecific));
							}
						}
					}
				}
			}

			// all backward links in the layout
			backLinks = GetBackLinks(this.rootNode.GetInLinks());

			// sort one last time
			backLinks.Sort(new LOriginComparer(o));

			for (int i = 0; i < backLinks.Count; i++)
			{
				GraphLink link = backLinks[i];
				Rect org_rect = link.Origin.Bounds;
				Rect dest_rect = link.Destination.Bounds;
				double orgCenterX = Tools.GetBCenter(link.Origin, o);
				double orgCenterY = Tools.GetLCenter(link.Origin, o);
				double destCenterY = Tools.GetLCenter(link.Destination, o);

				// horizontal line half-way below branch blocks
				double middleLine = b - ContentBreadth / 2 + FullBreadth +
					(rootNode.LoopDepth - 1 + i) * flowchartLayout.LinkPadding;

				if (o == Orientation.Horizontal)
				{
					// The back link leaves the origin's far side, goes half an offset out, runs
					// along the lane, and enters the destination from its far breadth side.
					Tools.SetLinkPoints(link,
						new Point(orgCenterX, org_rect.Bottom),
						new Point(orgCenterX, org_rect.Bottom + offset / 2),
						new Point(middleLine, org_rect.Bottom + offset / 2),
						new Point(middleLine, destCenterY),
						new Point(dest_rect.Right, destCenterY));
				}
				else
				{
					Tools.SetLinkPoints(link,
						new Point(org_rect.Right, orgCenterX),
						new Point(org_rect.Right + offset / 2, orgCenterX),
						new Point(org_rect.Right + offset / 2, middleLine),
						new Point(destCenterY, middleLine),
						new Point(destCenterY, dest_rect.Bottom));
				}
			}

			// Returns the furthest length reached, which is where the next block may start.
			return f;
		}

		/// <summary>
		/// Merging branches come first, grouped by their merge node, and then the branches that do
		/// not merge, each group in its original order. Group order follows the dictionary's
		/// enumeration.
		/// </summary>
		private List<FlowchartBlock> SortBranches(List<FlowchartBlock> branches)
		{
			Dictionary<FlowchartNode, List<FlowchartBlock>> mergingBranches =
				new Dictionary<FlowchartNode, List<FlowchartBlock>>();

			foreach (FlowchartBlock bl_i in branches)
			{
				if (mergeMap.ContainsKey(bl_i.IncomingLink))
				{
					FlowchartNode merge = mergeMap[bl_i.IncomingLink];
					if (!mergingBranches.ContainsKey(merge))
					{
						mergingBranches[merge] = new List<FlowchartBlock>();
					}

					mergingBranches[merge].Add(bl_i);
				}
			}

			List<FlowchartBlock> result = new List<FlowchartBlock>();
			foreach (var pair in mergingBranches)
			{
				result.AddRange(pair.Value);
			}

			foreach (FlowchartBlock bl_i in branches)
			{
				if (!mergeMap.ContainsKey(bl_i.IncomingLink))
				{
					result.Add(bl_i);
				}
			}

			return result;
		}

		internal int CompareTopologicalOrder(FlowchartNode n1, FlowchartNode n2)
		{
			Dictionary<GraphNode, int> mp = this.flowchartLayout.TopologicalOrder;
			// Nodes missing from the topological order compare as equal, so their relative order
			// after List.Sort is unspecified.
			if (mp.ContainsKey(n1.Node) && mp.ContainsKey(n2.Node))
			{
				int order1 = mp[n1.Node];
				int order2 = mp[n2.Node];

				if (order1 < order2)
					return -1;
				if (order1 > order2)
					return 1;
			}

			return 0;
		}

		private double CenterOfOriginNodes(List<GraphLink> links, Orientation o)
		{
			// calculate the center along branching and non-branching axes

			Rect bound = Rect.Empty;
			foreach (GraphLink link in links)
			{
				Rect origin_rect = link.Origin.Bounds;
				if (bound.IsEmpty)
					bound = origin_rect;
				else
					bound = Rect.Union(origin_rect, bound);
			}

			if (o == Orientation.Horizontal)
				return bound.X + bound.Width / 2;
			return bound.Y + bound.Height / 2;
		}

		private double FarOfOriginNodes(List<GraphLink> links, Orientation orientataion)
		{
			// calulate the position across the length for the node to be arranged
			// the position should not interfer with any other node
			// for this we need to know the absolute maximum position
			// of the origin node bounds

			Rect bound = Rect.Empty;
			foreach (GraphLink link in links)
			{
				Rect origin_rect = link.Origin.Bounds;
				if (bound.IsEmpty)
					bound = origin_rect;
				else
					bound = Rect.Union(origin_rect, bound);
			}

			if (orientataion == Orientation.Horizontal)
				return bound.Bottom;
			return bound.Right;
		}

		internal override List<GraphLink> GetOutLinks()
		{
			if (mergeNodes.Count > 0)
				return mergeNodes[0].GetOutLinks();
			return null;
		}

		internal override List<GraphLink> GetInLinks()
		{
			return this.rootNode.GetInLinks();
		}

		internal override void Add(FlowchartBlock block)
		{
			this.branches.Add(block);
			base.Add(block);
		}

		internal override List<GraphNode> NextNodes()
		{
			var nodes = new List<GraphNode>();
			foreach (FlowchartNode fcNode in mergeNodes)
			{
				nodes.Add(fcNode.Node);
			}
			return nodes;
		}

		internal override bool Disjoint(FlowchartBlock block)
		{
			if (block is FlowchartBranching)
			{
				FlowchartBranching other = block as FlowchartBranching;
				if (this.mergeNodes.Contains(other.rootNode))
				{
					return false;
				}
			}

			return true;
		}

		internal void RegisterMerge(FlowchartNode mergeNode)
		{
			if (!this.mergeNodes.Contains(mergeNode))
			{
				this.mergeNodes.Add(mergeNode);
			}

			// currentLink is the link being followed when the merge is found. Several links may
			// map to the same merge node.
			this.mergeMap[this.currentLink] = mergeNode;

			if (mergeNode.parentBlock == null)
				mergeNode.parentBlock = this;

			// A link that goes straight from the root to the merge node has no block of its own,
			// so an EmptyBranch stands in to route it.
			if (currentLink.Destination == mergeNode.Node)
				branches.Add(new EmptyBranch(flowchartLayout, currentLink));
		}

		private bool TwoEmptyBranches()
		{
			// Only a single shared merge node counts here. Measure and Arrange then index
			// mergeNodes[0].
			return
				this.branches.Count == 2 &&
				this.branches[0] is EmptyBranch && this.branches[1] is EmptyBranch &&
				this.mergeNodes.Count == 1;
		}

		private CenteredBranchingDescriptor CenterNonEmptyBranch()
		{
			if (this.mergeNodes.Count != 1)
				return null;

			int emptyBranchesCount = 0;
			int nonEmptyBranchesCount = 0;
			foreach (FlowchartBlock block in this.branches)
			{
				if (block is EmptyBranch)
				{
					emptyBranchesCount++;
				}
				else
				{
					nonEmptyBranchesCount++;
				}
			}

			// Centering applies only to exactly one real branch with one or two empty siblings.
			if (nonEmptyBranchesCount != 1
				|| emptyBranchesCount > 2
				|| emptyBranchesCount < 1)
			{
				return null;
			}

			CenteredBranchingDescriptor resilt = new CenteredBranchingDescriptor();
			foreach (FlowchartBlock block in this.branches)
			{
				if (block is EmptyBranch)
				{
					// The first empty branch goes right, which is the far side, and a second one
					// goes left.
					if (resilt.RightBlock == null)
						resilt.RightBlock = block;
					else
						resilt.LeftBlock = block;
				}
				else
				{
					resilt.MiddleBlock = block;
				}
			}

			return resilt;
		}

		/// <summary>
		/// Nearest breadth edge of the two nodes, where Horizontal means X and otherwise Y.
		/// </summary>
		private double GetBNearest(FlowchartNode node1, FlowchartNode node2, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return Math.Min(node1.Node.Bounds.Left, node2.Node.Bounds.Left);
			else
				return Math.Min(node1.Node.Bounds.Top, node2.Node.Bounds.Top);
		}

		private double GetBFurthest(FlowchartNode node1, FlowchartNode node2, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return Math.Max(node1.Node.Bounds.Right, node2.Node.Bounds.Right);
			else
				return Math.Max(node1.Node.Bounds.Bottom, node2.Node.Bounds.Bottom);
		}

		internal List<FlowchartNode> MergeNodes
		{
			get { return mergeNodes; }
		}
	}
}
