/*
 * Resizes a table row by dragging, with undo and events. OnMouseDown records the pointer's Y in
 * the table's item coordinates. OnMouseMove starts only after a one-millimetre drag and then
 * applies each vertical delta to the row. OnMouseUp commits the command, and Cancel restores the
 * height recorded at construction. It draws nothing and reports no hit, yet asks for all mouse
 * messages.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Commands;

#pragma warning disable 1591

sealed class TableRowResizeManipulator : Manipulator
{
	int rowIndex;
	TableNode table;
	TableNode.Row row;
	double originalHeight;
	double lastY, currentY;
	bool mouseDown;
	bool resizing;
	ResizeTableRowCmd resizeCmd;

	public TableRowResizeManipulator(TableNode tnode, int row)
		: base(tnode)
	{
		table = tnode;
		rowIndex = row;
		this.row = tnode.Rows[row];
		originalHeight = this.row.Height;
	}

	public override void OnClick(Point p)
	{
	}

	public override bool HitTest(Point p)
	{
		return false;
	}

	public override void Draw(DrawingContext dc)
	{
	}

	public override void AddToRepaintRect(ref Rect r)
	{
	}

	public override bool NeedsMouseMessages(Point p)
	{
		return true;
	}

	public override CursorHint SetMouseCursor(Point p)
	{
		// Picks the cursor by 45-degree band of the rotation angle, so 60 gives HorizontalResize;
		// angles of 135 or more, or below -180, get VerticalResize.
		if (table.GetRotationAngle() != 0)
		{
			double angle = table.GetRotationAngle();
			if (angle >= -180 && angle < -135)
				return CursorHint.CounterDiagonalResize;
			if (angle >= -135 && angle < -90)
				return CursorHint.HorizontalResize;
			if (angle >= -90 && angle < -45)
				return CursorHint.DiagonalResize;
			if (angle >= -45 && angle < 0)
				return CursorHint.VerticalResize;
			if (angle >= 0 && angle < 45)
				return CursorHint.CounterDiagonalResize;
			if (angle >= 45 && angle < 90)
				return CursorHint.HorizontalResize;
			if (angle >= 90 && angle < 135)
				return CursorHint.DiagonalResize;

			return CursorHint.VerticalResize;
		}
		else
			return CursorHint.VerticalResize;
	}

	public override bool SupportClipping()
	{
		return false;
	}

	public override void OnMouseDown(Point p)
	{
		base.OnMouseDown(p);
		Point pitem = table.TransformDiagramToItem(p);
		mouseDown = true;

		// last and current mouse position
		currentY = lastY = pitem.Y;
	}

	public override void OnMouseMove(Point p)
	{
		base.OnMouseMove(p);
		if (!mouseDown)
			return;

		Point pItem = table.TransformDiagramToItem(p);
		currentY = pItem.Y;

		if (!resizing)
		{
			// Below this threshold a click neither creates a command nor changes the height.
			double minEps = Constants.GetMillimeter(table.MeasureUnit);
			if (Math.Abs(currentY - lastY) >= minEps)
			{
				resizing = true;
				resizeCmd = new ResizeTableRowCmd(table, row);
			}
		}

		if (resizing)
		{
			double oldh = row.Height;
			// Clamps the height at one millimetre, so a height of 10 dragged by -15 becomes one
			// millimetre, not -5.
			row.SetHeight(Math.Max(Constants.GetMillimeter(table.Parent.MeasureUnit), row.Height + (currentY - lastY)));

			bool canc;
			// A false return rolls back this move only, while a set cancel flag undoes the whole
			// drag through Cancel.
			if (!table.Parent.RaiseTableRowResizing(table, rowIndex, p, MouseButton.None, out canc))
				row.SetHeight(oldh);
			if (canc)
				Cancel();

			// lastY advances only when the height changed, so a rejected move keeps its delta
			// pending.
			if (oldh != row.Height)
				lastY = currentY;
		}
	}

	public override void OnMouseUp(Point p)
	{
		base.OnMouseUp(p);

		if (resizing)
		{
			table.Parent.UndoManager.PushDo(resizeCmd);
			table.Parent.RaiseTableRowResized(table, rowIndex, p, MouseButton.None);
		}
		mouseDown = false;
		resizing = false;
	}

	public override void Cancel()
	{
		base.Cancel();
		if (resizing)
		{
			mouseDown = false;
			resizing = false;
			row.SetHeight(originalHeight);
			// OnMouseUp pushes only while resizing, which is now false, so this command never
			// reaches the undo stack.
			resizeCmd = null;		// cancel the resizing command
		}
	}
}
