/*
 * Draws the outline (grouping) controls for a worksheet view: numbered level buttons, an
 * expand/collapse button where each group closes, spacers joining a group's start to its button,
 * and small dots on grouped columns or rows that have no button. Each paint method clears its
 * canvas and maps the visible columns or rows to running offsets. It then walks the outline level
 * changes with a stack of open VisualOutline entries, closing entries when the level drops and
 * appending them to the outlines list. The column and row passes share the Renderer fields
 * currentCol, level and outlineMaxCoordinate, so each helper reads values set by the pass that
 * calls it. Button clicks flip the collapsed state inside a change-tracking scope and raise the
 * owner's expanded or collapsed events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Linq;
using IxvoTran.Licensing;
using IxvoTran.Common;
using System.Windows.Markup;
using System.Windows.Threading;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Represents the visual component for displaying a spreadsheet document (a Workbook).
	/// </summary>
	public partial class WorkbookView : Control
	{
		private partial class Renderer
		{
			/// <summary>
			/// Rebuilds the column outline canvas for the visible columns startColumn..endColumn,
			/// whose widths come from columnWidthMap.
			/// </summary>
			public void PaintColumnOutlines(int startColumn, int endColumn, Dictionary<int, double> columnWidthMap)
			{
				int maxLevel = this.owner.MaxColumnOutlineLevel;

				// These early returns happen before the canvas is cleared, so in these cases the
				// children from the last paint stay in place.
				if (maxLevel == 0)
				{
					return;
				}

				if (columnWidthMap.Count == 0)
				{
					return;
				}

				if (this.worksheet == null)
				{
					return;
				}

				// Every child is rebuilt on each call, so the old buttons, spacers and dots must
				// go first.
				this.owner.PART_ColumnOutlines.Children.Clear();

				int rowHeaderWidth = this.owner.GroupRowHeaderWidth;
				int columnHeaderHeight = this.owner.GroupColumnHeaderHeight;
				Rect btnRect = new Rect(0, 0, this.owner.EffectiveRowHeaderWidth, this.owner.PART_ColumnOutlines.ActualHeight);

				// Level buttons are stacked top to bottom and centred over the row header; with
				// btnSize 16 and btnOffset 2, level 1 sits at y 2 and level 2 at y 18.
				for (int l = 1; l <= maxLevel; l++)
				{
					Rect levelBtnRect = new Rect(
						btnRect.X + btnRect.Width / 2 - this.btnSize / 2,
						btnRect.Y + (l - 1) * this.btnSize + this.btnOffset,
						this.btnSize,
						this.btnSize
					);

					OutlineButton btnLevel = new OutlineButton()
					{
						Content = l, 
						Width = levelBtnRect.Width, 
						Height = levelBtnRect.Height
					};
					// The level is read back from Content, and the check runs at click time
					// because the outline levels may have changed since this paint.
					btnLevel.Click += (s, e) =>
					{
						if (this.owner.MaxColumnOutlineLevel > 0)
							this.owner.ToggleColumnOutline((int)btnLevel.Content);
					};
					Canvas.SetLeft(btnLevel, levelBtnRect.X);
					Canvas.SetTop(btnLevel, levelBtnRect.Y);
					this.owner.PART_ColumnOutlines.Children.Add(btnLevel);
				}

				List<VisualOutline> outlinesToRemove = new List<VisualOutline>();
				Dictionary<int, double> handledColumns = new Dictionary<int, double>();

				// Keys are sorted so that each visible column gets the summed width of the visible
				// columns before it; widths {3:64, 4:20, 5:64} give offsets 3→0, 4→64, 5→84 and a
				// total of 148.
				List<int> keys = new List<int>(columnWidthMap.Keys);
				keys.Sort();
				double startX = 0;
				for (int i = 0; i < keys.Count; i++)
				{
					int key = keys[i];
					handledColumns.Add(key, startX);
					startX += columnWidthMap[key];
				}

				// This must be set before the first GetColumnCoordinate call, which uses it for
				// columns past the visible range; the extra 10 places them just beyond the last
				// column's right edge.
				this.outlineMaxCoordinate = this.owner.EffectiveRowHeaderWidth + startX + 10;

				// Columns that receive a group-end button; the dot pass below skips them.
				HashSet<int> addedOutlines = new HashSet<int>();

				// The walk starts at the outline change before startColumn, or at the first one if
				// there is none, so a group that opens left of the visible range is on the stack
				// when its end is reached.
				currentCol = this.worksheet.Columns.GetPreviousOutline(startColumn, out level);

				if (currentCol == -1)
				{
					currentCol = this.worksheet.Columns.GetFirstOutline(out level);
				}

				// A level-0 change opens no group, so the walk moves on to the next change before
				// seeding the stack.
				if (level == 0)
				{
					currentCol = this.worksheet.Columns.GetNextOutline(currentCol, out level);
				}

				if (level > 0)
				{
					GetColumnCoordinate(currentCol, startColumn, endColumn, handledColumns, out double outputCoordinate, out bool isClipped);
					outlinesToRemove.Add(new VisualOutline(false, currentCol, outputCoordinate, level, isClipped));
				}

				// Each pass moves currentCol to the next outline change and sets level to the
				// level there; outlinesToRemove holds the open groups in the order they were
				// opened.
				while (true)
				{
					if (currentCol != -1)
					{
						currentCol = this.worksheet.Columns.GetNextOutline(currentCol, out level);
					}

					// The loop ends only when the walk is past the range and no group is open, so
					// a group still open at endColumn is closed on a later step at a clipped
					// coordinate.
					if ((currentCol == -1 || currentCol > endColumn) && outlinesToRemove.Count == 0)
					{
						break;
					}

					if (outlinesToRemove.Count > 0)
					{
						VisualOutline lastOutline = outlinesToRemove[outlinesToRemove.Count - 1];
						// The level dropped, so every open group deeper than the new level ends at
						// currentCol.
						if (lastOutline.OutlineLevel > level)
						{
							int prevLevel = 0;

							// After popping, lastOutline is the shallowest group that was closed,
							// and prevLevel is level + 1, which selects the button row just above
							// the new level.
							while (outlinesToRemove.Count > 0 && outlinesToRemove[outlinesToRemove.Count - 1].OutlineLevel > level)
							{
								lastOutline = outlinesToRemove[outlinesToRemove.Count - 1];
								prevLevel = lastOutline.OutlineLevel;
								outlinesToRemove.RemoveAt(outlinesToRemove.Count - 1);
								prevLevel = level + 1;
							}

							GetColumnCoordinate(currentCol, startColumn, endColumn, handledColumns, out double outputCoordinate, out bool isClipped);
							// A column that is not in the map gets a width of 0, and no button is
							// added for it.
							columnWidthMap.TryGetValue(currentCol, out double currentWidth);
							Rect curOutlineRect = new Rect(outputCoordinate, 0, currentWidth, columnHeaderHeight);

							double btnWidth = Math.Min(this.owner.ColumnOutlineButtonSize, currentWidth);
							// For example, dropping from level 1 to 0 gives prevLevel 1, so btnTop
							// = btnOffset; outlineY is the button's vertical centre plus 1, where
							// the spacer runs.
							double btnTop = curOutlineRect.Y + (prevLevel - 1) * this.btnSize + this.btnOffset;
							double outlineY = btnTop + this.btnSize / 2 + 1;

							Rect outlineButtonRect = Rect.Empty;

							// A clipped end column has no room on screen, so the button rect stays
							// Rect.Empty.
							if (!isClipped)
							{
								outlineButtonRect = new Rect(
									outputCoordinate + currentWidth / 2 - btnWidth / 2,
									btnTop,
									btnWidth,
									this.btnSize
								);
							}
							
							bool columnCollapsed = false;
							// Columns at or beyond Columns.Count are treated as expanded.
							if (currentCol < this.worksheet.Columns.Count)
							{
								columnCollapsed = this.worksheet.Columns[currentCol].IsCollapsed;
							}

							if (currentWidth > 0 && !outlineButtonRect.IsEmpty)
							{
								OutlineButton btnColumnOutline = new OutlineButton()
								{
									Content = "-",
									Tag = currentCol
								};
								
								if (columnCollapsed)
								{
									btnColumnOutline.Content = "+";
								}

								// The column is read from Tag, and its state is read at click
								// time. A collapsed group is expanded and raises the expanded
								// event; otherwise the group collapses.
								btnColumnOutline.Click += (s, e) =>
								{
									int col = (int)btnColumnOutline.Tag;
									bool toogled = this.worksheet.Columns[col].IsCollapsed;
									using (this.worksheet.TrackChanges())
									{
										this.worksheet.Columns[col].IsCollapsed = !toogled;
									}

									if (toogled)
									{
										this.owner.RaiseColumnGroupExpanded(col);
									}
									else
									{
										this.owner.RaiseColumnGroupCollapsed(col);
									}
								};
								Canvas.SetLeft(btnColumnOutline, outlineButtonRect.X);
								Canvas.SetTop(btnColumnOutline, outlineButtonRect.Y);
								btnColumnOutline.Width = outlineButtonRect.Width;
								btnColumnOutline.Height = outlineButtonRect.Height;
								this.owner.PART_ColumnOutlines.Children.Add(btnColumnOutline);
							}

							// A spacer is drawn only for expanded groups. It runs from the group
							// start to the button's left edge, or to the column coordinate when
							// the button is clipped.
							if (!columnCollapsed && currentCol <= this.worksheet.Columns.GetLast())
							{
								DrawColumnOutlineSpacer(
									lastOutline,
									outlineButtonRect.IsEmpty ? outputCoordinate : outlineButtonRect.Left,
									outlineY);
							}

							// The closed group is recorded with its end column and button rect.
							lastOutline.ButtonRect = outlineButtonRect;
							lastOutline.End = currentCol;
							this.outlines.Add(lastOutline);
							addedOutlines.Add(currentCol);

							// A group at the lower level that is still open gets the popped
							// group's start, so a later drop closes it from the same left edge.
							if (level > 0)
							{
								outlinesToRemove.Add(new VisualOutline(false, lastOutline.Start, lastOutline.StartCoordinate, level, lastOutline.IsClipped));
							}
						}
						else if (lastOutline.OutlineLevel != level)
						{
							GetColumnCoordinate(currentCol, startColumn, endColumn, handledColumns, out double outputCoordinate, out bool isClipped);
							outlinesToRemove.Add(new VisualOutline(false, currentCol, outputCoordinate, level, isClipped));
						}
					}
					else if (level > 0)
					{
						GetColumnCoordinate(currentCol, startColumn, endColumn, handledColumns, out double outputCoordinate, out bool isClipped);
						outlinesToRemove.Add(new VisualOutline(false, currentCol, outputCoordinate, level, isClipped));
					}
				}

				// The dot pass reuses the shared currentCol field and walks the visible columns in
				// drawing order.
				this.currentCol = startColumn;
				double xDrawingCoordinate = this.owner.EffectiveRowHeaderWidth;

				while (this.currentCol <= endColumn)
				{
					// Hidden columns take no width, so the x position is not advanced for them.
					if (this.worksheet.Columns.IsHidden(this.currentCol))
					{
						MoveCurrentColumn();
						continue;
					}

					// The indexer throws if a visible column reached by MoveCurrentColumn is
					// missing from the map.
					double w = columnWidthMap[this.currentCol];
					level = this.worksheet.Columns[this.currentCol].OutlineLevel;

					if (level > 0 && !addedOutlines.Contains(this.currentCol))
					{

						Rect r = new Rect(xDrawingCoordinate, 0, w, columnHeaderHeight);
						Rectangle curLine = new Rectangle();
						Canvas.SetLeft(curLine, r.X + r.Width / 2 - 1);
						// The dot is centred in the button row below the column's own level; with
						// btnSize 16 and btnOffset 2, level 1 puts it at y 8 + 16 + 2 = 26.
						Canvas.SetTop(curLine, r.Y + this.btnSize / 2 + level * this.btnSize + this.btnOffset);
						curLine.Width = 2;
						curLine.Height = 2;
						curLine.Fill = SystemColors.ControlDarkBrush;
						this.owner.PART_ColumnOutlines.Children.Add(curLine);
					}

					xDrawingCoordinate += w;
					MoveCurrentColumn();
				}
			}

			/// <summary>
			/// Returns the screen x for a column and sets outside when the column is off screen:
			/// left of the range it snaps to the row header edge, right of the range it snaps to
			/// outlineMaxCoordinate.
			/// </summary>
			private void GetColumnCoordinate(int column, int startColumn, int endColumn, Dictionary<int, double> handledColumns, out double coordinate, out bool outside)
			{
				if (column < startColumn)
				{
					coordinate = this.owner.EffectiveRowHeaderWidth;
					outside = true;
				}
				else if (column > endColumn)
				{
					coordinate = this.outlineMaxCoordinate;
					outside = true;
				}
				else
				{
					// When columns are frozen, columns scrolled away behind the frozen panes are
					// pinned to the frozen boundary and marked as clipped.
					if (
						this.workbookColumnFreezeLevel > 0 && 
						column >= this.worksheet.FrozenColumnCount && 
						column < this.owner.FirstColumn)
					{
						coordinate = this.owner.EffectiveRowHeaderWidth + this.owner.GetFrozenColumnWidth();
						outside = true;
					}
					else
					{
						// A column that is not in the map, such as a hidden one, takes the
						// position of the next column. If that column is also missing, the
						// coordinate falls off the right edge.
						if (!handledColumns.TryGetValue(column, out coordinate))
						{
							column = this.worksheet.Columns.GetNext(column);
							if (!handledColumns.TryGetValue(column, out coordinate))
							{
								coordinate = this.outlineMaxCoordinate;
								outside = true;
								return;
							}
						}

						// Stored offsets are relative to the first visible column, so the row
						// header width is added.
						coordinate += this.owner.EffectiveRowHeaderWidth;
						outside = false;
					}
				}
			}

			/// <summary>
			/// Advances currentCol to the next column. With frozen columns, a step out of the
			/// frozen region jumps to owner.FirstColumn; for example, with FrozenColumnCount 2 and
			/// FirstColumn 10, the step after column 1 lands on 10.
			/// </summary>
			private void MoveCurrentColumn()
			{
				int prev = this.currentCol;
				this.currentCol = this.worksheet.Columns.GetNext(this.currentCol, false);
				if (this.workbookColumnFreezeLevel > 0)
				{
					if (this.currentCol >= this.worksheet.FrozenColumnCount && prev < this.worksheet.FrozenColumnCount)
					{
						this.currentCol = this.owner.FirstColumn;
					}
				}
			}

			/// <summary>
			/// Mirrors PaintColumnOutlines along the vertical axis. Level buttons run left to
			/// right, group buttons are capped at btnSize in height, and results go to
			/// PART_RowOutlines.
			/// </summary>
			public void PaintRowOutlines(int startRow, int endRow, Dictionary<int, double> rowHeightMap)
			{
				int maxLevel = this.owner.MaxRowOutlineLevel;

				if (maxLevel == 0)
				{
					return;
				}

				if (rowHeightMap.Count == 0)
				{
					return;
				}

				if (this.worksheet == null)
				{
					return;
				}

				this.owner.PART_RowOutlines.Children.Clear();

				int rowHeaderWidth = this.owner.GroupRowHeaderWidth;
				int columnHeaderHeight = this.owner.GroupColumnHeaderHeight;
				Rect btnRect = new Rect(0, 0, this.owner.PART_ColumnOutlines.ActualWidth, this.owner.EffectiveColumnHeaderHeight);

				// Level buttons are centred vertically within the column header height and stepped
				// horizontally by btnSize.
				for (int l = 1; l <= maxLevel; l++)
				{
					Rect levelBtnRect = new Rect(
						btnRect.X + (l - 1) * this.btnSize + this.btnOffset,
						btnRect.Y + btnRect.Height / 2 - this.btnSize / 2,
						this.btnSize,
						this.btnSize
					);

					OutlineButton btnLevel = new OutlineButton()
					{
						Content = l,
						Width = levelBtnRect.Width,
						Height = levelBtnRect.Height
					};
					btnLevel.Click += (s, e) =>
					{
						if (this.owner.MaxRowOutlineLevel > 0)
							this.owner.ToggleRowOutline((int)btnLevel.Content);
					};
					Canvas.SetLeft(btnLevel, levelBtnRect.X);
					Canvas.SetTop(btnLevel, levelBtnRect.Y);
					this.owner.PART_RowOutlines.Children.Add(btnLevel);
				}

				List<VisualOutline> outlinesToRemove = new List<VisualOutline>();
				Dictionary<int, double> handledRows = new Dictionary<int, double>();

				List<int> keys = new List<int>(rowHeightMap.Keys);
				keys.Sort();
				double startY = 0;
				for (int i = 0; i < keys.Count; i++)
				{
					int key = keys[i];
					handledRows.Add(key, startY);
					startY += rowHeightMap[key];
				}

				this.outlineMaxCoordinate = this.owner.EffectiveColumnHeaderHeight + startY + 10;

				HashSet<int> addedOutlines = new HashSet<int>();

				// The shared currentCol field holds a row index during this pass.
				currentCol = this.worksheet.Rows.GetPreviousOutline(startRow, out level);

				if (currentCol == -1)
				{
					currentCol = this.worksheet.Rows.GetFirstOutline(out level);
				}

				if (level == 0)
				{
					currentCol = this.worksheet.Rows.GetNextOutline(currentCol, out level);
				}

				if (level > 0)
				{
					GetRowCoordinate(currentCol, startRow, endRow, handledRows, out double outputCoordinate, out bool isClipped);
					outlinesToRemove.Add(new VisualOutline(true, currentCol, outputCoordinate, level, isClipped));
				}

				while (true)
				{
					if (currentCol != -1)
					{
						currentCol = this.worksheet.Rows.GetNextOutline(currentCol, out level);
					}

					if ((currentCol == -1 || currentCol > endRow) && outlinesToRemove.Count == 0)
					{
						break;
					}

					if (outlinesToRemove.Count > 0)
					{
						VisualOutline lastOutline = outlinesToRemove[outlinesToRemove.Count - 1];
						if (lastOutline.OutlineLevel > level)
						{
							int prevLevel = 0;

							while (outlinesToRemove.Count > 0 && outlinesToRemove[outlinesToRemove.Count - 1].OutlineLevel > level)
							{
								lastOutline = outlinesToRemove[outlinesToRemove.Count - 1];
								prevLevel = lastOutline.OutlineLevel;
								outlinesToRemove.RemoveAt(outlinesToRemove.Count - 1);
								prevLevel = level + 1;
							}

							GetRowCoordinate(currentCol, startRow, endRow, handledRows, out double outputCoordinate, out bool isClipped);
							rowHeightMap.TryGetValue(currentCol, out double currentHeight);
							Rect curOutlineRect = new Rect(0, outputCoordinate, rowHeaderWidth, currentHeight);

							// The button height is capped by the row height, so short rows get
							// shorter buttons.
							double btnHeight = Math.Min(this.btnSize, currentHeight);
							double btnLeft = curOutlineRect.X + (prevLevel - 1) * this.btnSize + this.btnOffset;
							// Despite its name, this value is a horizontal position: the centre of
							// the button column plus 1, where the spacer runs. It is passed as the
							// spacer's first coordinate.
							double outlineY = btnLeft + this.btnSize / 2 + 1;

							Rect outlineButtonRect = Rect.Empty;

							if (!isClipped)
							{
								outlineButtonRect = new Rect(
									btnLeft,
									outputCoordinate + currentHeight / 2 - btnHeight / 2,
									btnSize,
									btnHeight
								);
							}
							
							bool rowCollapsed = false;
							if (currentCol < this.worksheet.Rows.Count)
							{
								rowCollapsed = this.worksheet.Rows[currentCol].IsCollapsed;
							}

							if (currentHeight > 0 && !outlineButtonRect.IsEmpty)
							{
								OutlineButton btnRowOutline = new OutlineButton()
								{
									Content = "-",
									Tag = currentCol
								};
								
								if (rowCollapsed)
								{
									btnRowOutline.Content = "+";
								}

								btnRowOutline.Click += (s, e) =>
								{
									int row = (int)btnRowOutline.Tag;
									bool toogled = this.worksheet.Rows[row].IsCollapsed;
									using (this.worksheet.TrackChanges())
									{
										this.worksheet.Rows[row].IsCollapsed = !toogled;
									}

									if (toogled)
									{
										this.owner.RaiseRowGroupExpanded(row);
									}
									else
									{
										this.owner.RaiseRowGroupCollapsed(row);
									}
								};
								Canvas.SetLeft(btnRowOutline, outlineButtonRect.X);
								Canvas.SetTop(btnRowOutline, outlineButtonRect.Y);
								btnRowOutline.Width = outlineButtonRect.Width;
								btnRowOutline.Height = outlineButtonRect.Height;
								this.owner.PART_RowOutlines.Children.Add(btnRowOutline);
							}

							// As with columns, a spacer is drawn only for expanded groups, and it
							// ends at the button's top or at the row coordinate when clipped.
							if (!rowCollapsed && currentCol <= this.worksheet.Rows.GetLast())
							{
								DrawRowOutlineSpacer(
									lastOutline,
									outlineY,
									outlineButtonRect.IsEmpty ? outputCoordinate : outlineButtonRect.Top);
							}

							lastOutline.ButtonRect = outlineButtonRect;
							lastOutline.End = currentCol;
							this.outlines.Add(lastOutline);
							addedOutlines.Add(currentCol);

							if (level > 0)
							{
								outlinesToRemove.Add(new VisualOutline(true, lastOutline.Start, lastOutline.StartCoordinate, level, lastOutline.IsClipped));
							}
						}
						else if (lastOutline.OutlineLevel != level)
						{
							GetRowCoordinate(currentCol, startRow, endRow, handledRows, out double outputCoordinate, out bool isClipped);
							outlinesToRemove.Add(new VisualOutline(true, currentCol, outputCoordinate, level, isClipped));
						}
					}
					else if (level > 0)
					{
						GetRowCoordinate(currentCol, startRow, endRow, handledRows, out double outputCoordinate, out bool isClipped);
						outlinesToRemove.Add(new VisualOutline(true, currentCol, outputCoordinate, level, isClipped));
					}
				}

				this.currentCol = startRow;
				double yDrawingCoordinate = this.owner.EffectiveColumnHeaderHeight;

				while (this.currentCol <= endRow)
				{
					if (this.worksheet.Rows.IsHidden(this.currentCol))
					{
						MoveCurrentRow();
						continue;
					}

					// The indexer throws if a visible row reached by MoveCurrentRow is missing
					// from rowHeightMap.
					double h = rowHeightMap[this.currentCol];
					level = this.worksheet.Rows[this.currentCol].OutlineLevel;

					if (level > 0 && !addedOutlines.Contains(this.currentCol))
					{
						Rect r = new Rect(0, yDrawingCoordinate, rowHeaderWidth, h);
						Rectangle curLine = new Rectangle();
						// The dot is centred in the button column after the row's own level and
						// vertically in the row.
						Canvas.SetLeft(curLine, r.X + this.btnSize / 2 + level * this.btnSize + this.btnOffset);
						Canvas.SetTop(curLine, r.Y + r.Height / 2 - 1);
						curLine.Width = 2;
						curLine.Height = 2;
						curLine.Fill = SystemColors.ControlDarkBrush;
						this.owner.PART_RowOutlines.Children.Add(curLine);
					}

					yDrawingCoordinate += h;
					MoveCurrentRow();
				}
			}

			/// <summary>
			/// Returns the screen y for a row, with the same clipping rules as GetColumnCoordinate
			/// applied to the frozen rows and the column header height.
			/// </summary>
			private void GetRowCoordinate(int row, int startRow, int endRow, Dictionary<int, double> handledRows, out double coordinate, out bool outside)
			{
				if (row < startRow)
				{
					coordinate = this.owner.EffectiveColumnHeaderHeight;
					outside = true;
				}
				else if (row > endRow)
				{
					coordinate = this.outlineMaxCoordinate;
					outside = true;
				}
				else
				{
					if (
						this.workbookRowFreezeLevel > 0 && 
						row >= this.worksheet.FrozenRowCount && 
						row < this.owner.FirstRow)
					{
						coordinate = this.owner.EffectiveColumnHeaderHeight + this.owner.GetFrozenRowHeight();
						outside = true;
					}
					else
					{
						if (!handledRows.TryGetValue(row, out coordinate))
						{
							row = this.worksheet.Rows.GetNext(row);
							if (!handledRows.TryGetValue(row, out coordinate))
							{
								coordinate = this.outlineMaxCoordinate;
								outside = true;
								return;
							}
						}

						coordinate += this.owner.EffectiveColumnHeaderHeight;
						outside = false;
					}
				}
			}

			/// <summary>
			/// Works like MoveCurrentColumn, but jumps from the frozen rows to owner.FirstRow.
			/// </summary>
			private void MoveCurrentRow()
			{
				int prev = this.currentCol;
				this.currentCol = this.worksheet.Rows.GetNext(this.currentCol, false);
				if (this.workbookRowFreezeLevel > 0)
				{
					if (this.currentCol >= this.worksheet.FrozenRowCount && prev < this.worksheet.FrozenRowCount)
					{
						this.currentCol = this.owner.FirstRow;
					}
				}
			}
		}

		/// <summary>
		/// An outline group as laid out on screen: the base holds its orientation, start, level and
		/// end, and this adds the start's screen coordinate, whether the start was clipped, and the
		/// rect of its toggle button.
		/// </summary>
		private class VisualOutline : Outline
		{
			public double StartCoordinate { get; private set; }

			public bool IsClipped { get; private set; }

			public Rect ButtonRect { get; set; }

			/// <summary>
			/// Creates an outline whose start is not clipped.
			/// </summary>
			public VisualOutline(bool isRow, int startColumnOrRow, double startCoordinate, int outlineLevel)
				:this(isRow, startColumnOrRow, startCoordinate, outlineLevel, false)
			{
			}

			public VisualOutline(bool isRow, int startColumnOrRow, double startCoordinate, int outlineLevel, bool isClipped)
				: base(isRow, startColumnOrRow, outlineLevel)
			{
				StartCoordinate = startCoordinate;
				IsClipped = isClipped;
			}
		}
	}
}
