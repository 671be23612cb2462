/*
 * Splits an IGraph into its weakly connected parts, each held in a new graph from
 * builder.Create(). A clone of the node list serves as the pool of unreached nodes. Each pass
 * seeds a graph with the first node left in the pool and grows it across both in-links and
 * out-links, removing reached nodes from the pool. An empty input yields an empty array.
 */
namespace IxvoTran.Layout
{
	using System;
	using System.Collections;

    /// <summary>
    /// Splits graphs along their connectivity lines.
    /// </summary>
	[Access(AccessType.Public)]
	internal sealed class GraphSplitter
	{
        /// <summary>
		/// Splits graphs along their connectivity lines.
		/// </summary>
		public static IGraph[] Split(IGraph initial, IGraphBuilder builder)
		{
            NodeCollection nodes = initial.Nodes.Clone();
			IGraph ig = null;
			ArrayList graphs = new ArrayList();
			while (nodes.Count > 0)
			{			
                INode n = nodes[0];
				nodes.RemoveAt(0);
				ig = builder.Create();
				ig.Nodes.Add(n);

				
				// ig.Nodes.Count grows while this loop runs, so nodes added during the walk are
				// visited too, giving a breadth-first traversal.
				for(int i = 0; i < ig.Nodes.Count; i++)
				{
					n = ig.Nodes[i];
                    foreach (ILink il in n.InLinks)
					{
						if(!ig.Nodes.Contains(il.Origin))
						{
							ig.Nodes.Add(il.Origin);
							nodes.Remove(il.Origin);
						}
						// A link is met from both its ends, and also twice for a self-loop, so
						// this check keeps each link in the part only once.
						if(!ig.Links.Contains(il)) 
						{
							ig.Links.Add(il);
						}
					}
					
					foreach(ILink ol in n.OutLinks)
					{		
						if(!ig.Nodes.Contains(ol.Destination))
						{
							ig.Nodes.Add(ol.Destination);
							nodes.Remove(ol.Destination);
						}
						if(!ig.Links.Contains(ol))
						{
							ig.Links.Add(ol);
						}
					}
				}
				graphs.Add(ig);
			}
            IGraph[] result = new IGraph[graphs.Count];
            for (int i = 0; i < graphs.Count; i++)
                result[i] = graphs[i] as IGraph;

            return result;
		}
	}

}
