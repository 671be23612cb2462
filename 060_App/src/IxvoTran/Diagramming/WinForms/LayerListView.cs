/*
 * Shows the layers of a Diagram as a scrolling stack of LayerListViewItem controls, with an add
 * and a remove button in a strip below them. Setting Diagram rebuilds the child panels and creates
 * one item per layer. When Layers is an ObservableCollection<Layer>, the control also subscribes
 * to its CollectionChanged, so later additions and removals add or drop items, and each addition
 * re-sorts them with LayerOrderComparer. The buttons raise cancelable events and then change
 * diagram.Layers directly, so the list follows only through that notification. Selection goes
 * through SelectedItem, which raises SelectedItemChanged; the control's own handler then sets each
 * item's Selected flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxvoTran.Diagramming.WinForms;
using System.Drawing;
using IxvoTran.Common.WinForms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using System.Collections.ObjectModel;
using App.Controls;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// A list box with <see cref="IxvoTran.Diagramming.Layer"/> objects.
	/// </summary>
	[DefaultEvent("SelectedItemChanged")]
	[DefaultProperty("Diagram")]
	[ToolboxBitmap(typeof(LayerListView), "LayerListView")]
	[Description("A list box with IxvoTran.Diagramming.Layer objects.")]
	public class LayerListView : System.Windows.Forms.Panel
	{
		#region Events

		/// <summary>
		/// Raised when the control's selected item has changed.
		/// </summary>
		[Category("Miscellaneous")]
		[Description("Raised when the control's selected item has changed.")]
		public event EventHandler<ListChangedEventArgs> SelectedItemChanged;

		/// <summary>
		/// Raises SelectedItemChanged only when a handler is attached. The constructor attaches
		/// LayerListView_SelectedItemChanged, so in practice it always runs.
		/// </summary>
		internal virtual void OnSelectedItemChanged(ListChangedEventArgs args)
		{
			if (this.SelectedItemChanged != null)
				this.SelectedItemChanged(this, args);
		}

		/// <summary>
		/// Raised when the user clicks the control's add button.
		/// </summary>
		[Description("Raised when the user clicks the control's add button.")]
		[Category("Miscellaneous")]
		public event EventHandler<CancelEventArgs> AddButtonClick;

		/// <summary>
		/// Returns true, meaning go ahead, when nobody handles the event or when no handler set
		/// Cancel. Handlers run in order on the same args, so a later handler can clear a Cancel
		/// set by an earlier one.
		/// </summary>
		internal virtual bool OnAddButtonClick(CancelEventArgs args)
		{
			if (this.AddButtonClick != null)
			{
				AddButtonClick(this, args);
				return !args.Cancel;
			}
			return true;
		}

		/// <summary>
		/// Starts from a fresh CancelEventArgs whose Cancel is false, so the add proceeds unless a
		/// handler vetoes it.
		/// </summary>
		internal bool TriggerAddButtonClick()
		{
			return OnAddButtonClick(new CancelEventArgs());
		}

		/// <summary>
		/// Raised when the user clicks the control's remove button.
		/// </summary>
		[Category("Miscellaneous")]
		[Description("Raised when the user clicks the control's remove button.")]
		public event EventHandler<CancelEventArgs> RemoveButtonClick;

		/// <summary>
		/// Same veto rule as OnAddButtonClick: true when there are no handlers or Cancel stayed
		/// false after all of them ran.
		/// </summary>
		internal virtual bool OnRemoveButtonClick(CancelEventArgs args)
		{
			if (this.RemoveButtonClick != null)
			{
				RemoveButtonClick(this, args);
				return !args.Cancel;
			}
			return true;
		}

		internal bool TriggerRemoveButtonClick()
		{
			return OnRemoveButtonClick(new CancelEventArgs());
		}
		#endregion

		#region Public properties
		/// <summary>
		/// The diagram this control is associated with.
		/// </summary>
		[DefaultValue(null)]
		[Description("The diagram this control is associated with.")]
		[Category("Data")]
		public Diagram Diagram
		{
			get
			{
				return diagram;
			}
			// The old collection is unsubscribed before the field changes so the handler is never
			// attached to two diagrams at once. A Layers collection that is not an
			// ObservableCollection<Layer> still gets its items built, but it is not tracked for
			// later changes. Setting null only unsubscribes and keeps the existing panels and
			// items.
			set
			{
				if (diagram != null)
				{
					ObservableCollection<Layer> layers = diagram.Layers as ObservableCollection<Layer>;
					if (layers != null)
						layers.CollectionChanged -= new EventHandler<NotifyCollectionChangedEventArgs<Layer>>(DiagramLayers_CollectionChanged);
				}
				
				diagram = value;

				if (diagram != null)
				{
					ObservableCollection<Layer> layers = diagram.Layers as ObservableCollection<Layer>;
					if (layers != null)
						layers.CollectionChanged += new EventHandler<NotifyCollectionChangedEventArgs<Layer>>(DiagramLayers_CollectionChanged);
					
					// The child panels must exist before InitializeItems, because it adds every
					// item to layerPanel.
					InitializeComponent();
					InitializeItems();
				}
			}
		}

		/// <summary>
		/// All layers that are manipulated by this control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<LayerListViewItem> Items
		{
			get
			{
				return items;
			}
		}

		/// <summary>
		/// The height of the items.
		/// </summary>
		[Category("Appearance")]
		[Description("The height of the items.")]
		[DefaultValue(itemHeightDefaultValue)]
		public int ItemHeight
		{
			get
			{
				return itemHeight;
			}
			set
			{
				itemHeight = value;
			}
		}

		/// <summary>
		/// The width of the layer overview.
		/// </summary>
		[Category("Appearance")]
		[Description("The width of the layer overview.")]
		public int OverviewWidth
		{
			get
			{
				// Zero means "follow ItemHeight": with the default height of 55 and no width set,
				// OverviewWidth returns 55.
				if (overviewWidth == 0)
					return itemHeight;
				return overviewWidth;
			}
			set
			{
				overviewWidth = value;
			}
		}

		/// <summary>
		/// Designer convention: the value is written to generated code only when an explicit width
		/// was set, and Reset returns the property to following ItemHeight.
		/// </summary>
		private bool ShouldSerializeOverviewWidth()
		{
			return overviewWidth != 0;
		}

		private void ResetOverviewWidth()
		{
			overviewWidth = 0;
		}

		/// <summary>
		/// The color with which selected items' background is painted.
		/// </summary>
		[Category("Appearance")]
		[Description("The color with which selected items' background is painted.")]
		public Color SelectedColor
		{
			get
			{
				return selectedColor;
			}
			// Unlike ItemColor, this setter does not repaint, so the new color shows only on the
			// next paint.
			set
			{
				if (selectedColor != value)
				{
					selectedColor = value;
				}
			}
		}

		private bool ShouldSerializeSelectedColor()
		{
			return selectedColor != SystemColors.Highlight;
		}

		private void ResetSelectedColor()
		{
			selectedColor = SystemColors.Highlight;
		}

		/// <summary>
		/// The color with which items' background is painted.
		/// </summary>
		[Category("Appearance")]
		[Description("The color with which items' background is painted.")]
		public Color ItemColor
		{
			get
			{
				return itemColor;
			}
			set
			{
				if (itemColor != value)
				{
					itemColor = value;
					Refresh();
				}
			}
		}

		private bool ShouldSerializeItemColor()
		{
			return itemColor != SystemColors.Control;
		}

		private void ResetItemColor()
		{
			// Goes through the property rather than the field so the reset also triggers Refresh.
			ItemColor = SystemColors.Control;
		}

		/// <summary>
		/// The image list used in the control.
		/// </summary>
		[Category("Appearance")]
		[Description("The image list used in the control.")]
		public ImageList Images
		{
			get
			{
				return images;
			}
			set
			{
				if (images != value)
				{
					images = value;
				}

				// Assigning null does not leave the control without images; it rebuilds the
				// default list, whose positions 3 and 4 give the add and remove button icons.
				if (images == null)
				{
					InitializeImageList();
				}
			}
		}

		/// <summary>
		/// Specifies whether to paint the text of items in the overview.
		/// </summary>
		[Category("Appearance")]
		[Description("Specifies whether to paint the text of items in the overview.")]
		[DefaultValue(false)]
		public bool DisplayText
		{
			get
			{
				return renderOptions.EnableText;
			}
			// Invalidate(true) also invalidates the child item controls, so each one repaints with
			// the new text option.
			set
			{
				renderOptions.EnableText = value;
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// Specifies whether layer titles can be in-place edited.
		/// </summary>
		[Description("Specifies whether layer titles can be in-place edited.")]
		[DefaultValue(false)]
		[Category("Behavior")]
		public bool AllowTitleEdit
		{
			get
			{
				return allowTitleEdit;
			}
			set
			{
				allowTitleEdit = value;
			}

		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="LayerListView"/> class.
		/// </summary>
		public LayerListView()
		{
			// OptimizedDoubleBuffer together with AllPaintingInWmPaint and UserPaint makes
			// painting go through a back buffer, and ResizeRedraw repaints the whole control on
			// every resize.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw | ControlStyles.Selectable |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);

			hasInit = false;
			itemHeight = itemHeightDefaultValue;
			itemColor = SystemColors.Control;
			selectedColor = SystemColors.Highlight;
			checkBoxSize = new Size(20, 20);
			items = new List<LayerListViewItem>();
			renderOptions = new RenderOptions();
			allowTitleEdit = false;
			toolTip = new ToolTip();
			showTooltips = false;
			// The default tooltip texts come from the string pool; they are shown only after
			// ShowTooltips is turned on.
			addButtonTooltip = StringPool.ReadPackedString(35);
			removeButtonTooltip = StringPool.ReadPackedString(54);
			activeButtonTooltip = StringPool.ReadPackedString(79);
			visibleButtonTooltip = StringPool.ReadPackedString(104);
			lockedButtonTooltip = StringPool.ReadPackedString(119);

			this.TabStop = true;
			this.BorderStyle = BorderStyle.Fixed3D;
			this.DisplayText = false;
			// The child panels and buttons are not built here; they are created only when a
			// non-null Diagram is assigned, so until then hasInit stays false and tooltip updates
			// are skipped.
			InitializeImageList();
			// Keeps each item's Selected flag in step with SelectedItem, whoever changes it.
			this.SelectedItemChanged += new EventHandler<ListChangedEventArgs>(LayerListView_SelectedItemChanged);
		}
		#endregion

		#region ProcessDialogKey
		/// <summary>
		/// Processes dialog keys.
		/// </summary>
		/// <param name="keyData">One of the values of the <see cref="System.Windows.Forms.Keys"/> enumeration that identifies the key that was pressed.</param>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// The KeyCode mask strips modifier bits, so Shift+Down is handled the same as Down.
			Keys key = (keyData & Keys.KeyCode);
			if (key == Keys.Down)
			{
				// Down moves to items[Index - 1] and stops at 0. With three items and the
				// selection at Index 0, Down does nothing.
				if (selectedItem != null)
				{
					if (selectedItem.Index > 0)
						SelectedItem = items[selectedItem.Index - 1];
				}
				else if (selectedItem == null)
				{
					if (items.Count > 0)
						SelectedItem = Items[0];
				}
				// Returning true consumes the key even when the selection did not move, so the
				// arrow keys never pass focus to other controls.
				return true;

			}
			else if (key == Keys.Up)
			{
				// Up moves to items[Index + 1] and stops at the last item. With three items and
				// the selection at Index 0, Up selects items[1].
				if (selectedItem != null)
				{
					if (selectedItem.Index < items.Count - 1)
						SelectedItem = items[selectedItem.Index + 1];
				}
				else if (selectedItem == null)
				{
					if (items.Count > 0)
						SelectedItem = items[0];
				}
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// The add order fixes the indexes used elsewhere: 3 is the plus icon and 4 the minus icon
		/// for the buttons.
		/// </summary>
		private void InitializeImageList()
		{
			images = new ImageList();
			images.Images.Add(ImageResources.visible);
			images.Images.Add(ImageResources.locked);
			images.Images.Add(ImageResources.active);
			images.Images.Add(ImageResources.PlusIcon);
			images.Images.Add(ImageResources.minus);
			images.Images.Add(ImageResources.visible2);
			images.Images.Add(ImageResources.locked2);
			images.Images.Add(ImageResources.active2);
		}

		/// <summary>
		/// Can run once per Diagram assignment, so it first disposes the previous panels and clears
		/// Controls. The fill panel is added before the bottom-docked strip, so WinForms docks the
		/// 22-pixel strip first and the layer panel fills the rest. hasInit is set only after both
		/// buttons exist, because UpdateTooltips touches them.
		/// </summary>
		private void InitializeComponent()
		{
			if (layerPanel != null)
			{
				layerPanel.Controls.Clear();
				layerPanel.Dispose();
			}
			if (buttonsPanel != null)
				buttonsPanel.Dispose();
			Controls.Clear();

			layerPanel = new Panel();
			layerPanel.Dock = DockStyle.Fill;
			layerPanel.Height = ClientRectangle.Height - 25;
			layerPanel.BackColor = BackColor;
			layerPanel.AutoScroll = true;
			Controls.Add(layerPanel);

			buttonsPanel = new Panel();
			buttonsPanel.Dock = DockStyle.Bottom;
			buttonsPanel.Height = 22;
			buttonsPanel.BackColor = BackColor;

			addButton = new Button();
			addButton.Top = 2;
			addButton.Left = 2;
			addButton.Image = Images.Images[3];
			addButton.Size = new Size(18, 18);
			addButton.FlatStyle = FlatStyle.Flat;
			addButton.FlatAppearance.BorderSize = 0;
			addButton.Click += new EventHandler(AddButton_Click);
			buttonsPanel.Controls.Add(addButton);

			removeButton = new Button();
			removeButton.Top = 2;
			removeButton.Left = addButton.Right + 2;
			removeButton.Image = Images.Images[4];
			removeButton.Size = new Size(18, 18);
			removeButton.FlatStyle = FlatStyle.Flat;
			removeButton.FlatAppearance.BorderSize = 0;
			removeButton.Click += new EventHandler(RemoveButton_Click);
			buttonsPanel.Controls.Add(removeButton);

			this.Controls.Add(buttonsPanel);

			hasInit = true;
			UpdateTooltips();
		}

		/// <summary>
		/// Detaches and disposes every old item and clears the selection before rebuilding in the
		/// diagram's layer order. Each AddItem re-sorts, so n layers cause n sorts.
		/// </summary>
		private void InitializeItems()
		{
			foreach (LayerListViewItem i in items)
			{
				i.Detach();
				i.Dispose();
			}
			selectedItem = null;
			items.Clear();
			layerPanel.Controls.Clear();

			foreach (Layer l in diagram.Layers)
			{
				AddItem(l);
			}
			layerPanel.Refresh();
		}

		/// <summary>
		/// Tooltips are applied before the item joins the list, so a new item matches the current
		/// ShowTooltips setting. The sort then places it among the existing items.
		/// </summary>
		private void AddItem(Layer l)
		{
			LayerListViewItem item = new LayerListViewItem(this, l);
			item.UpdateTooltips(toolTip);
			items.Add(item);
			layerPanel.Controls.Add(item);
			SortItems();
		}

		private void RemoveItem(Layer l)
		{
			// Removes only the first item bound to the layer. The break is required because
			// RemoveItem changes the list during the foreach, and continuing would make the
			// List<T> enumerator throw.
			foreach (LayerListViewItem i in items)
			{
				if (i.Layer == l)
				{
					RemoveItem(i);
					break;
				}
			}
		}

		/// <summary>
		/// Detaches the item from its layer before disposing it. When the removed item was
		/// selected, the selection is cleared directly and SelectedItemChanged is not raised.
		/// </summary>
		private void RemoveItem(LayerListViewItem item)
		{
			item.Detach();
			if (selectedItem == item)
				selectedItem = null;
			items.Remove(item);
			layerPanel.Controls.Remove(item);
			item.Dispose();
		}

		/// <summary>
		/// Sorts with LayerOrderComparer for this diagram, then sends each item to the back of the
		/// panel's z-order in sorted order, so the last sorted item ends up at the back. Layout is
		/// suspended so the panel lays out once instead of once per item.
		/// </summary>
		internal void SortItems()
		{
			items.Sort(new LayerOrderComparer(diagram));
			layerPanel.SuspendLayout();
			foreach (LayerListViewItem i in items)
			{
				i.SendToBack();
			}
			layerPanel.ResumeLayout();
		}

		private void UpdateTooltips()
		{
			// Skipped until InitializeComponent has created the buttons.
			if (!hasInit)
				return;

			if (showTooltips)
			{
				toolTip.SetToolTip(addButton, addButtonTooltip);
				toolTip.SetToolTip(removeButton, removeButtonTooltip);
			}
			else
			{
				// When tooltips are off, both buttons get empty text instead of keeping their
				// previous tooltip.
				toolTip.SetToolTip(addButton, "");
				toolTip.SetToolTip(removeButton, "");
			}
			// Items get the same ToolTip instance whether tooltips are on or off, so each item can
			// apply or clear its own texts.
			foreach (LayerListViewItem item in items)
				item.UpdateTooltips(toolTip);
		}

		private void LayerListView_SelectedItemChanged(object sender, ListChangedEventArgs e)
		{
			foreach (LayerListViewItem i in items)
			{
				// Matches items by their Index against NewIndex, so every item whose Index equals
				// it is marked selected and all others are cleared.
				if (i.Index == e.NewIndex)
				{
					i.Selected = true;
				}
				else
					i.Selected = false;
			}
		}

		private void AddButton_Click(object sender, EventArgs e)
		{
			// Does nothing without a diagram or when a handler cancels. The new layer's item is
			// created by DiagramLayers_CollectionChanged, not here.
			if (diagram != null && TriggerAddButtonClick())
			{
				Layer layer = new Layer();
				diagram.Layers.Add(layer);
			}
		}

		private void RemoveButton_Click(object sender, EventArgs e)
		{
			if (selectedItem == null)
				return;

			// A RemoveButtonClick handler can veto the removal by setting Cancel.
			if (TriggerRemoveButtonClick())
			{
				// Removing the layer from the diagram drops its item and clears the selection
				// through the change notification.
				bool removed = diagram.Layers.Remove(selectedItem.Layer);
			}
		}

		private void DiagramLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<Layer> args)
		{
			// A single notification can carry both lists: additions are handled first, then
			// removals, so a replacement becomes an add and a remove. Each added layer triggers
			// its own re-sort.
			if (args.NewItems != null)
			{
				foreach (Layer l in args.NewItems)
				{
					AddItem(l);
				}
			}
			if (args.OldItems != null)
			{
				foreach (Layer l in args.OldItems)
				{
					RemoveItem(l);
				}
			}
		}
		#endregion

		#region Internal properties
		internal LayerListViewItem SelectedItem
		{
			get
			{
				return selectedItem;
			}
			// Acts only on a real change. It scrolls the layer panel so the item is visible, then
			// reports the new Index with ListChangedType.ItemChanged, which drives the per-item
			// Selected flags.
			set
			{
				if (selectedItem != value)
				{
					selectedItem = value;
					layerPanel.ScrollControlIntoView(selectedItem);
					OnSelectedItemChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, selectedItem.Index));
				}
			}
		}
		#endregion

		#region Internal methods

		/// <summary>
		/// Returns a new brush on every call, so the caller owns it and should dispose it after
		/// painting.
		/// </summary>
		internal SolidBrush ItemSelectionBrush()
		{
			return new SolidBrush(selectedColor);
		}

		internal Pen GhostPen()
		{
			// In GDI+ a pen width of 0 draws lines one pixel wide whatever the transform; the
			// dotted style gives the ghost outline. A new pen is returned on every call, so the
			// caller owns it.
			Pen p = new Pen(Color.Black, 0.0f);
			p.DashStyle = DashStyle.Dot;
			return p;
		}
		#endregion

		#region Internal properties
		internal Size CheckBoxSize
		{
			get
			{
				// An empty size falls back to 20×20, the same as the constructor's default.
				if (checkBoxSize.IsEmpty)
					return new Size(20, 20);
				return checkBoxSize;
			}
			set
			{
				checkBoxSize = value;
			}
		}
		#endregion
		
		#region "Tooltips"
		/// <summary>
		/// Specifies whether to display tooltips.
		/// </summary>
		[DefaultValue(false)]
		[Description("Specifies whether to display tooltips.")]
		[Category("Tooltips")]
		public bool ShowTooltips
		{
			get
			{
				return showTooltips;
			}
			// Applies the change at once to the buttons and to every item.
			set
			{
				showTooltips = value;
				UpdateTooltips();
			}
		}

		/// <summary>
		/// The tooltip for the 'Add Layer' button.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Add Layer")]
		[Description("The tooltip for the 'Add Layer' button.")]
		public string AddLayerButtonTooltip
		{
			get
			{
				return addButtonTooltip;
			}
			// A new text is pushed out only while tooltips are shown. Otherwise it is stored and
			// used the next time ShowTooltips is turned on.
			set
			{
				addButtonTooltip = value;
				if (showTooltips)
					UpdateTooltips();
			}
		}

		/// <summary>
		/// The tooltip for the 'Remove Layer' button.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Remove Layer")]
		[Description("The tooltip for the 'Remove Layer' button.")]
		public string RemoveLayerButtonTooltip
		{
			get
			{
				return removeButtonTooltip;
			}
			set
			{
				// Same deferred update as AddLayerButtonTooltip: pushed now only while tooltips
				// are shown.
				removeButtonTooltip = value;
				if (showTooltips)
					UpdateTooltips();
			}
		}

		/// <summary>
		/// The tooltip for the 'Active Layer' button in each item.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Active Layer")]
		[Description("The tooltip for the 'Active Layer' button in each item.")]
		public string ActiveButtonTooltip
		{
			get
			{
				return activeButtonTooltip;
			}
			set
			{
				// Stored here and passed on only through UpdateTooltips, and only while tooltips
				// are shown.
				activeButtonTooltip = value;
				if (showTooltips)
					UpdateTooltips();
			}
		}

		/// <summary>
		/// The tooltip for the 'Visible' button in each item.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Visible")]
		[Description("The tooltip for the 'Visible' button in each item.")]
		public string VisibleButtonTooltip
		{
			get
			{
				return visibleButtonTooltip;
			}
			set
			{
				// Takes effect on the items only when tooltips are shown; otherwise it waits for
				// ShowTooltips.
				visibleButtonTooltip = value;
				if (showTooltips)
					UpdateTooltips();
			}
		}

		/// <summary>
		/// The tooltip for the 'Locked' button in each item.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Locked")]
		[Description("The tooltip for the 'Locked' button in each item.")]
		public string LockedButtonTooltip
		{
			get
			{
				return lockedButtonTooltip;
			}
			set
			{
				// Like the other item tooltips, it reaches the items through UpdateTooltips only
				// while tooltips are shown.
				lockedButtonTooltip = value;
				if (showTooltips)
					UpdateTooltips();
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// Used both as the initial ItemHeight and as its designer default, so the two cannot drift
		/// apart.
		/// </summary>
		private const int itemHeightDefaultValue = 55;

		/// <summary>
		/// False until the child panels and buttons exist; UpdateTooltips checks it.
		/// </summary>
		private bool hasInit;
		private Diagram diagram;
		private List<LayerListViewItem> items;
		private int itemHeight;
		private int overviewWidth;
		private Size checkBoxSize;
		private Color selectedColor;
		private Color itemColor;
		/// <summary>
		/// Cleared by InitializeItems and RemoveItem without raising SelectedItemChanged.
		/// </summary>
		private LayerListViewItem selectedItem;
		internal RenderOptions renderOptions;
		private bool allowTitleEdit;
		internal Panel layerPanel;
		private Panel buttonsPanel;
		private ImageList images;
		private Button addButton;
		private Button removeButton;
		private ToolTip toolTip;
		private bool showTooltips;
		private string addButtonTooltip;
		private string removeButtonTooltip;
		private string activeButtonTooltip;
		private string visibleButtonTooltip;
		private string lockedButtonTooltip;
		/// <summary>
		/// Created once per control and kept for its lifetime, unlike the brushes and pens the
		/// methods above return.
		/// </summary>
		internal Pen borderPen = new Pen(SystemColors.ControlDarkDark, 2f);
		internal SolidBrush whiteBrush = new SolidBrush(Color.White);
		#endregion
	}
}
