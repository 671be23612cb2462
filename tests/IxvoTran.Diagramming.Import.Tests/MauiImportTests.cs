using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using IxvoTran.Diagramming.Import;
using Xunit;

// 111's importers over the MAUI core: an import reads the package it is given, then stops where the
// first page (a Diagram) is made, at the core's hidden StringDecoder table.
public class MauiImportTests
{
	[Fact]
	public void DrawImportReadsPackageThenStopsAtHiddenTable()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".odg");
		const string office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
		const string draw = "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0";
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		{
			Write(zip, "styles.xml", "<office:document-styles xmlns:office='" + office + "'/>");
			Write(zip, "content.xml", "<office:document-content xmlns:office='" + office + "' xmlns:draw='" + draw +
				"'><office:body><office:drawing><draw:page draw:name='P1'/></office:drawing></office:body></office:document-content>");
		}
		try
		{
			Exception e = Assert.ThrowsAny<Exception>(() => new DrawImporter().Import(path));
			Assert.IsType<TypeInitializationException>(e);
			Assert.Contains("DiagramPage", e.StackTrace);
			// A package without content.xml fails before any page is made.
			File.Delete(path);
			using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
				Write(zip, "styles.xml", "<x/>");
			Assert.IsNotType<TypeInitializationException>(Assert.ThrowsAny<Exception>(() => new DrawImporter().Import(path)));
		}
		finally
		{
			File.Delete(path);
		}
	}

	// A gradient's direction comes in 1/60000 of a degree: 5400000 is a quarter turn.
	[Fact]
	public void GradientFillAngleIsReadInSixtyThousandthsOfADegree()
	{
		const string a = "http://schemas.openxmlformats.org/drawingml/2006/main";
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<a:gradFill xmlns:a='" + a + "'><a:gsLst><a:gs pos='0'><a:srgbClr val='FF0000'/></a:gs>" +
			"<a:gs pos='100000'><a:srgbClr val='0000FF'/></a:gs></a:gsLst><a:lin ang='5400000'/></a:gradFill>");
		XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
		ns.AddNamespace("a", a);
		var brush = (IxvoTran.Drawing.LinearGradientBrush)new FillBrushBuilder(doc.DocumentElement, ns, new Visio2013Importer())
			.CreateBrush(Microsoft.Maui.Graphics.Colors.White);
		Assert.Equal(-90, brush.Angle, 6);
	}

	// A shade darkens a theme colour and keeps it opaque.
	[Fact]
	public void ShadedSchemeColourStaysOpaque()
	{
		const string a = "http://schemas.openxmlformats.org/drawingml/2006/main";
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<a:fill xmlns:a='" + a + "'><a:schemeClr val='phClr'><a:shade val='50000'/></a:schemeClr></a:fill>");
		XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
		ns.AddNamespace("a", a);
		FillBrushBuilder.CurrentColor = Microsoft.Maui.Graphics.Colors.White;
		Microsoft.Maui.Graphics.Color color = new Visio2013Importer().ReadDrawingColor(doc.DocumentElement, ns);
		Assert.Equal(1f, color.Alpha, 2);
		Assert.Equal(0.5f, color.Red, 2);
	}

	static void Write(ZipArchive zip, string name, string xml)
	{
		using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
			w.Write(xml);
	}
}
