using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Diagramming.WinForms.Behaviors;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Interacts with the mouse to draw a selection lasso.
	/// </summary>
	public class LassoBehavior : BehaviorBase
	{
		#region Constructor
		/// <summary>
		/// A simple constructor to set the DiagramView of the DiagramItem 
		/// associated with it.
		/// </summary>
		protected internal LassoBehavior(DiagramView diagramView, bool zoom)
			: base(diagramView)
		{
			Zoom = zoom;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets whether the selection will zoom-in as soon as the user releases the mouse button.
		/// </summary>
		public bool Zoom
		{
			get { return m_zoom; }
			set { m_zoom = value; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Occurs when a mouse button is pressed.
		/// </summary>
		/// <param name="point">The mouse pointer location in client coordinates.</param>
		/// <param name="button">The mouse buttons used during the operation.</param>
		protected internal override InteractionState StartDrawCommon(PointF point, MouseButtons button)
		{
			// Only the button mapped to lasso selection starts a lasso here; other buttons get the
			// base handling.
			if (DiagramView.CheckButton(button, MouseButtonActions.LassoSelect))
				return new InteractionState(new Selection(this.Diagram, true, Zoom ? DiagramView : null), NodeAdjustmentHandle.Move, InteractionState.Action.Create);

			return base.StartDrawCommon(point, button);
		}

		/// <see cref="BehaviorBase.StartDraw"/>
		public override InteractionState StartDraw(PointF point)
		{
			// Every press starts a lasso, with zoom decided by the Zoom flag at that moment.
			return new InteractionState(new Selection(this.Diagram, true, Zoom ? DiagramView : null), NodeAdjustmentHandle.Move, InteractionState.Action.Create);
		}


		/// <summary>
		/// Returns the proper mouse cursor that is displayed during the interaction.
		/// </summary>
		public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
		{
			CurrentCursor = CursorHint.Crosshair;

			// Always false, so the cursor never signals that the press starts an interaction by
			// itself.
			startInteraction = false;
			return CurrentCursor;
		}

		#endregion

		bool m_zoom;
	}
}
