using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IxvoTran.Mapping;
using IxvoTran.Mapping.Tests;
using IxvoTran.Mapping.WinForms;
using Xunit;
using Point = IxvoTran.Mapping.Point;

namespace IxvoTran.Mapping.WinForms.Tests
{
	/// <summary>
	/// A 20 x 10 map, west and south of (0, 0) as a lon/lat map can be, of two square regions (West,
	/// East) with a river along y = -5 and a town at (-5, -8), in a 202 x 102 view: a map unit is
	/// 10 pixels and map (x, y) shows at (201 + 10x, 1 - 10y).
	/// </summary>
	public class MapViewTests : IDisposable
	{
		class View : MapView
		{
			public void PaintOn(Graphics g) { OnPaint(new PaintEventArgs(g, ClientRectangle)); }
			public void Down(int x, int y) { OnMouseDown(Mouse(x, y)); }
			public void Move(int x, int y) { OnMouseMove(Mouse(x, y)); }
			public void Up(int x, int y) { OnMouseUp(Mouse(x, y)); }
			public void Wheel(int x, int y, int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta)); }
			static MouseEventArgs Mouse(int x, int y) { return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0); }
		}

		static readonly double[] Box = { -20, -10, 0, 0 };
		readonly string folder = Path.Combine(Path.GetTempPath(), "ixvotran-winforms-map-" + Guid.NewGuid().ToString("N"));
		readonly View view = new View { Width = 202, Height = 102 };

		public MapViewTests()
		{
			Directory.CreateDirectory(folder);
			ShapefileWriter.WriteShp(Path.Combine(folder, "regions.shp"), Box,
				ShapefileWriter.PolyRecord(5, new double[] { -20, -10, -20, 0, -10, 0, -10, -10, -20, -10 }),
				ShapefileWriter.PolyRecord(5, new double[] { -10, -10, -10, 0, 0, 0, 0, -10, -10, -10 }));
			ShapefileWriter.WriteDbf(Path.Combine(folder, "regions.dbf"), new[] { "NAME:C:8" }, new[] { "West" }, new[] { "East" });
			ShapefileWriter.WriteShp(Path.Combine(folder, "rivers.shp"), Box,
				ShapefileWriter.PolyRecord(3, new double[] { -20, -5, 0, -5 }));
			ShapefileWriter.WriteDbf(Path.Combine(folder, "rivers.dbf"), new[] { "NAME:C:8" }, new[] { "River" });
			ShapefileWriter.WriteShp(Path.Combine(folder, "towns.shp"), Box, ShapefileWriter.PointRecord(-5, -8));
			ShapefileWriter.WriteDbf(Path.Combine(folder, "towns.dbf"), new[] { "NAME:C:8" }, new[] { "Town" });

			foreach (string name in new[] { "regions", "rivers", "towns" })
			{
				Map map = new Map();
				map.LoadFromFile(Path.Combine(folder, name + ".shp"), true, "NAME");
				map.AssignColors();
				view.Layers.Add(new MapLayer { Map = map });
			}
		}

		public void Dispose()
		{
			view.Dispose();
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Paints the view on a bitmap. The licence check at the end of each paint reads a product
		/// name from the hidden StringResources table, whose resource isn't in the assembly: the
		/// paint stops there, after the layers are drawn.
		/// </summary>
		Bitmap Paint()
		{
			Bitmap bitmap = new Bitmap(202, 102);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				TypeInitializationException e = Assert.Throws<TypeInitializationException>(() => view.PaintOn(g));
				Assert.Contains("get_IsLicensed", e.StackTrace);
				Assert.Contains("ResourceTable..ctor", e.InnerException.StackTrace);
			}
			return bitmap;
		}

		[Fact]
		public void DrawsTheShapefileLayers()
		{
			using (Bitmap bitmap = Paint())
			{
				// Touching regions get different palette colors; the river is a dark line.
				Assert.Equal(Color.LightGreen.ToArgb(), bitmap.GetPixel(40, 80).ToArgb());
				Assert.Equal(Color.LightSkyBlue.ToArgb(), bitmap.GetPixel(160, 80).ToArgb());
				Assert.True(Enumerable.Range(48, 6).Min(y => bitmap.GetPixel(70, y).GetBrightness()) < 0.5f);
			}
		}

		[Fact]
		public void DragPansAndWheelZoomsAboutThePointer()
		{
			Assert.Equal(new System.Drawing.Point(51, 51), view.MapToClient(new Point(-15, -5)));
			view.Down(100, 50);
			view.Move(110, 55);
			view.Move(130, 60);
			view.Up(130, 60);
			Assert.Equal(new System.Drawing.Point(81, 61), view.MapToClient(new Point(-15, -5)));

			// One notch in zooms by 1.1 and keeps the map point under the pointer where it is.
			view.Wheel(81, 61, 120);
			Assert.Equal(1.1, view.ZoomFactor, 3);
			Assert.Equal(new System.Drawing.Point(81, 61), view.MapToClient(new Point(-15, -5)));
			Assert.InRange(view.MapToClient(new Point(-5, -5)).X, 81 + 109, 81 + 111);
		}

		[Fact]
		public void ReleasedDragCoastsWhenPanAnimationsAreOn()
		{
			view.EnablePanAnimations = true;
			view.Down(20, 50);
			for (int x = 30; x <= 60; x += 10)
			{
				Thread.Sleep(20);
				view.Move(x, 50);
			}
			view.Up(60, 50);
			Thread.Sleep(150);
			// A new press stops the coasting.
			view.Down(0, 0);
			Assert.True(view.MapToClient(new Point(-15, -5)).X > 51 + 40 + 3);
		}

		[Fact]
		public void ClickHitsTheFeatureUnderThePointer()
		{
			// Painting sets the hit distance to four pixels.
			Paint().Dispose();
			MapElement clicked = null;
			view.MapElementClick += (sender, e) => clicked = e.MapElement;

			view.Down(160, 80);
			view.Up(160, 80);
			Assert.Equal("East", ((Shape)clicked).DatabaseRow["NAME"]);
			Assert.Same(clicked, ((MapLayer)view.Layers[0]).Selection.Single());

			// The river, two pixels off its line, lies in a layer above the regions.
			view.Down(70, 53);
			view.Up(70, 53);
			Assert.Equal("River", ((Shape)clicked).DatabaseRow["NAME"]);
		}

		[Fact]
		public void SelectBehaviorSelectsTheShapesUnderTheRubberBand()
		{
			view.Behavior = Behavior.Select;
			view.Down(20, 20);
			view.Move(20, 20);
			view.Move(60, 90);
			view.Up(60, 90);
			Assert.Equal("West", ((MapLayer)view.Layers[0]).Selection.Single().DatabaseRow["NAME"]);
			Assert.Single(((MapLayer)view.Layers[1]).Selection);
			Assert.Empty(((MapLayer)view.Layers[2]).Selection);
		}
	}
}
