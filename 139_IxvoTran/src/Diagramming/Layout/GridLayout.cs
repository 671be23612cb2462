using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements a grid graph layout algorithm.
	/// </summary>
	[ComVisible(true)]
	[Description("Implements a grid graph layout algorithm.")]
	public class GridLayout : Layout
	{
		#region Layout Members

		/// <summary>
		/// Initializes a new instance of the <b>GridLayout</b> class.
		/// </summary>
		public GridLayout()
		{
			// Defaults here match the DefaultValue attributes below: 3000 iterations, grid size
			// 96, splitting on, and a time limit of 10000.
			this._startNode = null;
			this._endNode = null;
			_iterations = 3000;
			_gridSize = 96;
			_splitGraph = true;
			_timeLimit = 10000;
		}

		/// <summary>
		/// Overloads the ArrangeCore() method.
		/// </summary>
		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			StartLayout(diagram);

			FCGraph graph = BuildGraph(diagram, items);
			IxvoTran.Layout.INode root = FindNode(graph, this._root);

			// split the graph into subgraphs
			// arrange the subgraphs independently
			IxvoTran.Layout.IGraph[] subGraphs = Split(graph, diagram, _splitGraph, false);

			// ignore the subgraphs in which the the root cannot be placed
			if (root != null)
				subGraphs = Filter(subGraphs, root);

			foreach (FCGraph g in subGraphs)
			{
				// Nodes and links are registered before any arrangement, and
				// ProcessRegisteredObjects below runs only after every subgraph is placed.
				RegisterNodes(g);
				RegisterLinks(g);
			}

			// create a grid layout object
			GridLayoutInfo layouInfo = CreateLayoutInfo();
			// One layouter and one info object are shared by all subgraphs, so settings copied
			// into the info apply to each subgraph in turn.
			IxvoTran.Layout.GridLayout layouter = CreateLayout();

			// create a progress delegate to display the progress
			// of the algorithm
			IxvoTran.Layout.LayoutProgress progress = CreateProgressDelegate();

			// arrange each subgraph independently
			foreach (FCGraph g in subGraphs)
			{
				// ignore the subgraphs in which the the root cannot be placed
				if ((root != null) && (!g.Nodes.Contains(root)))
					continue;

				// apply the user settings
				if (this._startNode != null)
					layouInfo.StartNode = FindNode(g, _startNode);

				// FindNode searches only the current subgraph, so a start or end node that lives
				// in another subgraph resolves to null here.
				if (this._endNode != null)
					layouInfo.EndNode = FindNode(g, _endNode);

				// invalidate the user settings
				if ((layouInfo.StartNode == null) ||
					(layouInfo.EndNode == null))
				{
					// Start and end nodes are used only as a pair: if either one is not found in
					// this subgraph, both are cleared so the algorithm never gets a lone endpoint.
					// The values persist on the shared info object, so a later subgraph that lacks
					// a node falls back to no endpoints.
					layouInfo.StartNode = null;
					layouInfo.EndNode = null;
				}

				// arrange the subgraph
				layouter.Arrange(g, layouInfo, progress);
			}

			// arrange the subgraphs on the canvas
			foreach (FCGraph g in subGraphs)
				MoveGraph(g, true);

			// Subgraphs are first moved one by one, then packed together; node positions are
			// synced only after both steps, so the diagram sees just the final placement.
			ArrangeMinimalArea();

			foreach (FCGraph g in subGraphs)
				g.Sync();

			// update the link styles
			foreach (FCGraph g in subGraphs)
			{
				foreach (AbstractFCLink l in g.Links)
				{
					DiagramLink link = l.Owner as DiagramLink;
					if (link == null)
						continue;

					// Links are refreshed only after Sync, so their points follow the nodes' final
					// positions.
					UpdateLinkAnchoring(link, false, false);
					link.UpdateFromPoints();
				}
			}

			ProcessRegisteredObjects();

			EndLayout(diagram);

			return true;
		}

		/// <summary>
		/// Creates the layout object.
		/// </summary>
		private IxvoTran.Layout.GridLayout CreateLayout()
		{
			IxvoTran.Layout.GridLayout layouter = new IxvoTran.Layout.GridLayout();

			return layouter;
		}

		/// <summary>
		/// Creates the layout info object.
		/// </summary>
		private GridLayoutInfo CreateLayoutInfo()
		{
			// Settings are copied once per ArrangeCore call, so changing a property during a
			// layout has no effect until the next call.
			GridLayoutInfo info = new GridLayoutInfo
			{
				GridSize = this.GridSize,
				Iterations = this.Iterations,
				Margins = this.Margins,
				RandomSeed = this.RandomSeed,
				UseLongestPath = this.UseLongestPath,
				TimeLimit = this.TimeLimit
			};

			return info;
		}

		/// <summary>
		/// Overloads the Name property.
		/// </summary>
		public override string Name
		{
			get { return "Grid layout"; }
		}

		/// <summary>
		/// Overloads the DefaultMarginValue.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get
			{
				return new Size(10, 10);
			}
		}

		#endregion

		/// <summary>
		/// Start, end and root are stored as plain objects and matched to graph nodes through
		/// FindNode.
		/// </summary>
		private object _startNode;
		private object _endNode;
		private int _iterations;
		private double _gridSize;
		private object _root;
		private bool _splitGraph;
		private long _timeLimit;
		private int _randomSeed = 0;

		/// <summary>
		/// Gets or sets the node the layout algorithm should start the path from.
		/// </summary>
		public object StartNode
		{
			get { return this._startNode; }
			set { this._startNode = value; }
		}

		/// <summary>
		/// Gets or sets the node the layout algorithm should end its path with.
		/// </summary>
		public object EndNode
		{
			get { return this._endNode; }
			set { this._endNode = value; }
		}

		/// <summary>
		/// Gets or sets the number iterations that should be performed.
		/// </summary>
		[Category("Settings")]
		[Description("The number iterations that should be performed.")]
		[DefaultValue(3000)]
		public int Iterations
		{
			get { return this._iterations; }
			set { this._iterations = value; }
		}

		/// <summary>
		/// Gets or sets the size of the virtual grid where nodes are placed.
		/// </summary>
		[Category("Settings")]
		[Description("The size of the virtual grid where nodes are placed.")]
		[DefaultValue(96.0)]
		public double GridSize
		{
			get { return this._gridSize; }
			set { this._gridSize = value; }
		}

		/// <summary>
		/// Gets or sets the random seed used to arrange unconnected nodes.
		/// </summary>
		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return this._randomSeed; }
			set { this._randomSeed = value; }
		}

		/// <summary>
		/// Specifies whether to split the graph to its interconnected subgraphs
		/// and arrange the subgraphs independently.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get { return this._splitGraph; }
			set { this._splitGraph = value; }
		}

		/// <summary>
		/// Gets or sets the root of the output graph.
		/// </summary>
		[DefaultValue(null)]
		public object Root
		{
			get { return _root; }
			set { _root = value; }
		}

		bool useLongestPath = true;

		/// <summary>
		/// A flag specifying whether to arrange nodes using the longest path in the graph
		/// as the main diagonal in the grid.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		[Description("A flag specifying whether to arrange nodes using the longest path in the graph "
		  + "as the main diagonal in the grid.")]
		public bool UseLongestPath
		{
			get { return useLongestPath; }
			set { useLongestPath = value; }
		}

		/// <summary>
		/// Gets or sets a time-out value for the path-finding part of
		/// the grid layout algorithm.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(10000L)]
		[Description("A time-out value for the path-finding part of the grid layout algorithm.")]
		public long TimeLimit
		{
			get { return _timeLimit; }
			set { _timeLimit = value; }
		}
	}
}
