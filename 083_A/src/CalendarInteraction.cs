using System.Windows.Input;

/// <summary>
/// An interaction of the user with the calendar's items that follows the mouse, such as moving or
/// resizing them: it applies each mouse move, and finishes or cancels the modification.
/// </summary>
internal abstract class CalendarInteraction
{
	public abstract void CommitItemMove(MouseEventArgs e, ItemVisuals target);

	public abstract void FinishModification();

	public abstract void OnCancel();
}
