using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Diagramming.Commands;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/TreeViewNode.cs (Silverlight copy: root items,
	// the caption, item links and connection style, item lookup), ported to GDI+: the node lays
	// out and draws its items itself and scrolls them with a ScrollBarManipulator (Scrollable).
	// The members are those its callers use (Fluent/TreeViewNodeExtensions, TreeViewNodeState,
	// TreeViewNodeProperties, ScrollBarManipulator, Diagram's class registry, the view's
	// DrawTreeViewsBehavior).
	/// <summary>
	/// A node that shows a tree of items under a caption. Links can connect to the node or to
	/// its items.
	/// </summary>
	public class TreeViewNode : DiagramNode, Scrollable, InplaceEditable
	{
		#region Construction

		/// <summary>
		/// Initializes a new tree view node that is not yet part of a diagram.
		/// </summary>
		public TreeViewNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new tree view node for the specified diagram.
		/// </summary>
		public TreeViewNode(Diagram parent)
			: base(parent)
		{
			rootItems = new TreeItemCollection(true);
			AttachHandlers(rootItems);
			textFormat = new StringFormat();
			textFormat.Alignment = StringAlignment.Near;
			textFormat.LineAlignment = StringAlignment.Center;
			textFormat.FormatFlags = StringFormatFlags.NoWrap;
			textFormat.Trimming = StringTrimming.EllipsisCharacter;
			captionFormat = new StringFormat();
			captionFormat.Alignment = StringAlignment.Center;
			captionFormat.LineAlignment = StringAlignment.Center;
			caption = "";
			captionHeight = 6;
			itemSpacing = 1;
			indentation = 4;
			showLines = true;
			showIcons = true;
			connectionStyle = TreeViewConnectionStyle.Node;
			SetBounds(new RectangleF(0, 0, 40, 50), false, false);

			scrollBar = new ScrollBarManipulator(this, true);
			scrollBar.AutoHide = true;
			AddManipulator(scrollBar);
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return TreeViewNodeStyle.DefaultTreeViewNodeStyle;
		}

		#endregion

		#region Items

		private TreeItemCollection rootItems;

		/// <summary>
		/// Gets the root items of the tree.
		/// </summary>
		public TreeItemCollection RootItems
		{
			get { return rootItems; }
		}

		private void AttachHandlers(TreeItemCollection collection)
		{
			collection.Adding += (s, e) => { rootItems.Add(e.Item, false); Adopt(e.Item); };
			collection.Inserting += (s, e) => { rootItems.Insert(e.Index, e.Item, false); Adopt(e.Item); };
			collection.Removing += (s, e) =>
			{
				if (rootItems.Remove(e.Item, false))
				{
					e.Item.SetNode(null);
					OnItemsChanged();
				}
			};
			collection.Clearing += (s, e) =>
			{
				foreach (TreeViewItem item in rootItems)
					item.SetNode(null);
				rootItems.Clear(false);
				OnItemsChanged();
			};
		}

		private void Adopt(TreeViewItem item)
		{
			item.parentItem = null;
			item.SetNode(this);
			OnItemsChanged();
		}

		/// <summary>
		/// Called when items are added, removed, expanded or collapsed: the scroll position is kept
		/// in range and the item links are moved to the items' new places.
		/// </summary>
		internal void OnItemsChanged()
		{
			float maximum = GetScrollbarMaximum(true) - GetScrollbarLargeChange(true);
			if (scrollPosition > Math.Max(0, maximum))
				scrollPosition = Math.Max(0, maximum);
			UpdateLinks();
			Repaint();
		}

		/// <summary>
		/// Returns the shown items in the order they are drawn, with their depth.
		/// </summary>
		internal List<KeyValuePair<TreeViewItem, int>> GetShownItems()
		{
			List<KeyValuePair<TreeViewItem, int>> result = new List<KeyValuePair<TreeViewItem, int>>();
			foreach (TreeViewItem item in rootItems)
				CollectShown(item, 0, result);
			return result;
		}

		private static void CollectShown(TreeViewItem item, int level, List<KeyValuePair<TreeViewItem, int>> result)
		{
			result.Add(new KeyValuePair<TreeViewItem, int>(item, level));
			if (item.Expanded)
				foreach (TreeViewItem child in item.Children)
					CollectShown(child, level + 1, result);
		}

		/// <summary>
		/// Returns all items of the tree, depth first.
		/// </summary>
		public List<TreeViewItem> GetAllItems()
		{
			List<TreeViewItem> result = new List<TreeViewItem>();
			Stack<TreeViewItem> stack = new Stack<TreeViewItem>();
			for (int i = rootItems.Count - 1; i >= 0; i--)
				stack.Push(rootItems[i]);
			while (stack.Count > 0)
			{
				TreeViewItem item = stack.Pop();
				result.Add(item);
				for (int i = item.Children.Count - 1; i >= 0; i--)
					stack.Push(item.Children[i]);
			}
			return result;
		}

		/// <summary>
		/// Numbers the items in the order GetAllItems returns them, from 0 (139's copy; the web
		/// views' client refers to items by these row indices).
		/// </summary>
		public void SetRowIndices()
		{
			List<TreeViewItem> items = GetAllItems();
			for (int i = 0; i < items.Count; i++)
				items[i].rowIndex = i;
		}

		/// <summary>
		/// Expands all items of the tree.
		/// </summary>
		public void ExpandAll()
		{
			foreach (TreeViewItem item in rootItems)
				item.SetExpandedRecursive(true);
		}

		/// <summary>
		/// Collapses all items of the tree.
		/// </summary>
		public void CollapseAll()
		{
			foreach (TreeViewItem item in rootItems)
				item.SetExpandedRecursive(false);
		}

		#endregion

		#region Appearance

		private string caption;
		private StringFormat captionFormat;
		private float captionHeight;
		private Image captionImage;
		private StringFormat textFormat;
		private bool enableStyledText;
		private SimpleShape shape;
		private float scrollPosition;
		private TreeViewConnectionStyle connectionStyle;
		private bool showLines;
		private bool showIcons;
		private float itemSpacing;
		private float indentation;
		private float buttonSize;
		private SimpleShape buttonShape;
		private Image expandIcon;
		private IxvoTran.Drawing.Pen connectorPen;
		private ScrollBarManipulator scrollBar;

		/// <summary>
		/// Gets or sets the text shown in the caption.
		/// </summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value ?? ""; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the height of the caption.
		/// </summary>
		public float CaptionHeight
		{
			get { return captionHeight; }
			set { captionHeight = Math.Max(0, value); OnItemsChanged(); }
		}

		/// <summary>
		/// Gets or sets an image drawn at the left of the caption.
		/// </summary>
		public Image CaptionImage
		{
			get { return captionImage; }
			set { captionImage = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets how the items' text is aligned.
		/// </summary>
		public override StringFormat TextFormat
		{
			get { return textFormat; }
			set { textFormat = value ?? new StringFormat(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the caption and items interpret formatting tags.
		/// </summary>
		public bool EnableStyledText
		{
			get { return enableStyledText; }
			set { enableStyledText = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the shape of the node's frame.
		/// </summary>
		public SimpleShape Shape
		{
			get { return shape; }
			set { shape = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets how far the items are scrolled up, in the diagram's unit.
		/// </summary>
		public float ScrollPosition
		{
			get { return scrollPosition; }
			set
			{
				float maximum = Math.Max(0, GetScrollbarMaximum(true) - GetScrollbarLargeChange(true));
				scrollPosition = Math.Max(0, Math.Min(value, maximum));
				UpdateLinks();
				Repaint();
			}
		}

		/// <summary>
		/// Gets or sets whether links connect to the node or to its items.
		/// </summary>
		public TreeViewConnectionStyle ConnectionStyle
		{
			get { return connectionStyle; }
			set { connectionStyle = value; }
		}

		/// <summary>
		/// Gets or sets whether lines join the items to their parents.
		/// </summary>
		public bool ShowLines
		{
			get { return showLines; }
			set { showLines = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the items' icons are drawn.
		/// </summary>
		public bool ShowIcons
		{
			get { return showIcons; }
			set { showIcons = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the space between items.
		/// </summary>
		public float ItemSpacing
		{
			get { return itemSpacing; }
			set { itemSpacing = Math.Max(0, value); OnItemsChanged(); }
		}

		/// <summary>
		/// Gets or sets how far child items are indented from their parents.
		/// </summary>
		public float Indentation
		{
			get { return indentation; }
			set { indentation = Math.Max(0, value); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the size of the expand buttons; 0 takes it from the item height.
		/// </summary>
		public float ButtonSize
		{
			get { return buttonSize; }
			set { buttonSize = Math.Max(0, value); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the shape of the expand buttons.
		/// </summary>
		public SimpleShape ButtonShape
		{
			get { return buttonShape; }
			set { buttonShape = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets an image drawn instead of the expand buttons, or null.
		/// </summary>
		public Image ExpandIcon
		{
			get { return expandIcon; }
			set { expandIcon = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the pen of the lines that join the items; null takes the node's pen.
		/// </summary>
		public IxvoTran.Drawing.Pen ConnectorPen
		{
			get { return connectorPen; }
			set { connectorPen = value; Repaint(); }
		}

		#endregion

		#region Layout

		/// <summary>
		/// Returns the height of an item's line: its font's line height plus the item spacing.
		/// </summary>
		private float GetItemHeight(TreeViewItem item)
		{
			if (item.Height > 0)
				return item.Height;
			Font font = item.Font ?? EffectiveFont;
			float height = InternalUtils.ConvertUnits(font.GetHeight(96), MeasureUnit.Pixel, MeasureUnit);
			return height + itemSpacing;
		}

		private float GetIndent(TreeViewItem item)
		{
			return item.Indent >= 0 ? item.Indent : indentation;
		}

		/// <summary>
		/// Returns the rectangle under the caption that the items are shown in.
		/// </summary>
		internal RectangleF GetItemsArea()
		{
			RectangleF bounds = Bounds;
			float top = bounds.Top + Math.Min(captionHeight, bounds.Height);
			float width = bounds.Width;
			if (scrollBar != null && !scrollBar.Hidden)
				width = Math.Max(0, width - Constants.GetScrollerWdt(MeasureUnit));
			return new RectangleF(bounds.Left, top, width, Math.Max(0, bounds.Bottom - top));
		}

		/// <summary>
		/// Returns the rectangle of an item's line in the unrotated frame of the node, or an empty
		/// rectangle when the item is not shown.
		/// </summary>
		public RectangleF GetItemBounds(TreeViewItem item)
		{
			RectangleF area = GetItemsArea();
			float y = area.Top - scrollPosition;
			foreach (KeyValuePair<TreeViewItem, int> entry in GetShownItems())
			{
				float height = GetItemHeight(entry.Key);
				if (entry.Key == item)
				{
					float x = area.Left;
					for (TreeViewItem p = item.ParentItem; p != null; p = p.ParentItem)
						x += GetIndent(p);
					return new RectangleF(x, y, Math.Max(0, area.Right - x), height);
				}
				y += height;
			}
			return RectangleF.Empty;
		}

		/// <summary>
		/// Returns the item at a point given in diagram coordinates, or null.
		/// </summary>
		public TreeViewItem ItemFromPoint(PointF point)
		{
			PointF local = GetRelativePos(point);
			RectangleF area = GetItemsArea();
			if (!area.Contains(local))
				return null;
			float y = area.Top - scrollPosition;
			foreach (KeyValuePair<TreeViewItem, int> entry in GetShownItems())
			{
				float height = GetItemHeight(entry.Key);
				if (local.Y >= y && local.Y < y + height)
					return entry.Key;
				y += height;
			}
			return null;
		}

		/// <summary>
		/// Returns the rectangle of an item's line clamped to the items area, where the item's
		/// links attach: items scrolled out of view or hidden under collapsed parents give the
		/// edge of the area they are beyond.
		/// </summary>
		internal RectangleF GetItemAnchorBounds(TreeViewItem item)
		{
			RectangleF area = GetItemsArea();
			TreeViewItem shown = item;
			while (shown != null && !shown.IsShown())
				shown = shown.ParentItem;
			RectangleF rect = shown != null ? GetItemBounds(shown) : RectangleF.Empty;
			if (rect.IsEmpty)
				return new RectangleF(area.Left, area.Top, area.Width, 0);
			rect.X = area.Left;
			rect.Width = area.Width;
			if (rect.Bottom <= area.Top)
				return new RectangleF(area.Left, area.Top, area.Width, 0);
			if (rect.Top >= area.Bottom)
				return new RectangleF(area.Left, area.Bottom, area.Width, 0);
			return RectangleF.Intersect(rect, area);
		}

		/// <summary>
		/// Expands or collapses an item when the point lies on its expand button; returns whether
		/// it did.
		/// </summary>
		public bool HitTestExpandButton(PointF point)
		{
			TreeViewItem item = ItemFromPoint(point);
			if (item == null || !item.HasChildren)
				return false;
			RectangleF button = GetButtonRect(GetItemBounds(item));
			if (!button.Contains(GetRelativePos(point)))
				return false;
			item.Expanded = !item.Expanded;
			if (Parent != null)
				Parent.RaiseTreeItemExpandedChanged(this, item);
			return true;
		}

		internal RectangleF GetButtonRect(RectangleF itemRect)
		{
			float size = buttonSize > 0 ? buttonSize : itemRect.Height * 0.6f;
			return new RectangleF(itemRect.X + (indentation - size) / 2,
				itemRect.Y + (itemRect.Height - size) / 2, size, size);
		}

		#endregion

		#region Scrollable

		SimpleShape Scrollable.GetShape()
		{
			return shape;
		}

		/// <summary>
		/// Returns the height of all shown items (vertical bar) or 0.
		/// </summary>
		public float GetScrollbarMaximum(bool horizontal)
		{
			if (!horizontal)
				return 0;
			float height = 0;
			if (rootItems == null)
				return 0;
			foreach (KeyValuePair<TreeViewItem, int> entry in GetShownItems())
				height += GetItemHeight(entry.Key);
			return height;
		}

		/// <summary>
		/// Returns the height of the items area (vertical bar) or 0.
		/// </summary>
		public float GetScrollbarLargeChange(bool horizontal)
		{
			if (!horizontal || rootItems == null)
				return 0;
			RectangleF bounds = Bounds;
			return Math.Max(0, bounds.Height - Math.Min(captionHeight, bounds.Height));
		}

		void Scrollable.UpdateScrollPosition(float value, bool horizontal)
		{
			if (horizontal)
				ScrollPosition = value;
		}

		Commands.Command Scrollable.CreateScrollCommand()
		{
			return new ChangeItemCmd(this, typeof(ScrollBarManipulator).Name);
		}

		#endregion

		#region Links

		public override ConnectionPoint CreateConnectionPoint(DiagramLink link, PointF pt, bool incoming)
		{
			if (connectionStyle == TreeViewConnectionStyle.Items)
			{
				TreeViewItem item = ItemFromPoint(pt);
				if (item != null)
					return new TreeViewConnectionPoint(this, link, incoming, item);
			}
			return base.CreateConnectionPoint(link, pt, incoming);
		}

		public override List<DiagramLink> GetAllIncomingLinks()
		{
			List<DiagramLink> result = base.GetAllIncomingLinks();
			if (rootItems != null)
				foreach (TreeViewItem item in GetAllItems())
					foreach (DiagramLink link in item.IncomingLinks)
						if (!result.Contains(link))
							result.Add(link);
			return result;
		}

		public override List<DiagramLink> GetAllOutgoingLinks()
		{
			List<DiagramLink> result = base.GetAllOutgoingLinks();
			if (rootItems != null)
				foreach (TreeViewItem item in GetAllItems())
					foreach (DiagramLink link in item.OutgoingLinks)
						if (!result.Contains(link))
							result.Add(link);
			return result;
		}

		#endregion

		#region Drawing

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF bounds = Bounds;
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			using (GraphicsPath frame = CreateFramePath(shape, bounds))
			using (GdiPen pen = EffectivePen.CreateGdiPen(graphics))
			{
				if (options.EnableInterior)
				{
					IxvoTran.Drawing.Brush fill = EffectiveBrush;
					if (fill != null)
						using (GdiBrush brush = fill.CreateGdiBrush(bounds))
							graphics.FillPath(brush, frame);
				}

				RectangleF captionRect = new RectangleF(bounds.X, bounds.Y, bounds.Width,
					Math.Min(captionHeight, bounds.Height));
				if (captionRect.Height > 0)
				{
					RectangleF textRect = captionRect;
					if (captionImage != null && options.EnableImages)
					{
						RectangleF imageRect = new RectangleF(captionRect.X, captionRect.Y,
							captionRect.Height, captionRect.Height);
						Utilities.DrawImage(graphics, captionImage, imageRect, ImageAlign.Fit);
						textRect.X += imageRect.Width;
						textRect.Width = Math.Max(0, textRect.Width - imageRect.Width);
					}
					if (caption.Length > 0 && options.EnableText)
						using (GdiBrush brush = EffectiveTextBrush.CreateGdiBrush(textRect))
							graphics.DrawString(caption, EffectiveFont, brush, textRect, captionFormat);
					if (captionRect.Height < bounds.Height)
						graphics.DrawLine(pen, bounds.Left, captionRect.Bottom, bounds.Right, captionRect.Bottom);
				}

				DrawItems(graphics, options, pen);
				graphics.DrawPath(pen, frame);
			}
			graphics.Restore(state);
		}

		private void DrawItems(IGraphics graphics, RenderOptions options, GdiPen framePen)
		{
			RectangleF area = GetItemsArea();
			if (area.Height <= 0 || area.Width <= 0)
				return;
			var clip = graphics.Save();
			graphics.IntersectClip(area);

			IxvoTran.Drawing.Pen linesPen = connectorPen ?? EffectivePen;
			using (GdiPen lines = linesPen.CreateGdiPen(graphics))
			{
				lines.DashStyle = DashStyle.Dot;
				float y = area.Top - scrollPosition;
				Dictionary<TreeViewItem, RectangleF> drawn = new Dictionary<TreeViewItem, RectangleF>();
				foreach (KeyValuePair<TreeViewItem, int> entry in GetShownItems())
				{
					TreeViewItem item = entry.Key;
					float height = GetItemHeight(item);
					float x = area.Left;
					for (TreeViewItem p = item.ParentItem; p != null; p = p.ParentItem)
						x += GetIndent(p);
					RectangleF itemRect = new RectangleF(x, y, Math.Max(0, area.Right - x), height);
					drawn[item] = itemRect;
					y += height;
					if (itemRect.Bottom < area.Top || itemRect.Top > area.Bottom)
						continue;

					if (item.Brush != null && options.EnableInterior)
						using (GdiBrush fill = item.Brush.CreateGdiBrush(itemRect))
							graphics.FillRectangle(fill, itemRect);

					RectangleF button = GetButtonRect(itemRect);
					float textLeft = itemRect.X + indentation;

					if (showLines && item.ParentItem != null)
					{
						RectangleF parentRect;
						if (drawn.TryGetValue(item.ParentItem, out parentRect))
						{
							float lineX = parentRect.X + indentation / 2;
							float midY = itemRect.Y + itemRect.Height / 2;
							graphics.DrawLine(lines, lineX, parentRect.Bottom, lineX, midY);
							graphics.DrawLine(lines, lineX, midY, itemRect.X + (item.HasChildren ? button.Left - itemRect.X : indentation / 2), midY);
						}
					}

					if (item.HasChildren)
					{
						if (expandIcon != null && options.EnableImages)
						{
							Utilities.DrawImage(graphics, expandIcon, button, ImageAlign.Fit);
						}
						else
						{
							if (buttonShape == SimpleShape.RoundedRectangle)
								graphics.DrawEllipse(framePen, button);
							else
								graphics.DrawRectangle(framePen, button.X, button.Y, button.Width, button.Height);
							float my = button.Y + button.Height / 2, mx = button.X + button.Width / 2;
							float inset = button.Width / 4;
							graphics.DrawLine(framePen, button.Left + inset, my, button.Right - inset, my);
							if (!item.Expanded)
								graphics.DrawLine(framePen, mx, button.Top + inset, mx, button.Bottom - inset);
						}
					}

					if (showIcons && item.Icon != null && options.EnableImages)
					{
						RectangleF iconRect = new RectangleF(textLeft, itemRect.Y, itemRect.Height, itemRect.Height);
						Utilities.DrawImage(graphics, item.Icon, iconRect, ImageAlign.Fit);
						textLeft += iconRect.Width;
					}

					if (item.Text.Length > 0 && options.EnableText)
					{
						RectangleF textRect = new RectangleF(textLeft, itemRect.Y,
							Math.Max(0, itemRect.Right - textLeft), itemRect.Height);
						IxvoTran.Drawing.Brush textBrush = item.TextBrush ?? EffectiveTextBrush;
						using (GdiBrush brush = textBrush.CreateGdiBrush(textRect))
							graphics.DrawString(item.Text, item.Font ?? EffectiveFont, brush, textRect, textFormat);
					}
				}
			}
			graphics.Restore(clip);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			if (!options.EnableShadows || (ShadowOffsetX == 0 && ShadowOffsetY == 0))
				return;
			RectangleF bounds = Bounds;
			bounds.Offset(ShadowOffsetX, ShadowOffsetY);
			using (GraphicsPath path = CreateFramePath(shape, bounds))
			using (GdiBrush brush = EffectiveShadowBrush.CreateGdiBrush(bounds))
				graphics.FillPath(brush, path);
		}

		#endregion

		#region InplaceEditable

		string InplaceEditable.GetTextToEdit()
		{
			return caption;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			Caption = newText;
		}

		RectangleF InplaceEditable.GetEditRect(DiagramItem item, PointF mousePosition)
		{
			RectangleF bounds = Bounds;
			return new RectangleF(bounds.X, bounds.Y, bounds.Width, captionHeight);
		}

		#endregion

		#region State and properties (undo)

		internal override DiagramNodeState CreateNodeState()
		{
			return new TreeViewNodeState();
		}

		public override DiagramItemState SaveState()
		{
			TreeViewNodeState state = (TreeViewNodeState)base.SaveState();
			foreach (TreeViewItem item in rootItems)
				state.mItemStates[item] = item.SaveState();
			state.mConnectionStyle = connectionStyle;
			state.mHSpace = itemSpacing;
			return state;
		}

		public override void RestoreState(DiagramItemState state)
		{
			TreeViewNodeState treeState = state as TreeViewNodeState;
			if (treeState != null)
			{
				rootItems.Clear(false);
				foreach (KeyValuePair<TreeViewItem, TreeViewItemState> entry in treeState.mItemStates)
				{
					rootItems.Add(entry.Key, false);
					entry.Key.parentItem = null;
					entry.Key.RestoreState(entry.Value);
					entry.Key.SetNode(this);
				}
				connectionStyle = treeState.mConnectionStyle;
				itemSpacing = (float)treeState.mHSpace;
			}
			base.RestoreState(state);
		}

		internal override DiagramItemProperties CreateProperties()
		{
			return new TreeViewNodeProperties();
		}

		internal override void SaveProperties(DiagramItemProperties props)
		{
			base.SaveProperties(props);
			TreeViewNodeProperties p = (TreeViewNodeProperties)props;
			p.Items = new List<TreeViewItem>(rootItems);
			foreach (TreeViewItem item in GetAllItems())
				p.ItemStyles[item] = SaveItemStyle(item);
			p.ItemSpacing = itemSpacing;
			p.ShowLines = showLines;
			p.ButtonSize = buttonSize;
			p.ConnectionStyle = connectionStyle;
			p.ExpandIcon = expandIcon;
			p.ShowIcons = showIcons;
			p.ButtonShape = buttonShape;
			p.ConnectorPen = connectorPen;
		}

		private static TreeViewItemStyle SaveItemStyle(TreeViewItem item)
		{
			TreeViewItemStyle style = new TreeViewItemStyle();
			style.ChildItems = new List<TreeViewItem>(item.Children);
			style.Expanded = item.Expanded;
			style.Indent = item.Indent;
			style.Icon = item.Icon;
			style.Text = item.Text;
			style.ToolTip = item.ToolTip;
			style.TextBrush = item.TextBrush;
			style.TextFont = item.Font;
			return style;
		}

		internal override void RestoreProperties(DiagramItemProperties props)
		{
			TreeViewNodeProperties p = (TreeViewNodeProperties)props;
			rootItems.Clear(false);
			foreach (TreeViewItem item in p.Items)
			{
				rootItems.Add(item, false);
				item.parentItem = null;
			}
			foreach (KeyValuePair<TreeViewItem, TreeViewItemStyle> entry in p.ItemStyles)
			{
				TreeViewItem item = entry.Key;
				TreeViewItemStyle style = entry.Value;
				item.Children.Clear(false);
				foreach (TreeViewItem child in style.ChildItems)
				{
					item.Children.Add(child, false);
					child.parentItem = item;
				}
				item.Restore(new object[] { style.Text, style.Icon, style.TextBrush, style.TextFont,
					style.ToolTip, style.Expanded, style.Indent, item.Tag });
			}
			foreach (TreeViewItem item in rootItems)
				item.SetNode(this);
			itemSpacing = p.ItemSpacing;
			showLines = p.ShowLines;
			buttonSize = p.ButtonSize;
			connectionStyle = p.ConnectionStyle;
			expandIcon = p.ExpandIcon;
			showIcons = p.ShowIcons;
			buttonShape = p.ButtonShape;
			connectorPen = p.ConnectorPen;
			base.RestoreProperties(props);
		}

		#endregion

		#region Cloning

		public override DiagramItem Clone(bool clipboard)
		{
			TreeViewNode copy = (TreeViewNode)base.Clone(clipboard);
			copy.rootItems = new TreeItemCollection(true);
			copy.AttachHandlers(copy.rootItems);
			foreach (TreeViewItem item in rootItems)
				copy.rootItems.Add(new TreeViewItem(item));
			copy.textFormat = (StringFormat)textFormat.Clone();
			copy.captionFormat = (StringFormat)captionFormat.Clone();
			copy.scrollBar = new ScrollBarManipulator(copy, true);
			copy.scrollBar.AutoHide = true;
			copy.AddManipulator(copy.scrollBar);
			return copy;
		}

		#endregion

		#region Persistence

		internal override int GetClassId()
		{
			return 13;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write(caption);
			context.SaveStringFormat(captionFormat);
			writer.Write(captionHeight);
			writer.Write(captionImage != null);
			if (captionImage != null)
				context.SaveImage(captionImage);
			context.SaveStringFormat(textFormat);
			writer.Write(enableStyledText);
			writer.Write((int)shape);
			writer.Write(scrollPosition);
			writer.Write((int)connectionStyle);
			writer.Write(showLines);
			writer.Write(showIcons);
			writer.Write(itemSpacing);
			writer.Write(indentation);
			writer.Write(buttonSize);
			writer.Write((int)buttonShape);
			context.SavePen(connectorPen);
			writer.Write(rootItems.Count);
			foreach (TreeViewItem item in rootItems)
				item.SaveTo(writer, context);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			caption = reader.ReadString();
			captionFormat = context.LoadStringFormat() ?? captionFormat;
			captionHeight = reader.ReadSingle();
			captionImage = reader.ReadBoolean() ? context.LoadImage() : null;
			textFormat = context.LoadStringFormat() ?? textFormat;
			enableStyledText = reader.ReadBoolean();
			shape = (SimpleShape)reader.ReadInt32();
			float position = reader.ReadSingle();
			connectionStyle = (TreeViewConnectionStyle)reader.ReadInt32();
			showLines = reader.ReadBoolean();
			showIcons = reader.ReadBoolean();
			itemSpacing = reader.ReadSingle();
			indentation = reader.ReadSingle();
			buttonSize = reader.ReadSingle();
			buttonShape = (SimpleShape)reader.ReadInt32();
			connectorPen = context.LoadPen();
			rootItems.Clear(false);
			int count = reader.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				TreeViewItem item = new TreeViewItem();
				item.LoadFrom(reader, context);
				rootItems.Add(item, false);
				item.SetNode(this);
			}
			scrollPosition = position;
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(caption, "Caption", xmlElement);
			context.WriteFloat(captionHeight, "CaptionHeight", xmlElement);
			context.WriteEnum(shape, "Shape", xmlElement);
			context.WriteEnum(connectionStyle, "ConnectionStyle", xmlElement);
			context.WriteBool(showLines, "ShowLines", xmlElement);
			context.WriteBool(showIcons, "ShowIcons", xmlElement);
			context.WriteFloat(itemSpacing, "ItemSpacing", xmlElement);
			XmlElement itemsElement = context.AddChildElement("Items", xmlElement);
			foreach (TreeViewItem item in rootItems)
				item.SaveToXml(context.AddChildElement("Item", itemsElement), context);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			caption = context.ReadString("Caption", xmlElement) ?? "";
			captionHeight = context.ReadFloat("CaptionHeight", xmlElement);
			shape = (SimpleShape)context.ReadEnum("Shape", xmlElement, SimpleShape.Rectangle);
			connectionStyle = (TreeViewConnectionStyle)context.ReadEnum("ConnectionStyle", xmlElement, TreeViewConnectionStyle.Node);
			showLines = context.ReadBool("ShowLines", xmlElement, true);
			showIcons = context.ReadBool("ShowIcons", xmlElement, true);
			itemSpacing = context.ReadFloat("ItemSpacing", xmlElement);
			rootItems.Clear(false);
			XmlElement itemsElement = context.SelectNode(xmlElement, "Items");
			if (itemsElement != null)
				foreach (XmlElement element in context.SelectNodes(itemsElement, "Item"))
				{
					TreeViewItem item = new TreeViewItem();
					item.LoadFromXml(element, context);
					rootItems.Add(item, false);
					item.SetNode(this);
				}
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("caption", caption);
			obj.Add("captionHeight", captionHeight);
			obj.Add("connectionStyle", (int)connectionStyle);
			System.Collections.ArrayList items = new System.Collections.ArrayList();
			foreach (TreeViewItem item in rootItems)
				items.Add(item.SaveToJson(context));
			obj.Add("items", new JsonValue(items));
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("caption") != null)
				caption = (string)obj["caption"];
			if (obj.GetValue("captionHeight") != null)
				captionHeight = (float)(double)obj["captionHeight"];
			if (obj.GetValue("connectionStyle") != null)
				connectionStyle = (TreeViewConnectionStyle)(int)obj["connectionStyle"];
			if (obj.GetValue("items") != null)
			{
				rootItems.Clear(false);
				foreach (object value in obj["items"].ToArrayList())
				{
					JsonObject itemObj = value as JsonObject;
					if (itemObj == null)
						continue;
					TreeViewItem item = new TreeViewItem();
					item.LoadFromJson(itemObj, context);
					rootItems.Add(item, false);
					item.SetNode(this);
				}
			}
		}

		#endregion
	}
}
