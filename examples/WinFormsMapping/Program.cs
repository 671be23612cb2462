using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Mapping;
using IxvoTran.Mapping.WinForms;

namespace WinFormsMapping
{
	/// <summary>
	/// A window with the WinForms MapView showing three layers loaded from the shapefiles in data/:
	/// regions (polygons), rivers (polylines) and towns (points), labelled by their NAME column.
	/// Drag to pan, turn the wheel to zoom.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();

			MapView view = new MapView { Dock = DockStyle.Fill };
			view.Layers.Add(Load("data/regions.shp", true));
			view.Layers.Add(Load("data/rivers.shp", false));
			view.Layers.Add(Load("data/towns.shp", false));

			Form form = new Form { Text = "WinForms MapView", ClientSize = new Size(640, 420) };
			form.Controls.Add(view);
			Application.Run(form);
		}

		static MapLayer Load(string fileName, bool colorPolygons)
		{
			Map map = new Map();
			map.LoadFromFile(fileName, true, "NAME");
			if (colorPolygons)
				map.AssignColors();
			return new MapLayer { Map = map };
		}
	}
}
