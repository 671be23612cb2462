// Missing from 047: the custom subgraph arranger of CompositeLayout (CustomLayout), as 025's and
// 139's copies of it stand for their platforms.
using System.Collections;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Arranges the given items of a diagram; returns whether it arranged them.
	/// </summary>
	public delegate bool LayoutSubgraph(Diagram diagram, IEnumerable items);
}
