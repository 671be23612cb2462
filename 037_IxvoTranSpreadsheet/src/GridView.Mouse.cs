using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Mouse input of the grid view: a press starts the interaction HitTest finds at the point
	/// (outline, header resize or move, object, fill handle, cell move, selection), moves drive it
	/// and auto-scroll, the release ends it; the click events are raised on the release. The wheel
	/// scrolls three rows, a double click edits the active cell. No part holds these overrides;
	/// written from the interactions they drive.
	/// </summary>
	internal partial class GridView
	{
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			lastInputTime = DateTime.Now;
			if (worksheet == null || !Enabled)
				return;

			if (!Focused && !(inputControl != null && inputControl.ContainsFocus))
				Focus();

			if (currentInteraction != null && currentInteraction.IsInteracting)
				return;

			mouseDownClicks = e.Clicks;
			mouseDownLocation = e.Location;
			currentInteraction = HitTest(e.Location);
			if (currentInteraction != null)
			{
				currentInteraction.OnMouseDown(e.Location, e.Button);
				if (!currentInteraction.IsInteracting)
					currentInteraction = null;
			}
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (worksheet == null)
				return;

			if (currentInteraction != null && currentInteraction.IsInteracting)
			{
				currentInteraction.OnMouseMove(e.Location);
				if (currentInteraction != null && currentInteraction.SupportsAutoScroll())
					UpdateScrollZone(e.Location, currentInteraction.SupportsHorizontalAutoScroll(), currentInteraction.SupportsVerticalAutoScroll());
				Invalidate();
			}

			UpdateInteractionCursor(e.Location);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (worksheet == null)
				return;

			Interaction interaction = currentInteraction;
			currentInteraction = null;
			if (interaction != null && interaction.IsInteracting)
				interaction.OnMouseUp(e.Location, e.Button);
			StopAutoScroll();

			RaiseClickEvents(e);
			Invalidate();
		}

		private void RaiseClickEvents(MouseEventArgs e)
		{
			if (Math.Abs(e.X - mouseDownLocation.X) > 2 || Math.Abs(e.Y - mouseDownLocation.Y) > 2)
				return;

			if (e.X <= EffectiveRowHeaderWidth && e.Y > EffectiveColumnHeaderHeight)
			{
				int row = RowFromPoint(e.Y);
				if (row != -1)
					OnRowClicked(new IndexMouseEventArgs(row, e.Button, e.X, e.Y, mouseDownClicks));
				return;
			}

			if (e.Y <= EffectiveColumnHeaderHeight && e.X > EffectiveRowHeaderWidth)
			{
				int column = ColumnFromPoint(e.X);
				if (column != -1)
					OnColumnClicked(new IndexMouseEventArgs(column, e.Button, e.X, e.Y, mouseDownClicks));
				return;
			}

			InteractiveObject obj = GetObjectAt(e.X, e.Y);
			if (obj != null)
			{
				OnObjectClicked(new GenericMouseEventArgs<InteractiveObject>(obj, e.Button, e.X, e.Y, mouseDownClicks));
				return;
			}

			Cell cell = GetCellAt(e.Location);
			if (cell != null)
				OnCellClicked(new GenericMouseEventArgs<Cell>(cell, e.Button, e.X, e.Y, mouseDownClicks));
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (worksheet == null || e.Button != MouseButtons.Left)
				return;
			if (e.X <= EffectiveRowHeaderWidth || e.Y <= EffectiveColumnHeaderHeight)
				return;

			Cell cell = GetCellAt(e.Location);
			if (cell == null || EffectiveActiveCell == null)
				return;

			bxb = false;
			BeginEdit(EffectiveActiveCell);
			if (inputControl != null)
			{
				if (inputTextBox != null)
					inputTextBox.SelectionStart = inputTextBox.Text.Length;
				inputControl.Focus();
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (worksheet == null)
				return;
			int rows = -Math.Sign(e.Delta) * 3;
			if ((ModifierKeys & Keys.Shift) != 0)
				SetScrollX(Math.Max(0, scrollX + rows));
			else
				SetScrollY(Math.Max(0, scrollY + rows));
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (currentInteraction == null || !currentInteraction.IsInteracting)
				Cursor = GetCursor(CursorHint.Pointer);
		}
	}
}
