using System;
using System.Drawing;

/// <summary>
/// Provides fine-grain control over the tree style layout algorithm.
/// </summary>
internal class TreeLayoutSettings
{
    /// <summary>
    /// Defaults: root at the top with the tree growing down, 10 units between levels and between
    /// siblings, 5-unit margins, no stretching, and links bent.
    /// </summary>
    private LinkOptions direction = LinkOptions.Down;
    private float levelDistance = 10;
    private float nodeDistance = 10;
    private bool keepRootPosition;
    private SizeF margins = new SizeF(5, 5);
    private float stretchFactor = 1;
    private Anchor balance;
    private Comparison<ILayoutNode> balanceFunction;
    private bool enableAssistants;
    private bool compactAssistants;
    private float linkOffset;
    private bool honorInitialNodeDisposition = false;
    private bool bendLinks = true;

    /// <summary>
    /// Initialize component by setting default layout direction and distance between layout levels.
    /// </summary>
    public TreeLayoutSettings()
    {
    }

    /// <summary>
    /// Similar to the other constructor, but also allows the developer to
    /// fill in member variables.
    /// </summary>
    public TreeLayoutSettings(LinkOptions aOrientation, float aLayerDistance, float aNodeDistance,
        bool aKeepRootPosition, SizeF aMargins)
    {
        direction = aOrientation;
        levelDistance = aLayerDistance;
        nodeDistance = aNodeDistance;
        keepRootPosition = aKeepRootPosition;
        margins = aMargins;
        // The parameterless constructor leaves balance at the enum's default value. This one sets
        // Anchor.None explicitly and keeps the remaining defaults.
        balance = Anchor.None;
    }

    /// <summary>
    /// Gets or sets the orientation of the generated tree.
    /// </summary>
    /// 
    /// <remarks>
    /// This property defines whether the levels of the tree will be
    /// laid out horizontally, or vertically, and where the root of
    /// the tree will be, to the right, left, top, or bottom-most part
    /// of the diagram.
    /// </remarks>
    public LinkOptions Direction
    {
        get { return direction; }
        set { direction = value; }
    }

    /// <summary>
    /// Returns a value indicating whether the nodes will be arranged horizontally.
    /// </summary>
    public bool IsHorizontal
    {
        // IsHorizontal and IsVertical are both false for any LinkOptions value other than Left,
        // Right, Down and Up.
        get { return (direction == LinkOptions.Left || direction == LinkOptions.Right); }
    }

    /// <summary>
    /// Returns a value indicating whether the nodes will be arranged vertically.
    /// </summary>
    public bool IsVertical
    {
        get { return (direction == LinkOptions.Down || direction == LinkOptions.Up); }
    }

    /// <summary>
    /// Number of units between consecutive layout levels. Default value is 10.
    /// </summary>
    public float LevelDistance
    {
        // Added after a level's largest node size when stepping to the next level.
        get { return levelDistance; }
        set { levelDistance = value; }
    }

    /// <summary>
    /// Distance between nodes within the same level.
    /// Default value is 10.
    /// </summary>
    public float NodeDistance
    {
        // Along-level gap added after each node before the next one is placed.
        get { return nodeDistance; }
        set { nodeDistance = value; }
    }

    /// <summary>
    /// Specifies whether the position of the tree's root node will be preserved.
    /// </summary>
    public bool KeepRootPosition
    {
        // When set, the layout starts at the root's current top-left instead of at Margins. For Up
        // and Left, the root's top or left edge also becomes the first level position.
        get { return keepRootPosition; }
        set { keepRootPosition = value; }
    }

    /// <summary>
    /// Number of units between the diagram's top-left corner and the layout.
    /// </summary>
    public SizeF Margins
    {
        // Width is the x margin and Height the y margin. Both are ignored when KeepRootPosition is
        // set.
        get { return margins; }
        set { margins = value; }
    }

    /// <summary>
    /// Allows the developer to stretch the bounding rectangles of the nodes.
    /// </summary>
    public float StretchFactor
    {
        get { return stretchFactor; }
        set { stretchFactor = value; }
    }

    /// <summary>
    /// Gets or sets whether to calculate the balance of tree nodes
    /// on both sides of the tree root.
    /// </summary>
    /// <seealso cref="BalanceFunction"/>
    public Anchor Balance
    {
        get { return balance; }
        set { balance = value; }
    }

    /// <summary>
    /// Gets or sets an alternative comparison used when calculating
    /// the balance of the tree.
    /// </summary>
    /// <seealso cref="Balance"/>
    public Comparison<ILayoutNode> BalanceFunction
    {
        get { return balanceFunction; }
        set { balanceFunction = value; }
    }

    /// <summary>
    /// Gets or sets whether the layout will assign sibling nodes
    /// to assistant levels, if the specified bounds of the
    /// nodes would intersect in such a case.
    /// </summary>
    public bool EnableAssistants
    {
        get { return enableAssistants; }
        set { enableAssistants = value; }
    }

    /// <summary>
    /// Gets or sets whether the distance between adjacent levels will
    /// be reduced if an assistant level is laid out between them.
    /// </summary>
    public bool CompactAssistants
    {
        get { return compactAssistants; }
        set { compactAssistants = value; }
    }

    /// <summary>
    /// Gets or sets what is the minimum offset of the layout link 
    /// from the accompanied link.
    /// </summary>
    public float LinkOffset
    {
        get { return linkOffset; }
        set { linkOffset = value; }
    }

    /// <summary>
    /// Gets or sets whether child order should be determined from
    /// the current node positions.
    /// </summary>
    public bool HonorInitialNodeDisposition
    {
        get { return honorInitialNodeDisposition; }
        set { honorInitialNodeDisposition = value; }
    }

    /// <summary>
    /// Gets or sets whether to determine the route of the layout links.
    /// </summary>
    public bool BendLinks
    {
        get { return bendLinks; }
        set { bendLinks = value; }
    }
}
