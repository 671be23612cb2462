/*
 * Rebuilds a paginated report as one Excel worksheet by collecting each page's drawn WPF elements
 * into a single grid and turning that grid into rows, columns, styled cells and pictures. The base
 * class drives BeginPage, drawElement and EndPage per page; they stack pages vertically in one
 * running coordinate space and record each page's top edge as a page-break position. After the
 * pages are drawn, RemoveFirstPageBreak runs the grid computation, and SaveToExcel sizes rows and
 * columns from the grid's cumulative edges and maps each element to a border/fill style, text
 * cell, picture or rendered bitmap. Helpers convert WPF brushes, colours, thicknesses and inlines
 * into their Excel counterparts and blend overlapping fills.
 */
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

/// <summary>
/// Holds the layout state that the page callbacks build up and that SaveToExcel later reads, so one
/// instance serves one export.
/// </summary>
class ExcelPageExporter : ReportPageLayoutBase
{
	Report report;
	/// <summary>
	/// Horizontal origin of the page being drawn, in pixels; it carries the left margin only
	/// between BeginPage and EndPage.
	/// </summary>
	double currentPageX;
	/// <summary>
	/// Vertical origin of the page being drawn, in pixels; it grows by each page's height and top
	/// margin and is never reduced.
	/// </summary>
	double currentPageY;
	GridLayout phGrid;
	/// <summary>
	/// Height of the page currently being laid out; it is added to currentPageY at the next
	/// BeginPage, so 0 marks that no page has started yet.
	/// </summary>
	double wideRowHeight;
	/// <summary>
	/// Page start positions in points; SaveToExcel puts a page break after any row whose cumulative
	/// edge matches one of them.
	/// </summary>
	List<double> print_areas;

	public ExcelPageExporter(Report report)
		: base(report)
	{
		this.report = report;

		currentPageX = 0;
		currentPageY = 0;

		phGrid = new GridLayout();
		// MinCellSize also acts as the tolerance in DoubleEquals when row edges are matched
		// against page breaks.
		phGrid.MinCellSize = 0.5;
		phGrid.MaxCellSize = 540;

		wideRowHeight = 0;
		print_areas = new List<double>();
	}

	#region Exporting

	protected override void BeginPage(Size desiredSize)
	{
		// Moves below the previous page before recording this page's top edge. Example with a top
		// margin of 50 px: page one records edge 0 and leaves Y at 50; if page one was 1056 px
		// high, page two sets Y to 1106 and records 829.5 pt.
		if (wideRowHeight != 0)
			currentPageY += wideRowHeight;

		// Calculate actual row height in points
		double actualRowHeight = CvtPix2Cm(currentPageY);

		// Add the break after the row
		print_areas.Add(actualRowHeight);

		// Feed in the grid
		phGrid.AddRowEdge(actualRowHeight);

		// Remembered so the next BeginPage can step past this page.
		wideRowHeight = desiredSize.Height;

		// Adjust the position to include the body
		currentPageX += report.Options.PageMargins.Left;
		// The top margin is not undone in EndPage, so it stays in currentPageY and is counted
		// again before the next page's edge.
		currentPageY += report.Options.PageMargins.Top;
	}

	/// <summary>
	/// Removes only the left margin, returning X to 0 so every page starts at the same column
	/// position.
	/// </summary>
	protected override void EndPage()
	{
		// Clear the page margins
		currentPageX -= report.Options.PageMargins.Left;
	}

	/// <summary>
	/// Places the element in the shared coordinate space by adding the page origin to its offset
	/// within the page.
	/// </summary>
	protected override void drawElement(UIElement element, double deltaX, double deltaY)
	{
		phGrid.AddElement(element, currentPageX + deltaX, currentPageY + deltaY);
	}
	#endregion

	/// <summary>
	/// Empties the grid; print_areas and the page position fields are left unchanged.
	/// </summary>
	public void ClearGrid()
	{
		phGrid.Reset();
	}

	/// <summary>
	/// Drops the first recorded break, which is the top edge of the first page, so no break is set
	/// before the first page's content.
	/// </summary>
	public void RemoveFirstPageBreak()
	{
		if (print_areas.Count > 0)
			print_areas.RemoveAt(0);

		// ComputeGrid is called only here within this class, so this method must run after the
		// pages are drawn and before SaveToExcel reads the grid.
		phGrid.ComputeGrid();
	}

	/// <summary>
	/// Takes a cumulative row edge in points, not an index, and reports whether it lies within
	/// tolerance of any recorded page start.
	/// </summary>
	bool IsRowIndexOnPageBreak(double height)
	{
		foreach (double val in print_areas)
		{
			if (DoubleEquals(val, height))
				return true;
		}
		return false;
	}

	bool DoubleEquals(double val, double height)
	{
		// Example: with MinCellSize 0.5, an edge at 829.3 matches a break at 829.5, while 830.1
		// does not.
		return Math.Abs(val - height) <= phGrid.MinCellSize;
	}

