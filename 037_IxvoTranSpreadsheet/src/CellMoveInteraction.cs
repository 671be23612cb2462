using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	
	internal class CellMoveInteraction : Interaction
	{
		/// <summary>
		/// Constructs a new <b>CellMoveInteraction</b> instance for the
		/// specified <b>GridView</b> and starting at the specified cell.
		/// </summary>
		/// <param name="view">The view that uses the interaction.</param>
		/// <param name="cell">The cell that is being moved by this interaction.</param>
		protected internal CellMoveInteraction(GridView view, Cell cell) : base (view)
		{
			if (cell == null) throw new ArgumentNullException("cell");

			Selection selection = view.Selection;
			// A grab point outside the selection is clamped to its nearest edge cell, so the
			// offsets below always fall inside the moved box.
			if (!selection.Contains(cell.Column, cell.Row))
			{
				int column = cell.Column;
				int row = cell.Row;

				if (column < selection.Left)
					column = selection.Left;
				if (column > selection.Right)
					column = selection.Right;

				if (row < selection.Top)
					row = selection.Top;
				if (row > selection.Bottom)
					row = selection.Bottom;

				cell = view.Worksheet.Cells[column, row];
			}

			// These are the grabbed cell's offsets from the box's top-left corner. If the
			// selection is columns 2..5 and the grab is at column 4, the offset is 2 and the width
			// is 4.
			boxOffsetX = cell.Column - selection.Left;
			boxOffsetY = cell.Row - selection.Top;
			boxWidth = selection.Right - selection.Left  + 1;
			boxHeight = selection.Bottom - selection.Top + 1;

			targetColumn = cell.Column;
			targetRow = cell.Row;

			sourceLeft = targetColumn;
			sourceTop = targetRow;
		}

		/// <summary>
		/// Handles the mouse release.
		/// </summary>
		protected internal override void OnMouseDown(Point location, MouseButtons button)
		{
			// Only a left-button release ends the drag.
			if (button != MouseButtons.Left)
				return;

			base.OnMouseDown(location, button);
			View.Invalidate();
		}

		/// <summary>
		/// Handles the mouse move event.
		/// </summary>
		protected internal override void OnMouseMove(Point location)
		{
			base.OnMouseMove(location);

			Cell cell = View.GetNearestCellAt(location);
			targetColumn = cell.Column;
			targetRow = cell.Row;

			View.Invalidate();
		}

		/// <summary>
		/// Moves the selected cells to the target location.
		/// </summary>
		protected internal override void OnMouseUp(Point location, MouseButtons button)
		{
			base.OnMouseUp(location, button);

			Rectangle bounds = CurrentBounds;
			View.Selection.Set(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);

			// This rebuilds the original selection in the same style as CurrentBounds: width and
			// height are Right-Left and Bottom-Top. For example, a source at column 2 with width 4
			// gives Left 2 and Right 5.
			Rectangle cut = new Rectangle(sourceLeft - boxOffsetX, sourceTop - boxOffsetY, boxWidth - 1, boxHeight - 1);
			// When the box was dropped where it started, the selection is reset but no cells are
			// moved and no change is tracked.
			if (cut != bounds)
			{
				Worksheet.BeginInit();
				using (TrackChangesCommand track = Worksheet.TrackChanges())
					try
					{
						// The whole block moves in one call, so the tracked command covers the
						// move as one undoable change.
						Worksheet.CellRanges[cut.Left, cut.Top, cut.Right, cut.Bottom].MoveTo(
							Worksheet.Cells[bounds.Left, bounds.Top]);
					}
					catch
					{
						// If the move fails, the tracked changes are undone and the exception is
						// not rethrown.
						if (track != null)
							track.Undo();
						View.Selection.Set(cut.Left, cut.Top, cut.Right, cut.Bottom);
					}
				Worksheet.EndInit();
			}

			View.Invalidate();
		}

		/// <summary>
		/// Handles the abort of the interaction.
		/// </summary>
		protected internal override void CancelInteraction()
		{
			base.CancelInteraction();
			View.Invalidate();
		}

		/// <summary>
		/// Draws the move indicators arround all panes.
		/// </summary>
		/// <param name="graphics">The graphics object to draw upon.</param>
		/// <param name="clip">The clipping bounds for the <b>Graphics</b>.</param>
		protected internal override void DrawExtraGraphics(Graphics graphics, Rectangle clip)
		{
			if (!IsInteracting)
				return;

			GraphicsContainer container = graphics.BeginContainer();
			graphics.SetClip(clip, CombineMode.Intersect);

			// Each of the four panes gets its own outline; empty panes are skipped.
			for (int i = 0; i < 4; i++)
			{
				Rectangle clientRect = View.GetClientRect(i);
                if (clientRect.Width == 0 || clientRect.Height == 0)
                    continue;

				Rectangle bounds = CurrentBounds;
				Rectangle bc = View.GetRangeRect(
					bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, i);

				GraphicsContainer containerPane = graphics.BeginContainer();
				graphics.SetClip(clientRect, CombineMode.Intersect);

				Rectangle paneClip = clientRect;
				// The outline is trimmed to a slightly enlarged pane, so the sides that run past
				// the pane fall outside the clip and only the visible sides are drawn.
				paneClip.Inflate(10, 10);
				bc.Intersect(paneClip);

				using (Pen pen = new Pen(View.MoveIndicatorBrush, 3.0f))
					graphics.DrawRectangle(pen, bc);

				graphics.EndContainer(containerPane);
			}

			graphics.EndContainer(container);
		}

		/// <summary>
		/// Gets the cursor that should be used when the mouse is moved
		/// over the specified location.
		/// </summary>
		protected internal override CursorHint DecideCursor(Point location)
		{
			return CursorHint.Move;
		}

		/// <summary>
		/// Returns a <b>Rectangle</b> that encompasses the address range
		/// affected by the interaction.
		/// </summary>
		private Rectangle CurrentBounds
		{
			get
			{
				int left = targetColumn - boxOffsetX;
				// Clamping at zero keeps the box inside the sheet when the grab offset would push
				// it past the first row or column.
				if (left < 0)
					left = 0;
				int top = targetRow - boxOffsetY;
				if (top < 0)
					top = 0;

				int right = left + boxWidth - 1;
				if (right > Constants.MaxColumn - 1)
				{
					right = Constants.MaxColumn - 1;
					// At the far edge, the box is shifted back instead of shrunk, so the target
					// area always keeps the source's size.
					left = right - boxWidth + 1;
				}
				int bottom = top + boxHeight - 1;
				if (bottom > Constants.MaxRow - 1)
				{
					bottom = Constants.MaxRow - 1;
					top = bottom - boxHeight + 1;
				}

				return Rectangle.FromLTRB(left, top, right, bottom);
			}
		}
		
		// box x distance
		private int boxOffsetX;
		// box y distance
		private int boxOffsetY;
		// box width
		private int boxWidth;
		// box height
		private int boxHeight;
		// target x
		private int targetColumn;
		// target y
		private int targetRow;
		// source left
		private int sourceLeft;
		// source top
		private int sourceTop;
	}
}
