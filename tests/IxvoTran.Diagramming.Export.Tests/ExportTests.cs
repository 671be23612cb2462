using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Export;
using Xunit;

namespace IxvoTran.Diagramming.Export.Tests
{
	/// <summary>
	/// Exports a diagram of three nodes, two links and a text label through the real exporters and
	/// opens each file as its format.
	/// </summary>
	public class ExportTests : IDisposable
	{
		private static readonly XNamespace xl = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
		private static readonly XNamespace a = "http://schemas.openxmlformats.org/drawingml/2006/main";

		private readonly string folder = Path.Combine(Path.GetTempPath(), "DiagramExportTests-" + Guid.NewGuid().ToString("N"));
		private readonly Diagram diagram = new Diagram();
		private readonly ShapeNode start;

		public ExportTests()
		{
			Directory.CreateDirectory(folder);

			diagram.Bounds = new RectangleF(0, 0, 200, 120);
			start = diagram.Factory.CreateShapeNode(10, 10, 40, 20);
			start.Text = "Start";
			ShapeNode middle = diagram.Factory.CreateShapeNode(80, 50, 40, 20);
			middle.Text = "Work";
			ShapeNode end = diagram.Factory.CreateShapeNode(150, 90, 40, 20);
			end.Text = "End";
			ShapeNode label = diagram.Factory.CreateShapeNode(10, 90, 60, 15);
			label.Transparent = true;
			label.Text = "Label";
			diagram.Factory.CreateDiagramLink(start, middle);
			diagram.Factory.CreateDiagramLink(middle, end);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		[Fact]
		public void ExcelWorkbookHoldsAShapePerNodeAndAConnectorPerLink()
		{
			string path = Path.Combine(folder, "diagram.xlsx");
			new ExcelExporter().Export(diagram, path);

			using (ZipArchive zip = ZipFile.OpenRead(path))
			{
				foreach (string part in new[] { "[Content_Types].xml", "_rels/.rels", "xl/workbook.xml", "xl/worksheets/sheet1.xml" })
					Assert.NotNull(zip.GetEntry(part));

				XDocument drawing;
				using (Stream stream = zip.GetEntry("embeddings/drawing.vdx").Open())
					drawing = XDocument.Load(stream);

				var shapes = drawing.Root.Elements(xl + "Shapes").ToList();
				Assert.Equal(6, shapes.Count);

				var nodes = shapes.Where(s => s.Element(xl + "NonVisualShapeProperties") != null).ToList();
				Assert.Equal(new[] { "Start", "Work", "End", "Label" }, nodes.Select(n => (string)n.Descendants(a + "t").Single()));

				// the node ids are 2 + the item index: the links join 2 to 3 and 3 to 4
				var links = shapes.Select(s => s.Element(xl + "NonVisualConnectorShapeProperties")).Where(c => c != null).ToList();
				Assert.Equal(new[] { "2>3", "3>4" }, links.Select(c =>
					(string)c.Descendants(a + "stCxn").Single().Attribute("ID") + ">" + (string)c.Descendants(a + "endCxn").Single().Attribute("ID")));

				// the end node lies right of and below the start node: its anchor cell is further on
				int Column(XElement shape) => (int)shape.Element(xl + "From").Element(xl + "col");
				Assert.True(Column(nodes[2]) > Column(nodes[0]));
			}
		}

		[Fact]
		public void PdfRendersTheNodesAndTheirText()
		{
			string path = Path.Combine(folder, "diagram.pdf");
			start.Brush = new IxvoTran.Drawing.SolidBrush(Color.Red);

			PdfExporter exporter = new PdfExporter();
			exporter.Export(diagram, path);

			Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 4));
			using (Bitmap page = Render(path))
			{
				int red = 0;
				for (int x = 0; x < page.Width; x++)
					for (int y = 0; y < page.Height; y++)
					{
						Color c = page.GetPixel(x, y);
						if (c.R > 200 && c.G < 80 && c.B < 80)
							red++;
					}
				Assert.True(red > 100, "the red start node is not on the page");
			}
			string text = Run("pdftotext", "\"" + path + "\" -");
			foreach (string s in new[] { "Start", "Work", "End", "Label" })
				Assert.Contains(s, text);
		}

		private Bitmap Render(string pdf)
		{
			string prefix = Path.Combine(folder, "page");
			Run("pdftoppm", "-r 72 -png -singlefile \"" + pdf + "\" \"" + prefix + "\"");
			using (Bitmap png = new Bitmap(prefix + ".png"))
				return new Bitmap(png);
		}

		private static string Run(string program, string arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo(program, arguments)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			using (Process process = Process.Start(start))
			{
				string output = process.StandardOutput.ReadToEnd();
				string errors = process.StandardError.ReadToEnd();
				process.WaitForExit();
				Assert.True(process.ExitCode == 0, program + ": " + errors);
				return output;
			}
		}
	}
}
