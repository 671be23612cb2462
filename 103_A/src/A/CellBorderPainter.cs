/*
 * Resolves and paints cell borders for a laid-out block of worksheet cells, and also supplies a
 * culture-aware, case-insensitive string comparer. JG walks the layout's rows and columns once.
 * For each cell side it settles which of the two touching cells supplies the border, and stores
 * the result as a BorderEdge in a grid. It then makes two drawing passes over that same grid.
 * Edges left at their default become light gray gridlines in a single geometry, while explicitly
 * set, visible edges become BorderLine objects that are sorted by thickness and stroked one by
 * one. The drawing context obtained from PG is closed on every return path of JG.
 */
namespace A
{
	using IxvoTran.Spreadsheet.Wpf;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Media;

	internal class CellBorderPainter : SIH
	{
		/// <summary>
		/// One side of a cell after conflict resolution. An edge inside a merged range whose side
		/// is not resolved keeps size 0 with IsDefault true, so neither drawing pass draws it.
		/// </summary>
		private class BorderEdge
		{
			private int column;

			private int row;

			private int size;

			private Brush brush;

			private DashStyle style;

			/// <summary>
			/// True until a border that the style marks as set is chosen; the gridline pass draws
			/// only default edges and the border pass only non-default ones.
			/// </summary>
			private bool isDefault;

			public int Column
			{
				get
				{
					return column;
				}
				private set
				{
					column = value;
				}
			}

			public int Row
			{
				get
				{
					return row;
				}
				private set
				{
					row = value;
				}
			}

			public int Size
			{
				get
				{
					return size;
				}
				set
				{
					size = value;
				}
			}

			public Brush Brush
			{
				get
				{
					return brush;
				}
				set
				{
					brush = value;
				}
			}

			public DashStyle Style
			{
				get
				{
					return style;
				}
				set
				{
					style = value;
				}
			}

			public bool IsDefault
			{
				get
				{
					return isDefault;
				}
				set
				{
					isDefault = value;
				}
			}

			/// <summary>
			/// An edge with no brush is skipped by the explicit-border pass, though a default edge
			/// of positive size still gets a gridline with the shared pen.
			/// </summary>
			public bool IsTransparentColor
			{
				get
				{
					return Brush == null;
				}
			}

			/// <summary>
			/// Every edge starts as a default with size 0 and no brush; JG fills in the rest.
			/// </summary>
			public BorderEdge(int column, int row)
			{
				IsDefault = true;
				Column = column;
				Row = row;
			}
		}

		/// <summary>
		/// A straight segment ready to stroke, in the same coordinates as the cell rects, with its
		/// ends already stretched over crossing borders.
		/// </summary>
		private class BorderLine : IComparable<BorderLine>
		{
			private double x1;

			private double y1;

			private double x2;

			private double y2;

			private Brush brush;

			private int size;

			private DashStyle style;

			public double X1
			{
				get
				{
					return x1;
				}
				set
				{
					x1 = value;
				}
			}

			public double Y1
			{
				get
				{
					return y1;
				}
				set
				{
					y1 = value;
				}
			}

			public double X2
			{
				get
				{
					return x2;
				}
				set
				{
					x2 = value;
				}
			}

			public double Y2
			{
				get
				{
					return y2;
				}
				set
				{
					y2 = value;
				}
			}

			public Brush Brush
			{
				get
				{
					return brush;
				}
				set
				{
					brush = value;
				}
			}

			public int Size
			{
				get
				{
					return size;
				}
				set
				{
					size = value;
				}
			}

			public DashStyle Style
			{
				get
				{
					return style;
				}
				set
				{
					style = value;
				}
			}

			/// <summary>
			/// Orders by thickness only, so sorting puts thin lines first and thicker ones are
			/// painted over them where they cross.
			/// </summary>
			public int CompareTo(BorderLine other)
			{
				int ownSize = Size;
				return ownSize.CompareTo(other.Size);
			}
		}

