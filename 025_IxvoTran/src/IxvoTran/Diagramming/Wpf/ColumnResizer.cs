/*
 * Lets the user drag a table node's column to a new width. A mouse down records the pointer's X in
 * item coordinates, and a drag only starts once the pointer has moved at least GetMillimeter of
 * the node's unit, which also creates a ResizeTableColumnCmd. Each later move adds the X change to
 * the width, keeps it only if RaiseTableColumnResizingEvent returns true, and may cancel. Mouse up
 * passes the command to the parent's undo manager.
 */
using System;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf.Commands;

namespace IxvoTran.Diagramming.Wpf
{
	internal sealed class ColumnResizer : Manipulator
	{
		int columnIndex;
		TableNode node;
		TableNode.Column column;
		double startWidth;
		double last;
		double current;
		bool mouseDown;
		bool resizing;
		bool autoWidth;
		ResizeTableColumnCmd cmd;

		public ColumnResizer(TableNode node, int columnIndex)
			: base(node)
		{
			this.node = node;
			this.columnIndex = columnIndex;
			column = node.Columns[columnIndex];

			// Saved so Cancel can put back the width and AutoWidth style from before the drag.
			startWidth = column.Width;
			autoWidth = column.ColumnStyle ==
				ColumnStyle.AutoWidth;
		}

		public override void OnClick(Point point)
		{
		}

		public override bool HitTest(Point point)
		{
			return false;
		}

		public override void Draw(DrawingContext graphics)
		{
		}

		public override void AddToRepaintRect(ref Rect rect)
		{
		}

		public override bool NeedsMouseMessages(Point point)
		{
			return true;
		}

		public override CursorHint SetMouseCursor(Point point)
		{
			// Rotation picks the cursor in 45-degree bands: 60 lies in [45, 90) and gives
			// VerticalResize, while 135 and above fall through to HorizontalResize.
			if (node.GetRotationAngle() != 0)
			{
				double hRot = node.GetRotationAngle();

				if (hRot >= -180 && hRot < -135)
					return CursorHint.DiagonalResize;
				else if (hRot >= -135 && hRot < -90)
					return CursorHint.VerticalResize;
				else if (hRot >= -90 && hRot < -45)
					return CursorHint.CounterDiagonalResize;
				else if (hRot >= -45 && hRot < 0)
					return CursorHint.HorizontalResize;
				else if (hRot >= 0 && hRot < 45)
					return CursorHint.DiagonalResize;
				else if (hRot >= 45 && hRot < 90)
					return CursorHint.VerticalResize;
				else if (hRot >= 90 && hRot < 135)
					return CursorHint.CounterDiagonalResize;
				else
					return CursorHint.HorizontalResize;
			}
			else
				return CursorHint.HorizontalResize;
		}

		public override bool SupportClipping()
		{
			return false;
		}

		public override void OnMouseDown(Point mousePosition)
		{
			base.OnMouseDown(mousePosition);

			Point working = node.TransformDiagramToItem(mousePosition);

			mouseDown = true;
			current = last = working.X;
		}

		public override void OnMouseMove(Point mousePosition)
		{
			base.OnMouseMove(mousePosition);
			if (!mouseDown)
				return;

			Point working = node.TransformDiagramToItem(mousePosition);
			current = working.X;

			if (!resizing)
			{
				double minWidth = Constants.GetMillimeter(node.MeasureUnit);

				// Small jitter after the click starts no resize and creates no command.
				if (Math.Abs(current - last) >= minWidth)
				{
					resizing = true;
					cmd = new ResizeTableColumnCmd(node, column);
				}
			}

			if (resizing)
			{
				// Once dragged, the column stops sizing itself automatically.
				if (column.ColumnStyle == ColumnStyle.AutoWidth)
					column.ColumnStyle = ColumnStyle.FixedWidth;

				double oldWidth = column.Width;

				// The width never drops below GetMillimeter of the parent's unit; a width of 10
				// and a move of 3 gives 13.
				column.Width = Math.Max(
					Constants.GetMillimeter(node.Parent.MeasureUnit),
					column.Width + (current - last));

				bool cancel;
				if (!node.Parent.RaiseTableColumnResizingEvent(node, columnIndex, mousePosition, MouseButton.None, out cancel))
					column.Width = oldWidth;
				if (cancel)
					this.Cancel();

				// last only advances when the width changed, so while clamped or vetoed, the
				// pointer offset keeps building from the last applied point.
				if (oldWidth != column.Width)
					last = current;
			}
		}

		public override void OnMouseUp(Point mousePosition)
		{
			base.OnMouseUp(mousePosition);

			if (resizing)
			{
				node.Parent.UndoManager.ExecuteCommand(cmd);
				node.Parent.RaiseTableColumnResizedEvent(node, columnIndex, mousePosition, MouseButton.None);
			}

			mouseDown = false;
			resizing = false;
		}

		public override void Cancel()
		{
			base.Cancel();

			// Before the threshold is passed nothing was changed, so there is nothing to restore.
			if (resizing)
			{
				mouseDown = false;
				resizing = false;

				column.Width = startWidth;
				if (autoWidth)
					column.ColumnStyle = ColumnStyle.AutoWidth;

				cmd = null;
			}
		}
	}
}
