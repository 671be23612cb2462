using System;
using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Layout;
using IxvoTran.Layout;
using Xunit;

namespace IxvoTran.Diagramming.Tests
{
	// Each layout of the core arranges a small graph; the checks are the rules of that layout.
	public class LayoutTests
	{
		// n nodes of 20 x 20, all overlapping near the origin, joined by the (origin, destination)
		// pairs of links; the layout is then applied.
		static Diagram Arrange(Layout.Layout layout, int n, params int[] links)
		{
			Diagram d = Graph(n, links);
			Assert.True(layout.Arrange(d));
			return d;
		}

		static Diagram Graph(int n, params int[] links)
		{
			Diagram d = new Diagram();
			for (int i = 0; i < n; i++)
				d.Factory.CreateShapeNode(i * 5, i * 5, 20, 20);
			for (int i = 0; i < links.Length; i += 2)
				d.Factory.CreateDiagramLink(d.Nodes[links[i]], d.Nodes[links[i + 1]]);
			return d;
		}

		static PointF C(Diagram d, int i) { return d.Nodes[i].GetCenter(); }

		static void NoOverlaps(Diagram d)
		{
			for (int i = 0; i < d.Nodes.Count; i++)
				for (int j = i + 1; j < d.Nodes.Count; j++)
					Assert.False(d.Nodes[i].Bounds.IntersectsWith(d.Nodes[j].Bounds), i + " overlaps " + j);
		}

		static void Orthogonal(DiagramLink link)
		{
			for (int i = 0; i < link.ControlPoints.Count - 1; i++)
			{
				PointF a = link.ControlPoints[i], b = link.ControlPoints[i + 1];
				Assert.True(Math.Abs(a.X - b.X) < 0.5 || Math.Abs(a.Y - b.Y) < 0.5, "oblique segment " + a + " " + b);
			}
		}

		[Fact]
		public void LayeredPutsNodesInLayersAlongTheLinks()
		{
			LayeredLayout layout = new LayeredLayout();
			Diagram d = Arrange(layout, 4, 0, 1, 1, 2, 0, 2, 0, 3);
			Assert.True(C(d, 0).Y < C(d, 1).Y && C(d, 1).Y < C(d, 2).Y);
			Assert.Equal(C(d, 1).Y, C(d, 3).Y, 1);
			Assert.Equal(2, layout.Statistics.NodeLayerIndices[d.Nodes[2]]);
			NoOverlaps(d);

			layout.Orientation = IxvoTran.Diagramming.Layout.Orientation.Horizontal;
			layout.Arrange(d);
			Assert.True(C(d, 0).X < C(d, 1).X && C(d, 1).X < C(d, 2).X);
		}

		[Fact]
		public void TreePutsChildrenBelowTheirParent()
		{
			TreeLayout layout = new TreeLayout();
			Diagram d = Arrange(layout, 4, 0, 1, 0, 2, 1, 3);
			Assert.Equal(C(d, 1).Y, C(d, 2).Y, 1);
			Assert.True(d.Nodes[1].Bounds.Top > d.Nodes[0].Bounds.Bottom);
			Assert.True(d.Nodes[3].Bounds.Top > d.Nodes[1].Bounds.Bottom);
			Assert.True(Math.Min(C(d, 1).X, C(d, 2).X) < C(d, 0).X && C(d, 0).X < Math.Max(C(d, 1).X, C(d, 2).X));
			NoOverlaps(d);

			layout.Direction = TreeLayoutDirections.LeftToRight;
			layout.Type = TreeLayoutType.Cascading;
			layout.LinkStyle = TreeLayoutLinkType.Cascading3;
			layout.Arrange(d);
			Assert.True(d.Nodes[1].Bounds.Left > d.Nodes[0].Bounds.Right);
			Orthogonal(d.Links[0]);
		}

		[Fact]
		public void SpringPullsOverlappingNodesApart()
		{
			Diagram d = Arrange(new SpringLayout { RandomSeed = 1 }, 4, 0, 1, 1, 2, 2, 3);
			NoOverlaps(d);
		}

		[Fact]
		public void CircularPutsNodesOnACircle()
		{
			Diagram d = Arrange(new CircularLayout(), 6, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 0);
			float x = 0, y = 0;
			for (int i = 0; i < 6; i++) { x += C(d, i).X / 6; y += C(d, i).Y / 6; }
			double r0 = Math.Sqrt(Math.Pow(C(d, 0).X - x, 2) + Math.Pow(C(d, 0).Y - y, 2));
			for (int i = 1; i < 6; i++)
				Assert.Equal(r0, Math.Sqrt(Math.Pow(C(d, i).X - x, 2) + Math.Pow(C(d, i).Y - y, 2)), 0);
			NoOverlaps(d);
		}

		[Fact]
		public void GridPutsNodesInCells()
		{
			Diagram d = Arrange(new GridLayout { GridSize = 40, RandomSeed = 3 }, 5, 0, 1, 1, 2, 2, 3, 3, 4);
			for (int i = 1; i < 5; i++)
			{
				Assert.Equal(0, Math.Abs(C(d, i).X - C(d, 0).X) % 40, 1);
				Assert.Equal(0, Math.Abs(C(d, i).Y - C(d, 0).Y) % 40, 1);
			}
			NoOverlaps(d);
		}