	public void SaveToExcel(string fileName)
	{
		Document excelDocument = new Document();
		// Everything goes into one sheet; page separation comes only from the row page breaks set
		// below.
		Worksheet currentWorksheet = excelDocument.Workbook.Worksheets.Add("");

		currentWorksheet.PageSetup = new PageSetupSettings()
		{
			Orientation = PageOrientation.Portrait,
			PaperSize = PaperSize.Letter,
		};

		// All margins are zero because the report's own page margins were already laid into the
		// grid coordinates by BeginPage.
		currentWorksheet.PageMargins = new PageMargins()
		{
			Left = 0,
			Top = 0,
			Right = 0,
			Bottom = 0,
			Header = 0,
			Footer = 0
		};

		// RowHeights holds cumulative edges, so each row's height is the difference from the
		// previous edge. Example: edges 10, 25, 40 give rows of 10, 15 and 15.
		double prevHeight = 0;
		// set rows height and page breaks
		for(int rowIndex = 0; rowIndex < phGrid.RowHeights.Count; rowIndex++)
		{
			Row row = currentWorksheet.Row(rowIndex);
			row.Height = phGrid.RowHeights[rowIndex] - prevHeight;

			// The break goes after the row whose bottom edge coincides with the next page's top
			// edge.
			if (IsRowIndexOnPageBreak(phGrid.RowHeights[rowIndex]))
				row.PageBreakAfter = true;

			prevHeight = phGrid.RowHeights[rowIndex];
		}

		// prevHeight is reused here as the previous cumulative column edge, turning ColumnWidths
		// into per-column widths.
		prevHeight = 0;
		//set columns widths
		for (int colIndex = 0; colIndex < phGrid.ColumnWidths.Count; colIndex++)
		{
			currentWorksheet.Column(colIndex).Width = phGrid.ColumnWidths[colIndex] - prevHeight;
			prevHeight = phGrid.ColumnWidths[colIndex];
		}

		// Each element is tried in order as a Border, TextBlock and Image; the first handler that
		// accepts it ends the chain and anything left is rendered to a bitmap.
		foreach (UIElement ele in phGrid.Elements)
		{
			int row = phGrid.GetRow(ele);
			int column = phGrid.GetColumn(ele);
			int verticalCoveringCells = phGrid.GetRowSpan(ele);
			int horizontalCoveringCells = phGrid.GetColumnSpan(ele);

			if (IsBorderElement(ele, currentWorksheet, row, column, verticalCoveringCells, horizontalCoveringCells))
				continue;

			if (IsTextBlockElement(ele, currentWorksheet, row, column, verticalCoveringCells, horizontalCoveringCells))
				continue;

			if (IsImageElement(ele, currentWorksheet, row, column, verticalCoveringCells, horizontalCoveringCells))
				continue;

			//visual
			IsVisualElement(ele, currentWorksheet, row, column, verticalCoveringCells, horizontalCoveringCells);
		}

		// Text cells from different elements can request overlapping merges. With Ignore, the
		// intersecting merges are dropped when saving rather than the save failing.
		SerializationOptions options = new SerializationOptions
		{
			IntersectingMergeCellsHandling = IntersectingMergeCellsHandling.Ignore
		};

		excelDocument.Save(fileName, options);
	}

	/// <summary>
	/// Returns false only when the element is not a Border; otherwise it styles the covered cells,
	/// handles the child and returns true.
	/// </summary>
	bool IsBorderElement(UIElement ele, Worksheet currentWorksheet, int row, int column, int verticalCoveringCells, int horizontalCoveringCells)
	{
		System.Windows.Controls.Border border = ele as System.Windows.Controls.Border;
		if (border == null)
			return false;

		if (border.BorderBrush != null || border.Background != null)
		{
			// The span counts are treated as extra cells beyond the first, so both loops are
			// inclusive. Example: row 2 with span 1 styles rows 2 and 3.
			for (int r = row; r <= row + verticalCoveringCells; r++)
			{
				for (int c = column; c <= column + horizontalCoveringCells; c++)
				{
					// Cell takes the column first and the row second.
					Cell cell = currentWorksheet.Cell(c, r);
					IxvoTran.Excel.Wpf.Style style = cell.Style;
					if (style == null)
						style = new IxvoTran.Excel.Wpf.Style();

					if (border.Background != null)
					{
						// The cell's own size is passed so a relatively mapped linear gradient
						// gets its angle from that cell's proportions.
						Fill fill = BrushToFill(border.Background, new Size(phGrid.GetColumnWidth(c), phGrid.GetRowHeight(r)));
						// The new fill is layered over any fill the cell already has, so
						// overlapping semi-transparent backgrounds blend instead of replacing each
						// other.
						style.Fill = CombineFills(fill, style.Fill);
					}

					if (border.BorderBrush != null)
					{
						// Border sides are set only on the outer edges of the covered block, so a
						// box spanning several cells draws one outline rather than a grid of
						// lines.
						bool firstColumn = c == column;
						bool firstRow = r == row;

						bool lastColumn = c == column + horizontalCoveringCells;
						bool lastRow = r == row + verticalCoveringCells;

						// Existing border sides on the cell are kept and only the sides this
						// element draws are replaced.
						IxvoTran.Excel.Wpf.Border rangeBorder = style.Border;

						if (rangeBorder == null)
							rangeBorder = new IxvoTran.Excel.Wpf.Border();

						if ((border.BorderThickness.Left > 0) && firstColumn)
						{
							rangeBorder.Left = new BorderSide()
							{
								Color = BrushToColor(border.BorderBrush),
								LineStyle = ThicknessToLineStyle(border.BorderThickness.Left)
							};
						}

						if ((border.BorderThickness.Top > 0) && firstRow)
						{
							rangeBorder.Top = new BorderSide()
							{
								Color = BrushToColor(border.BorderBrush),
								LineStyle = ThicknessToLineStyle(border.BorderThickness.Top)
							};
						}

						if ((border.BorderThickness.Right > 0) && lastColumn)
						{
							rangeBorder.Right = new BorderSide()
							{
								Color = BrushToColor(border.BorderBrush),
								LineStyle = ThicknessToLineStyle(border.BorderThickness.Right)
							};
						}

						if ((border.BorderThickness.Bottom > 0) && lastRow)
						{
							rangeBorder.Bottom = new BorderSide()
							{
								Color = BrushToColor(border.BorderBrush),
								LineStyle = ThicknessToLineStyle(border.BorderThickness.Bottom)
							};
						}

						style.Border = rangeBorder;
					}

					cell.Style = style;
				}
			}
		}

		// The child shares the Border's cell block; a null child fails every type check and the
		// method still returns true.
		if (IsBorderElement(border.Child, currentWorksheet, row, column, verticalCoveringCells, horizontalCoveringCells))
			return true;

		if (IsTextBlockElement(border.Child, currentWorksheet, row, column, verticalCoveringCells, horizontalCoveringCells))
			return true;

		// A child that is none of Border, TextBlock or Image is not exported.
		IsImageElement(border.Child, currentWorksheet, row, column, verticalCoveringCells, horizontalCoveringCells);

		return true;
	}

