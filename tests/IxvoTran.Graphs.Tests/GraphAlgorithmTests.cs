using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxvoTran.Graphs;
using Xunit;

namespace IxvoTran.Graphs.Tests
{
	public class GraphAlgorithmTests
	{
		// Builds a graph with n vertices and the given edges (pairs of vertex numbers).
		static Graph Make(int n, params int[] ends)
		{
			Graph g = new Graph();
			for (int i = 0; i < n; i++)
				g.AddVertex(i.ToString());
			for (int i = 0; i < ends.Length; i += 2)
				g.AddEdge(g.Vertices[ends[i]], g.Vertices[ends[i + 1]]);
			return g;
		}

		static Graph Complete(int n)
		{
			List<int> ends = new List<int>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
					ends.AddRange(new[] { i, j });
			return Make(n, ends.ToArray());
		}

		[Fact]
		public void ShortestPathsTakeTheFewestAndTheLightestEdges()
		{
			// 0-1-2-3 and a shortcut 0-4-3
			Graph g = Make(5, 0, 1, 1, 2, 2, 3, 0, 4, 4, 3);
			List<Vertex> path = g.FindShortestPath(g.Vertices[0], g.Vertices[3]);
			Assert.Equal(new[] { "0", "4", "3" }, path.Select(v => v.debugId));

			// the shortcut made heavy: the longer path weighs less
			g.Edges[3].Weight = 5;
			double weight;
			path = g.FindShortestWeightedPath(g.Vertices[0], g.Vertices[3], out weight);
			Assert.Equal(new[] { "0", "1", "2", "3" }, path.Select(v => v.debugId));
			Assert.Equal(3, weight);
		}

		[Fact]
		public void PlanarityTestTellsK4FromK5AndK33()
		{
			Assert.True(Complete(4).IsPlanar());
			Assert.False(Complete(5).IsPlanar());
			Assert.False(Make(6, 0, 3, 0, 4, 0, 5, 1, 3, 1, 4, 1, 5, 2, 3, 2, 4, 2, 5).IsPlanar());
		}

		[Fact]
		public void PlanarEmbeddingGivesEulersFaceCount()
		{
			// a cube: 8 vertices, 12 edges, so 6 faces
			Graph g = Make(8, 0, 1, 1, 2, 2, 3, 3, 0, 4, 5, 5, 6, 6, 7, 7, 4, 0, 4, 1, 5, 2, 6, 3, 7);
			DualGraph dual = g.GetDualGraph(true);
			Assert.Equal(6, dual.Faces.Count);
		}

		[Fact]
		public void ComponentsAndBlocksAreFound()
		{
			// a triangle, and a bow tie of two triangles sharing vertex 5
			Graph g = Make(8, 0, 1, 1, 2, 2, 0, 3, 4, 4, 5, 5, 3, 5, 6, 6, 7, 7, 5);
			Graph[] components = g.GetConnectedComponents();
			Assert.Equal(new[] { 3, 5 }, components.Select(c => c.Vertices.Count).OrderBy(c => c));

			Graph[] blocks = components.First(c => c.Vertices.Count == 5).GetBiconnectedComponents();
			Assert.Equal(2, blocks.Length);
			Assert.All(blocks, b => Assert.Equal(3, b.Edges.Count));
		}

		[Fact]
		public void TopologicalSortFollowsEdgesAndRefusesCycles()
		{
			Graph g = Make(5, 3, 1, 1, 0, 3, 2, 2, 0, 0, 4);
			int[] order = g.TopologicalSort();
			foreach (Edge e in g.Edges)
				Assert.True(Array.IndexOf(order, e.Origin.index) < Array.IndexOf(order, e.Destination.index));

			g.AddEdge(g.Vertices[4], g.Vertices[3]);
			Assert.Null(g.TopologicalSort());
		}

		[Fact]
		public void TwoParallelEdgesStayAcyclic()
		{
			Graph g = Make(2, 0, 1, 0, 1);
			Assert.Empty(g.MakeAcyclic());
			Assert.NotNull(g.TopologicalSort());
		}

