/*
 * Holds the settings for a partition-based layout: the partitioning method, the desired subgraph
 * size and tolerance, tree emphasis, subgraph rotation, units per pixel, extra partitioning, and
 * the LinkPredicate delegates for the master, subtree, midtree, subgraph and custom layouts. An
 * async LinkPredicateAsync variant is also held for subgraph layout. After construction every
 * delegate is null.
 */
using IxvoTran.Layout;

internal class PartitionLayoutOptions
{
	public PartitionLayoutOptions()
	{
		partitionMethod = PartitionMethod.BiconnectedComponents;
		desiredSubgraphSize = 32;
		tolerance = 0.2f;
		emphasizeTrees = true;

		// The layout delegates start null, so a consumer gets no delegate for any role it has not
		// assigned.
		masterLayout = null;
		subtreeLayout = null;
		midtreeLayout = null;
		subgraphLayout = null;
		customLayout = null;
		rotateSubgraphs = true;

		unitsPerPixel = 1.0f;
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
	
	public float Tolerance
	{
		get { return tolerance; }
		set { tolerance = value; }
	}
	
	public bool EmphasizeTrees
	{
		get { return emphasizeTrees; }
		set { emphasizeTrees = value; }
	}
	
	public LinkPredicate MasterLayout
	{
		get { return masterLayout; }
		set { masterLayout = value; }
	}
	
	public LinkPredicate SubtreeLayout
	{
		get { return subtreeLayout; }
		set { subtreeLayout = value; }
	}
	
	public LinkPredicate MidtreeLayout
	{
		get { return midtreeLayout; }
		set { midtreeLayout = value; }
	}
	
	public LinkPredicate SubgraphLayout
	{
		get { return subgraphLayout; }
		set { subgraphLayout = value; }
	}
	
	/// <summary>
	/// This property has no line in the constructor, so it starts at the field's default of null.
	/// </summary>
	public LinkPredicateAsync AsyncSubgraphLayout
	{
		get { return asyncSubgraphLayout; }
		set { asyncSubgraphLayout = value; }
	}
	
	public LinkPredicate CustomLayout
	{
		get { return customLayout; }
		set { customLayout = value; }
	}

	public bool RotateSubgraphs
	{
		get { return rotateSubgraphs; }
		set { rotateSubgraphs = value; }
	}
	
	public float UnitsPerPixel
	{
		get { return unitsPerPixel; }
		set { unitsPerPixel = value; }
	}
	
	public bool UseAdditionalPartitioning
	{
		get { return useAdditionalPartitioning; }
		set { useAdditionalPartitioning = value; }
	}
	
	PartitionMethod partitionMethod;
	int desiredSubgraphSize;
	float tolerance;
	bool emphasizeTrees;
	
	LinkPredicate masterLayout;
	LinkPredicate subtreeLayout;
	LinkPredicate midtreeLayout;
	LinkPredicate subgraphLayout;
	LinkPredicateAsync asyncSubgraphLayout;
	LinkPredicate customLayout;
	bool rotateSubgraphs;
	
	/// <summary>
	/// The field initializer and the constructor both set this to 1.0, so it is 1.0 either way.
	/// </summary>
	float unitsPerPixel = 1.0f;
	bool useAdditionalPartitioning; 
}
