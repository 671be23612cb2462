using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.SvgViewer;

namespace WinFormsSvgViewer
{
	/// <summary>
	/// A window holding an SvgViewer that shows the SVG file named on the command line, with
	/// buttons to zoom in and out.
	/// </summary>
	public class MainForm : Form
	{
		private readonly SvgViewer viewer;

		public MainForm(string fileName)
		{
			Text = "SvgViewer - " + fileName;
			ClientSize = new Size(640, 480);

			viewer = new SvgViewer();
			viewer.Dock = DockStyle.Fill;
			viewer.BackColor = Color.White;

			ToolStrip tools = new ToolStrip();
			tools.Items.Add("Zoom in", null, delegate { viewer.ZoomIn(); });
			tools.Items.Add("Zoom out", null, delegate { viewer.ZoomOut(); });

			Controls.Add(viewer);
			Controls.Add(tools);

			if (!string.IsNullOrEmpty(fileName))
				viewer.Load(fileName);
		}

		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm(args.Length > 0 ? args[0] : null));
		}
	}
}
