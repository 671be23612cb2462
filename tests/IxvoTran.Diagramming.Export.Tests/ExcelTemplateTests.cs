using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using Xunit;

namespace IxvoTran.Diagramming.Export.Tests
{
	public class ExcelTemplateTests
	{
		static string Read(ZipArchive package, string part)
		{
			using (var reader = new StreamReader(package.GetEntry(part).Open()))
				return reader.ReadToEnd();
		}

		/// <summary>
		/// The workbook the exporter unpacks: the drawing whose wsDr root it fills, and the texts
		/// its multi-page export replaces, character for character.
		/// </summary>
		[Fact]
		public void TemplateHoldsTheDrawingAndTheTextsTheExporterEdits()
		{
			using (Stream template = typeof(ExcelExporter).Assembly.GetManifestResourceStream("IxvoTran.Diagramming.Export.ExcelTemplate.xlsx"))
			using (var package = new ZipArchive(template))
			{
				XNamespace spreadsheetNS = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
				Assert.NotNull(XDocument.Parse(Read(package, "xl/drawings/drawing1.xml")).Element(spreadsheetNS + "wsDr"));

				Assert.Contains("<sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/>", Read(package, "xl/workbook.xml"));
				Assert.Contains("<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/>",
					Read(package, "xl/_rels/workbook.xml.rels"));
				string contentTypes = Read(package, "[Content_Types].xml");
				Assert.Contains("<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>", contentTypes);
				Assert.Contains("<Override PartName=\"/xl/drawings/drawing1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.drawing+xml\"/>", contentTypes);
				Assert.Contains("tabSelected=\"1\" ", Read(package, "xl/worksheets/sheet1.xml"));
				Assert.Contains("drawing1.xml", Read(package, "xl/worksheets/_rels/sheet1.xml.rels"));
			}
		}
	}
}
