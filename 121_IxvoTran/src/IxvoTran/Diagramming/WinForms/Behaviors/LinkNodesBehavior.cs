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
	/// Interacts with the mouse to accept user input for node or link
	/// creation or modification.
	/// </summary>
	public class LinkNodesBehavior<T> : BehaviorBase where T : DiagramNode
	{
		/// <summary>
		/// A simple constructor to set the DiagramView of the DiagramItem associated with it.
		/// </summary>
		#region Constructor

		public LinkNodesBehavior(DiagramView diagramView, Func<Diagram, T> nodeFactory)
			: base(diagramView) 
		{
			m_nodeFactory = nodeFactory;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Occurs when the left mouse button is down.
		/// </summary>
		public override InteractionState StartDraw(PointF point)
		{
			DiagramItem item = Diagram.ActiveItem;
			DiagramNode node = Diagram.GetNodeAt(point);

			// The user may want to resize the node instead of drawing the link
			if (((DiagramView.ModifierKeyActions.ToKeys(ModifierKeyAction.OverrideBehavior)
				& Control.ModifierKeys)) == 0)
			{
				AdjustmentHandle handle = item != null && Diagram.IsItemInteractive(item)
										  ? item.HitTestHandle(point, 0) : null;

				if (handle != null)
					return new InteractionState(item, handle, InteractionState.Action.Modify);
			}

			// A node that accepts links starts a link whose origin is attached at the press point.
			if (node != null && node.AcceptLinks(true))
			{
				DiagramLink link = CreateLink();
				link.OriginConnection = node.CreateConnectionPoint(link, point, false);

				return new InteractionState(link, null, InteractionState.Action.Create);
			}
			else if (node != null)
				return new InteractionState(Diagram.Selection, null, InteractionState.Action.Create);
			else
				return new InteractionState(CreateNode(),
					NodeAdjustmentHandle.ResizeBottomRight, InteractionState.Action.Create);
		}

		/// <summary>
		/// Create a new node and inserts it into the Diagram.Nodes collection.
		/// </summary>
		protected internal virtual DiagramNode CreateNode()
		{
			return m_nodeFactory(Diagram);
		}

		/// <summary>
		/// Returns the proper mouse cursor that is displayed during the interaction.
		/// </summary>
		public override CursorHint SetMouseCursor(PointF point, out bool startInteraction)
		{
			startInteraction = true;
			if (SetDragAreaCursor(point))
				return CurrentCursor;

			AdjustmentHandle handle = Diagram.ActiveItem != null && Diagram.IsItemInteractive(Diagram.ActiveItem)
				? Diagram.ActiveItem.HitTestHandle(point, 0) : null;

			if (handle != null)
			{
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

			// The link cursor appears only over a node that accepts links; everywhere else the
			// crosshair is shown and the press is not taken as starting an interaction.
			DiagramNode node = Diagram.GetNodeAt(point);
			if (node != null && node.AcceptLinks(true))
				CurrentCursor = CursorHint.LinkPointer;
			else
			{
				CurrentCursor = CursorHint.Crosshair;
				startInteraction = false;
			}

			return CurrentCursor;
		}

		[SuppressMessage("Usage", "AV2208:Do not use lambda capturing & other not so functional style", Justification = "Normal scenario for LinkNodeBehaviors")]
		public override SinglePointerController SelectController(InputState state)
		{
			// Drags shorter than 4 units create nothing, so clicks are left for selection.
			if (state.DragDistance < 4)
				return null;

			SinglePointerController ctrl = base.SelectController(state);
			if (ctrl != null)
				return ctrl;

			// A link is started only when the pointer is on a node itself and not on one of its
			// handles.
			if (state.PointedHandle == null
				&& state.PointedItem is DiagramNode node
				&& node.AcceptLinks(true))
			{
				return new LinkCreationController(Diagram, node);
			}
			else if (state.PointedItem == null)
			{
				return new NodeCreationController(Diagram, () => CreateNode());
			}

			return null;
		}

		readonly Func<Diagram, T> m_nodeFactory;

		#endregion
	}
}
