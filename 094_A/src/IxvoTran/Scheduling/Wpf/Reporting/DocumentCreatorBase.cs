/*
 * Lays out a report's rows and columns onto fixed-size pages, one page per CreatePage call, and
 * passes each drawn piece to a subclass through InsertElement. Column widths are computed whenever
 * the page size is set, either taken as given or scaled so the visible columns share the content
 * width. CreatePage keeps a cursor of starting row and column in fields: it fits as many columns
 * as the content width allows, then as many rows as the height allows, draws headers, group rows
 * and data cells, and advances the cursor so the next call continues where this one stopped.
 * Callers repeat CreatePage until IsPageCountValid is true, with OnPageCreating and
 * OnReportCreated bracketing each page.
 */
namespace IxvoTran.Scheduling.Wpf.Reporting
{
    using IxvoTran.Scheduling;
    using IxvoTran.Scheduling.Reporting;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Subclasses supply the drawing surface: they receive a content-area size when a page starts,
    /// then positioned elements, then a completion call.
    /// </summary>
    abstract class DocumentCreatorBase
    {
        #region Fields

        /// <summary>
        /// Source of columns, rows, options and text or style lookups, read on every page and on
        /// every width reset.
        /// </summary>
        Report report;
        /// <summary>
        /// Counts CreatePage calls that finished a page; reset to zero when the page size changes.
        /// </summary>
        int pageCount = 0;
        /// <summary>
        /// Index into report.RowData of the first row on the next page; it moves down only after
        /// every column band for the current rows has been drawn.
        /// </summary>
        int rowId = 0;
        /// <summary>
        /// Index into report.Columns of the first column on the next page, so a wide report yields
        /// several pages side by side for the same rows before moving down.
        /// </summary>
        int columnId = 0;

        Size pageSize;
        /// <summary>
        /// One entry per report column, in the same order as report.Columns; hidden columns hold 0.
        /// </summary>
        List<double> columnWidths;

        /// <summary>
        /// Set to true only by UpdatePageCountValidity, once the row cursor has passed the last row
        /// or the report has no columns.
        /// </summary>
        bool isPageCountValid = false;

        #endregion

        #region Constructor

        public DocumentCreatorBase(Report report)
        {
            // The report must be stored before PageSize is assigned, because the setter rebuilds
            // the column widths from report.Options and report.Columns. Landscape simply swaps the
            // two dimensions.
            this.report = report;
            if (report.Options.Landscape)
                this.PageSize = new Size(1123.1999999999998, 796.8000000000001);
            else
                this.PageSize = new Size(796.8000000000001, 1123.1999999999998);
        }

        #endregion

        #region Properties

        #region IsPageCountValid

        public bool IsPageCountValid
        {
            get { return isPageCountValid; }
        }

        #endregion

        #region PageCount

        public int PageCount
        {
            get { return pageCount; }
        }

        #endregion

        #region PageContentSize

        /// <summary>
        /// Recomputed on each access from the current page size and margins; for example, a width
        /// of 796.8 with left and right margins of 40 each gives 716.8.
        /// </summary>
        public Size PageContentSize
        {
            get
            {
                Thickness margin = report.Options.PageMargins;
                Size result = new Size(
                    pageSize.Width  - margin.Left - margin.Right,
                    pageSize.Height - margin.Top  - margin.Bottom);

                return result;
            }
        }

        #endregion

        #region PageSize

        public Size PageSize
        {
            get { return pageSize; }
            // A new size restarts page counting and rebuilds the column widths for the new content
            // width. The row and column cursor is left where it is.
            set
            {
                pageSize = value;
                ResetColumnCounter();
            }
        }

        #endregion

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Is called when a new page is created.
        /// </summary>
        /// <param name="pageSize"></param>
        protected abstract void OnPageCreating(Size pageSize);

        /// <summary>
        /// Is called when a page has been completed.
        /// </summary>
        protected abstract void OnReportCreated();

        /// <summary>
        /// Is called when a new element should be placed on the current page.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        protected abstract void InsertElement(UIElement element, double x, double y);

        #endregion

        #region Non-Abstract Methods

        /// <summary>
        /// Resets the column counter.
        /// </summary>
        /// <remarks>
        /// This method should be called when the PageSize is changed.
        /// </remarks>
        private void ResetColumnCounter()
        {
            pageCount = 0;
            isPageCountValid = false;

            // Widths are derived from the margins and spacing in effect at this moment; later
            // option changes have no effect until PageSize is set again.
            ResetColumnWidths(PageContentSize.Width, report.Options.ColumnSpacing);
        }

