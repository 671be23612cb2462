/*
 * Lays out a report as fixed-size pages of absolutely placed WPF elements for a DocumentPaginator.
 * ReportPageBuilder keeps a cursor (currentRow, currentColumn), and each BuildPage call draws the
 * next page from it. It picks how many columns fit the content width, estimates how many rows fit,
 * draws headers, group bands and cells through the BeginPage/AddElement/EndPage hooks, and then
 * advances the cursor. Columns too wide for one page are split into strips, and all strips of a
 * row band come before the next band. CanvasPageBuilder implements the hooks with a Canvas per
 * page, which ReportPaginator wraps in a DocumentPage.
 */
using A;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using IxvoTran.Scheduling.Reporting;
using System.Windows.Controls;

namespace A
{
    internal abstract class ReportPageBuilder
    {
        private IxvoTran.Scheduling.Reporting.Report report;
        private System.Windows.Size pageSize;
        /// <summary>
        /// Becomes true once the cursor has passed every row or the report has no columns. Only
        /// Reset clears it.
        /// </summary>
        private bool pageCountValid;
        private int pageCount;
        /// <summary>
        /// Holds one width per entry of report.Columns, zero for hidden columns, so it is indexed
        /// by the same position as the rows' Values.
        /// </summary>
        private System.Collections.Generic.List<double> columnWidths;
        /// <summary>
        /// Index into report.RowData of the first row of the current band. It moves forward only
        /// after the last column strip of that band is built.
        /// </summary>
        private int currentRow;
        /// <summary>
        /// Position in report.Columns where the next page's column strip starts.
        /// </summary>
        private int currentColumn;
        /// <summary>
        /// BuildPage calls BeginPage once per page with the content size, then AddElement for each
        /// border and text element with its position inside the content area, and EndPage last.
        /// </summary>
        protected abstract void BeginPage(System.Windows.Size size);
        protected abstract void EndPage();
        protected abstract void AddElement(System.Windows.UIElement element, double left, double top);
        public ReportPageBuilder(IxvoTran.Scheduling.Reporting.Report report)
        {
            this.report = report;
            // Landscape swaps width and height. Assigning through PageSize also runs Reset, so the
            // report's options and columns must already be readable here.
            if (this.report.Options.Landscape) PageSize = new System.Windows.Size(1123.1999999999998, 796.8000000000001);
            else PageSize = new System.Windows.Size(796.8000000000001, 1123.1999999999998);
        }
        /// <summary>
        /// Restarts pagination at the first row and column and recomputes widths for the current
        /// content size.
        /// </summary>
        private void Reset()
        {
            pageCount = 0;
            pageCountValid = false;
            currentRow = 0;
            currentColumn = 0;
            CalculateColumnWidths(PageContentSize.Width, report.Options.ColumnSpacing);
        }
        private void CalculateColumnWidths(double availableWidth, double columnSpacing)
        {
            columnWidths = new System.Collections.Generic.List<double>();
            // In absolute mode widths are used as given, even beyond the page width. The column
            // fitting in BuildPage then moves the rest to later strips.
            if (this.report.Options.AbsoluteColumnWidth)
            {
                foreach (IxvoTran.Scheduling.Reporting.ReportColumn column in this.report.Columns)
                {
                    if (column.Visible) columnWidths.Add(column.Width);
                    else columnWidths.Add(0);
                }
            }
            else
            {
                // Proportional mode shares the content width, less the spacing between
                // report.ColumnCount columns, by each visible column's share of the total declared
                // width. For example, with 700 available, spacing 10, three columns and widths
                // 100, 100 and 200: (700 - 20) × 0.25 gives 170, 170 and 340.
                double totalWidth = 0;
                foreach (IxvoTran.Scheduling.Reporting.ReportColumn column in this.report.Columns)
                {
                    if (column.Visible) totalWidth += column.Width;
                }
                foreach (IxvoTran.Scheduling.Reporting.ReportColumn column in this.report.Columns)
                {
                    if (column.Visible)
                    {
                        double ratio = column.Width / totalWidth;
                        double width = (availableWidth - columnSpacing * (this.report.ColumnCount - 1)) * ratio;
                        columnWidths.Add(width);
                    }
                    else columnWidths.Add(0);
                }
            }
        }
        /// <summary>
        /// The page drawn is fixed by the cursor left by the previous call, so each call yields the
        /// next page in order until a new PageSize resets the cursor.
        /// </summary>
        public void BuildPage(int pageNumber)
        {
            System.Collections.Generic.List<IxvoTran.Scheduling.Reporting.ReportColumn> columns = new System.Collections.Generic.List<IxvoTran.Scheduling.Reporting.ReportColumn>(this.report.Columns);
            IxvoTran.Scheduling.Reporting.ReportOptions options = this.report.Options;
            int columnCount = 0;
            double usedWidth = 0;
            // Counts columns from currentColumn until the next visible one would cross the content
            // width. Hidden columns cost nothing, and spacing follows each fitted column. With
            // width 700, spacing 10 and three 300-wide columns, the running width is 300, then
            // 610, then 920 > 700, which stops at two columns.
            for (int index = this.currentColumn; index < columns.Count; index++)
            {
                IxvoTran.Scheduling.Reporting.ReportColumn column = columns[index];
                double width = columnWidths[index];
                if (!column.Visible) columnCount++;
                else
                {
                    usedWidth += width;
                    if (usedWidth > PageContentSize.Width) break;
                    columnCount++;
                    usedWidth += options.ColumnSpacing;
                }
            }
            // At least one column is taken, so a column wider than the page still gets its own
            // page, clipped at the right edge.
            if (columnCount < 1) columnCount = 1;
            // Here no page is begun or ended and pageCount does not change; only the validity flag
            // is updated.
            if (columnCount > this.report.ColumnCount)
            {
                UpdatePageCountValid();
                return;
            }
            int rowCount = 0;
            double usedHeight = 0;
            // Column headers take space on the first band, and on every page when
            // ShowHeadersOnAllPages is set.
            if (options.ShowHeader)
            {
                if (this.currentRow == 0 || options.ShowHeadersOnAllPages)
                {
                    usedHeight += options.HeaderHeight;
                    usedHeight += options.HeaderSpacing;
                }
            }

            // This estimate uses the fixed RowHeight; group headers and taller wrapped rows lower
            // rowCount later in the drawing loop. For example, with content height 500, header 30
            // plus spacing 10, and rows of 20 plus spacing 5, row k fits while 40 + 25(k - 1) + 20
            // ≤ 500, giving 18 rows.
            for (int index = this.currentRow; index < this.report.RowData.Count; index++)
            {
                usedHeight += options.RowHeight;
                if (usedHeight > PageContentSize.Height) break;
                rowCount++;
                usedHeight += options.RowSpacing;
            }

            // A page always tries at least one row, so a row taller than the page is still placed
            // and squeezed to fit below.
            if (rowCount < 1) rowCount = 1;
            BeginPage(PageContentSize);
            double top = 0;
            if (options.ShowHeader)
            {
                if (this.currentRow == 0 || options.ShowHeadersOnAllPages)
                {
                    double left = 0;
                    // Hidden columns in the strip draw nothing and add nothing to left.
                    for (int index = this.currentColumn; index < this.currentColumn + columnCount; index++)
                    {
                        IxvoTran.Scheduling.Reporting.ReportColumn column = columns[index];
                        double width = columnWidths[index];
                        if (column.Visible)
                        {
                            System.Windows.Rect cellRect = new System.Windows.Rect(left, top, width, options.HeaderHeight);
                            if (cellRect.Right > PageContentSize.Width)
                            {
                                cellRect.Width = PageContentSize.Width - cellRect.X;
                            }

                            IxvoTran.Scheduling.Reporting.ReportStyle style = column.HeaderStyle;
                            DrawCell(cellRect, style);
                            System.Windows.Rect textRect = cellRect;
                            // Text is drawn only when the cell is larger than twice the padding.
                            // Otherwise the cell shows only its border and background.
                            if (textRect.Width > options.CellPadding * 2 && textRect.Height > options.CellPadding * 2)
                            {
                                textRect.Inflate(-options.CellPadding, -options.CellPadding);
                                // The header text comes from report.AJ for the column.
                                System.Windows.Media.FormattedText formattedText = CreateText(this.report.AJ(column), textRect, style);
                                double offset = GetVerticalOffset(formattedText, style.VerticalContentAlignment, textRect);
                                textRect.Y += offset;
                                // After the vertical shift, the text box is trimmed so it never
                                // reaches below its cell.
                                if (textRect.Bottom > cellRect.Bottom) textRect.Height = cellRect.Bottom - textRect.Top;
                                DrawText(formattedText, style, textRect);
                            }

                            left += width;
                            left += options.ColumnSpacing;
                        }
                    }

                    top += options.HeaderHeight;
                    top += options.HeaderSpacing;
                }
            }

            // Reached when the report has no rows, because rowCount was forced to 1 above. A page
            // holding only the headers is emitted and counted.
            if (rowCount > this.report.RowData.Count)
            {
                UpdatePageCountValid();
                pageCount++;
                EndPage();
                return;
            }
            // The loop bound is read on every pass, so lowering rowCount inside the loop ends it.
            // Afterwards rowCount is the number of rows actually placed.
            for (int rowIndex = this.currentRow; rowIndex < this.currentRow + rowCount; rowIndex++)
            {
                A.ReportRow row = this.report.RowData[rowIndex];
                System.Collections.Generic.List<Pair<object, string>> values = row.Values;
                IxvoTran.Scheduling.Item item = row.Item;
                double availableHeight = PageContentSize.Height;

                // A row without an item is a group header for its resource, drawn as one band
                // across the whole strip.
                if (item == null)
                {
                    double groupWidth = 0;
                    IxvoTran.Scheduling.Resource resource = row.Resource;
                    // A group header that does not fit ends the page before it, unless it is the
                    // first row on the page. The rows already drawn stay on this page.
                    if (top + options.HeaderHeight > availableHeight && rowIndex != this.currentRow)
                    {
                        rowCount = rowIndex - this.currentRow;
                        break;
                    }

                    // The band spans every column width in the strip plus the spacing between
                    // them, with none after the last.
                    for (int columnIndex = this.currentColumn; columnIndex < this.currentColumn + columnCount; columnIndex++)
                    {
                        groupWidth += columnWidths[columnIndex];
                        if (columnIndex != this.currentColumn + columnCount - 1) groupWidth += options.ColumnSpacing;
                    }

                    System.Windows.Rect groupRect = new System.Windows.Rect(0, top, groupWidth, options.HeaderHeight);
                    if (groupRect.Right > PageContentSize.Width)
                        groupRect.Width = PageContentSize.Width - groupRect.X;
                    if (groupRect.Bottom > PageContentSize.Height)
                        groupRect.Height = PageContentSize.Height - groupRect.Y;

                    IxvoTran.Scheduling.Reporting.ReportStyle groupStyle = options.GroupHeaderStyle;
                    DrawCell(groupRect, groupStyle);
                    System.Windows.Rect groupTextRect = groupRect;
                    if (groupTextRect.Width > options.CellPadding * 2 && groupTextRect.Height > options.CellPadding * 2)
                    {
                        groupTextRect.Inflate(-options.CellPadding, -options.CellPadding);
                        System.Windows.Media.FormattedText groupText = CreateText(this.report.NJ(resource), groupTextRect, groupStyle);
                        double groupOffset = GetVerticalOffset(groupText, groupStyle.VerticalContentAlignment, groupTextRect);
                        groupTextRect.Y += groupOffset;
                        if (groupTextRect.Bottom > groupRect.Bottom) groupTextRect.Height = groupRect.Bottom - groupTextRect.Top;
                        DrawText(groupText, groupStyle, groupTextRect);
                    }

                    // The band advances by HeaderHeight and is followed by RowSpacing, not
                    // HeaderSpacing.
                    top += options.HeaderHeight;
                    top += options.RowSpacing;
                }
                else
                {
                    // Styles are resolved once per row and reused for measuring and drawing,
                    // indexed by column position minus currentColumn.
                    IxvoTran.Scheduling.Reporting.ReportStyle[] styles = new IxvoTran.Scheduling.Reporting.ReportStyle[columnCount];
                    for (int columnIndex = this.currentColumn; columnIndex < this.currentColumn + columnCount; columnIndex++)
                    {
                        IxvoTran.Scheduling.Reporting.ReportColumn column = columns[columnIndex];
                        object value = values[columnIndex].First;
                        IxvoTran.Scheduling.Reporting.ReportStyle cellStyle = column.ContentStyle;
                        // Odd rowIndex takes the alternative style. The index counts every entry
                        // of RowData, group header rows included.
                        if (rowIndex % 2 == 1) cellStyle = column.AlternativeContentStyle;
                        IxvoTran.Scheduling.Reporting.ReportStyle customStyle = this.report.LJ(column, item, value);
                        // A non-null style from report.LJ is combined with the base style through
                        // the two-argument ReportStyle constructor.
                        if (customStyle != null) cellStyle = new IxvoTran.Scheduling.Reporting.ReportStyle(customStyle, cellStyle);
                        styles[columnIndex - this.currentColumn] = cellStyle;
                    }

                    double rowHeight = options.RowHeight;
                    // Without a fixed height, the row grows to its tallest visible cell. Each text
                    // is measured at the cell width less padding with a very large height, and
                    // then the padding is added back. RowHeight 20, padding 3 and a 30-high text
                    // give 36.
                    if (options.FixedRowHeight == false)
                    {
                        for (int columnIndex = this.currentColumn; columnIndex < this.currentColumn + columnCount; columnIndex++)
                        {
                            if (!columns[columnIndex].Visible)
                                continue;
                            double width = columnWidths[columnIndex];
                            string text = values[columnIndex].Second;
                            width -= options.CellPadding * 2;
                            IxvoTran.Scheduling.Reporting.ReportStyle style = styles[columnIndex - this.currentColumn];
                            double textHeight = CreateText(text, new System.Windows.Rect(new System.Windows.Size(width, 100000)), style).Height;
                            textHeight += 2 * options.CellPadding;
                            rowHeight = System.Math.Max(rowHeight, textHeight);
                        }
                    }

                    // A row that does not fit ends the page before it, unless it is the page's
                    // first row. That first row is cut to the remaining height and rowCount
                    // becomes 1, so the page ends with it and the next page starts at the
                    // following row.
                    if (top + rowHeight > availableHeight)
                    {
                        if (rowIndex == this.currentRow)
                        {
                            rowHeight = availableHeight - top;
                            rowCount = 1;
                        }
                        else
                        {
                            rowCount = rowIndex - this.currentRow;
                            break;
                        }
                    }

                    // cellLeft advances only for visible columns, so hidden columns leave no gap.
                    double cellLeft = 0;
                    for (int columnIndex = this.currentColumn; columnIndex < this.currentColumn + columnCount; columnIndex++)
                    {
                        if (!columns[columnIndex].Visible)
                            continue;
                        double width = columnWidths[columnIndex];
                        string text = values[columnIndex].Second;
                        System.Windows.Rect cellRect = new System.Windows.Rect(cellLeft, top, width, rowHeight);
                        // Cell rects are clipped to the content area on both axes before drawing.
                        if (cellRect.Right > PageContentSize.Width)
                            cellRect.Width = PageContentSize.Width - cellRect.X;
                        if (cellRect.Bottom > PageContentSize.Height)
                            cellRect.Height = PageContentSize.Height - cellRect.Y;

                        IxvoTran.Scheduling.Reporting.ReportStyle style = styles[columnIndex - this.currentColumn];
                        DrawCell(cellRect, style);
                        System.Windows.Rect textRect = cellRect;
                        if (textRect.Width > options.CellPadding * 2 && textRect.Height > options.CellPadding * 2)
                        {
                            textRect.Inflate(-options.CellPadding, -options.CellPadding);
                            System.Windows.Media.FormattedText formattedText = CreateText(text, textRect, style);
                            double offset = GetVerticalOffset(formattedText, style.VerticalContentAlignment, textRect);
                            textRect.Y += offset;
                            if (textRect.Bottom > cellRect.Bottom) textRect.Height = cellRect.Bottom - textRect.Top;
                            DrawText(formattedText, style, textRect);
                        }

                        cellLeft += width;
                        cellLeft += options.ColumnSpacing;
                    }

                    top += rowHeight;
                    top += options.RowSpacing;
                }
            }

            // Moves to the next column strip. Once every column has been shown, rows advance by
            // the placed count and the next page restarts at the first column. With six columns
            // three to a page, pages show columns 0-2 of band one, then columns 3-5 of band one,
            // then columns 0-2 of band two.
            currentColumn += columnCount;
            if (currentColumn >= this.report.ColumnCount)
            {
                currentRow += rowCount;
                currentColumn = 0;
            }

            // The flag is checked after the cursor moves, so it turns true on the call that builds
            // the last page.
            UpdatePageCountValid();
            pageCount++;
            EndPage();
        }
        /// <summary>
        /// Nests four Borders around an innermost Border that holds only the background. Each of
        /// the four draws one side with its own brush and thickness. Only the outer Border is sized
        /// and placed; the inner ones fill it.
        /// </summary>
        private void DrawCell(System.Windows.Rect bounds, IxvoTran.Scheduling.Reporting.ReportStyle style)
        {
            System.Windows.Controls.Border leftBorder = new System.Windows.Controls.Border();
            leftBorder.BorderBrush = style.LeftBorderBrush;
            leftBorder.BorderThickness = new System.Windows.Thickness(style.LeftBorderThickness, 0, 0, 0);
            System.Windows.Controls.Border topBorder = new System.Windows.Controls.Border();
            topBorder.BorderBrush = style.TopBorderBrush;
            topBorder.BorderThickness = new System.Windows.Thickness(0, style.TopBorderThickness, 0, 0);
            System.Windows.Controls.Border rightBorder = new System.Windows.Controls.Border();
            rightBorder.BorderBrush = style.RightBorderBrush;
            rightBorder.BorderThickness = new System.Windows.Thickness(0, 0, style.RightBorderThickness, 0);
            System.Windows.Controls.Border bottomBorder = new System.Windows.Controls.Border();
            bottomBorder.BorderBrush = style.BottomBorderBrush;
            bottomBorder.BorderThickness = new System.Windows.Thickness(0, 0, 0, style.BottomBorderThickness);
            System.Windows.Controls.Border background = new System.Windows.Controls.Border();
            background.Background = style.Background;
            leftBorder.Child = topBorder;
            topBorder.Child = rightBorder;
            rightBorder.Child = bottomBorder;
            bottomBorder.Child = background;
            leftBorder.Width = bounds.Width;
            leftBorder.Height = bounds.Height;
            AddElement(leftBorder, bounds.X, bounds.Y);
        }
        private void DrawText(System.Windows.Media.FormattedText text, IxvoTran.Scheduling.Reporting.ReportStyle style, System.Windows.Rect bounds)
        {
            // Only the string is taken from the FormattedText. A TextBlock does the layout,
            // wrapping and ending overflowing text with a word ellipsis inside bounds.
            System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();
            textBlock.Text = text.Text;
            textBlock.FontFamily = new System.Windows.Media.FontFamily(style.FontFamily);
            textBlock.FontSize = style.FontSize;
            textBlock.FontWeight = style.FontWeight;
            textBlock.FontStyle = style.FontStyle;
            textBlock.Foreground = style.Foreground;
            textBlock.Padding = new System.Windows.Thickness(0);
            textBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
            textBlock.TextTrimming = System.Windows.TextTrimming.WordEllipsis;
            switch (style.HorizontalContentAlignment)
            {
                case System.Windows.Media.AlignmentX.Left:
                    textBlock.TextAlignment = System.Windows.TextAlignment.Left;
                    break;
                case System.Windows.Media.AlignmentX.Right:
                    textBlock.TextAlignment = System.Windows.TextAlignment.Right;
                    break;
                case System.Windows.Media.AlignmentX.Center:
                    textBlock.TextAlignment = System.Windows.TextAlignment.Center;
                    break;
            }

            textBlock.Width = bounds.Width;
            textBlock.Height = bounds.Height;
            AddElement(textBlock, bounds.X, bounds.Y);
        }
        private System.Windows.Media.FormattedText CreateText(string text, System.Windows.Rect bounds, IxvoTran.Scheduling.Reporting.ReportStyle style)
        {
            // Built with the invariant culture and left-to-right flow. MaxTextWidth and
            // MaxTextHeight bound the text so its Height can be read for row measuring and
            // vertical alignment.
            System.Windows.Media.FormattedText formattedText = new System.Windows.Media.FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(style.FontFamily), style.FontStyle, style.FontWeight, System.Windows.FontStretches.Normal), style.FontSize, style.Foreground);
            switch (style.HorizontalContentAlignment)
            {
                case System.Windows.Media.AlignmentX.Left:
                    formattedText.TextAlignment = System.Windows.TextAlignment.Left;
                    break;
                case System.Windows.Media.AlignmentX.Center:
                    formattedText.TextAlignment = System.Windows.TextAlignment.Center;
                    break;
                case System.Windows.Media.AlignmentX.Right:
                    formattedText.TextAlignment = System.Windows.TextAlignment.Right;
                    break;
            }

