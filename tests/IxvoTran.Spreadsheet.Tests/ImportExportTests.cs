using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Text;
using IxvoTran.Spreadsheet;
using Xunit;

public class ImportExportTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "ixvotran-spreadsheet-" + Guid.NewGuid().ToString("N"));

	public ImportExportTests()
	{
		Directory.CreateDirectory(folder);
	}

	public void Dispose()
	{
		try { Directory.Delete(folder, true); } catch (IOException) { }
	}

	static Workbook NewWorkbook()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "Name";
		sheet.Cells["B1"].Data = "Amount";
		sheet.Cells["A2"].Data = "Pen";
		sheet.Cells["B2"].Data = 2.5;
		sheet.Cells["A3"].Data = "Book, blue";
		sheet.Cells["B3"].Data = 12.0;
		sheet.Cells["B4"].Data = "=B2+B3";
		sheet.Cells["A1"].Style.FontBold = true;
		sheet.Cells["B2"].Style.Format = "0.00";
		sheet.Cells["B3"].Style.TextColor = Color.Red;
		workbook.Worksheets.Add("Second").Cells["C3"].Data = "=Data!B4*2";
		return workbook;
	}

	static void AssertSameContent(Workbook workbook)
	{
		Worksheet sheet = workbook.Worksheets["Data"];
		Assert.Equal("Name", sheet.Cells["A1"].Value);
		Assert.Equal("Book, blue", sheet.Cells["A3"].Value);
		Assert.Equal(12.0, sheet.Cells["B3"].Value);
		Assert.Equal("=B2+B3", sheet.Cells["B4"].Data);
		Assert.Equal(14.5, sheet.Cells["B4"].Value);
		Assert.Equal(29.0, workbook.Worksheets["Second"].Cells["C3"].Value);
		Assert.True(sheet.Cells["A1"].Style.FontBold);
		Assert.Equal("0.00", sheet.Cells["B2"].Style.Format);
		Assert.Equal("2.50", sheet.Cells["B2"].GetDisplayValue());
		Assert.Equal(Color.Red.ToArgb(), sheet.Cells["B3"].Style.TextColor.Value.ToArgb());
	}

	[Fact]
	public void XmlAndBinaryRoundTripsKeepValuesFormulasAndStyles()
	{
		var xml = new MemoryStream();
		NewWorkbook().SaveToXml(xml);
		var fromXml = new Workbook();
		fromXml.LoadFromXml(new MemoryStream(xml.ToArray()));
		AssertSameContent(fromXml);

		var binary = new MemoryStream();
		NewWorkbook().SaveToStream(binary);
		var fromBinary = new Workbook();
		fromBinary.LoadFromStream(new MemoryStream(binary.ToArray()));
		AssertSameContent(fromBinary);
	}

	[Fact]
	public void XmlRoundTripKeepsAnAnnotationsFontFlagsAndUnsetTextColor()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].SetAnnotation("note");
		sheet.Cells["A1"].Annotation.CellAnnotation.FontBold = true;
		var xml = new MemoryStream();
		workbook.SaveToXml(xml);

		var loaded = new Workbook();
		loaded.LoadFromXml(new MemoryStream(xml.ToArray()));
		CellAnnotation annotation = loaded.Worksheets["Data"].Cells["A1"].Annotation.CellAnnotation;
		Assert.True(annotation.FontBold);
		Assert.Null(annotation.TextColor);
	}

	[Fact]
	public void CsvRoundTripKeepsValuesAndQuotedText()
	{
		string path = Path.Combine(folder, "data.csv");
		new CsvExporter().Export(NewWorkbook().Worksheets["Data"], path);
		string text = File.ReadAllText(path);
		Assert.Contains("\"Book, blue\"", text);

		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Imported");
		Assert.True(new CsvImporter().Import(path, sheet));
		Assert.Equal("Name", sheet.Cells["A1"].Value);
		Assert.Equal("Book, blue", sheet.Cells["A3"].Value);
		Assert.Equal(12.0, Convert.ToDouble(sheet.Cells["B3"].Value));
		Assert.Equal(14.5, Convert.ToDouble(sheet.Cells["B4"].Value));
	}

	[Fact]
	public void CsvImportKeepsADoubledQuoteBeforeASeparatorOrLineEndInTheField()
	{
		string path = Path.Combine(folder, "quotes.csv");
		File.WriteAllText(path, "\"say \"\",hi\",x\n\"line \"\"\nend\",y\n");
		Worksheet sheet = new Workbook().Worksheets.Add("Imported");
		Assert.True(new CsvImporter().Import(path, sheet));
		Assert.Equal(new object[] { "say \",hi", "x" }, new[] { sheet.Cells["A1"].Value, sheet.Cells["B1"].Value });
		Assert.Equal(new object[] { "line \"" + Environment.NewLine + "end", "y" }, new[] { sheet.Cells["A2"].Value, sheet.Cells["B2"].Value });
	}

	static System.Xml.Linq.XDocument Part(IxvoTran.Zip.Archive archive, string name)
	{
		using (Stream stream = archive.GetUnzipStream(name))
			return System.Xml.Linq.XDocument.Load(stream);
	}

	[Fact]
	public void XlsxExportWritesSheetsValuesFormulasAndStyles()
	{
		string path = Path.Combine(folder, "book.xlsx");
		new ExcelExporter().Export(NewWorkbook(), path);

		var archive = IxvoTran.Zip.Archive.Open(path);
		System.Xml.Linq.XNamespace main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		var workbook = Part(archive, "xl/workbook.xml");
		Assert.Equal(new[] { "Data", "Second" }, workbook.Descendants(main + "sheet").Select(e => (string)e.Attribute("name")));

		var strings = Part(archive, "xl/sharedStrings.xml").Descendants(main + "si").Select(e => e.Value).ToList();
		var sheet = Part(archive, "xl/worksheets/sheet1.xml");
		var cells = sheet.Descendants(main + "c").ToDictionary(e => (string)e.Attribute("r"));
		Func<string, string> text = r => (string)cells[r].Attribute("t") == "s" ? strings[int.Parse(cells[r].Element(main + "v").Value)] : cells[r].Element(main + "v").Value;
		Assert.Equal("Book, blue", text("A3"));
		Assert.Equal("12", text("B3"));
		Assert.Equal("B2+B3", cells["B4"].Element(main + "f").Value);

		var styles = Part(archive, "xl/styles.xml");
		int xf = int.Parse((string)cells["A1"].Attribute("s"));
		var format = styles.Descendants(main + "cellXfs").Single().Elements(main + "xf").ElementAt(xf);
		var font = styles.Descendants(main + "fonts").Single().Elements(main + "font").ElementAt(int.Parse((string)format.Attribute("fontId")));
		Assert.NotNull(font.Element(main + "b"));
		Assert.Contains(styles.Descendants(main + "numFmt"), e => (string)e.Attribute("formatCode") == "0.00");
	}

	const string OfficeNs = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";

	static void WriteOds(string path, string body)
	{
		string content =
			"<office:document-content xmlns:office='" + OfficeNs + "'" +
			" xmlns:table='urn:oasis:names:tc:opendocument:xmlns:table:1.0'" +
			" xmlns:text='urn:oasis:names:tc:opendocument:xmlns:text:1.0'" +
			" xmlns:style='urn:oasis:names:tc:opendocument:xmlns:style:1.0'" +
			" xmlns:fo='urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0' office:version='1.2'>" +
			body + "</office:document-content>";
		string settings = "<office:document-settings xmlns:office='" + OfficeNs + "' xmlns:config='urn:oasis:names:tc:opendocument:xmlns:config:1.0'>" +
			"<office:settings><config:config-item-set config:name='ooo:view-settings'>" +
			"<config:config-item config:name='HorizontalSplitMode' config:type='short'>0</config:config-item>" +
			"<config:config-item config:name='VerticalSplitMode' config:type='short'>0</config:config-item>" +
			"</config:config-item-set></office:settings></office:document-settings>";
		string styles = "<office:document-styles xmlns:office='" + OfficeNs + "'><office:styles/></office:document-styles>";
		using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			foreach (var part in new[] { Tuple.Create("mimetype", "application/vnd.oasis.opendocument.spreadsheet"),
				Tuple.Create("content.xml", content), Tuple.Create("styles.xml", styles), Tuple.Create("settings.xml", settings) })
				using (var writer = new StreamWriter(zip.CreateEntry(part.Item1).Open(), new UTF8Encoding(false)))
					writer.Write(part.Item2);
		}
	}

	[Fact]
	public void OdsImportReadsValuesAndStyles()
	{
		string path = Path.Combine(folder, "book.ods");
		WriteOds(path,
			"<office:automatic-styles><style:style style:name='ce1' style:family='table-cell'>" +
			"<style:text-properties fo:font-weight='bold' fo:font-weight-asian='bold'/></style:style></office:automatic-styles>" +
			"<office:body><office:spreadsheet><table:table table:name='Sales'>" +
			"<table:table-row>" +
			"<table:table-cell office:value-type='string' table:style-name='ce1'><text:p>Total</text:p></table:table-cell>" +
			"<table:table-cell office:value-type='float' office:value='2'><text:p>2</text:p></table:table-cell>" +
			"<table:table-cell table:formula='of:=[.B1]*3' office:value-type='float' office:value='6'><text:p>6</text:p></table:table-cell>" +
			"</table:table-row></table:table></office:spreadsheet></office:body>");
		var workbook = new Workbook();
		new CalcImporter().Import(path, workbook);
		Worksheet sheet = workbook.Worksheets["Sales"];
		Assert.Equal("Total", sheet.Cells["A1"].Value);
		Assert.Equal(2.0, sheet.Cells["B1"].Value);
		// CalcImporter reads the cached value of a formula cell, not table:formula.
		Assert.Equal(6.0, sheet.Cells["C1"].Value);
		Assert.True(sheet.Cells["A1"].Style.FontBold);
	}

	[Fact]
	public void OdsImportReadsHeaderRowsRepeatedCellsAndValidations()
	{
		string path = Path.Combine(folder, "book.ods");
		WriteOds(path,
			"<office:body><office:spreadsheet>" +
			"<table:content-validations><table:content-validation table:name='val1'" +
			" table:condition='of:cell-content-is-between(1;10)' table:base-cell-address='Sales.B2'/></table:content-validations>" +
			"<table:table table:name='Sales'>" +
			"<table:table-header-rows><table:table-row>" +
			"<table:table-cell office:value-type='string'><text:p>Item</text:p></table:table-cell>" +
			"</table:table-row></table:table-header-rows>" +
			"<table:table-row>" +
			"<table:table-cell table:number-columns-repeated='2' office:value-type='string'><text:p>Pen</text:p></table:table-cell>" +
			"<table:table-cell table:content-validation-name='val1' office:value-type='float' office:value='5'><text:p>5</text:p></table:table-cell>" +
			"</table:table-row></table:table></office:spreadsheet></office:body>");

		var workbook = new Workbook();
		new CalcImporter().Import(path, workbook);
		Worksheet sheet = workbook.Worksheets["Sales"];
		Assert.Equal("Item", sheet.Cells["A1"].Value);
		Assert.Equal("Pen", sheet.Cells["A2"].Value);
		Assert.Equal("Pen", sheet.Cells["B2"].Value);
		Assert.Equal(5.0, sheet.Cells["C2"].Value);
		Assert.Equal(ComparisonOperator.Between, sheet.Cells["C2"].Style.Validation.Operator);
	}

	[Fact]
	public void BinaryLoadReadsATextureBrushBackground()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "x";
		sheet.Cells["A1"].Style.Background = new IxvoTran.Drawing.TextureBrush(new Bitmap(2, 2));
		var stream = new MemoryStream();
		workbook.SaveToStream(stream);

		var loaded = new Workbook();
		loaded.LoadFromStream(new MemoryStream(stream.ToArray()));
		Assert.Equal("x", loaded.Worksheets["Data"].Cells["A1"].Value);
		Assert.IsType<IxvoTran.Drawing.TextureBrush>(loaded.Worksheets["Data"].Cells["A1"].Style.Background);
	}
}
