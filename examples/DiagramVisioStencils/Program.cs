using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;

namespace IxvoTran.Diagramming.WinForms.Samples.CS.VisioStencils
{
	/// <summary>
	/// The start of the VisioStencils sample: a window with the sample's MyDiagramView and a list
	/// of the masters of a stencil (the stencil XML file given as the first argument; without one
	/// the stencil is empty). Dragging a master onto the view creates a VisioNode showing it.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();

			VisioStencil stencil = args.Length > 0 ? VisioStencil.LoadFromXml(args[0]) : VisioStencil.Create();

			MyDiagramView view = new MyDiagramView();
			view.Dock = DockStyle.Fill;
			view.Stencil = stencil;
			view.Diagram.Bounds = new RectangleF(0, 0, 250, 160);

			ListBox masters = new ListBox();
			masters.Dock = DockStyle.Left;
			masters.Width = 160;
			foreach (var master in stencil.Masters)
				masters.Items.Add(master);
			masters.MouseDown += (sender, e) =>
			{
				int index = masters.IndexFromPoint(e.Location);
				if (index < 0)
					return;
				var master = stencil.Masters[index];
				masters.DoDragDrop(new DraggedShape(master.Id, new SizeF(30, 30)), DragDropEffects.Copy);
			};

			Form form = new Form();
			form.Text = "Visio Stencils";
			form.ClientSize = new Size(900, 600);
			form.Controls.Add(view);
			form.Controls.Add(masters);
			Application.Run(form);
		}
	}
}