	/// <summary>
	/// Returns false only for non-TextBlock elements; a TextBlock always yields one value cell at
	/// the block's top-left cell.
	/// </summary>
	bool IsTextBlockElement(UIElement ele, Worksheet currentWorksheet, int row, int column, int verticalCoveringCells, int horizontalCoveringCells)
	{
		TextBlock label = ele as TextBlock;

		if (label == null)
			return false;

		StringItem label_content = ExtractTB_Content(label.Inlines);

		Cell cell = currentWorksheet.Cell(column, row);

		cell.Value = label_content;
		cell.Type = CellType.InlineString;

		// Empty text leaves the cell unmerged, so its covered cells stay free for other content.
		if (!string.IsNullOrEmpty(label_content.ToString()))
		{
			cell.MergeAcross = horizontalCoveringCells;
			cell.MergeDown = verticalCoveringCells;
		}

		IxvoTran.Excel.Wpf.Style style = cell.Style;
		if (style == null)
			style = new IxvoTran.Excel.Wpf.Style();

		// The alignment is replaced on every call, discarding any alignment the cell already had.
		style.Alignment = new Alignment();
		switch (label.HorizontalAlignment)
		{
			case System.Windows.HorizontalAlignment.Center:
				style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Center;
				break;
			case System.Windows.HorizontalAlignment.Left:
				style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Left;
				break;
			case System.Windows.HorizontalAlignment.Right:
				style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Right;
				break;
			// With a stretched block the text's own TextAlignment decides the placement; Justify
			// and other values leave the horizontal alignment unset.
			case System.Windows.HorizontalAlignment.Stretch:
				switch (label.TextAlignment)
				{
					case TextAlignment.Center:
						style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Center;
						break;
					case TextAlignment.Left:
						style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Left;
						break;
					case TextAlignment.Right:
						style.Alignment.HorizontalAlignment = IxvoTran.Excel.Wpf.HorizontalAlignment.Right;
						break;
				}
				break;
		}

		switch (label.VerticalAlignment)
		{
			case System.Windows.VerticalAlignment.Bottom:
				style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Bottom;
				break;
			case System.Windows.VerticalAlignment.Center:
				style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Center;
				break;
			case System.Windows.VerticalAlignment.Stretch:
				// Stretch maps to Top, the same as Top.
				style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Top;
				break;
			case System.Windows.VerticalAlignment.Top:
				style.Alignment.VerticalAlignment = IxvoTran.Excel.Wpf.VerticalAlignment.Top;
				break;
		}

		if (label.TextWrapping == System.Windows.TextWrapping.Wrap)
			style.Alignment.WrapText = true;

		// Only locally set font properties are copied, so inherited or default values leave the
		// cell on the workbook's default font.
		FontFamily fontFamily = null;
		if (label.ReadLocalValue(TextBlock.FontFamilyProperty) != DependencyProperty.UnsetValue)
			fontFamily = label.FontFamily;

		double? fontSize = null;
		if (label.ReadLocalValue(TextBlock.FontSizeProperty) != DependencyProperty.UnsetValue)
			fontSize = label.FontSize;

		FontWeight? fontWeight = null;
		if (label.ReadLocalValue(TextBlock.FontWeightProperty) != DependencyProperty.UnsetValue)
			fontWeight = label.FontWeight;

		FontStyle? fontStyle = null;
		if (label.ReadLocalValue(TextBlock.FontStyleProperty) != DependencyProperty.UnsetValue)
			fontStyle = label.FontStyle;

		System.Windows.Media.Brush brush = null;
		if (label.ReadLocalValue(TextBlock.ForegroundProperty) != DependencyProperty.UnsetValue)
			brush = label.Foreground;

		// When any local font property exists the cell gets a fresh Font holding only those
		// properties.
		if (fontFamily != null || fontSize.HasValue || fontWeight.HasValue || fontStyle.HasValue || brush != null)
		{
			style.Font = new Font();

			if (fontFamily != null)
				style.Font.FontName = fontFamily.Source;

			if (fontSize.HasValue)
				style.Font.FontSize = fontSize.Value * 72 / 96;

			if (fontWeight.HasValue)
				style.Font.Bold = fontWeight.Value == FontWeights.Bold || fontWeight.Value == FontWeights.SemiBold || fontWeight.Value == FontWeights.ExtraBold;

			if (fontStyle.HasValue)
				style.Font.Italic = fontStyle.Value == FontStyles.Italic;

			if (brush != null)
				style.Font.Color = BrushToColor(brush);
		}

		cell.Style = style;

		return true;
	}

