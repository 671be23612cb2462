using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/GridLayout.cs (the MAUI copy) onto
	// this platform's engine GridLayout3 / GridLayoutSettings (root of 099).
	/// <summary>
	/// Arranges the nodes in the cells of a grid, so that linked nodes are in near cells.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(GridLayout), "Layout.GridLayout")]
	[Description("Arranges the nodes of a diagram in the cells of a grid.")]
	public class GridLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the GridLayout class.
		/// </summary>
		public GridLayout()
		{
			iterations = 3000;
			gridSize = 25;
			splitGraph = true;
			timeLimit = 10000;
			useLongestPath = true;
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			ILayoutNode rootNode = FindNode(graph, root);
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, splitGraph, false);
			if (rootNode != null)
				graphs = FilterGraphs(graphs, rootNode);

			return ArrangeGraphs(graphs, (component, progress) =>
				new GridLayout3().ArrangeWithProgress(component, CreateSettings(component), progress), true);
		}

		/// <summary>
		/// The links are laid between their nodes again and then routed by the diagram's router.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			OffsetComponents(components, dx, dy);

			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null)
					{
						adjustLinkEnds(link, false, false);
						link.UpdateFromPoints();
					}
				}
			}

			foreach (DiagramLink link in diagram.Links)
				link.Route();

			emptyProviders();
			UpdateLinks(diagram);
		}

		/// <summary>
		/// The start and end nodes are used only as a pair within one graph.
		/// </summary>
		private GridLayoutSettings CreateSettings(IGraph graph)
		{
			GridLayoutSettings settings = new GridLayoutSettings(iterations, gridSize, Margins);
			settings.RandomSeed = randomSeed;
			settings.TimeLimit = timeLimit;
			settings.UseLongestPath = useLongestPath;
			ILayoutNode start = FindNode(graph, startNode);
			ILayoutNode end = FindNode(graph, endNode);
			if (start != null && end != null)
			{
				settings.StartNode = start;
				settings.EndNode = end;
			}
			return settings;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Grid"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(10, 10); }
		}

		/// <summary>
		/// Gets or sets the node placed in the first cell of the longest path.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode StartNode
		{
			get { return startNode; }
			set { startNode = value; }
		}

		/// <summary>
		/// Gets or sets the node placed in the last cell of the longest path.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode EndNode
		{
			get { return endNode; }
			set { endNode = value; }
		}

		/// <summary>
		/// Gets or sets how many times the layout tries to improve the placement.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(3000)]
		public int Iterations
		{
			get { return iterations; }
			set { iterations = value; }
		}

		/// <summary>
		/// Gets or sets the size of the grid's cells.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(25f)]
		public float GridSize
		{
			get { return gridSize; }
			set { gridSize = value; }
		}

		/// <summary>
		/// Gets or sets the seed of the random numbers.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return randomSeed; }
			set { randomSeed = value; }
		}

		/// <summary>
		/// Gets or sets whether each independent graph gets its own grid.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		/// <summary>
		/// Gets or sets the node that must be in the arranged graph.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return root; }
			set { root = value; }
		}

		/// <summary>
		/// Gets or sets whether the longest path of the graph is placed on one row first.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool UseLongestPath
		{
			get { return useLongestPath; }
			set { useLongestPath = value; }
		}

		/// <summary>
		/// Gets or sets the time, in milliseconds, the layout may spend.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(10000L)]
		public long TimeLimit
		{
			get { return timeLimit; }
			set { timeLimit = value; }
		}

		private DiagramNode startNode;
		private DiagramNode endNode;
		private int iterations;
		private float gridSize;
		private int randomSeed;
		private bool splitGraph;
		private DiagramNode root;
		private bool useLongestPath;
		private long timeLimit;
	}
}
