/*
 * Computes integer grid coordinates for a graph's vertices with a shift method over a canonical
 * order. The constructor planarizes the graph, makes the copy biconnected and triangulates it,
 * then adds vertices one by one to the outer contour. Each x is stored as an offset relative to a
 * parent in the leftChild/rightChild tree, so one shift moves a whole subtree. Go then turns the
 * offsets into absolute x values, and the points are keyed by the original vertices, with axes
 * swapped when horizontal is set.
 */
using System.Collections.Generic;
using System;
using System.Windows;
namespace IxvoTran.Graphs
{
	public class GridDrawing
	{
		public GridDrawing(Graph graph, bool horizontal, bool recordVirtualPositions)
		{
			vertexPoints = new Dictionary<Vertex, Point>();
			leftChild = new Dictionary<Vertex, Vertex>();
			rightChild = new Dictionary<Vertex, Vertex>();
			xOffset = new Dictionary<Vertex, int>();
			yCoord = new Dictionary<Vertex, int>();
			nonplanarReplacement = new Dictionary<Edge, List<Edge>>();
			Graph planarCopy = graph.Planarize(nonplanarReplacement);
			List<Edge> biconnectingEdges = planarCopy.PlanarMakeBiconnected();
			Set<Edge> triangulationEdges = planarCopy.Triangulate();
			List<Vertex> canonicalOrder = planarCopy.GetCanonicalOrder();
			// The first three canonical vertices form the starting triangle. The tree v → third →
			// w with offsets 1 and 1 gives absolute x 0, 1, 2 and the points (0,0), (1,1), (2,0).
			Vertex v = canonicalOrder[0];
			Vertex w = canonicalOrder[1];
			Vertex third = canonicalOrder[2];
			xOffset[v] = 0;
			yCoord[v] = 0;
			rightChild[v] = third;
			leftChild[v] = null;
			xOffset[w] = 1;
			yCoord[w] = 0;
			rightChild[w] = null;
			leftChild[w] = null;
			xOffset[third] = 1;
			yCoord[third] = 1;
			rightChild[third] = w;
			leftChild[third] = null;
			List<Vertex> ext = new List<Vertex>();
			ext.Add(v);
			ext.Add(third);
			ext.Add(w);
			int k = 3;
			while (k < canonicalOrder.Count)
			{
				Vertex v1 = canonicalOrder[k];
				Set<Vertex> neighbors = new Set<Vertex>();
				int vLeftIndex = int.MaxValue;
				int vRightIndex = int.MinValue;
				// vLeftIndex and vRightIndex become the leftmost and rightmost contour positions
				// among v1's neighbours.
				foreach (Edge e1 in v1.Edges)
				{
					Vertex v2 = e1.GetOtherEnd(v1);
					int index = ext.IndexOf(v2);
					if (index > -1)
					{
						neighbors.Add(v2);
						vLeftIndex = Math.Min(vLeftIndex, index);
						vRightIndex = Math.Max(vRightIndex, index);
					}
				}
				Vertex vLeft = ext[vLeftIndex];
				Vertex vSecond = ext[vLeftIndex + 1];
				Vertex vRight = ext[vRightIndex];
				// Shifting vSecond and vRight by one moves them and everything hanging to their
				// right, making room for v1.
				xOffset[vSecond] = xOffset[vSecond] + 1;
				xOffset[vRight] = xOffset[vRight] + 1;
				int marksSum = 0;
				for (int i = vLeftIndex + 1; i <= vRightIndex; i++)
					marksSum += xOffset[ext[i]];
				// marksSum is the x distance from vLeft to vRight, and v1 goes where lines of
				// slope +1 from vLeft and −1 from vRight meet. Trace from the start triangle with
				// v1 adjacent to all three: the offsets become 2 and 2, marksSum is 4, v1 gets
				// offset 2 and y 2, vRight offset 2 and vSecond offset 0. This gives v1 (2,2),
				// third (2,1) and w (4,0).
				xOffset[v1] = (-yCoord[vLeft] + marksSum + yCoord[vRight]) / 2;
				yCoord[v1] = (yCoord[vLeft] + marksSum + yCoord[vRight]) / 2;
				xOffset[vRight] = marksSum - xOffset[v1];
				if (vLeftIndex + 1 != vRightIndex)
					xOffset[vSecond] -= xOffset[v1];
				rightChild[vLeft] = v1;
				rightChild[v1] = vRight;
				if (vLeftIndex + 1 != vRightIndex)
				{
					leftChild[v1] = vSecond;
					rightChild[ext[vRightIndex - 1]] = null;
				}
				else
					leftChild[v1] = null;
				// The new contour keeps positions up to vLeft, then v1, then vRight onward; the
				// vertices between them are now covered.
				List<Vertex> ext2 = new List<Vertex>();
				for (int i = 0; i <= vLeftIndex; i++)
					ext2.Add(ext[i]);
				ext2.Add(v1);
				for (int j = vRightIndex; j < ext.Count; j++)
					ext2.Add(ext[j]);
				ext = ext2;
				k++;
			}
			// After this call xOffset holds absolute x values.
			Go(v, 0);
			foreach (Edge e in biconnectingEdges)
				planarCopy.RemoveEdge(e);
			foreach (Vertex origVertex in graph.Vertices)
			{
				Vertex copyVertex = planarCopy.vertexOrigToCopyMap[origVertex];
				vertexPoints[origVertex] = horizontal ? new Point(yCoord[copyVertex], xOffset[copyVertex]) : new Point(xOffset[copyVertex], yCoord[copyVertex]);
			}
			// Also records points for the endpoints of the planarizing replacement edges, keyed by
			// those vertices themselves.
			if (recordVirtualPositions)
			{
				foreach (KeyValuePair<Edge, List<Edge>> piece in nonplanarReplacement)
					foreach (Edge e in piece.Value)
					{
						Vertex end = e.Origin;
						vertexPoints[end] = horizontal ? new Point(yCoord[end], xOffset[end]) : new Point(xOffset[end], yCoord[end]);
						end = e.Destination;
						vertexPoints[end] = horizontal ? new Point(yCoord[end], xOffset[end]) : new Point(xOffset[end], yCoord[end]);
					}
			}
		}
		readonly Dictionary<Vertex, Point> vertexPoints;
		private Dictionary<Vertex, Vertex> leftChild;
		private Dictionary<Vertex, Vertex> rightChild;
		private Dictionary<Vertex, int> xOffset;
		private Dictionary<Vertex, int> yCoord;
		/// <summary>
		/// Walks the tree in preorder, adding each parent's absolute x to its children's relative
		/// offsets.
		/// </summary>
		private void Go(Vertex v, int rootMark)
		{
			if (v != null)
			{
				xOffset[v] += rootMark;
				Go(leftChild[v], xOffset[v]);
				Go(rightChild[v], xOffset[v]);
			}
		}
		public Dictionary<Vertex, Point> VertexPoints
		{ get { return vertexPoints; } }
		public Dictionary<Edge, List<Edge>> NonplanarReplacement
		{ get { return nonplanarReplacement; } }
		private readonly Dictionary<Edge, List<Edge>> nonplanarReplacement;
	}
}
