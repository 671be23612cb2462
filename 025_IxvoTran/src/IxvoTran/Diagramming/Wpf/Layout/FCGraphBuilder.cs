/*
 * Picks the graph class: VirtualizingDiagram inputs get the virtual variants, others the plain
 * ones, and reversedLinks selects the reversed form in either case; each choice uses the
 * single-diagram constructor.
 */
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal class FCGraphBuilder : IGraphBuilder
	{
		Diagram _diagram;
		bool _reversedLinks;

		public FCGraphBuilder(Diagram diagram, bool reversedLinks)
		{
			_diagram = diagram;
			_reversedLinks = reversedLinks;
		}

		public IGraph Create()
		{
			VirtualizingDiagram virtualizingDiagram = _diagram as VirtualizingDiagram;
			if (virtualizingDiagram != null)
			{
				if (_reversedLinks)
				{
					return new ReversedVirtualFCGraph(virtualizingDiagram);
				}
				else
				{
					return new VirtualFCGraph(virtualizingDiagram);
				}
			}
			else
			{
				if (_reversedLinks)
				{
					return new ReversedFCGraph(_diagram);
				}
				else
				{
					return new FCGraph(_diagram);
				}
			}
		}
	}

}
