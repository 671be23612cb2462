extern alias Common;
using System;
using System.Collections.Generic;
using IxvoTran.Layout;
using Microsoft.Maui.Graphics;
using Xunit;

namespace IxvoTran.Diagramming.Maui.Tests
{
	public class LayoutEngineTests
	{
		private static void AssertNoOverlaps(IEnumerable<TestNode> nodes)
		{
			var list = new List<TestNode>(nodes);
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
					Assert.False(list[i].Bounds.IntersectsWith(list[j].Bounds), list[i] + " overlaps " + list[j]);
		}

		// root with the children a and b; a with a1 and a2, b with b1: in this order.
		private static TestNode[] SmallTree(TestGraph graph)
		{
			TestNode root = graph.Node("root"), a = graph.Node("a"), b = graph.Node("b");
			TestNode a1 = graph.Node("a1"), a2 = graph.Node("a2"), b1 = graph.Node("b1");
			graph.Link(root, a);
			graph.Link(root, b);
			graph.Link(a, a1);
			graph.Link(a, a2);
			graph.Link(b, b1);
			return new[] { root, a, b, a1, a2, b1 };
		}

		[Fact]
		public void TreeLayoutPlacesChildrenBelowTheirParentSideBySide()
		{
			var graph = new TestGraph();
			TestNode[] tree = SmallTree(graph);
			TestNode root = tree[0], a = tree[1], b = tree[2], a1 = tree[3], a2 = tree[4];

			Assert.True(new TreeLayout2().RunLayout(graph, new LayoutSettings()));

			Assert.True(a.Bounds.Top >= root.Bounds.Bottom && b.Bounds.Top >= root.Bounds.Bottom);
			Assert.True(a1.Bounds.Top >= a.Bounds.Bottom && a2.Bounds.Top >= a.Bounds.Bottom);
			Assert.True(a.position.X < b.position.X && a1.position.X < a2.position.X);
			AssertNoOverlaps(tree);
		}

		// h splits into a and b, which merge again into m: the narrow head's links leave its sides and turn
		// down into the children's tops, and the children's links turn into the merge node's sides.
		[Fact]
		public void TreeLayoutTurnsTheLinksOfASplitAndMergeOnceOutsideTheNodes()
		{
			var graph = new TestGraph();
			TestNode h = graph.Node("h"), a = graph.Node("a"), b = graph.Node("b"), m = graph.Node("m");
			TestLink split = graph.Link(h, a), merge = graph.Link(a, m);
			graph.Link(h, b);
			graph.Link(b, m);

			Assert.True(new TreeLayout2().RunLayout(graph, new LayoutSettings()));

			Assert.Equal(new Point(h.Bounds.Left, h.Bounds.Center.Y), split.Points[0]);
			Assert.Equal(new Point(a.Bounds.Center.X, h.Bounds.Center.Y), split.Points[1]);
			Assert.Equal(new Point(a.Bounds.Center.X, a.Bounds.Top), split.Points[2]);
			Assert.Equal(new Point(a.Bounds.Center.X, m.Bounds.Center.Y), merge.Points[1]);
			Assert.Equal(new Point(m.Bounds.Left, m.Bounds.Center.Y), merge.Points[2]);
		}

		[Fact]
		public void CircularLayoutPutsTheNodesOnOneCircle()
		{
			var graph = new TestGraph();
			var nodes = new List<TestNode>();
			for (int i = 0; i < 6; i++)
				nodes.Add(graph.Node("n" + i, 10, 20));
			for (int i = 0; i < 6; i++)
				graph.Link(nodes[i], nodes[(i + 1) % 6]);

			Assert.True(new CircularLayoutEngine().Arrange(graph, new CircularSettings { Radius = 100 }));

			var center = new Point(110, 120);
			foreach (TestNode node in nodes)
				Assert.Equal(100, node.position.Distance(center), 6);
			AssertNoOverlaps(nodes);
		}

