/*
 * Converts a laid-out report into an Excel document with one worksheet. Export lays the report out
 * using the page settings held in the three fields and renders every page onto a virtual grid. It
 * turns the grid's cumulative row and column offsets into row heights and column widths, then maps
 * each placed element onto cells. Text blocks become styled, usually merged cells; borders become
 * cell fills and edges; images and any other element become pictures. Brush and color helpers
 * translate WPF brushes into sheet colors and fills, compositing translucent fills over whatever a
 * cell already holds.
 */
using IxvoTran.Reporting.Wpf;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IxvoTran.Reporting.Wpf.Export
{
  /// <summary>
  /// Provides a method of exporting a report to an Excel file.
  /// </summary>
  public class ExcelExporter
  {
    /// <summary>
    /// Backing field for PageSize, in device-independent units at 96 per inch; it is read only when
    /// Export lays out the report.
    /// </summary>
    private System.Windows.Size size;
    /// <summary>
    /// Backing field for PageOrientation; used both for layout and for the sheet's print
    /// orientation.
    /// </summary>
    private PageOrientation orientation;
    /// <summary>
    /// Backing field for Margins; it is applied only by the report layout and is not copied into
    /// the sheet's print margins.
    /// </summary>
    private Thickness margins;

    /// <summary>
    /// Gets or sets the size of the page. Default is 8.5x11in.
    /// </summary>
    /// <value>The size of the page.</value>
    public System.Windows.Size PageSize
    {
      get => this.size;
      set => this.size = value;
    }

    /// <summary>Gets or sets the orientation of the page.</summary>
    /// <value>The orientation of the page.</value>
    public PageOrientation PageOrientation
    {
      get => this.orientation;
      set => this.orientation = value;
    }

    /// <summary>Gets or sets the margins of the page. Default is 0.5in.</summary>
    /// <value>The margins of the page.</value>
    public Thickness Margins
    {
      get => this.margins;
      set => this.margins = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExcelExporter" /> class.
    /// </summary>
    public ExcelExporter()
    {
      // 816 x 1056 units at 96 units per inch is 8.5 x 11 inches.
      this.PageSize = new System.Windows.Size(816.0, 1056.0);
      this.PageOrientation = PageOrientation.Portrait;
      // 48 units on every side is 0.5 inch at 96 units per inch.
      this.Margins = new Thickness(48.0);
    }

    /// <summary>
    /// Exports the specified report to a file.
    /// </summary>
    /// <param name="report">The report.</param>
    /// <param name="fileName">The filename.</param>
    public void Export(Report report, string fileName)
    {
      // FileMode.Create replaces any existing file, and FileShare.Read lets others read while it
      // is written. The using block disposes the stream even if the export throws.
      using (System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
        this.Export(report, (System.IO.Stream) fileStream);
    }

    /// <summary>Exports the specified report to a stream.</summary>
    /// <param name="report">The report.</param>
    /// <param name="stream">The stream.</param>
    public void Export(Report report, System.IO.Stream stream)
    {
      // Layout runs with the current page properties, so changing them after this call does not
      // affect this export.
      ReportLayout reportLayout = report.Layout(this.PageSize, this.Margins, this.PageOrientation);
      VirtualGridRenderTarget target = new VirtualGridRenderTarget();
      target.MinCellSize = 0.5;
      target.MaxCellSize = 540.0;
      // Every page is rendered into one grid target, so all pages end up one after another on a
      // single worksheet; page boundaries are recovered below through IsPageBreak.
      reportLayout.RenderAllPages((IRenderTarget) target);
      IxvoTran.Excel.Wpf.Document document = new IxvoTran.Excel.Wpf.Document();
      IxvoTran.Excel.Wpf.Worksheet worksheet = document.Workbook.Worksheets.Add("Sheet1");
      // Paper size is always Letter, whatever PageSize holds; Landscape maps to Landscape and
      // every other orientation to Portrait.
      worksheet.PageSetup = new IxvoTran.Excel.Wpf.PageSetupSettings()
      {
        Orientation = new System.Nullable<IxvoTran.Excel.Wpf.PageOrientation>(this.PageOrientation == PageOrientation.Landscape ? IxvoTran.Excel.Wpf.PageOrientation.Landscape : IxvoTran.Excel.Wpf.PageOrientation.Portrait),
        PaperSize = new System.Nullable<IxvoTran.Excel.Wpf.PaperSize>(IxvoTran.Excel.Wpf.PaperSize.Letter)
      };
      IxvoTran.Excel.Wpf.PageMargins pageMargins = new IxvoTran.Excel.Wpf.PageMargins();
      // The report's Margins already went into Layout, so the sheet's print, header and footer
      // margins are all set to zero.
      pageMargins.Left = pageMargins.Top = pageMargins.Right = pageMargins.Bottom = pageMargins.Header = pageMargins.Footer = 0.0;
      worksheet.PageMargins = pageMargins;
      double previousHeight = 0.0;
      // RowHeights holds cumulative bottom offsets, so each row's height is the difference from
      // the previous offset. Example: offsets 20, 50, 80 give heights 20, 30, 30.
      for (int row = 0; row < target.RowHeights.Count; ++row)
      {
        // Sheet rows and columns are addressed with the same zero-based indexes as the grid.
        IxvoTran.Excel.Wpf.Row sheetRow = worksheet.Row(row);
        sheetRow.Height = new System.Nullable<double>(target.RowHeights[row] - previousHeight);
        // A row whose bottom offset the target reports as a page break gets a break after it, so
        // printed pages follow the report pages.
        if (target.IsPageBreak(target.RowHeights[row]))
          sheetRow.PageBreakAfter = new System.Nullable<bool>(true);
        previousHeight = target.RowHeights[row];
      }
      double previousWidth = 0.0;
      // Column widths are derived the same way, from cumulative right offsets.
      for (int index = 0; index < target.ColumnWidths.Count; ++index)
      {
        worksheet.Column(index).Width = new System.Nullable<double>(target.ColumnWidths[index] - previousWidth);
        previousWidth = target.ColumnWidths[index];
      }
      // Each element is tried as a TextBlock, then as an Image, then as a Border, and is
      // rasterized by RenderControl only if all three decline. Elements are handled in the
      // target's order, so later fills composite over fills that earlier elements left on the same
      // cell.
      foreach (UIElement element in target.Elements)
      {
        // The grid reports each element's top-left cell and how many extra cells it spans to the
        // right and down; a span of 0 means a single cell.
        int elementColumn = target.GetElementColumn(element);
        int elementRow = target.GetElementRow(element);
        int elementColumnSpan = target.GetElementColumnSpan(element);
        int elementRowSpan = target.GetElementRowSpan(element);
        if (!this.RenderTextBlock(element, target, worksheet, elementColumn, elementRow, elementColumnSpan, elementRowSpan) && !this.RenderImage(element, target, worksheet, elementColumn, elementRow, elementColumnSpan, elementRowSpan) && !this.RenderBorder(element, target, worksheet, elementColumn, elementRow, elementColumnSpan, elementRowSpan))
          this.RenderControl(element, target, worksheet, elementColumn, elementRow, elementColumnSpan, elementRowSpan);
      }
      // Text merges from different elements can overlap. The Fix option is set for such
      // intersecting merges before saving. The stream is not closed here.
      IxvoTran.Excel.Wpf.SerializationOptions options = new IxvoTran.Excel.Wpf.SerializationOptions();
      options.IntersectingMergeCellsHandling = IxvoTran.Excel.Wpf.IntersectingMergeCellsHandling.Fix;
      document.Save(stream, options);
    }

    /// <summary>
    /// Handles Border elements and returns false for anything else. When the border has a
    /// background or a brush, each cell of the inclusive block gets the background composited into
    /// its existing fill, and only the block's outer sides get edges. The child is then rendered
    /// into the same block as a nested Border, TextBlock or Image. Any other child type, or a null
    /// child, adds nothing, yet the method still returns true, so the border is never rasterized.
    /// </summary>
    private bool RenderBorder(
      UIElement element,
      VirtualGridRenderTarget target,
      IxvoTran.Excel.Wpf.Worksheet sheet,
      int column,
      int row,
      int columnSpan,
      int rowSpan)
    {
      System.Windows.Controls.Border border = element as System.Windows.Controls.Border;
      if (border == null)
        return false;
      if (border.BorderBrush != null || border.Background != null)
      {
        // The loops are inclusive, so a span of 1 covers two cells in that direction.
        for (int rowIndex = row; rowIndex <= row + rowSpan; ++rowIndex)
        {
          for (int columnIndex = column; columnIndex <= column + columnSpan; ++columnIndex)
          {
            IxvoTran.Excel.Wpf.Cell cell = sheet.Cell(columnIndex, rowIndex);
            // The existing style is reused so that fills, borders and text settings from earlier
            // elements on this cell are kept and combined.
            IxvoTran.Excel.Wpf.Style style = cell.Style;
            if (style == null)
              style = new IxvoTran.Excel.Wpf.Style();
            if (border.Background != null)
            {
              // The brush is mapped at this cell's own size, so a relative linear gradient is
              // fitted to each cell separately rather than to the whole block.
              IxvoTran.Excel.Wpf.Fill fill = this.ToFill(border.Background, new System.Windows.Size(target.GetColumnWidth(columnIndex), target.GetRowHeight(rowIndex)));
              // The new background goes over the existing fill. JoinFills treats a missing fill as
              // solid white, so a translucent background is blended with white.
              style.Fill = this.JoinFills(fill, style.Fill);
            }
            if (border.BorderBrush != null)
            {
              // Only cells on the block's edge get a side, so inner cells show no lines from this
              // border. Example: the top-left cell of a 2x2 block gets Left and Top only.
              bool isLeft = columnIndex == column;
              bool isTop = rowIndex == row;
              bool isRight = columnIndex == column + columnSpan;
              bool isBottom = rowIndex == row + rowSpan;
              // Existing border sides are kept; a side is only ever overwritten, never cleared.
              IxvoTran.Excel.Wpf.Border cellBorder = style.Border;
              if (cellBorder == null)
                cellBorder = new IxvoTran.Excel.Wpf.Border();
              // A side of zero thickness leaves any existing side untouched; the line style comes
              // from the side's thickness through ToBorderStyle.
              if (border.BorderThickness.Left > 0.0 & isLeft)
                cellBorder.Left = new IxvoTran.Excel.Wpf.BorderSide()
                {
                  Color = this.ToColor(border.BorderBrush),
                  LineStyle = new System.Nullable<IxvoTran.Excel.Wpf.LineStyle>(this.ToBorderStyle(border.BorderThickness.Left))
                };
              if (border.BorderThickness.Top > 0.0 & isTop)
                cellBorder.Top = new IxvoTran.Excel.Wpf.BorderSide()
                {
                  Color = this.ToColor(border.BorderBrush),
                  LineStyle = new System.Nullable<IxvoTran.Excel.Wpf.LineStyle>(this.ToBorderStyle(border.BorderThickness.Top))
                };
              if (border.BorderThickness.Right > 0.0 & isRight)
                cellBorder.Right = new IxvoTran.Excel.Wpf.BorderSide()
                {
                  Color = this.ToColor(border.BorderBrush),
                  LineStyle = new System.Nullable<IxvoTran.Excel.Wpf.LineStyle>(this.ToBorderStyle(border.BorderThickness.Right))
                };
              if (border.BorderThickness.Bottom > 0.0 & isBottom)
                cellBorder.Bottom = new IxvoTran.Excel.Wpf.BorderSide()
                {
                  Color = this.ToColor(border.BorderBrush),
                  LineStyle = new System.Nullable<IxvoTran.Excel.Wpf.LineStyle>(this.ToBorderStyle(border.BorderThickness.Bottom))
                };
              style.Border = cellBorder;
            }
            cell.Style = style;
          }
        }
      }
      // The child is rendered whether or not the border had a brush or a background.
      if (this.RenderBorder(border.Child, target, sheet, column, row, columnSpan, rowSpan) || this.RenderTextBlock(border.Child, target, sheet, column, row, columnSpan, rowSpan))
        return true;
      // The result is ignored: a child that is not a Border, TextBlock or Image is not drawn, but
      // the border still counts as handled.
      this.RenderImage(border.Child, target, sheet, column, row, columnSpan, rowSpan);
      return true;
    }

    /// <summary>
    /// Writes a TextBlock's text into the top-left cell of its block as an inline string, plain or
    /// rich. It merges that cell over the span when the text is non-empty and sets alignment,
    /// wrapping and font from the block. Returns false for any other element, so the caller tries
    /// the next renderer.
    /// </summary>
    private bool RenderTextBlock(
      UIElement element,
      VirtualGridRenderTarget target,
      IxvoTran.Excel.Wpf.Worksheet sheet,
      int column,
      int row,
      int columnSpan,
      int rowSpan)
    {
      System.Windows.Controls.TextBlock textBlock = element as System.Windows.Controls.TextBlock;
      if (textBlock == null)
        return false;
      IxvoTran.Excel.Wpf.StringItem value = this.ToStringItem(textBlock.Inlines);
      IxvoTran.Excel.Wpf.Cell cell = sheet.Cell(column, row);
      cell.Value = (object) value;
      cell.Type = new System.Nullable<IxvoTran.Excel.Wpf.CellType>(IxvoTran.Excel.Wpf.CellType.InlineString);
      // Empty text leaves the cell unmerged, so other elements in the span keep their own cells;
      // the value and style are still written.
      if (!string.IsNullOrEmpty(value.ToString()))
      {
        // MergeAcross and MergeDown take counts of extra cells, matching the span convention used
        // throughout.
        cell.MergeAcross = new System.Nullable<int>(columnSpan);
        cell.MergeDown = new System.Nullable<int>(rowSpan);
      }
      IxvoTran.Excel.Wpf.Style style = cell.Style;
      if (style == null)
        style = new IxvoTran.Excel.Wpf.Style();
      // A fresh Alignment replaces any alignment an earlier element left on this style.
      style.Alignment = new IxvoTran.Excel.Wpf.Alignment();
      switch (textBlock.HorizontalAlignment)
      {
        case System.Windows.HorizontalAlignment.Left:
          style.Alignment.HorizontalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.HorizontalAlignment>(IxvoTran.Excel.Wpf.HorizontalAlignment.Left);
          break;
        case System.Windows.HorizontalAlignment.Center:
          style.Alignment.HorizontalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.HorizontalAlignment>(IxvoTran.Excel.Wpf.HorizontalAlignment.Center);
          break;
        case System.Windows.HorizontalAlignment.Right:
          style.Alignment.HorizontalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.HorizontalAlignment>(IxvoTran.Excel.Wpf.HorizontalAlignment.Right);
          break;
        // A stretched block takes its placement from TextAlignment; Justify matches no case and
        // leaves the horizontal alignment unset.
        case System.Windows.HorizontalAlignment.Stretch:
          switch (textBlock.TextAlignment)
          {
            case System.Windows.TextAlignment.Left:
              style.Alignment.HorizontalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.HorizontalAlignment>(IxvoTran.Excel.Wpf.HorizontalAlignment.Left);
              break;
            case System.Windows.TextAlignment.Center:
              style.Alignment.HorizontalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.HorizontalAlignment>(IxvoTran.Excel.Wpf.HorizontalAlignment.Center);
              break;
            case System.Windows.TextAlignment.Right:
              style.Alignment.HorizontalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.HorizontalAlignment>(IxvoTran.Excel.Wpf.HorizontalAlignment.Right);
              break;
          }
          break;
      }
      switch (textBlock.VerticalAlignment)
      {
        case System.Windows.VerticalAlignment.Top:
          style.Alignment.VerticalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.VerticalAlignment>(IxvoTran.Excel.Wpf.VerticalAlignment.Top);
          break;
        case System.Windows.VerticalAlignment.Center:
          style.Alignment.VerticalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.VerticalAlignment>(IxvoTran.Excel.Wpf.VerticalAlignment.Center);
          break;
        case System.Windows.VerticalAlignment.Bottom:
          style.Alignment.VerticalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.VerticalAlignment>(IxvoTran.Excel.Wpf.VerticalAlignment.Bottom);
          break;
        // Stretch is written as Top.
        case System.Windows.VerticalAlignment.Stretch:
          style.Alignment.VerticalAlignment = new System.Nullable<IxvoTran.Excel.Wpf.VerticalAlignment>(IxvoTran.Excel.Wpf.VerticalAlignment.Top);
          break;
      }
      // Only Wrap turns wrapping on; WrapWithOverflow and NoWrap leave it unset.
      if (textBlock.TextWrapping == System.Windows.TextWrapping.Wrap)
        style.Alignment.WrapText = new System.Nullable<bool>(true);
      System.Windows.Media.FontFamily fontFamily = null;
      // Each font property is taken only if it is set locally on the TextBlock; inherited or
      // default values are left out, so the sheet's default font applies to them.
      if (textBlock.ReadLocalValue(System.Windows.Controls.TextBlock.FontFamilyProperty) != DependencyProperty.UnsetValue)
        fontFamily = textBlock.FontFamily;
      double? fontSize = new double?();
      if (textBlock.ReadLocalValue(System.Windows.Controls.TextBlock.FontSizeProperty) != DependencyProperty.UnsetValue)
        fontSize = new double?(textBlock.FontSize);
      FontWeight? fontWeight = new FontWeight?();
      if (textBlock.ReadLocalValue(System.Windows.Controls.TextBlock.FontWeightProperty) != DependencyProperty.UnsetValue)
        fontWeight = new FontWeight?(textBlock.FontWeight);
      FontStyle? fontStyle = new FontStyle?();
      if (textBlock.ReadLocalValue(System.Windows.Controls.TextBlock.FontStyleProperty) != DependencyProperty.UnsetValue)
        fontStyle = new FontStyle?(textBlock.FontStyle);
      System.Windows.Media.Brush foreground = null;
      if (textBlock.ReadLocalValue(System.Windows.Controls.TextBlock.ForegroundProperty) != DependencyProperty.UnsetValue)
        foreground = textBlock.Foreground;
      // A Font is created only when at least one property was set locally, so blocks without local
      // font settings keep any font already on the style.
      if (fontFamily != null || fontSize.HasValue || fontWeight.HasValue || fontStyle.HasValue || foreground != null)
      {
        style.Font = new IxvoTran.Excel.Wpf.Font();
        if (fontFamily != null)
          style.Font.FontName = fontFamily.Source;
        if (fontSize.HasValue)
          style.Font.FontSize = new System.Nullable<double>(fontSize.Value * 72.0 / 96.0);
        if (fontWeight.HasValue)
          style.Font.Bold = new System.Nullable<bool>(fontWeight.Value == FontWeights.Bold || fontWeight.Value == FontWeights.SemiBold || fontWeight.Value == FontWeights.ExtraBold);
        if (fontStyle.HasValue)
          style.Font.Italic = new System.Nullable<bool>(fontStyle.Value == System.Windows.FontStyles.Italic);
        if (foreground != null)
          style.Font.Color = this.ToColor(foreground);
      }
      cell.Style = style;
      return true;
    }

    /// <summary>
    /// Places an Image as a picture anchored over its block and copies a rotation from the image or
    /// its nearest rotated ancestor. For Stretch.Uniform with a BitmapImage source, it shrinks the
    /// anchor to the letterboxed area and shifts it by the image's alignment; every other case
    /// keeps the full block. Returns false only for elements that are not Images.
    /// </summary>
    private bool RenderImage(
      UIElement element,
      VirtualGridRenderTarget target,
      IxvoTran.Excel.Wpf.Worksheet sheet,
      int column,
      int row,
      int columnSpan,
      int rowSpan)
    {
      System.Windows.Controls.Image image = element as System.Windows.Controls.Image;
      if (image == null)
        return false;
      IxvoTran.Excel.Wpf.Picture picture = sheet.Drawing().AddPicture();
      picture.Source = image.Source;
      picture.FromColumn = column;
      picture.FromRow = row;
      // The To anchor is the cell just past the block, so the picture covers every spanned cell;
      // the From anchor is inset by one unit.
      picture.ToColumn = column + columnSpan + 1;
      picture.ToRow = row + rowSpan + 1;
      picture.FromColumnOffset = 1.0;
      picture.FromRowOffset = 1.0;
      UIElement reference = image;
      System.Windows.Media.RotateTransform rotateTransform;
      // Walks from the image up the visual tree and takes the first RotateTransform it finds.
      // Other transform types, including a TransformGroup holding a rotation, are passed over.
      do
      {
        rotateTransform = reference.RenderTransform as System.Windows.Media.RotateTransform;
        reference = System.Windows.Media.VisualTreeHelper.GetParent(reference) as UIElement;
      }
      while (rotateTransform == null && reference != null);
      if (rotateTransform != null)
        picture.RotationAngle = new System.Nullable<double>(rotateTransform.Angle);
      // The block's width comes from the cumulative offsets: the offset at the last spanned column
      // minus the offset before the first. Example: offsets 10, 30, 60 with column 1 and span 1
      // give ToColumn 3 and a width of 60 - 10 = 50.
      double availableWidth = (picture.ToColumn == 0 ? 0.0 : target.ColumnWidths[picture.ToColumn - 1]) - (picture.FromColumn == 0 ? 0.0 : target.ColumnWidths[picture.FromColumn - 1]);
      double availableHeight = (picture.ToRow == 0 ? 0.0 : target.RowHeights[picture.ToRow - 1]) - (picture.FromRow == 0 ? 0.0 : target.RowHeights[picture.FromRow - 1]);
      switch (image.Stretch)
      {
        // Stretch.None, Fill and UniformToFill, and Uniform without a usable BitmapImage size, all
        // keep the full-block anchor.
        case Stretch.None:
          return true;
        case Stretch.Uniform:
          double imageWidth = 0.0;
          double imageHeight = 0.0;
          // Pixel size is the aspect-ratio source. Any other ImageSource leaves both values at
          // zero, which skips the fitting below.
          if (image.Source is BitmapImage)
          {
            BitmapImage bitmapImage = image.Source as BitmapImage;
            imageWidth = bitmapImage.PixelWidth;
            imageHeight = bitmapImage.PixelHeight;
          }
          if (imageHeight > 0.0 && availableHeight > 0.0)
          {
            double imageRatio = imageWidth / imageHeight;
            double cellRatio = availableWidth / availableHeight;
            double scaledWidth = 0.0;
            double scaledHeight = 0.0;
            double remainder = 0.0;
            // Uniform fit: an image relatively narrower than the block fills the height and leaves
            // spare width; otherwise it fills the width and leaves spare height. Example: a 100x50
            // image (ratio 2) in a 50x50 block (ratio 1) is scaled to 50x25, leaving 25 spare
            // vertically.
            if (imageRatio < cellRatio)
            {
              scaledHeight = availableHeight;
              scaledWidth = scaledHeight * imageRatio;
              remainder = availableWidth - scaledWidth;
            }
            else
            {
              scaledWidth = availableWidth;
              scaledHeight = scaledWidth / imageRatio;
              remainder = availableHeight - scaledHeight;
            }
            if (imageRatio < cellRatio)
            {
              System.Windows.HorizontalAlignment horizontalAlignment = image.HorizontalAlignment;
              switch (horizontalAlignment)
              {
                // Left: the spare width is cut from the right end. Whole columns narrower than the
                // remainder are dropped from the end, and what is left is cut into the last kept
                // column through ToColumnOffset.
                case System.Windows.HorizontalAlignment.Left:
                  int toColumn1 = picture.ToColumn - 1;
                  while (target.GetColumnWidth(toColumn1) < remainder)
                  {
                    remainder -= target.GetColumnWidth(toColumn1);
                    --toColumn1;
                  }
                  // When whole columns use up the remainder exactly, the picture ends on the
                  // boundary after the last kept column, with no offset.
                  if (remainder == 0.0)
                  {
                    picture.ToColumn = toColumn1 + 1;
                    break;
                  }
                  picture.ToColumn = toColumn1;
                  // The offset is measured from the left edge of the end column: its width minus
                  // the leftover, plus one. Example: a width of 30 and a remainder of 25 give an
                  // offset of 6.
                  picture.ToColumnOffset = target.GetColumnWidth(toColumn1) - remainder + 1.0;
                  break;
                // Right: the start moves forward past whole columns narrower than the remainder.
                // The leftover goes into FromColumnOffset, replacing the one-unit inset.
                case System.Windows.HorizontalAlignment.Right:
                  int fromColumn1 = picture.FromColumn;
                  while (target.GetColumnWidth(fromColumn1) < remainder)
                  {
                    remainder -= target.GetColumnWidth(fromColumn1);
                    ++fromColumn1;
                  }
                  picture.FromColumn = fromColumn1;
                  picture.FromColumnOffset = remainder;
                  break;
                case System.Windows.HorizontalAlignment.Center:
                case System.Windows.HorizontalAlignment.Stretch:
                  // Center and Stretch split the spare width evenly: half is trimmed from the end
                  // as for Left and half from the start as for Right.
                  double halfRemainder = remainder / 2.0;
                  remainder = halfRemainder;
                  int toColumn2 = picture.ToColumn - 1;
                  while (target.GetColumnWidth(toColumn2) < remainder)
                  {
                    remainder -= target.GetColumnWidth(toColumn2);
                    --toColumn2;
                  }
                  if (remainder == 0.0)
                  {
                    picture.ToColumn = toColumn2 + 1;
                  }
                  else
                  {
                    picture.ToColumn = toColumn2;
                    picture.ToColumnOffset = target.GetColumnWidth(toColumn2) - remainder + 1.0;
                  }
                  // The end-side walk used up the remainder, so it is reset to the half before the
                  // start side is walked.
                  remainder = halfRemainder;
                  int fromColumn2 = picture.FromColumn;
                  while (target.GetColumnWidth(fromColumn2) < remainder)
                  {
                    remainder -= target.GetColumnWidth(fromColumn2);
                    ++fromColumn2;
                  }
                  picture.FromColumn = fromColumn2;
                  picture.FromColumnOffset = remainder;
                  break;
              }
            }
            else
            {
              // Vertical fitting mirrors the horizontal cases with row heights: Top trims the
              // bottom, Bottom moves the start down, and Center and Stretch trim half from each
              // side.
              System.Windows.VerticalAlignment verticalAlignment = image.VerticalAlignment;
              switch (verticalAlignment)
              {
                case System.Windows.VerticalAlignment.Top:
                  int toRow1 = picture.ToRow - 1;
                  while (target.GetRowHeight(toRow1) < remainder)
                  {
                    remainder -= target.GetRowHeight(toRow1);
                    --toRow1;
                  }
                  if (remainder == 0.0)
                  {
                    picture.ToRow = toRow1 + 1;
                    break;
                  }
                  picture.ToRow = toRow1;
                  picture.ToRowOffset = target.GetRowHeight(toRow1) - remainder + 1.0;
                  break;
                case System.Windows.VerticalAlignment.Center:
                case System.Windows.VerticalAlignment.Stretch:
                  double halfRemainder = remainder / 2.0;
                  remainder = halfRemainder;
                  int toRow2 = picture.ToRow - 1;
                  while (target.GetRowHeight(toRow2) < remainder)
                  {
                    remainder -= target.GetRowHeight(toRow2);
                    --toRow2;
                  }
                  if (remainder == 0.0)
                  {
                    picture.ToRow = toRow2 + 1;
                  }
                  else
                  {
                    picture.ToRow = toRow2;
                    picture.ToRowOffset = target.GetRowHeight(toRow2) - remainder + 1.0;
                  }
                  remainder = halfRemainder;
                  int fromRow2 = picture.FromRow;
                  while (target.GetRowHeight(fromRow2) < remainder)
                  {
                    remainder -= target.GetRowHeight(fromRow2);
                    ++fromRow2;
                  }
                  picture.FromRow = fromRow2;
                  picture.FromRowOffset = remainder;
                  break;
                case System.Windows.VerticalAlignment.Bottom:
                  int fromRow1 = picture.FromRow;
                  while (target.GetRowHeight(fromRow1) < remainder)
                  {
                    remainder -= target.GetRowHeight(fromRow1);
                    ++fromRow1;
                  }
                  picture.FromRow = fromRow1;
                  picture.FromRowOffset = remainder;
                  break;
              }
            }
            return true;
          }
          break;
      }
      return true;
    }

    /// <summary>
    /// Fallback for any FrameworkElement that no other renderer accepted. The element is laid out
    /// at its own size, rendered to a 96 dpi bitmap and placed as a picture over its block,
    /// anchored the same way as in RenderImage. Returns false only for elements that are not
    /// FrameworkElements, which then produce no output.
    /// </summary>
    private bool RenderControl(
      UIElement element,
      VirtualGridRenderTarget target,
      IxvoTran.Excel.Wpf.Worksheet sheet,
      int column,
      int row,
      int columnSpan,
      int rowSpan)
    {
      FrameworkElement frameworkElement = element as FrameworkElement;
      if (frameworkElement == null)
        return false;
      // Measure and Arrange give the element a layout at its own size, so ActualWidth and
      // ActualHeight are set before rendering. At 96 dpi one pixel equals one device-independent
      // unit. An axis without an explicit size (NaN) is measured unconstrained.
      frameworkElement.Measure(new System.Windows.Size(double.IsNaN(frameworkElement.Width) ? double.PositiveInfinity : Math.Ceiling(frameworkElement.Width), double.IsNaN(frameworkElement.Height) ? double.PositiveInfinity : Math.Ceiling(frameworkElement.Height)));
      // Arranging at the size found by Measure sets the ActualWidth and ActualHeight used for the
      // bitmap.
      frameworkElement.Arrange(new Rect(0.0, 0.0, frameworkElement.DesiredSize.Width, frameworkElement.DesiredSize.Height));
      // Sizes are rounded up so fractional widths are not clipped; Pbgra32 keeps transparency in
      // the bitmap.
      RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int) Math.Ceiling(frameworkElement.ActualWidth), (int) Math.Ceiling(frameworkElement.ActualHeight), 96.0, 96.0, PixelFormats.Pbgra32);
      renderTargetBitmap.Render((Visual) element);
      IxvoTran.Excel.Wpf.Picture picture = sheet.Drawing().AddPicture();
      picture.Source = (ImageSource) renderTargetBitmap;
      picture.FromColumn = column;
      picture.FromRow = row;
      // The picture is stretched over the full block, whatever the bitmap's pixel size.
      picture.ToColumn = column + columnSpan + 1;
      picture.ToRow = row + rowSpan + 1;
      picture.FromColumnOffset = 1.0;
      picture.FromRowOffset = 1.0;
      return true;
    }

    /// <summary>
    /// A solid brush gives its color, and a gradient brush gives the color of its first stop. Any
    /// other brush, a gradient without stops, or null gives null. Colors keep alpha in the top
    /// byte.
    /// </summary>
    private IxvoTran.Excel.Wpf.Color ToColor(System.Windows.Media.Brush brush)
    {
      SolidColorBrush solidColorBrush = brush as SolidColorBrush;
      if (solidColorBrush != null)
        return new IxvoTran.Excel.Wpf.Color() { Rgb = new uint?(ExcelExporter.ToUint(solidColorBrush.Color)) };
      LinearGradientBrush linearGradientBrush = brush as LinearGradientBrush;
      if (linearGradientBrush != null && linearGradientBrush.GradientStops.Count > 0)
        return new IxvoTran.Excel.Wpf.Color()
        {
          Rgb = new uint?(ExcelExporter.ToUint(linearGradientBrush.GradientStops[0].Color))
        };
      RadialGradientBrush radialGradientBrush = brush as RadialGradientBrush;
      return radialGradientBrush != null && radialGradientBrush.GradientStops.Count > 0 ? new IxvoTran.Excel.Wpf.Color()
      {
        Rgb = new uint?(ExcelExporter.ToUint(radialGradientBrush.GradientStops[0].Color))
      } : null;
    }

    /// <summary>
    /// Builds a fill for one brush: a solid pattern for a solid brush, a path gradient for a radial
    /// brush and an angled linear gradient for a linear brush, with stop colors and offsets copied
    /// as they are. Any other brush, or a gradient without stops, yields a Fill with neither part
    /// set. The size is used only for relative linear gradients.
    /// </summary>
    private IxvoTran.Excel.Wpf.Fill ToFill(System.Windows.Media.Brush brush, System.Windows.Size size)
    {
      IxvoTran.Excel.Wpf.Fill fill = new IxvoTran.Excel.Wpf.Fill();
      SolidColorBrush solidColorBrush = brush as SolidColorBrush;
      if (solidColorBrush != null)
      {
        IxvoTran.Excel.Wpf.Pattern pattern = new IxvoTran.Excel.Wpf.Pattern();
        pattern.ForegroundColor = new IxvoTran.Excel.Wpf.Color()
        {
          Rgb = new uint?(ExcelExporter.ToUint(solidColorBrush.Color))
        };
        pattern.PatternType = new IxvoTran.Excel.Wpf.PatternType?(IxvoTran.Excel.Wpf.PatternType.Solid);
        fill.PatternFill = pattern;
      }
      RadialGradientBrush radialGradientBrush = brush as RadialGradientBrush;
      if (radialGradientBrush != null && radialGradientBrush.GradientStops.Count > 0)
      {
        IxvoTran.Excel.Wpf.Gradient gradient = new IxvoTran.Excel.Wpf.Gradient();
        // The radial brush's center, radius and origin are not carried over, only its stops.
        gradient.GradientType = new IxvoTran.Excel.Wpf.GradientType?(IxvoTran.Excel.Wpf.GradientType.Path);
        foreach (GradientStop gradientStop in radialGradientBrush.GradientStops)
        {
          IxvoTran.Excel.Wpf.GradientStop stop = new IxvoTran.Excel.Wpf.GradientStop();
          stop.Color = new IxvoTran.Excel.Wpf.Color() { Rgb = new uint?(ExcelExporter.ToUint(gradientStop.Color)) };
          stop.Position = gradientStop.Offset;
          gradient.Stops.Add(stop);
        }
        fill.GradientFill = gradient;
      }
      LinearGradientBrush linearGradientBrush = brush as LinearGradientBrush;
      if (linearGradientBrush != null && linearGradientBrush.GradientStops.Count > 0)
      {
        System.Windows.Point startPoint;
        System.Windows.Point endPoint;
        // Relative points are scaled to the cell size, so the angle reflects the cell's shape.
        // Example: start (0,0) and end (1,1) on a 100x20 cell become (0,0) and (100,20).
        if (linearGradientBrush.MappingMode == BrushMappingMode.RelativeToBoundingBox)
        {
          startPoint = new System.Windows.Point(linearGradientBrush.StartPoint.X * size.Width, linearGradientBrush.StartPoint.Y * size.Height);
          endPoint = new System.Windows.Point(linearGradientBrush.EndPoint.X * size.Width, linearGradientBrush.EndPoint.Y * size.Height);
        }
        else
        {
          startPoint = linearGradientBrush.StartPoint;
          endPoint = linearGradientBrush.EndPoint;
        }
        IxvoTran.Excel.Wpf.Gradient gradient = new IxvoTran.Excel.Wpf.Gradient();
        gradient.GradientType = new IxvoTran.Excel.Wpf.GradientType?(IxvoTran.Excel.Wpf.GradientType.Linear);
        double gradientAngle = this.FindLinearGradientAngle(startPoint, endPoint);
        gradient.GradientAngle = new System.Nullable<double>(gradientAngle);
        foreach (GradientStop gradientStop in linearGradientBrush.GradientStops)
        {
          IxvoTran.Excel.Wpf.GradientStop stop = new IxvoTran.Excel.Wpf.GradientStop();
          stop.Color = new IxvoTran.Excel.Wpf.Color() { Rgb = new uint?(ExcelExporter.ToUint(gradientStop.Color)) };
          stop.Position = gradientStop.Offset;
          gradient.Stops.Add(stop);
        }
        fill.GradientFill = gradient;
      }
      return fill;
    }

    /// <summary>
    /// Returns the direction from start to end in degrees, with y pointing down as in WPF. Example:
    /// (0,0) to (1,1) gives atan(-1) = -45, negated to 45. (0,0) to (0,1) divides by zero, atan
    /// gives -90, and the result is 90. (1,0) to (0,0) has deltaX -1, so atan 0 plus 180 gives
    /// -180. Equal points give 0.
    /// </summary>
    private double FindLinearGradientAngle(System.Windows.Point start, System.Windows.Point end)
    {
      if (start == end)
        return 0.0;
      double deltaX = end.X - start.X;
      double angle = Math.Atan(-(end.Y - start.Y) / deltaX) * 180.0 / Math.PI;
      if (deltaX < 0.0)
        angle += 180.0;
      return -angle;
    }

    /// <summary>
    /// Maps a border thickness to a line style: below 1 is Medium, 1 up to 2 is Thin, 2 up to 3 is
    /// Medium, and 3 or more is Thick. RenderBorder passes only positive thicknesses.
    /// </summary>
    private IxvoTran.Excel.Wpf.LineStyle ToBorderStyle(double thickness)
    {
      if (thickness >= 0.0 && thickness < 1.0)
        return IxvoTran.Excel.Wpf.LineStyle.Medium;
      if (thickness >= 1.0 && thickness < 2.0)
        return IxvoTran.Excel.Wpf.LineStyle.Thin;
      return thickness >= 2.0 && thickness < 3.0 ? IxvoTran.Excel.Wpf.LineStyle.Medium : IxvoTran.Excel.Wpf.LineStyle.Thick;
    }

    /// <summary>
    /// These four helpers split a packed ARGB value into channels from 0 to 255; the byte casts
    /// keep only the low eight bits after each shift. Example: 0x80FF0000 gives alpha 128, red 255,
    /// green 0 and blue 0.
    /// </summary>
    private static uint GetAlpha(uint argb) => argb >> 24;

    private static uint GetRed(uint argb) => (byte) (argb >> 16);

    private static uint GetGreen(uint argb) => (byte) (argb >> 8);

    private static uint GetBlue(uint argb) => (byte) argb;

    /// <summary>
    /// Composites color a over color b as if b were opaque, so a blended result is always opaque.
    /// Each channel is a * alphaA / 255 + b * (255 - alphaA) / 255 in integer math. Example:
    /// 0x80FF0000 over white gives red 128 + 127 = 255 and green and blue 0 + 127 = 127, so
    /// 0xFFFF7F7F. A null input gives null; a missing Rgb or an opaque a returns a unchanged.
    /// </summary>
    private IxvoTran.Excel.Wpf.Color AddColors(IxvoTran.Excel.Wpf.Color a, IxvoTran.Excel.Wpf.Color b)
    {
      if (a == null || b == null)
        return null;
      if (!a.Rgb.HasValue || !b.Rgb.HasValue)
        return a;
      if (ExcelExporter.GetAlpha(a.Rgb.Value) == 255u)
        return a;
      uint alpha = 255u;
      // Each of the two terms is floored and their sum is at most 255, so each channel fits in one
      // byte and the shifts below do not overlap.
      uint red = ExcelExporter.GetRed(a.Rgb.Value) * ExcelExporter.GetAlpha(a.Rgb.Value) / 255u + (uint) ((int) ExcelExporter.GetRed(b.Rgb.Value) * (255 - (int) ExcelExporter.GetAlpha(a.Rgb.Value))) / 255u;
      uint green = ExcelExporter.GetGreen(a.Rgb.Value) * ExcelExporter.GetAlpha(a.Rgb.Value) / 255u + (uint) ((int) ExcelExporter.GetGreen(b.Rgb.Value) * (255 - (int) ExcelExporter.GetAlpha(a.Rgb.Value))) / 255u;
      uint blue = ExcelExporter.GetBlue(a.Rgb.Value) * ExcelExporter.GetAlpha(a.Rgb.Value) / 255u + (uint) ((int) ExcelExporter.GetBlue(b.Rgb.Value) * (255 - (int) ExcelExporter.GetAlpha(a.Rgb.Value))) / 255u;
      return new IxvoTran.Excel.Wpf.Color()
      {
        Rgb = new uint?(alpha << 24 | red << 16 | green << 8 | blue)
      };
    }

    /// <summary>
    /// Combines a new fill (first) with the fill already on the cell (second). A missing existing
    /// fill is taken as solid white. Gradient over gradient keeps the new gradient; a gradient and
    /// a solid pattern are mixed stop by stop, with the new fill on top; pattern over pattern
    /// composites the two colors. A first fill with neither part yields an empty fill.
    /// </summary>
    private IxvoTran.Excel.Wpf.Fill JoinFills(IxvoTran.Excel.Wpf.Fill first, IxvoTran.Excel.Wpf.Fill second)
    {
      if (second == null)
      {
        IxvoTran.Excel.Wpf.Fill fill = new IxvoTran.Excel.Wpf.Fill();
        IxvoTran.Excel.Wpf.Pattern pattern = new IxvoTran.Excel.Wpf.Pattern();
        pattern.ForegroundColor = new IxvoTran.Excel.Wpf.Color()
        {
          Rgb = new uint?(ExcelExporter.ToUint(System.Windows.Media.Colors.White))
        };
        pattern.PatternType = new IxvoTran.Excel.Wpf.PatternType?(IxvoTran.Excel.Wpf.PatternType.Solid);
        fill.PatternFill = pattern;
        second = fill;
      }
      if (first == null)
        return second;
      IxvoTran.Excel.Wpf.Pattern patternFill = null;
      IxvoTran.Excel.Wpf.Gradient gradientFill = null;
      if (first.GradientFill != null)
      {
        if (second.GradientFill != null)
        {
          gradientFill = first.GradientFill;
        }
        else if (second.PatternFill != null)
        {
          gradientFill = this.AddGradientAndPattern(first.GradientFill, second.PatternFill);
        }
        else
        {
          gradientFill = first.GradientFill;
        }
      }
      else if (first.PatternFill != null)
      {
        if (second.GradientFill != null)
        {
          // The new solid color goes over each stop of the existing gradient; the result keeps
          // that gradient's type and angle.
          gradientFill = this.AddGradientAndPattern(first.PatternFill, second.GradientFill);
        }
        else if (second.PatternFill != null)
        {
          IxvoTran.Excel.Wpf.Pattern pattern = new IxvoTran.Excel.Wpf.Pattern();
          pattern.ForegroundColor = this.AddColors(first.PatternFill.ForegroundColor, second.PatternFill.ForegroundColor);
          pattern.PatternType = new IxvoTran.Excel.Wpf.PatternType?(IxvoTran.Excel.Wpf.PatternType.Solid);
          patternFill = pattern;
        }
        else
          patternFill = first.PatternFill;
      }
      return new IxvoTran.Excel.Wpf.Fill() { PatternFill = patternFill, GradientFill = gradientFill };
    }

    /// <summary>
    /// Copies the gradient's type, angle and stop positions, and sets each stop to the pattern
    /// color composited over the stop's color. JoinFills uses it when a solid fill lands on an
    /// existing gradient.
    /// </summary>
    private IxvoTran.Excel.Wpf.Gradient AddGradientAndPattern(IxvoTran.Excel.Wpf.Pattern first, IxvoTran.Excel.Wpf.Gradient second)
    {
      IxvoTran.Excel.Wpf.Gradient gradient = new IxvoTran.Excel.Wpf.Gradient();
      gradient.GradientType = second.GradientType;
      gradient.GradientAngle = second.GradientAngle;
      foreach (IxvoTran.Excel.Wpf.GradientStop stop in second.Stops)
      {
        IxvoTran.Excel.Wpf.GradientStop gradientStop = new IxvoTran.Excel.Wpf.GradientStop();
        gradientStop.Position = stop.Position;
        gradientStop.Color = this.AddColors(first.ForegroundColor, stop.Color);
        gradient.Stops.Add(gradientStop);
      }
      return gradient;
    }

    /// <summary>
    /// Copies the gradient's type, angle and stop positions, and composites each stop over the
    /// pattern color. JoinFills uses it when a new gradient lands on an existing solid fill; opaque
    /// stops come through unchanged.
    /// </summary>
    private IxvoTran.Excel.Wpf.Gradient AddGradientAndPattern(IxvoTran.Excel.Wpf.Gradient first, IxvoTran.Excel.Wpf.Pattern second)
    {
      IxvoTran.Excel.Wpf.Gradient gradient = new IxvoTran.Excel.Wpf.Gradient();
      gradient.GradientType = first.GradientType;
      gradient.GradientAngle = first.GradientAngle;
      foreach (IxvoTran.Excel.Wpf.GradientStop stop in first.Stops)
      {
        IxvoTran.Excel.Wpf.GradientStop gradientStop = new IxvoTran.Excel.Wpf.GradientStop();
        gradientStop.Position = stop.Position;
        gradientStop.Color = this.AddColors(stop.Color, second.ForegroundColor);
        gradient.Stops.Add(gradientStop);
      }
      return gradient;
    }

    /// <summary>
    /// Packs a WPF color as ARGB with alpha in the top byte. Example: Colors.White gives
    /// 0xFFFFFFFF.
    /// </summary>
    private static uint ToUint(System.Windows.Media.Color color)
    {
      return (uint) color.A << 24 | (uint) color.R << 16 | (uint) color.G << 8 | (uint) color.B;
    }

    /// <summary>
    /// Returns plain text when no Run in the tree has local formatting, and otherwise a rich-text
    /// item with one run per Run and per LineBreak. HasSpans picks the branch, and both branches
    /// walk into nested Spans.
    /// </summary>
    private IxvoTran.Excel.Wpf.StringItem ToStringItem(InlineCollection inlines)
    {
      if (!this.HasSpans(inlines))
        return new IxvoTran.Excel.Wpf.StringItem(this.ToString(inlines));
      IxvoTran.Excel.Wpf.StringItem stringItem = new IxvoTran.Excel.Wpf.StringItem();
      this.AddSpans(inlines, stringItem);
      return stringItem;
    }

    /// <summary>
    /// Searches depth-first for any Run with a local font family, size, style, weight, foreground
    /// or text decorations, including Runs inside nested Spans, and stops at the first one found.
    /// Formatting set on a Span itself is not checked, only on its Runs; LineBreaks and other
    /// inline types never count.
    /// </summary>
    private bool HasSpans(InlineCollection inlines)
    {
      foreach (Inline inline in inlines)
      {
        switch (inline)
        {
          case LineBreak _:
            continue;
          case Run run:
            if (run.ReadLocalValue(TextElement.FontFamilyProperty) != DependencyProperty.UnsetValue | run.ReadLocalValue(TextElement.FontSizeProperty) != DependencyProperty.UnsetValue | run.ReadLocalValue(TextElement.FontStyleProperty) != DependencyProperty.UnsetValue | run.ReadLocalValue(TextElement.FontWeightProperty) != DependencyProperty.UnsetValue | run.ReadLocalValue(TextElement.ForegroundProperty) != DependencyProperty.UnsetValue | run.ReadLocalValue(Inline.TextDecorationsProperty) != DependencyProperty.UnsetValue)
            {
              return true;
            }
            continue;
          case Span span:
            if (this.HasSpans(span.Inlines))
            {
              return true;
            }
            continue;
          default:
            continue;
        }
      }
      return false;
    }

    /// <summary>
    /// Flattens the inline tree into rich-text runs in document order. Each Run contributes its
    /// effective font, size, color, italic, bold and underline, so values inherited from an
    /// enclosing Span are exported too. Each LineBreak becomes a CRLF run, and other inline types
    /// are dropped.
    /// </summary>
    private void AddSpans(InlineCollection inlines, IxvoTran.Excel.Wpf.StringItem stringItem)
    {
      foreach (Inline inline in inlines)
      {
        switch (inline)
        {
          case LineBreak _:
            stringItem.Items.Add(new IxvoTran.Excel.Wpf.RichTextRun()
            {
              Value = "\r\n"
            });
            continue;
          case Run run:
            IxvoTran.Excel.Wpf.RichTextRun richTextRun = new IxvoTran.Excel.Wpf.RichTextRun();
            richTextRun.Value = run.Text;
            richTextRun.RunProperties = new IxvoTran.Excel.Wpf.RunProperties();
            richTextRun.RunProperties.Font = run.FontFamily.Source;
            // Uses the same conversion from device-independent units to points as the cell font:
            // 16 becomes 12.
            richTextRun.RunProperties.FontSize = new System.Nullable<double>(run.FontSize * 72.0 / 96.0);
            richTextRun.RunProperties.Color = this.ToColor(run.Foreground);
            if (run.FontStyle == System.Windows.FontStyles.Italic)
              richTextRun.RunProperties.Italic = new System.Nullable<bool>(true);
            // Only exactly Bold is marked here, whereas the cell font also accepts SemiBold and
            // ExtraBold.
            if (run.FontWeight == FontWeights.Bold)
              richTextRun.RunProperties.Bold = new System.Nullable<bool>(true);
            if (run.TextDecorations == TextDecorations.Underline)
              richTextRun.RunProperties.Underline = new System.Nullable<bool>(true);
            stringItem.Items.Add(richTextRun);
            continue;
          case Span span:
            this.AddSpans(span.Inlines, stringItem);
            continue;
          default:
            continue;
        }
      }
    }

    /// <summary>
    /// Concatenates the text of Runs in document order, recursing into Spans and writing CRLF for
    /// each LineBreak; other inlines add nothing. An empty collection gives an empty string.
    /// </summary>
    private string ToString(InlineCollection inlines)
    {
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      foreach (Inline inline in inlines)
      {
        switch (inline)
        {
          case LineBreak _:
            stringBuilder.Append("\r\n");
            break;
          case Run run:
            stringBuilder.Append(run.Text);
            break;
          case Span span:
            stringBuilder.Append(this.ToString(span.Inlines));
            break;
        }
      }
      return stringBuilder.ToString();
    }
  }
}
