/*
 * Lays out the diagram's items with the grid algorithm, optionally splitting the graph into
 * interconnected pieces first. A single GridLayoutInfo is filled from the settings and reused for
 * every piece. When Root resolves to a node of the graph, only the piece containing it is
 * arranged, and the other pieces are left untouched and unregistered. StartNode and EndNode are
 * passed to the algorithm only when both lie in the piece being arranged. Each arranged piece is
 * moved, and its links are re-anchored, refreshed and registered. Then the minimal-area step,
 * ProcessRegisteredObjects and EndLayout run in that order.
 */
using System.ComponentModel;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxvoTran.Graphs;
using IxvoTran.Diagramming.Silverlight;
using IxvoTran.Layout;
using IGraph = IxvoTran.Layout.IGraph;
using ILink = IxvoTran.Layout.ILink;
using INode = IxvoTran.Layout.INode;
using GridLayoutInfo = IxvoTran.Layout.GridLayoutInfo;
using LayoutProgress = IxvoTran.Layout.LayoutProgress;


namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements a grid graph layout algorithm.
	/// </summary>
	[Description("Implements a grid graph layout algorithm.")]
	[ComVisible(true)]
	public class GridLayout : Layout
	{
		private DiagramNode _startNode;
		public DiagramNode StartNode
		{
			get { return this._startNode; }
			set { this._startNode = value; }
		}

		/// <summary>
		/// Counterpart of StartNode; if it is not in the same piece as StartNode, neither one is
		/// passed on.
		/// </summary>
		private DiagramNode _endNode;
		public DiagramNode EndNode
		{
			get { return this._endNode; }
			set { this._endNode = value; }
		}

		/// <summary>
		/// Copied into the algorithm's settings as Iterations.
		/// </summary>
		private int _iterations;
		[DefaultValue(3000)]
		[Description("The number iterations that should be performed.")]
		[Category("Settings")]
		public int Iterations
		{
			get { return this._iterations; }
			set { this._iterations = value; }
		}

		/// <summary>
		/// Copied into the algorithm's settings as GridSize.
		/// </summary>
		private double _gridSize;
		[DefaultValue(96.0)]
		[Description("The size of the virtual grid where nodes are placed.")]
		[Category("Settings")]
		public double GridSize
		{
			get { return this._gridSize; }
			set
			{
				this._gridSize = value;
			}
		}

		/// <summary>
		/// Copied as RandomSeed to the algorithm.
		/// </summary>
		private int _randomSeed = 0;
		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return this._randomSeed; }
			set
			{
				this._randomSeed = value;
			}
		}


		/// <summary>
		/// When set and found in the graph, limits the layout to the one piece that contains this
		/// node.
		/// </summary>
		private DiagramNode _root;
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return this._root; }
			set
			{
				this._root = value;
			}
		}


		/// <summary>
		/// Passed as the split flag to Split; when false, the whole graph is handled as one piece.
		/// </summary>
		private bool _splitGraph;
		[DefaultValue(true)]
		[Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		[Category("Settings")]
		public bool SplitGraph
		{
			get { return this._splitGraph; }
			set { this._splitGraph = value; }
		}

		/// <summary>
		/// Copied as UseLongestPath to the algorithm's settings.
		/// </summary>
		private bool useLongestPath = true;
		[DefaultValue(true)]
		[Description("A flag specifying whether to arrange nodes using the longest path in the graph as the main diagonal in the grid.")]
		[Category("Settings")]
		public bool UseLongestPath
		{
			get { return this.useLongestPath; }
			set { this.useLongestPath = value; }
		}

		/// <summary>
		/// Copied as TimeLimit; the unit is whatever the algorithm reads it as.
		/// </summary>
		private long _timeLimit;
		[DefaultValue(10000L)]
		[Description("A time-out value for the path-finding part of the grid layout algorithm.")]
		[Category("Settings")]
		public long TimeLimit
		{
			get { return this._timeLimit; }
			set { this._timeLimit = value; }
		}

		/// <summary>
		/// Initializes new instance of the <see cref="GridLayout"/> class.
		/// </summary>
		public GridLayout()
		{
			this._iterations = 3000;
			this._gridSize = 96.0;
			this._splitGraph = true;
			this._timeLimit = 10000;
		}

		/// <summary>
		/// Performs the layout operation on the given <see cref="DiagramItemCollection"/>.
		/// </summary>
		/// <param name="diagram">Diagram instance that is passed to the layout method.</param>
		/// <param name="items">Diagram items to be laid out.</param>
		/// <returns>True if all nodes of the specified groups was successfuly laid out.</returns>
		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			if (!this.ValidateSettings()) return false;

			this.StartLayout(diagram);

			FCGraph graph = this.BuildGraph(diagram, items);
			// Resolved on the whole graph before splitting, so each piece can be tested with
			// Contains against the same node object.
			IxvoTran.Layout.INode root = this.FindNode(graph, this._root);

			IGraph[] graphs = this.Split(graph, diagram, this._splitGraph, false);

			IxvoTran.Layout.GridLayout layout = new IxvoTran.Layout.GridLayout();
			LayoutProgress progress = this.CreateProgressDelegate();
			GridLayoutInfo info = new GridLayoutInfo();
			info.GridSize = this.GridSize;
			info.Iterations = this.Iterations;
			info.Margins = this.Margins;
			info.RandomSeed = this.RandomSeed;
			info.UseLongestPath = this.UseLongestPath;
			info.TimeLimit = this.TimeLimit;

			foreach (IxvoTran.Layout.IGraph g in graphs)
			{
				FCGraph graph2 = (FCGraph)g;
				if (root != null && !graph2.Nodes.Contains(root))
				{
					continue;
				}

				// Cleared for each piece so that endpoints found in an earlier piece are not
				// reused here.
				info.StartNode = null;
				info.EndNode = null;
				foreach (IxvoTran.Layout.INode n in graph2.Nodes)
				{
					FCNode node = (FCNode)n;
					if (node.Node == this._startNode) info.StartNode = node;
					if (node.Node == this._endNode) info.EndNode = node;
				}

				// Both endpoints are needed. If StartNode lies in one piece and EndNode in
				// another, every piece is arranged without endpoints.
				if (info.StartNode == null || info.EndNode == null)
				{
					info.StartNode = null;
					info.EndNode = null;
				}

				// Nodes are registered before the algorithm moves them.
				foreach (IxvoTran.Layout.INode n in graph2.Nodes)
				{
					FCNode node = (FCNode)n;
					this.RegisterNode(node.Node);
				}

				layout.Arrange(graph2, info, progress);

				// This overload of MoveGraph returns no offset, and no inner link points are
				// shifted afterwards.
				this.MoveGraph(graph2);

				foreach (FCLink l in graph2.Links)
				{
					DiagramLink link = l.Link;
					if (link.IgnoreLayout)
						continue;

					// Links the layout ignores keep their points and are not registered.
					this.UpdateLinkAnchoring(link, false, false);
					link.UpdateFromPoints();
					this.RegisterLink(link);
				}
			}

			this.ArrangeMinimalArea();
			this.ProcessRegisteredObjects();

			this.EndLayout(diagram);

			return true;
		}

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Grid layout"; }
		}

		/// <summary>
		/// Default margin of 10 by 10 for this layout.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(10, 10); }
		}
	}
}
