/*
 * Stands for a branch whose link leads straight into the merge node
 * (FlowchartBranching.RegisterMerge adds one when the current link ends at the merge node); it
 * takes no breadth, and arranging it only routes that link.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	internal class EmptyBranch : FlowchartBlock
	{
		internal EmptyBranch(FlowchartLayout layout, GraphLink link)
			: base(layout)
		{
			this.IncomingLink = link;
		}

		internal override double Measure(double branchPadding, double linkPadding, Orientation o)
		{
			return 0;
		}

		/// <summary>
		/// Horizontal, b = 10: from the origin's left-middle to (10, origin Y), then to (10, dest
		/// Y), then into the destination's left-middle; returns the origin's bottom.
		/// </summary>
		internal override double Arrange(double b, double l, double offset, Orientation o)
		{
			Point originPoint = Tools.GetBNearCenter(this.IncomingLink.Origin, o);
			Point destPoint = Tools.GetBNearCenter(this.IncomingLink.Destination, o);

			if (o == Orientation.Horizontal)
			{
				Tools.SetLinkPoints(this.IncomingLink,
					originPoint,
					new Point(b, originPoint.Y),
					new Point(b, destPoint.Y),
					destPoint);
			}
			else
			{
				Tools.SetLinkPoints(this.IncomingLink,
					originPoint,
					new Point(originPoint.X, b),
					new Point(destPoint.X, b),
					destPoint);
			}

			return Tools.GetLFar(this.IncomingLink.Origin, o);
		}

		internal override List<GraphLink> GetOutLinks()
		{
			return null;
		}

		internal override List<GraphLink> GetInLinks()
		{
			return null;
		}
	}
}
