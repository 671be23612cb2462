/*
 * Lays out and paints the visible part of a worksheet onto this canvas. QQ walks columns left to
 * right and then rows top to bottom until the given size, or the view's last column or row, is
 * passed. For each row it builds one IQV per visible column, carrying merge, style, overflow,
 * measured content and a pixel rect. It then paints each row into an AQV visual inside rowCanvas,
 * reusing visuals across calls, and paints merged ranges spanning several rows into one separate
 * layer. PrepareContent measures content before DrawContent places it, and the glyph cache
 * outlives each QQ call.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxvoTran.Common.Wpf;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Holds two children in a fixed order: rowCanvas, added in the constructor, and the
	/// merged-cell layer, added on the first QQ call, so merged content renders above the row
	/// visuals.
	/// </summary>
	internal class LQV : Canvas
	{
		public LQV()
		{
			// Keyed by Typeface and kept for the life of the canvas, so each glyph typeface is
			// resolved once and each glyph's advance width is read once.
			glyphCache = new Dictionary<Typeface, Pair<GlyphTypeface, Dictionary<ushort, double>>>();
			rowCanvas = new Canvas();
			Children.Add(rowCanvas);
		}

		/// <summary>
		/// width and height are the available pixel size; invalidate forces every reused row visual
		/// to repaint. Returns early, with TotalWidth and TotalHeight left at 0, when no column or
		/// no row is collected.
		/// </summary>
		public void QQ(VDV view, double width, double height, bool invalidate)
		{
			// Every existing row visual is hidden and indexed by its row; the visuals matched or
			// recycled below become visible again and the rest stay collapsed. SortedList.Add
			// needs distinct rows, and the reuse below only gives a visual a row no other visual
			// holds.
			var cachedRows = new SortedList<int, AQV>();
			foreach (AQV cachedVisual in rowCanvas.Children)
			{
				cachedVisual.Visibility = Visibility.Collapsed;
				cachedRows.Add(cachedVisual.Row, cachedVisual);
			}

			if (mergedVisual == null)
			{
				mergedVisual = new NJV();
				Children.Add(mergedVisual);
			}

			// Reset first so that an early return reports an empty size.
			TotalWidth = 0;
			TotalHeight = 0;

			Worksheet worksheet = view.Worksheet;
			int firstColumn = view.FirstColumn;
			int firstRow = view.FirstRow;
			var columns = new List<int>();
			var rows = new List<int>();
			var columnIndices = new Dictionary<int, int>();
			var columnOffsets = new Dictionary<int, int>();
			var rowOffsets = new Dictionary<int, int>();
			var columnWidths = new Dictionary<int, int>();
			var rowHeights = new Dictionary<int, int>();
			double totalWidth = 0;
			double totalHeight = 0;
			var columnStyles = new Dictionary<int, IColumnStyle>();
			var mergedCells = new Dictionary<CellRange, IQV>();
			cellRows = new Dictionary<int, IQV[]>();
			// Built before the collections are filled, and replaced on every call, even one that
			// returns early.
			paintInfo = new RQV(worksheet, cellRows, columns, columnWidths, columnOffsets, rows, rowHeights, rowOffsets);

			// Collect the visible columns
			int left = 0;
			// left accumulates column widths. Example: width 200 and three columns of 80 give
			// offsets 0, 80 and 160; the third ends at 240, so it is kept only with
			// DrawPartialCells, and the loop stops after it unless LastColumn is set.
			int column = worksheet.Columns.KQ(firstColumn - 1);
			while (column < worksheet.Columns.Count)
			{
				int columnWidth = (int)Utilities.GetColumnWidth(worksheet, column);
				int columnOffset = left;
				left += columnWidth;
				// Counts every visited column, including one that runs past width and is not kept.
				totalWidth = left;

				if (left <= width || view.DrawPartialCells)
				{
					columnWidths.Add(column, columnWidth);
					columnStyles.Add(column, worksheet.Columns[column].W());
					columns.Add(column);
					columnOffsets[column] = columnOffset;
				}

				// When even the first column does not fit and partial cells are off, ForceFit
				// still keeps it and gives it the whole available width.
				if (columns.Count == 0 && view.ForceFit)
				{
					columnWidths.Add(column, (int)width);
					columnStyles.Add(column, worksheet.Columns[column].W());
					columns.Add(column);
					columnOffsets[column] = columnOffset;
				}

				column = worksheet.Columns.KQ(column, false);
				// With LastColumn set the walk runs to that column regardless of width; otherwise
				// it stops once the offset passes width.
				if (view.LastColumn.HasValue)
				{
					if (column > view.LastColumn.Value)
						break;
				}
				else if (left > width)
				{
					break;
				}
			}

			// With no column there is nothing to lay out; the row visuals stay collapsed.
			if (columns.Count == 0)
				return;

			int lastColumn = columns[columns.Count - 1];
			int columnCount = columns.Count;
			// Maps a worksheet column to its slot in each row's cells array.
			for (int i = 0; i < columnCount; i++)
				columnIndices[columns[i]] = i;

			// Collect the visible rows and prepare their cells
			int top = 0;
			// Counts every visited row, including ones later dropped, and becomes each cell's Y.
			int rowIndex = 0;
			int row = worksheet.Rows.KQ(firstRow - 1);
			while (row < worksheet.Rows.Count)
			{
				VZV rowStyle = worksheet.Styles.CQ(row);
				// One IQV per visible column, empty or not, so slots line up with columns.
				IQV[] cells = new IQV[columnCount];
				IEnumerable<QQV> storedCells = worksheet.CellStorage.P(row);

				for (int i = 0; i < columnCount; i++)
				{
					IQV info = new IQV(worksheet.Cells[columns[i], row]);
					info.X = i;
					info.Y = rowIndex;
					cells[i] = info;
				}

				// Find the nearest cells outside the view whose text may overflow into it
				QQV leftOverflow = null;
				QQV rightOverflow = null;
				if (storedCells != null)
				{
					foreach (QQV stored in storedCells)
					{
						if (stored.Column < firstColumn &&
							(leftOverflow == null || leftOverflow.Column < stored.Column) &&
							!worksheet.Columns[stored.Column].IsHidden)
						{
							leftOverflow = stored;
						}

						if (stored.Column > lastColumn &&
							(rightOverflow == null || rightOverflow.Column > stored.Column) &&
							!worksheet.Columns[stored.Column].IsHidden)
						{
							rightOverflow = stored;
						}
					}
				}

				// A candidate is dropped when IY yields any range over the columns between it and
				// the view edge, so its text cannot pass through them.
				if (leftOverflow != null && worksheet.IY(leftOverflow.Column + 1, row, firstColumn - 1, row).Count > 0)
					leftOverflow = null;
				if (rightOverflow != null && worksheet.IY(lastColumn + 1, row, rightOverflow.Column - 1, row).Count > 0)
					rightOverflow = null;

				// Merged cells
				foreach (CellRange range in worksheet.IY(firstColumn, row, lastColumn, row))
				{
					for (int cellColumn = range.Left; cellColumn <= range.Right; cellColumn++)
					{
						int index;
						if (!columnIndices.TryGetValue(cellColumn, out index))
							continue;

						IQV info = cells[index];
						IQV mergeInfo;
						if (!mergedCells.TryGetValue(range, out mergeInfo))
						{
							mergeInfo = new IQV(worksheet.Cells[range.Left, range.Top]);
							mergeInfo.MergedRange = range;
							mergedCells.Add(range, mergeInfo);
						}
						info.MergeInfo = mergeInfo;
						info.MergedRange = range;
					}
				}

				// Cell styles
				foreach (WCV region in worksheet.Styles.VQ(firstColumn, row, lastColumn, row))
				{
					foreach (UCV scanLine in region.ScanLines)
					{
						// Keeps only scan lines whose row interval covers this row: V.V at or
						// below it and V.K above it.
						if (scanLine.V.V > row || scanLine.V.K <= row)
							continue;

						List<XCV> spans = scanLine.K;
						// Spans come in pairs giving a start column and an exclusive end, clamped
						// to the visible columns. Example: a span 3 to 9 with the view at 5 to 7
						// gives from 5 and to 7.
						for (int i = 0; i < spans.Count; i += 2)
						{
							int from = Math.Max(spans[i].V, firstColumn);
							int to = Math.Min(spans[i + 1].V - 1, lastColumn);
							if (from > to)
								continue;

							Style style = (Style)region.Data;
							ZCV sharedStyle = null;
							// With no row or column style, a span whose style is not plain shares
							// one ZCV built without cell or value across all its cells; a plain
							// one gets a ZCV per cell with that cell and value.
							bool isPlain = ZCV.IW(new Style[] { style });
							for (int cellColumn = from; cellColumn <= to; cellColumn++)
							{
								IColumnStyle columnStyle;
								if (!columnStyles.TryGetValue(cellColumn, out columnStyle))
									columnStyles.Add(cellColumn, worksheet.Columns[cellColumn].W());

								int index;
								if (!columnIndices.TryGetValue(cellColumn, out index))
									continue;

								IQV info = cells[index];
								// Merged cells take their style from the merge IQV below.
								if (info.IsMerged)
									continue;

								object value = info.Value;
								if (rowStyle == null && columnStyle == null)
								{
									if (!isPlain && sharedStyle == null)
										sharedStyle = new ZCV(worksheet, (Cell)null, (object)null, new IStyle[] { style });
									info.Style = sharedStyle ?? new ZCV(worksheet, info.Cell, value, new IStyle[] { style });
								}
								else
								{
									info.Style = new ZCV(worksheet, info.Cell, value, new IStyle[] { style, rowStyle, columnStyle });
								}
							}
						}
					}
				}

				// Cells without own style
				ZCV defaultStyle = new ZCV(worksheet, (Cell)null, (object)null, Array.Empty<IStyle>());
				foreach (IQV info in cells)
				{
					if (info.Style != null || info.IsMerged)
						continue;

					IColumnStyle columnStyle;
					if (!columnStyles.TryGetValue(info.Cell.Column, out columnStyle))
						columnStyles.Add(info.Cell.Column, worksheet.Columns[info.Cell.Column].W());

					if (rowStyle == null && columnStyle == null)
						info.Style = defaultStyle;
					else
						info.Style = new ZCV(worksheet, info.Cell, info.Value, new IStyle[] { rowStyle, columnStyle });
				}

				// Merged cell styles
				foreach (IQV mergeInfo in mergedCells.Values)
				{
					if (mergeInfo.Style != null)
						continue;

					Style cellStyle = worksheet.Styles.KQ(mergeInfo.Cell.Column, mergeInfo.Cell.Row);
					VZV mergeRowStyle = worksheet.Styles.CQ(mergeInfo.Cell.Row);
					IColumnStyle columnStyle = worksheet.Columns[mergeInfo.Cell.Column].W();
					object value = mergeInfo.Value;
					if (cellStyle != null || mergeRowStyle != null || columnStyle != null)
						mergeInfo.Style = new ZCV(worksheet, mergeInfo.Cell, value, new IStyle[] { cellStyle, mergeRowStyle, columnStyle });
					else
						mergeInfo.Style = new ZCV(worksheet, mergeInfo.Cell, value, Array.Empty<IStyle>());
				}

				// The merged flag makes PrepareContent size the merge IQV to the full range width;
				// the Content check inside it measures a shared merge IQV only once.
				foreach (IQV info in cells)
				{
					PrepareContent(view, worksheet, info, columnWidths, false);
					if (info.MergeInfo != null)
						PrepareContent(view, worksheet, info.MergeInfo, columnWidths, true);
				}

				int rowHeight = (int)Utilities.GetRowHeight(worksheet, row);

				// Default alignment resolves to Left for text and Right otherwise, so only text
				// that is not right-aligned spills in, and only into an empty, unmerged first
				// visible cell.
				if (leftOverflow != null)
				{
					Cell cell = worksheet.Cells[leftOverflow.Column, leftOverflow.Row];
					ZCV style = cell.VQ();
					object value = leftOverflow.Value;
					bool isText = value is Expressions.Text || value is FormattedText;
					HorizontalAlignment? alignment = style.HorizontalAlignment;
					if (alignment == HorizontalAlignment.Default)
						alignment = isText ? HorizontalAlignment.Left : HorizontalAlignment.Right;

					if (isText && alignment.GetValueOrDefault() != HorizontalAlignment.Right &&
						cells[0].Value == null && !cells[0].IsMerged)
					{
						IQV overflow = new IQV(cell);
						overflow.Style = style;
						cells[0].OverflowInfo = overflow;
						PrepareContent(view, worksheet, overflow, columnWidths, false);
					}
				}

				// Mirror of the left case: text that is not left-aligned spills into an empty,
				// unmerged last visible cell.
				if (rightOverflow != null)
				{
					Cell cell = worksheet.Cells[rightOverflow.Column, rightOverflow.Row];
					ZCV style = cell.VQ();
					object value = rightOverflow.Value;
					bool isText = value is Expressions.Text || value is FormattedText;
					HorizontalAlignment? alignment = style.HorizontalAlignment;
					if (alignment == HorizontalAlignment.Default)
						alignment = isText ? HorizontalAlignment.Left : HorizontalAlignment.Right;

					IQV lastCell = cells[cells.Length - 1];
					if (isText && alignment.GetValueOrDefault() != HorizontalAlignment.Left &&
						lastCell.Value == null && !lastCell.IsMerged)
					{
						IQV overflow = new IQV(cell);
						overflow.Style = style;
						lastCell.OverflowInfo = overflow;
						PrepareContent(view, worksheet, overflow, columnWidths, false);
					}
				}

				// Cell bounds
				foreach (IQV info in cells)
				{
					int cellColumn = info.Cell.Column;
					if (cellColumn < firstColumn || cellColumn > lastColumn)
						continue;

					// A merge rect is computed once per range: its left and top are measured from
					// the first visible column and row, its width is the range width set by
					// PrepareContent, and its height spans all the range's rows.
					if (info.IsMerged && info.MergeInfo.Rect.IsEmpty)
					{
						CellRange range = info.MergedRange;
						int mergedLeft = Utilities.GetColumnsWidth(worksheet, firstColumn, range.Left);
						int mergedTop = Utilities.GetRowsHeight(worksheet, firstRow, range.Top);
						int mergedWidth = info.MergeInfo.Width;
						int mergedHeight = Utilities.GetRowsHeight(worksheet, range.Top, range.Bottom + 1);
						info.MergeInfo.Rect = new Rect(mergedLeft, mergedTop, mergedWidth, mergedHeight);
					}

					int cellLeft;
					// Columns that were not kept as visible get no rect.
					if (!columnOffsets.TryGetValue(cellColumn, out cellLeft))
						continue;

					// info.Width is normally set by PrepareContent; the column width is only a
					// fallback when it is still 0.
					int cellWidth = info.Width;
					if (cellWidth == 0 && !columnWidths.TryGetValue(cellColumn, out cellWidth))
					{
						cellWidth = (int)Utilities.GetColumnWidth(worksheet, cellColumn);
						columnWidths.Add(cellColumn, cellWidth);
					}
					info.Rect = new Rect(cellLeft, top, cellWidth, rowHeight);

					if (info.OverflowInfo != null)
					{
						int overflowColumn = info.OverflowInfo.Cell.Column;
						int overflowLeft;
						// A source cell left of the view gets a negative x equal to the width of
						// the columns between it and firstColumn, so its rect ends where the view
						// begins.
						if (overflowColumn < firstColumn)
							overflowLeft = -Utilities.GetColumnsWidth(worksheet, overflowColumn, firstColumn);
						else
							overflowLeft = Utilities.GetColumnsWidth(worksheet, firstColumn, overflowColumn);

						int overflowWidth;
						if (!columnWidths.TryGetValue(overflowColumn, out overflowWidth))
						{
							overflowWidth = (int)Utilities.GetColumnWidth(worksheet, overflowColumn);
							columnWidths.Add(overflowColumn, overflowWidth);
						}
						info.OverflowInfo.Rect = new Rect(overflowLeft, top, overflowWidth, rowHeight);
					}
				}

				int rowOffset = top;
				top += rowHeight;
				rowIndex++;
				totalHeight = top;

				// A row running past height is kept only with DrawPartialCells, though totalHeight
				// still includes it.
				if (top <= height || view.DrawPartialCells)
				{
					cellRows.Add(row, cells);
					rowHeights.Add(row, rowHeight);
					rows.Add(row);
					rowOffsets[row] = rowOffset;
				}

				row = worksheet.Rows.KQ(row, false);
				// Same stopping rule as the column walk: LastRow wins over height.
				if (view.LastRow.HasValue)
				{
					if (row > view.LastRow.Value)
						break;
				}
				else if (top > height)
				{
					break;
				}
			}

			// No row fits: nothing is painted and the totals stay 0.
			if (cellRows.Count == 0)
				return;

			int lastRow = rows[rows.Count - 1];

			// Paint the rows, reusing existing row visuals where possible
			top = 0;
			foreach (int visibleRow in cellRows.Keys)
			{
				IQV[] rowCells = cellRows[visibleRow];
				int visibleRowHeight;
				if (!rowHeights.TryGetValue(visibleRow, out visibleRowHeight))
					continue;

				bool upToDate = false;
				AQV rowVisual;
				// A visual already holding this row counts as up to date only when it starts at
				// firstColumn, reaches at least lastColumn, has the same height and invalidate is
				// false; otherwise it is retargeted and repainted.
				if (cachedRows.TryGetValue(visibleRow, out rowVisual))
				{
					if (rowVisual.FromColumn == firstColumn && rowVisual.ToColumn >= lastColumn &&
						rowVisual.RowHeight == visibleRowHeight && !invalidate)
					{
						upToDate = true;
					}
					else
					{
						rowVisual.FromColumn = firstColumn;
						rowVisual.ToColumn = lastColumn;
						rowVisual.RowHeight = visibleRowHeight;
					}
					cachedRows.Remove(visibleRow);
				}

				// Otherwise the cached visual with the highest row is recycled for this row.
				if (rowVisual == null && cachedRows.Count > 0)
				{
					int key = cachedRows.Keys[cachedRows.Count - 1];
					rowVisual = cachedRows[key];
					rowVisual.Row = visibleRow;
					rowVisual.FromColumn = firstColumn;
					rowVisual.ToColumn = lastColumn;
					rowVisual.RowHeight = visibleRowHeight;
					cachedRows.Remove(key);
				}

				// Only when no cached visual is left is a new one created and added to rowCanvas.
				if (rowVisual == null)
				{
					rowVisual = new AQV { Row = visibleRow, FromColumn = firstColumn, ToColumn = lastColumn, RowHeight = visibleRowHeight };
					rowCanvas.Children.Add(rowVisual);
				}
				else
				{
					rowVisual.Visibility = Visibility.Visible;
				}

				if (!upToDate)
				{
					// TQ's context is closed after the loop; the row's drawing is only committed
					// then.
					DrawingContext dc = rowVisual.TQ();
					for (int i = 0; i < rowCells.Length; i++)
					{
						IQV info = rowCells[i];
						// Multi-row merged ranges are painted in the merged layer below, and cells
						// without storage or overflow have nothing to paint.
						if ((info.CellStorage == null && info.OverflowInfo == null) || info.IsMultiRowMerged)
							continue;

						// A merged range inside one row is drawn from its left or top cell, or
						// from the first visible column or row when the range starts off-view.
						if (info.IsMerged)
						{
							if (info.Cell.Column != firstColumn && info.Cell.Column != info.MergedRange.Left)
								continue;
							if (info.Cell.Row != firstRow && info.Cell.Row != info.MergedRange.Top)
								continue;
						}

						// An empty cell that text spills into draws the spilling cell: its rect,
						// alignment and content.
						IQV drawInfo = info.OverflowInfo ?? info;
						Rect bounds = drawInfo.Rect;
						// Y is zeroed because each row visual is placed by Canvas.SetTop, so
						// drawing inside it is row-local.
						bounds.Y = 0;

						Rect? clip;
						if (info.IsMerged)
						{
							// A merged range draws in and clips to its own full rect and never
							// spreads.
							bounds = info.MergeInfo.Rect;
							bounds.Y = 0;
							clip = bounds;
						}
						else
						{
							// Let the content spread over empty neighbouring cells
							double clipLeft = bounds.Left;
							double clipRight = bounds.Right;
							HorizontalAlignment alignment = drawInfo.HorizontalAlignment;
							// Example: left-aligned text in slot i with slots i+1 and i+2 empty
							// and i+3 holding content gets clipRight at the left edge of slot i+3.
							// Center spreads both ways.
							if (alignment == HorizontalAlignment.Left || alignment == HorizontalAlignment.Center)
							{
								for (int next = i + 1; next < rowCells.Length; next++)
								{
									IQV neighbor = rowCells[next];
									if (neighbor.Content != null || neighbor.IsMerged)
									{
										clipRight = neighbor.Rect.Left;
										break;
									}
									clipRight = neighbor.Rect.Right;
								}
							}
							if (alignment == HorizontalAlignment.Right || alignment == HorizontalAlignment.Center)
							{
								for (int previous = i - 1; previous >= 0; previous--)
								{
									IQV neighbor = rowCells[previous];
									if (neighbor.Content != null || neighbor.IsMerged)
									{
										clipLeft = neighbor.Rect.Right;
										break;
									}
									clipLeft = neighbor.Rect.Left;
								}
							}
							clip = new Rect(clipLeft, bounds.Top, clipRight - clipLeft, bounds.Height);
						}

						// Indicators are drawn only for cells with storage, never for empty cells
						// drawing spilled text.
						DrawContent(view, worksheet, drawInfo, dc, bounds, clip);
						if (info.CellStorage != null)
							DrawIndicator(info, dc, bounds);
					}
					dc.Close();
				}

				// Rows stack in enumeration order at accumulated heights.
				Canvas.SetTop(rowVisual, top);
				top += visibleRowHeight;
			}

			// Merged cells spanning several rows are painted in a separate layer
			DrawingContext mergedContext = mergedVisual.TQ();
			foreach (IQV mergeInfo in mergedCells.Values)
			{
				// Only multi-row ranges with storage for which U returns true against the visible
				// column and row bounds are drawn here.
				if (mergeInfo.CellStorage != null && mergeInfo.IsMultiRowMerged &&
					mergeInfo.MergedRange.U(firstColumn, firstRow, lastColumn, lastRow))
				{
					Rect bounds = mergeInfo.Rect;
					DrawContent(view, worksheet, mergeInfo, mergedContext, bounds, bounds);
					DrawIndicator(mergeInfo, mergedContext, bounds);
				}
			}
			mergedContext.Close();

			// Set only after a complete pass; both include a trailing column or row that was only
			// partly visible.
			TotalWidth = totalWidth;
			TotalHeight = totalHeight;
			paintInfo.TotalWidth = totalWidth;
			paintInfo.TotalHeight = totalHeight;
		}

		/// <summary>
		/// Sets Width for every cell, then measures content once: an image, cached glyph runs for
		/// plain single-line-direction text, or a FormattedText otherwise. Returns without content
		/// when there is no storage, when IsMerged is set, or when the text is empty.
		/// </summary>
		private void PrepareContent(VDV view, Worksheet worksheet, IQV info, Dictionary<int, int> columnWidths, bool merged)
		{
			if (info.Content != null)
				return;

			ZCV style = info.Style;
			if (merged)
			{
				// Merged width spans the whole range and is computed once.
				if (info.Width == 0)
					info.Width = Utilities.GetColumnsWidth(worksheet, info.MergedRange.Left, info.MergedRange.Right + 1);
			}
			else
			{
				int columnWidth;
				if (!columnWidths.TryGetValue(info.Cell.Column, out columnWidth))
				{
					columnWidth = (int)Utilities.GetColumnWidth(worksheet, info.Cell.Column);
					columnWidths.Add(info.Cell.Column, columnWidth);
				}
				info.Width = columnWidth;
			}

			if (info.CellStorage == null)
				return;
			if (info.IsMerged)
				return;

			// Frozen copy of the style's text brush; a format color on the storage replaces it
			// below.
			info.Foreground = (System.Windows.Media.Brush)style.TextBrush.GetAsFrozen();

			object value = info.Value;
			var image = value as ImageSource;
			if (image != null)
			{
				// Example: a 200-pixel bitmap at 192 dpi has Width 100, so its content width
				// becomes 100 * 192 / 96 = 200.
				double dpiX = 96;
				double dpiY = 96;
				var bitmap = image as BitmapSource;
				if (bitmap != null)
				{
					dpiX = bitmap.DpiX;
					dpiY = bitmap.DpiY;
				}
				info.Content = value;
				info.ContentWidth = image.Width * dpiX / 96;
				info.ContentHeight = image.Height * dpiY / 96;
				return;
			}

			string text = info.CellStorage.WQ(style.Format, false);
			var formatColor = info.CellStorage.FormatColor;
			if (formatColor.HasValue)
			{
				var colorBrush = new SolidColorBrush(formatColor.Value);
				info.Foreground = (System.Windows.Media.Brush)colorBrush.GetAsFrozen();
			}

			if (string.IsNullOrEmpty(text))
				return;

			// Right-to-left text always goes to FormattedText, which handles flow direction.
			bool rightToLeft = TextUtils.AnyCharRightToLeft(text);
			Typeface typeface = new Typeface(
				new FontFamily(style.FontName),
				style.FontItalic.GetValueOrDefault() ? FontStyles.Italic : FontStyles.Normal,
				style.FontBold.GetValueOrDefault() ? FontWeights.Bold : FontWeights.Normal,
				FontStretches.Normal);

			// Plain single-direction text is rendered through cached glyph runs
			if (!(value is FormattedText) && !style.WrapText.GetValueOrDefault() && !rightToLeft)
			{
				double fontSize = Utilities.GetPixelsFromPoints(style.FontSize.Value);
				GlyphRun[] runs = CreateGlyphRuns(text, typeface, fontSize);
				// A null run is an empty line and adds one line spacing of height; each other run
				// adds its alignment box height, and the widest run sets the width. The offsets
				// come from the first non-null run and let DrawContent align the box rather than
				// the baseline.
				if (runs.Length != 0)
				{
					bool hasGlyphs = false;
					double? offsetX = null;
					double? offsetY = null;
					double? contentWidth = null;
					double? contentHeight = null;
					foreach (GlyphRun run in runs)
					{
						if (run == null)
						{
							contentHeight = contentHeight.GetValueOrDefault() + typeface.FontFamily.LineSpacing * fontSize;
						}
						else
						{
							Rect box = run.ComputeAlignmentBox();
							if (!offsetX.HasValue)
								offsetX = box.X;
							if (!offsetY.HasValue)
								offsetY = box.Y;
							contentWidth = contentWidth.HasValue ? Math.Max(contentWidth.Value, box.Width) : box.Width;
							contentHeight = contentHeight.GetValueOrDefault() + box.Height;
							hasGlyphs = true;
						}
					}

					// If every line is empty or the typeface has no glyph typeface, Content stays
					// null and FormattedText is used instead.
					if (hasGlyphs)
					{
						info.Content = runs;
						info.ContentWidth = contentWidth.Value;
						info.ContentHeight = contentHeight.Value;
						info.ContentBaselineOffsetX = offsetX.Value;
						info.ContentBaselineOffsetY = offsetY.Value;
					}
				}
			}

			if (info.Content == null)
			{
				System.Windows.Media.FormattedText formatted;
				if (value is FormattedText)
				{
					formatted = Utilities.CreateFormattedText((FormattedText)value, worksheet.Locale, typeface,
						Utilities.GetPixelsFromPoints(style.FontSize.Value), info.Foreground);
				}
				else
				{
					formatted = new System.Windows.Media.FormattedText(text, worksheet.Locale,
						rightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight, typeface,
						Utilities.GetPixelsFromPoints(style.FontSize.Value), info.Foreground);
				}

				// Any other alignment keeps FormattedText's own default.
				switch (info.HorizontalAlignment)
				{
					case HorizontalAlignment.Left:
						formatted.TextAlignment = System.Windows.TextAlignment.Left;
						break;
					case HorizontalAlignment.Center:
						formatted.TextAlignment = System.Windows.TextAlignment.Center;
						break;
					case HorizontalAlignment.Right:
						formatted.TextAlignment = System.Windows.TextAlignment.Right;
						break;
				}

				// Wrap width is the cell width minus horizontal padding, clamped at 0. Example:
				// width 64 with padding 2 and 2 gives 60.
				if (style.WrapText.GetValueOrDefault())
				{
					int maxWidth = info.Width;
					maxWidth -= Utilities.GetPixels(style.PaddingLeft) + Utilities.GetPixels(style.PaddingRight);
					formatted.MaxTextWidth = Math.Max(0, maxWidth);
				}

				info.Content = formatted;
				info.ContentWidth = formatted.Width;
				info.ContentHeight = formatted.Height;
			}
		}

		/// <summary>
		/// Draws a filled corner triangle when the storage has an error message or an annotation.
		/// The annotation is checked last, so its anchor and brush win, with red as the fallback.
		/// </summary>
		private void DrawIndicator(IQV info, DrawingContext context, Rect bounds)
		{
			QQV storage = info.CellStorage;
			bool showIndicator = false;
			ObjectAnchorPosition anchor = ObjectAnchorPosition.TopRight;
			System.Windows.Media.Brush brush = System.Windows.Media.Brushes.Red;

			if (!string.IsNullOrEmpty(storage.ErrorMessage))
			{
				showIndicator = true;
				brush = System.Windows.Media.Brushes.Red;
			}

			if (storage.Annotation != null)
			{
				showIndicator = true;
				anchor = storage.Annotation.CellAnnotation.AnchorPosition;
				brush = storage.Annotation.CellAnnotation.IndicatorBrush ?? System.Windows.Media.Brushes.Red;
			}

			if (!showIndicator)
				return;

			// Shrinking by one pixel keeps the triangle inside the cell's right and bottom edges.
			bounds.Width = bounds.Width - 1;
			bounds.Height = bounds.Height - 1;

			var figure = new PathFigure { IsClosed = true };
			// The 6-pixel triangle is only laid out in cells at least 6 by 6 after shrinking.
			if (bounds.Width >= 6 && bounds.Height >= 6)
			{
				switch (anchor)
				{
					case ObjectAnchorPosition.TopLeft:
						figure.StartPoint = new Point(bounds.Left + 6, bounds.Top);
						figure.Segments.Add(new LineSegment(new Point(bounds.Left, bounds.Top), true));
						figure.Segments.Add(new LineSegment(new Point(bounds.Left, bounds.Top + 6), true));
						break;
					case ObjectAnchorPosition.TopRight:
						figure.StartPoint = new Point(bounds.Right - 6, bounds.Top);
						figure.Segments.Add(new LineSegment(new Point(bounds.Right, bounds.Top), true));
						figure.Segments.Add(new LineSegment(new Point(bounds.Right, bounds.Top + 6), true));
						break;
					case ObjectAnchorPosition.BottomLeft:
						figure.StartPoint = new Point(bounds.Left + 6, bounds.Bottom);
						figure.Segments.Add(new LineSegment(new Point(bounds.Left, bounds.Bottom), true));
						figure.Segments.Add(new LineSegment(new Point(bounds.Left, bounds.Bottom - 6), true));
						break;
					case ObjectAnchorPosition.BottomRight:
						figure.StartPoint = new Point(bounds.Right - 6, bounds.Bottom);
						figure.Segments.Add(new LineSegment(new Point(bounds.Right, bounds.Bottom), true));
						figure.Segments.Add(new LineSegment(new Point(bounds.Right, bounds.Bottom - 6), true));
						break;
				}
			}

			var geometry = new PathGeometry();
			geometry.Figures.Add(figure);
			context.DrawGeometry(brush, null, geometry);
		}

		private void DrawContent(VDV view, Worksheet worksheet, IQV info, DrawingContext context, Rect bounds, Rect? clip)
		{
			ZCV style = info.Style;
			HorizontalAlignment alignment = info.HorizontalAlignment;
			VerticalAlignment verticalAlignment = info.VerticalAlignment;
			// Padding shrinks the bounds and their size is clamped at 0; the centers come from the
			// padded area.
			int paddingLeft = Utilities.GetPixels(style.PaddingLeft);
			int paddingTop = Utilities.GetPixels(style.PaddingTop);
			int paddingRight = Utilities.GetPixels(style.PaddingRight);
			int paddingBottom = Utilities.GetPixels(style.PaddingBottom);

			bounds.X += paddingLeft;
			bounds.Y = bounds.Y + paddingTop;
			bounds.Width = Math.Max(0, bounds.Width - (paddingLeft + paddingRight));
			bounds.Height = Math.Max(0, bounds.Height - (paddingTop + paddingBottom));

			double centerX = bounds.X + bounds.Width / 2;
			double centerY = bounds.Y + bounds.Height / 2;
			object content = info.Content;
			double contentWidth = info.ContentWidth;
			double contentHeight = info.ContentHeight;
			double offsetX = info.ContentBaselineOffsetX;
			double offsetY = info.ContentBaselineOffsetY;

			// Images are placed by alignment within the padded area at their measured size and
			// clipped when a clip is given.
			if (content is ImageSource)
			{
				ImageSource image = (ImageSource)content;

				double x = 0;
				switch (alignment)
				{
					case HorizontalAlignment.Left:
						x = bounds.X;
						break;
					case HorizontalAlignment.Center:
						x = bounds.X + bounds.Width / 2 - contentWidth / 2;
						break;
					case HorizontalAlignment.Right:
						x = bounds.X + bounds.Width - contentWidth;
						break;
				}

				double y = 0;
				switch (verticalAlignment)
				{
					case VerticalAlignment.Top:
						y = bounds.Y;
						break;
					case VerticalAlignment.Middle:
						y = bounds.Y + bounds.Height / 2 - contentHeight / 2;
						break;
					case VerticalAlignment.Bottom:
						y = bounds.Y + bounds.Height - contentHeight;
						break;
				}

				if (clip.HasValue)
				{
					var clipGeometry = new RectangleGeometry(clip.Value);
					clipGeometry.Freeze();
					context.PushClip(clipGeometry);
				}

				context.DrawImage(image, new Rect(x, y, contentWidth, contentHeight));

				if (clip.HasValue)
					context.Pop();
			}
			else if (content is System.Windows.Media.FormattedText)
			{
				var text = (System.Windows.Media.FormattedText)content;

				double x = 0;
				// For left-to-right text the layout box of MaxTextWidth is aligned; for
				// right-to-left text x is the box's right edge, since the text flows leftward from
				// its origin.
				if (text.FlowDirection == FlowDirection.LeftToRight)
				{
					switch (alignment)
					{
						case HorizontalAlignment.Left:
							x = bounds.X;
							break;
						case HorizontalAlignment.Center:
							x = centerX - text.MaxTextWidth / 2;
							break;
						case HorizontalAlignment.Right:
							x = bounds.X + bounds.Width - text.MaxTextWidth;
							break;
					}
				}
				else
				{
					switch (alignment)
					{
						case HorizontalAlignment.Left:
							x = bounds.Right;
							break;
						case HorizontalAlignment.Center:
							x = centerX + text.MaxTextWidth / 2;
							break;
						case HorizontalAlignment.Right:
							x = bounds.Left + text.MaxTextWidth;
							break;
					}
				}

				double y = 0;
				switch (verticalAlignment)
				{
					case VerticalAlignment.Top:
						y = bounds.Y;
						break;
					case VerticalAlignment.Middle:
						y = centerY - contentHeight / 2;
						break;
					case VerticalAlignment.Bottom:
						y = bounds.Y + bounds.Height - contentHeight;
						break;
				}

				if (clip.HasValue)
				{
					var clipGeometry = new RectangleGeometry(clip.Value);
					clipGeometry.Freeze();
					context.PushClip(clipGeometry);
				}

				// This is the canvas's own FlowDirection; when it is right-to-left the drawing is
				// mirrored around the content center. Pops run in reverse of pushes: transform
				// first, then clip.
				if (FlowDirection == FlowDirection.RightToLeft)
					context.PushTransform(new ScaleTransform(-1, 1, centerX, centerY));

				context.DrawText(text, new Point(x, y));

				if (FlowDirection == FlowDirection.RightToLeft)
					context.Pop();

				if (clip.HasValue)
					context.Pop();
			}
			else if (content is GlyphRun[])
			{
				// Subtracting offsetY puts the first run's alignment box top, rather than its
				// baseline, at the chosen edge.
				double y = 0;
				switch (verticalAlignment)
				{
					case VerticalAlignment.Top:
						y = bounds.Y - offsetY;
						break;
					case VerticalAlignment.Middle:
						y = bounds.Y - offsetY + bounds.Height / 2 - contentHeight / 2;
						break;
					case VerticalAlignment.Bottom:
						y = bounds.Y - offsetY + bounds.Height - contentHeight;
						break;
				}

				if (clip.HasValue)
				{
					var clipGeometry = new RectangleGeometry(clip.Value);
					clipGeometry.Freeze();
					context.PushClip(clipGeometry);
				}

				FontFamily fontFamily = new FontFamily(style.FontName);
				double fontSize = Utilities.GetPixelsFromPoints(style.FontSize.Value);
				GlyphRun[] runs = (GlyphRun[])content;
				foreach (GlyphRun run in runs)
				{
					if (run != null)
					{
						// Each run is aligned by its own width. Example: bounds.X 2, offsetX 1,
						// width 60 and runWidth 20 centered give x = 2 - 1 + 30 - 10 = 21.
						double runWidth = run.ComputeAlignmentBox().Width;
						double x = 0;
						switch (alignment)
						{
							case HorizontalAlignment.Left:
								x = bounds.X - offsetX;
								break;
							case HorizontalAlignment.Center:
								x = bounds.X - offsetX + bounds.Width / 2 - runWidth / 2;
								break;
							case HorizontalAlignment.Right:
								x = bounds.X - offsetX + bounds.Width - runWidth;
								break;
						}

						if (FlowDirection == FlowDirection.RightToLeft)
							context.PushTransform(new ScaleTransform(-1, 1, centerX, centerY));

						// Rounded to whole pixels so glyphs land on pixel boundaries.
						context.PushTransform(new TranslateTransform(Math.Round(x), Math.Round(y)));
						context.DrawGlyphRun(info.Foreground, run);
						context.Pop();

						if (FlowDirection == FlowDirection.RightToLeft)
							context.Pop();
					}
					// y advances by one line spacing for every run, null ones included, so empty
					// lines keep their height.
					y += fontFamily.LineSpacing * fontSize;
				}

				if (clip.HasValue)
					context.Pop();
			}
		}

		/// <summary>
		/// Splits on the three separators from AMV.K; each piece becomes one run, and empty pieces
		/// stay as null entries so the line count is kept.
		/// </summary>
		private GlyphRun[] CreateGlyphRuns(string text, Typeface typeface, double emSize)
		{
			string[] lines = text.Split(new string[] { AMV.K(3538), AMV.K(14654), AMV.K(3543) }, StringSplitOptions.None);
			if (lines.Length == 0)
				return EmptyGlyphRuns;

			GlyphRun[] runs = new GlyphRun[lines.Length];
			for (int i = 0; i < lines.Length; i++)
				runs[i] = CreateGlyphRun(lines[i], typeface, emSize);
			return runs;
		}

		/// <summary>
		/// Returns null for empty text, and for a typeface without a glyph typeface, which is then
		/// not cached and is tried again on the next call.
		/// </summary>
		private GlyphRun CreateGlyphRun(string text, Typeface typeface, double emSize)
		{
			if (string.IsNullOrEmpty(text))
				return null;

			GlyphTypeface glyphTypeface;
			Dictionary<ushort, double> advanceWidths;
			Pair<GlyphTypeface, Dictionary<ushort, double>> cached;
			if (!glyphCache.TryGetValue(typeface, out cached))
			{
				if (!typeface.TryGetGlyphTypeface(out glyphTypeface))
					return null;

				advanceWidths = new Dictionary<ushort, double>();
				glyphCache.Add(typeface, new Pair<GlyphTypeface, Dictionary<ushort, double>>(glyphTypeface, advanceWidths));
			}
			else
			{
				glyphTypeface = cached.First;
				advanceWidths = cached.Second;
			}

			// A character missing from the font maps to glyph 0 with zero advance.
			ushort[] glyphIndices = new ushort[text.Length];
			double[] widths = new double[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				ushort glyphIndex;
				if (glyphTypeface.CharacterToGlyphMap.TryGetValue(text[i], out glyphIndex))
				{
					glyphIndices[i] = glyphIndex;
					double advance;
					if (!advanceWidths.TryGetValue(glyphIndex, out advance))
					{
						advance = glyphTypeface.AdvanceWidths[glyphIndex];
						advanceWidths.Add(glyphIndex, advance);
					}
					// Advance widths are em-relative; example: 0.5 em at a 16-pixel size gives 8
					// pixels.
					widths[i] = advance * emSize;
				}
				else
				{
					glyphIndices[i] = 0;
					widths[i] = 0;
				}
			}

			// The origin is (0, 0); DrawContent moves each run into place with a translate
			// transform.
			return new GlyphRun(glyphTypeface, 0, false, emSize, glyphIndices, BaselineOrigin, widths,
				null, text.ToCharArray(), null, null, null, null);
		}

		/// <summary>
		/// Describes the layout from the latest QQ call; null before the first one.
		/// </summary>
		public RQV PaintInfo
		{
			get { return paintInfo; }
		}

		/// <summary>
		/// Dependency property, so bindings can follow the laid-out size; only QQ sets it.
		/// </summary>
		public double TotalWidth
		{
			get { return (double)GetValue(K); }
			private set { SetValue(K, value); }
		}

		public double TotalHeight
		{
			get { return (double)GetValue(J); }
			private set { SetValue(J, value); }
		}

		private Dictionary<Typeface, Pair<GlyphTypeface, Dictionary<ushort, double>>> glyphCache;
		/// <summary>
		/// Holds only the kept rows, keyed by worksheet row, each with one IQV per visible column.
		/// </summary>
		private Dictionary<int, IQV[]> cellRows;
		private RQV paintInfo;
		private Canvas rowCanvas;
		private NJV mergedVisual;

		/// <summary>
		/// Shared empty result so no new array is allocated for it.
		/// </summary>
		private static GlyphRun[] EmptyGlyphRuns = new GlyphRun[0];

		/// <summary>
		/// Backs TotalWidth.
		/// </summary>
		public static readonly DependencyProperty K = DependencyProperty.Register(
			AMV.K(14657), typeof(double), typeof(RowColumnHeadersCanvas));

		/// <summary>
		/// Backs TotalHeight.
		/// </summary>
		public static readonly DependencyProperty J = DependencyProperty.Register(
			AMV.K(14678), typeof(double), typeof(RowColumnHeadersCanvas));

		private static Point BaselineOrigin = new Point(0, 0);
	}
}
