/*
 * Presents a range of worksheets as one continuous page sequence for WPF printing, leaving each
 * sheet's layout to a cached WorksheetPaginator. GetPage walks the sheets in order to map a global
 * page number to a sheet and local page, and on the way updates the page-count estimate and
 * whether it is final.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using IxvoTran.Spreadsheet.Wpf;
using System.Windows;

namespace A
{
	// abstract between workbook and paginator
    internal class WorkbookPaginator : DocumentPaginator
    {
        public WorkbookPaginator(Workbook workbook)
            : this(workbook, workbook.PrintOptions)
		{
		}

        public WorkbookPaginator(Workbook workbook, PaginationOptions options)
		{
			this.workbook = workbook;
			this.options = options;

            // Default page size until a caller sets PageSize.
            this.size = new Size(816, 1056);
            this.pagers = new Dictionary<Worksheet, WorksheetPaginator>();
		}

        public override DocumentPage GetPage(int pageNumber)
        {
            // Every earlier page is requested again to reach pageNumber, because a sheet's count
            // is relied on only once its paginator reports IsPageCountValid. Each request carries
            // its global number through GlobalPageNumber.
            int idx = 0;
            int to = this.options.ToWorksheet;
            if (to == -1)
                to = this.workbook.Worksheets.Count - 1;

            for (int i = this.options.FromWorksheet; i <= to; i++)
            {
                Worksheet wks = this.workbook.Worksheets[i];
                WorksheetPaginator paginator = GetPaginator(wks);

                int page = 0;
                while (true)
                {
                    paginator.GlobalPageNumber = idx;
                    DocumentPage p = paginator.GetPage(page);

                    if (idx == pageNumber)
                    {
                        // Example: global page 5 found as local page 1 of a sheet with 4 pages
                        // gives max(6, 5 - 1 + 4 = 8), so the count becomes at least 8; it never
                        // shrinks.
                        this.maxPageCount = Math.Max(Math.Max(idx + 1,
                            idx - page + paginator.PageCount), this.maxPageCount);
                        // The total is final only when this sheet's count is final and it is the
                        // last sheet in range.
                        this.valid = paginator.IsPageCountValid &&
                            i == to; // last

                        return p;
                    }

                    idx++;
                    ++page;

                    if (paginator.IsPageCountValid &&
                        page >= paginator.PageCount)
                    {
                        break;
                    }
                }
            }
            
            // Reached when pageNumber lies beyond every page in range.
            return DocumentPage.Missing;
        }

        private WorksheetPaginator GetPaginator(Worksheet wks)
        {
            WorksheetPaginator paginator = null;
            // The cache keeps each sheet's paginator, and its state, across GetPage calls.
            if (this.pagers.TryGetValue(wks, out paginator))
                return paginator;

            paginator = new WorksheetPaginator(wks);
            this.pagers.Add(wks, paginator);

            return paginator;
        }

        public override bool IsPageCountValid
        {
            get { return this.valid; }
        }

        public override int PageCount
        {
            get { return this.maxPageCount; }
        }

        public override Size PageSize
        {
            get { return this.size; }
            set { this.size = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return this.workbook; }
        }

        private Workbook workbook;
        private PaginationOptions options;
        private Size size;
        private bool valid;
        private int maxPageCount;
        private Dictionary<Worksheet, WorksheetPaginator> pagers;
    }
}
