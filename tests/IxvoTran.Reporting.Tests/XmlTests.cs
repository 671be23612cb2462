using System;
using System.IO;
using System.ComponentModel;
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

	[Fact]
	public void Saved_label_background_brush_reads_back()
	{
		Report report = ReportRunTests.CreateReport(null);
		((Label)report.Pages[0].Items[0]).Background = new IxvoTran.Drawing.SolidBrush(System.Drawing.Color.Red);
		var stream = new MemoryStream();
		report.SaveToXml(stream);

		var xml = new XmlDocument();
		stream.Position = 0;
		xml.Load(stream);
		var context = new XmlSerializationContext(new Report(), 1, xml);
		context.ReadBrushTable((XmlElement)xml.SelectSingleNode("/Report/ObjectReferences"));
		var brush = context.ReadBrush("background", (XmlElement)xml.SelectSingleNode("/Report/Pages/Page/items/Label")) as IxvoTran.Drawing.SolidBrush;
		Assert.NotNull(brush);
		Assert.Equal(System.Drawing.Color.Red.ToArgb(), brush.Color.ToArgb());
	}

	[TypeConverter(typeof(BlankConverter))]
	public class Blank { }

	public class BlankConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string); }
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) { return new Blank(); }
	}

	// An object kept through its type converter is stored as "type:text"; an empty text reads back.
	[Fact]
	public void Object_saved_with_an_empty_converted_text_reads_back()
	{
		var xml = new XmlDocument();
		xml.LoadXml("<Item><value>" + typeof(Blank).FullName + ":</value></Item>");
		var context = new XmlSerializationContext(new Report(), 1, xml);
		Assert.IsType<Blank>(context.ReadObject("value", xml.DocumentElement));
	}
}
