using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a row/column header resize or reorder interaction.
	/// </summary>
	class HeaderInteraction : Interaction
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HeaderInteraction"/>
		/// class with the specified parameters.
		/// </summary>
		/// <param name="view">The <see cref="GridView"/> to perform the
		/// interaction on.</param>
		/// <param name="index">Index of the column/row to interact
		/// with.</param>
		/// <param name="column"><b>true</b> to interact with a
		/// column; <b>false</b> to interact with a row.</param>
		/// <param name="bounds">The screen bounds of the interacted
		/// element.</param>
		protected internal HeaderInteraction(
			GridView view,
			int index,
			bool column,
			Rectangle bounds)
			: this(view, index, column, bounds, true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HeaderInteraction"/>
		/// class with the specified parameters.
		/// </summary>
		/// <param name="view">The <see cref="GridView"/> to perform the
		/// interaction on.</param>
		/// <param name="index">Index of the column/row to interact
		/// with.</param>
		/// <param name="column"><b>true</b> to interact with a
		/// column; <b>false</b> to interact with a row.</param>
		/// <param name="bounds">The screen bounds of the interacted
		/// element.</param>
		/// <param name="resize">Specifies whether to resize or move the
		/// element.</param>
		protected internal HeaderInteraction(
			GridView view,
			int index,
			bool column,
			Rectangle bounds,
			bool resize)
			: base(view)
		{
			this.index = index;
			this.column = column;
			this.bounds = bounds;

			this.resize = resize;
			// The interaction starts as allowed, so the cursor is not shown as disallowed before
			// any event has been raised.
			this.resizeIsAllowed = true;
			this.firstMove = true;
		}

		/// <summary>
		/// Handles the mouse down action.
		/// </summary>
		/// <param name="pt">Screen coordinates of the mouse cursor in pixels.
		/// </param>
		/// <param name="button">The mouse button that is pressed.
		/// </param>
		protected internal override void OnMouseDown(Point pt, MouseButtons button)
		{
			base.OnMouseDown(pt, button);

			mouseDownPoint = pt;
			resized = false;

			Measure startSize;
			// When column is true the interaction works on rows throughout: row heights, vertical
			// deltas and the row events. Otherwise it works on column widths and horizontal
			// deltas.
			if (column)
				startSize = Worksheet.Rows[index].Height;
			else
				startSize = Worksheet.Columns[index].Width;

			// The start size is kept in pixels so mouse deltas can be added to it directly. The
			// unit is kept so the result can be converted back to the same unit.
			originalSize = View.GetPixels(startSize);
			originalUnit = startSize.Unit;

			if (resize)
			{
				if (column)
					indicator = new Rectangle(0, bounds.Bottom, View.ClientRectangle.Width, 1);
				else
					indicator = new Rectangle(bounds.Right, 0, 1, View.ClientRectangle.Height);
			}
			else
			{
				indicator = Rectangle.Empty;
			}

			View.Invalidate(indicator);
			// A zero size makes the tooltip show its fallback text instead of a formatted size.
			ShowToolTip((Measure)0.0);
		}

		/// <summary>
		/// Handles the mouse move action.
		/// </summary>
		/// <param name="pt">Screen coordinates of the mouse cursor in pixels.
		/// </param>
		protected internal override void OnMouseMove(Point pt)
		{
			base.OnMouseMove(pt);
			View.Invalidate(indicator);

			int diff = column ? pt.Y - mouseDownPoint.Y : pt.X - mouseDownPoint.X;
			// The screen delta is unscaled and truncated. A drag smaller than one unscaled pixel
			// therefore does not count as a change.
			int ptDiff = (int)View.Unscale(diff);
			if (Math.Abs(ptDiff) > 0)
				resized = true;

			Selection selection = View.Selection;
			int[] rangeToMove = column ? selection.GetSelectedRows() : selection.GetSelectedCols();
			// The selection range is {first, last}, both inclusive. When nothing is selected, one
			// element is assumed.
			int rangeToMoveCount = 1;
			if (rangeToMove != null)
				rangeToMoveCount = rangeToMove[1] - rangeToMove[0] + 1;

			Measure size = null;
			if (resize)
			{
				if (column)
					indicator = new Rectangle(0, bounds.Bottom + diff, View.ClientRectangle.Width, 1);
				else
					indicator = new Rectangle(bounds.Right + diff, 0, 1, View.ClientRectangle.Height);

				// For example, an original 20 px with ptDiff 5 gives 25 px, which is converted
				// back to the original unit before the handler sees it.
				size = View.GetUnits((Measure)(double)(originalSize + ptDiff), originalUnit);

				bool modified;
				if (column)
					resizeIsAllowed = View.RaiseRowsResizing(Worksheet.Rows[index, index + rangeToMoveCount - 1],
						firstMove, out modified, ref size);
				else
					resizeIsAllowed = View.RaiseColumnsResizing(Worksheet.Columns[index, index + rangeToMoveCount - 1], 
						firstMove, out modified, ref size);
			
				// A handler that reports modified ends the interaction at once.
				if (modified)
					CancelInteraction();
			}
			else
			{
				indicator = Rectangle.Empty;

				Rectangle cell;
				int	coordIndex;
				if (column)
				{					
					View.HitTestRow(pt, out cell, out coordIndex);
					// Hovering over an already selected element shows no indicator and keeps its
					// own index as the target.
					if (coordIndex != -1 && !selection.IsRowSelected(coordIndex))
					{
						// A drop in the upper half of a header inserts before it. A drop in the
						// lower half inserts after it, so the index is advanced.
						if (pt.Y < cell.Y + cell.Height / 2)
						{
							indicator = new Rectangle(0, cell.Top - 1, View.ClientRectangle.Width, 3);							
						}
						else
						{
							indicator = new Rectangle(0, cell.Bottom - 1, View.ClientRectangle.Width, 3);
							coordIndex++;
						}
					}
				}
				else
				{															
					View.HitTestColumn(pt, out cell, out coordIndex);
					if (coordIndex != -1 && !selection.IsColumnSelected(coordIndex))
					{
						if (pt.X < cell.X + cell.Width / 2)
						{
							indicator = new Rectangle(cell.Left - 1, 0, 3, View.ClientRectangle.Height);							
						}
						else
						{
							indicator = new Rectangle(cell.Right - 1, 0, 3, View.ClientRectangle.Height);
							coordIndex++;
						}
					}
				}

				bool modified;
				if (column)
					resizeIsAllowed = View.RaiseRowsMoving(Worksheet.Rows[coordIndex, coordIndex + rangeToMoveCount - 1],
						firstMove, out modified);
				else
					resizeIsAllowed = View.RaiseColumnsMoving(Worksheet.Columns[coordIndex, coordIndex + rangeToMoveCount - 1],
						firstMove, out modified);

				if (modified)
					CancelInteraction();
			}

			// Only the first event raised after mouse down reports firstMove as true.
			firstMove = false;
			View.Invalidate(indicator);
			ShowToolTip(size);
		}

		/// <summary>
		/// Handles the mouse up action.
		/// </summary>
		/// <param name="pt">Screen coordinates of the mouse cursor in pixels.
		/// </param>
		/// <param name="button">The mouse button that is released.
		/// </param>
		protected internal override void OnMouseUp(Point pt, MouseButtons button)
		{
			base.OnMouseUp(pt, button);

			int diff = (int)View.Unscale(column ? pt.Y - mouseDownPoint.Y : pt.X - mouseDownPoint.X);
			if (Math.Abs(diff) > 0)
				resized = true;

			// A click with no movement, or a change vetoed by a handler, changes nothing.
			if (resized && resizeIsAllowed)
			{
				if (resize)
				{
					Measure size = View.GetUnits((Measure)(double)(originalSize + diff), originalUnit);

					Selection selection = View.Selection;
					int[] rowToResize = null;
					// The whole selection is resized only when the dragged header lies inside it.
					// Otherwise only the dragged element is resized.
					if (!selection.IsEmpty)
					{
						if (column ? selection.InRow(index) : selection.InColumn(index))
							rowToResize = column ? selection.GetSelectedRows() : selection.GetSelectedCols();
					}
					if (rowToResize == null)
						rowToResize = new int[] { index, index };

					int rangeToResizeCount = rowToResize[1] - rowToResize[0] + 1;
					bool modified;
					if (column)
					{
						// The final event is raised with firstMove false. A handler can still veto
						// the change here or adjust the size.
						resizeIsAllowed = View.RaiseRowsResizing(Worksheet.Rows[index, index + rangeToResizeCount - 1],
							false, out modified, ref size);
					}
					else
					{
						resizeIsAllowed = View.RaiseColumnsResizing(Worksheet.Columns[index, index + rangeToResizeCount - 1],
							false, out modified, ref size);
					}
					if (resizeIsAllowed)
					{
						// All edits are batched between BeginInit and EndInit. If any step throws,
						// the tracked changes are undone and the exception goes no further.
						Worksheet.BeginInit();
						using (var change = Worksheet.TrackChanges())
						{
							try
							{
								RowRange rows = null;
								ColumnRange columns = null;
								// A size of zero or less hides elements instead of setting a size.
								if (size.Amount > 0)
								{
									if (column)
										(rows = Worksheet.Rows[rowToResize[0], rowToResize[1]]).Height = size;
									else
										(columns = Worksheet.Columns[rowToResize[0], rowToResize[1]]).Width = size;
								}
								else
								{
									int resizeIndex;
									// Frozen elements are located by hit testing at the dragged
									// edge, and the others by GetRowAt or GetColumnAt.
									if (index < (column ? Worksheet.FrozenRowCount : Worksheet.FrozenColumnCount))
									{
										Rectangle temp;
										if (column)
											View.HitTestRow(new Point(pt.X, bounds.Bottom + diff), out temp, out resizeIndex);
										else
											View.HitTestColumn(new Point(bounds.Right + diff, pt.Y), out temp, out resizeIndex);
									}
									else
									{
										resizeIndex = column ? View.GetRowAt(bounds.Bottom + diff) :
											View.GetColumnAt(bounds.Right + diff);
									}

									// Everything from just after the element under the edge up to
									// the dragged one is hidden. For example, with index 5 and the
									// edge landing in 2, elements 3 through 5 are hidden. If the
									// edge does not land before index, nothing is hidden and the
									// resized event gets null.
									if (resizeIndex + 1 <= index)
									{
										if (column)
											(rows = Worksheet.Rows[resizeIndex + 1, index]).Style.IsHidden = true;
										else
											(columns = Worksheet.Columns[resizeIndex + 1, index]).Style.IsHidden = true;
									}
								}

								if (column)
									View.RaiseRowsResized(rows);
								else
									View.RaiseColumnsResized(columns);
							}
							catch
							{
                                if (change != null)
									change.Undo();
							}
						}
						Worksheet.EndInit();
					}
				}
				else
				{
					Selection selection = View.Selection;
					int[] selectedRange = column ? selection.GetSelectedRows() : selection.GetSelectedCols();

					Worksheet.BeginInit();
					using (var change = Worksheet.TrackChanges())
					{
						try
						{
							Rectangle cell;
							int coordIndex;
							int coordIndexCount = 0;
							bool movedRange = false;
							if (column)
							{					
								View.HitTestRow(pt, out cell, out coordIndex);
								if (coordIndex != -1 && !selection.IsRowSelected(coordIndex))
								{
									// The same half-cell rule as the move preview decides the
									// target index.
									if (pt.Y >= cell.Y + cell.Height / 2)
										coordIndex++;									
								}

								coordIndexCount = selectedRange[1] - selectedRange[0] + 1;
								
								// A negative target means the pointer is over no header, and no
								// move is attempted.
								if (coordIndex >= 0 && Worksheet.Rows.Move(selectedRange[0],							
									coordIndexCount, coordIndex))
								{
                                    movedRange = true;
									// Moving forward shifts the target back by the moved count.
									// For example, moving 2..3 (count 2) to 6 leaves the block
									// starting at 4.
									if (selectedRange[0] < coordIndex)
										coordIndex -= coordIndexCount;

									View.Selection.SelectRows(coordIndex, coordIndexCount);
								}
							}
							else
							{															
								View.HitTestColumn(pt, out cell, out coordIndex);
								if (coordIndex != -1 && !selection.IsColumnSelected(coordIndex))
								{
									if (pt.X >= cell.X + cell.Width / 2)
										coordIndex++;									
								}

								coordIndexCount = selectedRange[1] - selectedRange[0] + 1;

								if (coordIndex >= 0 && Worksheet.Columns.Move(selectedRange[0], 
									coordIndexCount, coordIndex))
								{
									movedRange = true;
									if (selectedRange[0] < coordIndex)
										coordIndex -= coordIndexCount;

									View.Selection.SelectColumns(coordIndex, coordIndexCount);
								}
							}

							// The moved event is raised only when Move reports success. It covers
							// the range at its new position.
							if (movedRange)
							{
								if (column)
									View.RaiseRowsMoved(
										Worksheet.Rows[coordIndex, coordIndex + coordIndexCount - 1]);
								else
									View.RaiseColumnsMoved(
										Worksheet.Columns[coordIndex, coordIndex + coordIndexCount - 1]);
							}
						}
						catch
						{
                            if (change != null)
								change.Undo();
						}
					}
					Worksheet.EndInit();					
				}
			}

			// The tooltip and indicator are cleared whether or not anything changed.
			View.HideResizeToolTip();
			View.Invalidate(indicator);
		}

		/// <summary>
		/// Paints the interaction cues for a resized/moved grid element.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> object to paint
		/// on.</param>
		/// <param name="bounds">The bounds of the invalidated area.</param>
		protected internal override void DrawExtraGraphics(Graphics g, Rectangle bounds)
		{
			if (indicator.IsEmpty)
				return;

			if (resize)
				g.FillRectangle(View.ResizeIndicatorBrush, indicator);
			else
				g.FillRectangle(View.MoveIndicatorBrush, indicator);
		}

		/// <summary>
		/// Retrieves the appropriate <see cref="CursorHint"/> value for the
		/// specified point.
		/// </summary>
		/// <param name="pt">Screen coordinates of the mouse cursor in pixels.
		/// </param>
		/// <returns>The <see cref="CursorHint"/> value for the specified
		/// point.</returns>
		protected internal override CursorHint DecideCursor(Point pt)
		{
			// A veto from the last raised event overrides every other cursor.
			if (!resizeIsAllowed)
				return CursorHint.Disallow;
			
			if (IsInteracting)
			{
				if (resize)
				{
					if (column)
						return CursorHint.HorizontalSplit;
					return CursorHint.VerticalSplit;
				}

				return CursorHint.Move;
			}

			Rectangle cell;
			int coordIndex;
			HeaderHitTestResult result;
			
			// Column headers are tested before row headers, so a point matching both gets the
			// column cursor.
			result = View.HitTestColumn(pt, out cell, out coordIndex);
			if (result == HeaderHitTestResult.Resize)
				return CursorHint.VerticalSplit;
			else if (result == HeaderHitTestResult.Inside && View.Selection.IsColumnSelected(coordIndex))
				return CursorHint.Move;

			result = View.HitTestRow(pt, out cell, out coordIndex);
			if (result == HeaderHitTestResult.Resize)
				return CursorHint.HorizontalSplit;
			else if (result == HeaderHitTestResult.Inside && View.Selection.IsRowSelected(coordIndex))
				return CursorHint.Move;

			return base.DecideCursor(pt);
		}

		/// <summary>
		/// Stops the interaction.
		/// </summary>
		protected internal override void CancelInteraction()
		{
			base.CancelInteraction();
			View.HideResizeToolTip();
			View.Invalidate(indicator);
		}

		private void ShowToolTip(Measure size)
		{
			// Only resizing shows a size tooltip.
			if (!resize)
				return;

			string format = column ? View.ResizeRowToolTipFormat : View.ResizeColumnToolTipFormat;
            string text = size.Amount > 0 ? string.Format(format, size) : ig.fkn(18678);
			int x, y;

            Size sz = TextRenderer.MeasureText(text, View.Font);

            if (column)
			{
				// For rows, the tooltip sits just right of the row header and 10 px plus its own
				// height above the indicator.
				x = View.EffectiveRowHeaderWidth + 5;
				y = indicator.Bottom - (sz.Height + 10);
			}
			else
			{
				// For columns, the tooltip is roughly centred on the indicator line, with a
				// negative y that places it above the top of the client area.
				x = indicator.Right - (sz.Width + 10) / 2;
				y = -(sz.Height + 10);
			}

			View.ShowResizeToolTip(x, y, text);
		}

		internal override bool SupportsHorizontalAutoScroll() 
		{
			// Auto-scroll is only used while moving, and only along the axis being moved.
			return !resize && !column;
		}

		internal override bool SupportsVerticalAutoScroll() 
		{
			return !resize && column;
		}

		private int index;
		private bool column;
		private Rectangle bounds;
		private bool resize;
		private Point mouseDownPoint;
		private int originalSize;
		private MeasureUnit originalUnit;
		private Rectangle indicator;
		private bool resized;
		private bool resizeIsAllowed;
		private bool firstMove;
	}
}
