/*
 * Presents a selected range of workbook sheets to WPF printing as one continuous document. GetPage
 * maps a document page number to a sheet and a page within it by stepping through the sheets from
 * the first selected one and asking each sheet's paginator for its pages in turn. Paginators are
 * created once per worksheet and kept in a dictionary, so repeated walks reuse the same paginator
 * for a sheet. PageCount and IsPageCountValid reflect only the pages requested so far.
 */
namespace A {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Documents;

    class WorkbookPaginator : DocumentPaginator {
        private IxvoTran.Spreadsheet.Wpf.Workbook
            workbook;
        private IxvoTran.Spreadsheet.Wpf.PaginationOptions
            options;
        private Size
            pageSize;

        /// <summary>
        /// Both are set only inside GetPage; before the first call the count is 0 and is not valid.
        /// </summary>
        private bool
            pageCountValid;
        private int
            pageCount;
        private Dictionary
            <IxvoTran.Spreadsheet.Wpf.Worksheet,
            IxvoTran.Spreadsheet.Wpf.WorksheetPaginator> paginators;

        public WorkbookPaginator(IxvoTran.Spreadsheet.Wpf.Workbook workbook)
            : this(workbook, workbook.PrintOptions) {

        }

        public WorkbookPaginator(IxvoTran.Spreadsheet.Wpf.Workbook workbook,
            IxvoTran.Spreadsheet.Wpf.PaginationOptions options) {
            this.workbook = workbook;
            this.options = options;
            // Default size until a caller sets PageSize.
            pageSize = new Size(816, 1056);

            paginators =
                new Dictionary
                    <IxvoTran.Spreadsheet.Wpf.Worksheet,
                    IxvoTran.Spreadsheet.Wpf.WorksheetPaginator>();
        }

        public override DocumentPage GetPage(int pageNumber) {
            int globalPage = 0;
            int lastWorksheet = options.ToWorksheet;
            // A ToWorksheet of -1 means through the last sheet of the workbook.
            if (lastWorksheet == -1)
                lastWorksheet = workbook.Worksheets.Count - 1;

            for (int sheetIndex = options.FromWorksheet; sheetIndex <= lastWorksheet; sheetIndex++) {
                IxvoTran.Spreadsheet.Wpf.Worksheet worksheet =
                    workbook.Worksheets[sheetIndex];
                IxvoTran.Spreadsheet.Wpf.WorksheetPaginator paginator;
                paginator = GetPaginator(worksheet);

                // Each call walks again from page 0 of the first selected sheet, so every earlier
                // page is requested again, and GlobalPageNumber is set before each request.
                for (int localPage = 0; true; localPage++) {
                    paginator.GlobalPageNumber = globalPage;
                    DocumentPage page = paginator.GetPage(localPage);
                    if (globalPage == pageNumber) {
                        // The page count only grows as pages are requested, and covers at least
                        // the rest of the current sheet.
                        pageCount = Math.Max(Math.Max(globalPage + 1,
                            globalPage - localPage + paginator.PageCount), pageCount);
                        // Valid only when the requested page lies on the last selected sheet and
                        // that sheet's own count is valid.
                        pageCountValid = paginator.IsPageCountValid
                            && sheetIndex == lastWorksheet;

                        return page;
                    }

                    globalPage++;
                    // A sheet is left only once its count is valid and its last page has been
                    // passed; until then, pages keep being requested from it.
                    if (paginator.IsPageCountValid) {
                        if (localPage + 1 >= paginator.PageCount)
                            break;
                    }
                }
            }

            // A page number past the end of all selected sheets yields the missing-page marker.
            return DocumentPage.Missing;
        }

        private IxvoTran.Spreadsheet.Wpf.WorksheetPaginator GetPaginator(
            IxvoTran.Spreadsheet.Wpf.Worksheet worksheet) {
            IxvoTran.Spreadsheet.Wpf.WorksheetPaginator paginator = null;
            if (paginators.TryGetValue(worksheet, out paginator))
                return paginator;

            paginator = new IxvoTran.Spreadsheet.Wpf.WorksheetPaginator(worksheet);
            paginators.Add(worksheet, paginator);

            return paginator;
        }

        public override bool IsPageCountValid {
            get
            {
                return pageCountValid;
            }
        }

        public override int PageCount {
            get
            {
                return pageCount;
            }
        }

        public override Size PageSize {
            get
            {
                return pageSize;
            }
            set
            {
                pageSize = value;
            }
        }

        public override IDocumentPaginatorSource Source {
            get
            {
                return workbook;
            }
        }
    }
}
