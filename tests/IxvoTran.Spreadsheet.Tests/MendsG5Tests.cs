using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using IxvoTran.Spreadsheet;
using Xunit;

public class MendsG5Tests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "ixvotran-spreadsheet-" + Guid.NewGuid().ToString("N"));

	public MendsG5Tests()
	{
		Directory.CreateDirectory(folder);
	}

	public void Dispose()
	{
		try { Directory.Delete(folder, true); } catch (IOException) { }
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

	const string OfficeNs = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";

	static void WriteOds(string path, string spreadsheet)
	{
		string content =
			"<office:document-content xmlns:office='" + OfficeNs + "'" +
			" xmlns:table='urn:oasis:names:tc:opendocument:xmlns:table:1.0'" +
			" xmlns:text='urn:oasis:names:tc:opendocument:xmlns:text:1.0' office:version='1.2'>" +
			"<office:body><office:spreadsheet>" + spreadsheet + "</office:spreadsheet></office:body></office:document-content>";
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
	public void OdsImportReadsHeaderRowsRepeatedCellsAndValidations()
	{
		string path = Path.Combine(folder, "book.ods");
		WriteOds(path,
			"<table:content-validations><table:content-validation table:name='val1'" +
			" table:condition='of:cell-content-is-between(1;10)' table:base-cell-address='Sales.B2'/></table:content-validations>" +
			"<table:table table:name='Sales'>" +
			"<table:table-header-rows><table:table-row>" +
			"<table:table-cell office:value-type='string'><text:p>Item</text:p></table:table-cell>" +
			"</table:table-row></table:table-header-rows>" +
			"<table:table-row>" +
			"<table:table-cell table:number-columns-repeated='2' office:value-type='string'><text:p>Pen</text:p></table:table-cell>" +
			"<table:table-cell table:content-validation-name='val1' office:value-type='float' office:value='5'><text:p>5</text:p></table:table-cell>" +
			"</table:table-row></table:table>");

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
	public void CurrencyFormatWithCodeIsDisplayed()
	{
		var workbook = new Workbook();
		Cell cell = workbook.Worksheets.Add("Data").Cells["A1"];
		cell.Data = 12.5;
		cell.Style.Format = "[$USD-409]#,##0.00";
		Assert.Contains("12.50", cell.GetDisplayValue());
	}

	[Fact]
	public void AutoFillContinuesTimesAfterAText()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "Start";
		sheet.Cells["A2"].Data = "8:00";
		sheet.Cells["A3"].Data = "9:00";
		sheet.CellRanges["A1:A3"].AutoFill(sheet.CellRanges["A4:A6"], false, false);
		Assert.Equal("Start", sheet.Cells["A4"].Value);
		Assert.Equal("10:00:00", sheet.Cells["A5"].GetDisplayValue());
	}
}