	/// <summary>
	/// Returns false only for non-Image elements; an Image always adds one picture, positioned and
	/// possibly trimmed to honour Stretch.Uniform and alignment.
	/// </summary>
	bool IsImageElement(UIElement ele, Worksheet currentWorksheet, int row, int column, int verticalCoveringCells, int horizontalCoveringCells)
	{
		System.Windows.Controls.Image image_wpf = ele as System.Windows.Controls.Image;
		if (image_wpf == null)
			return false;

		Picture excelImage = currentWorksheet.Drawing().AddPicture();

		excelImage.Source = image_wpf.Source;

		// By default the picture fills the whole covered block, with ToColumn and ToRow one past
		// the last covered cell.
		excelImage.FromColumn = column;
		excelImage.FromRow = row;
		excelImage.ToColumn = column + horizontalCoveringCells + 1;
		excelImage.ToRow = row + verticalCoveringCells + 1;
		excelImage.FromColumnOffset = 1;
		excelImage.FromRowOffset = 1;

		UIElement current = ele;
		RotateTransform rotateTransform = null;
		// Checks the element itself first, then each visual ancestor, taking the first
		// RotateTransform found as the picture's rotation.
		do
		{
			rotateTransform = current.RenderTransform as RotateTransform;
			current = VisualTreeHelper.GetParent(current) as UIElement;
		} while (rotateTransform == null && current != null);

		if (rotateTransform != null)
			excelImage.RotationAngle = rotateTransform.Angle;

		// Because the grid edges are cumulative, the edge before ToColumn minus the edge before
		// FromColumn is the block's total width. Example: edges 50, 120, 200 with From 1 and To 3
		// give 200 - 50 = 150.
		double available_width = (excelImage.ToColumn == 0 ? 0 : phGrid.ColumnWidths[excelImage.ToColumn - 1]) -
							   (excelImage.FromColumn == 0 ? 0 : phGrid.ColumnWidths[excelImage.FromColumn - 1]);
		double available_height = (excelImage.ToRow == 0 ? 0 : phGrid.RowHeights[excelImage.ToRow - 1]) -
								(excelImage.FromRow == 0 ? 0 : phGrid.RowHeights[excelImage.FromRow - 1]);

		Stretch stretch = image_wpf.Stretch;

		switch (stretch)
		{
			case Stretch.Uniform:
				double required_size_w = 0;
				double required_size_h = 0;

				// Pixel dimensions come only from a BitmapImage source; any other source leaves
				// them at 0 and skips the Uniform adjustment.
				if (image_wpf.Source is BitmapImage bmp)
				{
					required_size_w = bmp.PixelWidth;
					required_size_h = bmp.PixelHeight;
				}

				if (required_size_h > 0 && available_height > 0)
				{
					double image_aspect_ratio = required_size_w / required_size_h;
					double availableSpace_aspect_ratio = available_width / available_height;
					double res_width = 0;
					double res_height = 0;
					double extraSpaceOnNotFullyUtilized = 0;

					// An image relatively narrower than the block is scaled to full height with
					// spare width; otherwise to full width with spare height. Example: a 100 x 100
					// image in a 200 x 100 block ends up 100 x 100 with 100 spare width.
					if (image_aspect_ratio < availableSpace_aspect_ratio)
					{
						res_height = available_height;
						res_width = res_height * image_aspect_ratio;
						extraSpaceOnNotFullyUtilized = available_width - res_width;
					}
					else
					{
						res_width = available_width;
						res_height = res_width / image_aspect_ratio;
						extraSpaceOnNotFullyUtilized = available_height - res_height;
					}

					if (image_aspect_ratio < availableSpace_aspect_ratio)
					{
						switch (image_wpf.HorizontalAlignment)
						{
							// Left alignment trims the spare width from the right end: whole
							// columns are dropped from the end while they fit in the remainder,
							// and the rest becomes an offset into the last kept column.
							case System.Windows.HorizontalAlignment.Left:
								int i = excelImage.ToColumn - 1;

								while (phGrid.GetColumnWidth(i) < extraSpaceOnNotFullyUtilized)
								{
									extraSpaceOnNotFullyUtilized -= phGrid.GetColumnWidth(i);
									i--;
								}

								if (extraSpaceOnNotFullyUtilized == 0)
									excelImage.ToColumn = i + 1;
								else
								{
									excelImage.ToColumn = i;
									// Example: spare 100, last column 60 and the one before it 80;
									// 60 is dropped, leaving 40, so the picture ends in the
									// 80-wide column at offset 80 - 40 + 1 = 41.
									excelImage.ToColumnOffset = phGrid.GetColumnWidth(i) - extraSpaceOnNotFullyUtilized + 1;
								}
								break;

							case System.Windows.HorizontalAlignment.Stretch:
							case System.Windows.HorizontalAlignment.Center:
								// Centred and stretched images split the spare space in half,
								// trimming one half from the right end and the other from the left
								// start.
								double available_h = extraSpaceOnNotFullyUtilized / 2;
								extraSpaceOnNotFullyUtilized = available_h;
								int j = excelImage.ToColumn - 1;

								while (phGrid.GetColumnWidth(j) < extraSpaceOnNotFullyUtilized)
								{
									extraSpaceOnNotFullyUtilized -= phGrid.GetColumnWidth(j);
									j--;
								}

								if (extraSpaceOnNotFullyUtilized == 0)
									excelImage.ToColumn = j + 1;
								else
								{
									excelImage.ToColumn = j;
									excelImage.ToColumnOffset = phGrid.GetColumnWidth(j) - extraSpaceOnNotFullyUtilized + 1;
								}

								extraSpaceOnNotFullyUtilized = available_h;
								// The left half moves the start forward over whole columns,
								// leaving the remainder as an offset into the new first column.
								int k = excelImage.FromColumn;

								while (phGrid.GetColumnWidth(k) < extraSpaceOnNotFullyUtilized)
								{
									extraSpaceOnNotFullyUtilized -= phGrid.GetColumnWidth(k);
									k++;
								}

								excelImage.FromColumn = k;
								excelImage.FromColumnOffset = extraSpaceOnNotFullyUtilized;
								break;

							// Right alignment keeps the right end and moves only the start forward
							// by the full spare width.
							case System.Windows.HorizontalAlignment.Right:
								int m = excelImage.FromColumn;

								while (phGrid.GetColumnWidth(m) < extraSpaceOnNotFullyUtilized)
								{
									extraSpaceOnNotFullyUtilized -= phGrid.GetColumnWidth(m);
									m++;
								}

								excelImage.FromColumn = m;
								excelImage.FromColumnOffset = extraSpaceOnNotFullyUtilized;
								break;
						}
					}
					else
					{
						// The spare space is vertical here, so the same trimming runs over rows
						// driven by VerticalAlignment: Top trims the bottom, Bottom moves the
						// start down and Center or Stretch does both by half.
						switch (image_wpf.VerticalAlignment)
						{
							case System.Windows.VerticalAlignment.Top:
								int i = excelImage.ToRow - 1;
								while (phGrid.GetRowHeight(i) < extraSpaceOnNotFullyUtilized)
								{
									extraSpaceOnNotFullyUtilized -= phGrid.GetRowHeight(i);
									i--;
								}

								if (extraSpaceOnNotFullyUtilized == 0)
									excelImage.ToRow = i + 1;
								else
								{
									excelImage.ToRow = i;
									excelImage.ToRowOffset = phGrid.GetRowHeight(i) - extraSpaceOnNotFullyUtilized + 1;
								}
								break;

							case System.Windows.VerticalAlignment.Stretch:
							case System.Windows.VerticalAlignment.Center:
								double available_h = extraSpaceOnNotFullyUtilized / 2;
								extraSpaceOnNotFullyUtilized = available_h;

								int j = excelImage.ToRow - 1;

								while (phGrid.GetRowHeight(j) < extraSpaceOnNotFullyUtilized)
								{
									extraSpaceOnNotFullyUtilized -= phGrid.GetRowHeight(j);
									j--;
								}

								if (extraSpaceOnNotFullyUtilized == 0)
									excelImage.ToRow = j + 1;
								else
								{
									excelImage.ToRow = j;
									excelImage.ToRowOffset = phGrid.GetRowHeight(j) - extraSpaceOnNotFullyUtilized + 1;
								}

								extraSpaceOnNotFullyUtilized = available_h;
								int k = excelImage.FromRow;

								while (phGrid.GetRowHeight(k) < extraSpaceOnNotFullyUtilized)
								{
									extraSpaceOnNotFullyUtilized -= phGrid.GetRowHeight(k);
									k++;
								}

								excelImage.FromRow = k;
								excelImage.FromRowOffset = extraSpaceOnNotFullyUtilized;
								break;

							case System.Windows.VerticalAlignment.Bottom:
								int m = excelImage.FromRow;

								while (phGrid.GetRowHeight(m) < extraSpaceOnNotFullyUtilized)
								{
									extraSpaceOnNotFullyUtilized -= phGrid.GetRowHeight(m);
									m++;
								}

								excelImage.FromRow = m;
								excelImage.FromRowOffset = extraSpaceOnNotFullyUtilized;
								break;
						}
					}
				}

				break;
			// Fill, UniformToFill and None keep the picture stretched over the whole covered
			// block.
			case Stretch.Fill:
				break;
			case Stretch.UniformToFill:
				break;
			case Stretch.None:
				break;
		}

		return true;
	}