		[Fact]
		public void IntermediateSourcesAndSinksWithoutNeighboursAreLeft()
		{
			// 0 -> 1 and 2 -> 3 on layers 0, 1, 1, 2: vertex 1 is an intermediate sink and vertex 2
			// an intermediate source, and neither finds a neighbour to link to
			Graph g = Make(4, 0, 1, 2, 3);
			int[] layers = { 0, 1, 1, 2 };
			for (int i = 0; i < 4; i++)
				g.Vertices[i].layer = layers[i];
			g.GetLayers();

			Assert.True(Task.Run(() => g.EliminateIntermediateSourcesAndSinks(null, null)).Wait(10000));
			Assert.Equal(2, g.Edges.Count);
		}

		[Fact]
		public void StNumberingStartsAtSAndEndsAtT()
		{
			Graph g = Complete(4);
			g.RemoveEdge(g.Edges[5]);
			List<Vertex> order = g.GetStNumbering();
			Assert.Equal(4, order.Distinct().Count());
			// every inner vertex has a neighbour before and after it
			for (int i = 1; i < order.Count - 1; i++)
			{
				List<int> at = order[i].GetNeighbors().Select(v => order.IndexOf(v)).ToList();
				Assert.Contains(at, j => j < i);
				Assert.Contains(at, j => j > i);
			}
		}

		[Fact]
		public void MaxFlowSaturatesTheCut()
		{
			Network n = new Network();
			Vertex s = n.AddVertex(), a = n.AddVertex(), b = n.AddVertex(), t = n.AddVertex();
			n.AddEdge(s, a).Capacity = 3;
			n.AddEdge(s, b).Capacity = 2;
			n.AddEdge(a, b).Capacity = 5;
			n.AddEdge(a, t).Capacity = 2;
			n.AddEdge(b, t).Capacity = 3;
			n.MaxFlow(s, t);
			Assert.Equal(5, s.OutEdges.Sum(e => e.Flow));
			Assert.Equal(5, t.InEdges.Sum(e => e.Flow));
			Assert.All(n.Edges, e => Assert.InRange(e.Flow, 0, e.Capacity));
		}

		[Fact]
		public void MinimumEdgeCutIsTheBridge()
		{
			// two 4-cliques joined by the edge 3-4
			Graph g = Make(8, 0, 1, 0, 2, 0, 3, 1, 2, 1, 3, 2, 3, 4, 5, 4, 6, 4, 7, 5, 6, 5, 7, 6, 7, 3, 4);
			Set<Edge> cut = new Connectivity(g).MinimumEdgeCut();
			Assert.Equal(new[] { g.Edges[12] }, cut.ToArray());
		}

		[Fact]
		public void PartitionSplitsTwoCliques()
		{
			Graph g = Make(8, 0, 1, 0, 2, 0, 3, 1, 2, 1, 3, 2, 3, 4, 5, 4, 6, 4, 7, 5, 6, 5, 7, 6, 7, 3, 4);
			Set<Set<Vertex>> parts = g.Partition(2, 8, 0.35);
			Assert.Equal(2, parts.Count);
			Assert.Equal(8, parts.Sum(p => p.Count));
			Assert.Contains(parts, p => p.ContainsAll(g.Vertices.Take(4)));
		}

		[Fact]
		public void OrthogonalDrawingRoutesEdgesOnGridLines()
		{
			Graph g = Complete(4);
			OrthogonalDrawing drawing = new OrthogonalDrawing(g, false);
			Assert.Equal(4, drawing.VertexPoints.Values.Distinct().Count());
			foreach (Edge e in g.Edges)
			{
				List<Point> points = drawing.EdgePoints[e];
				for (int i = 1; i < points.Count; i++)
					Assert.True(points[i].X == points[i - 1].X || points[i].Y == points[i - 1].Y);
			}

			// 10x20 vertices and gaps of 2: vertices in other columns lie at least 12 apart in
			// grid order, and in other rows at least 22
			DrawingGrid grid = drawing.DrawingGrid;
			grid.SetCellDimensions(v => new Size(10, 20), 2, 2);
			foreach (Point a in grid.VertexPoints.Values)
				foreach (Point b in grid.VertexPoints.Values)
				{
					if (a.X < b.X)
						Assert.True(grid.GetPosition(b).X - grid.GetPosition(a).X >= 12);
					if (a.Y < b.Y)
						Assert.True(grid.GetPosition(b).Y - grid.GetPosition(a).Y >= 22);
				}
		}

