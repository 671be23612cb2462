using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Spreadsheet;
using IxvoTran.Spreadsheet.Charts;

namespace WinFormsSpreadsheet
{
	/// <summary>
	/// A window with the spreadsheet control on a workbook built in code: a sales table with
	/// values, formulas (row totals, a grand total, a share per row) and a column chart of the
	/// table. Type into a cell to edit it; the formulas follow.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();

			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets.Add("Sales");
			workbook.Worksheets.Add("Notes").Cells["A1"].Data = "Totals are on the Sales sheet.";

			string[] headers = { "Product", "Q1", "Q2", "Q3", "Total", "Share" };
			for (int c = 0; c < headers.Length; c++)
			{
				sheet.Cells[c, 0].Data = headers[c];
				sheet.Cells[c, 0].Style.FontBold = true;
			}

			string[] products = { "Pens", "Books", "Lamps", "Desks" };
			double[,] sales = { { 120, 135, 150 }, { 80, 95, 70 }, { 40, 55, 65 }, { 20, 25, 30 } };
			for (int r = 0; r < products.Length; r++)
			{
				int row = r + 2;
				sheet.Cells[0, r + 1].Data = products[r];
				for (int q = 0; q < 3; q++)
					sheet.Cells[q + 1, r + 1].Data = sales[r, q];
				sheet.Cells[4, r + 1].Data = "=B" + row + "+C" + row + "+D" + row;
				sheet.Cells[5, r + 1].Data = "=E" + row + "/$E$7";
				sheet.Cells[5, r + 1].Style.Format = "0.0%";
			}
			sheet.Cells["A7"].Data = "All";
			sheet.Cells["A7"].Style.FontBold = true;
			sheet.Cells["E7"].Data = "=E2+E3+E4+E5";
			sheet.Cells["E7"].Style.FontBold = true;

			Chart chart = sheet.Drawing.AddChart(7, 1);
			chart.Type = ChartType.Column;
			chart.SetDataSource("Sales!A1:D5", PlotBy.Column, true, true);
			chart.Title = "Sales by quarter";
			chart.Width = new Measure(360, MeasureUnit.Pixel);
			chart.Height = new Measure(240, MeasureUnit.Pixel);

			WorkbookView view = new WorkbookView { Dock = DockStyle.Fill, Workbook = workbook };

			Form form = new Form { Text = "IxvoTran Spreadsheet", ClientSize = new Size(900, 560) };
			form.Controls.Add(view);

			// With an argument the window closes itself after that many milliseconds (smoke runs).
			int closeAfter;
			if (args.Length > 0 && int.TryParse(args[0], out closeAfter))
			{
				var timer = new Timer { Interval = closeAfter };
				timer.Tick += (s, e) => form.Close();
				timer.Start();
			}

			Application.Run(form);
		}
	}
}
