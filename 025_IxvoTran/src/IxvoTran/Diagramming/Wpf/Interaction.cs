using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A mouse interaction a view runs outside the pointer controllers: the manipulator drag,
	/// the magnifier and the lane header resize. Written from its subclasses (MagnifyInteraction,
	/// ManipulatorInteraction, LaneHeaderResizeInteraction).
	/// </summary>
	public abstract class Interaction
	{
		/// <summary>Creates an interaction on a diagram.</summary>
		protected internal Interaction(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>Creates an interaction in a view; its cursor is set on the view.</summary>
		protected internal Interaction(DiagramView view)
			: this(view != null ? view.Diagram : null)
		{
			interactionTarget = new InteractionTarget(view);
		}

		/// <summary>Gets the diagram the interaction works on.</summary>
		public Diagram Diagram
		{
			get { return diagram; }
		}

		/// <summary>Called when a mouse button is pressed.</summary>
		protected internal virtual void OnMouseDown(Point mousePosition, MouseButton mouseButton)
		{
		}

		/// <summary>Called when the mouse moves.</summary>
		protected internal virtual void OnMouseMove(Point mousePosition)
		{
		}

		/// <summary>Called when a mouse button is released.</summary>
		protected internal virtual void OnMouseUp(Point mousePosition, MouseButton mouseButton)
		{
		}

		/// <summary>Called when the interaction is cancelled.</summary>
		protected internal virtual void Cancel()
		{
		}

		/// <summary>Called when a drag is cancelled.</summary>
		protected internal virtual void CancelDrag()
		{
			Cancel();
		}

		/// <summary>The view the interaction shows its cursor and magnifier in.</summary>
		protected InteractionTarget interactionTarget;

		private readonly Diagram diagram;
	}

	/// <summary>
	/// The view an interaction runs in: where its cursor is shown and its magnifier drawn.
	/// </summary>
	public class InteractionTarget
	{
		/// <summary>Creates the target of a view.</summary>
		public InteractionTarget(DiagramView view)
		{
			this.view = view;
		}

		/// <summary>Gets the diagram of the view.</summary>
		public Diagram Diagram
		{
			get { return view != null ? view.Diagram : null; }
		}

		/// <summary>Gets or sets the cursor of the view.</summary>
		public Cursor Cursor
		{
			get { return view != null ? view.Cursor : null; }
			set
			{
				if (view != null)
					view.Cursor = value;
			}
		}

		/// <summary>Shows the magnifier at a point of the diagram, or hides it.</summary>
		public void ShowMagnifier(Point point, bool show)
		{
			if (view == null || view.Diagram == null)
				return;
			view.MagnifierPosition = show ? point : (Point?)null;
			view.Diagram.InvalidateForeground();
		}

		private readonly DiagramView view;
	}
}