		public void JG(IMH panel, double offsetX, double offsetY, VXG layout)
		{
			DrawingContext drawingContext = PG();
			// Opaque light gray (alpha 255, each channel 212) used for every gridline; freezing
			// lets WPF skip change tracking for the pen.
			Pen gridPen = new Pen(new SolidColorBrush(Color.FromArgb(byte.MaxValue, 212, 212, 212)), 1.0);
			gridPen.Freeze();
			Worksheet worksheet = panel.Worksheet;
			List<int> rows = layout.Rows;
			List<int> columns = layout.Columns;
			// An empty layout draws nothing, but the context must still be closed.
			if (rows.Count == 0 || columns.Count == 0)
			{
				drawingContext.Close();
				return;
			}
			int firstColumn = layout.FirstColumn;
			int firstRow = layout.FirstRow;
			int lastColumn = layout.LastColumn;
			int lastRow = layout.LastRow;
			// Range styles and merged ranges for the block are fetched once, then scanned by
			// FindRangeStyle and FindMergedRange for neighbors just outside it.
			IEnumerable<YHH> styleRanges = worksheet.Styles.HG(firstColumn, firstRow, lastColumn, lastRow);
			HashSet<CellRange> mergedCells = worksheet.QW(firstColumn, firstRow, lastColumn, lastRow);
			Dictionary<int, ZXG[]> cellInfo = layout.CellInfo;
			// Slot [c, r, 0] is the vertical edge left of column index c, and [c, r, 1] is the
			// horizontal edge above row index r. The extra slot in each dimension holds the right
			// and bottom edges of the last column and row, so 3 columns and 2 rows give a 4 by 3
			// by 2 array. Slots of cells with no ZXG stay null.
			BorderEdge[,,] edges = new BorderEdge[columns.Count + 1, rows.Count + 1, 2];
			for (int i = 0; i < rows.Count; i++)
			{
				// A row absent from CellInfo leaves rowCells null, so every cell in it is skipped
				// below.
				cellInfo.TryGetValue(rows[i], out var rowCells);
				ZXG[] nextRowCells;
				// The row below is fetched so bottom edges can be weighed against the next row's
				// top borders; the last row has none.
				if (i < rows.Count - 1)
				{
					cellInfo.TryGetValue(rows[i + 1], out nextRowCells);
				}
				else
				{
					nextRowCells = null;
				}
				for (int j = 0; j < columns.Count; j++)
				{
					ZXG info = null;
					if (rowCells != null)
					{
						info = rowCells[j];
					}
					if (info == null)
					{
						continue;
					}
					PHH style = info.Style;
					// Only the first column resolves its left edge here. Every later column's left
					// edge is the previous cell's right edge, stored at j + 1, so each shared side
					// is settled once.
					if (j == 0)
					{
						BorderEdge leftEdge = new BorderEdge(columns[j], rows[i]);
						// Within a merged range only the cell in its left column gets a left
						// border; the other cells keep a size-0 edge that is never drawn.
						if (!info.IsMerged || info.Cell.Column == info.MergedRange.Left)
						{
							int previousColumn = worksheet.Columns.MG(info.Cell.Column);
							int row = info.Cell.Row;
							Cell neighbor = null;
							object rawData = null;
							PHH neighborStyle = null;
							// The neighbor left of the block is looked at only when the value MG
							// returns lies before this cell's column.
							if (previousColumn < info.Cell.Column)
							{
								// A neighbor inside a merged range takes its style from the
								// range's top-left cell.
								CellRange mergedRange = FindMergedRange(mergedCells, previousColumn, row);
								if (mergedRange != null)
								{
									neighbor = worksheet.Cells[mergedRange.Left, mergedRange.Top];
									rawData = neighbor.RawData;
									neighborStyle = neighbor.HG();
								}
								else
								{
									ZJH rangeStyle = FindRangeStyle(styleRanges, previousColumn, row);
									IRowStyle rowStyle = worksheet.Rows[row].P();
									IColumnStyle columnStyle = worksheet.Columns[previousColumn].P();
									// Builds a style for the neighbor from its range, row and
									// column styles, in that order, only when at least one of them
									// exists. Otherwise neighborStyle stays null and this cell's
									// own left border is used.
									if (rangeStyle != null || rowStyle != null || columnStyle != null)
									{
										neighbor = worksheet.Cells[previousColumn, row];
										rawData = neighbor.RawData;
										neighborStyle = new PHH(worksheet, neighbor, rawData, new IStyle[] { rangeStyle, rowStyle, columnStyle });
									}
								}
							}
							// Both sizes pass through HIH.BH before comparing; a missing neighbor
							// counts as 0.
							int neighborSize = ((neighborStyle != null) ? HIH.BH(neighborStyle.BorderRightSize) : 0);
							int ownSize = HIH.BH(style.BorderLeftSize);
							// The neighbor's right border wins when this cell's left border is not
							// set, or when the neighbor's is set and at least as thick, so ties go
							// to the left cell. Example: own left size 1 set and neighbor right
							// size 2 set gives the neighbor's border at size 2. With both unset,
							// the neighbor's values are copied but the edge stays default.
							if (neighborStyle != null && (!style.IsBorderLeftSet || (neighborSize >= ownSize && neighborStyle.IsBorderRightSet)))
							{
								leftEdge.Brush = neighborStyle.BorderRightBrush;
								leftEdge.Size = neighborSize;
								leftEdge.Style = neighborStyle.BorderRightStyle;
								if (neighborStyle.IsBorderRightSet)
								{
									leftEdge.IsDefault = false;
								}
							}
							else
							{
								leftEdge.Brush = style.BorderLeftBrush;
								leftEdge.Size = ownSize;
								leftEdge.Style = style.BorderLeftStyle;
								if (style.IsBorderLeftSet)
								{
									leftEdge.IsDefault = false;
								}
							}
						}
						edges[j, i, 0] = leftEdge;
					}
					// Mirrors the left edge: only the first row resolves its top edge, against the
					// cell above the block, and ties again go to the upper cell.
					if (i == 0)
					{
						BorderEdge topEdge = new BorderEdge(columns[j], rows[i]);
						if (!info.IsMerged || info.Cell.Row == info.MergedRange.Top)
						{
							int column = info.Cell.Column;
							int previousRow = worksheet.Rows.MG(info.Cell.Row);
							Cell neighbor = null;
							object rawData = null;
							PHH neighborStyle = null;
							if (previousRow < info.Cell.Row)
							{
								CellRange mergedRange = FindMergedRange(mergedCells, column, previousRow);
								if (mergedRange != null)
								{
									neighbor = worksheet.Cells[mergedRange.Left, mergedRange.Top];
									rawData = neighbor.RawData;
									neighborStyle = neighbor.HG();
								}
								else
								{
									ZJH rangeStyle = FindRangeStyle(styleRanges, column, previousRow);
									IRowStyle rowStyle = worksheet.Rows[previousRow].P();
									IColumnStyle columnStyle = worksheet.Columns[column].P();
									if (rangeStyle != null || rowStyle != null || columnStyle != null)
									{
										neighbor = worksheet.Cells[column, previousRow];
										rawData = neighbor.RawData;
										neighborStyle = new PHH(worksheet, neighbor, rawData, new IStyle[] { rangeStyle, rowStyle, columnStyle });
									}
								}
							}
							int neighborSize = ((neighborStyle != null) ? HIH.BH(neighborStyle.BorderBottomSize) : 0);
							int ownSize = HIH.BH(style.BorderTopSize);
							if (neighborStyle != null && (!style.IsBorderTopSet || (neighborSize >= ownSize && neighborStyle.IsBorderBottomSet)))
							{
								topEdge.Brush = neighborStyle.BorderBottomBrush;
								topEdge.Size = neighborSize;
								topEdge.Style = neighborStyle.BorderBottomStyle;
								if (neighborStyle.IsBorderBottomSet)
								{
									topEdge.IsDefault = false;
								}
							}
							else
							{
								topEdge.Brush = style.BorderTopBrush;
								topEdge.Size = ownSize;
								topEdge.Style = style.BorderTopStyle;
								if (style.IsBorderTopSet)
								{
									topEdge.IsDefault = false;
								}
							}
						}
						edges[j, i, 1] = topEdge;
					}
					BorderEdge rightEdge = new BorderEdge(columns[j], rows[i]);
					// Resolved only when the cell is unmerged or IG for its column returns a
					// column past the merged range's right side. Otherwise the edge keeps size 0
					// and nothing is drawn inside the range.
					if (!info.IsMerged || worksheet.Columns.IG(info.Cell.Column, false) > info.MergedRange.Right)
					{
						int rightSize = HIH.BH(style.BorderRightSize);
						// The last column has no neighbor in the layout, so its own right border
						// is taken as is.
						if (j == columns.Count - 1)
						{
							rightEdge.Brush = style.BorderRightBrush;
							rightEdge.Size = rightSize;
							rightEdge.Style = style.BorderRightStyle;
							if (style.IsBorderRightSet)
							{
								rightEdge.IsDefault = false;
							}
						}
						else
						{
							// rowCells is non-null here because info came from it; a missing next
							// cell falls back to this cell's border.
							ZXG nextInfo = ((j < rowCells.Length - 1) ? rowCells[j + 1] : null);
							if (nextInfo != null)
							{
								PHH nextStyle = nextInfo.Style;
								int nextSize = HIH.BH(nextStyle.BorderLeftSize);
								// This cell's right border wins when the next cell's left border
								// is unset, or when its own is set and at least as thick; ties go
								// to the left cell, matching the first-column rule. Example: own
								// right 2 set and next left 2 set keeps this cell's border.
								if (!nextStyle.IsBorderLeftSet || (rightSize >= nextSize && style.IsBorderRightSet))
								{
									rightEdge.Brush = style.BorderRightBrush;
									rightEdge.Size = rightSize;
									rightEdge.Style = style.BorderRightStyle;
									if (style.IsBorderRightSet)
									{
										rightEdge.IsDefault = false;
									}
								}
								else
								{
									rightEdge.Brush = nextStyle.BorderLeftBrush;
									rightEdge.Size = nextSize;
									rightEdge.Style = nextStyle.BorderLeftStyle;
									// Reaching this branch means the next cell's left border is
									// set, so the edge is non-default.
									rightEdge.IsDefault = false;
								}
							}
							else
							{
								rightEdge.Brush = style.BorderRightBrush;
								rightEdge.Size = rightSize;
								rightEdge.Style = style.BorderRightStyle;
								if (style.IsBorderRightSet)
								{
									rightEdge.IsDefault = false;
								}
							}
						}
					}
					edges[j + 1, i, 0] = rightEdge;
					BorderEdge bottomEdge = new BorderEdge(columns[j], rows[i]);
					// Bottom edges follow the right-edge rules with rows in place of columns. The
					// last row uses its own border, other rows compare with the cell below, and
					// ties go to the upper cell.
					if (!info.IsMerged || worksheet.Rows.IG(info.Cell.Row, false) > info.MergedRange.Bottom)
					{
						int bottomSize = HIH.BH(style.BorderBottomSize);
						if (i == rows.Count - 1)
						{
							bottomEdge.Brush = style.BorderBottomBrush;
							bottomEdge.Size = bottomSize;
							bottomEdge.Style = style.BorderBottomStyle;
							if (style.IsBorderBottomSet)
							{
								bottomEdge.IsDefault = false;
							}
						}
						else
						{
							ZXG belowInfo = null;
							if (nextRowCells != null)
							{
								belowInfo = nextRowCells[j];
							}
							if (belowInfo != null)
							{
								PHH belowStyle = belowInfo.Style;
								int belowSize = HIH.BH(belowStyle.BorderTopSize);
								if (!belowStyle.IsBorderTopSet || (bottomSize >= belowSize && style.IsBorderBottomSet))
								{
									bottomEdge.Brush = style.BorderBottomBrush;
									bottomEdge.Size = bottomSize;
									bottomEdge.Style = style.BorderBottomStyle;
									if (style.IsBorderBottomSet)
									{
										bottomEdge.IsDefault = false;
									}
								}
								else
								{
									bottomEdge.Brush = belowStyle.BorderTopBrush;
									bottomEdge.Size = belowSize;
									bottomEdge.Style = belowStyle.BorderTopStyle;
									bottomEdge.IsDefault = false;
								}
							}
							else
							{
								bottomEdge.Brush = style.BorderBottomBrush;
								bottomEdge.Size = bottomSize;
								bottomEdge.Style = style.BorderBottomStyle;
								if (style.IsBorderBottomSet)
								{
									bottomEdge.IsDefault = false;
								}
							}
						}
					}
					edges[j, i + 1, 1] = bottomEdge;
				}
			}
			// Gridlines are gathered into one geometry and stroked once with the shared gray pen.
			if (panel.ShowGridLines)
			{
				StreamGeometry gridGeometry = new StreamGeometry();
				using (StreamGeometryContext gridContext = gridGeometry.Open())
				{
					// All segments join one geometry, so the dictionary's visiting order does not
					// change the result.
					foreach (ZXG[] rowInfos in cellInfo.Values)
					{
						foreach (ZXG info in rowInfos)
						{
							Rect rect = info.Rect;
							PHH style = info.Style;
							int? index = info.X;
							// Cells without both layout indexes have no slot in the edge grid and
							// are skipped.
							if (!index.HasValue)
							{
								continue;
							}
							index = info.Y;
							if (!index.HasValue)
							{
								continue;
							}
							// Filled cells get no gridlines unless the panel asks for them.
							if (!panel.DrawFilledCellBorders && style.IsBackgroundSet)
							{
								continue;
							}
							if (rect.IsEmpty)
							{
								continue;
							}
							index = info.X;
							int x = index.Value;
							index = info.Y;
							int y = index.Value;
							// Top and left lines are drawn only for the first row and column.
							// Every other top or left side is the bottom or right side of the cell
							// before it, so each gridline is added once.
							if (y == 0)
							{
								BorderEdge top = edges[x, y, 1];
								if (top.Size > 0 && top.IsDefault)
								{
									// Half-unit shift toward the top left. A 1-unit pen centred on
									// a whole coordinate spreads over two device pixels, while on
									// the half it covers one when units map one to one to pixels.
									gridContext.BeginFigure(new Point(rect.Left - 0.5, rect.Top - 0.5), isFilled: false, isClosed: false);
									gridContext.LineTo(new Point(rect.Right - 0.5, rect.Top - 0.5), isStroked: true, isSmoothJoin: false);
								}
							}
							// The bottom edge sits at y + 1, which exists for the last row because
							// of the extra array slot.
							BorderEdge bottom = edges[x, y + 1, 1];
							if (bottom.Size > 0 && bottom.IsDefault)
							{
								gridContext.BeginFigure(new Point(rect.Left - 0.5, rect.Bottom - 0.5), isFilled: false, isClosed: false);
								gridContext.LineTo(new Point(rect.Right - 0.5, rect.Bottom - 0.5), isStroked: true, isSmoothJoin: false);
							}
							if (x == 0)
							{
								BorderEdge left = edges[x, y, 0];
								if (left.Size > 0 && left.IsDefault)
								{
									gridContext.BeginFigure(new Point(rect.Left - 0.5, rect.Top - 0.5), isFilled: false, isClosed: false);
									gridContext.LineTo(new Point(rect.Left - 0.5, rect.Bottom - 0.5), isStroked: true, isSmoothJoin: false);
								}
							}
							BorderEdge right = edges[x + 1, y, 0];
							if (right.Size > 0 && right.IsDefault)
							{
								gridContext.BeginFigure(new Point(rect.Right - 0.5, rect.Top - 0.5), isFilled: false, isClosed: false);
								gridContext.LineTo(new Point(rect.Right - 0.5, rect.Bottom - 0.5), isStroked: true, isSmoothJoin: false);
							}
						}
					}
				}
				gridGeometry.Freeze();
				drawingContext.DrawGeometry(null, gridPen, gridGeometry);
			}
			// Explicit borders are kept in two lists, so all horizontals are drawn before all
			// verticals, each list in order of thickness.
			List<BorderLine> horizontalLines = new List<BorderLine>();
			List<BorderLine> verticalLines = new List<BorderLine>();
			foreach (ZXG[] rowInfos in cellInfo.Values)
			{
				foreach (ZXG info in rowInfos)
				{
					Rect rect = info.Rect;
					int? index = info.X;
					if (!index.HasValue)
					{
						continue;
					}
					index = info.Y;
					if (index.HasValue)
					{
						index = info.X;
						int x = index.Value;
						index = info.Y;
						int y = index.Value;
						if (y == 0)
						{
							BorderEdge top = edges[x, y, 1];
							// Only set, visible edges of positive size are drawn here, the
							// complement of the gridline test.
							if (top.Size > 0 && !top.IsDefault && !top.IsTransparentColor)
							{
								// The line is stretched past the cell's corners by half the width
								// of the vertical edges meeting there, capped at 100, so it covers
								// the corner. Example: a left edge of size 3 moves the start 1.5
								// units left.
								double startExtension = Math.Min(100, edges[x, y, 0].Size) / 2.0;
								if (y > 0)
								{
									startExtension = Math.Max(startExtension, Math.Min(100, edges[x, y - 1, 0].Size) / 2.0);
								}
								double endExtension = 0.0;
								if (edges[x + 1, y, 0] != null)
								{
									endExtension = Math.Min(100, edges[x + 1, y, 0].Size) / 2.0;
								}
								if (y > 0 && edges[x + 1, y - 1, 0] != null)
								{
									endExtension = Math.Min(100, edges[x + 1, y - 1, 0].Size) / 2.0;
								}
								BorderLine topLine = new BorderLine
								{
									X1 = rect.Left - startExtension,
									Y1 = rect.Top,
									X2 = rect.Right + endExtension,
									Y2 = rect.Top,
									Brush = top.Brush,
									Size = Math.Min(100, top.Size),
									Style = top.Style
								};
								horizontalLines.Add(topLine);
							}
						}
						BorderEdge bottom = edges[x, y + 1, 1];
						if (bottom.Size > 0 && !bottom.IsDefault && !bottom.IsTransparentColor)
						{
							// For the bottom side, the start uses the thicker of the left edges in
							// this row and the next (slot y + 1). For example, sizes 2 and 4 give
							// max(1, 2) = 2. The end does the same with the right edges.
							double startExtension = Math.Min(100, edges[x, y, 0].Size) / 2.0;
							if (edges[x, y + 1, 0] != null)
							{
								startExtension = Math.Max(startExtension, Math.Min(100, edges[x, y + 1, 0].Size) / 2.0);
							}
							double endExtension = 0.0;
							if (edges[x + 1, y, 0] != null)
							{
								endExtension = Math.Min(100, edges[x + 1, y, 0].Size) / 2.0;
							}
							if (edges[x + 1, y + 1, 0] != null)
							{
								endExtension = Math.Max(endExtension, Math.Min(100, edges[x + 1, y + 1, 0].Size) / 2.0);
							}
							BorderLine bottomLine = new BorderLine
							{
								X1 = rect.Left - startExtension,
								Y1 = rect.Bottom,
								X2 = rect.Right + endExtension,
								Y2 = rect.Bottom,
								Brush = bottom.Brush,
								Size = Math.Min(100, bottom.Size),
								Style = bottom.Style
							};
							horizontalLines.Add(bottomLine);
						}
						if (x == 0)
						{
							BorderEdge left = edges[x, y, 0];
							if (left.Size > 0 && !left.IsDefault && !left.IsTransparentColor)
							{
								// Vertical lines are stretched by half the width of the horizontal
								// edges at their ends, capped at 100, mirroring the horizontal
								// case.
								double startExtension = Math.Min(100, edges[x, y, 1].Size) / 2.0;
								if (x > 0)
								{
									startExtension = Math.Max(startExtension, Math.Min(100, edges[x - 1, y, 1].Size) / 2.0);
								}
								double endExtension = 0.0;
								if (edges[x, y + 1, 1] != null)
								{
									endExtension = Math.Min(100, edges[x, y + 1, 1].Size) / 2.0;
								}
								if (x > 0 && edges[x - 1, y + 1, 1] != null)
								{
									endExtension = Math.Min(100, edges[x - 1, y + 1, 1].Size) / 2.0;
								}
								BorderLine leftLine = new BorderLine
								{
									X1 = rect.Left,
									Y1 = rect.Top - startExtension,
									X2 = rect.Left,
									Y2 = rect.Bottom + endExtension,
									Brush = left.Brush,
									Size = Math.Min(100, left.Size),
									Style = left.Style
								};
								verticalLines.Add(leftLine);
							}
						}
						BorderEdge right = edges[x + 1, y, 0];
						if (right.Size > 0 && !right.IsDefault && !right.IsTransparentColor)
						{
							// The right side's top end takes the thicker of the top edges of this
							// cell and the next column, and its bottom end the thicker of the two
							// bottom edges, each halved.
							double startExtension = Math.Min(100, edges[x, y, 1].Size) / 2.0;
							if (edges[x + 1, y, 1] != null)
							{
								startExtension = Math.Max(startExtension, Math.Min(100, edges[x + 1, y, 1].Size) / 2.0);
							}
							double endExtension = 0.0;
							if (edges[x, y + 1, 1] != null)
							{
								endExtension = Math.Min(100, edges[x, y + 1, 1].Size) / 2.0;
							}
							if (edges[x + 1, y + 1, 1] != null)
							{
								endExtension = Math.Max(endExtension, Math.Min(100, edges[x + 1, y + 1, 1].Size) / 2.0);
							}
							BorderLine rightLine = new BorderLine
							{
								X1 = rect.Right,
								Y1 = rect.Top - startExtension,
								X2 = rect.Right,
								Y2 = rect.Bottom + endExtension,
								Brush = right.Brush,
								Size = Math.Min(100, right.Size),
								Style = right.Style
							};
							verticalLines.Add(rightLine);
						}
					}
				}
			}
			// Sorting by Size draws thicker borders last so they sit over thinner ones; List.Sort
			// is not stable, so lines of equal size keep no set order.
			horizontalLines.Sort();
			verticalLines.Sort();
			foreach (BorderLine line in horizontalLines)
			{
				// Each line gets its own geometry and pen, since brush, width and dash style can
				// differ per line.
				StreamGeometry lineGeometry = new StreamGeometry();
				using (StreamGeometryContext lineContext = lineGeometry.Open())
				{
					// Same half-unit shift as the gridlines, applied after the end extensions.
					lineContext.BeginFigure(new Point(line.X1 - 0.5, line.Y1 - 0.5), isFilled: false, isClosed: false);
					lineContext.LineTo(new Point(line.X2 - 0.5, line.Y2 - 0.5), isStroked: true, isSmoothJoin: false);
				}
				lineGeometry.Freeze();
				Pen linePen = new Pen(line.Brush, line.Size);
				// With no dash style the pen keeps its default solid stroke.
				if (line.Style != null)
				{
					linePen.DashStyle = line.Style;
				}
				linePen.Freeze();
				drawingContext.DrawGeometry(null, linePen, lineGeometry);
			}
			foreach (BorderLine line in verticalLines)
			{
				StreamGeometry lineGeometry = new StreamGeometry();
				using (StreamGeometryContext lineContext = lineGeometry.Open())
				{
					lineContext.BeginFigure(new Point(line.X1 - 0.5, line.Y1 - 0.5), isFilled: false, isClosed: false);
					lineContext.LineTo(new Point(line.X2 - 0.5, line.Y2 - 0.5), isStroked: true, isSmoothJoin: false);
				}
				lineGeometry.Freeze();
				Pen linePen = new Pen(line.Brush, line.Size);
				if (line.Style != null)
				{
					linePen.DashStyle = line.Style;
				}
				linePen.Freeze();
				drawingContext.DrawGeometry(null, linePen, lineGeometry);
			}
			// Ends drawing into the context from PG, as on the early return for an empty layout.
			drawingContext.Close();
		}