	/// <summary>
	/// Handles anything not caught earlier by rendering it to a bitmap picture; elements that are
	/// not FrameworkElements are skipped.
	/// </summary>
	bool IsVisualElement(UIElement ele, Worksheet currentWorksheet, int row, int column, int verticalCoveringCells, int horizontalCoveringCells)
	{
		FrameworkElement fmEle = ele as FrameworkElement;
		if (fmEle == null)
			return false;

		// The element is measured and arranged at its own rounded-up size outside any layout so it
		// can be rendered standalone. An element without an explicit Width or Height has NaN there
		// and is measured unconstrained on that axis.
		fmEle.Measure(new System.Windows.Size(double.IsNaN(fmEle.Width) ? double.PositiveInfinity : Math.Ceiling(fmEle.Width),
			double.IsNaN(fmEle.Height) ? double.PositiveInfinity : Math.Ceiling(fmEle.Height)));
		// Arranging at the desired size gives ActualWidth and ActualHeight values to size the
		// bitmap from.
		fmEle.Arrange(new Rect(0, 0, fmEle.DesiredSize.Width, fmEle.DesiredSize.Height));

		// The bitmap is rendered at 96 DPI, so one device-independent unit becomes one pixel.
		RenderTargetBitmap renderBMP = new RenderTargetBitmap((int)Math.Ceiling(fmEle.ActualWidth), (int)Math.Ceiling(fmEle.ActualHeight), 96, 96, PixelFormats.Pbgra32);
		renderBMP.Render(ele);

		// The bitmap is anchored over the whole covered block like an unadjusted Image.
		Picture renderedImage = currentWorksheet.Drawing().AddPicture();

		renderedImage.Source = renderBMP;

		renderedImage.FromColumn = column;
		renderedImage.FromRow = row;
		renderedImage.ToColumn = column + horizontalCoveringCells + 1;
		renderedImage.ToRow = row + verticalCoveringCells + 1;
		renderedImage.FromColumnOffset = 1;
		renderedImage.FromRowOffset = 1;

		return true;
	}

