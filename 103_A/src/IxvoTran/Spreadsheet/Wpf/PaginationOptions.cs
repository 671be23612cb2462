using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// How the worksheets of a workbook are laid out on printed or exported pages: the WPF form of
	/// 037's WorkbookPrinter settings. Written from its callers (the paginators, PdfExporter,
	/// Workbook.PrintOptions).
	/// </summary>
	public class PaginationOptions
	{
		public PaginationOptions()
		{
			DocumentName = "";
			HeaderFormat = "";
			EnableGridLines = true;
			Margins = new Thickness(48);
			Scale = 100;
			ToWorksheet = -1;
		}

		/// <summary>
		/// The text that replaces $(DocumentName) in the header.
		/// </summary>
		public string DocumentName { get; set; }

		/// <summary>
		/// The page header; $(DocumentName), $(WorksheetName) and $(PageNumber) are replaced. Empty
		/// for no header.
		/// </summary>
		public string HeaderFormat { get; set; }

		public bool EnableGridLines { get; set; }

		/// <summary>
		/// Whether the column letters and row numbers are printed.
		/// </summary>
		public bool EnableHeaders { get; set; }

		/// <summary>
		/// The page margins in device-independent pixels.
		/// </summary>
		public Thickness Margins { get; set; }

		/// <summary>
		/// The print scale in percent.
		/// </summary>
		public double Scale { get; set; }

		/// <summary>
		/// The index of the first worksheet printed.
		/// </summary>
		public int FromWorksheet { get; set; }

		/// <summary>
		/// The index of the last worksheet printed; -1 for the last worksheet of the workbook.
		/// </summary>
		public int ToWorksheet { get; set; }
	}
}
