namespace A
{
	using IxvoTran.Layout;
	using System.Windows;
	using IxvoTran.Diagramming.Wpf;
	using IxvoTran.Graphs;

	/// <summary>
	/// Option set for a partitioned layout. The UBO slots stay null until a caller assigns them.
	/// </summary>
	[RZ(IZ.O)]
	class GBO
	{
		private PartitionMethod partitionMethod;
		private int desiredSubgraphSize;
		private double tolerance;
		private bool emphasizeTrees;
		private UBO masterLayout;
		private UBO subtreeLayout;
		private UBO midtreeLayout;
		private UBO subgraphLayout;
		private UBO customLayout;
		private bool rotateSubgraphs;
		private bool useAdditionalPartitioning;
		private double unitsPerPixel = 1;

		public GBO()
		{
			// Defaults: split by biconnected components, aim for 32 nodes per subgraph, tolerance
			// 0.2, emphasize trees and rotate subgraphs, with no extra partitioning.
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
			// Not validated; zero or negative values are stored as given.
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

		public UBO MasterLayout
		{
			get { return masterLayout; }
			set { masterLayout = value; }
		}

		public UBO SubtreeLayout
		{
			get { return subtreeLayout; }
			set { subtreeLayout = value; }
		}

		public UBO MidtreeLayout
		{
			get { return midtreeLayout; }
			set { midtreeLayout = value; }
		}

		public UBO SubgraphLayout
		{
			get { return subgraphLayout; }
			set { subgraphLayout = value; }
		}

		public UBO CustomLayout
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

		/// <summary>
		/// Starts at 1, so layout units equal pixels until a caller changes it.
		/// </summary>
		public double UnitsPerPixel
		{
			get { return unitsPerPixel; }
			set { unitsPerPixel = value; }
		}
	}
}