		[Fact]
		public void HierarchicalLayoutPutsEachLevelOnItsOwnRow()
		{
			var graph = new TestGraph();
			TestNode top = graph.Node("top");
			TestNode left = graph.Node("left"), right = graph.Node("right");
			TestNode bottom = graph.Node("bottom");
			top.tags[HierarchicalLayoutTraits.Level] = 0;
			left.tags[HierarchicalLayoutTraits.Level] = 1;
			right.tags[HierarchicalLayoutTraits.Level] = 1;
			bottom.tags[HierarchicalLayoutTraits.Level] = 2;
			graph.Link(top, left);
			graph.Link(top, right);
			graph.Link(left, bottom);
			graph.Link(bottom, right);

			Assert.True(new HierarchicalLayout2().ApplyLayout(graph, new LayeredSettings()));

			Assert.Equal(left.position.Y, right.position.Y);
			Assert.True(top.position.Y < left.position.Y && left.position.Y < bottom.position.Y);
			Assert.NotEqual(left.position.X, right.position.X);
		}

		[Fact]
		public void OrthogonalLayoutRoutesLinksInHorizontalAndVerticalSegments()
		{
			var graph = new TestGraph();
			var nodes = new List<TestNode>();
			for (int i = 0; i < 5; i++)
				nodes.Add(graph.Node("n" + i, 0, 0, 5, 5));
			var links = new List<TestLink>();
			for (int i = 0; i < 4; i++)
				links.Add(graph.Link(nodes[i], nodes[i + 1]));
			links.Add(graph.Link(nodes[0], nodes[2]));
			links.Add(graph.Link(nodes[1], nodes[4]));

			Assert.True(new OrthogonalLayoutApplier().Apply(graph, new LayoutSettings2()));

			AssertNoOverlaps(nodes);
			foreach (TestLink link in links)
			{
				Assert.True(link.Dirty);
				for (int i = 1; i < link.Points.Count; i++)
				{
					Point p = link.Points[i - 1], q = link.Points[i];
					Assert.True(p.X == q.X || p.Y == q.Y, "diagonal segment " + p + " " + q);
				}
			}
		}

		[Fact]
		public void GridLayoutPutsTheNodesOnDistinctGridPoints()
		{
			var graph = new TestGraph();
			var nodes = new List<TestNode>();
			for (int i = 0; i < 5; i++)
				nodes.Add(graph.Node("n" + i, 0, 0, 10, 10));
			for (int i = 0; i < 4; i++)
				graph.Link(nodes[i], nodes[i + 1]);
			graph.Link(nodes[0], nodes[4]);
			graph.Link(nodes[1], nodes[3]);

			var settings = new GridDrawingSettings { Spacing = 30 };
			Assert.True(new GraphGridLayouter().Layout(graph, settings));

			foreach (TestNode node in nodes)
			{
				Assert.Equal(0, Math.IEEERemainder(node.position.X, 30), 6);
				Assert.Equal(0, Math.IEEERemainder(node.position.Y, 30), 6);
			}
			AssertNoOverlaps(nodes);
			foreach (TestLink link in graph.layers)
				Assert.Equal(link.Origin.position, link.Points[0]);
		}

		[Fact]
		public void TreeMapLayoutGivesEachNodeAnAreaByWeight()
		{
			var graph = new TestGraph();
			var nodes = new List<TestNode>();
			foreach (double weight in new[] { 1d, 2d, 3d, 6d })
			{
				TestNode node = graph.Node("w" + weight);
				node.Weight = weight;
				nodes.Add(node);
			}

			var options = new LayoutItemState { Bounds = new Rect(0, 0, 120, 100), Weight = 0, Offset = 0 };
			Assert.True(new TreeMapLayouter().Layout(graph, options));

			foreach (TestNode node in nodes)
			{
				Assert.True(options.Bounds.Contains(node.Bounds), node + " outside");
				Assert.Equal(12000 * node.Weight / 12, node.Bounds.Width * node.Bounds.Height, 3);
			}
			AssertNoOverlaps(nodes);
		}

		[Fact]
		public void TreeMapLayoutGivesAZeroWeightNodeFiniteBounds()
		{
			var graph = new TestGraph();
			var nodes = new List<TestNode>();
			foreach (double weight in new[] { 0d, 1d, 2d, 3d })
			{
				TestNode node = graph.Node("w" + weight);
				node.Weight = weight;
				nodes.Add(node);
			}

			var options = new LayoutItemState { Bounds = new Rect(0, 0, 120, 100), Weight = 0, Offset = 0 };
			Assert.True(new TreeMapLayouter().Layout(graph, options));

			foreach (TestNode node in nodes)
				Assert.False(double.IsNaN(node.Bounds.X + node.Bounds.Y + node.Bounds.Width + node.Bounds.Height), node + " has NaN bounds");
		}

