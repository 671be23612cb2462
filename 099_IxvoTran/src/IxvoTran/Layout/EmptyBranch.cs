#if AVALONIA || UWP
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Represents a branch of a flowchart branching that contains no nodes.
	/// </summary>
	internal class EmptyBranch : FlowchartBlock
	{
		internal EmptyBranch(FlowchartLayout layout, GraphLink link)
			: base(layout)
		{
			this.Link = link;
		}

		internal override double Arrange(double hSpace, double vSpace, Orientation o)
		{
			return 0;
		}

		internal override double Position(double branchCenter, double branchTopLeft, double vSpace, Orientation o)
		{
			// route the link from the master block to this one
			Point source = Tools.GetLeftPoint(Link.Origin, o);
			Point target = Tools.GetLeftPoint(Link.Destination, o);

			if (o == Orientation.Vertical)
				Tools.SetLinkPoints(Link, source,
					new Point(branchCenter, source.Y),
					new Point(branchCenter, target.Y),
					target);
			else
				Tools.SetLinkPoints(Link, source,
					new Point(source.X, branchCenter),
					new Point(target.X, branchCenter),
					target);

			return Tools.GetBottom(Link.Origin, o);
		}

		internal override List<GraphLink> ComputeLinks()
		{
			return null;
		}

		internal override List<GraphLink> ComputeNoCyclesLinks()
		{
			return null;
		}
	}
}
#endif
