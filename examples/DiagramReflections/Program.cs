using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;

namespace IxvoTran.Diagramming.WinForms.Samples.CS.Reflections
{
	/// <summary>
	/// The start of the Reflections sample: a window with a DiagramView driven by the sample's
	/// CustomBehavior; drawing on empty space creates ReflectiveNodes, dragging from one node to
	/// another links them. Two nodes are there to begin with.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();

			DiagramView view = new DiagramView();
			view.Dock = DockStyle.Fill;
			view.Diagram.Bounds = new RectangleF(0, 0, 250, 160);
			view.CustomBehavior = new CustomBehavior(view);

			ReflectiveNode first = new ReflectiveNode();
			first.Bounds = new RectangleF(20, 20, 40, 25);
			view.Diagram.Nodes.Add(first);
			ReflectiveNode second = new ReflectiveNode();
			second.Bounds = new RectangleF(120, 20, 40, 25);
			view.Diagram.Nodes.Add(second);
			view.Diagram.Factory.CreateDiagramLink(first, second);

			Form form = new Form();
			form.Text = "Reflections";
			form.ClientSize = new Size(900, 600);
			form.Controls.Add(view);
			Application.Run(form);
		}
	}
}
