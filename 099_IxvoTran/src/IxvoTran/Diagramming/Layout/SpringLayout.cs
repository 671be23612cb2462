using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using IxvoTran.Layout;
using IxvoTran.Layout.Layout3D;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/SpringLayout.cs (the WPF copy;
	// its synchronous path) onto this platform's engines SpringLayout2 / SpringLayout3D over
	// IxvoTran.Layout.LayoutSettings (root of 099), following the other layouts of this folder.
	/// <summary>
	/// Implements the Spring-Embedder graph layout algorithm: linked nodes attract each other like
	/// springs and all nodes repel each other, until the forces balance.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(SpringLayout), "Layout.SpringLayout")]
	[Description("Implements the Spring-Embedder graph layout algorithm.")]
	public class SpringLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the SpringLayout class.
		/// </summary>
		public SpringLayout()
		{
			stretch = 70;
			iterationCount = 200;
			nodeDistance = 100;
			minimizeCrossings = true;
			splitGraph = true;
			repulsionFactor = 150;
			layoutArea = RectangleF.Empty;
			layoutMethod = SpringLayoutMethod.FruchtermanReingold;
			surface = Surface.Sphere;
			linkType = SpringLayoutLinkType.Straight;
		}

		/// <summary>
		/// For rounded links the nodes are first placed with straight links; the links then become
		/// Bezier curves whose inner control points take part in a short, coarse second pass.
		/// </summary>
		internal override DiagramGraph BeginArrange(Diagram diagram, DiagramItemCollection items)
		{
			if (linkType == SpringLayoutLinkType.Rounded)
			{
				SpringLayout straight = CreateStraightLayout();
				straight.Arrange(diagram, items);

				foreach (DiagramLink link in diagram.Links)
				{
					if (items != null && !items.Contains(link))
						continue;
					link.Shape = LinkShape.Bezier;
					link.SegmentCount = 1;
				}
			}

			return base.BeginArrange(diagram, items);
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, false, true, true, false,
				linkType == SpringLayoutLinkType.Rounded);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			ILayoutNode rootNode = FindNode(graph, root);
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, splitGraph, false);
			if (rootNode != null)
				graphs = FilterGraphs(graphs, rootNode);

			foreach (IGraph component in graphs)
			{
				mergePathSegments(component);
				mergePathSegmentsToSuccessor(component);
			}

			if (EnableParallelism && graphs.Length > 1)
			{
				ParallelOptions options = new ParallelOptions();
				options.MaxDegreeOfParallelism = MaxDegreeOfParallelism;
				Parallel.ForEach(graphs, options, component => CreateEngine().Arrange(component, CreateSettings(), null));
			}
			else
			{
				ProgressCallback progress = getProgressCallback();
				foreach (IGraph component in graphs)
					CreateEngine().Arrange(component, CreateSettings(), progress);
			}

			// Without a split the one graph stays where the engine placed it (in LayoutArea).
			if (splitGraph)
			{
				foreach (IGraph component in graphs)
					restoreMergedSegments(component, true);
				endLayout();
			}

			return graphs;
		}

		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			foreach (IGraph component in components)
			{
				DiagramGraph g = (DiagramGraph)component;
				if (linkType == SpringLayoutLinkType.Straight)
				{
					foreach (ILinkOwner graphLink in g.Links)
					{
						DiagramLink link = graphLink.Owner as DiagramLink;
						if (link != null && !link.IgnoreLayout && !link.IsReflexive)
						{
							link.Shape = LinkShape.Polyline;
							link.SegmentCount = 1;
						}
					}
				}

				g.Offset = new PointF(dx, dy);
				g.ApplyOffset();
			}

			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null && linkType == SpringLayoutLinkType.Straight)
						adjustLinkEnds(link, false, false);
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		private SpringLayout2 CreateEngine()
		{
			SpringLayout2 engine = layout3D ? new SpringLayout3D() : new SpringLayout2();
			engine.Stretch = stretch;
			return engine;
		}

		/// <summary>
		/// The coarse pass of rounded links turns crossing minimization off, runs 10 iterations and
		/// uses a third of the node distance.
		/// </summary>
		private LayoutSettings CreateSettings()
		{
			bool rounded = linkType == SpringLayoutLinkType.Rounded;
			LayoutSettings settings;
			if (layout3D)
			{
				SurfaceLayoutSettings surfaceSettings = new SurfaceLayoutSettings();
				surfaceSettings.Surface3D = surface;
				settings = surfaceSettings;
			}
			else
			{
				settings = new LayoutSettings();
			}
			settings.IterationCount = rounded ? 10 : iterationCount;
			settings.NodeDistance = rounded ? nodeDistance / 3 : nodeDistance;
			settings.MinimizeCrossings = rounded ? false : minimizeCrossings;
			settings.EnableClusters = enableClusters;
			settings.RepulsionFactor = repulsionFactor;
			settings.RandomSeed = randomSeed;
			settings.Randomize = randomize;
			settings.LayoutArea = layoutArea;
			settings.LayoutMethod = layoutMethod;
			return settings;
		}

		private SpringLayout CreateStraightLayout()
		{
			SpringLayout straight = new SpringLayout();
			straight.Anchoring = Anchoring;
			straight.EnableClusters = enableClusters;
			straight.IterationCount = iterationCount;
			straight.KeepGroupLayout = KeepGroupLayout;
			straight.Margins = Margins;
			straight.MinimizeCrossings = minimizeCrossings;
			straight.MultipleGraphsPlacement = MultipleGraphsPlacement;
			straight.NodeDistance = nodeDistance;
			straight.RepulsionFactor = repulsionFactor;
			straight.Root = root;
			straight.SplitGraph = splitGraph;
			straight.Stretch = stretch;
			straight.RandomSeed = randomSeed;
			straight.Randomize = randomize;
			straight.LayoutArea = layoutArea;
			straight.LayoutMethod = layoutMethod;
			return straight;
		}

		#region Properties

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Spring"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets how much the spring force weakens for nodes with many links (percent).
		/// </summary>
		[Browsable(false)]
		[DefaultValue(70.0)]
		public double Stretch
		{
			get { return stretch; }
			set { stretch = value; }
		}

		/// <summary>
		/// Gets or sets the number of iterations.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(200)]
		public int IterationCount
		{
			get { return iterationCount; }
			set { iterationCount = value; }
		}

		/// <summary>
		/// Gets or sets the desired distance between linked nodes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(100f)]
		public float NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether the layout tries to remove link crossings.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool MinimizeCrossings
		{
			get { return minimizeCrossings; }
			set { minimizeCrossings = value; }
		}

		/// <summary>
		/// Gets or sets whether weakly connected nodes are gathered in clusters.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool EnableClusters
		{
			get { return enableClusters; }
			set { enableClusters = value; }
		}

		/// <summary>
		/// Gets or sets whether the independent graphs are arranged one by one and placed beside
		/// each other.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		/// <summary>
		/// Gets or sets how strongly nodes repel each other.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(150.0)]
		public double RepulsionFactor
		{
			get { return repulsionFactor; }
			set { repulsionFactor = value; }
		}

		/// <summary>
		/// Gets or sets the seed of the random numbers (0: a new seed each time).
		/// </summary>
		[Browsable(false)]
		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return randomSeed; }
			set { randomSeed = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes start from random places.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool Randomize
		{
			get { return randomize; }
			set { randomize = value; }
		}

		/// <summary>
		/// Gets or sets the area random starting places are taken from.
		/// </summary>
		[Category("Settings")]
		public RectangleF LayoutArea
		{
			get { return layoutArea; }
			set { layoutArea = value; }
		}

		/// <summary>
		/// Gets or sets the force model.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(SpringLayoutMethod), "FruchtermanReingold")]
		public SpringLayoutMethod LayoutMethod
		{
			get { return layoutMethod; }
			set { layoutMethod = value; }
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
		/// Gets or sets whether the nodes are arranged on a 3D surface (their positions are kept in
		/// the View3D.Position layout trait) and projected.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool Layout3D
		{
			get { return layout3D; }
			set { layout3D = value; }
		}

		/// <summary>
		/// Gets or sets the 3D surface of a 3D layout.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Surface), "Sphere")]
		public Surface Surface
		{
			get { return surface; }
			set { surface = value; }
		}

		/// <summary>
		/// Gets or sets the shape of the links.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(SpringLayoutLinkType), "Straight")]
		public SpringLayoutLinkType LinkType
		{
			get { return linkType; }
			set { linkType = value; }
		}

		#endregion

		private double stretch;
		private int iterationCount;
		private float nodeDistance;
		private bool minimizeCrossings;
		private bool enableClusters;
		private bool splitGraph;
		private double repulsionFactor;
		private int randomSeed;
		private bool randomize;
		private RectangleF layoutArea;
		private SpringLayoutMethod layoutMethod;
		private DiagramNode root;
		private bool layout3D;
		private Surface surface;
		private SpringLayoutLinkType linkType;
	}
}
