using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Holds information about the select operation.
	/// </summary>
	public sealed class SelectionCopy
	{
		DiagramItemCollection items;
		DiagramItemCollection originalItems;

        /// <include file='Docs/ItemCollection.xml' path='doc/construct/init' />
        public SelectionCopy(DiagramItemCollection items, DiagramItemCollection originalItems)
        {
            this.items = items;
            this.originalItems = originalItems;
        }

		/// <summary>
		/// Gets the copies of the selected items.
		/// </summary>
		public DiagramItemCollection Items
		{
			get { return items; }
		}

		/// <summary>
		/// Gets the original selected items.
		/// </summary>
		public DiagramItemCollection OriginalItems
		{
			get { return originalItems; }
		}
	}

    /// <summary>
    /// Represents the collection of all selected items.
    /// </summary>
    /// <remarks>
    /// Natural group control that doesn't have any rendered appearance.
    /// Performes all alignment, resize and selection operations.
    /// You can dynamically change the dimensions of the diagram object by pressing and dragging one of the adjustment handles that are
    /// offsetted from the bounding rectangle (when the <see cref="Diagram.Behavior"/> option is set to <b>DrawingTools</b>). Selection
    /// rectangle that is rendered when the <see cref="Behavior"/> option is set to <b>Selection</b> is assigned to the <see cref="Selection"/> item.
    /// Please note that all performed actions are per item. The only exception is the selection item that contains all unrelated selected objects.
    /// For example you can't move all items of <see cref="LinearGroup"/> simultaneously if you have selected more than one.
    /// </remarks>
    public class Selection : DiagramItem
    {
        DiagramItemCollection selectedItems;
		DiagramNodeCollection selectedNodes;
		DiagramLinkCollection selectedLinks;
		Rectangle selectionRect;
		Rect bounds;
		Rect savedBounds;
		bool allowMultipleSelection = true;

        /// <include file='Docs/selection.xml' path='doc/construct/init' />
		public Selection(Diagram parent) : base(parent)
		{
			this.Diagram = parent; // Diagram for Selection is same as for the other items.
			// These three collections are kept in step: every selected item is in selectedItems,
			// and nodes and links are also in their typed collection. The attached handlers route
			// Adding, Inserting, Removing and Clearing on them to AddItem and RemoveItem.
			selectedItems = new DiagramItemCollection(true);
			AttachHandlers(selectedItems);
			
			selectedNodes = new DiagramNodeCollection(true);
			AttachHandlers(selectedNodes);

			selectedLinks = new DiagramLinkCollection(true);
			AttachHandlers(selectedLinks);
		}

        /// <summary>
        /// Toggles selection of the specified item.
        /// </summary>
        public void Toggle(DiagramItem item)
        {
            if (item == null)
                return;

            if (ItemInSelection(item))
            {
                // Captured before removal, because removal clears the item's selected state.
                bool wasActive = (item == Diagram.ActiveItem);
                RemoveItemInternal(item);

                // The active item passes to the first remaining item, or to null once nothing is
                // left.
                if (wasActive && selectedItems.Count > 0)
                {
                    Diagram.ActiveItem = selectedItems[0];
                }

                if (wasActive && selectedItems.Count == 0)
                {
                    Diagram.ActiveItem = null;
                }

                RecalcRect();
            }
            else if (Diagram.IsItemInteractive(item))
            {
                // In single-selection mode, toggling an item on replaces the whole selection.
                if (!allowMultipleSelection)
                    ClearInternal();

                AddItemInternal(item);
                RecalcRect();
                Diagram.ActiveItem = item;
            }

            // Raised on every non-null call, including when a non-interactive item was left
            // unselected.
            Diagram.RaiseSelectionChanged();
        }

        /// <summary>
        /// Adds an item to the selection. 
        /// </summary>
        /// <param name="item">Item to be added.</param>
        public void AddItem(DiagramItem item)
        {
            if (item == null)
                return;

            AddItemInternal(item);
            Diagram.ActiveItem = item;
            Diagram.RaiseSelectionChanged();
        }

        internal void AddItemInternal(DiagramItem item)
        {
            // The Selected flag guards against duplicates, so adding an item twice does nothing.
            if (item.Selected)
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

            // Bounds grow incrementally. Rotated bounds are used so a rotated item is fully
            // covered.
            bounds = Utilities.UnionNonEmptyRects(bounds, item.GetRotatedBounds());
        }

        /// <summary>
        /// Clears the selection if it contains more than one item and adds the specified item.
        /// </summary>
        /// <param name="item">Item to be selected.</param>
        public void Change(DiagramItem item)
        {
            // Both early returns skip SelectionChanged when the result would equal the current
            // selection.
            if (selectedItems.Count == 0 && item == null) // nothing changed
                return;

            if (selectedItems.Count == 1 && selectedItems[0] == item) // nothing changed
                return;

            ClearInternal();

            // A non-interactive item leaves the selection empty.
            if (item == null || !Diagram.IsItemInteractive(item))
            {
                Diagram.ActiveItem = null;
            }
            else
            {
                AddItemInternal(item);
                Diagram.ActiveItem = item;
            }

            Diagram.RaiseSelectionChanged();
            // ClearInternal leaves bounds untouched and AddItemInternal only unions into them, so
            // the rectangle is rebuilt here from the current items.
            RecalcRect();
        }

        /// <summary>
        /// Removes an item from the selection.
        /// </summary>
        /// <param name="item">The item to be removed.</param>
		public bool RemoveItem(DiagramItem item)
		{
            if (!RemoveItemInternal(item))
                return false;
            RecalcRect();

			if (!Diagram.ActiveItem.Selected)
			{
				Diagram.ActiveItem = (selectedItems.Count > 0 ? selectedItems[0] : null);
			}

			Diagram.RaiseSelectionChanged();
            return true;
		}

        internal bool RemoveItemInternal(DiagramItem item)
        {
            // Membership is checked by reference with a linear scan.
            bool result = ItemInSelection(item);

            if (result)
            {
                selectedItems.Remove(item, false);
                DiagramNode node = item as DiagramNode;
                if (node != null)
                {
                    selectedNodes.Remove(node, false);
                }
                else if (item is DiagramLink)
                    selectedLinks.Remove(item as DiagramLink, false);

                item.SetSelected(false);

                if (node != null)
                    node.UpdateAnchorVisibility();
            }

            return result;
        }

        internal bool ItemInSelection(DiagramItem item)
        {
            foreach (DiagramItem itInSel in selectedItems)
            {
                if (itInSel == item)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>        
		public void Clear()
		{
            // Counted before clearing so SelectionChanged fires only if something was selected.
            int prevItemsCount = selectedItems.Count;
			ClearInternal();
			RecalcRect();
			
			Diagram.ActiveItem = null;

            if (prevItemsCount > 0)
                Diagram.RaiseSelectionChanged();
        }

        internal void ClearInternal()
        {
            // Does not change ActiveItem or raise events; callers do both.
            foreach (DiagramItem it in selectedItems)
            {
                it.SetSelected(false);
                if (it is DiagramNode)
                    ((DiagramNode)it).UpdateAnchorVisibility();
            }

            ClearCollections();
        }

        internal void ClearCollections()
        {
            selectedItems.Clear(false);
            selectedNodes.Clear(false);
            selectedLinks.Clear(false);
        }

        /// <include file='Docs/DiagramItem.xml' path='doc/method/addvis' />
        protected internal override void AddHandlesToCanvas()
        {
        }

        /// <include file='Docs/DiagramItem.xml' path='doc/method/updatevis' />
        protected internal override void UpdateVisuals(bool updateEffects)
        {
        }

        /// <include file='Docs/DiagramItem.xml' path='doc/method/startia' />
		internal override void OnStartInteraction(InteractionState ist)
		{
			foreach (DiagramItem it in selectedItems)
			{
				it.OnStartInteraction(ist);
			}
		}

		/// <summary>
		/// Starts user interaction (e.g. used when item is being moved).
		/// </summary>
		/// <param name="ist">Interaction state provides all required information about user's current operation.</param>
		protected internal override void StartDrag(InteractionState ist)
		{
			base.StartDrag(ist);

			if (Action.Create == ist.Action)
			{
				selectionRect = new Rectangle();
				selectionRect.Stroke = new SolidColorBrush(Colors.Gray);
				selectionRect.Fill = new SolidColorBrush(Color.FromArgb(50, 200, 200, 200));
				// A z-index equal to the item count draws the band above items with lower z-index.
				Canvas.SetZIndex(selectionRect, Diagram.Items.Count);

				// Starts as 1×1 at the press point; UpdateDrag stretches it.
				selectionRect.SetRect(new Rect(ist.StartPoint, new System.Windows.Size(1, 1)));
				Diagram.DocumentPlane.Children.Add(selectionRect);
			}
			else if (Action.Modify == ist.Action)
			{
				AdjustmentHandle handle = ist.AdjustmentHandle;

				// If the selection contains nodes only make the whole selection movable
				// if not link item selected and the resize behavior is set to whole selection.
				bool singleMove = (handle.Index == 8 && handle.Item is DiagramNode);
				if (selectedItems.Count > 1 && 
					 (singleMove || !Diagram.AllowMultipleResize || handle.Item is DiagramLink))
				{
					ist.AdjustmentHandle = new AdjustmentHandle(this, 8);
				}

                // Only nodes receive drag calls; selected links are not dragged by the selection.
                foreach (DiagramNode node in selectedNodes)
                {
                    node.StartDrag(ist);
                }
			}

			RecalcRect();
			// The snapshot of the bounds at press time that UpdateDrag offsets from.
			savedBounds = bounds;
		}

		/// <summary>
		/// Updates the item due to current user interaction.
		/// </summary>
		/// <param name="ist">Interaction state provides all required information about user's current operation.</param>
		protected internal override void UpdateDrag(InteractionState ist)
		{
			if (ist.Action == Action.Create)
			{
				selectionRect.SetRect(new Rect(ist.StartPoint, ist.CurrentPoint));
			}
			else if (ist.Action == Action.Modify)
			{
				bool translate = ist.AdjustmentHandle.Index == 8;

				NodeUpdateMediator mediator = NodeUpdateMediator.Current;
				if (translate)
				{
					// The total Delta is applied to the snapshot, not to the current bounds. The
					// nodes receive only the step from the current position. Example: savedBounds
					// at (10,10), Delta (5,0), bounds now at (12,10), so the nodes move by (3,0).
					Rect newBounds = Utilities.Offset(savedBounds, ist.Delta);

					Point newLocation = Diagram.AlignMove(this, newBounds);
					Vector delta = Utilities.Subtract(newLocation, Utilities.TopLeft(bounds));
					Utilities.SetLocation(ref bounds, newLocation);

					foreach (DiagramNode node in selectedNodes)
					{
						// Nodes the mediator reports as already moved are skipped so they are not
						// moved twice in one update.
						if (mediator == null || !mediator.AlreadyMoved(node))
							node.UpdateTranslate(delta);
                    }
                }
                else
				{
					// The top-left corner follows the pointer offset snapped to the grid. Each
					// node applies the resize itself.
					Utilities.SetLocation(ref bounds, Diagram.AlignPointToGrid(Utilities.TopLeft(savedBounds) + 
						Utilities.Subtract(ist.CurrentPoint, ist.StartPoint)));

					foreach (DiagramNode node in selectedNodes)
					{
                        if (mediator == null || !mediator.AlreadyMoved(node))
                            node.UpdateDrag(ist);
                    }
				}
			}
		}
		
		/// <summary>
		///	Finishes the user interaction. 
		/// </summary>
		/// <param name="ist">Interaction state provides all required information about user's current operation.</param>
		protected internal override void EndDrag(InteractionState ist)
		{
			if (ist.Action == Action.Modify)
			{
				foreach (DiagramNode node in selectedNodes)
				{
					node.EndDrag(ist);
				}

                Diagram.RaiseSelectionMoved();
			}
			else if (ist.Action == Action.Create)
			{
				Rect nrect = new Rect(ist.StartPoint, ist.CurrentPoint);
				// The band is removed before hit testing.
				Diagram.DocumentPlane.Children.Remove(selectionRect);

				SelectItemsInRect(nrect);
			}
		}
		
		/// <summary>
		/// Aborts the user interaction process.
		/// </summary>
		/// <param name="ist">Interaction state provides all required information about user's current operation.</param>
		protected internal override void CancelDrag(InteractionState ist)
		{
			if (ist.Action == Action.Modify)
			{
				foreach (DiagramNode node in selectedNodes)
				{
					node.CancelDrag(ist);
				}
			}

			if (ist.Action == Action.Create)
			{
				Diagram.DocumentPlane.Children.Remove(selectionRect);
			}
		}

		void SelectItemsInRect(Rect rect)
		{
			ClearInternal();
			
			DiagramItemCollection hits = new DiagramItemCollection();
			// allowMultipleSelection is passed on to the diagram's intersection search.
			Diagram.GetIntersectingItems(rect, hits, allowMultipleSelection, true);

			foreach (DiagramItem item in hits)
				AddItemInternal(item);
			RecalcRect();

			hits.Clear();

			if (selectedItems.Count == 0)
			{
				Diagram.ActiveItem = null;
			}
			else if (Diagram.ActiveItem == null || !Diagram.ActiveItem.Selected)
			{
				Diagram.ActiveItem = selectedItems[0];
			}

			Diagram.RaiseSelectionChanged();
		}

		void AttachHandlers<T>(ItemCollectionBase<T> collection) where T : DiagramItem
		{
			collection.Adding += OnAddingItem;
			collection.Inserting += OnInsertingItem;
			collection.Removing += OnRemovingItem;
			collection.Clearing += OnClearingItems;
		}

		void DetachHandlers<T>(ItemCollectionBase<T> collection) where T : DiagramItem
		{
			collection.Adding -= OnAddingItem;
			collection.Inserting -= OnInsertingItem;
			collection.Removing -= OnRemovingItem;
			collection.Clearing -= OnClearingItems;
		}

		void OnAddingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
            AddItem(e.Item);
		}

		void OnInsertingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
            AddItem(e.Item);
		}

		void OnRemovingItem(object sender, ItemEventArgs<DiagramItem> e)
		{
            RemoveItem(e.Item);
		}

		void OnClearingItems(object sender, EventArgs e)
		{
            DiagramNodeCollection nodes = sender as DiagramNodeCollection;
            if (nodes != null)
                while (nodes.Count > 0)
                    RemoveItem(nodes[nodes.Count - 1]);
            DiagramLinkCollection links = sender as DiagramLinkCollection;
            if (links != null)
                while (links.Count > 0)
                    RemoveItem(links[links.Count - 1]);
            DiagramItemCollection items = sender as DiagramItemCollection;
            if (items != null)
            {
                // Removes from the end until the collection is empty, each time through RemoveItem
                // so flags and ActiveItem are updated.
                while (items.Count > 0)
                    RemoveItem(items[items.Count - 1]);
            }
		}

		/// <summary>
		/// See <see cref="DiagramItem"/>.RaiseClicked
		/// </summary>
		internal override void RaiseClicked(Point mousePosition, MouseButton mouseButton)
		{
		}

		/// <summary>
		/// Gets the collection containing all selected items.
		/// </summary>
		/// <remarks>
		/// Keep in mind that when the collection contains more than one items
		/// you could only resize and move all of them simultaneously.
		/// </remarks>
		public DiagramItemCollection Items
		{
            get { return selectedItems; }
            set { selectedItems = value; }
		}
		
		/// <summary>
		/// Gets the collection containing all selected nodes (the item group that should support the resize).
		/// </summary>
		/// <remarks>
		/// Keep in mind that when the collection contains more than one items
		/// you could only resize and move all of them simultaneously.
		/// </remarks>
		public DiagramNodeCollection Nodes
		{
			get { return selectedNodes; }
		}

		/// <summary>
		/// Gets the collection containing all selected links.
		/// </summary>
		public DiagramLinkCollection Links
		{
			get { return selectedLinks; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether users are allowed to select multiple items.
		/// </summary>
		[Description("Specifies whether users are allowed to select multiple items.")]
		[DefaultValue(true)]
		public bool AllowMultipleSelection
		{
			get { return allowMultipleSelection; }
			set { allowMultipleSelection = value; }
		}

		/// <i>This property is not in effect for selection items.</i>
		public override bool HitTestHandle(Point pt, ref int handle)
		{
			// With zero or one item, the selection exposes no handles and the item's own handles
			// apply.
			if (selectedItems.Count <= 1)
				return false;

			var hit = HitTestHandle(pt);
			if (hit == null)
				return false;

			// Any hit is reported as the move handle 8.
			handle = 8;
			return true;
		}

		internal AdjustmentHandle HitTestHandle(Point point)
		{
			if (selectedItems.Count <= 1)
				return null;

			int handle = -1;
			if (Diagram.ActiveItem != null && Diagram.ActiveItem.HitTestHandle(point, ref handle))
			{
				// A link, or disabled multiple resize, moves the whole selection. Otherwise the
				// active item's own handle is used.
				if (Diagram.ActiveItem is DiagramLink || !Diagram.AllowMultipleResize)
					return new AdjustmentHandle(this, 8);
				else
					return new AdjustmentHandle(Diagram.ActiveItem, handle);
			}
			else
			{
				// The active item is tested first, then the others in selection order; the first
				// hit wins.
				AdjustmentHandle hit = AdjustmentHandleAt(point);
                if (hit != null) {
                    if (hit.Item is DiagramLink || !Diagram.AllowMultipleResize)
                        return new AdjustmentHandle(this, 8);
                }
                return hit;
			}
		}

		AdjustmentHandle AdjustmentHandleAt(Point point)
		{
			int handle = -1;
			foreach (DiagramItem it in selectedItems)
			{
				if (it.HitTestHandle(point, ref handle))
					return new AdjustmentHandle(it, handle);
			}


			return null;
		}

		void RecalcRect()
		{
			Rect rc = new Rect();
			
			foreach (DiagramItem item in selectedItems)
			{
				rc = Utilities.UnionNonEmptyRects(rc, item.GetRotatedBounds());
			}

			// With nothing selected, bounds becomes a default Rect.
			bounds = rc;
		}

        internal override Point GetHandlePosition(AdjustmentHandle handle)
		{
			// Handles that belong to items are positioned by those items; only the selection's own
			// handles use bounds.
			if (!(handle.Item is Selection))
				return handle.Item.GetHandlePosition(handle);

			return HandlePositionFromRect(handle.Index, bounds);
		}

		/// <i>This property is not in effect for selection items.</i>
		public override Rect GetBounds()
		{
			return bounds;
		}

		/// <i>This property is not in effect for selection items.</i>
		public override Rect GetRotatedBounds()
		{
			return bounds;
		}

        /// <summary>
		/// Gets the bounding rectangle of the selection.
		/// </summary>
		internal Rect SavedBounds
		{
			get{ return savedBounds; }
		}
	}
}
