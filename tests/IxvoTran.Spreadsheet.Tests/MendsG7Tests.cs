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
}
