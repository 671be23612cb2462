/*
 * Handles a mouse drag on a row or column header that either resizes it or moves the selected rows
 * or columns. JV records the start point and the pixel size and unit of the dragged item. KV
 * recomputes the new size or drop target on each move and stores the view's XJ, MJ, WJ or BJ
 * result in isValid. CV applies the resize or move inside a TrackChangesCommand from Worksheet.SB,
 * calling Undo if any step throws. isValid also selects the cursor in TV, and firstMove is passed
 * to the checks until a move passes without an invalid flag.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace A {
	using F;
	
	// Modifies (drag) row height or column width, or moves rows and columns.
	internal class RowColumnResizeInteraction : RKV {
		private int index; // index of the resized row or column
		private bool isRow; // sizing a row or a column?
		private Rect headerRect; // dest.rect of the resized row or column
		private bool isResizing = true; // resizing (with tooltip) or moving?
		// mouse position on interaction start
		private Point startPoint; 
		// size (height or width) before interaction start
		private double startSize;
		/// <summary>
		/// Unit of the original size; pixel sizes are passed to Utilities.GetUnits with it, so new
		/// sizes keep this unit.
		/// </summary>
		private MeasureUnit sizeUnit;
		/// <summary>
		/// Set once the pointer has moved along the drag axis; a click without movement applies
		/// nothing.
		/// </summary>
		private bool moved;
		/// <summary>
		/// Last check result; false blocks the apply in CV and makes TV return Disallow.
		/// </summary>
		private bool isValid;
		private bool firstMove;

		/// <summary>
		/// Defaults to resizing rather than moving.
		/// </summary>
		protected internal RowColumnResizeInteraction(WorkbookView view, VDV worksheetView, int index, 
			bool isRow, Rect headerRect) 
			: this (view, worksheetView, index, isRow, headerRect, true)
		{}

		protected internal RowColumnResizeInteraction(WorkbookView view, VDV worksheetView, int index,
			bool isRow, Rect headerRect, bool isResizing) : base(view, worksheetView)
		{
			this.index = index;
			this.isRow = isRow;
			this.headerRect = headerRect;
			this.isResizing = isResizing;
			isValid = true;
			firstMove = true;
		}

		protected internal override void JV(Point point, 
			MouseButton button)
		{
			base.JV(point, button);
			startPoint = point;
			moved = false;
			
			Measure size = null;
			if (isRow)
			{
				size = Worksheet.Rows[index].Height;
			}
			else
			{
				size = Worksheet.Columns[index].Width;
			}

			// startSize is in pixels so that pixel offsets can be added to it directly.
			startSize = size.ConvertToPixels();
			sizeUnit = size.Unit;
			if (isResizing)
			{
				// View.XZ gets the header's far edge minus one: bottom for rows, right for
				// columns.
				View.XZ(isRow, isResizing, (isRow ? headerRect.Bottom : headerRect.Right) - 1);
			}
			else
			{
				View.UZ();
			}
			ShowSizeToolTip(size);
		}

		protected internal override void KV(Point point)
		{
			base.KV(point);
			// The offset is taken only along the drag axis; e.g. starting at Y 100 and moving to Y
			// 112 over a row gives +12.
			double offset = isRow ? point.Y - startPoint.Y : point.X - startPoint.X;
			if (Math.Abs(offset) > 0)
			{
				moved = true;
			}

			Selection selection = View.Selection;
			int[] selectedRange = isRow ? selection.HQ() : selection.KQ();
			int count = 1;
			if (selectedRange != null)
			{
				// A pair from HQ or KQ gives the span size, e.g. {3, 5} gives 3; without one,
				// count stays 1.
				count = selectedRange[1] - selectedRange[0] + 1;
			}

			Measure newSize = null;
			if (isResizing)
			{
				View.XZ(isRow, isResizing, (isRow ? headerRect.Bottom + offset : headerRect.Right + offset) - 1);
				// e.g. a 20-pixel row dragged 12 down gives 32 pixels, expressed in the original
				// unit. newSize goes by ref, so the tooltip shows whatever the check leaves in it.
				newSize = Utilities.GetUnits(startSize + offset, sizeUnit);
				bool invalid;
				// The checked range starts at the selection's first index when there is one,
				// otherwise at the dragged index.
				int first = (selectedRange != null && selectedRange.Length > 0) ? selectedRange[0] : index;
				if (isRow)
				{
					isValid = View.XJ(Worksheet.Rows[first, first + count - 1],
						firstMove, out invalid, ref newSize);
				}
				else
				{
					isValid = View.MJ(Worksheet.Columns[first, first + count - 1],
						firstMove, out invalid, ref newSize);
				}

				if (invalid) // show invalid preview in window too
				{
					// Returning here leaves firstMove true and skips the tooltip update.
					ZV();
					return;
				}
			}
			else
			{
				bool hidePreview = true;
				Rect targetRect;
				int target;
				if (isRow)
				{
					// A target of -1, or one inside the selection, leaves hidePreview set, so UZ
					// is called.
					View.XK(point, out targetRect, out target);
					if (target != -1)
					{
						if (!View.Selection.CQ(target))
						{
							// show the insertion line at the closest edge
							if (point.Y < targetRect.Y + targetRect.Height / 2)
							{
								// The position is 2 pixels before the nearer edge; e.g. a row
								// spanning Y 40..60 with the pointer at 45 gives 38.
								View.XZ(isRow, isResizing, targetRect.Top - 2);
							}
							else
							{
								View.XZ(isRow, isResizing, targetRect.Bottom - 2);
							}
							hidePreview = false;
						}
					}
				}
				else
				{
					View.MK(point, out targetRect, out target);
					if (target != -1)
					{
						if (!View.Selection.ZQ(target))
						{
							// show the insertion line at the closest edge
							if (point.X < targetRect.X + targetRect.Width / 2)
							{
								View.XZ(isRow, isResizing, targetRect.Left - 2);
							}
							else
							{
								View.XZ(isRow, isResizing, targetRect.Right - 2);
							}
							hidePreview = false;
						}
					}
				}

				if (hidePreview)
				{
					View.UZ();
				}

				bool invalid;
				if (isRow)
				{
					// count comes from the selection span above, so the checked block is as large
					// as the block being moved.
					isValid = View.WJ(Worksheet.Rows[target, target + count - 1],
						firstMove, out invalid);
				}
				else
				{
					isValid = View.BJ(Worksheet.Columns[target, target + count - 1],
						firstMove, out invalid);
				}
				if (invalid)
				{
					ZV();
					return;
				}
			}
			
			firstMove = false;
			// show tooltip with new size
			ShowSizeToolTip(newSize);
		}

		protected internal override void CV(Point point, 
			MouseButton button)
		{
			base.CV(point, button);
			// The drop recomputes the offset from the final point, not the last KV position.
			double offset = isRow ? point.Y - startPoint.Y : point.X - startPoint.X;
			if (Math.Abs(offset) > 0)
			{
				moved = true;
			}

			if (moved && isValid)
			{
				if (isResizing)
				{
					Measure newSize = Utilities.GetUnits(
						startSize + offset, sizeUnit);

					Selection selection = View.Selection;
					int[] range = null;
					// The selection span is used only if it contains the dragged item; e.g.
					// dragging row 7 while rows 2..4 are selected resizes only row 7.
					if (!selection.IsEmpty)
					{
						if (isRow ? selection.InRow(index) : selection.InColumn(index))
						{
							range = isRow ? selection.HQ() : selection.KQ();
						}
					}
					if (range == null)
					{
						range = new int[] {index, index};
					}

					int count = range[1] - range[0] + 1;

					bool invalid;
					int first = (range != null && range.Length > 0) ? range[0] : index;
					if (isRow)
					{
						// Checked again with firstMove false and the final size before anything is
						// applied.
						isValid = View.XJ(Worksheet.Rows[first, first + count - 1],
							false, out invalid, ref newSize);
					}
					else
					{
						isValid = View.MJ(Worksheet.Columns[first, first + count - 1],
							false, out invalid, ref newSize);
					}

					if (isValid)
					{
						// BeginInit and EndInit bracket the change. If any step throws, the catch
						// undoes the tracked command and the exception does not propagate.
						Worksheet.BeginInit();
						using (TrackChangesCommand command = Worksheet.SB())
						{
							try
							{
								RowRange rows = null;
								ColumnRange columns = null;
								// A positive size is set on the whole range. A size of 0 or less
								// instead hides everything after the last index still visible at
								// the dropped edge, up to the dragged index.
								if (newSize.Amount > 0)
								{
									if (isRow)
									{
										(rows = Worksheet.Rows[range[0], range[1]]).Height = newSize;
									}
									else
									{
										(columns = Worksheet.Columns[range[0], range[1]]).Width = newSize;
									}
								}
								else
								{
									int lastVisible;
									// Collapsed
									if (index < (isRow ? Worksheet.FrozenRowCount :
										Worksheet.FrozenColumnCount))
									{
										Rect cellRect;
										if (isRow)
										{
											View.XK(new Point(point.X, 
												headerRect.Bottom + offset), out cellRect, out lastVisible);
										}
										else
										{
											View.MK(new Point(headerRect.Right + offset, 
												point.Y), out cellRect, out lastVisible);
										}
									}
									else
									{
										lastVisible = isRow ? View.YK(headerRect.Bottom + offset, 
											WorksheetView) : 
											View.UK(headerRect.Right + offset, 
											WorksheetView);
									}

									// e.g. with the edge in row 4 and row 7 dragged, rows 5..7 are
									// hidden; if lastVisible is 7 or more, nothing is hidden and
									// the range stays null.
									if (lastVisible + 1 <= index)
									{
										if (isRow)
										{
											(rows = Worksheet.Rows[lastVisible + 1, index])
												.Style.IsHidden = true;
										}
										else
										{
											(columns = Worksheet.Columns[lastVisible + 1, index])
												.Style.IsHidden = true;
										}
									}
								}

								// TJ or ZJ gets the changed range, which is null when nothing was
								// sized or hidden.
								if (isRow)
								{
									View.TJ(rows);
								}
								else
								{
									View.ZJ(columns);
								}
							}
							catch
							{
								if (command != null)
								{
									command.Undo();
								}
							}
						}
						Worksheet.EndInit();
					}
				}
				else // Move row(s)/column(s)
				{
					Selection selection = View.Selection;
					// A move always takes the whole selected span, not just the header under the
					// pointer.
					int[] range = 
						isRow ? selection.HQ() : selection.KQ();

					Worksheet.BeginInit();
					using (TrackChangesCommand command = Worksheet.SB())
					{
						try
						{
							Rect targetRect; int target;
							int count = 0;
							bool movedItems = false;
							if (isRow)
							{
								View.XK(point, out targetRect, out target);
								if (target != -1)
								{
									if (!selection.CQ(target))
									{
										// insert at closest index
										// find if it belongs to upper half?
										if (point.Y >= targetRect.Y + targetRect.Height / 2)
										{
											// Dropping on the lower half of a row outside the
											// selection inserts after it.
											target++;
										}
									}
								}
								
								count = range[1] - range[0] + 1; // # of rows to move
								// A target of -1, or Move returning false, leaves the selection
								// and notification untouched.
								if (target >= 0)
								{
									if (Worksheet.Rows.Move(range[0], count, target))
									{
										movedItems = true;
										// moving row to higher index results in
										// it occupying rows [index-n .. index-1]
										if (range[0] < target)
										{
											// e.g. moving rows 2..4 (count 3) to target 8 puts
											// them at 5..7, which then become selected.
											target -= count;
										}

										View.Selection.SelectRows(target, count);
									}
								}
							}
							else
							{
								View.MK(point, out targetRect, out target);
								if (target != -1 && !selection.ZQ(target))
								{
									// find if it belongs to upper half?
									if (point.X >= targetRect.X + targetRect.Width / 2)
									{
										target++;
									}
								}

								count = range[1] - range[0] + 1; // # of cols to move
								if (target >= 0)
								{
									if (Worksheet.Columns.Move(range[0], count, target))
									{
										movedItems = true;
										// moving column to higher index results in
										// it occupying cols [index-n .. index-1]
										if (range[0] < target)
										{
											target -= count;
										}

										View.Selection.SelectColumns(target, count);
									}
								}
							}

							// DJ or JJ gets the new location only after a successful move.
							if (movedItems) 
							{
								if (isRow)
								{
									View.DJ(Worksheet.Rows[target, target + count - 1]);
								}
								else
								{
									View.JJ(Worksheet.Columns[target, target + count - 1]);
								}
							}
						}
						catch
						{
							if (command != null)
							{
								command.Undo();
							}
						}
					}
					Worksheet.EndInit();
				}
			}

			// UZ and GZ run at the end of every drop, as they do in ZV.
			View.UZ();
			View.GZ();
		}

		protected internal override CursorHint TV(Point point)
		{
			// Disallow takes precedence once a check has failed. While dragging, the cursor
			// follows the mode. While hovering, column hits are tested before row hits, and Move
			// is offered only over a header inside the selection.
			if (!isValid)
			{
				return CursorHint.Disallow;
			}
			if (IsInteracting)
			{
				if (isResizing)
				{
					return isRow ? CursorHint.HorizontalSplit : CursorHint.VerticalSplit;
				}
				return CursorHint.Move;
			}

			// hovering
			Rect cellRect; int column;
			HeaderHit columnHit = View.MK(point, out cellRect, out column);
			if (columnHit == HeaderHit.Resize)
			{
				return CursorHint.VerticalSplit;
			}
			else if (columnHit == HeaderHit.Inside)
			{
				if (View.Selection.ZQ(column))
				{
					return CursorHint.Move;
				}
			}

			int row;
			HeaderHit rowHit = View.XK(point, out cellRect, out row);
			if (rowHit == HeaderHit.Resize)
			{
				return CursorHint.HorizontalSplit;
			}
			else if (rowHit == HeaderHit.Inside)
			{
				if (View.Selection.CQ(row))
				{
					return CursorHint.Move;
				}
			}
			
			return base.TV(point);
		}

		protected internal override void ZV()
		{
			base.ZV();
			// applying the new size may alter scroll offset
			View.UZ();
			View.GZ();
		}

		/// <summary>
		/// Does nothing while moving, and a size of 0 or less shows the hidden text. e.g. a row
		/// header ending at Y 60 that grows from 20 to 32 pixels places the tooltip at Y 72, 5
		/// pixels right of the header.
		/// </summary>
		private void ShowSizeToolTip(Measure size)
		{
			if (!isResizing)
			{
				return;
			}

			string format = isRow ? View.ResizeRowToolTipFormat :
				View.ResizeColumnToolTipFormat;
			string text = size.Amount > 0 ? string.Format(format, size) : SR.GetString(SRID.SizeHidden);
			double x, y;
			if (isRow)
			{
				x = headerRect.Right + 5;
				y = headerRect.Bottom + size.ConvertToPixels() - startSize;
			}
			else
			{
				x = headerRect.Right + size.ConvertToPixels() - startSize;
				y = 0;
			}
			View.RZ(x, y, text, isRow);
		}

		internal override bool DV()
		{
			// DV is true only for a column move, and BV only for a row move.
			return !isResizing && !isRow;
		}

		internal override bool BV()
		{
			return !isResizing && isRow;
		}
	}
}