		[Fact]
		public void FlowchartPutsTheStepsInAColumn()
		{
			Diagram d = Arrange(new FlowchartLayout(), 3, 0, 1, 1, 2);
			Assert.Equal(C(d, 0).X, C(d, 1).X, 1);
			Assert.Equal(C(d, 0).X, C(d, 2).X, 1);
			Assert.True(C(d, 0).Y < C(d, 1).Y && C(d, 1).Y < C(d, 2).Y);
		}

		[Fact]
		public void OrthogonalRoutesLinksHorizontallyAndVertically()
		{
			Diagram d = Arrange(new OrthogonalLayout(), 4, 0, 1, 1, 2, 2, 3, 3, 0, 0, 2);
			NoOverlaps(d);
			foreach (DiagramLink link in d.Links)
				Orthogonal(link);
		}

		[Fact]
		public void CascadeRoutesLinksHorizontallyAndVertically()
		{
			Diagram d = Arrange(new CascadeLayout(), 4, 0, 1, 0, 2, 1, 3, 2, 3);
			NoOverlaps(d);
			foreach (DiagramLink link in d.Links)
				Orthogonal(link);
		}

		[Fact]
		public void TriangularAnnealFractalSeparateTheNodes()
		{
			NoOverlaps(Arrange(new TriangularLayout(), 4, 0, 1, 1, 2, 2, 0, 2, 3));
			NoOverlaps(Arrange(new AnnealLayout { Randomize = false }, 4, 0, 1, 1, 2, 2, 3));
			NoOverlaps(Arrange(new FractalLayout(), 5, 0, 1, 0, 2, 0, 3, 0, 4));
		}

		[Fact]
		public void OneWayPointsLinksDown()
		{
			Diagram d = Arrange(new OneWayLayout(), 4, 0, 1, 0, 2, 1, 3, 2, 3);
			NoOverlaps(d);
			foreach (DiagramLink link in d.Links)
				Assert.True(link.Origin.Bounds.Bottom <= link.Destination.Bounds.Top);
		}

		[Fact]
		public void DecisionPutsTheMainPathDownAndBranchesBeside()
		{
			Diagram d = Arrange(new DecisionLayout(), 4, 0, 1, 0, 2, 1, 3, 2, 3);
			NoOverlaps(d);
			Assert.True(d.Nodes[1].Bounds.Top >= d.Nodes[0].Bounds.Bottom);
			Assert.True(d.Nodes[2].Bounds.Left >= d.Nodes[0].Bounds.Right);
		}

		[Fact]
		public void TopologicalPutsNodesInARowInLinkOrder()
		{
			Diagram d = Arrange(new TopologicalLayout(), 3, 1, 2, 0, 1, 0, 2);
			Assert.Equal(C(d, 0).Y, C(d, 2).Y, 1);
			Assert.True(C(d, 0).X < C(d, 1).X && C(d, 1).X < C(d, 2).X);
		}

		[Fact]
		public void HierarchicalAndSwimlaneUseTheNodesTraits()
		{
			Diagram d = Graph(4, 0, 1, 0, 2, 1, 3, 2, 3);
			int[] levels = { 0, 1, 1, 2 };
			for (int i = 0; i < 4; i++)
				d.Nodes[i].LayoutTraits[HierarchicalLayoutTraits.Level] = levels[i];
			Assert.True(new HierarchicalLayout().Arrange(d));
			Assert.Equal(C(d, 1).Y, C(d, 2).Y, 1);
			Assert.True(C(d, 0).Y < C(d, 1).Y && C(d, 1).Y < C(d, 3).Y);

			for (int i = 0; i < 4; i++)
				d.Nodes[i].LayoutTraits[SwimlaneLayoutTraits.Lane] = i % 2;
			Assert.True(new SwimlaneLayout().Arrange(d));
			Assert.Equal(C(d, 0).Y, C(d, 2).Y, 1);
			Assert.Equal(C(d, 1).Y, C(d, 3).Y, 1);
			Assert.True(C(d, 1).Y > C(d, 0).Y);
			Assert.True(C(d, 0).X < C(d, 2).X && C(d, 1).X < C(d, 3).X);
		}

		[Fact]
		public void TreeMapGivesNodesAreasByWeight()
		{
			Diagram d = Graph(3);
			for (int i = 0; i < 3; i++)
				d.Nodes[i].Weight = i + 1;
			Assert.True(new TreeMapLayout { LayoutArea = new RectangleF(0, 0, 300, 200) }.Arrange(d));
			NoOverlaps(d);
			float unit = d.Nodes[0].Bounds.Width * d.Nodes[0].Bounds.Height;
			Assert.Equal(3, d.Nodes[2].Bounds.Width * d.Nodes[2].Bounds.Height / unit, 0);
		}

		[Fact]
		public void SeparateGraphsArePlacedSideBySide()
		{
			Diagram d = Arrange(new LayeredLayout(), 4, 0, 1, 2, 3);
			Assert.True(d.Nodes[2].Bounds.Left > Math.Max(d.Nodes[0].Bounds.Right, d.Nodes[1].Bounds.Right));
			Assert.True(d.Bounds.Contains(d.Nodes[3].Bounds));
		}
	}
}
