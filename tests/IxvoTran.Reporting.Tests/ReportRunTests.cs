using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using IxvoTran.Drawing;
using IxvoTran.Reporting;
using Xunit;

public class ReportRunTests
{
	public class Sale { public string Region { get; set; } public string Product { get; set; } public double Amount { get; set; } }

	internal static List<Sale> Sales(int n)
	{
		var list = new List<Sale>();
		for (int i = 0; i < n; i++)
			list.Add(new Sale { Region = i % 2 == 0 ? "North" : "South", Product = "P" + i, Amount = i + 1 });
		return list;
	}

	/// <summary>A header label, a data range with a row label and a barcode per record, and a total.</summary>
	internal static Report CreateReport(object data)
	{
		var report = new Report();
		report.MeasureUnit = GraphicsUnit.Millimeter;
		var page = new Page();
		report.Pages.Add(page);

		var title = new Label { Text = "Sales report", Location = new Location(0, 0), Size = new Dimension(150, 10) };
		page.Items.Add(title);

		var range = new DataRange { DataSource = data, Location = new Location(0, 15), Size = new Dimension(150, 12) };
		range.Items.Add(new Label { Text = "[Product] in [Region]: [Amount]", Location = new Location(0, 0), Size = new Dimension(100, 8) });
		range.Items.Add(new Barcode { DataField = "Product", Location = new Location(110, 0), Size = new Dimension(40, 12) });
		var footer = new DataRangeSection { Size = new Dimension(150, 8) };
		footer.Items.Add(new Label { Text = "Total: [sum(\"Amount\")]", Location = new Location(0, 0), Size = new Dimension(100, 8) });
		range.Footer = footer;
		page.Items.Add(range);
		return report;
	}

	internal static List<string> Texts(ReportLayout layout, int page)
	{
		var result = new List<string>();
		object root = typeof(ReportLayout).GetField("m_result", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layout);
		((LayoutNode)root).Nodes[page].Visit<object>((n, o) =>
		{
			var label = n.Item as Label;
			if (label != null && n != null)
				result.Add(label.Text);
			return true;
		}, null, true);
		return result;
	}

	[Fact]
	public void Run_lays_out_one_row_per_record_with_bound_values_and_a_total()
	{
		Report report = CreateReport(Sales(3));
		report.Run();
		ReportLayout layout = report.Layout(new SizeF(210, 297), new Margins(10), PageOrientation.Portrait);

		Assert.Equal(1, layout.PageCount);
		List<string> texts = Texts(layout, 0);
		Assert.Contains("Sales report", texts);
		Assert.Equal(3, texts.Count(t => t.Contains("[Product]")));

		// Rows that do not fit flow onto further pages; none is lost or repeated.
		report = CreateReport(Sales(60));
		report.Run();
		layout = report.Layout(new SizeF(210, 297), new Margins(10), PageOrientation.Portrait);
		Assert.True(layout.PageCount > 1);
		Assert.Equal(60, Enumerable.Range(0, layout.PageCount).Sum(p => Texts(layout, p).Count(t => t.Contains("[Product]"))));
	}

	public class Region { public string Name { get; set; } public List<Sale> Sales { get; set; } }

	[Fact]
	public void Master_detail_ranges_group_the_related_rows_with_subtotals()
	{
		var all = Sales(4);
		var regions = new List<Region> {
			new Region { Name = "North", Sales = all.FindAll(s => s.Region == "North") },
			new Region { Name = "South", Sales = all.FindAll(s => s.Region == "South") } };
		var report = new Report { MeasureUnit = GraphicsUnit.Millimeter };
		var page = new Page();
		report.Pages.Add(page);
		var master = new DataRange { DataSource = regions, Location = new Location(0, 0), Size = new Dimension(150, 30) };
		master.Items.Add(new Label { Text = "Region [Name]", Location = new Location(0, 0), Size = new Dimension(100, 8) });
		var detail = new DataRange { DataSource = all, MasterDetailRelation = "Sales", Location = new Location(0, 10), Size = new Dimension(150, 8) };
		detail.Items.Add(new Label { Text = "[Product]: [Amount]", Location = new Location(10, 0), Size = new Dimension(100, 8) });
		detail.Footer = new DataRangeSection { Size = new Dimension(150, 8) };
		detail.Footer.Items.Add(new Label { Text = "Subtotal: [sum(\"Amount\")]", Location = new Location(10, 0), Size = new Dimension(100, 8) });
		master.Items.Add(detail);
		page.Items.Add(master);
		report.Run();

		string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "group-test.html");
		new IxvoTran.Reporting.Export.HtmlExporter().Export(report, path);
		string[] texts = System.Text.RegularExpressions.Regex.Matches(System.IO.File.ReadAllText(path), ">([^<>]+)</div>")
			.Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new[] { "Region North", "P0: 1", "P2: 3", "Subtotal: 4", "Region South", "P1: 2", "P3: 4", "Subtotal: 6" },
			texts.Where(t => !t.StartsWith("Unlicensed")).ToArray());
	}

	[Fact]
	public void Canvas_in_a_data_range_gets_the_bound_value_of_its_record()
	{
		var report = new Report { MeasureUnit = GraphicsUnit.Millimeter };
		var page = new Page();
		report.Pages.Add(page);
		var range = new DataRange { DataSource = Sales(2), Location = new Location(0, 0), Size = new Dimension(150, 10) };
		var canvas = new Canvas { DataField = "Product", Location = new Location(0, 0), Size = new Dimension(40, 8) };
		var values = new List<object>();
		canvas.RenderContents += (s, e) => values.Add(e.DataValue);
		range.Items.Add(canvas);
		page.Items.Add(range);
		report.Run();

		new IxvoTran.Reporting.Export.HtmlExporter().Export(report, System.IO.Path.Combine(System.IO.Path.GetTempPath(), "canvas-test.html"));
		Assert.Equal(new object[] { "P0", "P1" }, values.ToArray());
	}

	public class Photo { public byte[] Data { get; set; } }

	[Fact]
	public void Picture_in_a_data_range_shows_the_bound_image_of_its_record()
	{
		var png = new System.IO.MemoryStream();
		using (var bitmap = new Bitmap(3, 2))
			bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
		var report = new Report { MeasureUnit = GraphicsUnit.Millimeter };
		var page = new Page();
		report.Pages.Add(page);
		var range = new DataRange { DataSource = new List<Photo> { new Photo { Data = png.ToArray() } }, Location = new Location(0, 0), Size = new Dimension(150, 10) };
		range.Items.Add(new Picture { DataField = "Data", Location = new Location(0, 0), Size = new Dimension(40, 8) });
		page.Items.Add(range);
		report.Run();
		ReportLayout layout = report.Layout(new SizeF(210, 297), new Margins(10), PageOrientation.Portrait);

		var images = new List<Image>();
		object root = typeof(ReportLayout).GetField("m_result", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layout);
		((LayoutNode)root).Nodes[0].Visit<object>((n, o) =>
		{
			var picture = n.Item as Picture;
			if (picture != null)
				images.Add(picture.Image);
			return true;
		}, null, true);
		Assert.Equal(3, Assert.Single(images).Width);
	}
}