        /// <summary>
        /// Resets the column widths.
        /// </summary>
        private void ResetColumnWidths(double width, double columnSpacing)
        {
            columnWidths = new List<double>();
            // In absolute mode each visible column keeps its own width and may exceed the page;
            // such columns are clipped when drawn.
            if (report.Options.AbsoluteColumnWidth)
            {
                foreach (var column in report.Columns)
                {
                    if (column.Visible)
                        columnWidths.Add((double)column.Width);
                    else
                        columnWidths.Add(0);
                }
            }
            else
            {
                // In relative mode each visible column gets a share of the content width, minus
                // the gaps, in proportion to its width. Example: content width 700, spacing 10,
                // three columns with widths 1, 1 and 2: 700 - 20 = 680 is split into 170, 170 and
                // 340.
                double totalWidth = 0;
                foreach (var column in report.Columns)
                {
                    if (column.Visible)
                    {
                        totalWidth += column.Width;
                    }
                }

                // The division happens only for visible columns, so when none is visible no
                // division by a zero total occurs and every entry is 0.
                foreach (var column in report.Columns)
                {
                    if (column.Visible)
                    {
                        double columnWidthPercentage = column.Width / totalWidth;
                        double columnWidth = (width
                            - (columnSpacing * (report.ColumnCount - 1))) * columnWidthPercentage;
                        columnWidths.Add(columnWidth);
                    }
                    else
                        columnWidths.Add(0);
                }
            }

        }

