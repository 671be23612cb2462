using System;
using IxvoTran.Diagramming.Layout;
using Microsoft.Maui.Graphics;
using Xunit;

namespace IxvoTran.Diagramming.Maui.Tests
{
	// 047's LayoutRouter (what the public OrthogonalRouter runs) on a graph of the engines' own types.
	public class LayoutRouterTests
	{
		// Three nodes in a row, 60 apart: a, b, c.
		private static TestNode[] Row(TestGraph graph)
		{
			return new[] { graph.Node("a", 0, 0), graph.Node("b", 100, 0), graph.Node("c", 200, 0) };
		}

		private static void Route(TestGraph graph)
		{
			var options = new DiagramOptions { NodeSize = new Size(20, 20) };
			Assert.True(new LayoutRouter().RouteAllEdges(graph, options, IxvoTran.Layout.BaseLayout.Custom, false,
				new RoutingOptions(null), null));
		}

		[Fact]
		public void RoutedLinksGoAroundTheNodesBetweenTheirEnds()
		{
			var graph = new TestGraph();
			TestNode[] row = Row(graph);
			TestLink there = graph.Link(row[0], row[2]), back = graph.Link(row[2], row[0]);

			Route(graph);

			foreach (TestLink link in new[] { there, back })
			{
				Assert.True(link.Points.Count > 2, "routed: " + link.Points.Count);
				for (int i = 0; i < link.Points.Count - 1; i++)
				{
					Rect segment = new Rect(Math.Min(link.Points[i].X, link.Points[i + 1].X), Math.Min(link.Points[i].Y, link.Points[i + 1].Y),
						Math.Abs(link.Points[i].X - link.Points[i + 1].X), Math.Abs(link.Points[i].Y - link.Points[i + 1].Y));
					foreach (TestNode node in row)
						Assert.False(segment.IntersectsWith(node.Bounds.Inflate(-1, -1)), link.Points[i] + "-" + link.Points[i + 1] + " crosses " + node);
				}
			}
		}

		// The space between two neighbours is listed on both (the left one's Right, the right one's
		// Left), so their link runs straight through it.
		[Fact]
		public void NeighboursShareTheSpaceBetweenThem()
		{
			var graph = new TestGraph();
			TestNode[] row = Row(graph);
			TestLink link = graph.Link(row[0], row[1]);

			Route(graph);

			foreach (Point point in link.Points)
				Assert.True(point.X >= 40 && point.X <= 100 && point.Y >= 0 && point.Y <= 30, "outside the gap: " + point);
		}

		// A router routes each graph on its own: the nodes of a graph it routed before don't stay in
		// the way of the next one.
		[Fact]
		public void SecondGraphIsRoutedWithoutTheFirstGraphsNodes()
		{
			var options = new DiagramOptions { NodeSize = new Size(20, 20) };
			var router = new LayoutRouter();
			var first = new TestGraph();
			TestNode[] row = Row(first);
			first.Link(row[0], row[2]);
			router.RouteAllEdges(first, options, IxvoTran.Layout.BaseLayout.Custom, false, new RoutingOptions(null), null);
			var second = new TestGraph();
			TestLink link = second.Link(second.Node("a", 0, 0), second.Node("c", 200, 0));
			var fresh = new TestGraph();
			TestLink freshLink = fresh.Link(fresh.Node("a", 0, 0), fresh.Node("c", 200, 0));

			router.RouteAllEdges(second, options, IxvoTran.Layout.BaseLayout.Custom, false, new RoutingOptions(null), null);
			Route(fresh);

			Assert.Equal(string.Join(" ", freshLink.Points), string.Join(" ", link.Points));
		}

		// The router steps along a link's segment with this; a segment running toward smaller X
		// with a slope other than 1 is walked to its other end.
		[Fact]
		public void OffsetAlongSegmentStaysOnTheSegment()
		{
			Point point = PointMath.OffsetAlongSegment(new Point(0, 0), new Point(-3, -4), 5, true);

			Assert.Equal(-3, point.X, 6);
			Assert.Equal(-4, point.Y, 6);
		}
	}
}