	#region Helpers

	/// <summary>
	/// Converts pixels to points
	/// </summary>
	double CvtPix2Cm(double pix)
	{
		// 96 pixels per inch against 72 points per inch. Example: 1056 px becomes 792 pt.
		return pix / 96 * 72;
	}

	/// <summary>
	/// Solid brushes give their colour and gradients their first stop's colour; other brushes and
	/// empty gradients give null.
	/// </summary>
	IxvoTran.Excel.Wpf.Color BrushToColor(System.Windows.Media.Brush value)
	{
		var solidColor = value as SolidColorBrush;
		if (solidColor != null)
			return new IxvoTran.Excel.Wpf.Color{Rgb = UInt32ToARGBColor(solidColor.Color)};

		var linearBrush = value as LinearGradientBrush;
		if (linearBrush != null && linearBrush.GradientStops.Count > 0)
			return new IxvoTran.Excel.Wpf.Color {Rgb = UInt32ToARGBColor(linearBrush.GradientStops[0].Color) };

		RadialGradientBrush radialBrush = value as RadialGradientBrush;
		if (radialBrush != null && radialBrush.GradientStops.Count > 0)
			return new IxvoTran.Excel.Wpf.Color { Rgb = UInt32ToARGBColor(radialBrush.GradientStops[0].Color) };

		return null;
	}

	/// <summary>
	/// Solid brushes become solid pattern fills and radial and linear gradients become gradient
	/// fills; any other brush returns a Fill with neither set.
	/// </summary>
	Fill BrushToFill(System.Windows.Media.Brush value, System.Windows.Size size)
	{
		Fill fill = new Fill();

		SolidColorBrush solidColor = value as SolidColorBrush;
		if (solidColor != null)
		{
			fill.PatternFill = new Pattern
			{
				ForegroundColor = new IxvoTran.Excel.Wpf.Color { Rgb = UInt32ToARGBColor(solidColor.Color) },
				PatternType = PatternType.Solid
			};
		}

		RadialGradientBrush radialBrush = value as RadialGradientBrush;
		if (radialBrush != null && radialBrush.GradientStops.Count > 0)
		{
			var gradient = new Gradient { GradientType = GradientType.Path };

			foreach (System.Windows.Media.GradientStop stop in radialBrush.GradientStops)
			{
				gradient.Stops.Add(new IxvoTran.Excel.Wpf.GradientStop()
				{
					Color = new IxvoTran.Excel.Wpf.Color { Rgb = UInt32ToARGBColor(stop.Color) },
					Position = stop.Offset
				});
			}

			fill.GradientFill = gradient;
		}

		LinearGradientBrush linearBrush = value as LinearGradientBrush;
		if (linearBrush != null && linearBrush.GradientStops.Count > 0)
		{
			System.Windows.Point startPoint;
			System.Windows.Point endPoint;
			// Relative start and end points are scaled by the cell size so the angle matches the
			// cell's real shape. Example: (0,0) to (1,1) in a 200 x 100 cell becomes (0,0) to
			// (200,100).
			if (linearBrush.MappingMode == BrushMappingMode.RelativeToBoundingBox)
			{
				startPoint = new System.Windows.Point(linearBrush.StartPoint.X * size.Width, linearBrush.StartPoint.Y * size.Height);
				endPoint = new System.Windows.Point(linearBrush.EndPoint.X * size.Width, linearBrush.EndPoint.Y * size.Height);
			}
			else
			{

				startPoint = linearBrush.StartPoint;
				endPoint = linearBrush.EndPoint;
			}

			var gradient = new Gradient
			{
				GradientType = GradientType.Linear,
				GradientAngle = GetGradientAngle(startPoint, endPoint)
			};

			foreach (System.Windows.Media.GradientStop stop in linearBrush.GradientStops)
			{
				gradient.Stops.Add(new IxvoTran.Excel.Wpf.GradientStop()
				{
					Color = new IxvoTran.Excel.Wpf.Color { Rgb = UInt32ToARGBColor(stop.Color) },
					Position = stop.Offset
				});
			}

			fill.GradientFill = gradient;
		}

		return fill;
	}

	/// <summary>
	/// Returns the direction from start to end in degrees, measured clockwise from the positive x
	/// axis; identical points give 0.
	/// </summary>
	double GetGradientAngle(System.Windows.Point startPoint, System.Windows.Point endPoint)
	{
		if (startPoint == endPoint)
			return 0;

		double dx = endPoint.X - startPoint.X;
		// The y difference is negated because screen y grows downward. A zero dx makes the ratio
		// infinite, which Atan turns into plus or minus 90 degrees.
		double radians = Math.Atan(-(endPoint.Y - startPoint.Y) / dx);

		// account for quadrant
		double angle = radians * 180 / Math.PI;
		// Atan covers only -90 to 90 degrees, so leftward directions need 180 added.
		if (dx < 0)
			angle += 180;

		// Swap sign
		// WPF: angle increases counterclockwise
		// Excel: angle increases clockwise
		return -angle;
	}

