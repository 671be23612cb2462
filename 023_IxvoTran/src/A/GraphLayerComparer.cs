using System.Collections.Generic;
using IxvoTran.Graphs;

namespace A
{
	internal class GraphLayerComparer : IComparer<Graph>
	{
		public GraphLayerComparer()
		{
		}

		// compares two graphs by the layers of the original vertices of their copies
		public int Compare(Graph x, Graph y)
		{
			// Only reference equality gives 0 directly; otherwise the first pair of vertices on
			// different layers decides the order.
			if (x == y)
				return 0;

			foreach (var v in x.Vertices)
			{
				// Each vertex of either graph must be in its copy-to-original map, or the lookup
				// throws.
				var vOrignalA = x.vertexCopyToOrigMap[v];
				foreach (var u in y.Vertices)
				{
					var vOrignalB = y.vertexCopyToOrigMap[u];
					if (vOrignalA.layer < vOrignalB.layer)
						return -1;
					else if (vOrignalA.layer > vOrignalB.layer)
						return 1;
				}
			}

			return 0;
		}
	}
}
