using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Graphs;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Stores information associated with user interaction with the diagram.
	/// </summary>
	public class InteractionState
	{
		/// <summary>
		/// Initializes a new instance of the <b>InteractionState</b> class.
		/// </summary>
		/// <param name="modifiedItem">The item that will be modified.</param>
		/// <param name="action">The action being taken.</param>
		/// <param name="adjustmentHandle">Affected adjustment handle, if any.</param>
		/// <param name="startPoint">Mouse position relative to the diagram.</param>
		public InteractionState(DiagramItem modifiedItem, Action action, int adjustmentHandle, Point startPoint)
			: this(modifiedItem, action, new AdjustmentHandle(modifiedItem, adjustmentHandle), startPoint)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <b>InteractionState</b> class.
		/// </summary>
		/// <param name="modifiedItem">The item that will be modified.</param>
		/// <param name="action">The action being taken.</param>
		/// <param name="adjustmentHandle">Adjustment handle affected by item's modification, if any.</param>
		/// <param name="startPoint">Mouse position relative to the diagram.</param>
		public InteractionState(DiagramItem modifiedItem, Action action, AdjustmentHandle adjustmentHandle, Point startPoint)
		{
			this.modifiedItem = modifiedItem;
			this.action = action;
			this.adjustmentHandle = adjustmentHandle;

			this.startPoint = currentPoint = startPoint;
			originalStates = new Dictionary<DiagramItem, DiagramItemState>();
			cancelDrag = false;
		}

		internal DiagramItem modifiedItem;
		Action action;
		/// <summary>
		/// Stores state of items that are affected by the user interaction.
		/// </summary>
		public Dictionary<DiagramItem, DiagramItemState> OriginalStates
		{
			get { return originalStates; }
		}
		protected Dictionary<DiagramItem, DiagramItemState> originalStates;

		Point startPoint;
		/// <summary>
		/// Gets or sets the logical coordinates where the user started interacting with the control.
		/// </summary>
		public Point StartPoint
		{
			get { return startPoint; }
			set { startPoint = value; }
		}

		Point currentPoint;
		/// <summary>
		/// Gets or sets the current mouse position relative to the diagram.
		/// </summary>
		public Point CurrentPoint
		{
			get { return currentPoint; }
			set { currentPoint = value; }
		}

		/// <summary>
		/// Returns the offset by X of the current mouse position relative to the start point.
		/// </summary>
		public double DeltaX
		{
			get { return Delta.X; }
		}

		/// <summary>
		/// Returns the offset by Y of the current mouse position relative to the start point.
		/// </summary>
		public double DeltaY
		{
			get { return Delta.Y; }
		}

		internal Vector Delta
		{
			get
			{
				return Utilities.Subtract(currentPoint, startPoint);
			}
		}

		AdjustmentHandle adjustmentHandle;
		/// <summary>
		/// Gets or sets the adjustment handle being affected by the user interaction.
		/// </summary>
		public AdjustmentHandle AdjustmentHandle
		{
			get { return adjustmentHandle; }
			set { adjustmentHandle = value; }
		}

		/// <summary>
		/// Gets or sets the user action being performed.
		/// </summary>
		public Action Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// Returns the diagram item which is being modified.
		/// </summary>
		public DiagramItem CurrentItem
		{
			get { return modifiedItem; }
		}

		/// <summary>
		/// Initializes an interaction with the specified item.
		/// </summary>
		public void Start()
		{
			// The affected set is created fresh before the item's OnStartInteraction runs, so
			// items registered during that call are gathered and handed to the diagram.
			affectedItems = new Set<DiagramItem>();
			modifiedItem.OnStartInteraction(this);

			modifiedItem.Diagram.OnStartInteraction(affectedItems.Keys);

			// Initialize is raised only for new items, after the diagram has been told of the
			// interaction and before the drag begins.
			if (action == Action.Create)
				modifiedItem.Diagram.RaiseInitialize(modifiedItem);

			modifiedItem.StartDrag(this);
		}

		/// <summary>
		/// Updates the ongoing interaction.
		/// </summary>
		/// <param name="currentPoint">Logical location of current input point relative to the diagram.</param>
		public void Update(Point currentPoint)
		{
			CurrentPoint = currentPoint;

			if (action == Action.Modify)
			{
				// The first interaction to reach this point becomes the mediator's master; nested
				// updates that the item's drag sets off reuse the same mediator.
				if (NodeUpdateMediator.Current == null)
					NodeUpdateMediator.Current = new NodeUpdateMediator(this);

				modifiedItem.UpdateDrag(this);

				// Only the master refreshes links and clears the mediator, so links are updated
				// once per update pass, after every dependent item has moved.
				if (NodeUpdateMediator.Current.Master == this)
				{
					NodeUpdateMediator.Current.UpdateLinks();
					NodeUpdateMediator.Current = null;
				}
			}
			else
			{
				modifiedItem.UpdateDrag(this);
			}
		}

		/// <summary>
		/// Commits the ongoing interaction, accepting final input point from the
		/// user.
		/// </summary>
		/// <param name="currentPoint">Logical location of current input point relative to the diagram.</param>
		public void Commit(Point currentPoint)
		{
			Diagram diagram = modifiedItem.Diagram;

			// Routing is suspended while the drag ends and visibility changes, then resumed with
			// true, so links are routed once against the final geometry.
			diagram.LinkRouter.Suspend();
			CurrentPoint = currentPoint;
			modifiedItem.EndDrag(this);
			if (action == Action.Create)
				modifiedItem.UpdateVisibility();
			diagram.LinkRouter.Resume(true);

			// Created or Modified is raised only after routing resumes, so handlers see the routed
			// result.
			if (Action.Create == action)
				diagram.RaiseCreated(modifiedItem);

			if (Action.Modify == action)
				diagram.RaiseModified(modifiedItem, currentPoint, adjustmentHandle.Index);
		}

		/// <summary>
		/// Aborts the current interaction.
		/// </summary>
		/// <param name="diagram">Diagram object.</param>
		/// <remarks>
		/// It can be safely called more than once.
		/// </remarks>
		public void Cancel(Diagram diagram)
		{
			// Clearing modifiedItem makes a second call do nothing, so a created item is removed
			// only once.
			if (modifiedItem != null)
			{
				modifiedItem.CancelDrag(this);
				// An item that was being created is taken out of the diagram on cancel; a modified
				// item stays and is only restored by its CancelDrag.
				if (action == Action.Create)
					diagram.RemoveItem(modifiedItem);

				modifiedItem = null;
			}
		}

		public bool IsAllowed(Point point)
		{
			// Both the event handler and the item have to allow the drag; the item is asked only
			// when the event returns true.
			if (action == Action.Create)
				return modifiedItem.Diagram.RaiseCreating(modifiedItem, this) && modifiedItem.AllowDrag(this);
			else if (action == Action.Modify)
				return modifiedItem.Diagram.RaiseModifying(modifiedItem, this, false) && modifiedItem.AllowDrag(this);

			// Actions other than Create and Modify are always allowed.
			return true;
		}

		/// <summary>
		/// Ensures cancellation of the drag operation.
		/// </summary>
		/// <remarks>
		/// Calling this method will ensure that the drag operation will
		/// be aborted.
		/// </remarks>
		public void CancelNow()
		{
			cancelDrag = true;
		}

		bool cancelDrag;
		/// <summary>
		/// Returns a value indicating whether the drag interaction should be canceled at this point.
		/// </summary>
		/// <returns>If true, the drag interaction should be canceled.</returns>
		/// <remarks>
		/// This method returns true if CancelNow has been called.
		/// </remarks>
		public bool ShouldCancelDrag()
		{
			return cancelDrag;
		}

		internal void RegisterAffectedItem(DiagramItem item)
		{
			// Registration is ignored before Start creates the set, and duplicates are skipped.
			if (affectedItems != null && !affectedItems.Contains(item))
				affectedItems.Add(item);
		}

		IxvoTran.Graphs.Set<DiagramItem> affectedItems;
	}
}