	/// <summary>
	/// Widths below 1 map to Hairline, 1 to below 2 to Thin, 2 to below 3 to Medium, and everything
	/// else, negatives included, to Thick.
	/// </summary>
	LineStyle ThicknessToLineStyle(double thickness)
	{
		if (thickness >= 0 && thickness < 1)
			return LineStyle.Hairline;

		if (thickness >= 1 && thickness < 2)
			return LineStyle.Thin;

		if (thickness >= 2 && thickness < 3)
			return LineStyle.Medium;

		return LineStyle.Thick;
	}

	/// <summary>
	/// Colours are packed as ARGB, alpha in the top byte; the byte casts below isolate the other
	/// channels.
	/// </summary>
	uint GetColorAlpha(uint color)
	{
		return color >> 24;
	}

	uint GetColorRed(uint color)
	{
		return (byte)(color >> 16);
	}

	uint GetColorGreen(uint color)
	{
		return (byte)(color >> 8);
	}

	uint GetColorBlue(uint color)
	{
		return (byte)(color);
	}

	/// <summary>
	/// Blends a possibly translucent foreground over a background with standard alpha compositing
	/// and returns an opaque result.
	/// </summary>
	IxvoTran.Excel.Wpf.Color CombineColors(IxvoTran.Excel.Wpf.Color foreground, IxvoTran.Excel.Wpf.Color background)
	{
		if (foreground == null || background == null)
			return null;

		if (foreground.Rgb == null || background.Rgb == null)
			return foreground;

		// An opaque foreground hides the background completely, so it is returned unchanged.
		if (GetColorAlpha(foreground.Rgb.Value) == 255)
			return foreground;

		uint alpha = 255;
		// Example: 50% red 0x80FF0000 over white gives red 255 * 128 / 255 + 255 * 127 / 255 = 255
		// and green and blue 0 + 127 = 127, so 0xFFFF7F7F.
		uint red = ((GetColorRed(foreground.Rgb.Value) * GetColorAlpha(foreground.Rgb.Value) / 255) +
			(GetColorRed(background.Rgb.Value) * (255 - GetColorAlpha(foreground.Rgb.Value)) / 255));
		uint green = ((GetColorGreen(foreground.Rgb.Value) * GetColorAlpha(foreground.Rgb.Value) / 255) +
			(GetColorGreen(background.Rgb.Value) * (255 - GetColorAlpha(foreground.Rgb.Value)) / 255));
		uint blue = ((GetColorBlue(foreground.Rgb.Value) * GetColorAlpha(foreground.Rgb.Value) / 255) +
			(GetColorBlue(background.Rgb.Value) * (255 - GetColorAlpha(foreground.Rgb.Value)) / 255));

		return new IxvoTran.Excel.Wpf.Color { Rgb = ((alpha << 24) | (red << 16) | (green << 8) | blue) };
	}

	/// <summary>
	/// Layers one fill over another, treating a missing background as solid white so translucent
	/// colours still blend to a visible result.
	/// </summary>
	Fill CombineFills(Fill foregroundFill, Fill backgroundFill)
	{
		if (backgroundFill == null)
		{
			backgroundFill = new Fill
			{
				PatternFill = new Pattern
				{
					ForegroundColor = new IxvoTran.Excel.Wpf.Color { Rgb = UInt32ToARGBColor(Colors.White) },
					PatternType = PatternType.Solid
				}
			};
		}

		if (foregroundFill == null)
			return backgroundFill;

		Pattern patternFill = null;
		Gradient gradientFill = null;

		if (foregroundFill.GradientFill != null)
		{
			// A gradient drawn over a gradient replaces it; over a solid pattern each gradient
			// stop is blended onto that pattern's colour.
			if (backgroundFill.GradientFill != null)
				gradientFill = foregroundFill.GradientFill;
			else if (backgroundFill.PatternFill != null)
				gradientFill = CombineGradientWithPattern(foregroundFill.GradientFill, backgroundFill.PatternFill);
			else
				gradientFill = foregroundFill.GradientFill;
		}
		else if (foregroundFill.PatternFill != null)
		{
			// A pattern over a gradient is blended into each of the gradient's stops; two patterns
			// blend into one solid colour.
			if (backgroundFill.GradientFill != null)
				gradientFill = CombinePatternWithGradient(foregroundFill.PatternFill, backgroundFill.GradientFill);
			else if (backgroundFill.PatternFill != null)
			{
				patternFill = new Pattern
				{
					ForegroundColor = CombineColors(foregroundFill.PatternFill.ForegroundColor,
													backgroundFill.PatternFill.ForegroundColor),
					PatternType = PatternType.Solid
				};
			}
			else
				patternFill = foregroundFill.PatternFill;
		}

		// A foreground with neither a pattern nor a gradient returns a Fill with both empty.
		return new Fill
		{
			PatternFill = patternFill,
			GradientFill = gradientFill
		};
	}

