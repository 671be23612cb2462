using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IxvoTran.Excel;
using Xunit;

// Document.Save names its package parts through the hidden StringResources table, whose resource is
// not in the source; these tests write the parts it writes before that (sheets, shared strings).
public class WorksheetTests
{
	static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

	static XDocument WriteSheet(Worksheet sheet, SerializationContext context)
	{
		MemoryStream stream = new MemoryStream();
		sheet.WriteToStream(stream, context);
		return XDocument.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
	}

	static SerializationContext NewContext(SerializationOptions options)
	{
		return new SerializationContext { Options = options, Stylesheet = new StyleSheet(), StringTable = new SharedStringTable() };
	}

	[Fact]
	public void SheetAndSharedStringsHoldTheCellValuesAndStyles()
	{
		Document document = new Document();
		Worksheet sheet = document.Workbook.Worksheets.Add("Data");
		document.Workbook.Worksheets.Add("Other");
		Assert.Equal(2, document.Workbook.Worksheets.Count);

		Style bold = new Style { Font = new IxvoTran.Excel.Font { Bold = true, FontName = "Arial" } };
		Cell a1 = sheet.Cell(0, 0);
		a1.Value = "Name";
		a1.Type = CellType.SharedString;
		a1.Style = bold;
		sheet.Cell(1, 0).Value = 42.5;
		Cell a2 = sheet.Cell(0, 1);
		a2.Value = "Name";
		a2.Type = CellType.SharedString;
		a2.Style = new Style { Font = new IxvoTran.Excel.Font { Bold = true, FontName = "Arial" } };

		SerializationContext context = NewContext(SerializationOptions.Default);
		XDocument xml = WriteSheet(sheet, context);
		XElement[] cells = xml.Descendants(Main + "c").ToArray();
		Assert.Equal(new[] { "A1", "B1", "A2" }, cells.Select(c => (string)c.Attribute("r")));
		Assert.Equal("s", (string)cells[0].Attribute("t"));
		Assert.Equal("0", (string)cells[0].Element(Main + "v"));
		Assert.Equal("0", (string)cells[2].Element(Main + "v"));
		Assert.Equal("42.5", (string)cells[1].Element(Main + "v"));
		Assert.Equal("1", (string)cells[0].Attribute("s"));
		Assert.Equal("1", (string)cells[2].Attribute("s"));

		MemoryStream strings = new MemoryStream();
		context.StringTable.Save(strings, context);
		XDocument sst = XDocument.Parse(System.Text.Encoding.UTF8.GetString(strings.ToArray()).TrimStart('\uFEFF'));
		Assert.Equal(new[] { "Name" }, sst.Descendants(Main + "t").Select(t => t.Value));
	}

	[Fact]
	public void OverlappingMergesFollowTheHandlingOption()
	{
		Document document = new Document();
		Worksheet sheet = document.Workbook.Worksheets.Add("Merged");
		Cell first = sheet.Cell(0, 0);
		first.MergeAcross = 2;
		Cell second = sheet.Cell(2, 0);
		second.MergeAcross = 1;

		Assert.Throws<InvalidOperationException>(() => WriteSheet(sheet, NewContext(SerializationOptions.Default)));

		SerializationOptions fix = new SerializationOptions { IntersectingMergeCellsHandling = IntersectingMergeCellsHandling.Fix };
		string[] refs = WriteSheet(sheet, NewContext(fix)).Descendants(Main + "mergeCell").Select(m => (string)m.Attribute("ref")).ToArray();
		Assert.Equal(2, refs.Length);
		Assert.Contains("C1:D1", refs);
		Assert.Contains("A1:B1", refs);

		SerializationOptions ignore = new SerializationOptions { IntersectingMergeCellsHandling = IntersectingMergeCellsHandling.Ignore };
		Assert.Single(WriteSheet(sheet, NewContext(ignore)).Descendants(Main + "mergeCell"));
	}

	[Fact]
	public void BooleanCellsHoldOneOrZero()
	{
		Document document = new Document();
		Worksheet sheet = document.Workbook.Worksheets.Add("Flags");
		Cell yes = sheet.Cell(0, 0);
		yes.Value = true;
		yes.Type = CellType.Boolean;
		Cell no = sheet.Cell(1, 0);
		no.Value = false;
		no.Type = CellType.Boolean;

		XElement[] cells = WriteSheet(sheet, NewContext(SerializationOptions.Default)).Descendants(Main + "c").ToArray();
		Assert.Equal("b", (string)cells[0].Attribute("t"));
		Assert.Equal(new[] { "1", "0" }, cells.Select(c => (string)c.Element(Main + "v")));
	}

	[Fact]
	public void AMergeOverlappingTwoOthersIsTrimmedClearOfBoth()
	{
		Document document = new Document();
		Worksheet sheet = document.Workbook.Worksheets.Add("Merged");
		sheet.Cell(2, 0).MergeDown = 1;
		sheet.Cell(4, 0).MergeDown = 1;
		sheet.Cell(0, 0).MergeAcross = 5;

		SerializationOptions fix = new SerializationOptions { IntersectingMergeCellsHandling = IntersectingMergeCellsHandling.Fix };
		XElement merges = WriteSheet(sheet, NewContext(fix)).Descendants(Main + "mergeCells").Single();
		Assert.Equal(new[] { "C1:C2", "E1:E2", "A1:B1" }, merges.Elements(Main + "mergeCell").Select(m => (string)m.Attribute("ref")));
		Assert.Equal("3", (string)merges.Attribute("count"));
	}
}
