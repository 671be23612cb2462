using System.Xml.Linq;
using IxvoTran.Excel;
using Xunit;

public class RunPropertiesTests
{
	static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

	[Fact]
	public void UnderlineIsWrittenAsAnUnderlineStyle()
	{
		XElement rPr = new RunProperties { Underline = true }.SerializeAs(new XElement("r"), Main + "rPr", null);
		Assert.Equal("single", (string)rPr.Element(Main + "u").Attribute("val"));
	}
}