        /// <summary>
        /// Creates a new page.
        /// </summary>
        public void CreatePage(int pageNumber)
        {
            // Start of the vertical line.
            List<ReportColumn> columns = new List<ReportColumn>(report.Columns);
            ReportOptions options = report.Options;

            // Walks columns from the cursor and stops at the first visible column that would cross
            // the right edge. Hidden columns are counted but take no width. Example: content width
            // 500, spacing 10, widths 200, 200 and 200 give running totals 200, 420 and 620, so
            // two columns fit.
            int columnCount = 0;
            double totalWidth = 0;
            for (int i = columnId; i < columns.Count; i++)
            {
                // Check for visible columns.
                ReportColumn column = columns[i];
                double columnWidth = columnWidths[i];

                if (column.Visible == false)
                    columnCount++;
                else
                {
                    totalWidth += columnWidth;
                    if (totalWidth > PageContentSize.Width)
                        break;

                    columnCount++;
                    totalWidth += options.ColumnSpacing;
                }
            }

            // At least one column is always taken, even one wider than the page, so the cursor
            // always moves forward; the overwide column is clipped when drawn.
            if (columnCount < 1)
                columnCount = 1;
            // Reached when the report has no columns and the count was raised to one above; no
            // page is produced and pageCount stays unchanged.
            if (columnCount > report.ColumnCount)
            {
                UpdatePageCountValidity();
                return;
            }

            int rowCount = 0;
            double totalHeight = 0;

            // Header space is reserved on the first row band, or on every page when
            // ShowHeadersOnAllPages is set.
            if (options.ShowHeader)
            {
                if (rowId == 0 || options.ShowHeadersOnAllPages)
                {
                    totalHeight += options.HeaderHeight;
                    totalHeight += options.HeaderSpacing;
                }
            }

            // This first estimate assumes every row has the fixed RowHeight. Group rows and
            // auto-sized rows can differ, so rowCount is corrected while drawing.
            for (int i = rowId; i < report.RowData.Count; i++)
            {
                totalHeight += options.RowHeight;
                if (totalHeight > PageContentSize.Height)
                    break;

                rowCount++;
                totalHeight += options.RowSpacing;
            }

            // At least one row is taken so that every call makes progress.
            if (rowCount < 1)
                rowCount = 1;

            // Subclasses receive the content size, not the full page; every coordinate passed to
            // InsertElement is measured from the content area's top-left corner.
            OnPageCreating(PageContentSize);

            double y = 0;

            if (options.ShowHeader)
            {
                if (rowId == 0 || options.ShowHeadersOnAllPages)
                {
                    double x = 0;
                    // Only visible columns advance x, so hidden columns leave no gap in the
                    // header.
                    for (int i = columnId; i < columnId + columnCount; i++)
                    {
                        // Get the corresponding column.
                        ReportColumn column = columns[i];
                        double columnWidth = columnWidths[i];

                        if (column.Visible)
                        {
                            // Start column header creation.
                            Rect cellRect = new Rect(x, y, columnWidth, options.HeaderHeight);
                            // A cell that runs past the right edge is cut back to end exactly at
                            // the content width.
                            if ((cellRect.Right) > PageContentSize.Width)
                                cellRect.Width = PageContentSize.Width - cellRect.X;

                            // Create cell border, background and text.
                            ReportStyle headerStyle = column.HeaderStyle;
                            DrawCellBorder(cellRect, headerStyle);

                            // Retrieve the text area.
                            Rect textRect = new Rect(cellRect.X, cellRect.Y, cellRect.Width, cellRect.Height);
                            // Text is placed only when the cell is larger than twice the padding,
                            // so inflating by the negative padding leaves a usable area.
                            if (textRect.Width > options.CellPadding * 2)
                            {
                                if (textRect.Height > options.CellPadding * 2)
                                {
                                    textRect.Inflate(-options.CellPadding, -options.CellPadding);

                                    // Create the text.
                                    var formattedText = CreateFormattedText(report.GetHeaderText(column), textRect, headerStyle);

                                    // Centring or bottom alignment shifts the text rectangle down
                                    // within the padded area; text taller than the area gives a
                                    // negative shift, moving it up.
                                    double verticalOffset = GetVerticalOffset(formattedText, headerStyle.VerticalContentAlignment, textRect);
                                    textRect.Y += verticalOffset;
                                    // Example: a 30-high cell with padding 4 gives a 22-high text
                                    // area; 10-high text aligned to the bottom shifts it by 12, so
                                    // its bottom would reach 38, and the height is trimmed to 14
                                    // to stop at 30.
                                    if (textRect.Bottom > (cellRect.Bottom))
                                        textRect.Height = (cellRect.Bottom) - textRect.Top;

                                    InsertText(formattedText, headerStyle, textRect);
                                }
                            }

                            // Finish column header creation.
                            x += columnWidth;
                            x += options.ColumnSpacing;
                        }
                    }

                    y += options.HeaderHeight;
                    y += options.HeaderSpacing;
                }
            }

            // Reached when there are no rows and the count was forced to one: the page holds only
            // the header and ends the report without moving the cursor.
            if (rowCount > report.RowData.Count)
            {
                UpdatePageCountValidity();
                pageCount++;
                OnReportCreated();
                return;
            }

            // rowCount can shrink inside this loop, so the cursor later advances only by the rows
            // actually drawn.
            for (int i = rowId; i < rowId + rowCount; i++)
            {
                RowData rowData = report.RowData[i];
                List<Pair<object, string>> cellsValue = rowData.Values;
                Item item = rowData.Item;

                double pageHeight = PageContentSize.Height;

                // A row without an item is a group header for a resource, drawn as one cell
                // spanning the page's column band at HeaderHeight.
                if (item == null)
                {
                    Resource groupResource = rowData.Resource;

                    // A group header that does not fit is deferred to the next page unless it is
                    // the first row here; the first row is always drawn and clipped.
                    if (y + options.HeaderHeight > pageHeight && i != rowId)
                    {
                        rowCount = i - rowId;
                        break;
                    }
                    // Spans the band: each column's width plus one spacing gap between consecutive
                    // columns, with no gap after the last.
                    double totalWidth2 = 0;
                    for (int j = columnId; j < columnId + columnCount; j++)
                    {
                        totalWidth2 += columnWidths[j];
                        if (j != (columnId + columnCount) - 1)
                            totalWidth2 += options.ColumnSpacing;
                    }

                    // Start column creation.
                    Rect cellRect = new Rect(0, y, totalWidth2, options.HeaderHeight);
                    if ((cellRect.Right) > PageContentSize.Width)
                        cellRect.Width = PageContentSize.Width - cellRect.X;

                    if ((cellRect.Bottom) > PageContentSize.Height)
                        cellRect.Height = PageContentSize.Height - cellRect.Y;

                    // Create the cell background and border.
                    ReportStyle groupHeaderStyle = options.GroupHeaderStyle;
                    DrawCellBorder(cellRect, groupHeaderStyle);

                    // Retrieve the text area.
                    Rect textRect = new Rect(cellRect.X, cellRect.Y, cellRect.Width, cellRect.Height);
                    if (textRect.Width > options.CellPadding * 2)
                    {
                        if (textRect.Height > options.CellPadding * 2)
                        {
                            textRect.Inflate(-options.CellPadding, -options.CellPadding);

                            var formattedText = CreateFormattedText(report.GetGroupText(groupResource), textRect, groupHeaderStyle);

                            double verticalOffset = GetVerticalOffset(formattedText, groupHeaderStyle.VerticalContentAlignment, textRect);
                            textRect.Y += verticalOffset;
                            if (textRect.Bottom > (cellRect.Bottom))
                                textRect.Height = (cellRect.Bottom) - textRect.Top;

                            InsertText(formattedText, groupHeaderStyle, textRect);
                        }
                    }
                    // End column creation.

                    y += options.HeaderHeight;
                    // Group rows are followed by RowSpacing, not HeaderSpacing.
                    y += options.RowSpacing;
                }
                else
                {
                    // Calculate style.
                    ReportStyle[] cellStyles = new ReportStyle[columnCount];
                    // Builds one style per column in the band, indexed from zero. Odd row indexes
                    // use the alternative style, and group rows count toward that parity. When
                    // GetContentStyle returns a style for this cell, a new ReportStyle built from
                    // it and the base style is used instead.
                    for (int j = columnId; j < columnId + columnCount; j++)
                    {
                        ReportColumn column = columns[j];
                        object obj = cellsValue[j].First;

                        ReportStyle cellStyle = column.ContentStyle;
                        if (i % 2 == 1)
                            cellStyle = column.AlternativeContentStyle;

                        ReportStyle cellStyle2 = report.GetContentStyle(column, item, obj);

                        if (cellStyle2 != null)
                        {
                            cellStyle = new ReportStyle(cellStyle2, cellStyle);
                        }
                        cellStyles[j - columnId] = cellStyle;
                    }

                    // Calculate row height.
                    double rowHeight = options.RowHeight;

                    // Auto height measures each visible cell's text at its column width minus
                    // padding, with practically unbounded height, then adds the padding back. The
                    // row takes the tallest cell but never less than RowHeight. Example: RowHeight
                    // 20, padding 3 and text 30 high give 36.
                    if (options.FixedRowHeight == false)
                    {
                        for (int j = columnId; j < columnId + columnCount; j++)
                        {
                            if (columns[j].Visible == false)
                                continue;

                            double columnWidth = columnWidths[j];
                            string text = cellsValue[j].Second;
                            columnWidth -= options.CellPadding * 2;

                            ReportStyle style = cellStyles[j - columnId];
                            double cellHeight = CreateFormattedText(text, new Rect(new Size(columnWidth, 100000)), style).Height;
                            cellHeight += 2 * options.CellPadding;
                            rowHeight = System.Math.Max(rowHeight, cellHeight);
                        }
                    }

                    // A row that runs past the bottom is deferred unless it is the first row on
                    // the page; in that case it is shrunk to the remaining height so the page
                    // still makes progress.
                    if (y + rowHeight > pageHeight)
                    {
                        if (i == rowId)
                        {
                            rowHeight = pageHeight - y;
                            rowCount = 1;
                        }
                        else
                        {
                            rowCount = i - rowId;
                            break;
                        }
                    }

                    // Create cell.
                    double x = 0;
                    // Cells are placed left to right. Their sizes come from columnWidths and
                    // rowHeight, and each is clipped to the content area.
                    for (int j = columnId; j < columnId + columnCount; j++)
                    {
                        if (columns[j].Visible == false)
                            continue;

                        double columnWidth = columnWidths[j];
                        string text = cellsValue[j].Second;

                        Rect cellRect = new Rect(x, y, columnWidth, rowHeight);
                        if ((cellRect.Right) > PageContentSize.Width)
                            cellRect.Width = PageContentSize.Width - cellRect.X;

                        if ((cellRect.Bottom) > PageContentSize.Height)
                            cellRect.Height = PageContentSize.Height - cellRect.Y;

                        // Create background and border.
                        ReportStyle cellStyle = cellStyles[j - columnId];
                        DrawCellBorder(cellRect, cellStyle);

                        // Retrieve the text area.
                        Rect textRect = new Rect(cellRect.X, cellRect.Y, cellRect.Width, cellRect.Height);
                        if (textRect.Width > options.CellPadding * 2)
                        {
                            if (textRect.Height > options.CellPadding * 2)
                            {
                                textRect.Inflate(-options.CellPadding, -options.CellPadding);

                                var formattedText = CreateFormattedText(text, textRect, cellStyle);

                                double verticalOffset = GetVerticalOffset(formattedText, cellStyle.VerticalContentAlignment, textRect);
                                textRect.Y += verticalOffset;
                                if (textRect.Bottom > (cellRect.Bottom))
                                    textRect.Height = (cellRect.Bottom) - textRect.Top;

                                InsertText(formattedText, cellStyle, textRect);
                            }
                        }
                        // End column creation.

                        x += columnWidth;
                        x += options.ColumnSpacing;
                    }

                    y += rowHeight;
                    y += options.RowSpacing;
                }
            }

            // Moves right by the drawn column band. Once the band reaches the last column, it
            // moves down by the drawn rows and back to the first column. Example: with five
            // columns and two per page, the same rows are drawn on pages covering columns 0–1, 2–3
            // and 4.
            columnId += columnCount;
            if (columnId >= report.ColumnCount)
            {
                rowId += rowCount;
                columnId = 0;
            }

            // Checked after the cursor moves, so the call that draws the last rows of the last
            // band is the one that marks the count valid.
            UpdatePageCountValidity();

            pageCount++;
            OnReportCreated();
        }

