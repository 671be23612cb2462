using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Web.UI;
using App.DiagramWeb;

namespace IxvoTran.Diagramming.WebForms
{
	// The view's side of a postback: what the adapters and converters read back from the client
	// (the items and the references between them, images, the clicked part of an image map),
	// the changes the client reports, raised as the diagram's events once the page raises the
	// postback data events, and the items the image map mode creates on the server.
	public partial class DiagramView
	{
		/// <summary>
		/// The parts of an image map a click can hit; the clicked field holds
		/// "z-index:column:row:part".
		/// </summary>
		public enum ClickedPart
		{
			/// <summary>The expand button of a node or of a tree view item.</summary>
			ExpandButton = 0,
			/// <summary>The arrow that scrolls a tree view node up.</summary>
			ScrollUpButton = 1,
			/// <summary>The arrow that scrolls a tree view node down.</summary>
			ScrollDownButton = 2,
			/// <summary>The item itself.</summary>
			Item = 3
		}

		#region What the client sends

		/// <summary>
		/// Gets or sets the images of the items, in the order the client refers to them by index.
		/// </summary>
		internal List<Image> Images { get; set; }

		/// <summary>
		/// Gets or sets the SVG documents of the SVG nodes, in the order the client refers to them.
		/// </summary>
		internal List<string> Svgs { get; set; }

		/// <summary>
		/// Gets or sets the items in the order the client numbers them (nodes, then links).
		/// </summary>
		internal List<DiagramItem> TempItems { get; set; }

		/// <summary>
		/// Gets the settings of items that refer to other items or to the image and SVG lists,
		/// stored by the converters and applied once all items are read.
		/// </summary>
		internal Dictionary<DiagramItem, Dictionary<object, object>> ItemProperties
		{
			get
			{
				if (itemProperties == null)
					itemProperties = new Dictionary<DiagramItem, Dictionary<object, object>>();
				return itemProperties;
			}
		}

		private void StoreItemProperty(DiagramItem item, object key, object value)
		{
			Dictionary<object, object> properties;
			if (!ItemProperties.TryGetValue(item, out properties))
			{
				properties = new Dictionary<object, object>();
				ItemProperties[item] = properties;
			}
			properties[key] = value;
		}

		/// <summary>
		/// Stores a setting of an item that refers to another item by its index.
		/// </summary>
		internal void SetItemProperty(DiagramItem item, string name, object value)
		{
			StoreItemProperty(item, name, value);
		}

		/// <summary>
		/// Stores the client identifiers of a node that hosts client UI.
		/// </summary>
		internal void SetPropertyValue(DiagramItem item, string name, object value)
		{
			StoreItemProperty(item, name, value);
		}

		/// <summary>
		/// Stores a setting of an item, or of a part of it (a tree view item's image index is
		/// stored under the tree view item).
		/// </summary>
		internal void SetObjectProperty(DiagramItem item, object key, object value)
		{
			StoreItemProperty(item, key, value);
		}

		/// <summary>
		/// Stores a client state of an item (visibility, selection, whether the client keeps it).
		/// </summary>
		internal void SetClientProperty(DiagramItem item, string name, object value)
		{
			StoreItemProperty(item, name, value);
		}

		/// <summary>
		/// Stores a setting of a table, or of one of its cells (a cell's image index is stored
		/// under the cell).
		/// </summary>
		internal void HandleDictionaryKeys(DiagramItem item, object key, object value)
		{
			StoreItemProperty(item, key, value);
		}

		/// <summary>
		/// Stores the index a node's image, master or parent has in the client's lists.
		/// </summary>
		internal void DeserializeItemReference(DiagramItem item, string name, int index)
		{
			StoreItemProperty(item, name, index);
		}

		/// <summary>
		/// Stores the id of a server event the client attached to an item.
		/// </summary>
		internal void AttachServerSideEvent(DiagramItem item, string name, int handler)
		{
			StoreItemProperty(item, name, handler);
		}

