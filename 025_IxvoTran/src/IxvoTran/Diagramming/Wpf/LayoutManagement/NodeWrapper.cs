/*
 * Wraps one LayoutNode. Its breadth is its width in PyramidUp mode and its height otherwise, and
 * assign centres it on that axis.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.LayoutManagement
{
	/// <summary>
	/// Calculates and assigns size of a single node.
	/// </summary>
	class NodeWrapper : BranchNode
	{
		private LayoutNode node;

		internal NodeWrapper(TreeLayoutManager theLMS, LayoutNode node)
			: base(theLMS)
		{
			this.node = node;
		}

		/// <summary>
		/// Distance and padding are ignored, so both sizes equal the node's own extent.
		/// </summary>
		internal override double compress(double myDistance, double myPadding, OrientationMode myMode)
		{
			Depth = loopDepth;

			if (myMode == OrientationMode.PyramidUp)
				mySize = myBreadth = node.Bounds.Width;
			else
				mySize = myBreadth = node.Bounds.Height;

			return mySize;
		}

		internal override double assign(double mySaturation, double topLeft, double distance, OrientationMode myMode)
		{
			done = true;

			if (myMode == OrientationMode.PyramidUp)
			{
				// Centres the node on mySaturation: with saturation 100 and width 40, the x passed
				// is 80. The returned far edge is read after the move.
				node.MoveTo(mySaturation - node.Bounds.Width / 2, topLeft);
				return node.Bounds.Bottom;
			}

			node.MoveTo(topLeft, mySaturation - node.Bounds.Height / 2);
			return node.Bounds.Right;
		}

		internal override List<LayoutLink> getOutEdges()
		{
			return node.OutLinks;
		}

		internal override List<LayoutLink> getInEdges()
		{
			return node.InLinks;
		}

		internal LayoutNode Node
		{
			get { return node; }
		}
	}
}
