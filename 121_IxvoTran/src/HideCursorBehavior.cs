using System.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Diagramming.WinForms.Behaviors;
using System.Windows.Forms;
using IxvoTran.Diagramming.WinForms.Controllers;

/// <summary>
/// Behavior that hides the mouse cursor while a mouse button is pressed.
/// </summary>
internal class HideCursorBehavior : BehaviorBase
{
	#region Constructor

	/// <summary>
	/// A simple constructor to set the DiagramView of the DiagramItem associated with it.
	/// </summary>
	protected internal HideCursorBehavior(DiagramView diagramView) : base(diagramView)
	{}

	#endregion

	#region Methods

	/// Occurs when a mouse button is pressed.
	protected internal override void OnMouseDown(Point viewPos, MouseButtons button)
	{
		// Hidden on press and shown again on release or cancel; these calls are counted by
		// Windows, so an unmatched Hide leaves the cursor hidden.
		Cursor.Hide();
		// Repaints the view so the change shows at once.
		DiagramView.Invalidate();
	}

	/// Occurs when a mouse button is released.
	protected internal override void OnMouseUp(Point viewPos, MouseButtons button)
	{
		Cursor.Show();
		DiagramView.Invalidate();
	}

	/// Occurs as the mouse pointer is moved.
	protected internal override void OnMouseMove(Point viewPos)
	{
		base.OnMouseMove(viewPos);
		// Repaints on every move so the view follows the hidden pointer.
		DiagramView.Invalidate();
	}

	public override InteractionState StartDraw(PointF point)
	{
		// Returns null, so this behavior never starts a drawing interaction.
		return null;
	}


	/// <see cref="BehaviorBase.SetMouseCursor"/>
	public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
	{
		startInteraction = false;

		return CursorHint.Crosshair;
	}

	/// <summary>
	/// Shows the mouse cursor again and cancels the drag operation.
	/// </summary>
	protected internal override void CancelDrag()
	{
		// Shows the cursor before cancelling, since a cancelled drag may never reach OnMouseUp.
		Cursor.Show();
		base.CancelDrag();
		DiagramView.Invalidate();
	}
	#endregion
}
