using System;
using System.Drawing;
using System.IO;
using IxvoTran.Diagramming.Lanes;
using IxvoTran.Diagramming;
using Xunit;

namespace IxvoTran.Diagramming.Tests
{
	// The item model of the WinForms/GDI+ core: items created in code, drawn to a bitmap, routed,
	// saved and loaded, undone and redone.
	public class CoreTests
	{
		static Diagram NewDiagram()
		{
			Diagram d = new Diagram();
			d.Bounds = new RectangleF(0, 0, 200, 150);
			return d;
		}

		// Counts the pixels of a part of the image (in diagram units; the diagram is drawn at
		// its measure unit's scale) that are not near white.
		static int Ink(Diagram d, Bitmap image, RectangleF area)
		{
			float scale = image.Width / d.Bounds.Width;
			Rectangle px = Rectangle.Round(new RectangleF(
				(area.X - d.Bounds.X) * scale, (area.Y - d.Bounds.Y) * scale,
				area.Width * scale, area.Height * scale));
			px.Intersect(new Rectangle(0, 0, image.Width, image.Height));
			int count = 0;
			for (int x = px.Left; x < px.Right; x++)
				for (int y = px.Top; y < px.Bottom; y++)
				{
					Color c = image.GetPixel(x, y);
					if (c.R < 200 || c.G < 200 || c.B < 200)
						count++;
				}
			return count;
		}

		static Color At(Diagram d, Bitmap image, PointF p)
		{
			float scale = image.Width / d.Bounds.Width;
			return image.GetPixel((int)((p.X - d.Bounds.X) * scale), (int)((p.Y - d.Bounds.Y) * scale));
		}

		#region Drawing

		[Fact]
		public void ShapeNodesAndLinksDrawToABitmap()
		{
			Diagram d = NewDiagram();
			ShapeNode a = d.Factory.CreateShapeNode(10, 10, 40, 30);
			ShapeNode b = d.Factory.CreateShapeNode(120, 90, 40, 30);
			a.Brush = new IxvoTran.Drawing.SolidBrush(Color.Red);
			b.Brush = new IxvoTran.Drawing.SolidBrush(Color.Blue);
			a.Text = "A";
			DiagramLink link = d.Factory.CreateDiagramLink(a, b);

			using (Bitmap image = d.CreateImage())
			{
				Assert.True(image.Width > 100);
				// The node interiors are filled with their brushes.
				Color ca = At(d, image, new PointF(15, 15));
				Color cb = At(d, image, new PointF(155, 115));
				Assert.True(ca.R > 150 && ca.B < 100, "node a fill " + ca);
				Assert.True(cb.B > 150 && cb.R < 100, "node b fill " + cb);
				// An empty corner stays white.
				Assert.Equal(0, Ink(d, image, new RectangleF(170, 5, 25, 25)));
				// The link is drawn between the nodes.
				PointF mid = new PointF((link.StartPoint.X + link.EndPoint.X) / 2, (link.StartPoint.Y + link.EndPoint.Y) / 2);
				Assert.True(Ink(d, image, new RectangleF(mid.X - 3, mid.Y - 3, 6, 6)) > 0, "no ink on the link");
			}
		}

		[Fact]
		public void TableNodeDrawsCaptionCellsAndText()
		{
			Diagram d = NewDiagram();
			TableNode table = new TableNode(d);
			table.Bounds = new RectangleF(20, 20, 100, 80);
			table.RedimTable(2, 3);
			table.Caption = "Table";
			table[0, 0].Text = "id";
			table[1, 0].Text = "int";
			d.Nodes.Add(table);

			Assert.Equal(2, table.ColumnCount);
			Assert.Equal(3, table.RowCount);
			using (Bitmap image = d.CreateImage())
			{
				Assert.True(Ink(d, image, table.Bounds) > 50, "table not drawn");
				Assert.Equal(0, Ink(d, image, new RectangleF(140, 110, 50, 30)));
			}
		}

