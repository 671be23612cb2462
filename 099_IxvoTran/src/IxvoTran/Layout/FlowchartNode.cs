/*
 * Wraps one graph node as a leaf block; sizing reads the node's bounds, and positioning moves the
 * node and reports where the next block may start.
 */
using System.Collections.Generic;
using Windows.Foundation;


namespace IxvoTran.Layout
{
	internal class FlowchartNode : FlowchartBlock
	{
		private GraphNode mNode;

		internal FlowchartNode(FlowchartLayout layout, GraphNode node)
			: base(layout)
		{
			mNode = node;
		}

		/// <summary>
		/// Breadth across the flow is the node width in vertical layouts and its height otherwise;
		/// both size fields get that value and the start index is just the node's own NBack.
		/// </summary>
		internal override double GetSize(double spacingWidth, double spacingHeight, Orientation layout)
		{
			m_StartIndex = m_NBack;
			if (layout == Orientation.Vertical)
				m_height = m_width = mNode.Bounds.Width;
			else
				m_height = m_width = mNode.Bounds.Height;

			return m_height;
		}

		/// <summary>
		/// Centers the node on origin across the flow with its leading edge at i, then returns its
		/// trailing edge (Bottom or Right) so the enclosing sequence continues from there.
		/// </summary>
		internal override double SetPosition(double origin, double i, double distFlow, Orientation layout)
		{
			m_isConn = true;

			if (layout == Orientation.Vertical)
			{
				Tools.SetBoundsXY(mNode, origin - mNode.Bounds.Width / 2, i);
				return mNode.Bounds.Bottom;
			}

			Tools.SetBoundsXY(mNode, i, origin - mNode.Bounds.Height / 2);
			return mNode.Bounds.Right;
		}

		internal override List<GraphLink> GetOutgoingLinks()
		{
			return mNode.mOutgoingLinks;
		}

		internal override List<GraphLink> GetIncomingLinks()
		{
			return mNode.mIncomingLinks;
		}

		internal GraphNode Node
		{
			get { return mNode; }
		}
	}
}
