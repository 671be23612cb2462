/*
 * Group holds a set of layout nodes together with one start node and a list of end nodes. The
 * graph-based constructor derives the start node from the graph and the end nodes from the
 * interlayer edges through GraphUtils, and Bounds is computed from the current nodes.
 */
using System.Collections;
using System.Drawing;

using IxvoTran.Drawing;

namespace IxvoTran.Layout
{
	internal class Group
	{
		public Group ()
		{
			nodes    = new ArrayList();
			startGn  = null;
			endGns   = new ArrayList();
		}

		public Group (ArrayList g, ArrayList graph, ArrayList interlayerEdges)
		{
			nodes   = g;
			startGn = GraphUtils.FindStartGroupNode(g,graph);
			// This must follow the start-node lookup, because the end nodes are found from
			// startGn.
			endGns  = GraphUtils.GetEndGroupNodes(startGn,nodes,interlayerEdges);
		}
		public Group (Node startNode, ArrayList g, ArrayList interlayerEdges)
		{
			nodes   = interlayerEdges;
			startGn = startNode;
			endGns  = g;
		}

		public ArrayList EndGroupNodes
		{
			get { return endGns; }
			set { endGns = value; }
		}

		public Node StartGroupNode
		{
			get { return startGn; }
			set { startGn = value; }
		}

		public ArrayList Nodes
		{
			get { return nodes; }
			set { nodes = value; }
		}

		public RectangleF Bounds
		{
			// This is recomputed on each read, so it reflects any later change to Nodes.
			get { return GraphUtils.GetBounds(nodes); }
		}

		private Node startGn;
		ArrayList endGns;
		ArrayList nodes;
	}
}
