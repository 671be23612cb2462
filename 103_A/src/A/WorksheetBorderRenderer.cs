/*
 * Renders the cell borders and gridlines for the visible block of a worksheet view into a drawing
 * context. GA first settles each edge between visible cells by choosing between the two cells that
 * share it, and stores the winner in a three-dimensional array indexed by column edge, row edge
 * and orientation. If the view shows gridlines, it then draws every edge still marked default as
 * one grey geometry. Last, it turns explicit edges that have a brush into BorderLine objects,
 * sorts them by width and draws each one with its own pen. FindMergedRange and FindFormat look up
 * styles for cells just outside the visible block.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf;
using MediaPen = System.Windows.Media.Pen;

namespace A
{
	internal class WorksheetBorderRenderer : TWA
	{
		public WorksheetBorderRenderer()
		{
		}

		/// <summary>
		/// Fills the drawing context returned by XA and closes it at the end. Nothing is drawn when
		/// the layout has no rows or no columns, and the context is still closed on that path.
		/// </summary>
		public void GA(WorksheetViewControl options, double x, double y, NKA layout)
		{
			DrawingContext drawingContext = XA();
			// One light-grey pen of width 1 is shared by all gridlines, and it is frozen before it
			// is passed to DrawGeometry.
			MediaPen item = new MediaPen(new SolidColorBrush(Color.FromArgb(byte.MaxValue, 212, 212, 212)), 1.0);
			item.Freeze();
			Worksheet worksheet = options.Worksheet;
			List<int> rows = layout.Rows;
			List<int> columns = layout.Columns;
			if (rows.Count == 0 || columns.Count == 0)
			{
				drawingContext.Close();
				return;
			}

			int firstColumn = layout.FirstColumn;
			int firstRow = layout.FirstRow;
			int lastColumn = layout.LastColumn;
			int lastRow = layout.LastRow;
			IEnumerable<BandRegion> formats = worksheet.Styles.OA(firstColumn, firstRow, lastColumn, lastRow);
			HashSet<CellRange> mergedRanges = worksheet.GQA(firstColumn, firstRow, lastColumn, lastRow);
			Dictionary<int, YKA[]> cellInfo = layout.CellInfo;
			// In the edge grid, [c, r, 0] is the vertical edge to the left of layout column c in
			// layout row r, so a cell's right edge is [c + 1, r, 0]. [c, r, 1] is the horizontal
			// edge above row r, and the bottom edge is [c, r + 1, 1]. The extra slot on each axis
			// holds the right and bottom edges of the last column and row. An entry stays null
			// when no cell writes it.
			BorderInfo[,,] borders = new BorderInfo[columns.Count + 1, rows.Count + 1, 2];
			BorderInfo border;

			for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
			{
				YKA[] rowCells;
				// A row with no entry leaves rowCells null, and every cell of that row is then
				// skipped.
				cellInfo.TryGetValue(rows[rowIndex], out rowCells);
				YKA[] nextRowCells;
				if (rowIndex < rows.Count - 1)
				{
					// The next row's cells are needed to settle the bottom edge this row shares
					// with it. On the last row they are null.
					cellInfo.TryGetValue(rows[rowIndex + 1], out nextRowCells);
				}
				else
				{
					nextRowCells = null;
				}

				for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
				{
					YKA cellData = null;
					if (rowCells != null)
					{
						// rowCells is indexed by position in the layout's column list, not by
						// sheet column.
						cellData = rowCells[columnIndex];
					}
					if (cellData == null)
					{
						continue;
					}
					NGZ style = cellData.Style;

					// Left edges are settled only for the first visible column. Every other left
					// edge is the previous cell's right edge, which is written at [columnIndex +
					// 1] further down.
					if (columnIndex == 0)
					{
						border = new BorderInfo(columns[columnIndex], rows[rowIndex]);
						// In a merged range only the cell in the range's left column gets a left
						// border. For the others the edge keeps its fresh default state with Size
						// 0, and the drawing passes skip edges of that size.
						if (!cellData.IsMerged || cellData.Cell.Column == cellData.MergedRange.Left)
						{
							// The left neighbour lies outside the layout, so its style is rebuilt
							// here. A neighbour is looked up only when HA returns a column smaller
							// than the cell's own.
							int previousColumn = worksheet.Columns.HA(cellData.Cell.Column);
							int row = cellData.Cell.Row;
							NGZ neighborStyle = null;
							if (previousColumn < cellData.Cell.Column)
							{
								// A neighbour inside a merged range takes the style of the range's
								// top-left cell. Otherwise a style is built only when a band
								// format, row style or column style applies; if none does, the
								// neighbour counts as absent.
								CellRange cellRange = FindMergedRange(mergedRanges, previousColumn, row);
								if (cellRange != null)
								{
									Cell masterCell = worksheet.Cells[cellRange.Left, cellRange.Top];
									neighborStyle = masterCell.ZA();
								}
								else
								{
									TCA format = FindFormat(formats, previousColumn, row);
									IRowStyle rowStyle = worksheet.Rows[row].I();
									IColumnStyle columnStyle = worksheet.Columns[previousColumn].I();
									if (format != null || rowStyle != null || columnStyle != null)
									{
										Cell neighborCell = worksheet.Cells[previousColumn, row];
										object rawData = neighborCell.RawData;
										neighborStyle = new NGZ(worksheet, neighborCell, rawData, new IStyle[] { format, rowStyle, columnStyle });
									}
								}
							}
							int neighborSize = neighborStyle != null ? UUZ.HZ(neighborStyle.BorderRightSize) : 0;
							int ownSize = UUZ.HZ(style.BorderLeftSize);
							// The neighbour's right border wins when this cell's left border is
							// unset, or when the neighbour's border is set and at least as wide,
							// so a tie between two set borders goes to the left cell. Example:
							// neighbour right set at size 2 and own left set at size 1 gives 2 >=
							// 1, so Size 2 and the neighbour's brush are kept.
							if (neighborStyle != null && (!style.IsBorderLeftSet || (neighborSize >= ownSize && neighborStyle.IsBorderRightSet)))
							{
								border.Brush = neighborStyle.BorderRightBrush;
								border.Size = neighborSize;
								border.Style = neighborStyle.BorderRightStyle;
								// IsDefault is cleared only when the chosen side was set
								// explicitly, so an unset winner is still drawn as a gridline.
								if (neighborStyle.IsBorderRightSet)
								{
									border.IsDefault = false;
								}
							}
							else
							{
								border.Brush = style.BorderLeftBrush;
								border.Size = ownSize;
								border.Style = style.BorderLeftStyle;
								if (style.IsBorderLeftSet)
								{
									border.IsDefault = false;
								}
							}
						}
						borders[columnIndex, rowIndex, 0] = border;
					}

					// Top edges of the first visible row follow the same rule as left edges, using
					// the upper neighbour's bottom border; ties again go to the upper cell.
					if (rowIndex == 0)
					{
						border = new BorderInfo(columns[columnIndex], rows[rowIndex]);
						if (!cellData.IsMerged || cellData.Cell.Row == cellData.MergedRange.Top)
						{
							int column = cellData.Cell.Column;
							int previousRow = worksheet.Rows.HA(cellData.Cell.Row);
							NGZ neighborStyle = null;
							if (previousRow < cellData.Cell.Row)
							{
								CellRange cellRange = FindMergedRange(mergedRanges, column, previousRow);
								if (cellRange != null)
								{
									Cell masterCell = worksheet.Cells[cellRange.Left, cellRange.Top];
									neighborStyle = masterCell.ZA();
								}
								else
								{
									TCA format = FindFormat(formats, column, previousRow);
									IRowStyle rowStyle = worksheet.Rows[previousRow].I();
									IColumnStyle columnStyle = worksheet.Columns[column].I();
									if (format != null || rowStyle != null || columnStyle != null)
									{
										Cell neighborCell = worksheet.Cells[column, previousRow];
										object rawData = neighborCell.RawData;
										neighborStyle = new NGZ(worksheet, neighborCell, rawData, new IStyle[] { format, rowStyle, columnStyle });
									}
								}
							}
							int neighborSize = neighborStyle != null ? UUZ.HZ(neighborStyle.BorderBottomSize) : 0;
							int ownSize = UUZ.HZ(style.BorderTopSize);
							if (neighborStyle != null && (!style.IsBorderTopSet || (neighborSize >= ownSize && neighborStyle.IsBorderBottomSet)))
							{
								border.Brush = neighborStyle.BorderBottomBrush;
								border.Size = neighborSize;
								border.Style = neighborStyle.BorderBottomStyle;
								if (neighborStyle.IsBorderBottomSet)
								{
									border.IsDefault = false;
								}
							}
							else
							{
								border.Brush = style.BorderTopBrush;
								border.Size = ownSize;
								border.Style = style.BorderTopStyle;
								if (style.IsBorderTopSet)
								{
									border.IsDefault = false;
								}
							}
						}
						borders[columnIndex, rowIndex, 1] = border;
					}

					border = new BorderInfo(columns[columnIndex], rows[rowIndex]);
					// For a merged cell the right edge is settled only when SA returns a column
					// beyond the range's right column. Inner edges of the range keep Size 0 and
					// are not drawn.
					if (!cellData.IsMerged || worksheet.Columns.SA(cellData.Cell.Column, false) > cellData.MergedRange.Right)
					{
						int rightSize = UUZ.HZ(style.BorderRightSize);
						// The last visible column has no cell to its right in this layout, so only
						// its own right border counts.
						if (columnIndex == columns.Count - 1)
						{
							border.Brush = style.BorderRightBrush;
							border.Size = rightSize;
							border.Style = style.BorderRightStyle;
							if (style.IsBorderRightSet)
							{
								border.IsDefault = false;
							}
						}
						else
						{
							// When the next cell wins, its left border is known to be set, so
							// IsDefault is cleared without a further check. If the next cell has
							// no data, this cell's own border is used.
							YKA nextCellData = (columnIndex < rowCells.Length - 1) ? rowCells[columnIndex + 1] : null;
							if (nextCellData != null)
							{
								NGZ nextStyle = nextCellData.Style;
								int leftSize = UUZ.HZ(nextStyle.BorderLeftSize);
								// Example: own right set at 1 and next left set at 3 gives 1 >= 3
								// false, so the next cell's left border with Size 3 is used.
								if (!nextStyle.IsBorderLeftSet || (rightSize >= leftSize && style.IsBorderRightSet))
								{
									border.Brush = style.BorderRightBrush;
									border.Size = rightSize;
									border.Style = style.BorderRightStyle;
									if (style.IsBorderRightSet)
									{
										border.IsDefault = false;
									}
								}
								else
								{
									border.Brush = nextStyle.BorderLeftBrush;
									border.Size = leftSize;
									border.Style = nextStyle.BorderLeftStyle;
									border.IsDefault = false;
								}
							}
							else
							{
								border.Brush = style.BorderRightBrush;
								border.Size = rightSize;
								border.Style = style.BorderRightStyle;
								if (style.IsBorderRightSet)
								{
									border.IsDefault = false;
								}
							}
						}
					}
					borders[columnIndex + 1, rowIndex, 0] = border;

					border = new BorderInfo(columns[columnIndex], rows[rowIndex]);
					// Bottom edges mirror the right-edge logic, with rows, the merged range's
					// bottom row, and the cell below in nextRowCells.
					if (!cellData.IsMerged || worksheet.Rows.SA(cellData.Cell.Row, false) > cellData.MergedRange.Bottom)
					{
						int bottomSize = UUZ.HZ(style.BorderBottomSize);
						if (rowIndex == rows.Count - 1)
						{
							border.Brush = style.BorderBottomBrush;
							border.Size = bottomSize;
							border.Style = style.BorderBottomStyle;
							if (style.IsBorderBottomSet)
							{
								border.IsDefault = false;
							}
						}
						else
						{
							YKA belowCellData = null;
							if (nextRowCells != null)
							{
								// nextRowCells is null when the next row has no entry, and in that
								// case this cell's own bottom border is kept.
								belowCellData = nextRowCells[columnIndex];
							}
							if (belowCellData != null)
							{
								NGZ belowStyle = belowCellData.Style;
								int topSize = UUZ.HZ(belowStyle.BorderTopSize);
								if (!belowStyle.IsBorderTopSet || (bottomSize >= topSize && style.IsBorderBottomSet))
								{
									border.Brush = style.BorderBottomBrush;
									border.Size = bottomSize;
									border.Style = style.BorderBottomStyle;
									if (style.IsBorderBottomSet)
									{
										border.IsDefault = false;
									}
								}
								else
								{
									border.Brush = belowStyle.BorderTopBrush;
									border.Size = topSize;
									border.Style = belowStyle.BorderTopStyle;
									border.IsDefault = false;
								}
							}
							else
							{
								border.Brush = style.BorderBottomBrush;
								border.Size = bottomSize;
								border.Style = style.BorderBottomStyle;
								if (style.IsBorderBottomSet)
								{
									border.IsDefault = false;
								}
							}
						}
					}
					borders[columnIndex, rowIndex + 1, 1] = border;
				}
			}

			// Gridlines are the edges that are still default and have a positive size. All of them
			// are gathered into a single geometry and drawn with the grey pen, before any explicit
			// border, so explicit borders paint over them.
			if (options.ShowGridLines)
			{
				StreamGeometry geometry = new StreamGeometry();
				StreamGeometryContext streamGeometryContext = geometry.Open();
				try
				{
					foreach (YKA[] rowCells in cellInfo.Values)
					{
						foreach (YKA cellData in rowCells)
						{
							Rect rect = cellData.Rect;
							NGZ style = cellData.Style;
							// X and Y are the layout column and row indexes used to address the
							// edge grid. Cells without both values, and cells with an empty rect,
							// add nothing.
							if (!cellData.X.HasValue || !cellData.Y.HasValue)
							{
								continue;
							}
							// Cells with a background get no gridlines unless the view's
							// DrawFilledCellBorders flag is on.
							if (!options.DrawFilledCellBorders && style.IsBackgroundSet)
							{
								continue;
							}
							if (rect.IsEmpty)
							{
								continue;
							}
							int column = cellData.X.Value;
							int row = cellData.Y.Value;
							// Top and left edges are added only for the first row and column.
							// Every other edge is added once, as the bottom or right edge of a
							// cell, so shared edges are not stroked twice.
							if (row == 0)
							{
								border = borders[column, row, 1];
								if (border.Size > 0 && border.IsDefault)
								{
									// Every point is shifted half a unit up and left, the same
									// shift used later for explicit border lines.
									streamGeometryContext.BeginFigure(new Point(rect.Left - 0.5, rect.Top - 0.5), false, false);
									streamGeometryContext.LineTo(new Point(rect.Right - 0.5, rect.Top - 0.5), true, false);
								}
							}
							border = borders[column, row + 1, 1];
							if (border.Size > 0 && border.IsDefault)
							{
								streamGeometryContext.BeginFigure(new Point(rect.Left - 0.5, rect.Bottom - 0.5), false, false);
								streamGeometryContext.LineTo(new Point(rect.Right - 0.5, rect.Bottom - 0.5), true, false);
							}
							if (column == 0)
							{
								border = borders[column, row, 0];
								if (border.Size > 0 && border.IsDefault)
								{
									streamGeometryContext.BeginFigure(new Point(rect.Left - 0.5, rect.Top - 0.5), false, false);
									streamGeometryContext.LineTo(new Point(rect.Left - 0.5, rect.Bottom - 0.5), true, false);
								}
							}
							border = borders[column + 1, row, 0];
							if (border.Size > 0 && border.IsDefault)
							{
								streamGeometryContext.BeginFigure(new Point(rect.Right - 0.5, rect.Top - 0.5), false, false);
								streamGeometryContext.LineTo(new Point(rect.Right - 0.5, rect.Bottom - 0.5), true, false);
							}
						}
					}
				}
				finally
				{
					if (streamGeometryContext != null)
					{
						((IDisposable)streamGeometryContext).Dispose();
					}
				}
				geometry.Freeze();
				drawingContext.DrawGeometry(null, item, geometry);
			}

			List<BorderLine> horizontalLines = new List<BorderLine>();
			List<BorderLine> verticalLines = new List<BorderLine>();
			foreach (YKA[] rowCells in cellInfo.Values)
			{
				foreach (YKA cellData in rowCells)
				{
					Rect rect = cellData.Rect;
					if (!cellData.X.HasValue || !cellData.Y.HasValue)
					{
						continue;
					}
					int column = cellData.X.Value;
					int row = cellData.Y.Value;
					if (row == 0)
					{
						border = borders[column, row, 1];
						// An edge becomes a border line only if it is explicit, has a positive
						// size and has a brush. IsTransparentColor is true exactly when Brush is
						// null.
						if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
						{
							double startExtent = Math.Min(100, borders[column, row, 0].Size) / 2.0;
							if (row > 0)
							{
								startExtent = Math.Max(startExtent, Math.Min(100, borders[column, row - 1, 0].Size) / 2.0);
							}
							double endExtent = 0.0;
							if (borders[column + 1, row, 0] != null)
							{
								endExtent = Math.Min(100, borders[column + 1, row, 0].Size) / 2.0;
							}
							if (row > 0)
							{
								if (borders[column + 1, row - 1, 0] != null)
								{
									endExtent = Math.Min(100, borders[column + 1, row - 1, 0].Size) / 2.0;
								}
							}
							BorderLine line = new BorderLine();
							line.X1 = rect.Left - startExtent;
							line.Y1 = rect.Top;
							line.X2 = rect.Right + endExtent;
							line.Y2 = rect.Top;
							line.Brush = border.Brush;
							line.Size = Math.Min(100, border.Size);
							line.Style = border.Style;
							horizontalLines.Add(line);
						}
					}
					border = borders[column, row + 1, 1];
					if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
					{
						// Each end of the line is extended by half the width of the vertical edges
						// meeting it, with widths capped at 100, so lines join at corners.
						// Example: left edges of sizes 2 and 4 at the start give startExtent
						// max(1, 2) = 2, so X1 = rect.Left - 2.
						double startExtent = Math.Min(100, borders[column, row, 0].Size) / 2.0;
						if (borders[column, row + 1, 0] != null)
						{
							startExtent = Math.Max(startExtent, Math.Min(100, borders[column, row + 1, 0].Size) / 2.0);
						}
						double endExtent = 0.0;
						if (borders[column + 1, row, 0] != null)
						{
							endExtent = Math.Min(100, borders[column + 1, row, 0].Size) / 2.0;
						}
						if (borders[column + 1, row + 1, 0] != null)
						{
							endExtent = Math.Max(endExtent, Math.Min(100, borders[column + 1, row + 1, 0].Size) / 2.0);
						}
						BorderLine line = new BorderLine();
						line.X1 = rect.Left - startExtent;
						line.Y1 = rect.Bottom;
						line.X2 = rect.Right + endExtent;
						line.Y2 = rect.Bottom;
						line.Brush = border.Brush;
						line.Size = Math.Min(100, border.Size);
						line.Style = border.Style;
						horizontalLines.Add(line);
					}
					if (column == 0)
					{
						border = borders[column, row, 0];
						if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
						{
							// Vertical lines are extended the same way, by half the width of the
							// horizontal edges at their top and bottom ends.
							double startExtent = Math.Min(100, borders[column, row, 1].Size) / 2.0;
							if (column > 0)
							{
								startExtent = Math.Max(startExtent, Math.Min(100, borders[column - 1, row, 1].Size) / 2.0);
							}
							double endExtent = 0.0;
							if (borders[column, row + 1, 1] != null)
							{
								endExtent = Math.Min(100, borders[column, row + 1, 1].Size) / 2.0;
							}
							if (column > 0)
							{
								if (borders[column - 1, row + 1, 1] != null)
								{
									endExtent = Math.Min(100, borders[column - 1, row + 1, 1].Size) / 2.0;
								}
							}
							BorderLine line = new BorderLine();
							line.X1 = rect.Left;
							line.Y1 = rect.Top - startExtent;
							line.X2 = rect.Left;
							line.Y2 = rect.Bottom + endExtent;
							line.Brush = border.Brush;
							line.Size = Math.Min(100, border.Size);
							line.Style = border.Style;
							verticalLines.Add(line);
						}
					}
					border = borders[column + 1, row, 0];
					if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
					{
						// For the right edge, the top end looks at the top edges of this cell and
						// of the next column, and the bottom end looks at their bottom edges. The
						// wider of each pair sets the extension.
						double startExtent = Math.Min(100, borders[column, row, 1].Size) / 2.0;
						if (borders[column + 1, row, 1] != null)
						{
							startExtent = Math.Max(startExtent, Math.Min(100, borders[column + 1, row, 1].Size) / 2.0);
						}
						double endExtent = 0.0;
						if (borders[column, row + 1, 1] != null)
						{
							endExtent = Math.Min(100, borders[column, row + 1, 1].Size) / 2.0;
						}
						if (borders[column + 1, row + 1, 1] != null)
						{
							endExtent = Math.Max(endExtent, Math.Min(100, borders[column + 1, row + 1, 1].Size) / 2.0);
						}
						BorderLine line = new BorderLine();
						line.X1 = rect.Right;
						line.Y1 = rect.Top - startExtent;
						line.X2 = rect.Right;
						line.Y2 = rect.Bottom + endExtent;
						line.Brush = border.Brush;
						line.Size = Math.Min(100, border.Size);
						line.Style = border.Style;
						verticalLines.Add(line);
					}
				}
			}
			// Sorting by Size in ascending order draws thinner lines first, so wider ones cover
			// them where they cross. All horizontal lines are still drawn before any vertical
			// line.
			horizontalLines.Sort();
			verticalLines.Sort();

			foreach (BorderLine line in horizontalLines)
			{
				// Each line gets its own frozen geometry and pen, because brush, width and dash
				// style vary from line to line. A null Style leaves the pen's default solid dash.
				StreamGeometry lineGeometry = new StreamGeometry();
				StreamGeometryContext lineContext = lineGeometry.Open();
				try
				{
					lineContext.BeginFigure(new Point(line.X1 - 0.5, line.Y1 - 0.5), false, false);
					lineContext.LineTo(new Point(line.X2 - 0.5, line.Y2 - 0.5), true, false);
				}
				finally
				{
					if (lineContext != null)
					{
						((IDisposable)lineContext).Dispose();
					}
				}
				lineGeometry.Freeze();
				MediaPen mediaPen = new MediaPen(line.Brush, line.Size);
				if (line.Style != null)
				{
					mediaPen.DashStyle = line.Style;
				}
				mediaPen.Freeze();
				drawingContext.DrawGeometry(null, mediaPen, lineGeometry);
			}
			foreach (BorderLine line in verticalLines)
			{
				StreamGeometry lineGeometry = new StreamGeometry();
				StreamGeometryContext lineContext = lineGeometry.Open();
				try
				{
					lineContext.BeginFigure(new Point(line.X1 - 0.5, line.Y1 - 0.5), false, false);
					lineContext.LineTo(new Point(line.X2 - 0.5, line.Y2 - 0.5), true, false);
				}
				finally
				{
					if (lineContext != null)
					{
						((IDisposable)lineContext).Dispose();
					}
				}
				lineGeometry.Freeze();
				MediaPen mediaPen = new MediaPen(line.Brush, line.Size);
				if (line.Style != null)
				{
					mediaPen.DashStyle = line.Style;
				}
				mediaPen.Freeze();
				drawingContext.DrawGeometry(null, mediaPen, lineGeometry);
			}
			// Closing the context ends the drawing on the normal path. The early return above
			// closes it too.
			drawingContext.Close();
		}

		/// <summary>
		/// Scans the set linearly with inclusive bounds and returns the first range containing the
		/// cell, or null when none does.
		/// </summary>
		private CellRange FindMergedRange(HashSet<CellRange> ranges, int column, int row)
		{
			foreach (CellRange item in ranges)
			{
				if (item.Left <= column && column <= item.Right && item.Top <= row && row <= item.Bottom)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the Data of the first band region whose K check passes for the cell, cast to
		/// TCA, or null when none matches. A Data value of another type throws InvalidCastException
		/// at the cast.
		/// </summary>
		private TCA FindFormat(IEnumerable<BandRegion> formats, int column, int row)
		{
			foreach (BandRegion current in formats)
			{
				if (current.K(column, row))
				{
					return (TCA)current.Data;
				}
			}
			return null;
		}

		/// <summary>
		/// Memoises each row's style in the caller's dictionary. A null result is stored as well,
		/// so I() runs at most once per row for a given cache.
		/// </summary>
		private IRowStyle GetRowStyle(Dictionary<int, IRowStyle> cache, int row, Worksheet worksheet)
		{
			IRowStyle value;
			if (cache.TryGetValue(row, out value))
			{
				return value;
			}
			value = worksheet.Rows[row].I();
			cache.Add(row, value);
			return value;
		}

		/// <summary>
		/// Same memoisation per column. Each key is added only after a failed lookup, so Add never
		/// meets a duplicate.
		/// </summary>
		private IColumnStyle GetColumnStyle(Dictionary<int, IColumnStyle> cache, int column, Worksheet worksheet)
		{
			IColumnStyle value;
			if (cache.TryGetValue(column, out value))
			{
				return value;
			}
			value = worksheet.Columns[column].I();
			cache.Add(column, value);
			return value;
		}

		/// <summary>
		/// Holds the settled border of one edge. A new instance is default, with Size 0 and no
		/// brush; that is the state left on merged inner edges and on edges where neither cell has
		/// a set border.
		/// </summary>
		private class BorderInfo
		{
			public BorderInfo(int column, int row)
			{
				IsDefault = true;
				Column = column;
				Row = row;
			}

			public int Column { get; private set; }

			public int Row { get; private set; }

			public int Size { get; set; }

			public Brush Brush { get; set; }

			public DashStyle Style { get; set; }

			public bool IsDefault { get; set; }

			public bool IsTransparentColor
			{
				get { return Brush == null; }
			}
		}

		private class BorderLine : IComparable<BorderLine>
		{
			public BorderLine()
			{
			}

			/// <summary>
			/// Orders by Size alone, so lines of equal width compare as equal whatever their
			/// position or brush.
			/// </summary>
			public int CompareTo(BorderLine other)
			{
				return Size.CompareTo(other.Size);
			}

			public double X1 { get; set; }

			public double Y1 { get; set; }

			public double X2 { get; set; }

			public double Y2 { get; set; }

			public Brush Brush { get; set; }

			public int Size { get; set; }

			public DashStyle Style { get; set; }
		}
	}
}
