/*
 * Builds a directed graph and finds the path with the greatest sum of vertex weights. AddEdge
 * lists each edge on both ends, so Relax walks forward through OutEdges and FindPath walks back
 * through InEdges. FindPath resets every RunningWeight, lets Relax raise those scores, then
 * rebuilds the path from the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;

class Graph
{
    private List<Vertex> vertices;
    private List<Edge> edges;

    public Graph() 
    {
        Vertices = new List<Vertex>();
        Edges = new List<Edge>();
    }

    public Vertex AddVertex()
    {
        Vertex v = new Vertex();
        Vertices.Add(v);
        return v;
    }

    public Edge AddEdge(Vertex from, Vertex to)
    {
        Edge e = new Edge();
        e.Origin = from;
        e.Destination = to;

        from.OutEdges.Add(e);
        to.InEdges.Add(e);
        Edges.Add(e);
        return e;
    }

    public List<object> FindPath(Vertex from, Vertex to)
    {
        // RunningWeight stores the length of the longest known path between the source and any current vertex.
        foreach (Vertex vertex in Vertices)
        {
            vertex.RunningWeight = double.NegativeInfinity;
        }

        // The source's own weight counts, so a path's score includes both of its ends.
        from.RunningWeight = from.Weight;
        if (from == to)
        {
            return new List<object>(new Vertex[] { from });
        }

        List<object> path = new List<object>();
        HashSet<Vertex> visited = new HashSet<Vertex>();
        if (!Relax(from, to, visited))
        {
            // The target can't be reached, so the result is an empty list.
            return path;
        }

        Vertex current = to;
        path.Add(current);
        while (current != from)
        {
            Edge best = null;

            // Pick the in-edge whose origin has the highest score; on a tie the earlier edge
            // stays, because the test is strict. E.g. weights A=1, B=2, C=5 with A→B, B→C, A→C:
            // Relax sets B=3 and C=8, so C backs up to B, then B to A.
            for (int i = 0; i < current.InEdges.Count; i++)
            {
                Edge e = current.InEdges[i];
                if (best == null)
                {
                    best = e;
                }
                else
                {
                    if (best.Origin.RunningWeight < e.Origin.RunningWeight)
                        best = e;
                }
            }

            if (best != null)
            {
                current = best.Origin;
                path.Add(best);
                path.Add(current);
            }
        }

        // The path was gathered target first, alternating vertex and edge.
        path.Reverse();
        return path;
    }

    private bool Relax(Vertex from, Vertex to, HashSet<Vertex> visited)
    {
        // visited holds only the current recursion chain, because the vertex is removed on exit;
        // this blocks cycles but lets a vertex be re-entered along another path.
        visited.Add(from);
        bool reached = from == to;

        foreach (Edge edge in from.OutEdges)
        {
            Vertex next = edge.Destination;
            if (visited.Contains(next)) continue;

            double weight = from.RunningWeight + next.Weight;
            // Only a strictly higher score is explored further, which prunes both equal and worse
            // paths.
            if (weight <= next.RunningWeight)
            {
                continue;
            }

            next.RunningWeight = weight;
            if (Relax(next, to, visited))
            {
                reached = true;
            }
        }
        visited.Remove(from);
        return reached;
    }

    public List<Vertex> Vertices
    {
        get
        {
            return vertices;
        }

        private set
        {
            vertices = value;
        }
    }

    public List<Edge> Edges
    {
        get
        {
            return edges;
        }

        private set
        {
            edges = value;
        }
    }
}
