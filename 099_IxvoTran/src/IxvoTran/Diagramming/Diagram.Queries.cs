using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Diagramming.Commands;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The spatial index and the item queries built on Diagram.WorkersAndEnumerators.cs's enumerators, geometry
	/// helpers, link routing control, commands and the other operations the core and the view
	/// call on the diagram (DeleteNode, ResizeToFitItem, AlignPointToGrid, AllowNodeBounds...).
	/// Written from those callers.
	/// </summary>
	public partial class Diagram
	{
		#region Spatial index

		private bool enableSpatialIndex;
		private bool spatialIndexDirty = true;

		/// <summary>
		/// Gets or sets whether item queries go through a spatial index instead of walking all
		/// items; it pays off for large diagrams.
		/// </summary>
		public bool EnableSpatialIndex
		{
			get { return enableSpatialIndex; }
			set
			{
				enableSpatialIndex = value;
				spatialIndexDirty = true;
				if (!value)
					spatialIndex = null;
			}
		}

		/// <summary>
		/// Rebuilds the spatial index when items changed since it was built.
		/// </summary>
		internal void UpdateSpatialIndex()
		{
			if (!enableSpatialIndex || (!spatialIndexDirty && spatialIndex != null))
				return;
			Dictionary<DiagramItem, RectangleF> rects = new Dictionary<DiagramItem, RectangleF>();
			RectangleF area = bounds;
			foreach (DiagramItem item in items)
			{
				RectangleF r = item.GetRepaintRect(false);
				rects[item] = r;
				area = RectangleF.Union(area, r);
			}
			spatialIndex = new QuadTree<DiagramItem>(rects, area, 16);
			spatialIndexDirty = false;
		}

		/// <summary>
		/// Marks the spatial index and the drawing order stale after items changed layer or
		/// visibility.
		/// </summary>
		internal void UpdateInternalState()
		{
			spatialIndexDirty = true;
			InvalidateZOrder();
		}

		/// <summary>
		/// Returns the items whose bounds intersect a rectangle, bottom first (RoutingGrid's
		/// query when the spatial index is on).
		/// </summary>
		internal IEnumerable<DiagramItem> cuj(RectangleF rect)
		{
			return GetItemsInRect(rect);
		}

		/// <summary>
		/// Returns the items whose bounds intersect a rectangle, in drawing order.
		/// </summary>
		public IEnumerable<DiagramItem> GetItemsInRect(RectangleF rect)
		{
			ItemsInRectEnumerator result = new ItemsInRectEnumerator(-2);
			result.Owner = this;
			result.Rect = rect;
			return result;
		}

		/// <summary>
		/// Returns the items whose bounds intersect a rectangle, topmost first.
		/// </summary>
		public IEnumerable<DiagramItem> GetItemsInRectTopFirst(RectangleF rect)
		{
			ItemsInRectDescEnumerator result = new ItemsInRectDescEnumerator(-2);
			result.Owner = this;
			result.Rect = rect;
			return result;
		}

		/// <summary>
		/// Returns the items whose bounds contain a point, topmost first.
		/// </summary>
		public IEnumerable<DiagramItem> GetItemsAt(PointF point)
		{
			ItemsAtPointEnumerator result = new ItemsAtPointEnumerator(-2);
			result.Owner = this;
			result.Point = point;
			return result;
		}

		/// <summary>
		/// Returns the items within a distance of a point, topmost first.
		/// </summary>
		public IEnumerable<DiagramItem> GetItemsNear(PointF center, float radius)
		{
			ItemsNearPointEnumerator result = new ItemsNearPointEnumerator(-2);
			result.Owner = this;
			result.Center = center;
			result.Radius = radius;
			return result;
		}

		/// <summary>
		/// Returns the links whose bounds intersect a rectangle.
		/// </summary>
		public IEnumerable<DiagramLink> GetLinksInRect(RectangleF rect)
		{
			LinkRectEnumerable result = new LinkRectEnumerable(-2);
			result.Owner = this;
			result.Rect = rect;
			return result;
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Returns the rectangle the diagram's items cover; with <paramref name="selectionOnly"/>
		/// only the selected items, with <paramref name="includeInvisible"/> hidden items too.
		/// </summary>
		public RectangleF GetContentBounds(bool selectionOnly, bool includeInvisible)
		{
			RectangleF result = RectangleF.Empty;
			IEnumerable<DiagramItem> source = selectionOnly ? (IEnumerable<DiagramItem>)selection.Items : items;
			foreach (DiagramItem item in source)
			{
				if (!includeInvisible && !item.Visible)
					continue;
				DiagramNode node = item as DiagramNode;
				RectangleF r = node != null ? node.GetRotatedBounds() : item.GetBounds();
				result = result.IsEmpty ? r : RectangleF.Union(result, r);
			}
			return result;
		}

		/// <summary>
		/// Returns whether two points are nearer than the distance at which link points merge.
		/// </summary>
		internal bool ArePointsClose(PointF a, PointF b)
		{
			float distance = Constants.GetMillimeter(measureUnit);
			return Math.Abs(a.X - b.X) < distance && Math.Abs(a.Y - b.Y) < distance;
		}

		/// <summary>
		/// Returns the grid point nearest to a point.
		/// </summary>
		public PointF AlignPointToGrid(PointF point)
		{
			if (gridSizeX <= 0 || gridSizeY <= 0)
				return point;
			float originX = bounds.X + (float.IsNaN(gridOriginX) ? 0 : gridOriginX);
			float originY = bounds.Y + (float.IsNaN(gridOriginY) ? 0 : gridOriginY);
			return new PointF(
				originX + (float)Math.Round((point.X - originX) / gridSizeX) * gridSizeX,
				originY + (float)Math.Round((point.Y - originY) / gridSizeY) * gridSizeY);
		}

		/// <summary>
		/// Returns whether a node may take the specified bounds: RestrictItemsToBounds keeps
		/// nodes inside the diagram or intersecting it.
		/// </summary>
		public bool AllowNodeBounds(DiagramNode node, RectangleF newBounds)
		{
			switch (restrictItemsToBounds)
			{
				case RestrictToBounds.InsideOnly:
					return bounds.Contains(newBounds);
				case RestrictToBounds.Intersection:
					return bounds.IntersectsWith(newBounds) || newBounds.Width == 0 || newBounds.Height == 0;
				default:
					return true;
			}
		}

		/// <summary>
		/// Grows the diagram's bounds, as AutoResize allows, so that an item fits in them.
		/// </summary>
		public void ResizeToFitItem(DiagramItem item)
		{
			if (item == null || autoResize == AutoResize.None)
				return;
			DiagramNode node = item as DiagramNode;
			RectangleF r = node != null ? node.GetRotatedBounds() : item.GetBounds();
			float left = bounds.Left, top = bounds.Top, right = bounds.Right, bottom = bounds.Bottom;
			if (r.Right > right)
				right = r.Right;
			if (r.Bottom > bottom)
				bottom = r.Bottom;
			if (autoResize == AutoResize.AllDirections)
			{
				if (r.Left < left)
					left = r.Left;
				if (r.Top < top)
					top = r.Top;
			}
			RectangleF newBounds = RectangleF.FromLTRB(left, top, right, bottom);
			if (newBounds != bounds)
			{
				bounds = newBounds;
				RaiseBoundsChanged();
				Invalidate();
			}
		}

		/// <summary>
		/// Returns the distance within which touch input hits items.
		/// </summary>
		public float EffectiveTouchHitDistance()
		{
			return Math.Max(LinkHitDistance, Constants.TouchHitDistance(measureUnit));
		}

		/// <summary>
		/// Asks the views to redraw an item together with its links.
		/// </summary>
		internal void InvalidateRect(DiagramItem item)
		{
			Invalidate(item.GetRepaintRect(true));
		}

		#endregion

		#region Items

		/// <summary>
		/// Removes a node from the diagram with its links.
		/// </summary>
		public void DeleteNode(DiagramNode node)
		{
			RemoveItem(node, true);
		}

		/// <summary>
		/// Removes a label from the automatic label layout (ItemLabel, when its position is
		/// set by hand).
		/// </summary>
		internal void RemoveLayoutItem(DiagramItem owner)
		{
			Invalidate(owner.GetRepaintRect(false));
		}

		/// <summary>
		/// Lays the labels out again after a label changed.
		/// </summary>
		internal void RecalculateLayoutItems()
		{
			ArrangeLinkLabels();
			Invalidate();
		}

		#endregion

		#region Commands and undo

		/// <summary>
		/// Runs a command and keeps it for undo.
		/// </summary>
		public void ExecuteCommand(Commands.Command command)
		{
			undoManager.ExecuteCommand(command);
		}

		/// <summary>
		/// Starts grouping the commands that follow into one undo step.
		/// </summary>
		public void StartCompositeOperation()
		{
			undoManager.StartComposite(typeof(CompositeCmd).Name);
		}

		/// <summary>
		/// Ends the undo step StartCompositeOperation started.
		/// </summary>
		public void CommitCompositeOperation()
		{
			undoManager.CommitComposite();
		}

		/// <summary>
		/// Reports a command of the older Command design (CompositeCommand) undone.
		/// </summary>
		internal void PushUndoComposition(IxvoTran.Diagramming.Command command)
		{
			modified = true;
			Invalidate();
		}

		/// <summary>
		/// Reports a command of the older Command design (CompositeCommand) redone.
		/// </summary>
		internal void PushRedoComposition(IxvoTran.Diagramming.Command command)
		{
			modified = true;
			Invalidate();
		}

		#endregion

		#region Routing

		private int linkRouterSuspended;
		private bool dontRouteForAwhile;

		/// <summary>
		/// Stops automatic link routing until ResumeLinkRouter, as while the user drags.
		/// </summary>
		public void SuspendLinkRouter()
		{
			linkRouterSuspended++;
		}

		/// <summary>
		/// Resumes automatic link routing; with <paramref name="routeNow"/> the links of the
		/// diagram that route automatically are routed at once.
		/// </summary>
		public void ResumeLinkRouter(bool routeNow)
		{
			if (linkRouterSuspended > 0)
				linkRouterSuspended--;
			if (routeNow && linkRouterSuspended == 0)
				RouteAllLinks();
		}

		/// <summary>
		/// Gets whether automatic routing is suspended.
		/// </summary>
		internal bool IsLinkRouterSuspended
		{
			get { return linkRouterSuspended > 0 || dontRouteForAwhile; }
		}

		/// <summary>
		/// Gets or sets whether automatic routing is held back, as while the loader creates many
		/// items in a row (it sets the flag before reading items and clears it after).
		/// </summary>
		internal bool DontRouteForAwhile
		{
			get { return dontRouteForAwhile; }
			set { dontRouteForAwhile = value; }
		}

		/// <summary>
		/// Routes all links of the diagram with its link router.
		/// </summary>
		public void RouteAllLinks()
		{
			if (linkRouter == null)
				return;
			DiagramLinkCollection all = new DiagramLinkCollection();
			foreach (DiagramLink link in links)
				if (link.Origin != null && link.Destination != null)
					all.Add(link);
			linkRouter.RouteLinks(all);
			Invalidate();
		}

		/// <summary>
		/// Raises LinkRouted.
		/// </summary>
		internal void RaiseLinkRouted(DiagramLink link)
		{
			var handler = linkRoutedHandler;
			if (handler != null)
				handler(this, new LinkEventArgs(link));
		}

		#endregion
	}
}
