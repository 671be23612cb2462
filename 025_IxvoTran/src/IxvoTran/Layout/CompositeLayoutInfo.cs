using System.Windows;

using IxvoTran.Diagramming;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Identifies additional parameters for composite layout.
	/// </summary>
	[Access(AccessType.Public)]
	internal class CompositeLayoutInfo
	{
		/// <summary>
		/// Also set to 1 in the constructor.
		/// </summary>
		private double unitsPerPixel = 1;

		PartitionMethod partitionMethod;
		int desiredSubgraphSize;
		double tolerance;
		bool emphasizeTrees;

		LayoutCallback masterLayout;
		LayoutCallback subtreeLayout;
		LayoutCallback midtreeLayout;
		LayoutCallback subgraphLayout;

		/// <summary>
		/// The asynchronous callbacks are not set in the constructor and stay null until assigned.
		/// </summary>
		AsyncLayoutCallback masterLayoutAsync;
		AsyncLayoutCallback subtreeLayoutAsync;
		AsyncLayoutCallback midtreeLayoutAsync;
		AsyncLayoutCallback subgraphLayoutAsync;

		LayoutCallback customLayout;

		bool rotateSubgraphs;
		bool useAdditionalPartitioning;

		/// <summary>
		/// Initializes a new instance of the <b>CompositeLayoutInfo</b> class.
		/// </summary>
		public CompositeLayoutInfo()
		{
			partitionMethod = PartitionMethod.BiconnectedComponents;
			// With Tolerance 0.2, sizes of about 26 to 38 nodes are treated as close enough, if
			// the tolerance is applied as a fraction.
			desiredSubgraphSize = 32;
			tolerance = 0.2;
			emphasizeTrees = true;

			// A null callback leaves the choice of algorithm for that kind of subgraph to the
			// composite layout.
			masterLayout = null;
			subtreeLayout = null;
			midtreeLayout = null;
			subgraphLayout = null;

			// When set, this is used for every subgraph instead of the other callbacks.
			customLayout = null;

			rotateSubgraphs = true;
			unitsPerPixel = 1;
			// Off by default, because splitting leaves into parts of at most 4 nodes builds much
			// larger subgraph trees.
			useAdditionalPartitioning = false;
		}

		/// <summary>
		/// Gets or sets a value determining the method to be used for graph partitioning.
		/// </summary>
		public PartitionMethod PartitionMethod
		{
		  get { return partitionMethod; }
		  set { partitionMethod = value; }
		}
		
		/// <summary>
		/// Gets or sets a value determining the desired number of nodes in a subgraph.
		/// </summary>
		public int DesiredSubgraphSize
		{
			get { return desiredSubgraphSize; }
			set { desiredSubgraphSize = value; }
		}

		/// <summary>
		/// Gets or sets a value that adjusts how close to the desired size a subgraph should be.
		/// Applies only to <b>CohesionMetric</b>.
		/// </summary>
		public double Tolerance
		{
			get { return tolerance; }
			set { tolerance = value; }
		}
		
		/// <summary>
		/// Gets or sets a value that determines whether the partitioner should decompose the
		/// graph into a tree of subgraphs or just produce a flat sequence of partitions.
		/// </summary>
		public bool EmphasizeTrees
		{
			get { return emphasizeTrees; }
			set { emphasizeTrees = value; }
		}
		
		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of the top-most
		/// super-subgraph.
		/// </summary>
		public LayoutCallback MasterLayout
		{
			get { return masterLayout; }
			set { masterLayout = value; }
		}
		
		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of the subgraphs
		/// that are subtrees of other subgraphs.
		/// </summary>
		public LayoutCallback SubtreeLayout
		{
			get { return subtreeLayout; }
			set { subtreeLayout = value; }
		}
		
		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of the "mid-tree"
		/// subgraphs. All subgraphs that are neither subtrees or the master graph are "mid-tree"
		/// subgraphs.
		/// </summary>
		public LayoutCallback MidtreeLayout
		{
			get { return midtreeLayout; }
			set { midtreeLayout = value; }
		}
		
		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of the leaf-subgraphs
		/// that were found during graph partitioning.
		/// </summary>
		public LayoutCallback SubgraphLayout
		{
			get { return subgraphLayout; }
			set { subgraphLayout = value; }
		}

		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of the top-most
		/// super-subgraph in an separate thread.
		/// </summary>
		public AsyncLayoutCallback AsyncMasterLayout
		{
			get { return masterLayoutAsync; }
			set { masterLayoutAsync = value; }
		}

		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of the subgraphs
		/// that are subtrees of other subgraphs in an separate thread.
		/// </summary>
		public AsyncLayoutCallback AsyncSubtreeLayout
		{
			get { return subtreeLayoutAsync; }
			set { subtreeLayoutAsync = value; }
		}

		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of the "mid-tree"
		/// subgraphs in an separate thread. All subgraphs that are neither subtrees or 
		/// the master graph are "mid-tree" subgraphs.
		/// </summary>
		public AsyncLayoutCallback AsyncMidtreeLayout
		{
			get { return midtreeLayoutAsync; }
			set { midtreeLayoutAsync = value; }
		}

		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of the leaf-subgraphs
		/// that were found during graph partitioning in an separate thread.
		/// </summary>
		public AsyncLayoutCallback AsyncSubgraphLayout
		{
			get { return subgraphLayoutAsync; }
			set { subgraphLayoutAsync = value; }
		}
		
		/// <summary>
		/// Gets or sets the layout algorithm used to arrange the elements of any subgraph in
		/// the layout. This algorithm overrides all other user-provided algorithms.
		/// </summary>
		public LayoutCallback CustomLayout
		{
			get { return customLayout; }
			set { customLayout = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether each left-child subgraph in the
		/// tree can be positioned at an orientation normal to each parent subgraph.
		/// </summary>
		public bool RotateSubgraphs
		{
			get { return rotateSubgraphs; }
			set { rotateSubgraphs = value; }
		}
		
		/// <summary>
		/// Gets or sets a value that determines whether the leaf subgraphs should be 
		/// partitioned further until all subgraphs become simple connected components of 
		/// at most 4 nodes each. This may positively affect the time for partitioning, but
		/// would lead to much larger subgraph trees, which may in turn increase the time for
		/// layout. Use this setting only when dealing with large sparse graphs.
		/// </summary>
		public bool UseAdditionalPartitioning
		{
			get { return useAdditionalPartitioning; }
			set { useAdditionalPartitioning = value; }
		}

		/// <summary>
		/// The distance of one unit within the graph to the layout it is projected.
		/// </summary>
		public double UnitsPerPixel
		{
			// Converts graph units to the layout's pixel distance. The default of 1 means no
			// scaling.
			get { return unitsPerPixel; }
			set { unitsPerPixel = value; }
		}
	}
}
