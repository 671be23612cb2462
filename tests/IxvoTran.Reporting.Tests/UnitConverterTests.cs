using System.Drawing;
using IxvoTran.Reporting;
using Xunit;

public class UnitConverterTests
{
	[Fact]
	public void Changing_the_report_unit_to_inches_converts_item_sizes()
	{
		var report = new Report { MeasureUnit = GraphicsUnit.Millimeter };
		var page = new Page();
		report.Pages.Add(page);
		var label = new Label { Location = new Location(0, 0), Size = new Dimension(25.4f, 12.7f) };
		page.Items.Add(label);

		report.MeasureUnit = GraphicsUnit.Inch;
		Assert.Equal(1, label.Size.Value.Width, 3);
		Assert.Equal(0.5, label.Size.Value.Height, 3);
		Assert.Equal(1, UnitConverter.ConvertUnits(300, GraphicsUnit.Document, GraphicsUnit.Inch), 3);
	}
}
