/// <summary>
/// Specify partition layout parameters.
/// </summary>
internal class PartitionLayoutSettings
{
    private IxvoTran.Layout.PartitionMethod partitionMethod;
    private int partitionSize;
    private double tolerance;
    private bool enabled;
    private LayoutPredicate firstStage;
    private LayoutPredicate secondStage;
    private LayoutPredicate thirdStage;
    private LayoutPredicate finalStage;
    private AsyncLayoutPredicate strategy;
    private LayoutPredicate fallback;
    private bool useCompaction;
    private bool showProgress;
    private double scale = 1;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public PartitionLayoutSettings()
    {
        partitionMethod = IxvoTran.Layout.PartitionMethod.BiconnectedComponents;
        partitionSize = 32;
        tolerance = 0.2;
        enabled = true;
        firstStage = null;
        secondStage = null;
        thirdStage = null;
        finalStage = null;
        fallback = null;
        useCompaction = true;
        scale = 1f;
        showProgress = false;
    }

    /// <summary>
    /// Get or sets method to employ in partition stage.
    /// </summary>
    public IxvoTran.Layout.PartitionMethod PartitionMethod
    {
        get
        {
            return partitionMethod;
        }
        set
        {
            partitionMethod = value;
        }
    }

    /// <summary>
    /// Gets or sets the partition size.
    /// </summary>
    public int PartitionSize
    {
        get
        {
            return partitionSize;
        }
        set
        {
            partitionSize = value;
        }
    }

    /// <summary>
    /// Gets or sets the tolerance.
    /// </summary>
    public double Tolerance
    {
        get
        {
            return tolerance;
        }
        set
        {
            tolerance = value;
        }
    }

    /// <summary>
    /// Gets or sets whether partitioning is enabled.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return enabled;
        }
        set
        {
            enabled = value;
        }
    }

    /// <summary>
    /// Gets or sets the first stage.
    /// </summary>
    public LayoutPredicate FirstStage
    {
        get
        {
            return firstStage;
        }
        set
        {
            firstStage = value;
        }
    }

    /// <summary>
    /// Gets or sets the second stage.
    /// </summary>
    public LayoutPredicate SecondStage
    {
        get
        {
            return secondStage;
        }
        set
        {
            secondStage = value;
        }
    }

    /// <summary>
    /// Gets or sets the third stage.
    /// </summary>
    public LayoutPredicate ThirdStage
    {
        get
        {
            return thirdStage;
        }
        set
        {
            thirdStage = value;
        }
    }

    /// <summary>
    /// Gets or sets the final stage.
    /// </summary>
    public LayoutPredicate FinalStage
    {
        get
        {
            return finalStage;
        }
        set
        {
            finalStage = value;
        }
    }

    /// <summary>
    /// Gets or sets the strategy.
    /// </summary>
    public AsyncLayoutPredicate Strategy
    {
        get
        {
            return strategy;
        }
        set
        {
            strategy = value;
        }
    }

    /// <summary>
    /// Gets or sets the fallback.
    /// </summary>
    public LayoutPredicate Fallback
    {
        get
        {
            return fallback;
        }
        set
        {
            fallback = value;
        }
    }

    /// <summary>
    /// Gets or sets whether compaction is used.
    /// </summary>
    public bool UseCompaction
    {
        get
        {
            return useCompaction;
        }
        set
        {
            useCompaction = value;
        }
    }

    /// <summary>
    /// Gets or sets whether progress is shown.
    /// </summary>
    public bool ShowProgress
    {
        get
        {
            return showProgress;
        }
        set
        {
            showProgress = value;
        }
    }

    /// <summary>
    /// Gets or sets the scale.
    /// </summary>
    public double Scale
    {
        get
        {
            return scale;
        }
        set
        {
            scale = value;
        }
    }
}
