/*
 * Moves or adjusts the whole current selection as one single-pointer drag through an
 * InteractionState in Modify mode, following the same down, move, up and cancel flow as a
 * single-node handle drag. The constructor snapshots the selected items and records the bounds of
 * each selected node, which OriginalBoundsDict exposes. When the diagram auto-resizes, it is
 * fitted to the selection after each update and again on completion.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Controllers;
using System;
using System.Collections.Generic;
using System.Windows;

internal class SelectionDragController : SinglePointerController
{
	Diagram diagram;
	NodeAdjustmentHandle handle;
	Dictionary<DiagramItem, Rect> originalBounds = new Dictionary<DiagramItem, Rect>();
	readonly List<DiagramItem> movingItems2;
	readonly List<DiagramItem> movingItems;
	InteractionState currentState;

	public SelectionDragController(Diagram diagram, AdjustmentHandle handle)
	{
		this.Diagram = diagram;
		// The handle is null when the given one is not a NodeAdjustmentHandle.
		this.AdjustmentHandle = handle as NodeAdjustmentHandle;

		// Copying the items into a new list keeps this snapshot fixed even if the selection
		// changes during the drag.
		this.movingItems2 = new List<DiagramItem>(diagram.Selection.Items);
		this.movingItems = new List<DiagramItem>();

		foreach (DiagramItem d in movingItems2)
		{
			DiagramNode node = d as DiagramNode;
			if (node != null)
			{
				// Only nodes get bounds recorded; a selection listing the same node twice would
				// make Add throw.
				this.originalBounds.Add(d, node.Bounds);
			}
		}
	}

	public override void OnPointerDown(PointerInfo info)
	{
		base.OnPointerDown(info);

		Point startPoint = info.StartPoint;

		currentState = new InteractionState(
			Diagram.Selection, AdjustmentHandle, IxvoTran.Diagramming.Wpf.Action.Modify);
		currentState.Start(startPoint, Diagram);
	}

	public override void OnPointerMove(PointerInfo info)
	{
		base.OnPointerMove(info);

		if (revertingPointer || currentState == null)
			return;

		MoveHandleCalled = true;

		Point curPoint = info.CurrentPoint;
		currentState.ValidateAndSetCursor(curPoint, Diagram);

		if (currentState.ShouldCancelDrag())
		{
			currentState.Cancel(Diagram);
			// Clearing the state makes the later move and up events of this gesture return early.
			currentState = null;
			Diagram.RefreshPointer();
			return;
		}

		currentState.Update(curPoint, Diagram);

		if (Diagram.AutoResize != AutoResizeMode.None)
		{
			Diagram.ResizeToFitItem(Diagram.Selection);
		}
	}

	public override void OnPointerUp(PointerInfo info)
	{
		base.OnPointerUp(info);

		if (revertingPointer || currentState == null)
			return;

		Point curPoint = info.CurrentPoint;
		if (currentState.IsAllowed(curPoint))
		{
			currentState.Complete(curPoint, Diagram);
		}
		else
		{
			currentState.Cancel(Diagram);
			// A position that is not allowed cancels the change and skips the auto-resize.
			return;
		}

		if (Diagram.AutoResize != AutoResizeMode.None)
		{
			Diagram.ResizeToFitItem(Diagram.Selection);
		}
	}

	public override void OnCancel(PointerInfo info)
	{
		base.OnCancel(info);

		if (currentState != null)
		{
			currentState.Cancel(Diagram);
		}
	}

	bool tryMoveAll()
	{
		// Returns false as soon as any item is a node, and true for an empty list.
		foreach (DiagramItem d in movingItems)
		{
			if (d is DiagramNode)
				return false;
		}

		return true;
	}

	void checkChildren(DiagramNode node)
	{
	}

	void checkLinks(DiagramLink link)
	{
	}

	void checkMovedItems()
	{
		foreach (DiagramItem d in this.movingItems2)
		{
			DiagramNode node = d as DiagramNode;
			// For items that are not nodes, this passes null.
			checkChildren(node);

			DiagramLink currLink = d as DiagramLink;
			if (currLink != null)
			{
				checkLinks(currLink);
			}
		}
	}

	private Diagram Diagram
	{
		get { return diagram; }
		set { diagram = value; }
	}

	public NodeAdjustmentHandle AdjustmentHandle
	{
		get { return handle; }
		private set { handle = value; }
	}

	public Dictionary<DiagramItem, Rect> OriginalBoundsDict
	{
		get { return this.originalBounds; }
	}
}
