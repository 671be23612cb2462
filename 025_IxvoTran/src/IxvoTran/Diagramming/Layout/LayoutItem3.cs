/*
 * Abstract base for items placed by the layout: each subclass measures its extent along the
 * sibling axis, positions itself, and exposes its leading and trailing links, while the base keeps
 * the measured extents, depth values and an arranged flag.
 */
using System.Collections.Generic;
using System.Windows;
namespace IxvoTran.Diagramming.Layout {
	internal abstract class LayoutItem3 {
		internal abstract System.Collections.Generic.List<AnnealingLink> GetTrailingLinks();
		internal abstract System.Collections.Generic.List<AnnealingLink> GetLeadingLinks();
		internal abstract double MeasureExtent(double siblingSpacing, double levelSpacing, Orientation2 orientation);
		internal abstract double Arrange(double center, double offset, double spacing, Orientation2 orientation);
		internal LayoutItem3(LayoutGraph graph) { Graph = graph; }
		internal bij Graph;
		/// <summary>
		/// Both extents stay zero until MeasureExtent sets them.
		/// </summary>
		internal double ContentExtent = 0;
		internal double FullExtent = 0;
		internal bug NestingLevel = null;
		internal bug SubtreeDepth;
		internal bool IsArranged;
	}
}
