using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Graphs;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Provides a mechanism to share additional data between <see cref="Diagram">diagram</see>
	/// and <see cref="DiagramItem">diagram item</see> during mouse interaction.
	/// </summary>
	public class InteractionState
	{
		internal DiagramItem modifiedItem;
		private Action action;
		protected Dictionary<DiagramItem, DiagramItemState> originalStates;
		private Point startPoint;
		private Point controlPointStart;
		private Point currentPoint;
		private AdjustmentHandle adjustmentHandle;
		private bool cancelDrag;
		private Dictionary<DiagramLink, MovedNodes> movedNodes;
		private Dictionary<DiagramLink, List<Point>> linksToOffset;
		private Set<DiagramItem> affectedItems;

		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionState" /> class.
		/// </summary>
		/// <param name="modifiedItem">The modified item.</param>
		/// <param name="action">The action.</param>
		/// <param name="adjustmentHandle">The adjustment handle.</param>
		/// <param name="startPoint">The start interactive point.</param>
		public InteractionState(
			DiagramItem modifiedItem,
			Action action,
			AdjustmentHandle adjustmentHandle,
			Point startPoint)
		{
			this.modifiedItem = modifiedItem;
			this.action = action;
			this.adjustmentHandle = adjustmentHandle;
			this.startPoint = startPoint;

			originalStates = new Dictionary<DiagramItem, DiagramItemState>();
			cancelDrag = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionState" /> class.
		/// </summary>
		/// <param name="modifiedItem">The modified item.</param>
		/// <param name="action">The action.</param>
		/// <param name="adjustmentHandle">The adjustment handle.</param>
		/// <param name="startPoint">The start interactive point.</param>
		public InteractionState(
			DiagramItem modifiedItem,
			Action action,
			int adjustmentHandle,
			Point startPoint)
			:
			this(
				modifiedItem,
				action,
				new AdjustmentHandle(modifiedItem, adjustmentHandle),
				startPoint)
		{
		}

		/// <summary>
		/// Invoked by the diagram to start the interactive operation.
		/// </summary>
		public void Start()
		{
			// Created before OnStartInteraction so that items registered during that call are
			// collected. RegisterAffectedItem ignores calls while this is null.
			affectedItems = new Set<DiagramItem>();

			modifiedItem.OnStartInteraction(this);
			modifiedItem.Diagram.OnStartInteraction(affectedItems.Keys);

			// Reset before StartDrag, so only links registered during this start are examined
			// below.
			movedNodes = null;
			linksToOffset = null;

			if (action == Action.Create)
				modifiedItem.Diagram.RaiseInitialize(modifiedItem);

			modifiedItem.StartDrag(this);
			// Read after StartDrag. Without a handle the origin (0, 0) is used, which also makes
			// Delta equal the current point.
			controlPointStart = adjustmentHandle == null ? new Point() : modifiedItem.GetHandlePosition(adjustmentHandle.Index);

			if (this.movedNodes != null)
				foreach (var dict in this.movedNodes)
				{
					DiagramLink link = dict.Key;
					MovedNodes nodes = dict.Value;

					// Only links whose two ends both move are translated as a whole. Links with
					// one moving end are not offset here.
					if (nodes == MovedNodes.Both)
					{
						if (linksToOffset == null)
							linksToOffset = new Dictionary<DiagramLink, List<Point>>();

						// The snapshot is cloned so it stays as it was at start while the link's
						// own points change.
						linksToOffset[link] = Utilities.Clone(link.ControlPoints);
					}
				}
		}

		/// <summary>
		/// Invoked on every mouse move during the interactive operation.
		/// </summary>
		/// <param name="currentPoint">The mouse position.</param>
		public void Update(Point currentPoint)
		{
			CurrentPoint = currentPoint;

			modifiedItem.UpdateDrag(this);

			if (action == Action.Modify)
			{
				// Modify needs a non-null adjustment handle, here and in Commit.
				Point currentMovePoint = modifiedItem.GetHandlePosition(adjustmentHandle.Index);
				// The offset is the handle's total travel since start. A handle moving from (40,
				// 30) to (55, 20) gives (15, -10).
				ActionModify(Utilities.Subtract(currentMovePoint, controlPointStart));
			}
		}

		internal void ActionModify(Vector diff)
		{
			if (this.linksToOffset != null)
				foreach (KeyValuePair<DiagramLink, List<Point>> keyPair in linksToOffset)
				{
					DiagramLink link = keyPair.Key;
					// The start snapshot is passed along with the total displacement, not a
					// per-move step.
					Utilities.OffsetPointCollection(link.ControlPoints, keyPair.Value, diff);

					// If either end must stay inside its parent, the link's position is re-derived
					// from its ends.
					if ((link.Destination != null && link.Destination.Constraints.KeepInsideParent)
						|| (link.Origin != null && link.Origin.Constraints.KeepInsideParent))
						link.UpdatePosFromOrgAndDest();

					link.UpdateFromPoints();
				}
		}

		/// <summary>
		/// Invoked when the user commits to the interactive operation.
		/// </summary>
		/// <param name="currentPoint">The mouse position.</param>
		public void Commit(Point currentPoint)
		{
			Diagram diagram = modifiedItem.Diagram;
			// Routing is suspended while EndDrag applies the final state. It is resumed before
			// Created or Modified is raised.
			diagram.LinkRouter.Suspend();

			CurrentPoint = currentPoint;
			modifiedItem.EndDrag(this);

			diagram.LinkRouter.Resume(true);

			if (Action.Create == action)
				diagram.RaiseCreated(modifiedItem);

			if (Action.Modify == action)
				diagram.RaiseModified(modifiedItem, currentPoint, adjustmentHandle.Index);

			this.movedNodes = null;
		}

		/// <summary>
		/// Invoked when the interactive operation is cancelled.
		/// </summary>
		/// <param name="diagram">The diagram.</param>
		public void Cancel(Diagram diagram)
		{
			if (modifiedItem != null)
			{
				modifiedItem.CancelDrag(this);

				if (action == Action.Create)
					diagram.RemoveItem(modifiedItem);

				// Clearing the item makes a repeated Cancel do nothing.
				modifiedItem = null;
			}

			movedNodes = null;
		}

		/// <summary>
		/// Determines whether the user is allowed to complete the action.
		/// </summary>
		/// <param name="point">The mouse position.</param>
		/// <returns><b>True</b> if allowed; otherwise <b>false</b>.</returns>
		public bool IsAllowed(Point point)
		{
			// The event is raised first, and AllowDrag runs only if it returns true. Other actions
			// are always allowed.
			if (action == Action.Create)
				return modifiedItem.Diagram.RaiseCreating(modifiedItem, this) && modifiedItem.AllowDrag(this);
			else if (action == Action.Modify)
				return modifiedItem.Diagram.RaiseModifying(modifiedItem, this, false) && modifiedItem.AllowDrag(this);
			else
				return true;
		}

		/// <summary>
		/// Cancels the interactive operation immediately. The
		/// <see cref="ShouldCancelDrag"/> method will return true until
		/// the diagram processes the request for cancellation.
		/// </summary>
		public void CancelNow()
		{
			// Only sets a flag. The diagram reads it through ShouldCancelDrag.
			cancelDrag = true;
		}

		/// <summary>
		/// Determines whether the interaction should be cancelled by the diagram.
		/// </summary>
		/// <returns><b>True</b> if the interaction must be cancelled; otherwise <b>false</b>.</returns>
		public bool ShouldCancelDrag()
		{
			return cancelDrag;
		}

		internal void RegisterMovedNode(DiagramNode node)
		{
			if (this.movedNodes == null)
				this.movedNodes = new Dictionary<DiagramLink, MovedNodes>();

			var allLinks = node.GetAllLinks();

			foreach (DiagramLink link in allLinks)
			{
				MovedNodes nodes = MovedNodes.None;

				if (this.movedNodes.ContainsKey(link))
					nodes = this.movedNodes[link];

				// Flags accumulate across calls. A link registered from both of its ends, or a
				// self-loop, carries both the origin and destination bits.
				if (link.Origin == node)
					nodes |= MovedNodes.Origin;

				if (link.Destination == node)
					nodes |= MovedNodes.Destination;

				this.movedNodes[link] = nodes;
			}
		}

		internal void RegisterAffectedItem(DiagramItem item)
		{
			if (affectedItems != null && !affectedItems.Contains(item))
				affectedItems.Add(item);
		}

		/// <summary>
		/// Gets the original item states.
		/// </summary>
		/// <value>
		/// A dictionary with diagram items and their original states.
		/// </value>
		public Dictionary<DiagramItem, DiagramItemState> OriginalStates
		{
			get { return originalStates; }
		}

		/// <summary>
		/// Gets or sets the start moving point.
		/// </summary>
		/// <value>The start point.</value>
		public Point StartPoint
		{
			get { return startPoint; }
			set { startPoint = value; }
		}

		/// <summary>
		/// Gets or sets the current moving point.
		/// </summary>
		/// <value>The current point.</value>
		public Point CurrentPoint
		{
			get { return currentPoint; }
			set { currentPoint = value; }
		}

		/// <summary>
		/// Gets the x-coordinate difference between the start moving point and the current moving point.
		/// </summary>
		/// <value>The x-coordinate difference.</value>
		public double DeltaX
		{
			get { return Delta.X; }
		}

		/// <summary>
		/// Gets the y-coordinate difference between the start moving point and the current moving point.
		/// </summary>
		/// <value>The y-coordinate difference.</value>
		public double DeltaY
		{
			get { return Delta.Y; }
		}

		internal Vector Delta
		{
			// Measured from the handle's start position, not from StartPoint.
			get { return Utilities.Subtract(currentPoint, controlPointStart); }
		}

		/// <summary>
		/// Gets or sets the adjustment handle.
		/// </summary>
		/// <value>The adjustment handle.</value>
		public AdjustmentHandle AdjustmentHandle
		{
			get { return adjustmentHandle; }
			set { adjustmentHandle = value; }
		}

		/// <summary>
		/// Gets or sets an <see cref="Action"/> that is performed
		/// by the user on the diagram item.
		/// </summary>
		/// <value>The action performed by the user.</value>
		public Action Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// Gets the item being manipulated by the user.
		/// </summary>
		/// <value>The diagram item.</value>
		public DiagramItem CurrentItem
		{
			get { return modifiedItem; }
		}
	}
}
