using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Barcodes;
using IxvoTran.Reporting;
using IxvoTran.Reporting.WinForms;

namespace WinFormsReporting
{
	/// <summary>
	/// A report with a header, a data range with one row per order (text and a Code 128 barcode)
	/// and a total, bound to a list of orders built in code. Without arguments a Form shows it in
	/// the report viewer; with any argument a Form holds the report editor.
	/// </summary>
	static class Program
	{
		public class Order
		{
			public string Number { get; set; }
			public string Customer { get; set; }
			public double Amount { get; set; }
		}

		static Report CreateReport()
		{
			var orders = new List<Order>
			{
				new Order { Number = "ORD-1001", Customer = "Ann", Amount = 120.5 },
				new Order { Number = "ORD-1002", Customer = "Bob", Amount = 75 },
				new Order { Number = "ORD-1003", Customer = "Cleo", Amount = 310.25 },
			};

			var report = new Report();
			report.MeasureUnit = GraphicsUnit.Millimeter;
			var page = new Page();
			report.Pages.Add(page);

			page.Items.Add(new IxvoTran.Reporting.Label
			{
				Text = "<b>Orders</b>",
				Location = new Location(0, 0),
				Size = new Dimension(170, 10)
			});

			var range = new DataRange { DataSource = orders, Location = new Location(0, 15), Size = new Dimension(170, 15) };
			range.Items.Add(new IxvoTran.Reporting.Label
			{
				Text = "[Number]  [Customer]  [Amount]",
				Location = new Location(0, 0),
				Size = new Dimension(110, 10)
			});
			range.Items.Add(new IxvoTran.Reporting.Barcode
			{
				Format = BarcodeFormat.Code128,
				DataField = "Number",
				Location = new Location(115, 0),
				Size = new Dimension(55, 14)
			});
			var footer = new DataRangeSection { Size = new Dimension(170, 10) };
			footer.Items.Add(new IxvoTran.Reporting.Label
			{
				Text = "Total: [sum(\"Amount\")]",
				Location = new Location(0, 0),
				Size = new Dimension(110, 10)
			});
			range.Footer = footer;
			page.Items.Add(range);

			report.Run();
			return report;
		}

		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();

			Form form = new Form { Text = "Reporting", Width = 900, Height = 700 };
			if (args.Length > 0)
			{
				form.Text = "Report editor";
				form.Controls.Add(new ReportEditor { Dock = DockStyle.Fill });
			}
			else
			{
				form.Text = "Report viewer";
				form.Controls.Add(new ReportViewer { Dock = DockStyle.Fill, Report = CreateReport() });
			}

			Application.Run(form);
		}
	}
}