		[Fact]
		public void ContainerDrawsAndHidesChildrenWhenFolded()
		{
			Diagram d = NewDiagram();
			ContainerNode container = new ContainerNode(d);
			container.Bounds = new RectangleF(10, 10, 120, 100);
			d.Nodes.Add(container);
			ShapeNode child = d.Factory.CreateShapeNode(40, 50, 30, 20);
			child.Brush = new IxvoTran.Drawing.SolidBrush(Color.Green);
			Assert.True(container.Add(child));
			Assert.Same(container, child.Container);

			using (Bitmap image = d.CreateImage())
			{
				Color c = At(d, image, new PointF(55, 60));
				Assert.True(c.G > 100 && c.R < 100, "child fill " + c);
			}

			container.Foldable = true;
			container.Folded = true;
			Assert.False(child.Visible);
			Assert.True(container.Bounds.Height < 100);
			container.Folded = false;
			Assert.True(child.Visible);
			Assert.Equal(100, container.Bounds.Height, 1);
		}

		[Fact]
		public void LinkCrossingsLeaveGapsWhenCut()
		{
			Diagram d = NewDiagram();
			ShapeNode a = d.Factory.CreateShapeNode(10, 60, 20, 20);
			ShapeNode b = d.Factory.CreateShapeNode(160, 60, 20, 20);
			ShapeNode c = d.Factory.CreateShapeNode(85, 5, 20, 20);
			ShapeNode e = d.Factory.CreateShapeNode(85, 120, 20, 20);
			d.Factory.CreateDiagramLink(a, b);
			DiagramLink upper = d.Factory.CreateDiagramLink(c, e);
			d.CrossingRadius = 4;
			PointF crossing = new PointF(upper.StartPoint.X, 70);

			d.LinkCrossings = LinkCrossings.Straight;
			int straight;
			using (Bitmap image = d.CreateImage())
				straight = Ink(d, image, new RectangleF(crossing.X - 1, crossing.Y - 3.5f, 2, 2));
			d.LinkCrossings = LinkCrossings.Cut;
			int cut;
			using (Bitmap image = d.CreateImage())
				cut = Ink(d, image, new RectangleF(crossing.X - 1, crossing.Y - 3.5f, 2, 2));
			// The link drawn later (the vertical one, above the other) is cut open about the
			// crossing.
			Assert.True(straight > 0);
			Assert.True(cut < straight, "cut " + cut + " straight " + straight);
		}

		#endregion

		#region Routing

		[Fact]
		public void RoutedLinkGoesAroundAnObstacle()
		{
			Diagram d = NewDiagram();
			ShapeNode a = d.Factory.CreateShapeNode(10, 60, 20, 20);
			ShapeNode obstacle = d.Factory.CreateShapeNode(80, 40, 30, 60);
			ShapeNode b = d.Factory.CreateShapeNode(160, 60, 20, 20);
			DiagramLink link = d.Factory.CreateDiagramLink(a, b);
			d.RoutingOptions.GridSize = 4;

			link.Route();

			Assert.True(link.ControlPoints.Count > 2, "the link stayed straight");
			RectangleF inner = obstacle.Bounds;
			inner.Inflate(-0.5f, -0.5f);
			for (int i = 0; i < link.ControlPoints.Count - 1; i++)
			{
				PointF p = link.ControlPoints[i], q = link.ControlPoints[i + 1];
				RectangleF seg = RectangleF.FromLTRB(Math.Min(p.X, q.X), Math.Min(p.Y, q.Y),
					Math.Max(p.X, q.X) + 0.01f, Math.Max(p.Y, q.Y) + 0.01f);
				Assert.False(seg.IntersectsWith(inner), "segment " + p + " " + q + " crosses the obstacle");
				// Routes are orthogonal.
				Assert.True(Math.Abs(p.X - q.X) < 0.01 || Math.Abs(p.Y - q.Y) < 0.01);
			}
		}

		[Fact]
		public void GridRouterFindsAWayThroughAWall()
		{
			Diagram d = NewDiagram();
			ShapeNode a = d.Factory.CreateShapeNode(10, 65, 20, 20);
			ShapeNode b = d.Factory.CreateShapeNode(160, 65, 20, 20);
			// A wall with a gap in the middle: the route has to use the gap.
			d.Factory.CreateShapeNode(90, 0, 10, 60);
			d.Factory.CreateShapeNode(90, 90, 10, 60);
			DiagramLink link = d.Factory.CreateDiagramLink(a, b);
			d.RoutingOptions.GridSize = 2;
			d.LinkRouter = new GridRouter();

			Assert.True(d.LinkRouter.RouteLink(link, link.OriginConnection, link.DestinationConnection, false));
			bool throughGap = false;
			for (int i = 0; i < link.ControlPoints.Count - 1; i++)
			{
				PointF p = link.ControlPoints[i], q = link.ControlPoints[i + 1];
				if (Math.Min(p.X, q.X) <= 90 && Math.Max(p.X, q.X) >= 100)
					throughGap = p.Y > 60 && p.Y < 90;
			}
			Assert.True(throughGap);
		}

