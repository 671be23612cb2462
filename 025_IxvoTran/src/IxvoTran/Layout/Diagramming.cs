using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
	/// <summary> 
	/// Represents one of the following components of a flowchart: 
	/// a single node, a sequence of consecutive nodes, or a branching node along with all its branches. 
	/// </summary> 
	internal abstract class FlowchartBlock
	{
		protected double contentBreadth;
		protected double fullBreadth;
		protected int loopDepth;
		internal int maxLoopDepth;
		protected bool arranged;
		protected FlowchartLayout flowchartLayout;
		// the incoming link is pointing from a node in outer scope pointing to the first node in this block 
		private GraphLink incomingLink;
		// when measuring and arranging nested blocks we need to work with the block that represents 
		//the currently measured or arranged link 
		internal GraphLink currentLink;
		// the parent of this block 
		internal FlowchartBlock parentBlock;

		/// <summary> Determines the content breadth and the full breadth of this block. </summary> 
		internal abstract double Measure(double branchPadding, double linkPadding, Orientation o);
		/// <summary> Arranges the nodes in this block. </summary> 
		internal abstract double Arrange(double b, double l, double offset, Orientation o);
		/// <summary> Returns the outgoing links of the contained blocks. </summary> 
		internal abstract List<GraphLink> GetOutLinks();
		/// <summary> Returns the incoming links of the contained blocks. </summary> 
		internal abstract List<GraphLink> GetInLinks();
		/// <summary> Initializes a new instance of the FlowchartBlock class. </summary> 
		protected FlowchartBlock(FlowchartLayout flowchartLayout)
		{
			this.flowchartLayout = flowchartLayout;
		}
		/// <summary> Adds an inner block to this block. </summary> 
		internal virtual void Add(FlowchartBlock block)
		{
			block.parentBlock = this;
		}
		/// <summary> Returns a sublist of the specified link list containing only back-links. </summary> 
		/// <remarks>A link is called back-link when its destination is 
		/// placed above the link origin, disregarding the link direction</remarks> 
		protected List<GraphLink> GetBackLinks(List<GraphLink> links)
		{
			List<GraphLink> retVal = new List<GraphLink>();

			foreach (GraphLink link in links)
			{
				// Whether a link counts as a back-link is decided by the layout, from placement
				// and not from the link's direction.
				if (flowchartLayout.IsBackLink(link))
					retVal.Add(link);
			}
			return retVal;
		}
		/// <summary>
		/// Retrieves the nodes that make up this flowchart block. 
		/// </summary>
		internal virtual List<GraphNode> NextNodes()
		{
			// The base returns null, so callers must expect null from block types that do not
			// override this.
			return null;
		}
		/// <summary>
		/// Determines whether two flowchart blocks is not linked directly.
		/// </summary>
		internal virtual bool Disjoint(FlowchartBlock block)
		{
			// By default a block counts as not directly linked, which lets the sequence route
			// forward links after it.
			return true;
		}

		/// <summary> Gets the width (or height, depending on the layout orientation) of the main sequence. </summary> 
		internal double ContentBreadth
		{
			get
			{
				return contentBreadth;
			}
		}
		/// <summary> Gets the width/height of the block including loop back links. </summary> 
		internal double FullBreadth
		{
			get
			{
				return fullBreadth;
			}
		}
		/// <summary> Gets or sets how many back-links will this block hold. </summary> 
		internal int LoopDepth
		{
			get
			{
				return loopDepth;
			}
			set
			{
				loopDepth = value;
			}
		}
		/// <summary> Indicates whether the block has been arranged. </summary> 
		internal bool Arranged
		{
			get
			{
				return arranged;
			}
		}
		/// <summary> Indicates the incoming link that points to the first node in the flowchart block. </summary> 
		internal GraphLink IncomingLink
		{
			get
			{
				return incomingLink;
			}
			set
			{
				incomingLink = value;
			}
		}
	}

	/// <summary> Compares links by the y-coordinate (or x-coordinate, depending on the layout orientation) of the link origin. </summary> 
	internal class LOriginComparer : IComparer<GraphLink>
	{
		private Orientation orientation;
		/// <summary> Initializes a new instance of the LOriginComparer class. </summary> 
		public LOriginComparer(Orientation o)
		{
			this.orientation = o;
		}
		/// <summary> Compares two links. </summary> 
		/// <param name="link1">the first link</param> 
		/// <param name="link2">the second link</param> 
		public int Compare(GraphLink link1, GraphLink link2)
		{
			double l1 = 0;
			if (orientation == Orientation.Vertical)
				l1 = link1.Origin.Bounds.Y;
			else
				l1 = link1.Origin.Bounds.X;
			double l2 = 0;
			if (orientation == Orientation.Vertical)
				l2 = link2.Origin.Bounds.Y;
			else
				l2 = link2.Origin.Bounds.X;

			// Equal coordinates compare as 0, so List.Sort, being unstable, may reorder links
			// whose origins share a position.
			if (l1 < l2) return -1;
			if (l1 > l2) return 1;
			else return 0;
		}
	}

	/// <summary> Compares links by breadth coordinate of the link origin. </summary> 
	/// <remarks>For vertical layout the breadth is the maximum x-coordinate, 
	/// for horizontal layout the breadth is the maximum y-coordinate.</remarks> 
	internal class BOriginComparer : IComparer<GraphLink>
	{
		private Orientation orientation;
		/// <summary> Initializes a new instance of the BOriginComparer class. </summary> 
		public BOriginComparer(Orientation o)
		{
			this.orientation = o;
		}
		/// <summary> Compares two links. </summary> 
		/// <param name="link1">the first link</param> 
		/// <param name="link2">the second link</param> 
		public int Compare(GraphLink link1, GraphLink link2)
		{
			double l1 = 0;
			if (orientation == Orientation.Vertical)
				l1 = link1.Origin.Bounds.X;
			else
				l1 = link1.Origin.Bounds.Y;
			double l2 = 0;
			if (orientation == Orientation.Vertical)
				l2 = link2.Origin.Bounds.X;
			else
				l2 = link2.Origin.Bounds.Y;

			if (l1 < l2) return -1;
			if (l1 > l2) return 1;
			else return 0;
		}
	}

	/// <summary> Represents a GraphNode. </summary> 
	internal class FlowchartNode : FlowchartBlock
	{
		private GraphNode node;
		/// <summary> Initializes a new instance of the FlowchartNode class that wraps the given node. </summary> 
		internal FlowchartNode(FlowchartLayout flowchartLayout, GraphNode node)
			: base(flowchartLayout)
		{
			this.node = node;
		}
		/// <summary> Determines the content breadth and the full breadth of the wrapped node. </summary> 
		internal override double Measure(double branchPadding, double linkPadding, Orientation o)
		{
			// A single node has no children, so its own depth is also the maximum.
			maxLoopDepth = loopDepth;

			if (o == Orientation.Vertical)
				contentBreadth = fullBreadth = node.Bounds.Width;
			else
				contentBreadth = fullBreadth = node.Bounds.Height;

			return contentBreadth;
		}
		/// <summary> Arranges the wrapped node. </summary> 
		internal override double Arrange(double b, double l, double offset, Orientation o)
		{
			arranged = true;
			if (o == Orientation.Vertical)
			{
				// Here b is the breadth-axis centre and l is the leading edge, so the node is
				// shifted back by half its width. The value returned is the trailing edge, which
				// the caller uses as the next l.
				Tools.MoveNode(node, b - node.Bounds.Width / 2, l);
				return node.Bounds.Bottom;
			}
			else
			{
				Tools.MoveNode(node, l, b - node.Bounds.Height / 2);
				return node.Bounds.Right;
			}
		}
		/// <summary> Gets a list with links outgoing from the contained node. </summary> 
		internal override List<GraphLink> GetOutLinks()
		{
			return node.OutLinks;
		}
		/// <summary> Gets a list with links incoming to the contained node. </summary> 
		internal override List<GraphLink> GetInLinks()
		{
			return node.InLinks;
		}
		/// <summary> Gets the wrapped node. </summary> 
		internal GraphNode Node
		{
			get
			{
				return node;
			}
		}
	}

	/// <summary> 
	/// Represents a sequence of consecutive flowchart blocks. 
	/// Placing a node above or on the left of another node means that the 
	/// first one comes before the second one in the sequence. 
	/// </summary> 
	internal class FlowchartSequence : FlowchartBlock
	{
		private List<FlowchartBlock> sequence;
		/// <summary> Initializes a new instance of the FlowchartSequence class. </summary> 
		internal FlowchartSequence(FlowchartLayout flowchartLayout)
			: base(flowchartLayout)
		{
			sequence = new List<FlowchartBlock>();
		}
		/// <summary> Initializes a new instance of the FlowchartSequence class. </summary> 
		internal FlowchartSequence(FlowchartLayout flowchartLayout, FlowchartNode startNode)
			: this(flowchartLayout)
		{
			sequence.Add(startNode);
		}
		/// <summary> Determines the content breadth and the full breadth of this block. </summary> 
		internal override double Measure(double branchPadding, double linkPadding, Orientation o)
		{
			// The block's own loop depth is the starting point, and it is raised by any deeper
			// child.
			maxLoopDepth = LoopDepth;
			contentBreadth = 0;
			foreach (FlowchartBlock block in sequence)
			{
				block.Measure(branchPadding, linkPadding, o);
				contentBreadth = Math.Max(contentBreadth, block.ContentBreadth);
				maxLoopDepth = Math.Max(maxLoopDepth, block.maxLoopDepth);
			}
			// The full breadth reserves one LinkPadding lane for each level of loop nesting,
			// taking the deepest level found in this block or any of its children.
			fullBreadth = contentBreadth + maxLoopDepth * linkPadding;
			return fullBreadth;
		}
		/// <summary> Arranges the contained blocks along with their incoming back-links. </summary> 
		internal override double Arrange(double b, double l, double offset, Orientation o)
		{
			FlowchartBlock previousBlock = null;
			double backOffset = 0;
			foreach (FlowchartBlock block in sequence)
			{
				// Blocks that are already arranged, for example through another path, are skipped
				// but still become previousBlock. The next block is then checked against them.
				if (!block.Arranged)
				{
					if (block.IncomingLink != null)
					{
						// A block entered from an outer node is centred on that node's far side
						// and not on the running breadth position. From here on, b stays at this
						// new value for the blocks that follow.
						Point nc = Tools.GetLFarCenter(block.IncomingLink.Origin, o);
						b = o == Orientation.Vertical ? nc.X : nc.Y;
					}

					// The gap is added only from the second arranged block on, because backOffset
					// starts at zero. The first block therefore sits at the given l.
					l += backOffset;
					l = block.Arrange(b, l, offset, o);
					backOffset = offset;

					// Links are routed here only between blocks that are not linked directly, and
					// only for the previous block's forward links. Links that stay inside a block
					// are left to that block.
					if (previousBlock != null && previousBlock.Disjoint(block))
					{
						List<GraphLink> outLinks = previousBlock.GetOutLinks();
						if (outLinks != null)
						{
							List<GraphLink> downLinks = flowchartLayout.GetDownLinks(outLinks);
							if (downLinks.Count > 0)
							{
								GraphNode origin = downLinks[0].Origin;
								GraphNode destination = downLinks[0].Destination;
								// The narrower node bounds the span, so every vertical segment
								// meets both the origin and the destination.
								double breadth = Math.Min(Tools.GetBreadth(origin, o), Tools.GetBreadth(destination, o));
								double d = Tools.GetBCenter(origin, o) - breadth / 2;

								for (int i = 0; i < downLinks.Count; i++)
								{
									GraphLink link = downLinks[i];
									if (o == Orientation.Vertical)
									{
										// Down-links share the narrower of the two nodes and are
										// spread at even fractions of it. Two links over a 60-wide
										// span starting at d=70 land at 90 and 110, so none of
										// them falls on an edge.
										double offs = d + (i + 1) * breadth / (downLinks.Count + 1);
										Tools.SetLinkPoints(link, new Point[] 
								{new Point(offs, origin.Bounds.Bottom), new Point(offs, destination.Bounds.Top)});
									}
									else
									{
										double offs = d + (i + 1) * breadth / (downLinks.Count + 1);
										Tools.SetLinkPoints(link, new Point[] 
								{new Point(origin.Bounds.Right, offs), new Point(destination.Bounds.Left, offs)});
									}
								}
							}
						}
					}

					previousBlock = block;
				}
				else
				{
					previousBlock = block;
				}
			}

			// Back-links are routed only after every block has been placed, since they read the
			// final bounds of both ends.
			foreach (FlowchartBlock block in sequence)
			{
				// Only plain nodes collect their incoming back-links here. Nested sequences route
				// their own back-links when they are arranged.
				if (block is FlowchartNode)
				{
					List<GraphLink> backwardLinks = GetBackLinks(block.GetInLinks());
					// Sorting by origin position fixes the order that the lanes above are handed
					// out in, so back-links keep the same lanes from one run to the next.
					backwardLinks.Sort(new LOriginComparer(o));

					for (int i = 0; i < backwardLinks.Count; i++)
					{
						GraphLink link = backwardLinks[i];
						Rect origin = link.Origin.Bounds;
						Rect destination = link.Destination.Bounds;

						double lco = Tools.GetLCenter(link.Origin, o);
						double lcd = Tools.GetLCenter(link.Destination, o);
						// Back-links are stacked outward from the content edge, each one
						// LinkPadding apart. With b=100, ContentBreadth=40, FullBreadth=70,
						// LinkPadding=10, LoopDepth=3: i=0 gives 100-20+70-20=130, and i=2 gives
						// 150, so the last link sorted by origin lies outermost.
						double offs = b - ContentBreadth / 2 + FullBreadth - (block.LoopDepth - 1 - i) * flowchartLayout.LinkPadding;

						if (o == Orientation.Vertical)
						{
							Tools.SetLinkPoints(link, new Point[] 
						{	new Point(origin.Right, lco), new Point(offs, lco), 
							new Point(offs, lcd), new Point(destination.Right, lcd)});
						}
						else
						{
							Tools.SetLinkPoints(link, new Point[] 
						{	new Point(lco, origin.Bottom), new Point(lco, offs), 
							new Point(lcd, offs), new Point(lcd, destination.Bottom)});
						}
					}
				}
			}

			return l;
		}
		/// <summary> Returns the outgoing links of the final block in the sequence. </summary> 
		internal override List<GraphLink> GetOutLinks()
		{
			// An empty sequence throws here. Only the constructor that takes a start node makes
			// sure the list has an element.
			return sequence[sequence.Count - 1].GetOutLinks();
		}
		/// <summary> Returns the incoming links of the first block in the sequence. </summary> 
		internal override List<GraphLink> GetInLinks()
		{
			// As with GetOutLinks, this needs at least one block in the sequence.
			return sequence[0].GetInLinks();
		}
		/// <summary> Adds a block at the end of the sequence. </summary> 
		internal override void Add(FlowchartBlock block)
		{
			sequence.Add(block);

			// The block is appended before base.Add sets its parent, so sequence order equals the
			// order of the Add calls.
			base.Add(block);
		}
	}
}
