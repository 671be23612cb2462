/// <summary>
/// Per-node layout working values. Each instance takes the next number from a static counter as its
/// Id, starting at 0.
/// </summary>
internal class NodeMetrics
{
    internal int Rank;

    internal int Order;

    internal double MinX;

    internal double MinY;

    internal double MaxX;

    internal double MaxY;

    internal int Depth;

    internal int Span;

    internal double Weight;

    internal bool Skip;

    internal long Id;

    private static long nextId;

    public NodeMetrics()
    {
        NodeMetrics metrics = this;
        long id = nextId;
        nextId = id + 1L;
        metrics.Id = id;
    }
}
