namespace IxvoTran.Diagramming
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using System.Xml.Linq;
	using IxvoTran;
	using IxvoTran.Diagramming.Serialization.Xml;
	using IxvoTran.Graphs.Collections;
	using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Controls.Primitives;

	/// <summary>
	/// An item in a TreeViewNode.
	/// </summary>
	[TemplatePart(Name = "ExpanderButton", Type = typeof(ToggleButton))]
	public class TreeViewItem : Control, INotifyPropertyChanged, InplaceEditable
	{
		/// <summary>
		/// The name of the expander button template part.
		/// </summary>
		private const string ExpanderButtonName = "ExpanderButton";

		private Border _expanderButton;
		/// <summary>
		/// Unhooking the old border before hooking the new one keeps a reapplied template from
		/// leaving two click handlers attached.
		/// </summary>
		private Border ExpanderButton
		{
			get
			{
				return _expanderButton;
			}
			set
			{
				if (_expanderButton != null)
					_expanderButton.MouseLeftButtonDown -= OnExpanderClick;
				_expanderButton = value;
				if (_expanderButton != null)
					_expanderButton.MouseLeftButtonDown += OnExpanderClick;
			}
		}

		/// <summary>
		/// Each click is recorded as one composite undo step. The node and every link of the node
		/// get change commands before Expanded flips, so the captured state is the one from before
		/// the toggle. The links are included because collapsing moves the rectangles of the items
		/// they attach to. With no diagram, the item just toggles and nothing is recorded.
		/// </summary>
		private void OnExpanderClick(object sender, RoutedEventArgs e)
		{
			Diagram diagram = Node != null ? Node.Diagram : null;
			if (diagram != null)
			{
				diagram.StartCompositeOperation();
				ChangeItemCommand change = new ChangeItemCommand(diagram, Node);
				diagram.ExecuteCommand(change);

				foreach (DiagramLink link in Node.GetAllLinks())
					diagram.ExecuteCommand(new ChangeItemCommand(diagram, link));
			}

			Expanded = !Expanded;

			if (diagram != null)
				diagram.CommitCompositeOperation();
		}

        /// <summary>
        /// Applies the control template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The template part is looked up as a Border. If the template supplies another element
            // type, ExpanderButton becomes null and clicks no longer toggle the item.
            ExpanderButton = GetTemplateChild(ExpanderButtonName) as Border;
        }

		/// <summary>
		/// Identifies the HasItems dependency property.
		/// </summary>
		public static readonly DependencyProperty HasItemsProperty =
			DependencyProperty.Register("HasItems", typeof(bool), typeof(TreeViewItem), new PropertyMetadata(false));

		/// <summary>
		/// Identifies the ItemsVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemsVisibilityProperty =
			DependencyProperty.Register("ItemsVisibility", typeof(Visibility), typeof(TreeViewItem), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Identifies the ExpanderVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpanderVisibilityProperty =
			DependencyProperty.Register("ExpanderVisibility", typeof(Visibility), typeof(TreeViewItem), new PropertyMetadata(Visibility.Collapsed));

		/// <summary>
		/// Identifies the ExpandedIconVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedIconVisibilityProperty =
			DependencyProperty.Register("ExpandedIconVisibility", typeof(Visibility), typeof(TreeViewItem), new PropertyMetadata(Visibility.Collapsed));

		/// <summary>
		/// Identifies the LabelHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelHeightProperty =
			DependencyProperty.Register("LabelHeight", typeof(double), typeof(TreeViewItem), new PropertyMetadata((double)20));

		/// <summary>
		/// Identifies the LabelBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelBrushProperty =
			DependencyProperty.Register("LabelBrush", typeof(Brush), typeof(TreeViewItem), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the Image dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageProperty =
			DependencyProperty.Register("Image", typeof(ImageSource), typeof(TreeViewItem), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the ImageStretch dependency property.
		/// </summary>
		public static readonly DependencyProperty ImageStretchProperty =
			DependencyProperty.Register("ImageStretch", typeof(Stretch), typeof(TreeViewItem), new PropertyMetadata(Stretch.UniformToFill));

		/// <summary>
		/// Identifies the Label dependency property.
		/// </summary>
		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.Register("Label", typeof(string), typeof(TreeViewItem), new PropertyMetadata("Item"));

		/// <summary>
		/// Identifies the Children dependency property.
		/// </summary>
		public static readonly DependencyProperty ChildrenProperty =
			DependencyProperty.Register("Children", typeof(TreeItemCollection), typeof(TreeViewItem), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the TreeDepth dependency property.
		/// </summary>
		public static readonly DependencyProperty TreeDepthProperty =
			DependencyProperty.Register("TreeDepth", typeof(Thickness), typeof(TreeViewItem), new PropertyMetadata(null));

		/// <summary>
		/// Identifies the Expanded dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpandedProperty =
			DependencyProperty.Register("Expanded", typeof(bool), typeof(TreeViewItem), new PropertyMetadata(true));

		/// <summary>
		/// Identifies the ExpanderButtonWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty ExpanderButtonWidthProperty =
			DependencyProperty.Register("ExpanderButtonWidth", typeof(double), typeof(TreeViewItem), new PropertyMetadata((double)15));

		/// <summary>
		/// Gets a boolean value indicating whether the item has child items.
		/// </summary>
		public bool HasItems
		{
			get { return (bool)GetValue(HasItemsProperty); }
			// ExpanderVisibility always follows HasItems, so the expander shows only while there
			// are children.
			private set { 
				SetValue(HasItemsProperty, value);
				ExpanderVisibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this item's child items are visible.
		/// </summary>
		public Visibility ItemsVisibility
		{
			get { return (Visibility)GetValue(ItemsVisibilityProperty); }
			private set { SetValue(ItemsVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this item's child items can be expanded.
		/// </summary>
		public Visibility ExpanderVisibility
		{
			get { return (Visibility)GetValue(ExpanderVisibilityProperty); }
			private set { SetValue(ExpanderVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the expanded icon is visible.
		/// </summary>
		public Visibility ExpandedIconVisibility
		{
			get { return (Visibility)GetValue(ExpandedIconVisibilityProperty); }
			private set { SetValue(ExpandedIconVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of the item's text label.
		/// </summary>
		public double LabelHeight
		{
			get { return (double)GetValue(LabelHeightProperty); }
			set
			{
				// Returning early on an equal value keeps a repeated assignment from raising a
				// change notification.
				if (LabelHeight == value)
					return;
				SetValue(LabelHeightProperty, value);
				RaiseItemPropertyChanged("LabelHeight");
			}
		}

		/// <summary>
		/// Gets or sets the brush used to draw the item's text label.
		/// </summary>
		public Brush LabelBrush
		{
			get { return (Brush)GetValue(LabelBrushProperty); }
			set
			{
				if (LabelBrush == value)
					return;
				SetValue(LabelBrushProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the item's image.
		/// </summary>
		public ImageSource Image
		{
			get { return (ImageSource)GetValue(ImageProperty); }
			set { SetValue(ImageProperty, value); }
		}

		/// <summary>
		/// Gets or sets the stretch mode of image.
		/// </summary>
		public Stretch ImageStretch
		{
			get { return (Stretch)GetValue(ImageStretchProperty); }
			set { SetValue(ImageStretchProperty, value); }
		}

		/// <summary>
		/// Gets or sets the item's text label.
		/// </summary>
		public string Label
		{
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		/// <summary>
		/// Gets a collection of all  child items.
		/// </summary>
		public TreeItemCollection Children
		{
			get { return (TreeItemCollection)GetValue(ChildrenProperty); }
			private set { SetValue(ChildrenProperty, value); }
		}

		/// <summary>
		/// Gets or sets the indentation amount.
		/// </summary>
		internal Thickness TreeDepth
		{
			get { return (Thickness)GetValue(TreeDepthProperty); }
			// The indent cascades down the tree, each level 20 more than its parent. With the
			// default root of 9, children get 29 and grandchildren 49. This setter walks Children,
			// so Children must be assigned before TreeDepth is first set.
			set { 
				SetValue(TreeDepthProperty, value);
				foreach (TreeViewItem item in Children)
					item.TreeDepth = new Thickness(TreeDepth.Left + 20, 0, 0, 0);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this item's children items are expanded.
		/// </summary>
		public bool Expanded
		{
			get { return (bool)GetValue(ExpandedProperty); }
			set {
				// ItemsVisibility and ExpandedIconVisibility are always set opposite to each
				// other. A notification is raised even when the value does not change.
				SetValue(ExpandedProperty, value);
				ItemsVisibility = value ? Visibility.Visible : Visibility.Collapsed;
				ExpandedIconVisibility = value ? Visibility.Collapsed : Visibility.Visible;
				RaiseItemPropertyChanged("Expanded");
			}
		}

		/// <summary>
		/// Gets or sets the expanded button width.
		/// </summary>
		public double ExpanderButtonWidth
		{
			get { return (double)GetValue(ExpanderButtonWidthProperty); }
			set { SetValue(ExpanderButtonWidthProperty, value); }

		}
		DiagramLinkCollection incomingLinks, outgoingLinks;
		/// <summary>
		/// -1 marks an item with no index assigned. ItemFromIndex matches on this field.
		/// </summary>
		int index = -1;

		internal int Index
		{
			get { return index; }
			set { index = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeViewItem"/> class.
		/// </summary>
		public TreeViewItem()
		{
			this.DefaultStyleKey = typeof(TreeViewItem);
			// Children must exist before TreeDepth is set, because the TreeDepth setter iterates
			// it.
			Children = new TreeItemCollection(true);
			TreeDepth = new Thickness(9, 0, 0, 0);
			AttachChildrenCollectionEvents();
			incomingLinks = new DiagramLinkCollection();
			outgoingLinks = new DiagramLinkCollection();
			LabelBrush = Brushes.Black;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeViewItem"/> class.
		/// </summary>
		/// <param name="prototype">TreeViewItem which properties copy to this instance.</param>
		public TreeViewItem(TreeViewItem prototype)
		{
			this.DefaultStyleKey = typeof(TreeViewItem);
			this.Label = prototype.Label;
			this.LabelHeight = prototype.LabelHeight;
			this.Expanded = prototype.Expanded;
			// Children is created here and TreeDepth is set only further down, since the TreeDepth
			// setter iterates Children.
			this.Children = new TreeItemCollection(true);

			foreach (var itemProto in prototype.Children)
			{
				// Copies are built recursively, so the whole subtree is duplicated. Links are not
				// copied; each copy starts with empty link collections.
				TreeViewItem treeItemCopy = new TreeViewItem(itemProto);
				AddItemEvents(treeItemCopy);
				// The collection events are attached only at the end of this constructor. Passing
				// false here keeps the copying from going through the change handlers.
				Children.Add(treeItemCopy, false);
				treeItemCopy.SetReferenceToNode(this);
				UpdateChildrenCollection();
			}

			this.incomingLinks = new DiagramLinkCollection();
			this.outgoingLinks = new DiagramLinkCollection();
			this.LabelBrush = prototype.LabelBrush;
			// This value flows down to the copied children and replaces the indent their own
			// constructors gave them.
			this.TreeDepth = prototype.TreeDepth;
			this.Image = prototype.Image;
			AttachChildrenCollectionEvents();
		}

		private void AttachChildrenCollectionEvents()
		{
			Children.Adding += new ItemEventHandler<TreeViewItem>(Children_Adding);
			Children.Clearing += new System.EventHandler(Children_Clearing);
			Children.Inserting += new ItemEventHandler<TreeViewItem>(Children_Inserting);
			Children.Removing += new ItemEventHandler<TreeViewItem>(Children_Removing);
		}

		private void DetachChildrenCollectionEvents()
		{
			Children.Adding -= new ItemEventHandler<TreeViewItem>(Children_Adding);
			Children.Clearing -= new System.EventHandler(Children_Clearing);
			Children.Inserting -= new ItemEventHandler<TreeViewItem>(Children_Inserting);
			Children.Removing -= new ItemEventHandler<TreeViewItem>(Children_Removing);
		}

		/// <summary>
		/// The collection raises Removing, Inserting, Clearing and Adding, and these handlers carry
		/// out the change themselves with the false flag, which keeps the event from being raised
		/// again. Each handler then refreshes HasItems and the binding, and notifies listeners.
		/// </summary>
		void Children_Removing(object sender, ItemEventArgs<TreeViewItem> e)
		{
			RemoveItemEvents(e.Item);
			Children.Remove(e.Item, false);
			UpdateChildrenCollection();
			RaiseItemPropertyChanged("Children");
		}

		void Children_Inserting(object sender, ItemEventArgs<TreeViewItem> e)
		{
			AddItemEvents(e.Item);
			Children.Insert(e.Index, e.Item, false);
			e.Item.SetReferenceToNode(this);
			UpdateChildrenCollection();
			RaiseItemPropertyChanged("Children");
		}

		void Children_Clearing(object sender, System.EventArgs e)
		{
			foreach (TreeViewItem item in Children)
				RemoveItemEvents(item);
			Children.Clear(false);
			UpdateChildrenCollection();
			RaiseItemPropertyChanged("Children");
		}

		void Children_Adding(object sender, ItemEventArgs<TreeViewItem> e)
		{
			AddItemEvents(e.Item);
			Children.Add(e.Item, false);
			e.Item.SetReferenceToNode(this);
			UpdateChildrenCollection();
			RaiseItemPropertyChanged("Children");
		}

		void AddItemEvents(TreeViewItem item)
		{
			item.PropertyChanged += new PropertyChangedEventHandler(ItemPropertyChanged);
		}

		void RemoveItemEvents(TreeViewItem item)
		{
			item.PropertyChanged -= new PropertyChangedEventHandler(ItemPropertyChanged);
		}

		void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RaiseItemPropertyChanged(e.PropertyName);
		}

		/// <summary>
		/// Every change is reported under the name "Children", whatever propertyName holds. A
		/// parent re-raises its children's notifications, so one change climbs to the root.
		/// </summary>
		void RaiseItemPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs("Children"));
		}

		/// <summary>
		/// Sums the label heights of all descendants, ignoring Expanded. For example, two children
		/// of height 20, one of which has a child of height 20, give 60.
		/// </summary>
		double GetChildrenContainerHeight(TreeViewItem item)
		{
			double height = 0;
			for (int i = 0; i < item.Children.Count; i++)
			{
				var child = item.Children[i];
				height += child.LabelHeight;
				height += GetChildrenContainerHeight(child);
			}
			return height;
		}

		/// <summary>
		/// Setting Children to null and back forces a dependency property change, so bindings on
		/// Children refresh. Assigning the same instance alone would raise no change.
		/// </summary>
		void UpdateChildrenCollection()
		{
			HasItems = Children.Count > 0;
			TreeItemCollection items = Children;
			Children = null;
			Children = items;
		}

		/// <summary>
		/// Gets the incoming links.
		/// </summary>
		public DiagramLinkCollection IncomingLinks
		{
			get { return incomingLinks; }
		}

		/// <summary>
		/// Gets the outgoing links.
		/// </summary>
		public DiagramLinkCollection OutgoingLinks
		{
			get { return outgoingLinks; }
		}

		/// <summary>
		/// Returns the height this subtree takes from y downward and sets result to treeItem's
		/// bounds. result stays Rect.Empty when treeItem is not in this subtree. An item hidden
		/// under a collapsed ancestor gets the rectangle of its nearest visible ancestor. Collapsed
		/// children add 0 height. For example, with height 20 at y = 0, the first child is placed
		/// at y = 20.
		/// </summary>
		internal double GetItemRect(TreeViewItem treeItem, double y, Rect nodeBounds, Rect parentBounds, bool collapsed, out Rect result)
		{
			result = Rect.Empty;
			double height = LabelHeight;
			Rect itemBounds = nodeBounds;
			itemBounds.Y = y;
			itemBounds.Height = height;
			if (treeItem == this)
			{
				result = collapsed ? parentBounds : itemBounds;
				return height;
			}
			bool childsCollapsed = collapsed || !Expanded;
			foreach (var childItem in Children)
			{
				double childHeight = childItem.GetItemRect(treeItem, y + height,
					nodeBounds, (collapsed ? parentBounds : itemBounds), childsCollapsed, out result);
				height += childsCollapsed ? 0 : childHeight;
				if (result != Rect.Empty)
					return height;
			}
			return height;
		}

		/// <summary>
		/// Hit-tests with the interval (y, y + LabelHeight], so a point on the top edge belongs to
		/// the item above. Children of a collapsed item are skipped. result is null when no item is
		/// hit.
		/// </summary>
		internal double ItemFromPoint(Point point, double y, out TreeViewItem result)
		{
			result = null;
			double height = LabelHeight;
			if (y < point.Y && point.Y <= y + height)
			{
				result = this;
				return height;
			}
			if (Expanded)
			{
				foreach (var childItem in Children)
				{
					double childHeight = childItem.ItemFromPoint(point, y + height, out result);
					height += childHeight;
					if (result != null)
						return height;
				}
			}
			return height;
		}

		/// <summary>
		/// Depth-first search. It returns null when no item in the subtree carries the index.
		/// </summary>
		internal TreeViewItem ItemFromIndex(int index)
		{
			if (index == this.index)
				return this;
			foreach (var childItem in Children)
			{
				TreeViewItem item = childItem.ItemFromIndex(index);
				if (item != null)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Visits the outgoing and incoming links.
		/// </summary>
		/// <param name="visitor">An object that implements ItemVisitor interface.</param>
		internal void VisitLinks(ItemVisitor visitor)
		{
			// Links on descendant items are visited too, so a call on one item covers its whole
			// subtree.
			foreach (var link in incomingLinks)
				visitor.Accept(link);
			foreach (var link in outgoingLinks)
				visitor.Accept(link);
			foreach (var childItem in Children)
				childItem.VisitLinks(visitor);
		}

		/// <summary>
		/// Visits the outgoing and incoming links.
		/// </summary>
		/// <param name="outgVstr">An object that implements ItemVisitor interface for outgoing links.</param>
		/// <param name="incmVstr">An object that implements ItemVisitor interface for incoming links.</param>
		internal void VisitLinks(ItemVisitor outgVstr, ItemVisitor incmVstr)
		{
			foreach (var link in incomingLinks)
				incmVstr.Accept(link);
			foreach (var link in outgoingLinks)
				outgVstr.Accept(link);
			foreach (var childItem in Children)
				childItem.VisitLinks(outgVstr, incmVstr);
		}

		/// <summary>
		/// Visits the outgoing and incoming links.
		/// </summary>
		/// <param name="outgVstr">An object that implements ItemVisitor interface for outgoing links.</param>
		/// <param name="incmVstr">An object that implements ItemVisitor interface for incoming links.</param>
		/// <param name="excluded">Links which will not be visited.</param>
		internal void VisitLinks(ItemVisitor outgVstr, ItemVisitor incmVstr,DiagramLinkCollection excluded)
		{
			foreach (var link in incomingLinks)
			{
				if (!excluded.Contains(link))
					incmVstr.Accept(link);
			}

			foreach (var link in outgoingLinks)
			{
				if(!excluded.Contains(link))
					outgVstr.Accept(link);
			}

			foreach (var childItem in Children)
				childItem.VisitLinks(outgVstr, incmVstr, excluded);
		}

		/// <summary>
		/// A link that is already present is ignored, so each collection holds a link at most once.
		/// </summary>
		internal void AddIncomingLink(DiagramLink link)
		{
			if (!incomingLinks.Contains(link))
				incomingLinks.Add(link);
		}

		internal void AddOutgoingLink(DiagramLink link)
		{
			if (!outgoingLinks.Contains(link))
				outgoingLinks.Add(link);
		}

		/// <summary>
		/// Removes an existing incoming link.
		/// </summary>
		internal void RemoveIncomingLink(DiagramLink link)
		{
			if (incomingLinks.Contains(link))
				incomingLinks.Remove(link);
		}

		/// <summary>
		/// Removes an existing outgoing link.
		/// </summary>
		internal void RemoveOutgoingLink(DiagramLink link)
		{
			if (outgoingLinks.Contains(link))
				outgoingLinks.Remove(link);
		}

		/// <summary>
		/// Adds all outgoing links to the given collection.
		/// </summary>
		internal void GetOutgoingLinks(DiagramLinkCollection links)
		{
			// Links already in the target collection are skipped, so calls over several items
			// yield no duplicates.
			foreach (var link in outgoingLinks)
			{
				if (!links.Contains(link))
					links.Add(link);
			}

			if (Children != null)
				foreach (var treeItem in Children)
					treeItem.GetOutgoingLinks(links);

		}

		/// <summary>
		/// Adds all incoming links to the given collection.
		/// </summary>
		internal void GetIncomingLinks(DiagramLinkCollection links)
		{
			foreach (var link in incomingLinks)
			{
				if (!links.Contains(link))
					links.Add(link);
			}
			if (Children != null)
				foreach (var treeItem in Children)
					treeItem.GetIncomingLinks(links);
		}

		/// <summary>
		/// Only the item's own properties are written here. Child items are not written by this
		/// method.
		/// </summary>
		internal void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			context.WriteFloat(LabelHeight, "Height", xmlElement);
			context.WriteBool(Expanded, "Expanded", xmlElement);
			context.WriteString(Label, "Label", xmlElement);
			context.WriteImage(Image, "Image", xmlElement);
			context.WriteTag(this, Tag, "Tag", xmlElement);
			context.WriteColor(LabelBrush, "LabelColor", xmlElement);
		}

		internal void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			// LabelColor is read only when the class version is above 1. For older data,
			// LabelBrush keeps the value it had before loading.
			int version = context.ClassVersion;
			
			LabelHeight = context.ReadFloat("Height", xmlElement);
			Expanded = context.ReadBool("Expanded", xmlElement);
			Label = context.ReadString("Label", xmlElement);
			Image = context.ReadImage("Image", xmlElement);
			Tag = context.ReadTag(this, "Tag", xmlElement);
			
			if (version > 1)
			{
				LabelBrush = new SolidColorBrush(context.ReadColor("LabelColor", xmlElement));
			}
		}

		/// <summary>
		/// An empty or null label measures as 0 by 0. The size is taken from the TextBlock's desired
		/// width and height.
		/// </summary>
		internal Size GetTextSize()
		{
			Size result = new Size(0, 0);
			if (!string.IsNullOrEmpty(Label))
			{

				TextBlock text = new TextBlock()
				{
					Text = Label,
					TextWrapping = TextWrapping.Wrap,
					Width = Double.NaN,
					Height = Double.NaN,
					FontFamily = this.FontFamily,
					FontSize = this.FontSize
				};

				text.UpdateLayout();
				text.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
				result = new Size(text.DesiredSize.Width, text.DesiredSize.Height);
			}
			return result;
		}

		/// <summary>
		/// The width is expander + text + image, and the height is always LabelHeight. A bitmap is
		/// converted from its pixel size. Any other image source counts as a square one inch on
		/// each side.
		/// </summary>
		internal Size GetItemSize()
		{
			Size expanderBtnSize = new Size(ExpanderButtonWidth, 0);
			Size textSize = GetTextSize();
			Size imageSize = new Size(0, 0);
			if (Image != null)
			{
				BitmapSource bitmap = Image as BitmapSource;
				double imageWidth = 0;
				double imageHeight = 0;
				if (bitmap != null)
				{
					imageWidth = GraphicsUnit.WpfPoint.Convert(bitmap.PixelWidth, GraphicsUnit.Pixel);
					imageHeight = GraphicsUnit.WpfPoint.Convert(bitmap.PixelHeight, GraphicsUnit.Pixel);
				}
				else imageWidth = imageHeight = GraphicsUnit.WpfPoint.Convert(1, GraphicsUnit.Inch);

				imageSize = new Size(imageWidth, imageHeight);
			}
			return new Size(expanderBtnSize.Width + textSize.Width + imageSize.Width, LabelHeight);
		}

		/// <summary>
		/// x is the right edge of this item's own content. Children of an expanded item are placed
		/// further right by TreeDepth.Left, and their heights add to y. The returned width is the
		/// larger of the widest child and x.
		/// </summary>
		internal Rect GetItemsRect(double offset)
		{
			Size itemSize = GetItemSize();
			double x = offset + itemSize.Width;
		    double y = itemSize.Height;
			double width = 0;
			if (Expanded)
			{
				offset += TreeDepth.Left;
				foreach (var treeItem in Children)
				{
					itemSize = Utilities.Size(treeItem.GetItemsRect(offset));
					width = Math.Max(width, itemSize.Width);
					y += itemSize.Height;
				}
			}
			return new Rect(offset, 0, Math.Max(width, x), y);
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion
		DiagramItem InplaceEditable.GetDiagramItem()
		{
			return Node;
		}

		string InplaceEditable.GetTextToEdit()
		{
			return Label;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			if (Label != newText)
				Label = newText;
		}

		Rect InplaceEditable.GetEditRect(Point mousePosition)
		{
			// Node must be set, or this call fails.
			return Node.GetItemRect(this);
		}	
		
		TreeViewNode hostNode;

		internal TreeViewNode Node
		{
			get { return hostNode; }
			set { hostNode = value; }
		}

		/// <summary>
		/// Copies the parent's Node reference down through the whole subtree.
		/// </summary>
		internal void SetReferenceToNode(TreeViewItem parentItem)
		{
			Node = parentItem.Node;
			if (Children != null)
				foreach (var childItem in Children)
					childItem.SetReferenceToNode(this);
		}

		protected internal TreeViewItemState CreateState()
		{
			return new TreeViewItemState();
		}

		/// <summary>
		/// The snapshot is keyed by the child instances themselves, so a restore puts back the same
		/// objects rather than copies.
		/// </summary>
		protected internal TreeViewItemState SaveState()
		{
			TreeViewItemState state = CreateState();
			foreach (var item in Children)
				state.itemsList.Add(item, item.SaveState());
			state.treeItemValues = SaveStateProps();
			return state;
		}

		/// <summary>
		/// The collection events are detached while the children are rebuilt, so the restore raises
		/// no per-child handlers or notifications. They are attached again at the end.
		/// </summary>
		protected internal void RestoreState(TreeViewItemState itemState)
		{
			foreach (var child in Children)
			{
				TreeViewItem item = child;
				RemoveItemEvents(item);
			}
			DetachChildrenCollectionEvents();
			Children.Clear(false);

			Restore(itemState.treeItemValues);

			foreach (var item in itemState.itemsList)
			{
				TreeViewItem treeItem = item.Key;
				treeItem.RestoreState(item.Value);
				AddItemEvents(treeItem);
				Children.Add(treeItem, false);
			}
			AttachChildrenCollectionEvents();
		}

		/// <summary>
		/// values must follow the order of treeViewProps. SetValue writes the values directly and
		/// bypasses the property setters, so no indent cascade or change notification runs.
		/// </summary>
		internal void Restore(object[] values)
		{
			for (int i = 0, n = treeViewProps.Length; i < n; i++)
				SetValue(treeViewProps[i], values[i]);
		}

		internal object[] SaveStateProps()
		{
			object[] values = new object[treeViewProps.Length];
			for (int i = 0, n = treeViewProps.Length; i < n; i++)
				values[i] = GetValue(treeViewProps[i]);
			return values;
		}

		/// <summary>
		/// This order defines the layout of a saved state. Reordering the entries makes older
		/// snapshots restore into the wrong properties.
		/// </summary>
		static DependencyProperty[] treeViewProps = 
		{
			ExpandedIconVisibilityProperty, ExpandedProperty,
			ExpanderButtonWidthProperty, ExpanderVisibilityProperty,
			HasItemsProperty, ImageProperty, ImageStretchProperty,
			ItemsVisibilityProperty, LabelBrushProperty, LabelHeightProperty,
			LabelProperty, TreeDepthProperty
		};
	}
}
