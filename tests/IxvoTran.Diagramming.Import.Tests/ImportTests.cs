using System;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Import;
using Xunit;

// The .odg, .vsdx and .svg import jobs stop at hidden string tables before they read a file
// (DrawImporter's static shapeNS, Visio2013Importer's static constructor, SvgContent's
// constructor), and a Diagram stops at the core's hidden table when it is made: no job test
// stands here. This tests the unit rule the importers rest on.
public class ImportTests
{
	// Draw values carry their unit as a suffix; each suffix must give the core unit of that name.
	[Theory]
	[InlineData("2.5cm", 25.0)]
	[InlineData("12 mm", 12.0)]
	[InlineData("1in", 25.4)]
	[InlineData("72pt", 25.4)]
	public void MeasureReadsUnitSuffixes(string text, double millimeters)
	{
		Measure m = new Measure(text);
		Assert.Equal(millimeters, m.ConvertTo(MeasureUnit.Millimeter, null).Amount, 6);
		Assert.Equal(MeasureUnit.Pixel, new Measure("7").Unit);
		Assert.Throws<ArithmeticException>(() => new Measure("7furlongs"));
	}
}
