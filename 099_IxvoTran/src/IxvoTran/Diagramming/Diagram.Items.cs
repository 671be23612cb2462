using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// How items join and leave a diagram. Diagram.cs creates the item, node and link lists with
	// notifications on and ties them to the diagram with InitCollection, and the loaders and
	// commands add items with AddItem, InnerAdd and InnerAddNoActionDiag and remove them with
	// RemoveItem and InternalRemove; this file holds those members, written from their callers.
	public partial class Diagram
	{
		#region Collections

		/// <summary>
		/// Ties an item list to the diagram: adding to or removing from it adds the item to or
		/// removes it from the diagram.
		/// </summary>
		internal void InitCollection(ItemCollectionBase collection)
		{
			collection.AddingEvent += OnCollectionAdding;
			collection.InsertingEvent += OnCollectionAdding;
			collection.RemovingEvent += OnCollectionRemoving;
			collection.ClearEvent += OnCollectionClearing;
		}

		/// <summary>
		/// Unties an item list from the diagram.
		/// </summary>
		internal void DisposeCollection(ItemCollectionBase collection)
		{
			collection.AddingEvent -= OnCollectionAdding;
			collection.InsertingEvent -= OnCollectionAdding;
			collection.RemovingEvent -= OnCollectionRemoving;
			collection.ClearEvent -= OnCollectionClearing;
		}

		private void OnCollectionAdding(object sender, ItemEventArgs e)
		{
			AddItem(e.Item);
		}

		private void OnCollectionRemoving(object sender, ItemEventArgs e)
		{
			RemoveItem(e.Item, false);
		}

		private void OnCollectionClearing(object sender, EventArgs e)
		{
			ItemCollectionBase collection = (ItemCollectionBase)sender;
			List<DiagramItem> toRemove = new List<DiagramItem>();
			foreach (DiagramItem item in collection)
				toRemove.Add(item);
			foreach (DiagramItem item in toRemove)
				RemoveItem(item, false);
		}

		/// <summary>
		/// Ties the group list to the diagram.
		/// </summary>
		internal void Init(GroupCollection collection)
		{
		}

		/// <summary>
		/// Detaches the nodes of every group, when the diagram is disposed.
		/// </summary>
		internal void DestroyGroups(GroupCollection collection)
		{
			foreach (Group group in new List<Group>(collection))
				group.Destroy();
		}

		#endregion

		#region Adding

		/// <summary>
		/// Adds an item to the diagram and raises ItemAdded.
		/// </summary>
		public void AddItem(DiagramItem item)
		{
			if (item == null || items.Contains(item))
				return;
			AddItemInternal(item);
			if (undoManager != null && undoManager.UndoEnabled && !isLoading && !isRestoring)
				undoManager.RecordCommand(new Commands.AddItemCmd(item));
			modified = true;
			var handler = itemAddedHandler;
			if (handler != null)
				handler(this, new ItemEventArgs(item));
		}

		/// <summary>
		/// Adds an item to the diagram's lists, without events.
		/// </summary>
		internal void AddItemInternal(DiagramItem item)
		{
			if (item == null || items.Contains(item))
				return;

			item.eck(this);
			AssignUniqueId(item);
			if (item.LayerIndex == -1 && activeLayer != -1)
				item.LayerIndex = activeLayer;

			items.Add(item, false);
			spatialIndexDirty = true;
			DiagramNode node = item as DiagramNode;
			if (node != null)
				nodes.Add(node, false);
			DiagramLink link = item as DiagramLink;
			if (link != null)
			{
				links.Add(link, false);
				// A link that was created before it joined the diagram is attached to its nodes
				// now.
				if (link.OriginConnection != null && link.Origin != null &&
					!link.Origin.OutgoingLinks.Contains(link))
					link.OriginConnection.AddLinkToNode();
				if (link.DestinationConnection != null && link.Destination != null &&
					!link.Destination.IncomingLinks.Contains(link))
					link.DestinationConnection.AddLinkToNode();
			}
			if (sortedItems != null && !sortedItems.ContainsKey(item))
				sortedItems.Add(item, item);

			item.Repaint();
		}

		/// <summary>
		/// Adds an item the loader created.
		/// </summary>
		internal void InnerAdd(DiagramItem item)
		{
			AddItemInternal(item);
		}

		/// <summary>
		/// Adds an item the loader created, without undo records.
		/// </summary>
		internal void InnerAddNoActionDiag(DiagramItem item, bool raiseEvents)
		{
			AddItemInternal(item);
		}

		/// <summary>
		/// Raises NodeCreated for a node the user drew (also for nodes a view creates from a
		/// drop, as the WinForms samples do).
		/// </summary>
		public void RaiseCreated(DiagramNode node)
		{
			var handler = nodeCreatedHandler;
			if (handler != null)
				handler(this, new NodeEventArgs(node));
		}

		/// <summary>
		/// Raises LinkCreated for a link the user drew.
		/// </summary>
		public void RaiseCreated(DiagramLink link)
		{
			var handler = linkCreatedHandler;
			if (handler != null)
				handler(this, new LinkEventArgs(link));
		}

		#endregion

		#region Removing

		/// <summary>
		/// Removes an item from the diagram and raises ItemRemoved; a node takes its links with
		/// it.
		/// </summary>
		public void RemoveItem(DiagramItem item, bool raiseEvents)
		{
			if (item == null || !items.Contains(item))
				return;
			if (undoManager != null && undoManager.UndoEnabled && !isLoading && !isRestoring)
				undoManager.ExecuteCommand(new Commands.RemoveItemCmd(item));
			else
				InternalRemove(item, raiseEvents);
			modified = true;
			var handler = itemRemovedHandler;
			if (raiseEvents && handler != null)
				handler(this, new ItemEventArgs(item));
		}

		/// <summary>
		/// Removes an item from the diagram's lists; a node takes its links and, when its group
		/// deletes them, its attached nodes with it.
		/// </summary>
		internal void InternalRemove(DiagramItem item, bool raiseEvents)
		{
			if (item == null || !items.Contains(item))
				return;

			item.Repaint();
			if (selection != null)
				selection.RemoveItemInternal(item);
			if (activeItem == item)
				activeItem = null;

			DiagramNode node = item as DiagramNode;
			if (node != null)
			{
				foreach (DiagramLink link in node.GetAllLinks())
					InternalRemove(link, raiseEvents);
				nodes.Remove(node, false);
				var handler = nodeDeletedHandler;
				if (raiseEvents && handler != null)
					handler(this, new NodeEventArgs(node));
			}

			DiagramLink removedLink = item as DiagramLink;
			if (removedLink != null)
			{
				if (removedLink.OriginConnection != null && removedLink.Origin != null)
					removedLink.OriginConnection.RemoveLinkFromNode();
				if (removedLink.DestinationConnection != null && removedLink.Destination != null)
					removedLink.DestinationConnection.RemoveLinkFromNode();
				links.Remove(removedLink, false);
				var handler = linkDeletedHandler;
				if (raiseEvents && handler != null)
					handler(this, new LinkEventArgs(removedLink));
			}

			if (item.SubordinateGroup != null)
			{
				Group group = item.SubordinateGroup;
				List<DiagramNode> attached = new List<DiagramNode>(group.AttachedNodes);
				group.Destroy();
				if (group.AutoDeleteItems)
					foreach (DiagramNode child in attached)
						InternalRemove(child, raiseEvents);
			}
			if (item.MasterGroup != null && item is DiagramNode)
				item.MasterGroup.Detach((DiagramNode)item);

			items.Remove(item, false);
			spatialIndexDirty = true;
			if (sortedItems != null)
				sortedItems.Remove(item);
		}

		/// <summary>
		/// Removes every item from the diagram.
		/// </summary>
		public void ClearAll()
		{
			if (selection != null)
				selection.ClearInternal();
			DestroyGroups(groups);
			foreach (DiagramLink link in links.ToArray())
				InternalRemove(link, false);
			foreach (DiagramItem item in items.ToArray())
				InternalRemove(item, false);
			activeItem = null;
			Invalidate();
		}

		#endregion

		#region Hit testing

		/// <summary>
		/// Returns true when the user may select and change the item.
		/// </summary>
		public bool IsItemInteractive(DiagramItem item)
		{
			if (item == null || !item.Visible || item.Locked)
				return false;
			if (item.LayerIndex >= 0 && item.LayerIndex < layers.Count)
			{
				Layer layer = layers[item.LayerIndex];
				if (!layer.Visible || layer.Locked)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the topmost item at the point that satisfies the condition, or null.
		/// </summary>
		public DiagramItem GetItemAt(PointF point, Predicate<DiagramItem> condition)
		{
			DiagramItem[] ordered = GetItemsInDrawingOrder();
			for (int i = ordered.Length - 1; i >= 0; i--)
			{
				DiagramItem item = ordered[i];
				if (item.Visible && item.ContainsPoint(point) && (condition == null || condition(item)))
					return item;
			}
			return null;
		}

		/// <summary>
		/// Returns the topmost item at the point, leaving out locked items when
		/// <paramref name="excludeLocked"/> is set (025's copy), or null.
		/// </summary>
		public DiagramItem GetItemAt(PointF point, bool excludeLocked)
		{
			return GetItemAt(point, item => !excludeLocked || !item.Locked);
		}

		/// <summary>
		/// Returns the topmost node at the point, or null.
		/// </summary>
		public DiagramNode GetNodeAt(PointF point)
		{
			return GetItemAt(point, item => item is DiagramNode) as DiagramNode;
		}

		/// <summary>
		/// Returns the items in the order they are drawn: by layer, then z-index, then the order
		/// they were added.
		/// </summary>
		internal DiagramItem[] GetItemsInDrawingOrder()
		{
			List<DiagramItem> ordered = new List<DiagramItem>(items);
			ordered.Sort(new DiagramItemComparer(this));
			return ordered.ToArray();
		}

		#endregion
	}
}
