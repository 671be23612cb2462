using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/TreeViewItem.cs (Silverlight copy: the child
	// collection that notifies its owner, Expanded, the item links, item lookup by index and
	// point), ported to GDI+: an item is laid out and drawn by its TreeViewNode instead of by a
	// XAML template. The fields its undo records keep are those TreeViewItemStyle and
	// TreeViewItemState name.
	/// <summary>
	/// An item of a TreeViewNode: a line of text with an optional icon, and child items shown
	/// under it while it is expanded.
	/// </summary>
	public class TreeViewItem : InplaceEditable
	{
		private TreeItemCollection children;
		private string text = "";
		private Image icon;
		private IxvoTran.Drawing.Brush textBrush;
		private Font font;
		private string toolTip = "";
		private object tag;
		private bool expanded = true;
		private float indent = -1;
		private float height;
		private IxvoTran.Drawing.Brush brush;
		private string imageUrl = "";
		internal int rowIndex = -1;
		internal TreeViewItem parentItem;
		internal TreeViewNode node;
		private DiagramLinkCollection incomingLinks = new DiagramLinkCollection();
		private DiagramLinkCollection outgoingLinks = new DiagramLinkCollection();

		/// <summary>
		/// Initializes a new item with no text.
		/// </summary>
		public TreeViewItem()
		{
			children = new TreeItemCollection(true);
			AttachHandlers(children);
		}

		/// <summary>
		/// Initializes a new item with the specified text.
		/// </summary>
		public TreeViewItem(string text)
			: this()
		{
			this.text = text ?? "";
		}

		/// <summary>
		/// Initializes a new item with the text, icon and settings of the prototype and copies of
		/// its children.
		/// </summary>
		public TreeViewItem(TreeViewItem prototype)
			: this()
		{
			text = prototype.text;
			icon = prototype.icon;
			textBrush = prototype.textBrush;
			font = prototype.font;
			toolTip = prototype.toolTip;
			tag = prototype.tag;
			expanded = prototype.expanded;
			indent = prototype.indent;
			height = prototype.height;
			brush = prototype.brush;
			imageUrl = prototype.imageUrl;
			foreach (TreeViewItem child in prototype.children)
				children.Add(new TreeViewItem(child));
		}

		/// <summary>
		/// Subscribes to a child collection, so that items added to it or removed from it get or
		/// lose their parent and node.
		/// </summary>
		internal void AttachHandlers(TreeItemCollection collection)
		{
			collection.Adding += OnAddingItem;
			collection.Inserting += OnInsertingItem;
			collection.Removing += OnRemovingItem;
			collection.Clearing += OnClearingItems;
		}

		private void OnAddingItem(object sender, ItemEventArgs<TreeViewItem> e)
		{
			TreeItemCollection collection = (TreeItemCollection)sender;
			collection.Add(e.Item, false);
			Adopt(e.Item);
		}

		private void OnInsertingItem(object sender, ItemEventArgs<TreeViewItem> e)
		{
			TreeItemCollection collection = (TreeItemCollection)sender;
			collection.Insert(e.Index, e.Item, false);
			Adopt(e.Item);
		}

		private void OnRemovingItem(object sender, ItemEventArgs<TreeViewItem> e)
		{
			TreeItemCollection collection = (TreeItemCollection)sender;
			if (collection.Remove(e.Item, false))
			{
				e.Item.parentItem = null;
				e.Item.SetNode(null);
				if (node != null)
					node.OnItemsChanged();
			}
		}

		private void OnClearingItems(object sender, EventArgs e)
		{
			TreeItemCollection collection = (TreeItemCollection)sender;
			foreach (TreeViewItem item in collection)
			{
				item.parentItem = null;
				item.SetNode(null);
			}
			collection.Clear(false);
			if (node != null)
				node.OnItemsChanged();
		}

		private void Adopt(TreeViewItem item)
		{
			item.parentItem = this;
			item.SetNode(node);
			if (node != null)
				node.OnItemsChanged();
		}

		/// <summary>
		/// Sets the node of the item and its descendants.
		/// </summary>
		internal void SetNode(TreeViewNode value)
		{
			node = value;
			foreach (TreeViewItem child in children)
				child.SetNode(value);
		}

		/// <summary>
		/// Gets the child items.
		/// </summary>
		public TreeItemCollection Children
		{
			get { return children; }
		}

		/// <summary>
		/// Gets whether the item has child items.
		/// </summary>
		[Browsable(false)]
		public bool HasChildren
		{
			get { return children.Count > 0; }
		}

		/// <summary>
		/// Gets the item this one is a child of, or null for a root item.
		/// </summary>
		[Browsable(false)]
		public TreeViewItem ParentItem
		{
			get { return parentItem; }
		}

		/// <summary>
		/// Gets the tree view node that shows the item.
		/// </summary>
		[Browsable(false)]
		public TreeViewNode TreeView
		{
			get { return node; }
		}

		/// <summary>
		/// Gets the depth of the item: 0 for root items.
		/// </summary>
		[Browsable(false)]
		public int Level
		{
			get
			{
				int level = 0;
				for (TreeViewItem p = parentItem; p != null; p = p.parentItem)
					level++;
				return level;
			}
		}

		/// <summary>
		/// Gets or sets the text of the item.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value ?? ""; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the icon drawn before the text, or null.
		/// </summary>
		public Image Icon
		{
			get { return icon; }
			set { icon = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the brush of the text; null takes the node's.
		/// </summary>
		public IxvoTran.Drawing.Brush TextBrush
		{
			get { return textBrush; }
			set { textBrush = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the height of the item's line; 0 takes the height of its font.
		/// </summary>
		public float Height
		{
			get { return height; }
			set { height = Math.Max(0, value); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the brush the item's line is filled with, or null.
		/// </summary>
		public IxvoTran.Drawing.Brush Brush
		{
			get { return brush; }
			set { brush = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the URL of the item's icon, which the web views' client loads.
		/// </summary>
		public string ImageUrl
		{
			get { return imageUrl; }
			set { imageUrl = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets the font of the text; null takes the node's.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set { font = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the tooltip of the item.
		/// </summary>
		public string ToolTip
		{
			get { return toolTip; }
			set { toolTip = value ?? ""; }
		}

		/// <summary>
		/// Gets or sets any object the application keeps with the item.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// Gets or sets whether the child items are shown.
		/// </summary>
		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded == value)
					return;
				expanded = value;
				if (node != null)
					node.OnItemsChanged();
			}
		}

		/// <summary>
		/// Gets or sets how far the item is indented from its parent; a negative value takes the
		/// node's indentation.
		/// </summary>
		public float Indent
		{
			get { return indent; }
			set { indent = value; Repaint(); }
		}

		/// <summary>
		/// Gets the links that end at the item.
		/// </summary>
		public DiagramLinkCollection IncomingLinks
		{
			get { return incomingLinks; }
		}

		/// <summary>
		/// Gets the links that start at the item.
		/// </summary>
		public DiagramLinkCollection OutgoingLinks
		{
			get { return outgoingLinks; }
		}

		/// <summary>
		/// Expands or collapses the item and all its descendants.
		/// </summary>
		public void SetExpandedRecursive(bool value)
		{
			expanded = value;
			foreach (TreeViewItem child in children)
				child.SetExpandedRecursive(value);
			if (node != null)
				node.OnItemsChanged();
		}

		/// <summary>
		/// Returns whether all ancestors of the item are expanded.
		/// </summary>
		internal bool IsShown()
		{
			for (TreeViewItem p = parentItem; p != null; p = p.parentItem)
				if (!p.expanded)
					return false;
			return true;
		}

		private void Repaint()
		{
			if (node != null)
				node.Repaint();
		}

		string InplaceEditable.GetTextToEdit()
		{
			return text;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			Text = newText;
		}

		RectangleF InplaceEditable.GetEditRect(DiagramItem item, PointF mousePosition)
		{
			return node != null ? node.GetItemBounds(this) : RectangleF.Empty;
		}

		/// <summary>
		/// Returns the values of the item that undo records keep.
		/// </summary>
		internal object[] SaveStateProps()
		{
			return new object[] { text, icon, textBrush, font, toolTip, expanded, indent, tag };
		}

		/// <summary>
		/// Sets the item back from values SaveStateProps returned.
		/// </summary>
		internal void Restore(object[] values)
		{
			text = (string)values[0];
			icon = (Image)values[1];
			textBrush = (IxvoTran.Drawing.Brush)values[2];
			font = (Font)values[3];
			toolTip = (string)values[4];
			expanded = (bool)values[5];
			indent = (float)values[6];
			tag = values[7];
		}

		/// <summary>
		/// Records the item's values and its children's in a state record.
		/// </summary>
		internal TreeViewItemState SaveState()
		{
			TreeViewItemState state = new TreeViewItemState();
			state.mAttachedData = SaveStateProps();
			foreach (TreeViewItem child in children)
				state.mItemStates[child] = child.SaveState();
			return state;
		}

		/// <summary>
		/// Sets the item and its children back from a state record.
		/// </summary>
		internal void RestoreState(TreeViewItemState state)
		{
			Restore(state.mAttachedData);
			children.Clear(false);
			foreach (KeyValuePair<TreeViewItem, TreeViewItemState> entry in state.mItemStates)
			{
				children.Add(entry.Key, false);
				entry.Key.parentItem = this;
				entry.Key.node = node;
				entry.Key.RestoreState(entry.Value);
			}
		}

		internal void SaveTo(BinaryWriter writer, PersistContext context)
		{
			writer.Write(text);
			writer.Write(icon != null);
			if (icon != null)
				context.SaveImage(icon);
			context.SaveBrush(textBrush);
			writer.Write(font != null);
			if (font != null)
				context.SaveFont(font);
			writer.Write(toolTip);
			writer.Write(expanded);
			writer.Write(indent);
			context.SaveTag("Tag", tag, this);
			writer.Write(children.Count);
			foreach (TreeViewItem child in children)
				child.SaveTo(writer, context);
		}

		internal void LoadFrom(BinaryReader reader, PersistContext context)
		{
			text = reader.ReadString();
			icon = reader.ReadBoolean() ? context.LoadImage() : null;
			textBrush = context.LoadBrush();
			font = reader.ReadBoolean() ? context.LoadFont() : null;
			toolTip = reader.ReadString();
			expanded = reader.ReadBoolean();
			indent = reader.ReadSingle();
			tag = context.LoadTag("Tag", this);
			int count = reader.ReadInt32();
			children.Clear(false);
			for (int i = 0; i < count; i++)
			{
				TreeViewItem child = new TreeViewItem();
				child.LoadFrom(reader, context);
				children.Add(child, false);
				child.parentItem = this;
			}
		}

		internal void SaveToXml(XmlElement element, XmlPersistContext context)
		{
			context.WriteString(text, "Text", element);
			if (icon != null)
				context.WriteImage(icon, "Icon", element);
			context.WriteBrush(textBrush, "TextBrush", element);
			if (font != null)
				context.WriteFont(font, "Font", element);
			context.WriteString(toolTip, "ToolTip", element);
			context.WriteBool(expanded, "Expanded", element);
			XmlElement childrenElement = context.AddChildElement("Children", element);
			foreach (TreeViewItem child in children)
				child.SaveToXml(context.AddChildElement("Item", childrenElement), context);
		}

		internal void LoadFromXml(XmlElement element, XmlPersistContext context)
		{
			text = context.ReadString("Text", element) ?? "";
			icon = context.ReadImage("Icon", element);
			textBrush = context.ReadBrush("TextBrush", element);
			font = context.ReadFont("Font", element);
			toolTip = context.ReadString("ToolTip", element) ?? "";
			expanded = context.ReadBool("Expanded", element, true);
			children.Clear(false);
			XmlElement childrenElement = context.SelectNode(element, "Children");
			if (childrenElement != null)
				foreach (XmlElement childElement in context.SelectNodes(childrenElement, "Item"))
				{
					TreeViewItem child = new TreeViewItem();
					child.LoadFromXml(childElement, context);
					children.Add(child, false);
					child.parentItem = this;
				}
		}

		internal JsonObject SaveToJson(JsonPersistContext context)
		{
			JsonObject json = new JsonObject();
			json.Add("text", text);
			json.Add("expanded", expanded);
			System.Collections.ArrayList childArray = new System.Collections.ArrayList();
			foreach (TreeViewItem child in children)
				childArray.Add(child.SaveToJson(context));
			json.Add("children", new JsonValue(childArray));
			return json;
		}

		internal void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("text") != null)
				text = (string)obj["text"];
			if (obj.GetValue("expanded") != null)
				expanded = (bool)obj["expanded"];
			children.Clear(false);
			if (obj.GetValue("children") != null)
				foreach (object value in obj["children"].ToArrayList())
				{
					JsonObject childObj = value as JsonObject;
					if (childObj == null)
						continue;
					TreeViewItem child = new TreeViewItem();
					child.LoadFromJson(childObj, context);
					children.Add(child, false);
					child.parentItem = this;
				}
		}
	}
}