        /// <summary>
        /// Nests five Borders, each drawing one side, so every side can have its own brush and
        /// thickness. The innermost Border carries the background, and only the outermost is sized
        /// and inserted.
        /// </summary>
        private void DrawCellBorder(Rect rect, ReportStyle style)
        {
            // Initialize borders.
            Border left = new Border()
            {
                BorderBrush = style.LeftBorderBrush,
                BorderThickness = new Thickness(style.LeftBorderThickness, 0, 0, 0)
            };

            Border top = new Border()
            {
                BorderBrush = style.TopBorderBrush,
                BorderThickness = new Thickness(0, style.TopBorderThickness, 0, 0)
            };

            Border right = new Border()
            {
                BorderBrush = style.RightBorderBrush,
                BorderThickness = new Thickness(0, 0, style.RightBorderThickness, 0)
            };

            Border bottom = new Border()
            {
                BorderBrush = style.BottomBorderBrush,
                BorderThickness = new Thickness(0, 0, 0, style.BottomBorderThickness)
            };

            Border background = new Border()
            {
                Background = style.Background
            };

            // Add borders.
            left.Child = top;
            top.Child = right;
            right.Child = bottom;
            bottom.Child = background;

            // Draw borders.
            left.Width = rect.Width;
            left.Height = rect.Height;
            InsertElement(left, rect.X, rect.Y);
        }

