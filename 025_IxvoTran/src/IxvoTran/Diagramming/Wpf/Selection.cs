using System;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	// Selection stands in no WPF copy; ported from 139's Silverlight copy by way of 099's GDI+
	// port (the selected items kept in an item, a node and a link list, toggling, the active
	// item), with the members the WPF callers use: the diagram (AddItem, RemoveItem, Clear,
	// Items, Bounds), the z-order code (it is an item) and the fluent extensions (Style,
	// AllowMultipleSelection, ExtendMode, FreeFormMode, IncludeItemsIfIntersect, SetsDirtyFlag).
	/// <summary>
	/// The set of selected items of a diagram.
	/// </summary>
	public class Selection : DiagramItem
	{
		/// <summary>
		/// Initializes a new instance of the Selection class.
		/// </summary>
		public Selection(Diagram parent)
			: base(parent)
		{
		}

		#region Items

		/// <summary>Gets the selected items.</summary>
		public DiagramItemCollection Items
		{
			get { return selectedItems; }
		}

		/// <summary>Gets the selected nodes.</summary>
		public DiagramNodeCollection Nodes
		{
			get { return selectedNodes; }
		}

		/// <summary>Gets the selected links.</summary>
		public DiagramLinkCollection Links
		{
			get { return selectedLinks; }
		}

		/// <summary>Gets the number of selected items.</summary>
		public int Count
		{
			get { return selectedItems.Count; }
		}

		/// <summary>Gets or sets whether several items can be selected at once.</summary>
		public bool AllowMultipleSelection { get; set; } = true;

		/// <summary>Gets or sets how the selection's handles look.</summary>
		public new SelectionStyle Style
		{
			get { return selectionStyle; }
			set
			{
				selectionStyle = value;
				Repaint(false);
			}
		}

		/// <summary>Gets or sets whether a drawn selection rectangle selects the items it
		/// intersects, not only those it contains.</summary>
		public bool IncludeItemsIfIntersect { get; set; }

		/// <summary>Gets or sets whether changing the selection marks the diagram modified.</summary>
		public bool SetsDirtyFlag { get; set; }

		/// <summary>Gets or sets whether a drawn selection rectangle adds to the selection.</summary>
		public bool ExtendMode { get; set; }

		/// <summary>Gets or sets whether the selection is drawn as a free-form lasso.</summary>
		public bool FreeFormMode { get; set; }

		/// <summary>
		/// Returns whether a rectangle drawn by the user selects the item.
		/// </summary>
		internal bool SelectsInRect(Rect rect, DiagramItem item)
		{
			Rect itemBounds = item.GetBounds();
			return IncludeItemsIfIntersect ? rect.IntersectsWith(itemBounds) : rect.Contains(itemBounds);
		}

		/// <summary>Returns whether the item is selected.</summary>
		public bool Contains(DiagramItem item)
		{
			return selectedItems.Contains(item);
		}

		/// <summary>
		/// Selects an item and makes it the active item.
		/// </summary>
		public void AddItem(DiagramItem item)
		{
			if (item == null || selectedItems.Contains(item) || (Parent != null && !Parent.ValidateSelect(item)))
				return;
			if (!AllowMultipleSelection)
				ClearInternal();
			AddItemInternal(item);
			if (Parent != null)
			{
				Parent.ActiveItem = item;
				Parent.RaiseSelectionChanged();
			}
		}

		internal void AddItemInternal(DiagramItem item)
		{
			selectedItems.Add(item, false);
			if (item is DiagramNode)
				selectedNodes.Add((DiagramNode)item, false);
			else if (item is DiagramLink)
				selectedLinks.Add((DiagramLink)item, false);
			item.SetSelected(true);
			RecalcRect();
			item.Repaint(false);
			if (SetsDirtyFlag && Parent != null)
				Parent.SetDirty();
			if (Parent != null)
				Parent.RaiseSelected(item, true);
		}

		/// <summary>
		/// Deselects an item.
		/// </summary>
		public bool RemoveItem(DiagramItem item)
		{
			if (!RemoveItemInternal(item))
				return false;
			if (Parent != null && Parent.ActiveItem == item)
				Parent.ActiveItem = selectedItems.Count > 0 ? selectedItems[0] : null;
			if (Parent != null)
				Parent.RaiseSelectionChanged();
			return true;
		}

		internal bool RemoveItemInternal(DiagramItem item)
		{
			if (item == null || !selectedItems.Contains(item))
				return false;
			selectedItems.Remove(item, false);
			if (item is DiagramNode)
				selectedNodes.Remove((DiagramNode)item, false);
			else if (item is DiagramLink)
				selectedLinks.Remove((DiagramLink)item, false);
			item.SetSelected(false);
			item.Repaint(false);
			RecalcRect();
			if (SetsDirtyFlag && Parent != null)
				Parent.SetDirty();
			if (Parent != null)
				Parent.RaiseSelected(item, false);
			return true;
		}

		/// <summary>
		/// Selects the item if it is not selected, and deselects it if it is.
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
		/// Makes the item the only selected item.
		/// </summary>
		public void Change(DiagramItem item)
		{
			int count = selectedItems.Count;
			ClearInternal();
			if (item != null)
				AddItem(item);
			if (count > 0 && (item == null || !Contains(item)) && Parent != null)
				Parent.RaiseSelectionChanged();
		}

		/// <summary>
		/// Deselects all items.
		/// </summary>
		public void Clear()
		{
			int count = selectedItems.Count;
			ClearInternal();
			if (Parent != null)
			{
				Parent.ActiveItem = null;
				if (count > 0)
					Parent.RaiseSelectionChanged();
			}
		}

		internal void ClearInternal()
		{
			DiagramItem[] items = selectedItems.ToArray();
			foreach (DiagramItem item in items)
			{
				item.SetSelected(false);
				item.Repaint(false);
			}
			selectedItems.Clear(false);
			selectedNodes.Clear(false);
			selectedLinks.Clear(false);
			RecalcRect();
			if (Parent != null)
				foreach (DiagramItem item in items)
					Parent.RaiseSelected(item, false);
		}

		/// <summary>
		/// Recomputes the bounds of the selected items.
		/// </summary>
		internal void RecalcRect()
		{
			bounds = Rect.Empty;
			foreach (DiagramItem item in selectedItems)
				bounds = bounds.IsEmpty ? item.GetBounds() : InternalUtils.UnionNonEmptyRects(bounds, item.GetBounds());
		}

		#endregion

		#region Handles, geometry and drawing

		/// <summary>
		/// Returns the adjustment handle of a selected item at the point, the active item's first.
		/// </summary>
		internal AdjustmentHandle AdjustmentHandleFromPoint(Point point, double distance, out DiagramItem item)
		{
			DiagramItem active = Parent != null ? Parent.ActiveItem : null;
			if (active != null && selectedItems.Contains(active))
			{
				AdjustmentHandle handle = active.HitTestHandle(point, distance);
				if (handle != null)
				{
					item = active;
					return handle;
				}
			}
			for (int i = selectedItems.Count - 1; i >= 0; i--)
			{
				AdjustmentHandle handle = selectedItems[i].HitTestHandle(point, distance);
				if (handle != null)
				{
					item = selectedItems[i];
					return handle;
				}
			}
			item = null;
			return null;
		}

		/// <summary>Gets or sets the bounds of the selected items.</summary>
		internal Rect Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		/// <inheritdoc/>
		public override Rect GetBounds()
		{
			return bounds.IsEmpty ? new Rect() : bounds;
		}

		/// <inheritdoc/>
		public override bool ContainsPoint(Point point)
		{
			return !bounds.IsEmpty && bounds.Contains(point);
		}

		/// <inheritdoc/>
		public override AdjustmentHandle HitTestHandle(Point point, double distance)
		{
			return ContainsPoint(point) ? NodeAdjustmentHandle.Move : null;
		}

		/// <inheritdoc/>
		public override void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
			if (bounds.IsEmpty || selectedItems.Count < 2 || selectionStyle != SelectionStyle.Frame)
				return;
			Pen pen = new Pen(Brushes.Gray, Constants.GetPixel(MeasureUnit)) { DashStyle = DashStyles.Dash };
			graphics.DrawRectangle(null, pen, new Rect(bounds.Size));
		}

		#endregion

		#region Interaction

		/// <summary>
		/// Starts drawing a selection rectangle.
		/// </summary>
		protected internal override void StartCreate(Point org)
		{
			lassoOrigin = org;
			bounds = new Rect(org, org);
		}

		/// <summary>
		/// Resizes the selection rectangle being drawn.
		/// </summary>
		protected internal override void UpdateCreate(Point current)
		{
			bounds = new Rect(lassoOrigin, current);
			Repaint(false);
		}

		/// <summary>
		/// Selects the items in the drawn rectangle.
		/// </summary>
		protected internal override void CompleteCreate(Point end)
		{
			Rect rect = new Rect(lassoOrigin, end);
			if (!ExtendMode)
				ClearInternal();
			if (Parent != null)
				foreach (DiagramItem item in Parent.Items)
					if (item.Visible && Parent.IsItemInteractive(item) && SelectsInRect(rect, item) && !Contains(item) && Parent.ValidateSelect(item))
						AddItemInternal(item);
			RecalcRect();
			if (Parent != null)
			{
				Parent.ActiveItem = selectedItems.Count > 0 ? selectedItems[0] : null;
				Parent.RaiseSelectionChanged();
				Parent.RaiseLassoDrawn(this);
			}
		}

		/// <summary>
		/// Starts moving the selected items.
		/// </summary>
		protected internal override void StartModify(Point org, AdjustmentHandle handle, InteractionState ist)
		{
			modifyOrigin = org;
			foreach (DiagramItem item in selectedItems)
			{
				ist.SaveItemState(item);
				DiagramNode node = item as DiagramNode;
				if (node != null && !node.Locked && !IsInSelectedContainer(node))
					node.StartModify(org, NodeAdjustmentHandle.Move, ist);
			}
		}

		/// <summary>
		/// Moves the selected items with the pointer.
		/// </summary>
		protected internal override void UpdateModify(Point current, InteractionState ist)
		{
			foreach (DiagramItem item in selectedItems)
			{
				DiagramNode node = item as DiagramNode;
				if (node != null && !node.Locked && !IsInSelectedContainer(node))
					node.UpdateModify(current, ist);
			}
			RecalcRect();
		}

		/// <summary>
		/// Completes moving the selected items.
		/// </summary>
		protected internal override void CompleteModify(Point end, InteractionState ist)
		{
			foreach (DiagramItem item in selectedItems)
			{
				DiagramNode node = item as DiagramNode;
				if (node != null && !node.Locked && !IsInSelectedContainer(node))
					node.CompleteModify(end, ist);
			}
			RecalcRect();
		}

		/// <summary>
		/// Cancels moving the selected items.
		/// </summary>
		internal override void CancelModify(InteractionState ist)
		{
			foreach (DiagramItem item in selectedItems)
				item.CancelModify(ist);
			RecalcRect();
		}

		private bool IsInSelectedContainer(DiagramNode node)
		{
			for (ContainerNode c = node.Container; c != null; c = c.Container)
				if (selectedItems.Contains(c))
					return true;
			return false;
		}

		#endregion

		private readonly DiagramItemCollection selectedItems = new DiagramItemCollection();
		private readonly DiagramNodeCollection selectedNodes = new DiagramNodeCollection();
		private readonly DiagramLinkCollection selectedLinks = new DiagramLinkCollection();
		private SelectionStyle selectionStyle = SelectionStyle.SelectionHandles;
		private Rect bounds = Rect.Empty;
		private Point lassoOrigin;
		private Point modifyOrigin;
	}
}
