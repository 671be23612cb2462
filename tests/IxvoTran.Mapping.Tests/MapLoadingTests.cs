using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static IxvoTran.Mapping.Tests.ShapefileWriter;

namespace IxvoTran.Mapping.Tests
{
	public class MapLoadingTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "maptest" + Guid.NewGuid().ToString("N"));

		static readonly double[] Square = { 0, 0, 0, 10, 10, 10, 10, 0, 0, 0 };

		public MapLoadingTests()
		{
			Directory.CreateDirectory(dir);
			Shape.HitTestDistance = 0.5;
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		Map Load(double[] box, params byte[][] records)
		{
			string shp = Path.Combine(dir, "m.shp");
			WriteShp(shp, box, records);
			Map map = new Map();
			map.LoadFromFile(shp, false, null);
			return map;
		}

		static MapLayerBase<int, TestPalette> Layer(Map map)
		{
			return new MapLayerBase<int, TestPalette> { Map = map };
		}

		[Fact]
		public void ShapefileLoadsWithItsAttributeTable()
		{
			string shp = Path.Combine(dir, "places.shp");
			WriteShp(shp, new double[] { 0, 0, 20, 10 },
				PointRecord(5, 6),
				PolyRecord(3, new double[] { 0, 0, 10, 10, 20, 0 }),
				PolyRecord(5, Square));
			WriteDbf(Path.Combine(dir, "places.dbf"), new[] { "NAME:C:10", "POP:N:6" },
				new[] { "Alpha", "42" }, new[] { "Beta", "7" }, new[] { "Gamma", "1234" });

			Map map = new Map();
			map.LoadFromFile(shp, true, "NAME");

			Assert.Equal("Point PolyLine Polygon", string.Join(" ", map.Shapes.Select(s => s.Type)));
			Assert.Equal(new[] { 1, 2, 3 }, map.Shapes.Select(s => s.Id));
			Point point = (Point)map.Shapes[0];
			Assert.Equal(new[] { 5.0, 6.0 }, new[] { point.X, point.Y });
			Assert.Equal("0 0 10 10 20 0", string.Join(" ", map.Shapes[1].GetPoints().Select(p => p.X + " " + p.Y)));
			Assert.Equal("0 0 10 10", map.Shapes[2].GetBoundingBox().ToString());
			Assert.Equal("0 0 20 10", map.Bounds.ToString());

			Assert.Equal("7", map.Shapes[1].DatabaseRow["POP"]);
			Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, map.Shapes.Select(s => s.Label.Text));
			Row row = map.Database.Rows[2];
			Assert.Equal("1234", TypeDescriptor.GetProperties(row)["POP"].GetValue(row));

			MapLayerBase<int, TestPalette> layer = Layer(map);
			Assert.Equal(20, layer.BoundingBox.XMax);
			Assert.Same(map.Shapes[1], layer.HitTest(new Point(15, 5), null));
		}

		[Fact]
		public void PolygonPartsAreOuterRingsOrHolesByTheirTurn()
		{
			double[] hole = { 3, 3, 6, 3, 6, 6, 3, 6, 3, 3 };
			double[] island = { 20, 0, 20, 5, 25, 5, 25, 0, 20, 0 };
			Map map = Load(new double[] { 0, 0, 25, 10 }, PolyRecord(5, Square, hole, island));

			RecordingCanvas canvas = new RecordingCanvas();
			Layer(map).Draw(canvas, new Rect(-100, -100, 100, 100));

			Assert.Contains("clip 3,3 6,3 6,6 3,6 3,3", canvas.Calls);
			Assert.Equal(new[] { "fill 0,0 0,10 10,10 10,0 0,0", "fill 20,0 20,5 25,5 25,0 20,0" },
				canvas.Calls.Where(c => c.StartsWith("fill")));
			Assert.Equal(3, canvas.Calls.Count(c => c.StartsWith("line")));

			MapLayerBase<int, TestPalette> layer = Layer(map);
			Assert.Null(layer.HitTest(new Point(4.5, 4.5), null));
			Assert.NotNull(layer.HitTest(new Point(1, 1), null));
			Assert.NotNull(layer.HitTest(new Point(22, 2), null));
		}

		[Fact]
		public void PolyLineOfTwoEqualPointsIsHitNearThem()
		{
			Map map = Load(new double[] { 5, 5, 5, 5 }, PolyRecord(3, new double[] { 5, 5, 5, 5 }));

			Assert.Same(map.Shapes[0], Layer(map).HitTest(new Point(5, 5.2), null));
		}

		[Fact]
		public void PolyLineIsNotHitBetweenItsParts()
		{
			Map map = Load(new double[] { 0, 0, 20, 10 }, PolyRecord(3, new double[] { 0, 0, 10, 0 }, new double[] { 10, 10, 20, 10 }));

			Assert.Null(Layer(map).HitTest(new Point(10, 5), null));
			Assert.Same(map.Shapes[0], Layer(map).HitTest(new Point(15, 10), null));
		}

		[Fact]
		public void MeasuredAndZRecordsReadTheirExtraValues()
		{
			Map map = Load(new double[] { 0, 0, 10, 10 },
				Record(w => { w.Write(11); w.Write(1.0); w.Write(2.0); w.Write(3.0); w.Write(4.0); }),
				PolyRecord(25, Square),
				PointRecord(7, 8));

			Assert.Equal("PointZ PolygonM Point", string.Join(" ", map.Shapes.Select(s => s.Type)));
			Assert.Equal("1/2/3/4", map.Shapes[0].ToString());
			Assert.Equal("0 0 10 10", map.Shapes[1].GetBoundingBox().ToString());
			Assert.Equal("7 8", map.Shapes[2].ToString());
		}

		[Fact]
		public void CorruptFilesAreRefused()
		{
			// A part that starts past the points.
			byte[] badPart = Record(w =>
			{
				w.Write(3); w.Write(new byte[32]); w.Write(2); w.Write(2);
				w.Write(0); w.Write(5);
				w.Write(new byte[32]);
			});
			Assert.Throws<InvalidDataException>(() => Load(new double[4], badPart));

			// More points than the record holds.
			byte[] tooMany = Record(w => { w.Write(8); w.Write(new byte[32]); w.Write(1000); w.Write(new byte[16]); });
			Assert.Throws<InvalidDataException>(() => Load(new double[4], tooMany));

			string notShp = Path.Combine(dir, "x.shp");
			File.WriteAllBytes(notShp, new byte[100]);
			Assert.Throws<InvalidDataException>(() => new Map().LoadFromFile(notShp, false, null));
		}

		[Fact]
		public void StreetMapXmlBecomesAreasLinesAndPoints()
		{
			StreetMapFeatures.StreetMapPens = new Dictionary<MapFeature, object> { { new MapFeature("highway", null), 1 } };
			StreetMapFeatures.StreetMapBrushes = new Dictionary<MapFeature, object> { { new MapFeature("building", null), 2 } };
			string xml = Path.Combine(dir, "streets.xml");
			File.WriteAllText(xml, @"<osm><bounds minlat='0' minlon='0' maxlat='2' maxlon='3'/>
<node id='1' lat='0' lon='0'/><node id='2' lat='1' lon='0'/><node id='3' lat='1' lon='1'/>
<node id='4' lat='0' lon='1'/><node id='5' lat='0' lon='3'/>
<node id='6' lat='2' lon='2'><tag k='highway' v='bus_stop'/><tag k='name' v='Stop'/></node>
<way id='10'><nd ref='1'/><nd ref='2'/><nd ref='3'/><nd ref='4'/><nd ref='1'/><tag k='building' v='yes'/><tag k='name' v='Hall'/></way>
<way id='11'><nd ref='4'/><nd ref='5'/><tag k='highway' v='residential'/><tag k='name' v='Main St'/></way>
<way id='12'><nd ref='1'/><nd ref='5'/><tag k='fence' v='yes'/></way></osm>");

			Map map = new Map();
			map.LoadFromXml(xml);

			Assert.Equal(new[] { "Polygon 0 Hall", "PolyLine 1 Main St", "Point 2 Stop" },
				map.Shapes.Select(s => s.Type + " " + s.ZIndex + " " + s.Label.Text));
			Assert.Equal("0 0 3 2", map.Bounds.ToString());

			RecordingCanvas canvas = new RecordingCanvas();
			Layer(map).DrawStreetMap(canvas, map.Bounds);
			Assert.Equal(new[] { "brush building", "fill 0,0 0,1 1,1 1,0 0,0", "border highway", "line 1,0 3,0",
				"pen highway", "line 1,0 3,0", "pen highway", "point 2,2" }, canvas.Calls);
		}

		[Fact]
		public void NeighbouringPolygonsGetDifferentColors()
		{
			Map map = Load(new double[] { 0, 0, 30, 10 },
				PolyRecord(5, Square),
				PolyRecord(5, new double[] { 10, 0, 10, 10, 20, 10, 20, 0, 10, 0 }),
				PolyRecord(5, new double[] { 20, 0, 20, 10, 30, 10, 30, 0, 20, 0 }));

			map.AssignColors();

			int[] colors = map.Shapes.Select(s => s.Color).ToArray();
			Assert.NotEqual(colors[0], colors[1]);
			Assert.NotEqual(colors[1], colors[2]);
		}
	}
}
