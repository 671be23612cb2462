#if AVALONIA || UWP
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a branching in the layout algorithm.
	/// </summary>
	internal class FlowchartBranching : FlowchartBlock
	{
		private FlowchartNode parentNode;
		private List<FlowchartBlock> branches;
		private List<FlowchartNode> loopNodes;
		private double hSpace;
		private Dictionary<GraphLink, FlowchartNode> linkLoopNodes;
		private CenteredBranchingDescriptor centered;

		internal FlowchartBranching(FlowchartLayout layout, FlowchartNode node)
			: base(layout)
		{
			parentNode = node;
			branches = new List<FlowchartBlock>();
			linkLoopNodes = new Dictionary<GraphLink, FlowchartNode>();
			loopNodes = new List<FlowchartNode>();
		}

		internal override double Arrange(double hSpace, double vSpace, Orientation o)
		{
			this.hSpace = hSpace;

			// measurements
			double parentWidth = parentNode.Arrange(hSpace, vSpace, o);

			foreach (FlowchartNode block in loopNodes)
				block.Arrange(hSpace, vSpace, o);

			centered = GetCenteredBranching();
			if (centered != null)
			{
				width = centered.loopNodeLink.Arrange(hSpace, vSpace, o);

				width = Math.Max(width, parentNode.Width);
				width = Math.Max(width, loopNodes[0].Width);
				width += 2 * hSpace;
			}
			else if (IsLoop())
			{
				width = 2 * vSpace + Math.Max(parentNode.Width, loopNodes[0].Width);
			}
			else
			{
				width = hSpace * (branches.Count - 1);

				foreach (FlowchartBlock block in branches)
					width += block.Arrange(hSpace, vSpace, o);

				width = Math.Max(width, parentNode.Width);
			}
			measuredWidth = width;

			return measuredWidth;
		}

		private void SetLinkHonorDirection(GraphLink link, Orientation o)
		{
			Point source = Tools.GetExitPoint(link.Origin, o);
			Point target = Tools.GetEntryPoint(link.Destination, o);
			Tools.SetLinkPoints(link, source, target);
		}

		internal override double Position(double branchCenter, double branchTopLeft, double vSpace, Orientation o)
		{
			// position parent
			if (!parentNode.Positioned)
				branchTopLeft = parentNode.Position(branchCenter, branchTopLeft, vSpace, o) + vSpace;
			double result = branchTopLeft;

			// position branches
			List<FlowchartBlock> comms = OrderCommunities(branches);
			double childsBranchTopLeft;
			if (centered == null)
			{
				childsBranchTopLeft = branchCenter - Width / 2;
				foreach (FlowchartBlock comm in comms)
				{
					childsBranchTopLeft += comm.Width / 2;
					result = Math.Max(result, comm.Position(childsBranchTopLeft, branchTopLeft, vSpace, o));
					childsBranchTopLeft += comm.Width - comm.Width / 2 + hSpace;
				}
			}
			else
			{
				result = centered.loopNodeLink.Position(branchCenter, branchTopLeft, vSpace, o);
			}

			// position each loop node
			if (loopNodes.Count == 1)
				result = loopNodes[0].Position(branchCenter, result + vSpace, vSpace, o);
			else
			{
				loopNodes.Sort(CompareLoopNodes);
				foreach (FlowchartNode block in loopNodes)
				{
					List<GraphLink> blockInLinks = layout.GetInLinks(block.ComputeNoCyclesLinks());
					double blockMinpos = FindMin(blockInLinks, o);
					double blockMaxpos = FindMax(blockInLinks, o);

					result = Math.Max(result, block.Position(
						blockMinpos, blockMaxpos + vSpace, vSpace, o));
				}
			}

			// config links from this node
			if (centered != null)
			{
				if (centered.falseBranch != null)
				{
					GraphLink link = centered.falseBranch.Link;
					GraphNode lSource = link.Origin;
					GraphNode lDest = link.Destination;

					Point sourcePoint = Tools.GetRightPoint(lSource, o);
					Point targetPoint = Tools.GetRightPoint(lDest, o);

					double xright = branchCenter + width / 2;

					Point p1;
					Point p2;
					if (o == Orientation.Vertical)
					{
						p1 = new Point(xright, sourcePoint.Y);
						p2 = new Point(xright, targetPoint.Y);
					}
					else
					{
						p1 = new Point(sourcePoint.X, xright);
						p2 = new Point(targetPoint.X, xright);
					}

					Tools.SetLinkPoints(link, sourcePoint, p1, p2, targetPoint);
				}

				if (centered.trueBranch != null)
				{
					// config link TBranch->
					GraphLink link = centered.trueBranch.Link;
					GraphNode lSource = link.Origin;
					GraphNode lDest = link.Destination;

					Point sourcePoint = Tools.GetLeftPoint(lSource, o);
					Point targetPoint = Tools.GetLeftPoint(lDest, o);

					double xleft = branchCenter - width / 2;

					Point p1;
					Point p2;
					if (o == Orientation.Vertical)
					{
						p1 = new Point(xleft, sourcePoint.Y);
						p2 = new Point(xleft, targetPoint.Y);
					}
					else
					{
						p1 = new Point(sourcePoint.X, xleft);
						p2 = new Point(targetPoint.X, xleft);
					}

					Tools.SetLinkPoints(link, sourcePoint, p1, p2, targetPoint);
				}
			}
			else
			{
				// Case 2
				if (comms.Count == 2)
				{
					GraphLink comm0Link = comms[0].Link;
					GraphLink comm1Link = comms[1].Link;

					GraphNode comm0Block = comm0Link.Destination;
					GraphNode comm1Block = comm1Link.Destination;

					Point comm0Point = Tools.GetEntryPoint(comm0Block, o);
					Point comm1Point = Tools.GetEntryPoint(comm1Block, o);

					GraphNode parentBlock = parentNode.Node;

					bool loopsBack = loopNodes.Contains(layout.GetBlock(comm0Link.Destination));

					if (Tools.GetMin(comm0Point, o) < Tools.GetMin(parentBlock, o))
					{
						Point exitPar = Tools.GetLeftPoint(parentBlock, o);

						Point mid;
						if (o == Orientation.Vertical)
							mid = new Point(comm0Point.X, exitPar.Y);
						else
							mid = new Point(exitPar.X, comm0Point.Y);

						Tools.SetLinkPoints(comm0Link, exitPar, mid, comm0Point);
					}
					else if (!loopsBack)
					{
						Point commExit = Tools.GetExitPoint(parentBlock, o);
						double order = (Tools.GetMax(commExit, o) + Tools.GetMax(comm0Point, o)) / 2;

						if (o == Orientation.Vertical)
							Tools.SetLinkPoints(comm0Link, commExit,
								new Point(commExit.X, order), new Point(comm0Point.X, order), comm0Point);
						else
							Tools.SetLinkPoints(comm0Link, commExit,
								new Point(order, commExit.Y), new Point(order, comm0Point.Y), comm0Point);
					}
					else if (loopsBack)
						Tools.GetPoints(comm0Link)[0] = Tools.GetLeftPoint(parentBlock, o);

					bool comm1LoopsBack = loopNodes.Contains(layout.GetBlock(comm1Link.Destination));

					if (Tools.GetMin(comm1Point, o) > Tools.GetMax(parentBlock, o))
					{
						Point exitPar = Tools.GetRightPoint(parentBlock, o);

						Point mid;
						if (o == Orientation.Vertical)
							mid = new Point(comm1Point.X, exitPar.Y);
						else
							mid = new Point(exitPar.X, comm1Point.Y);

						Tools.SetLinkPoints(comm1Link, exitPar, mid, comm1Point);
					}
					else if (!comm1LoopsBack)
					{
						Point commExit = Tools.GetExitPoint(parentBlock, o);
						double order = (Tools.GetMax(commExit, o) + Tools.GetMax(comm1Point, o)) / 2;

						if (o == Orientation.Vertical)
							Tools.SetLinkPoints(comm1Link, commExit,
								new Point(commExit.X, order), new Point(comm1Point.X, order), comm1Point);
						else
							Tools.SetLinkPoints(comm1Link, commExit,
								new Point(order, commExit.Y), new Point(order, comm1Point.Y), comm1Point);
					}
					else if (comm1LoopsBack)
						Tools.GetPoints(comm1Link)[0] = Tools.GetRightPoint(parentBlock, o);
				}
				else
				{
					// Case 3
					for (int i = 0; i < comms.Count; i++)
					{
						GraphLink link = comms[i].Link;
						GraphNode commSource = link.Origin;
						GraphNode commDest = link.Destination;

						double min = ((i + 1) * Tools.GetSize(commSource, o)) / (comms.Count + 1)
							+ Tools.GetMin(commSource, o);
						int left = i < comms.Count / 2 ?
							i + 1 : comms.Count - i;
						double max = Tools.GetBottom(commSource, o)
							+ left * vSpace / (comms.Count / 2 + 1);
						Point entry = Tools.GetEntryPoint(commDest, o);
						if (o == Orientation.Vertical)
							Tools.SetLinkPoints(link,
								new Point(min, commSource.Rect.Bottom), new Point(min, max),
								new Point(entry.X, max), entry);
						else
							Tools.SetLinkPoints(link,
								new Point(commSource.Rect.Right, min), new Point(max, min),
								new Point(max, entry.Y), entry);
					}
				}
			}

			// loop nodes
			if (centered != null)
			{
				SetLinkHonorDirection(centered.loopNodeLink.Link, o);

				List<GraphLink> loopNodeLinks = layout.GetInLinks(loopNodes[0].ComputeNoCyclesLinks());

				foreach (GraphLink link in loopNodeLinks)
				{
					if (link.Origin != parentNode.Node)
						SetLinkHonorDirection(link, o);
				}
			}
			else
			{
				foreach (FlowchartNode loopNode in loopNodes)
				{
					List<GraphLink> links = layout.GetInLinks(loopNode.ComputeNoCyclesLinks());
					links.Sort(new BOriginComparer(o));

					if (links.Count == 2)
					{
						GraphLink exit = links[0];
						GraphLink enter = links[1];
						if (IsLoop())
						{
							double leftColumn = GetMin(parentNode, loopNodes[0], o) - layout.ColumnExitsOffset;
							double rightColumn = GetMax(parentNode, loopNodes[0], o) + layout.ColumnExitsOffset;

							Point linkSource = Tools.GetLeftPoint(parentNode.Node, o);
							Point linkTarget = Tools.GetRightPoint(parentNode.Node, o);
							Point childSource = Tools.GetLeftPoint(loopNodes[0].Node, o);
							Point childTarget = Tools.GetRightPoint(loopNodes[0].Node, o);

							if (o == Orientation.Vertical)
							{
								Tools.SetLinkPoints(exit, linkSource,
									new Point(leftColumn, linkSource.Y),
									new Point(leftColumn, childSource.Y),
									childSource);

								Tools.SetLinkPoints(enter, linkTarget,
									new Point(rightColumn, linkTarget.Y),
									new Point(rightColumn, childTarget.Y),
									childTarget);
							}
							else
							{
								Tools.SetLinkPoints(exit, linkSource,
									new Point(linkSource.X, leftColumn),
									new Point(childSource.X, leftColumn),
									childSource);

								Tools.SetLinkPoints(enter, linkTarget,
									new Point(linkTarget.X, rightColumn),
									new Point(childTarget.X, rightColumn),
									childTarget);
							}
						}
						else
						{
							GraphNode exitNode = exit.Origin;
							GraphNode enterNode = enter.Origin;

							Point exitExit = Tools.GetExitPoint(exitNode, o);
							Point enterExit = Tools.GetExitPoint(enterNode, o);

							GraphNode parentBlock = parentNode.Node;

							if (Tools.GetMin(exitExit, o) < Tools.GetMin(loopNode.Node, o))
							{
								Point loopNodeEntry = Tools.GetLeftPoint(loopNode.Node, o);

								Point mid;
								if (o == Orientation.Vertical)
									mid = new Point(exitExit.X, loopNodeEntry.Y);
								else
									mid = new Point(loopNodeEntry.X, exitExit.Y);

								Tools.SetLinkPoints(exit, exitExit, mid, loopNodeEntry);
							}
							else if (exit.Origin == parentBlock)
							{
								Point loopNodeEntry = Tools.GetLeftPoint(loopNode.Node, o);

								List<Point> exitPoints = Tools.GetPoints(exit);
								Point exitLink = exitPoints[exitPoints.Count - 2];
								if (o == Orientation.Vertical)
									exitLink.Y = loopNodeEntry.Y;
								else
									exitLink.X = loopNodeEntry.X;
								exitPoints[exitPoints.Count - 2] = exitLink;
								exitPoints[exitPoints.Count - 1] = loopNodeEntry;
							}
							else if (exit.Origin != parentBlock)
							{
								Point loopNodeEntry = Tools.GetEntryPoint(loopNode.Node, o);
								double order = 0;

								if (o == Orientation.Vertical)
									order = (loopNodeEntry.Y + exitExit.Y) / 2;
								else
									order = (loopNodeEntry.X + exitExit.X) / 2;

								if (o == Orientation.Vertical)
									Tools.SetLinkPoints(exit, exitExit,
										new Point(exitExit.X, order), new Point(loopNodeEntry.X, order),
										loopNodeEntry);
								else
									Tools.SetLinkPoints(exit, exitExit,
										new Point(order, exitExit.Y), new Point(order, loopNodeEntry.Y),
										loopNodeEntry);
							}

							if (Tools.GetMin(enterExit, o) > Tools.GetMax(loopNode.Node, o))
							{
								Point loopNodeExit = Tools.GetRightPoint(loopNode.Node, o);

								Point mid;
								if (o == Orientation.Vertical)
									mid = new Point(enterExit.X, loopNodeExit.Y);
								else
									mid = new Point(loopNodeExit.X, enterExit.Y);

								Tools.SetLinkPoints(enter, enterExit, mid, loopNodeExit);
							}
							else if (enter.Origin == parentBlock)
							{
								List<Point> enterPoints = Tools.GetPoints(enter);
								Point enterLink = enterPoints[enterPoints.Count - 2];
								Point loopNodeEntry = Tools.GetMin(enterLink, o) < Tools.GetMin(loopNode.Node, o)
									? Tools.GetLeftPoint(loopNode.Node, o) : Tools.GetRightPoint(loopNode.Node, o);

								if (o == Orientation.Vertical)
									enterLink.Y = loopNodeEntry.Y;
								else
									enterLink.X = loopNodeEntry.X;
								enterPoints[enterPoints.Count - 2] = enterLink;
								enterPoints[enterPoints.Count - 1] = loopNodeEntry;
							}
							else if (enter.Origin != parentBlock)
							{
								Point loopNodeExit = Tools.GetEntryPoint(loopNode.Node, o);
								double order = 0;

								if (o == Orientation.Vertical)
									order = (loopNodeExit.Y + enterExit.Y) / 2;
								else
									order = (loopNodeExit.X + enterExit.X) / 2;

								if (o == Orientation.Vertical)
									Tools.SetLinkPoints(enter, enterExit,
										new Point(enterExit.X, order), new Point(loopNodeExit.X, order),
										loopNodeExit);
								else
									Tools.SetLinkPoints(enter, enterExit,
										new Point(order, enterExit.Y), new Point(order, loopNodeExit.Y),
										loopNodeExit);
							}
						}
					}
					else
					{
						// Case 3
						for (int i = 0; i < links.Count; i++)
						{
							GraphLink link = links[i];
							GraphNode linkSource = link.Origin;
							GraphNode linkDest = link.Destination;

							double min = ((i + 1) * Tools.GetSize(linkDest, o)) / (links.Count + 1)
								+ Tools.GetMin(linkDest, o);
							int left = i < links.Count / 2 ?
								i + 1 : links.Count - i;
							double max = Tools.GetTop(linkDest, o)
								- left * vSpace / (links.Count / 2 + 1);
							Point exit = Tools.GetExitPoint(linkSource, o);
							if (o == Orientation.Vertical)
								Tools.SetLinkPoints(link, exit,
									new Point(exit.X, max), new Point(min, max),
									new Point(min, linkDest.Rect.Top));
							else
								Tools.SetLinkPoints(link, exit,
									new Point(max, exit.Y), new Point(max, min),
									new Point(linkDest.Rect.Left, min));
						}
					}
				}
			}

			// exit links
			List<GraphLink> exitLinks = OrderByTarget(parentNode.ComputeNoCyclesLinks());
			exitLinks.Sort(new FlowchartBlock.LOriginComparer(o));
			for (int i = 0; i < exitLinks.Count; i++)
			{
				GraphLink link = exitLinks[i];
				Rect sourceRect = link.Origin.Rect;
				Rect targetRect = link.Destination.Rect;
				double exitMid = Tools.GetExit(link.Origin, o);
				double sourceMid = Tools.GetEntry(link.Origin, o);
				double targetMid = Tools.GetEntry(link.Destination, o);

				double masterOrder = branchCenter - Width / 2 + Height + (parentNode.Level - 1 + i) *
					layout.ColumnExitsOffset;
				if (o == Orientation.Vertical)
				{
					Tools.SetLinkPoints(link, new Point(exitMid, sourceRect.Bottom),
						new Point(exitMid, sourceRect.Bottom + vSpace / 2),
						new Point(masterOrder, sourceRect.Bottom + vSpace / 2),
						new Point(masterOrder, targetMid),
						new Point(targetRect.Right, targetMid));
				}
				else
				{
					Tools.SetLinkPoints(link, new Point(sourceRect.Right, exitMid),
						new Point(sourceRect.Right + vSpace / 2, exitMid),
						new Point(sourceRect.Right + vSpace / 2, masterOrder),
						new Point(targetMid, masterOrder),
						new Point(targetMid, targetRect.Bottom));
				}
			}

			return result;
		}

		private List<FlowchartBlock> OrderCommunities(List<FlowchartBlock> communities)
		{
			Dictionary<FlowchartNode, List<FlowchartBlock>> ordered = new Dictionary<FlowchartNode, List<FlowchartBlock>>();

			foreach (FlowchartBlock blockPair in communities)
			{
				if (!linkLoopNodes.ContainsKey(blockPair.Link))
					continue;

				FlowchartNode loopNode = linkLoopNodes[blockPair.Link];
				if (!ordered.ContainsKey(loopNode))
					ordered[loopNode] = new List<FlowchartBlock>();

				ordered[loopNode].Add(blockPair);
			}

			List<FlowchartBlock> result = new List<FlowchartBlock>();
			foreach (KeyValuePair<FlowchartNode, List<FlowchartBlock>> pair in ordered)
				result.AddRange(pair.Value);

			foreach (FlowchartBlock block in communities)
				if (!linkLoopNodes.ContainsKey(block.Link))
					result.Add(block);

			return result;
		}

		internal int CompareLoopNodes(FlowchartNode loop1, FlowchartNode loop2)
		{
			Dictionary<GraphNode, int> index = layout.LayeredIndex;

			if (index.ContainsKey(loop1.Node))
			{
				if (index.ContainsKey(loop2.Node))
				{
					int i1 = index[loop1.Node];
					int i2 = index[loop2.Node];
					if (i1 < i2)
						return -1;
					else if (i1 > i2)
						return 1;
				}
			}

			return 0;
		}

		private double FindMin(List<GraphLink> links, Orientation o)
		{
			Rect box = Rect.Empty;

			foreach (GraphLink link in links)
			{
				Rect layer = link.Origin.Rect;

				if (box.IsEmpty)
				{
					box = layer;
				}
				else
				{
					box.Union(layer);
				}
			}

			return (o == Orientation.Vertical) ? box.X + box.Width / 2 : box.Y + box.Height / 2;
		}

		private double FindMax(List<GraphLink> links, Orientation o)
		{
			Rect box = Rect.Empty;

			foreach (GraphLink link in links)
			{
				Rect layer = link.Origin.Rect;

				if (box.IsEmpty)
				{
					box = layer;
				}
				else
				{
					box.Union(layer);
				}
			}

			return (o == Orientation.Vertical) ? box.Bottom : box.Right;
		}

		internal override List<GraphLink> ComputeLinks()
		{
			if (loopNodes.Count > 0)
				return loopNodes[0].ComputeLinks();

			return null;
		}

		internal override List<GraphLink> ComputeNoCyclesLinks()
		{
			return parentNode.ComputeNoCyclesLinks();
		}

		internal override void Add(FlowchartBlock block)
		{
			branches.Add(block);

			base.Add(block);
		}

		internal override List<GraphNode> ComputePieces()
		{
			List<GraphNode> nodes = new List<GraphNode>();

			foreach (FlowchartNode node in loopNodes)
				nodes.Add(node.Node);

			return nodes;
		}

		internal override bool IncludeInUndo(FlowchartBlock block)
		{
			FlowchartBranching comm = block as FlowchartBranching;
			if (comm != null)
				if (loopNodes.Contains(comm.parentNode))
					return false;

			return true;
		}

		internal void AddLoopNode(FlowchartNode loopNode)
		{
			if (!loopNodes.Contains(loopNode))
				loopNodes.Add(loopNode);

			linkLoopNodes[Link] = loopNode;

			if (loopNode.ownerLoop == null)
				loopNode.ownerLoop = this;

			if (Link.Destination == loopNode.Node)
				branches.Add(new EmptyBranch(this.layout, this.Link));
		}

		private bool IsLoop()
		{
			int k = branches.Count;
			if (k == 2)
				if (branches[0] is EmptyBranch && branches[1] is EmptyBranch)
					return loopNodes.Count == 1;

			return false;
		}

		private CenteredBranchingDescriptor GetCenteredBranching()
		{
			int ldcount = loopNodes.Count;
			if (ldcount != 1)
				return null;

			int emptyBranchesCount = 0;
			int nonemptyBranchesCount = 0;
			foreach (FlowchartBlock block in branches)
				if (block is EmptyBranch)
					emptyBranchesCount++;
				else
					nonemptyBranchesCount++;

			if (nonemptyBranchesCount == 1)
			{
				// in this position we shouldn't have more than 2 empty ones
				if (emptyBranchesCount > 2)
					return null;

				if (emptyBranchesCount < 1)
					return null;
			}
			else
				return null;

			CenteredBranchingDescriptor result = new CenteredBranchingDescriptor();

			foreach (FlowchartBlock block in branches)
			{
				if (block is EmptyBranch)
				{
					if (result.falseBranch == null)
						result.falseBranch = block;
					else
						result.trueBranch = block;
				}
				else
					result.loopNodeLink = block;
			}

			return result;
		}

		internal List<FlowchartNode> LoopNodes
		{
			get { return loopNodes; }
		}

		private double GetMin(FlowchartNode block1, FlowchartNode block2, Orientation o)
		{
			if (o == Orientation.Vertical)
				return Math.Min(block1.Node.Rect.Left, block2.Node.Rect.Left);
			else
				return Math.Min(block1.Node.Rect.Top, block2.Node.Rect.Top);
		}

		private double GetMax(FlowchartNode block1, FlowchartNode block2, Orientation o)
		{
			if (o == Orientation.Vertical)
				return Math.Max(block1.Node.Rect.Right, block2.Node.Rect.Right);
			else
				return Math.Max(block1.Node.Rect.Bottom, block2.Node.Rect.Bottom);
		}
	}
}
#endif
