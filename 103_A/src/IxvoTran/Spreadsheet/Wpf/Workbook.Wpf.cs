using System.Windows.Documents;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The WPF part of the workbook (the rest is 037's Workbook.cs, built as its WPF twin): it is
	/// the source of its pages for printing and export.
	/// </summary>
	public partial class Workbook : IDocumentPaginatorSource
	{
		private PaginationOptions printOptions = new PaginationOptions();

		/// <summary>
		/// The settings that <see cref="DocumentPaginator"/> lays the pages out with.
		/// </summary>
		public PaginationOptions PrintOptions
		{
			get { return printOptions; }
			set { printOptions = value ?? new PaginationOptions(); }
		}

		/// <summary>
		/// A paginator of the worksheets from PrintOptions.FromWorksheet to ToWorksheet.
		/// </summary>
		public DocumentPaginator DocumentPaginator
		{
			get { return new WorkbookPaginator(this); }
		}
	}
}
