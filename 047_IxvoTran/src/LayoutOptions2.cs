using IxvoTran.Layout;


/// <summary>
/// Settings for EdgeRouteLayout, which places nodes in a single row or column.
/// </summary>
internal class LayoutOptions2
{
    /// <summary>
    /// Backward stacks along X and centres across Y; any other value stacks along Y.
    /// </summary>
    private FlowDirection orientation = FlowDirection.Backward;
    /// <summary>
    /// On reverses the topological order and flips the side the connecting curves bend towards.
    /// </summary>
    private OnOffState alignment = OnOffState.Off;
    private double spacing = 20;
    /// <summary>
    /// Used as the top-left offset of the first node, not as a node size.
    /// </summary>
    private Microsoft.Maui.Graphics.Size nodeSize = new Microsoft.Maui.Graphics.Size(5, 5);
    /// <summary>
    /// When false, links between nodes next to each other in the order get a flatter curve between
    /// facing sides.
    /// </summary>
    private bool compact = false;

    /**
* Direction in which the vertices will be arranged.
*/
    public FlowDirection Orientation
    {
        get { return orientation; }
        set { orientation = value; }
    }

    /**
     * Order the vertices be in the sequence.
     */
    public OnOffState Alignment
    {
        get { return alignment; }
        set { alignment = value; }
    }

    /**
     * Stacking spacing.
     */
    public double Spacing
    {
        get { return spacing; }
        set { spacing = value; }
    }

    /**
     * Top-left placement.
     */
    public Microsoft.Maui.Graphics.Size NodeSize
    {
        get { return nodeSize; }
        set { nodeSize = value; }
    }

    /**
     * Whether links between adjacent vertices are also drawn as arcs.
     */
    public bool Compact
    {
        get { return compact; }
        set { compact = value; }
    }
}
