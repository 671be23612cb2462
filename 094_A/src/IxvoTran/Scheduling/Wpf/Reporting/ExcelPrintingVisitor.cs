/*
 * Converts a laid-out WPF report into a single worksheet file by mapping element positions onto a
 * grid of rows and columns. As a printing visitor it receives page open and close hooks and
 * element placement hooks. It keeps a running origin (currentX, currentY) that grows by page
 * margins and stacked page heights, and it records where each page starts as a page break. The
 * GridCells instance collects every placed element, and its RowHeights and ColumnWidths are read
 * as cumulative boundaries. SaveToWorkbook sizes rows and columns from those boundaries, marks
 * page-break rows, and writes each element as a styled text cell, a picture, bordered and filled
 * cells, or a rendered bitmap, with semi-transparent fills composited over what a cell already
 * holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxvoTran.Excel.Wpf;
using IxvoTran.Scheduling.Reporting;
using IxvoTran.Scheduling.Utilities;
using IxvoTran.Scheduling.Wpf.Utilities;
using Border = System.Windows.Controls.Border;
using Color = IxvoTran.Excel.Wpf.Color;
using GradientStop = System.Windows.Media.GradientStop;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Image = System.Windows.Controls.Image;
using Style = IxvoTran.Excel.Wpf.Style;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace IxvoTran.Scheduling.Wpf.Reporting
{
    /// <summary>
    /// Nothing in this class clears the grid or the page-break list, so each instance accumulates a
    /// single layout that the hooks build up, EndLayout closes and SaveToWorkbook reads.
    /// </summary>
    internal class ExcelPrintingVisitor : PrintingVisitor
    {
        #region Private members

        /// <summary>
        /// The report whose page margins are added to the running origin on every page.
        /// </summary>
        private Report report;

        /// <summary>
        /// Running horizontal origin: OpenPage raises it by the left margin and ClosePage lowers it
        /// by the same amount, so it returns to its base between pages.
        /// </summary>
        private double currentX;
        /// <summary>
        /// Running vertical origin in device-independent pixels; it grows by each finished page's
        /// height plus each page's top margin and is never lowered, so pages stack downwards in one
        /// sheet.
        /// </summary>
        private double currentY;

        /// <summary>
        /// Grid that turns placed elements into cumulative row and column boundaries and reports
        /// each element's cell range.
        /// </summary>
        private GridCells cells;
        /// <summary>
        /// Height of the page currently open; it stays zero until the first OpenPage, which is how
        /// that call knows there is no previous page to step over.
        /// </summary>
        private double currentSize;

        /// <summary>
        /// Offsets, in points, at which each page starts; SaveToWorkbook compares them against row
        /// boundaries to place the sheet's page breaks.
        /// </summary>
        private List<double> pageBreaks;

        #endregion Private members

        #region Construction

        public ExcelPrintingVisitor(Report report)
            : base(report)
        {
            this.report = report;

            this.currentX = 0.0;
            this.currentY = 0.0;

            // MinCellSize is also the tolerance IsSameOffset uses when matching page-break offsets
            // to row boundaries.
            cells = new GridCells();
            cells.MinCellSize = 0.5;
            cells.MaxCellSize = 540;

            this.currentSize = 0.0;

            this.pageBreaks = new List<double>();
        }

        #endregion Construction

        #region PrintingVisitor

        /// <summary>
        /// Steps the origin past the previous page, then records the new page's start as a row
        /// boundary and a page break. Example with pages 960 high and a top margin of 96: the first
        /// call records a break at 0 and content starts at 96; the second moves currentY to 1056,
        /// records a break at DipToP(1056) = 792, then content starts at 1152.
        /// </summary>
        protected override void OpenPage(Size pageSize)
        {
            if (this.currentSize != 0)
            {
                this.currentY += this.currentSize;
            }
            // The break list and the grid's new row both receive the value in points, so
            // HasPageBreakAfter can later match them in the same unit.
            double significantPageSize = DipToP(this.currentY);
            this.pageBreaks.Add(significantPageSize);
            // Registering the page start as a row lets a row boundary line up with the page break.
            cells.AddRow(significantPageSize);

            this.currentSize = pageSize.Height;

            // Margins are applied to the origin here rather than to each element, so PlaceElement
            // offsets are relative to the page's printable area.
            this.currentX += this.report.Options.PageMargins.Left;
            this.currentY += this.report.Options.PageMargins.Top;
        }

        /// <summary>
        /// Undoes the left margin added in OpenPage, so the next page adds it to the same base; the
        /// top margin is not undone and stays part of the stacked vertical offset.
        /// </summary>
        protected override void ClosePage()
        {
            this.currentX -= report.Options.PageMargins.Left;
        }

        /// <summary>
        /// Stores positions in sheet-wide coordinates by adding the running page origin to the
        /// element's offset within the page.
        /// </summary>
        protected override void PlaceElement(UIElement element, double offsetX, double offsetY)
        {
            cells.Add(element, this.currentX + offsetX, this.currentY + offsetY);
        }

        #endregion PrintingVisitor

        #region Public methods

        public void BeginLayout()
        {
            cells.BeginLayout();
        }

        public void EndLayout()
        {
            // The first entry is the start of the first page, where no break is wanted, so it is
            // dropped before the sheet is written.
            if (this.pageBreaks.Count > 0)
            {
                this.pageBreaks.RemoveAt(0);
            }
            cells.EndLayout();
        }

        /// <summary>
        /// Reads the grid and the break list, so EndLayout must run first for the leading break to
        /// be removed; the worksheet is then filled and saved to path.
        /// </summary>
        public void SaveToWorkbook(string path)
        {
            Document document = new Document();
            Workbook workbook = document.Workbook;
            Worksheet worksheet = workbook.Worksheets.Add(StringsCCY.I(1));
            worksheet.PageSetup = new PageSetupSettings
            {
                Orientation = PageOrientation.Portrait,
                PaperSize = PaperSize.A4
            };
            // Sheet margins are zero because the report's own margins are already part of the
            // element offsets added in OpenPage.
            worksheet.PageMargins = new PageMargins
            {
                Left = 0.0,
                Top = 0.0,
                Right = 0.0,
                Bottom = 0.0,
                Header = 0.0,
                Footer = 0.0
            };

            // RowHeights holds cumulative boundaries, so each row's height is its difference from
            // the previous boundary; e.g. boundaries 20, 50 and 90 give rows of 20, 30 and 40.
            double lastSize = 0.0;
            for (int i = 0; i < cells.RowHeights.Count; i++)
            {
                Row row = worksheet.Row(i);
                row.Height = this.cells.RowHeights[i] - lastSize;
                // A break goes after the row whose lower boundary matches a recorded page start
                // within the MinCellSize tolerance.
                if (this.HasPageBreakAfter(this.cells.RowHeights[i]))
                {
                    row.PageBreakAfter = true;
                }
                lastSize = this.cells.RowHeights[i];
            }
            lastSize = 0.0;
            // Column widths are derived the same way, from cumulative boundaries.
            for (int i = 0; i < this.cells.ColumnWidths.Count; i++)
            {
                Column column = worksheet.Column(i);
                column.Width = this.cells.ColumnWidths[i] - lastSize;
                lastSize = this.cells.ColumnWidths[i];
            }

            foreach (UIElement element in this.cells.Elements)
            {
                // These are the element's first column and row plus the number of extra cells it
                // spans; the visitors treat the range as start through start plus count,
                // inclusive.
                int column = this.cells.GetElementColumn(element);
                int row = this.cells.GetElementRow(element);
                int horizontalCellCount = this.cells.GetElementHorizontalCellCount(element);
                int verticalCellCount = this.cells.GetElementVerticalCellCount(element);

                // Print the most specific element first; anything else is rasterized.
                if (!this.VisitTextBlock(element, worksheet, column, row, horizontalCellCount, verticalCellCount) &&
                    !this.VisitImage(element, worksheet, column, row, horizontalCellCount, verticalCellCount) &&
                    !this.VisitBorder(element, worksheet, column, row, horizontalCellCount, verticalCellCount))
                {
                    // The rasterizing visitor accepts only FrameworkElement instances, so any
                    // other element type produces no output.
                    this.VisitBorderedContainer(element, worksheet, column, row, horizontalCellCount, verticalCellCount);
                }
            }

            // Assinging 0 for split X and split Y positions removes any unnecessary spliting that can occur.
            worksheet.View.PaneSplitX = 0.0;
            // The option set below governs how the serializer treats merged ranges that intersect,
            // which can happen when element cell ranges overlap.
            worksheet.View.PaneSplitY = 0.0;

            SerializationOptions options = new SerializationOptions
            {
                IntersectingMergeCellsHandling = IntersectingMergeCellsHandling.KeepBoth
            };
            document.Save(path, options);
        }

        #endregion Public methods

        #region Page breaks

        /// <summary>
        /// Linear scan over all recorded breaks; it returns true at the first one that lies within
        /// tolerance of offset.
        /// </summary>
        private bool HasPageBreakAfter(double offset)
        {
            foreach (double pageBreak in this.pageBreaks)
            {
                if (this.IsSameOffset(pageBreak, offset))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Offsets within MinCellSize of each other count as equal: with the 0.5 set in the
        /// constructor, 792.0 and 792.4 match but 792.0 and 792.6 do not.
        /// </summary>
        private bool IsSameOffset(double first, double second)
        {
            return Math.Abs(first - second) <= this.cells.MinCellSize;
        }

        #endregion Page breaks

        #region Visitors

        /// <summary>
        /// Applies a Border's background and edges to every cell of its range, then prints its
        /// child into the same range. Once the element is a Border, the method reports true, even
        /// when the child is null or of a type none of the child visitors handle.
        /// </summary>
        private bool VisitBorder(UIElement cell, Worksheet worksheet, int startColumn, int startRow, int horizontalCellCount, int verticalCellCount)
        {
            if (!(cell is Border))
            {
                return false;
            }

            Border border = cell as Border;
            if (border.BorderBrush != null || border.Background != null)
            {
                // Both bounds are inclusive: a range starting at column 2 with a count of 1 styles
                // columns 2 and 3.
                for (int row = startRow; row <= startRow + verticalCellCount; row++)
                {
                    for (int column = startColumn; column <= startColumn + horizontalCellCount; column++)
                    {
                        Cell excelCell = worksheet.Cell(column, row);

                        // An existing style is modified in place, so a Border drawn over cells
                        // styled earlier keeps their font, alignment and untouched edges.
                        Style cellStyle = excelCell.Style;
                        if (cellStyle == null)
                        {
                            cellStyle = new Style();
                        }

                        if (border.Background != null)
                        {
                            // Gradient geometry is resolved against this single cell's width and
                            // height, so a relative linear gradient gets its angle per cell.
                            Fill fill = BrushToFill(border.Background,
                                new Size(this.cells.GetColumnWidth(column), this.cells.GetRowHeight(row)));
                            // The new fill is composited over the cell's current fill, so
                            // semi-transparent backgrounds blend with earlier ones.
                            cellStyle.Fill = this.OverlayFill(fill, cellStyle.Fill);
                        }

                        if (border.BorderBrush != null)
                        {
                            // Edges are drawn only on the outer cells of the range, so the whole
                            // range reads as one box and inner cells get no edge from this border.
                            bool firstHorizontal = column == startColumn;
                            bool firstVertical = row == startRow;
                            bool lastHorizontal = column == startColumn + horizontalCellCount;
                            bool lastVertical = row == startRow + verticalCellCount;

                            IxvoTran.Excel.Wpf.Border cellBorder = cellStyle.Border;
                            if (cellBorder == null)
                            {
                                cellBorder = new IxvoTran.Excel.Wpf.Border();
                            }
                            // A side with zero thickness leaves any existing edge on that side in
                            // place.
                            if (border.BorderThickness.Left > 0 && firstHorizontal)
                            {
                                cellBorder.Left = new BorderSide
                                {
                                    Color = this.BrushToColor(border.BorderBrush),
                                    LineStyle = this.ConvertToLineStyle(border.BorderThickness.Left)
                                };
                            }
                            if (border.BorderThickness.Top > 0 && firstVertical)
                            {
                                cellBorder.Top = new BorderSide
                                {
                                    Color = this.BrushToColor(border.BorderBrush),
                                    LineStyle = this.ConvertToLineStyle(border.BorderThickness.Top)
                                };
                            }
                            if (border.BorderThickness.Right > 0 && lastHorizontal)
                            {
                                cellBorder.Right = new BorderSide
                                {
                                    Color = this.BrushToColor(border.BorderBrush),
                                    LineStyle = this.ConvertToLineStyle(border.BorderThickness.Right)
                                };
                            }
                            if (border.BorderThickness.Bottom > 0 && lastVertical)
                            {
                                cellBorder.Bottom = new BorderSide
                                {
                                    Color = this.BrushToColor(border.BorderBrush),
                                    LineStyle = this.ConvertToLineStyle(border.BorderThickness.Bottom)
                                };
                            }
                            cellStyle.Border = cellBorder;
                        }

                        excelCell.Style = cellStyle;
                    }
                }
            }

            // Visit the child
            if (this.VisitBorder(border.Child, worksheet, startColumn, startRow, horizontalCellCount, verticalCellCount))
            {
                return true;
            }
            if (this.VisitTextBlock(border.Child, worksheet, startColumn, startRow, horizontalCellCount, verticalCellCount))
            {
                return true;
            }
            // An Image child is tried last, still in the parent's cell range, and its result is
            // ignored.
            this.VisitImage(border.Child, worksheet, startColumn, startRow, horizontalCellCount, verticalCellCount);
            return true;
        }

        /// <summary>
        /// Writes the text into the top-left cell of the range, merges the range when the text is
        /// non-empty, and builds alignment, wrapping and font style from the TextBlock.
        /// </summary>
        private bool VisitTextBlock(UIElement cell, Worksheet worksheet, int startColumn, int startRow, int horizontalCellCount, int verticalCellCount)
        {
            if (!(cell is TextBlock))
            {
                return false;
            }

            TextBlock textBlock = cell as TextBlock;
            // Runs with locally set formatting produce rich text; otherwise the cell gets one
            // plain string.
            StringItem stringItem = this.GetStringItem(textBlock.Inlines);

            Cell excelCell = worksheet.Cell(startColumn, startRow);
            excelCell.Value = stringItem;
            excelCell.Type = CellType.String;

            // An empty TextBlock keeps its single cell, so it does not claim the whole range
            // through a merge.
            if (!string.IsNullOrEmpty(stringItem.ToString()))
            {
                // MergeAcross and MergeDown receive the extra-cell counts, matching the inclusive
                // range used by the other visitors.
                excelCell.MergeAcross = horizontalCellCount;
                excelCell.MergeDown = verticalCellCount;
            }

            Style style = excelCell.Style;
            if (style == null)
            {
                style = new Style();
            }

            // Take the TextAlignment and VerticalAlignment from the TextBlock:
            style.Alignment = new Alignment();
            // An explicit HorizontalAlignment wins, and only Stretch falls back to TextAlignment;
            // Justify in that fallback leaves the horizontal alignment unset.
            switch (textBlock.HorizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Left;
                    break;
                case HorizontalAlignment.Center:
                    style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Center;
                    break;
                case HorizontalAlignment.Right:
                    style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Right;
                    break;
                case HorizontalAlignment.Stretch:
                    {
                        switch (textBlock.TextAlignment)
                        {
                            case TextAlignment.Left:
                                style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Left;
                                break;
                            case TextAlignment.Center:
                                style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Center;
                                break;
                            case TextAlignment.Right:
                                style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Right;
                                break;
                        }
                    }
                    break;
            }
            switch (textBlock.VerticalAlignment)
            {
                case VerticalAlignment.Top:
                    style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Top;
                    break;
                case VerticalAlignment.Center:
                    style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Center;
                    break;
                case VerticalAlignment.Bottom:
                    style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Bottom;
                    break;
                // Stretch has no direct vertical counterpart, so it is written as Top.
                case VerticalAlignment.Stretch:
                    style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Top;
                    break;
            }

            // Only Wrap turns wrapping on; WrapWithOverflow and NoWrap leave it off.
            if (textBlock.TextWrapping == TextWrapping.Wrap)
            {
                style.Alignment.WrapText = true;
            }

            // Take the Font from the TextBlock:
            FontFamily font = null;
            // ReadLocalValue only picks up values set directly on this TextBlock, so inherited or
            // styled fonts are not written and the cell keeps the sheet default for them.
            if (textBlock.ReadLocalValue(TextBlock.FontFamilyProperty) != DependencyProperty.UnsetValue)
            {
                font = textBlock.FontFamily;
            }
            double? fontSize = null;
            if (textBlock.ReadLocalValue(TextBlock.FontSizeProperty) != DependencyProperty.UnsetValue)
            {
                fontSize = textBlock.FontSize;
            }
            FontWeight? fontWeight = null;
            if (textBlock.ReadLocalValue(TextBlock.FontWeightProperty) != DependencyProperty.UnsetValue)
            {
                fontWeight = textBlock.FontWeight;
            }
            System.Windows.FontStyle? fontStyle = null;
            if (textBlock.ReadLocalValue(TextBlock.FontStyleProperty) != DependencyProperty.UnsetValue)
            {
                fontStyle = textBlock.FontStyle;
            }
            Brush foreground = null;
            if (textBlock.ReadLocalValue(TextBlock.ForegroundProperty) != DependencyProperty.UnsetValue)
            {
                foreground = textBlock.Foreground;
            }
            // A Font object is created only when at least one property was set locally; otherwise
            // the cell keeps its default font.
            if (font != null || fontSize != null || fontWeight != null || fontStyle != null || foreground != null)
            {
                style.Font = new IxvoTran.Excel.Wpf.Font();
                if (font != null)
                {
                    style.Font.FontName = font.Source;
                }
                if (fontSize != null)
                {
                    // Converts device-independent pixels to points at 72/96, so 16 becomes 12.
                    style.Font.FontSize = fontSize.Value * 72.0 / 96.0;
                }
                if (fontWeight != null)
                {
                    // SemiBold and ExtraBold also count as bold, but lighter weights and heavier
                    // ones such as Black do not.
                    style.Font.Bold = fontWeight.Value == FontWeights.Bold || fontWeight.Value == FontWeights.SemiBold ||
                                      fontWeight.Value == FontWeights.ExtraBold;
                }
                if (fontStyle != null)
                {
                    // Oblique is not treated as italic.
                    style.Font.Italic = fontStyle.Value == FontStyles.Italic;
                }
                if (foreground != null)
                {
                    style.Font.Color = this.BrushToColor(foreground);
                }
            }

            excelCell.Style = style;

            return true;
        }

        /// <summary>
        /// Anchors the image's source as a picture over the cell range and carries over a rotation
        /// found on the image or an ancestor. For Uniform stretch it also narrows the anchor so the
        /// picture keeps the bitmap's aspect ratio.
        /// </summary>
        private bool VisitImage(UIElement cell, Worksheet worksheet, int startColumn, int startRow, int horizontalCellCount, int verticalCellCount)
        {
            if (!(cell is Image))
            {
                return false;
            }

            Image image = cell as Image;

            Picture picture = worksheet.Drawing().AddPicture();
            picture.Source = image.Source;

            picture.FromColumn = startColumn;
            picture.FromRow = startRow;
            // ToColumn and ToRow are set one past the last spanned cell, which makes them
            // exclusive bounds.
            picture.ToColumn = startColumn + horizontalCellCount + 1;
            picture.ToRow = startRow + verticalCellCount + 1;

            picture.FromColumnOffset = 1;
            picture.FromRowOffset = 1;

            // find the rotation:
            UIElement visit = cell;
            // Walks from the image up through its visual parents and uses the first
            // RotateTransform found, including one on the image itself. Only a RenderTransform
            // that is itself a RotateTransform matches, so a rotation inside a TransformGroup is
            // not found.
            RotateTransform rotateTransform = null;
            do
            {
                rotateTransform = visit.RenderTransform as RotateTransform;
                visit = VisualTreeHelper.GetParent(visit) as UIElement;
            }
            while (rotateTransform == null && visit != null);

            if (rotateTransform != null)
            {
                picture.RotationAngle = rotateTransform.Angle;
            }

            // use the ColumnWidths and RowHeights for Stretching
            double width = (picture.ToColumn == 0 ? 0.0 : this.cells.ColumnWidths[picture.ToColumn - 1]) - (picture.FromColumn == 0 ? 0.0 : this.cells.ColumnWidths[picture.FromColumn - 1]);
            // Width and height are each the exclusive end boundary minus the boundary before the
            // start. E.g. FromColumn 2, ToColumn 4 and boundaries 10, 30, 50, 80 give 80 - 30 =
            // 50, the widths of columns 2 and 3.
            double height = (picture.ToRow == 0 ? 0.0 : this.cells.RowHeights[picture.ToRow - 1]) - (picture.FromRow == 0 ? 0.0 : this.cells.RowHeights[picture.FromRow - 1]);

            // Only Uniform changes the anchor; None, Fill and UniformToFill keep the full cell
            // range.
            switch (image.Stretch)
            {
                case Stretch.Uniform:
                    double bitmapWidth = 0;
                    double bitmapHeight = 0;

                    // Pixel size is known only for a BitmapImage; any other source leaves it at
                    // zero, which skips the resizing below.
                    BitmapImage bitmapImage = image.Source as BitmapImage;
                    if (bitmapImage != null)
                    {
                        bitmapWidth = bitmapImage.PixelWidth;
                        bitmapHeight = bitmapImage.PixelHeight;
                    }

                    // r1 is the bitmap's width-to-height ratio and r2 the area's. E.g. a bitmap
                    // 200 by 100 (r1 = 2) in an area 300 by 100 (r2 = 3) is relatively narrower,
                    // so it takes the full height 100, becomes 200 wide, and 100 of width is left
                    // over.
                    if (bitmapHeight > 0 && height > 0)
                    {
                        // Resize to preserve aspect ratio.
                        double r1 = bitmapWidth / bitmapHeight;
                        double r2 = width / height;
                        double newWidth = 0;
                        double newHeight = 0;
                        double restSpaceToStretch = 0;
                        if (r1 < r2)
                        {
                            newHeight = height;
                            newWidth = newHeight * r1;
                            restSpaceToStretch = width - newWidth;
                        }
                        else
                        {
                            newWidth = width;
                            newHeight = newWidth / r1;
                            restSpaceToStretch = height - newHeight;
                        }

                        // Write new width and height, clipping the image if necessary
                        if (r1 < r2)
                        {
                            // When width is left over, the horizontal alignment decides which side
                            // of the anchor gives it up.
                            switch (image.HorizontalAlignment)
                            {
                                case HorizontalAlignment.Left:
                                    {
                                        // NOTE image.ToColumn is not inclusive
                                        int column = picture.ToColumn - 1; // the last concerned column
                                        // Walks columns backwards from the last spanned one,
                                        // dropping whole columns narrower than the remaining
                                        // excess. E.g. with 100 left over, a last column 40 wide
                                        // and the one before it 80 wide, the 40 column is dropped,
                                        // 60 remains, and the anchor ends inside the 80 column
                                        // with ToColumnOffset 80 - 60 + 1 = 21.
                                        while (this.cells.GetColumnWidth(column) < restSpaceToStretch)
                                        {
                                            restSpaceToStretch -= this.cells.GetColumnWidth(column);
                                            column--;
                                        }
                                        // A remainder of exactly zero means the excess matched
                                        // whole columns, so the end stays on a column boundary.
                                        if (restSpaceToStretch == 0.0)
                                        {
                                            picture.ToColumn = column + 1; // back to not inclusive
                                        }
                                        else
                                        {
                                            picture.ToColumn = column;
                                            picture.ToColumnOffset = this.cells.GetColumnWidth(column) - restSpaceToStretch + 1;
                                        }
                                    }
                                    break;
                                case HorizontalAlignment.Center:
                                case HorizontalAlignment.Stretch:
                                    {
                                        // Center and Stretch split the excess evenly, trimming
                                        // half from the end and half from the start.
                                        double half = restSpaceToStretch / 2.0;

                                        // First to column
                                        restSpaceToStretch = half;
                                        int column = picture.ToColumn - 1;
                                        while (this.cells.GetColumnWidth(column) < restSpaceToStretch)
                                        {
                                            restSpaceToStretch -= this.cells.GetColumnWidth(column);
                                            column--;
                                        }
                                        if (restSpaceToStretch == 0.0)
                                        {
                                            picture.ToColumn = column + 1;
                                        }
                                        else
                                        {
                                            picture.ToColumn = column; // this column is the last included, so toColumn is inclusive
                                            picture.ToColumnOffset = this.cells.GetColumnWidth(column) - restSpaceToStretch + 1;
                                        }

                                        // Then from column
                                        restSpaceToStretch = half;
                                        // The start moves forward over columns narrower than the
                                        // remaining half, and whatever is left becomes the offset
                                        // into the first kept column.
                                        column = picture.FromColumn;
                                        while (this.cells.GetColumnWidth(column) < restSpaceToStretch)
                                        {
                                            restSpaceToStretch -= this.cells.GetColumnWidth(column);
                                            column++;
                                        }
                                        picture.FromColumn = column;
                                        picture.FromColumnOffset = restSpaceToStretch;
                                    }
                                    break;
                                case HorizontalAlignment.Right:
                                    // Then from column
                                    int fromColumn = picture.FromColumn;
                                    // Right alignment gives up all the excess at the start and
                                    // keeps the end of the range.
                                    while (this.cells.GetColumnWidth(fromColumn) < restSpaceToStretch)
                                    {
                                        restSpaceToStretch -= this.cells.GetColumnWidth(fromColumn);
                                        fromColumn++;
                                    }
                                    picture.FromColumn = fromColumn;
                                    picture.FromColumnOffset = restSpaceToStretch;

                                    break;
                            }
                        }
                        else
                        {
                            // When height is left over instead, the vertical alignment picks the
                            // side, mirroring the column cases with rows.
                            switch (image.VerticalAlignment)
                            {
                                case VerticalAlignment.Top:
                                    {
                                        // NOTE image.ToRow is not inclusive
                                        int row = picture.ToRow - 1; // the last concerned row
                                        // Walks rows upward from the last spanned row, dropping
                                        // whole rows narrower than the remaining excess, as in the
                                        // Left column case.
                                        while (this.cells.GetRowHeight(row) < restSpaceToStretch)
                                        {
                                            restSpaceToStretch -= this.cells.GetRowHeight(row);
                                            row--;
                                        }
                                        if (restSpaceToStretch == 0.0)
                                        {
                                            picture.ToRow = row + 1; // back to not inclusive
                                        }
                                        else
                                        {
                                            picture.ToRow = row;
                                            picture.ToRowOffset = this.cells.GetRowHeight(row) - restSpaceToStretch + 1;
                                        }
                                    }
                                    break;
                                case VerticalAlignment.Center:
                                case VerticalAlignment.Stretch:
                                    {
                                        // The excess height is split evenly between the bottom and
                                        // the top of the anchor.
                                        double half = restSpaceToStretch / 2.0;

                                        // First to row
                                        restSpaceToStretch = half;
                                        int row = picture.ToRow - 1;
                                        while (this.cells.GetRowHeight(row) < restSpaceToStretch)
                                        {
                                            restSpaceToStretch -= this.cells.GetRowHeight(row);
                                            row--;
                                        }
                                        if (restSpaceToStretch == 0.0)
                                        {
                                            picture.ToRow = row + 1;
                                        }
                                        else
                                        {
                                            picture.ToRow = row; // this row is the last included, so toRow is inclusive
                                            picture.ToRowOffset = this.cells.GetRowHeight(row) - restSpaceToStretch + 1;
                                        }

                                        // Then from row
                                        restSpaceToStretch = half;
                                        row = picture.FromRow;
                                        while (this.cells.GetRowHeight(row) < restSpaceToStretch)
                                        {
                                            restSpaceToStretch -= this.cells.GetRowHeight(row);
                                            row++;
                                        }
                                        picture.FromRow = row;
                                        picture.FromRowOffset = restSpaceToStretch;
                                    }
                                    break;
                                case VerticalAlignment.Bottom:
                                    // Then from row
                                    int fromRow = picture.FromRow;
                                    // Bottom alignment gives up all the excess at the top and
                                    // keeps the end of the range.
                                    while (this.cells.GetRowHeight(fromRow) < restSpaceToStretch)
                                    {
                                        restSpaceToStretch -= this.cells.GetRowHeight(fromRow);
                                        fromRow++;
                                    }
                                    picture.FromRow = fromRow;
                                    picture.FromRowOffset = restSpaceToStretch;
                                    break;
                            }
                        }
                    }
                    break;
                case Stretch.None:
                    break;
                case Stretch.Fill:
                    break;
                case Stretch.UniformToFill:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Renders any other FrameworkElement to a bitmap and anchors it over the cell range;
        /// anything that is not a FrameworkElement is rejected.
        /// </summary>
        private bool VisitBorderedContainer(UIElement cell, Worksheet worksheet, int startColumn, int startRow, int horizontalCellCount, int verticalCellCount)
        {
            if (!(cell is FrameworkElement))
            {
                return false;
            }

            FrameworkElement container = cell as FrameworkElement;
            // The element is laid out at its explicit size, rounded up, before rendering; an axis
            // without an explicit size (NaN) is measured unconstrained. An element that is not
            // measured or arranged would render as an empty bitmap.
            container.Measure(new Size(double.IsNaN(container.Width) ? double.PositiveInfinity : Math.Ceiling(container.Width),
                double.IsNaN(container.Height) ? double.PositiveInfinity : Math.Ceiling(container.Height)));
            container.Arrange(new Rect(0, 0, container.DesiredSize.Width, container.DesiredSize.Height));

            // Sizes the bitmap in whole pixels at 96 DPI, so one device-independent pixel maps to
            // one bitmap pixel; e.g. an ActualWidth of 100.3 gives 101 pixels.
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)Math.Ceiling(container.ActualWidth), (int)Math.Ceiling(container.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            // Renders cell, which is the same object as container, after the layout pass above.
            bitmap.Render(cell);
            Picture picture = worksheet.Drawing().AddPicture();
            picture.Source = bitmap;

            picture.FromColumn = startColumn;
            picture.FromRow = startRow;
            // Uses the same exclusive anchor bounds as VisitImage, and no aspect-ratio adjustment
            // is made for rendered bitmaps.
            picture.ToColumn = startColumn + horizontalCellCount + 1;
            picture.ToRow = startRow + verticalCellCount + 1;

            picture.FromColumnOffset = 1;
            picture.FromRowOffset = 1;

            return true;
        }

        #endregion Visitors

        #region Utilities

        /// <summary>
        /// There are 96 device-independent pixels and 72 points per inch, so 1056 becomes 792.
        /// </summary>
        private double DipToP(double wpfDip)
        {
            // wpfDip / 96 gives in inches; then in inches * 72 gives in points 
            // return value in points
            return wpfDip / 96 * 72;
        }

        /// <summary>
        /// Returns null for brushes of other types and for gradient brushes without stops, leaving
        /// the caller's color property null.
        /// </summary>
        private Color BrushToColor(Brush brush)
        {
            // Gradient brushes use their first gradient color
            SolidColorBrush solidColorBrush = brush as SolidColorBrush;
            if (solidColorBrush != null)
            {
                return new Color { Rgb = this.ColorToUInt(solidColorBrush.Color) };
            }

            LinearGradientBrush linearGradientBrush = brush as LinearGradientBrush;
            if (linearGradientBrush != null)
            {
                if (linearGradientBrush.GradientStops.Count > 0)
                {
                    return new Color { Rgb = this.ColorToUInt(linearGradientBrush.GradientStops[0].Color) };
                }
            }

            RadialGradientBrush radialGradientBrush = brush as RadialGradientBrush;
            if (radialGradientBrush != null)
            {
                if (radialGradientBrush.GradientStops.Count > 0)
                {
                    return new Color { Rgb = this.ColorToUInt(radialGradientBrush.GradientStops[0].Color) };
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a solid pattern for a solid brush, a path gradient for a radial brush, or a
        /// linear gradient with an angle for a linear brush. Any other brush, or a gradient with no
        /// stops, yields a Fill with nothing set.
        /// </summary>
        private Fill BrushToFill(Brush brush, Size size)
        {
            Fill fill = new Fill();

            SolidColorBrush solidColorBrush = brush as SolidColorBrush;
            if (solidColorBrush != null)
            {
                fill.PatternFill = new Pattern
                {
                    ForegroundColor = new Color
                    {
                        Rgb = this.ColorToUInt(solidColorBrush.Color)
                    },
                    PatternType = PatternType.Solid
                };
            }

            RadialGradientBrush radialGradientBrush = brush as RadialGradientBrush;
            if (radialGradientBrush != null)
            {
                if (radialGradientBrush.GradientStops.Count > 0)
                {
                    Gradient gradientFill = new Gradient()
                    {
                        GradientType = GradientType.Path
                    };

                    // Stop offsets are copied unchanged as positions; the radial brush's center
                    // and radius are not carried over.
                    foreach (GradientStop gradientStop in radialGradientBrush.GradientStops)
                    {
                        gradientFill.Stops.Add(new IxvoTran.Excel.Wpf.GradientStop
                        {
                            Color = new Color { Rgb = this.ColorToUInt(gradientStop.Color) },
                            Position = gradientStop.Offset
                        });
                    }
                    fill.GradientFill = gradientFill;
                }
            }

            LinearGradientBrush linearGradientBrush = brush as LinearGradientBrush;
            if (linearGradientBrush != null)
            {
                if (linearGradientBrush.GradientStops.Count > 0)
                {
                    Point start, end;
                    // Relative points are scaled to the cell size so the angle matches the cell's
                    // shape; e.g. StartPoint (0,0) and EndPoint (1,1) in a 40 by 20 cell become
                    // (0,0) and (40,20). Absolute points are used as given.
                    if (linearGradientBrush.MappingMode == BrushMappingMode.RelativeToBoundingBox)
                    {
                        start = new Point(linearGradientBrush.StartPoint.X * size.Width, linearGradientBrush.StartPoint.Y * size.Height);
                        end = new Point(linearGradientBrush.EndPoint.X * size.Width, linearGradientBrush.EndPoint.Y * size.Height);
                    }
                    else
                    {
                        start = linearGradientBrush.StartPoint;
                        end = linearGradientBrush.EndPoint;
                    }

                    Gradient gradientFill = new Gradient()
                    {
                        GradientType = GradientType.Linear,
                        GradientAngle = this.GetAngle(start, end),
                    };

                    foreach (GradientStop gradientStop in linearGradientBrush.GradientStops)
                    {
                        gradientFill.Stops.Add(new IxvoTran.Excel.Wpf.GradientStop
                        {
                            Color = new Color { Rgb = this.ColorToUInt(gradientStop.Color) },
                            Position = gradientStop.Offset
                        });
                    }
                    fill.GradientFill = gradientFill;
                }
            }

            return fill;
        }

        /// <summary>
        /// Returns the angle in degrees from p1 to p2, measured clockwise with y pointing down.
        /// E.g. (0,0) to (40,20) gives atan(-0.5), about -26.57, negated to 26.57; straight down
        /// gives 90 and straight left gives -180.
        /// </summary>
        private double GetAngle(Point p1, Point p2)
        {
            // Equal points return 0 rather than dividing zero by zero.
            if (p1 == p2)
            {
                return 0.0;
            }
            double dX = p2.X - p1.X;
            double dY = p2.Y - p1.Y;
            // A zero dX divides to an infinity, and Math.Atan returns plus or minus 90 degrees for
            // it, so vertical gradients still get an angle.
            double result = Math.Atan(-dY / dX) * 180 / Math.PI;
            if (dX < 0)
            {
                result += 180;
            }
            return -result;
        }

        /// <summary>
        /// Maps a border thickness to a line style by range: under 1 is Hairline, 1 up to 2 is
        /// DotDot, 2 up to 3 is Dash, and 3 or more is Solid. E.g. 1.5 gives DotDot; callers only
        /// pass thicknesses above zero.
        /// </summary>
        private LineStyle ConvertToLineStyle(double width)
        {
            if (width >= 0.0 && width < 1.0)
            {
                return LineStyle.Hairline;
            }
            else if (width >= 1.0 && width < 2.0)
            {
                return LineStyle.DotDot;
            }
            else if (width >= 2.0 && width < 3.0)
            {
                return LineStyle.Dash;
            }

            // 3.0 and larger
            return LineStyle.Solid;
        }

        /// <summary>
        /// Alpha needs no mask because shifting a uint right by 24 leaves only the top byte; the
        /// other three channels are masked by their byte cast.
        /// </summary>
        private static uint Alpha(uint argb)
        {
            return argb >> 24;
        }

        private static uint Red(uint argb)
        {
            return (byte)(argb >> 16);
        }

        private static uint Green(uint argb)
        {
            return (byte)(argb >> 8);
        }

        private static uint Blue(uint argb)
        {
            return (byte)(argb);
        }

        // The color that have to be overlayed. Draw over destinationBg
        private Color OverlayColor(Color sourceFg, Color destinationBg)
        {
            // Composites sourceFg over destinationBg with a source-over alpha blend in integer
            // arithmetic and produces an opaque color.
            if (sourceFg == null || destinationBg == null)
            {
                return null;
            }

            if (sourceFg.Rgb == null || destinationBg.Rgb == null)
            {
                return sourceFg;
            }

            // An opaque source hides the background completely, so it is returned as is.
            if (Alpha(sourceFg.Rgb.Value) == 0xFF)
            {
                return sourceFg;
            }

            uint a = 255;
            // Each term is truncated, so a channel never exceeds 255. E.g. half-transparent red
            // 0x80FF0000 over white gives red 255*128/255 + 255*127/255 = 128 + 127 = 255 and
            // green and blue 0 + 127 = 127, so the result is 0xFFFF7F7F.
            uint r = ((Red(sourceFg.Rgb.Value) * Alpha(sourceFg.Rgb.Value)) / 255)
                    + (Red(destinationBg.Rgb.Value) * (255 - Alpha(sourceFg.Rgb.Value)) / 255);
            uint g = ((Green(sourceFg.Rgb.Value) * Alpha(sourceFg.Rgb.Value)) / 255)
                    + (Green(destinationBg.Rgb.Value) * (255 - Alpha(sourceFg.Rgb.Value)) / 255);
            uint b = ((Blue(sourceFg.Rgb.Value) * Alpha(sourceFg.Rgb.Value)) / 255)
                    + (Blue(destinationBg.Rgb.Value) * (255 - Alpha(sourceFg.Rgb.Value)) / 255);

            return new Color { Rgb = (a << 24) | (r << 16) | (g << 8) | (b << 0) };
        }

        // The fill that have to be overlayed. Draw over destinationBg
        private Fill OverlayFill(Fill sourceFg, Fill destinationBg)
        {
            // A missing background is treated as opaque white, so a semi-transparent fill on an
            // unstyled cell blends against white.
            if (destinationBg == null)
            {
                destinationBg = new Fill()
                {
                    PatternFill = new Pattern()
                    {
                        ForegroundColor = new Color { Rgb = this.ColorToUInt(Colors.White) },
                        PatternType = PatternType.Solid
                    }
                };
            }

            if (sourceFg == null)
            {
                return destinationBg;
            }

            Pattern newPattern = null;
            Gradient newGradient = null;

            // The result is chosen by kind. Gradient over gradient keeps the source gradient, and
            // gradient over a pattern blends each source stop with the pattern color. A pattern
            // over a gradient blends its color into each destination stop, and pattern over
            // pattern becomes one blended solid color.
            if (sourceFg.GradientFill != null)
            {
                if (destinationBg.GradientFill != null)
                {
                    newGradient = sourceFg.GradientFill;
                }
                else if (destinationBg.PatternFill != null)
                {
                    newGradient = this.OverlayFill(sourceFg.GradientFill, destinationBg.PatternFill);
                }
                else
                {
                    newGradient = sourceFg.GradientFill;
                }
            }
            else if (sourceFg.PatternFill != null)
            {
                if (destinationBg.GradientFill != null)
                {
                    newGradient = this.OverlayFill(sourceFg.PatternFill, destinationBg.GradientFill);
                }
                else if (destinationBg.PatternFill != null)
                {
                    newPattern = new Pattern()
                    {
                        ForegroundColor = this.OverlayColor(sourceFg.PatternFill.ForegroundColor, destinationBg.PatternFill.ForegroundColor),
                        PatternType = PatternType.Solid
                    };
                }
                else
                {
                    // A destination with neither part set leaves the source pattern unchanged.
                    newPattern = sourceFg.PatternFill;
                }
            }

            // A source with neither part set falls through to a Fill with both parts null.
            return new Fill()
            {
                PatternFill = newPattern,
                GradientFill = newGradient
            };
        }

        /// <summary>
        /// The result keeps the destination gradient's type, angle and stop positions, and
        /// composites the pattern color over each stop color.
        /// </summary>
        private Gradient OverlayFill(Pattern sourceFg, Gradient destinationBg)
        {
            Gradient newGradient = new Gradient
            {
                GradientType = destinationBg.GradientType,
                GradientAngle = destinationBg.GradientAngle
            };

            foreach (IxvoTran.Excel.Wpf.GradientStop stop in destinationBg.Stops)
            {
                newGradient.Stops.Add(new IxvoTran.Excel.Wpf.GradientStop
                {
                    Position = stop.Position,
                    Color = this.OverlayColor(sourceFg.ForegroundColor, stop.Color)
                });
            }

            return newGradient;
        }

        /// <summary>
        /// The result keeps the source gradient's type, angle and stop positions, and composites
        /// each stop color over the pattern's color.
        /// </summary>
        private Gradient OverlayFill(Gradient sourceFg, Pattern destinationBg)
        {
            Gradient newGradient = new Gradient
            {
                GradientType = sourceFg.GradientType,
                GradientAngle = sourceFg.GradientAngle
            };

            foreach (IxvoTran.Excel.Wpf.GradientStop stop in sourceFg.Stops)
            {
                newGradient.Stops.Add(new IxvoTran.Excel.Wpf.GradientStop
                {
                    Position = stop.Position,
                    Color = this.OverlayColor(stop.Color, destinationBg.ForegroundColor)
                });
            }

            return newGradient;
        }

        /// <summary>
        /// Packs A, R, G and B into one 32-bit ARGB value; e.g. opaque white becomes 0xFFFFFFFF.
        /// Shifting an alpha of 128 or more gives a negative int, and the cast back to uint keeps
        /// the same bits.
        /// </summary>
        private uint ColorToUInt(System.Windows.Media.Color color)
        {
            return (uint)((color.A << 24) | (color.R << 16) | (color.G << 8) | (color.B << 0));
        }

        private StringItem GetStringItem(InlineCollection inlines)
        {
            // Rich text is built only when some run carries local formatting; a plain TextBlock
            // becomes one unformatted string.
            if (this.ContainsStyle(inlines))
            {
                StringItem testStringItem = new StringItem();
                this.RecreateRuns(inlines, testStringItem);
                return testStringItem;
            }

            // if no style is provisioned, the value should be the collected string
            return new StringItem(RecreateString(inlines));
        }

        /// <summary>
        /// Searches depth-first through nested spans for any run with a locally set font family,
        /// size, style, weight, foreground or decorations. Formatting set only on a Span itself is
        /// not examined, and neither are inline types other than runs, spans and line breaks.
        /// </summary>
        private bool ContainsStyle(InlineCollection inlines)
        {
            foreach (Inline inline in inlines)
            {
                if (inline is System.Windows.Documents.LineBreak)
                {
                    // Do nothing
                    continue;
                }
                Run run = inline as Run;
                if (run != null)
                {
                    bool hasFontFamily = run.ReadLocalValue(Run.FontFamilyProperty) != DependencyProperty.UnsetValue;
                    bool hasFontSize = run.ReadLocalValue(Run.FontSizeProperty) != DependencyProperty.UnsetValue;
                    bool hasFontStyle = run.ReadLocalValue(Run.FontStyleProperty) != DependencyProperty.UnsetValue;
                    bool hasFontWeight = run.ReadLocalValue(Run.FontWeightProperty) != DependencyProperty.UnsetValue;
                    bool hasForeground = run.ReadLocalValue(Run.ForegroundProperty) != DependencyProperty.UnsetValue;
                    bool hasTextDecorations = run.ReadLocalValue(Run.TextDecorationsProperty) != DependencyProperty.UnsetValue;
                    if (hasFontFamily || hasFontSize || hasFontStyle || hasFontWeight || hasForeground || hasTextDecorations)
                    {
                        return true;
                    }
                    continue;
                }

                Span span = inline as Span;
                if (span != null)
                {
                    if (this.ContainsStyle(span.Inlines))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Flattens runs from nested spans, in document order, into one list of rich text runs on
        /// stringItem. A LineBreak becomes a run holding the same separator string that
        /// RecreateString appends.
        /// </summary>
        private void RecreateRuns(InlineCollection inlines, StringItem stringItem)
        {
            foreach (Inline inline in inlines)
            {
                if (inline is System.Windows.Documents.LineBreak)
                {
                    stringItem.Items.Add(new RichTextRun
                    {
                        Value = StringsCCY.I(14)
                    });
                    continue;
                }

                Run run = inline as Run;
                if (run != null)
                {
                    // Each run takes its effective font, size and color, including values
                    // inherited from the TextBlock, unlike VisitTextBlock, which reads local
                    // values only.
                    RichTextRun richTextRun = new RichTextRun
                    {
                        Value = run.Text,
                        RunProperties = new IxvoTran.Excel.Wpf.RunProperties()
                    };
                    richTextRun.RunProperties.Font = run.FontFamily.Source;
                    // Converts device-independent pixels to points, so 12 becomes 9.
                    richTextRun.RunProperties.FontSize = run.FontSize * 72.0 / 96.0;

                    richTextRun.RunProperties.Color = this.BrushToColor(run.Foreground);
                    if (run.FontStyle == FontStyles.Italic)
                    {
                        richTextRun.RunProperties.Italic = true;
                    }
                    // Only exactly Bold sets bold here, whereas the cell-level font in
                    // VisitTextBlock also counts SemiBold and ExtraBold.
                    if (run.FontWeight == FontWeights.Bold)
                    {
                        richTextRun.RunProperties.Bold = true;
                    }
                    // Underline is set only when the decorations compare equal to
                    // TextDecorations.Underline; other decorations are not carried over.
                    if (run.TextDecorations == TextDecorations.Underline)
                    {
                        richTextRun.RunProperties.Underline = true;
                    }

                    stringItem.Items.Add(richTextRun);
                    continue;
                }

                Span span = inline as Span;
                if (span != null)
                {
                    this.RecreateRuns(span.Inlines, stringItem);
                }
            }
        }

        /// <summary>
        /// Concatenates run texts through nested spans; line breaks add the separator string, and
        /// other inline types add nothing.
        /// </summary>
        private string RecreateString(InlineCollection inlines)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Inline inline in inlines)
            {
                if (inline is System.Windows.Documents.LineBreak)
                {
                    sb.Append(StringsCCY.I(14));
                    continue;
                }

                Run run = inline as Run;
                if (run != null)
                {
                    sb.Append(run.Text);
                    continue;
                }

                Span span = inline as Span;
                if (span != null)
                {
                    sb.Append(this.RecreateString(span.Inlines));
                }
            }
            return sb.ToString();
        }

        #endregion Utilities
    }
}
