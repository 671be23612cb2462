/*
 * Drives mouse handling for resizing or moving a worksheet object through one of its handles. A
 * press only records the location and button. The DragInteraction is created on the first move
 * while that button is still down, and each move after that goes to it. Release commits the drag,
 * or cancels it and restores positions, while a left click without a drag selects whatever lies
 * under the pointer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxvoTran.ApplicationKit.Common.Wpf;
using SD = System.Diagnostics;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
internal class ResizeInteraction : Interaction
{
	protected internal ResizeInteraction(
		WorkbookView view, 
		MouseToNotationConverter converter,
		InteractiveObject draggedObj,
		int handleIndex)
		: base(view, converter)
	{
		m_draggedObj = draggedObj;
		m_hotHandle = handleIndex;
	}

	protected internal override void OnMouseDown(Point location, MouseButton button)
	{
		base.OnMouseDown(location, button);

		//interaction is not initialized until moved with a button down
		if (m_mouseDownLocation == null)
		{
			// Only the first press is kept; the location is cleared on release, so a second button
			// pressed mid-drag does not replace it.
			m_mouseDownLocation = location;
			m_mouseDownButton = button;
		}
	}

	protected internal override void OnMouseMove(Point location)
	{
		base.OnMouseMove(location);
		if (!this.IsInteracting)
		{
			return;
		}

		if (m_dragInteraction == null)
		{
			//check if the mouse has moved while the button
			//that started the interaction is still pressed
			if (m_mouseDownLocation != null &&
				location != m_mouseDownLocation.Value &&
				IsButtonPressed(m_mouseDownButton))
			{
				// The dragged object is selected first if needed; the check is repeated because
				// FinishEditing can refuse the change or Ctrl can toggle the object out.
				if (!View.Selection.ContainsObject(m_draggedObj))
				{
					SwitchSelectedObject(m_draggedObj, m_mouseDownLocation.Value);
				}
				if(!View.Selection.ContainsObject(m_draggedObj))
				{
					return;
				}

				m_dragInteraction = new DragInteraction(View, this.WorksheetView, m_draggedObj, View.Selection.Objects, m_hotHandle);
				// Shift is read once, when the drag starts.
				m_dragInteraction.KeepRatio = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
				// The drag is started from the recorded press point rather than the current
				// location.
				bool ok = m_dragInteraction.OnMouseDown(m_mouseDownLocation.Value);
				if (m_dragInteraction.IsInvalid() || !ok)
				{
					CleanUpInteraction();
					m_dragInteraction = null;
					return;
				}
			}
		}
		if (m_dragInteraction != null)
		{
			if (m_dragInteraction.IsInvalid())
			{
				CleanUpInteraction();
				m_dragInteraction = null;
				return;
			}
			m_dragInteraction.OnMouseMove(location);
		}
	}

	private bool IsButtonPressed(MouseButton button)
	{
		switch (button)
		{
		case MouseButton.Left:
			// Reads the current device state rather than event data; unknown buttons count as not
			// pressed.
			return Mouse.LeftButton == MouseButtonState.Pressed;
		case MouseButton.Middle:
			return Mouse.MiddleButton == MouseButtonState.Pressed;
		case MouseButton.Right:
			return Mouse.RightButton == MouseButtonState.Pressed;
		case MouseButton.XButton1:
			return Mouse.XButton1 == MouseButtonState.Pressed;
		case MouseButton.XButton2:
			return Mouse.XButton2 == MouseButtonState.Pressed;
		}
		return false;
	}

	protected internal override void OnMouseUp(Point location, MouseButton button)
	{
		base.OnMouseUp(location, button);
		if (m_dragInteraction != null)
		{
			bool difBtn = m_mouseDownButton != button;
			// Releasing another button, never moving, or a refused end point all cancel instead of
			// commit.
			if (difBtn || !m_dragInteraction.MouseMoved || !m_dragInteraction.CanEndDrag(location))
				m_dragInteraction.OnMouseCancel();	// restore item positions
			else
				m_dragInteraction.OnMouseUp(location);
			m_dragInteraction = null;
		}
		else
		{
			if (button == MouseButton.Left)
				DetermineSelectedObject(location);
		}

		m_mouseDownLocation = null;
	}

	private void DetermineSelectedObject(Point location)
	{
		InteractiveObject obj = View.HitTest(location.X, location.Y);
		SwitchSelectedObject(obj, location);
	}
	private void SwitchSelectedObject(InteractiveObject obj, Point location)
	{
		// A null object, from a click on empty space, skips FinishEditing; Ctrl toggles the object
		// in the selection, otherwise it replaces the selection.
		if (obj == null || View.FinishEditing(obj, location))
		{
			if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
				View.Selection.Toggle(obj);
			else
				View.Selection.Change(obj);
		}
	}

	protected internal override CursorHint GetCursorHint(Point location)
	{
		// A hint from an active drag takes precedence unless it is DontChange.
		if (m_dragInteraction != null)
		{
			CursorHint hint = m_dragInteraction.GetCursorHint(location);
			if (hint != CursorHint.DontChange)
				return hint;
		}
		// Indexes outside 0 to 8 fall back to the base hint.
		if (m_hotHandle == 0 || m_hotHandle == 2)
			return CursorHint.DiagonalResize;
		else if (m_hotHandle == 1 || m_hotHandle == 3)
			return CursorHint.CounterDiagonalResize;
		else if (m_hotHandle == 4 || m_hotHandle == 6)
			return CursorHint.VerticalResize;
		else if (m_hotHandle == 5 || m_hotHandle == 7)
			return CursorHint.HorizontalResize;
		else if(m_hotHandle == 8)
			return CursorHint.Move;
		
		return base.GetCursorHint(location);
	}
	protected internal override void OnMouseCancel()
	{
		if (m_dragInteraction != null)
		{
			// An active drag is cancelled and dropped before the base class handles the cancel.
			m_dragInteraction.OnMouseCancel();
			m_dragInteraction = null;
		}

		base.OnMouseCancel();
	}

	private DragInteraction m_dragInteraction;
	private int m_hotHandle;
	private Point? m_mouseDownLocation;
	private MouseButton m_mouseDownButton;
	private InteractiveObject m_draggedObj;
}
}
