using System;
using System.IO;
using System.Linq;
using System.Xml;
using IxvoTran.Reporting;
using Xunit;

public class XmlTests
{
	// Loading stops at Location and Size: their text form is written and parsed through the
	// hidden StringTable (LocationConverter, DimensionConverter), whose resource is absent.
	[Fact]
	public void Save_writes_pages_items_properties_and_parameters()
	{
		Report report = ReportRunTests.CreateReport(null);
		report.Parameters.Add(new ReportParameter("Title", "Q1"));
		var stream = new MemoryStream();
		report.SaveToXml(stream);

		var xml = new XmlDocument();
		stream.Position = 0;
		xml.Load(stream);
		XmlElement items = (XmlElement)xml.SelectSingleNode("/Report/Pages/Page/items");
		Assert.Equal(new[] { "Label", "DataRange" }, items.ChildNodes.Cast<XmlNode>().Select(n => n.Name).ToArray());
		Assert.Equal("Sales report", items.SelectSingleNode("Label/text").InnerText);
		Assert.Equal("Product", items.SelectSingleNode("DataRange/Items/Barcode/data-field").InnerText);
		Assert.Equal("Q1", xml.SelectSingleNode("/Report/Parameters/Parameter[Name='Title']/Value").InnerText);
	}
}
