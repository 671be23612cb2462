using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using Xunit;

namespace IxvoTran.Diagramming.WinForms.Tests
{
	// The WinForms view over the core: drawing, the mouse through the behaviors and controllers,
	// zoom, selection, undo, image export and print preview.
	public class ViewTests
	{
		// A view that the test drives with mouse and key events, as the window system would.
		class TestView : DiagramView
		{
			public TestView(Diagram d) : base(d)
			{
				Size = new Size(400, 300);
			}

			public void Drag(Point from, Point to, MouseButtons button = MouseButtons.Left)
			{
				OnMouseDown(new MouseEventArgs(button, 1, from.X, from.Y, 0));
				for (int i = 1; i <= 4; i++)
					OnMouseMove(new MouseEventArgs(button, 0,
						from.X + (to.X - from.X) * i / 4, from.Y + (to.Y - from.Y) * i / 4, 0));
				OnMouseUp(new MouseEventArgs(button, 1, to.X, to.Y, 0));
			}

			public void Click(Point p)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
			}

			public void Key(Keys keys)
			{
				OnKeyDown(new KeyEventArgs(keys));
			}
		}

		static TestView NewView(out ShapeNode a, out ShapeNode b)
		{
			Diagram d = new Diagram();
			d.Bounds = new RectangleF(0, 0, 200, 150);
			d.AlignToGrid = false;
			a = d.Factory.CreateShapeNode(10, 10, 30, 20);
			b = d.Factory.CreateShapeNode(100, 60, 30, 20);
			return new TestView(d);
		}

		static Point Center(DiagramView view, DiagramNode node)
		{
			Rectangle r = view.DocToClient(node.Bounds);
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		static int Ink(Bitmap image, Rectangle area)
		{
			area.Intersect(new Rectangle(Point.Empty, image.Size));
			int count = 0;
			for (int x = area.Left; x < area.Right; x++)
				for (int y = area.Top; y < area.Bottom; y++)
				{
					Color c = image.GetPixel(x, y);
					if (c.R < 150 || c.G < 150 || c.B < 150)
						count++;
				}
			return count;
		}

		[Fact]
		public void ViewDrawsTheDiagramAndExportsItsImage()
		{
			ShapeNode a, b;
			TestView view = NewView(out a, out b);
			a.Brush = new IxvoTran.Drawing.SolidBrush(Color.Navy);
			string file = Path.Combine(Path.GetTempPath(), "dgview-" + System.Guid.NewGuid() + ".png");
			using (Bitmap image = view.CreateImage())
				image.Save(file);
			using (Bitmap image = new Bitmap(file))
			{
				Rectangle node = view.DocToClient(a.Bounds);
				Assert.True(Ink(image, node) > node.Width * node.Height / 2, "node not drawn");
				Rectangle empty = view.DocToClient(new RectangleF(150, 10, 40, 30));
				Assert.Equal(0, Ink(image, empty));
			}
			File.Delete(file);
		}

		[Fact]
		public void MouseDrawsANodeOnEmptySpaceAndALinkBetweenNodes()
		{
			ShapeNode a, b;
			TestView view = NewView(out a, out b);
			Diagram d = view.Diagram;

			Point from = view.DocToClient(new PointF(150, 100));
			Point to = view.DocToClient(new PointF(180, 130));
			view.Drag(from, to);
			Assert.Equal(3, d.Nodes.Count);
			RectangleF created = d.Nodes[2].Bounds;
			Assert.InRange(created.Width, 28, 32);
			Assert.InRange(created.Height, 28, 32);

			view.Drag(Center(view, a), Center(view, b));
			Assert.Equal(1, d.Links.Count);
			Assert.Same(a, d.Links[0].Origin);
			Assert.Same(b, d.Links[0].Destination);

			// A link released over empty space is not created (unconnected links are off).
			view.Drag(Center(view, b), view.DocToClient(new PointF(60, 130)));
			Assert.Equal(1, d.Links.Count);
		}

		[Fact]
		public void ClickSelectsAndHandlesMoveAndResizeTheNode()
		{
			ShapeNode a, b;
			TestView view = NewView(out a, out b);
			Diagram d = view.Diagram;

			view.Click(Center(view, a));
			Assert.True(a.Selected);
			view.Click(view.DocToClient(new PointF(180, 140)));
			Assert.Empty(d.Selection.Items);

			view.Click(Center(view, a));
			Point c = Center(view, a);
			view.Drag(c, new Point(c.X + 40, c.Y + 20));
			PointF moved = view.ClientToDoc(new Point(c.X + 40, c.Y + 20));
			PointF start = view.ClientToDoc(c);
			Assert.Equal(10 + moved.X - start.X, a.Bounds.X, 1);
			Assert.Equal(30, a.Bounds.Width, 1);

			Point corner = view.DocToClient(new PointF(a.Bounds.Right, a.Bounds.Bottom));
			view.Drag(corner, new Point(corner.X + 30, corner.Y + 30));
			Assert.True(a.Bounds.Width > 35, "not resized: " + a.Bounds);
			Assert.Equal(2, d.Nodes.Count);
		}

		[Fact]
		public void LassoSelectsAndMagnifyZooms()
		{
			ShapeNode a, b;
			TestView view = NewView(out a, out b);
			view.Behavior = Behavior.Modify;
			view.Drag(view.DocToClient(new PointF(5, 5)), view.DocToClient(new PointF(140, 90)));
			Assert.True(a.Selected && b.Selected);

			PointF before = view.ClientToDoc(new Point(200, 150));
			view.ZoomFactor = 200;
			PointF after = view.ClientToDoc(new Point(200, 150));
			Assert.Equal(before.X / 2, after.X, 1);

			view.ZoomFactor = 100;
			view.Behavior = Behavior.Magnify;
			view.Drag(view.DocToClient(new PointF(150, 100)), view.DocToClient(new PointF(180, 120)));
			Assert.True(view.ZoomFactor > 300, "zoom " + view.ZoomFactor);
			Assert.Equal(150, view.ScrollX, 1);
			Assert.Equal(100, view.ScrollY, 1);
		}

		[Fact]
		public void UndoAndRedoKeysRevertAndRepeatAMouseMove()
		{
			ShapeNode a, b;
			TestView view = NewView(out a, out b);
			view.Diagram.UndoManager.UndoEnabled = true;
			view.Click(Center(view, a));
			Point c = Center(view, a);
			view.Drag(c, new Point(c.X + 50, c.Y));
			float movedX = a.Bounds.X;
			Assert.True(movedX > 15);

			view.Key(Keys.Control | Keys.Z);
			Assert.Equal(10, a.Bounds.X, 1);
			view.Key(Keys.Control | Keys.Y);
			Assert.Equal(movedX, a.Bounds.X, 1);
		}

		[Fact]
		public void PrintDocumentDrawsTheDiagramOnAPage()
		{
			// Mono lays out print previews only with an installed printer, so the page is printed
			// to a bitmap the way the preview controller would draw it.
			ShapeNode a, b;
			TestView view = NewView(out a, out b);
			a.Brush = new IxvoTran.Drawing.SolidBrush(Color.Navy);
			DiagramPrintDocument document = (DiagramPrintDocument)view.CreatePrintDocument();
			using (Bitmap page = new Bitmap(850, 1100))
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				g.PageUnit = GraphicsUnit.Pixel;
				PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000),
					new Rectangle(0, 0, 850, 1100), null);
				document.PrintPage(e);
				Assert.False(e.HasMorePages);
				Assert.True(Ink(page, new Rectangle(50, 70, 750, 980)) > 1000, "diagram not printed");
			}
		}
	}
}
