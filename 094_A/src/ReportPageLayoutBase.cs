/*
 * Splits a report into pages and builds WPF elements for every column header, group header and
 * data cell, handing them to a subclass through BeginPage, drawElement and EndPage. Column widths
 * are computed again on every PageSize assignment. Each LayoutPage call lays out one page starting
 * at the cursor (startAtRow, startAtColumn): it draws the columns that fit across and the rows
 * that fit down, then advances the cursor. Column groups are paged across first, and the row
 * cursor moves down only after the last column group. IsPageCountValid turns true once the cursor
 * passes the last row or the report has no columns, and PageCount counts the pages ended so far.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Reporting;

    abstract class ReportPageLayoutBase
    {
        Report report;
        Size pageSize;
        /// <summary>
        /// Set by detectPageError once pagination is complete; only reformat clears it.
        /// </summary>
        bool pageCountValid;
        int pageCount;
        /// <summary>
        /// One width per report column, in report.Columns order; hidden columns hold 0 so the
        /// indices match.
        /// </summary>
        List<double> columnWidths;
        /// <summary>
        /// Pagination cursor: the first row and first column of the next page.
        /// </summary>
        int startAtRow;
        int startAtColumn;

        public ReportPageLayoutBase(Report r)
        {
            report = r;

            // Assigning PageSize calls reformat through the setter, so report must already be set,
            // because reformat reads its options and columns. Landscape swaps width and height.
            if (report.Options.Landscape)
                PageSize = new Size(1123.1999999999998, 796.8000000000001);
            else
                PageSize = new Size(796.8000000000001, 1123.1999999999998);
        }

        /// <summary>
        /// Restarts pagination from the first page; it runs whenever PageSize is assigned.
        /// </summary>
        private void reformat()
        {
            pageCount = 0;
            pageCountValid = false;
            startAtRow = 0;
            startAtColumn = 0;

            calculateColumnWidths(PageContentSize.Width, report.Options.ColumnSpacing);
        }

        private void calculateColumnWidths(double pageWidth, double columnSpacing)
        {
            columnWidths = new List<double>();

            // Absolute mode uses each column's Width as it is, so the total can exceed the page,
            // and the extra columns then go to further pages across.
            if (report.Options.AbsoluteColumnWidth)
            {
                foreach (ReportColumn column in report.Columns)
                {
                    if (column.Visible)
                        columnWidths.Add(column.Width);
                    else
                        columnWidths.Add(0);
                }
            }
            else
            {
                // Proportional mode takes the width left after report.ColumnCount - 1 spacings and
                // shares it among visible columns by their Width. Example: content width 700,
                // spacing 10, ColumnCount 3 and widths 1, 1, 2 leave 680, giving 170, 170 and 340.
                double total = 0;
                foreach (ReportColumn column in report.Columns)
                    if (column.Visible)
                        total += column.Width;

                foreach (ReportColumn column in report.Columns)
                {
                    if (column.Visible)
                    {
                        double ratio = column.Width / total;
                        double width = (pageWidth - columnSpacing * (report.ColumnCount - 1)) * ratio;
                        columnWidths.Add(width);
                    }
                    else
                    {
                        columnWidths.Add(0);
                    }
                }
            }
        }

        public void LayoutPage(int pageNumber)
        {
            var columns = new List<ReportColumn>(report.Columns);
            var options = report.Options;

            int columnCount = 0;
            double currentWidth = 0;

            // Counts how many columns fit, starting at the cursor. Hidden columns count without
            // taking width; each visible column that fits adds its width plus spacing. Example:
            // content width 500, spacing 10, widths 200 each: 200 fits, 410 fits, 620 does not, so
            // 2 columns.
            for (int columnNumber = startAtColumn; columnNumber < columns.Count; columnNumber++)
            {
                ReportColumn column = columns[columnNumber];
                double columnWidth = columnWidths[columnNumber];

                if (column.Visible == false)
                {
                    columnCount++;
                    continue;
                }

                currentWidth += columnWidth;
                if (currentWidth > PageContentSize.Width)
                    break;

                columnCount++;
                currentWidth += options.ColumnSpacing;
            }

            // At least one column per page, so a column wider than the page still gets a page of
            // its own and is clipped below.
            if (columnCount < 1)
                columnCount = 1;

            // With no columns, the forced minimum of 1 exceeds a ColumnCount of 0. The page is
            // then abandoned before BeginPage, and detectPageError marks pagination complete.
            if (columnCount > report.ColumnCount)
            {
                detectPageError();
                return;
            }

            // First estimate of the row count, assuming every row is RowHeight tall. The drawing
            // loop below lowers rowCount when variable heights or group headers take more room.
            int rowCount = 0;
            double currentHeight = 0;
            if (options.ShowHeader)
            {
                // The column header is drawn on the first page of rows and, with
                // ShowHeadersOnAllPages, on every later page. The same test guards the drawing
                // below, so the estimate matches what is drawn.
                if (startAtRow == 0 || options.ShowHeadersOnAllPages)
                {
                    currentHeight += options.HeaderHeight;
                    currentHeight += options.HeaderSpacing;
                }
            }

            for (int rowNumber = startAtRow; rowNumber < report.RowData.Count; rowNumber++)
            {
                currentHeight += options.RowHeight;
                if (currentHeight > PageContentSize.Height)
                    break;

                rowCount++;
                currentHeight += options.RowSpacing;
            }

            // At least one row per page. The breaks below fire only after the first row, so a page
            // that finishes a column group always moves the row cursor by at least one.
            if (rowCount < 1)
                rowCount = 1;

            // Receives the content size, not the full page size. Coordinates passed to drawElement
            // are relative to the content area's top-left corner.
            BeginPage(PageContentSize);

            currentHeight = 0;
            if (options.ShowHeader)
            {
                if (startAtRow == 0 || options.ShowHeadersOnAllPages)
                {
                    // Despite its name, y is the horizontal offset of the next header cell; only
                    // visible columns advance it.
                    double y = 0;
                    for (int c = startAtColumn; c < startAtColumn + columnCount; c++)
                    {
                        ReportColumn column = columns[c];
                        double width = columnWidths[c];
                        if (column.Visible)
                        {
                            Rect rect = new Rect(y, currentHeight, width, options.HeaderHeight);

                            // Clips a cell that runs past the right edge, such as the single
                            // over-wide column a page is forced to take.
                            if (rect.Right > PageContentSize.Width)
                                rect.Width = PageContentSize.Width - rect.X;

                            ReportStyle style = column.HeaderStyle;

                            drawCellFrame(rect, style);

                            Rect innerRect = rect;
                            // Text is drawn only when the cell is larger than twice the padding; smaller
                            // cells get a frame only.
                            if ((innerRect.Width > options.CellPadding * 2) && (innerRect.Height > options.CellPadding * 2))
                            {
                                innerRect.Inflate(-options.CellPadding, -options.CellPadding);

                                var text = formatText(report.GetColumnHeader(column), innerRect, style);

                                // The offset is negative when the text is taller than the cell,
                                // which moves the text up; the check below trims a bottom pushed
                                // past the cell. Example: a cell from 0 to 24 with padding 2 has
                                // an inner area from 2 to 22. Text 12 high, aligned to the bottom,
                                // gets offset 8, so the inner area moves to 10..30 and is trimmed
                                // to height 14.
                                double offsetY = getVerticalAlignmentOffset(text, style.VerticalContentAlignment, innerRect);
                                innerRect.Y += offsetY;

                                if (innerRect.Bottom > rect.Bottom)
                                    innerRect.Height = rect.Bottom - innerRect.Top;

                                drawText(text, style, innerRect);
                            }

                            y += width;
                            y += options.ColumnSpacing;
                        }
                    }
                    currentHeight += options.HeaderHeight;
                    currentHeight += options.HeaderSpacing;
                }
            }

            // With no rows, the forced minimum of 1 exceeds a row count of 0, so the page holds
            // only the header and is still counted and ended.
            if (rowCount > report.RowData.Count)
            {
                detectPageError();
                pageCount++;
                EndPage();
                return;
            }

            // rowCount is read again on every pass, so lowering it inside the loop also stops the
            // loop.
            for (int rowNumber = startAtRow; rowNumber < startAtRow + rowCount; rowNumber++)
            {
                ReportRow rowData = report.RowData[rowNumber];

                var values = rowData.Values;
                var item = rowData.Item;

                // The height budget is the whole content height; a drawn header is already
                // included in currentHeight.
                double pageHeight = PageContentSize.Height;

                // group node
                if (item == null)
                {
                    // A row with no item is a group header, and its resource supplies the title.
                    Resource resource = rowData.Resource;

                    // A group header that does not fit ends the page here, so it starts the next
                    // page, unless it is the first row on the page.
                    if (currentHeight + options.HeaderHeight > pageHeight && rowNumber != startAtRow)
                    {
                        rowCount = rowNumber - startAtRow;
                        break;
                    }

                    // Spans the page's column range: the widths plus the spacing between columns,
                    // but no spacing after the last column.
                    double totalWidth = 0;
                    for (int c = startAtColumn; c < startAtColumn + columnCount; c++)
                    {
                        totalWidth += columnWidths[c];
                        if (c != startAtColumn + columnCount - 1)
                            totalWidth += options.ColumnSpacing;
                    }

                    Rect rect = new Rect(0, currentHeight, totalWidth, options.HeaderHeight);

                    if (rect.Right > PageContentSize.Width)
                        rect.Width = PageContentSize.Width - rect.X;

                    if (rect.Bottom > PageContentSize.Height)
                        rect.Height = PageContentSize.Height - rect.Y;

                    // Every group header uses the report-wide GroupHeaderStyle rather than a
                    // column style.
                    ReportStyle style = options.GroupHeaderStyle;

                    drawCellFrame(rect, style);

                    Rect innerRect = rect;
                    if ((innerRect.Width > options.CellPadding * 2) && (innerRect.Height > options.CellPadding * 2))
                    {
                        innerRect.Inflate(-options.CellPadding, -options.CellPadding);

                        var text = formatText(report.GetResourceTitle(resource), innerRect, style);

                        double offsetY = getVerticalAlignmentOffset(text, style.VerticalContentAlignment, innerRect);
                        innerRect.Y += offsetY;

                        if (innerRect.Bottom > rect.Bottom)
                            innerRect.Height = rect.Bottom - innerRect.Top;

                        drawText(text, style, innerRect);
                    }

                    // Group headers take HeaderHeight rather than RowHeight, followed by the usual
                    // row spacing.
                    currentHeight += options.HeaderHeight;
                    currentHeight += options.RowSpacing;

                    continue;
                }

                // One resolved style per column on this page, indexed from startAtColumn. They are
                // built before measuring, so text is measured with the font it is drawn in.
                var cellStyles = new ReportStyle[columnCount];
                for (int c = startAtColumn; c < startAtColumn + columnCount; c++)
                {
                    ReportColumn column = columns[c];
                    object value = values[c].First;

                    ReportStyle contentStyle = column.ContentStyle;
                    // Odd absolute row indices use the alternative style, so striping continues
                    // across pages, and group header rows count toward the alternation.
                    if (rowNumber % 2 == 1)
                        contentStyle = column.AlternativeContentStyle;

                    // An optional per-cell override from the report. When present, it is layered
                    // over the column style, so its unset values come from the column style. First
                    // is the value passed here; Second is the text that is drawn.
                    ReportStyle tmp = report.GetCellStyle(column, item, value);
                    if (tmp != null)
                        contentStyle = new ReportStyle(tmp, contentStyle);

                    cellStyles[c - startAtColumn] = contentStyle;
                }

                // RowHeight is the minimum. Without FixedRowHeight, each visible cell's wrapped
                // text is measured at the column width less padding, with a height that is
                // effectively unbounded. Example: RowHeight 20, padding 2 and text 40 high give a
                // row of 44.
                double currentRowHeight = options.RowHeight;
                if (options.FixedRowHeight == false)
                {
                    for (int c = startAtColumn; c < startAtColumn + columnCount; c++)
                    {
                        if (!columns[c].Visible)
                            continue;

                        double width = columnWidths[c];
                        string value = values[c].Second;

                        width -= options.CellPadding * 2;

                        ReportStyle style = cellStyles[c - startAtColumn];
                        double height = formatText(value, new Rect(new Size(width, 100000)), style).Height;

                        height += 2 * options.CellPadding;

                        currentRowHeight = Math.Max(currentRowHeight, height);
                    }
                }

                // A row that does not fit ends the page before it. The exception is the page's
                // first row, which is shrunk to the remaining height so it is still placed.
                if (currentHeight + currentRowHeight > pageHeight)
                {
                    if (rowNumber == startAtRow)
                    {
                        currentRowHeight = pageHeight - currentHeight;
                        rowCount = 1;
                    }
                    else
                    {
                        rowCount = rowNumber - startAtRow;
                        break;
                    }
                }

                // Horizontal offset of the next cell; hidden columns are skipped and add no
                // spacing.
                double x = 0;
                for (int c = startAtColumn; c < startAtColumn + columnCount; c++)
                {
                    if (!columns[c].Visible)
                        continue;

                    double width = columnWidths[c];
                    string value = values[c].Second;

                    Rect rect = new Rect(x, currentHeight, width, currentRowHeight);

                    if (rect.Right > PageContentSize.Width)
                        rect.Width = PageContentSize.Width - rect.X;

                    if (rect.Bottom > PageContentSize.Height)
                        rect.Height = PageContentSize.Height - rect.Y;

                    ReportStyle style = cellStyles[c - startAtColumn];

                    drawCellFrame(rect, style);

                    Rect innerRect = rect;
                    if ((innerRect.Width > options.CellPadding * 2) && (innerRect.Height > options.CellPadding * 2))
                    {
                        innerRect.Inflate(-options.CellPadding, -options.CellPadding);

                        var text = formatText(value, innerRect, style);

                        double offsetY = getVerticalAlignmentOffset(text, style.VerticalContentAlignment, innerRect);
                        innerRect.Y += offsetY;

                        if (innerRect.Bottom > rect.Bottom)
                            innerRect.Height = rect.Bottom - innerRect.Top;

                        drawText(text, style, innerRect);
                    }

                    x += width;
                    x += options.ColumnSpacing;
                }

                currentHeight += currentRowHeight;
                currentHeight += options.RowSpacing;
            }

            // Moves across to the next column group. After the last group, the cursor moves down
            // by this page's rowCount and back to column 0.
            startAtColumn += columnCount;
            if (startAtColumn >= report.ColumnCount)
            {
                startAtRow += rowCount;
                startAtColumn = 0;
            }

            // Also runs on normal pages, to mark pagination complete once the row cursor passes
            // the last row.
            detectPageError();
            pageCount++;
            EndPage();
        }

        /// <summary>
        /// Despite its name, this only sets pageCountValid to true; it never clears it.
        /// </summary>
        private void detectPageError()
        {
            if (startAtRow >= report.RowData.Count)
                pageCountValid = true;

            if (report.ColumnCount == 0)
                pageCountValid = true;
        }

        /// <summary>
        /// A WPF Border takes one BorderBrush for all its sides. Four nested borders therefore each
        /// draw one side with their own brush and thickness, and the innermost paints the
        /// background.
        /// </summary>
        private void drawCellFrame(Rect rect, ReportStyle style)
        {
            // <Border BorderBrush style.LeftBorderBrush BorderThickness=" style.LeftBorderThickness, 0, 0, 0">
            //   <Border BorderBrush style.TopBorderBrush BorderThickness="0, style.TopBorderThickness, 0, 0">
            //     <Border BorderBrush style.RightBorderBrush BorderThickness="0, 0, style.RightBorderThickness, 0">
            //		 <Border BorderBrush style.BottomBorderBrush BorderThickness="0, 0, 0, style.BottomBorderThickness">
            //         <Border Background="..." />
            //       </Border>
            //     </Border>
            //   </Border>
            // </Border>

            Border outermost = new Border
            {
                BorderBrush = style.LeftBorderBrush,
                BorderThickness = new Thickness(style.LeftBorderThickness, 0, 0, 0)
            };

            Border mid1 = new Border
            {
                BorderBrush = style.TopBorderBrush,
                BorderThickness = new Thickness(0, style.TopBorderThickness, 0, 0)
            };

            Border mid2 = new Border
            {
                BorderBrush = style.RightBorderBrush,
                BorderThickness = new Thickness(0, 0, style.RightBorderThickness, 0)
            };

            Border mid3 = new Border
            {
                BorderBrush = style.BottomBorderBrush,
                BorderThickness = new Thickness(0, 0, 0, style.BottomBorderThickness)
            };

            Border inner = new Border
            {
                Background = style.Background
            };

            outermost.Child = mid1;
            mid1.Child = mid2;
            mid2.Child = mid3;
            mid3.Child = inner;

            // Only the outermost border gets an explicit size; drawElement places it at the rect's
            // top-left.
            outermost.Width = rect.Width;
            outermost.Height = rect.Height;

            drawElement(outermost, rect.X, rect.Y);
        }

        private void drawText(FormattedText formatted, ReportStyle style, Rect rect)
        {
            // Only the formatted text's Text is reused. The TextBlock lays it out again with the
            // same font settings, wrapping it and trimming with a word ellipsis when it overflows
            // its size.
            TextBlock text = new TextBlock
            {
                Text = formatted.Text,
                FontFamily = new FontFamily(style.FontFamily),
                FontSize = style.FontSize,
                FontWeight = style.FontWeight,
                FontStyle = style.FontStyle,
                Foreground = style.Foreground,
                Padding = new Thickness(0),
                TextWrapping = TextWrapping.Wrap,
                TextTrimming = TextTrimming.WordEllipsis
            };

            switch (style.HorizontalContentAlignment)
            {
                case AlignmentX.Left:
                    text.TextAlignment = TextAlignment.Left;
                    break;
                case AlignmentX.Center:
                    text.TextAlignment = TextAlignment.Center;
                    break;
                case AlignmentX.Right:
                    text.TextAlignment = TextAlignment.Right;
                    break;
            }

            text.Width = rect.Width;
            text.Height = rect.Height;

            drawElement(text, rect.X, rect.Y);
        }

        private FormattedText formatText(string text, Rect rect, ReportStyle style)
        {
            // Shared by measuring and drawing; the text is shaped with the invariant culture, left
            // to right.
            var formatter = new FormattedText(text,
                System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface(
                    new FontFamily(style.FontFamily),
                    style.FontStyle,
                    style.FontWeight,
                    FontStretches.Normal),
                    style.FontSize,
                    style.Foreground);

            switch (style.HorizontalContentAlignment)
            { 
                case AlignmentX.Left:
                    formatter.TextAlignment = TextAlignment.Left;
                    break;
                case AlignmentX.Center:
                    formatter.TextAlignment = TextAlignment.Center;
                    break;
                case AlignmentX.Right:
                    formatter.TextAlignment = TextAlignment.Right;
                    break;
            }

            // These limits make Height reflect the wrapped lines within the rect, so the
            // row-height and alignment calculations see the same wrapping the cell gets.
            formatter.MaxTextWidth = rect.Width;
            formatter.MaxTextHeight = rect.Height;
            return formatter;
        }

        private double getVerticalAlignmentOffset(FormattedText text, AlignmentY alignment, Rect rect)
        {
            switch (alignment)
            {
                case AlignmentY.Top:
                    return 0;
                case AlignmentY.Center:
                    // Example: rect height 20 and text height 12 give Center 4, Bottom 8 and Top
                    // 0. Text taller than the rect gives a negative offset.
                    return rect.Height / 2 - text.Height / 2;
                case AlignmentY.Bottom:
                    return rect.Height - text.Height;
                default: // defensive programming
                    return 0;
            }
        }

        public bool IsPageCountValid
        {
            get { return pageCountValid; }
        }

        public int PageCount
        {
            get { return pageCount; }
        }

        public Size PageContentSize
        {
            // Computed again on every read from the current margins; for example, width 796.8 with
            // left and right margins of 40 gives 716.8.
            get
            {
                var pageMargins = report.Options.PageMargins;
                return new Size(
                    pageSize.Width - pageMargins.Left - pageMargins.Right,
                    pageSize.Height - pageMargins.Top - pageMargins.Bottom);
            }
        }

        public Size PageSize
        {
            get { return pageSize; }
            // Any assignment, even of the same size, restarts pagination and recomputes the column
            // widths.
            set
            {
                pageSize = value;
                reformat();
            }
        }

        /// <summary>
        /// LayoutPage follows every BeginPage call with an EndPage. Both are skipped when a page is
        /// abandoned for having no columns.
        /// </summary>
        protected abstract void EndPage();
        protected abstract void BeginPage(Size pageSize);
        /// <summary>
        /// Receives each cell element with its offset inside the content area.
        /// </summary>
        protected abstract void drawElement(UIElement element, double x, double y);
    }
