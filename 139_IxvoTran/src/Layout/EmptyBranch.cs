/*
 * Stands for a branch with no nodes between a branching's root and its merge node. It takes no
 * breadth and only routes its incoming link as a detour at breadth coordinate b.
 */
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Layout.Tree;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Represents an empty block between two nodes.
    /// </summary>
    internal class EmptyBranch : FlowchartBlock
    {
        internal EmptyBranch(FlowchartLayout layout, GraphLink link)
            : base(layout)
        {
            IncomingLink = link;
        }

        /// <summary>
        /// No nodes, so the branch adds nothing to the breadth of its parent.
        /// </summary>
        internal override double Measure(double branchPadding, double linkPadding, Orientation o)
        {
            return 0;
        }

        /// <summary>
        /// Draws four points: from the origin's near breadth border centre out to the lane at b,
        /// along the flow, then back into the destination's near breadth border centre. In vertical
        /// layouts b is an X coordinate.
        /// </summary>
        internal override double Arrange(double b, double l, double offset, Orientation o)
        {
            Point origin = Tools.GetBNearCenter(IncomingLink.Origin, o);
            Point destination = Tools.GetBNearCenter(IncomingLink.Destination, o);
            if (o == Orientation.Vertical)
                Tools.SetLinkPoints(IncomingLink, new Point[] { origin,
                    new Point(b, origin.Y),
                    new Point(b, destination.Y),
                    destination});
            else
                Tools.SetLinkPoints(IncomingLink, new Point[] { origin,
                    new Point(origin.X, b),
                    new Point(destination.X, b),
                    destination});

            // Reports the origin's far length border as its reach along the flow, because the
            // branch adds no depth.
            return Tools.GetLFar(IncomingLink.Origin, o);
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
