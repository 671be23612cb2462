/*
 * Holds the settings LayoutEngine reads for a stacked tree layout: Placement picks the axes the
 * cursor and levels move along, Spacing and Gap set the distances between levels and between
 * nodes, and IsCentered with BoxSize sets the starting origin. The values are plain fields with no
 * checks, so zero or negative distances pass straight into the layout.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Layout;


internal class StackOptions
{
    /// <summary>
    /// Defaults are Top placement, 10 for both distances, a 5 by 5 BoxSize, scale 1 and overlap
    /// allowed; mode keeps the enum's default unless the five-argument constructor sets Rectangle.
    /// </summary>
    private EdgeSides placement = EdgeSides.Top;
    private double spacing = 10;
    private double gap = 10;
    private bool centered;
    private Microsoft.Maui.Graphics.Size boxSize = new Microsoft.Maui.Graphics.Size(5, 5);
    private double scale = 1.0;
    private ShapeKind mode;
    private Comparison<ITreeMapNode> comparer;
    private bool compactLayout;
    private bool keepOrder;
    private double margin;
    private bool balanced;
    private bool allowOverlap = true;

    /// <summary>
    /// Constructor.
    /// </summary>
    public StackOptions()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public StackOptions(
        EdgeSides orientation,
        double nodesSpacing,
        double edgesSpacing,
        bool alignRootVertices,
        Microsoft.Maui.Graphics.Size topLeft)
    {
        // Arguments map by position onto Placement, Spacing, Gap, IsCentered and BoxSize; Mode
        // becomes Rectangle and the other settings keep their field defaults.
        this.placement = orientation;
        this.spacing = nodesSpacing;
        this.gap = edgesSpacing;
        this.centered = alignRootVertices;
        this.boxSize = topLeft;
        this.mode = ShapeKind.Rectangle;
    }

    /**
     * Orientation.
     */
    public EdgeSides Placement
    {
        get { return placement; }
        set { placement = value; }
    }

    /**
     * Shortcut to check if layout results in a
     * horizontal tree-like structure.
     */
    public bool IsHorizontal
    {
        // Bottom and Left count as horizontal and Top and Right as vertical, so each of the four
        // sides sets exactly one of these two flags.
        get { return placement == EdgeSides.Bottom || placement == EdgeSides.Left; }
    }

    /**
     * Shortcut to check if layout results in a
     * vertical tree-like structure.
     */
    public bool IsVertical
    {
        get { return placement == EdgeSides.Top || placement == EdgeSides.Right; }
    }

    /**
     * Spacing between levels.
     */
    public double Spacing
    {
        get { return spacing; }
        set { spacing = value; }
    }

    /**
     * Spacing between nodes of a level.
     */
    public double Gap
    {
        get { return gap; }
        // LayoutEngine adds Gap after each node's width or height as its cursor moves.
        set { gap = value; }
    }

    /**
     * Whether to align roots.
     */
    public bool IsCentered
    {
        get { return centered; }
        // When true, layout starts at the root's top-left and Left or Right levels are offset from
        // the root's left or top; when false, BoxSize gives the start.
        set { centered = value; }
    }

    /**
     * Placement.
     */
    public Microsoft.Maui.Graphics.Size BoxSize
    {
        get { return boxSize; }
        // Used as the cursor start when not centred, and its width or height is added to the tree
        // breadth for Left and Right placements.
        set { boxSize = value; }
    }

    public double Scale
    {
        get { return scale; }
        set { scale = value; }
    }
    public ShapeKind Mode
    {
        get { return mode; }
        set { mode = value; }
    }
    public Comparison<ITreeMapNode> Comparer
    {
        // Passed to TreeLayoutEngine together with Mode when a run starts.
        get { return comparer; }
        set { comparer = value; }
    }
    public bool CompactLayout
    {
        get { return compactLayout; }
        set { compactLayout = value; }
    }
    public bool KeepOrder
    {
        get { return keepOrder; }
        set { keepOrder = value; }
    }
    public double Margin
    {
        get { return margin; }
        set { margin = value; }
    }
    public bool IsBalanced
    {
        get { return balanced; }
        set { balanced = value; }
    }
    public bool AllowOverlap
    {
        get { return allowOverlap; }
        set { allowOverlap = value; }
    }
}
