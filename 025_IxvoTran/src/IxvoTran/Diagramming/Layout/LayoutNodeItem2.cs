/*
 * Wraps one NodeLayout as a childless layout item. Measuring takes the node's width or height,
 * depending on orientation. Arranging centers the node on the given coordinate and returns the far
 * edge read from its bounds. Links come straight from the node.
 */
using IxvoTran.Diagramming;
using System.Collections.Generic;
using System.Windows;
namespace IxvoTran.Diagramming.Layout {
	internal class LayoutNodeItem2 : LayoutItem3 {
		private NodeLayout node;
		internal LayoutNodeItem2(LayoutGraph graph, NodeLayout node) : base(graph) { this.node = node; }
		internal override double MeasureExtent(double siblingSpacing, double levelSpacing, Orientation2 orientation) {
			// With no children, the subtree depth is just this item's own nesting level.
			SubtreeDepth = NestingLevel;
			// Content and full extents are equal because a lone node adds no spacing; under ktq a
			// node 40 wide measures 40.
			if (orientation == Orientation2.ktq) ContentExtent = FullExtent = node.Bounds.Width; else ContentExtent = FullExtent = node.Bounds.Height;
			return ContentExtent;
		}
		internal override double Arrange(double center, double offset, double spacing, Orientation2 orientation) {
			IsArranged = true;
			if (orientation == Orientation2.ktq) {
				// Centers along the sibling axis: center 100 and width 40 put the left edge at 80,
				// with offset as the top.
				NodeGeometry.SetNodePosition(node, center - node.Bounds.Width / 2, offset);
				return node.Bounds.Bottom;
			} else {
				// Same centering on the other axis, with offset as the left edge and height halved
				// instead.
				NodeGeometry.SetNodePosition(node, offset, center - node.Bounds.Height / 2);
				return node.Bounds.Right;
			}
		}
		internal override List<AnnealingLink> GetTrailingLinks() { return node.OutLinks; }
		internal override List<AnnealingLink> GetLeadingLinks() { return node.InLinks; }
		internal NodeLayout Node { get { return node; } }
	}
}
