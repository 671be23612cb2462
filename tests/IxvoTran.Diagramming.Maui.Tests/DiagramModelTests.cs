using System;
using System.IO;
using Microsoft.Maui.Graphics;
using Xunit;

namespace IxvoTran.Diagramming.Maui.Tests
{
	public class DiagramModelTests
	{
		// The item model of this flavour is built; a new Diagram reads its defaults through the core's hidden
		// string table (StringDecoder), whose resource is absent, so making one stops there, as in the WinForms core.
		[Fact]
		public void NewDiagramStopsAtTheHiddenStringTable()
		{
			Exception e = Record.Exception(() => new Diagram());
			Assert.IsType<TypeInitializationException>(e);
			Assert.Contains("StringDecoder.StringTable..cctor", e.ToString());
		}

		// The binary format keeps a color as four bytes (alpha, red, green, blue): what is saved loads back, and
		// the value written after it is read from its own place.
		[Fact]
		public void BinaryColorsLoadBack()
		{
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			var saving = new PersistContext(stream, null, null, writer);
			saving.SaveColorArray(new[] { Color.FromRgba(10, 20, 30, 128), Colors.White });
			writer.Write(42);
			writer.Flush();

			stream.Position = 0;
			var reader = new BinaryReader(stream);
			Color[] colors = new PersistContext(stream, null, null, reader).LoadColorArray();
			Assert.Equal(new[] { Color.FromRgba(10, 20, 30, 128).ToArgb(), Colors.White.ToArgb() },
				Array.ConvertAll(colors, c => c.ToArgb()));
			Assert.Equal(42, reader.ReadInt32());
		}

		// A lane grid of 3 columns and 2 rows saved to JSON loads back with the same size, and each cell at its place.
		[Fact]
		public void NonSquareCellGridLoadsBackFromJson()
		{
			var grid = new global::CellGrid(null, null);
			grid.InsertColumns(0, 3);
			grid.InsertRows(0, 2);
			grid[2, 1].Text = "c2r1";
			var json = new IxvoTran.Json.JsonObject();
			grid.SaveToJson(json, new JsonPersistContext(null, JsonPersistContext.LatestFormat));

			var loaded = new global::CellGrid(null, null);
			loaded.LoadFromJson(json, new JsonPersistContext(null, JsonPersistContext.LatestFormat));
			Assert.Equal(3, loaded.ColumnCount);
			Assert.Equal(2, loaded.RowCount);
			Assert.Equal("c2r1", loaded[2, 1].Text);
		}

		// The text the router converter writes for a router (a properties grid's standard value) converts back to that router.
		[Fact]
		public void RouterConvertedToTextConvertsBack()
		{
			var converter = new global::RouterTypeConverter();
			object text = converter.ConvertTo(null, null, new GridRouter(), typeof(string));
			Assert.IsType<GridRouter>(converter.ConvertFrom(null, null, text));
		}

		// Loading appends to the points already in the collection, even when it holds more than the stored count.
		[Fact]
		public void PointsLoadAfterExistingOnes()
		{
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			new PointCollection(new[] { new PointF(5, 6) }).SaveTo(writer, null);
			writer.Flush();

			stream.Position = 0;
			var points = new PointCollection(2);
			points.LoadFrom(new BinaryReader(stream), null);
			Assert.Equal(3, points.Count);
			Assert.Equal(new PointF(5, 6), points[2]);
		}

		// A shape library made with the parameterless constructor holds no shapes yet: it saves as an empty library.
		[Fact]
		public void LibraryWithoutShapesSavesEmpty()
		{
			var document = new System.Xml.XmlDocument();
			new ShapeLibrary().SaveToXml(document);
			Assert.Equal("Root", document.DocumentElement.Name);
			Assert.Equal(0, document.DocumentElement.ChildNodes.Count);
		}
	}
}
