/*
 * Lays out the visible block of worksheet cells as a grid of paint records and then draws that
 * grid onto a render target. Prepare steps through columns and rows from the context's first
 * visible ones and gives each cell a pixel rectangle. It then maps cells to grid indices, attaches
 * merge ranges, resolves styles, formats display text, spreads text into empty neighbours and
 * picks one winning border for every shared edge. Paint and its helpers read the grid, the edge
 * table, the measurer and the rectangles that Prepare stores in fields. Paint first clears the
 * area and then draws backgrounds, indicators, explicit borders, default grid lines and text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Performs formatting and painting of worksheet cells.
	/// </summary>
	internal class CellPainter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CellPainter"/> class.
		/// </summary>
		/// <param name="worksheet">Worksheet associated with the formatter.</param>
		/// <param name="context">Rendering context.</param>
		public CellPainter(Worksheet worksheet, RenderContext context)
		{
			// Only stores the references; all measuring and layout happen later in Prepare.
			this.worksheet = worksheet;
			this.context = context;
		}

		/// <summary>
		/// Formats visible cells.
		/// </summary>
		/// <param name="clientRect">Client rectangle.</param>
		/// <param name="invalidRect">Invalidated rectangle.</param>
		public Rectangle Prepare(Rectangle clientRect, Rectangle? invalidRect)
		{
			// Passing null makes the three-argument overload create its own text measurer and
			// dispose it before returning.
			return Prepare(clientRect, invalidRect, null);
		}

		/// <summary>
		/// Formats visible cells.
		/// </summary>
		/// <param name="clientRect">Client rectangle.</param>
		/// <param name="invalidRect">Invalidated rectangle.</param>
		/// <param name="textMeasurer">Text measurer; when null, a temporary one is created.</param>
		public Rectangle Prepare(Rectangle clientRect, Rectangle? invalidRect, ITextMeasurer textMeasurer)
		{
			// Kept in fields because fPaintRect, GetCellRect, GetRange and the paint passes all
			// work from the same client and invalid rectangles.
			this.clientRect = clientRect;
			this.invalidRect = invalidRect;
			// Stays empty when the method returns early for a missing worksheet or an empty range.
			Rectangle bounds = Rectangle.Empty;

			if (worksheet == null)
				return bounds;

			// An inverted range, such as FirstColumn 5 with LastColumn 4, leaves nothing to lay
			// out.
			if (context.FirstColumn > context.LastColumn || context.FirstRow > context.LastRow)
				return bounds;

			// Built with the current zoom factor on every call and kept in a field, because the
			// paint passes convert style sizes to pixels with it.
			measurer = new WorksheetMeasurer(worksheet, context, context.ZoomFactor);

			// listInfo collects records in column-major order, and the two sets record which
			// worksheet columns and rows were reached.
			List<CellPaintInfo> listInfo = new List<CellPaintInfo>();
			HashSet<int> getColumns = new HashSet<int>();
			HashSet<int> getRows = new HashSet<int>();

			// The inner loop visits the same rows again for each column, so each row height is
			// measured once and then reused.
			Dictionary<int, Measure> columnWidths = new Dictionary<int, Measure>();
			Dictionary<int, Measure> rowHeights = new Dictionary<int, Measure>();

			// Far right and bottom pixel edges of visible cells, used for the returned bounds.
			int right = 0, bottom = 0;

			int posX = clientRect.Left;
			// Starting from FirstColumn - 1 makes GetNext return the first column it yields from
			// FirstColumn onward; columns that GetNext steps over get no record.
			for (int column = worksheet.Columns.GetNext(context.FirstColumn - 1, false);
				column <= context.LastColumn; column = worksheet.Columns.GetNext(column, false))
			{
				// A column is laid out as long as it starts left of the client edge, even if it
				// runs past it. With a client range of 0 to 500 and 200-pixel columns, columns
				// start at 0, 200 and 400, and the loop stops at 600.
				if (posX >= clientRect.Right)
					break;

				Measure columnWidth = null;
				if (!columnWidths.TryGetValue(column, out columnWidth))
				{
					columnWidth = measurer.GetColumnWidth(column);
					columnWidths.Add(column, columnWidth);
				}

				// Width in pixels. It can be clamped below, and the clamped value is what advances
				// posX.
				int width = measurer.GetPixels(columnWidth);

				int y = clientRect.Top;
				for (int row = worksheet.Rows.GetNext(context.FirstRow - 1, false);
					row <= context.LastRow; row = worksheet.Rows.GetNext(row, false))
				{
					// Same rule as for columns: a row that starts inside the client rectangle is
					// kept even when it extends past the bottom edge.
					if (y >= clientRect.Bottom)
						break;

					Measure rowHeight = null;
					if (!rowHeights.TryGetValue(row, out rowHeight))
					{
						rowHeight = measurer.GetRowHeight(row);
						rowHeights.Add(row, rowHeight);
					}

					int height = measurer.GetPixels(rowHeight);

					// ForceFit only shrinks a cell that starts at pixel 0 and is larger than the
					// client rectangle. For example, a 900-pixel column in a 600-pixel-wide client
					// becomes 600 wide.
					if (context.ForceFit)
					{
						if ((posX == 0) && (width > clientRect.Width))
							width = clientRect.Width;
						if ((y == 0) && (height > clientRect.Height))
							height = clientRect.Height;
					}

					Rectangle cellRect = new Rectangle(posX, y, width, height);
					// Every cell that is reached gets a record, visible or not. Invisible records
					// still take part in merging, styling and overflow.
					var cellInfo = new CellPaintInfo(worksheet.Cells[column, row]);
					cellInfo.Rect = cellRect;
					// With DrawPartialCells, any overlap with the paint area counts as visible.
					// Otherwise the cell must lie entirely inside it.
					cellInfo.IsVisible = context.DrawPartialCells ?
						Utilities.Intersect(fPaintRect, cellRect) : fPaintRect.Contains(cellRect);
					// Only visible cells extend the returned bounds.
					if (cellInfo.IsVisible)
					{
						right = Math.Max(right, cellInfo.Rect.Right);
						bottom = Math.Max(bottom, cellInfo.Rect.Bottom);
					}
					listInfo.Add(cellInfo);

					// The set removes the duplicate rows that come from repeating the row walk for
					// each column.
					getRows.Add(row);
					y += height;
				}
				getColumns.Add(column);

				posX += width;
			}

#region Sort columns and rows
			// After sorting, position i in these lists is the grid index used for fInfo and for
			// the style arrays.
			List<int> columns = new List<int>(getColumns);
			List<int> rows2 = new List<int>(getRows);
			columns.Sort();
			rows2.Sort();
#endregion

#region Build mapping between cells and columns
			int colCount = columns.Count;
			int rowCount = rows2.Count;

			// Reverse lookup from a worksheet column or row number to its grid index.
			Dictionary<int, int> columnToIndex = new Dictionary<int, int>(colCount);
			Dictionary<int, int> rowToIndex = new Dictionary<int, int>(rowCount);

			for (int i = 0; i < colCount; i++)
				columnToIndex[columns[i]] = i;

			for (int i = 0; i < rowCount; i++)
				rowToIndex[rows2[i]] = i;

			// These become one more than the highest grid index that holds a visible cell.
			fVisColumns = 0;
			fVisRows = 0;

			// Every column walks the same rows with the same cached heights, so each grid slot
			// receives exactly one record from listInfo.
			fInfo = new CellPaintInfo[colCount, rowCount];
			foreach (CellPaintInfo info in listInfo)
			{
				int i = columnToIndex[info.Cell.Column];
				int j = rowToIndex[info.Cell.Row];

				fInfo[i, j] = info;
				// The grid indices are stored on the record so that later passes can find
				// neighbours and the matching row and column styles.
				info.X = i;
				info.Y = j;
				if (info.IsVisible)
				{
					fVisColumns = Math.Max(fVisColumns, i + 1);
					fVisRows = Math.Max(fVisRows, j + 1);
				}
			}
#endregion

#region Get row and column styles
			// Fetched once per grid index; a null entry means no row or column style, and later
			// code tests for that.
			IRowStyle[] rowStyles = new IRowStyle[rowCount];
			IColumnStyle[] columnStyles = new IColumnStyle[colCount];
			for (int i = 0; i < rowCount; i++)
				rowStyles[i] = worksheet.Rows[rows2[i]].GetStyle();
			for (int i = 0; i < colCount; i++)
				columnStyles[i] = worksheet.Columns[columns[i]].GetStyle();
#endregion

			// This return must come before columns[0] and rows2[0] are read below.
			if ((colCount == 0) || (rowCount == 0))
				return Rectangle.Empty;

			int firstColumn = columns[0];
			int firstRow = rows2[0];
			// These start as the last laid-out column and row, and may step back one just below.
			fLastColumn = columns[columns.Count - 1];
			fLastRow = rows2[rows2.Count - 1];

			// If the last column is only partly shown (visibility tested on the first row), the
			// reported last column steps back one, but only when more than one column exists. This
			// lets paging continue from the cut column. Merge clamping below uses the reduced
			// value.
			if (!fInfo[fInfo.GetLength(0) - 1, 0].IsVisible && columns.Count > 1)
				fLastColumn = columns[columns.Count - 2];
			// Row counterpart of the step-back, with visibility tested on the first grid column.
			if (!fInfo[0, fInfo.GetLength(1) - 1].IsVisible && rows2.Count > 1)
				fLastRow = rows2[rows2.Count - 2];

#region Prepare merge ranges
			// Maps each merge range that overlaps the laid-out block to a single master record for
			// its top-left worksheet cell.
			Dictionary<CellRange, CellPaintInfo> merged = new Dictionary<CellRange, CellPaintInfo>();
			foreach (CellRange range in worksheet.MergedCells)
			{
				// Clips the range to the laid-out block. A range over columns 3 to 8, against
				// laid-out columns 5 to 7, gives left 5 and right2 7; an empty intersection is
				// skipped.
				int left = Math.Max(firstColumn, range.Left);
				int right2 = Math.Min(fLastColumn, range.Right);
				int top = Math.Max(firstRow, range.Top);
				int bottom2 = Math.Min(fLastRow, range.Bottom);
				if (left <= right2 && top <= bottom2)
				{
					// Walks the sorted lists and stops as soon as a column or row passes the
					// clipped range.
					for (int c = 0; c < columns.Count; c++)
					{
						int column = columns[c];
						if (column > right2)
							break;
						if (column >= left)
						{
							for (int r = 0; r < rows2.Count; r++)
							{
								int row = rows2[r];
								if (row > bottom2)
									break;
								if (row >= top)
								{
									CellPaintInfo info = fInfo[columnToIndex[column], rowToIndex[row]];

									CellPaintInfo masterInfo = null;
									if (!merged.TryGetValue(range, out masterInfo))
									{
										// The master uses the range's top-left cell even when that
										// cell lies outside the laid-out block. Its Rect from
										// GetRange covers the whole range, so it can extend past
										// the client area.
										masterInfo = new CellPaintInfo(worksheet.Cells[range.Left, range.Top]);
										masterInfo.Rect = GetRange(range);
										merged.Add(range, masterInfo);
									}

									// Every covered grid cell shares the same master and range,
									// which is how later passes recognise merged cells.
									info.MergeInfo = masterInfo;
									info.MergeRange = range;
								}
							}
						}
					}
				}
			}
#endregion

#region Get cell types and styles
			// Merged cells take their storage from the master, so the whole range shows the
			// top-left cell's content.
			foreach (CellPaintInfo cellInfo in fInfo)
			{
				if (cellInfo.IsMerged)
					cellInfo.CellStorage = cellInfo.MergeInfo.Cell.CellStorage;
				else
					cellInfo.CellStorage = cellInfo.Cell.CellStorage;
			}

			// Each returned region carries a Style in Data and scan lines describing which rows
			// and column segments it covers, limited here to the laid-out span.
			IEnumerable<PlainRegion> cellRegions = worksheet.Styles.GetCellRegions(
				columns[0], rows2[0], columns[colCount - 1], rows2[rowCount - 1]);

			foreach (PlainRegion region in cellRegions)
			{
				foreach (ScanLine scan in region.ScanLines)
				{
					// Max - 1 treats YRange.Max as one past the last row covered. A YRange of 4 to
					// 9 covers rows 4 through 8, then is clamped to the laid-out rows.
					int start = scan.YRange.Min;
					int end = scan.YRange.Max - 1;

					if (start < rows2[0])
						start = rows2[0];
					if (end > rows2[rows2.Count - 1])
						end = rows2[rows2.Count - 1];

					if (start <= end)
					{
						List<SegmentEnd> ends = scan.SegmentEnds;
						// SegmentEnds are read in pairs: a start column, then one past the last
						// column, handled the same way as the row range.
						for (int i = 0; i < ends.Count; i += 2)
						{
							int left = scan.SegmentEnds[i].Pos;
							int right2 = scan.SegmentEnds[i + 1].Pos - 1;

							if (left < columns[0])
								left = columns[0];
							if (right2 > columns[columns.Count - 1])
								right2 = columns[columns.Count - 1];

							if (left <= right2)
							{
								Style style = (Style)region.Data;

								MixedStyle mixed = null;
								// Conditional formats can depend on the cell and its value, so
								// they prevent sharing one style object.
								bool hasConditional = MixedStyle.HasConditionalFormats(style);

								// Every column number in the segment is tried; numbers not in the
								// grid, such as those GetNext stepped over, fail the lookup and
								// are skipped.
								for (int x = left; x <= right2; x++)
								{
									int xi = -1;
									if (columnToIndex.TryGetValue(x, out xi))
									{
										IColumnStyle cols = columnStyles[xi];

										for (int y = start; y <= end; y++)
										{
											int yi = -1;
											if (rowToIndex.TryGetValue(y, out yi))
											{
												CellPaintInfo info = fInfo[xi, yi];
												IRowStyle rows = rowStyles[yi];

												// With no row or column style and no conditional
												// formats, one MixedStyle without a cell or value is
												// shared by the whole segment. With conditional
												// formats, each cell gets its own style built from
												// its cell and value.
												if (rows == null && cols == null)
												{
													if (!hasConditional && mixed == null)
														mixed = new MixedStyle(worksheet, null, null, style);

													object value = (info.CellStorage != null) ?
														info.CellStorage.Value : null;
													info.Style = mixed ?? new MixedStyle(
														worksheet, info.Cell, value, style);
												}
												else
												{
													// A row or column style must be combined with the
													// region style for each cell, so sharing is not
													// possible here.
													object value = (info.CellStorage != null) ?
														info.CellStorage.Value : null;
													info.Style = new MixedStyle(worksheet,
														info.Cell, value, style, rows, cols);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Cells that no region reached get one shared default style, or a per-cell style when
			// their row or column has a style.
			MixedStyle defaultStyle = new MixedStyle(worksheet, null, null);
			for (int x = 0; x < fInfo.GetLength(0); x++)
			{
				for (int y = 0; y < fInfo.GetLength(1); y++)
				{
					CellPaintInfo info = fInfo[x, y];
					if (info.Style == null)
					{
						IRowStyle rows = rowStyles[info.Y];
						IColumnStyle cols = columnStyles[info.X];

						if (rows == null && cols == null)
							info.Style = defaultStyle;
						else
						{
							object value = (info.CellStorage != null) ?
								info.CellStorage.Value : null;
							info.Style = new MixedStyle(worksheet, info.Cell, value, rows, cols);
						}
					}
				}
			}

			// Master records are not in the grid and so were missed above; each gets a style
			// looked up at the master cell's own position.
			foreach (CellRange range in merged.Keys)
			{
				CellPaintInfo info = merged[range];
				Style style = worksheet.Styles.GetCellStyle(
					info.Cell.Column, info.Cell.Row);
				IRowStyle rows = worksheet.Rows[info.Cell.Row].GetStyle();
				IColumnStyle cols = worksheet.Columns[info.Cell.Column].GetStyle();

				object value = (info.Cell.CellStorage != null) ?
					info.Cell.CellStorage.Value : null;
				// With no region, row or column style, the master gets a MixedStyle built from
				// just its cell and value.
				if ((style != null) || (rows != null) || (cols != null))
					info.Style = new MixedStyle(worksheet, info.Cell, value, style, rows, cols);
				else
					info.Style = new MixedStyle(worksheet, info.Cell, value);
			}
#endregion

#region Determine cell content
			// Records whether this method owns the measurer, so only a measurer created here is
			// disposed at the end.
			bool outsideTextMeasurer = false;
			if (textMeasurer == null)
			{
				// Uses a device-context measurer at the context's DPI when Interop.IsAvailable is
				// true, otherwise a GDI+ Graphics taken from a 1x1 bitmap.
				textMeasurer = Interop.IsAvailable ? (ITextMeasurer)new DeviceContextTextMeasurer(
					(int)context.DpiX, (int)context.DpiY) : new GraphicsTextMeasurer(System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1)));
				outsideTextMeasurer = true;
			}

			// Widens the lookup window ten columns on each side, which matches the ten-step
			// neighbour search below. If every column is present, a first column of 20 gives an
			// expandColumn of 10.
			int expandColumn = firstColumn;
			int expandReverseColumn = fLastColumn;
			for (int i = 0; i < 10; i++)
			{
				expandColumn = worksheet.Columns.GetPrevious(expandColumn);
				expandReverseColumn = worksheet.Columns.GetNext(expandReverseColumn);
			}

			// One row above the block is included so that top-edge borders can look at the row
			// above.
			int reverseRow = worksheet.Rows.GetPrevious(firstRow);
			// These are the style regions and merge ranges searched by FindStyle and FindRange
			// during the content and border passes.
			var styles = worksheet.Styles.GetCellRegions(expandColumn,
				reverseRow, expandReverseColumn, fLastRow);
			var merges = worksheet.GetMergedCells(expandColumn,
				reverseRow, expandReverseColumn, fLastRow);
			// Content pass: decides what each grid cell shows and how far its text extends.
			for (int x = 0; x < colCount; x++)
			{
				for (int y = 0; y < rowCount; y++)
				{
					CellPaintInfo info = fInfo[x, y];
					Cell cell = info.Cell;
					int row = cell.Row;
					int column = cell.Column;
					CellStorage storage = cell.CellStorage;
					bool expanded = false;
					int expandedTimes = 0;

					object value = null;
					CellStorage valueStorage = null;

					// A merged cell shows its master's value; its content is never measured for
					// overflow.
					if (info.IsMerged)
					{
						CellStorage storage2 = info.MergeInfo.Cell.CellStorage;
						if (storage2 != null)
						{
							value = storage2.Value;
							valueStorage = storage2;
						}
					}
					else if (storage == null)
					{
						// An empty cell on the left or right grid edge looks up to ten columns
						// outward, outside the laid-out block, for a cell whose text could spill
						// into view.
						MixedStyle style = null;
						Rectangle? rect = null;
						int? offset = null;

						// Only edge columns search outward. Interior empty cells receive spilled
						// text from the neighbour loops further down.
						if (x == 0)
						{
							int expand = column;
							for (int e = 1; e <= 10; e++)
							{
								expand = worksheet.Columns.GetPrevious(expand);
								if (FindRange(merges, expand, row) != null)
									break;

								Cell cell2 = worksheet.Cells[expand, row];
								CellStorage storage2 = cell2.CellStorage;
								if (storage2 != null)
								{
									Style style2 = FindStyle(styles, expand, row);

									IRowStyle rowStyle2 = rowStyles[y];
									IColumnStyle cols2 = worksheet.Columns[expand].GetStyle();

									value = storage2.Value;
									valueStorage = storage2;
									style = new MixedStyle(worksheet, cell2,
										value, style2, rowStyle2, cols2);
									// rect is the source cell's rectangle in client coordinates,
									// so the text is placed where the source would draw it.
									rect = GetCellRect(expand, row);
									// Negative for a source on the left. With edge column 5 and a
									// value found in column 3, when every column is present,
									// offset is -2 and expandedTimes is 2.
									offset = expand - column;
									expandedTimes = e;
									break;
								}
							}
						}
						else if (x == colCount - 1)
						{
							// Mirror search to the right, giving a positive offset and using the
							// same ten-step limit.
							int expand = column;
							for (int e = 1; e <= 10; e++)
							{
								expand = worksheet.Columns.GetNext(expand);
								if (FindRange(merges, expand, row) != null)
									break;

								Cell cell2 = worksheet.Cells[expand, row];
								CellStorage storage2 = cell2.CellStorage;
								if (storage2 != null)
								{
									Style style2 = FindStyle(styles, expand, row);

									IRowStyle rowStyle2 = rowStyles[y];
									IColumnStyle cols2 = worksheet.Columns[expand].GetStyle();

									value = storage2.Value;
									valueStorage = storage2;
									style = new MixedStyle(worksheet, cell2,
										value, style2, rowStyle2, cols2);
									rect = GetCellRect(expand, row);
									offset = expand - column;
									expandedTimes = e;
									break;
								}
							}
						}

						// Only a found value marks the cell as expanded and stores the source's
						// style, rectangle and offset.
						if (value != null)
						{
							info.ContentStyle = style;
							info.ContentRect = rect;
							info.OverflowOriginOffset = offset;
							expanded = true;
						}
					}
					else
					{
						value = storage.Value;
						valueStorage = storage;
					}

					// Set even when null; PaintContents skips records whose value is null.
					info.Value = value;
					if (value != null)
					{
						MixedStyle style = info.Style;
						if (info.ContentStyle != null)
							style = info.ContentStyle;

						Rectangle rect = info.Rect;
						if (info.ContentRect != null)
							rect = (Rectangle)info.ContentRect;

						// Default alignment puts Text and FormattedText on the left and other
						// values on the right. PaintContents applies the same rule, so the two
						// places must agree.
						HorizontalAlignment h = (HorizontalAlignment)style.HorizontalAlignment;
						if (h == HorizontalAlignment.Default)
						{
							if ((value is Expressions.Text) || (value is FormattedText))
								h = HorizontalAlignment.Left;
							else
								h = HorizontalAlignment.Right;
						}

						if (expanded)
						{
							// A right-aligned source on the left cannot spill rightward into this
							// cell, so its overflow is dropped. DisplayValue stays unset, and
							// PaintContents skips the cell.
							if ((info.OverflowOriginOffset < 0) && (h == HorizontalAlignment.Right))
							{
								info.ResetOverflow();
								continue;
							}

							// Likewise, a left-aligned source on the right cannot spill leftward.
							if ((info.OverflowOriginOffset > 0) && (h == HorizontalAlignment.Left))
							{
								info.ResetOverflow();
								continue;
							}
						}

						string valueFormat = style.Format;

						object displayValue;
						// FormattedText data is shown as it is. Any other value is formatted with
						// the style's format string, and the format may supply a colour that
						// overrides the text colour.
						if (valueStorage.Data is FormattedText)
							displayValue = valueStorage.Data;
						else
						{
							displayValue = valueStorage.GetFormattedValue(valueFormat, false);
							info.OverrideColor = valueStorage.FormatColor;
						}

						info.DisplayValue = displayValue;

						// Merged cells are not measured, so their text never spreads beyond the
						// merged range.
						if (!info.IsMerged)
						{
							// Padding is converted to pixels and scaled by zoom before the
							// available text width is worked out.
							int left = Scale(measurer.GetPixels(style.PaddingLeft), context);
							int right2 = Scale(measurer.GetPixels(style.PaddingRight), context);

							Rectangle textRect = rect;
							textRect.X += left;
							textRect.Width -= left + right2;

							// Indent applies only to left-aligned text and narrows the room left
							// for it.
							if (h == HorizontalAlignment.Left)
							{
								int indent = Scale(measurer.GetPixels(style.Indent), context);
								textRect.X += indent;
								textRect.Width -= indent;
							}

							Size textSize;

							// Measured at the zoomed font size. Wrapping is limited to the text
							// rectangle's width, so wrapped text stays within the cell's width.
							if (displayValue is FormattedText)
							{
								textSize = textMeasurer.MeasureFormattedText((FormattedText)displayValue,
									style.FontName, Scale((float)style.FontSize.Value, context), style.FontStyle,
									textRect.Width, (bool)style.WrapText);
							}
							else
							{
								textSize = textMeasurer.MeasureString((string)displayValue,
									style.FontName, Scale((float)style.FontSize.Value, context), style.FontStyle,
									textRect.Width, (bool)style.WrapText);
							}

							// Adds the padding back, so textSize.Width is the full width the
							// content occupies.
							textSize.Width += left + right2;

							int? left2 = null, right3 = null;
							// Left alignment yields only a right extent, right alignment only a
							// left extent, and centring both. For a centred text 120 wide in a
							// text rectangle at 100 with width 80, left2 is 80 and right3 is 200.
							// Other alignments yield neither, so nothing spills.
							switch (h)
							{
								case HorizontalAlignment.Left:
									right3 = textRect.Left + textSize.Width;
									break;
								case HorizontalAlignment.Center:
									left2 = textRect.Left + textRect.Width / 2 - textSize.Width / 2;
									right3 = textRect.Left + textRect.Width / 2 + textSize.Width / 2;
									break;
								case HorizontalAlignment.Right:
									left2 = textRect.Right - textSize.Width;
									break;
							}

							bool autoClip = false;
							// The clip starts at the cell's own rectangle, or at the source's
							// rectangle for an expanded edge cell, and is widened by the spill
							// passes.
							Rectangle clipRect = (info.ContentRect == null) ?
								info.Rect : (Rectangle)info.ContentRect;


							int startOffset = 0;
							if (info.OverflowOriginOffset != null)
								startOffset = (int)info.OverflowOriginOffset;

							int col = info.Cell.Column;
							int i;
							// Spills leftward through neighbours while the text's left edge
							// reaches into them. The walk stops at any cell with data, a value or
							// a merge.
							if (left2 != null && left2 <= info.Rect.Right)
							{
								int times = expandedTimes;
								i = info.X - 1;
								while (i >= 0)
								{
									CellPaintInfo info2 = fInfo[i, info.Y];
									if (left2 > info2.Rect.Right)
										break;

									Cell cell2 = info2.Cell;
									if (cell2 != null && (cell2.Data != null || cell2.Value != null || info2.IsMerged))
										break;

									// The offset is worked out against the source column. For a
									// source in column 7 and a neighbour in column 6 with
									// startOffset 0, it gives -1.
									info2.OverflowOriginOffset = cell2.Column - col + startOffset;
									// For the cell's own content, each neighbour points to the
									// source record and copies its display text. Neighbours of an
									// expanded edge cell get only the offset.
									if (!expanded)
									{
										info2.OverflowOriginInfo = info;
										info2.DisplayValue = info.DisplayValue;
									}

									i--;
									// times starts at the steps already used by the edge search,
									// so the outward search and the spill together cover about ten
									// columns.
									if (++times > 10)
										break;
								}

								// Stretches the clip to the farthest cell the walk reached, so the
								// text is drawn across all of the spilled cells.
								autoClip = true;
								clipRect = Rectangle.Union(clipRect, fInfo[i + 1, info.Y].Rect);
							}

							startOffset = 0;
							if (info.OverflowOriginOffset != null)
								startOffset = (int)info.OverflowOriginOffset;

							// Mirror spill to the right, using the same stopping rules and step
							// limit.
							if (right3 != null && right3 >= info.Rect.Left)
							{
								int times = expandedTimes;
								i = info.X + 1;
								while (i < colCount)
								{
									CellPaintInfo info2 = fInfo[i, info.Y];
									if (right3 < info2.Rect.Left)
										break;

									Cell cell2 = info2.Cell;
									if (cell2 != null && (cell2.Data != null || cell2.Value != null || info2.IsMerged))
										break;

									info2.OverflowOriginOffset = cell2.Column - col + startOffset;
									if (!expanded)
									{
										info2.OverflowOriginInfo = info;
										info2.DisplayValue = info.DisplayValue;
									}

									i++;
									if (++times > 10)
										break;
								}

								autoClip = true;
								clipRect = Rectangle.Union(clipRect, fInfo[i - 1, info.Y].Rect);
							}

							// A clip is kept only when a spill pass ran; otherwise the record's
							// overflow state is reset.
							if (autoClip)
								info.ClipRect = clipRect;
							else
								info.ResetOverflow();
						}
					}
				}
			}

			// A measurer supplied by the caller stays open for the caller to dispose.
			if (outsideTextMeasurer)
				textMeasurer.Dispose();

			// Edge table: [x, y, 0] is the vertical edge left of grid column x, and [x, y, 1] is
			// the horizontal edge above grid row y. The extra slot in each direction holds the
			// right and bottom outer edges. Entries that are never assigned, such as [colCount,
			// rowCount, 0], stay null, and PaintGridLines checks for that.
			fLines = new LineInfo[colCount + 1, rowCount + 1, 2];
			for (int x = 0; x < colCount; x++)
			{
				for (int y = 0; y < rowCount; y++)
				{
					CellPaintInfo info = fInfo[x, y];
					MixedStyle style = info.Style;

					// The grid's left edge is shared with the column before the block, so that
					// column's style competes for the line.
					if (x == 0)
					{
						LineInfo border = new LineInfo();
						// Inside a merged range, only the range's left column gets a left edge.
						// Other cells keep a default LineInfo of size 0, which draws nothing.
						if (!info.IsMerged || info.Cell.Column == info.MergeRange.Left)
						{
							int prev = worksheet.Columns.GetPrevious(info.Cell.Column);
							int row = info.Cell.Row;
							Cell cell2 = null;
							object value = null;
							MixedStyle style2 = null;
							// GetPrevious returning an earlier column means a neighbour exists.
							// Otherwise style2 stays null and the cell's own border is used.
							if (prev < info.Cell.Column)
							{
								// A neighbour inside a merge range contributes the style of the
								// range's top-left cell.
								CellRange found = FindRange(merges, prev, row);
								if (found != null)
								{
									cell2 = worksheet.Cells[found.Left, found.Top];
									value = cell2.RawData;
									style2 = cell2.GetStyle();
								}
								else
								{
									Style style3 = FindStyle(styles, prev, row);

									IRowStyle rowStyle2 = rowStyles[y];
									IColumnStyle cols2 = worksheet.Columns[prev].GetStyle();

									// A neighbour with no style source of any kind is treated as
									// absent, so it cannot take over the edge.
									if (style3 != null || rowStyle2 != null || cols2 != null)
									{
										cell2 = worksheet.Cells[prev, row];
										value = cell2.RawData;
										style2 = new MixedStyle(worksheet,
											cell2, value, style3, rowStyle2, cols2);
									}
								}
							}

							int size2 = (style2 != null) ?
								measurer.GetPixels(style2.BorderRightSize) : 0;
							int size1 = measurer.GetPixels(style.BorderLeftSize);

							// The neighbour wins when this cell has no left border, or when its
							// own set border is at least as thick. A neighbour right border of 2
							// px beats a 1 px left border, but loses to a 3 px one.
							if (style2 != null &&
								(!style.IsBorderLeftSet ||
								size2 >= size1 && style2.IsBorderRightSet))
							{
								border.Color = (Color)style2.BorderRightColor;
								border.Size = size2;
								border.Style = (DashStyle)style2.BorderRightStyle;
								// IsDefault is cleared only for an explicitly set border. Default
								// edges are drawn as plain grid lines by PaintBorders, and
								// explicit ones by PaintGridLines.
								if (style2.IsBorderRightSet)
									border.IsDefault = false;
							}
							else
							{
								border.Color = (Color)style.BorderLeftColor;
								border.Size = size1;
								border.Style = (DashStyle)style.BorderLeftStyle;
								if (style.IsBorderLeftSet)
									border.IsDefault = false;
							}
						}

						fLines[x, y, 0] = border;
					}

					// Top edge of the grid: the same contest, against the bottom border of the row
					// above.
					if (y == 0)
					{
						LineInfo border = new LineInfo();
						// Inside a merged range, only the cells in the master's row get a top
						// edge.
						if (!info.IsMerged || info.Cell.Row == info.MergeInfo.Cell.Row)
						{
							int column = info.Cell.Column;
							int prev = worksheet.Rows.GetPrevious(info.Cell.Row);
							Cell cell2 = null;
							object value = null;
							MixedStyle style2 = null;
							if (prev < info.Cell.Row)
							{
								CellRange found = FindRange(merges, column, prev);
								if (found != null)
								{
									cell2 = worksheet.Cells[found.Left, found.Top];
									value = cell2.RawData;
									style2 = cell2.GetStyle();
								}
								else
								{
									Style style3 = FindStyle(styles, column, prev);

									// The row above lies outside the block, so its style is
									// fetched from the worksheet instead of from rowStyles.
									IRowStyle rowStyle2 = worksheet.Rows[prev].GetStyle();
									IColumnStyle cols2 = columnStyles[x];

									if (style3 != null || rowStyle2 != null || cols2 != null)
									{
										cell2 = worksheet.Cells[column, prev];
										value = cell2.RawData;
										style2 = new MixedStyle(worksheet,
											cell2, value, style3, rowStyle2, cols2);
									}
								}
							}

							int size2 = (style2 != null) ?
								measurer.GetPixels(style2.BorderBottomSize) : 0;
							int size1 = measurer.GetPixels(style.BorderTopSize);

							if (style2 != null &&
								(!style.IsBorderTopSet ||
								size2 >= size1 && style2.IsBorderBottomSet))
							{
								border.Color = (Color)style2.BorderBottomColor;
								border.Size = size2;
								border.Style = (DashStyle)style2.BorderBottomStyle;
								if (style2.IsBorderBottomSet)
									border.IsDefault = false;
							}
							else
							{
								border.Color = (Color)style.BorderTopColor;
								border.Size = size1;
								border.Style = (DashStyle)style.BorderTopStyle;
								if (style.IsBorderTopSet)
									border.IsDefault = false;
							}
						}

						fLines[x, y, 1] = border;
					}

					{
						// Every cell writes the edge to its right, so each interior vertical edge
						// is written exactly once.
						LineInfo border = new LineInfo();
						// Inside a merge, the right edge is produced only where the next column
						// lies past the range's right side. Interior edges stay at size 0.
						if (!info.IsMerged || worksheet.Columns.GetNext(info.Cell.Column, false) > info.MergeRange.Right)
						{
							int size = measurer.GetPixels(style.BorderRightSize);
							// The last grid column has no laid-out neighbour, so its own right
							// border is used unchanged.
							if (x == colCount - 1)
							{
								border.Color = (Color)style.BorderRightColor;
								border.Size = size;
								border.Style = (DashStyle)style.BorderRightStyle;

								if (style.IsBorderRightSet)
									border.IsDefault = false;
							}
							else
							{
								// Styles of the cell on the right, whose left border competes for
								// the shared edge.
								MixedStyle next = fInfo[x + 1, y].Style;

								int otherSize = measurer.GetPixels(next.BorderLeftSize);
								// This cell's right border wins when the neighbour has no left
								// border set, or when its own set border is at least as thick.
								// Otherwise the neighbour's left border is used and marked
								// explicit.
								if (!next.IsBorderLeftSet ||
									size >= otherSize && style.IsBorderRightSet)
								{
									border.Color = (Color)style.BorderRightColor;
									border.Size = size;
									border.Style = (DashStyle)style.BorderRightStyle;
									if (style.IsBorderRightSet)
										border.IsDefault = false;
								}
								else
								{
									border.Color = (Color)next.BorderLeftColor;
									border.Size = otherSize;
									border.Style = (DashStyle)next.BorderLeftStyle;
									border.IsDefault = false;
								}
							}
						}

						fLines[x + 1, y, 0] = border;
					}

					{
						// Bottom edge: the same contest against the cell below, writing row y +
						// 1's top edge.
						LineInfo border = new LineInfo();
						if (!info.IsMerged || worksheet.Rows.GetNext(info.Cell.Row, false) > info.MergeRange.Bottom)
						{
							int size = measurer.GetPixels(style.BorderBottomSize);
							if (y == rowCount - 1)
							{
								border.Color = (Color)style.BorderBottomColor;
								border.Size = size;
								border.Style = (DashStyle)style.BorderBottomStyle;

								if (style.IsBorderBottomSet)
									border.IsDefault = false;
							}
							else
							{
								MixedStyle next = fInfo[x, y + 1].Style;

								int otherSize = measurer.GetPixels(next.BorderTopSize);
								if (!next.IsBorderTopSet ||
									size >= otherSize && style.IsBorderBottomSet)
								{
									border.Color = (Color)style.BorderBottomColor;
									border.Size = size;
									border.Style = (DashStyle)style.BorderBottomStyle;
									if (style.IsBorderBottomSet)
										border.IsDefault = false;
								}
								else
								{
									border.Color = (Color)next.BorderTopColor;
									border.Size = otherSize;
									border.Style = (DashStyle)next.BorderTopStyle;
									border.IsDefault = false;
								}
							}
						}

						fLines[x, y + 1, 1] = border;
					}
				}
			}
#endregion

#region Determine bounding rectangle
			// Spans from the client rectangle's top-left corner to the farthest right and bottom
			// edges of the visible cells.
			bounds = Rectangle.FromLTRB(clientRect.Left, clientRect.Top, right, bottom);
#endregion

			return bounds;
		}

		/// <summary>
		/// Helper that returns a style from list.
		/// </summary>
		/// <param name="styles">Style regions.</param>
		/// <param name="c">Column index.</param>
		/// <param name="r">Row index.</param>
		Style FindStyle(IEnumerable<PlainRegion> styles, int c, int r)
		{
			// Linear scan in which the first region containing the point wins; the result is null
			// when no region covers it.
			foreach (PlainRegion region in styles)
			{
				if (region.Contains(c, r))
					return (Style)region.Data;
			}

			return null;
		}

		/// <summary>
		/// Helper that returns a merge range from list.
		/// </summary>
		/// <param name="merges">Merge ranges.</param>
		/// <param name="c">Column index.</param>
		/// <param name="r">Row index.</param>
		CellRange FindRange(HashSet<CellRange> merges, int c, int r)
		{
			// Bounds are inclusive on all four sides, and the first matching range is returned.
			foreach (CellRange range in merges)
			{
				if (range.Left <= c && c <= range.Right &&
					range.Top <= r && r <= range.Bottom)
					return range;
			}

			return null;
		}

		/// <summary>
		/// Paints the cells.
		/// </summary>
		/// <param name="target">Render target.</param>
		/// <param name="validRect">Rectangle that does not need repainting.</param>
		public void Paint(IRenderTarget target, Rectangle? validRect)
		{
			// The background fill is done under its own saved clip and restored straight away, so
			// it happens even when there is no worksheet.
			var backup = target.Save();

			if (validRect.HasValue)
				target.SetClip(validRect.Value, CombineMode.Exclude);

			target.FillRectangle(context.BackgroundColor, fPaintRect);

			target.Restore(backup);

			// Same early exits as Prepare, after the area has already been cleared.
			if (worksheet == null)
				return;

			if (context.FirstColumn > context.LastColumn || context.FirstRow > context.LastRow)
				return;

			// Later drawing is limited to the invalid rectangle and kept out of the valid
			// rectangle.
			backup = target.Save();

			if (invalidRect.HasValue)
				target.SetClip(invalidRect.Value, CombineMode.Intersect);

			if (validRect.HasValue)
				target.SetClip(validRect.Value, CombineMode.Exclude);

			// Marks one cell per merged range as IsMergedStart: the first visible cell, in the
			// grid's x-then-y order, that is not inside the valid rectangle. That cell paints the
			// whole merged rectangle.
			HashSet<CellPaintInfo> renderedRanges = new HashSet<CellPaintInfo>();
			foreach (CellPaintInfo info in fInfo)
			{
				if (info.IsMerged && info.IsVisible)
				{
					Rectangle cellRect = info.Rect;

					if (validRect.HasValue)
						if (validRect.Value.Contains(cellRect))
							continue;

					if (!renderedRanges.Contains(info.MergeInfo))
					{
						info.IsMergedStart = true;
						renderedRanges.Add(info.MergeInfo);
					}
				}
			}

			// PaintGridLines draws explicit borders and diagonals. When DrawFilledCellBorders is
			// set, they are drawn after the backgrounds and stay visible; otherwise the
			// backgrounds are drawn over them.
			if (context.DrawFilledCellBorders)
			{
				PaintBackground(target, validRect);

				if (context.DrawExtras)
					PaintExtras(target, validRect);

				PaintGridLines(target, validRect);
			}
			else
			{
				PaintGridLines(target, validRect);

				PaintBackground(target, validRect);

				if (context.DrawExtras)
					PaintExtras(target, validRect);
			}

			// Default grid lines come after the explicit borders, and text is drawn last so it
			// stays on top.
			PaintBorders(target, validRect);

			PaintContents(target, validRect);

			target.Restore(backup);
		}

		/// <summary>
		/// Fills each cell, or each merged range once through its start cell, that has a background
		/// set.
		/// </summary>
		private void PaintBackground(IRenderTarget target, Rectangle? validRect)
		{
			object contentClip = null;
			if (context.ContentClip != null)
			{
				contentClip = target.Save();
				target.SetClip(context.ContentClip.Value, CombineMode.Intersect);
			}

			CellPaintInfo[,] info = fInfo;
			for (int x = info.GetLowerBound(0); x <= info.GetUpperBound(0); x++)
			{
				for (int y = info.GetLowerBound(1); y <= info.GetUpperBound(1); y++)
				{
					var cell = info[x, y];
					bool merged = cell.IsMerged;
					bool mergedStart = cell.IsMergedStart;
					Rectangle rect = cell.Rect;
					MixedStyle style = cell.Style;

					// A merge start cell fills the whole merged rectangle; other merged cells are
					// skipped below so the fill happens only once.
					if (mergedStart)
						rect = cell.MergeRect;

					if (!cell.IsVisible)
						continue;

					if (validRect.HasValue)
						if (validRect.Value.Contains(rect))
							continue;

					if (merged && !mergedStart)
						continue;

					if (style.IsBackgroundSet)
					{
						// With AdjustLines, the fill grows by one pixel so it reaches the right
						// and bottom coordinates where lines are drawn.
						if (target.AdjustLines)
						{
							rect.Width += 1;
							rect.Height += 1;
						}

						IxvoTran.Drawing.Brush background = style.Background;
						if (background != null)
						{
							// A solid brush fills with its colour directly. Other brushes create a
							// GDI brush sized to the rectangle, which is disposed after the fill.
							if (background is IxvoTran.Drawing.SolidBrush)
								target.FillRectangle(((IxvoTran.Drawing.SolidBrush)background).Color, rect);
							else
								using (System.Drawing.Brush brush =
									background.CreateGdiBrush(rect))
									target.FillRectangle(brush, rect);
						}
					}
				}
			}

			if (context.ContentClip != null)
				target.Restore(contentClip);
		}

		/// <summary>
		/// Draws only default edges (IsDefault) with a positive size, clipped to the client
		/// rectangle. Explicit edges are drawn by PaintGridLines.
		/// </summary>
		private void PaintBorders(IRenderTarget target, Rectangle? validRect)
		{
			if (!context.DrawGridLines)
				return;

			CellPaintInfo[,] info = fInfo;
			for (int x = info.GetLowerBound(0); x <= info.GetUpperBound(0); x++)
			{
				for (int y = info.GetLowerBound(1); y <= info.GetUpperBound(1); y++)
				{
					CellPaintInfo cell = info[x, y];
					Rectangle rect = cell.Rect;
					MixedStyle style = cell.Style;

					if (!cell.IsVisible)
						continue;

					if (validRect.HasValue)
						if (validRect.Value.Contains(rect))
							continue;

					// When backgrounds are drawn over the grid lines, cells with a fill get no
					// default lines, so the fill is left clean.
					if (!context.DrawFilledCellBorders && style.IsBackgroundSet)
						continue;

					// Only the first row draws its top edge; for other rows, that edge is the
					// bottom edge of the row above.
					if (cell.Y == 0)
					{
						LineInfo border = fLines[cell.X, cell.Y, 1];
						if (border.Size > 0 && border.IsDefault)
							target.DrawLine(
								Math.Max(clientRect.Left, rect.Left), rect.Top,
								Math.Min(clientRect.Right, rect.Right), rect.Top,
								border.Color, border.Size, border.Style);
					}

					{
						// With AdjustLines, the bottom line runs one pixel further so it meets the
						// right edge at the corner.
						LineInfo border = fLines[cell.X, cell.Y + 1, 1];
						if (border.Size > 0 && border.IsDefault)
							target.DrawLine(
								Math.Max(clientRect.Left, rect.Left), rect.Bottom,
								Math.Min(clientRect.Right, rect.Right + ((target.AdjustLines) ? 1 : 0)), rect.Bottom,
								border.Color, border.Size, border.Style);
					}

					// Only the first column draws its left edge; other left edges are drawn as the
					// previous column's right edge.
					if (cell.X == 0)
					{
						LineInfo border = fLines[cell.X, cell.Y, 0];
						if (border.Size > 0 && border.IsDefault)
							target.DrawLine(rect.Left, Math.Max(clientRect.Top, rect.Top),
								rect.Left, Math.Min(clientRect.Bottom, rect.Bottom), border.Color,
								border.Size, border.Style);
					}

					{
						LineInfo border = fLines[cell.X + 1, cell.Y, 0];
						if (border.Size > 0 && border.IsDefault)
							target.DrawLine(rect.Right, Math.Max(clientRect.Top, rect.Top),
								rect.Right, Math.Min(clientRect.Bottom, rect.Bottom + ((target.AdjustLines) ? 1 : 0)), border.Color,
								border.Size, border.Style);
					}
				}
			}
		}

		/// <summary>
		/// Draws diagonals directly, and collects explicit, non-transparent edges to draw them
		/// afterwards in order of thickness.
		/// </summary>
		private void PaintGridLines(IRenderTarget target, Rectangle? validRect)
		{
			List<BorderInfo> horizontal = new List<BorderInfo>();
			List<BorderInfo> vertical = new List<BorderInfo>();

			CellPaintInfo[,] info = fInfo;
			for (int x = info.GetLowerBound(0); x <= info.GetUpperBound(0); x++)
			{
				for (int y = info.GetLowerBound(1); y <= info.GetUpperBound(1); y++)
				{
					CellPaintInfo cell = info[x, y];
					Rectangle rect = cell.Rect;
					MixedStyle style = cell.Style;

					if (!cell.IsVisible)
						continue;

					if (validRect.HasValue)
						if (validRect.Value.Contains(rect))
							continue;

					// Diagonals are drawn once per merged range, from its start cell, across the
					// full merged rectangle.
					if (!cell.IsMerged || cell.IsMergedStart)
					{
						Rectangle cellRect = rect;
						if (cell.IsMerged)
							cellRect = cell.MergeRect;

						object diagonalClip = null;
						bool hasPrimaryDiagonal = style.IsPrimaryDiagonalSet;
						bool hasSecondaryDiagonal = style.IsSecondaryDiagonalSet;
						Color? primaryDiagonalColor = style.PrimaryDiagonalColor;
						Color? secondaryDiagonalColor = style.SecondaryDiagonalColor;
						if (hasPrimaryDiagonal || hasSecondaryDiagonal)
						{
							// Clipped to the cell grown by one pixel, so thick diagonal lines do
							// not spill into neighbouring cells.
							diagonalClip = target.Save();
							Rectangle clipRect = cellRect;
							clipRect.Width += 1;
							clipRect.Height += 1;

							target.SetClip(clipRect, CombineMode.Intersect);
						}

						if (hasPrimaryDiagonal)
						{
							// Fully transparent colours and zero sizes draw nothing, and the line
							// width is capped at 100 pixels.
							if (primaryDiagonalColor.Value.A > 0)
							{
								int size = measurer.GetPixels(style.PrimaryDiagonalSize);
								if (size > 0)
								{
									target.DrawLine(cellRect.Left, cellRect.Top, cellRect.Right, cellRect.Bottom,
										primaryDiagonalColor.Value, Math.Min(100, size), (DashStyle)style.PrimaryDiagonalStyle);
								}
							}
						}

						if (hasSecondaryDiagonal)
						{
							if (secondaryDiagonalColor.Value.A > 0)
							{
								int size = measurer.GetPixels(style.SecondaryDiagonalSize);
								if (size > 0)
								{
									target.DrawLine(cellRect.Right, cellRect.Top, cellRect.Left, cellRect.Bottom,
										secondaryDiagonalColor.Value, Math.Min(100, size), (DashStyle)style.SecondaryDiagonalStyle);
								}
							}
						}

						if (diagonalClip != null)
							target.Restore(diagonalClip);
					}

					// The top edge is emitted here for the first row, or when the row above is
					// inside the valid rectangle. That row is skipped by the valid-rectangle
					// check, so it would not emit its bottom edge.
					if (cell.Y == 0 || (validRect.HasValue &&
						validRect.Value.Contains(fInfo[cell.X, cell.Y - 1].Rect)))
					{
						LineInfo border = fLines[cell.X, cell.Y, 1];
						if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
						{
							// start and end extend the line by half the width of the vertical
							// edges at its ends, so corners join. With 4 px and 2 px verticals on
							// the left, start is 2 and the line begins 2 px left of the cell.
							float start = Math.Min(100.0f, fLines[cell.X, cell.Y, 0].Size) / 2.0f;
							if (cell.Y > 0)
								start = Math.Max(start, Math.Min(100.0f, fLines[cell.X, cell.Y - 1, 0].Size) / 2.0f);

							float end = 0.0f;
							if (fLines[cell.X + 1, cell.Y, 0] != null)
								end = Math.Min(100.0f, fLines[cell.X + 1, cell.Y, 0].Size) / 2.0f;
							if (cell.Y > 0)
							{
								if (fLines[cell.X + 1, cell.Y - 1, 0] != null)
									end = Math.Min(100.0f, fLines[cell.X + 1, cell.Y - 1, 0].Size) / 2.0f;
							}

							// The ends are first clamped to the client rectangle and then pushed
							// out by the corner extensions.
							horizontal.Add(new BorderInfo()
							{
								X1 = Math.Max(clientRect.Left, rect.Left) - start,
								Y1 = rect.Top,
								X2 = Math.Min(clientRect.Right, rect.Right) + end,
								Y2 = rect.Top,
								Color = border.Color,
								Size = Math.Min(100, border.Size),
								Style = border.Style
							});
						}
					}

					{
						// Each cell emits its own bottom edge, so shared horizontal edges come
						// from the upper cell.
						LineInfo border = fLines[cell.X, cell.Y + 1, 1];
						if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
						{
							// Corner extensions come from the vertical edges on the left at this
							// row and at the row below.
							float start = Math.Min(100.0f, fLines[cell.X, cell.Y, 0].Size) / 2.0f;
							if (fLines[cell.X, cell.Y + 1, 0] != null)
								start = Math.Max(start,
									Math.Min(100.0f, fLines[cell.X, cell.Y + 1, 0].Size) / 2.0f);

							float end = 0.0f;
							if (fLines[cell.X + 1, cell.Y, 0] != null)
								end = Math.Min(100.0f, fLines[cell.X + 1, cell.Y, 0].Size) / 2.0f;
							if (fLines[cell.X + 1, cell.Y + 1, 0] != null)
								end = Math.Max(end,
									Math.Min(100.0f, fLines[cell.X + 1, cell.Y + 1, 0].Size) / 2.0f);

							horizontal.Add(new BorderInfo()
							{
								X1 = Math.Max(clientRect.Left, rect.Left) - start,
								Y1 = rect.Bottom,
								X2 = Math.Min(clientRect.Right, rect.Right) + end,
								Y2 = rect.Bottom,
								Color = border.Color,
								Size = Math.Min(100, border.Size),
								Style = border.Style
							});
						}
					}

					// Same rule as for top edges: emit the left edge for the first column, or when
					// the left neighbour lies in the valid rectangle.
					if (cell.X == 0 || (validRect.HasValue &&
						validRect.Value.Contains(fInfo[cell.X - 1, cell.Y].Rect)))
					{
						LineInfo border = fLines[cell.X, cell.Y, 0];
						if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
						{
							float start = Math.Min(100.0f, fLines[cell.X, cell.Y, 1].Size) / 2.0f;
							if (cell.X > 0)
								start = Math.Max(start, Math.Min(100.0f, fLines[cell.X - 1, cell.Y, 1].Size) / 2.0f);
							float end = 0.0f;
							if (fLines[cell.X, cell.Y + 1, 1] != null)
								end = Math.Min(100.0f, fLines[cell.X, cell.Y + 1, 1].Size) / 2.0f;
							if (cell.X > 0)
							{
								if (fLines[cell.X - 1, cell.Y + 1, 1] != null)
									end = Math.Min(100.0f, fLines[cell.X - 1, cell.Y + 1, 1].Size) / 2.0f;
							}

							vertical.Add(new BorderInfo()
							{
								X1 = rect.Left,
								Y1 = Math.Max(clientRect.Top, rect.Top - start),
								X2 = rect.Left,
								Y2 = Math.Min(clientRect.Bottom, rect.Bottom + end),
								Color = border.Color,
								Size = Math.Min(100, border.Size),
								Style = border.Style
							});
						}
					}

					{
						// Each cell emits its right edge, using the horizontal edges at both
						// corners for its extensions.
						LineInfo border = fLines[cell.X + 1, cell.Y, 0];
						if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
						{
							float start = Math.Min(100.0f, fLines[cell.X, cell.Y, 1].Size) / 2.0f;
							if (fLines[cell.X + 1, cell.Y, 1] != null)
								start = Math.Max(start, Math.Min(100.0f, fLines[cell.X + 1, cell.Y, 1].Size) / 2.0f);
							float end = 0.0f;
							if (fLines[cell.X, cell.Y + 1, 1] != null)
								end = Math.Min(100.0f, fLines[cell.X, cell.Y + 1, 1].Size) / 2.0f;
							if (fLines[cell.X + 1, cell.Y + 1, 1] != null)
								end = Math.Max(end, Math.Min(100.0f, fLines[cell.X + 1, cell.Y + 1, 1].Size) / 2.0f);

							vertical.Add(new BorderInfo()
							{
								X1 = rect.Right,
								Y1 = Math.Max(clientRect.Top, rect.Top - start),
								X2 = rect.Right,
								Y2 = Math.Min(clientRect.Bottom, rect.Bottom + end),
								Color = border.Color,
								Size = Math.Min(100, border.Size),
								Style = border.Style
							});
						}
					}
				}
			}

			// Sorting by size draws thinner lines first, so thicker lines end up on top. List.Sort
			// is not stable, so lines of equal size may be reordered. All horizontal lines are
			// drawn before any vertical line.
			horizontal.Sort();
			vertical.Sort();
			foreach (var line in horizontal)
				target.DrawLine(line.X1, line.Y1, line.X2, line.Y2,
					line.Color, line.Size, line.Style);
			foreach (var line in vertical)
				target.DrawLine(line.X1, line.Y1, line.X2, line.Y2,
					line.Color, line.Size, line.Style);
		}

		/// <summary>
		/// Draws a small corner triangle on cells that have an error message or an annotation, once
		/// per merged range.
		/// </summary>
		private void PaintExtras(IRenderTarget target, Rectangle? validRect)
		{
			CellPaintInfo[,] info = fInfo;
			for (int x = info.GetLowerBound(0); x <= info.GetUpperBound(0); x++)
			{
				for (int y = info.GetLowerBound(1); y <= info.GetUpperBound(1); y++)
				{
					CellPaintInfo cell = info[x, y];

					bool merged = cell.IsMerged;
					bool mergedStart = cell.IsMergedStart;
					Rectangle rect = cell.Rect;
					if (cell.IsMergedStart)
						rect = cell.MergeRect;

					if (!cell.IsVisible)
						continue;

					if (validRect.HasValue)
						if (validRect.Value.Contains(rect))
							continue;

					if (merged && !mergedStart)
						continue;

					CellStorage storage = cell.CellStorage;
					if (storage == null)
						continue;

					// An error alone gives a red top-right marker.
					bool indicator = false;
					ObjectAnchorPosition position = ObjectAnchorPosition.TopRight;
					Color color = Color.Red;
					if (!string.IsNullOrEmpty(storage.ErrorMessage))
					{
						indicator = true;
						color = Color.Red;
					}

					// An annotation overrides the corner and colour chosen for an error, and falls
					// back to red when it has no indicator colour.
					if (storage.Annotation != null)
					{
						indicator = true;
						position = storage.Annotation.CellAnnotation.AnchorPosition;
						color = storage.Annotation.CellAnnotation.IndicatorColor.HasValue ?
							(Color)storage.Annotation.CellAnnotation.IndicatorColor : Color.Red;
					}

					// Cells smaller than 6 pixels in either direction get no marker; for example,
					// a 5-pixel-wide cell draws nothing.
					if (!indicator || rect.Width < 6 || rect.Height < 6)
						continue;

					switch (position)
					{
						case ObjectAnchorPosition.TopLeft:
							target.FillPolygon(color, new Point[]{
								new Point(rect.Left + 6, rect.Top),
								new Point(rect.Left, rect.Top),
								new Point(rect.Left, rect.Top + 6)});
							break;
						case ObjectAnchorPosition.TopRight:
							target.FillPolygon(color, new Point[] {
								new Point(rect.Right - 6, rect.Top),
								new Point(rect.Right, rect.Top),
								new Point(rect.Right, rect.Top + 6) });
							break;
						case ObjectAnchorPosition.BottomLeft:
							target.FillPolygon(color, new Point[]{
								new Point(rect.Left + 6, rect.Bottom),
								new Point(rect.Left, rect.Bottom),
								new Point(rect.Left, rect.Bottom - 6)});
							break;
						case ObjectAnchorPosition.BottomRight:
							target.FillPolygon(color, new Point[] {
								new Point(rect.Right - 6, rect.Bottom),
								new Point(rect.Right, rect.Bottom),
								new Point(rect.Right, rect.Bottom - 6) });
							break;
						// An anchor position outside the four corners draws no marker.
						default:
							continue;
					}
				}
			}
		}

		/// <summary>
		/// Draws each cell's display text once, using the alignment, padding, colour and clip
		/// prepared by Prepare.
		/// </summary>
		private void PaintContents(IRenderTarget target, Rectangle? validRect)
		{
			object contentClip = null;
			if (context.ContentClip != null)
			{
				contentClip = target.Save();
				target.SetClip(context.ContentClip.Value, CombineMode.Intersect);
			}

			CellPaintInfo[,] info = fInfo;
			for (int x = info.GetLowerBound(0); x <= info.GetUpperBound(0); x++)
			{
				for (int y = info.GetLowerBound(1); y <= info.GetUpperBound(1); y++)
				{
					CellPaintInfo cell = info[x, y];

					bool merged = cell.IsMerged;
					bool mergedStart = cell.IsMergedStart;
					Rectangle rect = cell.Rect;
					MixedStyle style = cell.Style;

					if (cell.IsMergedStart)
						rect = cell.MergeRect;

					if (!cell.IsVisible)
						continue;

					if (validRect.HasValue)
						if (validRect.Value.Contains(rect))
							continue;

					if (merged && !mergedStart)
						continue;

					// IsContentPainted prevents a record from being drawn twice.
					if (cell.IsContentPainted)
						continue;

					object cellValue = cell.Value;
					if (cellValue == null)
						continue;

					MixedStyle cellStyle = style;
					if (cell.ContentStyle != null)
						cellStyle = cell.ContentStyle;

					object displayValue = cell.DisplayValue;
					if (displayValue == null)
						continue;

					// Padding is converted to pixels for all four sides before the text rectangle
					// is reduced.
					int left = measurer.GetPixels(cellStyle.PaddingLeft);
					int top = measurer.GetPixels(cellStyle.PaddingTop);
					int right = measurer.GetPixels(cellStyle.PaddingRight);
					int bottom = measurer.GetPixels(cellStyle.PaddingBottom);

					// Vertical alignment defaults to the bottom of the cell.
					VerticalAlignment v = (VerticalAlignment)cellStyle.VerticalAlignment;
					if (v == VerticalAlignment.Default)
						v = VerticalAlignment.Bottom;

					HorizontalAlignment h = (HorizontalAlignment)cellStyle.HorizontalAlignment;
					if (h == HorizontalAlignment.Default)
					{
						if ((cellValue is Expressions.Text) || (cellValue is FormattedText))
							h = HorizontalAlignment.Left;
						else
							h = HorizontalAlignment.Right;
					}

					// Overflow from a source outside the block uses the source's rectangle, so the
					// text lines up as the source would draw it.
					Rectangle rect2 = (cell.ContentRect == null) ? rect : (Rectangle)cell.ContentRect;
					rect2.X += left;
					rect2.Width -= left + right;
					rect2.Y += top;
					rect2.Height -= top + bottom;

					if (h == HorizontalAlignment.Left)
					{
						int indent = measurer.GetPixels(cellStyle.Indent);
						rect2.X += indent;
						rect2.Width -= indent;
					}

					// The prepared clip limits drawing to the cells the text spills into; without
					// one, the cell's own rectangle is used.
					Rectangle clipRect = (cell.ClipRect == null) ? rect : (Rectangle)cell.ClipRect;

					CellStorage storage = cell.CellStorage;
					bool hasHyperlink = false;
					if (storage != null)
						hasHyperlink = (storage.Hyperlink != null);

					Color color = (Color)cellStyle.TextColor;
					if (cell.OverrideColor != null)
						color = (Color)cell.OverrideColor;
					// Error values take the context's error colour in place of the style or format
					// colour.
					Color finalColour = (cellValue is Expressions.Error) ?
						context.ErrorTextColor : color;
	
					FontStyle style2 = cellStyle.FontStyle;
					// A hyperlink gets an underline, and takes the hyperlink colour unless the
					// style sets a text colour. That hyperlink colour also replaces the error
					// colour.
					if (hasHyperlink)
					{
						if (!cellStyle.IsTextColorSet)
							finalColour = context.HyperlinkTextColor;
						style2 |= FontStyle.Underline;
					}

					// Font size is scaled by zoom; the prepared clip rectangle is passed with the
					// text.
					if (displayValue is FormattedText)
						target.DrawFormattedText((FormattedText)displayValue,
							cellStyle.FontName, Scale((float)cellStyle.FontSize.Value, context),
							style2, finalColour, rect2, h, v, cellStyle.WrapText.Value, clipRect);
					else
						target.DrawString((string)displayValue,
							cellStyle.FontName, Scale((float)cellStyle.FontSize.Value, context),
							style2, finalColour, rect2, h, v, cellStyle.WrapText.Value, clipRect);

					// Marks the record so it is not drawn again.
					cell.IsContentPainted = true;
				}
			}

			if (context.ContentClip != null)
				target.Restore(contentClip);
		}

		/// <summary>
		/// Scales the specified value relative to the zoom factor.
		/// </summary>
		/// <param name="p">Value to scale.</param>
		/// <param name="context">Rendering context.</param>
		int Scale(int p, RenderContext context)
		{
			// The cast truncates toward zero: 5 pixels at zoom 1.5 gives 7.5, which becomes 7.
			return (int)(p * context.ZoomFactor);
		}

		/// <summary>
		/// Scales the specified value relative to the zoom factor.
		/// </summary>
		/// <param name="p">Value to scale.</param>
		/// <param name="context">Rendering context.</param>
		float Scale(float p, RenderContext context)
		{
			// Floating-point variant with no rounding, used for font sizes.
			return p * context.ZoomFactor;
		}

		/// <summary>
		/// Gets the paint information after the cells have been formatted.
		/// </summary>
		public CellPaintInfo[,] GetPaintInfo()
		{
			// Returns the grid array built by the most recent Prepare that got as far as building
			// it, not a copy.
			return fInfo;
		}

		/// <summary>
		/// Gets the cell bounding rectangle.
		/// </summary>
		/// <param name="column">Column index.</param>
		/// <param name="row">Row index.</param>
		Rectangle GetCellRect(int column, int row)
		{
			// Measured relative to the context's first column and row, then shifted into client
			// coordinates.
			Rectangle rect = measurer.GetCellRectRelativeTo(column, row,
				context.FirstColumn, context.FirstRow);
			rect.Offset(clientRect.Left, clientRect.Top);
			return rect;
		}

		/// <summary>
		/// Gets the cell range bounding rectangle.
		/// </summary>
		/// <param name="range">Cell range.</param>
		Rectangle GetRange(CellRange range)
		{
			return GetRange(range.Left, range.Top, range.Right, range.Bottom);
		}

		/// <summary>
		/// Gets the cell range bounding rectangle.
		/// </summary>
		/// <param name="left">Left columns.</param>
		/// <param name="top">Top row.</param>
		/// <param name="right">Right column.</param>
		/// <param name="bottom">Bottom row.</param>
		Rectangle GetRange(int left, int top, int right, int bottom)
		{
			// Same coordinate conversion as GetCellRect, applied to a whole range; it is used for
			// merge master rectangles.
			Rectangle rect = measurer.GetRangeRectRelativeTo(left, top, right, bottom,
				context.FirstColumn, context.FirstRow);
			rect.Offset(clientRect.Left, clientRect.Top);
			return rect;
		}

		/// <summary>
		/// Helper that determines the painted area.
		/// </summary>
		private Rectangle fPaintRect
		{
			get
			{
				// The area being painted: the invalid rectangle when one was given, otherwise the
				// whole client rectangle.
				return (invalidRect == null) ? clientRect : (Rectangle)invalidRect;
			}
		}

		/// <summary>
		/// Gets the number of columns rendered within the current page.
		/// </summary>
		public int VisibleColumns
		{
			get
			{
				// One more than the highest grid column holding a visible cell, as computed in
				// Prepare.
				return fVisColumns;
			}
		}

		/// <summary>
		/// Gets the number of rows rendered within the current page.
		/// </summary>
		public int VisibleRows
		{
			get
			{
				return fVisRows;
			}
		}

		/// <summary>
		/// Gets the last column rendered within the current page.
		/// </summary>
		public int LastColumn
		{
			get
			{
				// Can be one less than the last laid-out column when that column is only partly
				// visible.
				return fLastColumn;
			}
		}

		/// <summary>
		/// Gets the last row rendered within the current page.
		/// </summary>
		public int LastRow
		{
			get
			{
				return fLastRow;
			}
		}

		Worksheet worksheet;
		RenderContext context;

		Rectangle clientRect;
		Rectangle? invalidRect;
		WorksheetMeasurer measurer;

		/// <summary>
		/// Indexed [grid column, grid row], with grid indices from the sorted column and row lists.
		/// </summary>
		CellPaintInfo[,] fInfo;
		LineInfo[,,] fLines;

		/// <summary>
		/// Visible counts and last column and row, all set by Prepare and exposed through the
		/// properties above.
		/// </summary>
		int fVisColumns;
		int fVisRows;
		int fLastColumn;
		int fLastRow;

		/// <summary>
		/// Border information.
		/// </summary>
		class LineInfo
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="LineInfo"/> class.
			/// </summary>
			public LineInfo()
			{
				// A new edge is default with size 0, which draws nothing until Prepare assigns a
				// size and colour.
				IsDefault = true;
			}

			public int Size
			{
				get { return fSize; }
				set { fSize = value; }
			}
			int fSize;
			public Color Color
			{
				get { return fColor; }
				set { fColor = value; }
			}
			Color fColor;
			public DashStyle Style
			{
				get { return fStyle; }
				set { fStyle = value; }
			}
			DashStyle fStyle;
			public bool IsDefault
			{
				get { return fIsDefault; }
				set { fIsDefault = value; }
			}
			bool fIsDefault;
			public bool IsTransparentColor
			{
				// Transparent edges are skipped by PaintGridLines.
				get { return Color.A == 0; }
			}
		}

		/// <summary>
		/// Represents a border between two cells.
		/// </summary>
		class BorderInfo : IComparable<BorderInfo>
		{
			/// <summary>
			/// Compares border sizes.
			/// </summary>
			/// <param name="other">Border info instance.</param>
			public int CompareTo(BorderInfo other)
			{
				// Compares only Size, which lets PaintGridLines draw thin lines before thick ones.
				return Size.CompareTo(other.Size);
			}

			/// <summary>
			/// Gets or sets the x-coordinate of the starting point.
			/// </summary>
			public float X1
			{
				get { return x1; }
				set { x1 = value; }
			}
			float x1;
			/// <summary>
			/// Gets or sets the y-coordinate of the starting point.
			/// </summary>
			public float Y1
			{
				get { return y1; }
				set { y1 = value; }
			}
			float y1;
			/// <summary>
			/// Gets or sets the x-coordinate of the ending point.
			/// </summary>
			public float X2
			{
				get { return x2; }
				set { x2 = value; }
			}
			float x2;
			/// <summary>
			/// Gets or sets the y-coordinate of the ending point.
			/// </summary>
			public float Y2
			{
				get { return y2; }
				set { y2 = value; }
			}
			float y2;
			/// <summary>
			/// Gets or sets the border color.
			/// </summary>
			public Color Color
			{
				get { return fColor; }
				set { fColor = value; }
			}
			Color fColor;
			/// <summary>
			/// Gets or sets the size of the border in pixels.
			/// </summary>
			public int Size
			{
				get { return fSize; }
				set { fSize = value; }
			}
			int fSize;
			/// <summary>
			/// Gets or sets the border style.
			/// </summary>
			public DashStyle Style
			{
				get { return fStyle; }
				set { fStyle = value; }
			}
			DashStyle fStyle;
		}
	}
}
