/*
 * Prints a range of worksheets as one run of pages by chaining a WorksheetPaginator per worksheet,
 * each created on first use and cached. GetPage counts pages across the worksheets to map a
 * workbook-wide page number to a sheet and a local page. It updates the page count and its
 * validity as it goes, so PageCount grows as later pages are requested.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace A
{
    internal class WorkbookPaginator : DocumentPaginator
    {
        private Workbook workbook;
        private PaginationOptions options;
        private Size pageSize;
        private bool isPageCountValid;
        private int pageCount;
        private Dictionary<Worksheet, WorksheetPaginator> paginators;

        public WorkbookPaginator(Workbook workbook)
            : this(workbook, workbook.PrintOptions)
        {
        }

        /// <summary>
        /// Page size starts at 816 by 1056; the worksheet paginators are created later, by
        /// GetPaginator.
        /// </summary>
        public WorkbookPaginator(Workbook workbook, PaginationOptions options)
        {
            this.workbook = workbook;
            this.options = options;
            this.pageSize = new Size(816.0, 1056.0);
            this.paginators = new Dictionary<Worksheet, WorksheetPaginator>();
        }

        /// <summary>
        /// Every call starts from the first page of FromWorksheet and asks each sheet paginator for
        /// every page before the target, because a page's workbook-wide number is known only by
        /// counting.
        /// </summary>
        public override DocumentPage GetPage(int pageNumber)
        {
            int globalPage = 0;
            int toWorksheet = this.options.ToWorksheet;
            // A ToWorksheet of -1 means through the last worksheet.
            if (toWorksheet == -1)
                toWorksheet = this.workbook.Worksheets.Count - 1;
            for (int fromWorksheet = this.options.FromWorksheet; fromWorksheet <= toWorksheet; ++fromWorksheet)
            {
                Worksheet key = this.workbook.Worksheets[fromWorksheet];
                WorksheetPaginator worksheetPaginator = this.GetPaginator(key);
                int localPage = 0;
                // The do-while asks each sheet for at least page 0, and keeps going past PageCount
                // while that sheet's count is not yet valid.
                do
                {
                    // Set before each request to the workbook-wide number of the page being asked
                    // for.
                    worksheetPaginator.GlobalPageNumber = new int?(globalPage);
                    DocumentPage documentPage = worksheetPaginator.GetPage(localPage);
                    if (globalPage == pageNumber)
                    {
                        // Example: sheet one has 3 pages and page 4 is requested, which is local
                        // page 1 of sheet two. If that sheet reports 2 pages, the count becomes
                        // max(5, 4 - 1 + 2, old) = 5; the count never shrinks.
                        this.pageCount = Math.Max(Math.Max(globalPage + 1,
                            globalPage - localPage + worksheetPaginator.PageCount), this.pageCount);
                        // Valid only when the sheet's own count is valid and it is the last sheet
                        // in the range, since later sheets have not been counted.
                        this.isPageCountValid = worksheetPaginator.IsPageCountValid && fromWorksheet == toWorksheet;
                        return documentPage;
                    }
                    ++globalPage;
                    ++localPage;
                }
                while (!worksheetPaginator.IsPageCountValid || localPage < worksheetPaginator.PageCount);
            }
            // A page number past the end gives the missing-page marker.
            return DocumentPage.Missing;
        }

        private WorksheetPaginator GetPaginator(Worksheet worksheet)
        {
            WorksheetPaginator worksheetPaginator;
            if (this.paginators.TryGetValue(worksheet, out worksheetPaginator))
                return worksheetPaginator;
            worksheetPaginator = new WorksheetPaginator(worksheet);
            this.paginators.Add(worksheet, worksheetPaginator);
            return worksheetPaginator;
        }

        public override bool IsPageCountValid
        {
            get
            {
                return this.isPageCountValid;
            }
        }

        public override int PageCount
        {
            get
            {
                return this.pageCount;
            }
        }

        public override Size PageSize
        {
            get
            {
                return this.pageSize;
            }
            set
            {
                this.pageSize = value;
            }
        }

        public override IDocumentPaginatorSource Source
        {
            get
            {
                return this.workbook;
            }
        }
    }
}
