/*
 * Lets the user drag a table row's height with the mouse, acting as a manipulator bound to one
 * TableNode row. OnMouseDown records the pointer's Y in item coordinates, and OnMouseMove starts
 * resizing only after the pointer has moved at least a millimeter. From then on, each move changes
 * the height by the movement and raises the resizing event. OnMouseUp then records a
 * ResizeTableRowCmd with the undo manager and raises the resized event, while Cancel restores the
 * height captured at construction.
 */
using System;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf.Commands;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Resizes table rows.
	/// </summary>
	sealed class RowResizer: Manipulator
	{
		private int rowIndex;
		private TableNode node;
		private TableNode.Row row;
		double startHeight;
		/// <summary>
		/// Y positions in item coordinates; last is the point the next height change is measured
		/// from.
		/// </summary>
		double last, current;
		bool mouseDown = false;
		bool resizing = false;
		ResizeTableRowCmd cmd;

        /// <summary>
        /// Instantiates a new instance of the RowResizer class.
        /// </summary>
		public RowResizer(TableNode node, int rowIndex)
			:
			base(node)
		{
			this.node = node;
			this.rowIndex = rowIndex;
			this.row = node.Rows[rowIndex];
			this.startHeight = this.row.Height;
		}

		public override void OnClick(Point point)
		{
			// Do nothing
		}

		public override bool HitTest(Point point)
		{
			return false;
		}

		public override void Draw(DrawingContext graphics)
		{
			// Do nothing
		}

		public override void AddToRepaintRect(ref Rect rect)
		{
			// Do nothing
		}

		public override bool NeedsMouseMessages(Point point)
		{
			return true;
		}

		public override CursorHint SetMouseCursor(Point point)
		{
			if (node.GetRotationAngle() != 0)
			{
				double angle = node.GetRotationAngle();
				// Each 45-degree band picks a cursor, so a rotation of 60 gives HorizontalResize;
				// angles of 135 or more fall through to VerticalResize.
				if (angle >= -180 && angle < -135) return CursorHint.CounterDiagonalResize;
				else if (angle >= -135 && angle < -90) return CursorHint.HorizontalResize;
				else if (angle >= -90 && angle < -45) return CursorHint.DiagonalResize;
				else if (angle >= -45 && angle < 0) return CursorHint.VerticalResize;
				else if (angle >= 0 && angle < 45) return CursorHint.CounterDiagonalResize;
				else if (angle >= 45 && angle < 90) return CursorHint.HorizontalResize;
				else if (angle >= 90 && angle < 135) return CursorHint.DiagonalResize;
				else return CursorHint.VerticalResize;
			}
			else
				return CursorHint.VerticalResize;
		}

		public override bool SupportClipping()
		{
			return false;
		}

		public override void OnMouseDown(Point mousePosition)
        {
			base.OnMouseDown(mousePosition);
			Point mp =  node.TransformDiagramToItem(mousePosition);
			mouseDown = true;
			this.current = this.last = mp.Y;
		}

		public override void OnMouseMove(Point mousePosition)
		{
			base.OnMouseMove (mousePosition);

			if (!mouseDown)
				return;

			Point mp =  node.TransformDiagramToItem(mousePosition);
			current = mp.Y;

			if (!resizing)
			{
				// The one-millimeter threshold keeps a plain click from starting a resize or
				// creating a command.
				double delta = Constants.GetMillimeter(node.MeasureUnit);

				if (Math.Abs(current - last) >= delta)
				{
					this.resizing = true;
					cmd = new ResizeTableRowCmd(node, row);
				}
			}

			if (resizing)
			{
				// This local shadows the field and holds this move's starting height, so a
				// rejected event undoes only this step.
				double startHeight = row.Height;

				// A row is never made shorter than one millimeter in the diagram's unit.
				row.SetHeight(Math.Max(
					Constants.GetMillimeter(node.Parent.MeasureUnit),
					row.Height + (current - last)));

				bool supported;
				if (!node.Parent.RaiseTableRowResizingEvent(
					node, rowIndex, mousePosition, MouseButton.None, out supported))
				{
					row.SetHeight(startHeight);
				}

				if (supported)
					Cancel();

				// When the height did not change, last stays put, so the pointer's movement keeps
				// building up from that point.
				if (startHeight != row.Height)
					this.last = this.current;
			}
		}

		public override void OnMouseUp(Point mousePosition)
		{
			base.OnMouseUp (mousePosition);

			if (resizing)
			{
				node.Parent.UndoManager.ExecuteCommand(cmd);
				node.Parent.RaiseTableRowResizedEvent(node, rowIndex, mousePosition, MouseButton.None);
			}

			mouseDown = false;
			resizing = false;
		}

		public override void Cancel()
		{
			base.Cancel ();

			// Outside an active resize, Cancel leaves the row and flags untouched.
			if (this.resizing)
			{
				this.mouseDown = false;
				this.resizing = false;
				this.row.SetHeight(this.startHeight);
				this.cmd = null;
			}
		}
	}
}
