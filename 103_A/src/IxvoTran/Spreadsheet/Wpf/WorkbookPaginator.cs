/*
 * Presents a range of worksheets as one continuous WPF document by mapping a flat page number to a
 * worksheet and a page within it. GetPage walks the selected sheets in order through one cached
 * WorksheetPaginator per sheet, stopping at the requested page. Along the way it raises the known
 * page count, which is valid only once the last selected sheet reports a valid count.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class WorkbookPaginator : DocumentPaginator
	{
		private Workbook workbook;
		private PaginationOptions options;
		private Size pageSize;
		private bool hasValidPageCount;
		private int pageCount;

		private Dictionary<Worksheet, WorksheetPaginator> perSheetPaginators;

		public WorkbookPaginator(Workbook workbook)
			: this(workbook, workbook.PrintOptions)
		{ }

		public WorkbookPaginator(Workbook workbook, PaginationOptions options)
		{
			this.workbook = workbook;
			this.options = options;
			this.pageSize = new Size(816, 1056); // Letter page in pixels at 96 ppi.
			this.perSheetPaginators = new Dictionary<Worksheet, WorksheetPaginator>();
		}

		public override DocumentPage GetPage(int pageNumber)
		{
			int flatPageIndex = 0;
			int lastWorksheetToPrint = this.options.ToWorksheet;
            // A ToWorksheet of -1 means print through the last worksheet.
            if (lastWorksheetToPrint == -1)
            {
                lastWorksheetToPrint = this.workbook.Worksheets.Count - 1;
            }

			for (int worksheetIndex = this.options.FromWorksheet;
                worksheetIndex <= lastWorksheetToPrint;
                worksheetIndex++)
			{
				Worksheet worksheet = this.workbook.Worksheets[worksheetIndex];
				WorksheetPaginator sheetPaginator = getSheetPaginator(worksheet);
                int sheetPageIndex = 0;

                // The loop keeps requesting pages while the sheet's count is not yet valid, and
                // always requests at least one page per sheet.
                do
				{
					sheetPaginator.GlobalPageNumber = flatPageIndex;

					DocumentPage page = sheetPaginator.GetPage(sheetPageIndex);

					if (flatPageIndex == pageNumber)
					{
						// The count never shrinks. For example, at flat page 7, which is local
						// page 2 of a four-page sheet, the count becomes at least 7 - 2 + 4 = 9.
						this.pageCount = Math.Max(Math.Max(flatPageIndex + 1,
							flatPageIndex - sheetPageIndex + sheetPaginator.PageCount), this.pageCount);
						this.hasValidPageCount = sheetPaginator.IsPageCountValid &&
							worksheetIndex == lastWorksheetToPrint;
						return page;
					}

					flatPageIndex++;
                    sheetPageIndex++;
				}
				while (!sheetPaginator.IsPageCountValid ||
					sheetPageIndex < sheetPaginator.PageCount);
			}

			// Page numbers beyond the last page produced end here.
			return DocumentPage.Missing;
		}

		private WorksheetPaginator getSheetPaginator(Worksheet worksheet)
		{
			WorksheetPaginator paginator = null;

			// Cached per worksheet so that later GetPage calls reuse the same paginator.
			if (this.perSheetPaginators.TryGetValue(worksheet, out paginator))
				return paginator;

			paginator = new WorksheetPaginator(worksheet);
			this.perSheetPaginators.Add(worksheet, paginator);
			return paginator;
		}

		public override bool IsPageCountValid => hasValidPageCount;

		public override int PageCount => pageCount;

		public override Size PageSize
		{
			get => pageSize;
			set => pageSize = value;
		}

		public override IDocumentPaginatorSource Source => workbook;
	}
}
