using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Defines a graph consisting of GraphNodes and GraphLinks.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class Graph
	{
		private Dictionary<INode, GraphNode> nodeMap;
		private List<GraphNode> _nodes;
		private List<GraphLink> _links;
		private IxvoTran.Diagramming.Hashtable _data;

		/// <summary>
		/// Initializes a new instance of the Graph class.
		/// </summary>
		/// <param name="graph">The graph represented by this Graph object.</param>
		public Graph(IGraph graph)
		{
			// CreateNode and CreateLink are virtual and called from here, so overrides run before
			// a derived constructor body and before any Index is set.
			nodeMap = new Dictionary<INode, GraphNode>();

			_data = new IxvoTran.Diagramming.Hashtable();
			_nodes = new List<GraphNode>();
			_links = new List<GraphLink>();

			GraphNode gn;
			foreach (INode node in graph.Nodes)
			{
				gn = CreateNode(node);
				nodeMap[node] = gn;
				_nodes.Add(gn);
			}

			// Links come after all nodes because CreateLink searches the node list.
			foreach (ILink link in graph.Links)
				_links.Add(CreateLink(link, _nodes));

			for (int i = 0; i < _nodes.Count; ++i)
				_nodes[i].Index = i;
		}

		/// <summary>
		/// Creates GraphNode corresponding to the specified graph node.
		/// </summary>
		protected virtual GraphNode CreateNode(INode n)
		{
			return new GraphNode(n);
		}

		/// <summary>
		/// Creates GraphLink corresponding to the specified graph link.
		/// </summary>
		protected virtual GraphLink CreateLink(ILink l, List<GraphNode> nodes)
		{
			// Ends are matched by Equals, and the first match wins. An end not among the nodes
			// stays null, and the GraphLink constructor then throws on it.
			GraphNode origin = null;
			GraphNode destination = null;

			foreach (GraphNode gn in nodes)
			{
				if (gn.Node.Equals(l.Origin))
				{
					origin = gn;
					break;
				}
			}

			foreach (GraphNode gn in nodes)
			{
				if (gn.Node.Equals(l.Destination))
				{
					destination = gn;
					break;
				}
			}

			return new GraphLink(l, origin, destination);
		}

		/// <summary>
		/// Takes average of the instances of nodes' Bounds. The value is needed to return the optimal size of the layout.
		/// </summary>
		/// <param name="graph">Nodes</param>
		/// <returns>The arithmetic mean of the square roots of the node rectangles' areas.</returns>
		internal static double AverageNodeSize(IGraph graph)
		{
			double size = 0;

			// An empty graph gives 0 rather than dividing by zero.
			if (graph.Nodes.Count == 0)
				return size;

			double rectArea;

			foreach (INode node in graph.Nodes)
			{
				rectArea = node.Bounds.Width * node.Bounds.Height;

				// Nodes with no area add nothing but still count in the divisor: 10x10, 40x40 and
				// a 0x0 node give 50 / 3 ≈ 16.7.
				if (rectArea <= 0)
					continue;

				size += Math.Sqrt(rectArea);
			}

			return size / graph.Nodes.Count;
		}

		/// <summary>
		/// Returns the optimal size of the layout in order to achieve the specified parameters
		/// </summary>
		/// <param name="graph">Nodes</param>
		/// <param name="averageNodeSize">Average node size</param>
		/// <param name="widthHeightRatio">Width to height ratio</param>
		/// <param name="multiplier">Additional multiplier</param>
		/// <returns>Width and height of the layout.</returns>
		internal static Size CalcAutoFrame(IGraph graph, double averageNodeSize, double widthHeightRatio, double multiplier)
		{
			// ceil(sqrt(n)) cells per side, stretched to the ratio with the area kept. Example: 10
			// nodes, size 20, ratio 4 give a = 80, width 160, height 40 before the multiplier. The
			// ratio must be positive.
			double a = averageNodeSize * (double)Math.Ceiling(Math.Sqrt((double)graph.Nodes.Count));
			double width = a * (double)Math.Sqrt(widthHeightRatio);
			double height = a / (double)Math.Sqrt(widthHeightRatio);

			return new Size(width * multiplier, height * multiplier);
		}

		/// <summary>
		/// Distributes randomly in a rectangle with the given size the nodes that lie outside of it,
		/// or all nodes if the randomize parameter is true.
		/// </summary>
		/// <param name="rnd">Random number generator</param>
		/// <param name="randomize">Whether to randomize nodes positions</param>
		/// <param name="drawingArea">Width and height of the layout region.</param>
		internal void Randomize(Random rnd, bool randomize, Rect drawingArea)
		{
			Rect bounds;
			double x, y;

			foreach (GraphNode node in Nodes)
			{
				bounds = node.Bounds;

				if (!randomize && Interop.Contains(drawingArea, bounds))
					continue;

				// Keeps the node inside: for an area spanning 0..100 and a width of 20, x lies in
				// [10, 90). A node larger than the area can overflow it.
				x = drawingArea.Left + bounds.Width / 2 + rnd.NextDouble() * (drawingArea.Width - bounds.Width);
				y = drawingArea.Top + bounds.Height / 2 + rnd.NextDouble() * (drawingArea.Height - bounds.Height);

				node.Center = new Point(x, y);
			}
		}

		/// <summary>
		/// Gets a value associated with the Graph.
		/// </summary>
		/// <param name="key">The key of the data to be retrieved</param>
		/// <returns>The value as an Object</returns>
		public Object GetData(int key)
		{
			return _data[key];
		}

		/// <summary>
		/// Sets a new value to the Graph.
		/// </summary>
		/// <param name="key">The key of the data to be set</param>
		/// <param name="data">The new value to be set</param>
		public void SetData(int key, Object data)
		{
			_data[key] = data;
		}

		/// <summary>
		/// Gets a list of the nodes in the graph.
		/// </summary>
		public List<GraphNode> Nodes
		{
			get { return _nodes; }
		}

		/// <summary>
		/// Gets a list of the links between the nodes in the graph.
		/// </summary>
		public List<GraphLink> Links
		{
			get { return _links; }
		}

        internal Dictionary<INode, GraphNode> NodeMap
        {
            get { return nodeMap; }
        }
	}
}
