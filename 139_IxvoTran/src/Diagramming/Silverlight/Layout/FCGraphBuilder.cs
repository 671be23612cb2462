/*
 * Builds the graph that layout code works on from one diagram, returning a ReversedFCGraph when
 * the constructor's flag is set and an FCGraph otherwise.
 */
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	internal class FCGraphBuilder : IGraphBuilder
	{
		private Diagram _diagram;
		private bool _reversedLinks;
		
		public FCGraphBuilder(Diagram diagram, bool reversedLinks)
		{
			_diagram = diagram;
			_reversedLinks = reversedLinks;
		}

		public IGraph Create()
		{
			// Each call creates a new graph object over the same diagram.
			if (_reversedLinks)
				return new ReversedFCGraph(_diagram);
			else
				return new FCGraph(_diagram);
		}
	}
}
