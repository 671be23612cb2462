using System;
using System.Drawing;
using System.IO;
using IxvoTran.Reporting;
using IxvoTran.Reporting.Export;
using Xunit;

public class ExportTests
{
	static Report RunReport()
	{
		Report report = ReportRunTests.CreateReport(ReportRunTests.Sales(3));
		report.Run();
		return report;
	}

	[Fact]
	public void Html_export_writes_the_evaluated_rows_and_total()
	{
		string path = Path.Combine(Path.GetTempPath(), "report-test.html");
		new HtmlExporter().Export(RunReport(), path);
		string html = File.ReadAllText(path);
		Assert.Contains("Sales report", html);
		Assert.Contains("P0 in North: 1", html);
		Assert.Contains("P2 in North: 3", html);
		Assert.Contains("Total: 6", html);
		// No licence key: every page carries the watermark.
		Assert.Contains("Unlicensed product copy", html);
	}

	[Fact]
	public void Html_export_writes_border_sides_and_horizontal_text_alignment()
	{
		Report report = ReportRunTests.CreateReport(ReportRunTests.Sales(1));
		var label = (Label)report.Pages[0].Items[0];
		label.Border = new Border(Color.Red, 1);
		label.Alignment = StringAlignment.Far;
		report.Run();
		string path = Path.Combine(Path.GetTempPath(), "report-border-test.html");
		new HtmlExporter().Export(report, path);
		string html = File.ReadAllText(path);
		Assert.Contains("solid #ff0000;", html);
		Assert.DoesNotContain("border-color", html);
		Assert.Contains("text-align:right", html);
	}

	[Fact]
	public void Pdf_and_image_exports_write_their_files()
	{
		string pdf = Path.Combine(Path.GetTempPath(), "report-test.pdf");
		new PdfExporter().Export(RunReport(), pdf);
		byte[] bytes = File.ReadAllBytes(pdf);
		Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));

		string png = Path.Combine(Path.GetTempPath(), "report-test.png");
		new ImageExporter().Export(RunReport(), png);
		using (Image image = Image.FromFile(png))
			Assert.True(image.Width > 100 && image.Height > 100);
	}
}
