using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/InteractionState.cs (Silverlight copy: the item,
	// action and handle of the current interaction, its start and current points, the original
	// states kept for cancelling, Start/Update/Complete/Cancel), ported to GDI+ with the form its
	// WinForms callers use: the view's controllers and behaviors create it with (item, handle,
	// action) and drive it with Start/Update/Complete/Cancel(point, diagram), IsAllowed,
	// ValidateAndSetCursor and ShouldCancelDrag; CascadeLinkRouter reads AdjustmentHandle,
	// StartPoint and isCTRLPressed and calls SetHandleIndex. The item work (drawing a node or
	// link, moving and resizing nodes, moving link points, lasso selection) is done here
	// through the items' public surface.
	/// <summary>
	/// The state of an interaction of the user with a diagram item: creating it, or modifying
	/// it through one of its adjustment handles.
	/// </summary>
	public partial class InteractionState
	{
		private DiagramItem currentItem;
		private AdjustmentHandle adjustmentHandle;
		private global::IxvoTran.Diagramming.Action action;
		private PointF startPoint;
		private PointF currentPoint;
		private Diagram diagram;
		private bool cancelDrag;
		private bool completed;
		private readonly Dictionary<DiagramItem, DiagramItemState> originalStates =
			new Dictionary<DiagramItem, DiagramItemState>();

		/// <summary>
		/// Names of the actions, for the callers that qualify them with InteractionState.
		/// </summary>
		public static class Action
		{
			public const global::IxvoTran.Diagramming.Action None = global::IxvoTran.Diagramming.Action.None;
			public const global::IxvoTran.Diagramming.Action Create = global::IxvoTran.Diagramming.Action.Create;
			public const global::IxvoTran.Diagramming.Action Modify = global::IxvoTran.Diagramming.Action.Modify;
			public const global::IxvoTran.Diagramming.Action Split = global::IxvoTran.Diagramming.Action.Split;
			public const global::IxvoTran.Diagramming.Action AdjustHandle = global::IxvoTran.Diagramming.Action.AdjustHandle;
		}

		/// <summary>
		/// Initializes the state of an interaction with an item through a handle.
		/// </summary>
		public InteractionState(DiagramItem item, AdjustmentHandle handle, global::IxvoTran.Diagramming.Action action)
		{
			currentItem = item;
			adjustmentHandle = handle;
			this.action = action;
		}

		/// <summary>
		/// Gets the item the user is creating or modifying.
		/// </summary>
		public DiagramItem CurrentItem
		{
			get { return currentItem; }
		}

		/// <summary>
		/// Gets what the interaction does.
		/// </summary>
		public global::IxvoTran.Diagramming.Action ActionType
		{
			get { return action; }
		}

		/// <summary>
		/// Gets or sets the handle the item is modified through.
		/// </summary>
		public AdjustmentHandle AdjustmentHandle
		{
			get { return adjustmentHandle; }
			set { adjustmentHandle = value; }
		}

		/// <summary>
		/// Gets the point where the interaction started.
		/// </summary>
		public PointF StartPoint
		{
			get { return startPoint; }
		}

		/// <summary>
		/// Gets the point the interaction has reached.
		/// </summary>
		public PointF CurrentPoint
		{
			get { return currentPoint; }
		}

		/// <summary>
		/// Gets or sets whether the control key is held, which the cascading link router reads
		/// to add a bend instead of moving one.
		/// </summary>
		public bool isCTRLPressed;

		/// <summary>
		/// Makes the handle at the specified point index of a link the current one.
		/// </summary>
		public void SetHandleIndex(int index)
		{
			adjustmentHandle = new LinkAdjustmentHandle(index);
		}

		/// <summary>
		/// Gets the states of the items as they were when the interaction started.
		/// </summary>
		public Dictionary<DiagramItem, DiagramItemState> OriginalStates
		{
			get { return originalStates; }
		}

		/// <summary>
		/// Cancels the drag at the next check (ShouldCancelDrag).
		/// </summary>
		public void CancelDrag()
		{
			cancelDrag = true;
		}

		/// <summary>
		/// Returns whether the drag was cancelled.
		/// </summary>
		public bool ShouldCancelDrag()
		{
			return cancelDrag;
		}

		#region Start

		/// <summary>
		/// Starts the interaction at a point: a new node or link is placed at the point, modified
		/// items keep their state for Cancel.
		/// </summary>
		public void Start(PointF point, Diagram diagram)
		{
			this.diagram = diagram;
			startPoint = currentPoint = point;
			diagram.Interaction = this;

			// The WinForms view's creation controllers start their new node or link with Modify:
			// an item that is not in the diagram yet is being created.
			if (action == global::IxvoTran.Diagramming.Action.Modify &&
				(currentItem is DiagramNode || currentItem is DiagramLink) && !diagram.Items.Contains(currentItem))
				action = global::IxvoTran.Diagramming.Action.Create;

			if (action == global::IxvoTran.Diagramming.Action.Create)
			{
				DiagramNode node = currentItem as DiagramNode;
				if (node != null)
				{
					PointF p = diagram.AlignToGrid ? diagram.AlignPointToGrid(point) : point;
					startPoint = p;
					node.SetBounds(new RectangleF(p, SizeF.Empty), false, false);
				}

				DiagramLink link = currentItem as DiagramLink;
				if (link != null)
				{
					DiagramNode origin = diagram.GetNodeAt(point);
					if (origin != null && origin.AcceptLinks(true))
						link.Origin = origin;
					link.StartPoint = point;
					link.EndPoint = point;
				}
			}
			else
			{
				SaveOriginalStates();
			}
		}

		private void SaveOriginalStates()
		{
			originalStates.Clear();
			foreach (DiagramItem item in GetAffectedItems())
				originalStates[item] = item.SaveState();
		}

		/// <summary>
		/// Returns the items the interaction moves: the current item, or the selected items and
		/// the links between them when the selection is moved.
		/// </summary>
		private List<DiagramItem> GetAffectedItems()
		{
			List<DiagramItem> result = new List<DiagramItem>();
			Selection selection = currentItem as Selection;
			if (selection != null)
			{
				foreach (DiagramItem item in selection.Items)
					result.Add(item);
			}
			else if (currentItem != null)
			{
				result.Add(currentItem);
			}

			foreach (DiagramItem item in result.ToArray())
			{
				DiagramNode node = item as DiagramNode;
				if (node == null)
					continue;
				foreach (DiagramLink link in node.GetAllLinks())
					if (!result.Contains(link))
						result.Add(link);
				ContainerNode container = node as ContainerNode;
				if (container != null)
					foreach (DiagramNode child in container.Children)
						if (!result.Contains(child))
							result.Add(child);
			}
			return result;
		}

		#endregion

		#region Update

		/// <summary>
		/// Moves the interaction to a point: the new node is spread from the start point, the new
		/// link's end follows the point, modified nodes move or resize, link points move.
		/// </summary>
		public void Update(PointF point, Diagram diagram)
		{
			ApplyPoint(point, diagram);
			diagram.Invalidate();
		}

		/// <summary>
		/// Moves the interaction to a point: resizes the item being created, or modifies the
		/// items being moved or resized.
		/// </summary>
		private void ApplyPoint(PointF point, Diagram diagram)
		{
			this.diagram = diagram;
			currentPoint = point;
			PointF p = diagram.AlignToGrid ? diagram.AlignPointToGrid(point) : point;

			if (action == global::IxvoTran.Diagramming.Action.Create)
			{
				DiagramNode node = currentItem as DiagramNode;
				if (node != null)
				{
					node.SetBounds(Utilities.NormalizeRect(RectangleF.FromLTRB(startPoint.X, startPoint.Y, p.X, p.Y)), false, false);
				}
				DiagramLink link = currentItem as DiagramLink;
				if (link != null)
				{
					link.EndPoint = point;
				}
				return;
			}

			UpdateModify(point, p);
		}

		private void UpdateModify(PointF point, PointF aligned)
		{
			float dx = point.X - startPoint.X, dy = point.Y - startPoint.Y;
			NodeAdjustmentHandle nodeHandle = adjustmentHandle as NodeAdjustmentHandle;
			LinkAdjustmentHandle linkHandle = adjustmentHandle as LinkAdjustmentHandle;

			if (linkHandle != null && currentItem is DiagramLink)
			{
				DiagramLink link = (DiagramLink)currentItem;
				int index = linkHandle.PointIndex;
				if (index >= 0 && index < link.ControlPoints.Count)
				{
					// The link's behavior may veto the drag (a cascading link keeps its segments
					// axis-aligned) and re-arranges the neighbouring points after it.
					LinkBehavior behavior = link.Behavior;
					if (behavior != null && !behavior.ShouldApplyAdjustment(link, index))
						return;
					link.ControlPoints[index] = point;
					if (behavior != null)
						behavior.OnPointDragged(link, index, point, this);
					link.UpdateFromPoints();
				}
				return;
			}

			if (nodeHandle == null || nodeHandle.Handle == AdjustmentHandles.Move)
			{
				// Move the node or the selection by the distance from the start point.
				foreach (KeyValuePair<DiagramItem, DiagramItemState> entry in originalStates)
				{
					DiagramNode node = entry.Key as DiagramNode;
					DiagramNodeState state = entry.Value as DiagramNodeState;
					if (node == null || state == null || node.Locked)
						continue;
					if (node.Container != null && originalStates.ContainsKey(node.Container))
						continue;
					RectangleF r = state.bounds;
					r.Offset(dx, dy);
					if (diagram.AlignToGrid)
						r.Location = diagram.AlignPointToGrid(r.Location);
					if (diagram.AllowNodeBounds(node, r))
						node.SetBounds(r, true, true);
				}
				foreach (KeyValuePair<DiagramItem, DiagramItemState> entry in originalStates)
				{
					DiagramLink link = entry.Key as DiagramLink;
					if (link != null && IsInnerLink(link))
						MoveLinkPoints(link, entry.Value, dx, dy);
				}
				return;
			}

			DiagramNode resized = currentItem as DiagramNode;
			DiagramItemState original;
			if (resized == null || !originalStates.TryGetValue(resized, out original))
				return;
			RectangleF b = ((DiagramNodeState)original).bounds;
			PointF local = resized.GetRelativePos(aligned);
			float left = b.Left, top = b.Top, right = b.Right, bottom = b.Bottom;
			switch (nodeHandle.Handle)
			{
				case AdjustmentHandles.ResizeTopLeft: left = local.X; top = local.Y; break;
				case AdjustmentHandles.ResizeTopRight: right = local.X; top = local.Y; break;
				case AdjustmentHandles.ResizeBottomRight: right = local.X; bottom = local.Y; break;
				case AdjustmentHandles.ResizeBottomLeft: left = local.X; bottom = local.Y; break;
				case AdjustmentHandles.ResizeTopCenter: top = local.Y; break;
				case AdjustmentHandles.ResizeMiddleRight: right = local.X; break;
				case AdjustmentHandles.ResizeBottomCenter: bottom = local.Y; break;
				case AdjustmentHandles.ResizeMiddleLeft: left = local.X; break;
				case AdjustmentHandles.Rotate:
				{
					PointF c = resized.GetCenter();
					double angle = Math.Atan2(point.Y - c.Y, point.X - c.X) * 180 / Math.PI + 90;
					resized.RotationAngle = (float)angle;
					return;
				}
			}
			RectangleF nb = Utilities.NormalizeRect(RectangleF.FromLTRB(left, top, right, bottom));
			SizeF min = diagram.MinimumNodeSize;
			if (nb.Width < min.Width || nb.Height < min.Height)
				return;
			if (diagram.AllowNodeBounds(resized, nb))
				resized.SetBounds(nb, true, true);
		}

		/// <summary>
		/// Returns whether both ends of a link are among the moved nodes, so that the whole link
		/// moves with them.
		/// </summary>
		private bool IsInnerLink(DiagramLink link)
		{
			return link.Origin != null && link.Destination != null &&
				originalStates.ContainsKey(link.Origin) && originalStates.ContainsKey(link.Destination);
		}

		private static void MoveLinkPoints(DiagramLink link, DiagramItemState state, float dx, float dy)
		{
			DiagramLinkState linkState = state as DiagramLinkState;
			if (linkState == null || linkState.RoutePoints == null)
				return;
			for (int i = 0; i < link.ControlPoints.Count && i < linkState.RoutePoints.Count; i++)
			{
				PointF p = linkState.RoutePoints[i];
				link.ControlPoints[i] = new PointF(p.X + dx, p.Y + dy);
			}
			link.UpdateFromPoints(false);
		}

		#endregion

		#region Complete and cancel

		/// <summary>
		/// Returns whether the interaction may end at a point: a new link needs a node to end at
		/// unless the diagram allows unconnected links, a new node needs a size.
		/// </summary>
		public bool IsAllowed(PointF point)
		{
			if (action != global::IxvoTran.Diagramming.Action.Create || diagram == null)
				return true;
			DiagramLink link = currentItem as DiagramLink;
			if (link != null)
			{
				DiagramNode target = diagram.GetNodeAt(point);
				if (target == null)
					return diagram.AllowUnconnectedLinks && link.Origin != null;
				if (target == link.Origin && !diagram.AllowSelfLoops)
					return false;
				return target.AcceptLinks(false);
			}
			return true;
		}

		/// <summary>
		/// Checks the interaction at a point and tells the view which cursor to show.
		/// </summary>
		public CursorHint ValidateAndSetCursor(PointF point, Diagram diagram)
		{
			this.diagram = diagram;
			return IsAllowed(point) ? CursorHint.DontChange : CursorHint.NotAllowed;
		}

		/// <summary>
		/// Ends the interaction at a point: the new item joins the diagram and the creation
		/// events are raised, or the modification events are raised and an undo record kept.
		/// </summary>
		public void Complete(PointF point, Diagram diagram)
		{
			this.diagram = diagram;
			if (completed)
				return;
			// The interaction ends where the pointer was released, also when no Update reported
			// that point.
			if (point != currentPoint)
				ApplyPoint(point, diagram);
			completed = true;
			currentPoint = point;
			diagram.Interaction = null;

			if (action == global::IxvoTran.Diagramming.Action.Create)
			{
				CompleteCreate(point);
			}
			else
			{
				CompleteModify(point);
			}
			diagram.Invalidate();
		}

		private void CompleteCreate(PointF point)
		{
			DiagramNode node = currentItem as DiagramNode;
			if (node != null)
			{
				RectangleF b = node.Bounds;
				float minimum = Constants.GetMinItemSize(diagram.MeasureUnit);
				if (b.Width < minimum || b.Height < minimum)
				{
					// A click without a drag places a node of the default size.
					SizeF size = new SizeF(Math.Max(b.Width, minimum * 10), Math.Max(b.Height, minimum * 10));
					node.SetBounds(new RectangleF(b.Location, size), false, false);
				}
				FreeFormNode freeForm = node as FreeFormNode;
				diagram.Nodes.Add(node);
				if ((freeForm == null || freeForm.Points.Count == 0) && diagram.SelectAfterCreate)
					diagram.Selection.Change(node);
				diagram.RaiseCreated(node);
				return;
			}

			DiagramLink link = currentItem as DiagramLink;
			if (link != null)
			{
				DiagramNode target = diagram.GetNodeAt(point);
				if (target != null)
					link.Destination = target;
				link.EndPoint = point;
				link.UpdatePosFromOrgAndDest();
				diagram.Links.Add(link);
				if (diagram.SelectAfterCreate)
					diagram.Selection.Change(link);
				diagram.RaiseCreated(link);
				return;
			}

			Selection lasso = currentItem as Selection;
			if (lasso != null)
			{
				RectangleF rect = Utilities.NormalizeRect(RectangleF.FromLTRB(startPoint.X, startPoint.Y, point.X, point.Y));
				Selection selection = diagram.Selection;
				if (!selection.ExtendMode)
					selection.Clear();
				foreach (DiagramItem item in diagram.Items)
				{
					if (item.Visible && diagram.IsItemInteractive(item) && selection.SelectsInRect(rect, item))
						selection.AddItem(item);
				}
			}
		}

		private void CompleteModify(PointF point)
		{
			if (originalStates.Count == 0)
				return;
			bool undo = diagram.UndoManager.UndoEnabled;
			if (undo)
				diagram.UndoManager.StartComposite(typeof(InteractionState).Name);
			try
			{
				foreach (KeyValuePair<DiagramItem, DiagramItemState> entry in originalStates)
				{
					DiagramItem item = entry.Key;
					if (undo)
					{
						DiagramItemState changed = item.SaveState();
						item.RestoreState(entry.Value);
						Commands.ChangeItemCmd cmd = new Commands.ChangeItemCmd(item, typeof(InteractionState).Name);
						item.RestoreState(changed);
						cmd.Execute();
					}

					DiagramNode node = item as DiagramNode;
					if (node != null)
					{
						if (node.Container != null)
							node.Container.OnChildModified(node);
						diagram.RaiseModified(node, point, adjustmentHandle is NodeAdjustmentHandle ?
							((NodeAdjustmentHandle)adjustmentHandle).Handle : AdjustmentHandles.Move);
					}
					DiagramLink link = item as DiagramLink;
					if (link != null && item == currentItem)
					{
						ReconnectLinkEnd(link, point);
						diagram.RaiseModified(link, point, adjustmentHandle != null ? adjustmentHandle.GetPointIndex() : -1);
					}
				}
			}
			finally
			{
				if (undo)
					diagram.UndoManager.CommitComposite();
			}
		}

		/// <summary>
		/// Connects a link end dragged onto a node to that node.
		/// </summary>
		private void ReconnectLinkEnd(DiagramLink link, PointF point)
		{
			LinkAdjustmentHandle handle = adjustmentHandle as LinkAdjustmentHandle;
			if (handle == null)
				return;
			DiagramNode target = diagram.GetNodeAt(point);
			if (handle.PointIndex == 0 && link.AllowMoveStart)
			{
				if (target != null && target != link.Origin && target.AcceptLinks(true))
					link.Origin = target;
			}
			else if (handle.PointIndex == link.ControlPoints.Count - 1 && link.AllowMoveEnd)
			{
				if (target != null && target != link.Destination && target.AcceptLinks(false))
					link.Destination = target;
			}
			link.UpdatePosFromOrgAndDest();
		}

		/// <summary>
		/// Cancels the interaction: a new item is dropped (taken out of the diagram if it was
		/// added there), modified items get their states back.
		/// </summary>
		public void Cancel(Diagram diagram)
		{
			this.diagram = diagram;
			diagram.Interaction = null;
			if (action != global::IxvoTran.Diagramming.Action.Create)
			{
				foreach (KeyValuePair<DiagramItem, DiagramItemState> entry in originalStates)
					entry.Key.RestoreState(entry.Value);
			}
			// The UWP behaviors add the item they draw when the drag starts (139's Cancel takes
			// it out again); the other views add it only on Complete.
			else if (!completed && diagram.Items.Contains(currentItem))
				diagram.RemoveItem(currentItem, true);
			completed = true;
			diagram.Invalidate();
		}

		#endregion
	}
}