	/// <summary>
	/// Keeps the background gradient's type, angle and stop positions and blends the pattern colour
	/// over each stop's colour.
	/// </summary>
	Gradient CombinePatternWithGradient(Pattern foreground, Gradient background)
	{
		Gradient grad = new Gradient { GradientType = background.GradientType, GradientAngle = background.GradientAngle };

		foreach (IxvoTran.Excel.Wpf.GradientStop gradStop in background.Stops)
		{
			grad.Stops.Add(new IxvoTran.Excel.Wpf.GradientStop
			{
				Position = gradStop.Position,
				Color = CombineColors(foreground.ForegroundColor, gradStop.Color)
			});
		}

		return grad;
	}

	/// <summary>
	/// Keeps the foreground gradient's geometry and blends each of its stop colours over the
	/// pattern colour.
	/// </summary>
	Gradient CombineGradientWithPattern(Gradient foreground, Pattern background)
	{
		Gradient grad = new Gradient { GradientType = foreground.GradientType, GradientAngle = foreground.GradientAngle };

		foreach (IxvoTran.Excel.Wpf.GradientStop gradStop in foreground.Stops)
		{
			grad.Stops.Add(new IxvoTran.Excel.Wpf.GradientStop
			{
				Position = gradStop.Position,
				Color = CombineColors(gradStop.Color, background.ForegroundColor)
			});
		}
		return grad;
	}

	/// <summary>
	/// Packs the WPF colour into the ARGB layout the channel helpers above read back.
	/// </summary>
	uint UInt32ToARGBColor(System.Windows.Media.Color value)
	{
		return (uint)value.A << 24 | (uint)value.R << 16 | (uint)value.G << 8 | value.B;
	}

	/// <summary>
	/// Rich text is produced only when some run carries its own formatting; otherwise the cell gets
	/// a plain string and keeps the cell-level font.
	/// </summary>
	StringItem ExtractTB_Content(InlineCollection inlines)
	{
		if (ContainsFormatted(inlines))
		{
			StringItem result = new StringItem();
			AddItems(inlines, result);
			return result;
		}
		else
			return new StringItem(ExtractTB_ContentAsString(inlines));
	}

	/// <summary>
	/// Searches runs depth-first through nested Spans for any locally set font, colour or
	/// decoration; line breaks and other inline types are ignored.
	/// </summary>
	private bool ContainsFormatted(InlineCollection inlines)
	{
		foreach (Inline inline in inlines)
		{
			if (inline is LineBreak) continue;

			Run run = inline as Run;
			if (run != null)
			{
				bool fontFamilyValue = (run.ReadLocalValue(Run.FontFamilyProperty) != DependencyProperty.UnsetValue);
				bool fontSizeValue = (run.ReadLocalValue(Run.FontSizeProperty) != DependencyProperty.UnsetValue);
				bool fontStyleValue = (run.ReadLocalValue(Run.FontStyleProperty) != DependencyProperty.UnsetValue);
				bool fontWeightValue = (run.ReadLocalValue(Run.FontWeightProperty) != DependencyProperty.UnsetValue);
				bool foregroundValue = (run.ReadLocalValue(Run.ForegroundProperty) != DependencyProperty.UnsetValue);
				bool textDecorationsValue = (run.ReadLocalValue(Run.TextDecorationsProperty) != DependencyProperty.UnsetValue);

				if (fontFamilyValue || fontSizeValue || fontStyleValue || fontWeightValue || foregroundValue || textDecorationsValue)
					return true;
			}
			else
			{
				Span span = inline as Span;
				if (span != null)
				{
					if (ContainsFormatted(span.Inlines))
						return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Flattens runs from nested Spans into one sequence of rich runs, turning each LineBreak into
	/// a newline run.
	/// </summary>
	private void AddItems(InlineCollection inlines, StringItem result)
	{
		foreach (Inline inline in inlines)
		{
			if (inline is LineBreak)
				result.Items.Add(new RichTextRun { Value = Environment.NewLine });

			Run run = inline as Run;
			if (run != null)
			{
				RichTextRun richRun = new RichTextRun();

				richRun.Value = run.Text;

				richRun.RunProperties = new RunProperties();

				// Effective values are read here, not only local ones, so every run carries a full
				// font description.
				richRun.RunProperties.Font = run.FontFamily.Source;
				// Converted from 1/96 inch units to points, as for cell fonts.
				richRun.RunProperties.FontSize = run.FontSize * 72 / 96;
				richRun.RunProperties.Color = BrushToColor(run.Foreground);

				if (run.FontStyle == FontStyles.Italic)
					richRun.RunProperties.Italic = true;

				// Only FontWeights.Bold sets Bold here, unlike the cell font mapping.
				if (run.FontWeight == FontWeights.Bold)
					richRun.RunProperties.Bold = true;

				if (run.TextDecorations == TextDecorations.Underline)
					richRun.RunProperties.Underline = true;

				result.Items.Add(richRun);
			}
			else
			{
				Span span = inline as Span;
				if (span != null)
					AddItems(span.Inlines, result);
			}
		}
	}

	/// <summary>
	/// Concatenates the text of all runs, including those inside nested Spans, with a newline for
	/// each LineBreak.
	/// </summary>
	string ExtractTB_ContentAsString(InlineCollection inlines)
	{
		StringBuilder res = new StringBuilder();
		foreach (Inline inline in inlines)
		{
			if (inline is LineBreak)
				res.Append(Environment.NewLine);

			Run run = inline as Run;
			if (run != null)
			{
				res.Append(run.Text);
			}
			else
			{
				Span span = inline as Span;
				if (span != null)
					res.Append(ExtractTB_ContentAsString(span.Inlines));
			}
		}
		return res.ToString();
	}
	#endregion
}
