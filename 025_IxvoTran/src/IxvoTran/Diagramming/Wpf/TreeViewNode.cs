using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A node that shows a tree of items under a caption: each item a line of text indented by
	/// its level, with a box that expands or collapses its children, scrolled by a scroll bar
	/// (drawn by TreeViewOverlay) when the items do not fit. Written from its callers
	/// (TreeViewOverlay, the scroll manipulators, TreeViewNodeProperties, the fluent extensions).
	/// </summary>
	public class TreeViewNode : DiagramNode
	{
		/// <summary>
		/// Initializes a new instance of the TreeViewNode class.
		/// </summary>
		public TreeViewNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TreeViewNode class with the defaults of a diagram.
		/// </summary>
		public TreeViewNode(Diagram parent)
			: base(parent)
		{
			rootItems = new TreeViewItemCollection(this, null);
			if (parent != null)
				captionHeight = parent.TableCaptionHeight;
			AddManipulator(new TreeNodeScrollManipulator(this, null));
		}

		/// <summary>
		/// Initializes a new instance of the TreeViewNode class with the properties and items of
		/// another tree.
		/// </summary>
		public TreeViewNode(TreeViewNode prototype)
			: base(prototype)
		{
			rootItems = new TreeViewItemCollection(this, null);
			foreach (TreeViewItem item in prototype.rootItems)
				rootItems.Add(item.Clone());
			caption = prototype.caption;
			captionHeight = prototype.captionHeight;
			captionBrush = prototype.captionBrush;
			captionImage = prototype.captionImage;
			enableStyledText = prototype.enableStyledText;
			textFormat = prototype.textFormat;
			connectionStyle = prototype.connectionStyle;
			shape = prototype.shape;
			AddManipulator(new TreeNodeScrollManipulator(this, null));
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new TreeViewNode(this);
		}

		#region Items

		/// <summary>Gets the items at the root of the tree.</summary>
		public TreeViewItemCollection RootItems
		{
			get { return rootItems; }
		}

		/// <summary>Returns the items shown, in display order: the expanded branches only.</summary>
		internal List<TreeViewItem> GetVisibleItems()
		{
			List<TreeViewItem> result = new List<TreeViewItem>();
			AddVisible(rootItems, result);
			return result;
		}

		private static void AddVisible(TreeViewItemCollection items, List<TreeViewItem> result)
		{
			foreach (TreeViewItem item in items)
			{
				result.Add(item);
				if (item.Expanded)
					AddVisible(item.Children, result);
			}
		}

		/// <summary>Called when items are added, removed, expanded or renamed.</summary>
		internal void OnItemsChanged()
		{
			RaiseScrollbarUpdate();
			Repaint(false);
		}

		/// <summary>Gets the height of an item line.</summary>
		internal double ItemHeight
		{
			get { return Math.Max(FontSize * 1.4, Constants.GetMillimeter(MeasureUnit) * 3); }
		}

		/// <summary>Gets the indentation of each level.</summary>
		internal double Indent
		{
			get { return ItemHeight; }
		}

		/// <summary>Returns the item at a point in local coordinates, or null.</summary>
		public TreeViewItem ItemFromPoint(Point local)
		{
			Rect area = GetItemsRect();
			if (!area.Contains(local))
				return null;
			int index = (int)((local.Y - area.Top + scrollPosition) / ItemHeight);
			List<TreeViewItem> visible = GetVisibleItems();
			return index >= 0 && index < visible.Count ? visible[index] : null;
		}

		/// <summary>Returns the rectangle of an item in local coordinates; empty when scrolled out.</summary>
		internal Rect GetItemRect(TreeViewItem item)
		{
			Rect area = GetItemsRect();
			int index = GetVisibleItems().IndexOf(item);
			if (index < 0)
				return Rect.Empty;
			double y = area.Top + index * ItemHeight - scrollPosition;
			if (y + ItemHeight < area.Top || y > area.Bottom)
				return Rect.Empty;
			return new Rect(area.Left, y, area.Width, ItemHeight);
		}

		/// <summary>Returns the area the items are drawn in, in local coordinates.</summary>
		internal Rect GetItemsRect()
		{
			Rect local = GetLocalBounds();
			double top = Math.Min(captionHeight, local.Height);
			double width = local.Width - (NeedsScrollBar ? ScrollBarWidth : 0);
			return new Rect(local.X, local.Y + top, Math.Max(0, width), Math.Max(0, local.Height - top));
		}

		#endregion

		#region Scrolling

		private double ScrollBarWidth
		{
			get { return GraphicsUnit.WpfPoint.Convert(SystemParameters.VerticalScrollBarWidth, MeasureUnit); }
		}

		private double ContentHeight
		{
			get { return GetVisibleItems().Count * ItemHeight; }
		}

		private bool NeedsScrollBar
		{
			get
			{
				Rect local = GetLocalBounds();
				return ContentHeight > Math.Max(0, local.Height - captionHeight);
			}
		}

		/// <summary>Gets or sets how far the items are scrolled.</summary>
		public double ScrollPosition
		{
			get { return scrollPosition; }
			set
			{
				double max = Math.Max(0, ContentHeight - GetItemsRect().Height);
				double v = Math.Max(0, Math.Min(value, max));
				if (v == scrollPosition)
					return;
				scrollPosition = v;
				EventHandler handler = ScrollChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
				Repaint(false);
			}
		}

		/// <summary>Returns the scroll bar's place, in local coordinates; empty without one.</summary>
		internal Rect GetVScrollBarRect()
		{
			if (!NeedsScrollBar)
				return Rect.Empty;
			Rect local = GetLocalBounds();
			double top = Math.Min(captionHeight, local.Height);
			return new Rect(Math.Max(0, local.Right - ScrollBarWidth), top, ScrollBarWidth, Math.Max(0, local.Height - top));
		}

		/// <summary>Returns the scroll bar's place, in local coordinates.</summary>
		internal Rect GetScrollBarRect()
		{
			return GetVScrollBarRect();
		}

		internal event EventHandler RequestUpdateScrollLargeChange;
		internal event EventHandler RequestUpdateScrollbar;
		internal event EventHandler RequestUpdateScrollbarWidth;
		internal event EventHandler ScrollChanged;

		private void RaiseScrollbarUpdate()
		{
			if (RequestUpdateScrollbar != null)
				RequestUpdateScrollbar(this, EventArgs.Empty);
			if (RequestUpdateScrollLargeChange != null)
				RequestUpdateScrollLargeChange(this, EventArgs.Empty);
			if (RequestUpdateScrollbarWidth != null)
				RequestUpdateScrollbarWidth(this, EventArgs.Empty);
		}

		/// <summary>Sets the page size of the scroll bar.</summary>
		internal void DoUpdateScrollLargeChange(ScrollBar scrollBar)
		{
			double page = GetItemsRect().Height;
			scrollBar.LargeChange = Math.Max(ItemHeight, page);
			scrollBar.SmallChange = ItemHeight;
			scrollBar.ViewportSize = page;
		}

		/// <summary>Sets the range and visibility of the scroll bar.</summary>
		internal void DoUpdateScrollBar(ScrollBar scrollBar)
		{
			scrollBar.Minimum = 0;
			scrollBar.Maximum = Math.Max(0, ContentHeight - GetItemsRect().Height);
			scrollBar.Visibility = NeedsScrollBar ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>Sets the width of the scroll bar.</summary>
		internal void DoUpdateScrollbarWidth(ScrollBar scrollBar)
		{
			scrollBar.Width = SystemParameters.VerticalScrollBarWidth;
		}

		/// <summary>Called when the user presses the scroll bar.</summary>
		internal void HandleScrollBarMouseDown()
		{
			isMouseDown = true;
		}

		/// <summary>Called when the user releases the scroll bar.</summary>
		internal void HandleScrollBarMouseUp()
		{
			isMouseDown = false;
		}

		/// <summary>Whether the user is dragging the scroll bar.</summary>
		internal bool isMouseDown;

		/// <inheritdoc/>
		protected override void OnUpdateBounds()
		{
			base.OnUpdateBounds();
			RaiseScrollbarUpdate();
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the caption text.</summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value; Repaint(false); }
		}

		/// <summary>Gets or sets the height of the caption.</summary>
		public double CaptionHeight
		{
			get { return captionHeight; }
			set { captionHeight = Math.Max(0, value); OnItemsChanged(); }
		}

		/// <summary>Gets or sets the brush of the caption text.</summary>
		public Brush CaptionBrush
		{
			get { return captionBrush; }
			set { captionBrush = value; Repaint(false); }
		}

		/// <summary>Gets or sets the image drawn in the caption.</summary>
		public ImageSource CaptionImage
		{
			get { return captionImage; }
			set { captionImage = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether the texts are read as styled text.</summary>
		public bool EnableStyledText
		{
			get { return enableStyledText; }
			set { enableStyledText = value; Repaint(false); }
		}

		/// <summary>Gets or sets how the texts are aligned.</summary>
		public StringFormat TextFormat
		{
			get { return textFormat; }
			set { textFormat = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether links connect to the node or to its items.</summary>
		public TreeViewConnectionStyle ConnectionStyle
		{
			get { return connectionStyle; }
			set { connectionStyle = value; }
		}

		/// <summary>Gets or sets the outline of the node.</summary>
		public SimpleShape Shape
		{
			get { return shape; }
			set { shape = value; Repaint(false); }
		}

		#endregion

		#region Drawing

		/// <summary>Draws the caption and the visible items.</summary>
		public override void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
			Rect local = GetLocalBounds();
			Geometry outline = shape == SimpleShape.RoundedRectangle ?
				(Geometry)new RectangleGeometry(local, Constants.GetRoundRectArc(MeasureUnit, 1), Constants.GetRoundRectArc(MeasureUnit, 1)) :
				new RectangleGeometry(local);
			Pen pen = CreatePen();
			graphics.DrawGeometry(Brush, pen, outline);

			Rect captionRect = new Rect(0, 0, local.Width, Math.Min(captionHeight, local.Height));
			double textLeft = 0;
			if (captionImage != null)
			{
				Utilities.DrawImage(graphics, captionImage, new Rect(0, 0, captionRect.Height, captionRect.Height), ImageAlign.Fit, MeasureUnit);
				textLeft = captionRect.Height;
			}
			if (!string.IsNullOrEmpty(caption) && Parent != null)
			{
				Brush saved = TextBrush;
				if (captionBrush != null)
					TextBrush = captionBrush;
				Parent.DrawStyledText(graphics, caption, this, new Rect(textLeft, 0, Math.Max(0, captionRect.Width - textLeft), captionRect.Height));
				if (captionBrush != null)
					TextBrush = saved;
			}
			if (captionRect.Height > 0 && captionRect.Height < local.Height)
				graphics.DrawLine(pen, captionRect.BottomLeft, captionRect.BottomRight);

			Rect area = GetItemsRect();
			graphics.PushClip(new RectangleGeometry(area));
			double h = ItemHeight;
			double y = area.Top - scrollPosition;
			foreach (TreeViewItem item in GetVisibleItems())
			{
				if (y + h >= area.Top && y <= area.Bottom)
				{
					double x = area.Left + item.Level * Indent;
					if (item.Children.Count > 0)
					{
						double box = h * 0.5;
						Rect boxRect = new Rect(x + (h - box) / 2, y + (h - box) / 2, box, box);
						InternalUtils.DrawExpandButton(graphics, item.Expanded, boxRect, MeasureUnit, Brushes.DimGray, this);
					}
					x += h;
					if (item.Image != null)
					{
						Utilities.DrawImage(graphics, item.Image, new Rect(x, y, h, h), ImageAlign.Fit, MeasureUnit);
						x += h;
					}
					if (!string.IsNullOrEmpty(item.Text) && Parent != null)
						Parent.DrawStyledText(graphics, item.Text, this, new Rect(x, y, Math.Max(0, area.Right - x), h));
				}
				y += h;
			}
			graphics.Pop();
		}

		/// <summary>
		/// Expands or collapses the item whose box is clicked.
		/// </summary>
		internal bool ToggleItemAt(Point diagramPoint)
		{
			Point local = TransformDiagramToItem(diagramPoint);
			TreeViewItem item = ItemFromPoint(local);
			if (item == null || item.Children.Count == 0)
				return false;
			Rect r = GetItemRect(item);
			double boxLeft = r.Left + item.Level * Indent;
			if (local.X < boxLeft || local.X > boxLeft + ItemHeight)
				return false;
			item.Expanded = !item.Expanded;
			if (Parent != null)
			{
				if (item.Expanded)
					Parent.RaiseTreeExpanded(this);
				else
					Parent.RaiseTreeCollapsed(this);
			}
			return true;
		}

		#endregion

		#region State and persistence

		/// <inheritdoc/>
		protected internal override DiagramItemProperties CreateProperties()
		{
			return new TreeViewNodeProperties();
		}

		/// <inheritdoc/>
		protected internal override void SaveProperties(DiagramItemProperties props)
		{
			base.SaveProperties(props);
			TreeViewNodeProperties p = (TreeViewNodeProperties)props;
			p.Label = caption;
			p.ConnectionStyle = connectionStyle;
			p.Icon = captionImage;
			p.TextFormat = textFormat;
			foreach (TreeViewItem item in rootItems)
				p.Items.Add(item);
			SaveStates(rootItems, p.ItemStates);
		}

		private static void SaveStates(TreeViewItemCollection items, Dictionary<TreeViewItem, TreeViewItemState> states)
		{
			foreach (TreeViewItem item in items)
			{
				states[item] = new TreeViewItemState(item);
				SaveStates(item.Children, states);
			}
		}

		/// <inheritdoc/>
		protected internal override void RestoreProperties(DiagramItemProperties props)
		{
			TreeViewNodeProperties p = (TreeViewNodeProperties)props;
			caption = p.Label;
			connectionStyle = p.ConnectionStyle;
			captionImage = p.Icon;
			textFormat = p.TextFormat;
			rootItems.Clear();
			foreach (TreeViewItem item in p.Items)
				rootItems.Add(item);
			foreach (KeyValuePair<TreeViewItem, TreeViewItemState> pair in p.ItemStates)
				pair.Value.Restore(pair.Key);
			base.RestoreProperties(props);
			OnItemsChanged();
		}

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(caption ?? "", "Caption", xmlElement);
			context.WriteDouble(captionHeight, "CaptionHeight", xmlElement);
			context.WriteEnum(connectionStyle, "ConnectionStyle", xmlElement);
			context.WriteEnum(shape, "Shape", xmlElement);
			SaveItems(rootItems, context.AddChildElement("Items", xmlElement), context);
		}

		private static void SaveItems(TreeViewItemCollection items, XmlElement parent, XmlPersistContext context)
		{
			foreach (TreeViewItem item in items)
			{
				XmlElement e = context.AddChildElement("Item", parent);
				context.WriteString(item.Text ?? "", "Text", e);
				context.WriteBool(item.Expanded, "Expanded", e);
				SaveItems(item.Children, context.AddChildElement("Items", e), context);
			}
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			caption = context.ReadString("Caption", xmlElement);
			captionHeight = context.ReadDouble("CaptionHeight", xmlElement, captionHeight);
			connectionStyle = (TreeViewConnectionStyle)context.ReadEnum("ConnectionStyle", xmlElement, TreeViewConnectionStyle.Node);
			shape = (SimpleShape)context.ReadEnum("Shape", xmlElement, SimpleShape.Rectangle);
			rootItems.Clear();
			XmlElement items = context.SelectNode(xmlElement, "Items");
			if (items != null)
				LoadItems(rootItems, items, context);
		}

		private static void LoadItems(TreeViewItemCollection items, XmlElement parent, XmlPersistContext context)
		{
			foreach (XmlNode node in parent.ChildNodes)
			{
				XmlElement e = node as XmlElement;
				if (e == null)
					continue;
				TreeViewItem item = new TreeViewItem(context.ReadString("Text", e));
				item.Expanded = context.ReadBool("Expanded", e, false);
				items.Add(item);
				XmlElement children = context.SelectNode(e, "Items");
				if (children != null)
					LoadItems(item.Children, children, context);
			}
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj["caption"] = new JsonValue(caption ?? "");
			obj["captionHeight"] = new JsonValue(captionHeight);
			obj["items"] = SaveItems(rootItems);
		}

		private static JsonValue SaveItems(TreeViewItemCollection items)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (TreeViewItem item in items)
			{
				JsonObject jo = new JsonObject();
				jo["text"] = new JsonValue(item.Text ?? "");
				jo["expanded"] = new JsonValue(item.Expanded);
				jo["children"] = SaveItems(item.Children);
				list.Add(jo);
			}
			return new JsonValue(list);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("caption") != null)
				caption = obj.GetValue("caption").ToString();
			if (obj.GetValue("captionHeight") != null)
				captionHeight = (double)obj.GetValue("captionHeight");
			if (obj.GetValue("items") != null)
			{
				rootItems.Clear();
				LoadItems(rootItems, obj.GetValue("items"));
			}
		}

		private static void LoadItems(TreeViewItemCollection items, JsonValue list)
		{
			System.Collections.IEnumerable entries = list.Value as System.Collections.IEnumerable;
			if (entries == null)
				return;
			foreach (object entry in entries)
			{
				JsonObject jo = entry as JsonObject;
				if (jo == null)
					continue;
				TreeViewItem item = new TreeViewItem(jo.GetValue("text") != null ? jo.GetValue("text").ToString() : "");
				if (jo.GetValue("expanded") != null)
					item.Expanded = (bool)jo.GetValue("expanded");
				items.Add(item);
				if (jo.GetValue("children") != null)
					LoadItems(item.Children, jo.GetValue("children"));
			}
		}

		#endregion

		#region Fields

		private readonly TreeViewItemCollection rootItems;
		private string caption = "";
		private double captionHeight = 19;
		private Brush captionBrush;
		private ImageSource captionImage;
		private bool enableStyledText;
		private StringFormat textFormat;
		private TreeViewConnectionStyle connectionStyle = TreeViewConnectionStyle.Node;
		private SimpleShape shape = SimpleShape.Rectangle;
		private double scrollPosition;

		#endregion
	}

	/// <summary>
	/// An item of a tree view node: its text, image and child items.
	/// </summary>
	public class TreeViewItem
	{
		/// <summary>Creates an item with no text.</summary>
		public TreeViewItem()
			: this("")
		{
		}

		/// <summary>Creates an item with a text.</summary>
		public TreeViewItem(string text)
		{
			this.text = text;
			children = new TreeViewItemCollection(null, this);
		}

		/// <summary>Returns a copy of the item and its children.</summary>
		public TreeViewItem Clone()
		{
			TreeViewItem copy = new TreeViewItem(text);
			copy.expanded = expanded;
			copy.Image = Image;
			copy.Tag = Tag;
			foreach (TreeViewItem child in children)
				copy.children.Add(child.Clone());
			return copy;
		}

		/// <summary>Gets or sets the text of the item.</summary>
		public string Text
		{
			get { return text; }
			set { text = value; Changed(); }
		}

		/// <summary>Gets or sets whether the children of the item are shown.</summary>
		public bool Expanded
		{
			get { return expanded; }
			set { expanded = value; Changed(); }
		}

		/// <summary>Gets or sets the image of the item.</summary>
		public ImageSource Image { get; set; }

		/// <summary>Gets or sets data of the application.</summary>
		public object Tag { get; set; }

		/// <summary>Gets the child items.</summary>
		public TreeViewItemCollection Children
		{
			get { return children; }
		}

		/// <summary>Gets the item this one is a child of, or null at the root.</summary>
		public TreeViewItem ParentItem { get; internal set; }

		/// <summary>Gets the tree the item is in, or null.</summary>
		public TreeViewNode TreeView
		{
			get
			{
				TreeViewItem root = this;
				while (root.ParentItem != null)
					root = root.ParentItem;
				return root.tree;
			}
		}

		/// <summary>Gets the depth of the item: 0 for root items.</summary>
		public int Level
		{
			get
			{
				int level = 0;
				for (TreeViewItem p = ParentItem; p != null; p = p.ParentItem)
					level++;
				return level;
			}
		}

		internal void Changed()
		{
			TreeViewNode node = TreeView;
			if (node != null)
				node.OnItemsChanged();
		}

		internal TreeViewNode tree;
		private string text;
		private bool expanded;
		private readonly TreeViewItemCollection children;
	}

	/// <summary>
	/// The items of a tree view node or the children of an item.
	/// </summary>
	public class TreeViewItemCollection : Collection<TreeViewItem>
	{
		internal TreeViewItemCollection(TreeViewNode tree, TreeViewItem owner)
		{
			this.tree = tree;
			this.owner = owner;
		}

		/// <inheritdoc/>
		protected override void InsertItem(int index, TreeViewItem item)
		{
			base.InsertItem(index, item);
			item.ParentItem = owner;
			item.tree = tree;
			Changed(item);
		}

		/// <inheritdoc/>
		protected override void RemoveItem(int index)
		{
			TreeViewItem item = this[index];
			base.RemoveItem(index);
			item.ParentItem = null;
			item.tree = null;
			Changed(null);
		}

		/// <inheritdoc/>
		protected override void ClearItems()
		{
			foreach (TreeViewItem item in this)
			{
				item.ParentItem = null;
				item.tree = null;
			}
			base.ClearItems();
			Changed(null);
		}

		private void Changed(TreeViewItem item)
		{
			if (tree != null)
				tree.OnItemsChanged();
			else if (owner != null)
				owner.Changed();
			else if (item != null)
				item.Changed();
		}

		private readonly TreeViewNode tree;
		private readonly TreeViewItem owner;
	}

	/// <summary>
	/// The state of a tree item kept for undo: its text and whether it is expanded.
	/// </summary>
	internal class TreeViewItemState
	{
		internal TreeViewItemState(TreeViewItem item)
		{
			Text = item.Text;
			Expanded = item.Expanded;
		}

		internal void Restore(TreeViewItem item)
		{
			item.Text = Text;
			item.Expanded = Expanded;
		}

		internal string Text;
		internal bool Expanded;
	}
}
