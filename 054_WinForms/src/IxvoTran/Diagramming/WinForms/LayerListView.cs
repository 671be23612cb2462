/*
 * Provides a WinForms panel that shows one LayerListViewItem per layer of a Diagram, with add and
 * remove buttons in a strip along the bottom. Assigning Diagram builds the child panels and
 * buttons, rebuilds the items, and, when the layer collection is an ObservableCollection<Layer>,
 * subscribes to its changes. The add and remove buttons never touch the item list directly: they
 * edit diagram.Layers after letting handlers cancel, and OnLayersChanged then appends or detaches
 * items. Items are kept sorted by LayerComparer, and keyboard selection steps through that sorted
 * list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Diagramming.Components;

namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// Represents all layers in a diagram.
	/// </summary>
	[DefaultEvent("SelectedItemChanged")]
	[DefaultProperty("Diagram")]
	[ToolboxBitmap(typeof(LayerListView), "LayerListView")]
	[Description("A list box with IxvoTran.Diagramming.Layer objects.")]
	public class LayerListView : Panel
	{
		#region Events

		/// <summary>
		/// Raised when the control's selected item has changed.
		/// </summary>
		[Category("Miscellaneous")]
		[Description("Raised when the control's selected item has changed.")]
		public event EventHandler<ListChangedEventArgs> SelectedItemChanged;
		/// <summary>
		/// The control subscribes to this event itself in the constructor, so a handler is always
		/// attached.
		/// </summary>
		virtual internal void RaiseSelectedItemChanged(ListChangedEventArgs ea)
		{
			if (SelectedItemChanged != null)
				SelectedItemChanged(this, ea);
		}

		/// <summary>
		/// Raised when the user clicks the control's add button.
		/// </summary>
		[Category("Miscellaneous")]
		[Description("Raised when the user clicks the control's add button.")]
		public event EventHandler<CancelEventArgs> AddButtonClick;
		/// <summary>
		/// Returns true when nobody handles the event, otherwise true unless a handler set Cancel;
		/// the caller performs the add only on true.
		/// </summary>
		virtual internal bool OnAddButtonClick(CancelEventArgs ea)
		{
			if (AddButtonClick != null)
			{
				AddButtonClick(this, ea);
				return !ea.Cancel;
			}

			return true;
		}
		/// <summary>
		/// A fresh CancelEventArgs starts with Cancel false, so one click's cancellation never
		/// carries over to the next.
		/// </summary>
		internal bool RaiseAddButtonClick() { return OnAddButtonClick(new CancelEventArgs()); }

		/// <summary>
		/// Raised when the user clicks the control's remove button.
		/// </summary>
		[Category("Miscellaneous")]
		[Description("Raised when the user clicks the control's remove button.")]
		public event EventHandler<CancelEventArgs> RemoveButtonClick;
		/// <summary>
		/// Same rule as OnAddButtonClick: no subscribers means proceed, and any handler can veto by
		/// setting Cancel.
		/// </summary>
		virtual internal bool OnRemoveButtonClick(CancelEventArgs ea)
		{
			if (RemoveButtonClick != null)
			{
				RemoveButtonClick(this, ea);
				return !ea.Cancel;
			}

			return true;
		}
		internal bool RaiseRemoveButtonClick() { return OnRemoveButtonClick(new CancelEventArgs()); }

		#endregion

		#region Constructor, methods
		/// <summary>
		/// Initializes a new instance of the LayerListView class.
		/// </summary>
		public LayerListView()
		{
			// UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer makes the control
			// paint itself off-screen, and ResizeRedraw repaints the whole control on every
			// resize.
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer |
						  ControlStyles.ResizeRedraw |
						  ControlStyles.AllPaintingInWmPaint |
						  ControlStyles.Selectable |
						  ControlStyles.UserPaint,
						  true);
			// Keeps UpdateTooltips from running until InitializeLayout has created btnAdd and
			// btnRemove.
			initialized = false;

			itemHeight = 55;
			itemColor = SystemColors.Control;
			selectedColor = SystemColors.Highlight;
			checkBoxSize = new Size(20, 20);
			items = new List<LayerListViewItem>();

			// DisplayText is stored in this object, so it must exist before DisplayText is
			// assigned below.
			OverviewRenderOptions = new RenderOptions();

			allowEdit = false;

			tooltips = new ToolTip();
			showTooltips = false;

			addLayerTooltip = "Add Layer";
			removeLayerTooltip = "Remove Layer";
			activeTooltip = "Active Layer";
			visibleTooltip = "Visible";
			lockedTooltip = "Locked";

			TabStop = true;
			BorderStyle = BorderStyle.Fixed3D;
			DisplayText = false;

			InitializeImages();

			// Routes every selection change through OnSelectedItemChanged so the Selected flag of
			// each item is kept in step.
			this.SelectedItemChanged += OnSelectedItemChanged;
		}

		/// <summary>
		/// Arrow keys are handled here so they move the selection instead of moving focus. The
		/// item's Index is used as its position in the sorted items list.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			var key = keyData & Keys.KeyCode;
			// Down moves to the next lower position and Up to the next higher. With nothing
			// selected, either key picks item 0. At either end the key is still consumed and
			// nothing changes.
			if (key == Keys.Down)
			{
				if (SelectedItem != null && SelectedItem.Index > 0)
					SelectedItem = items[SelectedItem.Index - 1];
				else if (SelectedItem == null && items.Count > 0)
					SelectedItem = Items[0];

				return true;
			}
			else if (key == Keys.Up)
			{
				if (SelectedItem != null && SelectedItem.Index < items.Count - 1)
					SelectedItem = items[SelectedItem.Index + 1];
				else if (SelectedItem == null && items.Count > 0)
					SelectedItem = items[0];

				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// The order of Add calls fixes each image's index: InitializeLayout reads index 3 for the
		/// add button and index 4 for the remove button.
		/// </summary>
		private void InitializeImages()
		{
			itemImages = new ImageList();
			itemImages.Images.Add(Properties.Resources.visible);
			itemImages.Images.Add(Properties.Resources.locked);
			itemImages.Images.Add(Properties.Resources.active);
			itemImages.Images.Add(Properties.Resources.plus);
			itemImages.Images.Add(Properties.Resources.minus);
			itemImages.Images.Add(Properties.Resources.visible2);
			itemImages.Images.Add(Properties.Resources.locked2);
			itemImages.Images.Add(Properties.Resources.active2);
		}

		/// <summary>
		/// One pen and one brush are held per control and shared, unlike the Create methods below,
		/// which return a new object the caller must dispose.
		/// </summary>
		internal Pen BorderPen = new Pen(Color.FromKnownColor(KnownColor.ControlDarkDark), 2.0f);
		internal SolidBrush BackgroundBrush = new SolidBrush(Color.White);

		internal SolidBrush CreateSelectedBrush()
		{
			return new SolidBrush(selectedColor);
		}

		internal Pen CreateDashedPen()
		{
			return new Pen(
				Color.Black,
				// Force a hairline pen on the graphics.
				0.0f)
			{
				DashStyle = DashStyle.Dot,
			};
		}
		#region OverviewWidth

		Size checkBoxSize;
		/// <summary>
		/// An empty size, such as one assigned as 0×0, falls back to 20×20 when read.
		/// </summary>
		internal Size CheckBoxSize
		{
			get
			{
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

		#endregion

		#region Properties

		#region Events

		#endregion

		#region Design

		private Diagram diagram;
		/// <summary>
		/// Gets or sets a diagram that this control is associated with.
		/// </summary>
		[DefaultValue(null)]
		[Category("Data")]
		[Description("The diagram this control is associated with.")]
		public Diagram Diagram
		{
			get { return diagram; }
			// Unhooks from the old collection before switching, so a replaced diagram no longer
			// pushes layer changes into this control. Setting null only unhooks; the existing
			// panels and items are left in place.
			set
			{
				if (diagram != null)
				{
					var layers = diagram.Layers as
						 ObservableCollection<Layer>;

					if (layers != null)
						layers.CollectionChanged -= OnLayersChanged;
				}

				diagram = value;

				if (diagram != null)
				{
					var layers = diagram.Layers as
						 ObservableCollection<Layer>;

					// If Layers is not an ObservableCollection<Layer>, the list is only a snapshot
					// taken by UpdateItems and does not follow later changes.
					if (layers != null)
						layers.CollectionChanged += OnLayersChanged;

					// Layout must come first, because UpdateItems fills ItemsPanel, which
					// InitializeLayout creates.
					InitializeLayout();
					UpdateItems();
				}
			}
		}

		#endregion

		#region Content

		private List<LayerListViewItem> items;
		/// <summary>
		/// Gets a list of all existing control items.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<LayerListViewItem> Items
		{
			get { return items; }
		}

		private int itemHeight;
		/// <summary>
		/// Gets or sets the height of the items in the list.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(55)]
		[Description("The height of the items.")]
		public int ItemHeight
		{
			get { return itemHeight; }
			set { itemHeight = value; }
		}

		private int overviewWidth = 0;
		/// <summary>
		/// Gets or sets the width of the layer overview.
		/// </summary>
		[Category("Appearance")]
		[Description("The width of the layer overview.")]
		public int OverviewWidth
		{
			// 0 means follow the item height. For example, with ItemHeight 55 and nothing
			// assigned, this returns 55.
			get { return overviewWidth == 0 ? itemHeight : overviewWidth; }
			set { overviewWidth = value; }
		}
		/// <summary>
		/// Designer hooks: the value is serialized only when set explicitly, and Reset returns it
		/// to following ItemHeight.
		/// </summary>
		private bool ShouldSerializeOverviewWidth() { return overviewWidth != 0; }
		private void ResetOverviewWidth() { overviewWidth = 0; }

		private Color selectedColor;
		/// <summary>
		/// Gets or sets the color with which selected items' background is painted.
		/// </summary>
		[Category("Appearance")]
		[Description("The color with which selected items' background is painted.")]
		public Color SelectedColor
		{
			get { return selectedColor; }
			set
			{
				// Unlike ItemColor, this setter does not repaint; CreateSelectedBrush reads the
				// new color the next time it is called.
				if (selectedColor != value)
				{
					selectedColor = value;
				}
			}
		}
		private bool ShouldSerializeSelectedColor() { return selectedColor != SystemColors.Highlight; }
		private void ResetSelectedColor() { selectedColor = SystemColors.Highlight; }

		private Color itemColor;
		/// <summary>
		/// Gets or sets the color with which items' background is painted.
		/// </summary>
		[Category("Appearance")]
		[Description("The color with which items' background is painted.")]
		public Color ItemColor
		{
			get { return itemColor; }
			set
			{
				if (itemColor != value)
				{
					itemColor = value;
					Refresh();
				}
			}
		}
		private bool ShouldSerializeItemColor() { return itemColor != SystemColors.Control; }
		/// <summary>
		/// Goes through the property rather than the field so the reset also triggers a Refresh.
		/// </summary>
		private void ResetItemColor() { ItemColor = SystemColors.Control; }

		private ImageList itemImages;
		/// <summary>
		/// Gets or sets the image list for the item icons.
		/// </summary>
		[Category("Appearance")]
		[Description("The image list used in the control.")]
		public ImageList Images
		{
			get { return itemImages; }
			set
			{
				if (itemImages != value)
				{
					itemImages = value;
				}
				// Assigning null restores the built-in image list, so the button images at indices
				// 3 and 4 remain available.
				if (itemImages == null)
					InitializeImages();
			}
		}

		/// <summary>
		/// Gets or sets whether to paint the text of the items located in the layer overview.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Specifies whether to paint the text of items in the overview.")]
		public bool DisplayText
		{
			get { return OverviewRenderOptions.EnableText; }
			set
			{
				OverviewRenderOptions.EnableText = value;
				// Passing true also invalidates the child controls, so the item overviews repaint
				// with the new text setting.
				Invalidate(true);
			}
		}

		private bool allowEdit;
		/// <summary>
		/// Gets or sets whether layer titles can be edited in-place.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Specifies whether layer titles can be in-place edited.")]
		public bool AllowTitleEdit
		{
			get { return allowEdit; }
			set { allowEdit = value; }
		}

		private LayerListViewItem selectedItem;
		internal LayerListViewItem SelectedItem
		{
			get { return selectedItem; }
			set
			{
				if (selectedItem != value)
				{
					selectedItem = value;

					// Scrolling happens before the event so the newly selected item is visible
					// when handlers run. The event carries the item's Index as NewIndex.
					ItemsPanel.ScrollControlIntoView(selectedItem);
					RaiseSelectedItemChanged(new ListChangedEventArgs(
						ListChangedType.ItemChanged, selectedItem.Index));
				}
			}
		}

		#endregion

		#region Behavior

		private bool showTooltips;


		/// <summary>
		/// Gets or sets whether to display tooltips.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue(false)]
		[Description("Specifies whether to display tooltips.")]
		public bool ShowTooltips
		{
			get { return showTooltips; }
			set
			{
				showTooltips = value;
				UpdateTooltips();
			}
		}


		private string addLayerTooltip;
		/// <summary>
		/// Gets or sets the tooltip for the 'Add layer' button.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Add Layer")]
		[Description("The tooltip for the 'Add Layer' button.")]
		public string AddLayerButtonTooltip
		{
			get { return addLayerTooltip; }
			set
			{
				addLayerTooltip = value;
				// Tooltip text changes apply at once only while tooltips are shown; otherwise they
				// are picked up when ShowTooltips is next set.
				if (showTooltips) UpdateTooltips();
			}
		}

		private string removeLayerTooltip;
		/// <summary>
		/// Gets or sets the tooltip for the 'Remove layer' button.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Remove Layer")]
		[Description("The tooltip for the 'Remove Layer' button.")]
		public string RemoveLayerButtonTooltip
		{
			get { return removeLayerTooltip; }
			set
			{
				removeLayerTooltip = value;
				if (showTooltips) UpdateTooltips();
			}
		}

		private string activeTooltip;
		/// <summary>
		/// Gets or sets the tooltip for the 'Active layer' button in each item.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Active Layer")]
		[Description("The tooltip for the 'Active Layer' button in each item.")]
		public string ActiveButtonTooltip
		{
			get { return activeTooltip; }
			set
			{
				activeTooltip = value;
				if (showTooltips) UpdateTooltips();
			}
		}

		private string visibleTooltip;
		/// <summary>
		/// Gets or sets the tooltip for the 'Visible' button in each item.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Visible")]
		[Description("The tooltip for the 'Visible' button in each item.")]
		public string VisibleButtonTooltip
		{
			get { return visibleTooltip; }
			set
			{
				visibleTooltip = value;
				if (showTooltips) UpdateTooltips();
			}
		}

		private string lockedTooltip;
		/// <summary>
		/// Gets or sets the tooltip for the 'Locked' button in each item.
		/// </summary>
		[Category("Tooltips")]
		[DefaultValue("Locked")]
		[Description("The tooltip for the 'Locked' button in each item.")]
		public string LockedButtonTooltip
		{
			get { return lockedTooltip; }
			set
			{
				lockedTooltip = value;
				if (showTooltips) UpdateTooltips();
			}
		}

		#endregion

		#endregion

		#region Layout and appearance
		private void InitializeLayout()
		{
			// Each diagram assignment rebuilds the panels, so old ones are disposed first rather
			// than left orphaned.
			if (ItemsPanel != null)
			{
				ItemsPanel.Controls.Clear();
				ItemsPanel.Dispose();
			}
			if (buttonsPanel != null)
				buttonsPanel.Dispose();
			Controls.Clear();

			// Setup the view panel.
			ItemsPanel = new Panel();
			ItemsPanel.Dock = DockStyle.Fill;
			ItemsPanel.Height = ClientRectangle.Height - 25;
			ItemsPanel.BackColor = BackColor;
			ItemsPanel.AutoScroll = true;
			// ItemsPanel is added before buttonsPanel, so WinForms docks it last and Fill takes
			// the space left above the 22-pixel bottom strip.
			Controls.Add(ItemsPanel);

			// Setup the buttons panel.
			buttonsPanel = new Panel();
			buttonsPanel.Dock = DockStyle.Bottom;
			buttonsPanel.Height = 22;
			buttonsPanel.BackColor = BackColor;
			// Setup the Add button.
			btnAdd = new Button();
			btnAdd.Top = 2;
			btnAdd.Left = 2;
			btnAdd.Image = Images.Images[3];
			btnAdd.Size = new Size(18, 18);
			btnAdd.FlatStyle = FlatStyle.Flat;
			btnAdd.FlatAppearance.BorderSize = 0;
			btnAdd.Click += OnAddButton_Clicked;
			buttonsPanel.Controls.Add(btnAdd);
			// Setup the Remove button.
			btnRemove = new Button();
			btnRemove.Top = 2;
			// The add button spans 2 to 20 on the x-axis, so this puts the remove button at 22.
			btnRemove.Left = btnAdd.Right + 2;
			btnRemove.Image = Images.Images[4];
			btnRemove.Size = new Size(18, 18);
			btnRemove.FlatStyle = FlatStyle.Flat;
			btnRemove.FlatAppearance.BorderSize = 0;
			btnRemove.Click += OnRemoveButton_Clicked;
			buttonsPanel.Controls.Add(btnRemove);
			// Setup the buttons panel.
			Controls.Add(buttonsPanel);

			// Set before UpdateTooltips so the call is not skipped, which applies the current
			// tooltip settings to the new buttons.
			initialized = true;
			UpdateTooltips();
		}

		private void UpdateItems()
		{
			foreach (LayerListViewItem item in items)
			{
				item.DetachLayerHandlers();
				item.Dispose();
			}
			// The field is cleared directly, so no SelectedItemChanged event is raised for the
			// discarded items.
			selectedItem = null;
			items.Clear();
			ItemsPanel.Controls.Clear();

			// AppendItem re-sorts after every append, so building n layers runs the sort n times.
			foreach (Layer layer in diagram.Layers)
				AppendItem(layer);

			ItemsPanel.Refresh();
		}

		private void AppendItem(Layer layer)
		{
			LayerListViewItem item = new LayerListViewItem(this, layer);
			// Each new item receives the shared ToolTip so it follows the current ShowTooltips
			// state.
			item.UpdateToolTips(tooltips);
			items.Add(item);
			ItemsPanel.Controls.Add(item);
			SortItems();
		}

		private void DetachItem(Layer layer)
		{
			// Only the first item bound to the layer is removed. A layer with no item leaves the
			// list unchanged.
			foreach (LayerListViewItem it in items)
				if (it.Layer == layer)
				{
					DetachItem(it);
					break;
				}
		}

		private void DetachItem(LayerListViewItem c)
		{
			c.DetachLayerHandlers();
			// Removing a control from a container does not dispose it, so the detached item is
			// disposed explicitly after removal.
			if (selectedItem == c)
				selectedItem = null;
			items.Remove(c);
			ItemsPanel.Controls.Remove(c);
			c.Dispose();
		}

		internal void SortItems()
		{
			// Orders by ascending ZIndex, and by position in diagram.Layers when ZIndex values are
			// equal.
			items.Sort(new LayerComparer(diagram));

			ItemsPanel.SuspendLayout();
			// Sending each item to the back in sorted order leaves ItemsPanel.Controls in the same
			// order as items. For example, with layers at ZIndex 2, 0 and 1, the controls end up
			// ordered 0, 1, 2. Layout is suspended so this happens as a single relayout.
			foreach (LayerListViewItem item in items)
				item.SendToBack();
			ItemsPanel.ResumeLayout();
		}

		private void UpdateTooltips()
		{
			// Before InitializeLayout runs, the buttons do not exist, so this call does nothing.
			if (!initialized) return;

			if (showTooltips)
			{
				tooltips.SetToolTip(btnAdd, addLayerTooltip);
				tooltips.SetToolTip(btnRemove, removeLayerTooltip);
			}
			else
			{
				tooltips.SetToolTip(btnAdd, "");
				tooltips.SetToolTip(btnRemove, "");
			}

			foreach (LayerListViewItem item in items)
				item.UpdateToolTips(tooltips);
		}
		#endregion

		#region Events
		private void OnSelectedItemChanged(object sender, ListChangedEventArgs args)
		{
			// Matches items by Index against NewIndex, so exactly the item at that position is
			// marked selected and all others are cleared.
			foreach (LayerListViewItem item in items)
				if (item.Index == args.NewIndex)
					item.Selected = true;
				else
					item.Selected = false;
		}

		private void OnAddButton_Clicked(object sender, EventArgs args)
		{
			// The new layer only reaches the list through OnLayersChanged, so without an
			// observable collection no item appears.
			if (diagram != null && RaiseAddButtonClick())
			{
				Layer newLayer = new Layer();
				diagram.Layers.Add(newLayer);
			}
		}

		private void OnRemoveButton_Clicked(object sender, EventArgs args)
		{
			if (selectedItem == null)
				return;

			if (RaiseRemoveButtonClick())
			{
				// The item is removed and disposed later, by OnLayersChanged through DetachItem,
				// not here.
				diagram.Layers.Remove(selectedItem.Layer);
			}
		}

		private void OnLayersChanged(object sender,
			 NotifyCollectionChangedEventArgs<Layer> args)
		{
			// New layers are appended before old ones are detached, so an event carrying both is
			// applied in that order.
			if (args.NewItems != null)
			{
				foreach (Layer layer in args.NewItems)
					AppendItem(layer);
			}

			if (args.OldItems != null)
			{
				foreach (Layer layer in args.OldItems)
					DetachItem(layer);
			}
		}
		#endregion

		#region Fields
		// Flags
		private bool initialized;
		// Rendering
		internal RenderOptions OverviewRenderOptions;
		// Diagram elements
		internal Panel ItemsPanel;
		/// <summary>
		/// Holds the add and remove buttons; it is recreated on every call to InitializeLayout.
		/// </summary>
		private Panel buttonsPanel;
		private Button btnAdd, btnRemove;
		// Tooltip elements
		private ToolTip tooltips;
		#endregion
	}
}
