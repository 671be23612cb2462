/*
 * Splits a graph into pieces that are connected regardless of link direction. The node list is
 * cloned, so the input graph's collection is left unchanged. Each loop takes the first remaining
 * node, creates a graph through the builder and grows it breadth first over in- and out-links.
 * Every node added is removed from the pool, so no node lands in two pieces. An isolated node
 * yields a one-node graph, and an empty graph yields an empty array.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Splits a graph into independent sub-graphs.
	/// </summary>
	[Access(AccessType.Public)]
	sealed class GraphSplitter
	{
		/// <summary>
		/// Splits a graph into independent sub-graphs.
		/// </summary>
		/// <returns>An array of independent sub-graphs.</returns>
		public static IGraph[] Split(IGraph initial, IGraphBuilder builder)
		{
			NodeCollection nodes = initial.Nodes.Clone();

			IGraph gb = null;
			List<IGraph> l = new List<IGraph>();


			INode n;
			while (nodes.Count > 0)
			{
				n = nodes[0];
				nodes.RemoveAt(0);

				gb = builder.Create();
				gb.Nodes.Add(n);


				// Count is re-read each pass, so nodes appended inside the loop are visited as
				// well.
				for (int i = 0; i < gb.Nodes.Count; i++)
				{
					n = gb.Nodes[i];
					foreach (ILink link2 in n.InLinks)
					{
						ILink link = link2;
						if (!gb.Nodes.Contains(link.Origin))
						{
							gb.Nodes.Add(link.Origin);
							nodes.Remove(link.Origin);
						}
						// A link is reached from both of its ends, so this check keeps it from
						// being added twice.
						if (!gb.Links.Contains(link))
							gb.Links.Add(link);
					}
					foreach (ILink link2 in n.OutLinks)
					{
						ILink link = link2;
						if (!gb.Nodes.Contains(link.Destination))
						{
							gb.Nodes.Add(link.Destination);
							nodes.Remove(link.Destination);
						}
						if (!gb.Links.Contains(link))
							gb.Links.Add(link);
					}
				}
				l.Add(gb);
			}

			IGraph[] res = new IGraph[l.Count];
			for (int i = 0; i < l.Count; i++)
				res[i] = l[i];

			return res;
		}
	}
}
