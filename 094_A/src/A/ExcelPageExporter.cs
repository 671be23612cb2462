/*
 * Builds an Excel worksheet from report pages and saves it to a file. The BeginPage, AddElement
 * and EndPage overrides place every element into one shared grid. Each element is shifted by a
 * running page origin, and each page top is recorded in points. SaveToExcel reads the grid's row
 * and column boundaries as running totals and turns them into row heights and column widths. It
 * marks page breaks, then exports each element as rich text, a picture, cell borders and fills, or
 * a rendered bitmap. Brushes become Excel colors and fills, and see-through fills are blended over
 * whatever fill a cell already holds.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using IxvoTran.Excel.Wpf;
    using IxvoTran.Scheduling.Reporting;
    using Color = IxvoTran.Excel.Wpf.Color;
    using GradientStop = IxvoTran.Excel.Wpf.GradientStop;
    using HorizontalAlignment = System.Windows.HorizontalAlignment;
    using Image = System.Windows.Controls.Image;
    using Style = IxvoTran.Excel.Wpf.Style;
    using VerticalAlignment = System.Windows.VerticalAlignment;

    internal class ExcelPageExporter : ReportPageBuilder
    {
        /// <summary>
        /// Kept so that BeginPage and EndPage can read Options.PageMargins for each page.
        /// </summary>
        private Report report;

        /// <summary>
        /// Running horizontal origin added to every element's x. BeginPage adds the left margin and
        /// EndPage takes it away again, so it goes back to zero between pages.
        /// </summary>
        private double offsetX;

        /// <summary>
        /// Running vertical origin added to every element's y. It grows by each earlier page's
        /// height plus each page's top margin, and it is never reset.
        /// </summary>
        private double offsetY;

        private UCJ grid;

        /// <summary>
        /// Height of the most recently begun page. It is zero before the first BeginPage, which is
        /// how BeginPage knows it is on the first page.
        /// </summary>
        private double lastPageHeight;

        /// <summary>
        /// Page tops in points, one per BeginPage call, in page order. SaveToExcel matches row
        /// boundaries against these to place page breaks.
        /// </summary>
        private List<double> pageBreaks;

        /// <summary>
        /// Starts with both origins at zero and no page breaks. The grid's MinCellSize of 0.5 also
        /// serves as the tolerance in AreClose.
        /// </summary>
        public ExcelPageExporter(Report report) : base(report)
        {
            this.report = report;
            offsetX = 0;
            offsetY = 0;
            grid = new UCJ();
            grid.MinCellSize = 0.5;
            grid.MaxCellSize = 540;
            lastPageHeight = 0;
            pageBreaks = new List<double>();
        }

        protected override void BeginPage(Size pageSize)
        {
            // On the first page there is no earlier page to skip past. On later pages the origin
            // moves down by the previous page's full height before the new top is recorded.
            if (lastPageHeight != 0)
            {
                offsetY += lastPageHeight;
            }

            // The top is recorded before the margin is added, so the page break sits at the page
            // edge rather than at the start of the content. ToPoints turns 96-per-inch units into
            // points, so 1056 becomes 792.
            double pageTop = ToPoints(offsetY);
            pageBreaks.Add(pageTop);
            grid.BJ(pageTop);
            lastPageHeight = pageSize.Height;
            offsetX += report.Options.PageMargins.Left;
            offsetY += report.Options.PageMargins.Top;
        }

        protected override void EndPage()
        {
            // Undoes the left margin added in BeginPage so that offsetX does not keep growing from
            // page to page. The top margin stays in offsetY.
            offsetX -= report.Options.PageMargins.Left;
        }

        protected override void AddElement(UIElement element, double x, double y)
        {
            // Element coordinates are relative to the page. Adding the running origin puts them
            // into the single coordinate space shared by all pages.
            grid.U(element, offsetX + x, offsetY + y);
        }

        public void ClearGrid()
        {
            // Only the grid is touched here. The recorded page breaks and the running offsets stay
            // as they are.
            grid.IJ();
        }

        public void RemoveFirstPageBreak()
        {
            // The first entry is the top of the first page. Once it is removed, IsPageBreak no
            // longer flags the row boundary that meets that position. An empty list is left alone.
            if (pageBreaks.Count > 0)
            {
                pageBreaks.RemoveAt(0);
            }

            grid.JJ();
        }

        /// <summary>
        /// Returns true when any recorded page top lies within AreClose tolerance of the given row
        /// boundary. It is a linear scan over all page breaks for each row.
        /// </summary>
        private bool IsPageBreak(double position)
        {
            foreach (double pageBreak in pageBreaks)
            {
                if (AreClose(pageBreak, position))
                {
                    return true;
                }
            }

            return false;
        }

        private bool AreClose(double first, double second)
        {
            // The tolerance is inclusive and equals grid.MinCellSize, 0.5 as set in the
            // constructor. For example, 792.4 and 792 count as close, but 792.6 and 792 do not.
            return Math.Abs(first - second) <= grid.MinCellSize;
        }

        public void SaveToExcel(string fileName)
        {
            Document document = new Document();
            // The one worksheet receives the content of every page, and its name comes from
            // CCJ.J(1).
            Worksheet sheet = document.Workbook.Worksheets.Add(CCJ.J(1));
            sheet.PageSetup = new PageSetupSettings
            {
                Orientation = PageOrientation.Portrait,
                PaperSize = PaperSize.Letter
            };
            // All sheet margins are zero because the report's own margins are already built into
            // the element positions through offsetX and offsetY.
            sheet.PageMargins = new PageMargins
            {
                Left = 0,
                Top = 0,
                Right = 0,
                Bottom = 0,
                Header = 0,
                Footer = 0
            };
            // grid.RowHeights is read as running bottom edges, so each row's height is its entry
            // minus the one before it. For example, entries 10, 25 and 40 give heights 10, 15 and
            // 15.
            double previous = 0;
            for (int rowIndex = 0; rowIndex < grid.RowHeights.Count; rowIndex++)
            {
                Row row = sheet.Row(rowIndex);
                row.Height = grid.RowHeights[rowIndex] - previous;
                // A page break goes after the row whose bottom edge meets a recorded page top. The
                // next row then starts the new page.
                if (IsPageBreak(grid.RowHeights[rowIndex]))
                {
                    row.PageBreakAfter = true;
                }

                previous = grid.RowHeights[rowIndex];
            }

            previous = 0;
            // Column widths are derived from grid.ColumnWidths the same way as row heights, each
            // entry minus the one before it.
            for (int columnIndex = 0; columnIndex < grid.ColumnWidths.Count; columnIndex++)
            {
                sheet.Column(columnIndex).Width = grid.ColumnWidths[columnIndex] - previous;
                previous = grid.ColumnWidths[columnIndex];
            }

            // Rows and columns must be sized before this loop, because ExportImage reads the same
            // running totals to fit pictures. The span values count extra cells beyond the first,
            // so a span of zero means a single cell.
            foreach (UIElement element in grid.Elements)
            {
                int column = grid.DJ(element);
                int rowIndex = grid.VJ(element);
                int columnSpan = grid.MJ(element);
                int rowSpan = grid.WJ(element);
                // The handlers are tried in turn: text, then image, then border. Any other element
                // is rendered to a bitmap by ExportVisual. Each handler returns false only when
                // the element is not its type.
                if (ExportText(element, sheet, column, rowIndex, columnSpan, rowSpan))
                {
                    continue;
                }

                if (ExportImage(element, sheet, column, rowIndex, columnSpan, rowSpan))
                {
                    continue;
                }

                if (ExportBorder(element, sheet, column, rowIndex, columnSpan, rowSpan))
                {
                    continue;
                }

                ExportVisual(element, sheet, column, rowIndex, columnSpan, rowSpan);
            }

            // Merged ranges from text cells may overlap. This option tells the library not to
            // clear merges that intersect when it writes the file.
            SerializationOptions options = new SerializationOptions
            {
                IntersectingMergeCellsHandling = IntersectingMergeCellsHandling.DoNotClear
            };
            document.Save(fileName, options);
        }

        /// <summary>
        /// Paints the element's background and outline onto every cell it covers, then exports its
        /// Child. Once the element is a Border this always returns true, even when the child is of
        /// none of the handled types. In that case ExportVisual is not used for it.
        /// </summary>
        private bool ExportBorder(UIElement element, Worksheet sheet, int column, int row, int columnSpan, int rowSpan)
        {
            if (!(element is System.Windows.Controls.Border border))
            {
                return false;
            }

            if (border.BorderBrush != null || border.Background != null)
            {
                // Both loops are inclusive, covering rowSpan + 1 rows and columnSpan + 1 columns,
                // to match the merge and picture extents used elsewhere.
                for (int y = row; y <= row + rowSpan; y++)
                {
                    for (int x = column; x <= column + columnSpan; x++)
                    {
                        Cell cell = sheet.Cell(x, y);
                        Style style = cell.Style;
                        // The cell's current style is reused when it has one. Text or fills
                        // written earlier by other elements therefore stay, and the new fill is
                        // layered over them.
                        if (style == null)
                        {
                            style = new Style();
                        }

                        if (border.Background != null)
                        {
                            // The cell's own size is passed so that a relative linear gradient
                            // gets its angle from the real cell shape. Combine blends the new fill
                            // over any existing fill, or over white when there is none.
                            Fill fill = ToExcelFill(border.Background, new Size(grid.XJ(x), grid.KJ(y)));
                            style.Fill = Combine(fill, style.Fill);
                        }

                        if (border.BorderBrush != null)
                        {
                            // Only cells on the outer edge of the covered block get sides. Inner
                            // cells keep whatever border they already had, so the block shows as
                            // one rectangle.
                            bool isLeft = x == column;
                            bool isTop = y == row;
                            bool isRight = x == (column + columnSpan);
                            bool isBottom = y == (row + rowSpan);
                            IxvoTran.Excel.Wpf.Border cellBorder = style.Border;
                            if (cellBorder == null)
                            {
                                cellBorder = new IxvoTran.Excel.Wpf.Border();
                            }

                            // Each side is drawn only when its thickness is positive and the cell
                            // lies on that edge. The uniform brush color and a line style chosen
                            // by thickness band are used. The non-short-circuit & gives the same
                            // result as && for these bool values.
                            if (border.BorderThickness.Left > 0 & isLeft)
                            {
                                cellBorder.Left = new IxvoTran.Excel.Wpf.BorderSide
                                {
                                    Color = ToExcelColor(border.BorderBrush),
                                    LineStyle = ToLineStyle(border.BorderThickness.Left)
                                };
                            }

                            if (border.BorderThickness.Top > 0 & isTop)
                            {
                                cellBorder.Top = new IxvoTran.Excel.Wpf.BorderSide
                                {
                                    Color = ToExcelColor(border.BorderBrush),
                                    LineStyle = ToLineStyle(border.BorderThickness.Top)
                                };
                            }

                            if (border.BorderThickness.Right > 0 & isRight)
                            {
                                cellBorder.Right = new IxvoTran.Excel.Wpf.BorderSide
                                {
                                    Color = ToExcelColor(border.BorderBrush),
                                    LineStyle = ToLineStyle(border.BorderThickness.Right)
                                };
                            }

                            if (border.BorderThickness.Bottom > 0 & isBottom)
                            {
                                cellBorder.Bottom = new IxvoTran.Excel.Wpf.BorderSide
                                {
                                    Color = ToExcelColor(border.BorderBrush),
                                    LineStyle = ToLineStyle(border.BorderThickness.Bottom)
                                };
                            }

                            style.Border = cellBorder;
                        }

                        cell.Style = style;
                    }
                }
            }

            // The child gets the same cells as the border. A null child fails every type check, so
            // all three calls return false.
            if (ExportBorder(border.Child, sheet, column, row, columnSpan, rowSpan))
            {
                return true;
            }

            if (ExportText(border.Child, sheet, column, row, columnSpan, rowSpan))
            {
                return true;
            }

            ExportImage(border.Child, sheet, column, row, columnSpan, rowSpan);

            return true;
        }

        /// <summary>
        /// Writes the TextBlock's inlines into the top-left cell of its area and maps alignment,
        /// wrapping and any locally set font values onto the cell style. It always returns true for
        /// a TextBlock.
        /// </summary>
        private bool ExportText(UIElement element, Worksheet sheet, int column, int row, int columnSpan, int rowSpan)
        {
            if (!(element is TextBlock textBlock))
            {
                return false;
            }

            StringItem text = CreateStringItem(textBlock.Inlines);
            Cell cell = sheet.Cell(column, row);
            cell.Value = text;
            cell.Type = CellType.RichText;
            // The cell is merged over the whole area only when there is text. Empty text blocks
            // stay single cells and do not claim neighbouring cells through merges.
            if (!string.IsNullOrEmpty(text.ToString()))
            {
                cell.MergeAcross = columnSpan;
                cell.MergeDown = rowSpan;
            }

            Style style = cell.Style;
            if (style == null)
            {
                style = new Style();
            }

            // A fresh Alignment replaces any alignment already on the style. The last text written
            // to a cell decides its alignment.
            style.Alignment = new Alignment();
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
                // For a stretched block the paragraph TextAlignment is used instead. Justify
                // matches no case, so the horizontal alignment is left unset.
                case HorizontalAlignment.Stretch:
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
                // Excel has no vertical stretch, so a stretched block is aligned to the top, where
                // WPF draws its text.
                case VerticalAlignment.Stretch:
                    style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Top;
                    break;
            }

            if (textBlock.TextWrapping == TextWrapping.Wrap)
            {
                style.Alignment.WrapText = true;
            }

            FontFamily fontFamily = null;
            // ReadLocalValue picks up only values set directly on this TextBlock, not inherited or
            // default ones. A Font is created only when at least one such value exists. Otherwise
            // any font the cell already had is kept.
            if (textBlock.ReadLocalValue(TextBlock.FontFamilyProperty) != DependencyProperty.UnsetValue)
            {
                fontFamily = textBlock.FontFamily;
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

            FontStyle? fontStyle = null;
            if (textBlock.ReadLocalValue(TextBlock.FontStyleProperty) != DependencyProperty.UnsetValue)
            {
                fontStyle = textBlock.FontStyle;
            }

            Brush foreground = null;
            if (textBlock.ReadLocalValue(TextBlock.ForegroundProperty) != DependencyProperty.UnsetValue)
            {
                foreground = textBlock.Foreground;
            }

            if (fontFamily != null || fontSize != null || fontWeight != null || fontStyle != null || foreground != null)
            {
                style.Font = new IxvoTran.Excel.Wpf.Font();
                if (fontFamily != null)
                {
                    style.Font.FontName = fontFamily.Source;
                }

                if (fontSize != null)
                {
                    // WPF sizes are in 96-per-inch units and Excel uses points. For example, 16
                    // becomes 16 * 72 / 96 = 12.
                    style.Font.FontSize = fontSize * 72 / 96;
                }

                if (fontWeight != null)
                {
                    // Only Bold, SemiBold and ExtraBold count as bold. Other weights, including
                    // Black and Medium, give Bold = false.
                    style.Font.Bold = fontWeight == FontWeights.Bold || fontWeight == FontWeights.SemiBold ||
                                      fontWeight == FontWeights.ExtraBold;
                }

                if (fontStyle != null)
                {
                    style.Font.Italic = fontStyle == FontStyles.Italic;
                }

                if (foreground != null)
                {
                    style.Font.Color = ToExcelColor(foreground);
                }
            }

            cell.Style = style;
            return true;
        }

        /// <summary>
        /// Places the image as a picture anchored from the top-left cell to the cell just past its
        /// area. It takes a rotation from the image or its nearest rotated ancestor. With
        /// Stretch.Uniform it then moves the anchors inward so the picture keeps its aspect ratio
        /// inside the area.
        /// </summary>
        private bool ExportImage(UIElement element, Worksheet sheet, int column, int row, int columnSpan, int rowSpan)
        {
            if (!(element is Image image))
            {
                return false;
            }

            Picture picture = sheet.Drawing().AddPicture();
            picture.Source = image.Source;
            picture.FromColumn = column;
            picture.FromRow = row;
            // The end anchor is exclusive. For example, column 2 with columnSpan 1 gives ToColumn
            // 4, so the picture covers columns 2 and 3.
            picture.ToColumn = column + columnSpan + 1;
            picture.ToRow = row + rowSpan + 1;
            picture.FromColumnOffset = 1;
            picture.FromRowOffset = 1;
            UIElement current = element;
            RotateTransform rotation = null;
            // Walks up the visual tree from the image itself. It stops at the first
            // RotateTransform found, or when the parent is missing or is not a UIElement. Other
            // transform types, including groups that hold a rotation, are not matched.
            do
            {
                rotation = current.RenderTransform as RotateTransform;
                current = VisualTreeHelper.GetParent(current) as UIElement;
            } while (rotation == null && current != null);

            if (rotation != null)
            {
                picture.RotationAngle = rotation.Angle;
            }

            // Area size is the difference of two running totals, with index 0 standing for the
            // origin. With column 2 and ToColumn 4, the width is ColumnWidths[3] -
            // ColumnWidths[1].
            double width = (picture.ToColumn == 0 ? 0 : grid.ColumnWidths[picture.ToColumn - 1]) - (picture.FromColumn == 0
                ? 0
                : grid.ColumnWidths[picture.FromColumn - 1]);
            double height = (picture.ToRow == 0 ? 0 : grid.RowHeights[picture.ToRow - 1]) - (picture.FromRow == 0
                ? 0
                : grid.RowHeights[picture.FromRow - 1]);
            switch (image.Stretch)
            {
                case Stretch.Uniform:
                    double pixelWidth = 0;
                    double pixelHeight = 0;
                    // Pixel sizes are known only for a BitmapImage source. For any other source
                    // pixelHeight stays 0, the fitting below is skipped and the picture fills the
                    // whole area.
                    BitmapImage bitmap = image.Source as BitmapImage;
                    if (bitmap != null)
                    {
                        pixelWidth = bitmap.PixelWidth;
                        pixelHeight = bitmap.PixelHeight;
                    }

                    if (pixelHeight > 0 && height > 0)
                    {
                        double imageRatio = pixelWidth / pixelHeight;
                        double areaRatio = width / height;
                        double scaledWidth = 0;
                        double scaledHeight = 0;
                        double remaining = 0;
                        // This decides which axis limits the picture. For example, a 200 by 100
                        // area (ratio 2) and a 400 by 400 image (ratio 1) give scaledHeight 100,
                        // scaledWidth 100 and remaining 100 of spare width. Otherwise the spare
                        // space is vertical.
                        if (imageRatio < areaRatio)
                        {
                            scaledHeight = height;
                            scaledWidth = scaledHeight * imageRatio;
                            remaining = width - scaledWidth;
                        }
                        else
                        {
                            scaledWidth = width;
                            scaledHeight = scaledWidth / imageRatio;
                            remaining = height - scaledHeight;
                        }

                        if (imageRatio < areaRatio)
                        {
                            // The spare width is cut from the side opposite the alignment. Left
                            // trims from the right end, Right trims from the left end, and Center
                            // or Stretch trims half from each end.
                            switch (image.HorizontalAlignment)
                            {
                                case HorizontalAlignment.Left:
                                    int lastColumn = picture.ToColumn - 1;
                                    // Whole columns are dropped from the right while grid.XJ of
                                    // the column is smaller than what is left to trim. The rest
                                    // becomes an offset into the last column kept.
                                    while (grid.XJ(lastColumn) < remaining)
                                    {
                                        remaining -= grid.XJ(lastColumn);
                                        lastColumn--;
                                    }

                                    // An exact zero means the spare width matched whole columns,
                                    // so the end anchor sits at a column boundary and needs no
                                    // offset.
                                    if (remaining == 0)
                                    {
                                        picture.ToColumn = lastColumn + 1;
                                    }
                                    else
                                    {
                                        picture.ToColumn = lastColumn;
                                        picture.ToColumnOffset = grid.XJ(lastColumn) - remaining + 1;
                                    }

                                    break;
                                case HorizontalAlignment.Center:
                                case HorizontalAlignment.Stretch:
                                    // Half the spare width is trimmed from each side. remaining is
                                    // reset to halfWidth before the left-side walk because the
                                    // right-side walk used it up.
                                    double halfWidth = remaining / 2;
                                    remaining = halfWidth;
                                    int endColumn = picture.ToColumn - 1;
                                    while (grid.XJ(endColumn) < remaining)
                                    {
                                        remaining -= grid.XJ(endColumn);
                                        endColumn--;
                                    }

                                    if (remaining == 0)
                                    {
                                        picture.ToColumn = endColumn + 1;
                                    }
                                    else
                                    {
                                        picture.ToColumn = endColumn;
                                        picture.ToColumnOffset = grid.XJ(endColumn) - remaining + 1;
                                    }

                                    remaining = halfWidth;
                                    int startColumn = picture.FromColumn;
                                    while (grid.XJ(startColumn) < remaining)
                                    {
                                        remaining -= grid.XJ(startColumn);
                                        startColumn++;
                                    }

                                    picture.FromColumn = startColumn;
                                    // The left walk ends with the leftover half-width as the start
                                    // offset. This replaces the initial offset of 1.
                                    picture.FromColumnOffset = remaining;
                                    break;
                                case HorizontalAlignment.Right:
                                    // For right alignment the spare width is taken from the left.
                                    // The start anchor moves right column by column and then by
                                    // the leftover amount.
                                    int firstColumn = picture.FromColumn;
                                    while (grid.XJ(firstColumn) < remaining)
                                    {
                                        remaining -= grid.XJ(firstColumn);
                                        firstColumn++;
                                    }

                                    picture.FromColumn = firstColumn;
                                    picture.FromColumnOffset = remaining;
                                    break;
                            }
                        }
                        else
                        {
                            // Here width is the limiting axis and remaining is spare height. Rows
                            // are trimmed the same way as columns above: Top trims from the
                            // bottom, Bottom from the top, and Center or Stretch from both.
                            switch (image.VerticalAlignment)
                            {
                                case VerticalAlignment.Top:
                                    int lastRow = picture.ToRow - 1;
                                    while (grid.KJ(lastRow) < remaining)
                                    {
                                        remaining -= grid.KJ(lastRow);
                                        lastRow--;
                                    }

                                    if (remaining == 0)
                                    {
                                        picture.ToRow = lastRow + 1;
                                    }
                                    else
                                    {
                                        picture.ToRow = lastRow;
                                        picture.ToRowOffset = grid.KJ(lastRow) - remaining + 1;
                                    }

                                    break;
                                case VerticalAlignment.Center:
                                case VerticalAlignment.Stretch:
                                    // As in the horizontal case, each half of the spare height is
                                    // walked separately, from the bottom row upward and from the
                                    // top row downward.
                                    double halfHeight = remaining / 2;
                                    remaining = halfHeight;
                                    int endRow = picture.ToRow - 1;
                                    while (grid.KJ(endRow) < remaining)
                                    {
                                        remaining -= grid.KJ(endRow);
                                        endRow--;
                                    }

                                    if (remaining == 0)
                                    {
                                        picture.ToRow = endRow + 1;
                                    }
                                    else
                                    {
                                        picture.ToRow = endRow;
                                        picture.ToRowOffset = grid.KJ(endRow) - remaining + 1;
                                    }

                                    remaining = halfHeight;
                                    int startRow = picture.FromRow;
                                    while (grid.KJ(startRow) < remaining)
                                    {
                                        remaining -= grid.KJ(startRow);
                                        startRow++;
                                    }

                                    picture.FromRow = startRow;
                                    picture.FromRowOffset = remaining;
                                    break;
                                case VerticalAlignment.Bottom:
                                    int firstRow = picture.FromRow;
                                    while (grid.KJ(firstRow) < remaining)
                                    {
                                        remaining -= grid.KJ(firstRow);
                                        firstRow++;
                                    }

                                    picture.FromRow = firstRow;
                                    picture.FromRowOffset = remaining;
                                    break;
                            }
                        }
                    }

                    break;
                // For the other stretch modes the picture keeps the full area anchors set above,
                // apart from any rotation.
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
        /// Fallback for elements of no other handled type. The element is laid out, rendered to a
        /// 96 dpi bitmap and anchored across its area like an image. Non-FrameworkElement elements
        /// are skipped and return false.
        /// </summary>
        private bool ExportVisual(UIElement element, Worksheet sheet, int column, int row, int columnSpan, int rowSpan)
        {
            if (!(element is FrameworkElement frameworkElement))
            {
                return false;
            }

            // Gives the element a laid-out size and arrangement before it is rendered. The size is
            // rounded up so the bitmap can hold every whole pixel; an axis without an explicit size
            // (NaN) is measured unconstrained.
            frameworkElement.Measure(new Size(double.IsNaN(frameworkElement.Width) ? double.PositiveInfinity : Math.Ceiling(frameworkElement.Width),
                double.IsNaN(frameworkElement.Height) ? double.PositiveInfinity : Math.Ceiling(frameworkElement.Height)));
            frameworkElement.Arrange(new Rect(0, 0, frameworkElement.DesiredSize.Width, frameworkElement.DesiredSize.Height));
            // The bitmap takes the arranged size rounded up to whole pixels, with premultiplied
            // alpha so see-through parts of the element are kept.
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int) Math.Ceiling(frameworkElement.ActualWidth),
                (int) Math.Ceiling(frameworkElement.ActualHeight), 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            bitmap.Render(element);
            Picture picture = sheet.Drawing().AddPicture();
            picture.Source = bitmap;
            picture.FromColumn = column;
            picture.FromRow = row;
            picture.ToColumn = column + columnSpan + 1;
            picture.ToRow = row + rowSpan + 1;
            picture.FromColumnOffset = 1;
            picture.FromRowOffset = 1;
            return true;
        }

        /// <summary>
        /// Converts 96-per-inch layout units to 72-per-inch points. For example, 1056 becomes 792
        /// and 48 becomes 36.
        /// </summary>
        private double ToPoints(double value)
        {
            return value / 96 * 72;
        }

        /// <summary>
        /// Picks one color for a brush: a solid brush gives its own color, and a linear or radial
        /// gradient gives its first stop's color. Any other brush, a gradient with no stops, or
        /// null gives null.
        /// </summary>
        private Color ToExcelColor(Brush brush)
        {
            if (brush is SolidColorBrush solidBrush)
            {
                return new Color
                {
                    Rgb = ToArgb(solidBrush.Color)
                };
            }

            if (brush is LinearGradientBrush linearBrush)
            {
                if (linearBrush.GradientStops.Count > 0)
                {
                    return new Color
                    {
                        Rgb = ToArgb(linearBrush.GradientStops[0].Color)
                    };
                }
            }

            if (brush is RadialGradientBrush radialBrush)
            {
                if (radialBrush.GradientStops.Count > 0)
                {
                    return new Color
                    {
                        Rgb = ToArgb(radialBrush.GradientStops[0].Color)
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a solid pattern from a solid brush, or a gradient with every stop from a radial
        /// or linear brush. Any other brush, or a gradient with no stops, returns an empty Fill
        /// with neither part set.
        /// </summary>
        private Fill ToExcelFill(Brush brush, Size size)
        {
            Fill fill = new Fill();
            if (brush is SolidColorBrush solidBrush)
            {
                fill.PatternFill = new Pattern
                {
                    ForegroundColor = new Color
                    {
                        Rgb = ToArgb(solidBrush.Color)
                    },
                    PatternType = PatternType.Solid
                };
            }

            if (brush is RadialGradientBrush radialBrush)
            {
                if (radialBrush.GradientStops.Count > 0)
                {
                    Gradient radial = new Gradient {GradientType = GradientType.Radial};
                    foreach (System.Windows.Media.GradientStop stop in radialBrush.GradientStops)
                    {
                        radial.Stops.Add(new GradientStop
                        {
                            Color = new Color
                            {
                                Rgb = ToArgb(stop.Color)
                            },
                            Position = stop.Offset
                        });
                    }

                    fill.GradientFill = radial;
                }
            }

            if (brush is LinearGradientBrush linearBrush)
            {
                if (linearBrush.GradientStops.Count > 0)
                {
                    Point start;
                    Point end;
                    // For a relative mapping, the unit points are scaled by the cell size before
                    // the angle is taken. For example, (0,0) to (1,1) in a 100 by 20 cell becomes
                    // (0,0) to (100,20), giving an angle of about 11.3 degrees rather than 45.
                    if (linearBrush.MappingMode == BrushMappingMode.RelativeToBoundingBox)
                    {
                        start = new Point(linearBrush.StartPoint.X * size.Width,
                            linearBrush.StartPoint.Y * size.Height);
                        end = new Point(linearBrush.EndPoint.X * size.Width,
                            linearBrush.EndPoint.Y * size.Height);
                    }
                    else
                    {
                        start = linearBrush.StartPoint;
                        end = linearBrush.EndPoint;
                    }

                    Gradient linear = new Gradient
                    {
                        GradientType = GradientType.Linear, GradientAngle = GetGradientAngle(start, end)
                    };
                    foreach (System.Windows.Media.GradientStop stop in linearBrush.GradientStops)
                    {
                        linear.Stops.Add(new GradientStop
                        {
                            Color = new Color
                            {
                                Rgb = ToArgb(stop.Color)
                            },
                            Position = stop.Offset
                        });
                    }

                    fill.GradientFill = linear;
                }
            }

            return fill;
        }

        /// <summary>
        /// Returns the angle in degrees, measured clockwise because WPF y grows downward. (0,0) to
        /// (1,1) gives 45, and (0,0) to (-1,0) gives -180. When dx is 0, the division gives an
        /// infinity and Atan returns ±90. Equal points give 0.
        /// </summary>
        private double GetGradientAngle(Point start, Point end)
        {
            if (start == end)
            {
                return 0;
            }

            double dx = end.X - start.X;
            double angle = Math.Atan(-(end.Y - start.Y) / dx) * 180 / Math.PI;
            if (dx < 0)
            {
                angle += 180;
            }

            return -angle;
        }

        /// <summary>
        /// Maps thickness bands to Excel line styles: [0,1) Thin, [1,2) Medium, [2,3) Thick, and 3
        /// or more Double. A negative or NaN value falls through to Double as well.
        /// </summary>
        private LineStyle ToLineStyle(double thickness)
        {
            if (thickness >= 0 && thickness < 1)
            {
                return LineStyle.Thin;
            }

            if (thickness >= 1 && thickness < 2)
            {
                return LineStyle.Medium;
            }

            if (thickness >= 2 && thickness < 3)
            {
                return LineStyle.Thick;
            }

            return LineStyle.Double;
        }

        private static uint Alpha(uint argb)
        {
            return argb >> 24;
        }

        /// <summary>
        /// Each byte cast keeps only the low eight bits after the shift, which pulls one channel
        /// out of a packed 0xAARRGGBB value.
        /// </summary>
        private static uint Red(uint argb)
        {
            return (byte) (argb >> 16);
        }

        private static uint Green(uint argb)
        {
            return (byte) (argb >> 8);
        }

        private static uint Blue(uint argb)
        {
            return (byte) argb;
        }

        /// <summary>
        /// Composites a see-through color over an opaque view of the background using integer
        /// maths. A null input gives null, and a missing Rgb or a fully opaque color returns color
        /// unchanged. For example, red 200 at alpha 51 over red 0 gives 200*51/255 + 0 = 40. The
        /// result is always opaque.
        /// </summary>
        private Color Blend(Color color, Color background)
        {
            if (color == null || background == null)
            {
                return null;
            }

            if (!color.Rgb.HasValue || !background.Rgb.HasValue)
            {
                return color;
            }

            if (Alpha(color.Rgb.Value) == 255)
            {
                return color;
            }

            uint alpha = 255;
            uint red = Red(color.Rgb.Value) * Alpha(color.Rgb.Value) / 255 + (uint) (Red(background.Rgb.Value) * (255 - (int) Alpha(color.Rgb.Value))) /
                       255;
            uint green = Green(color.Rgb.Value) * Alpha(color.Rgb.Value) / 255 + (uint) (Green(background.Rgb.Value) *
                                                                                     (255 - (int) Alpha(color.Rgb.Value))) / 255;
            uint blue = Blue(color.Rgb.Value) * Alpha(color.Rgb.Value) / 255 + (uint) (Blue(background.Rgb.Value) *
                                                                                   (255 - (int) Alpha(color.Rgb.Value))) / 255;
            return new Color
            {
                Rgb = alpha << 24 | red << 16 | green << 8 | blue
            };
        }

        /// <summary>
        /// Layers fill over background, where background is what the cell already holds. A missing
        /// background counts as solid white, and a missing fill returns the background. Two
        /// patterns blend into one solid pattern. A pattern and a gradient blend stop by stop into
        /// a gradient. A gradient over a gradient keeps only the new gradient.
        /// </summary>
        private Fill Combine(Fill fill, Fill background)
        {
            if (background == null)
            {
                background = new Fill
                {
                    PatternFill = new Pattern
                    {
                        ForegroundColor = new Color
                        {
                            Rgb = ToArgb(System.Windows.Media.Colors.White)
                        },
                        PatternType = PatternType.Solid
                    }
                };
            }

            if (fill == null)
            {
                return background;
            }

            Pattern pattern = null;
            Gradient gradient = null;
            if (fill.GradientFill != null)
            {
                if (background.GradientFill != null)
                {
                    gradient = fill.GradientFill;
                }
                else if (background.PatternFill != null)
                {
                    gradient = Combine(fill.GradientFill, background.PatternFill);
                }
                else
                {
                    gradient = fill.GradientFill;
                }
            }
            else if (fill.PatternFill != null)
            {
                if (background.GradientFill != null)
                {
                    gradient = Combine(fill.PatternFill, background.GradientFill);
                }
                else if (background.PatternFill != null)
                {
                    pattern = new Pattern
                    {
                        ForegroundColor = Blend(fill.PatternFill.ForegroundColor, background.PatternFill.ForegroundColor),
                        PatternType = PatternType.Solid
                    };
                }
                else
                {
                    pattern = fill.PatternFill;
                }
            }

            // A fill with neither part set leaves both pattern and gradient null here, so the
            // result replaces any existing background with an empty fill.
            return new Fill
            {
                PatternFill = pattern, GradientFill = gradient
            };
        }

        /// <summary>
        /// Blends one solid color over each stop of the background gradient, keeping its type,
        /// angle and stop positions.
        /// </summary>
        private Gradient Combine(Pattern pattern, Gradient background)
        {
            Gradient result = new Gradient
            {
                GradientType = background.GradientType, GradientAngle = background.GradientAngle
            };
            foreach (GradientStop stop in background.Stops)
            {
                result.Stops.Add(new GradientStop
                {
                    Position = stop.Position, Color = Blend(pattern.ForegroundColor, stop.Color)
                });
            }

            return result;
        }

        /// <summary>
        /// Blends each stop of the gradient over the single background color, keeping the
        /// gradient's type, angle and stop positions.
        /// </summary>
        private Gradient Combine(Gradient gradient, Pattern background)
        {
            Gradient result = new Gradient
            {
                GradientType = gradient.GradientType, GradientAngle = gradient.GradientAngle
            };
            foreach (GradientStop stop in gradient.Stops)
            {
                result.Stops.Add(new GradientStop
                {
                    Position = stop.Position, Color = Blend(stop.Color, background.ForegroundColor)
                });
            }

            return result;
        }

        private uint ToArgb(System.Windows.Media.Color color)
        {
            // Packs the channels into 0xAARRGGBB. For example, opaque red gives 0xFFFF0000.
            return (uint) (color.A << 24 | color.R << 16 | color.G << 8 | color.B);
        }

        /// <summary>
        /// Plain text is stored as a simple string. Runs are built only when some run carries
        /// locally set formatting, so unformatted blocks take on the cell's font style from
        /// ExportText.
        /// </summary>
        private StringItem CreateStringItem(InlineCollection inlines)
        {
            if (HasFormatting(inlines))
            {
                StringItem item = new StringItem();
                AppendRuns(inlines, item);
                return item;
            }

            return new StringItem(GetText(inlines));
        }

        /// <summary>
        /// Looks through nested Spans for any Run with a locally set font, size, style, weight,
        /// foreground or decoration. Line breaks and other inline types never count as formatting.
        /// </summary>
        private bool HasFormatting(InlineCollection inlines)
        {
            foreach (Inline inline in inlines)
            {
                if (inline is LineBreak)
                {
                    continue;
                }

                switch (inline)
                {
                    case System.Windows.Documents.Run run:
                    {
                        bool hasFontFamily = run.ReadLocalValue(TextElement.FontFamilyProperty) !=
                                             DependencyProperty.UnsetValue;
                        bool hasFontSize = run.ReadLocalValue(TextElement.FontSizeProperty) !=
                                           DependencyProperty.UnsetValue;
                        bool hasFontStyle = run.ReadLocalValue(TextElement.FontStyleProperty) !=
                                            DependencyProperty.UnsetValue;
                        bool hasFontWeight = run.ReadLocalValue(TextElement.FontWeightProperty) !=
                                             DependencyProperty.UnsetValue;
                        bool hasForeground = run.ReadLocalValue(TextElement.ForegroundProperty) !=
                                             DependencyProperty.UnsetValue;
                        bool hasDecorations = run.ReadLocalValue(Inline.TextDecorationsProperty) !=
                                              DependencyProperty.UnsetValue;
                        if (hasFontFamily || hasFontSize || hasFontStyle || hasFontWeight || hasForeground || hasDecorations)
                        {
                            return true;
                        }

                        break;
                    }
                    case Span span:
                        if (HasFormatting(span.Inlines))
                        {
                            return true;
                        }

                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Flattens the inlines, Spans included, into a list of rich text runs in document order.
        /// Each line break becomes its own run holding CCJ.J(14). Inline types other than Run, Span
        /// and LineBreak are skipped.
        /// </summary>
        private void AppendRuns(InlineCollection inlines, StringItem item)
        {
            foreach (Inline inline in inlines)
            {
                if (inline is LineBreak)
                {
                    item.Items.Add(new RichTextRun
                    {
                        Value = CCJ.J(14)
                    });
                    continue;
                }

                switch (inline)
                {
                    case System.Windows.Documents.Run run:
                    {
                        RichTextRun textRun = new RichTextRun
                        {
                            Value = run.Text, RunProperties = new RunProperties()
                        };
                        RichTextRun richRun = textRun;
                        // These read the run's effective values, so a run with nothing set locally
                        // still gets the font, size and color it inherits or defaults to.
                        richRun.RunProperties.Font = run.FontFamily.Source;
                        richRun.RunProperties.FontSize = run.FontSize * 72 / 96;
                        richRun.RunProperties.Color = ToExcelColor(run.Foreground);
                        if (run.FontStyle == FontStyles.Italic)
                        {
                            richRun.RunProperties.Italic = true;
                        }

                        // Only the exact Bold weight sets Bold here, unlike ExportText, which also
                        // accepts SemiBold and ExtraBold.
                        if (run.FontWeight == FontWeights.Bold)
                        {
                            richRun.RunProperties.Bold = true;
                        }

                        if (run.TextDecorations == TextDecorations.Underline)
                        {
                            richRun.RunProperties.Underline = true;
                        }

                        item.Items.Add(richRun);
                        break;
                    }
                    case Span span:
                        AppendRuns(span.Inlines, item);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the plain text used when no formatting is found. It follows the same order as
        /// AppendRuns, with each LineBreak written as CCJ.J(14) and Spans read recursively.
        /// </summary>
        private string GetText(InlineCollection inlines)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Inline inline in inlines)
            {
                if (inline is LineBreak)
                {
                    builder.Append(CCJ.J(14));
                    continue;
                }

                switch (inline)
                {
                    case System.Windows.Documents.Run run:
                        builder.Append(run.Text);
                        break;
                    case Span span:
                        builder.Append(GetText(span.Inlines));
                        break;
                }
            }

            return builder.ToString();
        }
    }
}