		#endregion

		#region Persistence

		static Diagram SampleDiagram()
		{
			Diagram d = NewDiagram();
			ShapeNode a = d.Factory.CreateShapeNode(10, 10, 40, 30);
			a.Text = "first";
			ShapeNode b = d.Factory.CreateShapeNode(100, 80, 50, 20);
			b.Text = "second";
			DiagramLink link = d.Factory.CreateDiagramLink(a, b);
			link.Text = "link";
			return d;
		}

		static void AssertSameContent(Diagram expected, Diagram actual)
		{
			Assert.Equal(expected.Nodes.Count, actual.Nodes.Count);
			Assert.Equal(expected.Links.Count, actual.Links.Count);
			for (int i = 0; i < expected.Nodes.Count; i++)
			{
				RectangleF e = expected.Nodes[i].Bounds, a = actual.Nodes[i].Bounds;
				Assert.Equal(e.X, a.X, 2);
				Assert.Equal(e.Y, a.Y, 2);
				Assert.Equal(e.Width, a.Width, 2);
				Assert.Equal(e.Height, a.Height, 2);
				Assert.Equal(((ShapeNode)expected.Nodes[i]).Text, ((ShapeNode)actual.Nodes[i]).Text);
			}
			DiagramLink link = actual.Links[0];
			Assert.Same(actual.Nodes[0], link.Origin);
			Assert.Same(actual.Nodes[1], link.Destination);
			Assert.Equal("link", link.Text);
		}

		[Fact]
		public void LinkedNodesRoundTripInXmlAndJson()
		{
			Diagram d = SampleDiagram();
			Diagram fromXml = new Diagram(), fromJson = new Diagram();
			fromXml.LoadFromString(d.SaveToString());
			fromJson.LoadFromJsonString(d.SaveToJsonString());
			AssertSameContent(d, fromXml);
			AssertSameContent(d, fromJson);
		}

		[Fact]
		public void TableAndContainerRoundTripInXmlAndJson()
		{
			Diagram d = NewDiagram();
			TableNode table = new TableNode(d);
			table.Bounds = new RectangleF(10, 10, 80, 60);
			table.RedimTable(2, 4);
			table.Caption = "Orders";
			table[1, 2].Text = "qty";
			d.Nodes.Add(table);
			ContainerNode container = new ContainerNode(d);
			container.Bounds = new RectangleF(100, 10, 80, 80);
			d.Nodes.Add(container);
			container.Add(d.Factory.CreateShapeNode(120, 40, 20, 20));

			Diagram fromXml = new Diagram(), fromJson = new Diagram();
			fromXml.LoadFromString(d.SaveToString());
			fromJson.LoadFromJsonString(d.SaveToJsonString());
			foreach (Diagram loaded in new[] { fromXml, fromJson })
			{
				TableNode t = Assert.IsType<TableNode>(loaded.Nodes[0]);
				Assert.Equal(2, t.ColumnCount);
				Assert.Equal(4, t.RowCount);
				Assert.Equal("Orders", t.Caption);
				Assert.Equal("qty", t[1, 2].Text);
				ContainerNode c = Assert.IsType<ContainerNode>(loaded.Nodes[1]);
				Assert.Same(loaded.Nodes[2], c.Children[0]);
			}
		}

		[Fact]
		public void BinarySaveWritesTheDiagram()
		{
			// Loading the binary format stops at its signature, which hidden strings give; saving
			// runs through every item.
			Diagram d = SampleDiagram();
			using (MemoryStream stream = new MemoryStream())
			{
				d.SaveToStream(stream, true);
				Assert.True(stream.Length > 100);
				Assert.False(d.Dirty);
			}
		}

