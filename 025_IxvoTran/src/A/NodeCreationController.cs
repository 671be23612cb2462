/*
 * Creates a node by dragging: a pointer down builds a new node with the nodeConstructor delegate
 * and starts an InteractionState with Action.Create and the ResizeBottomRight handle at the
 * pointer's start point. Each move validates the point, then either cancels the drag, clearing
 * interaction so later move and up calls return early, or updates it. Pointer up completes the
 * creation when IsAllowed accepts the point and cancels it otherwise. No diagram auto-resize is
 * done here.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System.Windows;

namespace A
{
	internal class NodeCreationController : SinglePointerController
	{
		private Diagram diagram;

		private DiagramNode node;

		private NodeAdjustmentHandle adjustmentHandle;

		internal NodeConstructor nodeConstructor;

		private InteractionState interaction;

		public NodeCreationController(Diagram diagram, NodeConstructor constructor)
		{
            nodeConstructor = constructor;
			Diagram = diagram;
			AdjustmentHandle = new NodeAdjustmentHandle(NodeHandleType.Move);
		}

		public override void OnPointerDown(PointerInfo pointer)
		{
            // Unlike pointer down in the link controller there is no WJ check, so every down
            // constructs a node and starts a new interaction, replacing the previous Node.
            base.OnPointerDown(pointer);
            Point point = pointer.StartPoint;
            Node = nodeConstructor();
			interaction = new InteractionState(Node, NodeAdjustmentHandle.ResizeBottomRight, Action.Create);
			interaction.Start(point, Diagram);
		}

		public override void OnPointerMove(PointerInfo pointer)
		{
			base.OnPointerMove(pointer);
			if (this.WJ || interaction == null)
			{
				return;
			}
			DJ = true;
			Point point = pointer.CurrentPoint;
			CursorHint cursorHint = interaction.ValidateAndSetCursor(point, Diagram);
			if (interaction.ShouldCancelDrag())
			{
				interaction.Cancel(Diagram);
				interaction = null;
				Diagram.HQY();
			}
			else
			{
				bool flag = interaction.Update(point, Diagram);
			}
		}

		public override void OnPointerUp(PointerInfo pointer)
		{
			base.OnPointerUp(pointer);
			if (this.WJ || interaction == null)
			{
				return;
			}
			DJ = true;
			Point point = pointer.CurrentPoint;
			if (!interaction.IsAllowed(point))
			{
				interaction.Cancel(Diagram);
			}
			else
			{
				interaction.Complete(point, Diagram);
			}
		}

		public override void OnCancel(PointerInfo pointer)
		{
            base.OnCancel(pointer);
            if (interaction != null)
			{
				interaction.Cancel(Diagram);
			}
		}

		/// <summary>
		/// Returns the node built by the most recent pointer down, or null before the first one.
		/// </summary>
		internal override object CJ()
		{
			return Node;
		}

		internal override bool VJ()
		{
			return true;
		}

		private Diagram Diagram
		{
			get
			{
				return diagram;
			}

			set
			{
				diagram = value;
			}
		}

		internal DiagramNode Node
		{
			get
			{
				return node;
			}

			set
			{
				node = value;
			}
		}

		private NodeAdjustmentHandle AdjustmentHandle
		{
			get
			{
				return adjustmentHandle;
			}

			set
			{
				adjustmentHandle = value;
			}
		}
	}
}
