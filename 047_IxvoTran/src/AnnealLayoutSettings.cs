/*
 * Holds the tuning values for an annealing layout, each kept in a private field and exposed
 * through a plain get/set property, along with a bounds rectangle, a statistics slot and a stopped
 * flag. Nothing here runs a layout or checks ranges, so every value a caller sets is stored as
 * given and read back unchanged.
 */
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

using ArrayList = System.Collections.ArrayList;

internal class AnnealLayoutSettings
{
    private double vertexRepulsion;
    private double linkRepulsion;
    private double edgeLengthMultiplier;
    private double boundsRepulsion;
    private double smallSideSize;
    private double bigSideSize;
    private double preferredLinkLength;
    private double disconnectedOffsetMulti;
    private int totalCooling;
    private int maxLocalIterations;
    private bool useStepCallback;
    private Rect bounds;
    private double leanness;
    private bool usePlacementDecider;
    private AnnealLayoutStatistics lastLayoutStatistics;
    private bool isArrangeSender;

    /// <summary>
    /// Defaults are written as float literals but stored as doubles, and the ones used here convert
    /// exactly. ShowProgress is set through its property, so usePlacementDecider starts true.
    /// lastLayoutStatistics and isArrangeSender are not set here and keep their defaults of null
    /// and false.
    /// </summary>
    public AnnealLayoutSettings()
    {
        this.vertexRepulsion = 40000f;
        this.linkRepulsion = 3000f;
        this.edgeLengthMultiplier = 0.25f;
        this.boundsRepulsion = 120000f;
        this.smallSideSize = 20000f;
        this.bigSideSize = 15000f;
        this.preferredLinkLength = 40f;
        this.disconnectedOffsetMulti = 0.75f;
        this.totalCooling = 50;
        this.maxLocalIterations = 15;
        this.useStepCallback = true;
        this.bounds = IxvoTran.Empty.Rect;
        this.leanness = 1.0f;
        this.ShowProgress = true;
    }

    /// <summary>
    /// This property reads and writes vertexRepulsion, so its default is 40000. No clamp is
    /// applied, so zero or negative values are stored as they are.
    /// </summary>
    public double InitialTemperature
    {
        get
        {
            return this.vertexRepulsion;
        }
        set
        {
            vertexRepulsion = value;
        }
    }

    /// <summary>
    /// This property reads and writes linkRepulsion, so its default is 3000.
    /// </summary>
    public double MinTemperature
    {
        get
        {
            return this.linkRepulsion;
        }
        set
        {
            linkRepulsion = value;
        }

    }

    /// <summary>
    /// This property reads and writes edgeLengthMultiplier, so its default is 0.25.
    /// </summary>
    public double CoolingFactor
    {
        get
        {
            return this.edgeLengthMultiplier;
        }
        set
        {
            edgeLengthMultiplier = value;
        }
    }

    /// <summary>
    /// This property reads and writes boundsRepulsion, so its default is 120000. StagnationLimit
    /// and ConvergenceLimit below use smallSideSize and bigSideSize in the same way, defaulting to
    /// 20000 and 15000.
    /// </summary>
    public double IterationLimit
    {
        get
        {
            return this.boundsRepulsion;
        }
        set
        {
            boundsRepulsion = value;
        }
    }

    public double StagnationLimit
    {
        get
        {
            return this.smallSideSize;
        }
        set
        {
            smallSideSize = value;
        }
    }

    public double ConvergenceLimit
    {
        get
        {
            return this.bigSideSize;
        }
        set
        {
            bigSideSize = value;
        }
    }

    /// <summary>
    /// This property reads and writes preferredLinkLength, so its default is 40.
    /// </summary>
    public double MinDistance
    {
        get
        {
            return this.preferredLinkLength;
        }
        set
        {
            preferredLinkLength = value;
        }
    }

    public double AcceptanceRatio
    {
        get
        {
            return this.disconnectedOffsetMulti;
        }
        set
        {
            disconnectedOffsetMulti = value;
        }
    }

    /// <summary>
    /// This property reads and writes totalCooling (default 50). RetryCount below uses
    /// maxLocalIterations (default 15).
    /// </summary>
    public int MaxRetries
    {
        get
        {
            return this.totalCooling;
        }
        set
        {
            totalCooling = value;
        }
    }

    public int RetryCount
    {
        get
        {
            return maxLocalIterations;
        }
        set
        {
            maxLocalIterations = value;
        }
    }

    /// <summary>
    /// This property reads and writes useStepCallback, so it starts true.
    /// </summary>
    public bool AllowSwaps
    {
        get
        {
            return this.useStepCallback;
        }
        set
        {
            useStepCallback = value;
        }
    }

    /// <summary>
    /// Bounds starts as IxvoTran.Empty.Rect. Rect is a struct, so the getter returns a copy of the
    /// stored value.
    /// </summary>
    public Rect Bounds
    {
        get
        {
            return this.bounds;
        }
        set
        {
            bounds = value;
        }
    }

    public double Scale
    {
        get
        {
            return this.leanness;
        }
        set
        {
            leanness = value;
        }
    }

    public bool ShowProgress
    {
        get
        {
            return this.usePlacementDecider;
        }
        set
        {
            this.usePlacementDecider = value;
        }
    }

    /// <summary>
    /// Statistics stays null until a caller assigns it, because nothing in this class fills it in.
    /// </summary>
    public AnnealLayoutStatistics Statistics
    {
        get
        {
            return this.lastLayoutStatistics;
        }
        set
        {
            this.lastLayoutStatistics = value;
        }
    }

    /// <summary>
    /// This property reads and writes isArrangeSender, which starts false.
    /// </summary>
    public bool Stopped
    {
        get
        {
            return this.isArrangeSender;
        }
        set
        {
            this.isArrangeSender = value;
        }
    }
}
