/*
 * Drives a single-pointer drag of one node's adjustment handle through an InteractionState in
 * Modify mode. Pointer down creates and starts the state. Each move validates the point and then
 * either cancels the drag or updates it. Pointer up either completes or cancels it. The diagram,
 * node and handle are set once in the constructor and shared by every handler, and when the
 * diagram auto-resizes it is fitted to the node after each update and after completion.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

internal class AdjustmentHandleController : SinglePointerController
{
	InteractionState interactionState;

	public AdjustmentHandleController(Diagram diagram, DiagramNode node, AdjustmentHandle adjustmentHandle)
	{
		Diagram = diagram;
		Node = node;
		AdjustmentHandle = adjustmentHandle;
	}

	public override void OnPointerDown(PointerInfo info)
	{
		base.OnPointerDown(info);

		// Events that arrive while the pointer is being reverted are ignored, so no state is
		// created for them.
		if (revertingPointer)
			return;

		Point startPoint = info.StartPoint;

		// The state is created only here, so move and up events without a preceding pointer down
		// find it null and return early.
		interactionState = new InteractionState(Node, AdjustmentHandle, IxvoTran.Diagramming.Wpf.Action.Modify);
		interactionState.Start(startPoint, Diagram);
	}

	public override void OnPointerMove(PointerInfo info)
	{
		base.OnPointerMove(info);

		if (revertingPointer || interactionState == null)
			return;

		MoveHandleCalled = true;

		Point curPoint = info.CurrentPoint;
		interactionState.ValidateAndSetCursor(curPoint, Diagram);

		if (interactionState.ShouldCancelDrag())
		{
			interactionState.Cancel(Diagram);
			// Dropping the state makes the remaining move and up events of this gesture return
			// early.
			interactionState = null;
			Diagram.RefreshPointer();
			return;
		}

		interactionState.Update(curPoint, Diagram);

		if (Diagram.AutoResize != AutoResizeMode.None)
		{
			Diagram.ResizeToFitItem(Node);
		}
	}

	public override void OnPointerUp(PointerInfo info)
	{
		base.OnPointerUp(info);

		if (revertingPointer || interactionState == null)
			return;

		Point curPoint = info.CurrentPoint;
		if (interactionState.IsAllowed(curPoint))
		{
			interactionState.Complete(curPoint, Diagram);
		}
		else
		{
			interactionState.Cancel(Diagram);
			// Returning here skips the auto-resize below.
			return;
		}

		if (Diagram.AutoResize != AutoResizeMode.None)
		{
			Diagram.ResizeToFitItem(Node);
		}
	}

	public override void OnCancel(PointerInfo info)
	{
		base.OnCancel(info);

		// The state can be null if no pointer down started it or if a move already cancelled it.
		if (interactionState != null)
		{
			interactionState.Cancel(Diagram);
		}
	}

	internal static void GetContainerNodes(DiagramNode[] nodes, NodeHandleType handle)
	{
		// find unique containers
		IEnumerable<ContainerNode> containers =
			from n in nodes
			where n.Container != null
			select n.Container;

		foreach (var container in containers.Distinct())
		{
		}
	}

	internal static void FindContainerAt(Diagram diagram, List<DiagramNode> movingNodes, Point mousePos)
	{
		// The predicate accepts only container nodes that are not among the moving nodes and that
		// the diagram reports as interactive, so a moving container is never matched.
		diagram.GetItemAt(mousePos, (item) =>
		{
			ContainerNode cn = item as ContainerNode;
			if (cn == null)
				return false;

			if (movingNodes.Contains(cn))
				return false;
			if (!diagram.IsItemInteractive(cn))
				return false;

			return true;
		});
	}

	internal Diagram Diagram { get; set; }

	internal DiagramNode Node { get; set; }

	internal AdjustmentHandle AdjustmentHandle { get; set; }

	internal DiagramItemState State { get; set; }

	internal override bool AllowsAdjustment()
	{
		return true;
	}
}