        /// <summary>
        /// Uses the string from the measured text with the same font settings. Wrapping and
        /// word-ellipsis trimming cut off text that is too long for the fixed width and height.
        /// </summary>
        private void InsertText(FormattedText text, ReportStyle style, Rect rect)
        {
            TextBlock textBlock = new TextBlock()
            {
                Text = text.Text,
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
                    textBlock.TextAlignment = TextAlignment.Left;
                    break;
                case AlignmentX.Right:
                    textBlock.TextAlignment = TextAlignment.Right;
                    break;
                case AlignmentX.Center:
                    textBlock.TextAlignment = TextAlignment.Center;
                    break;
            }

            textBlock.Width = rect.Width;
            textBlock.Height = rect.Height;

            InsertElement(textBlock, rect.X, rect.Y);
        }

        /// <summary>
        /// Serves both to measure text, for row height and vertical offset, and as the text source
        /// for InsertText. Setting MaxTextWidth makes Height reflect wrapping at that width.
        /// </summary>
        private FormattedText CreateFormattedText(string text, Rect rect, ReportStyle style)
        {
            FormattedText formattedText = new FormattedText(
                text,
                CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                new Typeface(new FontFamily(style.FontFamily), style.FontStyle, style.FontWeight, FontStretches.Normal),
                style.FontSize,
                style.Foreground);

            switch (style.HorizontalContentAlignment)
            {
                case AlignmentX.Left:
                    formattedText.TextAlignment = TextAlignment.Left;
                    break;
                case AlignmentX.Center:
                    formattedText.TextAlignment = TextAlignment.Center;
                    break;
                case AlignmentX.Right:
                    formattedText.TextAlignment = TextAlignment.Right;
                    break;
            }

            formattedText.MaxTextWidth = rect.Width;
            formattedText.MaxTextHeight = rect.Height;

            return formattedText;
        }

        /// <summary>
        /// Example: a 22-high area and 10-high text give 6 when centred and 12 at the bottom; text
        /// taller than the area gives a negative value.
        /// </summary>
        private double GetVerticalOffset(FormattedText text, AlignmentY alignment, Rect rect)
        {
            switch (alignment)
            {
                case AlignmentY.Top:
                    return 0;
                case AlignmentY.Center:
                    return (rect.Height / 2) - (text.Height / 2);
                case AlignmentY.Bottom:
                    return rect.Height - text.Height;
            }

            return 0;
        }

        /// <summary>
        /// Marks the page count as valid once all rows have been laid out.
        /// </summary>
        private void UpdatePageCountValidity()
        {
            // Any column count other than zero still needs the row cursor to pass the last row
            // before the count is valid.
            if (rowId >= report.RowData.Count)
                isPageCountValid = true;
            if (report.ColumnCount == 0)
                isPageCountValid = true;
        }

        #endregion
    }
}
