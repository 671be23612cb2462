/*
 * Lays out child blocks one after another along the flow. GetSize takes the widest child breadth
 * and adds one lane of spacingHeight per back-link level. SetPosition places each child, spreads
 * forward links between consecutive children across their shared span, and routes back links into
 * child nodes along lanes beside the sequence.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	internal class FlowchartSequence : FlowchartBlock
	{
		List<FlowchartBlock> mBlocks;

		internal FlowchartSequence(FlowchartLayout layout) : base (layout)
		{
			mBlocks = new List<FlowchartBlock>();
		}

		internal FlowchartSequence(FlowchartLayout layout, FlowchartNode node) : this(layout)
		{
			mBlocks.Add(node);
		}

		/// <summary>
		/// Example: children of breadth 40 and 60 with a largest NBack of 2 and spacingHeight 10
		/// give m_height 60 and m_width 60 + 2 * 10 = 80.
		/// </summary>
		internal override double GetSize(double spacingWidth, double spacingHeight, Orientation layout)
		{
			m_StartIndex = m_NBack;
			m_height = 0;
			foreach (FlowchartBlock block in mBlocks)
			{
				block.GetSize(spacingWidth, spacingHeight, layout);
				m_height = Math.Max(m_height, block.Width);
				m_StartIndex = Math.Max(m_StartIndex, block.m_StartIndex);
			}

			m_width = m_height + m_StartIndex * spacingHeight;
			return m_width;
		}

		internal override double SetPosition(double origin, double i, double distFlow, Orientation layout)
		{
			FlowchartBlock previous = null;
			double prevSize = 0;
			foreach (FlowchartBlock block in mBlocks)
			{
				// Already positioned blocks are not moved again but still act as previous for link
				// spreading.
				if (block.isConnector)
				{
					previous = block;
					continue;
				}

				// A child entered through a link is centered on that link's source node across the
				// flow, and this origin stays in effect for the following children.
				if (block.StartSet != null)
				{
					Point fc = Tools.GetOrientedPoint(block.StartSet.mFromNode, layout);

					if (layout == Orientation.Vertical)
						origin = fc.X;
					else
						origin = fc.Y;
				}
				// distFlow separates every placed child from the one before it; prevSize is 0
				// before the first, so the first starts exactly at i.
				i += prevSize;
				i = block.SetPosition(origin, i, distFlow, layout);
				prevSize = distFlow;

				if (previous != null &&
					previous.VerifyDistFlowCondition(block) && previous.GetOutgoingLinks() != null)
				{
					// The forward links leaving the previous block are spaced evenly over the
					// smaller of the two end nodes: with min 40 and 3 links, they sit 10, 20 and
					// 30 past page.
					List<GraphLink> set = m_layout.ValidateLinks(previous.GetOutgoingLinks());
					if (set.Count > 0)
					{
						GraphNode a = set[0].mFromNode;
						GraphNode b = set[0].mToNode;
						double min = Math.Min(Tools.GetOrientedSize(a, layout), Tools.GetOrientedSize(b, layout));
						double page = Tools.GetOrientedOrigin(a, layout) - min / 2;
						for (int k = 0; k < set.Count; ++k)
						{
							GraphLink link = set[k];
							if (layout == Orientation.Vertical)
							{
								double app = page + (k + 1) * min / (set.Count + 1);
								Tools.SetOrientedSpts(link, new Point[]
								{
									new Point(app, a.Bounds.Bottom),
									new Point(app, b.Bounds.Top),
								});
							}
							else
							{
								double app = page + (k + 1) * min / (set.Count + 1);
								Tools.SetOrientedSpts(link, new Point[]
								{
									new Point(a.Bounds.Right, app),
									new Point(b.Bounds.Left, app),
								});
							}
						}
					}
				}
				previous = block;
			}

			// Route back links along the side of the sequence
			foreach (FlowchartBlock block in mBlocks)
			{
				if (block is FlowchartNode)
				{
					// Gather incoming back links
					List<GraphLink> links = ValidateBackLinks(block.GetIncomingLinks());

					// Sort links from left to right / top to bottom
					links.Sort(new LOriginComparer(layout));

					// Shift points of each link's spline
					for (int k = 0; k < links.Count; ++k)
					{
						GraphLink link = links[k];
						Rect fromBounds = link.mFromNode.Bounds;
						Rect toBounds = link.mToNode.Bounds;
						double fromPosition = Tools.GetOrientedPosition(link.mFromNode, layout);
						double toPosition = Tools.GetOrientedPosition(link.mToNode, layout);

						// The lane lies beyond the widest child plus reserved lanes, counting
						// inward by k. With origin 100, Width 60, Height 80, NBack 2 and
						// DistanceBack 10, k 0 gives 140 and k 1 gives 150; origin is the value
						// the loop above left.
						double dist = origin - Width / 2 + Height - (block.NBack - 1 - k) * m_layout.DistanceBack;	// Distance of shifting
						if (layout == Orientation.Vertical)
							Tools.SetOrientedSpts(link, new Point[]
							{ 
								new Point(fromBounds.Right, fromPosition), 
								new Point(dist, fromPosition),
								new Point(dist, toPosition), 
								new Point(toBounds.Right, toPosition),
							});
						else
							Tools.SetOrientedSpts(link, new Point[]
							{ 
								new Point(fromPosition, fromBounds.Bottom), 
								new Point(fromPosition, dist),
								new Point(toPosition, dist), 
								new Point(toPosition, toBounds.Bottom),
							});
					}
				}
			}

			return i;
		}

		internal override List<GraphLink> GetOutgoingLinks()
		{
			// Uses the last child's links; an empty sequence throws here.
			return mBlocks[mBlocks.Count - 1].GetOutgoingLinks();
		}

		internal override List<GraphLink> GetIncomingLinks()
		{
			// Uses the first child's links; an empty sequence throws here.
			return mBlocks[0].GetIncomingLinks();
		}

		/// <summary>
		/// Appends in flow order and sets the child's parent through the base method.
		/// </summary>
		internal override void Add(FlowchartBlock block)
		{
			mBlocks.Add(block);
			base.Add(block);
		}
	}
}
