/*
 * Lays out and draws the visible part of a worksheet on a WPF canvas. PerformLayout first picks
 * the columns that fit, then builds one CellPresenter per visible cell for each row, attaches
 * merge, style and overflow information, and measures each cell's content through LayoutContent. A
 * second pass draws each row into a SheetRow visual kept in rowsCanvas, reusing visuals from the
 * previous call, and finally redraws merges spanning several rows into complexVisual.
 * RenderContent and PaintAnnotation do the per-cell drawing, while GlyphText and GlyphLine build
 * glyph runs backed by a glyph cache that persists across layouts.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IxvoTran.Spreadsheet.Wpf
{
	class SheetPresenter : Canvas
	{
		// caches typeface info, font, glyphs etc. Used in PerformLayout to 
		// measure text
		private Dictionary<Typeface, Pair<GlyphTypeface, Dictionary<ushort, double>>> glyphCache;

        // a dictionary of rows representing the spreadsheet that are drawn.
		private Dictionary<int, CellPresenter[]> rows;

		// paint info for the sheet presenter, such as offsets, visible columns
		// rows, cell and row heights etc.
		private SheetPaintInfo paintInfo;

        // used as a container for the SheetRow instances and holds them.
        private Canvas rowsCanvas;

		// hosts the merged ranges that span several rows
		private ComplexVisual complexVisual;

        /// <summary>
        /// Returned by GlyphText when splitting yields no lines, so callers always get an array and
        /// never null.
        /// </summary>
        static GlyphRun[] emptyGlyphRunArray = new GlyphRun[0];
			
		public SheetPresenter()
		{
			// The cache lives as long as the presenter, so the glyph typeface lookup and each
			// glyph's advance width are fetched once per typeface across all layouts.
			glyphCache = new Dictionary<Typeface, Pair<GlyphTypeface, Dictionary<ushort, double>>>();

			// rowsCanvas is added first, so complexVisual, added later in PerformLayout, sits
			// above every row in child order.
			this.rowsCanvas = new Canvas();
			this.Children.Add(rowsCanvas);
		}

		// dependency property to store the computed total width
		public static readonly DependencyProperty TotalWidthProperty =
			DependencyProperty.Register("TotalWidth", typeof(double), typeof(Spreadsheet));

		// dependency property to store the computed total height
		public static readonly DependencyProperty TotalHeightProperty =
			DependencyProperty.Register("TotalHeight", typeof(double), typeof(Spreadsheet));

		// Total width of the spreadsheet
		public double TotalWidth
		{
			get { return (double)GetValue(TotalWidthProperty); }
			// Only PerformLayout writes this: it is reset to 0 at the start and set to the
			// measured width at the end.
			private set { SetValue(TotalWidthProperty, value); }
		}

		// Total height of the spreadsheet
		public double TotalHeight
		{
			get { return (double)GetValue(TotalHeightProperty); }
			// Like TotalWidth, it stays 0 when PerformLayout returns early because no row or
			// column was included.
			private set { SetValue(TotalHeightProperty, value); }
		}
		
		/// <summary>
		/// Every GlyphRun is built at this shared origin; RenderContent moves each run into place
		/// with a TranslateTransform.
		/// </summary>
		static Point newOrigin = new Point(0, 0);

		// Lays out the visible cells of the worksheet, reusing the existing row
		// visuals where possible, and renders the merged ranges that span several
		// rows in a second pass.
		public void PerformLayout(ControlPaintInfo paintInfo, double maxWidth, double maxHeight, bool forceUpdate)
		{
			// Every existing row visual is hidden and pooled by its row index; visuals reused
			// below become visible again, and unclaimed ones stay hidden. SortedList.Add throws if
			// two SheetRow visuals carry the same Row.
			SortedList<int, SheetRow> oldRows = new SortedList<int, SheetRow>();
			// The cast in this foreach requires that rowsCanvas only ever holds SheetRow children.
			foreach(SheetRow oldRow in this.rowsCanvas.Children)
			{
				oldRow.Visibility = Visibility.Hidden;
				oldRows.Add(oldRow.Row, oldRow);
			}
			// Created lazily on the first layout and then kept; its drawing is replaced near the
			// end of each full layout.
			if(complexVisual == null)
			{
				complexVisual = new ComplexVisual();
				this.Children.Add(complexVisual);
			}
			TotalWidth = 0;
			TotalHeight = 0;
			
			var worksheet = paintInfo.Worksheet;

			int firstColumn = paintInfo.FirstColumn;
			int firstRow = paintInfo.FirstRow;
			// Both start at the first index and later become the index of the last column or row
			// that was included.
			int visibleColumns = firstColumn;
			int visibleRows = firstRow;
			// columnsArray lists the included columns in order; columnsMap maps a column index to
			// its slot in that list; offsetsMap and rowOffsetsMap hold each included column's left
			// x and each row's top y; the widths and heights maps cache sizes.
			List<int> columnsArray = new List<int>();
			List<int> rowsArray = new List<int>();
			Dictionary<int, int> columnsMap = new Dictionary<int, int>();
			Dictionary<int, int> offsetsMap = new Dictionary<int, int>();
			Dictionary<int, int> rowOffsetsMap = new Dictionary<int, int>();
			Dictionary<int, int> columnWidthsMap = new Dictionary<int, int>();
			Dictionary<int, int> rowHeightsMap = new Dictionary<int, int>();

			double totalColumnsWidth = 0;
			// Despite its name, this accumulates the height of all examined rows.
			double totalRowsWidth = 0;

			Dictionary<int, IColumnStyle> columnStyles = new Dictionary<int, IColumnStyle>();

			Dictionary<CellRange, CellPresenter> mergedCellPresenters = 
				new Dictionary<CellRange, CellPresenter>();

			// rows and paintInfo are replaced on every call, before any early return, so PaintInfo
			// reflects the latest call even when nothing was laid out.
			rows = new Dictionary<int, CellPresenter[]>();
			this.paintInfo = new SheetPaintInfo(worksheet, rows, columnsArray, columnWidthsMap, offsetsMap, rowsArray, rowHeightsMap, rowOffsetsMap);

			// compute the visible columns and cache their widths
			int columnOffset = 0;
			int columnIndex = worksheet.Columns.FirstIndex(firstColumn - 1);
			while(columnIndex < worksheet.Columns.Count)
			{
				// Widths are truncated to whole units, so all offsets below are integers.
				int columnWidth = (int)worksheet.GetColumnWidth(columnIndex);

				// Holds the column's left edge: the running offset before this column's width is
				// added.
				var columnDrawingEndPos = columnOffset;
				columnOffset += columnWidth;

				totalColumnsWidth = columnOffset;
				// Example with maxWidth 200 and widths of 80: columns end at 80, 160 and 240, so
				// the first two are included at x 0 and 80; the third is included at 160 only with
				// DrawPartialCells. totalColumnsWidth ends as 240 either way.
				if(columnOffset <= maxWidth || paintInfo.DrawPartialCells)
				{
					columnWidthsMap.Add(columnIndex, columnWidth);
					columnStyles.Add(columnIndex, worksheet.Columns[columnIndex].GetStyle());

					columnsArray.Add(columnIndex);
					offsetsMap[columnIndex] = columnDrawingEndPos;
				}
				// This only holds while nothing has been included, i.e. the first examined column
				// alone is wider than maxWidth; ForceFit then keeps it and gives it width
				// maxWidth.
				if(columnsArray.Count == 0)
				{
					if(paintInfo.ForceFit)
					{
						columnWidthsMap.Add(columnIndex, (int)maxWidth);
						columnStyles.Add(columnIndex, worksheet.Columns[columnIndex].GetStyle());

						columnsArray.Add(columnIndex);
						offsetsMap[columnIndex] = columnDrawingEndPos;
					}
				}
				// The index returned by FirstIndex becomes the next column examined.
				columnIndex = worksheet.Columns.FirstIndex(columnIndex, false);

				// With LastColumn set, the loop ignores maxWidth for stopping and ends only once
				// the next index passes LastColumn; columns beyond maxWidth are still examined but
				// only included with DrawPartialCells.
				if(paintInfo.LastColumn.HasValue)
				{
					if(columnIndex > paintInfo.LastColumn.Value)
						break;
				}
				else if(columnOffset > maxWidth)
					break;
			}

			// No column fits: the layout stops with TotalWidth and TotalHeight at 0 and all old
			// row visuals hidden.
			if(columnsArray.Count == 0)
				return;

			visibleColumns = columnsArray[columnsArray.Count - 1];

			int visibleColumnsInBounds = columnsArray.Count;
			
			// Filled only after the column loop so that each slot index matches the final
			// columnsArray.
			for(int i = 0; i < visibleColumnsInBounds; i++)
			{
				// map the columnIndex to an array index
				columnsMap[columnsArray[i]] = i;
			}

			// visibleRowOffset is the top y of the current row; actualRow counts examined rows and
			// becomes each presenter's Y.
			int visibleRowOffset = 0;
			int actualRow = 0;


			// compute the visible rows and cache their heights
			int rowIndex = worksheet.Rows.FirstIndex(firstRow - 1);
			while(rowIndex < worksheet.Rows.Count)
			{
				
				Row wsRow = worksheet.Rows[rowIndex];
				RowStyle rowStyle = worksheet.Styles.GetRowStyle(rowIndex);
				
				// One presenter per included column, so cpRow[i] always belongs to
				// columnsArray[i].
				CellPresenter[] cpRow = new CellPresenter[visibleColumnsInBounds];
				
				IEnumerable<CellStorage> cellsEnum = worksheet.CellStorage.GetRowCells(rowIndex);

				// create presenters
				for(int i = 0; i < visibleColumnsInBounds; i++)
				{
					int col = columnsArray[i];
					
					CellPresenter cp = new CellPresenter(worksheet.Cells[col, rowIndex]);
					
					cp.X = i;
					cp.Y = actualRow;
					cpRow[i] = cp;
				}
				
				// firstCell ends as the stored, non-hidden cell with the largest column left of
				// firstColumn, lastCell as the one with the smallest column right of
				// visibleColumns. Example: stored cells at columns 2 and 5 with firstColumn 7 give
				// firstCell at column 5.
				CellStorage firstCell = null, lastCell = null;
				if(cellsEnum != null)
					using(IEnumerator<CellStorage> en = cellsEnum.GetEnumerator())
				{
					while(en.MoveNext())
					{
						CellStorage cs = en.Current;

						if(cs.Column < firstColumn)
						{
							if((firstCell == null || firstCell.Column < cs.Column))
							{
								if(!worksheet.Columns[cs.Column].IsHidden)
								firstCell = cs;
							}
						}
						if(cs.Column > visibleColumns)
						{
							if(lastCell == null || lastCell.Column > cs.Column)
							{
								if(!worksheet.Columns[cs.Column].IsHidden)
								lastCell = cs;
							}
						}
					}
				}

				// If GetMergesInArea reports a merge between that cell and the visible area, the
				// cell is dropped and cannot overflow into view.
				if(firstCell != null)
					if(worksheet.GetMergesInArea(
						firstCell.Column + 1, rowIndex, firstColumn - 1, rowIndex).Count > 0)
					firstCell = null;

				if(lastCell != null)
					if(worksheet.GetMergesInArea(
						visibleColumns + 1, rowIndex, lastCell.Column - 1, rowIndex).Count > 0)
					lastCell = null;

				// start and end bound the merge and style queries to the included columns.
				int start = firstColumn;
				int end = visibleColumns;

				// compute merges
				foreach(CellRange merge in worksheet.GetMergesInArea(start,  rowIndex, end, rowIndex))
				{
					// iterate over the columns that overlap
					for(int i = merge.Left; i <= merge.Right; i++)
					{
						CellPresenter cp = null;
						int mapColumn;
						// still visible
						if(columnsMap.TryGetValue(i, out mapColumn))
						{
							cp = cpRow[mapColumn];
						}

						if(cp != null)
						{
							CellPresenter mergeInfo = null;
							// check if we've computed the merge
							if(!mergedCellPresenters.TryGetValue(merge, out mergeInfo))
							{
								mergeInfo = new CellPresenter(worksheet.Cells[merge.Left, merge.Top]);
								mergeInfo.MergedRange = merge;
								
								mergedCellPresenters.Add(merge, mergeInfo);
							}

							cp.MergeInfo = mergeInfo;
							cp.MergedRange = merge;
						}
					}
				}

				// compute styles
				foreach(StyleRange styleRange in worksheet.Styles.IterateRange(start, rowIndex, end, rowIndex))
				{
					// Only scan lines whose row span covers this row apply; Rows.End is exclusive.
					foreach(StyleScanLine scanLine in styleRange.ScanLines)
					{
						// the scanline crosses the current row
						if(rowIndex >= scanLine.Rows.Start && rowIndex < scanLine.Rows.End)
						{
							// Positions is read in pairs: entry j gives the first column and entry
							// j+1 the column just past the run, so the list is expected to hold an
							// even count.
							List<Position> scanLines = scanLine.Positions;

							int j = 0;
							while(j < scanLines.Count)
							{
								int fromColumn = scanLine.Positions[j].Column;
								int toColumn = scanLine.Positions[j + 1].Column - 1;
								
								// The run is clamped to the included span. Example: positions at
								// columns 3 and 8 with start 5 and end 10 give columns 5 through
								// 7.
								if(fromColumn < start) fromColumn = start;
								if(toColumn > end) toColumn = end;
								
								if(fromColumn <= toColumn)
								{
									RangeStyle rangeStyle = (RangeStyle)styleRange.Data;
									JCellStyle styleCache = null;
									// Evaluated once per run; when false and the cell has neither
									// row nor column style, one JCellStyle built without cell or
									// value is shared by every cell of the run.
									bool appliedFromRange = JCellStyle.CheckAppliedFromRanges(new RangeStyle[] { rangeStyle });

									for(int column = fromColumn; column <= toColumn; column++)
									{
										IColumnStyle colStyle;
										if(!columnStyles.TryGetValue(column, out colStyle))
											columnStyles.Add(column, worksheet.Columns[column].GetStyle());

										CellPresenter cpColumn = null;
										int mapColumn;
										// still visible
										if(columnsMap.TryGetValue(column, out mapColumn))
										{
											cpColumn = cpRow[mapColumn];
										}

										// Merged cells get no style here; their shared merge
										// presenter is styled further down.
										if(cpColumn != null)
										if(!cpColumn.IsMerged)
										{
											object val = cpColumn.Value;

											// no row style and column style, we can use cached style
											if(rowStyle == null && colStyle == null)
											{
												if(appliedFromRange == false && styleCache == null)
												{
													styleCache = new JCellStyle(worksheet, null, null, new IStyle[] { rangeStyle });
												}

												cpColumn.Style = appliedFromRange == false ? styleCache :
													new JCellStyle(worksheet, cpColumn.Cell, val, new IStyle[] { rangeStyle });
											}
											else
											{
												cpColumn.Style = new JCellStyle(worksheet, cpColumn.Cell, val, new IStyle[] { rangeStyle, rowStyle, colStyle });
											}
										}
									}
								}
								j+= 2;
							}
						}
					}
				}

				// compute left and right most visible cells
				CellPresenter[] content = cpRow;

				// One empty style shared by every unstyled, unmerged cell that has neither a row
				// nor a column style.
				var columnStyle = new JCellStyle(worksheet, null, null, new IStyle[0]);
				// apply row/column style formatting		
				foreach(CellPresenter cp in content)
				{				
					if(cp.Style == null)
					{
						if(!cp.IsMerged)
						{
							IColumnStyle colStyle;
							if(!columnStyles.TryGetValue(cp.Cell.Column, out colStyle))
								columnStyles.Add(cp.Cell.Column, worksheet.Columns[cp.Cell.Column].GetStyle());

							if(rowStyle == null && colStyle == null)
							{
								cp.Style = columnStyle;
							}
							else
							{
								cp.Style = new JCellStyle(worksheet, cp.Cell, cp.Value, new IStyle[] { rowStyle, colStyle });
							}
						}
					}
				} 

				// Runs over every merge presenter collected so far, including merges first seen in
				// earlier rows, and rebuilds each style with the current rowStyle; null entries
				// are passed when a source style is absent.
				foreach(var mergeInfo in mergedCellPresenters.Values)
				{
					RangeStyle extraRowStyle = worksheet.Styles.GetStyle(mergeInfo.Cell.Column, mergeInfo.Cell.Row);
					IColumnStyle extraColumnStyle = worksheet.Columns[mergeInfo.Cell.Column].GetStyle();
					object val = mergeInfo.Value;

					if( (extraRowStyle != null) || (rowStyle != null) || (extraColumnStyle != null))
					{
						mergeInfo.Style = new JCellStyle(worksheet, mergeInfo.Cell, val, 
							new IStyle[] {extraRowStyle, rowStyle, extraColumnStyle});
					}
					else
					{
						mergeInfo.Style = new JCellStyle(worksheet, mergeInfo.Cell, val, new IStyle[0]);
					}
				}

				// compute glyphs so we can obtain the cell width for merged content and overflow content
				foreach(CellPresenter cp in content)
				{
					// Measures each cell and then its merge presenter; LayoutContent returns at
					// once when Content is already set, so a shared merge presenter is measured at
					// most once.
					LayoutContent(paintInfo, worksheet, cp, columnWidthsMap, false);
					if(cp.MergeInfo != null)
						LayoutContent(paintInfo, worksheet, cp.MergeInfo, columnWidthsMap, true);
				}

				int rowHeight = 0;
				// Row heights are truncated to whole units, like column widths.
				rowHeight = (int)worksheet.GetRowHeight(rowIndex);
					
				if(true)
				{
					// Left overflow: a text value in the nearest stored cell left of the view,
					// unless right-aligned, is drawn through the first visible slot when that slot
					// is empty and unmerged. Default alignment resolves to Left for text and Right
					// for other values.
					if(firstCell != null)
					{
						Cell cellBefore = worksheet.Cells[firstCell.Column, firstCell.Row];
						JCellStyle cellBeforeStyle = cellBefore.GetStyle();
						object _val = firstCell.Value;
						bool expression = (_val is Expressions.Text || _val is FormattedText);
						HorizontalAlignment cellBeforeAlign = cellBeforeStyle.HorizontalAlignment ?? HorizontalAlignment.Default;
						if(cellBeforeAlign == HorizontalAlignment.Default)
						{
							if(expression)
								cellBeforeAlign = HorizontalAlignment.Left;
							else cellBeforeAlign = HorizontalAlignment.Right;
						}

						if(expression)
						if(cellBeforeAlign != HorizontalAlignment.Right && content[0].Value == null)
						{
							if(!content[0].IsMerged)
							{
								// The overflow presenter is measured against its own column's
								// width, not the slot's.
								content[0].OverflowInfo = new CellPresenter(cellBefore);
								content[0].OverflowInfo.Style = cellBeforeStyle;

								LayoutContent(paintInfo, worksheet, content[0].OverflowInfo, columnWidthsMap, false);
							}
						}
					}

					// Mirror of the left case: text from the nearest stored cell right of the view
					// is drawn through the last visible slot unless it is left-aligned.
					if(lastCell != null)
					{
						Cell cellAfter = worksheet.Cells[lastCell.Column, lastCell.Row];
						JCellStyle cellAfterStyle = cellAfter.GetStyle();
						object _val = lastCell.Value;
						bool expression = (_val is Expressions.Text || _val is FormattedText);
						HorizontalAlignment cellAfterAlign = cellAfterStyle.HorizontalAlignment ?? HorizontalAlignment.Default;
						if(cellAfterAlign == HorizontalAlignment.Default)
						{
							if(expression)
								cellAfterAlign = HorizontalAlignment.Left;
							else cellAfterAlign = HorizontalAlignment.Right;
						}

						if(expression)
						if(cellAfterAlign != HorizontalAlignment.Left && content[content.Length - 1].Value == null)
						{
							if(!content[content.Length - 1].IsMerged)
							{
								content[content.Length - 1].OverflowInfo = new CellPresenter(cellAfter);
								content[content.Length - 1].OverflowInfo.Style = cellAfterStyle;

								LayoutContent(paintInfo, worksheet, content[content.Length - 1].OverflowInfo, columnWidthsMap, false);
							}
						}
					}

					// rects for each cell
					foreach(CellPresenter cp in content)
					{
						if(cp.Cell.Column < firstColumn) continue;
						if(cp.Cell.Column > visibleColumns) continue;

						if(cp.IsMerged)
						{
							// The merge rectangle is computed only while still empty, so the first
							// visible cell of a merge sets it. Its left and top are measured from
							// the first visible column and row, its width comes from LayoutContent
							// and its height spans Top through Bottom.
							if(cp.MergeInfo.Rect.IsEmpty)
							{
								var mergeRange = cp.MergedRange;

								int mLeft = worksheet.GetColumnOffset(firstColumn, mergeRange.Left);
								int mTop = worksheet.GetRowOffset(firstRow, mergeRange.Top);
								int mWidth = cp.MergeInfo.Width;
								int mHeight = worksheet.GetRowOffset(mergeRange.Top, mergeRange.Bottom + 1);

								cp.MergeInfo.Rect = new Rect(mLeft, mTop, mWidth, mHeight);
							}
						}

						int column = cp.Cell.Column;
						int cpOffset = 0;

						// Only columns with a recorded offset get a rectangle; a width of 0 from
						// LayoutContent falls back to the cached or worksheet column width.
						if(offsetsMap.TryGetValue(column, out cpOffset))
						{
							int cWidth = cp.Width;
							if(cWidth == 0)
							{
								if(!columnWidthsMap.TryGetValue(column, out cWidth))
								{
									cWidth = (int)worksheet.GetColumnWidth(column);
									columnWidthsMap.Add(column, cWidth);
								}
							}
							cp.Rect = new Rect(cpOffset, visibleRowOffset, cWidth, rowHeight);
							
							if(cp.OverflowInfo != null)
							{
								int overCol = cp.OverflowInfo.Cell.Column;
								cpOffset = 0;
								// A cell left of the view gets a negative x. Example: if
								// GetColumnOffset(overCol, firstColumn) is 128, the overflow
								// rectangle starts at x -128 and only its right part reaches the
								// visible cells.
								if(overCol < firstColumn)
								{
									cpOffset = -worksheet.GetColumnOffset(overCol, firstColumn);
								}
								else cpOffset = worksheet.GetColumnOffset(firstColumn, overCol);

								cWidth = 0;
								if(!columnWidthsMap.TryGetValue(overCol, out cWidth))
								{
									cWidth = (int)worksheet.GetColumnWidth(overCol);
									columnWidthsMap.Add(overCol, cWidth);
								}

								cp.OverflowInfo.Rect = new Rect(cpOffset, visibleRowOffset, cWidth, rowHeight);
							}
						}
					}

					int oldVisibleRowOffset = visibleRowOffset;
					visibleRowOffset += rowHeight;

					actualRow++;
					totalRowsWidth = visibleRowOffset;

					// Presenters are always built for the examined row, but the row is kept only
					// if its bottom fits maxHeight or DrawPartialCells is set.
					if(visibleRowOffset <= maxHeight || paintInfo.DrawPartialCells)
					{
						rows.Add(rowIndex, cpRow);
						rowHeightsMap.Add(rowIndex, rowHeight);
						rowsArray.Add(rowIndex);
						rowOffsetsMap[rowIndex] = oldVisibleRowOffset;
					}
				}

				rowIndex = worksheet.Rows.FirstIndex(rowIndex, false);
				
				// Same stop rule as for columns: LastRow, when set, overrides the maxHeight test.
				if(paintInfo.LastRow.HasValue)
				{
					if(rowIndex > paintInfo.LastRow.Value)
						break;
				}
				else if(visibleRowOffset > maxHeight)
					break;
			} // end of while loop for visible rows

			// No row fits: the layout stops with both totals at 0 and all old row visuals hidden.
			if(rows.Count == 0)
				return;

			visibleRows = rowsArray[rowsArray.Count - 1];
			
			// Reset so the second pass can recompute each row's top from the row heights, in the
			// enumeration order of rows.
			visibleRowOffset = 0;

			//  position rows and render cells
			foreach(int row in rows.Keys)
			{
				CellPresenter[] cpRow = rows[row];
				int rowHeight;

				if(rowHeightsMap.TryGetValue(row, out rowHeight))
				{
					bool doNotUpdatePaintInfo = false;

					SheetRow sRow = null;

					// A visual already showing this row is skipped from redrawing when it starts
					// at the same column, covers at least the same last column, has the same
					// height and no forced update is requested.
					if(oldRows.TryGetValue(row, out sRow))
					{
						// if the row has been updated previously
						// and no changes, no need to update again
						if(sRow.FromColumn == firstColumn && sRow.ToColumn >= visibleColumns &&
						   sRow.RowHeight == rowHeight && !forceUpdate)
						{
							doNotUpdatePaintInfo = true;
						}
						else
						{
							sRow.FromColumn = firstColumn;
							sRow.ToColumn = visibleColumns;
							sRow.RowHeight = rowHeight;
						}
						oldRows.Remove(row);
					}

					// Otherwise the pooled visual with the highest row index is retargeted to this
					// row; a new one is created only when the pool is empty.
					if(sRow == null && oldRows.Count > 0)
					{
						int key = oldRows.Keys[oldRows.Count - 1];
						sRow = oldRows[key];

						sRow.Row = row;
						sRow.FromColumn = firstColumn;
						sRow.ToColumn = visibleColumns;
						sRow.RowHeight = rowHeight;

						oldRows.Remove(key);
					}

					if(sRow == null)
					{
						sRow = new SheetRow() { Row = row, FromColumn = firstColumn, ToColumn = visibleColumns, RowHeight = rowHeight };
						rowsCanvas.Children.Add(sRow);
					}
					else
					{
						sRow.Visibility = Visibility.Visible;
					}
					
					if(doNotUpdatePaintInfo == false)
					{
						var dc = sRow.RenderOpen();
						for(int j = 0; j < cpRow.Length; j++)
						{
							CellPresenter cp = cpRow[j];
							
							// Cells without storage draw nothing, and merges spanning several rows
							// are left to complexVisual.
							if(cp.CellStorage == null) continue;
							if(cp.IsMultiRowMerged) continue;

							// A merged cell inside one row is drawn once: at the merge's left
							// column, or at the first visible column when that column is scrolled
							// past.
							if(cp.IsMerged)
							{
								if(cp.Cell.Column != firstColumn
								   && cp.Cell.Column != cp.MergedRange.Left) 
									continue;

								if(cp.Cell.Row != firstRow
								   && cp.Cell.Row != cp.MergedRange.Top) 
									continue;
							}

							Rect paintRect = cp.Rect;

							if(cp.OverflowInfo != null)
								paintRect = cp.OverflowInfo.Rect;

							// Each row draws in its own coordinates with y 0 at its top; the row
							// itself is moved by Canvas.Top below.
							paintRect.Y = 0;
							Rect? clipRect = null;

							if(cp.IsMerged)
							{
								paintRect = cp.MergeInfo.Rect;
								paintRect.Y = 0;
								clipRect = paintRect;
							}
							else
							{
								// The clip grows over empty neighbours in the direction the text
								// can spill. Example: a left-aligned cell in slot 1 with slot 2
								// empty and slot 3 filled clips at slot 3's left edge; it stops at
								// the first neighbour with content or a merge.
								double left = paintRect.Left;
								double right = paintRect.Right;
								var align = cp.HorizontalAlignment;

								if(align == HorizontalAlignment.Left || align == HorizontalAlignment.Center)
								{
									for(int it = j + 1; it < cpRow.Length; it++)
									{
										// stop at the first neighbour that has content of its own or is merged
										CellPresenter next = cpRow[it];

										if(next.Content != null || next.IsMerged)
										{
											right = next.Rect.Left;
											break;
										}
										right = next.Rect.Right;
									}
								}

								if(align == HorizontalAlignment.Right || align == HorizontalAlignment.Center)
								{
									// The leftward scan runs down to index 0, so the first visible
									// cell can also widen the clip to the left.
									for(int it = j - 1; it >= 0; it--)
									{
										CellPresenter prev = cpRow[it];

										if(prev.Content != null || prev.IsMerged)
										{
											left = prev.Rect.Right;
											break;
										}
										left = prev.Rect.Left;
									}
								}

								clipRect = new Rect(left, paintRect.Top, right - left, paintRect.Height);
							}

							RenderContent(paintInfo, worksheet, cp, dc, paintRect, clipRect);

							// PaintAnnotation reads CellStorage without a null check; the storage
							// check above keeps this call safe from that.
							PaintAnnotation(cp, dc, paintRect);
						}
						dc.Close();
					}
					
					// Rows are stacked by accumulated height, so a skipped redraw still gets a
					// correct top position.
					sRow.SetValue(Canvas.TopProperty, (double)visibleRowOffset);
					
					visibleRowOffset += rowHeight;
				}
			}  // end for loop all of the rows


			// update merges that can exceed visible lines, so they are painted in a second pass
			var dcv = complexVisual.RenderOpen();
			foreach(var mergeInfo in mergedCellPresenters.Values)
			{
				if(mergeInfo.CellStorage == null) continue;
				
				if(mergeInfo.IsMultiRowMerged)
				{
					if(mergeInfo.MergedRange.Intersects(firstColumn, firstRow, visibleColumns, visibleRows))
					{
						Rect paintRect = mergeInfo.Rect;
						RenderContent(paintInfo, worksheet, mergeInfo, dcv, paintRect, paintRect);

						PaintAnnotation(mergeInfo, dcv, paintRect);
					}
				}
			}
			dcv.Close();

			// totalColumnsWidth and totalRowsWidth include columns and rows that were examined but
			// not included.
			TotalWidth = totalColumnsWidth;
			TotalHeight = totalRowsWidth;

			this.paintInfo.TotalWidth = totalColumnsWidth;
			this.paintInfo.TotalHeight = totalRowsWidth;
		}

		// search a merge option in a collection of merges
		CellRange GetMergeForColumnIndex(HashSet<CellRange> merges, int findColumn)
		{
			// Returns the first merge found whose column span covers findColumn; with overlapping
			// merges the result follows the set's enumeration order, and null means no merge
			// covers the column.
			foreach(CellRange merge in merges)
			{
				if(merge.Left <= findColumn && findColumn <= merge.Right)
					return merge;
			}
			return null;
		}

		void LayoutContent(ControlPaintInfo paintInfo,
						   Worksheet worksheet, 
						   CellPresenter cp, 
						   Dictionary<int, int> cachedColumnWidths, 
						   bool isMerge)
		{
			// Content, once set, marks the presenter as measured, so later calls return at once.
			if(cp.Content != null)
				return;

			JCellStyle cellStyle = cp.Style;
			int width;

			// A merge's width is the offset across all of its columns, computed once; an ordinary
			// cell takes its column width, cached in the shared map.
			if(isMerge)
			{
				if(cp.Width == 0)
					cp.Width = worksheet.GetColumnOffset(cp.MergedRange.Left, cp.MergedRange.Right + 1);
			}
			else
			{
				if(!cachedColumnWidths.TryGetValue(cp.Cell.Column, out width))
				{
					width = (int)worksheet.GetColumnWidth(cp.Cell.Column);
					cachedColumnWidths.Add(cp.Cell.Column, width);
				}
				cp.Width = width;
			}

			if(cp.CellStorage == null)
				return;

			if(cp.IsMerged) return;

			// pass down the brush so we won't need to refetch it from Cell
			cp.Foreground = (Brush)cellStyle.TextBrush.GetAsFrozen();

			object val = cp.Value;
			// Image sizes are scaled by DPI/96; a 200-pixel bitmap at 192 DPI reports Width 100,
			// giving ContentWidth 200, its pixel size.
			if(val is ImageSource)
			{
				ImageSource imgSrc = (ImageSource)val;
				double hDPI = 96d;
				double vDPI = 96d;
				if(imgSrc is BitmapSource)
				{
					hDPI = ((BitmapSource)imgSrc).DpiX;
					vDPI = ((BitmapSource)imgSrc).DpiY;
				}

				cp.Content = val;
				cp.ContentWidth = (imgSrc.Width * hDPI / 96d);
				cp.ContentHeight = (imgSrc.Height * vDPI / 96d);
				return;
			}

			string text = cp.CellStorage.GetFormatted(cellStyle.Format, false);

			// A colour from the number format overrides the style's text brush.
			var formatColor = cp.CellStorage.FormatColor;
			if(formatColor != null)
			{
                var fcBrush = new SolidColorBrush(formatColor.Value);
				cp.Foreground = (Brush)fcBrush.GetAsFrozen();
			}

			if(String.IsNullOrEmpty(text))
				return;

			bool hasRtl = Common.Wpf.TextUtils.AnyCharRightToLeft(text);
			Typeface typeFace = new Typeface(new FontFamily(cellStyle.FontName),
											 cellStyle.FontItalic == true ? FontStyles.Italic : FontStyles.Normal,
											 cellStyle.FontBold == true ? FontWeights.Bold : FontWeights.Normal,
											 FontStretches.Normal);

			// FormattedText here is the spreadsheet's own rich text type, distinct from the fully
			// qualified WPF one. The glyph path is taken only for plain, unwrapped text with no
			// right-to-left characters.
			if(!(val is FormattedText))
			if(!(cellStyle.WrapText == true || hasRtl))
			{
				double fSize = TextUtils.PointsToPixels(cellStyle.FontSize.Value);
				var glyphArr = GlyphText(text, typeFace, fSize);
				if(glyphArr.Length > 0)
				{
					bool hasContent = false;

					double? totalHeight = null;
					double? totalWidth = null;
					double? offsetX = null;
					double? offsetY = null;

					// Blank lines arrive as null runs and add one line spacing; width is the
					// widest line and height the sum of lines. The first run's alignment box
					// supplies the baseline offsets used by RenderContent.
					for(int i = 0; i < glyphArr.Length; i++)
					{
						GlyphRun run = glyphArr[i];
						if(run == null)
						{
							if(totalHeight == null) totalHeight = typeFace.FontFamily.LineSpacing * fSize;
							else totalHeight += typeFace.FontFamily.LineSpacing * fSize;
							continue;
						}

						Rect boundingBox = run.ComputeAlignmentBox();

						if(!offsetX.HasValue) offsetX = boundingBox.X;
						if(!offsetY.HasValue) offsetY = boundingBox.Y;

						if(totalWidth == null) totalWidth = boundingBox.Width;
						else totalWidth = Math.Max(totalWidth.Value, boundingBox.Width);

						if(totalHeight == null) totalHeight = boundingBox.Height;
						else totalHeight += boundingBox.Height;
						hasContent = true;
					}

					// When every run is null, as with all-blank text or a typeface without glyphs,
					// no content is set and the FormattedText path below runs instead.
					if(hasContent)
					{
						cp.Content = glyphArr;
						cp.ContentWidth = totalWidth.Value;
						cp.ContentHeight = totalHeight.Value;
						cp.ContentBaselineOffsetX = offsetX.Value;
						cp.ContentBaselineOffsetY = offsetY.Value;
					}
				}
			}

			if(cp.Content == null)
			{
				System.Windows.Media.FormattedText formattedText = null;
				if(val is FormattedText)
					formattedText = TextUtils.ConvertFormattedText((FormattedText)val, 
																   paintInfo.Worksheet.Locale, typeFace, TextUtils.PointsToPixels(cellStyle.FontSize.Value),
																   cp.Foreground);
				else formattedText = new System.Windows.Media.FormattedText(text, paintInfo.Worksheet.Locale, hasRtl ? FlowDirection.RightToLeft : FlowDirection.LeftToRight, 
				                                       typeFace, TextUtils.PointsToPixels(cellStyle.FontSize.Value), cp.Foreground);
				
			   switch(cp.HorizontalAlignment)
				{
					case HorizontalAlignment.Left: formattedText.TextAlignment = TextAlignment.Left; break;
					case HorizontalAlignment.Center: formattedText.TextAlignment = TextAlignment.Center; break;
					case HorizontalAlignment.Right: formattedText.TextAlignment = TextAlignment.Right; break;
				}

				// Wrapping uses the cell width minus horizontal padding, floored at 0.
				if(cellStyle.WrapText == true)
				{
					int availWidth = cp.Width;

					availWidth -= TextUtils.ToPixels(cellStyle.PaddingLeft) + TextUtils.ToPixels(cellStyle.PaddingRight);

					formattedText.MaxTextWidth = Math.Max(0, availWidth);
				}
				
				cp.Content = formattedText;
				cp.ContentWidth = formattedText.Width;
				cp.ContentHeight = formattedText.Height;
			}
		}

		void PaintAnnotation(CellPresenter cp, DrawingContext dc, Rect rect)
		{
			// cs must be non-null; both callers skip presenters without storage before calling
			// this.
			CellStorage cs = cp.CellStorage;
			bool hasError = false;
			ObjectAnchorPosition anchorPosition = ObjectAnchorPosition.TopRight;
			Brush errorBrush = Brushes.Red;

			if(!string.IsNullOrEmpty(cs.ErrorMessage))
			{
				hasError = true;
				errorBrush = Brushes.Red;
			}

			// An annotation overrides the anchor corner and, when it has one, the brush.
			if(cs.Annotation != null)
			{
				hasError = true;
				anchorPosition = cs.Annotation.CellAnnotation.AnchorPosition;
				errorBrush = cs.Annotation.CellAnnotation.IndicatorBrush ?? Brushes.Red;
			}

			if(!hasError)
				return;

			// Shrunk by one unit so the indicator stays inside the cell's right and bottom edges.
			rect.Width = rect.Width - 1;
			rect.Height = rect.Height - 1;
			
			PathFigure figure = new PathFigure() { IsClosed = true };
			
			// Cells narrower or shorter than 6 units get a figure with no segments, so nothing
			// visible is drawn. Example: rect 0,0,64,20 becomes 63 by 19 and TopRight fills the
			// triangle (57,0), (63,0), (63,6).
			if(rect.Width >= 6)
			{
				if(rect.Height >= 6)
				{
					switch(anchorPosition)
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
			}

			PathGeometry geometry = new PathGeometry();
			geometry.Figures.Add(figure);

			var pen = new Pen(errorBrush, 1.0);
			pen.Freeze();

			dc.DrawGeometry(errorBrush, null, geometry);
		}

		void RenderContent(ControlPaintInfo paintInfo, 
						   Worksheet worksheet, 
		                   CellPresenter cp, 
		                   DrawingContext dc, 
		                   Rect rect, 
		                   Rect? clip)
		{
			Cell cell = cp.Cell;
			JCellStyle cellStyle = cp.Style;

			HorizontalAlignment halign = cp.HorizontalAlignment;
			VerticalAlignment valign = cp.VerticalAlignment;
			int paddingLeft = TextUtils.ToPixels(cellStyle.PaddingLeft);
			int paddingTop = TextUtils.ToPixels(cellStyle.PaddingTop);
			int paddingRight = TextUtils.ToPixels(cellStyle.PaddingRight);
			int paddingBottom = TextUtils.ToPixels(cellStyle.PaddingBottom);
			
			// Padding shrinks the rectangle; width and height are floored at 0 when the padding
			// exceeds the cell.
			rect.X += paddingLeft;
			rect.Y += paddingTop;
			rect.Width = Math.Max(0, rect.Width - (paddingLeft + paddingRight));
			rect.Height = Math.Max(0, rect.Height - (paddingTop + paddingBottom));

			// Despite their names, these hold the x and y of the padded rectangle's centre, also
			// used as the mirror point for right-to-left drawing.
			double halfCellWidth = rect.X + rect.Width / 2.0;
			double halfCellHeight = rect.Y + rect.Height / 2.0;
			
			object cachedVal = cp.Content;
			double width = cp.ContentWidth;
			double height = cp.ContentHeight;
			double xOffset = cp.ContentBaselineOffsetX;
			double yOffset = cp.ContentBaselineOffsetY;

			
			if(cachedVal is ImageSource)
			{
				ImageSource imgSrc = (ImageSource)cachedVal;
				
				double x = 0, y = 0;
				switch(halign)
				{
				case HorizontalAlignment.Left:
					x = rect.X;
					break;
				case HorizontalAlignment.Center:
					x = rect.X + (rect.Width / 2.0 - (width / 2.0));
					break;
				case HorizontalAlignment.Right:
					x = rect.X + rect.Width - width;
					break;
				}
				
				switch(valign)
				{
				case VerticalAlignment.Top:
					y = rect.Y;
					break;
				case VerticalAlignment.Middle:
					y = rect.Y + (rect.Height / 2.0 - (height / 2.0));
					break;
				case VerticalAlignment.Bottom:
					y = rect.Y + rect.Height - height;
					break;
				}

				// Every PushClip and PushTransform below is matched by a Pop in reverse order,
				// which leaves the row's drawing context balanced for the next cell.
				if(clip != null) 
				{
					var clipGeometry = new RectangleGeometry((Rect)clip);
					clipGeometry.Freeze();
					dc.PushClip(clipGeometry);
				}

				dc.DrawImage(imgSrc, new Rect(x, y, width, height));

				if(clip != null) 
				{
					dc.Pop();
				}
			}

			else if(cachedVal is System.Windows.Media.FormattedText)
			{
				System.Windows.Media.FormattedText text = (System.Windows.Media.FormattedText)cachedVal;

				double x = 0;
				// The x position is derived from text.MaxTextWidth; alignment within that width
				// also comes from the TextAlignment set in LayoutContent.
				if(text.FlowDirection == FlowDirection.LeftToRight)
				{
					switch(halign)
					{
						case HorizontalAlignment.Left: x = rect.X; break;
						case HorizontalAlignment.Center: x = halfCellWidth - text.MaxTextWidth / 2.0; break;
						case HorizontalAlignment.Right: x = rect.X + rect.Width - text.MaxTextWidth; break;
					}
				}
				else
				{
					switch(halign)
					{
					case HorizontalAlignment.Left: x = rect.Right; break;
					case HorizontalAlignment.Center: x = halfCellWidth + text.MaxTextWidth / 2.0; break;
					case HorizontalAlignment.Right: x = rect.Left + text.MaxTextWidth; break;
					}
				}
				
				double y = 0;
				switch(valign)
				{
				case VerticalAlignment.Top: y = rect.Y; break;
				case VerticalAlignment.Middle: y = halfCellHeight - height / 2.0; break;
				case VerticalAlignment.Bottom: y = rect.Y + rect.Height - height; break;
				}

				if(clip != null) 
				{
					var clipGeometry = new RectangleGeometry((Rect)clip);
					clipGeometry.Freeze();
					dc.PushClip(clipGeometry);
				}

				// This tests the presenter's own FlowDirection, not the text's, and mirrors the
				// drawing around the cell centre.
				if(FlowDirection == FlowDirection.RightToLeft)
					dc.PushTransform(new ScaleTransform(-1, 1, halfCellWidth, halfCellHeight));
				dc.DrawText(text, new Point(x, y));
				if(FlowDirection == FlowDirection.RightToLeft)
					dc.Pop();

				if(clip != null) 
				{
					dc.Pop();
				}
			}
			else if(cachedVal is GlyphRun[])
			{
				double y = 0;
				switch(valign)
				{
				// Subtracting yOffset, the first run's alignment box Y, puts the top of the text
				// block at the aligned position.
				case VerticalAlignment.Top: y = rect.Y - yOffset; break;
				case VerticalAlignment.Middle: y = rect.Y - yOffset + rect.Height / 2.0 - height / 2.0; break;
				case VerticalAlignment.Bottom: y = rect.Y - yOffset + rect.Height - height; break;
				}

				if(clip != null) 
				{
					var clipGeometry = new RectangleGeometry((Rect)clip);
					clipGeometry.Freeze();
					dc.PushClip(clipGeometry);
				}

				FontFamily ff = new FontFamily(cellStyle.FontName);
				
				double fSize = TextUtils.PointsToPixels(cellStyle.FontSize.Value);
				var glyphs = (GlyphRun[])cachedVal;

				for(int i = 0; i < glyphs.Length; i++)
				{
					// Null runs are blank lines and only advance y, matching how LayoutContent
					// measured them.
					if(glyphs[i] == null)
					{
						y += ff.LineSpacing * fSize;
						continue;
					}

					// Each line is aligned by its own width, so lines of a multi-line text centre
					// or right-align independently.
					double glyphWidth = glyphs[i].ComputeAlignmentBox().Width;

					double x = 0;
					switch(halign)
					{
					case HorizontalAlignment.Left: x = rect.X - xOffset; break;
					case HorizontalAlignment.Center: x = rect.X - xOffset + rect.Width / 2.0 - glyphWidth / 2.0; break;
					case HorizontalAlignment.Right: x = rect.X - xOffset + rect.Width - glyphWidth; break;
					}

					if(FlowDirection == FlowDirection.RightToLeft)
						dc.PushTransform(new ScaleTransform(-1, 1, halfCellWidth, halfCellHeight));

					// Rounding to whole units keeps glyphs on pixel boundaries.
					dc.PushTransform(new TranslateTransform(Math.Round(x), Math.Round(y)));
					dc.DrawGlyphRun(cp.Foreground, glyphs[i]);
					dc.Pop();

					if(FlowDirection == FlowDirection.RightToLeft)
						dc.Pop();

					y += ff.LineSpacing * fSize;
				}

				if(clip != null) 
				{
					dc.Pop();
				}
			}
        }

        GlyphRun[] GlyphText(string text, Typeface typeface, double emSize)
        {
            // "\r\n" is listed first so a CRLF pair counts as one break. Example: "a\n\nb" yields
            // "a", "" and "b", the middle line becoming a null run.
            string[] lines = text.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
            
			if(lines.Length == 0) return emptyGlyphRunArray;

			GlyphRun[] runs = new GlyphRun[lines.Length];
			for(int i = 0; i < lines.Length; i++)
			{
				runs[i] = GlyphLine(lines[i], typeface, emSize);
			}

			return runs;
        }

        GlyphRun GlyphLine(string text, Typeface typeface, double emSize)
        {
            // A null run stands for an empty line; callers add one line spacing for it.
            if (String.IsNullOrEmpty(text))
                return null;

            GlyphTypeface glyphTypeface;
			Dictionary<ushort, double> glyphWidths;
			Pair<GlyphTypeface, Dictionary<ushort, double>> cf;
			if(!glyphCache.TryGetValue(typeface, out cf))
			{
				// When the typeface has no glyph typeface, nothing is cached, so the lookup is
				// retried on each later call.
				if (!typeface.TryGetGlyphTypeface(out glyphTypeface))
					return null;

				glyphWidths = new Dictionary<ushort, double>();
				glyphCache.Add(typeface, new Pair<GlyphTypeface, Dictionary<ushort, double>>(glyphTypeface, glyphWidths));
			}
			else
			{
				glyphTypeface = cf.First;
				glyphWidths = cf.Second;
			}

            ushort[] glyphs = new ushort[text.Length];
            double[] advanceWidths = new double[text.Length];

            for (int i = 0; i < text.Length; i++)
            {
                ushort glyph;
                // Characters missing from the font map to glyph 0 with zero advance.
                if (glyphTypeface.CharacterToGlyphMap.TryGetValue(text[i], out glyph) && glyph >= 0)
                {
                    glyphs[i] = glyph;

					double width;
					if(!glyphWidths.TryGetValue(glyph, out width))
					{
						width = glyphTypeface.AdvanceWidths[glyph];
						glyphWidths.Add(glyph, width);
					}
                    // Advance widths are per em; an advance of 0.5 at emSize 16 gives 8 units.
                    advanceWidths[i] = width * emSize;
                }
                else
                {
                    glyphs[i] = 0;
                    advanceWidths[i] = 0;
                }
            }

            // Bidi level 0 and no sideways layout: runs are always laid out left to right, which
            // is why right-to-left text takes the FormattedText path.
            return new GlyphRun(
                glyphTypeface,
                0,
                false, 
                emSize, 
                glyphs, 
                newOrigin, 
                advanceWidths,
                null, 
                text.ToCharArray(), 
                null, 
                null, 
                null, 
                null);
        }

		public SheetPaintInfo PaintInfo
		{
			// Null until the first PerformLayout; replaced on every call, including calls that
			// return early.
			get { return paintInfo; }
		}
	}

}
