using System.Windows.Input;
using System.Windows;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A built-in behavior that activates the magnifier glass.
	/// </summary>
	public class MagnifyBehavior : BehaviorBase
	{
		/// <summary>
		/// Initializes a new instance of the MagnifyBehavior class.
		/// </summary>
		/// <param name="diagram">The diagram the behavior is attached to</param>
		public MagnifyBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		/// <summary>
		/// Handles the MouseDown event.
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected internal override bool OnMouseDown(MouseButtonEventArgs e)
		{
			// Returning true marks the press as handled, so the magnifier is shown at once without
			// starting a draw interaction.
			base.OnMouseDown(e);
			Diagram.SetMagnifier(e.GetPosition(Diagram), true);
			return true;
		}

		/// <summary>
		/// Handles the MouseMove event.
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected internal override void OnMouseMove(MouseEventArgs e)
		{
			Diagram.SetMagnifier(e.GetPosition(Diagram), true);
		}

		/// <summary>
		/// Handles the MouseUp event.
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected internal override void OnMouseUp(MouseButtonEventArgs e)
		{
			// The last argument hides the glass when the button is released.
			Diagram.SetMagnifier(e.GetPosition(Diagram), false);
		}

		/// <summary>
		/// Returns null.
		/// </summary>
		/// <param name="point">Ignored.</param>
		/// <returns>Ignored.</returns>
		public override InteractionState StartDraw(Point point)
		{
			// This behavior never starts a drawing interaction; the glass is driven only by the
			// mouse handlers.
			return null;
		}

		/// <summary>
		/// Returns null.
		/// </summary>
		/// <param name="point">Ignored.</param>
		/// <param name="startInteraction">Ignored.</param>
		/// <returns>Always null.</returns>
		public override Cursor SetMouseCursor(Point point, out bool startInteraction)
		{
			// No cursor and no interaction, so hovering never starts a drag in this mode.
			startInteraction = false;
			return null;
		}
	}
}
