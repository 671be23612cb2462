/*
 * Forwards an Interaction's mouse down, move, up and cancel to the single ItemLabel given at
 * construction. On each move it also sets interactionTarget's cursor from the label's hint,
 * leaving the cursor untouched when the hint is DontChange.
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Mouse interaction with an item label.
	/// </summary>
	internal class LabelInteraction : Interaction
	{
		ItemLabel label;

		protected internal LabelInteraction(Diagram diagram, ItemLabel label)
			: base(diagram)
		{
			this.label = label;
		}

		protected internal override void OnMouseDown(Point mousePosition, MouseButton mouseButton)
		{
			label.OnMouseDown(mousePosition);
		}

		protected internal override void OnMouseMove(Point mousePosition)
		{
			label.OnMouseMove(mousePosition);
			CursorHint ch = label.SetMouseCursor(mousePosition);
			if (ch != CursorHint.DontChange)
				interactionTarget.Cursor = Diagram.GetCursor(ch);
		}

		protected internal override void OnMouseUp(Point mousePosition, MouseButton mouseButton)
		{
			label.OnMouseUp(mousePosition);
		}

		protected internal override void Cancel()
		{
            label.Cancel();
		}
	}
}
