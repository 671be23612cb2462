/*
 * Holds the option set for a composite graph layout: the partition method, a desired subgraph size
 * and tolerance, whether trees are emphasized and subgraphs rotated, five optional layout
 * callbacks, and a units-per-pixel scale. The constructor gives every option a default. Each
 * property reads or writes its backing field directly, with no checks, so callers may change any
 * option in any order after construction.
 */
namespace IxvoTran.Layout
{
	using IxvoTran.Common;

	[Access(AccessType.Public)]
	internal class CompositeLayoutInfo
	{
		public CompositeLayoutInfo()
		{
			partitionMethod = PartitionMethod.BiconnectedComponents;
			desiredSubgraphSize = 32;
			tolerance = 0.2;
			emphasizeTrees = true;

			// All five callbacks start null, and their setters also accept null, so each callback
			// property can be null at any time.
			masterLayout = null;
			subtreeLayout = null;
			midtreeLayout = null;
			subgraphLayout = null;
			customLayout = null;

			rotateSubgraphs = true;

			// The float literal converts exactly to the double 1.0. This assignment runs after the
			// field initializer, which sets the same value.
			unitsPerPixel = 1.0f;

			useAdditionalPartitioning = false;
		}
		
		public PartitionMethod PartitionMethod
		{
			get { return partitionMethod; }
			set { partitionMethod = value; }
		}

		/// <summary>
		/// There is no range check, so a zero or negative size is stored as given.
		/// </summary>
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

		public LayoutCallback MasterLayout
		{
			get { return masterLayout; }
			set { masterLayout = value; }
		}

		public LayoutCallback SubtreeLayout
		{
			get { return subtreeLayout; }
			set { subtreeLayout = value; }
		}

		public LayoutCallback MidtreeLayout
		{
			get { return midtreeLayout; }
			set { midtreeLayout = value; }
		}

		public LayoutCallback SubgraphLayout
		{
			get { return subgraphLayout; }
			set { subgraphLayout = value; }
		}

		public LayoutCallback CustomLayout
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

		private PartitionMethod partitionMethod;
		private int desiredSubgraphSize;
		private double tolerance;
		private bool emphasizeTrees;
		private LayoutCallback masterLayout;
		private LayoutCallback subtreeLayout;
		private LayoutCallback midtreeLayout;
		private LayoutCallback subgraphLayout;
		private LayoutCallback customLayout;
		private bool rotateSubgraphs;
		private double unitsPerPixel = 1d;
		private bool useAdditionalPartitioning = false;
	}
}
