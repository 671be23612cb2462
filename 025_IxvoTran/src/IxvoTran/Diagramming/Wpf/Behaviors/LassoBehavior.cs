using System;
using System.Windows;
using System.Windows.Input;
using IxvoTran.Diagramming.Commands;
using IxvoTran.Diagramming.Wpf.Commands;

namespace IxvoTran.Diagramming.Wpf.Behaviors
{
	/// <summary>
	/// A behavior that implements lasso selection and zooming
	/// </summary>
	public class LassoBehavior : BehaviorBase
	{
		private Boolean zoom;
	
		protected internal LassoBehavior(DiagramView diagramView, Boolean zoom)
			: base(diagramView)
		{
			this.Zoom = zoom;
		}

		/// <summary>
		/// When true, when the lasso is released the canvas is zoomed in <br/>
		/// so that the viewport fills the area enclosed by the lasso.<br/>
		/// By default is false, which means the diagram objects enclosed by <br/>
		/// the lasso are selected.
		/// </summary>
		public Boolean Zoom
		{
			get
			{
				return this.zoom;
			}
			set
			{
				this.zoom = value;
			}
		}
		
		/// <summary>
		/// Only a button mapped to the Zoom action gets a lasso here; any other button keeps the
		/// base behavior, so panning or other mappings still work.
		/// </summary>
		protected internal override InteractionState StartDrawCommon(Point point, MouseButton button)
		{
			// When Zoom is false the Selection receives no callback and the enclosed items are
			// selected instead.
			if ( this.diagramView.ButtonMappedTo(button, MouseButtonActions.Zoom) )
				return new InteractionState(
						new Commands.Selection(
							this.diagramView.Diagram,
							this.Zoom ? new Action<Rect,Boolean>(this.diagramView.ZoomToRect) : null,
							true),
						NodeAdjustmentHandle.Move,
						Commands.Action.Create);
			else
				return base.StartDrawCommon(point, button);
		}

		/// <summary>
		/// Every plain draw starts a lasso, whatever lies under the point, so dragging from a node
		/// selects rather than moves it.
		/// </summary>
		public override InteractionState StartDraw(Point point)
		{
			return new InteractionState(
				new Commands.Selection(
					this.diagramView.Diagram,
					this.Zoom ? new Action<Rect, Boolean>(this.diagramView.ZoomToRect) : null,
					true),
				NodeAdjustmentHandle.Move,
				Commands.Action.Create);
		}


		public override CursorHint SetMouseCursor(Point point, out Boolean startInteraction)
		{
			this.CurrentCursor = CursorHint.Pointer;
			// Reporting false keeps the hover from starting an interaction, and the cursor stays
			// the standard pointer even over items.
			startInteraction = false;
			return this.CurrentCursor;
		}
	}
}