		[Fact]
		public void DocumentKeepsPagesWithTitles()
		{
			DiagramDocument document = new DiagramDocument();
			DiagramPage first = new DiagramPage("First");
			first.Factory.CreateShapeNode(10, 10, 20, 20);
			DiagramPage second = new DiagramPage("Second");
			second.Factory.CreateShapeNode(10, 10, 20, 20);
			second.Factory.CreateShapeNode(50, 10, 20, 20);
			document.Pages.Add(first);
			document.Pages.Add(second);

			DiagramDocument loaded = new DiagramDocument();
			loaded.LoadFromString(document.SaveToString());
			Assert.Equal(2, loaded.Pages.Count);
			Assert.Equal("Second", loaded.Pages[1].Title);
			Assert.Equal(2, loaded.Pages[1].Nodes.Count);
			Assert.Same(loaded.Pages[0], loaded.FindPage("first", StringComparison.OrdinalIgnoreCase));
		}

		#endregion

		#region Undo, copy, group, selection

		[Fact]
		public void UndoAndRedoOfCreateAndDelete()
		{
			Diagram d = NewDiagram();
			d.UndoManager.UndoEnabled = true;
			ShapeNode node = d.Factory.CreateShapeNode(10, 10, 20, 20);
			Assert.Equal(1, d.Nodes.Count);

			Assert.True(d.UndoManager.Undo());
			Assert.Equal(0, d.Nodes.Count);
			Assert.True(d.UndoManager.Redo());
			Assert.Equal(1, d.Nodes.Count);

			d.Nodes.Remove(node);
			Assert.Equal(0, d.Nodes.Count);
			Assert.True(d.UndoManager.Undo());
			Assert.Equal(1, d.Nodes.Count);
			Assert.Same(node, d.Nodes[0]);
		}

		[Fact]
		public void TableRowChangesAreUndoneWithTheTable()
		{
			Diagram d = NewDiagram();
			d.UndoManager.UndoEnabled = true;
			TableNode table = new TableNode(d);
			table.RedimTable(2, 2);
			d.Nodes.Add(table);

			// The table records its own structure changes while undo is enabled.
			table.AddRow();
			table[0, 2].Text = "new";
			Assert.Equal(3, table.RowCount);
			Assert.True(d.UndoManager.Undo());
			Assert.Equal(2, table.RowCount);
			Assert.True(d.UndoManager.Redo());
			Assert.Equal(3, table.RowCount);
		}

		[Fact]
		public void ClonedItemsPasteAsNewItems()
		{
			Diagram d = SampleDiagram();
			ShapeNode original = (ShapeNode)d.Nodes[0];
			ShapeNode copy = (ShapeNode)original.Clone(true);
			RectangleF r = original.Bounds;
			r.Offset(100, 0);
			copy.Bounds = r;
			d.Nodes.Add(copy);

			Assert.Equal(3, d.Nodes.Count);
			Assert.Equal("first", copy.Text);
			Assert.NotSame(original, copy);
			Assert.Equal(original.Bounds.X + 100, copy.Bounds.X, 2);
			Assert.Equal(10, original.Bounds.X, 2);
		}

		[Fact]
		public void AttachedNodesFollowTheirMaster()
		{
			Diagram d = NewDiagram();
			ShapeNode master = d.Factory.CreateShapeNode(10, 10, 40, 40);
			ShapeNode label = d.Factory.CreateShapeNode(50, 10, 10, 10);
			Group group = d.Factory.CreateGroup(master);
			Assert.True(group.AttachToCorner(label, 1));
			Assert.Same(group, label.MasterGroup);

			master.Bounds = new RectangleF(30, 40, 40, 40);
			Assert.Equal(70, label.Bounds.X, 1);
			Assert.Equal(40, label.Bounds.Y, 1);
		}

		[Fact]
		public void SelectionTracksSelectedItems()
		{
			Diagram d = SampleDiagram();
			d.Selection.AddItem(d.Nodes[0]);
			d.Selection.AddItem(d.Links[0]);
			Assert.Equal(1, d.Selection.Nodes.Count);
			Assert.Equal(1, d.Selection.Links.Count);
			d.Selection.Toggle(d.Nodes[0]);
			Assert.False(d.Nodes[0].Selected);
			d.Selection.AllowMultipleSelection = false;
			d.Selection.AddItem(d.Nodes[1]);
			d.Selection.AddItem(d.Nodes[0]);
			Assert.Equal(1, d.Selection.Items.Count);
			Assert.Same(d.Nodes[0], d.ActiveItem);
		}

		#endregion
			#region More node types and interaction