            formattedText.MaxTextWidth = bounds.Width;
            formattedText.MaxTextHeight = bounds.Height;
            return formattedText;
        }
        /// <summary>
        /// Returns the shift from the top of bounds. Center gives half the leftover height, so
        /// bounds 30 and text 14 give 8; Bottom gives all of it. The result is negative when the
        /// text is taller than bounds.
        /// </summary>
        private double GetVerticalOffset(System.Windows.Media.FormattedText text, System.Windows.Media.AlignmentY alignment, System.Windows.Rect bounds)
        {
            switch (alignment)
            {
                case System.Windows.Media.AlignmentY.Top:
                    return 0;
                case System.Windows.Media.AlignmentY.Center:
                    return bounds.Height / 2 - text.Height / 2;
                case System.Windows.Media.AlignmentY.Bottom:
                    return bounds.Height - text.Height;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Only ever sets the flag, which stays true until Reset.
        /// </summary>
        private void UpdatePageCountValid()
        {
            if (currentRow >= this.report.RowData.Count) pageCountValid = true;
            if (this.report.ColumnCount == 0) pageCountValid = true;
        }
        public bool IsPageCountValid { get { return pageCountValid; } }

        public int PageCount { get { return pageCount; } }
        /// <summary>
        /// Page size less the margins, for example 800×1100 with 40 on each side gives 720×1020.
        /// Every fit test, every clip and the Canvas size use this area.
        /// </summary>
        public System.Windows.Size PageContentSize
        {
            get
            {
                System.Windows.Thickness margins = this.report.Options.PageMargins;
                return new System.Windows.Size(pageSize.Width - margins.Left - margins.Right, pageSize.Height - margins.Top - margins.Bottom);
            }
        }
        public System.Windows.Size PageSize
        {
            get { return pageSize; }
            // Setting the size restarts pagination and recomputes column widths.
            set
            {
                pageSize = value;
                Reset();
            }
        }
    }
    internal class ReportPaginator : System.Windows.Documents.DocumentPaginator
    {
        private IxvoTran.Scheduling.Reporting.Report report;
        private A.ReportPaginator.CanvasPageBuilder builder;
        public ReportPaginator(IxvoTran.Scheduling.Reporting.Report report)
        {
            this.report = report;
            builder = new A.ReportPaginator.CanvasPageBuilder(report);
        }

        /// <summary>
        /// Builds the next page at the builder's cursor, then lays the canvas out offset by the
        /// left and top margins. The full page size serves as both bleed box and content box.
        /// </summary>
        public override System.Windows.Documents.DocumentPage GetPage(int pageNumber)
        {
            builder.BuildPage(pageNumber);
            System.Windows.Controls.Canvas canvas = builder.PageCanvas;
            canvas.Measure(builder.PageContentSize);
            canvas.Arrange(new System.Windows.Rect(this.report.Options.PageMargins.Left, this.report.Options.PageMargins.Top, builder.PageContentSize.Width, builder.PageContentSize.Height));
            return new System.Windows.Documents.DocumentPage(canvas, builder.PageSize, new System.Windows.Rect(builder.PageSize), new System.Windows.Rect(builder.PageSize));
        }
        public override bool IsPageCountValid
        {
            get { return builder.IsPageCountValid; }
        }
        public override int PageCount
        {
            get { return builder.PageCount; }
        }
        public override System.Windows.Size PageSize
        {
            get { return builder.PageSize; }
            set { builder.PageSize = value; }
        }
        public override System.Windows.Documents.IDocumentPaginatorSource Source
        {
            // The report itself is returned as the document source.
            get { return builder.Report; }
        }
        public class CanvasPageBuilder : ReportPageBuilder
        {
            private IxvoTran.Scheduling.Reporting.Report report;
            private System.Windows.Controls.Canvas canvas;
            public CanvasPageBuilder(IxvoTran.Scheduling.Reporting.Report report) : base(report) { this.report = report; }
            /// <summary>
            /// A fresh Canvas is made for each page, so PageCanvas holds the most recently built
            /// page.
            /// </summary>
            protected override void BeginPage(System.Windows.Size size)
            {
                canvas = new System.Windows.Controls.Canvas() { Width = size.Width, Height = size.Height };
            }
            protected override void EndPage() { }
            protected override void AddElement(System.Windows.UIElement element, double left, double top)
            {
                // Children are positioned with Canvas attached properties, relative to the content
                // area.
                int _ = canvas.Children.Add(element);
                System.Windows.Controls.Canvas.SetLeft(element, left);
                System.Windows.Controls.Canvas.SetTop(element, top);
            }
            public System.Windows.Controls.Canvas PageCanvas { get { return canvas; } }
            public IxvoTran.Scheduling.Reporting.Report Report { get { return report; } }
        }
    }
}