		/// <summary>
		/// Returns the index by which the client refers to an item, or -1.
		/// </summary>
		internal int ClientSideItem(DiagramItem item)
		{
			return TempItems != null ? TempItems.IndexOf(item) : -1;
		}

		/// <summary>
		/// Gets or sets the point, in diagram coordinates, of the client's last action.
		/// </summary>
		internal PointF CursorPos { get; set; }

		/// <summary>
		/// Gets or sets the z-index of the item clicked in the image map, or -1.
		/// </summary>
		internal int ZIndex { get; set; }

		/// <summary>
		/// Gets or sets the column of the clicked table cell, or -1.
		/// </summary>
		internal int Column { get; set; }

		/// <summary>
		/// Gets or sets the row of the clicked table cell or tree view item, or -1.
		/// </summary>
		internal int Row { get; set; }

		/// <summary>
		/// Gets or sets the part of the image map that was clicked.
		/// </summary>
		internal ClickedPart DiagramViewClickedPart { get; set; }

		/// <summary>
		/// Gets or sets the mouse button of the image map click.
		/// </summary>
		internal MouseButton Button { get; set; }

		#endregion

		#region Changes reported by the client

		/// <summary>
		/// The client deleted an item: it is removed, raising NodeDeleted or LinkDeleted.
		/// </summary>
		internal void RemoveItem(DiagramItem item)
		{
			pendingEvents.Add(() => diagram.RemoveItem(item, true));
		}

		/// <summary>
		/// The Delete key deleted an item.
		/// </summary>
		internal void DeleteItem(DiagramItem item)
		{
			if (item != null)
				RemoveItem(item);
		}

		/// <summary>
		/// The client moved or resized an item: (item, mouse position, handle).
		/// </summary>
		internal void MoveItem(Triplet change)
		{
			pendingEvents.Add(() => RaiseModified((DiagramItem)change.First, (PointF)change.Second, (int)change.Third));
		}

		/// <summary>
		/// The server adjusted an item for the image map client: (item, mouse position, index of
		/// the handle).
		/// </summary>
		internal void SetAdjustedItems(Triplet change)
		{
			DiagramItem item = (DiagramItem)change.First;
			int index = (int)change.Third;
			pendingEvents.Add(() => RaiseModified(item, (PointF)change.Second, item is DiagramNode ? 1 << index : index));
		}

		private void RaiseModified(DiagramItem item, PointF position, int handle)
		{
			DiagramNode node = item as DiagramNode;
			if (node != null)
				diagram.RaiseModified(node, position, (AdjustmentHandles)handle);
			DiagramLink link = item as DiagramLink;
			if (link != null)
				diagram.RaiseModified(link, position, handle);
		}

		/// <summary>
		/// The client edited the text of an item: (item, old text, new text).
		/// </summary>
		internal void ChangeItemText(Triplet change)
		{
			pendingEvents.Add(() => RaiseTextEdited((DiagramItem)change.First, (string)change.Second, (string)change.Third));
		}

		/// <summary>
		/// The image map client edited the text of an item: (item, old text, new text).
		/// </summary>
		internal void SetTextChanged(Triplet change)
		{
			ChangeItemText(change);
		}

		private void RaiseTextEdited(DiagramItem item, string oldText, string newText)
		{
			DiagramNode node = item as DiagramNode;
			if (node != null)
				diagram.RaiseNodeTextEdited(node, oldText, newText, null);
			DiagramLink link = item as DiagramLink;
			if (link != null)
				diagram.RaiseLinkTextEdited(link, oldText, newText, null);
		}

		/// <summary>
		/// The client edited the text of a table cell: (cell position, old text, new text).
		/// </summary>
		internal void CellTextChanged(Triplet change)
		{
			CellPosition position = (CellPosition)change.First;
			pendingEvents.Add(() => diagram.RaiseCellTextEdited(position.Cell, (string)change.Second, (string)change.Third,
				position.Column, position.Row));
		}

