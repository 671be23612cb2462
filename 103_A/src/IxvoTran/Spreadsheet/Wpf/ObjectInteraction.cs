/*
 * Handles mouse input for one interactive object, given as item and the hit code it was grabbed
 * at. A press records the point and button. A move with that button still held selects the object
 * if needed and starts a WorkbookControllerMoveObjectsInCell drag over the whole selection, which
 * later moves feed. Release completes or cancels that drag, a left click without a drag changes
 * the selection instead, and cancelling aborts any drag in progress.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class ObjectInteraction : Interaction
	{
		protected internal ObjectInteraction(WorkbookView wview, WorksheetView sview, InteractiveObject item, int hit)
			: base(wview, sview)
		{
			this.item = item;
			this.hit = hit;
		}

		protected internal override void OnMouseDown(Point p, MouseButton button)
		{
			base.OnMouseDown(p, button);

			// Only the first press is kept until mouse up clears it, so a second button pressed
			// mid-gesture does not move the anchor.
			if (!this.mouseDown.HasValue)
			{
				this.mouseDown = p;
				this.mouseButton = button;
			}
		}

		protected internal override void OnMouseMove(Point p)
		{
			base.OnMouseMove(p);

			if (!IsInteracting)
				return;

			if (this.interaction == null)
			{
				// A drag starts only once the pointer has left the press point while the original
				// button is still down.
				if (this.mouseDown.HasValue &&
					p != this.mouseDown.Value &&
					IsMouseButtonPressed(this.mouseButton))
				{
					if (!View.Selection.ContainsObject(item))
					{
						ChangeSelection(item, this.mouseDown.Value);
					}

					// If the selection still lacks the item, for example because
					// RaiseObjectSelecting returned false, no drag starts.
					if (!View.Selection.ContainsObject(item))
						return;

					this.interaction = new WorkbookControllerMoveObjectsInCell(View, this.WorksheetView, this.item, View.Selection.Objects, this.hit);
					// The Shift state at drag start sets KeepRatio for the whole drag.
					this.interaction.KeepRatio = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;

					bool started = this.interaction.Start(this.mouseDown.Value);
					if (this.interaction.IsCancelRequested() || !started)
					{
						EndInteraction();
						this.interaction = null;
						return;
					}
				}
			}

			// Also runs in the same call that started the drag, so the first move is applied at
			// once.
			if (this.interaction != null)
			{
				if (this.interaction.IsCancelRequested())
				{
					EndInteraction();
					this.interaction = null;
				}
				else
					this.interaction.Move(p);
			}
		}

		private bool IsMouseButtonPressed(MouseButton button)
		{
			switch (button)
			{
				case MouseButton.Left:
					return Mouse.LeftButton == MouseButtonState.Pressed;
				case MouseButton.Middle:
					return Mouse.MiddleButton == MouseButtonState.Pressed;
				case MouseButton.Right:
					return Mouse.RightButton == MouseButtonState.Pressed;
				case MouseButton.XButton1:
					return Mouse.XButton1 == MouseButtonState.Pressed;
				case MouseButton.XButton2:
					return Mouse.XButton2 == MouseButtonState.Pressed;
				default:
					return false;
			}
		}

		protected internal override void OnMouseUp(Point p, MouseButton button)
		{
			base.OnMouseUp(p, button);

			if (this.interaction != null)
			{
				// The drag commits only if released with the button that started it, after real
				// movement, at a point CanAdjust accepts; otherwise it is cancelled.
				if (this.mouseButton != button || !this.interaction.MouseMoved || !this.interaction.CanAdjust(p))
					this.interaction.Cancel();
				else
					this.interaction.Complete(p);

				this.interaction = null;
			}
			else if (button == MouseButton.Left)
			{
				ProcessMouseSelection(p);
			}

			this.mouseDown = null;
		}

		/// <summary>
		/// Processes click on an object to select it.
		/// </summary>
		private void ProcessMouseSelection(Point p)
		{
			InteractiveObject hit = View.GetObjectAt(p.X, p.Y);

			ChangeSelection(hit, p);
		}

		private void ChangeSelection(InteractiveObject obj, Point p)
		{
			// A null object bypasses the selecting event and goes straight to Toggle or Change.
			if (obj == null || View.RaiseObjectSelecting(obj, p))
			{
				bool toggle = (Keyboard.Modifiers & ModifierKeys.Control) > 0;
				if (toggle)
					View.Selection.Toggle(obj);
				else
					View.Selection.Change(obj);
			}
		}

		protected internal override CursorHint GetCursorHint(Point p)
		{
			if (this.interaction != null)
			{
				CursorHint cursorHint = this.interaction.GetCursor(p);
				if (cursorHint != CursorHint.DontChange)
					return cursorHint;
			}

			// An active drag's cursor wins unless it is DontChange; otherwise the cursor follows
			// the hit code, and codes outside 0 to 8 fall back to the base hint.
			if (this.hit == 0 || this.hit == 2)
				return CursorHint.DiagonalResize;
			else if (this.hit == 1 || this.hit == 3)
				return CursorHint.CounterDiagonalResize;
			else if (this.hit == 4 || this.hit == 6)
				return CursorHint.VerticalResize;
			else if (this.hit == 5 || this.hit == 7)
				return CursorHint.HorizontalResize;
			else if (this.hit == 8)
				return CursorHint.Move;

			return base.GetCursorHint(p);
		}

		protected internal override void OnCancel()
		{
			// Cancel combined interaction
			if (this.interaction != null)
			{
				this.interaction.Cancel();
				this.interaction = null;
			}

			base.OnCancel();
		}

		/// <summary>
		/// Null when no press is pending; cleared on every mouse up.
		/// </summary>
		private Point? mouseDown;
		private MouseButton mouseButton;

		/// <summary>
		/// Null until a drag starts, and set back to null after it completes or is cancelled.
		/// </summary>
		private WorkbookControllerMoveObjectsInCell interaction;
		private InteractiveObject item;
		private int hit;
	}
}
