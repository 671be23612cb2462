/*
 * Lays out and paints the visible part of a worksheet as one drawing visual per row, plus one
 * shared visual for merged ranges that span several rows. Update walks columns from the view's
 * first column and adds up their widths until the available width or LastColumn is passed. It then
 * walks rows the same way and builds a CellPaintInfo for each visible cell, holding its style,
 * merge link, overflow source, measured content and pixel bounds. AdjustFont turns a cell value
 * into drawable content (an image, glyph runs or formatted text). PaintCell places that content by
 * alignment and padding, and PaintComment adds a corner marker. Row visuals from the previous call
 * are recycled by row number, and PaintInfo, TotalWidth and TotalHeight expose the results of the
 * last Update.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Common.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Runtime.CompilerServices;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Visual element that represents the worksheet data area.
	/// </summary>
	class CellsPresenter : Canvas
	{
		/// <summary>
		/// Per-typeface cache of the resolved GlyphTypeface and of the advance widths already read
		/// for its glyph indexes. GetGlyphRun fills it lazily, and entries are kept for the
		/// presenter's lifetime.
		/// </summary>
		private Dictionary<Typeface, Pair<GlyphTypeface, Dictionary<ushort, double>>> glyphCache;
		/// <summary>
		/// Paint info per visible worksheet row number, with one entry per visible column in
		/// display order. Each Update creates a new instance and shares it with cellsPaintInfo.
		/// </summary>
		private Dictionary<int, CellPaintInfo[]> cellPaintInfo;
		/// <summary>
		/// Bundle exposed through PaintInfo. It is created before the maps it references are
		/// filled, so it sees them only once Update has populated them.
		/// </summary>
		private PaintInfo cellsPaintInfo;
		/// <summary>
		/// Child canvas that holds only RowElement visuals. Update casts every child to RowElement,
		/// so nothing else may be added here.
		/// </summary>
		private Canvas canvas;
		/// <summary>
		/// Visual for merged ranges spanning several rows, created on the first Update. It is added
		/// to Children after canvas, so it is drawn above the row visuals.
		/// </summary>
		private VisualElement storageElement;

		/// <summary>
		/// Identifies the TotalWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty TotalWidthProperty = DependencyProperty.Register(
			"TotalWidth", typeof(double), typeof(HeadersPresenter));

		/// <summary>
		/// Identifies the TotalHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty TotalHeightProperty = DependencyProperty.Register(
			"TotalHeight", typeof(double), typeof(HeadersPresenter));

		/// <summary>
		/// Creates a new instance of the CellsPresenter class.
		/// </summary>
		public CellsPresenter()
		{
			// Keyed by Typeface equality, so equal typefaces built for different cells share one
			// entry.
			glyphCache = new Dictionary<Typeface, Pair<GlyphTypeface, Dictionary<ushort, double>>>();

			canvas = new Canvas();
			// The row canvas is the first child, which keeps storageElement (added later) on top
			// of it.
			Children.Add(canvas);
		}

		/// <summary>
		/// Performs the layout of cells within the available client area.
		/// </summary>
		/// <param name="parent">Worksheet view that contains the cells presenter.</param>
		/// <param name="availableWidth">Width of the available worksheet client area.</param>
		/// <param name="availableHeight">Height of the available worksheet client area.</param>
		/// <param name="forceRebuild">Specifies whether to rebuild all visual elements.</param>
		public void Update(WorksheetView parent, double availableWidth, double availableHeight, bool forceRebuild)
		{
			// Collects every existing row visual keyed by its worksheet row. Visuals are reused
			// first by matching row number, and any left over are taken starting from the highest
			// key. Those never taken stay collapsed. SortedList.Add throws on a duplicate key, so
			// each RowElement must carry a distinct Row.
			var reusableVisuals = new SortedList<int, RowElement>();
			foreach (RowElement row in canvas.Children)
			{
				// The placement loop makes the visual visible again if it picks it. Without this,
				// rows no longer in view would stay on screen.
				row.Visibility = Visibility.Collapsed; // will be restored if we re-use it
				reusableVisuals.Add(row.Row, row);
			}

			if (storageElement == null)
			{
				storageElement = new VisualElement();
				Children.Add(storageElement);
			}

			// Reset first, so an early return (no visible column or row) leaves both totals at
			// zero.
			TotalWidth = 0;
			TotalHeight = 0;

			Worksheet worksheet = parent.Worksheet;
			int firstColumn = parent.FirstColumn;
			int firstRow = parent.FirstRow;

			int lastColumn = firstColumn;
			int lastRow = firstRow;

			// visibleColumns and visibleRows hold worksheet indexes in display order. colLeft and
			// rowTop are pixel offsets from the data area origin. colWidth also gains widths of
			// off-screen columns later, from AdjustFont and from the bounds step.
			List<int> visibleColumns = new List<int>();
			List<int> visibleRows = new List<int>();

			Dictionary<int, int> visColIndex = new Dictionary<int, int>();
			Dictionary<int, int> colLeft = new Dictionary<int, int>();
			Dictionary<int, int> colWidth = new Dictionary<int, int>();
			Dictionary<int, int> rowTop = new Dictionary<int, int>();
			Dictionary<int, int> rowHeight = new Dictionary<int, int>();

			double totalWidth = 0;
			double totalHeight = 0;

			Dictionary<int, IColumnStyle> columnStyles = new Dictionary<int, IColumnStyle>();
			Dictionary<CellRange, CellPaintInfo> mergedCells = new Dictionary<CellRange, CellPaintInfo>();

			// New maps on every call, so consumers of PaintInfo must read it again after each
			// Update.
			cellPaintInfo = new Dictionary<int, CellPaintInfo[]>();
			cellsPaintInfo = new PaintInfo(
				worksheet, cellPaintInfo,
				visibleColumns, colWidth, colLeft,
				visibleRows, rowHeight, rowTop);

			// add visible columns
			int cumulative = 0;
			// Starts at the column GetNext returns after firstColumn - 1 and advances with
			// GetNext(column, false). The loop ends when a break below fires or the column count
			// is reached.
			for (int column = worksheet.Columns.GetNext(firstColumn - 1); column < worksheet.Columns.Count;)
			{
				// Widths are truncated to whole pixels, so all left offsets stay integral.
				int visualWidth = (int)Utilities.GetColumnWidth(worksheet, column);
				int left = cumulative;

				cumulative += visualWidth;
				// totalWidth follows every walked column, including one that is not kept below.
				totalWidth = cumulative;

				// Worked example: available width 200 and three 80-pixel columns. The running sums
				// are 80 and 160, so the first two columns are kept. The third reaches 240 and is
				// kept only when DrawPartialCells is set. The loop then breaks because 240 > 200
				// when LastColumn is null.
				if ((cumulative <= availableWidth) || parent.DrawPartialCells)
				{
					colWidth.Add(column, visualWidth);
					columnStyles.Add(column, worksheet.Columns[column].GetStyle());

					visibleColumns.Add(column);
					colLeft[column] = left;
				}

				// Reached only when the first walked column did not fit and partial cells are off.
				// ForceFit still shows that column, with its width clamped to availableWidth.
				if (visibleColumns.Count == 0 && parent.ForceFit)
				{
					colWidth.Add(column, (int)availableWidth);
					columnStyles.Add(column, worksheet.Columns[column].GetStyle());

					visibleColumns.Add(column);
					colLeft[column] = left;
				}

				column = worksheet.Columns.GetNext(column, false);

				// An explicit LastColumn replaces the width limit. Walking continues past the
				// available width until the next column is beyond LastColumn.
				if (parent.LastColumn != null)
				{
					if (column > parent.LastColumn)
						break;
				}
				else if (cumulative > availableWidth)
					break;
			}

			// Nothing fits, so the row visuals stay collapsed and the totals stay zero.
			if (visibleColumns.Count == 0)
				return;

			lastColumn = visibleColumns[visibleColumns.Count - 1];

			// Maps a worksheet column to its slot in every row's paint array.
			int visibleColumnsCount = visibleColumns.Count;
			for (int i = 0; i < visibleColumnsCount; i++)
				visColIndex[visibleColumns[i]] = i;

			// add visible rows and compute cell bounds
			cumulative = 0;
			// Visual row index stored in CellPaintInfo.Y; it counts every walked row, kept or not.
			int gridRow = 0;
			for (int row = worksheet.Rows.GetNext(firstRow - 1); row < worksheet.Rows.Count;)
			{
				var row1 = worksheet.Rows[row];

				// This row style is mixed into each cell's style further down.
				RowStyle rowStyle = worksheet.Styles.GetRowStyle(row);
				if (rowStyle != null)
				{
					if (rowStyle.IsHidden == true)
					{
						new Measure(0d);
					}
					else if (rowStyle.Height != null)
					{
						Measure value = rowStyle.Height;
					}
				}

				// One slot per visible column. Every slot is filled just below, so later loops
				// index it without null checks.
				CellPaintInfo[] paintInfo = new CellPaintInfo[visibleColumnsCount];

				// Reads the stored cells across the whole row, not just the visible columns, so
				// text in off-screen columns can be found for overflow.
				IEnumerable<CellStorage> storages = worksheet.CellStorage.GetRange(0, row, Constants.MaxColumn - 1, row);
				for (int i = 0; i < visibleColumnsCount; i++)
				{
					int col = visibleColumns[i];

					var cell = worksheet.Cells[col, row];
					// X and Y are grid positions, not pixels.
					CellPaintInfo info = new CellPaintInfo(cell);
					info.X = i;
					info.Y = gridRow;

					paintInfo[i] = info;
				}

				CellStorage overflowLeft = null;
				CellStorage overflowRight = null;

				if (storages != null)
				{
					foreach (var storage in storages)
					{
						// overflowLeft ends as the nearest non-hidden stored cell left of
						// firstColumn, and overflowRight as the nearest one right of lastColumn.
						// Example: stored cells at columns 2 and 5 with firstColumn 7 give column
						// 5.
						if (storage.Column < firstColumn)
							if (overflowLeft == null || overflowLeft.Column < storage.Column)
								if (!worksheet.Columns[storage.Column].IsHidden)
									overflowLeft = storage;

						if (storage.Column > lastColumn)
							if (overflowRight == null || overflowRight.Column > storage.Column)
								if (!worksheet.Columns[storage.Column].IsHidden)
									overflowRight = storage;
					}
				}

				// Overflowing text cannot pass through a merged range. Any merge between the
				// source cell and the visible edge cancels the overflow.
				if ((overflowLeft != null) &&
					(worksheet.GetMergedCells(overflowLeft.Column + 1, row, firstColumn - 1, row).Count > 0))
				{
					overflowLeft = null;
				}

				if ((overflowRight != null) &&
					(worksheet.GetMergedCells(lastColumn + 1, row, overflowRight.Column - 1, row).Count > 0))
				{
					overflowRight = null;
				}

				int leftBound = firstColumn;
				int rightBound = lastColumn;
				// Links each visible cell inside a merge to one shared CellPaintInfo per range,
				// built from the range's top-left cell. mergedCells lives across all rows of this
				// call, so every row touching the merge reuses the same object.
				IEnumerable<CellRange> mergedCellsOnRow = worksheet.GetMergedCells(leftBound, row, rightBound, row);
				foreach (CellRange cellRange in mergedCellsOnRow)
				{
					for (int column = cellRange.Left; column <= cellRange.Right; column++)
					{
						int index;
						CellPaintInfo leftMergedCell = null;
						if (visColIndex.TryGetValue(column, out index))
							leftMergedCell = paintInfo[index];

						if (leftMergedCell != null)
						{
							CellPaintInfo mergedCell = null;
							if (!mergedCells.TryGetValue(cellRange, out mergedCell))
							{
								mergedCell = new CellPaintInfo(worksheet.Cells[cellRange.Left, cellRange.Top]);
								mergedCell.MergedRange = cellRange;
								mergedCells.Add(cellRange, mergedCell);
							}

							leftMergedCell.MergeInfo = mergedCell;

							leftMergedCell.MergedRange = cellRange;
						}
					}
				}

				// Applies explicit cell styles. For each region scan line that covers this row,
				// segment ends come in pairs whose right end is exclusive, and they are clipped to
				// the visible bounds. Example: ends 3 and 6 with bounds 4..10 style columns 4 and
				// 5.
				foreach (PlainRegion region in worksheet.Styles.GetCellRegions(leftBound, row, rightBound, row))
				{
					foreach (ScanLine scanLine in region.ScanLines)
					{
						if ((scanLine.YRange.Min <= row) && (scanLine.YRange.Max > row))
						{
							List<SegmentEnd> ends = scanLine.SegmentEnds;

							for (int i = 0; i < ends.Count; i += 2)
							{
								int left = scanLine.SegmentEnds[i].Pos;
								int right = scanLine.SegmentEnds[i + 1].Pos - 1;

								if (left < leftBound)
									left = leftBound;

								if (right > rightBound)
									right = rightBound;

								if (left <= right)
								{
									// The region's Data holds the Style for its cells.
									Style rowColumnStyle = (Style)region.Data;
									MixedStyle rowColumnMixedStyle = null;
									// Without conditional formats, and with no row or column
									// style, every cell in the segment gets the same MixedStyle.
									// One instance is built with null cell and value and then
									// shared. Conditional formats depend on the cell and its
									// value, so those cells get their own instance.
									bool rowColumnHasConditions =
										MixedStyle.HasConditionalFormats(new Style[] { rowColumnStyle });

									for (int column = left; column <= right; column++)
									{
										IColumnStyle columnStyle;
										if (!columnStyles.TryGetValue(column, out columnStyle))
											columnStyles.Add(column, worksheet.Columns[column].GetStyle());

										int index;
										CellPaintInfo leftInfo = null;
										if (visColIndex.TryGetValue(column, out index))
											leftInfo = paintInfo[index];

										// Merged cells are skipped here because their style is set
										// on the shared merge info further down.
										if ((leftInfo != null) && !leftInfo.IsMerged)
										{
											object val = leftInfo.Value;

											if (rowStyle == null && columnStyle == null)
											{
												if (!rowColumnHasConditions && rowColumnMixedStyle == null)
													rowColumnMixedStyle = new MixedStyle(worksheet, null, null, rowColumnStyle);

												leftInfo.Style = rowColumnMixedStyle ?? new MixedStyle(worksheet, leftInfo.Cell, val, rowColumnStyle);
											}
											else
											{
												leftInfo.Style = new MixedStyle(worksheet, leftInfo.Cell, val, rowColumnStyle, rowStyle, columnStyle);
											}
										}
									}
								}
							}
						}
					}
				}

				// Same array as paintInfo, not a copy. Cells that got no region style receive a
				// style from the row and column, or the shared empty one.
				CellPaintInfo[] nonStyled = paintInfo;
				// One empty style per row, shared by every unstyled cell that has neither a row
				// nor a column style.
				MixedStyle empty = new MixedStyle(worksheet, null, null);
				foreach (CellPaintInfo info in nonStyled)
				{
					if ((info.Style == null) && (!info.IsMerged))
					{
						IColumnStyle columnStyle = null;
						if (!columnStyles.TryGetValue(info.Cell.Column, out columnStyle))
							columnStyles.Add(info.Cell.Column, worksheet.Columns[info.Cell.Column].GetStyle());

						if (rowStyle == null && columnStyle == null)
							info.Style = empty;
						else
							info.Style = new MixedStyle(worksheet, info.Cell, info.Value, rowStyle, columnStyle);
					}
				}

				// mergedCells holds merges seen on earlier rows too, so each merge's style is
				// reassigned on every row pass using that row's rowStyle.
				foreach (CellPaintInfo merged in mergedCells.Values)
				{
					Style mergedCellStyle = worksheet.Styles.GetCellStyle(merged.Cell.Column, merged.Cell.Row);
					IColumnStyle columnStyle = worksheet.Columns[merged.Cell.Column].GetStyle();

					object val = merged.Value;
					if ((mergedCellStyle != null) || (rowStyle != null) || (columnStyle != null))
						merged.Style = new MixedStyle(worksheet, merged.Cell, val, mergedCellStyle, rowStyle, columnStyle);
					else
						merged.Style = new MixedStyle(worksheet, merged.Cell, val);
				}

				// Measures each cell. For merged cells it also measures the shared merge info with
				// isMerge true, so its width spans the whole range. AdjustFont returns at once
				// when Content is already set, so a merge measured on an earlier row is not
				// measured again.
				foreach (CellPaintInfo info in nonStyled)
				{
					AdjustFont(parent, worksheet, info, colWidth, false);

					if (info.MergeInfo != null)
						AdjustFont(parent, worksheet, info.MergeInfo, colWidth, true);
				}

				int cumulativeHeight = 0;

				// Every cell on the row uses this single height, truncated to whole pixels.
				var height = Utilities.GetRowHeight(worksheet, row);
				cumulativeHeight = (int)height;


				// The left overflow source is shown only when it holds text (Text or
				// FormattedText) and its alignment is not Right; Default counts as Left for text.
				// The first visible cell must also be empty and unmerged. The source is then
				// attached to that cell and painted instead of it.
				if (overflowLeft != null)
				{
					var cell = worksheet.Cells[overflowLeft.Column, overflowLeft.Row];
					MixedStyle style = cell.GetStyle();

					object value = overflowLeft.Value;
					bool hasText = (value is Expressions.Text) || (value is FormattedText);

					HorizontalAlignment? hAlign = style.HorizontalAlignment;
					if (hAlign == Wpf.HorizontalAlignment.Default)
					{
						if (hasText)
							hAlign = Wpf.HorizontalAlignment.Left;
						else
							hAlign = Wpf.HorizontalAlignment.Right;
					}

					if (hasText && (hAlign != Wpf.HorizontalAlignment.Right) && (paintInfo[0].Value == null) && !paintInfo[0].IsMerged)
					{
						CellPaintInfo paint = new CellPaintInfo(cell);
						paint.Style = style;
						paintInfo[0].OverflowInfo = paint;

						AdjustFont(parent, worksheet, paint, colWidth, false);
					}
				}

				// Mirror of the left case, except the alignment must not be Left. Text with
				// Default alignment counts as Left, so it never overflows leftward into view from
				// the right.
				if (overflowRight != null)
				{
					var cell = worksheet.Cells[overflowRight.Column, overflowRight.Row];
					MixedStyle style = cell.GetStyle();

					object value = overflowRight.Value;
					bool hasText = (value is Expressions.Text) || (value is FormattedText);

					HorizontalAlignment? hAlign = style.HorizontalAlignment;
					if (hAlign == Wpf.HorizontalAlignment.Default)
					{
						if (hasText)
							hAlign = Wpf.HorizontalAlignment.Left;
						else
							hAlign = Wpf.HorizontalAlignment.Right;
					}

					if (hasText && (hAlign != Wpf.HorizontalAlignment.Left) &&
						(paintInfo[paintInfo.Length - 1].Value == null) &&
						!paintInfo[paintInfo.Length - 1].IsMerged)
					{
						CellPaintInfo paint = new CellPaintInfo(cell);
						paint.Style = style;
						paintInfo[paintInfo.Length - 1].OverflowInfo = paint;

						AdjustFont(parent, worksheet, paint, colWidth, false);
					}
				}

				// Computes pixel bounds. At this point cumulative still holds the total height of
				// the earlier rows, so it is this row's top.
				foreach (CellPaintInfo info in nonStyled)
				{
					if ((info.Cell.Column >= firstColumn) && (info.Cell.Column <= lastColumn))
					{
						if (info.IsMerged)
						{
							// The merge rect is set once, by the first visible cell that links to
							// it. Left and top are measured from the first visible column and row,
							// the width comes from AdjustFont, and the height covers rows Top
							// through Bottom.
							if (info.MergeInfo.Rect.IsEmpty)
							{
								CellRange range = info.MergedRange;

								int left = Utilities.GetColumnsWidth(worksheet, firstColumn, range.Left);
								int top = Utilities.GetRowsHeight(worksheet, firstRow, range.Top);
								int width = info.MergeInfo.Width;
								int height1 = Utilities.GetRowsHeight(worksheet, range.Top, range.Bottom + 1);

								info.MergeInfo.Rect = new Rect(left, top, width, height1);
							}
						}

						int column1 = info.Cell.Column;

						int visLeft = 0;
						if (colLeft.TryGetValue(column1, out visLeft))
						{
							int visWidth = info.Width;
							// Width was set by AdjustFont. The column lookup is only a fallback
							// for a zero width.
							if (visWidth == 0 && !colWidth.TryGetValue(column1, out visWidth))
							{
								visWidth = (int)Utilities.GetColumnWidth(worksheet, column1);
								colWidth.Add(column1, visWidth);
							}

							info.Rect = new Rect(visLeft, cumulative, visWidth, cumulativeHeight);
							if (info.OverflowInfo != null)
							{
								int overflowColumn = info.OverflowInfo.Cell.Column;
								visLeft = 0;

								// A source left of the view gets a negative X equal to the width
								// of the columns between it and firstColumn, so only its right
								// part is visible. Example: source column 3, firstColumn 5,
								// columns 3 and 4 each 64 wide, giving X = -128.
								if (overflowColumn < firstColumn)
									visLeft = -Utilities.GetColumnsWidth(worksheet, overflowColumn, firstColumn);
								else
									visLeft = Utilities.GetColumnsWidth(worksheet, firstColumn, overflowColumn);

								visWidth = 0;
								if (!colWidth.TryGetValue(overflowColumn, out visWidth))
								{
									visWidth = (int)Utilities.GetColumnWidth(worksheet, overflowColumn);
									colWidth.Add(overflowColumn, visWidth);
								}

								info.OverflowInfo.Rect = new Rect(visLeft, cumulative, visWidth, cumulativeHeight);
							}
						}
					}
				}


				// Top of this row, kept before cumulative moves past it.
				int cumulativeHeightPrev = cumulative;
				cumulative += cumulativeHeight;
				gridRow++;

				totalHeight = cumulative;

				// Same fitting rule as for columns: a row that crosses availableHeight is kept
				// only with DrawPartialCells. Rows not kept still count toward totalHeight.
				if ((cumulative <= availableHeight) || parent.DrawPartialCells)
				{
					cellPaintInfo.Add(row, paintInfo);
					rowHeight.Add(row, cumulativeHeight);

					visibleRows.Add(row);
					rowTop[row] = cumulativeHeightPrev;
				}

				row = worksheet.Rows.GetNext(row, false);

				// As with columns, an explicit LastRow replaces the height limit.
				if (parent.LastRow != null)
				{
					if (row > parent.LastRow)
						break;
				}
				else if (cumulative > availableHeight)
					break;
			}

			// No row fits; the recycled visuals stay collapsed.
			if (cellPaintInfo.Count == 0)
				return;

			lastRow = visibleRows[visibleRows.Count - 1];

			/***************************************************
			 *    Create Visual Elements For Visible Cells
			 **************************************************/

			cumulative = 0;
			// Stacks the row visuals top to bottom, using each row's height in the order the keys
			// are enumerated.
			foreach (int row5 in cellPaintInfo.Keys)
			{
				CellPaintInfo[] paintInfos = cellPaintInfo[row5];

				int visibleHeight = 0;
				if (rowHeight.TryGetValue(row5, out visibleHeight))
				{
					// A visual already showing this row keeps its drawing only if it starts at the
					// same first column, reaches at least lastColumn, has the same height, and no
					// rebuild was forced. Otherwise its span is updated and it is redrawn.
					bool reused = false;
					RowElement rowVisual;
					if (reusableVisuals.TryGetValue(row5, out rowVisual))
					{
						if ((rowVisual.FromColumn == firstColumn) &&
							(rowVisual.ToColumn >= lastColumn) &&
							(rowVisual.RowHeight == visibleHeight) &&
							!forceRebuild)
						{
							reused = true;
						}
						else
						{
							rowVisual.FromColumn = firstColumn;
							rowVisual.ToColumn = lastColumn;
							rowVisual.RowHeight = visibleHeight;
						}

						reusableVisuals.Remove(row5);
					}

					if (rowVisual == null)
					{
						// When no visual holds this row, the one with the highest remaining row
						// number is taken over. Only when none are left is a new RowElement
						// created and added to the canvas.
						if (reusableVisuals.Count > 0)
						{
							int idx = reusableVisuals.Keys[reusableVisuals.Count - 1];
							rowVisual = reusableVisuals[idx];

							rowVisual.Row = row5;
							rowVisual.FromColumn = firstColumn;
							rowVisual.ToColumn = lastColumn;
							rowVisual.RowHeight = visibleHeight;

							reusableVisuals.Remove(idx);
						}
					}

					if (rowVisual == null)
					{
						rowVisual = new RowElement
						{
							Row = row5,
							FromColumn = firstColumn,
							ToColumn = lastColumn,
							RowHeight = visibleHeight,
						};

						canvas.Children.Add(rowVisual);
					}
					else
					{
						rowVisual.Visibility = Visibility.Visible;
					}

					if (!reused)
					{
						// RenderOpen replaces the visual's previous drawing, which is committed
						// only when the context is closed.
						DrawingContext context = rowVisual.RenderOpen();

						for (int i = 0; i < paintInfos.Length; i++)
						{
							CellPaintInfo paint = paintInfos[i];

							// if this merged cell is not the left-top cell in range, do not draw it
							if ((paint.CellStorage != null) && !paint.IsMultiRowMerged)
							{
								// Only one cell of a merge paints it. That cell sits at the
								// range's left column, or at firstColumn when the range starts
								// off-screen, and likewise at the top row or firstRow.
								if (paint.IsMerged && ((paint.Cell.Column != firstColumn && paint.Cell.Column != paint.MergedRange.Left) ||
									(paint.Cell.Row != firstRow && paint.Cell.Row != paint.MergedRange.Top)))
								{
									continue;
								}

								int col = paint.Cell.Column;
								bool merged = paint.IsMerged;

								Rect rect = paint.Rect;
								if (paint.OverflowInfo != null)
									rect = paint.OverflowInfo.Rect;

								// Each row visual is placed with SetTop, so drawing inside it uses
								// Y relative to the row.
								rect.Y = 0;

								Rect? clip = null;
								if (paint.IsMerged)
								{
									// Merged content uses the whole merge rect and is clipped to
									// it.
									rect = paint.MergeInfo.Rect;
									rect.Y = 0;
									clip = rect;
								}
								else
								{
									// Unmerged text may spill into its neighbours. Left or center
									// text widens the clip rightward across empty, unmerged cells
									// and stops at the left edge of the first cell with content or
									// a merge. Right or center text widens it leftward the same
									// way. Example: text in slot 0 with slots 1 and 2 empty and
									// slot 3 filled clips to the range from slot 0's left to slot
									// 3's left.
									double left = rect.Left;
									double right = rect.Right;

									HorizontalAlignment hAlign = paint.HorizontalAlignment;
									if (hAlign == Wpf.HorizontalAlignment.Left || hAlign == Wpf.HorizontalAlignment.Center)
									{
										for (int j = i + 1; j < paintInfos.Length; j++)
										{
											CellPaintInfo next = paintInfos[j];

											// neighbour may be merged start
											if ((next.Content != null) || next.IsMerged)
											{
												right = next.Rect.Left;
												break;
											}

											right = next.Rect.Right;
										}
									}

									if (hAlign == Wpf.HorizontalAlignment.Right || hAlign == Wpf.HorizontalAlignment.Center)
									{
										for (int j = i - 1; j >= 0; j--)
										{
											CellPaintInfo prev = paintInfos[j];

											// neighbour may be merged start
											if ((prev.Content != null) || prev.IsMerged)
											{
												left = prev.Rect.Right;
												break;
											}

											left = prev.Rect.Left;
										}
									}

									// Only the clip widens; rect stays the cell's own, so
									// alignment is still computed within the cell.
									clip = new Rect(left, rect.Top, right - left, rect.Height);
								}

								PaintCell(parent, worksheet, paint, context, rect, clip);
								PaintComment(paint, context, rect);
							}
						}

						context.Close();
					}

					SetTop(rowVisual, cumulative);
					cumulative += visibleHeight;
				}
			}

			// draw multi row merges

			DrawingContext onStorage;
			// Fully redrawn on every Update, whatever forceRebuild says.
			onStorage = storageElement.RenderOpen();

			foreach (CellPaintInfo paint in mergedCells.Values)
			{
				// Only multi-row merges that intersect the visible block are drawn. Their rects
				// are already in data-area coordinates.
				if ((paint.CellStorage != null) && paint.IsMultiRowMerged)
				{
					CellRange intersectedRange = paint.MergedRange;

					bool overlap = intersectedRange.Intersects(new CellRef(firstColumn, firstRow, lastColumn, lastRow));

					if (overlap)
					{
						Rect rect = paint.Rect;
						PaintCell(parent, worksheet, paint, onStorage, rect, rect);
						PaintComment(paint, onStorage, rect);
					}
				}
			}

			onStorage.Close();

			// The totals run up to where the walks stopped, including a column or row that did not
			// fit.
			TotalWidth = totalWidth;
			TotalHeight = totalHeight;

			cellsPaintInfo.TotalWidth = totalWidth;
			cellsPaintInfo.TotalHeight = totalHeight;
		}

		/// <summary>
		/// Returns the first range whose Left..Right span contains the given value, or null.
		/// HashSet order is unspecified, so if several ranges match, which one is returned is not
		/// defined.
		/// </summary>
		CellRange GetIntersectedRange(HashSet<CellRange> ranges, int row)
		{
			foreach (CellRange range in ranges)
			{
				if (range.Left <= row && row <= range.Right)
					return range;
			}

			return null;
		}

		/// <summary>
		/// Prepares drawable content for one paint info. It sets Width to the whole range for
		/// merges, or else to the column width from the passed map, adding the entry if absent. For
		/// cells with storage that are not merged, it sets Foreground and Content: an image, one
		/// glyph run per line for plain unwrapped left-to-right text, or a WPF FormattedText.
		/// </summary>
		void AdjustFont(WorksheetView view, Worksheet worksheet, CellPaintInfo paintInfo, Dictionary<int, int> colLeft, bool isMerge)
		{
			// Content already prepared, for example a merge info shared across rows.
			if (paintInfo.Content != null)
				return;

			MixedStyle style = paintInfo.Style;

			if (isMerge)
			{
				if (paintInfo.Width == 0)
					paintInfo.Width = Utilities.GetColumnsWidth(worksheet, paintInfo.MergedRange.Left, paintInfo.MergedRange.Right + 1);
			}
			else
			{
				int visWidth;
				// Every caller passes the width map here, so the values read and added are column
				// widths.
				if (!colLeft.TryGetValue(paintInfo.Cell.Column, out visWidth))
				{
					visWidth = (int)Utilities.GetColumnWidth(worksheet, paintInfo.Cell.Column);
					colLeft.Add(paintInfo.Cell.Column, visWidth);
				}

				paintInfo.Width = visWidth;
			}

			// Empty cells keep their width but get no content, so PaintCell draws nothing for
			// them.
			if (paintInfo.CellStorage == null)
				return;

			if (paintInfo.IsMerged)
				return;

			if (paintInfo.IsMerged && paintInfo.MergeInfo.Foreground == null)
				paintInfo.MergeInfo.Foreground = (Brush)style.TextBrush.GetAsFrozen();
			else
				paintInfo.Foreground = (Brush)style.TextBrush.GetAsFrozen();

			object val = paintInfo.Value;
			// Image size is scaled by DPI relative to 96. A 200-pixel bitmap at 192 DPI has Width
			// 100 and gets ContentWidth 200, its pixel width.
			if (val is ImageSource)
			{
				ImageSource source = (ImageSource)val;

				double dpiX = 96;
				double dpiY = 96;
				if (source is BitmapSource)
				{
					dpiX = ((BitmapSource)source).DpiX;
					dpiY = ((BitmapSource)source).DpiY;
				}

				paintInfo.Content = val;
				paintInfo.ContentWidth = source.Width * dpiX / 96;
				paintInfo.ContentHeight = source.Height * dpiY / 96;
				return;
			}

			// Text is the stored value formatted with the style's number format.
			string text = paintInfo.CellStorage.GetFormattedValue(style.Format, false);

			// A color produced by formatting replaces the style's text brush.
			Color? formatColor = paintInfo.CellStorage.FormatColor;
			if (formatColor != null)
			{
				var brush = new SolidColorBrush(formatColor.Value);
				paintInfo.Foreground = (Brush)brush.GetAsFrozen();
			}

			if (string.IsNullOrEmpty(text))
				return;

			// Any right-to-left character sends the text through FormattedText, which handles
			// bidirectional layout.
			bool hasArabic = TextUtils.AnyCharRightToLeft(text);

			Typeface font = new Typeface(new FontFamily(style.FontName),
				style.FontItalic.GetValueOrDefault() ? FontStyles.Italic : FontStyles.Normal,
				style.FontBold.GetValueOrDefault() ? FontWeights.Bold : FontWeights.Normal,
				FontStretches.Normal);

			// Glyph runs map characters straight to glyphs with no shaping or wrapping. They are
			// used only for plain text that is not wrapped and has no right-to-left characters.
			if (!(val is FormattedText) && !style.WrapText.GetValueOrDefault() && !hasArabic)
			{
				double emSize = Utilities.GetPixelsFromPoints(style.FontSize.Value);

				GlyphRun[] runs = GetGlyphRuns(text, font, emSize);

				if (runs.Length > 0)
				{
					bool anyValid = false;

					double? left = null;
					double? top = null;
					double? width = null;
					double? height = null;

					for (int i = 0; i < runs.Length; i++)
					{
						GlyphRun run = runs[i];
						// Empty lines give null runs. They add one line spacing to the height but
						// nothing to the width. Example: "a\n\nb" gives three runs, with the
						// middle one null.
						if ((object)run == null)
						{
							if (height == null)
								height = font.FontFamily.LineSpacing * emSize;
							else
								height += font.FontFamily.LineSpacing * emSize;

							continue;
						}


						Rect box = run.ComputeAlignmentBox();
						// Left and top come from the first non-null run's alignment box; width is
						// the widest line and height is the sum of all lines.
						if (left == null)
							left = box.X;

						if (top == null)
							top = box.Y;

						if (width == null)
							width = box.Width;
						else
							width = Math.Max(width.Value, box.Width);

						if (height == null)
							height = box.Height;
						else
							height += box.Height;

						anyValid = true;
					}

					// If every run is null (all lines empty, or the typeface has no glyph
					// typeface), Content stays null and the FormattedText path below is used.
					if (anyValid)
					{
						paintInfo.Content = runs;
						paintInfo.ContentWidth = width.Value;
						paintInfo.ContentHeight = height.Value;
						paintInfo.ContentBaselineOffsetX = left.Value;
						paintInfo.ContentBaselineOffsetY = top.Value;
					}
				}

			}

			if (paintInfo.Content == null)
			{
				System.Windows.Media.FormattedText formattedText = null;

				if (val is FormattedText)
				{
					formattedText = Utilities.CreateFormattedText(
						(FormattedText)val,
						worksheet.Locale,
						font,
						Utilities.GetPixelsFromPoints(style.FontSize.Value),
						paintInfo.Foreground);
				}
				else
				{
					formattedText = new System.Windows.Media.FormattedText(
						text,
						worksheet.Locale,
						hasArabic ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight,
						font,
						Utilities.GetPixelsFromPoints(style.FontSize.Value),
						paintInfo.Foreground);
				}

				// Default alignment matches no case, so the FormattedText keeps its own alignment.
				switch (paintInfo.HorizontalAlignment)
				{
					case Wpf.HorizontalAlignment.Left:
						formattedText.TextAlignment = TextAlignment.Left;
						break;
					case Wpf.HorizontalAlignment.Center:
						formattedText.TextAlignment = TextAlignment.Center;
						break;
					case Wpf.HorizontalAlignment.Right:
						formattedText.TextAlignment = TextAlignment.Right;
						break;
				}

				// The wrap width is the cell's width, or the merge's when merged, minus the
				// horizontal padding and never below zero.
				if (style.WrapText.GetValueOrDefault())
				{
					int width = paintInfo.Width;
					if (paintInfo.IsMerged)
						width = paintInfo.MergeInfo.Width;

					width -= Utilities.GetPixels(style.PaddingLeft) + Utilities.GetPixels(style.PaddingRight);

					formattedText.MaxTextWidth = Math.Max(0, width);
				}

				paintInfo.Content = formattedText;
				paintInfo.ContentWidth = formattedText.Width;
				paintInfo.ContentHeight = formattedText.Height;
			}
		}

		/// <summary>
		/// Draws a small filled triangle in one corner when the storage has an error message or an
		/// annotation. The annotation's anchor and brush take precedence, and red is the fallback.
		/// Both callers check that CellStorage is non-null before calling.
		/// </summary>
		void PaintComment(CellPaintInfo paintInfo, DrawingContext context, Rect rect)
		{
			CellStorage storage = paintInfo.CellStorage;

			bool hasErrors = false;
			ObjectAnchorPosition anchor = ObjectAnchorPosition.TopRight;
			Brush brush = Brushes.Red;

			if (!string.IsNullOrEmpty(storage.ErrorMessage))
			{
				hasErrors = true;
				brush = Brushes.Red;
			}

			if (storage.Annotation != null)
			{
				hasErrors = true;
				anchor = storage.Annotation.CellAnnotation.AnchorPosition;
				brush = storage.Annotation.CellAnnotation.IndicatorBrush ?? Brushes.Red;
			}

			if (!hasErrors)
				return;

			// Shrinks the rect by one pixel so the triangle stays inside the cell's edge.
			rect.Width -= 1;
			rect.Height -= 1;

			var figure = new PathFigure();
			figure.IsClosed = true;

			// The triangle has 6-pixel legs along the two edges that meet at the anchor corner.
			// Cells narrower or shorter than 6 pixels get an empty figure, which draws nothing.
			if (rect.Width >= 6 && rect.Height >= 6)
			{
				switch (anchor)
				{
					case ObjectAnchorPosition.TopLeft:
						figure.StartPoint = new Point(rect.Left + 6, rect.Top);
						figure.Segments.Add(new LineSegment(new Point(rect.Left, rect.Top), true));
						figure.Segments.Add(new LineSegment(new Point(rect.Left, rect.Top + 6), true));
						break;
					case ObjectAnchorPosition.TopRight:
						figure.StartPoint = new Point(rect.Right - 6, rect.Top);
						figure.Segments.Add(new LineSegment(new Point(rect.Right, rect.Top), true));
						figure.Segments.Add(new LineSegment(new Point(rect.Right, rect.Top + 6), true));
						break;
					case ObjectAnchorPosition.BottomLeft:
						figure.StartPoint = new Point(rect.Left + 6, rect.Bottom);
						figure.Segments.Add(new LineSegment(new Point(rect.Left, rect.Bottom), true));
						figure.Segments.Add(new LineSegment(new Point(rect.Left, rect.Bottom - 6), true));
						break;
					case ObjectAnchorPosition.BottomRight:
						figure.StartPoint = new Point(rect.Right - 6, rect.Bottom);
						figure.Segments.Add(new LineSegment(new Point(rect.Right, rect.Bottom), true));
						figure.Segments.Add(new LineSegment(new Point(rect.Right, rect.Bottom - 6), true));
						break;
				}
			}

			PathGeometry geometry = new PathGeometry();
			geometry.Figures.Add(figure);

			new Pen(brush, 1.0d).Freeze();
			context.DrawGeometry(brush, null, geometry);
		}

		/// <summary>
		/// Shrinks rect by the style's padding, then places the content by alignment and draws it
		/// under the optional clip. Images and FormattedText are placed as one block; glyph runs
		/// are placed line by line. Each PushClip or PushTransform is paired with a Pop, so the
		/// shared context is balanced for the next cell.
		/// </summary>
		void PaintCell(WorksheetView view, Worksheet worksheet,
			CellPaintInfo paintInfo, DrawingContext context,
			Rect rect, Rect? clip)
		{
			Cell cell = paintInfo.Cell;
			int col = cell.Column;
			MixedStyle style = paintInfo.Style;

			HorizontalAlignment hAlign = paintInfo.HorizontalAlignment;
			VerticalAlignment vAlign = paintInfo.VerticalAlignment;

			int paddingLeft = Utilities.GetPixels(style.PaddingLeft);
			int paddingTop = Utilities.GetPixels(style.PaddingTop);
			int paddingRight = Utilities.GetPixels(style.PaddingRight);
			int paddingBottom = Utilities.GetPixels(style.PaddingBottom);

			rect.X += paddingLeft;
			rect.Y += paddingTop;
			// Padding larger than the cell clamps the size to zero instead of going negative.
			rect.Width = Math.Max(0, rect.Width - (paddingLeft + paddingRight));
			rect.Height = Math.Max(0, rect.Height - (paddingTop + paddingBottom));

			double cellCenterX = rect.X + rect.Width / 2;
			double cellCenterY = rect.Y + rect.Height / 2;


			object content = paintInfo.Content;
			double contentWidth = paintInfo.ContentWidth;
			double contentHeight = paintInfo.ContentHeight;
			double contentBaselineOffsetX = paintInfo.ContentBaselineOffsetX;
			double contentBaselineOffsetY = paintInfo.ContentBaselineOffsetY;

			if (content is ImageSource)
			{
				ImageSource source = (ImageSource)content;

				double x = 0;
				switch (hAlign)
				{
					case Wpf.HorizontalAlignment.Left:
						x = rect.X;
						break;
					case Wpf.HorizontalAlignment.Center:
						x = rect.X + rect.Width / 2 - contentWidth / 2;
						break;
					case Wpf.HorizontalAlignment.Right:
						x = rect.X + rect.Width - contentWidth;
						break;
				}

				double y = 0;
				switch (vAlign)
				{
					case Wpf.VerticalAlignment.Top:
						y = rect.Y;
						break;
					case Wpf.VerticalAlignment.Middle:
						y = rect.Y + rect.Height / 2 - contentHeight / 2;
						break;
					case Wpf.VerticalAlignment.Bottom:
						y = rect.Y + rect.Height - contentHeight;
						break;
				}

				if (clip != null)
				{
					RectangleGeometry clipGeometry = new RectangleGeometry(clip.Value);
					clipGeometry.Freeze();

					context.PushClip(clipGeometry);
				}

				context.DrawImage(source, new Rect(x, y, contentWidth, contentHeight));

				if (clip != null)
					context.Pop();
			}
			else if (content is System.Windows.Media.FormattedText)
			{
				System.Windows.Media.FormattedText formattedText = (System.Windows.Media.FormattedText)content;

				double x = 0;
				// Left-to-right text is drawn from the left edge of its layout box. Right-to-left
				// FormattedText is anchored at its right edge, so x names the box's right side.
				if (formattedText.FlowDirection == System.Windows.FlowDirection.LeftToRight)
				{
					switch (hAlign)
					{
						case Wpf.HorizontalAlignment.Left:
							x = rect.X;
							break;
						case Wpf.HorizontalAlignment.Center:
							x = cellCenterX - formattedText.MaxTextWidth / 2;
							break;
						case Wpf.HorizontalAlignment.Right:
							x = rect.X + rect.Width - formattedText.MaxTextWidth;
							break;
					}
				}
				else
				{
					switch (hAlign)
					{
						case Wpf.HorizontalAlignment.Left:
							x = rect.Right;
							break;
						case Wpf.HorizontalAlignment.Center:
							x = cellCenterX + formattedText.MaxTextWidth / 2;
							break;
						case Wpf.HorizontalAlignment.Right:
							x = rect.Left + formattedText.MaxTextWidth;
							break;
					}
				}

				double y = 0;
				switch (vAlign)
				{
					case Wpf.VerticalAlignment.Top:
						y = rect.Y;
						break;
					case Wpf.VerticalAlignment.Middle:
						y = cellCenterY - contentHeight / 2;
						break;
					case Wpf.VerticalAlignment.Bottom:
						y = rect.Y + rect.Height - contentHeight;
						break;
				}

				if (clip != null)
				{
					RectangleGeometry clipGeometry = new RectangleGeometry(clip.Value);
					clipGeometry.Freeze();

					context.PushClip(clipGeometry);
				}

				// When the presenter's FlowDirection is right-to-left, the text is flipped
				// horizontally around the cell centre so it reads correctly.
				if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
					context.PushTransform(new ScaleTransform(-1, 1, cellCenterX, cellCenterY));

				context.DrawText(formattedText, new Point(x, y));

				if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
					context.Pop();

				if (clip != null)
					context.Pop();
			}
			else if (content is GlyphRun[])
			{
				// contentBaselineOffsetY is the first run's alignment-box top, measured from the
				// baseline origin. Subtracting it moves the baseline so the top of the text meets
				// the target y.
				double y = 0;
				switch (vAlign)
				{
					case Wpf.VerticalAlignment.Top:
						y = rect.Y - contentBaselineOffsetY;
						break;
					case Wpf.VerticalAlignment.Middle:
						y = rect.Y - contentBaselineOffsetY + rect.Height / 2 - contentHeight / 2;
						break;
					case Wpf.VerticalAlignment.Bottom:
						y = rect.Y - contentBaselineOffsetY + rect.Height - contentHeight;
						break;
				}


				if (clip != null)
				{
					RectangleGeometry clipGeometry = new RectangleGeometry(clip.Value);
					clipGeometry.Freeze();

					context.PushClip(clipGeometry);
				}

				FontFamily font = new FontFamily(style.FontName);
				double emSize = Utilities.GetPixelsFromPoints(style.FontSize.Value);
				GlyphRun[] lines = (GlyphRun[])content;

				// Each line is centred or right-aligned by its own width, and y advances by line
				// spacing times em size even for empty lines.
				for (int i = 0; i < lines.Length; i++)
				{
					var run = lines[i];
					if (lines[i] != null)
					{
						Rect dim = run.ComputeAlignmentBox();

						double x = 0;
						switch (hAlign)
						{
							case Wpf.HorizontalAlignment.Left:
								x = rect.X - contentBaselineOffsetX;
								break;
							case Wpf.HorizontalAlignment.Center:
								x = rect.X - contentBaselineOffsetX + rect.Width / 2 - dim.Width / 2;
								break;
							case Wpf.HorizontalAlignment.Right:
								x = rect.X - contentBaselineOffsetX + rect.Width - dim.Width;
								break;
						}

						if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
							context.PushTransform(new ScaleTransform(-1, 1, cellCenterX, cellCenterY));

						// Offsets are rounded to whole pixels to keep the glyphs crisp.
						context.PushTransform(new TranslateTransform(Math.Round(x), Math.Round(y)));
						context.DrawGlyphRun(paintInfo.Foreground, lines[i]);
						context.Pop();

						if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
							context.Pop();
					}

					y += font.LineSpacing * emSize;
				}

				if (clip != null)
					context.Pop();

			}
		}

		/// <summary>
		/// Shared empty result, so no new array is allocated.
		/// </summary>
		static GlyphRun[] emptyLines = new GlyphRun[0];

		GlyphRun[] GetGlyphRuns(string text, Typeface font, double emSize)
		{
			// CRLF is listed before LF and CR, so a Windows line break counts as one break. The
			// result has one entry per line, and empty lines become null runs.
			string[] lines = text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
			if (lines.Length == 0)
				return emptyLines;

			GlyphRun[] runs = new GlyphRun[lines.Length];
			for (int i = 0; i < lines.Length; i++)
				runs[i] = GetGlyphRun(lines[i], font, emSize);

			return runs;
		}

		GlyphRun GetGlyphRun(string text, Typeface font, double emSize)
		{
			// An empty line has no run; callers treat null as a blank line.
			if (string.IsNullOrEmpty(text))
				return null;

			GlyphTypeface typeFace;

			Dictionary<ushort, double> advanceWidths;

			Pair<GlyphTypeface, Dictionary<ushort, double>> typeFaceInfo;
			// The first use of a typeface resolves and caches its GlyphTypeface. A typeface
			// without one returns null and is not cached, so it is tried again on every call.
			if (!glyphCache.TryGetValue(font, out typeFaceInfo))
			{
				if (!font.TryGetGlyphTypeface(out typeFace))
					return null;

				advanceWidths = new Dictionary<ushort, double>();

				glyphCache.Add(font, new Pair<GlyphTypeface, Dictionary<ushort, double>>(typeFace, advanceWidths));
			}
			else
			{
				typeFace = typeFaceInfo.First;
				advanceWidths = typeFaceInfo.Second;
			}

			ushort[] glyphIndexes = new ushort[text.Length];
			double[] advances = new double[text.Length];

			for (int i = 0; i < text.Length; i++)
			{
				ushort glyphIndex;
				// Characters missing from the font map to glyph 0 with zero advance, so they take
				// no space.
				if (typeFace.CharacterToGlyphMap.TryGetValue((int)text[i], out glyphIndex) && glyphIndex >= 0)
				{
					glyphIndexes[i] = glyphIndex;

					double advance;
					if (!advanceWidths.TryGetValue(glyphIndex, out advance))
					{
						advance = typeFace.AdvanceWidths[glyphIndex];
						advanceWidths.Add(glyphIndex, advance);
					}

					// AdvanceWidths are in em units. Example: 0.5 em at a 16-pixel em size gives
					// an 8-pixel advance.
					advances[i] = advance * emSize;
				}
				else
				{
					glyphIndexes[i] = 0;
					advances[i] = 0.0f;
				}
			}

			// The run's origin is (0,0) on the baseline; PaintCell positions it with a translate
			// transform.
			return new GlyphRun(
				typeFace,
				0,
				false,
				emSize,
				glyphIndexes,
				orgn,
				advances,
				null,
				text.ToCharArray(),
				null,
				null, null,
				null);
		}

		/// <summary>
		/// Shared origin for every glyph run built here.
		/// </summary>
		static Point orgn = new Point(0, 0);

		/// <summary>
		/// Gets the total available paintable width.
		/// </summary>
		public double TotalWidth
		{
			// Pixel width of every column walked by the last Update, including one that did not
			// fit; only Update sets it.
			get { return (double)GetValue(TotalWidthProperty); }
			private set { SetValue(TotalWidthProperty, value); }
		}

		/// <summary>
		/// Gets the total available paintable height.
		/// </summary>
		public double TotalHeight
		{
			// Pixel height of every row walked by the last Update, including one that did not fit.
			get { return (double)GetValue(TotalHeightProperty); }
			private set { SetValue(TotalHeightProperty, value); }
		}

		/// <summary>
		/// Gets the paint info for the cells of the worksheet.
		/// </summary>
		public PaintInfo PaintInfo
		{
			// The object built by the last Update, or null before the first call.
			get { return cellsPaintInfo; }
		}
	}
}