		/// <summary>
		/// Linear scan for a merged range containing the cell, with inclusive bounds; returns null
		/// when none does. With overlapping ranges, the one returned depends on the set's
		/// enumeration order.
		/// </summary>
		private CellRange FindMergedRange(HashSet<CellRange> ranges, int column, int row)
		{
			using (HashSet<CellRange>.Enumerator enumerator = ranges.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					CellRange current = enumerator.Current;
					if (current.Left <= column && column <= current.Right)
					{
						if (current.Top <= row && row <= current.Bottom)
						{
							return current;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the Data of the first entry for which U accepts the cell, cast to ZJH, or null
		/// when none does. The cast throws if Data is another type, and entries are tried in the
		/// enumerable's order.
		/// </summary>
		private ZJH FindRangeStyle(IEnumerable<YHH> styleRanges, int column, int row)
		{
			using (IEnumerator<YHH> enumerator = styleRanges.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					YHH current = enumerator.Current;
					if (current.U(column, row))
					{
						return (ZJH)current.Data;
					}
				}
			}
			return null;
		}
	}
	/// <summary>
	/// Treats strings as equal when they differ only in case under one culture's comparison rules,
	/// for use as a dictionary or set comparer.
	/// </summary>
	internal class CultureNoCaseComparer : IEqualityComparer<string>
	{
		private CultureInfo culture;

		/// <summary>
		/// Defaults to the invariant culture, so results do not depend on the current thread's
		/// culture.
		/// </summary>
		public CultureNoCaseComparer()
			: this(CultureInfo.InvariantCulture)
		{
		}

		public CultureNoCaseComparer(CultureInfo culture)
		{
			this.culture = culture;
		}

		public bool Equals(string x, string y)
		{
			// Two nulls compare equal, and a null never equals a non-null string.
			return culture.CompareInfo.Compare(x, y, CompareOptions.IgnoreCase) == 0;
		}

		public int GetHashCode(string obj)
		{
			// Hashes through the culture's compare info with the same options as Equals, so strings
			// that Equals treats as equal hash alike; a null string throws here.
			return culture.CompareInfo.GetHashCode(obj, CompareOptions.IgnoreCase);
		}
	}
}
