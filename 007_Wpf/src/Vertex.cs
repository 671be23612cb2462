/*
 * Holds one graph node: its edge lists, filled by Graph.AddEdge; a Title that ToString returns; a
 * model; its own Weight; and RunningWeight, a scratch score that each FindPath call resets and
 * rewrites.
 */
using System.Collections.Generic;

class Vertex
{
    private List<Edge> outEdges;
    private List<Edge> inEdges;
    private object model;
    private string title;
    private double weight;
    /// <summary>
    /// Best path score found from the current search source; negative infinity means not reached.
    /// </summary>
    private double runningWeight;

    public Vertex()
    {
        // The lists are created here so AddEdge can append without checks, and their setters are
        // private, so outside code never replaces them.
        OutEdges = new List<Edge>();
        InEdges = new List<Edge>();
    }

    public override string ToString()
    {
        return Title;
    }

    public List<Edge> OutEdges
    {
        get
        {
            return outEdges;
        }

        private set
        {
            outEdges = value;
        }
    }

    public List<Edge> InEdges
    {
        get
        {
            return inEdges;
        }

        private set
        {
            inEdges = value;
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

    public string Title
    {
        get
        {
            return title;
        }

        set
        {
            title = value;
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

    public double RunningWeight
    {
        get
        {
            return runningWeight;
        }

        set
        {
            runningWeight = value;
        }
    }
}