		[Fact]
		public void GridDrawingPlacesAPlanarGraphOnDistinctPoints()
		{
			Graph g = Make(5, 0, 1, 1, 2, 2, 3, 3, 0, 0, 4, 1, 4, 2, 4, 3, 4);
			GridDrawing drawing = new GridDrawing(g, false, false);
			Assert.Equal(5, drawing.VertexPoints.Values.Distinct().Count());
		}

		[Fact]
		public void HierarchicalDrawingKeepsLayers()
		{
			// 0 -> 1, 2 -> 3, layered 0, 1, 1, 2
			Graph g = Make(4, 0, 1, 0, 2, 1, 3, 2, 3);
			int[] layers = { 0, 1, 1, 2 };
			for (int i = 0; i < 4; i++)
				g.Vertices[i].layer = layers[i];

			HierarchicalDrawing drawing = new HierarchicalDrawing(g, 10);
			for (int i = 0; i < 4; i++)
				Assert.Equal(layers[i] * 10, drawing.VertexPoints[g.Vertices[i]].Y);
			Assert.NotEqual(drawing.VertexPoints[g.Vertices[1]].X, drawing.VertexPoints[g.Vertices[2]].X);
		}

		// Builds the inclusion tree of g: the vertices in clustered form one cluster below the root.
		static ClusteredGraph Clustered(Graph g, params int[] clustered)
		{
			TreeNode<Vertex> root = new TreeNode<Vertex>(null);
			TreeNode<Vertex> cluster = new TreeNode<Vertex>(root);
			root.Children.Add(cluster);
			for (int i = 0; i < g.Vertices.Count; i++)
			{
				TreeNode<Vertex> parent = clustered.Contains(i) ? cluster : root;
				parent.Children.Add(new TreeNode<Vertex>(parent, g.Vertices[i]));
			}
			return new ClusteredGraph(g, root);
		}

		[Fact]
		public void ClusteredPlanarityTestTakesACluster()
		{
			// a square with the cluster {0, 1}
			Assert.True(Clustered(Make(4, 0, 1, 1, 2, 2, 3, 3, 0), 0, 1).IsPlanar());
		}

		[Fact]
		public void ClusteredGraphGivesItsEmbedding()
		{
			// a square with a diagonal, no cluster below the root
			Graph g = Make(4, 0, 1, 1, 2, 2, 3, 3, 0, 0, 2);
			TreeNode<Vertex> root = new TreeNode<Vertex>(null);
			foreach (Vertex v in g.Vertices)
				root.Children.Add(new TreeNode<Vertex>(root, v));
			Assert.NotNull(new ClusteredGraph(g, root).GetPlanarEmbedding());
		}

		[Fact]
		public void FailedReductionKeepsTheTree()
		{
			PQTree<string> tree = new PQTree<string>();
			PQTree<string>.Node a = new PQTree<string>.Node("a"), b = new PQTree<string>.Node("b"),
				c = new PQTree<string>.Node("c"), d = new PQTree<string>.Node("d");
			foreach (PQTree<string>.Node leaf in new[] { a, b, c, d })
				tree.Root.AddChild(leaf);
			Assert.NotNull(tree.Reduction(new List<PQTree<string>.Node> { a, b }));
			Assert.NotNull(tree.Reduction(new List<PQTree<string>.Node> { b, c }));
			PQTree<string>.Node before = tree.Root;

			// a, b, c now stand in this order, so a and c cannot be brought together
			Assert.Null(tree.Reduction(new List<PQTree<string>.Node> { a, c }));
			Assert.Same(before, tree.Root);
			Assert.NotNull(tree.Reduction(new List<PQTree<string>.Node> { c, d }));
		}
	}
}
