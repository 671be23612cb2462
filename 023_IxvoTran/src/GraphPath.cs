/*
 * Holds two edge chains that leave one source vertex, a left and a right one, each with a vertex
 * list, and splits such a pair into smaller pairs. The two-edge constructor builds the chains by
 * walking the graph's ordered InEdges and OutEdges lists. The split methods instead assemble edge
 * lists by layer ranges and then rebuild the vertex lists with joinPath, so after any edit the
 * edge lists lead and the vertex lists must be rebuilt. Helpers test for a three-edge pair, find a
 * vertex where coordinates bend, collect members and turn the pair into a Face.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IxvoTran.Graphs;

internal class GraphPath
{
    /// <summary>
    /// Each vertex list holds one more entry than its edge list, and edge i runs from vertex i to
    /// vertex i+1, as both the constructor and joinPath build them.
    /// </summary>
    public List<Vertex> LeftVertices;
    public List<Vertex> RightVertices;
    public List<Edge> LeftEdges;
    public List<Edge> RightEdges;

    /// <summary>
    /// Starts with four empty lists; Source, Sink and IsTriangular index into them and would throw
    /// on an instance that stays empty.
    /// </summary>
    public GraphPath()
    {
        LeftVertices = new List<Vertex>();
        RightVertices = new List<Vertex>();
        LeftEdges = new List<Edge>();
        RightEdges = new List<Edge>();
    }

    /// <summary>
    /// Both edges must leave the same vertex, else ArgumentException; that vertex opens both vertex
    /// lists.
    /// </summary>
    public GraphPath(Edge edge1, Edge edge2)
        : this()
    {
        Vertex sharedOrigin = edge1.Origin;
        if (sharedOrigin != edge2.Origin)
        {
            throw new ArgumentException(LocalizedStrings.GetString(21478));
        }
        this.LeftVertices.Add(sharedOrigin);
        this.RightVertices.Add(sharedOrigin);
        bool continues;
        // Left walk: it goes on only when the edge just added is the last entry of its end
        // vertex's InEdges, and then follows that vertex's last OutEdges entry. Example: arriving
        // as InEdges[2] of three continues, arriving as InEdges[1] stops there.
        do
        {
            this.LeftEdges.Add(edge1);
            Vertex vertex = edge1.Destination;
            this.LeftVertices.Add(vertex);
            continues = vertex.InEdges.IndexOf(edge1) == (vertex.InEdges.Count - 1);
            if (continues)
            {
                edge1 = vertex.OutEdges[vertex.OutEdges.Count - 1];
            }
        }
        while (continues);
        // Right walk mirrors the left with first entries: it continues only while the edge is
        // InEdges[0] at its end, then follows OutEdges[0].
        do
        {
            this.RightEdges.Add(edge2);
            Vertex v = edge2.Destination;
            this.RightVertices.Add(v);
            continues = v.InEdges.IndexOf(edge2) == 0;
            if (continues)
            {
                edge2 = v.OutEdges[0];
            }
        }
        while (continues);
    }

    /// <summary>
    /// Source and Sink read only the left vertex list, its first and last entries.
    /// </summary>
    public Vertex Source
    {
        get
        {
            return LeftVertices[0];
        }
    }

    public Vertex Sink
    {
        get
        {
            return LeftVertices[LeftVertices.Count - 1];
        }
    }

    /// <summary>
    /// True only when the chains hold three edges together and, at both ends, the right chain's end
    /// edge sits directly after the left chain's in that vertex's edge order. At the source
    /// RightEdges[0] must follow LeftEdges[0] in OutEdges, for example positions 3 and 4. At the
    /// sink the last right edge must follow the last left edge in InEdges.
    /// </summary>
    public bool IsTriangular()
    {
        Edge firstOutEdge = LeftEdges[0];
        Edge lastOutEdge = LeftEdges[LeftEdges.Count - 1];
        Edge firstInEdge = RightEdges[0];
        Edge lastInEdge = RightEdges[RightEdges.Count - 1];
        Vertex first = LeftVertices[0];
        Vertex last = LeftVertices[LeftVertices.Count - 1];
        return (LeftEdges.Count + RightEdges.Count == 3)
            && first.OutEdges.IndexOf(firstOutEdge) + 1 == first.OutEdges.IndexOf(firstInEdge)
            && last.InEdges.IndexOf(lastOutEdge) + 1 == last.InEdges.IndexOf(lastInEdge);
    }

    /// <summary>
    /// Tries the right chain first and falls back to the left; null when both are collinear
    /// throughout.
    /// </summary>
    public Vertex FindCornerVertex(Dictionary<Vertex, PointD> coords)
    {
        return FindCornerOnRight(coords) ?? FindCornerOnLeft(coords);
    }

    public Vertex FindCornerOnRight(Dictionary<Vertex, PointD> coords)
    {
        return FindCornerInList(RightVertices, coords);
    }

    public Vertex FindCornerOnLeft(Dictionary<Vertex, PointD> coords)
    {
        return FindCornerInList(LeftVertices, coords);
    }

    /// <summary>
    /// Returns the middle vertex of the first consecutive triple that is not collinear within 1e-8,
    /// or null. Lists with fewer than three vertices return null without a lookup; any vertex
    /// looked at must be a key of coords, or the indexer throws KeyNotFoundException.
    /// </summary>
    public Vertex FindCornerInList(List<Vertex> vertices, Dictionary<Vertex, PointD> coords)
    {
        double eps = 1e-8;
        for (int i = 0; i < vertices.Count - 2; i++)
        {
            Vertex v1 = vertices[i];
            Vertex v2 = vertices[i + 1];
            Vertex v3 = vertices[i + 2];
            PointD p1 = coords[v1];
            PointD p2 = coords[v2];
            PointD p3 = coords[v3];
            // Twice the signed triangle area: (0,0),(1,0),(2,1) gives 0+1+0=1, so v2 is a corner;
            // (0,0),(1,1),(2,2) gives 0-... which is 0+2-2=0, collinear.
            if (Math.Abs(p1.X * (p2.Y - p3.Y) + p2.X * (p3.Y - p1.Y) + p3.X * (p1.Y - p2.Y)) > eps)
            {
                return v2;
            }
        }
        return null;
    }

    /// <summary>
    /// Takes all left vertices but only right entries 1 to Count-2, so the right list's first and
    /// last entries are never added from it.
    /// </summary>
    public Set<Vertex> CollectVertices()
    {
        Set<Vertex> set = new Set<Vertex>();
        foreach (Vertex v in this.LeftVertices)
        {
            set.Add(v);
        }

        for (int i = 1; i < RightVertices.Count - 1; i++)
        {
            set.Add(RightVertices[i]);
        }

        return set;
    }

    public Set<Edge> CollectEdges()
    {
        Set<Edge> edges = new Set<Edge>();
        foreach (Edge e in this.LeftEdges)
        {
            edges.Add(e);
        }

        foreach (Edge e in this.RightEdges)
        {
            edges.Add(e);
        }

        return edges;
    }

    /// <summary>
    /// Cuts the pair along cutEdge into {cu, cl}, with one of five cases picked by where its ends
    /// lie: joining source and sink, both on the left chain, both on the right, origin left and
    /// destination right, or anything else. Edge runs are chosen by layer, and cutEdge closes one
    /// side of each half. joinPath then needs at least one edge on every side.
    /// </summary>
    public GraphPath[] SplitAtEdge(Edge cutEdge)
    {
        Vertex first = LeftVertices[0];
        Vertex last = LeftVertices[LeftVertices.Count - 1];

        GraphPath cu = new GraphPath();
        GraphPath cl = new GraphPath();

        // Whole chains are handed over by reference here and in later cases, so a half then shares
        // the list object with this pair and edits show in both.
        if (cutEdge.Joins(first, last))
        {
            cu.LeftEdges = this.LeftEdges;
            cu.RightEdges.Add(cutEdge);
            cl.RightEdges = this.RightEdges;
            cl.LeftEdges.Add(cutEdge);
        }
        else if (LeftVertices.Contains(cutEdge.Origin) && LeftVertices.Contains(cutEdge.Destination))
        {
            cu.LeftEdges = LeftEdgesBetween(cutEdge.Origin, cutEdge.Destination);
            cu.RightEdges.Add(cutEdge);

            cl.RightEdges = this.RightEdges;
            cl.LeftEdges.AddRange(LeftEdgesBetween(first, cutEdge.Origin));
            cl.LeftEdges.Add(cutEdge);
            cl.LeftEdges.AddRange(LeftEdgesBetween(cutEdge.Destination, last));
        }
        else if (RightVertices.Contains(cutEdge.Origin) && RightVertices.Contains(cutEdge.Destination))
        {
            cu.RightEdges = RightEdgesBetween(cutEdge.Origin, cutEdge.Destination);
            cu.LeftEdges.Add(cutEdge);

            cl.LeftEdges = this.LeftEdges;
            cl.RightEdges.AddRange(RightEdgesBetween(first, cutEdge.Origin));
            cl.RightEdges.Add(cutEdge);
            cl.RightEdges.AddRange(RightEdgesBetween(cutEdge.Destination, last));
        }
        else if (LeftVertices.Contains(cutEdge.Origin) && RightVertices.Contains(cutEdge.Destination))
        {
            cu.LeftEdges.AddRange(LeftEdgesBetween(first, cutEdge.Origin));
            cu.LeftEdges.Add(cutEdge);
            cu.RightEdges.AddRange(RightEdgesBetween(first, cutEdge.Destination));

            cl.LeftEdges.AddRange(LeftEdgesBetween(cutEdge.Origin, last));
            cl.RightEdges.Add(cutEdge);
            cl.RightEdges.AddRange(RightEdgesBetween(cutEdge.Destination, last));
        }
        else
        {
            cu.LeftEdges.AddRange(LeftEdgesBetween(first, cutEdge.Destination));
            cu.RightEdges.AddRange(RightEdgesBetween(first, cutEdge.Origin));
            cu.RightEdges.Add(cutEdge);

            cl.LeftEdges.Add(cutEdge);
            cl.LeftEdges.AddRange(LeftEdgesBetween(cutEdge.Destination, last));
            cl.RightEdges.AddRange(RightEdgesBetween(cutEdge.Origin, last));
        }

        cu.joinPath();
        cl.joinPath();
        return new GraphPath[] { cu, cl };
    }

    /// <summary>
    /// Splits the pair into three, {le, le2, le3}, around outPath and inPath, where first2 is where
    /// outPath ends and last2 is where inPath starts. The case follows where last2 and first2 lie:
    /// both left, left then right, right then left, or otherwise. Both lists must be non-empty,
    /// since their ends are indexed.
    /// </summary>
    public GraphPath[] SplitIntoThreeLeft(Vertex src, Vertex dst, List<Edge> outPath, List<Edge> inPath)
    {
        Vertex first1 = LeftVertices[0];
        Vertex last1 = LeftVertices[LeftVertices.Count - 1];
        
        Vertex first2 = outPath[outPath.Count - 1].Destination;
        Vertex last2 = inPath[0].Origin;

        Edge commonEdge = src.GetCommonEdge(dst);

        GraphPath le = new GraphPath();
        GraphPath le2 = new GraphPath();
        GraphPath le3 = new GraphPath();

        if (LeftVertices.Contains(last2) && LeftVertices.Contains(first2))
        {
            le.LeftEdges.AddRange(LeftEdgesBetween(last2, first2));
            le.RightEdges.AddRange(inPath);
            le.RightEdges.AddRange(outPath);

            le2.LeftEdges.AddRange(LeftEdgesBetween(first1, last2));
            le2.LeftEdges.AddRange(inPath);
            le2.RightEdges.AddRange(RightEdgesBetween(first1, src));

            // The edge from GetCommonEdge lands on le2's right and le3's left when src.layer <
            // dst.layer, else on le2's left and le3's right.
            if (src.layer < dst.layer)
                le2.RightEdges.Add(commonEdge);
            else
                le2.LeftEdges.Add(commonEdge);

            if (src.layer < dst.layer)
                le3.LeftEdges.Add(commonEdge);
            else
                le3.RightEdges.Add(commonEdge);
            le3.LeftEdges.AddRange(outPath);
            le3.LeftEdges.AddRange(LeftEdgesBetween(first2, last1));

            le3.RightEdges.AddRange(RightEdgesBetween(src, last1));
        }
        else if (LeftVertices.Contains(last2) && RightVertices.Contains(first2))
        {
            le.LeftEdges.AddRange(LeftEdgesBetween(last2, last1));
            le.RightEdges.AddRange(inPath);
            le.RightEdges.AddRange(outPath);
            le.RightEdges.AddRange(RightEdgesBetween(first2, last1));

            le2.LeftEdges.AddRange(LeftEdgesBetween(first1, last2));
            le2.LeftEdges.AddRange(inPath);
            le2.RightEdges.AddRange(RightEdgesBetween(first1, src));

            if (src.layer < dst.layer)
                le2.RightEdges.Add(commonEdge);
            else
                le2.LeftEdges.Add(commonEdge);

            if (src.layer < dst.layer)
                le3.LeftEdges.Add(commonEdge);
            else
                le3.RightEdges.Add(commonEdge);
            le3.LeftEdges.AddRange(outPath);
            le3.RightEdges.AddRange(RightEdgesBetween(src, first2));
        }
        else if (RightVertices.Contains(last2) && LeftVertices.Contains(first2))
        {
            le.LeftEdges.AddRange(LeftEdgesBetween(first1, first2));
            le.RightEdges.AddRange(RightEdgesBetween(first1, last2));
            le.RightEdges.AddRange(inPath);
            le.RightEdges.AddRange(outPath);

            le2.LeftEdges.AddRange(inPath);
            le2.RightEdges.AddRange(RightEdgesBetween(last2, src));

            if (src.layer < dst.layer)
                le2.RightEdges.Add(commonEdge);
            else
                le2.LeftEdges.Add(commonEdge);

            if (src.layer < dst.layer)
                le3.LeftEdges.Add(commonEdge);
            else
                le3.RightEdges.Add(commonEdge);
            le3.LeftEdges.AddRange(outPath);
            le3.LeftEdges.AddRange(LeftEdgesBetween(first2, last1));
            le3.RightEdges.AddRange(RightEdgesBetween(src, last1));
        }
        else
        {
            le.LeftEdges = this.LeftEdges;
            le.RightEdges.AddRange(RightEdgesBetween(first1, last2));
            le.RightEdges.AddRange(inPath);
            le.RightEdges.AddRange(outPath);
            le.RightEdges.AddRange(RightEdgesBetween(first2, last1));

            le2.LeftEdges.AddRange(inPath);
            le2.RightEdges.AddRange(RightEdgesBetween(last2, src));

            if (src.layer < dst.layer)
                le2.RightEdges.Add(commonEdge);
            else
                le2.LeftEdges.Add(commonEdge);

            if (src.layer < dst.layer)
                le3.LeftEdges.Add(commonEdge);
            else
                le3.RightEdges.Add(commonEdge);
            le3.LeftEdges.AddRange(outPath);
            le3.RightEdges.AddRange(RightEdgesBetween(src, first2));
        }

        le.joinPath();
        le2.joinPath();
        le3.joinPath();

        return new GraphPath[] { le, le2, le3 };
    }

    /// <summary>
    /// Mirror of SplitIntoThreeLeft with left and right swapped throughout, including commonEdge,
    /// which goes on le2's left and le3's right when src.layer &lt; dst.layer.
    /// </summary>
    public GraphPath[] SplitIntoThreeRight(Vertex src, Vertex dst, List<Edge> outPath, List<Edge> inPath)
    {
        Vertex first1 = RightVertices[0];
        Vertex last1 = RightVertices[RightVertices.Count - 1];

        Vertex first2 = outPath[outPath.Count - 1].Destination;
        Vertex last2 = inPath[0].Origin;

        Edge commonEdge = src.GetCommonEdge(dst);

        GraphPath le = new GraphPath();
        GraphPath le2 = new GraphPath();
        GraphPath le3 = new GraphPath();

        if (RightVertices.Contains(last2) && RightVertices.Contains(first2))
        {
            le.RightEdges.AddRange(RightEdgesBetween(last2, first2));
            le.LeftEdges.AddRange(inPath);
            le.LeftEdges.AddRange(outPath);

            le2.RightEdges.AddRange(RightEdgesBetween(first1, last2));
            le2.RightEdges.AddRange(inPath);
            le2.LeftEdges.AddRange(LeftEdgesBetween(first1, src));

            if (src.layer < dst.layer)
                le2.LeftEdges.Add(commonEdge);
            else
                le2.RightEdges.Add(commonEdge);

            if (src.layer < dst.layer)
                le3.RightEdges.Add(commonEdge);
            else
                le3.LeftEdges.Add(commonEdge);
            le3.RightEdges.AddRange(outPath);
            le3.RightEdges.AddRange(RightEdgesBetween(first2, last1));

            le3.LeftEdges.AddRange(LeftEdgesBetween(src, last1));
        }
        else if (RightVertices.Contains(last2) && LeftVertices.Contains(first2))
        {
            le.RightEdges.AddRange(RightEdgesBetween(last2, last1));
            le.LeftEdges.AddRange(inPath);
            le.LeftEdges.AddRange(outPath);
            le.LeftEdges.AddRange(LeftEdgesBetween(first2, last1));

            le2.RightEdges.AddRange(RightEdgesBetween(first1, last2));
            le2.RightEdges.AddRange(inPath);
            le2.LeftEdges.AddRange(LeftEdgesBetween(first1, src));

            if (src.layer < dst.layer)
                le2.LeftEdges.Add(commonEdge);
            else
                le2.RightEdges.Add(commonEdge);

            if (src.layer < dst.layer)
                le3.RightEdges.Add(commonEdge);
            else
                le3.LeftEdges.Add(commonEdge);
            le3.RightEdges.AddRange(outPath);
            le3.LeftEdges.AddRange(LeftEdgesBetween(src, first2));
        }
        else if (LeftVertices.Contains(last2) && RightVertices.Contains(first2))
        {
            le.RightEdges.AddRange(RightEdgesBetween(first1, first2));
            le.LeftEdges.AddRange(LeftEdgesBetween(first1, last2));
            le.LeftEdges.AddRange(inPath);
            le.LeftEdges.AddRange(outPath);

            le2.RightEdges.AddRange(inPath);
            le2.LeftEdges.AddRange(LeftEdgesBetween(last2, src));

            if (src.layer < dst.layer)
                le2.LeftEdges.Add(commonEdge);
            else
                le2.RightEdges.Add(commonEdge);

            if (src.layer < dst.layer)
                le3.RightEdges.Add(commonEdge);
            else
                le3.LeftEdges.Add(commonEdge);
            le3.RightEdges.AddRange(outPath);
            le3.RightEdges.AddRange(RightEdgesBetween(first2, last1));
            le3.LeftEdges.AddRange(LeftEdgesBetween(src, last1));
        }
        else
        {
            le.RightEdges = this.RightEdges;
            le.LeftEdges.AddRange(LeftEdgesBetween(first1, last2));
            le.LeftEdges.AddRange(inPath);
            le.LeftEdges.AddRange(outPath);
            le.LeftEdges.AddRange(LeftEdgesBetween(first2, last1));

            le2.RightEdges.AddRange(inPath);
            le2.LeftEdges.AddRange(LeftEdgesBetween(last2, src));

            if (src.layer < dst.layer)
                le2.LeftEdges.Add(commonEdge);
            else
                le2.RightEdges.Add(commonEdge);

            if (src.layer < dst.layer)
                le3.RightEdges.Add(commonEdge);
            else
                le3.LeftEdges.Add(commonEdge);
            le3.RightEdges.AddRange(outPath);
            le3.LeftEdges.AddRange(LeftEdgesBetween(src, first2));
        }

        le.joinPath();
        le2.joinPath();
        le3.joinPath();

        return new GraphPath[] { le, le2, le3 };
    }

    /// <summary>
    /// Orders edges by their origin's layer, lower first.
    /// </summary>
    private int compareEdges(Edge e1, Edge e2)
    {
        return e1.Origin.layer.CompareTo(e2.Origin.layer);
    }

    /// <summary>
    /// Lists the left edges in order, then the right edges from last to first, each given as the
    /// edge CreateReverseEdge returns. Example: left A→B, B→C and right A→D, D→C give A→B, B→C,
    /// reverse of D→C, reverse of A→D.
    /// </summary>
    public Face ToFace()
    {
        Face f = new Face();
        foreach (Edge e in this.LeftEdges)
        {
            f.Edges.Add(e);
        }

        for (int i = this.RightEdges.Count - 1; i >= 0; i--)
        {
            Edge reversed = this.RightEdges[i].CreateReverseEdge();
            f.Edges.Add(reversed);
        }

        return f;
    }

    public List<Edge> LeftEdgesBetween(Vertex v1, Vertex v2)
    {
        return EdgesBetween(LeftEdges, v1, v2);
    }

    public List<Edge> RightEdgesBetween(Vertex v1, Vertex v2)
    {
        return EdgesBetween(RightEdges, v1, v2);
    }

    /// <summary>
    /// Selects by layer, not identity, keeping list order, so v1 and v2 need not lie on this chain.
    /// Example: edges 0→1, 1→2, 2→3 with bounds on layers 1 and 3 give 1→2, 2→3; swapped bounds
    /// give none.
    /// </summary>
    public List<Edge> EdgesBetween(List<Edge> edgeList, Vertex v1, Vertex v2)
    {
        List<Edge> result = new List<Edge>();
        foreach (Edge e in edgeList)
        {
            if (e.Origin.layer >= v1.layer && e.Destination.layer <= v2.layer)
            {
                result.Add(e);
            }
        }
        return result;
    }

    /// <summary>
    /// Both edge lists must hold an edge, since [0] is read; the links between consecutive edges
    /// are not checked.
    /// </summary>
    private void joinPath()
    {
        this.LeftVertices.Clear();
        this.LeftVertices.Add(this.LeftEdges[0].Origin);
        foreach (Edge e in this.LeftEdges)
        {
            LeftVertices.Add(e.Destination);
        }

        this.RightVertices.Clear();
        this.RightVertices.Add(this.RightEdges[0].Origin);
        foreach (Edge e in this.RightEdges)
        {
            RightVertices.Add(e.Destination);
        }
    }
}
