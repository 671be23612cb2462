/*
 * Holds the settings for a partitioned layout: how the graph is split, the target subgraph size
 * and tolerance, and the layout callbacks applied to partitions. Every property is a plain get/set
 * over its field with no range check, so any value, including a negative size or tolerance, passes
 * through unchanged.
 */
namespace A
{
	using IxvoTran.Layout;
	using System.Windows;
	using IxvoTran.Diagramming.Wpf;
	using IxvoTran.Graphs;

	/// <summary>
	/// Option set for a partitioned layout. The PartitionLayoutCallback slots stay null until a caller assigns them.
	/// </summary>
	[RZ(IZ.O)]
	class CompositeLayoutOptions
	{
		/// <summary>
		/// Defaults to BiconnectedComponents in the constructor.
		/// </summary>
		private PartitionMethod partitionMethod;
		/// <summary>
		/// Defaults to 32; read together with tolerance, whose default is 0.2.
		/// </summary>
		private int desiredSubgraphSize;
		private double tolerance;
		/// <summary>
		/// Tree emphasis and subgraph rotation both start enabled, while additional partitioning
		/// starts disabled.
		/// </summary>
		private bool emphasizeTrees;
		private PartitionLayoutCallback masterLayout;
		private PartitionLayoutCallback subtreeLayout;
		private PartitionLayoutCallback midtreeLayout;
		private PartitionLayoutCallback subgraphLayout;
		private PartitionLayoutCallback customLayout;
		private bool rotateSubgraphs;
		private bool useAdditionalPartitioning;
		/// <summary>
		/// Scale between layout units and pixels; 1 means they are equal.
		/// </summary>
		private double unitsPerPixel = 1;

		public CompositeLayoutOptions()
		{
			partitionMethod = PartitionMethod.BiconnectedComponents;
			desiredSubgraphSize = 32;
			tolerance = 0.2;
			emphasizeTrees = true;
			masterLayout = null;
			subtreeLayout = null;
			midtreeLayout = null;
			subgraphLayout = null;
			customLayout = null;
			rotateSubgraphs = true;
			unitsPerPixel = 1;
			useAdditionalPartitioning = false;
		}

		public PartitionMethod PartitionMethod
		{
			get { return partitionMethod; }
			set { partitionMethod = value; }
		}

		public int DesiredSubgraphSize
		{
			get { return desiredSubgraphSize; }
			set { desiredSubgraphSize = value; }
		}

		public double Tolerance
		{
			get { return tolerance; }
			set { tolerance = value; }
		}

		public bool EmphasizeTrees
		{
			get { return emphasizeTrees; }
			set { emphasizeTrees = value; }
		}

		/// <summary>
		/// Each callback takes a partition's graph and its items and returns a bool; a null slot is
		/// simply stored and returned, and the setter does not replace it with a default.
		/// </summary>
		public PartitionLayoutCallback MasterLayout
		{
			get { return masterLayout; }
			set { masterLayout = value; }
		}

		public PartitionLayoutCallback SubtreeLayout
		{
			get { return subtreeLayout; }
			set { subtreeLayout = value; }
		}

		public PartitionLayoutCallback MidtreeLayout
		{
			get { return midtreeLayout; }
			set { midtreeLayout = value; }
		}

		public PartitionLayoutCallback SubgraphLayout
		{
			get { return subgraphLayout; }
			set { subgraphLayout = value; }
		}

		public PartitionLayoutCallback CustomLayout
		{
			get { return customLayout; }
			set { customLayout = value; }
		}

		public bool RotateSubgraphs
		{
			get { return rotateSubgraphs; }
			set { rotateSubgraphs = value; }
		}

		public bool UseAdditionalPartitioning
		{
			get { return useAdditionalPartitioning; }
			set { useAdditionalPartitioning = value; }
		}

		public double UnitsPerPixel
		{
			get { return unitsPerPixel; }
			set { unitsPerPixel = value; }
		}
	}
}