		[Fact]
		public void GlassEffectChangesHowANodeIsDrawn()
		{
			Diagram d = NewDiagram();
			ShapeNode node = d.Factory.CreateShapeNode(20, 20, 80, 60);
			node.Brush = new IxvoTran.Drawing.SolidBrush(Color.SteelBlue);
			PointF probe = new PointF(60, 25);
			Color plain, glass;
			using (Bitmap image = d.CreateImage())
				plain = At(d, image, probe);
			d.NodeEffects.Add(new IxvoTran.Diagramming.Effects.GlassEffect());
			using (Bitmap image = d.CreateImage())
				glass = At(d, image, probe);
			Assert.NotEqual(plain.ToArgb(), glass.ToArgb());
		}

		[Fact]
		public void PagedContainerShowsOnePageAtATime()
		{
			Diagram d = NewDiagram();
			PagedContainerNode container = new PagedContainerNode(d, new[] { "One", "Two" });
			container.Bounds = new RectangleF(10, 10, 150, 120);
			d.Nodes.Add(container);
			ShapeNode onFirst = d.Factory.CreateShapeNode(30, 50, 20, 20);
			container.Add(onFirst);
			Assert.Equal("One", container.Caption);

			container.SetCurrentItem(1);
			Assert.Equal("Two", container.Caption);
			Assert.True(!container.CurrentPage.Nodes.Contains(onFirst));
			ShapeNode onSecond = d.Factory.CreateShapeNode(80, 50, 20, 20);
			container.Add(onSecond);
			Assert.False(!container.CurrentPage.Nodes.Contains(onSecond));

			container.SetCurrentItem(0);
			Assert.False(!container.CurrentPage.Nodes.Contains(onFirst));
			Assert.True(!container.CurrentPage.Nodes.Contains(onSecond));
		}

		[Fact]
		public void TreeViewNodeDrawsItsItems()
		{
			Diagram d = NewDiagram();
			TreeViewNode tree = new TreeViewNode(d);
			tree.Bounds = new RectangleF(10, 10, 90, 120);
			tree.Caption = "Tree";
			TreeViewItem root = new TreeViewItem("root");
			root.Children.Add(new TreeViewItem("child 1"));
			root.Children.Add(new TreeViewItem("child 2"));
			tree.RootItems.Add(root);
			d.Nodes.Add(tree);
			tree.ExpandAll();

			Assert.Equal(3, tree.GetAllItems().Count);
			Assert.Equal(1, tree.GetAllItems()[1].Level);
			using (Bitmap image = d.CreateImage())
				Assert.True(Ink(d, image, new RectangleF(12, 30, 80, 60)) > 20);
		}

		[Fact]
		public void LaneGridDrawsBehindTheItems()
		{
			Diagram d = NewDiagram();
			d.EnableLanes = true;
			d.LaneGrid.AddColumn("Col").Size = 60;
			d.LaneGrid.AddRow("Row A").Size = 40;
			Header rowB = d.LaneGrid.AddRow("Row B");
			rowB.Size = 40;
			Header inserted = d.LaneGrid.InsertAfter(rowB);
			Assert.Equal(3, d.LaneGrid.RowCount);
			inserted.Height = 25;
			Assert.Equal(25, d.LaneGrid.GetCellBounds(0, 2).Height, 2);

			using (Bitmap image = d.CreateImage())
				Assert.True(Ink(d, image, d.LaneGrid.GetBounds()) > 50);
		}

		[Fact]
		public void PatternRouterUsesAnLWhenTheWayIsFree()
		{
			Diagram d = NewDiagram();
			ShapeNode a = d.Factory.CreateShapeNode(10, 10, 20, 20);
			ShapeNode b = d.Factory.CreateShapeNode(120, 100, 20, 20);
			DiagramLink link = d.Factory.CreateDiagramLink(a, b);
			PatternRouter router = new PatternRouter(d);

			Assert.True(router.RouteLink(link, link.OriginConnection, link.DestinationConnection, false));
			Assert.Equal(3, link.ControlPoints.Count);
			PointF p0 = link.ControlPoints[0], p1 = link.ControlPoints[1], p2 = link.ControlPoints[2];
			Assert.True(Math.Abs(p0.X - p1.X) < 0.01 || Math.Abs(p0.Y - p1.Y) < 0.01);
			Assert.True(Math.Abs(p1.X - p2.X) < 0.01 || Math.Abs(p1.Y - p2.Y) < 0.01);
		}

