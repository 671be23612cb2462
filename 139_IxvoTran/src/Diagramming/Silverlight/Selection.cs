using System;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Represents a pair of diagram items at a given time before and after an action, usually drag.
	/// </summary>
	public sealed class SelectionCopy
	{
		private DiagramItemCollection items;
		private DiagramItemCollection originalItems;

		/// <summary>
		/// Initializes a new instance of the SelectionCopy class.
		/// </summary>
		/// <param name="items">The diagram items being copied.</param>
		/// <param name="originalItems">The original diagram items.</param>
		public SelectionCopy(DiagramItemCollection items, DiagramItemCollection originalItems)
		{
			this.items = items;
			this.originalItems = originalItems;
		}

		/// <summary>
		/// Gets the diagram items being copied.
		/// </summary>
		public DiagramItemCollection Items
		{
			get
			{
				return this.items;
			}
		}

		/// <summary>
		/// Gets the original diagram items.
		/// </summary>
		public DiagramItemCollection OriginalItems
		{
			get
			{
				return this.originalItems;
			}
		}
	}

    /// <summary>
    /// Represents a selection of diagram items.
    /// </summary>
	public class Selection : DiagramItem
	{
		private DiagramItemCollection selectedItems;
		private DiagramNodeCollection selectedNodes;
		private DiagramLinkCollection selectedLinks;
		private Rectangle selectionRect;
		private bool allowMultipleSelection = true;
		private Rect bounds;
		private Rect savedBounds;

		/// <summary>
		/// Initializes a new instance of the Selection class.
		/// </summary>
		/// <param name="parent">The diagram owning the collection.</param>
		public Selection(Diagram parent)
			: base(parent)
		{
			// !!! must be called here because in DiagramItem ctor this.Diagram == null;
			this.Diagram = parent;

			// Separate collections keep nodes and links apart; each must be updated whenever
			// selectedItems is.
			selectedItems = new DiagramItemCollection(true);
			AttachHandlers(selectedItems);

			selectedNodes = new DiagramNodeCollection(true);
			AttachHandlers(selectedNodes);

			selectedLinks = new DiagramLinkCollection(true);
			AttachHandlers(selectedLinks);
		}

		/// <summary>
		/// Adds the specified item to the selection.
		/// </summary>
		/// <param name="item">The item being added.</param>
		public void AddItem(DiagramItem item)
		{
			if (item == null)
				return;

			AddItemInternal(item);

			// The newly added item becomes active even if it was already selected.
			this.Diagram.ActiveItem = item;
			this.Diagram.RaiseSelectionChanged();
		}

		internal void AddItemInternal(DiagramItem item)
		{
			// Already-selected items are skipped, so the collections hold no duplicates.
			if (item.GetSelected())
				return;

			selectedItems.Add(item, false);
			item.SetSelected(true);

			DiagramNode node = item as DiagramNode;
			if (node != null)
			{
				selectedNodes.Add(node, false);
				node.UpdateAnchorVisibility();
			}
			else if (item is DiagramLink)
				selectedLinks.Add(item as DiagramLink, false);

			// Bounds only grow here; removal does not shrink them until RecalcRect runs.
			bounds = Utilities.UnionNonEmptyRects(bounds, item.GetRotatedBounds());
		}

		/// <summary>
		/// Removes the specified item from the selection.
		/// </summary>
		/// <param name="item">The item being removed.</param>
		/// <returns>True if the item was actually removed.</returns>
		public bool RemoveItem(DiagramItem item)
		{
			if (!RemoveItemInternal(item))
				return false;

			// Assumes an active item exists; after removal it falls back to the first remaining
			// item or null.
			if (!this.Diagram.ActiveItem.Selected)
			{
				this.Diagram.ActiveItem = selectedItems.Count > 0 ? selectedItems[0] : null;
			}

			this.Diagram.RaiseSelectionChanged();
			return true;
		}

		internal bool RemoveItemInternal(DiagramItem item)
		{
			bool itemRemoved = ItemInSelection(item);
			if (itemRemoved)
			{
				selectedItems.Remove(item, false);

				DiagramNode node = item as DiagramNode;
				if (node != null)
					selectedNodes.Remove(node, false);
				else if (item is DiagramLink)
					selectedLinks.Remove(item as DiagramLink, false);

				// Selection flag is cleared before anchors are refreshed, so the anchors see the
				// unselected state.
				item.SetSelected(false);

				if (node != null)
					node.UpdateAnchorVisibility();

				RecalcRect();
			}

			return itemRemoved;
		}

		internal bool ItemInSelection(DiagramItem item)
		{
			foreach (DiagramItem i in selectedItems)
				if (i == item)
					return true;

			return false;
		}

		internal void SelectSingle(DiagramItem item)
		{
			ClearInternal();

			// Unlike AddItemInternal, this does not set the selected flag or update node and link
			// subsets or bounds.
			selectedItems.Add(item);
			item.ResetHandles();
		}

		/// <summary>
		/// Removes all item from the current selection.
		/// </summary>
		public void Clear()
		{
			int prev = selectedItems.Count;
			ClearInternal();

			this.Diagram.ActiveItem = null;

			// The event is raised only if something was actually selected.
			if (prev > 0)
				this.Diagram.RaiseSelectionChanged();
		}

		internal void ClearInternal()
		{
			// Handles are taken off the canvas before the items leave the collection.
			foreach (DiagramItem item in selectedItems)
				item.RemoveHandlesFromCanvas();

			selectedItems.Clear();
			RecalcRect();
		}

		#region DiagramItem overrides

		protected internal override void AddHandlesToCanvas() { }

		protected internal override void UpdateVisuals()
		{
		}
		
		internal override void OnStartInteraction(InteractionState ist)
		{
			foreach (DiagramItem item in selectedItems)
				item.OnStartInteraction(ist);
		}

		protected internal override void StartDrag(InteractionState ist)
		{
			base.StartDrag(ist); // call base class implementation

			if (Action.Create == ist.Action)
			{
				selectionRect = new Rectangle();
				selectionRect.Stroke = new SolidColorBrush(Colors.Gray);
				selectionRect.Fill = new SolidColorBrush(Color.FromArgb(50, 200, 200, 200));
				// A z-index equal to the item count puts the rubber band above every item.
				Canvas.SetZIndex(selectionRect, this.Diagram.Items.Count);
				// Starts as a 1×1 rectangle at the press point and grows in UpdateDrag.
				Utilities.SetRect(selectionRect, new Rect(ist.StartPoint, new Size(1.0, 1.0)));
				this.Diagram.DocumentPlane.Children.Add(selectionRect);
			}
			else if (Action.Modify == ist.Action)
			{	// move/resize with the selection pseudo-handle
				AdjustmentHandle ah = ist.AdjustmentHandle;
				// Handle 8 on a node is its move handle, so it counts as moving rather than
				// resizing.
				bool nodeResize = ah.Index == 8 && ah.Item is DiagramNode;

				// With several items selected, drag the whole selection unless multiple resize applies
				if (this.selectedItems.Count > 1 &&
					(nodeResize || !this.Diagram.AllowMultipleResize || ah.Item is DiagramLink))
				{
					// Redirects the interaction to the selection's own handle so all nodes move
					// together.
					ist.AdjustmentHandle = new AdjustmentHandle(this, 8);
				}

				foreach (DiagramNode node in selectedNodes)
					node.StartDrag(ist);
			}

			// Snapshot used by UpdateDrag to move the bounds by the total drag offset, not step by
			// step.
			savedBounds = bounds;
		}
		
		protected internal override void UpdateDrag(InteractionState ist)
		{
			if (Action.Create == ist.Action)
				Utilities.SetRect(selectionRect, new Rect(ist.StartPoint, ist.CurrentPoint));
			else if (Action.Modify == ist.Action)
			{
				// Offset is from the start point applied to the saved bounds, then snapped to
				// grid; e.g. saved at (10,10), dragged by (7,3), gives (17,13) before snapping.
				Utilities.SetLocation(ref bounds,
					this.Diagram.AlignPointToGrid(
					Utilities.TopLeft(savedBounds) + Utilities.Subtract(ist.CurrentPoint, ist.StartPoint)));

				foreach (DiagramNode node in selectedNodes)
					node.UpdateDrag(ist);
			}
		}
		
		protected internal override void EndDrag(InteractionState ist)
		{
			if (Action.Modify == ist.Action)
			{
				foreach (DiagramNode node in selectedNodes)
					node.EndDrag(ist);

				// raise the event after the positions of items are effectively changed
				this.Diagram.RaiseSelectionMoved();
			}
			else if (Action.Create == ist.Action)
			{
				// Rect from two points normalises any drag direction.
				Rect rect = new Rect(ist.StartPoint, ist.CurrentPoint);

				this.Diagram.DocumentPlane.Children.Remove(selectionRect);
				SelectItemsInRect(rect);
			}
		}
		
		protected internal override void CancelDrag(InteractionState ist)
		{
			if (Action.Modify == ist.Action)
			{
				foreach (DiagramNode node in selectedNodes)
					node.CancelDrag(ist);
			}

			if (Action.Create == ist.Action)
			{
				this.Diagram.DocumentPlane.Children.Remove(selectionRect);
			}
		}

		private void SelectItemsInRect(Rect rect)
		{
			// Rectangle selection replaces the previous selection rather than adding to it.
			ClearInternal();

			DiagramItemCollection foundItems = new DiagramItemCollection();
			this.Diagram.GetIntersectingItems(rect, foundItems, allowMultipleSelection, true);

			foreach (DiagramItem item in foundItems)
				AddItemInternal(item);
			// Clearing the temporary collection releases its references to the found items.
			foundItems.Clear();

			if (selectedItems.Count == 0)
			{
				this.Diagram.ActiveItem = null;
			}
			else if (this.Diagram.ActiveItem == null || !this.Diagram.ActiveItem.Selected)
			{
				// Keeps the active item if it survived the new selection, else picks the first.
				this.Diagram.ActiveItem = selectedItems[0];
			}

			this.Diagram.RaiseSelectionChanged();
		}

		private void AttachHandlers<T>(ItemCollectionBase<T> collection) where T : DiagramItem
		{
			collection.Adding += new ItemEventHandler<DiagramItem>(OnAddingItem);
			collection.Inserting += new ItemEventHandler<DiagramItem>(OnInsertingItem);
			collection.Removing += new ItemEventHandler<DiagramItem>(OnRemovingItem);
			collection.Clearing += new EventHandler(OnClearingItems);
		}

		private void DetachHandlers<T>(ItemCollectionBase<T> collection) where T : DiagramItem
		{
			collection.Adding -= new ItemEventHandler<DiagramItem>(OnAddingItem);
			collection.Inserting -= new ItemEventHandler<DiagramItem>(OnInsertingItem);
			collection.Removing -= new ItemEventHandler<DiagramItem>(OnRemovingItem);
			collection.Clearing -= new EventHandler(OnClearingItems);
		}

		private void OnAddingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
			AddItem(e.Item);
		}

		private void OnInsertingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
			AddItem(e.Item);
		}

		private void OnRemovingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
			RemoveItem(e.Item);
		}

		private void OnClearingItems(object sender, EventArgs e)
		{
			DiagramNodeCollection nodes = sender as DiagramNodeCollection;
			if (nodes != null)
				while (nodes.Count > 0)
					RemoveItem(nodes[nodes.Count - 1]);
			DiagramLinkCollection links = sender as DiagramLinkCollection;
			if (links != null)
				while (links.Count > 0)
					RemoveItem(links[links.Count - 1]);
			DiagramItemCollection coll = sender as DiagramItemCollection;
			if (coll != null)
			{
				// Removes from the end so indices stay valid while the collection shrinks.
				while (coll.Count > 0)
					RemoveItem(coll[coll.Count - 1]);
			}
		}
		
		internal override void RaiseClicked(Point mousePosition, MouseButton mouseButton) { }
		#endregion


		/// <summary>
		/// Gets or sets the collection of selected items.
		/// </summary>
		public DiagramItemCollection Items
		{
			get
			{
				return this.selectedItems;
			}
			set
			{
				selectedItems = value;
			}
		}

		/// <summary>
		/// Gets the diagram nodes in the selection. This is a
		/// subset of the Items collection.
		/// </summary>
		public DiagramNodeCollection Nodes
		{
			get { return selectedNodes; }
		}

		/// <summary>
		/// Gets or sets whether users may select multiple items or only one.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Specifies whether users are allowed to select multiple items.")]
		public bool AllowMultipleSelection
		{
			get
			{
				return allowMultipleSelection;
			}
			set
			{
				allowMultipleSelection = value;
			}
		}


		/// <summary>
		/// Returns whether the specified point is over one DiagramItem or its adjustment handle.
		/// </summary>
		/// <param name="pt">The point being tested.</param>
		/// <param name="handle">Returns the adjustment handle close to the point, or -1 if there is no such.</param>
		/// <returns>True if an item or an adjustment handle was found under the specified point, otherwise false.</returns>
		public override bool HitTestHandle(Point pt, ref int handle)
		{
			// A single item handles its own hit tests; the selection only handles group moves.
			if (selectedItems.Count <= 1)
				return false;

			if (this.Diagram.ActiveItem != null && this.Diagram.ActiveItem.HitTestHandle(pt, ref handle))
			{
				// Any handle of the active item is turned into the group move handle 8.
				handle = 8;
				return true;
			}

			DiagramItem item = this.Diagram.GetItemAt(pt, true, true);
			if (item != null && item.Selected)
			{
				handle = 8; // use the selection itself to perform the test instead of the handle
				return true;
			}

			return false;
		}
		
		private void RecalcRect()
		{
			// Starts from an empty rect; UnionNonEmptyRects is used so empty rects do not pull the
			// union toward the origin.
			Rect r = new Rect();

			foreach (DiagramItem item in selectedItems)
				r = Utilities.UnionNonEmptyRects(r, item.GetRotatedBounds());

			bounds = r;
		}

		internal override Point GetHandlePosition(int handle)
		{
			// With an active node its handles are used; otherwise everything anchors at the
			// top-left of the bounds.
			if (this.Diagram.ActiveItem is DiagramNode)
				return this.Diagram.ActiveItem.GetHandlePosition(handle);
			else
				return Utilities.TopLeft(bounds);
		}
		
		/// <summary>
		/// Gets diagram item bounds bounds.
		/// </summary>
		/// <returns>A diagram item bounds.</returns>
		public override Rect GetBounds()
		{
			return bounds;
		}

		/// <summary>
		/// Gets the item bounds after rotation.
		/// </summary>
		/// <returns>The item rectangle after rotation.</returns>
		public override Rect GetRotatedBounds()
		{
			return bounds;
		}

		internal Rect SavedBounds
		{
			get { return savedBounds; }
		}
	}
}
