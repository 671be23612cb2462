using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;

namespace WinFormsDiagram
{
	/// <summary>
	/// A window with a DiagramView showing a small diagram: three shape nodes, a table and a
	/// container, linked. The mouse draws nodes on empty space and links from a node to another
	/// (Behavior.LinkShapes); a click selects, the handles of the selected node move and resize it.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();

			Diagram diagram = new Diagram();
			diagram.Bounds = new RectangleF(0, 0, 250, 160);

			ShapeNode start = diagram.Factory.CreateShapeNode(10, 10, 40, 20, Shape.FromId("Ellipse"));
			start.Text = "Start";
			ShapeNode work = diagram.Factory.CreateShapeNode(80, 10, 40, 20);
			work.Text = "Work";
			ShapeNode end = diagram.Factory.CreateShapeNode(150, 10, 40, 20, Shape.FromId("Ellipse"));
			end.Text = "End";
			diagram.Factory.CreateDiagramLink(start, work);
			diagram.Factory.CreateDiagramLink(work, end);

			TableNode table = new TableNode(diagram);
			table.Bounds = new RectangleF(20, 60, 70, 50);
			table.RedimTable(2, 3);
			table.Caption = "Orders";
			table[0, 0].Text = "id";
			table[1, 0].Text = "int";
			diagram.Nodes.Add(table);

			ContainerNode container = new ContainerNode(diagram);
			container.Bounds = new RectangleF(130, 60, 80, 60);
			container.Caption = "Group";
			diagram.Nodes.Add(container);
			ShapeNode inner = diagram.Factory.CreateShapeNode(145, 80, 30, 20);
			container.Add(inner);
			diagram.Factory.CreateDiagramLink(table, inner);

			DiagramView view = new DiagramView(diagram);
			view.Dock = DockStyle.Fill;
			view.Behavior = Behavior.LinkShapes;

			Form form = new Form();
			form.Text = "Diagram";
			form.ClientSize = new Size(900, 600);
			form.Controls.Add(view);
			Application.Run(form);
		}
	}
}