		/// <summary>
		/// The image map client edited the text of a table cell.
		/// </summary>
		internal void SetCellTextChanged(Triplet change)
		{
			CellTextChanged(change);
		}

		/// <summary>
		/// An item was created on the server for the image map client: NodeCreated or
		/// LinkCreated is raised for it.
		/// </summary>
		internal void SetupItemBehavior(DiagramItem item)
		{
			DiagramNode node = item as DiagramNode;
			if (node != null)
				pendingEvents.Add(() => diagram.RaiseCreated(node));
			DiagramLink link = item as DiagramLink;
			if (link != null)
				pendingEvents.Add(() => diagram.RaiseCreated(link));
		}

		private readonly List<System.Action> pendingEvents = new List<System.Action>();
		private Dictionary<DiagramItem, Dictionary<object, object>> itemProperties;

		#endregion

		#region Items the image map mode creates

		/// <summary>
		/// Creates the node the LinkedControls behavior draws: a control node of
		/// DefaultControlTemplate, or of CustomNodeType when that is set.
		/// </summary>
		internal DiagramNode CreateControlNode()
		{
			if (CustomNodeType != null)
				return Activator.CreateInstance(CustomNodeType) as DiagramNode;
			ControlNode node = new ControlNode(diagram);
			node.Template = DefaultControlTemplate;
			return node;
		}

		/// <summary>
		/// Creates the link the LinkedControls behavior draws between control nodes: a link of
		/// CustomLinkType when that is set, locked so that the client doesn't modify it.
		/// </summary>
		internal DiagramLink CreateItemLinkLocked()
		{
			DiagramLink link = CustomLinkType != null ?
				Activator.CreateInstance(CustomLinkType) as DiagramLink : new DiagramLink(diagram);
			if (link != null)
				link.Locked = true;
			return link;
		}

		/// <summary>
		/// Returns whether a link leads from the origin to the destination node.
		/// </summary>
		internal bool LinkExists(DiagramNode origin, DiagramNode destination)
		{
			foreach (DiagramLink link in diagram.Links)
				if (link.Origin == origin && link.Destination == destination)
					return true;
			return false;
		}

		#endregion

		#region Clipboard

		/// <summary>
		/// Copies the selected nodes, with the selected links between them (all links between
		/// them when <paramref name="copyLinks"/> is set), to the view's clipboard, which lasts
		/// for the session when <paramref name="persist"/> is set and for the request otherwise.
		/// </summary>
		internal void CopyToClipboard(bool persist, bool copyLinks)
		{
			List<DiagramItem> copies = new List<DiagramItem>();
			Dictionary<DiagramNode, DiagramNode> nodes = new Dictionary<DiagramNode, DiagramNode>();
			foreach (DiagramItem item in diagram.Selection.Items)
			{
				DiagramNode node = item as DiagramNode;
				if (node == null)
					continue;
				DiagramNode copy = (DiagramNode)node.Clone(true);
				nodes[node] = copy;
				copies.Add(copy);
			}
			foreach (DiagramLink link in diagram.Links)
			{
				if (!copyLinks && !link.Selected)
					continue;
				if (link.Origin == null || link.Destination == null ||
					!nodes.ContainsKey(link.Origin) || !nodes.ContainsKey(link.Destination))
					continue;
				DiagramLink copy = new DiagramLink(diagram, nodes[link.Origin], nodes[link.Destination]);
				copy.ControlPoints.Clear();
				copy.ControlPoints.AddRange(link.ControlPoints.Clone());
				copies.Add(copy);
			}
			clipboard = copies;
			if (persist && Page != null && Page.Session != null)
				Page.Session[UniqueID + "_clipboard"] = copies;
		}

		/// <summary>
		/// Copies the selection to the clipboard and deletes it.
		/// </summary>
		internal void CutToClipboard(bool persist, bool copyLinks)
		{
			CopyToClipboard(persist, copyLinks);
			for (int i = diagram.Selection.Items.Count - 1; i >= 0; i--)
				diagram.RemoveItem(diagram.Selection.Items[i], true);
		}

