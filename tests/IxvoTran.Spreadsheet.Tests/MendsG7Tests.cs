using System.Drawing;
using IxvoTran.Spreadsheet;
using Xunit;

public class MendsG7Tests
{
	[Fact]
	public void NamedRangeNamesMayStartWithALetter()
	{
		var workbook = new Workbook();
		workbook.Worksheets.Add("Data");
		workbook.NamedRanges.Add(new NamedRange("Total", "Data!A1:A3"));
		Assert.Equal("Total", workbook.NamedRanges[0].Name);
	}

	[Fact]
	public void UnionKeepsABandLyingBetweenTheOtherRegionsBands()
	{
		var top = new PlainRegion();
		top.FromRect(new Rectangle(0, 0, 10, 2));
		var bottom = new PlainRegion();
		bottom.FromRect(new Rectangle(0, 4, 10, 2));
		var middle = new PlainRegion();
		middle.FromRect(new Rectangle(0, 2, 10, 2));

		PlainRegion union = PlainRegion.Union(PlainRegion.Union(top, bottom), middle);
		Assert.True(union.Contains(5, 3));
		Assert.Single(union.ScanLines);
	}

	[Fact]
	public void ATimeTooLongForATimeSpanIsKeptAsText()
	{
		var workbook = new Workbook();
		Worksheet sheet = workbook.Worksheets.Add("Data");
		sheet.Cells["A1"].Data = "20000000:0:0:0";
		Assert.Equal("20000000:0:0:0", sheet.Cells["A1"].Value);
	}
}
