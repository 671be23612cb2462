using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	// InteractionState stands in no WPF copy (139 holds the Silverlight one, 099 a GDI+ port);
	// written from its WPF callers: the controllers create it with (item, handle, action) and
	// drive it with Start/Update/Complete/Cancel(point, diagram), IsAllowed, ValidateAndSetCursor
	// and ShouldCancelDrag; the diagram reads CurrentItem and calls SetItemDeleted; the link shapes
	// read StartPoint, AdjustmentHandle, splitToChangeOrient and call SetHandleIndex. Unlike the
	// GDI+ port, the WPF items do the work themselves (StartCreate/UpdateCreate/CompleteCreate,
	// StartModify/UpdateModify/CompleteModify, CancelModify), as FreeFormNode's overrides show.
	/// <summary>
	/// Keeps the state of one user interaction with a diagram item: drawing it or modifying it
	/// through one of its handles.
	/// </summary>
	public class InteractionState
	{
		/// <summary>
		/// Initializes a new instance of the InteractionState class.
		/// </summary>
		public InteractionState(DiagramItem item, AdjustmentHandle handle, Action action)
		{
			currentItem = item;
			adjustmentHandle = handle;
			this.action = action;
		}

		#region Properties

		/// <summary>Gets the item being drawn or modified.</summary>
		public DiagramItem CurrentItem
		{
			get { return currentItem; }
		}

		/// <summary>Gets the kind of the interaction.</summary>
		public Action Action
		{
			get { return action; }
		}

		/// <summary>Gets the handle being dragged.</summary>
		public AdjustmentHandle AdjustmentHandle
		{
			get { return adjustmentHandle; }
		}

		/// <summary>Gets the point where the interaction started.</summary>
		public Point StartPoint
		{
			get { return startPoint; }
		}

		/// <summary>Gets the last pointer position.</summary>
		public Point CurrentPoint
		{
			get { return currentPoint; }
		}

		/// <summary>
		/// Whether dragging a cascading link's end segment across its direction splits it (set)
		/// or merges it back (clear); the link shape toggles it each time.
		/// </summary>
		internal bool splitToChangeOrient = true;

		/// <summary>
		/// Replaces the dragged handle, as a link shape does when it inserts or removes points.
		/// </summary>
		internal void SetHandleIndex(AdjustmentHandle handle)
		{
			adjustmentHandle = handle;
		}

		/// <summary>
		/// Marks the item as deleted during the interaction, so the interaction ends without
		/// touching it.
		/// </summary>
		internal void SetItemDeleted()
		{
			itemDeleted = true;
		}

		/// <summary>Asks the interaction to end; the controllers then cancel it.</summary>
		public void CancelDrag()
		{
			cancelDrag = true;
		}

		/// <summary>Returns whether the interaction should be cancelled.</summary>
		public bool ShouldCancelDrag()
		{
			return cancelDrag;
		}

		#endregion

		#region Saved states

		/// <summary>
		/// Keeps the state an item had when the interaction started, for cancelling and undo.
		/// </summary>
		internal void SaveItemState(DiagramItem item)
		{
			if (!savedStates.ContainsKey(item))
				savedStates[item] = item.SaveState();
		}

		/// <summary>
		/// Returns the state an item had when the interaction started, or null.
		/// </summary>
		internal DiagramItemState GetSavedState(DiagramItem item)
		{
			DiagramItemState state;
			return savedStates.TryGetValue(item, out state) ? state : null;
		}

		/// <summary>Gets the items whose states were saved.</summary>
		internal IEnumerable<DiagramItem> ModifiedItems
		{
			get { return savedStates.Keys; }
		}

		#endregion

		#region Start, update, complete, cancel

		/// <summary>
		/// Starts the interaction at the specified point.
		/// </summary>
		public void Start(Point point, Diagram diagram)
		{
			this.diagram = diagram;
			startPoint = currentPoint = point;
			diagram.Interaction = this;

			if (action == Action.Create)
			{
				Point p = diagram.AlignToGrid ? diagram.AlignPointToGrid(point) : point;
				startPoint = p;
				diagram.RaiseInitialize(currentItem);
				currentItem.StartCreate(p);
				if (!(currentItem is Selection))
					diagram.AddTransientItem(currentItem);
			}
			else
			{
				currentItem.StartModify(point, adjustmentHandle, this);
				// a StartModifying handler that refuses ends the drag at the controller's next move
				if (!diagram.ValidateModify(currentItem, this, true))
					cancelDrag = true;
			}
		}

		/// <summary>
		/// Moves the interaction to the specified point; returns whether the item accepts it.
		/// </summary>
		public bool Update(Point point, Diagram diagram)
		{
			this.diagram = diagram;
			if (itemDeleted)
				return false;
			currentPoint = point;
			Point p = diagram.AlignToGrid ? diagram.AlignPointToGrid(point) : point;
			bool allowed;
			if (action == Action.Create)
			{
				currentItem.UpdateCreate(p);
				allowed = currentItem.AllowCreate(p, this);
			}
			else
			{
				currentItem.UpdateModify(p, this);
				allowed = currentItem.AllowModify(p, this);
			}
			diagram.Invalidate();
			return allowed;
		}

		/// <summary>
		/// Returns whether the interaction can be completed at the specified point.
		/// </summary>
		public bool IsAllowed(Point point)
		{
			if (itemDeleted || diagram == null)
				return false;
			return action == Action.Create ?
				currentItem.AllowCreate(point, this) && diagram.ValidateCreate(currentItem, this) :
				currentItem.AllowModify(point, this) && diagram.ValidateModify(currentItem, this);
		}

		/// <summary>
		/// Shows whether the interaction can be completed at the point: returns the disallow
		/// cursor where it cannot.
		/// </summary>
		public CursorHint ValidateAndSetCursor(Point point, Diagram diagram)
		{
			this.diagram = diagram;
			return IsAllowed(point) ? CursorHint.DontChange : CursorHint.Disallow;
		}

		/// <summary>
		/// Completes the interaction at the specified point.
		/// </summary>
		public void Complete(Point point, Diagram diagram)
		{
			this.diagram = diagram;
			if (completed || itemDeleted)
				return;
			completed = true;
			currentPoint = point;
			diagram.Interaction = null;

			Point p = diagram.AlignToGrid ? diagram.AlignPointToGrid(point) : point;
			if (action == Action.Create)
			{
				currentItem.CompleteCreate(p);
				if (!(currentItem is Selection))
				{
					diagram.RemoveTransientItem(currentItem);
					diagram.AddCreatedItem(currentItem);
				}
			}
			else
			{
				currentItem.CompleteModify(p, this);
				diagram.OnItemModified(currentItem, this);
			}
			diagram.Invalidate();
		}

		/// <summary>
		/// Cancels the interaction, restoring the items it changed.
		/// </summary>
		public void Cancel(Diagram diagram)
		{
			this.diagram = diagram;
			if (completed)
				return;
			completed = true;
			diagram.Interaction = null;
			if (itemDeleted)
				return;

			if (action == Action.Create)
			{
				currentItem.CancelCreate();
				if (!(currentItem is Selection))
					diagram.RemoveTransientItem(currentItem);
				diagram.RaiseCreateCancelled(currentItem);
			}
			else
			{
				currentItem.CancelModify(this);
				diagram.RaiseModifyCancelled(currentItem);
			}
			diagram.Invalidate();
		}

		#endregion

		private DiagramItem currentItem;
		private AdjustmentHandle adjustmentHandle;
		private Action action;
		private Point startPoint;
		private Point currentPoint;
		private Diagram diagram;
		private bool cancelDrag;
		private bool completed;
		private bool itemDeleted;
		private readonly Dictionary<DiagramItem, DiagramItemState> savedStates = new Dictionary<DiagramItem, DiagramItemState>();
	}
}
