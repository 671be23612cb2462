using System;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Diagramming.WinForms.Behaviors;
using IxvoTran.Diagramming.WinForms.Controllers;
using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Interacts with the mouse to accept user input for nodes
	/// interactions.
	/// </summary> 
	public class DrawNodesBehavior<T> : BehaviorBase where T : DiagramNode
	{
		public DrawNodesBehavior(DiagramView diagramView, Func<Diagram, T> nodeFactory)
		: base(diagramView)
		{
			m_nodeFactory = nodeFactory;
		}

		#region Methods

		/// <summary>
		/// Occurs when the left mouse button is pressed.
		/// </summary>
		public override InteractionState StartDraw(PointF point)
		{
			DiagramItem item = Diagram.ActiveItem;
			// Handles are hit-tested only on the active item and only when it is interactive;
			// otherwise a press always starts a new node.
			AdjustmentHandle handle = item != null && Diagram.IsItemInteractive(item)
									  ? item.HitTestHandle(point, 0) : null;

			if (handle != null)
				return new InteractionState(item, handle, InteractionState.Action.Modify);

			// The new node is sized by dragging its bottom-right corner, so the press point
			// becomes its top-left.
			return new InteractionState(CreateNode(),
				NodeAdjustmentHandle.ResizeBottomRight,
				InteractionState.Action.Create);
		}

		/// <summary>
		/// Returns the proper mouse cursor that is displayed during the interaction.
		/// </summary>
		public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
		{
			// True means the press is handled here; it is cleared only on empty space, where only
			// the crosshair is shown.
			startInteraction = true;
			if (SetDragAreaCursor(point))
				return CurrentCursor;

			// if the mouse hits a resize handle, we should modify an existing node
			AdjustmentHandle handle = Diagram.ActiveItem != null && Diagram.IsItemInteractive(Diagram.ActiveItem)
				? Diagram.ActiveItem.HitTestHandle(point, 0) : null;
			if (handle != null)
			{
				// Handles of the active item are checked before those of the auto-handles item, so
				// the active item wins where both overlap.
				SetModfCursor(point, handle, true, false);
				return CurrentCursor;
			}
			else if (DiagramView.AutoHandlesItem != null)
				handle = DiagramView.AutoHandlesItem.HitTestHandle(point, 0);

			if (handle != null)
			{
				SetModfCursor(point, handle, false, true);
				return CurrentCursor;
			}

			CurrentCursor = CursorHint.Crosshair;

			startInteraction = false;
			return CurrentCursor;
		}

		/// <summary>
		/// Create a new node and inserts it into the Diagram.Nodes collection.
		/// </summary>
		protected internal virtual DiagramNode CreateNode()
		{
			return m_nodeFactory(Diagram);
		}

		[SuppressMessage("Usage", "AV2208:Do not use lambda capturing & base class methods", Justification = "Normal scenario for DrawNodesBehaviors")]
		public override SinglePointerController SelectController(InputState state)
		{
			// Drags shorter than 4 units produce no controller, so a plain click does not create a
			// node.
			if (state.DragDistance < 4)
				return null;

			// Controllers chosen by the base class take priority; node creation is the fallback.
			SinglePointerController ctrl = base.SelectController(state);
			if (ctrl != null)
				return ctrl;

			// The factory is wrapped so an override of CreateNode is honoured by the controller.
			return new NodeCreationController(Diagram, () => CreateNode());
		}
		#endregion

		readonly Func<Diagram, T> m_nodeFactory;
	}
}
