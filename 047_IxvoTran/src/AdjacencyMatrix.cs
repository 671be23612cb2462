using System;
using System.Linq;
using IxvoTran.Graphs;

internal class AdjacencyMatrix
{
    internal bool[,] Adjacency;
    internal bool[,] DirectedLinks;

    /// <summary>
    /// Indices come from the Level of each edge end (the box's place in Boxes), so they must fall within 0..Boxes.Count-1 or
    /// the writes throw.
    /// </summary>
    public AdjacencyMatrix(GraphLayoutBuilder helper)
    {
        Adjacency = new bool[helper.Boxes.Count, helper.Boxes.Count];
        DirectedLinks = new bool[helper.Boxes.Count, helper.Boxes.Count];

        foreach (BoxEdge link in helper.EdgeBoxes)
        {
            int indexOne = link.Source.Level;
            int indexTwo = link.Target.Level;
            // Adjacency is symmetric, while DirectedLinks records only source-to-target.
            Adjacency[indexTwo, indexOne] = true;
            Adjacency[indexOne, indexTwo] = true;
            DirectedLinks[indexOne, indexTwo] = true;
        }
    }
}
