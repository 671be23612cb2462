namespace IxvoTran.Layout
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Linq;

	/// <summary>
	/// Partitions a diagram graph into a set of sub-graphs.
	/// </summary>
	[Access(AccessType.Public)]
	sealed class GraphSplitter
	{
		/// <summary>
		/// Partitions a specified graph.
		/// </summary>
		/// <param name="graph">The original diagram graph.</param>
		/// <param name="builder">Encapsulates logic for instantiating IGraph implementor.</param>
		/// <returns>A set of sub-graphs.</returns>
		public static IGraph[] Partition(IGraph graph, IGraphBuilder builder)
		{
			// Works on a clone so the caller's node collection is left unchanged.
			NodeCollection remaining = graph.Nodes.CreateCopy();

			IGraph subGraph = null;
			List<IGraph> subGraphs = new List<IGraph>();
			while (remaining.Count > 0)
			{
				INode node = remaining[0];
				remaining.RemoveAt(0);

				subGraph = builder.CreateInstance();

				subGraph.Nodes.Add(node);
				// Breadth-first flood: Count grows while the loop runs, so every node added joins
				// the queue. Links are followed in both directions, so each sub-graph is a weakly
				// connected component.
				for (int i = 0; i < subGraph.Nodes.Count; i++)
				{
					node = subGraph.Nodes[i];
					foreach (ILink l in node.Incoming)
					{
						if (!subGraph.Nodes.Contains(l.From))
						{
							subGraph.Nodes.Add(l.From);
							remaining.Remove(l.From);
						}

						// A link reaches this point from both of its ends, so the Contains check
						// keeps it from being added twice.
						if (!subGraph.Links.Contains(l))
							subGraph.Links.Add(l);
					}

					foreach (ILink l in node.Outgoing)
					{
						if (!subGraph.Nodes.Contains(l.To))
						{
							subGraph.Nodes.Add(l.To);
							remaining.Remove(l.To);
						}

						if (!subGraph.Links.Contains(l))
							subGraph.Links.Add(l);
					}
				}

				subGraphs.Add(subGraph);
			}

			IGraph[] result = new IGraph[subGraphs.Count];
			for (int i = 0; i < subGraphs.Count; i++)
				result[i] = subGraphs[i];

			return result;
		}
	}
}
