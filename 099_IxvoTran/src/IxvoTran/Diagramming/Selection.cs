using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Drawing;
using System.Drawing.Drawing2D;
#if MAUI
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/Selection.cs (Silverlight copy: the selected items
	// kept in an item, a node and a link list, toggling, the active item), ported to GDI+. The
	// WinForms view also makes temporary selections for lasso and zoom rectangles
	// (new Selection(diagram, true, view)).
	/// <summary>
	/// The selected items of a diagram. It is drawn as a rectangle around them and can be dragged
	/// like an item.
	/// </summary>
	public partial class Selection : DiagramItem
	{
		private DiagramItemCollection selectedItems = new DiagramItemCollection();
		private DiagramNodeCollection selectedNodes = new DiagramNodeCollection();
		private DiagramLinkCollection selectedLinks = new DiagramLinkCollection();
		private bool allowMultipleSelection = true;
		private bool temporary;
		private object view;
		private RectangleF bounds;

		/// <summary>
		/// Initializes the selection of a diagram.
		/// </summary>
		public Selection(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>
		/// Initializes a selection rectangle the user draws (a lasso or a zoom rectangle) in the
		/// specified view.
		/// </summary>
		public Selection(Diagram parent, bool temporary, object view)
			: base(parent)
		{
			this.temporary = temporary;
			this.view = view;
		}

		#region Items

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		public DiagramItemCollection Items
		{
			get { return selectedItems; }
		}

		/// <summary>
		/// Gets the selected nodes.
		/// </summary>
		public DiagramNodeCollection Nodes
		{
			get { return selectedNodes; }
		}

		/// <summary>
		/// Gets the selected links.
		/// </summary>
		public DiagramLinkCollection Links
		{
			get { return selectedLinks; }
		}

		/// <summary>
		/// Gets or sets whether more than one item can be selected.
		/// </summary>
		public bool AllowMultipleSelection
		{
			get { return allowMultipleSelection; }
			set { allowMultipleSelection = value; }
		}

		private SelectionStyle selectionStyle = SelectionStyle.SelectionHandles;
		private bool includeItemsIfIntersect;
		private bool setsDirtyFlag;
		private bool extendMode;

		/// <summary>
		/// Gets or sets how selected items are marked: by their handles, or by a frame drawn
		/// around each of them.
		/// </summary>
		/// <remarks>
		/// Hides the item style of <see cref="DiagramItem.Style"/>, which a selection does not
		/// use; written from the fluent SelectionExtensions.Style, which sets a SelectionStyle.
		/// </remarks>
		public new SelectionStyle Style
		{
			get { return selectionStyle; }
			set
			{
				selectionStyle = value;
				if (Parent != null)
					Parent.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether a selection rectangle drawn by the user selects the items it
		/// intersects, and not only the items it contains.
		/// </summary>
		public bool IncludeItemsIfIntersect
		{
			get { return includeItemsIfIntersect; }
			set { includeItemsIfIntersect = value; }
		}

		/// <summary>
		/// Gets or sets whether changing the selection marks the diagram as modified
		/// (<see cref="Diagram.Dirty"/>).
		/// </summary>
		public bool SetsDirtyFlag
		{
			get { return setsDirtyFlag; }
			set { setsDirtyFlag = value; }
		}

		/// <summary>
		/// Gets or sets whether a selection rectangle drawn by the user adds the items it finds
		/// to the selection instead of replacing it.
		/// </summary>
		public bool ExtendMode
		{
			get { return extendMode; }
			set { extendMode = value; }
		}

		/// <summary>
		/// Returns whether a rectangle the user drew selects an item, following
		/// <see cref="IncludeItemsIfIntersect"/>.
		/// </summary>
		internal bool SelectsInRect(RectangleF rect, DiagramItem item)
		{
			RectangleF bounds = item.GetBounds();
			return includeItemsIfIntersect ? rect.IntersectsWith(bounds) : rect.Contains(bounds);
		}

		/// <summary>
		/// Gets whether the selection is a rectangle the user draws rather than the diagram's
		/// selection.
		/// </summary>
		internal bool Temporary
		{
			get { return temporary; }
		}

		/// <summary>
		/// Gets the view a temporary selection is drawn in.
		/// </summary>
		internal object View
		{
			get { return view; }
		}

		/// <summary>
		/// Returns true when the item is selected.
		/// </summary>
		public bool Contains(DiagramItem item)
		{
			return selectedItems.Contains(item);
		}

		/// <summary>
		/// Adds an item to the selection.
		/// </summary>
		public void AddItem(DiagramItem item)
		{
			if (item == null || selectedItems.Contains(item))
				return;
			if (!allowMultipleSelection)
				ClearInternal();
			AddItemInternal(item);
			if (Parent != null)
				Parent.ActiveItem = item;
		}

		internal void AddItemInternal(DiagramItem item)
		{
			selectedItems.Add(item);
			if (item is DiagramNode)
				selectedNodes.Add((DiagramNode)item);
			else if (item is DiagramLink)
				selectedLinks.Add((DiagramLink)item);
			item.SetSelected(true);
			RecalcRect();
			item.Repaint();
			if (setsDirtyFlag && Parent != null)
				Parent.Dirty = true;
		}

		/// <summary>
		/// Removes an item from the selection.
		/// </summary>
		public bool RemoveItem(DiagramItem item)
		{
			if (!RemoveItemInternal(item))
				return false;
			if (Parent != null && Parent.ActiveItem == item)
				Parent.ActiveItem = selectedItems.Count > 0 ? selectedItems[0] : null;
			return true;
		}

		internal bool RemoveItemInternal(DiagramItem item)
		{
			if (item == null || !selectedItems.Contains(item))
				return false;
			selectedItems.Remove(item);
			if (item is DiagramNode)
				selectedNodes.Remove((DiagramNode)item);
			else if (item is DiagramLink)
				selectedLinks.Remove((DiagramLink)item);
			item.SetSelected(false);
			item.Repaint();
			RecalcRect();
			if (setsDirtyFlag && Parent != null)
				Parent.Dirty = true;
			return true;
		}

		/// <summary>
		/// Selects an item that is not selected, and deselects one that is.
		/// </summary>
		public void Toggle(DiagramItem item)
		{
			if (item == null)
				return;
			if (Contains(item))
				RemoveItem(item);
			else
				AddItem(item);
		}

		/// <summary>
		/// Makes the item the only selected one.
		/// </summary>
		public void Change(DiagramItem item)
		{
			ClearInternal();
			if (item != null)
				AddItem(item);
		}

		/// <summary>
		/// Deselects every item.
		/// </summary>
		public void Clear()
		{
			ClearInternal();
			if (Parent != null)
				Parent.ActiveItem = null;
		}

		internal void ClearInternal()
		{
			foreach (DiagramItem item in selectedItems.ToArray())
			{
				item.SetSelected(false);
				item.Repaint();
			}
			selectedItems.Clear();
			selectedNodes.Clear();
			selectedLinks.Clear();
			RecalcRect();
		}

		/// <summary>
		/// Releases the items, when the diagram is disposed.
		/// </summary>
		internal void FreeResources()
		{
			selectedItems.Clear();
			selectedNodes.Clear();
			selectedLinks.Clear();
		}

		/// <summary>
		/// Recomputes the rectangle around the selected items.
		/// </summary>
		internal void RecalcRect()
		{
			bounds = RectangleF.Empty;
			foreach (DiagramItem item in selectedItems)
				bounds = InternalUtils.UnionNonEmptyRects(bounds, item.GetBounds());
		}

		#endregion

		#region Handles

		/// <summary>
		/// Returns the handle of a selected item at the point, or null.
		/// </summary>
		public AdjustmentHandle HitTestAdjustHandle(PointF point)
		{
			DiagramItem item;
			return AdjustmentHandleFromPoint(point, out item);
		}

		/// <summary>
		/// Returns the handle of a selected item at the point and the item it belongs to, or null.
		/// </summary>
		internal AdjustmentHandle AdjustmentHandleFromPoint(PointF point, out DiagramItem item)
		{
			// The active item is tested first, since its handles are drawn on top.
			DiagramItem active = Parent != null ? Parent.ActiveItem : null;
			if (active != null && selectedItems.Contains(active))
			{
				AdjustmentHandle handle = active.HitTestHandle(point);
				if (handle != null)
				{
					item = active;
					return handle;
				}
			}

			for (int i = selectedItems.Count - 1; i >= 0; i--)
			{
				AdjustmentHandle handle = selectedItems[i].HitTestHandle(point);
				if (handle != null)
				{
					item = selectedItems[i];
					return handle;
				}
			}

			item = null;
			return null;
		}

		/// <summary>
		/// Returns true when the point lies on a handle of a selected item.
		/// </summary>
		internal bool TestHandle(PointF point)
		{
			return HitTestAdjustHandle(point) != null;
		}

		/// <summary>
		/// Returns the move handle when the point lies in the selection rectangle, or null.
		/// </summary>
		public override AdjustmentHandle HitTestHandle(PointF point, float distance)
		{
			return bounds.Contains(point) ? NodeAdjustmentHandle.Move : null;
		}

		#endregion

		#region Geometry and drawing

		/// <summary>
		/// Gets or sets the rectangle of the selection.
		/// </summary>
		internal RectangleF Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		public override RectangleF GetBounds()
		{
			return bounds;
		}

		public override bool ContainsPoint(PointF point)
		{
			return bounds.Contains(point);
		}

		/// <summary>
		/// Draws the rectangle a user drags to select items, or around several selected items.
		/// </summary>
		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (bounds.IsEmpty || (!temporary && selectedItems.Count < 2))
				return;
			using (GdiPen pen = new GdiPen(Color.Gray, 0))
			{
				pen.DashStyle = DashStyle.Dash;
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
		}

		#endregion

		#region Persistence

		internal override int GetClassId()
		{
			return 20;
		}

		#endregion
	}
}
