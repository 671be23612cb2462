/*
 * Paints the grid control's overlay layers in a fixed order. It draws the header bands, the column
 * and row headers with hidden-neighbour markers, and the outline group bands. Inside a clip that
 * covers only the cell area, it then draws formula-reference highlights, selection shading and
 * border, the spill range, the active-cell frame with its autofill handle, AutoFilter bounds, the
 * drawing layer and the adjustment handles of selected objects in each frozen pane. Freeze lines,
 * the current interaction's extra graphics and, when unlicensed, a red text are drawn last,
 * outside that clip. The header walks record the pixel widths and heights of the painted columns
 * and rows for OutlinePainter, and the outlines it finds are kept in visibleOutlines. IsInputKey
 * marks the grid's navigation keys as input keys.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;

using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet
{
	internal partial class GridView : Control
	{
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			// smallFont is created on the first paint at 80% of the control font's size, so a 10pt
			// font gives 8pt; OutlinePainter uses it for the group bands.
			if (smallFont == null)
			{
				smallFont = new System.Drawing.Font(Font.Name, Font.Size * 0.8F, Font.Style);
			}

            Graphics g = pe.Graphics;
			int fixedColWidth = EffectiveRowHeaderWidth;
            int fixedRowHeight = EffectiveColumnHeaderHeight;
			int groupRowWidth = GroupRowHeaderWidth;
            int groupColHeight = GroupColumnHeaderHeight;
			// Frozen panes sit right after the headers. Their counts and pixel extents are read
			// once here and offset every later layer that must avoid or cover them.
			int frozenColCount = GetFrozenColumnCount();
			int frozenRowCount = GetFrozenRowCount();
            int frozenColWidth = GetFrozenColumnWidth();
            int frozenRowHeight = GetFrozenRowHeight();
			Rectangle clientBnd = ClientRectangle;

			// Whatever the repaint queue paints goes first, so every later layer in this method
			// draws on top of it.
			if (repaintQueue.IsReady)
				repaintQueue.Paint(g);

			// The header strips are filled before the worksheet check, so a control with no
			// worksheet still shows blank header bands.
			if (showHeaders)
			{
				using (var backBrush = new SolidBrush(BackColor))
				{
					g.FillRectangle(backBrush, 0, 0, clientBnd.Width, fixedRowHeight);
					g.FillRectangle(backBrush, 0, 0, fixedColWidth, clientBnd.Height);
				}
			}

			// Without worksheet, only the header background is painted and the rest is skipped.
			if (worksheet == null)
				return;

            using var textBrush = new SolidBrush(Color.DarkGray);
            using var gridPen = new Pen(SystemColors.ControlDark, 0);
            using var fixedColPen = new Pen(SystemColors.ControlDark, 2);
            using var fixedColBrush = new SolidBrush(SystemColors.ControlDark);
            using var fBrush = new SolidBrush(SystemColors.Control);
            using var titleBorderPen = new Pen(Color.FromArgb(255, 45, 135, 255), 0);
            // Both gradients use the same colours. The angle of 90 serves the column headers and 0
            // the row headers, and CreateGdiBrush makes a brush sized to each header rectangle,
            // disposed right after use.
            var titleBrush = new IxvoTran.Drawing.LinearGradientBrush(
               Color.FromArgb(190, 222, 255),
               Color.FromArgb(152, 202, 255), 90);
            var titleBrushY = new IxvoTran.Drawing.LinearGradientBrush(
               Color.FromArgb(190, 222, 255),
               Color.FromArgb(152, 202, 255), 0);

            TextFormatFlags cellFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;

			// x and y are the far column and row indices of the scrollable view. They bound the
			// merged-cell lookup further down.
			int x = FirstColumn + VisibleColumns;
			int y = FirstRow + VisibleRows;

			if (showHeaders)
			{
				// With frozen columns the header walk starts at column 0, so the frozen columns
				// are painted first. Otherwise it starts at the first scrolled column.
				// lastVisibleCol ends as the last index the loop examined, hidden or not.
				int firstVisibleCol = 0;
				int lastVisibleCol = 0;
				if (frozenColCount == 0)
					firstVisibleCol = FirstColumn;

				int firstVisibleRow = 0;
				int lastVisibleRow = 0;
				if (frozenRowCount == 0)
					firstVisibleRow = FirstRow;

				Rectangle r;
				// The corner cell lies between the group bands and the header strips, where the
				// row and column headers meet.
				Rectangle corner = new Rectangle(groupRowWidth, groupColHeight, fixedColWidth - groupRowWidth, fixedRowHeight - groupColHeight);
				g.FillRectangle(fBrush, corner);
				g.DrawRectangle(gridPen, corner);

				// Draw column headers
				bool hasPrevious = false;
				int curX = fixedColWidth;
				Dictionary<int, int> colWidths = new Dictionary<int, int>();
				// The loop advances i itself through GetNext. It ends when the next header would
				// start past the right edge or the index reaches the column count.
				for (int i = firstVisibleCol; i < Worksheet.Columns.Count;)
				{
					if (curX >= clientBnd.Width)
						break;

					lastVisibleCol = i;
					if (Worksheet.Columns.IsHidden(i))
					{
						int old = i;
						i = Worksheet.Columns.GetNext(i, false);
						// When the walk leaves the last frozen column, it jumps to FirstColumn,
						// skipping the columns scrolled under the frozen pane. With 2 frozen
						// columns and FirstColumn 10, stepping past column 1 gives 2, which
						// becomes 10.
						if (frozenColCount > 0 && i >= Worksheet.FrozenColumnCount && old < Worksheet.FrozenColumnCount)
							i = FirstColumn;
					}
					else
					{
						int width = worksheetMeasurer.GetColumnWidth(i);
						r = new Rectangle(curX, groupColHeight, width, fixedRowHeight - groupColHeight);

						Column column = Worksheet.Columns[i];
						// Selected columns get a gradient fill and a full blue border. Other
						// headers get a plain fill and grid lines.
						if (Selection.InColumn(i))
						{
							using (var brush = titleBrush.CreateGdiBrush(r))
							{
								g.FillRectangle(brush, Utilities.InflateLeft(r, -1));

								TextRenderer.DrawText(g, column.Title, Font, r, Color.Black, cellFlags);

								g.DrawRectangle(titleBorderPen, r);
							}
						}
						else
						{
							g.FillRectangle(fBrush, Utilities.InflateLeft(r, -1));

                            TextRenderer.DrawText(g, column.Title, Font, r, Color.Black, cellFlags);

                            g.DrawLine(gridPen, r.Left + 1, r.Top, r.Right, r.Top);
							g.DrawLine(gridPen, r.Right, r.Top, r.Right, r.Bottom);
							g.DrawLine(gridPen, r.Right, r.Bottom, r.Left + 1, r.Bottom);
							// The left edge is drawn only for the first painted header, because
							// each later header's left edge would lie on the previous header's
							// right edge.
							if (!hasPrevious)
								g.DrawLine(gridPen, r.Left, r.Bottom, r.Left, r.Top);
						}
						// The event is raised after the built-in drawing, so its handlers paint
						// over the header.
						OnDrawColumn(new DrawColumnEventArgs(column, g, r));

						if (showHiddenHeaderIndicators)
						{
                            // Small triangles in the bottom-left or bottom-right corner mark that
                            // the neighbouring column is hidden.
                            if (Worksheet.Columns.IsHidden(i - 1))
							{
								var lt = new Point[] 
								{
									new Point(r.Left + 2, r.Bottom-6),
									new Point(r.Left + 2, r.Bottom-2),
									new Point(r.Left + 6, r.Bottom-2)
								};
                                g.FillPolygon(textBrush, lt);
                                g.DrawPolygon(gridPen, lt);
							}

							if (Worksheet.Columns.IsHidden(i + 1))
							{
								var rt = new Point[]
								{
									new Point(r.Right - 2, r.Bottom-6),
									new Point(r.Right - 2, r.Bottom-2),
									new Point(r.Right - 6, r.Bottom-2)
								};
                                g.FillPolygon(textBrush, rt);
                                g.DrawPolygon(gridPen, rt);
							}
						}

						curX += width;
						// Only painted (non-hidden) columns are recorded, keyed by column index,
						// for OutlinePainter.
						colWidths.Add(i, width);

						int old = i;
						i = Worksheet.Columns.GetNext(i, false);
						if (frozenColCount > 0 && i >= Worksheet.FrozenColumnCount && old < Worksheet.FrozenColumnCount)
							i = FirstColumn;

						hasPrevious = true;
					}
				}

                hasPrevious = false;

				int curY = fixedRowHeight;
				Dictionary<int, int> rowHeights = new Dictionary<int, int>();
				// The row headers repeat the column logic along the vertical axis. They use the
				// same frozen-pane jump, here from the last frozen row to FirstRow.
				for (int i = firstVisibleRow; i < Worksheet.Rows.Count;)
				{
					if (curY >= clientBnd.Height)
						break;

					lastVisibleRow = i;

					Row row = Worksheet.Rows[i];
					if (Worksheet.Rows.IsHidden(i))
					{
						int old = i;
						i = Worksheet.Rows.GetNext(i, false);
						if (frozenRowCount > 0 && i >= Worksheet.FrozenRowCount && old < Worksheet.FrozenRowCount)
							i = FirstRow;
					}
					else
					{
						int height = worksheetMeasurer.GetRowHeight(i);
						r = new Rectangle(groupRowWidth, curY, fixedColWidth - groupRowWidth, height);

						if (Selection.InRow(i))
						{
							using (var brush = titleBrushY.CreateGdiBrush(r))
							{
								g.FillRectangle(brush, Utilities.InflateTop(r, -1));
								
								TextRenderer.DrawText(g, row.Title, Font, r, Color.Black, cellFlags);
								
								g.DrawRectangle(titleBorderPen, r);
							}
						}
						else
						{
							g.FillRectangle(fBrush, Utilities.InflateTop(r, -1));
							TextRenderer.DrawText(g, row.Title, Font, r, Color.Black, cellFlags);
							
							// The top edge is drawn only for the first row header, because the
							// bottom line of the header above already covers it.
							g.DrawLine(gridPen, r.Right, r.Top+1, r.Right, r.Bottom);
							g.DrawLine(gridPen, r.Right, r.Bottom, r.Left, r.Bottom);
							g.DrawLine(gridPen, r.Left, r.Bottom, r.Left, r.Top + 1);
							if (!hasPrevious)
								g.DrawLine(gridPen, r.Left, r.Top, r.Right, r.Top);
						}

						OnDrawRow(new DrawRowEventArgs(row, g, r));

						if (showHiddenHeaderIndicators)
						{
                            // Both row markers sit on the right edge of the header: one at the top
                            // corner when the row above is hidden, one at the bottom corner when
                            // the row below is hidden.
                            if (Worksheet.Rows.IsHidden(i - 1))
							{
								var t = new Point[] 
								{
									new Point(r.Right - 2, r.Top+6),
									new Point(r.Right - 2, r.Top+2),
									new Point(r.Right - 6, r.Top+2)
								};
                                g.FillPolygon(textBrush, t);
                                g.DrawPolygon(gridPen, t);
							}

							if (Worksheet.Rows.IsHidden(i + 1))
							{
								var b = new Point[]
								{
									new Point(r.Right - 2, r.Bottom-6),
									new Point(r.Right - 2, r.Bottom-2),
									new Point(r.Right - 6, r.Bottom-2)
								};
                                g.FillPolygon(textBrush, b);
                                g.DrawPolygon(gridPen, b);
							}
						}

						curY += height;
						rowHeights.Add(i, height);

						int old = i;
						i = Worksheet.Rows.GetNext(i, false);
						if (frozenRowCount > 0 && i >= Worksheet.FrozenRowCount && old < Worksheet.FrozenRowCount)
							i = FirstRow;

						hasPrevious = true;
					}
				}

				// The column group band spans from the row group band to the right edge of the
				// last painted header, capped at the client edge. Vertical lines close it at the
				// group band, the header boundary and its right end.
				r = Rectangle.FromLTRB(groupRowWidth, 0, Math.Min(curX, clientBnd.Right), groupColHeight);
                g.FillRectangle(fBrush, r);
                if (groupRowWidth > 0)
                    g.DrawLine(gridPen, groupRowWidth, 0, groupRowWidth, groupColHeight - 1);

                g.DrawLine(gridPen, fixedColWidth, 0, fixedColWidth, groupColHeight - 1);
                g.DrawLine(gridPen, r.Right, 0, r.Right, groupColHeight - 1);

                // OutlinePainter gets the recorded widths so the group brackets line up with the
                // painted headers, including frozen ones.
                var outlinePainter = new OutlinePainter(this, g, gridPen, fixedColPen, fixedColBrush, smallFont);
				outlinePainter.PaintColumnOutlines(firstVisibleCol, lastVisibleCol, colWidths);

				// The row group band runs down the left side to the last painted row, capped at
				// the client bottom, with horizontal separators.
				r = Rectangle.FromLTRB(0, groupColHeight, groupRowWidth, Math.Min(curY, clientBnd.Bottom));
                g.FillRectangle(fBrush, r);
                if (groupColHeight > 0)
                    g.DrawLine(gridPen, 0, groupColHeight, groupRowWidth - 1, groupColHeight);

                g.DrawLine(gridPen, 0, fixedRowHeight, groupRowWidth - 1, fixedRowHeight);
                g.DrawLine(gridPen, 0, r.Bottom, groupRowWidth - 1, r.Bottom);

                outlinePainter.PaintRowOutlines(firstVisibleRow, lastVisibleRow, rowHeights);

				// The outline hit areas found while painting are kept in visibleOutlines for later use.
				visibleOutlines = outlinePainter.Outlines;
				// The square where the two group bands meet is filled last, covering any separator
				// lines that crossed into it.
				r = new Rectangle(0, 0, groupRowWidth, groupColHeight);
                g.FillRectangle(fBrush, r);
			}

			// Collect merged cells
			HashSet<CellRange> merged = 
				Worksheet.GetMergedCells(FirstColumn, FirstRow, x, y);

			if (frozenRowCount > 0 && frozenColCount > 0)
			{
				var rect = Worksheet.GetMergedCells(0, 0, frozenColCount - 1, frozenRowCount - 1);
				var left = Worksheet.GetMergedCells(0, FirstRow, frozenColCount - 1, y);
				var up = Worksheet.GetMergedCells(FirstColumn, 0, x, frozenRowCount - 1);
				merged.UnionWith(rect);
				merged.UnionWith(left);
				merged.UnionWith(up);
			}
			else if (frozenRowCount > 0)
			{
				var up = Worksheet.GetMergedCells(FirstColumn, 0, x, frozenRowCount - 1);
				merged.UnionWith(up);
			}
			else if (frozenColCount > 0)
			{
				var left = Worksheet.GetMergedCells(0, FirstRow, frozenColCount - 1, y);
				merged.UnionWith(left);
			}

            // Clip cell range indicators
			var contState = g.BeginContainer();
			var clipRect = new Rectangle(
				fixedColWidth+1,
				fixedRowHeight+1,
				clientBnd.Width - fixedColWidth - 1, 
				clientBnd.Height - fixedRowHeight - 1);

			g.SetClip(clipRect, CombineMode.Intersect);

			// While a formula is edited, each reference with no sheet name or this sheet's name
			// gets a fill at alpha 20 and an outline. The colour is taken from CellRangeColors by
			// the reference's number modulo the palette length, so with 6 colours, number 7 uses
			// colour 1.
			if (isEditing && inputControl != null && inputControl is FormulaTextBox)
			{
				var refs = ((FormulaTextBox)inputControl).CellRefs;
				if (refs != null && refs.Count > 0)
				{
					foreach (var cr in refs.Keys)
					{
						if (string.IsNullOrEmpty(cr.SheetRef) ||
							Utilities.SameName(cr.SheetRef, Worksheet.Name))
						{
							int ntype = refs[cr];
							Rectangle cross;
							// For a whole-column reference, hidden end columns move inward to the
							// nearest visible one, and it is skipped when none is left. Row 0's
							// rectangles give only the x extent; the height runs from the header
							// bottom to the client bottom.
							if (cr.IsWholeColumn)
							{
								int left = cr.Left;
								int right = cr.Right;
								if (Worksheet.Columns.IsHidden(left))
									left = Worksheet.Columns.GetNext(left);
								if (Worksheet.Columns.IsHidden(right))
									right = Worksheet.Columns.GetPrevious(right);
								if (right < left)
									continue;

								var r1 = GetCellRect(left, 0);
								var r2 = GetCellRect(right, 0);

								cross = Rectangle.FromLTRB(r1.Left, fixedRowHeight, r2.Right, clientBnd.Bottom);
							}
							else if (cr.IsWholeRow)
							{
								int top = cr.Top;
								int bottom = cr.Bottom;
								if (Worksheet.Rows.IsHidden(top))
									top = Worksheet.Rows.GetNext(top);
								if (Worksheet.Rows.IsHidden(bottom))
									bottom = Worksheet.Rows.GetPrevious(bottom);
								if (bottom < top)
									continue;

								var r1 = GetCellRect(0, top);
								var r2 = GetCellRect(0, bottom);

								cross = Rectangle.FromLTRB(fixedColWidth, r1.Top, clientBnd.Right, r2.Bottom);
							}
							else
							{
								cross = GetCellRangeRect(cr.Left, cr.Top, cr.Right, cr.Bottom);
							}

							// Shrinking by one pixel keeps the highlight border inside the cell
							// grid lines. It is then cropped to the client area.
							cross.Inflate(-1, -1);
							if (cross.IntersectsWith(clientBnd))
							{
								cross.Intersect(ClientRectangle);
								using (var brush = new SolidBrush(Color.FromArgb(20, CellRangeColors[ntype % CellRangeColors.Length])))
								{
									g.FillRectangle(brush, cross);
								}
								using (var pen = new Pen(CellRangeColors[ntype % CellRangeColors.Length], 0))
								{
									g.DrawRectangle(pen, cross);
								}
							}
						}
					}
				}
			}

            // The selected ranges are combined with the current selection range. More than one
            // range sets allowResize, which also thins the active-cell pen, skips the single-zone
            // border and hides the autofill handle.
            var cellsOrRanges = Selection.Ranges;
            var allSelectedCells = Selection.CurrentSelectionRange != null
                ? cellsOrRanges.Union(new CellRef[] { Selection.CurrentSelectionRange })
                : cellsOrRanges;

            int rangeCount = allSelectedCells.Count();
            var currentOrFirstRange = allSelectedCells.FirstOrDefault();

            bool allowResize = rangeCount > 1;

            // Draw selection zones
            var zones = GetSelectionZones();
            if (showSelection)
            {
                Region selection = null;
                if (zones.Length > 0)
                {
                    // When the only range is a merged cell, its zones are not shaded, so a lone
                    // merged cell looks like a plain active cell.
                    bool singleMerged =
                        rangeCount == 1 &&
                        MergedCellAtCell(currentOrFirstRange);

                    if (rangeCount > 1 || !singleMerged)
                        foreach (var r2 in zones)
                        {
                            if (selection == null)
                            {
                                selection = new Region(r2);
                            }
                            else
                            {
                                selection.Union(r2);
                            }
                        }
                }

                var fill = new HashSet<Rectangle>();
                // A merged cell whose top-left cell is selected is shaded over its whole span. A
                // merged cell in the scrollable part is cropped so it cannot shade over the frozen
                // rows or columns.
                foreach (var mergedCell in merged)
                {
                    var targetCell = mergedCell;

                    if (Selection.Contains(targetCell.Left, targetCell.Top))
                    {
                        var singleMerged =
                            rangeCount == 1 &&
                            MergedCellAtCell(currentOrFirstRange);

                        if (!singleMerged)
                        {
                            var r2 = GetCellRangeRect(targetCell);

                            if (frozenRowCount > 0 && targetCell.Top >= Worksheet.FrozenRowCount)
                                r2.Intersect(Rectangle.FromLTRB(0, fixedRowHeight + frozenRowHeight, clientBnd.Right, clientBnd.Bottom));
                            if (frozenColCount > 0 && targetCell.Left >= Worksheet.FrozenColumnCount)
                                r2.Intersect(Rectangle.FromLTRB(fixedColWidth + frozenColWidth, 0, clientBnd.Right, clientBnd.Bottom));

                            fill.Add(r2);
                        }
                    }
                }

                foreach (var fillRect in fill)
                {
                    var rect = fillRect;
                    rect.Intersect(clientBnd);

                    if (selection == null)
                    {
                        selection = new Region(rect);
                    }
                    else
                    {
                        selection.Union(rect);
                    }
                }

                // Shading works by clipping to the combined region and filling the whole client
                // rectangle with a colour at alpha 48. Overlapping zones are therefore tinted only
                // once.
                if (selection != null)
                {
                    var stt = g.BeginContainer();
                    g.SetClip(selection, CombineMode.Intersect);

                    using (var brush = new SolidBrush(Color.FromArgb(48, Color.FromArgb(128, 160, 192))))
                    {
                        g.FillRectangle(brush, clientBnd);
                    }

                    g.EndContainer(stt);

                    selection.Dispose();
                }

                // Only a single zone from a single range gets the blue selection border.
                if (zones.Length == 1 && !allowResize)
                {
                    using (var pen = new Pen(Color.FromArgb(255, 50, 150, 255), 0))
                    {
                        g.DrawRectangle(pen, zones[0]);
                    }
                }
            }

            // Show array range
            if (activeCell != null)
            {
                // The spill range of the active cell gets a blue outline. It is dashed when the
                // cell's value is the same object as Error.Spill.
                var rr = Worksheet.Workbook.GetSpillRange(activeCell.CellRef);
                if (rr != null)
                {
                    Rectangle cross = GetCellRangeRect(rr.Left, rr.Top, rr.Right, rr.Bottom);
                    cross.Inflate(-1, -1);
                    if (cross.IntersectsWith(clientBnd))
                    {
                        cross.Intersect(ClientRectangle);
                        using (var pen = new Pen(Color.Blue, 1))
                        {
                            if ((object)Error.Spill == activeCell.Value)
                                pen.DashStyle = DashStyle.Dash;

                            g.DrawRectangle(pen, cross);
                        }
                    }
                }
            }

            // Draw current cell selection
            if (showActiveCell)
            {
                using (var pen = new Pen(Color.Black, allowResize ? 1 : 2))
                {
                    // For a merged cell the frame spans the whole merge. rbColumn and rbRow then
                    // hold its bottom-right cell, which decides whether the autofill handle is
                    // shown.
                    var cell = activeCell;
                    var pcell = cell;
                    CellRange br = Worksheet.GetMergedCell(cell);
                    if (br != null)
                        pcell = Worksheet.Cells[br.Left, br.Top];

                    var cross = GetCurrentCellRect();
                    int rbColumn = pcell.Column;
                    int rbRow = pcell.Row;

                    if (br != null)
                    {
                        cross = GetCellRangeRect(br);
                        rbColumn = br.Right;
                        rbRow = br.Bottom;
                    }

                    Rectangle clip = ClientRectangle;
                    // The crop area is 10 pixels larger than the client area, so the edges of a
                    // partly off-screen cell fall outside the view instead of being drawn along
                    // the client edge.
                    clip.Inflate(10, 10);

                    cross.Intersect(clip);

                    // correct position based on frozen panes
                    int leftAdj = fixedColWidth;
                    if (Worksheet.FrozenColumnCount > 0 && pcell.Column >= Worksheet.FrozenColumnCount)
                        leftAdj += frozenColWidth;

                    int topAdj = fixedRowHeight;
                    if (Worksheet.FrozenRowCount > 0 && pcell.Row >= Worksheet.FrozenRowCount)
                        topAdj += frozenRowHeight;

                    var stt = g.BeginContainer();
                    g.SetClip(new Rectangle(leftAdj, topAdj, ClientRectangle.Width - leftAdj, ClientRectangle.Height - topAdj), CombineMode.Intersect);

                    if (!allowResize)
                    {
                        // With a single range the frame grows by one pixel on the right and
                        // bottom.
                        cross.Width += 1;
                        cross.Height += 1;
                    }

                    g.DrawRectangle(pen, cross);

                    g.EndContainer(stt);

                    // The 4×4 autofill handle sits at the bottom-right of the active-cell frame
                    // when there are no zones. Otherwise it sits at the bottom-right of the one
                    // clipped zone, as long as that zone is not fully hidden.
                    if (allowAutoFill && !allowResize)
                    {
                        var drag = Rectangle.Empty;
                        if (zones.Length == 0)
                        {
                            drag = new Rectangle(cross.Right, cross.Bottom, 4, 4);
                        }
                        else
                        {
                            var allAreHidden = false;
                            var hidden = GetClippedSelectionZones(out allAreHidden);
                            if (!allAreHidden && hidden.Length == 1)
                            {
                                drag = new Rectangle(hidden[0].Right, hidden[0].Bottom, 4, 4);
                            }

                            rbColumn = currentOrFirstRange.Right;
                            rbRow = currentOrFirstRange.Bottom;
                        }

                        // The handle is drawn only when it lies at least 2 pixels clear of the
                        // headers and its bottom-right cell is in the scrolled view or in a frozen
                        // pane.
                        if (!drag.IsEmpty &&
                            drag.Top >= fixedRowHeight + 2 &&
                            drag.Left >= fixedColWidth + 2)
                        {
                            if (rbColumn >= FirstColumn || rbColumn < Worksheet.FrozenColumnCount)
                            {
                                if (rbRow >= FirstRow || rbRow < Worksheet.FrozenRowCount)
                                {
                                    g.DrawRectangle(pen, drag);
                                    g.FillRectangle(Brushes.Black, drag);
                                }
                            }
                        }
                    }
                }
            }

            // Draw AutoFilter bounds
            if (showAutoFilterRange && Worksheet.AutoFilter != null)
            {
                // The AutoFilter range is outlined in green, using the same frozen-pane clipping
                // rule as the active cell.
                var ar = Worksheet.AutoFilter.GetActualRange();

                Rectangle cross = GetCellRangeRect(ar);
                Rectangle clip = ClientRectangle;
                clip.Inflate(10, 10);

                cross.Intersect(clip);

                // correct position based on frozen panes
                int leftAdj = fixedColWidth;
                if (Worksheet.FrozenColumnCount > 0 && ar.Left >= Worksheet.FrozenColumnCount)
                    leftAdj += frozenColWidth;

                int topAdj = fixedRowHeight;
                if (Worksheet.FrozenRowCount > 0 && ar.Top >= Worksheet.FrozenRowCount)
                    topAdj += frozenRowHeight;

                var stt = g.BeginContainer();
                g.SetClip(new Rectangle(leftAdj, topAdj, ClientRectangle.Width - leftAdj, ClientRectangle.Height - topAdj), CombineMode.Intersect);

                g.DrawRectangle(Pens.Green, cross);

                g.EndContainer(stt);
            }

            // Draw data-bound tables in view
            var sm = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            drawingLayerPainter.Repaint(g, pe.ClipRectangle);
            g.SmoothingMode = sm;

			Rectangle topLeft;

			// Object handles are painted once for each pane. The scrollable pane is offset by the
			// frozen extents and the first scrolled column and row. The frozen panes use zero
			// offsets along their frozen axis, and Math.Max keeps their sizes from going negative
			// in a small window.
			topLeft = new Rectangle(frozenColWidth + fixedColWidth, frozenRowHeight + fixedRowHeight, 
				clientBnd.Width - (frozenColWidth + fixedColWidth), clientBnd.Height - (frozenRowHeight + fixedRowHeight));
			
			PaintInteractiveObjects(g, topLeft, frozenColWidth, frozenRowHeight, FirstColumn, FirstRow);

			if (frozenColCount > 0 && frozenRowCount > 0)
			{
                topLeft = new Rectangle(fixedColWidth, fixedRowHeight, frozenColWidth, frozenRowHeight);
                PaintInteractiveObjects(g, topLeft, 0, 0, 0, 0);

                topLeft = new Rectangle(fixedColWidth + frozenColWidth, fixedRowHeight,
					Math.Max(0, clientBnd.Width - fixedColWidth - frozenColWidth),
					Math.Max(0, Math.Min(frozenRowHeight, clientBnd.Height - fixedRowHeight)));
				PaintInteractiveObjects(g, topLeft, frozenColWidth, 0, FirstColumn, 0);

                topLeft = new Rectangle(fixedColWidth, fixedRowHeight + frozenRowHeight,
					Math.Max(0, Math.Min(frozenColWidth, clientBnd.Width - fixedColWidth)),
					Math.Max(0, clientBnd.Height - fixedRowHeight - frozenRowHeight));
				PaintInteractiveObjects(g, topLeft, 0, frozenRowHeight, 0, FirstRow);
			}
			else if (frozenRowCount > 0)
			{
				topLeft = new Rectangle(fixedColWidth, fixedRowHeight,
					Math.Max(0, clientBnd.Width - fixedColWidth),
					Math.Max(0, Math.Min(frozenRowHeight, clientBnd.Height - fixedRowHeight)));
				PaintInteractiveObjects(g, topLeft, 0, 0, FirstColumn, 0);
			}
			else if (frozenColCount > 0)
			{
				topLeft = new Rectangle(fixedColWidth, fixedRowHeight,
					Math.Max(0, Math.Min(frozenColWidth, clientBnd.Width - fixedColWidth)),
					Math.Max(0, clientBnd.Height - fixedRowHeight));
				PaintInteractiveObjects(g, topLeft, 0, 0, 0, FirstRow);
			}

			g.EndContainer(contState);

			if (frozenColCount > 0 || frozenRowCount > 0)
			{
				// The freeze lines are drawn after the container ends, so they run across the
				// headers along the full client height or width.
				Pen freezePen = new Pen(frozenLineColor);
				if (frozenColCount > 0)
				{
					g.DrawLine(freezePen,
						fixedColWidth + frozenColWidth, clientBnd.Top,
						fixedColWidth + frozenColWidth, clientBnd.Bottom);
				}

				if (frozenRowCount > 0)
				{
					g.DrawLine(freezePen,
						clientBnd.Left, fixedRowHeight + frozenRowHeight,
						clientBnd.Right, fixedRowHeight + frozenRowHeight);
				}

				freezePen.Dispose();
			}

            // The current interaction draws last and is given the cell-area clip rectangle.
            if (currentInteraction != null)
				currentInteraction.DrawExtraGraphics(g, clipRect);

			// Unless IsLicensed or bzl is set, a bold 16pt text from TimeMachine.Parse is drawn in
			// red at alpha 150, aligned to the bottom-right of the client area inset by 2 pixels.
			// Log runs first unless bzm is set.
			if (!IsLicensed && !bzl)
			{
				if (!bzm)
					Log();

				using (var f = new System.Drawing.Font(TimeMachine.Parse(20542), 16, System.Drawing.FontStyle.Bold))
				{
					var d = clientBnd;
					d.Inflate(-2, -2);

					var sf = new System.Drawing.StringFormat();
					sf.Alignment = System.Drawing.StringAlignment.Far;
					sf.LineAlignment = System.Drawing.StringAlignment.Far;

					using (var b = new SolidBrush(Color.FromArgb(150, Color.Red)))
						g.DrawString(TimeMachine.Parse(20527), f, b, d, sf);
				}
			}
		}

		/// <summary>
		/// Intersects the current clip with one pane's bounds. It then draws square handles,
		/// centred on each handle point, for every hit-test-visible selected object of this
		/// worksheet whose pane-adjusted rectangle is not empty, and restores the earlier clip at
		/// the end.
		/// </summary>
		private void PaintInteractiveObjects(Graphics g, Rectangle clipBounds, 
			int frozenColWidth, int frozenRowHeight, int c, int r)
		{
			using var ostate = g.Clip;
			g.SetClip(clipBounds, CombineMode.Intersect);

			Pen grip = new Pen(adjustmentHandleLineColor);
			int gh = AdjustmentHandlesHalfSize;
			foreach (var o in this.Selection.Objects)
			{
				if (o.HitTestVisible && o.Worksheet == Worksheet)
				{
					var bnd = GetAdjustedInteractiveObjectRect(o, frozenColWidth, frozenRowHeight, c, r);
					if (!bnd.IsEmpty)
					{
						var gb = adjustmentHandleBrush.CreateGdiBrush(bnd);
						foreach (var p in GetAdjustmentHandles(bnd))
						{
							// Subtracting the half size centres each square on its handle point.
							g.FillRectangle(gb, p.X - gh, p.Y - gh, adjustmentHandlesSize, adjustmentHandlesSize);
							g.DrawRectangle(grip, p.X - gh, p.Y - gh, adjustmentHandlesSize, adjustmentHandlesSize);
						}
						gb.Dispose();
					}
				}
			}
			grip.Dispose();
			
			g.Clip = ostate;
		}
		
		/// <summary>
		/// Tab and Shift+Tab, and PageUp through Down with no modifier or Shift, are input keys, so
		/// the grid handles them instead of dialog navigation. So are End, Home and the arrows with
		/// Ctrl or Ctrl+Shift, and PageUp or PageDown with Alt or Alt+Shift. Anything else, such as
		/// Ctrl+PageUp, goes to the base class.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			Keys modifiers = keyData & Keys.Modifiers;
			// In the Keys enumeration, PageUp through Down covers PageUp, PageDown, End, Home and
			// the four arrows, and End through Down drops the two page keys.
			bool navigation = key >= Keys.PageUp && key <= Keys.Down;
			bool homeEndOrArrow = key >= Keys.End && key <= Keys.Down;
			bool page = key == Keys.PageUp || key == Keys.PageDown;

			if ((key == Keys.Tab && (modifiers == Keys.None || modifiers == Keys.Shift)) ||
				(navigation && (modifiers == Keys.None || modifiers == Keys.Shift)) ||
				(homeEndOrArrow && (modifiers == Keys.Control || modifiers == (Keys.Control | Keys.Shift))) ||
				(page && (modifiers == Keys.Alt || modifiers == (Keys.Alt | Keys.Shift))))
                return true;

			return base.IsInputKey(keyData);
		}
	}
}