		[Fact]
		public void StackedTreeLayoutPutsEachLevelBelowTheOneAbove()
		{
			var graph = new TestGraph();
			TestNode[] tree = SmallTree(graph);
			TestNode root = tree[0], a = tree[1], b = tree[2], a1 = tree[3];

			Assert.True(new LayoutEngine().Execute(root, new StackOptions()));

			Assert.Equal(a.Bounds.Top, b.Bounds.Top);
			Assert.True(a.Bounds.Top >= root.Bounds.Bottom && a1.Bounds.Top >= a.Bounds.Bottom);
			AssertNoOverlaps(tree);
		}

		[Fact]
		public void StackedTreeLayoutCountsEachRunsProgressAfresh()
		{
			// 250 nodes are reported every second node; the small tree after them node by node.
			var large = new TestGraph();
			TestNode top = large.Node("top");
			for (int i = 0; i < 249; i++)
				large.Link(top, large.Node("n" + i));
			var layout = new LayoutEngine();
			Assert.True(layout.Execute(top, new StackOptions()));

			var graph = new TestGraph();
			TestNode root = SmallTree(graph)[0];
			var reported = new List<int>();
			Assert.True(layout.ExecuteWithProgress(root, new StackOptions(), (current, total) => reported.Add(current)));

			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 6 }, reported);
		}

		[Fact]
		public void TreeEngineTakesANodeReachedTwiceOnlyOnce()
		{
			// b hangs off the root and off its earlier sibling a.
			var graph = new TestGraph();
			TestNode root = graph.Node("root"), a = graph.Node("a"), b = graph.Node("b");
			graph.Link(root, a);
			graph.Link(root, b);
			graph.Link(a, b);

			var engine = new TreeLayoutEngine(ShapeKind.Rectangle, null);
			Assert.True(engine.Layout(root));

			int count = 0;
			foreach (List<TreeNode> level in engine.Levels)
				count += level.Count;
			Assert.Equal(3, count);
		}

		[Fact]
		public void FractalLayoutSpreadsATreeWithoutOverlaps()
		{
			var graph = new TestGraph();
			TestNode root = graph.Node("root");
			var nodes = new List<TestNode> { root };
			for (int i = 0; i < 4; i++)
			{
				TestNode child = graph.Node("c" + i);
				graph.Link(root, child);
				nodes.Add(child);
				for (int j = 0; j < 2; j++)
				{
					TestNode leaf = graph.Node("c" + i + j);
					graph.Link(child, leaf);
					nodes.Add(leaf);
				}
			}

			Assert.True(new FractalLayout2 { RootNode = root }.ApplyLayout(graph));

			AssertNoOverlaps(nodes);
			foreach (TestLink link in graph.layers)
			{
				Assert.Equal(link.Origin.position, link.Points[0]);
				Assert.Equal(link.Destination.position, link.Points[link.Points.Count - 1]);
			}
		}

		[Fact]
		public void RadialTreeLayoutPutsTheChildrenOnARingAroundTheRoot()
		{
			var graph = new TestGraph();
			TestNode root = graph.Node("root");
			var children = new List<TestNode>();
			for (int i = 0; i < 4; i++)
			{
				TestNode child = graph.Node("c" + i);
				graph.Link(root, child);
				children.Add(child);
			}

			Assert.True(new RadialTreeLayout().Execute(root, new StackOptions()));

			double radius = children[0].position.Distance(root.position);
			Assert.True(radius > 0);
			foreach (TestNode child in children)
				Assert.Equal(radius, child.position.Distance(root.position), 6);
			AssertNoOverlaps(new List<TestNode>(children) { root });
		}

		[Fact]
		public void TopologicalLayoutLinesTheNodesUpInLinkOrder()
		{
			var graph = new TestGraph();
			TestNode c = graph.Node("c"), a = graph.Node("a"), b = graph.Node("b");
			graph.Link(a, b);
			graph.Link(b, c);
			graph.Link(a, c);

			Assert.True(new EdgeRouteLayout().ApplyLayout(graph, new LayoutOptions2()));

			Assert.Equal(a.Bounds.Right + 20, b.Bounds.Left, 6);
			Assert.Equal(b.Bounds.Right + 20, c.Bounds.Left, 6);
			Assert.Equal(a.position.Y, c.position.Y, 6);
			foreach (TestLink link in graph.layers)
			{
				Assert.Equal(4, link.Points.Count);
				Assert.True(link.Dirty);
			}
		}

		[Fact]
		public void GridRouterLeadsEachLinkFromTheBottomOfOneNodeToTheTopOfTheOther()
		{
			var graph = new TestGraph();
			TestNode top = graph.Node("top", 0, 0, 20, 20);
			TestNode left = graph.Node("left", 0, 0, 20, 20), right = graph.Node("right", 0, 0, 20, 20);
			TestNode bottom = graph.Node("bottom", 0, 0, 20, 20);
			graph.Link(top, left);
			graph.Link(top, right);
			graph.Link(left, bottom);
			graph.Link(right, bottom);

			var options = new GridOptions { RoutingDirection = FlowDirection.Forward, CellSize = 60, RouteSpacing = 5 };
			Assert.True(new GridLayoutRouter().Route(graph, options));

			AssertNoOverlaps(new[] { top, left, right, bottom });
			foreach (TestLink link in graph.layers)
			{
				Assert.Equal(4, link.Points.Count);
				Rect upper = link.Origin.Bounds.Y < link.Destination.Bounds.Y ? link.Origin.Bounds : link.Destination.Bounds;
				Rect lower = upper == link.Origin.Bounds ? link.Destination.Bounds : link.Origin.Bounds;
				Point first = link.Points[0], last = link.Points[3];
				if (upper != link.Origin.Bounds)
					(first, last) = (last, first);
				Assert.Equal(upper.Bottom, first.Y, 6);
				Assert.Equal(lower.Top, last.Y, 6);
				Assert.InRange(first.X, upper.Left, upper.Right);
				Assert.InRange(last.X, lower.Left, lower.Right);
				for (int i = 1; i < 4; i++)
					Assert.True(link.Points[i - 1].X == link.Points[i].X || link.Points[i - 1].Y == link.Points[i].Y);
			}
		}

		[Fact]
		public void SwimlaneLayoutKeepsEachLaneApartAndLinksGoingForward()
		{
			var graph = new TestGraph();
			TestNode start = graph.Node("start"), check = graph.Node("check");
			TestNode approve = graph.Node("approve"), end = graph.Node("end");
			start.tags[SwimlaneLayoutTraits.Lane] = 0;
			check.tags[SwimlaneLayoutTraits.Lane] = 1;
			approve.tags[SwimlaneLayoutTraits.Lane] = 1;
			end.tags[SwimlaneLayoutTraits.Lane] = 0;
			graph.Link(start, check);
			graph.Link(check, approve);
			graph.Link(approve, end);

			Assert.True(new SwimlaneLayout2().Layout(graph, graph, new LayeredLayoutOptions()));

			Assert.Equal(start.position.X, end.position.X, 6);
			Assert.Equal(check.position.X, approve.position.X, 6);
			Assert.True(start.Bounds.Right <= check.Bounds.Left, start + " / " + check);
			Assert.True(start.position.Y < check.position.Y && check.position.Y < approve.position.Y && approve.position.Y < end.position.Y,
				start + " " + check + " " + approve + " " + end);
			AssertNoOverlaps(new[] { start, check, approve, end });
		}

		[Fact]
		public void LayeredTreeLayoutStacksTheLevelsAndSpreadsEachOne()
		{
			var graph = new TestGraph();
			TestNode[] tree = SmallTree(graph);
			TestNode root = tree[0], a = tree[1], b = tree[2], a1 = tree[3], b1 = tree[5];
			// A leaf above the deepest level: the ordinary branches are pushed apart.
			TestNode c = graph.Node("c");
			graph.Link(root, c);

			Assert.True(new LayeredTreeLayout().Execute(root, new StackOptions()));

			Assert.Equal(a.Bounds.Top, b.Bounds.Top, 6);
			Assert.Equal(a.Bounds.Top, c.Bounds.Top, 6);
			Assert.True(a.Bounds.Top >= root.Bounds.Bottom && a1.Bounds.Top >= a.Bounds.Bottom);
			Assert.Equal(a1.Bounds.Top, b1.Bounds.Top, 6);
			AssertNoOverlaps(new List<TestNode>(tree) { c });
		}

		[Fact]
		public void BinaryTreeLayoutArrangesOnlyBinaryTrees()
		{
			var graph = new TestGraph();
			TestNode root = graph.Node("root");
			var nodes = new List<TestNode> { root };
			foreach (string name in new[] { "l", "r" })
			{
				TestNode child = graph.Node(name);
				graph.Link(root, child);
				nodes.Add(child);
				foreach (string leaf in new[] { "1", "2" })
				{
					TestNode node = graph.Node(name + leaf);
					graph.Link(child, node);
					nodes.Add(node);
				}
			}

			// The layout steps Spacing from centre to centre, whatever the node sizes.
			Assert.True(new BinaryTreeLayout().Execute(root, new StackOptions { Spacing = 60 }));
			AssertNoOverlaps(nodes);

			graph.Link(root, graph.Node("third"));
			Rect before = root.Bounds;
			Assert.False(new BinaryTreeLayout().Execute(root, new StackOptions { Spacing = 60 }));
			Assert.Equal(before, root.Bounds);
		}

		// n0 ... n(count-1) linked in a ring, all starting in one overlapping cluster; a chord from n0 to
		// n(chord) when chord is set.
		private static List<TestNode> Ring(TestGraph graph, int count, int chord = 0)
		{
			var nodes = new List<TestNode>();
			for (int i = 0; i < count; i++)
				nodes.Add(graph.Node("n" + i, 10 * i, 7 * (i % 3)));
			for (int i = 0; i < count; i++)
				graph.Link(nodes[i], nodes[(i + 1) % count]);
			if (chord > 0)
				graph.Link(nodes[0], nodes[chord]);
			return nodes;
		}

		private static bool Linked(TestGraph graph, ITreeMapNode a, ITreeMapNode b)
		{
			foreach (TestLink link in graph.layers)
				if (link.Origin == a && link.Destination == b || link.Origin == b && link.Destination == a)
					return true;
			return false;
		}

		[Fact]
		public void SpringLayoutKeepsThePinnedNodeAndPullsLinkedNodesTogether()
		{
			var graph = new TestGraph();
			List<TestNode> nodes = Ring(graph, 6);
			nodes[0].tags[SpringLayoutTraits.Frozen] = true;
			Rect pinned = nodes[0].Bounds;

			Assert.True(new SpringLayout().Execute(graph, new SpringLayoutOptions { RandomSeed = 3 }));

			Assert.Equal(pinned, nodes[0].Bounds);
			AssertNoOverlaps(nodes);
			double longestLink = 0, nearestUnlinked = double.MaxValue;
			for (int i = 0; i < 6; i++)
				for (int j = i + 1; j < 6; j++)
				{
					double distance = nodes[i].position.Distance(nodes[j].position);
					if (Linked(graph, nodes[i], nodes[j]))
						longestLink = Math.Max(longestLink, distance);
					else
						nearestUnlinked = Math.Min(nearestUnlinked, distance);
				}
			Assert.True(longestLink < nearestUnlinked, longestLink + " / " + nearestUnlinked);
		}

		[Fact]
		public void ForceDirected3DLayoutStretchesEachLinkToItsSpringLength()
		{
			var graph = new TestGraph();
			Ring(graph, 6);

			Assert.True(new ForceDirected3DLayout().Execute(graph, new Layout3DOptions { RandomSeed = 3 }));

			// The spring's rest length: IdealLength 30 and the mean node radius (40 + 30) / 4.
			foreach (TestLink link in graph.layers)
			{
				var a = (Point3D)link.Origin.tags[IxvoTran.Layout.Layout3D.View3D.Position];
				var b = (Point3D)link.Destination.tags[IxvoTran.Layout.Layout3D.View3D.Position];
				double length = Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y) + (a.Z - b.Z) * (a.Z - b.Z));
				Assert.InRange(length, 46, 49);
			}
		}

		[Fact]
		public void ForceDirected3DLayoutFinishesWithALinkFromANodeToItself()
		{
			var graph = new TestGraph();
			List<TestNode> nodes = Ring(graph, 3);
			graph.Link(nodes[0], nodes[0]);

			var run = System.Threading.Tasks.Task.Run(() => new ForceDirected3DLayout().Execute(graph, new Layout3DOptions { RandomSeed = 3 }));

			Assert.True(run.Wait(TimeSpan.FromSeconds(20)), "the layout does not finish");
			Assert.True(run.Result);
		}

		[Fact]
		public void AnnealLayoutUntanglesCrossingLinks()
		{
			var graph = new TestGraph();
			List<TestNode> nodes = Ring(graph, 6, 3);

			Assert.True(new AnnealLayout2().Layout(graph, new AnnealLayoutSettings()));

			AssertNoOverlaps(nodes);
			foreach (TestLink a in graph.layers)
				foreach (TestLink b in graph.layers)
					if (a.Origin != b.Origin && a.Origin != b.Destination && a.Destination != b.Origin && a.Destination != b.Destination)
						Assert.False(Common::IxvoTran.Utilities.Intersect(a.Origin.position, a.Destination.position, b.Origin.position, b.Destination.position),
							a.Origin.label + a.Destination.label + " crosses " + b.Origin.label + b.Destination.label);
		}

		[Fact]
		public void QuasiUpwardLayoutPointsTheLinksOneWayAndRoutesTheLinkBack()
		{
			var graph = new TestGraph();
			List<TestNode> nodes = Ring(graph, 5);

			Assert.True(new QuasiUpwardLayoutApplier().Apply(graph, new DefaultSettings()));

			AssertNoOverlaps(nodes);
			for (int i = 0; i < 4; i++)
				Assert.True(nodes[i].Bounds.Bottom <= nodes[i + 1].Bounds.Top, nodes[i] + " / " + nodes[i + 1]);
			foreach (TestLink link in graph.layers)
			{
				Assert.True(link.Dirty);
				Assert.Equal(link.Origin.position, link.Points[0]);
				Assert.Equal(link.Destination.position, link.Points[link.Points.Count - 1]);
			}
		}

		[Fact]
		public void GridAnnealingPutsLinkedNodesInNeighbouringCells()
		{
			var graph = new TestGraph();
			List<TestNode> nodes = Ring(graph, 6);
			var settings = new OptimizerSettings { Seed = 2, RestrictToPath = false, MaxIterations = 200 };

			Assert.True(new GridLayout2().Run(graph, settings));

			// Cell centres lie at CellSize + Spacing / 2 + k * Spacing: 22.5, 47.5, ...
			var cells = new HashSet<Point>();
			foreach (TestNode node in nodes)
			{
				Assert.Equal(0, Math.IEEERemainder(node.position.X - 22.5, 25), 6);
				Assert.Equal(0, Math.IEEERemainder(node.position.Y - 22.5, 25), 6);
				Assert.True(cells.Add(node.position), node + " shares a cell");
			}
			foreach (TestLink link in graph.layers)
			{
				Point a = link.Origin.position, b = link.Destination.position;
				Assert.Equal(25, Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y), 6);
			}
		}

		[Fact]
		public void GridAnnealingReturnsOnAnEmptyDiagram()
		{
			var settings = new OptimizerSettings { Seed = 2, RestrictToPath = false, MaxIterations = 200 };

			Assert.False(new GridLayout2().Run(new TestGraph(), settings));
		}

		[Fact]
		public void OrthogonalRouterPlacesNodesInCellsAndRoutesFarLinksBorderToBorder()
		{
			var graph = new TestGraph();
			List<TestNode> nodes = Ring(graph, 5, 2);

			Assert.True(new OrthogonalRouter2().Route(graph, new LayoutOptions()));

			AssertNoOverlaps(nodes);
			var routed = new List<TestLink>();
			foreach (TestLink link in graph.layers)
				if (link.Dirty)
					routed.Add(link);
			Assert.NotEmpty(routed);
			foreach (TestLink link in routed)
			{
				Point first = link.Points[0], last = link.Points[link.Points.Count - 1];
				Rect origin = link.Origin.Bounds, destination = link.Destination.Bounds;
				Assert.True(first.X == origin.Left || first.X == origin.Right || first.Y == origin.Top || first.Y == origin.Bottom, "start " + first);
				Assert.True(last.X == destination.Left || last.X == destination.Right || last.Y == destination.Top || last.Y == destination.Bottom, "end " + last);
				for (int i = 1; i < link.Points.Count; i++)
					Assert.True(link.Points[i - 1].X == link.Points[i].X || link.Points[i - 1].Y == link.Points[i].Y);
			}
		}

		// Puts the nodes among the items in a row from (x, 0), 50 apart, as a stage of the partition layout.
		private static bool Row(ItemCollection items, double x)
		{
			foreach (IAnnotatedElement element in items)
				if (element is TestNode node)
				{
					node.Bounds = new Rect(x, 0, node.Bounds.Width, node.Bounds.Height);
					x += node.Bounds.Width + 50;
				}
			return true;
		}

		[Fact]
		public void PartitionLayoutArrangesEachDenseGroupApartFromTheOther()
		{
			var graph = new TestGraph();
			var groups = new List<TestNode>[2];
			for (int g = 0; g < 2; g++)
			{
				groups[g] = new List<TestNode>();
				for (int i = 0; i < 4; i++)
					groups[g].Add(graph.Node("abc"[g] + i.ToString()));
				for (int i = 0; i < 4; i++)
					for (int j = i + 1; j < 4; j++)
						graph.Link(groups[g][i], groups[g][j]);
			}
			graph.Link(groups[0][0], groups[1][0]);
			var clusters = new List<int>();
			var settings = new PartitionLayoutSettings
			{
				FinalStage = (model, items) => { clusters.Add(items.Count); return Row(items, 0); },
				FirstStage = (model, items) => Row(items, 0)
			};

			Assert.True(new PartitionLayoutEngine().Layout(graph, settings));

			// Two clusters of four nodes and their six links; the cluster nodes and links made on the way are gone.
			Assert.Equal(new[] { 10, 10 }, clusters);
			Assert.Equal(8, graph.nodes.Count);
			Assert.Equal(13, graph.layers.Count);
			Rect first = Rect.Zero, second = Rect.Zero;
			foreach (TestNode node in groups[0])
				first = first == Rect.Zero ? node.Bounds : first.Union(node.Bounds);
			foreach (TestNode node in groups[1])
				second = second == Rect.Zero ? node.Bounds : second.Union(node.Bounds);
			Assert.False(first.IntersectsWith(second), first + " / " + second);
		}

		[Fact]
		public void LayeredSolverPutsEachNodeBelowItsPredecessorsAndTurnsTheBackLinkAround()
		{
			var graph = new TestGraph();
			TestNode a = graph.Node("a"), b = graph.Node("b"), c = graph.Node("c"), d = graph.Node("d"), e = graph.Node("e");
			graph.Link(a, b);
			graph.Link(a, c);
			graph.Link(b, d);
			graph.Link(c, d);
			TestLink skip = graph.Link(a, d);
			graph.Link(d, e);
			TestLink back = graph.Link(e, a);

			Assert.True(new LayeredLayoutSolver().Arrange(graph, new EdgeRoutingSettings { SmoothRouting = false, Compact = true }));

			AssertNoOverlaps(new[] { a, b, c, d, e });
			Assert.Equal(b.position.Y, c.position.Y);
			Assert.True(a.Bounds.Bottom <= b.Bounds.Top && b.Bounds.Bottom <= d.Bounds.Top && d.Bounds.Bottom <= e.Bounds.Top);
			foreach (TestLink link in graph.layers)
			{
				Assert.True(link.Dirty);
				Assert.Equal(link.Origin.position, link.Points[0]);
				Assert.Equal(link.Destination.position, link.Points[link.Points.Count - 1]);
			}
			// The links that skip a row bend in it, the one back up (made acyclic, then reversed again) too.
			Assert.Equal(3, skip.Points.Count);
			Assert.Equal(b.position.Y, skip.Points[1].Y);
			Assert.Equal(4, back.Points.Count);
			Assert.Equal(d.position.Y, back.Points[1].Y);
		}

		[Fact]
		public void PairsWithEmptyMembersServeAsKeys()
		{
			var rules = new Dictionary<Pair, int> { [new Pair()] = 1, [new Pair("Start", null)] = 2 };

			Assert.Equal(1, rules[new Pair()]);
			Assert.Equal(2, rules[new Pair("Start", null)]);
		}

		[Fact]
		public void PairsSortByTheirFirstThenSecondMember()
		{
			var pairs = new List<Pair> { new Pair("b", "a"), new Pair("a", "b"), new Pair("a", "a") };
			pairs.Sort();

			Assert.Equal("a a, a b, b a", string.Join(", ", pairs.ConvertAll(p => p.FirstObject + " " + p.SecondObject)));
			Assert.Equal(0, new Pair("a", "b").CompareTo(new Pair("a", "b")));
		}
	}
}
