using System.Collections;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Arranges a subgraph of a diagram.
	/// </summary>
	public delegate bool LayoutSubgraph(Diagram diagram, IEnumerable items);
}
