/// <summary>
/// Holds one directed link from Origin to Destination, plus a free model object and a weight.
/// Graph.AddEdge fills both ends and lists the edge in each end's edge list; the path search sums
/// vertex weights, not this one.
/// </summary>
class Edge
{
    private Vertex origin;
    private Vertex destination;
    private object model;
    private double weight;

    public Edge() { }

    public Vertex Origin
    {
        get
        {
            return origin;
        }

        set
        {
            origin = value;
        }
    }

    public Vertex Destination
    {
        get
        {
            return destination;
        }

        set
        {
            destination = value;
        }
    }

    public object Model
    {
        get
        {
            return model;
        }

        set
        {
            model = value;
        }
    }

    public double Weight
    {
        get
        {
            return weight;
        }

        set
        {
            weight = value;
        }
    }
}
