/// <summary>
/// Provides settings for the partition layout.
/// </summary>
internal class TreeLayoutOptions
{
    /// <summary>
    /// Default settings: biconnected-component partitioning aiming for subgraphs of about 32
    /// vertices, with trees emphasized and subgraphs rotated. No layout algorithms are chosen.
    /// </summary>
    public TreeLayoutOptions()
    {
        partitionMethod = IxvoTran.Layout.PartitionMethod.BiconnectedComponents;
        desiredSubgraphSize = 32;
        // Deviation from DesiredSubgraphSize that is still accepted.
        tolerance = 0.2;
        emphasizeTrees = true;
        // The per-part layouts start as null. The constructor does not assign the Async* filters,
        // so they also stay null.
        masterLayout = null;
        subtreeLayout = null;
        midtreeLayout = null;
        subgraphLayout = null;
        customLayout = null;
        rotateSubgraphs = true;
        // Source vertices are taken as one unit per pixel unless this is changed.
        unitsPerPixel = 1.0;
        // Additional partitioning is off unless enabled explicitly.
        useAdditionalPartitioning = false;
    }

    #region Properties

    private IxvoTran.Layout.PartitionMethod partitionMethod;
    /// <summary>
    /// Specifies the partition method to use.
    /// </summary>
    public IxvoTran.Layout.PartitionMethod PartitionMethod
    {
        get { return partitionMethod; }
        set { partitionMethod = value; }
    }


    private int desiredSubgraphSize;
    /// <summary>
    /// Gets or sets the desired size for a subgraph.
    /// </summary>
    public int DesiredSubgraphSize
    {
        get { return desiredSubgraphSize; }
        set { desiredSubgraphSize = value; }
    }


    private double tolerance;
    /// <summary>
    /// Gets or sets the acceptable tolerance for deviation from DesiredSubgraphSize.
    /// </summary>
    public double Tolerance
    {
        get { return tolerance; }
        set { tolerance = value; }
    }


    private bool emphasizeTrees;
    /// <summary>
    /// Gets or sets whether to separate trees from the rest of the network.
    /// </summary>
    public bool EmphasizeTrees
    {
        get { return emphasizeTrees; }
        set { emphasizeTrees = value; }
    }


    /// <summary>
    /// Layout for the master graph, which holds the partitions.
    /// </summary>
    private ItemFilter masterLayout;
    /// <summary>
    /// Gets or sets the layout algorithm for laying out the master graph.
    /// </summary>
    public ItemFilter MasterLayout
    {
        get { return masterLayout; }
        set { masterLayout = value; }
    }


    private ItemFilter subtreeLayout;
    /// <summary>
    /// Gets or sets the layout algorithm for laying out the subtrees.
    /// </summary>
    public ItemFilter SubtreeLayout
    {
        get { return subtreeLayout; }
        set { subtreeLayout = value; } 
    }


    private ItemFilter midtreeLayout;
    /// <summary>
    /// Gets or sets the layout algorithm for laying out the trees between
    /// the master graph and the subtrees.
    /// </summary>
    public ItemFilter MidtreeLayout
    {
        get { return midtreeLayout; }
        set { midtreeLayout = value; }
    }


    private ItemFilter subgraphLayout;
    /// <summary>
    /// Gets or sets the layout algorithm for laying out the subgraphs.
    /// </summary>
    public ItemFilter SubgraphLayout
    {
        get { return subgraphLayout; }
        set { subgraphLayout = value; }
    }


    /// <summary>
    /// Asynchronous counterpart of MasterLayout. It is held in a separate field, and setting one
    /// does not change the other.
    /// </summary>
    private AsyncItemFilter asyncMasterLayout;
    /// <summary>
    /// Gets or sets the layout algorithm for laying out the master graph.
    /// </summary>
    public AsyncItemFilter AsyncMasterLayout
    {
        get { return asyncMasterLayout; }
        set { asyncMasterLayout = value; }
    }


    private AsyncItemFilter asyncSubtreeLayout;
    /// <summary>
    /// Gets or sets the layout algorithm for laying out the subtrees.
    /// </summary>
    public AsyncItemFilter AsyncSubtreeLayout
    {
        get { return asyncSubtreeLayout; }
        set { asyncSubtreeLayout = value; }
    }


    private AsyncItemFilter asyncMidtreeLayout;
    /// <summary>
    /// Gets or sets the layout algorithm for laying out the trees between
    /// the master graph and the subtrees.
    /// </summary>
    public AsyncItemFilter AsyncMidtreeLayout
    {
        get { return asyncMidtreeLayout; }
        set { asyncMidtreeLayout = value; }
    }


    private AsyncItemFilter asyncSubgraphLayout;
    /// <summary>
    /// Gets or sets the layout algorithm for laying out the subgraphs.
    /// </summary>
    public AsyncItemFilter AsyncSubgraphLayout
    {
        get { return asyncSubgraphLayout; }
        set { asyncSubgraphLayout = value; }
    }


    /// <summary>
    /// Positions the partitions relative to each other, as opposed to the layouts applied within
    /// each part.
    /// </summary>
    private ItemFilter customLayout;
    /// <summary>
    /// Gets or sets the layout algorithm that is used to position the partitions.
    /// </summary>
    public ItemFilter CustomLayout
    {
        get { return customLayout; }
        set { customLayout = value; }
    }


    private bool rotateSubgraphs;
    /// <summary>
    /// Gets or sets whether subgraphs are rotated.
    /// </summary>
    public bool RotateSubgraphs
    {
        get { return rotateSubgraphs; }
        set { rotateSubgraphs = value; }
    }


    private bool useAdditionalPartitioning;
    /// <summary>
    ///  Gets or sets whether to use additional partitioning.
    /// </summary>
    public bool UseAdditionalPartitioning
    {
        get { return useAdditionalPartitioning; }
        set { useAdditionalPartitioning = value; }
    }


    /// <summary>
    /// Starts at 1.0 here and is set to 1.0 again in the constructor, so both places need to change
    /// for a different default.
    /// </summary>
    private double unitsPerPixel = 1.0;
    /// <summary>
    /// Gets or sets the scale of the vertices in the source graph.
    /// </summary>
    public double UnitsPerPixel
    {
        get { return unitsPerPixel; }
        set { unitsPerPixel = value; }
    }

    #endregion
}