		/// <summary>
		/// Adds copies of the clipboard's items, moved by (dx, dy), and selects them when
		/// <paramref name="select"/> is set.
		/// </summary>
		internal void PasteFromClipboard(float dx, float dy, bool select)
		{
			List<DiagramItem> items = clipboard;
			if (items == null && Page != null && Page.Session != null)
				items = Page.Session[UniqueID + "_clipboard"] as List<DiagramItem>;
			if (items == null)
				return;

			if (select)
				diagram.Selection.Clear();
			Dictionary<DiagramNode, DiagramNode> nodes = new Dictionary<DiagramNode, DiagramNode>();
			foreach (DiagramItem item in items)
			{
				DiagramNode node = item as DiagramNode;
				if (node == null)
					continue;
				DiagramNode copy = (DiagramNode)node.Clone(true);
				RectangleF bounds = node.Bounds;
				bounds.Offset(dx, dy);
				copy.Bounds = bounds;
				nodes[node] = copy;
				diagram.Nodes.Add(copy);
				if (select)
					diagram.Selection.AddItem(copy);
			}
			foreach (DiagramItem item in items)
			{
				DiagramLink link = item as DiagramLink;
				if (link == null)
					continue;
				DiagramLink copy = new DiagramLink(diagram, nodes[link.Origin], nodes[link.Destination]);
				copy.ControlPoints.Clear();
				foreach (PointF point in link.ControlPoints.GetArray())
					copy.ControlPoints.Add(new PointF(point.X + dx, point.Y + dy));
				copy.UpdateFromPoints(false);
				diagram.Links.Add(copy);
				if (select)
					diagram.Selection.AddItem(copy);
			}
		}

		private List<DiagramItem> clipboard;

		#endregion

		#region IPostBackDataHandler, IPostBackEventHandler

		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			ZIndex = -1;
			return CurrentMode.LoadPostData(this, postDataKey, postCollection);
		}

		/// <summary>
		/// Raises the diagram's events for the changes the client reported, then handles an
		/// image map click.
		/// </summary>
		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			List<System.Action> events = new List<System.Action>(pendingEvents);
			pendingEvents.Clear();
			foreach (System.Action raise in events)
				raise();
			HandleClick();
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			HandleClick();
		}

		/// <summary>
		/// Acts on the part of the image map that was clicked: toggles an expand button, scrolls
		/// a tree view node, or raises NodeClicked or LinkClicked.
		/// </summary>
		private void HandleClick()
		{
			if (ZIndex < 0)
				return;
			DiagramItem item = null;
			foreach (DiagramItem candidate in diagram.Items)
				if (candidate.ZIndex == ZIndex)
					item = candidate;
			ZIndex = -1;
			if (item == null)
				return;

			TreeViewNode tree = item as TreeViewNode;
			switch (DiagramViewClickedPart)
			{
				case ClickedPart.ExpandButton:
					if (tree != null && Row >= 0 && Row < tree.GetAllItems().Count)
					{
						TreeViewItem treeItem = tree.GetAllItems()[Row];
						treeItem.Expanded = !treeItem.Expanded;
						diagram.RaiseTreeItemExpandedChanged(tree, treeItem);
					}
					else if (item is DiagramNode)
						((DiagramNode)item).Expanded = !((DiagramNode)item).Expanded;
					break;
				case ClickedPart.ScrollUpButton:
				case ClickedPart.ScrollDownButton:
					if (tree != null)
					{
						float step = tree.GetScrollbarLargeChange(false) / 4;
						float position = tree.ScrollPosition + (DiagramViewClickedPart == ClickedPart.ScrollUpButton ? -step : step);
						tree.ScrollPosition = Math.Max(0, Math.Min(tree.GetScrollbarMaximum(false), position));
					}
					break;
				default:
					diagram.RaiseClicked(item, Button, CursorPos);
					break;
			}
		}

		#endregion
	}
}