		[Fact]
		public void InteractionCreatesAndMovesNodes()
		{
			Diagram d = NewDiagram();
			d.AlignToGrid = false;
			d.UndoManager.UndoEnabled = true;
			ShapeNode created = new ShapeNode(d);
			InteractionState create = new InteractionState(created, null, InteractionState.Action.Create);
			create.Start(new PointF(10, 10), d);
			create.Update(new PointF(40, 30), d);
			create.Complete(new PointF(50, 40), d);
			Assert.Equal(1, d.Nodes.Count);
			Assert.Equal(40, d.Nodes[0].Bounds.Width, 1);

			InteractionState move = new InteractionState(created,
				new NodeAdjustmentHandle(AdjustmentHandles.Move), InteractionState.Action.Modify);
			move.Start(new PointF(20, 20), d);
			move.Update(new PointF(70, 50), d);
			move.Complete(new PointF(70, 50), d);
			Assert.Equal(60, created.Bounds.X, 1);
			Assert.Equal(40, created.Bounds.Y, 1);

			Assert.True(d.UndoManager.Undo());
			Assert.Equal(10, created.Bounds.X, 1);
		}

		[Fact]
		public void EveryRegisteredNodeKindDrawsAndRoundTrips()
		{
			Diagram d = new Diagram();
			d.Bounds = new RectangleF(0, 0, 300, 200);

			// An SvgNode is kept without content: IxvoTran.Svg's SvgContent constructor reads the
			// Svg assembly's hidden string table, which is not available.
			SvgNode svg = new SvgNode(d);
			svg.Bounds = new RectangleF(10, 10, 40, 40);

			BarcodeNode barcode = new BarcodeNode(d);
			barcode.Content = "1234567";
			barcode.Format = IxvoTran.Barcodes.BarcodeFormat.EAN8;
			barcode.Bounds = new RectangleF(60, 10, 60, 30);

			FreeFormNode freeForm = new FreeFormNode(d);
			freeForm.Points.AddRange(new[] { new PointF(130, 10), new PointF(170, 20), new PointF(150, 50) });
			freeForm.Closed = true;
			freeForm.UpdateFromPoints();

			CompositeNode composite = new CompositeNode(d);
			composite.Bounds = new RectangleF(190, 10, 50, 40);
			VisioNode visio = new VisioNode(d);
			visio.Bounds = new RectangleF(10, 80, 40, 40);
			VideoNode video = new VideoNode(d);
			video.Bounds = new RectangleF(60, 80, 40, 40);
			MapNode map = new MapNode(d);
			map.Bounds = new RectangleF(110, 80, 40, 40);
			TreeViewNode tree = new TreeViewNode(d);
			tree.Bounds = new RectangleF(160, 80, 40, 40);

			DiagramNode[] all = { svg, barcode, freeForm, composite, visio, video, map, tree };
			foreach (DiagramNode node in all)
				d.Nodes.Add(node);

			using (Bitmap image = d.CreateImage())
			{
				Assert.True(Ink(d, image, barcode.Bounds) > 20, "barcode");
				Assert.True(Ink(d, image, freeForm.Bounds) > 10, "free form");
			}

			Diagram loaded = new Diagram();
			loaded.LoadFromString(d.SaveToString());
			Assert.Equal(all.Length, loaded.Nodes.Count);
			for (int i = 0; i < all.Length; i++)
			{
				Assert.IsType(all[i].GetType(), loaded.Nodes[i]);
				Assert.Equal(all[i].Bounds.X, loaded.Nodes[i].Bounds.X, 1);
			}
			Assert.Equal("1234567", ((BarcodeNode)loaded.Nodes[1]).Content);
			Assert.Equal(freeForm.Points.Count, ((FreeFormNode)loaded.Nodes[2]).Points.Count);
			using (Bitmap image = loaded.CreateImage())
				Assert.True(Ink(loaded, image, loaded.Nodes[1].Bounds) > 20, "loaded barcode");

			Diagram fromJson = new Diagram();
			fromJson.LoadFromJsonString(d.SaveToJsonString());
			Assert.Equal(all.Length, fromJson.Nodes.Count);
			for (int i = 0; i < all.Length; i++)
			{
				Assert.IsType(all[i].GetType(), fromJson.Nodes[i]);
				Assert.Equal(all[i].Bounds.Y, fromJson.Nodes[i].Bounds.Y, 1);
			}
			Assert.Equal("1234567", ((BarcodeNode)fromJson.Nodes[1]).Content);
		}

		#endregion
	}
}
